/*
 * Wraps the ActiveX web browser in a user control, docked to fill it, and hands the browser to
 * callers through the Browser property.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CyteLio
{

    public class WebControlInternal : System.Windows.Forms.UserControl
    {
        #region Designer generated code

        private AxSHDocVw.AxWebBrowser browser;
        private System.ComponentModel.Container components = null;

        #endregion

        /// <summary>
        /// Any exception from building the browser is swallowed, so the control can still be
        /// created when the ActiveX control cannot load, and Browser may then return null.
        /// </summary>
        public WebControlInternal()
		{
		    // This call is required by the Windows.Forms Designer.
            try
            {
                InitializeComponent();
            }
            catch (Exception)
            {
            }
		}

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebControlInternal));
            this.browser = new AxSHDocVw.AxWebBrowser();
            ((System.ComponentModel.ISupportInitialize)(this.browser)).BeginInit();
            this.SuspendLayout();
            // 
            // browser
            // 
            this.browser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.browser.Enabled = true;
            this.browser.Location = new System.Drawing.Point(0, 0);
            this.browser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("browser.OcxState")));
            this.browser.Size = new System.Drawing.Size(672, 416);
            this.browser.TabIndex = 0;
            this.Controls.Add(this.browser);

            this.Name = "WebControlInternal";
            this.Size = new System.Drawing.Size(672, 416);
            ((System.ComponentModel.ISupportInitialize)(this.browser)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        
		public AxSHDocVw.AxWebBrowser Browser {
            get { return browser; }
        }

	}


}
