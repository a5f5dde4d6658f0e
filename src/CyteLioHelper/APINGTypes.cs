/*
 * Defines the JSON shapes sent to and read back from the betting API's JSON-RPC calls, as plain
 * public fields that Newtonsoft.Json maps by name. A request is built by filling a params object
 * such as ListMarketCatalogueParams or ListMarketBookParams, often with a MarketFilter or
 * PriceProjection inside, and wrapping it with its method name in GenericReq before serialising.
 * Response types such as EventTypeResult, MarketCatalogue and MarketBook receive the results, and
 * MarketNode nests into a tree. APINGException carries a failure together with either the betting
 * or the account form of the JSON-RPC error member. Every enum here is written and read as its
 * member name through StringEnumConverter.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CyteLioHelper
{
    /// <summary>
    /// The JSON-RPC 2.0 envelope around every API call.
    /// </summary>
    public class GenericReq
    {
        /// <summary>
        /// JSON-RPC 2.0 requires this exact version string in each request object.
        /// </summary>
        public string jsonrpc = "2.0";
        public string method;
        /// <summary>
        /// The @ prefix lets the C# keyword params be a field name; the serializer still writes the
        /// JSON key as plain "params".
        /// </summary>
        public object @params;
        /// <summary>
        /// Starts at 1 and the constructor leaves it alone, so every request built here carries the
        /// same id unless a caller changes it.
        /// </summary>
        public int id = 1;

        /// <summary>
        /// The params object is serialised as it stands, so its own field names become the keys
        /// inside "params".
        /// </summary>
        public GenericReq(string method, object @params)
        {
            this.method = method;
            this.@params = @params;
        }
    }

    public class MarketFilter
    {
        public string[] eventIds;
        public string[] eventTypeIds;
        public string[] venues;
        public string[] marketTypeCodes;
        public string[] competitionIds;
        public string[] marketIds;
    }

    public class ListEventTypesParams
    {
        public MarketFilter filter;
    }

    public class ListMarketCatalogueParams
    {
        public MarketFilter filter;
        public MarketProjection[] marketProjection;
        /// <summary>
        /// A non-nullable enum, so a new instance already holds FIRST_TO_START, the value-0 member,
        /// until set otherwise.
        /// </summary>
        public MarketSort sort;
        /// <summary>
        /// Starts at 0 when a caller does not set it.
        /// </summary>
        public int maxResults;
        public string locale;
    }

    public class ListMarketBookParams
    {
        public string[] marketIds;
        public PriceProjection priceProjection;
        /// <summary>
        /// Nullable so an unset projection stays null; a plain enum would start as ALL, its value-0
        /// member, and could not be told apart from an explicit ALL.
        /// </summary>
        public OrderProjection? orderProjection;
        /// <summary>
        /// Nullable for the same reason; its only member, ROLLED_UP_BY_AVG_PRICE, would otherwise
        /// be the default.
        /// </summary>
        public MatchProjection? matchProjection;
        public string locale;
    }

    public class ActivateApplicationSubscriptionParams
    {
        public string subscriptionToken;
    }

    public class PriceProjection
    {
        public PriceData[] priceData;
        public ExBestOffersOverrides exBestOffersOverrides;
        public bool virtualise;
        public bool rolloverStakes;
    }

    public class ExBestOffersOverrides
    {
        public int bestPricesDepth;
        public RollupModel rollupModel;
        public int rollupLimit;
    }

    public class EventType
    {
        public string id;
        public string name;
    }

    public class EventTypeResult
    {
        public EventType eventType;
        public int marketCount;
    }

    public class Event
    {
        public string name;
        public string countryCode;
    }

    public class MarketDescription
    {
        public DateTime marketTime;
        public string marketType;
        public MarketBettingType bettingType;
    }

    public class RunnerCatalog
    {
        /// <summary>
        /// 64-bit, so ids beyond the int range still fit.
        /// </summary>
        public long selectionId;
        public string runnerName;
        public double handicap;
        public Dictionary<string, string> metadata;
    }

    public class MarketCatalogue
    {
        public string marketId;
        public string marketName;
        public MarketDescription description;
        public RunnerCatalog[] runners;
        public EventType eventType;
        /// <summary>
        /// event is a C# keyword, so the field is named Event and this attribute maps it back to
        /// the JSON key "event".
        /// </summary>
        [JsonProperty("event")]
        public Event Event;
    }

    public class PriceSize
    {
        public double price;
        public double size;
    }

    public class StartingPrices
    {
        public double nearPrice;
        public double farPrice;
        public double actualSP;
    }

    public class ExchangePrices
    {
        public PriceSize[] availableToBack;
        public PriceSize[] availableToLay;
    }

    public class Runner
    {
        public long selectionId;
        public double handicap;
        public RunnerStatus status;
        public double adjustmentFactor;
        public double lastPriceTraded;
        public double totalMatched;
        public StartingPrices sp;
        public ExchangePrices ex;
    }

    public class MarketBook
    {
        /// <summary>
        /// Read through StringEnumConverter, so the JSON text must name a member such as OPEN; text
        /// with no matching member makes deserialisation throw.
        /// </summary>
        public MarketStatus status;
        public int betDelay;
        public bool inplay;
        public int numberOfWinners;
        public bool complete;
        public long version;
        public Runner[] runners;
    }

    public class LoginResponse
    {
        public string token;
        public string status;
        public string error;
    }

    public class LogoutResponse
    {
        public string status;
        public string error;
    }

    public class AccountDetailsResponse
    {
        public string currencyCode;
        public string localeCode;
    }

    /// <summary>
    /// A node of the navigation file; markets are its leaves.
    /// </summary>
    public class MarketNode
    {
        public string id;
        public string exchangeId;
        public string name;
        public string type;
        public string countryCode;
        public DateTime marketStartTime;
        public string marketType;
        /// <summary>
        /// Nesting the type in itself lets one MarketNode hold a whole tree of any depth; walking
        /// it needs recursion or a stack.
        /// </summary>
        public MarketNode[] children;
    }

    /// <summary>
    /// exceptionType records which of three kinds of failure occurred, while errorDetails and
    /// accountServicesErrorDetails hold the betting or account shape of the error.
    /// </summary>
    public class APINGException : Exception
    {
        public enum ExceptionType
        {
            APING,
            TIMEOUT,
            HTTP
        }

        public ExceptionType exceptionType;
        public APINGErrorDetails errorDetails;
        public AccountAPINGErrorDetails accountServicesErrorDetails;
        /// <summary>
        /// Both start as empty strings, so readers of message or rawResponse get text rather than
        /// null when nothing was set.
        /// </summary>
        public string message = "";
        public string rawResponse = "";
    }

    public class APINGExceptionDetails
    {
        public string errorCode;
        public string errorDetails;
        public string requestUUID;
    }

    public class APINGErrorData
    {
        public string exceptionname;
        /// <summary>
        /// The serializer matches this field name, shared with the class APINGException, against
        /// the JSON key inside "data".
        /// </summary>
        public APINGExceptionDetails APINGException;
    }

    /// <summary>
    /// The JSON-RPC "error" member of a betting call.
    /// </summary>
    public class APINGErrorDetails
    {
        public string code;
        public string message;
        public APINGErrorData data;
    }

    public class AccountAPINGErrorData
    {
        public string exceptionname;
        /// <summary>
        /// Same mapping as in APINGErrorData, but for the key used by account calls.
        /// </summary>
        public APINGExceptionDetails AccountAPINGException;
    }

    /// <summary>
    /// The JSON-RPC "error" member of an account call.
    /// </summary>
    public class AccountAPINGErrorDetails
    {
        public string code;
        public string message;
        public AccountAPINGErrorData data;
    }

    /// <summary>
    /// With StringEnumConverter the serializer writes names instead of numbers:
    /// MarketProjection.EVENT_TYPE goes out as "EVENT_TYPE", not 2.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum MarketProjection
    {
        COMPETITION,
        EVENT,
        EVENT_TYPE,
        MARKET_START_TIME,
        MARKET_DESCRIPTION,
        RUNNER_DESCRIPTION,
        RUNNER_METADATA
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum MarketSort
    {
        FIRST_TO_START
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum PriceData
    {
        /// <summary>
        /// Several members can be sent together, since PriceProjection.priceData is an array of
        /// them.
        /// </summary>
        SP_AVAILABLE,
        EX_BEST_OFFERS,
        EX_ALL_OFFERS,
        EX_TRADED
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum RollupModel
    {
        STAKE
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum OrderProjection
    {
        ALL
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum MatchProjection
    {
        ROLLED_UP_BY_AVG_PRICE
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum MarketStatus
    {
        INACTIVE,
        OPEN,
        SUSPENDED,
        CLOSED
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum RunnerStatus
    {
        ACTIVE,
        WINNER,
        LOSER,
        PLACED,
        REMOVED_VACANT,
        REMOVED,
        HIDDEN
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum MarketBettingType
    {
        ODDS,
        LINE,
        RANGE,
        ASIAN_HANDICAP_DOUBLE_LINE,
        ASIAN_HANDICAP_SINGLE_LINE,
        FIXED_ODDS
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum ExecutionReportStatus
    {
        SUCCESS,
        FAILURE,
        PROCESSED_WITH_ERRORS,
        TIMEOUT
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum ExecutionReportErrorCode
    {
        /// <summary>
        /// PROCESSED_WITH_ERRORS also exists in ExecutionReportStatus; the enums are separate
        /// types, so the same text maps into whichever type the field declares.
        /// </summary>
        ERROR_IN_MATCHER,
        PROCESSED_WITH_ERRORS,
        BET_ACTION_ERROR,
        INVALID_ACCOUNT_STATE,
        INVALID_WALLET_STATUS,
        INSUFFICIENT_FUNDS,
        LOSS_LIMIT_EXCEEDED,
        MARKET_SUSPENDED,
        MARKET_NOT_OPEN_FOR_BETTING,
        DUPLICATE_TRANSACTION,
        INVALID_ORDER,
        INVALID_MARKET_ID,
        PERMISSION_DENIED,
        DUPLICATE_BETIDS,
        NO_ACTION_REQUIRED,
        SERVICE_UNAVAILABLE,
        REJECTED_BY_REGULATOR
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum InstructionReportErrorCode
    {
        /// <summary>
        /// Reordering members leaves the JSON unchanged because names are written, but renaming one
        /// changes the text sent and the text that can be read.
        /// </summary>
        INVALID_BET_SIZE,
        INVALID_RUNNER,
        BET_TAKEN_OR_LAPSED,
        BET_IN_PROGRESS,
        RUNNER_REMOVED,
        MARKET_NOT_OPEN_FOR_BETTING,
        LOSS_LIMIT_EXCEEDED,
        MARKET_NOT_OPEN_FOR_BSP_BETTING,
        INVALID_PRICE_EDIT,
        INVALID_ODDS,
        INSUFFICIENT_FUNDS,
        INVALID_PERSISTENCE_TYPE,
        ERROR_IN_MATCHER,
        INVALID_BACK_LAY_COMBINATION,
        ERROR_IN_ORDER,
        INVALID_BID_TYPE,
        INVALID_BET_ID,
        CANCELLED_NOT_PLACED,
        RELATED_ACTION_FAILED,
        NO_ACTION_REQUIRED
    }
}
