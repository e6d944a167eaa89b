using System.Drawing;
using System.Windows.Forms;

namespace Gartarel.Views
{
	/// <summary>
	/// Plain stand-in for the window of the online help desk (live support by the maker over the
	/// internet), which cannot be had here: it opens and says so. The older setup wizard's help
	/// icon opens it.
	/// </summary>
	public class LiveHelpView : DevComponents.DotNetBar.Office2007Form
	{
		public LiveHelpView()
		{
			Text = "Live help";
			ClientSize = new Size(360, 110);
			StartPosition = FormStartPosition.CenterScreen;

			Label labelInfo = new Label();
			labelInfo.SetBounds(12, 12, 336, 50);
			labelInfo.Text = "The online help desk is a service on the internet that this installation cannot reach.";

			Button buttonClose = new Button();
			buttonClose.Text = "Close";
			buttonClose.SetBounds(273, 75, 75, 23);
			buttonClose.Click += delegate { Close(); };

			Controls.Add(labelInfo);
			Controls.Add(buttonClose);
			CancelButton = buttonClose;
		}
	}
}
