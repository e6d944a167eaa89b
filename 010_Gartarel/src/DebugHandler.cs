using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using EvbeBex.ModelClasses;
using Gartarel.Network;

namespace Gartarel
{
	/// <summary>
	/// Keeps the model and the LAN objects the Controller hands it, and shows their state in a
	/// small debug window: ShowDebugView opens it, UpdateView (called on every hello tick of
	/// LocalEnvironment) refreshes it while it is open.
	/// </summary>
	public static class DebugHandler
	{
		public static Model model;
		public static LocalEnvironment localEnvironment;
		public static LanServer lanServer;
		public static LanClient lanClient;

		private static Form debugView;
		private static TextBox textBoxState;

		public static void ShowDebugView()
		{
			if (debugView == null || debugView.IsDisposed)
			{
				debugView = new Form();
				debugView.Text = "Network debug";
				debugView.Size = new Size(500, 400);
				textBoxState = new TextBox();
				textBoxState.Multiline = true;
				textBoxState.ReadOnly = true;
				textBoxState.ScrollBars = ScrollBars.Vertical;
				textBoxState.Dock = DockStyle.Fill;
				debugView.Controls.Add(textBoxState);
			}
			debugView.Show();
			UpdateView();
		}

		public static void UpdateView()
		{
			Form view = debugView;
			if (view == null || view.IsDisposed || !view.IsHandleCreated)
				return;
			if (view.InvokeRequired)
			{
				view.BeginInvoke(new MethodInvoker(UpdateView));
				return;
			}
			textBoxState.Text = StateText();
		}

		private static string StateText()
		{
			StringBuilder sb = new StringBuilder();
			if (localEnvironment != null)
			{
				sb.Append("Local host: ").Append(localEnvironment.LocalHost).Append("\r\n");
				sb.Append("Elected LAN server: ").Append(localEnvironment.ElectedLanServer).Append("\r\n");
				sb.Append("Startup session completed: ").Append(localEnvironment.StartupSessionCompleted).Append("\r\n");
				sb.Append("Hello sent/received: ").Append(localEnvironment.HelloMessagesSent).Append('/').Append(localEnvironment.HelloMessagesReceived).Append("\r\n");
				sb.Append("Active hosts:\r\n");
				foreach (Host host in localEnvironment.ActiveHostsSorted)
					sb.Append("  ").Append(host).Append("\r\n");
			}
			if (lanClient != null)
				sb.Append("Client status: ").Append(lanClient.clientStatus).Append("\r\n");
			if (lanServer != null)
				sb.Append(lanServer.StatistikInfo).Append("\r\n");
			if (model != null)
				sb.Append("Sync state: ").Append(model.GetSynchronizationStateText()).Append("\r\n");
			return sb.ToString();
		}
	}
}
