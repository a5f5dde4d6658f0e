/*
 * The main window, driving one shared betfair object through logon, logout and odds refreshes, and
 * reporting through IFeedback by writing to a status label. Logging in stops only if the logon
 * itself fails; each later step adds any error to one status line. Refreshing keeps one MarketInfo
 * for the typed market id, gained by Create and returned by Release, listens to its OddsUpdated
 * event and passes it to a refresh call. Updates and messages reach the controls through
 * BeginInvoke on the window's thread.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using CyteLio.Main_Comms;
using CyteLio.Model;

namespace RalviDor
{
    /// <summary>
    /// The program's main window: logs in, shows the account and the odds of one market.
    /// </summary>
    public class Form1 : System.Windows.Forms.Form, IFeedback
    {
        /// <summary>
        /// One instance for the window's lifetime, so the session opened by Log in is the one used
        /// by Log out and Refresh odds.
        /// </summary>
        private Betfair betfair = new Betfair();
        private MarketInfo market;

        private System.Windows.Forms.TextBox userNameBox;
        private System.Windows.Forms.TextBox passwordBox;
        private System.Windows.Forms.Button logInButton;
        private System.Windows.Forms.Button logOutButton;
        private System.Windows.Forms.Button loginPageButton;
        private System.Windows.Forms.TextBox marketIdBox;
        private System.Windows.Forms.Button refreshOddsButton;
        private System.Windows.Forms.ListView runnerList;
        private System.Windows.Forms.Label statusLabel;

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The shown market is released, so each Create is matched by one Release.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.market != null))
            {
                // Unsubscribing first stops the market from calling back into a window being torn
                // down; the delegate would otherwise keep a reference to this form.
                this.market.OddsUpdated -= new MarketInfo.OddsUpdatedEventHandler(this.market_OddsUpdated);
                this.market.Release(this);
                // Cleared so a second Dispose call skips the release.
                this.market = null;
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.userNameBox = new System.Windows.Forms.TextBox();
            this.passwordBox = new System.Windows.Forms.TextBox();
            this.logInButton = new System.Windows.Forms.Button();
            this.logOutButton = new System.Windows.Forms.Button();
            this.loginPageButton = new System.Windows.Forms.Button();
            this.marketIdBox = new System.Windows.Forms.TextBox();
            this.refreshOddsButton = new System.Windows.Forms.Button();
            this.runnerList = new System.Windows.Forms.ListView();
            this.statusLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // userNameBox
            // 
            this.userNameBox.Location = new System.Drawing.Point(12, 12);
            this.userNameBox.Name = "userNameBox";
            this.userNameBox.Size = new System.Drawing.Size(150, 20);
            this.userNameBox.TabIndex = 0;
            // 
            // passwordBox
            // 
            this.passwordBox.Location = new System.Drawing.Point(168, 12);
            this.passwordBox.Name = "passwordBox";
            this.passwordBox.PasswordChar = '*';
            this.passwordBox.Size = new System.Drawing.Size(150, 20);
            this.passwordBox.TabIndex = 1;
            // 
            // logInButton
            // 
            this.logInButton.Location = new System.Drawing.Point(324, 10);
            this.logInButton.Name = "logInButton";
            this.logInButton.Size = new System.Drawing.Size(90, 24);
            this.logInButton.TabIndex = 2;
            this.logInButton.Text = "Log in";
            this.logInButton.Click += new System.EventHandler(this.logInButton_Click);
            // 
            // logOutButton
            // 
            this.logOutButton.Location = new System.Drawing.Point(420, 10);
            this.logOutButton.Name = "logOutButton";
            this.logOutButton.Size = new System.Drawing.Size(90, 24);
            this.logOutButton.TabIndex = 3;
            this.logOutButton.Text = "Log out";
            this.logOutButton.Click += new System.EventHandler(this.logOutButton_Click);
            // 
            // loginPageButton
            // 
            this.loginPageButton.Location = new System.Drawing.Point(516, 10);
            this.loginPageButton.Name = "loginPageButton";
            this.loginPageButton.Size = new System.Drawing.Size(90, 24);
            this.loginPageButton.TabIndex = 4;
            this.loginPageButton.Text = "Login page";
            this.loginPageButton.Click += new System.EventHandler(this.loginPageButton_Click);
            // 
            // marketIdBox
            // 
            this.marketIdBox.Location = new System.Drawing.Point(12, 44);
            this.marketIdBox.Name = "marketIdBox";
            this.marketIdBox.Size = new System.Drawing.Size(150, 20);
            this.marketIdBox.TabIndex = 5;
            // 
            // refreshOddsButton
            // 
            this.refreshOddsButton.Location = new System.Drawing.Point(168, 42);
            this.refreshOddsButton.Name = "refreshOddsButton";
            this.refreshOddsButton.Size = new System.Drawing.Size(110, 24);
            this.refreshOddsButton.TabIndex = 6;
            this.refreshOddsButton.Text = "Refresh odds";
            this.refreshOddsButton.Click += new System.EventHandler(this.refreshOddsButton_Click);
            // 
            // runnerList
            // 
            this.runnerList.Columns.Add("Runner", 240);
            this.runnerList.Columns.Add("Back", 100);
            this.runnerList.Columns.Add("Lay", 100);
            this.runnerList.Columns.Add("Last traded", 100);
            this.runnerList.Location = new System.Drawing.Point(12, 76);
            this.runnerList.Name = "runnerList";
            this.runnerList.Size = new System.Drawing.Size(594, 250);
            this.runnerList.TabIndex = 7;
            this.runnerList.View = System.Windows.Forms.View.Details;
            // 
            // statusLabel
            // 
            this.statusLabel.Location = new System.Drawing.Point(12, 334);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(594, 40);
            this.statusLabel.TabIndex = 8;
            // 
            // Form1
            // 
            this.ClientSize = new System.Drawing.Size(618, 384);
            this.Controls.Add(this.userNameBox);
            this.Controls.Add(this.passwordBox);
            this.Controls.Add(this.logInButton);
            this.Controls.Add(this.logOutButton);
            this.Controls.Add(this.loginPageButton);
            this.Controls.Add(this.marketIdBox);
            this.Controls.Add(this.refreshOddsButton);
            this.Controls.Add(this.runnerList);
            this.Controls.Add(this.statusLabel);
            this.Name = "Form1";
            this.Text = "RalviDor";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void logInButton_Click(object sender, EventArgs e)
        {
            string message = "";
            bool incorrectUsernamePassword;
            // Only a failed logon ends the handler early; message then holds the text shown.
            if (!this.betfair.OpenAndLogonNG(this.userNameBox.Text, this.passwordBox.Text, ref message, out incorrectUsernamePassword))
            {
                this.ShowStatusMessage(message);
                return;
            }

            // Each later failure appends a space and its text, so every problem follows the
            // summary on one line.
            string errors = "";
            string errorMsg;
            if (!this.betfair.InitialiseFollowingNGLogin(out errorMsg))
            {
                errors = errors + " " + errorMsg;
            }
            bool unknownStatus;
            if (this.betfair.NeedAPINGPermission(out unknownStatus))
            {
                this.betfair.GetClientId();
                string additionalMessage;
                this.betfair.RequestAPIPermission(out additionalMessage);
                errors = errors + " API permission requested " + additionalMessage;
            }
            // errorMsg is overwritten by this out parameter, so the check below sees only the
            // market extraction's message.
            int marketCount = this.betfair.ExtractAllMarketsWithNGAPI(out errorMsg);
            if (errorMsg != "")
            {
                errors = errors + " " + errorMsg;
            }
            string name = "";
            string emailAddress = "";
            string errorMessage = "";
            this.betfair.ExtractAccountInfo(ref name, ref emailAddress, ref errorMessage);
            if (errorMessage != "")
            {
                errors = errors + " " + errorMessage;
            }
            // Example: name N, currency C, 120 markets and no errors give "N (C), 120 markets".
            this.ShowStatusMessage(name + " (" + this.betfair.GetAPICurrency() + "), " + marketCount + " markets" + errors);
        }

        private void logOutButton_Click(object sender, EventArgs e)
        {
            string logoutErrorCode;
            this.betfair.APINGLogout(out logoutErrorCode);
            this.betfair.LogOff();
            // Trim drops the trailing space when the error code is empty, leaving "Logged out".
            this.ShowStatusMessage(("Logged out " + logoutErrorCode).Trim());
        }

        private void loginPageButton_Click(object sender, EventArgs e)
        {
            Browser browser = new Browser();
            browser.Visible = true;
            browser.Navigate(this.betfair.GetLoginURL());
        }

        private void refreshOddsButton_Click(object sender, EventArgs e)
        {
            string marketId = this.marketIdBox.Text.Trim();
            // A new MarketInfo is made only when none exists or the typed id differs; the same id
            // reuses the current one and its subscription.
            if ((this.market == null) || (this.market.MarketId != marketId))
            {
                if (this.market != null)
                {
                    // The old market is unsubscribed and released before replacement, keeping one
                    // Release per Create.
                    this.market.OddsUpdated -= new MarketInfo.OddsUpdatedEventHandler(this.market_OddsUpdated);
                    this.market.Release(this);
                }
                this.market = MarketInfo.Create(marketId, this);
                this.market.OddsUpdated += new MarketInfo.OddsUpdatedEventHandler(this.market_OddsUpdated);
            }
            Betfair.RefreshOddsThread.RefreshOdds(this.betfair, this, this.market);
        }

        private void market_OddsUpdated(object sender, OddsUpdatedEventArgs e)
        {
            // BeginInvoke queues ShowOdds on the window's thread and returns at once, so the
            // raiser does not wait for the redraw.
            this.BeginInvoke(new Action<MarketInfo>(this.ShowOdds), sender as MarketInfo);
        }

        private void ShowOdds(MarketInfo shown)
        {
            ArrayList runners = shown.RunnerInfo;
            this.runnerList.BeginUpdate();
            this.runnerList.Items.Clear();
            if ((runners == null) || (runners.Count == 0))
            {
                this.ShowStatusMessage(shown.MarketName);
            }
            else
            {
                foreach (CyteLio.Model.Runner r in runners)
                {
                    this.runnerList.Items.Add(new ListViewItem(new string[] { r.name, r.backOdds3, r.layOdds1, Utils.FormatOdds(r.lastMatchedPrice) }));
                }
                string state = (shown.Suspended ? " Suspended" : "") + (shown.InPlay ? " In play" : "") + (shown.MarketClosed ? " Closed" : "");
                // Book fractions become percentages with one decimal: a BackBookPerc of 1.025
                // shows as "102.5%".
                this.ShowStatusMessage(shown.MarketName + state + " - back " + (shown.BackBookPerc * 100).ToString("0.0") + "%, lay " + (shown.LayBookPerc * 100).ToString("0.0") + "%");
            }
            this.runnerList.EndUpdate();
        }

        public void LogMessage(string msg)
        {
            this.ShowStatusMessage(msg);
        }

        public void ShowStatusMessage(string msg)
        {
            // Calls from other threads re-post this method to the window's thread and return, so
            // the label is set only there.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<string>(this.ShowStatusMessage), msg);
                return;
            }
            this.statusLabel.Text = msg;
        }

        /// <summary>
        /// The text's UTF-8 bytes, protected for the current user.
        /// </summary>
        public byte[] Encrypt(string text)
        {
            // No extra entropy is passed; with CurrentUser scope only the same Windows user
            // account can unprotect the bytes.
            return ProtectedData.Protect(Encoding.UTF8.GetBytes(text), null, DataProtectionScope.CurrentUser);
        }
    }
}
