/*
 * Starts a Windows Forms app and provides a Browser helper that opens URLs either in Internet
 * Explorer through COM automation or in Edge through its protocol handler. Browser chooses the
 * mode once, at construction, by reading an Edge registry value from WebControl. In Internet
 * Explorer mode, Navigate blocks until the page loads or times out. In Edge mode it launches the
 * URL and returns at once. Most exceptions are caught and discarded.
 */
using System;
using System.Windows.Forms;
using System.Web;
using Microsoft;
using System.Security.Cryptography;
using System.Threading;
using System.Diagnostics;
using Newtonsoft.Json;

namespace RalviDor
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // Runs the message loop on this thread until Form1 closes.
            Application.Run(new Form1());
        }
    }

    internal class WebControl
    {
        public static Object GetVersionOfEdgeBrowserInstalled()
        {
            Object result = null;
            try
            {
                // Only the 32-bit registry view is read here; null is returned when the key or the
                // pv value is missing or the read throws.
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\WOW6432Node\\Microsoft\\EdgeUpdate\\Clients\\{56EB18F8-B008-4CBD-B6D2-8C97FE7E9062}");
                if (rk != null)
                {
                    result = rk.GetValue("pv");
                    rk.Close();
                }
            }
            catch (Exception ex)
            {
            }
            return result;
        }

        public static bool IsEdgeBrowserRuntimeInstalled()
        {
            try
            {
                // Only the key's existence matters, and no value is read; the 32-bit view is tried
                // first, then the native view below.
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\WOW6432Node\\Microsoft\\EdgeUpdate\\Clients\\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}");
                if (rk != null)
                {
                    rk.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
            }

            try
            {
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\EdgeUpdate\\Clients\\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}");
                if (rk != null)
                {
                    rk.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
            }

            return false;
        }
    }

    public class Browser
    {
        bool edgeMode = false;
        SHDocVw.InternetExplorer ie = null;
        SHDocVw.IWebBrowserApp wb = null;

        public Browser()
        {
            try
            {
                // Any non-null pv value selects Edge mode, leaving ie and wb null for the object's
                // lifetime.
                edgeMode = (WebControl.GetVersionOfEdgeBrowserInstalled() != null);

                if (!edgeMode)
                {
                    ie = new SHDocVw.InternetExplorerClass();
                    wb = ie;
                }
            }
            catch
            {
            }
        }

        public bool Visible
        {
            set
            {
                // In Edge mode, setting Visible has no effect.
                if (!edgeMode)
                {
                    wb.Visible = value;
                }
            }
        }


        public void Navigate(string url)
        {
            try
            {
                if (!edgeMode)
                {
                    Object o = null;
                    // The same null reference fills all four optional arguments.
                    wb.Navigate(url, ref o, ref o, ref o, ref o);
                    WaitForPageToLoad();
                }
                else
                {
                    if (!url.ToLower().StartsWith("https://") && !url.ToLower().StartsWith("http://"))
                    {
                        url = "https://" + url;
                    }

                    // Returns as soon as the protocol handler is started and does not wait for the
                    // page.
                    System.Diagnostics.Process.Start("microsoft-edge:" + url);
                }
            }
            catch
            {
            }
        }


        bool WaitForPageToLoad()
        {
            try
            {
                int timeout = 300;
                // Polls every 100 ms for up to 300 rounds, about thirty seconds. Loading is done
                // once Busy is false and ReadyState reaches READYSTATE_COMPLETE. Returns false on
                // timeout or on a COM error.
                while ((ie.Busy) || (ie.ReadyState < SHDocVw.tagREADYSTATE.READYSTATE_COMPLETE))
                {
                    // DoEvents keeps the calling thread's message loop responsive during the
                    // sleep.
                    System.Windows.Forms.Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                    timeout--;
                    if (timeout <= 0)
                    {
                        return false;
                    }
                }
                // Navigate ignores this result, so a timeout is not reported to its caller.
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
