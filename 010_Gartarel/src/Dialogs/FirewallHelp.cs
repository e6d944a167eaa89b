/*
 * Builds a fixed-size dialog naming the two configured ports the LAN networking needs, and checks
 * whether the Windows Firewall standard profile is switched on. The constructor lays out the label
 * and OK button in code, while FindFirewall only reads the registry and does not touch the form,
 * so a caller can build the form, check, and then decide whether to show it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using EvbeBex;

namespace Gartarel.Dialogs
{
	/// <summary>
	/// Tells which ports the LAN networking needs when a firewall is switched on. FindFirewall
	/// reads the Windows Firewall setting of the standard profile; the setup wizard shows the
	/// dialog only when it finds one.
	/// </summary>
	public class FirewallHelp : DevComponents.DotNetBar.Office2007Form
	{
		public enum FirewallTypes
		{
			NoFirewall,
			WindowsFirewall
		}

		private const string StandardProfileKey = @"SYSTEM\CurrentControlSet\Services\SharedAccess\Parameters\FirewallPolicy\StandardProfile";

		public FirewallHelp()
		{
			Text = "Firewall";
			ClientSize = new Size(400, 170);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MaximizeBox = false;
			MinimizeBox = false;

			Label labelInfo = new Label();
			labelInfo.SetBounds(12, 12, 376, 110);
			// The port numbers are read from the global configuration once, when the dialog is
			// built.
			labelInfo.Text = string.Format(
				"A firewall is switched on for this computer. For the computers of your team to find and synchronise each other, allow Gartarel to use these ports:\r\n\r\n" +
				"  {0} (UDP and TCP): finding the other computers\r\n  {1} (TCP): the LAN server",
				Controller.ConfigGlobal.HelloTestPort, Controller.ConfigGlobal.LanServerListenPort);

			Button buttonOk = new Button();
			buttonOk.Text = "OK";
			buttonOk.DialogResult = DialogResult.OK;
			buttonOk.SetBounds(313, 135, 75, 23);

			Controls.Add(labelInfo);
			Controls.Add(buttonOk);
			AcceptButton = buttonOk;
		}

		public FirewallTypes FindFirewall()
		{
			try
			{
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(StandardProfileKey))
				{
					object enabled = key == null ? null : key.GetValue("EnableFirewall");
					// A missing key, a missing value or a value that is not an integer all count
					// as no firewall; only a nonzero integer counts as switched on.
					if (enabled is int && (int)enabled != 0)
						return FirewallTypes.WindowsFirewall;
				}
			}
			catch (Exception ex)
			{
				// Any failure, such as denied registry access, is logged and the method falls
				// through to NoFirewall.
				Debug.WriteLogLine(ex);
			}
			return FirewallTypes.NoFirewall;
		}
	}
}
