// Stand-in for Internet Explorer's COM automation objects (SHDocVw), which cannot exist here.
// InternetExplorerClass is a plain stand-in for the browser window: it shows no page, it
// writes each address it is sent to standard output and reports the page complete at once.
using System;

namespace SHDocVw
{
    public enum tagREADYSTATE
    {
        READYSTATE_UNINITIALIZED = 0,
        READYSTATE_LOADING = 1,
        READYSTATE_LOADED = 2,
        READYSTATE_INTERACTIVE = 3,
        READYSTATE_COMPLETE = 4
    }

    public interface IWebBrowserApp
    {
        bool Visible { get; set; }
        void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers);
    }

    public interface InternetExplorer : IWebBrowserApp
    {
        bool Busy { get; }
        tagREADYSTATE ReadyState { get; }
    }

    public class InternetExplorerClass : InternetExplorer
    {
        private string locationURL = "";
        private tagREADYSTATE readyState = tagREADYSTATE.READYSTATE_UNINITIALIZED;

        public bool Visible { get; set; }

        public bool Busy
        {
            get { return false; }
        }

        public tagREADYSTATE ReadyState
        {
            get { return readyState; }
        }

        public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
        {
            locationURL = URL;
            Console.WriteLine("Internet Explorer stand-in: " + locationURL);
            readyState = tagREADYSTATE.READYSTATE_COMPLETE;
        }
    }
}
