/*
 * Tests for the market and runner model. MarketInfo.Create and Release keep a shared,
 * reference-counted registry keyed by market id, and each test that creates a market releases it
 * again. Each test uses its own market ids, and its own bet refs for the static LinkedBets chains,
 * so tests leave no entries that another test could see. The remaining tests check id parsing,
 * suspension state, the matched-value window, cached runner sorting, book percentages, runner id
 * encoding, the comparers, and how a catalogue fills CurrentMarketInformation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CyteLio.Model;
using CyteLioHelper;
using Xunit;

namespace RalviDor.Tests
{
    public class MarketModelTests
    {
        /// <summary>
        /// Builds a bare runner. The back price goes into dblBackOdds3 and the lay price into
        /// dblLayOdds1, which the book and sorting tests below treat as the best back and best lay
        /// prices.
        /// </summary>
        static CyteLio.Model.Runner NewRunner(string name, double back, double lay, double ltp = 0, double volume = 0)
        {
            CyteLio.Model.Runner r = new CyteLio.Model.Runner();
            // The id and name get the same string, so RunnerIndex keys and name sorting both see
            // the letter passed in.
            r.id = name;
            r.name = name;
            r.dblBackOdds3 = back;
            r.dblLayOdds1 = lay;
            r.lastMatchedPrice = ltp;
            r.totalVolume = volume;
            return r;
        }

        /// <summary>
        /// Turns a runner list into its names so Assert.Equal can check the order.
        /// </summary>
        static string[] Names(ArrayList runners)
        {
            List<string> names = new List<string>();
            foreach (CyteLio.Model.Runner r in runners)
            {
                names.Add(r.name);
            }
            return names.ToArray();
        }

        [Fact]
        public void MarketsAreSharedByIdUntilTheLastRelease()
        {
            // A second Create with the same id returns the same instance and adds one reference to
            // it.
            MarketInfo first = MarketInfo.Create("1.9001", null);
            MarketInfo second = MarketInfo.Create("1.9001", null);
            Assert.Same(first, second);
            Assert.Same(first, MarketInfo.FindMarket("1.9001"));

            // The first Release only drops one reference, so the market stays in the registry
            // until the second Release.
            first.Release(null);
            Assert.Same(first, MarketInfo.FindMarket("1.9001"));
            second.Release(null);
            Assert.Null(MarketInfo.FindMarket("1.9001"));

            // Once the last reference is gone, Create builds a new object.
            MarketInfo third = MarketInfo.Create("1.9001", null);
            Assert.NotSame(first, third);
            third.Release(null);
        }

        [Fact]
        public void MarketIdPrefixTwoIsTheAustralianExchange()
        {
            // Only the part before the dot is read: prefix 2 is Australian, prefix 1 or no dot is
            // not, and a non-numeric prefix throws FormatException.
            Assert.True(MarketInfo.IsAusMarket("2.123"));
            Assert.False(MarketInfo.IsAusMarket("1.37406506"));
            Assert.False(MarketInfo.IsAusMarket("37406506"));
            Assert.Throws<FormatException>(() => MarketInfo.IsAusMarket("x.1"));

            bool aus;
            string id;
            MarketInfo market = MarketInfo.Create("2.9002", null);
            // SplitMarketId succeeds with and without a prefix and returns the id with any prefix
            // removed.
            Assert.True(market.SplitMarketId(out aus, out id));
            Assert.True(aus);
            Assert.Equal("9002", id);
            market.Release(null);

            market = MarketInfo.Create("9003", null);
            Assert.True(market.SplitMarketId(out aus, out id));
            Assert.False(aus);
            Assert.Equal("9003", id);
            market.Release(null);
        }

        [Fact]
        public void GoingInPlayTheFirstTimeSuspendsAndArmsResubmission()
        {
            MarketInfo market = MarketInfo.Create("1.9004", null);
            // This entry is seeded so the test can show that the first in-play transition clears
            // the reinstated flags.
            market.runnerBetsReinstatedSinceSuspension["r"] = true;
            market.InPlay = true;
            Assert.True(market.Suspended);
            Assert.True(market.ArmedForBetResubmission);
            Assert.Empty(market.runnerBetsReinstatedSinceSuspension);
            DateTime suspendedAt = market.LastSuspensionTime;
            Assert.NotEqual(DateTime.MinValue, suspendedAt);

            // Setting the same value again is no transition.
            System.Threading.Thread.Sleep(20);
            market.Suspended = true;
            Assert.Equal(suspendedAt, market.LastSuspensionTime);

            // Lifting the suspension stamps LastUnsuspensionTime, which cannot be earlier than the
            // suspension time.
            market.Suspended = false;
            Assert.True(market.LastUnsuspensionTime >= suspendedAt);

            // Only the first time in play suspends the market.
            market.InPlay = false;
            // Going in play a second time leaves Suspended false.
            market.InPlay = true;
            Assert.False(market.Suspended);
            market.Release(null);
        }

        [Fact]
        public void TotalMatchedValueNeedsAFullWindow()
        {
            MarketInfo market = MarketInfo.Create("1.9005", null);
            // -1 means there is not enough data yet.
            Assert.Equal(-1, market.TotalMatchedValue);
            // With a window of 5, the value stays -1 until all five slots are filled.
            market.TotalMatchedMA = 5;
            market.totalMatchedRecord[0] = 1500;
            market.totalMatchedRecord[1] = 1400;
            Assert.Equal(-1, market.TotalMatchedValue);
            market.totalMatchedRecord[2] = 1300;
            market.totalMatchedRecord[3] = 1200;
            market.totalMatchedRecord[4] = 1000;
            Assert.Equal(100, market.TotalMatchedValue);
            market.Release(null);
        }

        [Fact]
        public void SortedRunnersAreCachedUntilRunnerInfoIsSet()
        {
            MarketInfo market = MarketInfo.Create("1.9006", null);
            // The runners go in unsorted. Back prices are B 4, A 2, C 3, and volumes are B 10, A
            // 30, C 20.
            ArrayList runners = new ArrayList { NewRunner("B", 4, 4.2, 5, 10), NewRunner("A", 2, 2.1, 3, 30), NewRunner("C", 3, 3.1, 4, 20) };
            market.RunnerInfo = runners;
            // None hands back the stored list object itself, unsorted.
            Assert.Same(runners, market.GetSortedRunnerInfo(RunnerPriceComparer.RunnerComparisonType.None));
            ArrayList backAsc = market.GetSortedRunnerInfo(RunnerPriceComparer.RunnerComparisonType.Back_Asc);
            // Sorting by back price ascending gives A (2), C (3), B (4).
            Assert.Equal(new[] { "A", "C", "B" }, Names(backAsc));
            // A repeated request returns the same cached list instead of sorting again.
            Assert.Same(backAsc, market.GetSortedRunnerInfo(RunnerPriceComparer.RunnerComparisonType.Back_Asc));
            Assert.Equal(new[] { "C", "B", "A" }, Names(market.GetSortedRunnerInfo(RunnerPriceComparer.RunnerComparisonType.Name_Desc)));
            // Sorting by volume descending gives A (30), C (20), B (10).
            Assert.Equal(new[] { "A", "C", "B" }, Names(market.GetSortedRunnerInfo(RunnerPriceComparer.RunnerComparisonType.Volume_Desc)));

            // Setting RunnerInfo drops the cached sorts and rebuilds RunnerIndex from the new
            // runner ids.
            market.RunnerInfo = new ArrayList { NewRunner("D", 9, 9.5) };
            Assert.Equal(new[] { "D" }, Names(market.GetSortedRunnerInfo(RunnerPriceComparer.RunnerComparisonType.Back_Asc)));
            Assert.Equal(new object[] { "D" }, market.RunnerIndex.Keys);
            market.Release(null);
        }

        [Fact]
        public void BookPercentagesUseBestBackAndBestLay()
        {
            MarketInfo market = MarketInfo.Create("1.9007", null);
            market.RunnerInfo = new ArrayList { NewRunner("A", 2, 2.5), NewRunner("B", 4, 5) };
            // The back book is 1/2 + 1/4 = 0.75, and the lay book is 1/2.5 + 1/5 = 0.6.
            Assert.Equal(0.75, market.BackBookPerc, 6);
            Assert.Equal(0.6, market.LayBookPerc, 6);

            // A runner with no back price spoils the back book; no lay price adds nothing.
            market.RunnerInfo = new ArrayList { NewRunner("A", 2, 2.5), NewRunner("B", 0, 0) };
            // A zero back price makes the back book negative, while a zero lay price is skipped,
            // leaving 1/2.5 = 0.4.
            Assert.True(market.BackBookPerc < 0);
            Assert.Equal(0.4, market.LayBookPerc, 6);
            market.Release(null);
        }

        [Fact]
        public void RunnerIdsRoundTripWithANegativeHandicap()
        {
            // With a zero Asian line and a zero handicap, the encoded id is the plain selection
            // id.
            Assert.Equal("123", CyteLio.Model.Runner.EncodeRunnerId("123", 0, 0));
            string id = CyteLio.Model.Runner.EncodeRunnerId("123", 0, -1.5);
            // Otherwise the id is selection, line and handicap joined by underscores, with the
            // handicap written to four decimals.
            Assert.Equal("123_0_-1.5000", id);

            string selectionId;
            int asianLineId;
            double handicap;
            CyteLio.Model.Runner.DecodeRunnerId(id, out selectionId, out asianLineId, out handicap);
            Assert.Equal("123", selectionId);
            Assert.Equal(0, asianLineId);
            Assert.Equal(-1.5, handicap);
            // The one-argument overload returns only the selection id.
            Assert.Equal("123", CyteLio.Model.Runner.DecodeRunnerId(id));
        }

        [Fact]
        public void LinkedBetsFollowAChainBothWays()
        {
            // Each call links the first bet to the second, earlier one. The long and string
            // overloads feed the same chain, and the "x" and zero refs leave it unchanged, as the
            // three-element result below shows.
            LinkedBets.AddLink(90011L, 90010L);
            LinkedBets.AddLink("90012", "90011");
            LinkedBets.AddLink("x", "90012");
            LinkedBets.AddLink(0L, 90012L);
            Assert.Equal(90010L, LinkedBets.GetOriginalBet(90012L));
            Assert.Equal(new[] { 90010L, 90011L, 90012L }, LinkedBets.GetAllBetRefs(90010L));
            // A ref with no links returns only itself.
            Assert.Equal(new[] { 90099L }, LinkedBets.GetAllBetRefs(90099L));
        }

        [Fact]
        public void ComparersSortMarketsAndRunners()
        {
            MarketInfo early = MarketInfo.Create("1.9008", null);
            MarketInfo late = MarketInfo.Create("1.9009", null);
            early.MarketName = "Zulu";
            late.MarketName = "Alpha";
            early.EventStart = new DateTime(2026, 1, 1, 12, 0, 0);
            late.EventStart = new DateTime(2026, 1, 1, 13, 0, 0);
            early.totalMatched = 50;
            late.totalMatched = 500;
            // The earlier start sorts first, Zulu sorts after Alpha by name, and the larger
            // matched total (500) sorts first under Volume_Desc.
            Assert.True(new MarketComparer(MarketComparer.MarketComparisonType.EventStart_Asc).Compare(early, late) < 0);
            Assert.True(new MarketComparer(MarketComparer.MarketComparisonType.Name_Asc).Compare(early, late) > 0);
            Assert.True(new MarketComparer(MarketComparer.MarketComparisonType.Volume_Desc).Compare(early, late) > 0);
            Assert.Equal(0, new MarketComparer(MarketComparer.MarketComparisonType.None).Compare(early, late));
            early.Release(null);
            late.Release(null);

            // Runner a has back 2, lay 3 and LTP 6; runner b has back 5, lay 2.5 and LTP 1. So a
            // follows b under lay ascending (3 > 2.5), back descending (2 < 5) and LTP ascending
            // (6 > 1).
            CyteLio.Model.Runner a = NewRunner("A", 2, 3, 6);
            CyteLio.Model.Runner b = NewRunner("B", 5, 2.5, 1);
            Assert.True(new RunnerPriceComparer(RunnerPriceComparer.RunnerComparisonType.Lay_Asc).Compare(a, b) > 0);
            Assert.True(new RunnerPriceComparer(RunnerPriceComparer.RunnerComparisonType.Back_Desc).Compare(a, b) > 0);
            Assert.True(new RunnerPriceComparer(RunnerPriceComparer.RunnerComparisonType.LTP_Asc).Compare(a, b) > 0);
        }

        /// <summary>
        /// Builds a catalogue with a fixed event, event type and market time, varying only the
        /// market type, betting type and runners.
        /// </summary>
        static MarketCatalogue Catalogue(string marketType, MarketBettingType bettingType, params RunnerCatalog[] runners)
        {
            MarketCatalogue catalogue = new MarketCatalogue();
            catalogue.marketName = "Market";
            catalogue.Event = new Event { name = "Event", countryCode = "GB" };
            catalogue.eventType = new EventType { id = "1", name = "Soccer" };
            catalogue.description = new MarketDescription { marketTime = new DateTime(2026, 12, 13, 15, 0, 0, DateTimeKind.Utc), marketType = marketType, bettingType = bettingType };
            catalogue.runners = runners;
            return catalogue;
        }

        [Fact]
        public void CatalogueInitialisesNamesTypesAndMetadata()
        {
            CurrentMarketInformation asian = new CurrentMarketInformation();
            asian.Initialise(Catalogue("ASIAN_HANDICAP", MarketBettingType.ASIAN_HANDICAP_DOUBLE_LINE,
                new RunnerCatalog { selectionId = 10, runnerName = "Home", handicap = 1.5 },
                new RunnerCatalog { selectionId = 10, runnerName = "Home", handicap = -0.25 }));
            // With an Event present, the name is the event name and the market name joined by " -
            // ".
            Assert.Equal("Event - Market", asian.name);
            Assert.Equal(MarketInfo.MarketTypes.Asian, asian.marketType);
            Assert.Equal(new[] { "Home +1.5", "Home -0.25" }, asian.runnerNames);
            Assert.Equal(new[] { "10_0_1.5000", "10_0_-0.2500" }, asian.RunnerIds);

            CurrentMarketInformation range = new CurrentMarketInformation();
            range.Initialise(Catalogue("TOTAL_GOALS", MarketBettingType.RANGE, new RunnerCatalog { selectionId = 11, runnerName = "Goals" }));
            Assert.Equal(MarketInfo.MarketTypes.Range, range.marketType);
            // A range market gets a maxUnitValue of 119.9, and its runner name carries no handicap
            // suffix.
            Assert.Equal(119.9, range.maxUnitValue);
            Assert.Equal(new[] { "Goals" }, range.runnerNames);

            CurrentMarketInformation odds = new CurrentMarketInformation();
            Dictionary<string, string> metadata = new Dictionary<string, string> { { CurrentMarketInformation.JOCKEY_NAME, "J Smith" } };
            odds.Initialise(Catalogue("WIN", MarketBettingType.ODDS, new RunnerCatalog { selectionId = 12, runnerName = "Horse", metadata = metadata }));
            Assert.Equal(MarketInfo.MarketTypes.Odds, odds.marketType);
            // Metadata is looked up by selection id string and key. A missing key or an unknown
            // runner gives null.
            Assert.Equal("J Smith", odds.LookupMetaData("12", CurrentMarketInformation.JOCKEY_NAME));
            Assert.Null(odds.LookupMetaData("12", CurrentMarketInformation.CLOTH_NUMBER));
            Assert.Null(odds.LookupMetaData("99", CurrentMarketInformation.JOCKEY_NAME));
            Assert.True(odds.IsMetaDataPopulated("12"));

            // This catalogue has no runners and a null Event, so the name falls back to the market
            // name alone.
            MarketCatalogue noEvent = Catalogue("WIN", MarketBettingType.ODDS);
            noEvent.Event = null;
            CurrentMarketInformation plain = new CurrentMarketInformation();
            plain.Initialise(noEvent);
            Assert.Equal("Market", plain.name);
        }
    }
}
