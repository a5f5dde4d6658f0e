/*
 * Holds model types for markets, runners and bets. Two EventArgs classes carry a market id and
 * times for odds and bet updates. LinkedBets keeps process-wide static maps that chain each bet
 * reference to the one before and after it. Two IComparer classes sort MarketInfo and Runner
 * objects by a field chosen at construction. CurrentMarketInformation is filled by Initialise from
 * a catalogue and then refreshed by Update from a book. Initialise builds each runner key with
 * Runner.EncodeRunnerId and uses that key for runnerMetaData, so LookupMetaData and
 * IsMetaDataPopulated find entries only after Initialise has run.
 */
using System;

namespace CyteLio.Model
{
    /// <summary>
    /// Immutable: the four values are set only by the constructor and exposed through getters, so a
    /// handler cannot change what other handlers of the same event see.
    /// </summary>
    public class OddsUpdatedEventArgs : EventArgs
    {
        private readonly string marketId;
        private readonly DateTime startTime;
        private readonly DateTime endTime;
        private readonly bool includesFullDepth;

        public OddsUpdatedEventArgs(string marketId, DateTime startTime, DateTime endTime, bool includesFullDepth)
        {
            this.marketId = marketId;
            this.startTime = startTime;
            this.endTime = endTime;
            this.includesFullDepth = includesFullDepth;
        }
        public string MarketId
        {
            get
            {
                return marketId;
            }
        }
        public DateTime StartTime
        {
            get
            {
                return startTime;
            }
        }
        public DateTime EndTime
        {
            get
            {
                return endTime;
            }
        }
        public bool IncludesFullDepth
        {
            get
            {
                return includesFullDepth;
            }
        }
    }

    /// <summary>
    /// Carries the market id and start time like OddsUpdatedEventArgs, but has no end time and adds
    /// the PlaceholderUpdate flag; it is also read-only after construction.
    /// </summary>
    public class MyBetsUpdatedEventArgs : EventArgs
    {
        private readonly string marketId;
        private readonly DateTime startTime;
        private readonly bool placeholderUpdate;

        public MyBetsUpdatedEventArgs(string marketId, DateTime startTime, bool placeholderUpdate)
        {
            this.marketId = marketId;
            this.startTime = startTime;
            this.placeholderUpdate = placeholderUpdate;
        }
        public string MarketId
        {
            get
            {
                return marketId;
            }
        }
        public DateTime StartTime
        {
            get
            {
                return startTime;
            }
        }
        public bool PlaceholderUpdate
        {
            get
            {
                return placeholderUpdate;
            }
        }
    }

    /// <summary>
    /// name starts as an empty string, so readers can use it without a null check unless a caller
    /// assigns null.
    /// </summary>
    public class AsianProfitLine
    {
        public string name = "";
        public double min;
        public double max;
        public double profit;
    }

    /// <summary>
    /// updateTime starts at DateTime.MinValue, so a caller can tell an instance that was never
    /// stamped from one that has been updated.
    /// </summary>
    public class BetsInProgressInfo
    {
        public int betCount;
        public DateTime updateTime = DateTime.MinValue;
    }

    /// <summary>
    /// forwardRefs maps a previous bet ref to the ref that followed it, and backRefs maps the same
    /// pair the other way. The tables are static, so every caller in the process shares one set of
    /// chains. Both AddLink overloads write both tables together, which keeps them mirror images.
    /// </summary>
    public static class LinkedBets
    {
        private static System.Collections.Hashtable forwardRefs = new System.Collections.Hashtable();
        private static System.Collections.Hashtable backRefs = new System.Collections.Hashtable();

        /// <summary>
        /// Walks backRefs from the given ref until it reaches a ref with no back entry, and returns
        /// that ref. Example: after AddLink(20, 10) and AddLink(30, 20), a call with 30 goes 30
        /// -&gt; 20 -&gt; 10; 10 has no entry, so the result is 10. A ref with no links is returned
        /// unchanged, and an input of zero or less returns 0.
        /// </summary>
        public static long GetOriginalBet(long currentBetRef)
        {
            long backValue = 0;
            while (currentBetRef > 0L)
            {
                if (backRefs.ContainsKey(currentBetRef))
                {
                    backValue = (long)backRefs[currentBetRef];
                    if (backValue > 0L)
                    {
                        currentBetRef = backValue;
                    }
                }
                else
                {
                    return currentBetRef;
                }
            }
            return 0L;
        }

        /// <summary>
        /// Follows forwardRefs from the given ref and collects every later ref. The result always
        /// starts with the argument, even when the argument has no links. Example: with the chain
        /// 10 -&gt; 20 -&gt; 30, a call with 10 gives [10, 20, 30]; a call with 20 gives only [20,
        /// 30], so callers should pass the ref that GetOriginalBet returns.
        /// </summary>
        public static long[] GetAllBetRefs(long originalBetRef)
        {
            System.Collections.ArrayList refList = new System.Collections.ArrayList();
            refList.Add(originalBetRef);
            long forwardValue = originalBetRef;
            while (forwardRefs.ContainsKey(forwardValue))
            {
                forwardValue = (long)forwardRefs[forwardValue];
                if (forwardValue > 0L)
                {
                    refList.Add(forwardValue);
                }
            }
            long[] refs = new long[refList.Count];
            refList.CopyTo(refs);
            return refs;
        }

        /// <summary>
        /// Pairs where either ref is zero or negative are ignored. If the same previous ref is
        /// linked again, its forward entry is overwritten, but the back entry of the former
        /// successor stays in backRefs.
        /// </summary>
        public static void AddLink(long currentBetRef, long previousBetRef)
        {
            if (currentBetRef > 0L && previousBetRef > 0L)
            {
                forwardRefs[previousBetRef] = currentBetRef;
                backRefs[currentBetRef] = previousBetRef;
            }
        }
        /// <summary>
        /// Empty strings leave their ref at 0. Any parse exception is swallowed by the empty catch.
        /// So is the exception raised when a string is null, because .Length is read inside the
        /// try. If the first string fails, the second is never parsed. Each of these cases leaves
        /// at least one ref at 0, so the check below stores no link.
        /// </summary>
        public static void AddLink(string currentBetRefStr, string previousBetRefStr)
        {
            long currentBetRef = 0L;
            long previousBetRef = 0L;
            try
            {
                if (currentBetRefStr.Length > 0)
                {
                    currentBetRef = Int64.Parse(currentBetRefStr);
                }
                if (previousBetRefStr.Length > 0)
                {
                    previousBetRef = Int64.Parse(previousBetRefStr);
                }
            }
            catch
            {
            }
            // Stores the link only when both strings produced positive refs, the same rule as the
            // long overload.
            if (currentBetRef > 0L && previousBetRef > 0L)
            {
                forwardRefs[previousBetRef] = currentBetRef;
                backRefs[currentBetRef] = previousBetRef;
            }
        }
    }

    /// <summary>
    /// Compares markets for sorting
    /// </summary>
    public class MarketComparer : System.Collections.IComparer
    {
        /// <summary>
        /// Set in the constructor and changeable through ComparisonType, so one comparer instance
        /// can re-sort a list by a different field.
        /// </summary>
        private MarketComparisonType compType;

        public enum MarketComparisonType
        {
            None,
            EventStart_Asc,
            EventStart_Desc,
            Name_Asc,
            Name_Desc,
            Volume_Asc,
            Volume_Desc
        } ;

        public MarketComparer(MarketComparisonType compType)
        {
            this.compType = compType;
        }

        public MarketComparisonType ComparisonType
        {
            get { return compType; }
            set { compType = value; }
        }

        #region IComparer Members

        /// <summary>
        /// Arguments are cast with 'as', so an argument that is not a MarketInfo becomes null and
        /// throws when a field is read. With None, no field is read at all: both values stay 0.0
        /// and every pair compares equal.
        /// </summary>
        public int Compare(object x, object y)
        {
            double xval = 0.0;
            double yval = 0.0;
            string xstr = "";
            string ystr = "";
            long xdate = 0L;
            long ydate = 0L;

            MarketInfo xMarket = x as MarketInfo;
            MarketInfo yMarket = y as MarketInfo;

            if (compType == MarketComparisonType.EventStart_Asc || compType == MarketComparisonType.EventStart_Desc)
            {
                xdate = xMarket.EventStart.Ticks;
                ydate = yMarket.EventStart.Ticks;
            }
            else if (compType == MarketComparisonType.Name_Asc || compType == MarketComparisonType.Name_Desc)
            {
                // A null market name counts as an empty string, so unnamed markets come first in
                // an ascending sort. String.CompareTo uses the current culture.
                xstr = xMarket.MarketName != null ? xMarket.MarketName : "";
                ystr = yMarket.MarketName != null ? yMarket.MarketName : "";
            }
            else if (compType == MarketComparisonType.Volume_Asc || compType == MarketComparisonType.Volume_Desc)
            {
                xval = xMarket.TotalMatched;
                yval = yMarket.TotalMatched;
            }

            // Each descending branch swaps the returned signs instead of negating the ascending
            // result.
            if (compType == MarketComparisonType.Volume_Asc)
            {
                if (xval < yval) return -1;
                else if (xval > yval) return 1;
                else return 0;
            }
            else if (compType == MarketComparisonType.Volume_Desc)
            {
                if (xval < yval) return 1;
                else if (xval > yval) return -1;
                else return 0;
            }
            else if (compType == MarketComparisonType.EventStart_Asc)
            {
                if (xdate < ydate) return -1;
                else if (xdate > ydate) return 1;
                else return 0;
            }
            else if (compType == MarketComparisonType.EventStart_Desc)
            {
                if (xdate < ydate) return 1;
                else if (xdate > ydate) return -1;
                else return 0;
            }
            else if (compType == MarketComparisonType.Name_Asc)
            {
                return xstr.CompareTo(ystr);
            }
            else if (compType == MarketComparisonType.Name_Desc)
            {
                return ystr.CompareTo(xstr);
            }
            else
            {
                if (xval < yval) return -1;
                else if (xval > yval) return 1;
                else return 0;
            }
        }
        #endregion
    }

    /// <summary>
    /// Stores All/Some of the information about current Market
    /// </summary>
    public class CurrentMarketInformation
    {
        /// <summary>
        /// These constants are keys into the per-runner dictionaries stored in runnerMetaData, for
        /// use as the key argument of LookupMetaData.
        /// </summary>
        public const string META_WEIGHT_UNITS = "WEIGHT_UNITS";
        public const string ADJUSTED_RATING = "ADJUSTED_RATING";
        public const string DAM_YEAR_BORN = "DAM_YEAR_BORN";
        public const string DAYS_SINCE_LAST_RUN = "DAYS_SINCE_LAST_RUN";
        public const string WEARING = "WEARING";
        public const string DAMSIRE_YEAR_BORN = "DAMSIRE_YEAR_BORN";
        public const string SIRE_BRED = "SIRE_BRED";
        public const string TRAINER_NAME = "TRAINER_NAME";
        public const string STALL_DRAW = "STALL_DRAW";
        public const string SEX_TYPE = "SEX_TYPE";
        public const string OWNER_NAME = "OWNER_NAME";
        public const string SIRE_NAME = "SIRE_NAME";
        public const string FORECASTPRICE_NUMERATOR = "FORECASTPRICE_NUMERATOR";
        public const string JOCKEY_CLAIM = "JOCKEY_CLAIM";
        public const string WEIGHT_VALUE = "WEIGHT_VALUE";
        public const string DAM_NAME = "DAM_NAME";
        public const string AGE = "AGE";
        public const string COLOUR_TYPE = "COLOUR_TYPE";
        public const string DAMSIRE_BRED = "DAMSIRE_BRED";
        public const string DAMSIRE_NAME = "DAMSIRE_NAME";
        public const string SIRE_YEAR_BORN = "SIRE_YEAR_BORN";
        public const string OFFICIAL_RATING = "OFFICIAL_RATING";
        public const string FORM = "FORM";
        public const string BRED = "BRED";
        public const string JOCKEY_NAME = "JOCKEY_NAME";
        public const string DAM_BRED = "DAM_BRED";
        public const string COLOURS_DESCRIPTION = "COLOURS_DESCRIPTION";
        public const string COLOURS_FILENAME = "COLOURS_FILENAME";
        public const string CLOTH_NUMBER = "CLOTH_NUMBER";

        /// <summary>
        /// The defaults hold until Initialise is called: an empty name, a single winner and empty
        /// runner arrays.
        /// </summary>
        public string countryISO3 = "";
        public int numberOfWinners = 1;
        public bool runnersMayBeAdded;
        public string name = "";
        public string eventTypeId;				//id of event type e.g. horseracing
        public DateTime marketDisplayTime;
        public DateTime eventStart;
        public string marketTypeCode = "";
        public string menuPath;					//path to market in original menu
        public string[] runnerId = new String[0];					//array of runner ids in order this is not selection id
        public string[] selectionId = new String[0];					//array of runner selection ids in order
        public string[] runnerNames = new String[0];				//array of runner names in order
        public int[] runnerAsianLineIds = new int[0];               //array of runner asian line ids in order
        public MarketInfo.MarketTypes marketType;
        public double interval;
        public double maxUnitValue;
        public double minUnitValue;
        public string marketUnit;

        public string[] SelectionIds
        {
            get
            {
                return selectionId;
            }
        }

        public string[] RunnerIds
        {
            get
            {
                return runnerId;
            }
        }

        /// <summary>
        /// Maps an encoded runner id (an entry of runnerId) to the Dictionary&lt;string, string&gt;
        /// metadata that Initialise copies from the catalogue runner.
        /// </summary>
        public System.Collections.Hashtable runnerMetaData = new System.Collections.Hashtable();

        /// <summary>
        /// Returns null when runnerMetaData is null, when the runner has no entry, or when the key
        /// is absent. The stored value is read as a Dictionary&lt;string, string&gt;, so an entry
        /// of any other type becomes null before ContainsKey is called.
        /// </summary>
        public string LookupMetaData(string runnerId, string key)
        {
            string result = null;
            if (runnerMetaData != null)
            {
                if (runnerMetaData.ContainsKey(runnerId))
                {
                    System.Collections.Generic.Dictionary<string, string> dict = runnerMetaData[runnerId] as System.Collections.Generic.Dictionary<string, string>;
                    if (dict.ContainsKey(key))
                    {
                        result = dict[key];
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true only when the runner has an entry and that dictionary holds at least one
        /// key. An entry with an empty dictionary counts as not populated.
        /// </summary>
        public bool IsMetaDataPopulated(string runnerId)
        {
            bool result = false;
            if (runnerMetaData != null)
            {
                if (runnerMetaData.ContainsKey(runnerId))
                {
                    System.Collections.Generic.Dictionary<string, string> dict = runnerMetaData[runnerId] as System.Collections.Generic.Dictionary<string, string>;
                    if (dict.Count > 0)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Rebuilds all runner arrays from the catalogue, sized to current.runners.Length.
        /// runnerMetaData is not cleared, so entries for runners no longer in the catalogue stay in
        /// it.
        /// </summary>
        public void Initialise(CyteLioHelper.MarketCatalogue current)
        {
            countryISO3 = current.Event != null ? current.Event.countryCode : "";
            numberOfWinners = 1;
            runnersMayBeAdded = false;
            eventTypeId = current.eventType.id;
            marketDisplayTime = current.description.marketTime;
            marketTypeCode = current.description.marketType;

            if (marketDisplayTime != DateTime.MinValue)
            {
                name = current.marketName;
            }
            else
            {
                name = current.marketName;
            }

            if (current.Event != null)
            {
                // The event name is prefixed when an event is present. Example: event "A v B" and
                // market "Match Odds" give "A v B - Match Odds".
                name = current.Event.name + " - " + name;
            }
            menuPath = null;

            // eventStart is converted to local time, while marketDisplayTime keeps the market time
            // exactly as the catalogue gave it.
            eventStart = current.description.marketTime.ToLocalTime();

            //Set market type to track asian line profits
            if (current.description.bettingType == CyteLioHelper.MarketBettingType.ASIAN_HANDICAP_SINGLE_LINE || current.description.bettingType == CyteLioHelper.MarketBettingType.ASIAN_HANDICAP_DOUBLE_LINE)
            {
                marketType = MarketInfo.MarketTypes.Asian;
            }
            else if (current.description.bettingType == CyteLioHelper.MarketBettingType.RANGE)
            {
                marketType = MarketInfo.MarketTypes.Range;

                // Only range markets set the unit bounds here: steps of 0.1 from 0.1 to 119.9. For
                // other market types, interval, maxUnitValue and minUnitValue keep whatever values
                // they already held.
                interval = 0.1;
                maxUnitValue = 119.9;
                minUnitValue = 0.1;

            }
            else
            {
                marketType = MarketInfo.MarketTypes.Odds;
            }
            marketUnit = "";

            // The four runner arrays are reallocated on each call and are parallel: index i in
            // every array refers to current.runners[i].
            int cnt = current.runners.Length;

            selectionId = new string[cnt];
            runnerId = new string[cnt];
            runnerNames = new string[cnt];
            runnerAsianLineIds = new int[cnt];

            for (int i = 0; i < cnt; i++)
            {
                CyteLioHelper.RunnerCatalog runner = current.runners[i];
                string extra = "";
                // The handicap suffix depends on marketTypeCode, not on bettingType. The format
                // gives a sign and one or two decimals: 1.5 becomes " +1.5", -0.25 becomes "
                // -0.25" and 0 becomes " +0.0".
                if (marketTypeCode == "ASIAN_HANDICAP")
                {
                    extra = " " + runner.handicap.ToString("+0.0#;-0.0#");
                }
                runnerNames[i] = runner.runnerName + extra;
                // The asian line id is always passed as 0, so a handicap of 0 gives the plain
                // selection id. A handicap of 1.5 on selection 123 gives "123_0_1.5000".
                runnerId[i] = Runner.EncodeRunnerId(runner.selectionId.ToString(), 0, runner.handicap);
                selectionId[i] = runner.selectionId.ToString();
                runnerAsianLineIds[i] = 0;
                // Overwrites any earlier entry under the same encoded id, so re-initialising
                // refreshes the metadata of runners that are still present.
                runnerMetaData[runnerId[i]] = runner.metadata;
            }
        }

        /// <summary>
        /// Refreshes only the winner count and whether runners may still be added; the latter is
        /// true while the book is not complete. The runner arrays set by Initialise are left
        /// unchanged.
        /// </summary>
        public void Update(CyteLioHelper.MarketBook currentBook)
        {
            numberOfWinners = currentBook.numberOfWinners;
            runnersMayBeAdded = !currentBook.complete;
        }
    }

    public class RunnerPriceComparer : System.Collections.IComparer
    {
        /// <summary>
        /// Set in the constructor and changeable through ComparisonType, like MarketComparer.
        /// </summary>
        private RunnerComparisonType compType;

        public enum RunnerComparisonType
        {
            None,
            Back_Asc,
            Back_Desc,
            Lay_Asc,
            Lay_Desc,
            LTP_Asc,
            LTP_Desc,
            Name_Asc,
            Name_Desc,
            Volume_Asc,
            Volume_Desc
        } ;

        public RunnerPriceComparer(RunnerComparisonType compType)
        {
            this.compType = compType;
        }

        public RunnerComparisonType ComparisonType
        {
            get { return compType; }
            set { compType = value; }
        }

        #region IComparer Members

        /// <summary>
        /// Back sorts read dblBackOdds3 and Lay sorts read dblLayOdds1. The arguments are cast with
        /// 'as', so a non-Runner argument becomes null and throws when a field is read, for any
        /// type other than None.
        /// </summary>
        public int Compare(object x, object y)
        {
            double xval = 0.0;
            double yval = 0.0;
            string xstr = "";
            string ystr = "";

            Runner xRunner = x as Runner;
            Runner yRunner = y as Runner;

            if (compType == RunnerComparisonType.Back_Asc || compType == RunnerComparisonType.Back_Desc)
            {
                xval = xRunner.dblBackOdds3;
                yval = yRunner.dblBackOdds3;
            }
            else if (compType == RunnerComparisonType.Lay_Asc || compType == RunnerComparisonType.Lay_Desc)
            {
                xval = xRunner.dblLayOdds1;
                yval = yRunner.dblLayOdds1;
            }
            else if (compType == RunnerComparisonType.LTP_Asc || compType == RunnerComparisonType.LTP_Desc)
            {
                xval = xRunner.lastMatchedPrice;
                yval = yRunner.lastMatchedPrice;
            }
            else if (compType == RunnerComparisonType.Name_Asc || compType == RunnerComparisonType.Name_Desc)
            {
                // A null runner name counts as an empty string and is compared with
                // String.CompareTo under the current culture.
                xstr = xRunner.name != null ? xRunner.name : "";
                ystr = yRunner.name != null ? yRunner.name : "";
            }
            else if (compType == RunnerComparisonType.Volume_Asc || compType == RunnerComparisonType.Volume_Desc)
            {
                xval = xRunner.totalVolume;
                yval = yRunner.totalVolume;
            }

            // All four numeric ascending types share this branch. The final else covers the four
            // numeric descending types and also None; for None, both values stay 0.0, so the
            // result is 0.
            if (compType == RunnerComparisonType.Back_Asc || compType == RunnerComparisonType.Lay_Asc || compType == RunnerComparisonType.LTP_Asc || compType == RunnerComparisonType.Volume_Asc)
            {
                if (xval < yval) return -1;
                else if (xval > yval) return 1;
                else return 0;
            }
            else if (compType == RunnerComparisonType.Name_Asc)
            {
                return xstr.CompareTo(ystr);
            }
            else if (compType == RunnerComparisonType.Name_Desc)
            {
                return ystr.CompareTo(xstr);
            }
            else
            {
                if (xval < yval) return 1;
                else if (xval > yval) return -1;
                else return 0;
            }
        }
        #endregion
    }

    /// <summary>
    /// Stores Runner Information taken from updated Runner currentBook object
    /// </summary>
    [Serializable()]
    public class Runner : System.IComparable
    {
        public enum Movement
        {
            NotUpdated,
            Up,
            Down,
            Same
        }

        //static member used to encode runner id with 'asian line id' - this is to differentiate between two runners
        //           with the same name on the same market..doubled up because one has been scratched and this isnt handled properly
        //           by the exchange 
        public static string EncodeRunnerId(string selectionId, int asianLineId, double handicap)
        {
            if (asianLineId == 0 && handicap == 0)
                return selectionId;
            else
                return selectionId + "_" + asianLineId + "_" + handicap.ToString("0.0000", System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Splits on the first two underscores: "123_2_-0.5000" gives "123", 2 and -0.5. A string
        /// with no second underscore is returned whole as selectionId, with 0 and 0. Non-numeric
        /// parts make int.Parse or double.Parse throw. A null input gives a null selectionId.
        /// </summary>
        public static void DecodeRunnerId(string encodedRunnerId, out string selectionId, out int asianLineId, out double handicap)
        {
            if (encodedRunnerId == null)
            {
                selectionId = null;
                asianLineId = 0;
                handicap = 0;
            }
            else
            {
                selectionId = encodedRunnerId;
                asianLineId = 0;
                handicap = 0;
                int pos = encodedRunnerId.IndexOf('_');
                if (pos > -1)
                {
                    int pos2 = encodedRunnerId.IndexOf('_', pos + 1);
                    if (pos2 > -1)
                    {
                        selectionId = encodedRunnerId.Substring(0, pos);
                        asianLineId = int.Parse(encodedRunnerId.Substring(pos + 1, pos2 - pos - 1));
                        handicap = double.Parse(encodedRunnerId.Substring(pos2 + 1), System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }
        }
        /// <summary>
        /// Returns the text before the first underscore, which is the selection id for strings made
        /// by EncodeRunnerId. A string without an underscore is returned whole, and null gives
        /// null.
        /// </summary>
        public static string DecodeRunnerId(string encodedRunnerId)
        {
            if (encodedRunnerId == null)
            {
                return null;
            }
            else
            {
                int pos = encodedRunnerId.IndexOf('_');
                if (pos > -1)
                {
                    return encodedRunnerId.Substring(0, pos);
                }
                else
                {
                    return encodedRunnerId;
                }
            }
        }

        public DateTime timeCaptured;
        public string id;				//id used to bet on this runner, id is not selctionid anymore its a combination of asian line id and selection id
        public string selectionId;		//id of runner (horse) itself
        public int asianLineId;         //id of asian line if there is one doubled up (may be zero) - used to create id above
        public double handicap;
        public string name;				//runner name
        /// <summary>
        /// Each price level is held twice: as display text and as a double. The double fields are
        /// the ones that the comparers and AreOddsStakeAndVolumeTheSame read.
        /// </summary>
        public string backOdds1;
        public double dblBackOdds1;
        public string backValue1;
        public double dblBackValue1;
        public string backOdds2;
        public double dblBackOdds2;
        public string backValue2;
        public double dblBackValue2;
        public string backOdds3;		//back price item 3
        public double dblBackOdds3;
        public string backValue3;
        public double dblBackValue3;
        public string layOdds1;
        public double dblLayOdds1;
        public string layValue1;
        public double dblLayValue1;
        public string layOdds2;
        public double dblLayOdds2;
        public string layValue2;
        public double dblLayValue2;
        public string layOdds3;			//lay price item 3
        public double dblLayOdds3;
        public string layValue3;
        public double dblLayValue3;
        public bool useProfit;			//used to show profit column
        public bool useWinLoseProfit;  //used to show win/lose profit columns
        public double profit;			//profit on runner if it wins
        public double winProfit;		//profit on runner if it wins
        public double loseProfit;		//profit on runner if it loses
        public double volume;
        public double totalVolume;
        public double impliedProb;
        public double lastMatchedPrice;
        public Movement lastMatchedPriceMovement;	//indicates volume and odds movement
        public double reductionFactor;
        public bool reductionFactorSet;
        /// <summary>
        /// CompareTo uses this value, so sorting runners with the default comparer orders them by
        /// orderIndex.
        /// </summary>
        public int orderIndex;
        public double farSPPrice;
        public double nearSPPrice;
        public double actualSPPrice;
        public int momentumScore;

        /// <summary>
        /// A non-Runner argument throws InvalidCastException at the cast, and a null argument
        /// throws when its orderIndex is read.
        /// </summary>
        public int CompareTo(object obj)
        {
            Runner run = (Runner)obj;
            return orderIndex.CompareTo(run.orderIndex);
        }

        /// <summary>
        /// Compares the three back odds, the three lay odds and volume, and returns false at the
        /// first difference. Doubles are compared exactly, so any tiny difference counts as a
        /// change.
        /// </summary>
        public bool AreOddsStakeAndVolumeTheSame(Runner other)
        {
            if (dblBackOdds1 != other.dblBackOdds1)
                return false;
            if (dblBackOdds2 != other.dblBackOdds2)
                return false;
            if (dblBackOdds3 != other.dblBackOdds3)
                return false;

            if (dblLayOdds1 != other.dblLayOdds1)
                return false;
            if (dblLayOdds2 != other.dblLayOdds2)
                return false;
            if (dblLayOdds3 != other.dblLayOdds3)
                return false;

            if (volume != other.volume)
                return false;

            return true;
        }
    }

    /// <summary>
    /// Holds the runner name and the same six profit fields as Runner, without any price data.
    /// </summary>
    public class RunnerProfitArchiveInfo
    {
        public string name;
        public bool useProfit;			//used to show profit column
        public bool useWinLoseProfit;  //used to show win/lose profit columns
        public double profit;			//profit on runner if it wins
        public double winProfit;		//profit on runner if it wins
        public double loseProfit;		//profit on runner if it loses
    }
}
