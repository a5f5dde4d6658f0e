/*
 * Downloads web pages with a shared cookie container and pulls delimited pieces out of the
 * returned text. The short DownloadPage overloads rethrow any failure after logging it. The full
 * overload can instead return null and report the message through a ref parameter. The parsing
 * methods hold no state; each advances a ref start index so that repeated calls walk forward
 * through a page.
 */
using System;
using System.Net;
using System.IO;
using System.Text;

namespace RalviDor
{
    // mostly as previous class except that it throws exceptions and has no image functionaity
    public class HttpHelper
    {
        /// <summary>
        /// Kept for the helper's lifetime, so cookies returned by one request go out with later
        /// requests from the same instance.
        /// </summary>
        private CookieContainer cookies;

        public HttpHelper()
        {
            cookies = new CookieContainer();
        }

        /// <summary>
        /// Passes rethrowExceptions as true, so failures reach the caller as exceptions.
        /// </summary>
        public string DownloadPage(string url, int timeoutInMilliseconds)
        {
            string queryResponse = "";
            string exceptionMessage = "";
            return DownloadPage(url, timeoutInMilliseconds, ref queryResponse, ref exceptionMessage, true);
        }

        public string DownloadPage(string url)
        {
            string queryResponse = "";
            string exceptionMessage = "";
            // -1 leaves the request's default timeout.
            return DownloadPage(url, -1, ref queryResponse, ref exceptionMessage, true);
        }

        /// <summary>
        /// On success exceptionMessage ends as null and queryResponse holds the query string of the
        /// final address, leading '?' included. On failure the message is stored and logged; with
        /// rethrowExceptions false the result is null, and otherwise the original exception is
        /// rethrown.
        /// </summary>
        public string DownloadPage(string url, int timeoutInMilliseconds, ref string queryResponse, ref string exceptionMessage, bool rethrowExceptions)
        {
            string page = null;
            exceptionMessage = null;

            try
            {
                var http = (HttpWebRequest)WebRequest.Create(url);

                // Zero or more sets the timeout; a negative value keeps the default.
                if (timeoutInMilliseconds >= 0)
                {
                    http.Timeout = timeoutInMilliseconds;
                }

                http.CookieContainer = cookies;
                http.UserAgent = "Mozilla/5.0 (Windows NT 10.0) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/104.0.0.0 Safari/537.36";

                // An HTTP error status makes this call throw WebException, which goes to the catch
                // below.
                var response = http.GetResponse();

                // The body is decoded as UTF-8 regardless of the charset the server declares.
                StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                page = sr.ReadToEnd();
                queryResponse = response.ResponseUri.Query;
                sr.Close();

                return page;
            }
            catch (Exception e)
            {
                exceptionMessage = e.Message;
                System.Console.WriteLine(String.Format("Unable to download page {0} - {1}", url, e.Message));

                if (rethrowExceptions)
                {
                    // A bare throw keeps the original stack trace.
                    throw;
                }
            }
            return page;
        }

        /// <summary>
        /// Example: for text "&lt;b&gt;1&lt;/b&gt;&lt;b&gt;2&lt;/b&gt;" with start "&lt;b&gt;", end
        /// "&lt;/b&gt;" and startIndex 0, the call returns "1" and sets startIndex to 4, where the
        /// first end marker begins; the next call returns "2". No match returns null and leaves
        /// startIndex alone.
        /// </summary>
        public String GetContents(String text, String start, String end, ref int startIndex)
        {
            var indexStart = text.IndexOf(start, startIndex);
            if (indexStart >= 0)
            {
                var indexEnd = text.IndexOf(end, indexStart + start.Length);
                if (indexEnd > indexStart)
                {
                    startIndex = indexEnd;
                    return text.Substring(indexStart + start.Length, indexEnd - (indexStart + start.Length));
                }
            }
            return null;
        }

        /// <summary>
        /// Splits the matched region at commas outside single quotes and trims each item, so
        /// "1,'x,y',3" gives "1", "x,y" and "3".
        /// </summary>
        public String[] GetContentsAsArray(String text, String start, String end, ref int startIndex)
        {
            var arr = new System.Collections.ArrayList();
            var indexStart = text.IndexOf(start, startIndex);
            if (indexStart >= 0)
            {
                var indexEnd = text.IndexOf(end, indexStart + start.Length);
                if (indexEnd > indexStart)
                {
                    startIndex = indexEnd;
                    var str = text.Substring(indexStart + start.Length, indexEnd - (indexStart + start.Length));
                    var strc = str.ToCharArray();
                    int startC = 0;
                    int endC = 0;
                    bool inString = false;
                    for (int ptr = 0; ptr < strc.Length; ptr++)
                    {
                        var currentChar = strc[ptr];
                        // An opening quote discards any unquoted text gathered since the last
                        // comma, so "x'a'" gives just "a".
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
                            if (startC != ptr)
                            {
                                arr.Add(new String(strc, startC, endC - startC).Trim());
                            }
                            startC = ptr + 1;
                        }
                    }
                    // The last item has no closing comma and is added here, as is the remaining
                    // text of a quote that never closes.
                    if (startC < strc.Length)
                    {
                        endC = strc.Length;
                        arr.Add(new String(strc, startC, endC - startC).Trim());
                    }
                }
            }
            var outStr = new string[arr.Count];
            arr.CopyTo(outStr);
            return outStr;
        }

        /// <summary>
        /// Keeps the bar-separated pieces of the matched region that contain criteria. When
        /// critStart is non-null, a piece is kept only if the first critStart begins exactly where
        /// the first criteria does. With criteria "B" and critStart null, "A|B1| |B2" keeps "B1"
        /// and "B2".
        /// </summary>
        public String[] GetContentsAsArrayBarSeparated(String text, String start, String end, String critStart, String criteria, ref int startIndex)
        {
            var arr = new System.Collections.ArrayList();
            var indexStart = text.IndexOf(start, startIndex);
            if (indexStart >= 0)
            {
                var indexEnd = text.IndexOf(end, indexStart + start.Length);
                if (indexEnd > indexStart)
                {
                    startIndex = indexEnd;
                    var str = text.Substring(indexStart + start.Length, indexEnd - (indexStart + start.Length));
                    // A closing bar puts the last piece through the same filter as the others.
                    var strc = (str + "|").ToCharArray();
                    int startC = 0;
                    int endC = 0;
                    for (int ptr = 0; ptr < strc.Length; ptr++)
                    {
                        var currentChar = strc[ptr];
                        if (currentChar == '|')
                        {
                            endC = ptr;
                            // Only zero-length pieces are skipped here; a piece of spaces is
                            // trimmed to empty and then filtered like the rest.
                            if (startC != ptr)
                            {
                                var piece = new String(strc, startC, endC - startC).Trim();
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
            var outStr = new string[arr.Count];
            arr.CopyTo(outStr);
            return outStr;
        }

        public String TrimString(String text)
        {
            // Null gives null; otherwise spaces and single quotes are stripped from both ends
            // only.
            return text?.Trim(new char[] {' ', '\''});
        }
    }
}
