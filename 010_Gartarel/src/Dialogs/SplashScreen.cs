/*
 * Startup dialog that closes with the DialogResult its designer assigned to the clicked button: OK
 * to continue, Cancel after purchase, Retry to enter a code, for the caller to act on. On load it
 * fits the picture above the label, hides the expired label, turns the remaining label into a link
 * and sets English button captions. Clicking the picture, that label or the purchase button opens
 * the same full-version page, in German or English by the local setting.
 */
using System;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting;
using DevComponents.DotNetBar;
using System.Windows.Forms;

using System.Security.Cryptography;
using System.Management;

using Gartarel.Properties;

using Microsoft.Win32;

using DL = EvbeBex;



using System.Security.Cryptography.X509Certificates;
using SKYPE4COMLib;
using System.Diagnostics;
using Gartarel;
using System.Runtime.Serialization.Formatters.Binary;
using Gartarel.Dialogs;
using Gartarel.Resources;




namespace Gartarel.Dialogs
{
    public partial class SplashScreen : DevComponents.DotNetBar.Office2007Form
    {
        public int daysRemaining;

        public SplashScreen()
        {
            InitializeComponent();
        }

        private void buttonPurchase_Click(object sender, EventArgs e)
        {
            // German uses the site root, every other language the "en/" subpath.
            string germanURLPrefix = Controller.ConfigLocal.GermanLanguage ? "" : "en/";
            Process.Start("http://www.product-site.example/" + germanURLPrefix + "advantagesFullVersion.php");
        }

        private void buttonEnterCode_Click(object sender, EventArgs e)
        {

        }


        internal void DisableContinueButton()
        {
            buttonContinue.Enabled = true;
        }

        private void SplashScreen_Load(object sender, EventArgs e)
        {
            pictureBox1.Width = Width;
            // This reduces to labelRemaining.Top - 17, so a label at Top 200 gives a 183-pixel
            // picture ending 17 pixels above it.
            pictureBox1.Height = Height - (Height - labelRemaining.Top) - 17;
            // Lets other windows cover the form.
            TopMost = false;

            labelExpired.Visible = false;
            labelRemaining.Visible = true;
            labelRemaining.Text = Strings.FREE_VISIT_WWW;
            labelRemaining.Cursor = Cursors.Hand;
            // Wired here rather than in the designer, so the label only becomes a link once the
            // form has loaded.
            labelRemaining.Click += new EventHandler(labelRemaining_Click);

            buttonEnterCode.Text = "Enter Registration Code";
            buttonContinue.Text = "Continue Free Version";
            buttonPurchase.Text = "Purchase Full Version";
        }

        private void labelRemaining_Click(object sender, EventArgs e)
        {
            string germanURLPrefix = Controller.ConfigLocal.GermanLanguage ? "" : "en/";
            Process.Start("http://www.product-site.example/" + germanURLPrefix + "advantagesFullVersion.php");
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            string germanURLPrefix = Controller.ConfigLocal.GermanLanguage ? "" : "en/";
            Process.Start("http://www.product-site.example/" + germanURLPrefix + "advantagesFullVersion.php");
        }

    }
}
