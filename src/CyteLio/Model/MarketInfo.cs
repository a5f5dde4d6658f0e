/*
 * Keeps one shared MarketInfo per market id in a static table, handed out by Create and counted by
 * AddRef and Release; when the count falls to zero the entry is dropped and FullReset aborts the
 * odds threads and clears the data. Each instance holds a market's runners, the per-runner tables
 * built from the catalogue, suspension and in-play state, a moving record of total matched, update
 * request times and the registries of extraction threads. SetCurrentMarket must run before
 * UpdateCurrentMarket or DeriveFromCurrentMarket, since both read currentMarket. Assigning
 * RunnerInfo under lock(this) rebuilds the id index, drops the sorted caches and recomputes the
 * book percentages together.
 */
using System;
using System.Threading;
using System.Collections;

using System.Drawing.Imaging;
using System.Windows.Forms;

namespace CyteLio.Model
{
    /// <summary>
    /// All market information is held in this class.
    /// References are stored on a static list.
    /// A reference count is decremented on release.
    /// </summary>
    public class MarketInfo : IFeedback
    {
        /// <summary>
        /// AsianMarket tests for Asian, and DeriveFromCurrentMarket sets the Range bounds only for
        /// Range.
        /// </summary>
        public enum MarketTypes
        {
            Odds = 0,
            Asian = 1,
            Range = 2
        };
        /// <summary>
        /// The values index lastUpdateRequest, and COUNT sets that array's length, so COUNT must
        /// stay last and equal the number of real categories.
        /// </summary>
        public enum UpdateCategory
        {
            Odds = 0,
            Bets = 1,
            PL = 2,
            Depth = 3,
            FullVolume = 4,
            FullDepth = 5,
            COUNT = 6
        };

        /// <summary>
        /// Built with the type-only constructor and never added to the markets table, so it has no
        /// market id, a reference count of 0 and no update request times.
        /// </summary>
        public static MarketInfo OddsMarketPlaceholder = new MarketInfo(MarketTypes.Odds);

        /// <summary>
        /// Static and keyed by market id string; Create, FindMarket and Release all go through this
        /// table, so every caller of one id shares one instance.
        /// </summary>
        private static Hashtable markets = new Hashtable();
        private static Hashtable marketDutched = new Hashtable();
        private static Hashtable marketBookmaked = new Hashtable();

        private static ArrayList imagesToDispose = new ArrayList();
        private static long imagesToDisposeUpdateTime = 0;
        private static ArrayList diagnostics = new ArrayList();
        /// <summary>
        /// Never changed in place: Create and Release each build a new list and swap it in, so code
        /// already enumerating the old reference is not disturbed.
        /// </summary>
        private ArrayList feedbackList = new ArrayList();

        /// <summary>
        /// Static count across all markets; GetTransactions zeroes it when the hour changes.
        /// </summary>
        private static int transactions = 0;
        /// <summary>
        /// Hour of day (0 to 23) that transactions belongs to; -1 makes the first GetTransactions
        /// call reset the count.
        /// </summary>
        private static int transactionsHour = -1;

        /// <summary>
        /// Set to 1 by the market id constructor for the caller of Create that builds the instance;
        /// Release removes the market when it reaches 0.
        /// </summary>
        private int referenceCount;
        private MarketTypes marketType;
        private string marketId;
        private string marketName = "";
        private string marketUnit = "";
        /// <summary>
        /// Defaults that DeriveFromCurrentMarket overwrites only for Range markets.
        /// </summary>
        public double RangeMaximum = 119.9;
        public double RangeMinimum = 0.1;
        public double RangeInterval = 0.1;
        public int inplayDelay = 0;
        private DateTime eventStart = DateTime.MinValue;
        private bool marketHasBeenReset;
        private bool supportsPricePredictor;
        /// <summary>
        /// Meant to be replaced through the RunnerInfo setter so that runnerIndex, the sorted
        /// caches and the book percentages stay in step with it.
        /// </summary>
        private ArrayList runnerInfo;
        private bool fullDepthRequiredForPopupLadder;
        public double MaximumTickCost;
        public CurrentMarketInformation currentMarket;
        public Hashtable runnerNames;
        public Hashtable runnerAsianLineIds;
        public Hashtable runnerVolume;
        public Hashtable runnerVolumeSnapshot;
        public Hashtable runnerLastMatchedPrice;
        public Hashtable runnerProfits;
        public ArrayList asianProfits;
        public Hashtable additionalRunnerInfo = new Hashtable();
        private double hedgeEntireMarketValue = 0;
        private bool suspended;
        private bool armedForBetResubmission;
        private DateTime inplayStartTime = DateTime.MinValue; // MinValue means it hasn't gone InPlay since we connected to the market
        private bool betsSavedSinceSuspension;
        public bool marketClosed;
        private bool inplay;
        private string totalMatchedDisplayInformation = "";
        public double totalMatched;
        public double totalMatchedIncrease;
        public int totalMatchedMA;
        public double totalMatchedSnapshot;
        private bool forceUpdateOfUnmatchedBetsArea;
        /// <summary>
        /// One slot per UpdateCategory, filled with DateTime.MinValue by the market id constructor.
        /// </summary>
        private DateTime[] lastUpdateRequest;
        /// <summary>
        /// Runner id to Runner, rebuilt from runnerInfo by RebuildRunnerIndex.
        /// </summary>
        private Hashtable runnerIndex = new Hashtable();
        private bool resetMatchedBets;
        /// <summary>
        /// Replaced as a whole by ArchiveProfitLossInfo with a copy of each runner's profit fields.
        /// </summary>
        private ArrayList runnerProfitArchive = new ArrayList();
        public Hashtable FullDepthVolume = new Hashtable();
        public Hashtable FullDepthVolumeCheckpoint = new Hashtable();
        public Hashtable FullDepth = new Hashtable();
        public Hashtable LowestTradedPrice = new Hashtable();
        public Hashtable HighestTradedPrice = new Hashtable();
        public Hashtable LargestTradedVolume = new Hashtable();

        // Key = runner id
        public Hashtable Stops = new Hashtable();

        // Key = runner id
        // Value = DateTime when a FillOrKill bet was last active on runner id for this market.
        public Hashtable FillOrKillLastActiveOnRunner = new Hashtable();

        // Key = runner id
        public Hashtable FillOrKills = new Hashtable();

        // Key = runner id
        public Hashtable KillEarly = new Hashtable();

        // Trade History for a particular runner (if requested).
        private Hashtable TradeHistoryForRunner = new Hashtable();

        // The time of the most recent update to TradeHistoryForRunner.
        private DateTime TradeHistoryUpdateTime = DateTime.MinValue;

        // Hashtable of bet ids of resubmitted bets.
        private Hashtable ResubmittedBets = new Hashtable();

        // Hashtable of bet ids of original odds of resubmitted bets.
        private Hashtable OriginalOddsOfBet = new Hashtable();

        public Hashtable LayGreenCosts = new Hashtable();

        private ArrayList pendingOrders = new ArrayList();
        private DateTime pendingOrdersUpdateTime = DateTime.MinValue;
        private DateTime pendingOrdersAppendTime = DateTime.MinValue;

        private Hashtable betsInProgressForRunner = new Hashtable();

        private bool forceBalanceLayTargets;
        private bool forceIgnoreBookPercString;

        private DateTime[] betsInProgressForRunnerLastSetTime = new DateTime[0];
        private DateTime[] betsInProgressForRunnerLastClearedTime = new DateTime[0];

        /// <summary>
        /// Stamped by FireOddsUpdatedEvent just before the event is raised.
        /// </summary>
        public DateTime lastOddsUpdateTime = DateTime.MinValue;

        // Types 1 & 2 chart information.
        public Hashtable runnerChartType1 = new Hashtable();
        public Hashtable runnerChartType1Timestamp = new Hashtable();
        public Hashtable runnerChartType2 = new Hashtable();
        public Hashtable runnerChartType2Timestamp = new Hashtable();

        private Hashtable tradeClosureProfits = new Hashtable();

        private Hashtable tradeClosureStakes = new Hashtable();

        private Hashtable greenedUpTradeClosureProfits = new Hashtable();

        private Hashtable greenedUpTradeClosureStakes = new Hashtable();

        // Key = runner id; cleared when the market becomes suspended.
        public Hashtable runnerBetsReinstatedSinceSuspension = new Hashtable();

        private DateTime lastSuspensionTime = DateTime.MinValue; // When the market last transitioned to a suspended condition
        private DateTime lastUnsuspensionTime = DateTime.Now; // When the market last transitioned out of a suspended condition

        /// <summary>
        /// Sized to totalMatchedMA by initialiseTotalMatchedRecord; -1 marks a slot not yet filled,
        /// and TotalMatchedValue and TotalMatchedPerSecond read only slot 0 and the last slot.
        /// </summary>
        public int[] totalMatchedRecord = new int[0];
        public DateTime[] totalMatchedRecordTime = new DateTime[0];

        private bool ukHorseRaceWinOnly; // See UKHorseRaceWinOnly property
        public DateTime totalMatchedIncreasedTime = DateTime.Now;
        public bool backUnderround = false;
        public int backUnderroundCount = 0;
        public bool layOverround = false;
        public int layOverroundCount = 0;
        private double backBookPercentage;
        private double layBookPercentage;
        private string withdrawnRunners = "";
        private Hashtable withdrawnRunnerNames = new Hashtable();

		public long callIdExtractingOdds = 0;
		public bool busyGettingStaticMarket = false;
		public long oddsRefreshesSkippedDueToBadSync = 0;
		public long oddsRefreshesSkippedDueToParallelLimit = 0;

        public bool busyExtractingSilks = false;
        public Thread extractingSilksThread = null;

        public bool busyExtractingFullDepthForAllRunners = false;
        public Thread extractingFullDepthForAllRunnersThread = null;

        public bool busyExtractingFullVolumeForAllRunners = false;
        public Thread extractingFullVolumeForAllRunnersThread = null;

        public long callIdExtractingProfitAndLoss = 0;
        public long profitAndLossRefreshesSkippedDueToBadSync = 0;
        public long profitAndLossRefreshesSkippedDueToParallelLimit = 0;

		private DateTime lastThreadHouseKeeping = DateTime.MinValue;
		public object extractingOddsLock = new object();
		/// <summary>
		/// Keyed by poll cycle (long); ThreadHousekeeping locks this table, not extractingOddsLock,
		/// while pruning extractingOddsThread, which holds Thread values under the same keys.
		/// </summary>
		public Hashtable extractingOddsTime = new Hashtable();
		public Hashtable extractingOddsThread = new Hashtable();
		public DateTime mostRecentOddsThreadProcessed = DateTime.MinValue;

		public object extractingProfitAndLossLock = new object();
		/// <summary>
		/// ThreadHousekeeping locks this table while pruning extractingProfitAndLossThread, keyed
		/// by poll cycle like the odds tables.
		/// </summary>
		public Hashtable extractingProfitAndLossTime = new Hashtable();
		public Hashtable extractingProfitAndLossThread = new Hashtable();
		public DateTime mostRecentProfitAndLossThreadProcessed = DateTime.MinValue;

        /// <summary>
        /// Each list is built the first time GetSortedRunnerInfo asks for its order and is set back
        /// to null whenever RunnerInfo is assigned.
        /// </summary>
        private ArrayList sortedRunnerInfo_Back_Asc = null;
        private ArrayList sortedRunnerInfo_Back_Desc = null;
        private ArrayList sortedRunnerInfo_Lay_Asc = null;
        private ArrayList sortedRunnerInfo_Lay_Desc = null;
        private ArrayList sortedRunnerInfo_LTP_Asc = null;
        private ArrayList sortedRunnerInfo_LTP_Desc = null;
        private ArrayList sortedRunnerInfo_Name_Asc = null;
        private ArrayList sortedRunnerInfo_Name_Desc = null;
        private ArrayList sortedRunnerInfo_Volume_Asc = null;
        private ArrayList sortedRunnerInfo_Volume_Desc = null;
        /// <summary>
        /// One comparer per sort order, created once per instance and reused on every sort.
        /// </summary>
        private RunnerPriceComparer runnerPriceComparerBack_Asc = new RunnerPriceComparer(RunnerPriceComparer.RunnerComparisonType.Back_Asc);
        private RunnerPriceComparer runnerPriceComparerBack_Desc = new RunnerPriceComparer(RunnerPriceComparer.RunnerComparisonType.Back_Desc);
        private RunnerPriceComparer runnerPriceComparerLay_Asc = new RunnerPriceComparer(RunnerPriceComparer.RunnerComparisonType.Lay_Asc);
        private RunnerPriceComparer runnerPriceComparerLay_Desc = new RunnerPriceComparer(RunnerPriceComparer.RunnerComparisonType.Lay_Desc);
        private RunnerPriceComparer runnerPriceComparerLTP_Asc = new RunnerPriceComparer(RunnerPriceComparer.RunnerComparisonType.LTP_Asc);
        private RunnerPriceComparer runnerPriceComparerLTP_Desc = new RunnerPriceComparer(RunnerPriceComparer.RunnerComparisonType.LTP_Desc);
        private RunnerPriceComparer runnerPriceComparerName_Asc = new RunnerPriceComparer(RunnerPriceComparer.RunnerComparisonType.Name_Asc);
        private RunnerPriceComparer runnerPriceComparerName_Desc = new RunnerPriceComparer(RunnerPriceComparer.RunnerComparisonType.Name_Desc);
        private RunnerPriceComparer runnerPriceComparerVolume_Asc = new RunnerPriceComparer(RunnerPriceComparer.RunnerComparisonType.Volume_Asc);
        private RunnerPriceComparer runnerPriceComparerVolume_Desc = new RunnerPriceComparer(RunnerPriceComparer.RunnerComparisonType.Volume_Desc);

		/// <summary>
		/// lastUpdateRequest starts at DateTime.MinValue in every slot, so
		/// GetTimeSinceLastUpdateRequest returns a very large age until a request is recorded.
		/// </summary>
		private MarketInfo(string marketId)
		{
			this.marketId = marketId;
			referenceCount = 1;
			lastUpdateRequest = new DateTime[(int)UpdateCategory.COUNT];
			for (int i = 0; i < (int)UpdateCategory.COUNT; i++)
			{
				lastUpdateRequest[i] = DateTime.MinValue;
			}
		}

		/// <summary>
		/// Sets only the type; marketId, referenceCount and lastUpdateRequest keep their defaults
		/// of null, 0 and null.
		/// </summary>
		private MarketInfo(MarketTypes marketType)
		{
			this.marketType = marketType;
		}

        /// <summary>
        /// Get-or-create: the first call for an id builds and registers the instance with a count
        /// of 1, and each later call returns the same instance with the count raised, so two
        /// Creates for "1.234" give one object with a count of 2. Each call should be matched by a
        /// Release that passes the same feedback.
        /// </summary>
        public static MarketInfo Create(string marketId, IFeedback feedback)
        {
            MarketInfo market = markets[marketId] as MarketInfo;
            if (market == null)
            {
                market = new MarketInfo(marketId);
                markets[marketId] = market;
            }
            else
            {
                market.referenceCount++;
            }

            // Add feedback to feedback list - copy on write
            if (feedback != null)
            {
                ArrayList newFeedbackList = new ArrayList(market.feedbackList);
                newFeedbackList.Add(feedback);
                market.feedbackList = newFeedbackList;
            }
            return market;
        }

        /// <summary>
        /// Looks up without touching the reference count and returns null when the id is not
        /// registered.
        /// </summary>
        public static MarketInfo FindMarket(string marketId)
        {
            return markets[marketId] as MarketInfo;
        }

        /// <summary>
        /// Reads the number before the first dot: "2.123" gives true, "1.123" gives false, and an
        /// id with no dot, or a dot at index 0, gives false; a prefix that is not a number makes
        /// int.Parse throw.
        /// </summary>
        public static bool IsAusMarket(string marketId)
        {
            if (marketId != null)
            {
                int dotIndex = marketId.IndexOf(".");
                if (dotIndex > 0)
                {
                    int exchangeId = int.Parse(marketId.Substring(0, dotIndex));
                    if (exchangeId == 2)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Splits a MarketId such as "1.37406506" into its exchange prefix and its id.
        /// An exchange prefix of 2 denotes the Australian exchange.
        /// </summary>
        /// <param name="ausExchange">True when the exchange prefix is 2.</param>
        /// <param name="id">The part after the dot, or the whole MarketId when there is no prefix.</param>
        public bool SplitMarketId(out bool ausExchange, out string id)
        {
            // Returns false only when marketId is null; an id whose dot is at index 0, such as
            // ".5", takes the no-prefix branch and is returned whole.
            if (marketId != null)
            {
                int dotIndex = marketId.IndexOf(".");
                if (dotIndex > 0)
                {
                    int exchangeId = int.Parse(marketId.Substring(0, dotIndex));
                    if (exchangeId == 2)
                        ausExchange = true;
                    else
                        ausExchange = false;

                    id = marketId.Substring(dotIndex + 1);

                    return true;
                }
                else
                {
                    ausExchange = false;
                    id = marketId;
                    return true;
                }
            }
            id = null;
            ausExchange = false;
            return false;
        }

        /// <summary>
        /// Only adds; the hourly reset happens in GetTransactions.
        /// </summary>
        public static void AddTransactions(int count)
        {
            transactions += count;
        }

        /// <summary>
        /// Only the Hour field is compared, so the first call after the hour changes, or the very
        /// first call while transactionsHour is -1, zeroes the count before returning it.
        /// </summary>
        public static int GetTransactions()
        {
            // The count of transactions is reset on the hour.
            if (transactionsHour != DateTime.Now.Hour)
            {
                transactions = 0;
                transactionsHour = DateTime.Now.Hour;
            }

            return transactions;
        }

        /// <summary>
        /// Each AddRef needs a matching Release, or the count never reaches zero and the market
        /// stays in the table.
        /// </summary>
        public void AddRef() { referenceCount++; }

        /// <summary>
        /// ArrayList.Remove drops the first entry equal to feedback, so the caller passes the same
        /// instance it gave to Create; at a count of zero the market is unregistered and then
        /// FullReset aborts its odds threads and clears its data.
        /// </summary>
        public void Release(IFeedback feedback)
        {
            // Remove feedback from feedback list - copy on write
            if (feedback != null)
            {
                ArrayList newFeedbackList = new ArrayList(feedbackList);
                newFeedbackList.Remove(feedback);
                feedbackList = newFeedbackList;
            }

            referenceCount--;
            if (referenceCount == 0)
            {
                markets.Remove(marketId);
                FullReset();
            }
        }



        public MarketTypes MarketType
        {
            get { return marketType; }
            set { marketType = value; }
        }
        public string MarketUnit { get { return marketUnit; } }
        public bool UKHorseRaceWinOnly { get { return ukHorseRaceWinOnly; } }
        /// <summary>
        /// Recomputed by CalculateBookPerc each time RunnerInfo is assigned.
        /// </summary>
        public double BackBookPerc { get { return backBookPercentage; } }
        public double LayBookPerc { get { return layBookPercentage; } }
        public bool SupportsPricePredictor
        {
            get { return supportsPricePredictor; }
            set { supportsPricePredictor = value; }
        }
        public bool HasMarketBeenReset { get { return marketHasBeenReset; } }
        #region FOK Kill Early methods

        /// <summary>
        /// DateTime.MinValue means no FillOrKill has been marked active on that runner.
        /// </summary>
        public System.DateTime GetTimeFillOrKillLastActiveOnRunner(string runnerId)
        {
            if (FillOrKillLastActiveOnRunner.ContainsKey(runnerId))
            {
                return (DateTime)FillOrKillLastActiveOnRunner[runnerId];
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Overwrites any earlier time with the current local time.
        /// </summary>
        public void MarkFillOrKillActiveOnRunner(string runnerId)
        {
            FillOrKillLastActiveOnRunner[runnerId] = DateTime.Now;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The getter is not locked and returns the live list; the setter keeps the list,
        /// runnerIndex, the sorted caches and the book percentages consistent by updating them
        /// together under lock(this).
        /// </summary>
        public ArrayList RunnerInfo
        {
            get { return runnerInfo; }
            set
            {
                lock (this)
                {
                    runnerInfo = value;
                    RebuildRunnerIndex();

                    ClearSortedRunnerLists();

                    CalculateBookPerc(value);
                }
            }
        }

        /// <summary>
        /// Maps every runner by id, then walks ids in order, so the result always has ids.Length
        /// entries; with runners a and b, the ids {"a","x","b"} give [a, null, b]. runnerInfo is
        /// read once into a local, so a concurrent RunnerInfo assignment does not change the list
        /// partway through.
        /// </summary>
        public ArrayList GetRunnersInOrder(string[] ids)
        {
            ArrayList runners = runnerInfo;

            Hashtable runnerHandles = new Hashtable();
            foreach (Runner runner in runners)
            {
                runnerHandles[runner.id] = runner;
            }

            ArrayList orderedList = new ArrayList();
            foreach (string id in ids)
            {
                if (runnerHandles.ContainsKey(id))
                    orderedList.Add(runnerHandles[id] as Runner);
                else
                    orderedList.Add(null); // Keeps the positions of the requested ids.
            }

            return orderedList;
        }

        private void ClearSortedRunnerLists()
        {
            sortedRunnerInfo_Back_Asc = null;
            sortedRunnerInfo_Back_Desc = null;
            sortedRunnerInfo_Lay_Asc = null;
            sortedRunnerInfo_Lay_Desc = null;
            sortedRunnerInfo_LTP_Asc = null;
            sortedRunnerInfo_LTP_Desc = null;
            sortedRunnerInfo_Name_Asc = null;
            sortedRunnerInfo_Name_Desc = null;
            sortedRunnerInfo_Volume_Asc = null;
            sortedRunnerInfo_Volume_Desc = null;
        }

        /// <summary>
        /// Returns a cached sorted copy, building it on first use; the cache holds until the next
        /// RunnerInfo assignment, and every caller gets the same list object. None returns the live
        /// runnerInfo, and a value not handled by the switch returns null.
        /// </summary>
        public ArrayList GetSortedRunnerInfo(RunnerPriceComparer.RunnerComparisonType sortType)
        {
            ArrayList o = null;
            switch (sortType)
            {
                case RunnerPriceComparer.RunnerComparisonType.None:
                    o = RunnerInfo;
                    break;
                case RunnerPriceComparer.RunnerComparisonType.Back_Asc:
                    if (sortedRunnerInfo_Back_Asc == null)
                        o = sortedRunnerInfo_Back_Asc = SortRunnerInfo(runnerPriceComparerBack_Asc);
                    else
                        o = sortedRunnerInfo_Back_Asc;
                    break;
                case RunnerPriceComparer.RunnerComparisonType.Back_Desc:
                    if (sortedRunnerInfo_Back_Desc == null)
                        o = sortedRunnerInfo_Back_Desc = SortRunnerInfo(runnerPriceComparerBack_Desc);
                    else
                        o = sortedRunnerInfo_Back_Desc;
                    break;
                case RunnerPriceComparer.RunnerComparisonType.Lay_Asc:
                    if (sortedRunnerInfo_Lay_Asc == null)
                        o = sortedRunnerInfo_Lay_Asc = SortRunnerInfo(runnerPriceComparerLay_Asc);
                    else
                        o = sortedRunnerInfo_Lay_Asc;
                    break;
                case RunnerPriceComparer.RunnerComparisonType.Lay_Desc:
                    if (sortedRunnerInfo_Lay_Desc == null)
                        o = sortedRunnerInfo_Lay_Desc = SortRunnerInfo(runnerPriceComparerLay_Desc);
                    else
                        o = sortedRunnerInfo_Lay_Desc;
                    break;
                case RunnerPriceComparer.RunnerComparisonType.LTP_Asc:
                    if (sortedRunnerInfo_LTP_Asc == null)
                        o = sortedRunnerInfo_LTP_Asc = SortRunnerInfo(runnerPriceComparerLTP_Asc);
                    else
                        o = sortedRunnerInfo_LTP_Asc;
                    break;
                case RunnerPriceComparer.RunnerComparisonType.LTP_Desc:
                    if (sortedRunnerInfo_LTP_Desc == null)
                        o = sortedRunnerInfo_LTP_Desc = SortRunnerInfo(runnerPriceComparerLTP_Desc);
                    else
                        o = sortedRunnerInfo_LTP_Desc;
                    break;
                case RunnerPriceComparer.RunnerComparisonType.Name_Asc:
                    if (sortedRunnerInfo_Name_Asc == null)
                        o = sortedRunnerInfo_Name_Asc = SortRunnerInfo(runnerPriceComparerName_Asc);
                    else
                        o = sortedRunnerInfo_Name_Asc;
                    break;
                case RunnerPriceComparer.RunnerComparisonType.Name_Desc:
                    if (sortedRunnerInfo_Name_Desc == null)
                        o = sortedRunnerInfo_Name_Desc = SortRunnerInfo(runnerPriceComparerName_Desc);
                    else
                        o = sortedRunnerInfo_Name_Desc;
                    break;
                case RunnerPriceComparer.RunnerComparisonType.Volume_Asc:
                    if (sortedRunnerInfo_Volume_Asc == null)
                        o = sortedRunnerInfo_Volume_Asc = SortRunnerInfo(runnerPriceComparerVolume_Asc);
                    else
                        o = sortedRunnerInfo_Volume_Asc;
                    break;
                case RunnerPriceComparer.RunnerComparisonType.Volume_Desc:
                    if (sortedRunnerInfo_Volume_Desc == null)
                        o = sortedRunnerInfo_Volume_Desc = SortRunnerInfo(runnerPriceComparerVolume_Desc);
                    else
                        o = sortedRunnerInfo_Volume_Desc;
                    break;
            }
            return o;
        }

        /// <summary>
        /// Sorts a shallow clone, so the live list keeps its order while the Runner objects are
        /// shared; a null or empty list, or a null comparer, returns the live reference unsorted,
        /// and GetSortedRunnerInfo then caches that reference.
        /// </summary>
        private ArrayList SortRunnerInfo(RunnerPriceComparer comparer)
        {
            ArrayList runners = this.runnerInfo;
            if (runners != null && runners.Count > 0 && comparer != null)
            {
                runners = (ArrayList)runners.Clone();
                runners.Sort(comparer);
            }
            return runners;
        }


        /// <summary>
        /// Sums implied probabilities, 1/odds, using dblBackOdds3 for back and dblLayOdds1 for lay;
        /// back odds of 2.0 and 4.0 give 0.5 + 0.25 = 0.75. A runner without a back price adds
        /// -1000 to the back total, while one without a lay price adds nothing. Any exception is
        /// swallowed, leaving whatever was summed so far.
        /// </summary>
        private void CalculateBookPerc(ArrayList runners)
        {
            backBookPercentage = 0;
            layBookPercentage = 0;
            try
            {
                if (runners != null)
                {
                    foreach (Runner r in runners)
                    {
                        if (r.dblBackOdds3 > 0)
                            backBookPercentage += 1 / r.dblBackOdds3;
                        else
                            backBookPercentage += -1000;
                        if (r.dblLayOdds1 > 0)
                            layBookPercentage += 1 / r.dblLayOdds1;
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Takes a snapshot only while the market is open and has runners, and then either when it
        /// is not suspended or when, while suspended, some runner has a non-zero profit; profits of
        /// 0 and -5 sum to 5, so they are archived. A suspended market whose profits are all zero
        /// keeps the previous archive.
        /// </summary>
        void ArchiveProfitLossInfo()
        {
            bool archive = false;
            if ((!marketClosed) && runnerInfo.Count > 0)
            {
                if (!suspended)
                {
                    archive = true;
                }
                else
                {
                    double totalAbsPLs = 0;
                    foreach (Runner r in runnerInfo)
                    {
                        totalAbsPLs += Math.Abs(r.profit) + Math.Abs(r.winProfit) + Math.Abs(r.loseProfit);
                    }
                    if (totalAbsPLs > 0)
                        archive = true;
                }
            }

            if (archive)
            {
                // Fills a new list and swaps it in at the end, so readers of runnerProfitArchive
                // never see a half-built list.
                ArrayList newList = new ArrayList();
                foreach (Runner r in runnerInfo)
                {
                    RunnerProfitArchiveInfo raInfo = new RunnerProfitArchiveInfo();
                    raInfo.name = r.name;
                    raInfo.useProfit = r.useProfit;
                    raInfo.useWinLoseProfit = r.useWinLoseProfit;
                    raInfo.profit = r.profit;
                    raInfo.winProfit = r.winProfit;
                    raInfo.loseProfit = r.loseProfit;
                    newList.Add(raInfo);
                }
                runnerProfitArchive = newList;
            }
        }

        public Hashtable RunnerIndex { get { return runnerIndex; } }
        #endregion

        #region Information Extraction
        /// <summary>
        /// Decided by MarketType, whereas AsianHandicapMarketType checks the catalogue's
        /// marketTypeCode and is false while currentMarket is null.
        /// </summary>
        public bool AsianMarket
        {
            get { return marketType == MarketTypes.Asian; }
        }
        public bool AsianHandicapMarketType
        {
            get
            {
                if ((currentMarket != null) && (currentMarket.marketTypeCode == "ASIAN_HANDICAP"))
                    return true;
                return false;
            }
        }
        public string MarketName
        {
            get { return marketName; }
            set { marketName = value; }
        }
        public string MarketId
        {
            get { return marketId; }
        }
        public DateTime EventStart
        {
            get { return eventStart; }
            set { eventStart = value; }
        }
        public bool ArmedForBetResubmission
        {
            get { return armedForBetResubmission; }
            set { armedForBetResubmission = value; }
        }
        /// <summary>
        /// Acts only on changes of value: going to suspended records the time, clears
        /// betsSavedSinceSuspension and runnerBetsReinstatedSinceSuspension and arms resubmission,
        /// and leaving suspended records the unsuspension time. Setting the current value again
        /// changes nothing else.
        /// </summary>
        public bool Suspended
        {
            get { return suspended; }
            set
            {
                if (!suspended)
                {
                    if (value)
                    {
                        // Transitioned to Suspended state
                        lastSuspensionTime = DateTime.Now;
                        betsSavedSinceSuspension = false;
                        armedForBetResubmission = true;
                        runnerBetsReinstatedSinceSuspension.Clear();
                    }
                }
                if (suspended && !value)
                {
                    // Transitioned from Suspended state.
                    lastUnsuspensionTime = DateTime.Now;
                }

                suspended = value;
            }
        }
        public DateTime LastSuspensionTime
        {
            get { return lastSuspensionTime; }
        }
        public DateTime LastUnsuspensionTime
        {
            get { return lastUnsuspensionTime; }
        }
        public bool BetsSavedSinceSuspension
        {
            get { return betsSavedSinceSuspension; }
            set { betsSavedSinceSuspension = value; }
        }
        public bool MarketClosed
        {
            get { return marketClosed; }
        }
        /// <summary>
        /// On a change from not in-play to in-play, the market is forced to suspended only if
        /// inplayStartTime is still MinValue, and inplayStartTime is then restamped. ResetData
        /// clears inplay but not inplayStartTime, so the forced suspension happens only once per
        /// instance.
        /// </summary>
        public bool InPlay
        {
            get { return inplay; }
            set
            {
                if (!inplay)
                {
                    if (value)
                    {
                        // Transitioned to InPlay
                        if (inplayStartTime == DateTime.MinValue)
                        {
                            // First time we have observed mkt to be inplay, default it to suspended state.
                            Suspended = true;
                        }

                        inplayStartTime = DateTime.Now;
                    }
                }
                inplay = value;
            }
        }
        public DateTime InPlayStartTime
        {
            get { return inplayStartTime; }
        }
        public DateTime LastOddsUpdateTime
        {
            get { return lastOddsUpdateTime; }
        }
        public string TotalMatchedDisplayInformation
        {
            get { return totalMatchedDisplayInformation; }
            set { totalMatchedDisplayInformation = value; }
        }
        public double TotalMatched { get { return totalMatched; } }
        public double TotalMatchedIncrease { get { return totalMatchedIncrease; } }
        public DateTime TotalMatchedIncreaseTime { get { return totalMatchedIncreasedTime; } }
        /// <summary>
        /// The setter reallocates the record to the new length, which discards all recorded values.
        /// </summary>
        public int TotalMatchedMA
        {
            get { return totalMatchedMA; }
            set { lock (this) { totalMatchedMA = value; initialiseTotalMatchedRecord(); } }
        }

        /// <summary>
        /// Change in TotalMatched across the recorded window, averaged over the window length (MA).
        /// Returns -1 when the record is not complete.
        /// </summary>
        public double TotalMatchedValue
        {
            // Uses only the two ends of the record: with MA 5, record[0] = 1200 and record[4] =
            // 1000 give (1200 - 1000) / 5 = 40. It returns -1 when MA is 0, when the record length
            // differs from MA or when either end is still -1.
            get
            {
                if (totalMatchedMA > 0)
                {
                    lock(this)
                    {
                        if (totalMatchedRecord.Length == totalMatchedMA)
                        {
                            int startValue = totalMatchedRecord[0];
                            int endValue = totalMatchedRecord[totalMatchedMA - 1];
                            if (startValue >= 0 && endValue >= 0)
                            {
                                return (double)(startValue - endValue) / totalMatchedMA;
                            }
                        }
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// Rate of change of TotalMatched per second across the recorded window (MA).
        /// Returns -1 when the record is not complete.
        /// </summary>
        public double TotalMatchedPerSecond
        {
            // Divides the change in value between the two ends by the seconds between their
            // timestamps: 1200 and 1000 recorded 10 seconds apart give 200 / 10 = 20. The same -1
            // cases apply as for TotalMatchedValue.
            get
            {
                if (totalMatchedMA > 0)
                {
                    lock(this)
                    {
                        if (totalMatchedRecord.Length == totalMatchedMA)
                        {
                            int startValue = totalMatchedRecord[0];
                            int endValue = totalMatchedRecord[totalMatchedMA - 1];
                            DateTime startTime = totalMatchedRecordTime[0];
                            DateTime endTime = totalMatchedRecordTime[totalMatchedMA - 1];
                            if (startValue >= 0 && endValue >= 0)
                            {
                                double duration = (double)(startTime.Ticks - endTime.Ticks) / TimeSpan.TicksPerSecond;
                                return (startValue - endValue) / duration;
                            }
                        }
                    }
                }
                return -1;
            }
        }
        #endregion

        #region Update Times
        /// <summary>
        /// Milliseconds elapsed since the last update request of the given category.
        /// </summary>
        /// <param name="cat"></param>
        /// <returns>long</returns>
        public long GetTimeSinceLastUpdateRequest(UpdateCategory cat)
        {
            // Works in ticks and then converts to milliseconds; before any request the slot is
            // MinValue, so the result is the time since year 1 and any threshold check treats it
            // as overdue.
            int i = (int)cat;
            long t = DateTime.Now.Ticks - lastUpdateRequest[i].Ticks;
            return t / TimeSpan.TicksPerMillisecond;
        }

        public void SetLastUpdateRequest(UpdateCategory cat, DateTime dt)
        {
            int i = (int)cat;
            lastUpdateRequest[i] = dt;
        }

        /// <summary>
        /// Records the current local time for the category.
        /// </summary>
        public void SetLastUpdateRequest(UpdateCategory cat)
        {
            SetLastUpdateRequest(cat, DateTime.Now);
        }
        #endregion

        #region Feedback members

        /// <summary>
        /// Returns this instance, and the two members below have empty bodies, so any message sent
        /// through this IFeedback is discarded.
        /// </summary>
        public IFeedback FeedbackIF { get { return this; } }

        public void LogMessage(string msg)
        {
        }

        public void ShowStatusMessage(string msg)
        {
        }

        #endregion
        /// <summary>
        /// If either value is zero or negative, both outputs become the literal text "null", so
        /// odds 0 with stake 10 give "null" for both; otherwise each is formatted by its own
        /// utility call.
        /// </summary>
        public void ReformatOddsAndStakesString(double dblOdds, double dblStake, ref string odds, ref string stake)
        {
            if (dblOdds <= 0 || dblStake <= 0)
            {
                odds = "null";
                stake = "null";
                return;
            }

            odds = RalviDor.Utils.FormatOdds(dblOdds);
            stake = RalviDor.Utils.FormatSize(dblStake);
        }

        public delegate void OddsUpdatedEventHandler(object sender, OddsUpdatedEventArgs e);
        public event OddsUpdatedEventHandler OddsUpdated;
        /// <summary>
        /// The time is stamped before the event is raised, so handlers reading LastOddsUpdateTime
        /// already see the new time; the event args carry the market id, the extraction start, the
        /// current time and the full depth flag.
        /// </summary>
        public void FireOddsUpdatedEvent(DateTime extractStartTime, bool includesFullDepth)
        {
            lastOddsUpdateTime = DateTime.Now;
            OnOddsUpdated(new OddsUpdatedEventArgs(this.marketId, extractStartTime, DateTime.Now, includesFullDepth));
        }
        protected virtual void OnOddsUpdated(OddsUpdatedEventArgs e)
        {
            // With no subscribers nothing is raised.
            if (OddsUpdated != null)
                OddsUpdated(this, e);
        }

        public delegate void MyBetsUpdatedEventHandler(object sender, MyBetsUpdatedEventArgs e);
        public event MyBetsUpdatedEventHandler MyBetsUpdated;
        protected virtual void OnMyBetsUpdated(MyBetsUpdatedEventArgs e)
        {
            if (MyBetsUpdated != null)
                MyBetsUpdated(this, e);
        }

        /// <summary>
        /// marketHasBeenReset is only ever set to true; threads are stopped before the data is
        /// cleared.
        /// </summary>
        public void FullReset()
        {
            marketHasBeenReset = true;

            ResetThreads();
            ResetData();
        }

        /// <summary>
        /// At most every 5 seconds, removes extraction threads that are no longer alive
        /// but are still registered.
        /// </summary>
        public void ThreadHousekeeping()
        {
            // Runs at most once every 5 seconds, and the very first call always runs because
            // lastThreadHouseKeeping starts at MinValue.
            if (lastThreadHouseKeeping < DateTime.Now.Subtract(new System.TimeSpan(0, 0, 5)))
            {
                lastThreadHouseKeeping = DateTime.Now;

                lock (extractingOddsTime)
                {
                    // Dead keys are collected first and removed afterwards, because removing from
                    // a Hashtable while enumerating its Keys throws InvalidOperationException.
                    ArrayList defunctThreads = new ArrayList();
                    foreach (long pollCycle in extractingOddsThread.Keys)
                    {
                        Thread t = extractingOddsThread[pollCycle] as Thread;
                        if (!t.IsAlive)
                        {
                            // Thread is defunct and does not appear to have been cleaned up.
                            defunctThreads.Add(pollCycle);
                        }
                    }

                    foreach (long defunctThread in defunctThreads)
                    {
                        extractingOddsThread.Remove(defunctThread);
                    }
                }

                lock (extractingProfitAndLossTime)
                {
                    // Same collect-then-remove pass for the profit and loss threads, under that
                    // table's own lock.
                    ArrayList defunctThreads = new ArrayList();
                    foreach (long pollCycle in extractingProfitAndLossThread.Keys)
                    {
                        Thread t = extractingProfitAndLossThread[pollCycle] as Thread;
                        if (!t.IsAlive)
                        {
                            // Thread is defunct and does not appear to have been cleaned up.
                            defunctThreads.Add(pollCycle);
                        }
                    }

                    foreach (long defunctThread in defunctThreads)
                    {
                        extractingProfitAndLossThread.Remove(defunctThread);
                    }
                }
            }
        }

        /// <summary>
        /// Aborts the live odds threads and clears the odds registries and counters; the profit and
        /// loss thread tables are left untouched here.
        /// </summary>
        public void ResetThreads()
        {
            foreach (Thread t in extractingOddsThread.Values)
            {
                if (t.IsAlive)
                    t.Abort();
            }

            extractingOddsThread.Clear();
            extractingOddsTime.Clear();
            mostRecentOddsThreadProcessed = DateTime.MinValue;

            oddsRefreshesSkippedDueToBadSync = 0;
            oddsRefreshesSkippedDueToParallelLimit = 0;
            busyGettingStaticMarket = false;
        }

        /// <summary>
        /// Runner tables are cleared and set to null, while OriginalOddsOfBet and the traded price
        /// tables are cleared but kept. Any exception is swallowed.
        /// </summary>
        public void ResetData()
        {
            try
            {
                if (runnerInfo != null)
                {
                    runnerInfo.Clear();
                    runnerInfo = null;
                }
                currentMarket = null;

                if (runnerNames != null)
                {
                    runnerNames.Clear();
                    runnerNames = null;
                }
                if (runnerVolume != null)
                {
                    runnerVolume.Clear();
                    runnerVolume = null;
                }
                if (runnerVolumeSnapshot != null)
                {
                    runnerVolumeSnapshot.Clear();
                    runnerVolumeSnapshot = null;
                }
                if (runnerLastMatchedPrice != null)
                {
                    runnerLastMatchedPrice.Clear();
                    runnerLastMatchedPrice = null;
                }
                if (runnerProfits != null)
                {
                    runnerProfits.Clear();
                    runnerProfits = null;
                }
                if (asianProfits != null)
                {
                    asianProfits.Clear();
                    asianProfits = null;
                }
                if (OriginalOddsOfBet != null)
                {
                    OriginalOddsOfBet.Clear();
                }
                if (LowestTradedPrice != null)
                {
                    LowestTradedPrice.Clear();
                }
                if (HighestTradedPrice != null)
                {
                    HighestTradedPrice.Clear();
                }
                if (LargestTradedVolume != null)
                {
                    LargestTradedVolume.Clear();
                }

                // Assigning the fields directly skips the InPlay and Suspended setters, so no
                // suspension times or resubmission flags change.
                inplay = false;
                totalMatchedIncrease = 0;
                totalMatched = 0;
                totalMatchedSnapshot = 0;
                suspended = false;
                marketClosed = false;

                // Rebuilds the record at the current totalMatchedMA with every slot set back to
                // -1.
                initialiseTotalMatchedRecord();
            }
            catch (Exception)
            {
                // A normal consequence of race conditions - do not show.
            }
        }

        /// <summary>
        /// Replaces currentMarket with a new object built from the catalogue, then derives the
        /// type, range, unit and runner tables from it.
        /// </summary>
        public void SetCurrentMarket(CyteLioHelper.MarketCatalogue current)
        {
            currentMarket = new CurrentMarketInformation();
            currentMarket.Initialise(current);

            DeriveFromCurrentMarket();
        }

        /// <summary>
        /// Applies the book to the existing currentMarket, so SetCurrentMarket must have run first.
        /// </summary>
        public void UpdateCurrentMarket(CyteLioHelper.MarketBook currentBook)
        {
            currentMarket.Update(currentBook);
        }

        // Vital information for extracting odds - must be called after setting currentMarket.
        public void DeriveFromCurrentMarket()
        {
            eventStart = currentMarket.eventStart;
            marketType = currentMarket.marketType;
            // Range markets keep one interval away from each end: min 1, max 50 and interval 0.5
            // give RangeMinimum 1.5 and RangeMaximum 49.5.
            if (marketType == MarketTypes.Range)
            {
                RangeInterval = currentMarket.interval;
                RangeMaximum = currentMarket.maxUnitValue - currentMarket.interval;
                RangeMinimum = currentMarket.minUnitValue + currentMarket.interval;
            }
            marketUnit = currentMarket.marketUnit;
            try
            {
                // All four conditions must hold; ukHorseRaceWinOnly is only ever set to true here
                // and in UpdateFromCurrentMarket, never back to false, and an exception while
                // reading the catalogue fields is swallowed.
                if (currentMarket.countryISO3 == "GB" && currentMarket.eventTypeId == DalveRa.MenuNavNode.HORSE_RACING_ROOT &&
                    currentMarket.numberOfWinners == 1 && currentMarket.marketTypeCode == "WIN")
                {
                    ukHorseRaceWinOnly = true;
                }
            }
            catch (Exception)
            {
            }

            // Fresh tables on every call, so earlier volumes and prices are dropped; the volume
            // and last matched price tables start at a boxed double 0, so readers must unbox them
            // as double.
            runnerNames = new Hashtable();
            runnerAsianLineIds = new Hashtable();
            runnerVolume = new Hashtable();
            runnerVolumeSnapshot = new Hashtable();
            runnerLastMatchedPrice = new Hashtable();
            for (int i = 0; i < currentMarket.runnerId.Length; i++)
            {
                // A runner id that repeats keeps the name at its first position.
                if (!runnerNames.ContainsKey(currentMarket.runnerId[i]))
                {
                    runnerNames.Add(currentMarket.runnerId[i], currentMarket.runnerNames[i]);
                    runnerVolume.Add(currentMarket.runnerId[i], (double)0);
                    runnerVolumeSnapshot.Add(currentMarket.runnerId[i], (double)0);
                    runnerLastMatchedPrice.Add(currentMarket.runnerId[i], (double)0);
                }
            }
            // The Asian line ids come from the separate selectionId array and are keyed by
            // selection id; the first occurrence wins.
            for (int i = 0; i < currentMarket.selectionId.Length; i++)
            {
                if (!runnerAsianLineIds.ContainsKey(currentMarket.selectionId[i]))
                {
                    runnerAsianLineIds[currentMarket.selectionId[i]] = currentMarket.runnerAsianLineIds[i];
                }
            }
        }

        /// <summary>
        /// Checks countryISO3 "GBR", the number of winners and a menuPath without '(' instead of
        /// the market type code; like DeriveFromCurrentMarket it can only set the flag, and
        /// exceptions are swallowed.
        /// </summary>
        public void UpdateFromCurrentMarket()
        {
            try
            {
                // Only set when the menuPath does not include a (race name).
                if (currentMarket.countryISO3 == "GBR" && currentMarket.eventTypeId == DalveRa.MenuNavNode.HORSE_RACING_ROOT &&
                    currentMarket.numberOfWinners == 1 && currentMarket.menuPath.IndexOf('(') < 0)
                {
                    ukHorseRaceWinOnly = true;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns an empty array, not null, when there is no catalogue yet.
        /// </summary>
        public string[] GetCurrentMarketRunnerIds()
        {
            string[] ids = new string[0];
            if (currentMarket != null)
            {
                ids = currentMarket.RunnerIds;
            }
            return ids;
        }

        public bool IsMetaDataPopulated(string runnerId)
        {
            bool isPopulated = false;
            if (currentMarket != null)
            {
                isPopulated = currentMarket.IsMetaDataPopulated(runnerId);
            }
            return isPopulated;
        }

        /// <summary>
        /// Returns null for an unknown runner or key, or while currentMarket is null, unless
        /// emptyStringWhenNull asks for "" instead.
        /// </summary>
        public string GetRunnerMetaData(string runnerId, string key, bool emptyStringWhenNull)
        {
            string value = null;
            if (currentMarket != null)
            {
                value = currentMarket.LookupMetaData(runnerId, key);
            }
            if (emptyStringWhenNull && value == null)
            {
                value = "";
            }
            return value;
        }

        /// <summary>
        /// Because the lookup uses "as string", a missing id gives null, which becomes "" only when
        /// emptyStringWhenNull is set.
        /// </summary>
        public string GetRunnerName(string runnerId, bool emptyStringWhenNull)
        {
            string name = runnerNames[runnerId] as string;
            if (name == null)
            {
                if (emptyStringWhenNull) // caller expects string
                    name = "";
            }
            return name;
        }

        /// <summary>
        /// A later call for the same bet id overwrites the stored odds.
        /// </summary>
        public void SetOriginalOddsOfBet(string betRefId, double odds)
        {
            if (OriginalOddsOfBet != null)
                OriginalOddsOfBet[betRefId] = odds;
        }

        /// <summary>
        /// -1 means no odds were recorded for that bet id.
        /// </summary>
        public double GetOriginalOddsOfBet(string betRefId)
        {
            double odds = -1;
            if (OriginalOddsOfBet != null)
            {
                object objOdds = OriginalOddsOfBet[betRefId];
                if (objOdds != null)
                    odds = (double)objOdds;
            }
            return odds;
        }

        /// <summary>
        /// Copies every current volume and the total matched into the snapshots under lock(this); a
        /// runner id present only in the snapshot keeps its old value.
        /// </summary>
        public void SnapshotVolume()
        {
            lock (this)
            {
                if (runnerVolume != null)
                {
                    foreach (string key in runnerVolume.Keys)
                    {
                        runnerVolumeSnapshot[key] = runnerVolume[key];
                    }
                }
                totalMatchedSnapshot = totalMatched;
            }
        }

        /// <summary>
        /// Every slot starts at -1 with time MinValue, so the readers return -1 until both ends are
        /// filled; an MA of 0 gives empty arrays.
        /// </summary>
        private void initialiseTotalMatchedRecord()
        {
            lock (this)
            {
                totalMatchedRecord = new int[totalMatchedMA];
                for (int i = 0; i < totalMatchedMA; i++)
                    totalMatchedRecord[i] = -1;

                totalMatchedRecordTime = new DateTime[totalMatchedMA];
                for (int i = 0; i < totalMatchedMA; i++)
                    totalMatchedRecordTime[i] = DateTime.MinValue;
            }
        }

        /// <summary>
        /// The index holds only the runners of the current list; an empty or null list clears it.
        /// </summary>
        private void RebuildRunnerIndex()
        {
            // runnerInfo is read once into a local, and when ids repeat the last runner with that
            // id wins.
            ArrayList runners = runnerInfo;

            runnerIndex.Clear();
            if (runners == null || runners.Count == 0)
            {
                return;
            }

            foreach (Runner runner in runners)
            {
                runnerIndex[runner.id] = runner;
            }
        }
    }
}
