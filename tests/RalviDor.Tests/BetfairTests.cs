/*
 * Unit tests for three Betfair helpers that need no network: the authentication code, locale
 * checking and XML serialisation. Each test builds its own Betfair and checks only the values
 * returned.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using CyteLio.Main_Comms;
using Xunit;

namespace RalviDor.Tests
{
    public class BetfairTests
    {
        [Fact]
        public void GetAuthenticodeProtectsDayOfYearAndPaddedUserName()
        {
            Betfair betfair = new Betfair();
            betfair.SetLoginDetails(true, "alice", "token");
            byte[] code = betfair.GetAuthenticode(new Form1());
            // Unprotect with CurrentUser scope reverses data protected for the same user, so the
            // code must come from ProtectedData under that scope. The expected text is the day of
            // the year plus 300, a bar, then the user name padded to 28 characters: on day 45 that
            // is "345|" followed by the five letters and 23 spaces.
            string text = Encoding.UTF8.GetString(ProtectedData.Unprotect(code, null, DataProtectionScope.CurrentUser));
            Assert.Equal((300 + DateTime.Now.DayOfYear) + "|" + "alice".PadRight(28), text);
        }

        [Fact]
        public void UnsupportedLocalesFallBackToEnglish()
        {
            Betfair betfair = new Betfair();
            Assert.Equal("es", betfair.ValidateLocale("es"));
            // Any locale other than the supported ones, including null, comes back as "en", while
            // "es" is kept.
            Assert.Equal("en", betfair.ValidateLocale("fr"));
            Assert.Equal("en", betfair.ValidateLocale(null));
        }

        [Fact]
        public void XmlFromObjectWritesUtf16XmlOrNothing()
        {
            Betfair betfair = new Betfair();
            CyteLioHelper.PriceSize priceSize = new CyteLioHelper.PriceSize();
            priceSize.price = 2.5;
            string xml = betfair.XmlFromObject(priceSize, typeof(CyteLioHelper.PriceSize));
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-16\"?>", xml);
            Assert.Contains("<price>2.5</price>", xml);
            // An object that does not match the given type gives empty text rather than an
            // exception.
            Assert.Equal("", betfair.XmlFromObject("text", typeof(CyteLioHelper.PriceSize)));
        }
    }
}
