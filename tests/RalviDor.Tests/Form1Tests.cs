/*
 * Drives the main window through its named controls as a user would: log in, read the status line,
 * ask for the odds of a market, then log in again with a wrong password. Find searches all child
 * controls by name and indexes the first match, so a renamed or missing control throws and fails
 * the test.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace RalviDor.Tests
{
    public class Form1Tests
    {
        static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void TheWindowLogsInAndShowsTheOddsOfAMarket()
        {
            using (Form1 form = new Form1())
            {
                form.Show();
                Label status = Find<Label>(form, "statusLabel");
                Find<TextBox>(form, "userNameBox").Text = ExchangeTests.Subscriber;
                Find<TextBox>(form, "passwordBox").Text = ExchangeTests.SubscriberPassword;
                Find<Button>(form, "logInButton").PerformClick();
                // After login the status line shows the account name, currency and the market tree
                // node count worked out from the exchange's data file.
                Assert.Equal("Ann Example (GBP), " + ExchangeTests.MarketTreeNodeCount() + " markets", status.Text);

                ListView runners = Find<ListView>(form, "runnerList");
                Find<TextBox>(form, "marketIdBox").Text = ExchangeTests.HorseRace;
                // The odds arrive without blocking the click, so the loop pumps window messages to
                // let the list fill, giving up after 20 seconds.
                Find<Button>(form, "refreshOddsButton").PerformClick();
                DateTime giveUp = DateTime.Now.AddSeconds(20);
                while (runners.Items.Count == 0 && DateTime.Now < giveUp)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                Assert.Equal(4, runners.Items.Count);
                ListViewItem first = runners.Items[0];
                // The first row holds the runner name, best back price, best lay price and last
                // matched price, the same values ExchangeTests reads from the runner.
                Assert.Equal(new[] { "Silver Birch", "2.58", "2.64", "2.6" },
                    new[] { first.SubItems[0].Text, first.SubItems[1].Text, first.SubItems[2].Text, first.SubItems[3].Text });
                Assert.StartsWith("Ascot 13th Dec - 2m4f Hcap Chs - back ", status.Text);

                Find<TextBox>(form, "passwordBox").Text = "wrong";
                Find<Button>(form, "logInButton").PerformClick();
                Assert.Equal("Your betfair username or password are invalid", status.Text);
            }
        }
    }
}
