using System;
using System.Globalization;
using System.IO;
using System.Net;

namespace RalviDor
{
    public static class Utils
    {
        /// <summary>
        /// Invariant text with at most two decimals, so 2.04 gives "2.04" and 3 gives "3".
        /// </summary>
        public static string FormatOdds(double odds)
        {
            return odds.ToString("0.##", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Invariant text with two decimals, so 4.5 gives "4.50".
        /// </summary>
        public static string FormatSize(double size)
        {
            return size.ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Appends to the named file in Settings.ApplicationData, the working folder when empty.
        /// </summary>
        public static void AppendToNamedLog(string text, string logName)
        {
            File.AppendAllText(Path.Combine(Settings.ApplicationData, logName), text);
        }

        public static string GetCurrentTimeString()
        {
            return DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }

        public static string BuildTimeStampedMessage(string msg)
        {
            return GetCurrentTimeString() + " " + msg;
        }

        /// <summary>
        /// True for a timed out web request or a TimeoutException, itself or as an inner exception.
        /// </summary>
        public static bool IsTimeoutException(Exception ex)
        {
            while (ex != null)
            {
                WebException webException = ex as WebException;
                if ((ex is TimeoutException) || (webException != null && webException.Status == WebExceptionStatus.Timeout))
                {
                    return true;
                }
                ex = ex.InnerException;
            }
            return false;
        }
    }
}
