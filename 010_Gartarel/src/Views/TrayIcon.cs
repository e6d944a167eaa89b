/*
 * Shows a tray icon that a one-second timer switches between icon1 and icon2. Both start as the
 * same image, so nothing visibly changes until UpdateView sets icon2 to the info image, which it
 * does while the model has changed, deleted or new items for the acting user.
 */
using System;

using Gartarel.Resources;
using System.Drawing;
using System.Windows.Forms;
using EvbeBex.ModelClasses;

namespace Gartarel.Views
{
	/// <summary>
	/// Summary description for TrayIcon.
	/// </summary>
	public class TrayIcon
	{
		public NotifyIcon NotifyIcon;

		private Timer blinkTimer;

		Icon icon1, icon2;

		public TrayIcon()
		{
			// Both fields start with the same image, so the first ticks only swap identical icons.
			icon1 =  AllThemes.Images.world_16_hot;
			icon2 =  AllThemes.Images.world_16_hot;

			NotifyIcon = new NotifyIcon();
			NotifyIcon.Icon = icon1;
			NotifyIcon.Visible = true;
			
			blinkTimer = new Timer();
			blinkTimer.Interval = 1000;
			blinkTimer.Tick += new EventHandler(HandleBlinkTimerTick);
			blinkTimer.Start();

		}

		void HandleBlinkTimerTick(object sender, EventArgs e)
		{
			try
			{
				// Compares references: after UpdateView replaces icon2, the current icon no longer
				// equals icon1 or the new icon2 in the first branch's sense, so the else branch
				// restores icon1 and blinking resumes with the new image.
				if (NotifyIcon.Icon == icon1)
				{
					NotifyIcon.Icon = icon2;
				}
				else
				{
					NotifyIcon.Icon = icon1;
				}
			}
			catch (Exception ex)
			{
				EvbeBex.Debug.WriteLogLine(ex);
			}
		}

		/// <summary>
		/// Only picks the image for the timer's next swap; the icon on screen changes at the
		/// following tick, at most a second later.
		/// </summary>
		public void UpdateView()
		{
			try
			{
				// Blinken
				if (Model.Instance.actingUsersChangedItems.Count > 0 ||
					Model.Instance.actingUsersDeletedItems.Count > 0 ||
					Model.Instance.actingUsersNewItems.Count > 0)
				{
					icon2 = AllThemes.Images.world_info_16_hot;
				}
				else
				{
					icon2 =  AllThemes.Images.world_16_hot;
				}
			}
			catch (Exception ex)
			{
				EvbeBex.Debug.WriteLogLine(ex);
			}
		}

	}
}
