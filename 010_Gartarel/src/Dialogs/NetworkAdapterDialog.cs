/*
 * Shows a fixed-size dialog that lists the given adapters. It keeps OK disabled until a list item
 * is selected, and returns the selected adapter as SelectedAdapter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Gartarel.Network;

namespace Gartarel.Dialogs
{
	/// <summary>
	/// Asks which of several active network adapters the LAN networking runs on
	/// (LocalEnvironment.LocalIPAddress, when no adapter is configured). OK is enabled once an
	/// adapter is selected; SelectedAdapter is the choice.
	/// </summary>
	public class NetworkAdapterDialog : DevComponents.DotNetBar.Office2007Form
	{
		private ListBox listBoxAdapters;
		private Label labelInfo;
		private Button buttonOk;
		private Button buttonCancel;

		public NetworkAdapterDialog()
		{
			Text = "Network adapter";
			ClientSize = new Size(380, 220);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MaximizeBox = false;
			MinimizeBox = false;

			labelInfo = new Label();
			labelInfo.Text = "This computer has several active network adapters. Select the one used for the local network:";
			labelInfo.SetBounds(12, 9, 356, 32);

			listBoxAdapters = new ListBox();
			listBoxAdapters.SetBounds(12, 44, 356, 128);
			// This handler uses buttonOk, which is created further down. That works because the
			// handler only runs after the constructor has finished.
			listBoxAdapters.SelectedIndexChanged += delegate { buttonOk.Enabled = listBoxAdapters.SelectedItem != null; };
			// A double-click accepts the dialog only when OK is enabled, meaning an item is
			// selected.
			listBoxAdapters.DoubleClick += delegate { if (buttonOk.Enabled) buttonOk.PerformClick(); };

			buttonOk = new Button();
			buttonOk.Text = "OK";
			buttonOk.DialogResult = DialogResult.OK;
			// OK starts disabled because the list has no selection yet.
			buttonOk.Enabled = false;
			buttonOk.SetBounds(212, 184, 75, 23);

			buttonCancel = new Button();
			buttonCancel.Text = "Cancel";
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.SetBounds(293, 184, 75, 23);

			Controls.AddRange(new Control[] { labelInfo, listBoxAdapters, buttonOk, buttonCancel });
			// With AcceptButton and CancelButton set, Enter and Esc close the dialog with OK or
			// Cancel. Enter has no effect while OK is disabled.
			AcceptButton = buttonOk;
			CancelButton = buttonCancel;
		}

		public List<NetworkAdapter> Adapters
		{
			set
			{
				// The list is cleared first, so setting Adapters again replaces the entries
				// instead of adding to them.
				listBoxAdapters.Items.Clear();
				foreach (NetworkAdapter adapter in value)
					listBoxAdapters.Items.Add(adapter);
			}
		}

		public NetworkAdapter SelectedAdapter
		{
			// This is null when nothing is selected.
			get { return listBoxAdapters.SelectedItem as NetworkAdapter; }
		}
	}
}
