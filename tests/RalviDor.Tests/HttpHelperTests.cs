/*
 * Tests the two HttpHelper classes, the CyteLio web client and image downloads against TestSite,
 * an HttpListener on a free loopback port that gives a fixed answer for each path. Each test
 * needing the network starts its own site and disposes it, which closes the listener and ends the
 * serving thread. The parsing tests need no site and run the same calls on both helper classes,
 * which must give the same results.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace RalviDor.Tests
{
    /// <summary>
    /// A small site on 127.0.0.1 for the download helpers.
    /// </summary>
    public sealed class TestSite : IDisposable
    {
        /// <summary>
        /// Answers requests one at a time on one background thread started by the constructor.
        /// </summary>
        private readonly HttpListener listener = new HttpListener();
        public readonly string Url;
        public readonly byte[] Png;
        /// <summary>
        /// Counts requests for late.png; written by the serving thread and read by the test thread.
        /// </summary>
        public int LateRequests;

        public TestSite()
        {
            // Binding to port 0 lets the system pick a free port, which is released again so
            // HttpListener can take it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            // A 3 by 2 PNG with pixel (1, 1) red and the rest left at the bitmap's default, so
            // tests can check that a download decodes to this same image.
            using (Bitmap bitmap = new Bitmap(3, 2))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.SetPixel(1, 1, Color.Red);
                bitmap.Save(stream, ImageFormat.Png);
                Png = stream.ToArray();
            }
            listener.Prefixes.Add(Url);
            listener.Start();
            // A background thread does not keep the test process alive if the listener is never
            // closed.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // GetContext throws once the listener is closed, which ends the loop.
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                HttpListenerResponse response = context.Response;
                byte[] body = Encoding.UTF8.GetBytes("<html>page</html>");
                // Every path starts with the plain page as its body; unknown paths keep that body
                // but get status 404.
                switch (context.Request.Url.AbsolutePath)
                {
                    case "/set-cookie":
                        response.Headers.Add("Set-Cookie", "visits=1; Path=/");
                        break;
                    case "/echo-cookie":
                        body = Encoding.UTF8.GetBytes("cookies: " + context.Request.Headers["Cookie"]);
                        break;
                    case "/redirect":
                        // Redirects to the page with a query, so helpers can report the query of
                        // the address they finally reached.
                        response.Redirect(Url + "page?final=yes");
                        break;
                    case "/image.png":
                        body = Png;
                        response.ContentType = "image/png";
                        break;
                    case "/late.png":
                        // The first request gets no answer; later ones get the image after 200 ms.
                        if (++LateRequests == 1)
                        {
                            // continue skips writing and closing, so this first request never gets
                            // an answer and the client has to give up or retry.
                            continue;
                        }
                        // Later answers still come after a pause; meanwhile any other request
                        // waits, as only one is served at a time.
                        Thread.Sleep(200);
                        body = Png;
                        break;
                    case "/page":
                        break;
                    case "/rpc-error":
                        // A JSON-RPC error with a code and message but no data member.
                        body = Encoding.UTF8.GetBytes("{\"jsonrpc\":\"2.0\",\"error\":{\"code\":-32700,\"message\":\"DSC-0008\"},\"id\":1}");
                        break;
                    default:
                        response.StatusCode = 404;
                        break;
                }
                try
                {
                    response.ContentLength64 = body.Length;
                    response.OutputStream.Write(body, 0, body.Length);
                    response.Close();
                }
                catch (Exception)
                {
                    // The client went away, or the site was closed while an answer was late.
                }
            }
        }

        public void Dispose()
        {
            // Closing the listener makes GetContext throw in Serve, so the thread returns.
            listener.Close();
        }
    }

    public class HttpHelperTests
    {
        [Fact]
        public void RalviDorDownloadPageKeepsCookiesFollowsRedirectsAndRethrows()
        {
            // The RalviDor helper keeps the cookie from set-cookie for the next call, follows the
            // redirect and reports its query with a null exceptionMessage. On a 404 the short
            // overload throws WebException, while the long one with false returns null and puts
            // the status text in exceptionMessage.
            using (TestSite site = new TestSite())
            {
                RalviDor.HttpHelper helper = new RalviDor.HttpHelper();
                helper.DownloadPage(site.Url + "set-cookie", 5000);
                Assert.Equal("cookies: visits=1", helper.DownloadPage(site.Url + "echo-cookie"));

                string query = "";
                string exceptionMessage = "";
                Assert.Equal("<html>page</html>", helper.DownloadPage(site.Url + "redirect", 5000, ref query, ref exceptionMessage, true));
                Assert.Equal("?final=yes", query);
                Assert.Null(exceptionMessage);

                Assert.Throws<WebException>(() => helper.DownloadPage(site.Url + "missing"));
                Assert.Null(helper.DownloadPage(site.Url + "missing", 5000, ref query, ref exceptionMessage, false));
                Assert.Contains("404", exceptionMessage);
            }
        }

        [Fact]
        public void CyteLioDownloadPageSendsItsCookiesAndGivesNullOnFailure()
        {
            using (TestSite site = new TestSite())
            {
                CyteLio.HttpHelper helper = new CyteLio.HttpHelper();
                // A cookie added by hand and one set by the server must both be sent; failures
                // give null rather than an exception.
                helper.AddCookie(new Uri(site.Url), "ssoid", "token");
                helper.DownloadPage(site.Url + "set-cookie");
                string cookies = helper.DownloadPage(site.Url + "echo-cookie", 5000);
                Assert.Contains("ssoid=token", cookies);
                Assert.Contains("visits=1", cookies);

                string query = "";
                Assert.Equal("<html>page</html>", helper.DownloadPage(site.Url + "redirect", 5000, ref query));
                Assert.Equal("?final=yes", query);
                Assert.Null(helper.DownloadPage(site.Url + "missing"));
            }
        }

        [Theory]
        [InlineData(typeof(RalviDor.HttpHelper))]
        [InlineData(typeof(CyteLio.HttpHelper))]
        public void ContentsAreExtractedFromAPage(Type helperType)
        {
            // dynamic lets the same calls run on both helper classes, which share no common type
            // here.
            dynamic helper = Activator.CreateInstance(helperType);
            string page = "a[x]b[y]c";
            int index = 0;
            // Each call returns the text between the next start and end markers at or after index
            // and moves index past them; null once no pair is left.
            Assert.Equal("x", helper.GetContents(page, "[", "]", ref index));
            Assert.Equal("y", helper.GetContents(page, "[", "]", ref index));
            Assert.Null(helper.GetContents(page, "[", "]", ref index));

            index = 0;
            // Splits at commas outside single quotes, drops the quotes and skips empty entries, so
            // 1,'a,b',,2 gives three items; without the markers the result is an empty array.
            Assert.Equal(new[] { "1", "a,b", "2" }, (string[])helper.GetContentsAsArray("list(1,'a,b',,2)", "(", ")", ref index));
            index = 0;
            Assert.Empty((string[])helper.GetContentsAsArray("no list", "(", ")", ref index));

            index = 0;
            string bars = "{id=1;win|id=2;lose|xid=3;win|tail}";
            // Entries between the braces are split at bars and only those with win are kept,
            // dropping id=2;lose and tail; with both filters given, only the entry matching both
            // remains.
            Assert.Equal(new[] { "id=1;win", "xid=3;win" }, (string[])helper.GetContentsAsArrayBarSeparated(bars, "{", "}", null, "win", ref index));
            index = 0;
            Assert.Equal(new[] { "id=1;win" }, (string[])helper.GetContentsAsArrayBarSeparated(bars, "{", "}", "id=1", "id=", ref index));

            // Spaces and then single quotes are stripped; null stays null.
            Assert.Equal("quoted", helper.TrimString(" 'quoted' "));
            Assert.Null(helper.TrimString(null));
        }

        [Fact]
        public void CyteLioFindsHtmlTagsAndFiltersBarSeparatedFields()
        {
            CyteLio.HttpHelper helper = new CyteLio.HttpHelper();
            int startOfText = 0;
            int afterEndTag = 0;
            string page = "<div><span class='a'>one</span><span>two</span></div>";
            // Returns the inner text of the next tag even with attributes, and afterEndTag is
            // where the next search starts; when no tag is left the text is empty and startOfText
            // is -1.
            Assert.Equal("one", helper.FindHtmlTag(page, 0, "span", "span", ref startOfText, ref afterEndTag));
            Assert.Equal("two", helper.FindHtmlTag(page, afterEndTag, "span", "span", ref startOfText, ref afterEndTag));
            Assert.Equal("", helper.FindHtmlTag(page, afterEndTag, "span", "span", ref startOfText, ref afterEndTag));
            Assert.Equal(-1, startOfText);

            int index = 0;
            // Entries split at commas are kept only with win and with their third field equal to
            // GB: the place entry, the IE entry and end are dropped.
            string[] kept = helper.GetContentsAsArrayBarSeparated2("{7,win,GB|7,place,GB|1,win,IE|end}", "{", "}", "win", new[] { ',' }, 2, "GB", ref index);
            Assert.Equal(new[] { "7,win,GB" }, kept);
        }

        [Fact]
        public void ImagesAreDownloadedInTheBackgroundAndHandedOutOnce()
        {
            // With no SynchronizationContext, asynchronous web client events run on pool threads
            // instead of being posted to a context that is not pumped here.
            SynchronizationContext.SetSynchronizationContext(null);
            using (TestSite site = new TestSite())
            {
                CyteLio.HttpHelper helper = new CyteLio.HttpHelper();
                int clientIndex;
                bool retrying;
                bool giveUp;
                // An unknown key is never ready and asks the caller to give up.
                Assert.False(helper.IsImageDownloadReady("unknown", out clientIndex, out retrying, out giveUp));
                Assert.True(giveUp);

                // The download is filed under the key silk and polled until it is ready, given up
                // or ten seconds pass.
                helper.DownloadImageDataASync(site.Url + "image.png", "silk");
                DateTime deadline = DateTime.Now.AddSeconds(10);
                bool ready = false;
                giveUp = false;
                while (!ready && !giveUp && DateTime.Now < deadline)
                {
                    Thread.Sleep(20);
                    ready = helper.IsImageDownloadReady("silk", out clientIndex, out retrying, out giveUp);
                }
                Assert.True(ready);
                using (Image image = helper.GetDownloadedImage("silk"))
                {
                    Assert.Equal(new Size(3, 2), image.Size);
                }
                // A finished image is handed out once; the second call gives null, and the test
                // disposes the one it received.
                Assert.Null(helper.GetDownloadedImage("silk"));

                using (Image image = helper.DownloadImage(site.Url + "image.png"))
                {
                    // The red pixel shows the synchronous download decoded the site's PNG; a
                    // missing image gives null.
                    Assert.Equal(Color.FromArgb(255, 255, 0, 0), ((Bitmap)image).GetPixel(1, 1));
                }
                Assert.Null(helper.DownloadImage(site.Url + "missing"));
            }
        }

        [Fact]
        public void ATimedOutDownloadIsRestartedOnceWithAFreshBudget()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            using (TestSite site = new TestSite())
            {
                CyteLio.CyteLioWebClient client = new CyteLio.CyteLioWebClient();
                byte[] downloaded = null;
                // Only a successful completion sets downloaded, so a cancelled or failed first
                // attempt leaves it null.
                client.DownloadDataCompleted += (sender, e) =>
                {
                    if (!e.Cancelled && e.Error == null)
                    {
                        downloaded = e.Result;
                    }
                };
                client.SetValues(site.Url + "late.png", "silk");
                client.DownloadDataAsync(new Uri(site.Url + "late.png"), "silk");
                // Waits until the first request has reached the site, so the retry is not issued
                // before the hanging request exists.
                while (site.LateRequests == 0)
                {
                    Thread.Sleep(10);
                }
                // Backdating the start makes the hanging download look overdue to RetryIfRequired.
                client.started = DateTime.Now.AddSeconds(-11);

                bool giveUp = false;
                DateTime deadline = DateTime.Now.AddSeconds(10);
                while (downloaded == null && !giveUp && DateTime.Now < deadline)
                {
                    // The retry restarts with a fresh time budget, so the 200 ms answer to the
                    // second request arrives before it could give up, leaving retryCount at 1.
                    client.RetryIfRequired(out giveUp);
                    Thread.Sleep(20);
                }
                Assert.False(giveUp);
                Assert.Equal(site.Png, downloaded);
                Assert.Equal(1, client.retryCount);
            }
        }
    }
}
