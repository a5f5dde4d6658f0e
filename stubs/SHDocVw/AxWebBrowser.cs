// Stand-in for the ActiveX WebBrowser control (AxSHDocVw), which cannot exist here. It is a
// plain Control, not an AxHost: under Mono, AxHost.CreateHandle throws NotSupportedException as
// soon as the control is shown.
using System.ComponentModel;
using System.Windows.Forms;

namespace AxSHDocVw
{
    public class AxWebBrowser : Control, ISupportInitialize
    {
        public AxHost.State OcxState { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
