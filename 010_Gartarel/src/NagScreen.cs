/*
 * Shows a modal purchase prompt; StartByAccident decides at random whether to show it,
 * UpdateLanguage localizes it, and the image and buy button open a web page.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace Gartarel
{
	public partial class NagScreen : Form
	{
		public NagScreen()
		{
			InitializeComponent();
			UpdateLanguage();
		}

		public void UpdateLanguage()
		{
			try
			{
				this.Text = Culture.GetString("NS_TITLE");

				// Texts come from Culture keyed by each control's Name, up to four nesting levels
				// deep.
				foreach (Control c in this.Controls)
				{
					c.Text = Culture.GetString(c.Name);
					foreach (Control c2 in c.Controls)
					{
						c2.Text = Culture.GetString(c2.Name);
						foreach (Control c3 in c2.Controls)
						{
							c3.Text = Culture.GetString(c3.Name);
							foreach (Control c4 in c3.Controls)
							{
								c4.Text = Culture.GetString(c4.Name);
							}
						}
					}
				}
				String CurrentCultureString = Culture.CurrentCulture.ToString().Substring(0,2);
				// Any culture whose name starts with "de" gets the German image.
				if (CurrentCultureString == "de")
				{
					this.pictureBox1.Image = Utilities.GetImageFromResource("Images.Dialogs.Plastic.nagscreen_de.png");
				}
			}
			catch (Exception ex)
			{
				Utilities.WriteLogLine(ex);
			}

		}

		public static void StartByAccident(ProductInfo productInfo)
		{
			if (productInfo.Variant != ProductVariant.Professional)
			{
				return;
			}

			if (productInfo.DemoInstallation.Date == DateTime.Now.Date)
			{
				return;
			}
			Random rnd = new System.Random();
			int randomInt = rnd.Next(100);
			// Integer division: 30 trial days with 20 left gives factor 5, so draws of 38 or more
			// reach 190; with 3 or fewer days elapsed the factor is at most 1 and it never shows.
			randomInt *= (productInfo.TrialDays-productInfo.DaysLeft)/2;
			if (randomInt >= 190)
			{
				NagScreen ns=new NagScreen();
				ns.ShowDialog();
			}
		}

		private void pictureBox1_Click(object sender, EventArgs e)
		{
			System.Diagnostics.Process.Start("http://www.product-vendor.example");
		}

		private void NS_BUYNOW_Click(object sender, EventArgs e)
		{

			System.Diagnostics.Process.Start("http://www.product-vendor.example");
			this.Close();

		}
	}
}
