/*
 * Downloads web pages with a shared cookie store, fetches images either at once or through a pool
 * of fifty asynchronous clients, and pulls delimited pieces out of page text. An asynchronous
 * image download starts in DownloadImageDataASync under a caller-chosen tag, which records the tag
 * as pending along with the pool slot that took it. The completion handler moves the bytes into a
 * tag-keyed cache and clears the pending entries. Callers then poll IsImageDownloadReady, which
 * also drives timed-out clients through their retry logic, and once it returns true they call
 * GetDownloadedImage to decode and remove the cached bytes. Every access to the three tag tables
 * happens while holding the client array as a lock, because both callers and completion handlers
 * change them. The string scanners hold no state and advance a ref start index, so repeated calls
 * walk forward through a page.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Collections;
using System.Threading;
using System.Drawing;

namespace CyteLio
{
    public class HttpHelper
    {
        /// <summary>
        /// Size of the asynchronous pool; DownloadImageDataASync waits while every one of these
        /// clients is busy.
        /// </summary>
        private const int WEB_CLIENT_COUNT = 50;

        public static bool UseCompression = false;

        private CookieContainer cookies;

        /// <summary>
        /// Finished downloads, mapping tag to the downloaded byte array; the completion handler
        /// fills it and GetDownloadedImage empties it one entry at a time.
        /// </summary>
        private Hashtable dataCache = new Hashtable();
        /// <summary>
        /// Tags with a download in flight; the value is the tag itself, so only the keys matter. A
        /// tag stays here while a cancelled download waits to be restarted.
        /// </summary>
        private Hashtable dataCachePending = new Hashtable();
        /// <summary>
        /// Maps tag to the index of the pool client handling it, so IsImageDownloadReady can ask
        /// that client whether to retry.
        /// </summary>
        private Hashtable dataCachePendingClientId = new Hashtable();

        /// <summary>
        /// The pool of asynchronous clients; the array also serves as the lock object for the three
        /// tag tables.
        /// </summary>
        private CyteLioWebClient[] webClient = new CyteLioWebClient[WEB_CLIENT_COUNT];

        public HttpHelper()
        {
            // One container for the whole helper, so cookies set by earlier responses or by
            // AddCookie go out on later DownloadPage requests.
            cookies = new CookieContainer();

            for (int ptr = 0; ptr < WEB_CLIENT_COUNT; ptr++)
            {
                webClient[ptr] = new CyteLioWebClient();
                // Every client shares this handler; the tag travels as the download's user state
                // and tells the handler which cache entry to fill.
                webClient[ptr].DownloadDataCompleted += new DownloadDataCompletedEventHandler(webClient_DownloadDataCompleted);
            }
        }

        /// <summary>
        /// The cookie applies to requests whose address matches the given Uri. Only DownloadPage
        /// sends this container; the pool clients and DownloadImage are not given it.
        /// </summary>
        public void AddCookie(Uri ur, string cookieName, string cookieValue)
        {
            System.Net.Cookie uc = new Cookie(cookieName, cookieValue);
            cookies.Add(ur, uc);
        }

        void webClient_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            // Placeholder so the outer log line still has a name if reading the user state fails.
            String key = "Unknown";
            try
            {
                lock (webClient)
                {
                    key = e.UserState as String;
                    try
                    {
                        // Reading e.Result after a failure or a cancellation would throw, so the
                        // result is stored only on success. A failure leaves no cache entry, which
                        // later makes IsImageDownloadReady report giveUp.
                        if (e.Error == null && !e.Cancelled)
                        {
                            AppendToSilksLog("Downloaded " + key);
                            dataCache[key] = e.Result;
                        }
                        else if (e.Cancelled)
                        {
                            AppendToSilksLog("Cancelled Downloading " + key);
                        }
                        else
                        {
                            AppendToSilksLog("Error Downloading " + key);
                        }
                    }
                    catch
                    {
                    }

                    // A cancelled download keeps its pending entries because the cancellation
                    // comes from RetryIfRequired, which restarts the same client under the same
                    // tag; clearing them would make the next poll give up.
                    if (!e.Cancelled)
                    {
                        dataCachePending.Remove(key);
                        dataCachePendingClientId.Remove(key);
                    }
                }
            }
            catch (Exception exc)
            {
                AppendToSilksLog("Exception Downloading ( " + exc.Message + " )  " + key);
            }
        }

        /// <summary>
        /// Convenience overload that drops the final query string.
        /// </summary>
        public String DownloadPage(String url, int timeoutInMilliseconds)
        {
            string queryResponse = "";
            return DownloadPage(url, timeoutInMilliseconds, ref queryResponse);
        }

        public String DownloadPage(String url)
        {
            string queryResponse = "";
            // -1 keeps the request's default timeout.
            return DownloadPage(url, -1, ref queryResponse);
        }

        /// <summary>
        /// Unlike the RalviDor version, failures are only logged to the console and return null.
        /// </summary>
        public String DownloadPage(String url, int timeoutInMilliseconds, ref string queryResponse)
        {
            String page = null;

            try
            {
                HttpWebRequest http = (HttpWebRequest)WebRequest.Create(url);

                // Negative values leave the default timeout in place; zero or more is passed
                // through as given.
                if (timeoutInMilliseconds >= 0)
                {
                    http.Timeout = timeoutInMilliseconds;
                }

                http.CookieContainer = cookies;
                http.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 1.1.4322)";

                WebResponse response = null;

                // A gzipped body is decompressed before it reaches the reader below.
                http.AutomaticDecompression = DecompressionMethods.GZip;
                response = http.GetResponse();

                // The body is decoded as UTF-8 whatever charset the server declares.
                StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8);

                page = sr.ReadToEnd();
                // ResponseUri is the address that finally answered, so after a redirect this is
                // the target's query string, leading '?' included, or empty if it has none.
                queryResponse = response.ResponseUri.Query;
                sr.Close();

                return page;
            }
            catch (Exception e)
            {
                // Any failure, including a timeout or an HTTP error status, ends here, so the
                // caller gets null.
                System.Console.WriteLine(String.Format("Unable to download page {0} - {1}", url, e.Message));
            }
            return page;
        }

        public Image DownloadImage(String url)
        {
            Image image = null;
            try
            {
                // The image keeps reading its stream, so it gets a memory copy of the download.
                WebClient webClient = new WebClient();
                image = Image.FromStream(new MemoryStream(webClient.DownloadData(url)));
                if (image != null)
                {
                    // A zero-sized image is only logged; it is still returned.
                    if (image.Height == 0 || image.Width == 0 || image.Size.IsEmpty)
                    {
                        System.Console.WriteLine("Image Size Problems");
                    }
                }
            }
            catch (Exception)
            {
                // Network, address and decode failures all give null.
                image = null;
            }
            return image;
        }

        public void DownloadImageDataASync(String url, String tag)
        {
            try
            {
                // searching stays true until a free client takes the download. loop counts 100 ms
                // waits, so the search stops after 300 rounds, about 30 seconds. When no client
                // frees up, nothing is recorded, and IsImageDownloadReady then reports giveUp for
                // the tag because it is not pending.
                bool searching = true;
                int loop = 0;
                lock (webClient)
                {
                    while (searching && loop < 300)
                    {
                        for (int ptr = 0; ptr < WEB_CLIENT_COUNT; ptr++)
                        {
                            if (!webClient[ptr].IsBusy)
                            {
                                // The completion handler takes the same lock before it removes
                                // these entries, so its removal always follows these writes even
                                // though the download starts afterwards.
                                dataCachePendingClientId[tag] = ptr;
                                dataCachePending[tag] = tag;
                                AppendToSilksLog("Download " + tag + " using " + ptr);
                                // SetValues resets the retry count and starts the 10-second clock
                                // that RetryIfRequired measures against.
                                webClient[ptr].SetValues(url, tag);
                                // The tag goes in as user state; the completion handler reads it
                                // back as the cache key.
                                webClient[ptr].DownloadDataAsync(new Uri(url), tag);
                                searching = false;
                                break;
                            }
                        }

                        if (searching)
                        {
                            Thread.Sleep(100);
                            loop++;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A failure such as a URL that new Uri cannot parse clears the entries, so the tag
                // is not left pending.
                lock (webClient)
                {
                    dataCachePending.Remove(tag);
                    dataCachePendingClientId.Remove(tag);
                }
            }
        }

        private void AppendToSilksLog(String message)
        {
        }

        /// <summary>
        /// Indicates if the downloaded image is ready
        /// if it has timed out the clientIndex, retrying and
        /// giveUp values can be used to determine any retry action
        /// </summary>
        public bool IsImageDownloadReady(String tag, out int clientIndex, out bool retrying, out bool giveUp)
        {
            clientIndex = -1;
            retrying = false;
            giveUp = false;

            lock (webClient)
            {
                // A finished download takes precedence; its bytes stay cached until
                // GetDownloadedImage takes them.
                if (dataCache.ContainsKey(tag))
                {
                    return true;
                }
                else if (dataCachePending.ContainsKey(tag))
                {
                    if (dataCachePendingClientId.ContainsKey(tag))
                    {
                        clientIndex = (int) dataCachePendingClientId[tag];
                        // RetryIfRequired cancels the client once 10 seconds have passed since its
                        // last start and restarts it at most twice. A tag therefore gets up to
                        // three attempts before giveUp is set.
                        retrying = webClient[clientIndex].RetryIfRequired(out giveUp);
                        // When retrying and giveUp are both false, the download is still inside
                        // its time budget, so the entries stay and the caller should poll again.
                        if (!retrying)
                        {
                            if (giveUp)
                            {
                                dataCachePending.Remove(tag);
                                dataCachePendingClientId.Remove(tag);
                            }
                        }
                    }
                    else
                    {
                        AppendToSilksLog("No image, but also not PendingClientId - " + tag);
                        giveUp = true;
                    }
                }
                else
                {
                    // Being neither cached nor pending covers several cases: a download that
                    // failed, a tag whose image was already taken, a tag never started, and a
                    // request that found no free client. All of them report giveUp.
                    AppendToSilksLog("No image, but also not Pending - " + tag);
                    giveUp = true;
                }
                return false;
            }
        }

        /// <summary>
        /// Reading an image removes it from the cache, so each tag can be read only once. Unknown
        /// tags give null. The image keeps reading its memory stream, which is left open.
        /// </summary>
        public Image GetDownloadedImage(String tag)
        {
            Image image = null;
            try
            {
                lock (webClient)
                {
                    if (dataCache.ContainsKey(tag))
                    {
                        // If decoding throws, the catch below returns null before the Remove runs,
                        // so the bytes stay cached and the tag keeps reporting ready.
                        MemoryStream ms = new MemoryStream(dataCache[tag] as byte[]);
                        image = Image.FromStream(ms);
                        dataCache.Remove(tag);
                    }
                }
                if (image != null)
                {
                    if (image.Height == 0 || image.Width == 0 || image.Size.IsEmpty)
                    {
                        System.Console.WriteLine("Image Size Problems");
                    }
                }
            }
            catch (Exception)
            {
                image = null;
            }
            return image;
        }

        /// <summary>
        /// Returns the text strictly between the first start marker at or after startIndex and the
        /// next end marker. It also moves startIndex to that end marker so the next call resumes
        /// there. Example: for text "a[x]b[y]" with markers "[" and "]" from 0, start is at 1 and
        /// end at 3, so it returns "x" and sets startIndex to 3; the next call returns "y". With no
        /// match it returns null and leaves startIndex unchanged.
        /// </summary>
        public String GetContents(String text, String start, String end, ref int startIndex)
        {
            int indexStart = text.IndexOf(start, startIndex);
            if (indexStart >= 0)
            {
                int indexEnd = text.IndexOf(end, indexStart + start.Length);
                if (indexEnd > indexStart)
                {
                    startIndex = indexEnd;
                    return text.Substring(indexStart + start.Length, indexEnd - (indexStart + start.Length));
                }
            }
            return null;
        }

        /// <summary>
        /// Cuts out the same region as GetContents, then splits it at commas outside single quotes
        /// and trims each item, dropping the quotes. Example: "'a', b,'c,d'" gives "a", "b" and
        /// "c,d". With no match the result is an empty array.
        /// </summary>
        public String[] GetContentsAsArray(String text, String start, String end, ref int startIndex)
        {
            ArrayList arr = new ArrayList();
            int indexStart = text.IndexOf(start, startIndex);
            if (indexStart >= 0)
            {
                int indexEnd = text.IndexOf(end, indexStart + start.Length);
                if (indexEnd > indexStart)
                {
                    startIndex = indexEnd;
                    String str = text.Substring(indexStart + start.Length, indexEnd - (indexStart + start.Length));
                    char[] strc = str.ToCharArray();
                    int startC = 0;
                    int endC = 0;
                    bool inString = false;
                    char currentChar = '0';
                    for (int ptr = 0; ptr < strc.Length; ptr++)
                    {
                        currentChar = strc[ptr];
                        // Text between a closing quote and the next comma becomes its own item, so
                        // "'a' ,b" gives "a", an empty string and "b". An empty pair '' also adds
                        // an empty string.
                        if (currentChar == '\'')
                        {
                            if (inString)
                            {
                                inString = false;
                                endC = ptr;
                                arr.Add(new String(strc, startC, endC - startC).Trim());
                                startC = ptr + 1;
                            }
                            else
                            {
                                inString = true;
                                startC = ptr + 1;
                            }
                        }
                        else if (currentChar == ',' && !inString)
                        {
                            endC = ptr;
                            // Consecutive commas, or a comma right after a closing quote, add
                            // nothing because startC already equals ptr.
                            if (startC != ptr)
                            {
                                arr.Add(new String(strc, startC, endC - startC).Trim());
                            }
                            startC = ptr + 1;
                        }
                    }
                    // The last item has no closing comma and is added here, as is the remaining
                    // text after a quote that never closes.
                    if (startC < strc.Length)
                    {
                        endC = strc.Length;
                        arr.Add(new String(strc, startC, endC - startC).Trim());
                    }
                }
            }
            String[] outStr = new string[arr.Count];
            arr.CopyTo(outStr);
            return outStr;
        }

        /// <summary>
        /// Splits the matched region at bars, trims each piece and keeps the pieces that contain
        /// criteria. When critStart is non-null, a piece is kept only if the first critStart begins
        /// exactly where the first criteria does. Example: "id=5|id=4 id=5" with criteria "id=5"
        /// and critStart "id" keeps only "id=5", because in the second piece "id" first appears at
        /// 0 but "id=5" at 5.
        /// </summary>
        public String[] GetContentsAsArrayBarSeparated(String text, String start, String end, String critStart, String criteria, ref int startIndex)
        {
            ArrayList arr = new ArrayList();
            int indexStart = text.IndexOf(start, startIndex);
            if (indexStart >= 0)
            {
                int indexEnd = text.IndexOf(end, indexStart + start.Length);
                if (indexEnd > indexStart)
                {
                    startIndex = indexEnd;
                    String str = text.Substring(indexStart + start.Length, indexEnd - (indexStart + start.Length));
                    // A closing bar puts the last piece through the same filter as the others.
                    char[] strc = (str + "|").ToCharArray();
                    int startC = 0;
                    int endC = 0;
                    char currentChar = '0';
                    for (int ptr = 0; ptr < strc.Length; ptr++)
                    {
                        currentChar = strc[ptr];
                        if (currentChar == '|')
                        {
                            endC = ptr;
                            // Only zero-length pieces are skipped here; a piece of spaces is
                            // trimmed to empty and then tested like the rest.
                            if (startC != ptr)
                            {
                                String piece = new String(strc, startC, endC - startC).Trim();
                                int crit = piece.IndexOf(criteria);
                                if (crit >= 0)
                                {
                                    if (critStart != null)
                                    {
                                        if (piece.IndexOf(critStart) == crit)
                                        {
                                            arr.Add(piece);
                                        }
                                    }
                                    else
                                    {
                                        arr.Add(piece);
                                    }
                                }
                            }
                            startC = ptr + 1;
                        }
                    }
                }
            }
            String[] outStr = new string[arr.Count];
            arr.CopyTo(outStr);
            return outStr;
        }

        /// <summary>
        /// Extract the contets of an html tag
        /// </summary>
        /// <param name="text">All the page text</param>
        /// <param name="start">Where to start serching from</param>
        /// <param name="tag">The tag name, e.g. if "td" then content of &lt;td&gt; &lt;/td&gt; is returned</param>
        /// <param name="endTag">The end tag, specify both tag and endTag e.g. "table\n id='chicken'" and "table"</param>
        /// <param name="startOfText">The position in the text where the content starts</param>
        /// <param name="afterEndTag">The position in the text where the end tag ends</param>
        public String FindHtmlTag(String text, int start, String tag, String endTag, ref int startOfText, ref int afterEndTag)
        {
            // When the opening tag, its '>' or the closing tag is missing, the result is "" and
            // both positions stay -1.
            startOfText = -1;
            afterEndTag = -1;
            // The opening match is a plain prefix, so tag "td" also matches "<tdx". The content
            // ends at the first matching closing tag after the opening tag's '>'.
            int tablePos = text.IndexOf("<" + tag, start);
            if (tablePos >= 0)
            {
                // Example: in "<td class=x>hi</td>" with tag and endTag "td", the '>' is at 11 and
                // "</td>" at 14. startOfText becomes 12, the result is "hi", and afterEndTag is
                // 19.
                int endOfTag = text.IndexOf(">", tablePos + tag.Length + 1);
                if (endOfTag >= 0)
                {
                    int endOfTable = text.IndexOf("</" + endTag + ">", endOfTag + 1);
                    if (endOfTable >= 0)
                    {
                        // The +3 covers the "</" and ">" around endTag, so afterEndTag is the
                        // index just past the closing tag.
                        afterEndTag = endOfTable + endTag.Length + 3;
                        startOfText = endOfTag + 1;
                        return text.Substring(endOfTag + 1, endOfTable - startOfText);
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Like GetContentsAsArrayBarSeparated, but a kept piece must also contain criteriaSearch
        /// and, when split by sep, have criteriaMatch at position criteriaIndex.
        /// </summary>
        public String[] GetContentsAsArrayBarSeparated2(String text, String start, String end, String criteriaSearch, char[] sep, int criteriaIndex, String criteriaMatch, ref int startIndex)
        {
            ArrayList arr = new ArrayList();
            int indexStart = text.IndexOf(start, startIndex);
            if (indexStart >= 0)
            {
                int indexEnd = text.IndexOf(end, indexStart + start.Length);
                if (indexEnd > indexStart)
                {
                    startIndex = indexEnd;
                    String str = text.Substring(indexStart + start.Length, indexEnd - (indexStart + start.Length));
                    // A closing bar puts the last piece through the same filter as the others.
                    char[] strc = (str + "|").ToCharArray();
                    int startC = 0;
                    int endC = 0;
                    char currentChar = '0';
                    for (int ptr = 0; ptr < strc.Length; ptr++)
                    {
                        currentChar = strc[ptr];
                        if (currentChar == '|')
                        {
                            endC = ptr;
                            if (startC != ptr)
                            {
                                String piece = new String(strc, startC, endC - startC).Trim();
                                int crit = piece.IndexOf(criteriaSearch);
                                if (crit >= 0)
                                {
                                    // Example: with sep {';'}, criteriaIndex 1 and criteriaMatch
                                    // "b", the piece "a;b;c" is kept. The length check drops a
                                    // piece with too few parts, such as "a", instead of indexing
                                    // past its end.
                                    String[] parts = piece.Split(sep);
                                    if (parts.Length > criteriaIndex && parts[criteriaIndex] == criteriaMatch)
                                    {
                                        arr.Add(piece);
                                    }
                                }
                            }
                            startC = ptr + 1;
                        }
                    }
                }
            }
            String[] outStr = new string[arr.Count];
            arr.CopyTo(outStr);
            return outStr;
        }

        public String TrimString(String text)
        {
            // Strips spaces and single quotes from the ends only, so " 'abc' " gives "abc"; inner
            // ones stay, and null passes through.
            return text == null ? null : text.Trim(new char[] {' ', '\''});
        }
    }
}
