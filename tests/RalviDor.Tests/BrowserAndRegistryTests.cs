/*
 * Tests that read browser and Windows version details from the LocalMachine registry and that
 * drive the browser wrappers. WithKey creates a key, lets the test write values, runs the
 * assertions, then removes whatever part of the path it created, so the "not installed" checks
 * that run before any key is written see nothing left behind by earlier tests. The browser test
 * captures standard output to see which address the InternetExplorerClass stub was sent.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CyteLio;
using CyteLio.Main_Comms;
using Microsoft.Win32;
using Xunit;

namespace RalviDor.Tests
{
    /// <summary>
    /// The registry here is Mono's own; keys are written and removed again by each test.
    /// </summary>
    public class BrowserAndRegistryTests
    {
        const string EdgeClient = @"SOFTWARE\WOW6432Node\Microsoft\EdgeUpdate\Clients\{56EB18F8-B008-4CBD-B6D2-8C97FE7E9062}";
        const string EdgeRuntime = @"Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}";
        const string CurrentVersion = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";

        /// <summary>
        /// Creates path under LocalMachine, hands the open key to write, closes it, then runs
        /// check; the finally block deletes from the shallowest prefix that was missing beforehand,
        /// even when an assertion throws. If the whole path already existed, nothing is deleted and
        /// the written values stay.
        /// </summary>
        static void WithKey(string path, Action<RegistryKey> write, Action check)
        {
            // The first key of the path that does not exist yet is the one to remove again.
            string created = null;
            string[] parts = path.Split('\\');
            // Prefixes grow one segment at a time: for A\B\C with only A present, A\B is the first
            // missing one, and the loop stops there because created is no longer null.
            for (int i = 1; i <= parts.Length && created == null; i++)
            {
                string prefix = string.Join("\\", parts, 0, i);
                if (Registry.LocalMachine.OpenSubKey(prefix) == null)
                {
                    created = prefix;
                }
            }
            try
            {
                // The key is closed before check runs, so the code under test opens the key
                // itself.
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(path))
                {
                    write(key);
                }
                check();
            }
            finally
            {
                if (created != null)
                {
                    // With false, DeleteSubKeyTree does not throw if the key is already gone.
                    Registry.LocalMachine.DeleteSubKeyTree(created, false);
                }
            }
        }

        [Fact]
        public void BrowserSendsTheLoginPageToInternetExplorer()
        {
            TextWriter original = Console.Out;
            StringWriter output = new StringWriter();
            // InternetExplorerClass.Navigate writes the address to standard output, so Console is
            // redirected here and restored in finally so later output does not land in this
            // StringWriter.
            Console.SetOut(output);
            try
            {
                Browser browser = new Browser();
                browser.Visible = true;
                browser.Navigate(new Betfair().GetLoginURL());
            }
            finally
            {
                Console.SetOut(original);
            }
            // The expected line is the stub's prefix followed by the login address that
            // GetLoginURL builds.
            Assert.Equal("Internet Explorer stand-in: https://identitysso.betfair.com/view/login?product=YOUR_APP_KEY&url=https://www.betfair.com",
                output.ToString().Trim());
        }

        [Fact]
        public void EdgeKeysAreReadFromTheRegistry()
        {
            // With no key the version is null; once the client key holds a pv value, that same
            // text comes back.
            Assert.Null(WebControl.GetVersionOfEdgeBrowserInstalled());
            WithKey(EdgeClient, key => key.SetValue("pv", "120.0.2210.91"),
                () => Assert.Equal("120.0.2210.91", WebControl.GetVersionOfEdgeBrowserInstalled()));

            Assert.False(WebControl.IsEdgeBrowserRuntimeInstalled());
            // The runtime counts as installed when its key exists under either the WOW6432Node
            // branch or the plain SOFTWARE branch; the empty write lambdas show that presence
            // alone is enough.
            WithKey(@"SOFTWARE\WOW6432Node\" + EdgeRuntime, key => { }, () => Assert.True(WebControl.IsEdgeBrowserRuntimeInstalled()));
            WithKey(@"SOFTWARE\" + EdgeRuntime, key => { }, () => Assert.True(WebControl.IsEdgeBrowserRuntimeInstalled()));
        }

        [Fact]
        public void WindowsVersionIsReadFromTheRegistry()
        {
            // CurrentMajorVersionNumber is written as a DWord and comes back as major version 10;
            // InstallationType Server gives IsServer 1.
            WithKey(CurrentVersion, key =>
            {
                key.SetValue("CurrentMajorVersionNumber", 10, RegistryValueKind.DWord);
                key.SetValue("CurrentBuildNumber", "19045");
                key.SetValue("InstallationType", "Server");
            }, () =>
            {
                Assert.Equal(10, ComputerInfo.WinMajorVersion);
                Assert.Equal("19045", ComputerInfo.WinBuildNumber);
                Assert.Equal(1, ComputerInfo.IsServer);
            });

            // Without the major-number value the version is parsed from the CurrentVersion text,
            // 6.3 giving major 6 and minor 3; a missing CurrentBuildNumber gives empty text and
            // Client gives IsServer 0.
            WithKey(CurrentVersion, key =>
            {
                key.SetValue("CurrentVersion", "6.3");
                key.SetValue("InstallationType", "Client");
            }, () =>
            {
                Assert.Equal(6, ComputerInfo.WinMajorVersion);
                Assert.Equal(3, ComputerInfo.WinMinorVersion);
                Assert.Equal("", ComputerInfo.WinBuildNumber);
                Assert.Equal(0, ComputerInfo.IsServer);
            });
        }

        [Fact]
        public void EmbeddedBrowserControlHoldsItsBrowser()
        {
            // WebControlInternal must hold its AxWebBrowser as a child filling the control, at its
            // construction size and with no saved OcxState.
            using (WebControlInternal control = new WebControlInternal())
            {
                Assert.Contains(control.Browser, control.Controls.Cast<Control>());
                Assert.Equal(DockStyle.Fill, control.Browser.Dock);
                Assert.Equal(new System.Drawing.Size(672, 416), control.Browser.Size);
                Assert.Null(control.Browser.OcxState);
            }
        }
    }
}
