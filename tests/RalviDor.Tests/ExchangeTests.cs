/*
 * Integration tests that log in to the exchange service started by the test command and check
 * login, account set-up, API permission, the market tree, the account page, odds extraction and
 * catalogue queries. LogIn returns a Betfair already holding a session and fails the test with the
 * server's message otherwise; Extract creates a MarketInfo for an id and runs ExtractOdds into it;
 * RunnerNamed picks one runner. Each market taken from Extract or MarketInfo.Create is passed to
 * Release when its checks are done. Expected tree sizes come from the exchange's data file through
 * MarketTreeNodeCount.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CyteLio.Main_Comms;
using CyteLio.Model;
using DalveRa;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RalviDor.Tests
{
    /// <summary>
    /// The exchange's jobs against the stand-in in stubs/exchange, which the test command starts.
    /// </summary>
    public class ExchangeTests
    {
        /// <summary>
        /// The subscribed account, also used by Form1Tests; the "newcomer" account used below has
        /// no subscription.
        /// </summary>
        public const string Subscriber = "subscriber";
        public const string SubscriberPassword = "pass-1234";
        /// <summary>
        /// A horse race market id, shared with Form1Tests.
        /// </summary>
        public const string HorseRace = "1.230000001";

        public static Betfair LogIn(string userName, string password)
        {
            Betfair betfair = new Betfair();
            string message = "";
            bool incorrectUsernamePassword;
            // The message is handed to Assert.True so a failed login shows the server's reason.
            Assert.True(betfair.OpenAndLogonNG(userName, password, ref message, out incorrectUsernamePassword), message);
            return betfair;
        }

        static MarketInfo Extract(Betfair betfair, string marketId, bool includeTradedVolume, out ThreadWrapper.Status status)
        {
            // ExtractOdds fills the market in place and returns a status; extraInfo is not checked
            // by these tests.
            MarketInfo market = MarketInfo.Create(marketId, null);
            string extraInfo;
            status = betfair.ExtractOdds(market, false, includeTradedVolume, 0, market, out extraInfo);
            return market;
        }

        static CyteLio.Model.Runner RunnerNamed(MarketInfo market, string name)
        {
            // Single throws when no runner, or more than one, has the name, so a missing or
            // duplicated runner fails the test.
            return market.RunnerInfo.Cast<CyteLio.Model.Runner>().Single(r => r.name == name);
        }

        [Fact]
        public void LogInSetsTheSessionOrSaysThePasswordIsWrong()
        {
            Betfair betfair = LogIn(Subscriber, SubscriberPassword);
            Assert.True(betfair.LoggedOnWithAPI);
            Assert.False(string.IsNullOrEmpty(betfair.SessionId));
            Assert.Equal(Subscriber, betfair.UserId);

            Betfair refused = new Betfair();
            string message = "";
            bool incorrectUsernamePassword;
            // A wrong password fails without throwing: incorrectUsernamePassword is set, message
            // holds the text shown to the user and LoggedOnWithAPI stays false.
            Assert.False(refused.OpenAndLogonNG(Subscriber, "wrong", ref message, out incorrectUsernamePassword));
            Assert.True(incorrectUsernamePassword);
            Assert.Equal("Your betfair username or password are invalid", message);
            Assert.False(refused.LoggedOnWithAPI);
        }

        [Fact]
        public void AccountSetUpReadsCurrencyLocaleAndClientId()
        {
            Betfair betfair = LogIn(Subscriber, SubscriberPassword);
            string errorMsg;
            // InitialiseFollowingNGLogin needs a live session; it loads currency, locale, primary
            // exchange and client id, which differ per account, as the GBP/en and EUR/es pairs
            // show.
            Assert.True(betfair.InitialiseFollowingNGLogin(out errorMsg), errorMsg);
            Assert.Equal("GBP", betfair.GetAPICurrency());
            Assert.Equal("en", betfair.GetLocale());
            Assert.Equal(0, betfair.GetPrimaryExchange());
            Assert.Equal("101", betfair.GetClientId());

            Betfair other = LogIn("newcomer", "pass-5678");
            Assert.True(other.InitialiseFollowingNGLogin(out errorMsg), errorMsg);
            Assert.Equal("EUR", other.GetAPICurrency());
            Assert.Equal("es", other.GetLocale());
        }

        [Fact]
        public void ApiPermissionIsNeededWithoutASubscriptionAndTheLicenceServerRefuses()
        {
            bool unknownStatus;
            // The subscriber needs no permission; the newcomer does, and the check also records
            // client id 102 for it. Requesting permission then fails because no subscription token
            // is obtained, and activating an unpaid token fails too.
            Assert.False(LogIn(Subscriber, SubscriberPassword).NeedAPINGPermission(out unknownStatus));
            Assert.False(unknownStatus);

            Betfair betfair = LogIn("newcomer", "pass-5678");
            Assert.True(betfair.NeedAPINGPermission(out unknownStatus));
            Assert.False(unknownStatus);
            Assert.Equal("102", betfair.GetClientId());
            string message;
            Assert.False(betfair.RequestAPIPermission(out message));
            Assert.Equal("(Unable to get subscription token)", message);
            Assert.False(betfair.ActivateApplicationSubscription("unpaid-token"));
        }

        /// <summary>
        /// Event types, events and markets: the nodes of the tree that the stand-in's data makes.
        /// </summary>
        public static int MarketTreeNodeCount()
        {
            // Walks five folders up from the test binary's folder to reach the folder holding
            // stubs, so this path depends on how deep the build output sits.
            string dataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "stubs", "exchange", "data.json");
            JObject data = JObject.Parse(File.ReadAllText(dataFile));
            Dictionary<string, string> eventTypeOfEvent = data["events"].ToDictionary(e => (string)e["id"], e => (string)e["eventTypeId"]);
            List<string> eventIds = data["markets"].Select(m => (string)m["eventId"]).Distinct().ToList();
            // Counts each market, each distinct event holding a market and each distinct event
            // type of those events; events or types without markets are not counted. For 5 markets
            // in 4 events of 2 types the result is 11. A duplicate event id makes ToDictionary
            // throw, and a market naming an unknown event makes the lookup throw.
            return data["markets"].Count() + eventIds.Count + eventIds.Select(id => eventTypeOfEvent[id]).Distinct().Count();
        }

        [Fact]
        public void MarketTreeCountsEveryNodeBelowTheRoot()
        {
            int expected = MarketTreeNodeCount();
            string errorMsg;
            // Without a session the method returns 0 rather than failing; after login it must
            // return the full node count with empty errorMsg.
            Assert.Equal(0, new Betfair().ExtractAllMarketsWithNGAPI(out errorMsg));
            Assert.Equal(expected, LogIn(Subscriber, SubscriberPassword).ExtractAllMarketsWithNGAPI(out errorMsg));
            Assert.Equal("", errorMsg);
        }

        [Fact]
        public void AccountPageGivesNameAndEmailOnlyAfterLogIn()
        {
            string name = "";
            string email = "";
            string errorMessage = "";
            // A Betfair with no session returns false, and name and email are only filled after
            // login.
            Assert.False(new Betfair().ExtractAccountInfo(ref name, ref email, ref errorMessage));

            Assert.True(LogIn(Subscriber, SubscriberPassword).ExtractAccountInfo(ref name, ref email, ref errorMessage), errorMessage);
            Assert.Equal("Ann Example", name);
            Assert.Equal("ann@example.com", email);
        }

        [Fact]
        public void OddsForAHorseRaceAreRolledUpIntoThreeLevels()
        {
            Betfair betfair = LogIn(Subscriber, SubscriberPassword);
            ThreadWrapper.Status status;
            MarketInfo market = MarketInfo.Create(HorseRace, null);
            bool updated = false;
            // OddsUpdated must be raised during ExtractOdds for the flag to turn true.
            market.OddsUpdated += (sender, e) => updated = true;
            string extraInfo;
            status = betfair.ExtractOdds(market, false, false, 0, market, out extraInfo);
            Assert.Equal(ThreadWrapper.Status.Completed, status);
            Assert.True(updated);
            Assert.Equal("Ascot 13th Dec - 2m4f Hcap Chs", market.MarketName);
            Assert.Equal(4, market.RunnerInfo.Count);
            Assert.False(market.Suspended);
            Assert.False(market.InPlay);

            CyteLio.Model.Runner runner = RunnerNamed(market, "Silver Birch");
            // Back prices are held best first from level 3 down to level 1, lay prices best first
            // from level 1 up; without traded volume only two levels per side come back, so the
            // remaining one holds the text "null".
            Assert.Equal(new[] { "2.58", "2.54", "null" }, new[] { runner.backOdds3, runner.backOdds2, runner.backOdds1 });
            // Sizes are text with two decimals, 25 giving "25.00", and pair with the prices at the
            // same level.
            Assert.Equal(new[] { "25.00", "40.80" }, new[] { runner.backValue3, runner.backValue2 });
            Assert.Equal(new[] { "2.64", "2.66", "null" }, new[] { runner.layOdds1, runner.layOdds2, runner.layOdds3 });
            Assert.Equal("13.50", runner.layValue1);
            Assert.Equal(540.5, runner.totalVolume);
            Assert.Equal(2.6, runner.lastMatchedPrice);
            Assert.Equal(2.59, runner.nearSPPrice);
            Assert.Equal("A Rider", market.GetRunnerMetaData("5001", CurrentMarketInformation.JOCKEY_NAME, true));
            // The back book is the sum over all runners of 1 divided by the best back price,
            // compared to 6 decimal places: four runners all at 4.0 would give 1.0.
            double backBook = market.RunnerInfo.Cast<CyteLio.Model.Runner>().Sum(r => 1 / r.dblBackOdds3);
            Assert.Equal(backBook, market.BackBookPerc, 6);
            Assert.True(market.LayBookPerc > 0);
            // Each market is released before the variable is reused for the next extraction.
            market.Release(null);

            // With traded volume the whole ladder comes back, so the third level fills.
            market = Extract(betfair, HorseRace, true, out status);
            Assert.Equal(ThreadWrapper.Status.Completed, status);
            runner = RunnerNamed(market, "Silver Birch");
            Assert.Equal(new[] { "2.58", "2.54", "2.52" }, new[] { runner.backOdds3, runner.backOdds2, runner.backOdds1 });
            Assert.Equal("2.68", runner.layOdds3);
            market.Release(null);
        }

        [Fact]
        public void OddsFollowTheMarketsStateAndAsianHandicaps()
        {
            Betfair betfair = LogIn(Subscriber, SubscriberPassword);
            ThreadWrapper.Status status;

            MarketInfo inPlay = Extract(betfair, "1.230000002", false, out status);
            Assert.Equal(ThreadWrapper.Status.Completed, status);
            Assert.True(inPlay.InPlay);
            // The in-play market reports a delay of 5 from the data.
            Assert.Equal(5, inPlay.inplayDelay);
            inPlay.Release(null);

            MarketInfo suspended = Extract(betfair, "1.230000004", false, out status);
            Assert.Equal(ThreadWrapper.Status.Completed, status);
            Assert.True(suspended.Suspended);
            // A suspended market still completes, but its best back price reads "null".
            Assert.Equal("null", RunnerNamed(suspended, "Night Owl").backOdds3);
            suspended.Release(null);

            MarketInfo closed = Extract(betfair, "1.230000005", false, out status);
            // A closed market fails, gets "Market Closed (id)" as its name and has MarketClosed
            // set.
            Assert.Equal(ThreadWrapper.Status.Failed, status);
            Assert.Equal("Market Closed (1.230000005)", closed.MarketName);
            Assert.True(closed.MarketClosed);
            closed.Release(null);

            MarketInfo asian = Extract(betfair, "1.230000003", false, out status);
            Assert.Equal(ThreadWrapper.Status.Completed, status);
            Assert.True(asian.AsianMarket);
            // Asian handicap runners appear once per handicap line, named with the signed handicap
            // to one decimal and grouped by line.
            Assert.Equal(new[] { "Arsenal -0.5", "Chelsea +0.5", "Arsenal -1.0", "Chelsea +1.0" },
                asian.RunnerInfo.Cast<CyteLio.Model.Runner>().Select(r => r.name).ToArray());
            asian.Release(null);
        }

        [Fact]
        public void CatalogueQueriesFilterTheMarkets()
        {
            BetfairNG betfairNG = new BetfairNG();
            // BetfairNG makes its calls with the session of the Betfair assigned to it.
            betfairNG.betfair = LogIn(Subscriber, SubscriberPassword);

            Assert.Equal(2, betfairNG.ListEventTypes(0).Count);

            // Filtering by event type id returns these two markets, and the assertion also depends
            // on their order.
            ArrayList soccer = betfairNG.ListMarketCatalogue(0, "30000002", "en");
            Assert.Equal(new[] { "1.230000002", "1.230000003" }, soccer.Cast<CyteLioHelper.MarketCatalogue>().Select(c => c.marketId).ToArray());

            // This overload also filters by market type WIN; the order of the two results is part
            // of what is checked.
            ArrayList wins = betfairNG.ListMarketCatalogue(0, null, "7", null, "WIN", null, true, "en");
            Assert.Equal(new[] { "1.230000004", HorseRace }, wins.Cast<CyteLioHelper.MarketCatalogue>().Select(c => c.marketId).ToArray());
            Assert.Equal("Kempton 13th Dec", ((CyteLioHelper.MarketCatalogue)wins[0]).Event.name);

            ArrayList one = betfairNG.ListMarketCatalogueForMarketId(0, "1.230000003", "en");
            Assert.Equal(4, ((CyteLioHelper.MarketCatalogue)one[0]).runners.Length);

            // The threaded query runs on its own thread, so Join must finish before status and
            // result are read; only two of the three ids give a catalogue.
            ThreadWrapper thread = betfairNG.StartListMarketCatalogueForMarketIds(0, new[] { HorseRace, "1.230000002", "1.230000005" }, false, 10, "en");
            thread.thread.Join();
            Assert.Equal(ThreadWrapper.Status.Completed, thread.currentStatus);
            Assert.Equal(2, ((ArrayList)thread.result).Count);
        }

        [Fact]
        public void AnErrorWithoutNestedDataStaysAnApiError()
        {
            using (TestSite site = new TestSite())
            {
                string extraInfo;
                // TestSite's rpc-error path answers a JSON-RPC error with no data member; the
                // exception must stay of the APING kind, carrying the error's text in
                // errorDetails.message and leaving message empty.
                CyteLioHelper.APINGException error = Assert.Throws<CyteLioHelper.APINGException>(() =>
                    new BetfairNG().GetGenericListResponse(true, typeof(CyteLioHelper.EventTypeResult), (System.Net.HttpWebRequest)System.Net.WebRequest.Create(site.Url + "rpc-error"), out extraInfo));
                Assert.Equal(CyteLioHelper.APINGException.ExceptionType.APING, error.exceptionType);
                Assert.Equal("DSC-0008", error.errorDetails.message);
                Assert.Equal("", error.message);
            }
        }

        [Fact]
        public void LogOutEndsTheSession()
        {
            Betfair betfair = LogIn(Subscriber, SubscriberPassword);
            string error;
            // After one successful logout a second one fails with NO_SESSION, and account set-up
            // then reports the expired-session text.
            Assert.True(betfair.APINGLogout(out error), error);
            Assert.False(betfair.APINGLogout(out error));
            Assert.Equal("NO_SESSION", error);
            Assert.False(betfair.InitialiseFollowingNGLogin(out error));
            Assert.Equal("Unable to get account details. The betfair session token hasn't been provided, is invalid or has expired.", error);
        }
    }
}
