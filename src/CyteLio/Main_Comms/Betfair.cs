/*
 * Signs in to the Betfair exchange, reads account details and market prices, and turns API error
 * codes into user messages. Every API-NG request goes through a BetfairNG instance, and page
 * downloads go through an HttpHelper that carries the session cookies. A successful APINGLogin
 * stores the token, sets the ssoid cookies and sets loggedOnWithAPI, which the market-tree and
 * odds extraction methods check before doing anything. InitialiseFollowingNGLogin then stores the
 * currency and locale that later requests use. ExtractOddsWithNGAPI makes sure a market's static
 * catalogue is loaded, requests one market book, rebuilds the runner list under that market's odds
 * lock and fires the market's odds-updated event; RefreshOddsThread runs that on its own thread.
 */
namespace CyteLio.Main_Comms {
    using CyteLio.Model;
    using CyteLioHelper;
    using DalveRa;
    using System;
    using System.Collections;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;
    using System.Threading;
    using System.Web;

    /// <summary>
    /// Handles all interaction with betfair server apart from going fast
    /// </summary>
    public class Betfair {
        public const int HORSE_RACING_ROOT = 7;
        public const int GREYHOUND_ROOT = 4339;
        public const int SOCCER_ROOT = 1;
        private const string NON_BREAKING_SPACE = "\u00A0";
        /// <summary>
        /// Timeouts in milliseconds; DEFAULT_TIMEOUT, ten seconds, limits the account-details page
        /// download in ExtractAccountInfo.
        /// </summary>
        private const int QUICK_TIMEOUT = 500;
        private const int DEFAULT_TIMEOUT = 10000;
        private const int LONGER_TIMEOUT = 20000;
        public const int TOTAL_THREADS = 18;
        private int vendorId = 82;
        private string locale = "en";
        private string apiCurrency = "";
        /// <summary>
        /// Indexes into sessionsCreated: slot 0 is the data session and slot 1 is the bet session.
        /// </summary>
        private const int DATA_SESSION = 0;
        private const int BET_SESSION = 1;
        private int productId;
        private int apiMode;
        private int initialApiMode;
        private bool useIP;
        private bool useBetfair2;
        private bool useAusWallet;
        /// <summary>
        /// Session token from the last successful login. SetCookies copies it into the ssoid
        /// cookies, and APINGLogout sends it as X-Authentication. It stays null until a token is
        /// recorded.
        /// </summary>
        private string sessionId;
        /// <summary>
        /// All API-NG calls go through this client. The constructor points its betfair field back
        /// at this instance.
        /// </summary>
        private BetfairNG betfairNG;
        /// <summary>
        /// Number of ExtractOddsWithNGAPI calls in progress. It changes only under lock(this) and
        /// is held at zero or above on decrement.
        /// </summary>
        private int extractionCount;
        /// <summary>
        /// Public HTTP client shared with callers. SetCookies gives it the session cookies, so
        /// downloads such as ExtractAccountInfo's run as the logged-in user.
        /// </summary>
        public HttpHelper helper;
        /// <summary>
        /// SetCookies uses SITE_DNS, ACCOUNTSERVICES_DNS, AUS_SITE_DNS and SECURESITE_DNS as cookie
        /// domains, so changing them changes where the session cookie is sent.
        /// </summary>
        private string ACCOUNTSERVICES_DNS = "https://accountservices.betfair.com";
        private string SITE_DNS = "http://uk.site.sports.betfair.com";
        private string SECURESITE_DNS = "https://www.betfair.com";
        private string API_DNS = "https://api.betfair.com/exchange/v5/BFExchangeService";
        private string SITE_IP = "http://212.62.21.228";
        private string SECURESITE_IP = "https://212.62.21.228";
        private string API_IP = "https://84.20.192.244/exchange/v5/BFExchangeService";
        private string SITE2_DNS = "http://uk.site.sports.www6.betfair.com";
        private string SECURESITE2_DNS = "http://www6.betfair.com";
        private string SITE2_IP = "http://84.20.193.56";
        private string SECURESITE2_IP = "https://84.20.193.56";
        private string AUS_SITE_DNS = "http://au.site.sports.betfair.com";
        private string AUS_SITE_IP = "http://210.4.86.33";
        private string AUS_SECURESITE_DNS = "https://aus.betfair.com";
        private string AUS_API_DNS = "https://api-au.betfair.com/exchange/v5/BFExchangeService";
        private string AUS_API_IP = "https://210.4.86.17/exchange/v5/BFExchangeService";
        private string MENU_SITE = "";
        private string SITE = "";
        private string SECURESITE = "";
        private string API_SITE = "";
        /// <summary>
        /// One flag per session kind, indexed by DATA_SESSION and BET_SESSION. SetLoginDetails sets
        /// both after any login that is not part of registration.
        /// </summary>
        private bool[] sessionsCreated = new bool[2];
        private double lowBal;
        private double highBal;
        private DateTime balanceUpdatedTimeUK = DateTime.MinValue;
        private DateTime balanceUpdatedTimeAUS = DateTime.MinValue;
        private string balanceUK = "";
        private string balanceAUS = "";
        private bool agreedAPITerms;
        private bool useAPI;
        private bool useAPIOnlyForSupplements;
        private bool useAPIForBalance;
        private bool useAPIForExtractOdds;
        private bool useAPIForMultipleBets;
        private bool useAPIForSingleBet;
        private bool useAPIForGreenUpBet;
        private bool useAPIForCancelBets;
        private bool useAPIForCancelSingleBet;
        private bool useAPIForModifyBets;
        private bool useAPIForMyBets;
        private bool useAPI2ForMyBets;
        private bool useAPIForMenu;
        private bool APIOnlyLogin;
        private string userName = "";
        private int connectionMode;
        /// <summary>
        /// Set from APINGLogin's result in OpenAndLogonNG. LogOff checks this flag, not
        /// loggedOnWithAPI, before it clears anything.
        /// </summary>
        private bool loggedOn;
        /// <summary>
        /// Gate checked by ExtractAllMarketsWithNGAPI and ExtractOddsWithNGAPI. SetLoginDetails
        /// sets it outside registration, and LogOff clears it.
        /// </summary>
        private bool loggedOnWithAPI;
        /// <summary>
        /// Cached vendor client id. An empty string means it has not been fetched; GetClientId
        /// fills it on demand and RequestAPIPermission reads it as it stands.
        /// </summary>
        private string clientId = "";
        private bool busyUpdatingBalanceUK;
        private bool busyUpdatingBalanceAUS;
        private double dblBalanceUK;
        private double dblBalanceAUS;
        public static bool UseCompression = true;
        public static bool GetMatchedBets = true;
        public static bool GetUnmatchedBets = true;
        public static bool GetUnmatchedBetsViaAPI2 = false;
        public static bool GetMyBetsViaAPI = false;
        public Thread extractOddsThread;
        private string menuTopData = "";

        /// <summary>
        /// Creates the BetfairNG client and links it back to this object before any request can use
        /// it, then creates the shared HttpHelper.
        /// </summary>
        public Betfair() {
            this.betfairNG = new BetfairNG();
            this.betfairNG.betfair = this;
            this.helper = new HttpHelper();
        }

        public string SessionId {
            // Null until SetLoginDetails records a token.
            get { return this.sessionId; }
        }

        /// <summary>
        /// Records the user name and token and copies the token into ssoid cookies for each site
        /// root. During registration nothing more happens. Otherwise both session slots are marked
        /// created and loggedOnWithAPI is set, which allows market and odds extraction. APINGLogin
        /// calls this on a SUCCESS reply, and callers can also pass in a token they obtained
        /// elsewhere.
        /// </summary>
        public void SetLoginDetails(bool registrationProcess, string username, string sessionToken) {
            this.userName = username;
            this.sessionId = sessionToken;
            this.SetCookies(sessionToken);
            if (!registrationProcess) {
                try {
                    this.sessionsCreated[DATA_SESSION] = true;
                    this.sessionsCreated[BET_SESSION] = true;
                }
                catch (Exception) {
                }
                this.loggedOnWithAPI = true;
            }
        }

        public bool LoggedOnWithAPI {
            get { return this.loggedOnWithAPI; }
        }

        // Note this is 0 for primary exchange (uk) and 1 for secondary exchange (aus)
        // otherwise indeterminate
        public int GetPrimaryExchange() {
            // AUD maps to the Australian exchange. Any other currency, and also an empty or null
            // one, maps to UK, so the answer is UK until InitialiseFollowingNGLogin has stored the
            // account currency.
            if (this.apiCurrency != null && this.apiCurrency.Length > 0) {
                if (this.apiCurrency == "AUD") {
                    return BetfairNG.EXCHANGE_AUS;
                }
                else {
                    return BetfairNG.EXCHANGE_UK;
                }
            }
            return BetfairNG.EXCHANGE_UK;
        }

        public bool EstablishedAnAPIConnection {
            get { return true; }
        }

        public string UserId {
            // Empty until a login records the name; LogOff empties it again.
            get { return this.userName; }
        }

        /// <summary>
        /// Returns whether we should be using the API or the website.
        /// </summary>
        public bool UseAPI {
            get { return true; }
        }

        public int ExtractionCount {
            get { return this.extractionCount; }
        }

        /// <summary>
        /// Locks on this instance so that concurrent odds threads update the counter one at a time.
        /// </summary>
        private void IncrementExtractionCount() {
            lock (this) {
                this.extractionCount++;
                AppendToLog("Incremented Count to " + this.extractionCount);
            }
        }

        /// <summary>
        /// Paired with IncrementExtractionCount through ExtractOddsWithNGAPI's finally block. The
        /// clamp keeps the count from going below zero if decrements ever outnumber increments.
        /// </summary>
        private void DecrementExtractionCount() {

            lock (this) {
                this.extractionCount--;
                if (this.extractionCount < 0) {
                    this.extractionCount = 0;
                }
                AppendToLog("Decremented Count to " + this.extractionCount);
            }
        }

        private void AppendToLog(string msg) {
        }

        /// <summary>
        /// Ignores the market argument and returns the UK exchange, so every catalogue and book
        /// request sent from here goes to the UK exchange.
        /// </summary>
        public int GetExchange(MarketInfo mi) {
            return BetfairNG.EXCHANGE_UK;
        }

        /// <summary>
        /// Clears the cached user name, balances and client id and drops both login flags, but only
        /// when loggedOn is set. It sends nothing to the server; APINGLogout is the separate call
        /// that ends the session remotely.
        /// </summary>
        public void LogOff() {
            if (this.loggedOn) {
                this.userName = "";
                this.dblBalanceUK = this.dblBalanceAUS = 0;
                this.balanceUK = this.balanceAUS = "";
                this.clientId = "";
                this.loggedOn = false;
                this.loggedOnWithAPI = false;
            }
        }



        /// <summary>
        /// Downloads the account-details page using the session cookies and reads it by position.
        /// After the marker text it steps through span elements, taking the second as the name and
        /// the sixth as the email address. It returns false with an empty message if the marker is
        /// missing or sits at index 0, and false with the exception text if the download or scan
        /// throws. The ref outputs change only on success.
        /// </summary>
        public bool ExtractAccountInfo(ref string name, ref string emailAddress, ref string errorMessage) {
            errorMessage = "";

            try {
                string url = "https://myaccount.betfair.com/accountdetails/mydetails";
                string page = this.GetHttpHelper().DownloadPage(url, DEFAULT_TIMEOUT);

                int index = page.IndexOf("s-about-you");
                if (index > 0) {
                    int searchFrom = index;
                    int startSpan = 0;
                    int endSpan = 0;
                    // Each call's endSpan becomes the next call's start, so the six calls walk
                    // forward through consecutive span elements. The results of the first, third,
                    // fourth and fifth calls are discarded.
                    this.GetHttpHelper().FindHtmlTag(page, searchFrom, "span", "span", ref startSpan, ref endSpan);
                    searchFrom = endSpan;
                    string nameDtl = this.GetHttpHelper().FindHtmlTag(page, searchFrom, "span", "span", ref startSpan, ref endSpan);
                    searchFrom = endSpan;
                    this.GetHttpHelper().FindHtmlTag(page, searchFrom, "span", "span", ref startSpan, ref endSpan);
                    searchFrom = endSpan;
                    this.GetHttpHelper().FindHtmlTag(page, searchFrom, "span", "span", ref startSpan, ref endSpan);
                    searchFrom = endSpan;
                    this.GetHttpHelper().FindHtmlTag(page, searchFrom, "span", "span", ref startSpan, ref endSpan);
                    searchFrom = endSpan;
                    emailAddress = this.GetHttpHelper().FindHtmlTag(page, searchFrom, "span", "span", ref startSpan, ref endSpan);
                    name = nameDtl;

                    return true;
                }
            }
            catch (Exception ex) {
                errorMessage = "An exception occurred getting profile from Betfair - " + ex.Message;
                return false;
            }

            return false;
        }



        /// <summary>
        /// Returns false without any request if either credential is null. Otherwise it stores
        /// APINGLogin's outcome in loggedOn and, on failure, passes the readable error back in
        /// message. registrationProcess is passed as false, so a success also sets loggedOnWithAPI.
        /// </summary>
        public bool OpenAndLogonNG(string userid, string password, ref string message, out bool incorrectUsernamePassword) {
            message = "";
            incorrectUsernamePassword = false;
            if ((userid != null) && (password != null)) {
                string loginErrorCode = "";
                this.loggedOn = this.APINGLogin(userid, password, false, out loginErrorCode, out incorrectUsernamePassword);
                if (!this.loggedOn) {
                    message = loginErrorCode;
                }
                else {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds the same ssoid cookie for each site root the HttpHelper may visit, so downloads
        /// from any of them carry the session token. SetLoginDetails calls this whenever it records
        /// a token.
        /// </summary>
        private void SetCookies(string token) {
            this.helper.AddCookie(new Uri("http://betfair.com"), "ssoid", token);
            this.helper.AddCookie(new Uri("https://myaccount.betfair.com"), "ssoid", token);
            this.helper.AddCookie(new Uri(this.SITE_DNS), "ssoid", token);
            this.helper.AddCookie(new Uri(this.ACCOUNTSERVICES_DNS), "ssoid", token);
            this.helper.AddCookie(new Uri(this.AUS_SITE_DNS), "ssoid", token);
            this.helper.AddCookie(new Uri(this.SECURESITE_DNS), "ssoid", token);
        }

        /// <summary>
        /// Builds the address of the interactive login page, with the live application key as the
        /// product parameter and a return address appended after it.
        /// </summary>
        public string GetLoginURL() {
            string url = "https://identitysso.betfair.com/view/login?product=";
            url = url + this.betfairNG.GetLiveKey();
            url = url + "&url=https://www.betfair.com";
            return url;
        }

        /// <summary>
        /// Posts the form-encoded credentials to the identity login endpoint, with the live
        /// application key in X-Application and a 15 second timeout, and lets BetfairNG read the
        /// JSON reply. A SUCCESS status records the token through SetLoginDetails. Any other status
        /// is translated by LookupNGLoginErrorCode, which also sets incorrectUsernamePassword.
        /// Errors are not thrown to the caller: a failure returns false with loginErrorCode set.
        /// </summary>
        public bool APINGLogin(string username, string password, bool registrationProcess, out string loginErrorCode, out bool incorrectUsernamePassword) {
            bool result = false;
            loginErrorCode = "";
            incorrectUsernamePassword = false;
            try {
                // Build the post data
                string postData = "username=" + HttpUtility.UrlEncode(username, System.Text.Encoding.UTF8);
                postData = postData + "&password=" + HttpUtility.UrlEncode(password, System.Text.Encoding.UTF8);
                // UrlEncode turns every non-ASCII character into %XX escapes, so the text is pure
                // ASCII. Its ASCII bytes therefore equal its UTF-8 bytes, and ContentLength
                // matches the body.
                byte[] postDataArray = System.Text.Encoding.ASCII.GetBytes(postData);

                HttpWebRequest webRequest = ((System.Net.HttpWebRequest)System.Net.WebRequest.Create("https://identitysso.betfair.com/api/login"));
                webRequest.Timeout = 15000;
                webRequest.Method = "POST";
                webRequest.Headers.Add("X-Application", this.betfairNG.GetLiveKey());
                webRequest.ContentType = "application/x-www-form-urlencoded";
                webRequest.ContentLength = postDataArray.Length;
                webRequest.Accept = "application/json";
                // The body must be written and the stream closed before BetfairNG asks for the
                // response.
                Stream poststream = webRequest.GetRequestStream();
                poststream.Write(postDataArray, 0, postDataArray.Length);
                poststream.Close();
                CyteLioHelper.LoginResponse loginRes = this.betfairNG.GetLoginResponse(webRequest);
                if (loginRes != null) {
                    if (loginRes.status == "SUCCESS") {
                        // registrationProcess is passed through, so during registration only the
                        // name, token and cookies are stored.
                        this.SetLoginDetails(registrationProcess, username, loginRes.token);
                        result = true;
                    }
                    else {
                        result = false;
                        loginErrorCode = this.LookupNGLoginErrorCode(loginRes.error, out incorrectUsernamePassword);
                    }
                }
                else {
                    result = false;
                    loginErrorCode = "Null response logging into betfair";
                }
            }
            catch (CyteLioHelper.APINGException ex) {
                // A timeout gets a short retry message. Any other API failure builds a multi-line
                // message from each part of the exception that is present, ending with the raw
                // response when there is one.
                if (ex.exceptionType == CyteLioHelper.APINGException.ExceptionType.TIMEOUT) {
                    loginErrorCode = "A timeout occurred while logging into betfair. Please try again.";
                }
                else {
                    loginErrorCode = "An exception occurred while logging into betfair.";
                    if (ex.message != "") {
                        loginErrorCode = loginErrorCode + "\r\n" + ex.message;
                    }
                    if (ex.errorDetails != null) {
                        loginErrorCode = loginErrorCode + "\r\n" + ex.errorDetails.code + " - " + ex.errorDetails.message;
                    }
                    if (ex.accountServicesErrorDetails != null) {
                        loginErrorCode = loginErrorCode + "\r\n" + ex.accountServicesErrorDetails.code + " - " + ex.accountServicesErrorDetails.message;
                    }
                    if (ex.InnerException != null) {
                        loginErrorCode = loginErrorCode + "\r\n" + ex.InnerException.Message;
                    }
                    if (ex.rawResponse != "") {
                        loginErrorCode += "\r\nRaw:" + ex.rawResponse;
                    }
                }
            }
            catch (Exception ex) {
                loginErrorCode = "An exception was thrown during login: " + ex.Message;
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Meant to run after a successful login. It reads account details from the UK exchange and
        /// keeps the currency, which GetPrimaryExchange and GetAPICurrency report. It also keeps
        /// the locale, narrowed to a supported code by ValidateLocale, which later catalogue, book
        /// and market-tree requests send. Both error paths return false with a readable errorMsg.
        /// </summary>
        public bool InitialiseFollowingNGLogin(out string errorMsg) {
            bool result = false;
            errorMsg = "";
            try {
                CyteLioHelper.AccountDetailsResponse accountDetails = this.betfairNG.GetAccountDetails(BetfairNG.EXCHANGE_UK);
                this.apiCurrency = accountDetails.currencyCode;
                this.locale = this.ValidateLocale(accountDetails.localeCode);
                result = true;
            }
            catch (CyteLioHelper.APINGException ex) {
                errorMsg = "Unable to get account details. " + this.LookupNGExceptionErrorCode(ex);
            }
            catch (Exception ex) {
                errorMsg = "Unable to get account details. (" + ex.Message + ")";
            }
            return result;
        }

        /// <summary>
        /// Returns 0 when there is no API login or when an exception occurs, with errorMsg set in
        /// the second case. Otherwise it returns the event count BetfairNG reports after rebuilding
        /// its market tree from the navigation file in the current locale.
        /// </summary>
        public int ExtractAllMarketsWithNGAPI(out string errorMsg) {
            errorMsg = "";
            if (this.loggedOnWithAPI) {
                try {
                    if (this.betfairNG != null) {
                        int eventCount = this.betfairNG.RefreshMarketTreeUsingMarketNavigationFile(this.locale, out errorMsg);
                        return eventCount;
                    }
                }
                catch (Exception ex) {
                    errorMsg = "Unable to get all markets. (" + ex.Message + ")";
                }
            }
            return 0;
        }

        /// <summary>
        /// Sends the stored token to the identity logout endpoint with a 15 second timeout. It
        /// returns true only for a SUCCESS status. A non-success reply puts its error text into
        /// logoutErrorCode, while a null reply or any exception returns false with an empty code.
        /// Local login state is left alone; LogOff clears that.
        /// </summary>
        public bool APINGLogout(out string logoutErrorCode) {
            bool result = false;
            logoutErrorCode = "";
            try {
                string ssid = this.SessionId;

                HttpWebRequest webRequest = ((System.Net.HttpWebRequest)System.Net.WebRequest.Create("https://identitysso.betfair.com/api/logout"));
                webRequest.Method = "GET";
                webRequest.Timeout = 15000;
                webRequest.Headers.Add("X-Application", this.betfairNG.GetLiveKey());
                webRequest.Headers.Add("X-Authentication", ssid);
                webRequest.ContentType = "application/x-www-form-urlencoded";
                webRequest.Accept = "application/json";
                CyteLioHelper.LogoutResponse logoutResp = this.betfairNG.GetLogoutResponse(webRequest);
                if (logoutResp != null) {
                    if (logoutResp.status == "SUCCESS") {
                        result = true;
                    }
                    else {
                        result = false;
                        logoutErrorCode = logoutResp.error;
                    }
                }
            }
            catch (Exception) {
            }
            return result;
        }

        /// <summary>
        /// Asks BetfairNG for the vendor client id once and caches it. An empty answer leaves the
        /// cache empty, so the next call asks again.
        /// </summary>
        public string GetClientId() {
            if ((this.clientId == "") && (this.betfairNG != null)) {
                this.clientId = this.betfairNG.GetVendorClientId();
            }
            return this.clientId;
        }

        /// <returns>Null if we cannot yet determine the currency</returns>
        public string GetAPICurrency() {
            // Holds an empty string until InitialiseFollowingNGLogin stores the account currency.
            return this.apiCurrency;
        }

        public string GetLocale() {
            return this.locale;
        }

        /// <summary>
        /// Builds "&lt;day-of-year + 300&gt;|&lt;user name padded with spaces to 28 characters&gt;"
        /// and passes it to the form's Encrypt. For example, on day 45 the text starts "345|".
        /// DateTime.Now is local time, so the value changes at local midnight.
        /// </summary>
        public byte[] GetAuthenticode(RalviDor.Form1 form) {
            // Have bumped up the day of year value by 300 days so it doesn't clash with the 80000 version
            return form.Encrypt("" + (300 + DateTime.Now.DayOfYear) + "|" + this.userName.PadRight(28));
        }


        /// <summary>
        /// Asks the product authentication web service for a subscription token for the cached
        /// clientId and product name, with a 30 second timeout, then activates that token through
        /// BetfairNG. clientId is read straight from the field, so it is empty unless GetClientId
        /// has already run. Returns true only when activation succeeds; additionalMessage says
        /// which stage failed.
        /// </summary>
        public bool RequestAPIPermission(out string additionalMessage) {
            bool result = false;
            additionalMessage = "";
            try {
                RalviDor.NewAuthenticationService.Authenticate authenticationService = new RalviDor.NewAuthenticationService.Authenticate();
                authenticationService.Url = "https://appauth.productauth.example/ProductAuthenticationV3/AuthenticateV3.asmx";
                authenticationService.Timeout = 30000;

                string productName;
                productName = "CyteLioPro";
                bool hasTrialExpired = false;
                string token = authenticationService.GetSubscriptionToken(this.clientId, productName, hasTrialExpired);
                if (token != "") {
                    result = this.ActivateApplicationSubscription(token);
                    if (!result) {
                        additionalMessage = "(Unable to activate subscription token)";
                    }
                }
                else {
                    additionalMessage = "(Unable to get subscription token)";
                }
            }
            catch (Exception) {
                additionalMessage = "(Exception caught while communicating with CyteLio server)";
            }
            return result;
        }

        /// <summary>
        /// Any exception from BetfairNG is swallowed and reported as false, as is a missing client.
        /// </summary>
        public bool ActivateApplicationSubscription(string token) {
            if (this.betfairNG != null) {
                try {
                    return this.betfairNG.ActivateApplicationSubscription(token);
                }
                catch {
                }
            }
            return false;
        }

        /// <summary>
        /// Probes the API by listing event types on the UK exchange. An APING error with code
        /// INVALID_APP_KEY means permission is still needed, and the method returns true. Any other
        /// error, including timeouts and non-API exceptions, sets unknownStatus and returns false.
        /// A successful listing returns false with unknownStatus false.
        /// </summary>
        public bool NeedAPINGPermission(out bool unknownStatus) {
            bool result = false;
            unknownStatus = false;
            if (this.betfairNG != null) {
                try {
                    this.betfairNG.ListEventTypes(BetfairNG.EXCHANGE_UK);
                }
                catch (CyteLioHelper.APINGException ex) {
                    if (ex.exceptionType == CyteLioHelper.APINGException.ExceptionType.APING) {
                        // The null-conditional chain yields null when any level of the details is
                        // missing, and null goes to the unknown-status branch.
                        string errorCode = ex.errorDetails?.data?.APINGException?.errorCode;
                        if (errorCode == "INVALID_APP_KEY") {
                            result = true;
                        }
                        else {
                            unknownStatus = true;
                        }
                    }
                    else {
                        unknownStatus = true;
                    }
                }
                catch (Exception) {
                    unknownStatus = true;
                }
            }
            return result;
        }

        public HttpHelper GetHttpHelper() {
            return this.helper;
        }

        /// <summary>
        /// Passes through only the ten listed two-letter codes. Null and every other value,
        /// including case variants such as "EN" or codes with a region suffix, become "en", because
        /// matching is exact.
        /// </summary>
        public string ValidateLocale(string apiLocale) {
            string locale = "en";
            if (apiLocale != null) {
                switch (apiLocale) {
                    case "en":
                        locale = "en";
                        break;

                    case "es":
                        locale = "es";
                        break;

                    case "it":
                        locale = "it";
                        break;

                    case "de":
                        locale = "de";
                        break;

                    case "sv":
                        locale = "sv";
                        break;

                    case "pt":
                        locale = "pt";
                        break;

                    case "ru":
                        locale = "ru";
                        break;

                    case "el":
                        locale = "el";
                        break;

                    case "bg":
                        locale = "bg";
                        break;

                    case "da":
                        locale = "da";
                        break;

                    default:
                        locale = "en";
                        break;
                }
            }
            return locale;
        }

        private void LogToConsole(string msg) {
        }

        /// <summary>
        /// Public entry point; it hands everything to ExtractOddsWithNGAPI unchanged.
        /// </summary>
        public ThreadWrapper.Status ExtractOdds(MarketInfo marketInfo, bool includeFullDepth, bool includeTradedVolume, long callId, IFeedback feedback, out string extraInfo) {
            return this.ExtractOddsWithNGAPI(marketInfo, includeFullDepth, includeTradedVolume, callId, feedback, out extraInfo);
        }


        /// <summary>
        /// Gets the static market info from the API unless we already have it.
        /// </summary>
        /// <param name="marketInfo">Market we are interested in.</param>
        public bool GetStaticMarketInfoWithAPIIfRequired(MarketInfo marketInfo, IFeedback feedback, out string extraInfo) {
            extraInfo = "";
            if (marketInfo == null) {
                return false;
            }
            bool result = false;
            AppendToLog("GetStaticMarketInfoWithAPIIfRequired - Market Id " + marketInfo.MarketId);
            // A non-null currentMarket counts as already loaded, so once it is set later calls
            // return true without any request.
            if (marketInfo.currentMarket != null) {
                AppendToLog("GetStaticMarketInfoWithAPIIfRequired - Already Have Market - Market Id " + marketInfo.MarketId);
                result = true;
            }
            else {
                result = this.GetStaticMarketInfoWithNGAPI(marketInfo, feedback, out extraInfo);
            }
            AppendToLog("GetStaticMarketInfoWithAPIIfRequired - Exit - Market Id " + marketInfo.MarketId);
            return result;
        }


        /// <summary>
        /// busyGettingStaticMarket is tested and set under lock(marketInfo), so at most one thread
        /// fetches a given market's catalogue at a time. A second caller returns false at once,
        /// with empty extraInfo, instead of waiting, and ExtractOddsWithNGAPI treats that as a
        /// failed extraction. A null catalogue marks the market closed and suspended and returns
        /// false. Exceptions return false with the details in extraInfo.
        /// </summary>
        private bool GetStaticMarketInfoWithNGAPI(MarketInfo marketInfo, IFeedback feedback, out string extraInfo) {
            bool result = false;
            extraInfo = "";

            CyteLioHelper.MarketCatalogue marketCatalogue = null;
            bool ownsBusyFlag = false;
            try {
                lock (marketInfo) {
                    if (marketInfo.busyGettingStaticMarket) {
                        // This return still runs the finally block, but ownsBusyFlag is false
                        // there, so the other thread's flag stays set.
                        return false;
                    }
                    else {
                        marketInfo.busyGettingStaticMarket = true;
                        ownsBusyFlag = true;
                    }
                }

                string marketId = marketInfo.MarketId;
                marketCatalogue = this.betfairNG.GetFullMarketCatalogue(this.GetExchange(marketInfo), marketId, this.locale, out extraInfo);
                if (marketCatalogue != null) {
                    marketInfo.SetCurrentMarket(marketCatalogue);
                    result = true;
                }
                else {
                    // The name becomes a closed note with the id; a market id of 1.23 gives
                    // "Market Closed (1.23)".
                    marketInfo.MarketName = "Market Closed (" + marketId + ")";
                    marketInfo.marketClosed = true;
                    marketInfo.Suspended = true;
                    // Do NOT set result to be true as the markets can all be closed
                }

            }
            catch (CyteLioHelper.APINGException extractException) {
                extraInfo = this.BuildAPINGExceptionReport(extractException);
                marketCatalogue = null;
            }
            catch (Exception exAPI) {
                extraInfo = "Exception caught in GetStaticMarketInfoWithNGAPI - " + exAPI.Message;
            }
            finally {
                // The fetch that set the flag clears it on every exit path, including exceptions,
                // so later calls are not blocked.
                if (ownsBusyFlag) {
                    marketInfo.busyGettingStaticMarket = false;
                }
            }
            AppendToLog("GetStaticMarketInfoWithAPIIfRequired - Exit - Market Id " + marketInfo.MarketId);
            return result;
        }

        /// <summary>
        /// Flattens the nested error details into one comma-separated line, adding each level only
        /// when the level above it exists. A timeout with no details gives "Type = TIMEOUT,". A
        /// null exception gives an empty string.
        /// </summary>
        private string BuildAPINGExceptionReport(CyteLioHelper.APINGException extractException) {
            string report = "";
            if (extractException != null) {
                report = "Type = " + extractException.exceptionType.ToString() + ",";
                if (extractException.errorDetails != null) {
                    report = report + "ErrDets: " + extractException.errorDetails.code + "," + extractException.errorDetails.message + ",";
                    if (extractException.errorDetails.data != null) {
                        report = report + "Data: " + extractException.errorDetails.data.exceptionname + ",";
                        if (extractException.errorDetails.data.APINGException != null) {
                            report = report + extractException.errorDetails.data.APINGException.errorCode + "," + extractException.errorDetails.data.APINGException.errorDetails + "," + extractException.errorDetails.data.APINGException.requestUUID + ",";
                        }
                    }
                }
            }
            return report;
        }


        /// <summary>
        /// Refreshes one market's prices. It makes sure the catalogue is loaded, asks for a single
        /// market book, rebuilds the runners under the market's extractingOddsLock and fires the
        /// odds-updated event. Status starts at Running and becomes Completed only when exactly one
        /// book came back. Failed or Timeout mark failures, with extraInfo naming the stage. A book
        /// list of any other size leaves status at Running. The extraction count is raised before
        /// the outer try and lowered in its finally, so the two always balance.
        /// </summary>
        private ThreadWrapper.Status ExtractOddsWithNGAPI(MarketInfo marketInfo, bool includeFullDepth, bool includeTradedVolume, long callId, IFeedback feedback, out string extraInfo) {
            ThreadWrapper.Status status = ThreadWrapper.Status.Running; // Presume the best
            extraInfo = "";
            int socketTime = 0;
            this.AppendToLog("ExtractOddsWithNGAPI Start - Market Id " + marketInfo.MarketId);
            this.IncrementExtractionCount();
            DateTime dateCaptured = DateTime.Now;
            try {

                if (this.loggedOnWithAPI && marketInfo != null) {
                    CyteLioHelper.PriceProjection projections = new CyteLioHelper.PriceProjection();

                    // Three nested handlers wrap this work. They tag what they catch as (4), (5)
                    // and the outermost as (6) in extraInfo, and each sets Failed.
                    try {
                        try {
                            ArrayList runners = new ArrayList();
                            ArrayList marketBooks = null;

                            this.AppendToLog("ExtractOddsWithNGAPI - About to get static market info - Market Id " + marketInfo.MarketId);
                            bool gotLoadsOfStaticMarketInfo = this.GetStaticMarketInfoWithAPIIfRequired(marketInfo, feedback, out extraInfo);
                            this.AppendToLog("ExtractOddsWithNGAPI - Returned from getting static market info - Market Id " + marketInfo.MarketId);
                            // Even without a catalogue the odds-updated event fires before Failed
                            // is returned. The catalogue stage's detail is prefixed so the failing
                            // call can be told apart.
                            if (!gotLoadsOfStaticMarketInfo) {

                                this.AppendToLog("ExtractOddsWithNGAPI End - no static market - Market Id " + marketInfo.MarketId);
                                this.LogToConsole("ExtractOddsWithNGAPI End - no static market - Market Id " + marketInfo.MarketId);
                                status = ThreadWrapper.Status.Failed;
                                marketInfo.FireOddsUpdatedEvent(dateCaptured, includeFullDepth || includeTradedVolume);
                                extraInfo = "GetStaticMarketInfo - " + extraInfo;
                                return status;
                            }

                            this.AppendToLog("ExtractOddsWithNGAPI - About to getMarketPricesCompressed - Market Id " + marketInfo.MarketId);
                            try {
                                string[] marketIds = new string[1];
                                marketIds[0] = marketInfo.MarketId;
                                // Best-offer projection: three price levels per side, with stakes
                                // rolled up by the STAKE model at a limit of 2.
                                projections.exBestOffersOverrides = new CyteLioHelper.ExBestOffersOverrides();
                                projections.exBestOffersOverrides.bestPricesDepth = 3;
                                projections.exBestOffersOverrides.rollupModel = CyteLioHelper.RollupModel.STAKE;
                                projections.exBestOffersOverrides.rollupLimit = 2;
                                // count sizes priceData: 1 for the offers entry, plus 1 for SP
                                // because specialSP is set, plus 1 for traded volume. With traded
                                // volume there are 3 slots: EX_ALL_OFFERS, EX_TRADED and
                                // SP_AVAILABLE. Without it there are 2: the offers entry and
                                // SP_AVAILABLE.
                                bool specialSP = true;
                                int count = 1;
                                if (includeTradedVolume) {
                                    // If we need traded volume then we will need the full depth..
                                    includeFullDepth = true;
                                }
                                if (specialSP) {
                                    count++;
                                }
                                if (includeTradedVolume) {
                                    count++;
                                }
                                projections.priceData = new CyteLioHelper.PriceData[count];
                                if (includeFullDepth) {
                                    projections.priceData[0] = CyteLioHelper.PriceData.EX_ALL_OFFERS;
                                }
                                else {
                                    projections.priceData[0] = CyteLioHelper.PriceData.EX_BEST_OFFERS;
                                }
                                if (includeTradedVolume) {
                                    projections.priceData[1] = CyteLioHelper.PriceData.EX_TRADED;
                                    if (specialSP) {
                                        projections.priceData[2] = CyteLioHelper.PriceData.SP_AVAILABLE;
                                    }
                                }
                                else if (specialSP) {
                                    projections.priceData[1] = CyteLioHelper.PriceData.SP_AVAILABLE;
                                }
                                projections.virtualise = true;
                                projections.rolloverStakes = false;
                                DateTime dtStart = DateTime.Now;
                                dateCaptured = DateTime.Now; // Set it here to the time we send off the request itself as this gives us more period for good execution.
                                // Requests the book for the one market id with all orders and
                                // matches rolled up by average price, in the locale stored after
                                // login.
                                marketBooks = this.betfairNG.ListMarketBook(this.GetExchange(marketInfo), marketIds, projections, false, OrderProjection.ALL, MatchProjection.ROLLED_UP_BY_AVG_PRICE, this.locale, out extraInfo);
                                if (extraInfo != "") {
                                    // Prepend "ListMarketBook" to the extra information to make it obvious which API fails where.
                                    extraInfo = "ListMarketBook - " + extraInfo;
                                }
                                DateTime dtEnd = DateTime.Now;
                                TimeSpan elapsed = dtEnd.Subtract(dtStart);
                                // Round-trip time of the book request in milliseconds, logged and
                                // passed to ExtraFeedback after processing.
                                socketTime = (int)elapsed.TotalMilliseconds;
                                this.AppendToLog("ExtractOddsWithNGAPI - Got MarketPricesCompressed [" + socketTime + "] - Market Id " + marketInfo.MarketId);
                            }
                            catch (CyteLioHelper.APINGException extractException) {
                                // A failed request leaves marketBooks null, so the processing
                                // block is skipped but the lock is still taken and released. A
                                // timeout is reported separately from other failures.
                                marketBooks = null;
                                if (extractException.exceptionType == APINGException.ExceptionType.TIMEOUT) {
                                    status = ThreadWrapper.Status.Timeout;
                                }
                                else {
                                    status = ThreadWrapper.Status.Failed;
                                }
                                extraInfo = "ListMarketBook - " + this.BuildAPINGExceptionReport(extractException);
                                ExtraFeedback(feedback, "Exception : " + extractException.Message);
                            }
                            bool didLock = false;
                            try {
                                // Monitor.Enter with a ref flag records whether the lock was
                                // really taken, so the finally releases it only in that case.
                                // Market state updates and the event all happen under this
                                // per-market lock, so two extractions of the same market cannot
                                // interleave their runner updates.
                                Monitor.Enter(marketInfo.extractingOddsLock, ref didLock);
                                // Only a reply with exactly one book is processed, matching the
                                // single id that was requested.
                                if ((marketBooks != null) && (marketBooks.Count == 1)) {
                                    CyteLioHelper.MarketBook marketBook = marketBooks[0] as CyteLioHelper.MarketBook;

                                    double totalMatched = 0;


                                    try {
                                        // A CLOSED status sets marketClosed, and a closed market
                                        // is forced to suspended, not in play and zero delay. This
                                        // also applies when marketClosed was set earlier, for
                                        // example by the catalogue fetch. Otherwise suspension
                                        // follows the SUSPENDED status, and the bet delay is kept
                                        // only while the market is in play.
                                        marketInfo.UpdateCurrentMarket(marketBook);
                                        marketInfo.MarketName = marketInfo.currentMarket.name;
                                        if (marketBook.status == CyteLioHelper.MarketStatus.CLOSED) {
                                            // Mark as market is closed
                                            marketInfo.marketClosed = true;
                                        }
                                        if (marketInfo.marketClosed) {
                                            marketInfo.Suspended = true;
                                            marketInfo.InPlay = false;
                                            marketInfo.inplayDelay = 0;
                                        }
                                        else {
                                            marketInfo.Suspended = (marketBook.status == CyteLioHelper.MarketStatus.SUSPENDED);
                                            marketInfo.InPlay = marketBook.inplay;
                                            if (marketInfo.InPlay) {
                                                marketInfo.inplayDelay = marketBook.betDelay;
                                            }
                                            else {
                                                marketInfo.inplayDelay = 0;
                                            }
                                        }
                                    }
                                    catch (Exception) {
                                        this.AppendToLog("ExtractOddsWithNGAPI - Exception 1 caught - Market Id " + marketInfo.MarketId);
                                    }
                                    DateTime timeCaptured = DateTime.Now;
                                    try {
                                        if (marketBook.runners != null) {
                                            string removedRunners = "";
                                            foreach (CyteLioHelper.Runner r in marketBook.runners) {
                                                if (r.status == CyteLioHelper.RunnerStatus.REMOVED) {
                                                    removedRunners = removedRunners + r.selectionId + "|";
                                                }
                                            }
                                        }
                                        if (marketBook.runners != null) {
                                            int orderIndex = 0;
                                            Console.Out.WriteLine("Book Version:" + marketBook.version);
                                            // Only ACTIVE runners become model Runners. orderIndex
                                            // numbers them 0, 1, 2 in book order, so removed
                                            // runners leave no gaps.
                                            foreach (CyteLioHelper.Runner r in marketBook.runners) {
                                                if (r.status == CyteLioHelper.RunnerStatus.ACTIVE) {
                                                    CyteLio.Model.Runner runner = new CyteLio.Model.Runner();
                                                    // All twelve price and size fields start as the text
                                                    // "null". ParseRunnerValues turns that into 0 for
                                                    // any level the rollup does not fill.
                                                    runner.layOdds1 = runner.layValue1 = "null";
                                                    runner.layOdds2 = runner.layValue2 = "null";
                                                    runner.layOdds3 = runner.layValue3 = "null";
                                                    runner.backOdds1 = runner.backValue1 = "null";
                                                    runner.backOdds2 = runner.backValue2 = "null";
                                                    runner.backOdds3 = runner.backValue3 = "null";
                                                    runner.timeCaptured = timeCaptured;
                                                    runner.selectionId = r.selectionId.ToString();
                                                    runner.asianLineId = 0;
                                                    runner.handicap = r.handicap;
                                                    // The id combines the selection, the Asian line (0
                                                    // here) and the handicap. It is the key into
                                                    // runnerVolume, runnerLastMatchedPrice and
                                                    // runnerNames.
                                                    runner.id = CyteLio.Model.Runner.EncodeRunnerId(runner.selectionId, runner.asianLineId, runner.handicap);
                                                    runner.orderIndex = orderIndex++;
                                                    double totalVolume = r.totalMatched;
                                                    double lastRunnerVolume = 0;
                                                    double lastRunnerLastMatchedPrice = 0;
                                                    // Previous values come from the market's per-runner
                                                    // tables. A missing entry counts as 0.
                                                    if (marketInfo.runnerVolume != null && marketInfo.runnerVolume.ContainsKey(runner.id)) {
                                                        lastRunnerVolume = (double)marketInfo.runnerVolume[runner.id];
                                                    }
                                                    if (marketInfo.runnerLastMatchedPrice != null && marketInfo.runnerLastMatchedPrice.ContainsKey(runner.id)) {
                                                        lastRunnerLastMatchedPrice = (double)marketInfo.runnerLastMatchedPrice[runner.id];
                                                    }
                                                    // Sometimes Total Matched actually goes down massively for no very obvious reason
                                                    // These are most likely to be when the request was routed to two different
                                                    // data sources - one with matched volume in and one without..
                                                    // I'm trying to hide this occurance from the user for now..
                                                    if (lastRunnerVolume == 0) {
                                                        runner.volume = 0;
                                                    }
                                                    else {
                                                        runner.volume = Math.Max(totalVolume - lastRunnerVolume, 0);
                                                    }
                                                    marketInfo.runnerVolume[runner.id] = totalVolume;
                                                    runner.totalVolume = totalVolume;
                                                    totalMatched = totalMatched + totalVolume;
                                                    runner.name = (string)marketInfo.runnerNames[runner.id];
                                                    double lastMatchedPrice = r.lastPriceTraded;
                                                    // Movement compares the price with the one stored at
                                                    // the previous poll: after 3.2, a price of 3.5 is Up
                                                    // and 3.0 is Down. An unchanged price is Same only
                                                    // if volume traded since then, otherwise NotUpdated.
                                                    // With no earlier price above 0 the movement is
                                                    // NotUpdated.
                                                    if (lastRunnerLastMatchedPrice > 0) {
                                                        if (lastMatchedPrice > lastRunnerLastMatchedPrice) {
                                                            runner.lastMatchedPriceMovement = CyteLio.Model.Runner.Movement.Up;
                                                        }
                                                        else if (lastMatchedPrice < lastRunnerLastMatchedPrice) {
                                                            runner.lastMatchedPriceMovement = CyteLio.Model.Runner.Movement.Down;
                                                        }
                                                        else if (runner.volume > 0) {
                                                            runner.lastMatchedPriceMovement = CyteLio.Model.Runner.Movement.Same;
                                                        }
                                                        else {
                                                            runner.lastMatchedPriceMovement = CyteLio.Model.Runner.Movement.NotUpdated;
                                                        }
                                                        runner.lastMatchedPrice = lastMatchedPrice;
                                                    }
                                                    else {
                                                        runner.lastMatchedPrice = lastMatchedPrice;
                                                        runner.lastMatchedPriceMovement = CyteLio.Model.Runner.Movement.NotUpdated;
                                                    }
                                                    // A price of 4.0 gives an implied probability of
                                                    // 0.25. With no traded price (0) impliedProb is not
                                                    // set.
                                                    if (runner.lastMatchedPrice > 0) {
                                                        runner.impliedProb = 1 / runner.lastMatchedPrice;
                                                    }
                                                    // The new price is stored even when it is 0, so the
                                                    // next poll finds no earlier price above 0 and
                                                    // reports NotUpdated.
                                                    marketInfo.runnerLastMatchedPrice[runner.id] = lastMatchedPrice;
                                                    runner.reductionFactor = r.adjustmentFactor;
                                                    runner.reductionFactorSet = true;
                                                    // SP prices are copied only when the book carries SP
                                                    // data, which the SP_AVAILABLE projection asks for.
                                                    if (r.sp != null) {
                                                        runner.farSPPrice = r.sp.farPrice;
                                                        runner.nearSPPrice = r.sp.nearPrice;
                                                        runner.actualSPPrice = r.sp.actualSP;
                                                    }
                                                    // The first rolled-up back level goes into the 3
                                                    // slot and the first lay level into the 1 slot, and
                                                    // each call continues where the previous one
                                                    // stopped. backOdds3 and layOdds1 therefore hold the
                                                    // first entry of each list, and CalcBookPercs reads
                                                    // those two.
                                                    if (r.ex != null) {
                                                        int nextStart = 0;
                                                        int increment = 0;
                                                        this.RollupStakes(r.ex.availableToBack, nextStart, ref runner.backOdds3, ref runner.backValue3, ref increment);
                                                        nextStart = increment;
                                                        this.RollupStakes(r.ex.availableToBack, nextStart, ref runner.backOdds2, ref runner.backValue2, ref increment);
                                                        nextStart = increment;
                                                        this.RollupStakes(r.ex.availableToBack, nextStart, ref runner.backOdds1, ref runner.backValue1, ref increment);
                                                        nextStart = 0;
                                                        increment = 0;
                                                        this.RollupStakes(r.ex.availableToLay, nextStart, ref runner.layOdds1, ref runner.layValue1, ref increment);
                                                        nextStart = increment;
                                                        this.RollupStakes(r.ex.availableToLay, nextStart, ref runner.layOdds2, ref runner.layValue2, ref increment);
                                                        nextStart = increment;
                                                        this.RollupStakes(r.ex.availableToLay, nextStart, ref runner.layOdds3, ref runner.layValue3, ref increment);
                                                    }
                                                    // Runs after the rollup so the numeric fields match
                                                    // the text just set.
                                                    this.ParseRunnerValues(runner, marketInfo);
                                                    runners.Add(runner);
                                                }
                                            }
                                        }
                                        // totalMatched is the sum of the active runners' totals
                                        // from this poll.
                                        double old = marketInfo.totalMatched;
                                        marketInfo.totalMatched = totalMatched;
                                        // The history shifts only when its array length equals
                                        // totalMatchedMA. For example, with MA 3 and records [10,
                                        // 8, 5], a new total of 12 gives [12, 10, 8]. The total is
                                        // stored truncated to int.
                                        if (marketInfo.totalMatchedMA > 0 && marketInfo.totalMatchedRecord.Length == marketInfo.totalMatchedMA) {
                                            lock (marketInfo) {
                                                for (int i = marketInfo.totalMatchedMA - 1; i > 0; i--) {
                                                    marketInfo.totalMatchedRecord[i] = marketInfo.totalMatchedRecord[i - 1];
                                                    marketInfo.totalMatchedRecordTime[i] = marketInfo.totalMatchedRecordTime[i - 1];
                                                }
                                                marketInfo.totalMatchedRecord[0] = (int)marketInfo.totalMatched;
                                                marketInfo.totalMatchedRecordTime[0] = DateTime.Now;

                                            }
                                        }
                                        // Only an increase updates totalMatchedIncrease and its
                                        // time; a fall or no change keeps the last recorded
                                        // increase.
                                        if (marketInfo.totalMatched > old) {
                                            marketInfo.totalMatchedIncrease = marketInfo.totalMatched - old;
                                            marketInfo.totalMatchedIncreasedTime = DateTime.Now;
                                        }
                                        // The runner list is replaced as a whole before the event
                                        // fires, so listeners read the new list.
                                        marketInfo.RunnerInfo = runners;
                                        this.AppendToLog("ExtractOddsWithNGAPI About to fire Odds Updated Event - Market Id " + marketInfo.MarketId);
                                        this.ExtraFeedback(feedback, ":  [ " + socketTime + " ] ");
                                        marketInfo.FireOddsUpdatedEvent(dateCaptured, includeFullDepth || includeTradedVolume);
                                        this.AppendToLog("ExtractOddsWithNGAPI Fired Odds Updated Event - Market Id " + marketInfo.MarketId);
                                    }
                                    catch (Exception exJ0) {
                                        this.AppendToLog("ExtractOddsWithNGAPI - Exception 3 caught - Market Id " + marketInfo.MarketId);
                                        extraInfo = "ExtractOddsWithNGAPI(3) - " + exJ0.Message;
                                    }
                                }
                            }
                            finally {
                                if (didLock) {
                                    Monitor.Exit(marketInfo.extractingOddsLock);
                                }
                            }

                            if ((marketBooks != null) && (marketBooks.Count == 1)) {
                                status = ThreadWrapper.Status.Completed;
                            }
                        }
                        catch (Exception exJ) {
                            this.AppendToLog("ExtractOddsWithNGAPI - Exception 4 caught - " + exJ.Message + " - Market Id " + marketInfo.MarketId + "..." + exJ.StackTrace);
                            status = ThreadWrapper.Status.Failed;
                            extraInfo = "ExtractOddsWithNGAPI(4) - " + exJ.Message;
                        }
                    }
                    catch (Exception exK) {
                        status = ThreadWrapper.Status.Failed;
                        this.AppendToLog("ExtractOddsWithNGAPI - Exception 5 caught - " + exK.Message + " - Market Id " + marketInfo.MarketId);
                        extraInfo = "ExtractOddsWithNGAPI(5) - " + exK.Message;
                    }
                }
                else {
                    status = ThreadWrapper.Status.Failed;
                }
            }
            catch (Exception exFJ) {
                status = ThreadWrapper.Status.Failed;
                this.AppendToLog("ExtractOddsWithNGAPI - Exception 6 caught - " + exFJ.Message + " - Market Id " + marketInfo.MarketId);
                extraInfo = "ExtractOddsWithNGAPI(6) - " + exFJ.Message;
            }
            finally {
                // Runs on every exit from the try, including the early return when the catalogue
                // is missing, so the count stays balanced.
                this.DecrementExtractionCount();
                this.AppendToLog("ExtractOddsWithNGAPI End - Market Id " + marketInfo.MarketId);
            }
            return status;
        }

        /// <summary>
        /// Walks price levels from start, carrying sizes into the next level while the running
        /// total stays below 2. It writes the first level that brings the total to 2 or more: that
        /// level's price and the combined size. nextStart then points just past it. Example: sizes
        /// 0.5, 1.0, 3.0 at prices 2.0, 2.02, 2.04 from start 0 give price 2.04, size 4.5 and
        /// nextStart 3. If the list runs out first, price and size keep their previous text and the
        /// small stakes are dropped.
        /// </summary>
        private void RollupStakes(CyteLioHelper.PriceSize[] prices, int start, ref string price, ref string size, ref int nextStart) {
            int i = start;
            double newSize = 0;
            bool finished = false;
            while (!finished && (prices.Length > i)) {
                if ((prices[i].size + newSize) < 2) {
                    newSize = newSize + prices[i].size;
                }
                else {
                    size = RalviDor.Utils.FormatSize(prices[i].size + newSize);
                    price = RalviDor.Utils.FormatOdds(prices[i].price);
                    finished = true;
                }
                i++;
            }
            nextStart = i;
        }

        /// <summary>
        /// Acts only when both lists exist and have the same length. It then appends one line to a
        /// named log: a timestamp, seconds counted from tick zero, SAME if every runner pair
        /// matches on odds, stake and volume in order (stopping at the first difference) or
        /// DIFFERENT otherwise, and the back and lay sums from CalcBookPercs.
        /// </summary>
        private void CompareRunners(ArrayList old, ArrayList current) {
            if ((old != null) && (current != null) && (old.Count == current.Count)) {
                bool same = true;
                int i = 0;
                while ((i < old.Count) && same) {
                    same = ((CyteLio.Model.Runner)old[i]).AreOddsStakeAndVolumeTheSame(current[i] as CyteLio.Model.Runner);
                    i++;
                }
                double back, lay;
                this.CalcBookPercs(current, out back, out lay);
                string l = "{0}, {1}, {2}, {3}, {4}\r\n";

                RalviDor.Utils.AppendToNamedLog(string.Format(l, RalviDor.Utils.GetCurrentTimeString(), (DateTime.Now.Ticks / (double)TimeSpan.TicksPerSecond), (same ? "SAME" : "DIFFERENT"), back, lay), "OddsUpdated.log");
            }
        }

        /// <summary>
        /// Sums 1/price over each runner's dblBackOdds3 and dblLayOdds1. Two runners backed at 2.0
        /// and 4.0 give back 0.75. A price of 0 adds positive infinity, because this is double
        /// division.
        /// </summary>
        private void CalcBookPercs(ArrayList runners, out double back, out double lay) {
            back = 0;
            lay = 0;
            if (runners != null) {
                foreach (CyteLio.Model.Runner r in runners) {
                    back += 1 / r.dblBackOdds3;
                    lay += 1 / r.dblLayOdds1;
                }
            }
        }

        private void ExtraFeedback(IFeedback feedback, string msg) {
        }

        /// <summary>
        /// An empty or "null" text field becomes 0. Any other is parsed with the invariant culture,
        /// so a dot is the decimal separator whatever the user's locale. Odds fields are also
        /// rewritten through FormatOdds after parsing; size fields are not. The first parse failure
        /// silently ends the method, leaving the later numeric fields at their previous values.
        /// </summary>
        private void ParseRunnerValues(CyteLio.Model.Runner r, MarketInfo mi) {
            try {
                if ((r.backValue1 == "") || (r.backValue1 == "null")) {
                    r.dblBackValue1 = 0;
                }
                else {
                    r.dblBackValue1 = double.Parse(r.backValue1, CultureInfo.InvariantCulture);
                }
                if ((r.backOdds1 == "") || (r.backOdds1 == "null")) {
                    r.dblBackOdds1 = 0;
                }
                else {
                    r.dblBackOdds1 = double.Parse(r.backOdds1, CultureInfo.InvariantCulture);
                    r.backOdds1 = RalviDor.Utils.FormatOdds(r.dblBackOdds1);
                }
                if ((r.backValue2 == "") || (r.backValue2 == "null")) {
                    r.dblBackValue2 = 0;
                }
                else {
                    r.dblBackValue2 = double.Parse(r.backValue2, CultureInfo.InvariantCulture);
                }
                if ((r.backOdds2 == "") || (r.backOdds2 == "null")) {
                    r.dblBackOdds2 = 0;
                }
                else {
                    r.dblBackOdds2 = double.Parse(r.backOdds2, CultureInfo.InvariantCulture);
                    r.backOdds2 = RalviDor.Utils.FormatOdds(r.dblBackOdds2);
                }
                if ((r.backValue3 == "") || (r.backValue3 == "null")) {
                    r.dblBackValue3 = 0;
                }
                else {
                    r.dblBackValue3 = double.Parse(r.backValue3, CultureInfo.InvariantCulture);
                }
                if ((r.backOdds3 == "") || (r.backOdds3 == "null")) {
                    r.dblBackOdds3 = 0;
                }
                else {
                    r.dblBackOdds3 = double.Parse(r.backOdds3, CultureInfo.InvariantCulture);
                    r.backOdds3 = RalviDor.Utils.FormatOdds(r.dblBackOdds3);
                }
                if ((r.layValue1 == "") || (r.layValue1 == "null")) {
                    r.dblLayValue1 = 0;
                }
                else {
                    r.dblLayValue1 = double.Parse(r.layValue1, CultureInfo.InvariantCulture);
                }
                if ((r.layOdds1 == "") || r.layOdds1 == "null") {
                    r.dblLayOdds1 = 0;
                }
                else {
                    r.dblLayOdds1 = double.Parse(r.layOdds1, CultureInfo.InvariantCulture);
                    r.layOdds1 = RalviDor.Utils.FormatOdds(r.dblLayOdds1);
                }
                if ((r.layValue2 == "") || (r.layValue2 == "null")) {
                    r.dblLayValue2 = 0;
                }
                else {
                    r.dblLayValue2 = double.Parse(r.layValue2, CultureInfo.InvariantCulture);
                }
                if ((r.layOdds2 == "") || (r.layOdds2 == "null")) {
                    r.dblLayOdds2 = 0;
                }
                else {
                    r.dblLayOdds2 = double.Parse(r.layOdds2, CultureInfo.InvariantCulture);
                    r.layOdds2 = RalviDor.Utils.FormatOdds(r.dblLayOdds2);
                }
                if ((r.layValue3 == "") || (r.layValue3 == "null")) {
                    r.dblLayValue3 = 0;
                }
                else {
                    r.dblLayValue3 = double.Parse(r.layValue3, CultureInfo.InvariantCulture);
                }
                if ((r.layOdds3 == "") || (r.layOdds3 == "null")) {
                    r.dblLayOdds3 = 0;
                }
                else {
                    r.dblLayOdds3 = double.Parse(r.layOdds3, CultureInfo.InvariantCulture);
                    r.layOdds3 = RalviDor.Utils.FormatOdds(r.dblLayOdds3);
                }
            }
            catch (Exception) {
            }
        }

        public enum BetTypes {
            Initial,
            Offset,
            Stop,
            MakeMarket,
            GreenUp,
            Modify,
            SubMinBet,
            SubMinGreenUp,
            Cancel,
        } // 9 in bettypes

        public enum ModificationTypes {
            Standard,
            StakeThenOdds,
            OddsThenStake,
        }

        /// <summary>
        /// Reads an order execution report status. FAILURE returns true, unless the looked-up code
        /// asks for more detail (PROCESSED_WITH_ERRORS, BET_ACTION_ERROR or INSUFFICIENT_FUNDS), in
        /// which case it returns false. PROCESSED_WITH_ERRORS and TIMEOUT statuses return false
        /// with a warning. Any other status returns false with an empty message. Messages are
        /// logged only when feedback is non-null and logError is true.
        /// </summary>
        private bool IsNGAPIError(CyteLioHelper.ExecutionReportStatus status, CyteLioHelper.ExecutionReportErrorCode errorCode, bool logError, string action, out string errorMsg, IFeedback feedback) {
            bool report = false;
            errorMsg = "";
            if (status == CyteLioHelper.ExecutionReportStatus.FAILURE) {
                errorMsg = this.LookupNGExecutionReportErrorCode(errorCode, out report);
                if (feedback != null) {
                    if (logError) {
                        feedback.LogMessage(RalviDor.Utils.BuildTimeStampedMessage("An error occurred while " + action + ": " + errorMsg));
                    }
                }
                return !report;
            }
            else if (status == CyteLioHelper.ExecutionReportStatus.PROCESSED_WITH_ERRORS) {
                errorMsg = this.LookupNGExecutionReportErrorCode(errorCode, out report);
                if (feedback != null) {
                    if (logError) {
                        feedback.LogMessage(RalviDor.Utils.BuildTimeStampedMessage("Warning: Betfair returned a 'Processed with errors' message while " + action + ": " + errorMsg));
                    }
                }
                return false;
            }
            else if (status == CyteLioHelper.ExecutionReportStatus.TIMEOUT) {
                errorMsg = this.LookupNGExecutionReportErrorCode(errorCode, out report);
                if (feedback != null) {
                    if (logError) {
                        feedback.LogMessage(RalviDor.Utils.BuildTimeStampedMessage("Warning:  Timeout occurred while " + action + ": " + errorMsg));
                    }
                }
                return false;
            }
            return false;
        }

        private void LogError(string msg, IFeedback feedback) {
        }

        /// <summary>
        /// Maps an instruction report code to a user message. Codes not listed fall back to the
        /// enum name, and ERROR_IN_ORDER reuses the message already built for the whole order.
        /// </summary>
        private string LookupNGInstructionReportErrorCode(string topLevelErrorMsg, CyteLioHelper.InstructionReportErrorCode errorCode) {
            string errorMsg = errorCode.ToString();
            switch (errorCode) {
                case CyteLioHelper.InstructionReportErrorCode.INVALID_BET_SIZE:
                    errorMsg = "The size of your bet is invalid for your currency.";
                    break;

                case CyteLioHelper.InstructionReportErrorCode.INVALID_RUNNER:
                    errorMsg = "That runner does not exist in the market.";
                    break;

                case CyteLioHelper.InstructionReportErrorCode.BET_TAKEN_OR_LAPSED:
                    errorMsg = "The bet has already been taken or lapsed.";
                    break;

                case CyteLioHelper.InstructionReportErrorCode.BET_IN_PROGRESS:
                    errorMsg = "No result was returned from the betfair matcher. Check the status of your bets.";
                    break;

                case CyteLioHelper.InstructionReportErrorCode.RUNNER_REMOVED:
                    errorMsg = "The runner has been removed from the market.";
                    break;

                case CyteLioHelper.InstructionReportErrorCode.MARKET_NOT_OPEN_FOR_BETTING:
                    errorMsg = "The market is closed.";
                    break;

                case CyteLioHelper.InstructionReportErrorCode.LOSS_LIMIT_EXCEEDED:
                    errorMsg = "Your account has reached your self-imposed loss limit.";
                    break;

                case CyteLioHelper.InstructionReportErrorCode.MARKET_NOT_OPEN_FOR_BSP_BETTING:
                    errorMsg = "The market is not open for SP betting.";
                    break;

                case CyteLioHelper.InstructionReportErrorCode.INVALID_PRICE_EDIT:
                    errorMsg = "Betfair will not allow the price of that bet to be modified.";
                    break;

                case CyteLioHelper.InstructionReportErrorCode.INVALID_ODDS:
                    errorMsg = "That is not a valid price for this market.";
                    break;

                case CyteLioHelper.InstructionReportErrorCode.INSUFFICIENT_FUNDS:
                    errorMsg = "The bet cannot be processed as your betfair account does not have enough funds (or has exceeded its exposure limit).";
                    break;

                case CyteLioHelper.InstructionReportErrorCode.INVALID_PERSISTENCE_TYPE:
                    errorMsg = "That persistence type is not valid for this market.";
                    break;

                case CyteLioHelper.InstructionReportErrorCode.ERROR_IN_MATCHER:
                    errorMsg = "There was a problem with the betfair matcher.";
                    break;

                case CyteLioHelper.InstructionReportErrorCode.INVALID_BACK_LAY_COMBINATION:
                    errorMsg = "The order contains a back and a lay for the same runner at overlapping prices.";
                    break;

                case CyteLioHelper.InstructionReportErrorCode.ERROR_IN_ORDER:
                    errorMsg = topLevelErrorMsg;
                    break;

                case CyteLioHelper.InstructionReportErrorCode.INVALID_BID_TYPE:
                    errorMsg = "Bid type is mandatory and was not supplied.";
                    break;

                case CyteLioHelper.InstructionReportErrorCode.INVALID_BET_ID:
                    errorMsg = "Invalid Bet id supplied.";
                    break;

                case CyteLioHelper.InstructionReportErrorCode.CANCELLED_NOT_PLACED:
                    errorMsg = "The bet was cancelled, but could not be replaced.";
                    break;

                case CyteLioHelper.InstructionReportErrorCode.RELATED_ACTION_FAILED:
                    errorMsg = "The action failed due to dependencies on other failed actions.";
                    break;

                case CyteLioHelper.InstructionReportErrorCode.NO_ACTION_REQUIRED:
                    errorMsg = "Betfair determined that no action was required.";
                    break;
            }
            return errorMsg;
        }

        /// <summary>
        /// Starts from the enum name so codes not listed still give readable text.
        /// reportMoreDetails is set for three codes, and IsNGAPIError uses it to choose its result
        /// on FAILURE.
        /// </summary>
        private string LookupNGExecutionReportErrorCode(CyteLioHelper.ExecutionReportErrorCode errorCode, out bool reportMoreDetails) {
            string errorMsg = "";
            reportMoreDetails = false;
            errorMsg = errorCode.ToString();
            switch (errorCode) {
                case CyteLioHelper.ExecutionReportErrorCode.ERROR_IN_MATCHER:
                    errorMsg = "The betfair matcher is not healthy.";
                    break;

                case CyteLioHelper.ExecutionReportErrorCode.PROCESSED_WITH_ERRORS:
                    errorMsg = "The order has been processed, but errors have occurred.";
                    reportMoreDetails = true;
                    break;

                case CyteLioHelper.ExecutionReportErrorCode.BET_ACTION_ERROR:
                    errorMsg = "The entire order has been rejected."; // This shouldn't actually happen according to the betfair API documentation
                    reportMoreDetails = true;
                    break;

                case CyteLioHelper.ExecutionReportErrorCode.INVALID_ACCOUNT_STATE:
                    errorMsg = "The order has been rejected due to the status of your betfair account.";
                    break;

                case CyteLioHelper.ExecutionReportErrorCode.INVALID_WALLET_STATUS:
                    errorMsg = "The order has been rejected due to the status of your betfair account's wallet.";
                    break;

                case CyteLioHelper.ExecutionReportErrorCode.INSUFFICIENT_FUNDS:
                    errorMsg = "The order cannot be processed as your betfair account does not have enough funds (or has exceeded its exposure limit).";
                    reportMoreDetails = true;
                    break;

                case CyteLioHelper.ExecutionReportErrorCode.LOSS_LIMIT_EXCEEDED:
                    errorMsg = "The order cannot be processed as your betfair account has exceeded your self-imposed loss limit.";
                    break;

                case CyteLioHelper.ExecutionReportErrorCode.MARKET_SUSPENDED:
                    errorMsg = "The order cannot be processed as the market is suspended.";
                    break;

                case CyteLioHelper.ExecutionReportErrorCode.MARKET_NOT_OPEN_FOR_BETTING:
                    errorMsg = "The order cannot be processed as the market is not open for betting.";
                    break;

                case CyteLioHelper.ExecutionReportErrorCode.DUPLICATE_TRANSACTION:
                    errorMsg = "The order has not been processed as is it a duplicate transaction.";
                    break;

                case CyteLioHelper.ExecutionReportErrorCode.INVALID_ORDER:
                    errorMsg = "The order has not been accepted by the betfair matcher due to the combination of actions.";
                    break;

                case CyteLioHelper.ExecutionReportErrorCode.INVALID_MARKET_ID:
                    errorMsg = "The order cannot be processed as the market does not exist.";
                    break;

                case CyteLioHelper.ExecutionReportErrorCode.PERMISSION_DENIED:
                    errorMsg = "Betfair's business rules do not allow this order to be placed.";
                    break;

                case CyteLioHelper.ExecutionReportErrorCode.DUPLICATE_BETIDS:
                    errorMsg = "Duplicate bet ids were found in the order.";
                    break;

                case CyteLioHelper.ExecutionReportErrorCode.NO_ACTION_REQUIRED:
                    errorMsg = "Betfair determined that no action was required.";
                    break;

                case CyteLioHelper.ExecutionReportErrorCode.SERVICE_UNAVAILABLE:
                    errorMsg = "The order could not be processed as the requested betfair service was unavailable.";
                    break;

                case CyteLioHelper.ExecutionReportErrorCode.REJECTED_BY_REGULATOR:
                    errorMsg = "The order could not be processed as the regulator rejected the order.";
                    break;
            }
            return errorMsg;
        }

        /// <summary>
        /// Prefers the most specific code: the nested API exception's code if present, else the
        /// error details code. Account-services details are tried only when the normal details are
        /// absent. An APING exception with neither set, or a null exception, gives an empty string.
        /// A timeout gives "Timeout", and any other type gives its message.
        /// </summary>
        private string LookupNGExceptionErrorCode(CyteLioHelper.APINGException ex) {
            if (ex != null) {
                if (ex.exceptionType == CyteLioHelper.APINGException.ExceptionType.APING) {
                    if (ex.errorDetails != null) {
                        if ((ex.errorDetails.data != null) && (ex.errorDetails.data.APINGException != null)) {
                            return this.LookupNGExceptionErrorCode(ex.errorDetails.data.APINGException.errorCode);
                        }
                        else {
                            return this.LookupNGExceptionErrorCode(ex.errorDetails.code);
                        }
                    }
                    else if (ex.accountServicesErrorDetails != null) {
                        if ((ex.accountServicesErrorDetails.data != null) && (ex.accountServicesErrorDetails.data.AccountAPINGException != null)) {
                            return this.LookupNGExceptionErrorCode(ex.accountServicesErrorDetails.data.AccountAPINGException.errorCode);
                        }
                        else {
                            return this.LookupNGExceptionErrorCode(ex.accountServicesErrorDetails.code);
                        }
                    }
                }
                else {
                    if (ex.exceptionType == CyteLioHelper.APINGException.ExceptionType.TIMEOUT) {
                        return "Timeout";
                    }
                    else {
                        return "Exception: " + ex.message;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Codes not listed are returned as they are. A null code throws at ToString before the
        /// switch is reached.
        /// </summary>
        private string LookupNGExceptionErrorCode(string code) {
            string errorMsg = code.ToString();
            switch (code) {
                case "TOO_MUCH_DATA":
                    errorMsg = "The operation requested too much data from betfair, exceeding the Market Data Request Limits.";
                    break;

                case "INVALID_INPUT_DATA":
                    errorMsg = "Invalid input data.";
                    break;

                case "INVALID_SESSION_INFORMATION":
                    errorMsg = "The betfair session token hasn't been provided, is invalid or has expired.";
                    break;

                case "NO_APP_KEY":
                    errorMsg = "No application key provided.";
                    break;

                case "NO_SESSION":
                    errorMsg = "No session token.";
                    break;

                case "UNEXPECTED_ERROR":
                    errorMsg = "An unexpected betfair internal error occurred that prevented successful request processing.";
                    break;

                case "INVALID_APP_KEY":
                    errorMsg = "Your account needs betfair API permission." + "\r\n" + "If this has already been requested, please wait ten minutes and try to log-in again.";
                    break;

                case "TOO_MANY_REQUESTS":
                    errorMsg = "There are too many pending requests.";
                    break;

                case "SERVICE_BUSY":
                    errorMsg = "The betfair service is currently too busy.";
                    break;

                case "TIMEOUT_ERROR":
                    errorMsg = "Internal betfair timeout.";
                    break;

                case "REQUEST_SIZE_EXCEEDS_LIMIT":
                    errorMsg = "The request exceeds the request size limit.";
                    break;

                case "ACCESS_DENIED":
                    errorMsg = "Access Denied - you are not permitted to perform this action.";
                    break;
            }
            return errorMsg;
        }

        /// <summary>
        /// invalidUserNamePassword becomes true only for INVALID_USERNAME_OR_PASSWORD, which lets
        /// the login caller tell a wrong password apart from account restrictions. Codes not listed
        /// are returned as they are.
        /// </summary>
        private string LookupNGLoginErrorCode(string code, out bool invalidUserNamePassword) {
            string errorMsg = code.ToString();
            invalidUserNamePassword = false;
            switch (code) {
                case "TRADING_MASTER_SUSPENDED":
                    errorMsg = "Suspended Trading Master Account";
                    break;

                case "TRADING_MASTER":
                    errorMsg = "Trading Master Account";
                    break;

                case "TELBET_TERMS_CONDITIONS_NA":
                    errorMsg = "Telbet terms and conditions rejected";
                    break;

                case "SUSPENDED":
                    errorMsg = "Your betfair account is suspended";
                    break;

                case "SPANISH_TERMS_ACCEPTANCE_REQUIRED":
                    errorMsg = "The latest spanish terms and conditions version must be accepted";
                    break;

                case "SPAIN_MIGRATION_REQUIRED":
                    errorMsg = "Spain migration required";
                    break;

                case "SELF_EXCLUDED":
                    errorMsg = "Your betfair account has been self excluded";
                    break;

                case "SECURITY_RESTRICTED_LOCATION":
                    errorMsg = "Your betfair account is restricted due to security concerns";
                    break;

                case "SECURITY_QUESTION_WRONG_3X":
                    errorMsg = "You have entered wrong answers to the security question 3 times";
                    break;

                case "PERSONAL_MESSAGE_REQUIRED":
                    errorMsg = "Personal message required";
                    break;

                case "PENDING_AUTH":
                    errorMsg = "Your betfair account is pending authentication";
                    break;

                case "NOT_AUTHORIZED_BY_REGULATOR_IT":
                    errorMsg = "You are not authorized in the IT's jurisdictions due to the regulators' policies";
                    break;

                case "NOT_AUTHORIZED_BY_REGULATOR_DK":
                    errorMsg = "You are not authorized in the DK's jurisdictions due to the regulators' policies";
                    break;

                case "KYC_SUSPEND":
                    errorMsg = "KYC suspended";
                    break;

                case "ITALIAN_CONTRACT_ACCEPTANCE_REQUIRED":
                    errorMsg = "The latest Italian contract version must be accepted";
                    break;

                case "INVALID_USERNAME_OR_PASSWORD":
                    errorMsg = "Your betfair username or password are invalid";
                    invalidUserNamePassword = true;
                    break;

                case "INVALID_CONNECTIVITY_TO_REGULATOR_IT":
                    errorMsg = "The IT regulator cannot be accessed due to some internal problems at betfair.";
                    break;

                case "INVALID_CONNECTIVITY_TO_REGULATOR_DK":
                    errorMsg = "The DK regulator cannot be accessed due to some internal problems at betfair.";
                    break;

                case "DUPLICATE_CARDS":
                    errorMsg = "Duplicate cards";
                    break;

                case "DENMARK_MIGRATION_REQUIRED":
                    errorMsg = "Denmark migration required";
                    break;

                case "DANISH_AUTHORIZATION_REQUIRED":
                    errorMsg = "Danish authorization required";
                    break;

                case "CLOSED":
                    errorMsg = "Your betfair account is closed";
                    break;

                case "CHANGE_PASSWORD_REQUIRED":
                    errorMsg = "Your betfair password must be changed";
                    break;

                case "CERT_AUTH_REQUIRED":
                    errorMsg = "Certificate required or certificate present but could not authenticate with it";
                    break;

                case "BETTING_RESTRICTED_LOCATION":
                    errorMsg = "Your betfair account is being accessed from a location where betting is restricted";
                    break;

                case "AGENT_CLIENT_MASTER_SUSPENDED":
                    errorMsg = "Suspended Agent Client Master";
                    break;

                case "AGENT_CLIENT_MASTER":
                    errorMsg = "Agent Client Master";
                    break;

                case "ACCOUNT_NOW_LOCKED":
                    errorMsg = "Your betfair account is locked";
                    break;

                case "ACCOUNT_ALREADY_LOCKED":
                    errorMsg = "Your betfair account is locked";
                    break;

                case "STRONG_AUTH_CODE_REQUIRED":
                    errorMsg = "Your betfair account has 2-Step Authentication enabled.  Please add the authentication code to the end of your password when logging in.";
                    break;
            }
            return errorMsg;
        }

        /// <summary>
        /// Serialises obj as type typ into a memory buffer as UTF-16, then decodes the whole buffer
        /// back into a string and trims it. Any failure returns an empty string, and the writer and
        /// stream are closed on every path.
        /// </summary>
        public String XmlFromObject(object obj, Type typ) {
            MemoryStream m = null;
            TextWriter w = null;

            try {
                m = new MemoryStream();
                w = new StreamWriter(m, System.Text.Encoding.Unicode);
                System.Xml.Serialization.XmlSerializer s = new System.Xml.Serialization.XmlSerializer(typ);
                s.Serialize(w, obj);

                // Length is the byte count of the UTF-16 text. Seeking to the start lets the read
                // copy the whole buffer.
                int count = (int)m.Length;
                byte[] arr = new byte[count];
                m.Seek(0, SeekOrigin.Begin);
                m.Read(arr, 0, count);
                System.Text.UnicodeEncoding ue = new System.Text.UnicodeEncoding();
                return ue.GetString(arr).Trim();
            }
            catch {
                return String.Empty;
            }
            finally {
                if (w != null) {
                    w.Close();
                }
                if (m != null) {
                    m.Close();
                }
            }
        }


        /// <summary>
        /// Runs one odds refresh for a market on its own thread, without full depth or traded
        /// volume, and stores the resulting status in currentStatus. Exceptions are swallowed,
        /// leaving currentStatus unchanged.
        /// </summary>
        internal class RefreshOddsThread : ThreadWrapper {
            private Betfair betfair;
            private IFeedback feedback;
            private MarketInfo market;

            public void Run() {
                try {
                    string extraInfo = "";
                    this.currentStatus = this.betfair.ExtractOddsWithNGAPI(this.market, false, false, 0, this.feedback, out extraInfo);
                }
                catch (Exception) {
                }
            }

            /// <summary>
            /// Sets all three fields before creating and starting the thread, so Run never sees
            /// them unset. The wrapper is returned at once, and the caller reads its status later.
            /// </summary>
            public static Betfair.RefreshOddsThread RefreshOdds(Betfair betfair, IFeedback feedback, MarketInfo market) {
                Betfair.RefreshOddsThread t = new Betfair.RefreshOddsThread();
                t.betfair = betfair;
                t.feedback = feedback;
                t.market = market;
                t.thread = new Thread(new ThreadStart(t.Run));
                t.thread.Name = "RefreshOdds";
                t.thread.Start();
                return t;
            }
        }
    }
}
