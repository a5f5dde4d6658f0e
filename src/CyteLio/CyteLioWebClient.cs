using System;
using System.Net;

namespace CyteLio
{
    /// <summary>
    /// This is a Web Client that has a timeout specified
    /// it stores information about the websites being downloaded
    /// </summary>
    public class CyteLioWebClient : WebClient
    {
        /// <summary>
        /// Per-request state that lets RetryIfRequired reissue the same download.
        /// </summary>
        public String tag = "";
        public String requestedURL = "";
        public DateTime started = DateTime.MinValue;
        public int retryCount = 0;

        public void SetValues(String requestedURL, String tag)
        {
            this.retryCount = 0;
            this.requestedURL = requestedURL;
            this.tag = tag;
            started = DateTime.Now;
        }

        /// <summary>
        /// Cancels and retry if required
        /// </summary>
        /// <param name="giveUp">if true this means give up on retries</param>
        public bool RetryIfRequired(out bool giveUp)
        {
            bool retry = false;
            giveUp = false;
            try
            {
                // 10-second budget measured from the last SetValues or restart.
                DateTime cutOff = started.AddSeconds(10);
                if (cutOff.Ticks < DateTime.Now.Ticks)
                {
                    CancelAsync();
                    // Allows at most two restarts, then sets giveUp.
                    if (retryCount < 2)
                    {
                        // The cancelled download keeps the client busy until it completes, so
                        // the restart waits for a later check.
                        if (!IsBusy)
                        {
                            retryCount++;
                            started = DateTime.Now;
                            DownloadDataAsync(new Uri(this.requestedURL), tag);
                        }
                        retry = true;
                    }
                    else
                    {
                        giveUp = true;
                    }
                }
            }
            catch
            {
                giveUp = true;
            }
            return retry;
        }

        protected override WebRequest GetWebRequest(Uri uri)
        {
            WebRequest request = base.GetWebRequest(uri);
            // Applies a 10-second timeout to every request made by this client.
            request.Timeout = 10 * 1000;
            return request;
        }
    }
}
