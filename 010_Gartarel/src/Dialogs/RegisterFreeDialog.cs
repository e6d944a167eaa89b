/*
 * Shows the vendor's free-registration web page in an embedded browser and lets the user type in
 * the code they receive to finish registering. The constructor reads the stored free-registration
 * state to pick the page. The DisplaySite setter builds the page URL from that choice and the
 * language setting. The enter-code button hands the code to Controller.ProductInfo and then checks
 * the resulting product variant to decide whether OK is enabled.
 */
using System;
using System.Windows.Forms;
using EvbeBex;

namespace Gartarel.Dialogs
{
	/// <summary>
	/// Summary description for RegisterFreeDialog.
	/// </summary>
	public partial class RegisterFreeDialog : DevComponents.DotNetBar.Office2007Form
	{

		public enum Sites
		{
			None,
			EnterPersonalData,
			EnterVerificationCode
		}

		public RegisterFreeDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Any state other than the two listed leaves the browser without a URL, so it shows
			// nothing.
			switch (Controller.ProductInfo.freeRegistrationState)
			{
				case Gartarel.Configuration.FreeRegistrationStates.Unknown:
					this.DisplaySite = Sites.EnterPersonalData;
					return;
				case Gartarel.Configuration.FreeRegistrationStates.RegistrationRequested:
					this.DisplaySite = Sites.EnterVerificationCode;
					return;
			}
		}

		/// <summary>
		/// Write-only; assigning it navigates the embedded browser, and None leaves the current
		/// page as it is.
		/// </summary>
		public Sites DisplaySite
		{
			set
			{
				try
				{
					// English pages sit under an extra path segment, while the German pages use
					// the base path.
					string lang = Controller.ConfigLocal.GermanLanguage ? "" : "en/";

					switch (value)
					{
						case Sites.EnterPersonalData:
							this.webBrowser.Url = new System.Uri(@"http://www.vendor.example/gartarel/" + lang + @"enterPersonalData.php");
							return;
						case Sites.EnterVerificationCode:
							this.webBrowser.Url = new System.Uri(@"http://www.vendor.example/gartarel/" + lang + @"enterVerificationCode.php");
							return;
						case Sites.None:
							return;
					}
				}
				catch (Exception ex)
				{
					// A failure here, such as an invalid URI, is only logged, so the dialog still
					// opens with an empty browser.
					Debug.WriteLogLine(ex);
				}
			}
		}

		private void RegisterFreeDialog_Load(object sender, EventArgs e)
		{

		}

		private void webBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
		{

		}

		private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{

		}

		private void buttonOk_Click(object sender, EventArgs e)
		{

		}

		private void buttonEnterCode_Click(object sender, EventArgs e)
		{
			Views.EnterRegCodeDialog dlg = new Gartarel.Views.EnterRegCodeDialog();
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				// The order matters: the key is stored first, then reloaded, and only then is
				// RegisterGartarel run, so that productVariant below reflects the new code.
				Controller.ProductInfo.SaveRegKey(dlg.EnteredCode);
				Controller.ProductInfo.GetValuesFromRegistry();
				Controller.ProductInfo.RegisterGartarel();
				if (Controller.ProductInfo.productVariant == Gartarel.Configuration.ProductVariants.Invalid)
				{
					// A rejected code disables OK; an accepted one marks the product as a
					// registered free edition.
					DevComponents.DotNetBar.MessageBoxEx.Show(Gartarel.Resources.Strings.ERROR_INVALID_REGISTRATION, "Gartarel", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
					this.buttonOk.Enabled = false;
				}
				else
				{
					this.buttonOk.Enabled = true;
					Controller.ProductInfo.productVariant = Gartarel.Configuration.ProductVariants.FreeEdition;
					Controller.ProductInfo.freeRegistrationState = Gartarel.Configuration.FreeRegistrationStates.Registered;
				}
			}

		}

	}
}
