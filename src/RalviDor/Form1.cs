using System;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace RalviDor
{
    /// <summary>
    /// The program's main window.
    /// </summary>
    public class Form1 : System.Windows.Forms.Form
    {
        public Form1()
        {
        }

        /// <summary>
        /// The text's UTF-8 bytes, protected for the current user.
        /// </summary>
        public byte[] Encrypt(string text)
        {
            return ProtectedData.Protect(Encoding.UTF8.GetBytes(text), null, DataProtectionScope.CurrentUser);
        }
    }
}
