/*
 * Sends JSON-RPC calls to the exchange's betting and account services and turns the replies into
 * typed objects or APINGException errors. Each typed query fills a CyteLioHelper params object and
 * passes it to BuildGenericRequest. That method opens an authenticated POST and writes the
 * serialized envelope. One of GetGenericListResponse, GetGenericResponse or GetSimpleResponse then
 * reads the body and maps it to a result or an exception. The session id is read from the shared
 * betfair field for every request, so that field must be set before any call. It also turns the
 * navigation menu into a pruned MenuNavNode tree, and ListMarketCatalogueForMarketIdsThread runs
 * one catalogue query on a background thread.
 */
using System;
using System.Collections;
using System.Text;
using System.Net;
using System.IO;
using System.Web.Services.Protocols;

using CyteLio.Main_Comms;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DalveRa
{
	public class BetfairNG
	{
		/// <summary>
		/// Exchange indexes double as endpoint selectors. Betting calls pass them straight through
		/// (0 is BETTING, 1 is BETTING_AUS), and GetAccountDetails adds them to ACCOUNTS (10 + 1 =
		/// 11 is ACCOUNTS_AUS).
		/// </summary>
		public const int EXCHANGE_UK = 0;
		public const int EXCHANGE_AUS = 1;

		public const string API_EXCHANGE_UK = "1";
		public const string API_EXCHANGE_AUS = "2";

		/// <summary>
		/// Endpoint selectors read by GetEndpoint. They are spaced in tens so that an account
		/// endpoint is ACCOUNTS plus the exchange index.
		/// </summary>
		public const int BETTING = 0;
		public const int BETTING_AUS = 1;
		public const int ACCOUNTS = 10;
		public const int ACCOUNTS_AUS = 11;
		public const int SCORES = 20;

		/// <summary>
		/// Supplies SessionId for the X-Authentication header. CreateRequest and
		/// GetMarketNavigationFile dereference it on every call.
		/// </summary>
		public Betfair betfair;
		public int concurrentRequests;
		public ArrayList pooledRequests = new ArrayList();

		/// <summary>
		/// Timeouts are in milliseconds. CreateRequest applies the chosen value to both Timeout and
		/// ReadWriteTimeout: 10 s for general, bet, odds and profit calls, and 20 s for account and
		/// catalogue calls.
		/// </summary>
		public int timeoutGeneral		= 10000;
		public int timeoutBets			= 10000;
		public int timeoutOdds			= 10000;
		public int timeoutProfit		= 10000;
		public int timeoutAccounts		= 20000;
		public int timeoutCatalogue		= 20000;

		public BetfairNG()
		{
		}

		/// <summary>
		/// Returns the fixed string sent as the X-Application header. Requests built with
		/// includeAppKey false leave that header out.
		/// </summary>
		public string GetLiveKey()
		{
			return "YOUR_APP_KEY";
		}

		/// <summary>
		/// Null-valued properties are left out of the body. Unset parts of a params object are
		/// therefore absent from the JSON rather than sent as null, for example the nulled order
		/// projections in ListMarketBook or filter fields that were never assigned.
		/// </summary>
		private JsonSerializerSettings GetJSONSettings()
		{
			JsonSerializerSettings jsonSettings = new JsonSerializerSettings();
			jsonSettings.NullValueHandling = NullValueHandling.Ignore;
			return jsonSettings;
		}

		/// <summary>
		/// Maps a selector to its JSON-RPC URL. Any other index returns null, and WebRequest.Create
		/// then throws in CreateRequest.
		/// </summary>
		private string GetEndpoint(int endpointIndex)
		{
			switch (endpointIndex)
			{
				case BETTING:
					return "https://api.betfair.com/exchange/betting/json-rpc/v1";
				case BETTING_AUS:
					return "https://api-au.betfair.com/exchange/betting/json-rpc/v1";

				case ACCOUNTS:
					return "https://api.betfair.com/exchange/account/json-rpc/v1";
				case ACCOUNTS_AUS:
					return "https://api-au.betfair.com/exchange/account/json-rpc/v1";

				case SCORES:
					return "https://api.betfair.com/exchange/scores/json-rpc/v1";
			}
			return null;
		}

		/// <summary>
		/// Builds the POST shared by all JSON-RPC calls. The session id is read at build time, so a
		/// request built before a re-login still carries the old one.
		/// </summary>
		private HttpWebRequest CreateRequest(int endpointIndex, bool includeAppKey, int timeout)
		{
			HttpWebRequest request = null;
			string sessionId = betfair.SessionId;
			string targetUrl = GetEndpoint(endpointIndex);
			request = (HttpWebRequest) WebRequest.Create(targetUrl);
			request.Method = "POST";
			request.ContentType = "application/json-rpc";
			if (includeAppKey)
				request.Headers.Add("X-Application", GetLiveKey());
			request.Headers.Add("X-Authentication", sessionId);
			// Gzip is both advertised and decompressed automatically, so the readers below always
			// see plain text.
			request.Headers.Add(HttpRequestHeader.AcceptEncoding, "gzip");
			request.Headers.Add(HttpRequestHeader.AcceptCharset, "ISO-8859-1,utf-8");
			request.AutomaticDecompression = DecompressionMethods.GZip;
			request.Timeout = timeout;
			request.ReadWriteTimeout = timeout;

			return request;
		}

		/// <summary>
		/// Wraps the method name and params in a GenericReq and writes it as UTF-8 JSON. Opening
		/// the request stream sends the body, so the returned request only awaits GetResponse in
		/// one of the Get*Response methods. Account calls pass null params.
		/// </summary>
		public HttpWebRequest BuildGenericRequest(int endpointIndex, string url, object param, bool includeAppKey, int timeout)
		{
			HttpWebRequest request = CreateRequest(endpointIndex, includeAppKey, timeout);
			CyteLioHelper.GenericReq jsonReq			= new CyteLioHelper.GenericReq(url, param);
			string postData								= JsonConvert.SerializeObject(jsonReq, GetJSONSettings());
			using (Stream stream = request.GetRequestStream())
			using (StreamWriter swriter = new StreamWriter(stream, Encoding.UTF8))
			{
				swriter.Write(postData);
				swriter.Close();
			}
			return request;
		}

		/// <summary>
		/// Reads a JSON-RPC reply whose "result" holds a collection and deserializes each child
		/// token into type, keeping their order. An "error" member becomes an APING exception. A
		/// reply with neither member returns an empty list, with extraInfo noting it. extraInfo
		/// always ends up holding diagnostic text, usually the raw body.
		/// </summary>
		public ArrayList GetGenericListResponse(bool betting, Type type, HttpWebRequest request, out string extraInfo)
		{
			ArrayList ret = new ArrayList();
			extraInfo = "start of GetGenericListResponse";
			try
			{
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				using (StreamReader sreader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
				{
					string rawDataResponse			= sreader.ReadToEnd();
					// The raw body is stored before parsing, so that if JObject.Parse throws on a
					// non-JSON body, the HTTP exception in the catch can carry that text.
					extraInfo						= "Raw:" + rawDataResponse;
					extraInfo						= extraInfo.Replace("<", "(");
					JObject jsonResult				= JObject.Parse(rawDataResponse);

					if (jsonResult != null)
					{
						JToken jtokResult			= jsonResult["result"];

						if (jtokResult != null)
						{
							// For a JSON array each element becomes one list item; for example, a
							// result array of three event-type objects gives a three-item
							// ArrayList.
							JEnumerable<JToken> tokens	= jtokResult.Children();
							foreach(JToken jtoken in tokens)
							{
								object resultItem		= JsonConvert.DeserializeObject(jtoken.ToString(), type);
								ret.Add(resultItem);
							}
						}
						else
						{
							JToken jtokError			= jsonResult["error"];
							if (jtokError != null)
							{
								CyteLioHelper.APINGException exn		= new CyteLioHelper.APINGException();
								exn.exceptionType							= CyteLioHelper.APINGException.ExceptionType.APING;
								// The flag chooses the error shape. Betting errors nest details
								// under APINGException, account errors under
								// AccountAPINGException. Each null link in the chain leaves
								// message as "".
								if (betting)
								{
									CyteLioHelper.APINGErrorDetails errorDetails = JsonConvert.DeserializeObject<CyteLioHelper.APINGErrorDetails>(jtokError.ToString());
									exn.errorDetails							= errorDetails;
									exn.message									= errorDetails.data?.APINGException?.errorDetails ?? "";
								}
								else
								{
									CyteLioHelper.AccountAPINGErrorDetails errorDetails = JsonConvert.DeserializeObject<CyteLioHelper.AccountAPINGErrorDetails>(jtokError.ToString());
									exn.accountServicesErrorDetails				= errorDetails;
									exn.message									= errorDetails.data?.AccountAPINGException?.errorDetails ?? "";
								}
								throw exn;
							}
							else
							{
								extraInfo						= "Raw (null tokError):" + rawDataResponse;
								extraInfo						= extraInfo.Replace("<", "(");
							}
						}
					}
					else
					{
						extraInfo						= "JResult is null - " + extraInfo;
					}
				}
			}
			catch(Exception exn)
			{										
				// Exact type comparison passes the APING exception thrown above through unchanged
				// instead of wrapping it as an HTTP failure.
				if (exn.GetType() == typeof(CyteLioHelper.APINGException))
					throw;
				// Timeouts are reported with no details, so callers can tell them apart by
				// exceptionType alone; ListMarketCatalogueForMarketIds maps them to
				// Status.Timeout.
				if (RalviDor.Utils.IsTimeoutException(exn))
				{
					CyteLioHelper.APINGException httpExn		= new CyteLioHelper.APINGException();
					httpExn.exceptionType						= CyteLioHelper.APINGException.ExceptionType.TIMEOUT;
					throw httpExn;
				}
				else
				{
					// Covers every other failure, including the WebException that GetResponse
					// throws for non-2xx replies and parse errors. The message is the raw body if
					// one was read, otherwise the start text set above.
					CyteLioHelper.APINGException httpExn		= new CyteLioHelper.APINGException();
					httpExn.exceptionType						= CyteLioHelper.APINGException.ExceptionType.HTTP;
					httpExn.errorDetails						= new CyteLioHelper.APINGErrorDetails();
					httpExn.errorDetails.message				= extraInfo.Replace("<", "(");
					throw httpExn;
				}
   			}
			return ret;
		}

		/// <summary>
		/// Same envelope handling as GetGenericListResponse, but "result" is one value. It returns
		/// null when the reply has neither result nor error. HTTP failures carry the exception
		/// message rather than the body.
		/// </summary>
		public object GetGenericResponse(bool betting, Type type, HttpWebRequest request)
		{
			object ret = null;
			try
			{
				using (HttpWebResponse response = (HttpWebResponse) request.GetResponse())
				using (StreamReader sreader = new StreamReader(response.GetResponseStream(), Encoding.UTF8)) 
				{
					string rawDataResponse						= sreader.ReadToEnd();
					JObject jsonResult							= JObject.Parse(rawDataResponse);

					JToken jtokResult							= jsonResult["result"];

					if (jtokResult != null)
					{
						// For a string result, JToken.ToString yields the bare text without
						// quotes, which is what ActivateApplicationSubscription compares with
						// "SUCCESS".
						if (type == typeof(System.String))
						{
							ret									= jtokResult.ToString();
						}
						else
						{
							ret									= JsonConvert.DeserializeObject(jtokResult.ToString(), type);
						}
					}
					else
					{
						JToken jtokError						= jsonResult["error"];
						if (jtokError != null)
						{
							CyteLioHelper.APINGException exn		= new CyteLioHelper.APINGException();
							exn.exceptionType						= CyteLioHelper.APINGException.ExceptionType.APING;
							if (betting)
							{
								CyteLioHelper.APINGErrorDetails errorDetails = JsonConvert.DeserializeObject<CyteLioHelper.APINGErrorDetails>(jtokError.ToString());
								exn.errorDetails						= errorDetails;
								exn.message								= errorDetails.data?.APINGException?.errorDetails ?? "";
							}
							else
							{
								CyteLioHelper.AccountAPINGErrorDetails errorDetails = JsonConvert.DeserializeObject<CyteLioHelper.AccountAPINGErrorDetails>(jtokError.ToString());
								exn.accountServicesErrorDetails			= errorDetails;
								exn.message								= errorDetails.data?.AccountAPINGException?.errorDetails ?? "";
							}
							throw exn;
						}
					}
				}
			}
			catch(Exception exn)
			{
				if (exn.GetType() == typeof(CyteLioHelper.APINGException))
					throw;
				if (RalviDor.Utils.IsTimeoutException(exn))
				{
					CyteLioHelper.APINGException httpExn	= new CyteLioHelper.APINGException();
					httpExn.exceptionType					= CyteLioHelper.APINGException.ExceptionType.TIMEOUT;
					throw httpExn;
				}
				else
				{
					CyteLioHelper.APINGException httpExn	= new CyteLioHelper.APINGException();
					httpExn.exceptionType					= CyteLioHelper.APINGException.ExceptionType.HTTP;
					httpExn.message							= exn.Message;
					throw httpExn;
				}
			}
			return ret;
		}

		/// <summary>
		/// Deserializes the whole body into type with no JSON-RPC envelope. It serves the login and
		/// logout replies and the REST navigation file. On failure rawResponse holds the body if it
		/// was fully read, else "".
		/// </summary>
		public object GetSimpleResponse(Type type, HttpWebRequest request)
		{
			object ret				= null;
			string rawDataResponse	= "";
			try
			{
				using (HttpWebResponse response = (HttpWebResponse) request.GetResponse())
				using (StreamReader sreader = new StreamReader(response.GetResponseStream(), Encoding.UTF8)) 
				{
					rawDataResponse					= sreader.ReadToEnd();
					ret								= JsonConvert.DeserializeObject(rawDataResponse, type);
				}
			}
			catch(Exception exn)
			{
				if (RalviDor.Utils.IsTimeoutException(exn))
				{
					CyteLioHelper.APINGException httpExn	= new CyteLioHelper.APINGException();
					httpExn.exceptionType					= CyteLioHelper.APINGException.ExceptionType.TIMEOUT;
					throw httpExn;
				}
				else
				{
					CyteLioHelper.APINGException httpExn	= new CyteLioHelper.APINGException();
					httpExn.exceptionType					= CyteLioHelper.APINGException.ExceptionType.HTTP;
					httpExn.message							= exn.Message;
					httpExn.rawResponse						= rawDataResponse;
					throw httpExn;
				}
			}
			return ret;
		}

		/// <summary>
		/// An empty MarketFilter asks for every event type. Errors propagate to the caller as
		/// APINGException.
		/// </summary>
		public ArrayList ListEventTypes(int exchange)
		{
			CyteLioHelper.ListEventTypesParams listEventTypesParams	= new CyteLioHelper.ListEventTypesParams();
			listEventTypesParams.filter					= new CyteLioHelper.MarketFilter();
			HttpWebRequest request						= BuildGenericRequest(exchange, "SportsAPING/v1.0/listEventTypes", listEventTypesParams, true, timeoutCatalogue);
			string extraInfo;
			ArrayList eventTypeResults					= GetGenericListResponse(true, typeof(CyteLioHelper.EventTypeResult), request, out extraInfo);
			return eventTypeResults;
		}

		/// <summary>
		/// Fetches up to 100 markets of one event, first to start first. Any exception, including
		/// API errors and timeouts, becomes a null return, while an empty list means the call
		/// succeeded with no markets.
		/// </summary>
		public ArrayList ListMarketCatalogue(int exchange, string eventId, string locale)
		{
			try
			{
				CyteLioHelper.ListMarketCatalogueParams prms	= new CyteLioHelper.ListMarketCatalogueParams();
				prms.filter										= new CyteLioHelper.MarketFilter();
				prms.marketProjection							= new CyteLioHelper.MarketProjection[5];
				prms.marketProjection[0]						= CyteLioHelper.MarketProjection.EVENT;
				prms.marketProjection[1]						= CyteLioHelper.MarketProjection.EVENT_TYPE;
				prms.marketProjection[2]						= CyteLioHelper.MarketProjection.COMPETITION;
				prms.marketProjection[3]						= CyteLioHelper.MarketProjection.MARKET_DESCRIPTION;
				prms.marketProjection[4]						= CyteLioHelper.MarketProjection.RUNNER_DESCRIPTION;
				prms.sort										= CyteLioHelper.MarketSort.FIRST_TO_START;
				prms.maxResults									= 100;
				prms.filter.eventIds							= new String[] {eventId};
				prms.locale										= locale;
				HttpWebRequest request							= BuildGenericRequest(exchange, "SportsAPING/v1.0/listMarketCatalogue", prms, true, timeoutCatalogue);
				string extraInfo;
				ArrayList ret									= GetGenericListResponse(true, typeof(CyteLioHelper.MarketCatalogue), request, out extraInfo);
				return ret;
			}
			catch
			{
			}

			return null;
		}


		/// <summary>
		/// Each null argument leaves its filter field unset, and the serializer settings drop it
		/// from the JSON. Asking for market descriptions cuts the cap from 1000 to 200 results.
		/// Failures return null, as in the other overload.
		/// </summary>
		public ArrayList ListMarketCatalogue(int exchange, String[] eventIds, String eventType, String venue, String marketType, String competition, bool getMarketDescription, string locale)
		{
			try
			{
				CyteLioHelper.ListMarketCatalogueParams prms		= new CyteLioHelper.ListMarketCatalogueParams();
				prms.filter										= new CyteLioHelper.MarketFilter();
				if (getMarketDescription)
				{
					prms.marketProjection						= new CyteLioHelper.MarketProjection[4];
				 	prms.marketProjection[0]					= CyteLioHelper.MarketProjection.EVENT;
				 	prms.marketProjection[1]					= CyteLioHelper.MarketProjection.COMPETITION;
				 	prms.marketProjection[2]					= CyteLioHelper.MarketProjection.MARKET_DESCRIPTION;
				 	prms.marketProjection[3]					= CyteLioHelper.MarketProjection.MARKET_START_TIME;
					prms.maxResults								= 200; //bump to 200
				}
				else
				{
					prms.marketProjection						= new CyteLioHelper.MarketProjection[3];
				 	prms.marketProjection[0]					= CyteLioHelper.MarketProjection.EVENT;
				 	prms.marketProjection[1]					= CyteLioHelper.MarketProjection.COMPETITION;
				 	prms.marketProjection[2]					= CyteLioHelper.MarketProjection.MARKET_START_TIME;
					prms.maxResults								= 1000;
				}
				prms.sort										= CyteLioHelper.MarketSort.FIRST_TO_START;
				prms.filter.eventIds							= eventIds;
				if (eventType != null)
					prms.filter.eventTypeIds					= new String[] {eventType};
				if (venue != null)
					prms.filter.venues							= new String[] {venue};
				if (marketType != null)
					prms.filter.marketTypeCodes					= new String[] {marketType};
				if (competition != null)
					prms.filter.competitionIds					= new String[] {competition};
				prms.locale										= locale;
				HttpWebRequest request							= BuildGenericRequest(exchange, "SportsAPING/v1.0/listMarketCatalogue", prms, true, timeoutCatalogue);
				string extraInfo;
				ArrayList ret									= GetGenericListResponse(true, typeof(CyteLioHelper.MarketCatalogue), request, out extraInfo);
				return ret;
			}
			catch
			{
			}

			return null;
		}

		/// <summary>
		/// Same projections as the event overload but filtered by one market id and using
		/// timeoutGeneral. Exceptions are not caught here.
		/// </summary>
		public ArrayList ListMarketCatalogueForMarketId(int exchange, string marketId, string locale)
		{
			CyteLioHelper.ListMarketCatalogueParams prms	= new CyteLioHelper.ListMarketCatalogueParams();
			prms.filter										= new CyteLioHelper.MarketFilter();
			prms.marketProjection							= new CyteLioHelper.MarketProjection[5];
			prms.marketProjection[0]						= CyteLioHelper.MarketProjection.EVENT;
			prms.marketProjection[1]						= CyteLioHelper.MarketProjection.EVENT_TYPE;
			prms.marketProjection[2]						= CyteLioHelper.MarketProjection.COMPETITION;
			prms.marketProjection[3]						= CyteLioHelper.MarketProjection.MARKET_DESCRIPTION;
			prms.marketProjection[4]						= CyteLioHelper.MarketProjection.RUNNER_DESCRIPTION;
			prms.sort										= CyteLioHelper.MarketSort.FIRST_TO_START;
			prms.maxResults									= 100;
			prms.filter.marketIds							= new String[] {marketId};
			prms.locale										= locale;
			HttpWebRequest request							= BuildGenericRequest(exchange, "SportsAPING/v1.0/listMarketCatalogue", prms, true, timeoutGeneral);
			string extraInfo;
			ArrayList ret									= GetGenericListResponse(true, typeof(CyteLioHelper.MarketCatalogue), request, out extraInfo);
			return ret;
		}

		/// <summary>
		/// Starts the catalogue query on a background thread and returns its wrapper at once. Run
		/// later sets the wrapper's currentStatus and result. A failure while creating or starting
		/// the thread returns null.
		/// </summary>
		public ThreadWrapper StartListMarketCatalogueForMarketIds(int exchange, string[] marketIds, bool getMarketDescription, int maxResults, string locale)
		{
			ThreadWrapper threadWrapper = null;
			try
			{
				threadWrapper = ListMarketCatalogueForMarketIdsThread.ListMarketCatalogueForMarketIds(this, exchange, marketIds, getMarketDescription, maxResults, locale);
			}
			catch(Exception)
			{
			}
			return threadWrapper;
		}

		/// <summary>
		/// Blocking form used by the thread class. Request failures never escape: a TIMEOUT
		/// APINGException gives Status.Timeout, any other exception gives Status.Failed with result
		/// null, and success gives Status.Completed.
		/// </summary>
		public ThreadWrapper.Status ListMarketCatalogueForMarketIds(int exchange, string[] marketIds, bool getMarketDescription, int maxResults, string locale, out object result)
		{
			ThreadWrapper.Status threadStatus = ThreadWrapper.Status.Running;
			try
			{
				CyteLioHelper.ListMarketCatalogueParams prms	= new CyteLioHelper.ListMarketCatalogueParams();
				prms.filter										= new CyteLioHelper.MarketFilter();
				if (getMarketDescription)
				{
					prms.marketProjection						= new CyteLioHelper.MarketProjection[4];
				 	// This variant projects EVENT_TYPE in place of COMPETITION, and adds
				 	// MARKET_DESCRIPTION only on request.
				 	prms.marketProjection[0]					= CyteLioHelper.MarketProjection.MARKET_START_TIME;
				 	prms.marketProjection[1]					= CyteLioHelper.MarketProjection.EVENT;
				 	prms.marketProjection[2]					= CyteLioHelper.MarketProjection.EVENT_TYPE;
				 	prms.marketProjection[3]					= CyteLioHelper.MarketProjection.MARKET_DESCRIPTION;
				}
				else
				{
					prms.marketProjection						= new CyteLioHelper.MarketProjection[3];
				 	prms.marketProjection[0]					= CyteLioHelper.MarketProjection.MARKET_START_TIME;
				 	prms.marketProjection[1]					= CyteLioHelper.MarketProjection.EVENT;
				 	prms.marketProjection[2]					= CyteLioHelper.MarketProjection.EVENT_TYPE;
				}
				prms.sort										= CyteLioHelper.MarketSort.FIRST_TO_START;
				prms.maxResults									= maxResults;
				prms.filter.marketIds							= marketIds;
				prms.locale										= locale;
				HttpWebRequest request							= BuildGenericRequest(exchange, "SportsAPING/v1.0/listMarketCatalogue", prms, true, timeoutCatalogue);
				string extraInfo;
				result											= GetGenericListResponse(true, typeof(CyteLioHelper.MarketCatalogue), request, out extraInfo);
				threadStatus									= ThreadWrapper.Status.Completed;
			}
			catch(CyteLioHelper.APINGException exn)
			{
				if (exn.exceptionType == CyteLioHelper.APINGException.ExceptionType.TIMEOUT)
				{
					threadStatus								= ThreadWrapper.Status.Timeout;
				}
				else
				{
					threadStatus								= ThreadWrapper.Status.Failed;
				}
				result											= null;
			}
			catch(Exception)
			{
				threadStatus									= ThreadWrapper.Status.Failed;
				result											= null;
			}
			return threadStatus;
		}

		/// <summary>
		/// Requests every projection for one market, runner metadata included. It returns the
		/// catalogue only when exactly one comes back, so zero results give null. Exceptions
		/// propagate.
		/// </summary>
		public CyteLioHelper.MarketCatalogue GetFullMarketCatalogue(int exchange, string marketId, string locale, out string extraInfo)
		{
			CyteLioHelper.ListMarketCatalogueParams prms	= new CyteLioHelper.ListMarketCatalogueParams();
			prms.filter										= new CyteLioHelper.MarketFilter();
			prms.marketProjection							= new CyteLioHelper.MarketProjection[7];
			prms.marketProjection[0]						= CyteLioHelper.MarketProjection.EVENT;
			prms.marketProjection[1]						= CyteLioHelper.MarketProjection.EVENT_TYPE;
			prms.marketProjection[2]						= CyteLioHelper.MarketProjection.COMPETITION;
			prms.marketProjection[3]						= CyteLioHelper.MarketProjection.MARKET_START_TIME;
			prms.marketProjection[4]						= CyteLioHelper.MarketProjection.MARKET_DESCRIPTION;
			prms.marketProjection[5]						= CyteLioHelper.MarketProjection.RUNNER_DESCRIPTION;
			prms.marketProjection[6]						= CyteLioHelper.MarketProjection.RUNNER_METADATA;
			prms.sort										= CyteLioHelper.MarketSort.FIRST_TO_START;
			prms.maxResults									= 100;
			prms.filter.marketIds							= new String[] {marketId};
			prms.locale										= locale;
			HttpWebRequest request							= BuildGenericRequest(exchange, "SportsAPING/v1.0/listMarketCatalogue", prms, true, timeoutGeneral);
			ArrayList marketCatalogues						= GetGenericListResponse(true, typeof(CyteLioHelper.MarketCatalogue), request, out extraInfo);
			if (marketCatalogues.Count == 1)
				return marketCatalogues[0] as CyteLioHelper.MarketCatalogue;
			return null;
		}

		public ArrayList ListMarketBook(int exchange, string[] marketIds, CyteLioHelper.PriceProjection priceProjection, bool ordersWanted, CyteLioHelper.OrderProjection orderProjection, CyteLioHelper.MatchProjection matchProjection, string locale, out string extraInfo)
		{
			CyteLioHelper.ListMarketBookParams bookParams	= new CyteLioHelper.ListMarketBookParams();
			bookParams.marketIds							= marketIds;
			bookParams.priceProjection						= priceProjection;
			// Without orders, both projections are nulled so the serializer omits them from the
			// request.
			if (ordersWanted)
			{
				bookParams.orderProjection					= orderProjection;
				bookParams.matchProjection					= matchProjection;
			}
			else
			{
				bookParams.orderProjection					= null;
				bookParams.matchProjection					= null;
			}
			
			bookParams.locale								= locale;
			HttpWebRequest request							= BuildGenericRequest(exchange, "SportsAPING/v1.0/listMarketBook", bookParams, true, timeoutOdds);
			ArrayList marketBooks							= GetGenericListResponse(true, typeof(CyteLioHelper.MarketBook), request, out extraInfo);
			return marketBooks;
		}

		/// <summary>
		/// Uses ACCOUNTS + exchange, so exchange 0 hits the UK account endpoint and 1 the
		/// Australian one. Passing false selects the account error shape.
		/// </summary>
		public CyteLioHelper.AccountDetailsResponse GetAccountDetails(int exchange)
		{
			HttpWebRequest request									= BuildGenericRequest(ACCOUNTS + exchange, "AccountAPING/v1.0/getAccountDetails", null, true, timeoutAccounts);
			CyteLioHelper.AccountDetailsResponse accountDetailsResponse	= GetGenericResponse(false, typeof(CyteLioHelper.AccountDetailsResponse), request) as CyteLioHelper.AccountDetailsResponse;
			return accountDetailsResponse;
		}

		/// <summary>
		/// Always calls the UK account endpoint without the app key. A null result or any exception
		/// gives "".
		/// </summary>
		public string GetVendorClientId()
		{
			try
			{
				HttpWebRequest request							= BuildGenericRequest(ACCOUNTS, "AccountAPING/v1.0/getVendorClientId", null, false, timeoutAccounts);
				string resultText								= GetGenericResponse(false, typeof(System.String), request) as string;
				if (resultText == null)
					resultText									= "";
				return resultText;
			}
			catch(Exception)
			{
			}
			return "";
		}

		/// <summary>
		/// True only when the result text is exactly "SUCCESS". Request failures propagate as
		/// APINGException.
		/// </summary>
		public bool ActivateApplicationSubscription(string subscriptionToken)
		{
			CyteLioHelper.ActivateApplicationSubscriptionParams subParams	= new CyteLioHelper.ActivateApplicationSubscriptionParams();
			subParams.subscriptionToken						= subscriptionToken;
			HttpWebRequest request							= BuildGenericRequest(ACCOUNTS, "AccountAPING/v1.0/activateApplicationSubscription", subParams, false, timeoutAccounts);
			string resultText								= GetGenericResponse(false, typeof(System.String), request) as string;
			return resultText == "SUCCESS";
		}

		/// <summary>
		/// The request is built by the caller; the body is parsed as a plain LoginResponse with no
		/// envelope.
		/// </summary>
		public CyteLioHelper.LoginResponse GetLoginResponse(HttpWebRequest request)
		{
			CyteLioHelper.LoginResponse loginResponse		= GetSimpleResponse(typeof(CyteLioHelper.LoginResponse), request) as CyteLioHelper.LoginResponse;
			return loginResponse;
		}

		public CyteLioHelper.LogoutResponse GetLogoutResponse(HttpWebRequest request)
		{
			CyteLioHelper.LogoutResponse logoutResponse		= GetSimpleResponse(typeof(CyteLioHelper.LogoutResponse), request) as CyteLioHelper.LogoutResponse;
			return logoutResponse;
		}

		/// <summary>
		/// Returns how many nodes BuildMenuNavNode kept below the root, or 0 when the navigation
		/// file could not be fetched; errorMsg then holds the last failure.
		/// </summary>
		public int RefreshMarketTreeUsingMarketNavigationFile(string locale, out string errorMsg)
		{
			int totalNodeCount											= 0;
			CyteLioHelper.MarketNode marketNavigationNode				= GetMarketNavigationFile(locale, out errorMsg);
			if (marketNavigationNode != null)
			{
				BuildMenuNavNode(marketNavigationNode, "", "", "", ref totalNodeCount);
			}
			return totalNodeCount;
		}

		/// <summary>
		/// Walks the navigation tree depth first and returns null for any subtree without a MARKET
		/// leaf, so empty branches are pruned. Event name, event-type id and country code flow down
		/// as arguments. The loop reassigns them, so a value set while visiting one child stays in
		/// effect for its later siblings unless they set their own.
		/// </summary>
		private MenuNavNode BuildMenuNavNode(CyteLioHelper.MarketNode parentNode, string eventName, string eventType, string countryCode, ref int totalNodeCount)
		{
			MenuNavNode ret												= null;
			try
			{
				if (parentNode != null)
				{
					if ((parentNode.children != null) && (parentNode.children.Length > 0))
					{
						foreach(CyteLioHelper.MarketNode childNode in parentNode.children)
						{
							// When a child repeats its parent's name under either root id, the
							// whole parent returns null, dropping any children it had already
							// collected.
							if (childNode.name == parentNode.name)
							{
								//Hacky fix for duplication of Horse Racing etc
								if ((eventType == MenuNavNode.HORSE_RACING_ROOT) || (eventType == MenuNavNode.GREYHOUND_ROOT))
									return null;
							}
							// Only a non-empty country code replaces the inherited one.
							if (childNode.countryCode != null)
							{
								if (childNode.countryCode != "")
									countryCode					= childNode.countryCode;
							}
							if (childNode.type == "EVENT")
								eventName						= childNode.name;
							else if (childNode.type == "EVENT_TYPE")
								eventType						= childNode.id;
							
							// The child's own type has already been applied above, so an EVENT
							// child sees its own name as eventName.
							MenuNavNode childMenuNavNode		= BuildMenuNavNode(childNode, eventName, eventType, countryCode, ref totalNodeCount);
							if (childMenuNavNode != null)
							{
								if (ret == null)
								{
									// The wrapper node is created lazily on the first kept child.
									// The parent's name "ROOT" wins over its type, and any type
									// other than GROUP or EVENT_TYPE is labelled EVENT.
									ret								= new MenuNavNode();
									if (parentNode.name == "ROOT")
									{
										ret.nodeType				= MenuNavNode.MenuNavNodeType.ROOT;
									}
									else if (parentNode.type == "GROUP")
									{
										ret.nodeType				= MenuNavNode.MenuNavNodeType.GROUP;
									}
									else if (parentNode.type == "EVENT_TYPE")
									{
										ret.nodeType				= MenuNavNode.MenuNavNodeType.EVENT_TYPE;
									}
									else
									{
										ret.nodeType				= MenuNavNode.MenuNavNodeType.EVENT;
									}
									ret.name						= parentNode.name;
									ret.id							= parentNode.id;
									ret.exchangeId					= parentNode.exchangeId;
								}
								if (ret.children == null)
								{
									ret.children					= new ArrayList();
								}
								ret.children.Add(childMenuNavNode);
							}
						}
						if (ret != null)
						{
							if (ret.children != null)
							{
								// Each node adds its kept children. Example: root, then one event
								// type, then one event holding two markets gives 2 + 1 + 1 = 4.
								totalNodeCount						+= ret.children.Count;
							}
						}
					}
					else
					{
						// A childless node is kept only if it is a market, which gathers the
						// context passed down from its ancestors.
						if (parentNode.type == "MARKET")
						{
							ret									= new MenuNavNode();
							ret.nodeType						= MenuNavNode.MenuNavNodeType.MARKET;
							ret.name							= parentNode.name;
							ret.id								= parentNode.id;
							ret.exchangeId						= parentNode.exchangeId;
							ret.countryCode						= countryCode;
							ret.start							= parentNode.marketStartTime;
							ret.marketType						= parentNode.marketType;
							ret.eventName						= eventName;
							ret.eventType						= eventType;
						}
					}
				}

			}
			catch(Exception)
			{
			}
			// An exception inside this subtree is swallowed, so the caller gets whatever was built
			// before it, or null.
			return ret;
		}


		/// <summary>
		/// Fetches the menu from the REST endpoint with a GET, making up to three attempts with a 5
		/// s pause after each failure, including the last. The locale forms a path segment, so "en"
		/// requests .../rest/v1/en/navigation/menu.json. On success errorMsg is "". After three
		/// failures it holds the last message and the method returns null.
		/// </summary>
		public CyteLioHelper.MarketNode GetMarketNavigationFile(string locale, out string errorMsg)
		{
			errorMsg										= "";
			for (int t = 0; t < 3; t++) //3 tries..
			{
				try
				{
					string sessionId							= betfair.SessionId;
					string targetUrl							= "https://api.betfair.com/exchange/betting/rest/v1/" + locale + "/navigation/menu.json";
					HttpWebRequest request						= (HttpWebRequest) WebRequest.Create(targetUrl);
					request.Method								= "GET";
					request.Timeout								= 30000;
					request.Headers.Add("X-Application", GetLiveKey());
					request.Headers.Add("X-Authentication", sessionId);
					request.Headers.Add(HttpRequestHeader.AcceptEncoding, "gzip");
					request.Headers.Add(HttpRequestHeader.AcceptCharset, "ISO-8859-1,utf-8");
					request.AutomaticDecompression				= DecompressionMethods.GZip;
					CyteLioHelper.MarketNode marketNavigation	= GetSimpleResponse(typeof(CyteLioHelper.MarketNode), request) as CyteLioHelper.MarketNode;
					return marketNavigation;
				}
				catch(Exception exn)
				{
					errorMsg									= exn.Message;
				}
				try { System.Threading.Thread.Sleep(5000); }
				catch { }
			}
			return null;
		}
	}

	/// <summary>
	/// Node of the navigation tree. children holds MenuNavNode items and stays null for markets.
	/// </summary>
	public class MenuNavNode
	{
		public enum MenuNavNodeType
		{
			ROOT		= 0,
			EVENT_TYPE	= 1,
			COMPETITION = 2,
			VENUE		= 3,
			TIME		= 4,
			EVENT		= 5,
			GROUP		= 6,
			MARKET		= 7,
			MARKET_TYPE	= 8,
			COUNTRY		= 9
		}

		/// <summary>
		/// Event-type ids compared with eventType in BuildMenuNavNode.
		/// </summary>
		public const string HORSE_RACING_ROOT		= "7";
		public const string GREYHOUND_ROOT			= "4339";
		public const string SOCCER_ROOT				= "1";

		/// <summary>
		/// Compared with marketType by IsPlaceMarket.
		/// </summary>
		public const string PLACE_TYPE				= "PLACE";
		public const string WIN_TYPE				= "WIN";

		public MenuNavNode.MenuNavNodeType nodeType;
		public ArrayList children		= null;
		public string exchangeId;
		public string id;
		public string name;
		public string marketType;
		public string eventType;
		/// <summary>
		/// DateTime.MinValue marks an unset time; LocalTime then returns "".
		/// </summary>
		public DateTime start			= DateTime.MinValue;
		public DateTime end				= DateTime.MinValue;
		public string countryCode		= "";
		public string eventName			= "";
		public string originalName		= "";
		public string originalPath		= "";
		public bool fixtures			= false;

		/// <summary>
		/// ArrayList.Clone is shallow, so the copy gets its own list but shares the child nodes
		/// with the original.
		/// </summary>
		public MenuNavNode Clone()
		{
			MenuNavNode ret				= new MenuNavNode();
			ret.nodeType				= nodeType;
			if (children != null)
				ret.children			= (ArrayList) children.Clone();
			ret.exchangeId				= exchangeId;
			ret.countryCode				= countryCode;
			ret.eventName				= eventName;
			ret.id						= id;
			ret.name					= name;
			ret.originalName			= originalName;
			ret.marketType				= marketType;
			ret.eventType				= eventType;
			ret.start					= start;
			ret.end						= end;
			ret.fixtures				= fixtures;

			return ret;
		}

		/// <summary>
		/// A null marketType is treated as not a place market.
		/// </summary>
		public bool IsPlaceMarket()
		{
			if (marketType != null)
			{
				if (marketType == PLACE_TYPE)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Converts start to local time and formats it as 24-hour HH:mm.
		/// </summary>
		public string LocalTime
		{
			get
			{
				if (start != DateTime.MinValue)
				{
					return start.ToLocalTime().ToString("HH:mm");
				}
				return "";
			}
		}

		public MenuNavNode()
		{
		}
	}

	/// <summary>
	/// Carries the arguments of one ListMarketCatalogueForMarketIds call into a background thread.
	/// currentStatus, result and thread are inherited from ThreadWrapper.
	/// </summary>
	public class ListMarketCatalogueForMarketIdsThread : ThreadWrapper
	{
		private BetfairNG betfairNG;
		private int exchange;
		private string[] marketIds;
		private bool getMarketDescription;
		private int maxResults;
		private string locale;

		public void Run()
		{
			try
			{
				// The blocking call already maps failures to a status, so the catch here only
				// guards anything else thrown from Run. result is written through the out
				// argument.
				currentStatus								= betfairNG.ListMarketCatalogueForMarketIds(exchange, marketIds, getMarketDescription, maxResults, locale, out result);
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// All fields are filled before the thread is created and started, so Run never sees them
		/// unset. ThreadTracker.Start starts the thread.
		/// </summary>
		public static ListMarketCatalogueForMarketIdsThread ListMarketCatalogueForMarketIds(BetfairNG betfairNG, int exchange, string[] marketIds, bool getMarketDescription, int maxResults, string locale)
		{
			ListMarketCatalogueForMarketIdsThread ret	= new ListMarketCatalogueForMarketIdsThread();
			ret.betfairNG								= betfairNG;
			ret.exchange								= exchange;
			ret.marketIds								= marketIds;
			ret.getMarketDescription					= getMarketDescription;
			ret.maxResults								= maxResults;
			ret.locale									= locale;
			ret.thread									= new System.Threading.Thread(new System.Threading.ThreadStart(ret.Run));
			ret.thread.Name								= "ListMarketCatalogueForMarketIds";
			ThreadTracker.Start(ret.thread);
			return ret;
		}
	}
}
