"""Stand-in for the exchange's API (betting, accounts and the navigation file), its sign-in,
its account page, and for the product-authentication (licence) server.

Serves HTTPS on 127.0.0.1:443 for every host name that the program calls; the start script
beside it makes the certificate and maps the names to this machine. Every answer is computed
from the request and data.json: accounts, app keys and markets. Sessions live in memory.
The billing call (activateApplicationSubscription) always answers unpaid, and the licence
server always refuses.
"""
import json
import os
import secrets
import ssl
import sys
import uuid
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs

HERE = os.path.dirname(os.path.abspath(__file__))
with open(os.path.join(HERE, "data.json")) as data_file:
    DATA = json.load(data_file)
ACCOUNTS = {a["username"]: a for a in DATA["accounts"]}
EVENT_TYPES = {t["id"]: t for t in DATA["eventTypes"]}
COMPETITIONS = {c["id"]: c for c in DATA["competitions"]}
EVENTS = {e["id"]: e for e in DATA["events"]}
MARKETS = {m["marketId"]: m for m in DATA["markets"]}
SESSIONS = {}
ANGX = {"INVALID_INPUT_DATA": "ANGX-0002", "INVALID_SESSION_INFORMATION": "ANGX-0003",
        "INVALID_APP_KEY": "ANGX-0007", "ACCESS_DENIED": "ANGX-0009"}


class ApiError(Exception):
    def __init__(self, code, details):
        super().__init__(code)
        self.code = code
        self.details = details


def event_of(market):
    return EVENTS[market["eventId"]]


def passes(market, market_filter):
    event = event_of(market)
    checks = [("marketIds", market["marketId"]), ("eventIds", event["id"]),
              ("eventTypeIds", event["eventTypeId"]), ("competitionIds", event.get("competitionId")),
              ("venues", event.get("venue")), ("marketTypeCodes", market["marketType"])]
    return all(market_filter.get(name) is None or value in market_filter[name] for name, value in checks)


def listed_markets(market_filter):
    markets = [m for m in DATA["markets"] if m["status"] in ("OPEN", "SUSPENDED") and passes(m, market_filter or {})]
    return sorted(markets, key=lambda m: m["marketTime"])


def runner_matched(runner):
    return round(sum(size for _, size in runner["traded"]), 2)


def market_matched(market):
    return round(sum(runner_matched(r) for r in market["runners"]), 2)


def ladder(levels):
    return [{"price": price, "size": size} for price, size in levels]


def list_event_types(params):
    counts = {}
    for market in listed_markets(params.get("filter")):
        type_id = event_of(market)["eventTypeId"]
        counts[type_id] = counts.get(type_id, 0) + 1
    return [{"eventType": EVENT_TYPES[i], "marketCount": n} for i, n in counts.items()]


def list_market_catalogue(params):
    projection = params.get("marketProjection") or []
    result = []
    for market in listed_markets(params.get("filter"))[:params.get("maxResults", 1000)]:
        event = event_of(market)
        item = {"marketId": market["marketId"], "marketName": market["marketName"], "totalMatched": market_matched(market)}
        if "COMPETITION" in projection and event.get("competitionId"):
            item["competition"] = COMPETITIONS[event["competitionId"]]
        if "EVENT" in projection:
            item["event"] = {"id": event["id"], "name": event["name"], "countryCode": event["countryCode"]}
        if "EVENT_TYPE" in projection:
            item["eventType"] = EVENT_TYPES[event["eventTypeId"]]
        if "MARKET_START_TIME" in projection:
            item["marketStartTime"] = market["marketTime"]
        if "MARKET_DESCRIPTION" in projection:
            item["description"] = {"marketTime": market["marketTime"], "marketType": market["marketType"],
                                   "bettingType": market["bettingType"]}
        if "RUNNER_DESCRIPTION" in projection or "RUNNER_METADATA" in projection:
            item["runners"] = []
            for index, runner in enumerate(market["runners"]):
                described = {"selectionId": runner["selectionId"], "runnerName": runner["runnerName"],
                             "handicap": runner["handicap"], "sortPriority": index + 1}
                if "RUNNER_METADATA" in projection:
                    described["metadata"] = runner.get("metadata", {})
                item["runners"].append(described)
        result.append(item)
    return result


def list_market_book(params):
    projection = params.get("priceProjection") or {}
    price_data = projection.get("priceData") or []
    depth = (projection.get("exBestOffersOverrides") or {}).get("bestPricesDepth") or 3
    if "EX_ALL_OFFERS" in price_data:
        depth = None
    books = []
    for market_id in params.get("marketIds") or []:
        market = MARKETS.get(market_id)
        if market is None:
            continue
        runners = []
        for runner in market["runners"]:
            book = {"selectionId": runner["selectionId"], "handicap": runner["handicap"],
                    "status": runner.get("status", "ACTIVE"), "adjustmentFactor": runner["adjustmentFactor"],
                    "lastPriceTraded": runner["lastPriceTraded"], "totalMatched": runner_matched(runner)}
            if "EX_BEST_OFFERS" in price_data or "EX_ALL_OFFERS" in price_data or "EX_TRADED" in price_data:
                book["ex"] = {}
                if "EX_BEST_OFFERS" in price_data or "EX_ALL_OFFERS" in price_data:
                    back = sorted(runner["back"], key=lambda level: -level[0])[:depth]
                    lay = sorted(runner["lay"], key=lambda level: level[0])[:depth]
                    book["ex"]["availableToBack"] = ladder(back)
                    book["ex"]["availableToLay"] = ladder(lay)
                if "EX_TRADED" in price_data:
                    book["ex"]["tradedVolume"] = ladder(sorted(runner["traded"]))
            if "SP_AVAILABLE" in price_data and "sp" in runner:
                book["sp"] = {"nearPrice": runner["sp"]["nearPrice"], "farPrice": runner["sp"]["farPrice"]}
            runners.append(book)
        books.append({"marketId": market_id, "status": market["status"], "betDelay": market["betDelay"],
                      "inplay": market["inplay"], "numberOfWinners": market["numberOfWinners"],
                      "complete": market["complete"], "version": market["version"],
                      "totalMatched": market_matched(market), "runners": runners})
    return books


def account_details(account, params):
    return {key: account[key] for key in ("currencyCode", "localeCode", "firstName", "lastName")}


def activate_application_subscription(account, params):
    raise ApiError("ACCESS_DENIED", "Subscription token %s has not been paid for" % params.get("subscriptionToken"))


BETTING = {"SportsAPING/v1.0/listEventTypes": list_event_types,
           "SportsAPING/v1.0/listMarketCatalogue": list_market_catalogue,
           "SportsAPING/v1.0/listMarketBook": list_market_book}
ACCOUNT = {"AccountAPING/v1.0/getAccountDetails": account_details,
           "AccountAPING/v1.0/getVendorClientId": lambda account, params: account["vendorClientId"],
           "AccountAPING/v1.0/activateApplicationSubscription": activate_application_subscription}


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def log_message(self, format, *args):
        pass

    def reply(self, status, body, content_type="application/json"):
        if not isinstance(body, (bytes, str)):
            body = json.dumps(body)
        if isinstance(body, str):
            body = body.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", content_type + "; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def read_body(self):
        return self.rfile.read(int(self.headers.get("Content-Length") or 0)).decode("utf-8-sig")

    def host(self):
        return (self.headers.get("Host") or "").split(":")[0]

    def session_account(self):
        username = SESSIONS.get(self.headers.get("X-Authentication") or "")
        return ACCOUNTS.get(username) if username else None

    def check_access(self, subscription_needed):
        """The account of a live session, or an ApiError as the API gives it."""
        app_key = self.headers.get("X-Application")
        if app_key is not None and app_key not in DATA["appKeys"]:
            raise ApiError("INVALID_APP_KEY", "The application key passed is invalid")
        account = self.session_account()
        if account is None:
            raise ApiError("INVALID_SESSION_INFORMATION", "The session token passed is invalid or expired")
        if subscription_needed and (app_key is None or app_key not in account["subscriptions"]):
            raise ApiError("INVALID_APP_KEY", "The account has no subscription to this application key")
        return account

    def do_GET(self):
        host, path = self.host(), self.path.split("?")[0]
        if host == "identitysso.betfair.com" and path == "/api/logout":
            token = self.headers.get("X-Authentication") or ""
            if SESSIONS.pop(token, None):
                self.reply(200, {"token": token, "product": self.headers.get("X-Application"), "status": "SUCCESS", "error": ""})
            else:
                self.reply(200, {"token": "", "product": self.headers.get("X-Application"), "status": "FAIL", "error": "NO_SESSION"})
        elif host in ("api.betfair.com", "api-au.betfair.com") and path.startswith("/exchange/betting/rest/v1/") \
                and path.endswith("/navigation/menu.json"):
            try:
                self.check_access(True)
                self.reply(200, navigation_tree())
            except ApiError as error:
                self.reply(400, {"faultcode": "Client", "faultstring": ANGX.get(error.code, "ANGX-0006"),
                                 "detail": {"APINGException": {"errorCode": error.code, "errorDetails": error.details}}})
        elif host == "myaccount.betfair.com" and path == "/accountdetails/mydetails":
            self.reply(200, account_page(self.headers.get("Cookie") or ""), "text/html")
        else:
            self.reply(404, {"error": "not found"})

    def do_POST(self):
        host, path, body = self.host(), self.path.split("?")[0], self.read_body()
        if host == "identitysso.betfair.com" and path == "/api/login":
            form = parse_qs(body)
            account = ACCOUNTS.get((form.get("username") or [""])[0])
            if account and account["password"] == (form.get("password") or [""])[0]:
                token = secrets.token_urlsafe(24)
                SESSIONS[token] = account["username"]
                self.reply(200, {"token": token, "product": self.headers.get("X-Application"), "status": "SUCCESS", "error": ""})
            else:
                self.reply(200, {"token": "", "product": self.headers.get("X-Application"), "status": "FAIL",
                                 "error": "INVALID_USERNAME_OR_PASSWORD"})
        elif host in ("api.betfair.com", "api-au.betfair.com") and path in ("/exchange/betting/json-rpc/v1", "/exchange/account/json-rpc/v1"):
            self.json_rpc(path == "/exchange/betting/json-rpc/v1", json.loads(body or "{}"))
        elif host == "appauth.productauth.example" and path == "/ProductAuthenticationV3/AuthenticateV3.asmx":
            self.licence(body)
        else:
            self.reply(404, {"error": "not found"})

    def json_rpc(self, betting, request):
        method, params = request.get("method"), request.get("params") or {}
        exception_name = "APINGException" if betting else "AccountAPINGException"
        try:
            account = self.check_access(betting)
            operations = BETTING if betting else ACCOUNT
            if method not in operations:
                raise ApiError("INVALID_INPUT_DATA", "Unknown operation %s" % method)
            result = operations[method](params) if betting else operations[method](account, params)
            self.reply(200, {"jsonrpc": "2.0", "result": result, "id": request.get("id")})
        except ApiError as error:
            angx = ANGX.get(error.code, "ANGX-0006")
            details = {"errorCode": error.code, "errorDetails": error.details, "requestUUID": str(uuid.uuid4())}
            self.reply(200, {"jsonrpc": "2.0", "id": request.get("id"),
                             "error": {"code": -32099, "message": angx,
                                       "data": {"exceptionname": exception_name, exception_name: details}}})

    def licence(self, body):
        action = (self.headers.get("SOAPAction") or "").strip('"')
        envelope = ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/">'
                    '<soap:Body>%s</soap:Body></soap:Envelope>')
        if action == "http://tempuri.org/GetSubscriptionToken":
            self.reply(200, envelope % ('<GetSubscriptionTokenResponse xmlns="http://tempuri.org/">'
                                        '<GetSubscriptionTokenResult /></GetSubscriptionTokenResponse>'), "text/xml")
        else:
            self.reply(500, envelope % ('<soap:Fault><faultcode>soap:Client</faultcode>'
                                        '<faultstring>%s is refused</faultstring></soap:Fault>' % (action or "The request")), "text/xml")


def navigation_tree():
    event_types = []
    for event_type in DATA["eventTypes"]:
        events = []
        for event in (e for e in DATA["events"] if e["eventTypeId"] == event_type["id"]):
            markets = [{"type": "MARKET", "id": m["marketId"], "exchangeId": "1", "name": m["marketName"],
                        "marketStartTime": m["marketTime"], "marketType": m["marketType"]}
                       for m in DATA["markets"] if m["eventId"] == event["id"]]
            events.append({"type": "EVENT", "id": event["id"], "name": event["name"],
                           "countryCode": event["countryCode"], "children": markets})
        event_types.append({"type": "EVENT_TYPE", "id": event_type["id"], "name": event_type["name"], "children": events})
    return {"type": "GROUP", "name": "ROOT", "id": 0, "children": event_types}


def account_page(cookie_header):
    cookies = dict(part.strip().split("=", 1) for part in cookie_header.split(";") if "=" in part)
    account = ACCOUNTS.get(SESSIONS.get(cookies.get("ssoid", ""), ""))
    if account is None:
        return "<html><body><h1>Log in</h1><form action=\"/view/login\"></form></body></html>"
    spans = ["Name", account["firstName"] + " " + account["lastName"], "Username", account["username"],
             "Email", account["email"]]
    return ("<html><body><h1>My details</h1><section class=\"s-about-you\">%s</section></body></html>"
            % "".join("<span>%s</span>" % text for text in spans))


def main():
    certs = os.path.join(HERE, "certs")
    context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    context.load_cert_chain(os.path.join(certs, "server.crt"), os.path.join(certs, "server.key"))
    server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 443), Handler)
    server.socket = context.wrap_socket(server.socket, server_side=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
