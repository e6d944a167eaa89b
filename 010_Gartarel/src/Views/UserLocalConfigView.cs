/*
 * Copies the options form's control states into the per-user local configuration and the login
 * session, and runs the Google sync tab. SaveUserLocalConfigValues is the write-back path. It
 * reads each control, updates userLocalConfig, writes the session file and saves the acting user.
 * The Google tab is filled lazily the first time it is selected. LoadXCGoogleFromUser builds two
 * folder-mapping DataTables, checks or requests consent through HTTP calls to the sync service,
 * then applies the stored pairs. The flags m_bXCGoogleLoaded and m_bXCGoogleChanged join the two
 * paths, so edits made while loading never count as changes to save.
 */
namespace Gartarel.Views
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Text;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Resources;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using BLL;
    using BLL.Trace;
    using BLL.Utilities;
    using DevExpress.Data.Filtering;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraGrid.Views.Layout;
    using DevExpress.XtraPrinting;
    using DevExpress.XtraReports.UI;
    using DevExpress.XtraRichEdit;
    using DevExpress.XtraRichEdit.Services;
    using DevExpress.XtraScheduler;
    using DevExpress.XtraTab;
    using DevExpress.XtraTreeList.Nodes;
    using DevExpress.XtraWizard;
    using LumenWorks;
    using LumenWorks.Framework.IO.Csv;

    public partial class UserLocalConfigView : XtraForm
    {
		/// <summary>
		/// Writes every control's current state back into userLocalConfig, the session file and the
		/// acting user. Most settings are stored as raw combo indexes or check states rather than
		/// the displayed values. The Google folder mapping is sent only when it was edited after
		/// the Google tab loaded.
		/// </summary>
		private void SaveUserLocalConfigValues()
		{
			this.userLocalConfig.StartMinimized = this.checkEditStartMinimized.Checked;

			// UserSettings
			// save user changes to server
			User currentUser = App.Instance.GetActingUser();

			// With no acting user, the session file is not rewritten and the Google mapping is not
			// saved, but all local settings below are still copied.
			if (currentUser != null)
			{
				App.LoginSession.AutoUserLogin = this.checkEditAutoLogin.Checked;
				App.LoginSession.UserId = currentUser.Login;
				App.LoginSession.UserPassword = currentUser.Password;
				// The session file lives under App.DataDir and holds the login, the password and
				// the auto-login flag taken from the acting user.
				App.LoginSession.WriteSessionNew(Path.Combine(App.DataDir, "session"));

				// m_bXCGoogleChanged is set only by m_dtXXXPim2Folders_ColumnChanged after loading
				// has finished, so simply opening the Google tab never triggers a save.
				if (m_bXCGoogleChanged)
					SaveConfigValues(currentUser);
			}

			this.userLocalConfig.ShowOnlySelectedUsers = this.checkEditShowOnlySelectedUsers.Checked;
			// The dictionary is used as a set of OIDs with null values. Checked items are added
			// and Unchecked items are removed, while indeterminate items keep their old
			// membership. The ContainsKey guards keep Add from throwing on a duplicate key.
			foreach (CheckedListBoxItem item in this.checkedListBoxControlSelectedUsers.Items)
			{
				User user = item.Value as User;

				if (user != null)
				{
					if (item.CheckState == CheckState.Checked)
					{
						if (this.userLocalConfig.UsersShownInSelector.ContainsKey(user.OID) == false)
							this.userLocalConfig.UsersShownInSelector.Add(user.OID, null);
					}
					else if (item.CheckState == CheckState.Unchecked)
					{
						if (this.userLocalConfig.UsersShownInSelector.ContainsKey(user.OID) == true)
							this.userLocalConfig.UsersShownInSelector.Remove(user.OID);
					}
				}
			}

			// Chat
			{
				// Index 1 means Return sends the message. Every other index, including -1 for no
				// selection, stores false.
				if (this.comboBoxEditChatSendMsgSC.SelectedIndex == 1)
					this.userLocalConfig.ChatSendMsgWithReturn = true;
				else
					this.userLocalConfig.ChatSendMsgWithReturn = false;

				this.userLocalConfig.DisableInstantMessaging = this.checkEditDisableInstantMessaging.Checked;
				this.userLocalConfig.OpenChatWinForPrivateMsg = this.checkEditChatOpenPrivate.Checked;
				this.userLocalConfig.OpenChatWinForPublicMsg = this.checkEditChatOpenPublic.Checked;
				// Only index 1 maps to "Bright"; any other index, including no selection, stores
				// "Dark".
				if (this.comboBoxEditChatSkin.SelectedIndex == 1)
					this.userLocalConfig.ChatSkin = "Bright";
				else
					this.userLocalConfig.ChatSkin = "Dark";

				this.userLocalConfig.PlayIncomingMsgSound = this.checkEditPlayIncMsg.Checked;
				// Item 0 of the sound list means no sound and is stored as an empty string; any
				// other item is stored by its text.
				if (this.comboBoxEditIncMsgSound.SelectedIndex == 0)
					this.userLocalConfig.IncomingMsgSoundFile = "";
				else
					this.userLocalConfig.IncomingMsgSoundFile = Convert.ToString(this.comboBoxEditIncMsgSound.SelectedItem);

				this.userLocalConfig.LoadMessageHistory = this.checkEditLoadOlderMessages.Checked;
				// When loading history is switched off, the range is reset to index 1 instead of
				// keeping the combo's current index.
				if (this.checkEditLoadOlderMessages.Checked == true)
					this.userLocalConfig.LoadHistoryRange = this.comboBoxEditLoadOlderMessages.SelectedIndex;
				else
					this.userLocalConfig.LoadHistoryRange = 1;

				this.userLocalConfig.SpeechBubbleColor = this.colorEditSpeechBubble.Color;

				// Same set-like update as the selector list above, but this dictionary is keyed by
				// the OID's string form, not by the OID itself.
				foreach (CheckedListBoxItem item in this.checkedListBoxControlBlockMsg.Items)
				{
					User user = item.Value as User;

					if (user != null)
					{
						if (item.CheckState == CheckState.Checked)
						{
							if (this.userLocalConfig.BlockMessagesFromUsers.ContainsKey(user.OID.ToString()) == false)
								this.userLocalConfig.BlockMessagesFromUsers.Add(user.OID.ToString(), null);
						}
						else if (item.CheckState == CheckState.Unchecked)
						{
							if (this.userLocalConfig.BlockMessagesFromUsers.ContainsKey(user.OID.ToString()) == true)
								this.userLocalConfig.BlockMessagesFromUsers.Remove(user.OID.ToString());
						}
					}
				}
			}

			// Appointments
			this.userLocalConfig.SchedulerStartTimeIndex = this.comboBoxEditTimeRangeStart.SelectedIndex;
			// These are list positions, not hours. Both fill methods produce 25 entries, so a
			// saved index keeps its position when the 12h/24h format changes. For example, index
			// 13 is "13:00" in 24h mode and "1:00 p.m" in 12h mode.
			this.userLocalConfig.SchedulerEndTimeIndex = this.comboBoxEditTimeRangeEnd.SelectedIndex;
			this.userLocalConfig.SelectedPartitionIndex = this.comboBoxEditPartition.SelectedIndex;

			// Popup
			this.userLocalConfig.ShowPopup = this.checkEditApptShowPopup.Checked;

			// Reminder
			this.userLocalConfig.DefaultReminder = this.checkEditApptReminder.Checked;
			this.userLocalConfig.DefaultReminderPush = this.checkEditApptPushReminder.Checked;
			this.userLocalConfig.DefaultReminderIndex = this.comboBoxEditDefaultReminder.SelectedIndex;
			// Private
            this.userLocalConfig.ApptLocked = this.checkEditApptLockItem.Checked;
            // Scheduler Settings
			var timeScale = this.comboBoxEditPartition.SelectedIndex;
			// The time scale receives the same partition index that was just stored as
			// SelectedPartitionIndex.
			this.userLocalConfig.SetTimeScale = timeScale;
			// The image combos hold the enum values themselves as their EditValue, so each is cast
			// straight to its enum type.
			this.userLocalConfig.ApptDisplayType = (AppointmentStatusDisplayType)this.imageComboBoxEditApptStatus.EditValue;
			this.userLocalConfig.AllDayApptDisplayType = (AppointmentStatusDisplayType)this.imageComboBoxEditApptAllDayStatus.EditValue;
			this.userLocalConfig.TimeDisplayType = (AppointmentTimeDisplayType)this.imageComboBoxEditDisplayTimeAs.EditValue;
			this.userLocalConfig.ShowApptShadows = this.checkEditApptShadows.Checked;
			this.userLocalConfig.DefaultApptDuration = (int)this.spinEditApptDuration.Value;
			this.userLocalConfig.ApptBGIsFolder = this.checkEditApptBGFolder.Checked;
			// A checkbox maps only to Always or Never; no other visibility value is ever stored
			// from here.
			if (this.checkEditShowStartTime.Checked == true)
                this.userLocalConfig.ShowStartTime = AppointmentTimeVisibility.Always;
			else
                this.userLocalConfig.ShowStartTime = AppointmentTimeVisibility.Never;
			if (this.checkEditShowEndTime.Checked == true)
                this.userLocalConfig.ShowEndTime = AppointmentTimeVisibility.Always;
			else
                this.userLocalConfig.ShowEndTime = AppointmentTimeVisibility.Never;

			// Holidays
			if (this.comboBoxEditHolidays.SelectedIndex >= 0) // to avoid index out of bounds exception
				this.userLocalConfig.HolidayCountry = this.comboBoxEditHolidays.Properties.Items[this.comboBoxEditHolidays.SelectedIndex].ToString(); 

			this.userLocalConfig.PlayReminderSound = this.checkEditPlayReminder.Checked;
			if (this.comboBoxEditReminderSound.SelectedIndex == 0)
				this.userLocalConfig.ReminderSoundFile = "";
			else
				this.userLocalConfig.ReminderSoundFile = Convert.ToString(this.comboBoxEditReminderSound.SelectedItem);

			this.userLocalConfig.enableHolidays = this.checkEditHolidayEnable.Checked;

			// The skin is stored by the selected item's text, while the language is stored only as
			// its index.
			this.userLocalConfig.Skin = this.comboBoxEditSkin.SelectedItem.ToString();
			this.userLocalConfig.LanguageIndex = this.comboBoxEditLanguage.SelectedIndex;

			this.userLocalConfig.RssEnabled = this.checkEditRssEnabled.Checked;
			this.userLocalConfig.RssUrl = this.textEditRssUrl.Text;
			// The spin values are truncated to int when cast.
			this.userLocalConfig.RssUpdateIntervall = (int)this.spinEditRssUpdateIntervall.Value;
			this.userLocalConfig.RssItemCount = (int)this.spinEditRssItemCount.Value;

			// emailSettings
			if (this.chkMarkRead.Checked)
			{
				// The mark-as-read time is kept in milliseconds. For example, 5 seconds is stored
				// as 5000, while 0 seconds becomes 100 ms rather than 0. When the option is off,
				// -1 is stored.
				int seconds = (int)this.spinEditEmailSeconds.Value;

				if (seconds == 0)
					this.userLocalConfig.EmailMarkAsReadTime = 100;
				else
					this.userLocalConfig.EmailMarkAsReadTime = seconds * 1000;
			}
			else
			{
				this.userLocalConfig.EmailMarkAsReadTime = -1;
			}

			this.userLocalConfig.EmailPlaySound = this.chkSound.Checked;
			// Zero preview lines is stored as -1; any other count, such as 3, is stored unchanged.
			this.userLocalConfig.EmailPreviewLines = (int)this.spinEditEmailPreviewLines.Value == 0 ? -1 : (int)this.spinEditEmailPreviewLines.Value;
			this.userLocalConfig.EmailShowAddress = this.chkShowAddress.Checked;

			// Both flags are stored inverted, so a checked "group by date" box saves
			// EmailNotGroupByDate as false.
			this.userLocalConfig.EmailNotGroupByDate = !this.chkGroupByDate.Checked;
			this.userLocalConfig.EmailNotShowColors = !this.chkShowColor.Checked;
			try
			{
				// The Font is built only to check that the name and size are accepted. If it
				// throws (for example, for a size of zero or less), both HTML font fields keep
				// their previous values and the error is only traced.
				Font font = new Font(Convert.ToString(this.fontEditHtmlFontName.EditValue), (float)this.spinEditHtmlFontSize.Value);
				this.userLocalConfig.HtmlFontName = Convert.ToString(this.fontEditHtmlFontName.EditValue);
				this.userLocalConfig.HtmlFontSize = (float)this.spinEditHtmlFontSize.Value;
			}
			catch (System.Exception ex)
			{
				Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
			}

			// The user is saved last, after the session file and any Google configuration have
			// been written.
			App.Instance.SaveObject(currentUser);
		}

		/// <summary>
		/// Finds a folder whose display name equals s and returns its OID string, with the first
		/// match winning. When none matches, it falls back to the public appointment folder's OID
		/// instead of returning an empty value.
		/// </summary>
		private string FindSelectedApptFolder(string s)
		{
			IEnumerable<Folder> folders = App.Instance.GetApptFoldersWithCreateAndWriteRights();

			foreach (ApptFolder folder in folders)
				if (folder.ResourceDisplayName == s) return folder.OidString;

			return App.Instance.GetPublicApptFolder().OidString;
		}

		/// <summary>
		/// Same display-name lookup over contact folders with create and write rights, but it
		/// returns an empty string when no name matches.
		/// </summary>
		private string FindSelectedContactFolder(string s)
		{
			IEnumerable<Folder> folders = App.Instance.GetContactFoldersWithCreateAndWriteRight();

			foreach (ContactFolder folder in folders)
				if (folder.ResourceDisplayName == s) return folder.OidString;

			return string.Empty;
		}

		/// <summary>
		/// Builds 25 entries in both lists: "0:00 a.m" through "12:00 a.m", then "1:00 p.m" through
		/// "12:00 p.m". This matches the count of the 24h variant, so stored indexes stay in range.
		/// </summary>
		private void FillComboBoxEditStartEnd_12H()
		{
			this.comboBoxEditTimeRangeStart.Properties.Items.Clear();
			this.comboBoxEditTimeRangeEnd.Properties.Items.Clear();

			for (int i = 0; i <= 12; i++)
			{
				this.comboBoxEditTimeRangeStart.Properties.Items.Add(i + ":00 a.m");
				this.comboBoxEditTimeRangeEnd.Properties.Items.Add(i + ":00 a.m");
			}
			for (int i = 1; i <= 12; i++)
			{
				this.comboBoxEditTimeRangeStart.Properties.Items.Add(i + ":00 p.m");
				this.comboBoxEditTimeRangeEnd.Properties.Items.Add(i + ":00 p.m");
			}
		}

		/// <summary>
		/// Builds 25 entries, "0:00" through "24:00". The index equals the hour, so 24 is the end
		/// of the day.
		/// </summary>
		private void FillComboBoxEditStartEnd_24H()
		{
			this.comboBoxEditTimeRangeStart.Properties.Items.Clear();
			this.comboBoxEditTimeRangeEnd.Properties.Items.Clear();

			for (int i = 0; i <= 24; i++)
			{
				this.comboBoxEditTimeRangeStart.Properties.Items.Add(i + ":00");
				this.comboBoxEditTimeRangeEnd.Properties.Items.Add(i + ":00");
			}
		}

		/// <summary>
		/// The reminder time and the push option only make sense when a default reminder is on, so
		/// they follow its check state.
		/// </summary>
		private void checkEditApptReminder_CheckedChanged(object sender, EventArgs e)
		{
			this.comboBoxEditDefaultReminder.Enabled = this.checkEditApptReminder.Checked;
			this.checkEditApptPushReminder.Enabled = this.checkEditApptReminder.Checked;
		}

		/// <summary>
		/// Shows the folder's display name in place of the default text; values that are not
		/// ApptFolder objects keep the editor's own text.
		/// </summary>
		private void gridLookUpEditSyncDefaultApptFolder_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
		{
			ApptFolder folder = e.Value as ApptFolder;
			if (folder != null)
				e.DisplayText = folder.ResourceDisplayName;
		}

		private void gridLookUpEditSyncDefaultContactFolder_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
		{
			ContactFolder folder = e.Value as ContactFolder;
			if (folder != null)
				e.DisplayText = folder.ResourceDisplayName;
		}

		/// <summary>
		/// Process.Start hands the URL text to the shell, which opens it with the default handler
		/// for that address.
		/// </summary>
		private void simpleButtonCheckRssUrl_Click(object sender, EventArgs e)
		{
			if (!String.IsNullOrEmpty(this.textEditRssUrl.Text))
			{
				Process.Start(this.textEditRssUrl.Text);
			}
		}

		private void labelControl8_Click(object sender, EventArgs e)
		{
		}

		private void imageComboBoxEditApptStatus_SelectedIndexChanged(object sender, EventArgs e)
		{
			AppointmentStatusDisplayType appType = (AppointmentStatusDisplayType)this.imageComboBoxEditApptStatus.EditValue;
		}

		private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Networking.OpenWebsiteAsync(App.ClickURL);
		}

		private void checkEditShowOnlySelectedUsers_CheckedChanged(object sender, EventArgs e)
		{
			this.checkedListBoxControlSelectedUsers.Enabled = this.checkEditShowOnlySelectedUsers.Checked;
		}

		

		/// <summary>
		/// The sender is cast to CheckEdit, so this handler assumes it is wired only to a CheckEdit
		/// control.
		/// </summary>
		private void chkMarkRead_CheckedChanged(object sender, EventArgs e)
		{
			this.spinEditEmailSeconds.Enabled = (sender as CheckEdit).Checked;
		}

		/// <summary>
		/// Opens the user editor modally for the acting user, with this form as its owner.
		/// </summary>
		private void linkLabelPhoneNumber_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			User user = App.Instance.GetActingUser();
			CreateUserView view = new CreateUserView(user, false);
			view.ShowDialog(this);
		}

		/// <summary>
		/// Restores the default layouts by deleting the saved layout XML files. It first removes
		/// the top-level *.xml files in the local user settings folder and sets
		/// DefaultLayoutRestored. It then removes every *.xml file, recursively, under the email
		/// layout folder relative to App.DataDir. Any failure, such as a missing folder, is only
		/// traced, and every step after the failing one is skipped.
		/// </summary>
		private void simpleButton1_Click(object sender, EventArgs e)
		{
			try
			{
				User user = App.Instance.GetActingUser();
				string settingsPath = App.Instance.GetLocalUserSettingsPath(user);

				var files = Directory.GetFiles(settingsPath, "*.xml", SearchOption.TopDirectoryOnly);
				foreach (string file in files)
				{
					File.Delete(file);
				}

				this.userLocalConfig.DefaultLayoutRestored = true;

				var layoutpath = Path.Combine(App.DataDir, @"..\email\" + user.OID + @"\config\layout\");
				var layoutfiles = Directory.GetFiles(layoutpath, "*.xml", SearchOption.AllDirectories);
				foreach (string file in layoutfiles)
				{
					File.Delete(file);
				}
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
			}
		}

		private void tabControlUserLocalConfig_SelectedPageChanging(object sender, TabPageChangingEventArgs e)
		{
		}

		/// <summary>
		/// Loads the Google tab the first time it is about to be shown. Without server sync or a
		/// server address, the controls are disabled and the help panel is shown instead.
		/// m_bXCGoogleLoaded stays false in that case, so the check runs again on every later
		/// visit. Errors, including the connect error raised by TestUserConsent, are shown in a
		/// message box. The page change itself is not cancelled.
		/// </summary>
		private void xtraTabControlXConfig_SelectedPageChanging(object sender, TabPageChangingEventArgs e)
		{
			try
			{
                if (e.Page == this.xtraTabPagePhoneGoogle && !m_bXCGoogleLoaded)
				{
					if (!App.Instance.CurrentLocalConfig.SyncWithServer || string.IsNullOrEmpty(App.Instance.CurrentLocalConfig.ServerAddress))
					{
						this.textEditXGAccount.Enabled = false;
						this.simpleButtonXGConnect.Enabled = false;
						this.simpleButtonXGDisconnect.Enabled = false;
						this.labelControl22.Enabled = false;
						this.panelGoogleHelp.Visible = true;
						this.textEditXGAccount.ReadOnly = true;
					}
					else
					{
						User currentUser = App.Instance.GetActingUser();
						LoadXCGoogleFromUser(currentUser);
					}
				}
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
				XtraMessageBox.Show(this, ex.Message, "Gartarel");
			}
		}

        /// <summary>
        /// Hides or shows the calendar, contact, sync-now and background-sync controls as a group.
        /// It is used to hide them when consent or folder loading fails.
        /// </summary>
        private void SetGoogleDetailControlsVisible(bool visible)
        {
            groupControlXGoogleCals.Visible = visible;
            groupControlXGoogleContacts.Visible = visible;
            groupControlXGoogleSyncNow.Visible = visible;
            checkEditGoogleBackgroundSync.Visible = visible;
            labelControlGoogleBackgroundInterval.Visible = visible;
            spinEditGoogleBackgroundSync.Visible = visible;
        }

        /// <summary>
        /// Fills the Google tab from the user's stored CSV configuration. The week combos get
        /// entries for 0 through 53 weeks at indexes 0 through 53, then "unlimited" at index 54.
        /// WeeksBefore and WeeksAfter are therefore list indexes, and 54 means unlimited.
        /// </summary>
        private void LoadXCGoogleFromUser(User p_user)
		{
			string sWeek = "";
			for (int i = 0; i <= 53; i++)
			{
				sWeek = i + " " + BLL.Resources.Strings.WEEKS;
				comboBoxEditXGStart.Properties.Items.Add(sWeek);
				comboBoxEditXGEnd.Properties.Items.Add(sWeek);
			}
			comboBoxEditXGStart.Properties.Items.Add(BLL.Resources.Strings.UNLIMITED_WEEKS);
			comboBoxEditXGEnd.Properties.Items.Add(BLL.Resources.Strings.UNLIMITED_WEEKS);

			// Load Appointment-Folders
			m_dtCalPim2Folders = new DataTable("XGCalPim2Folders");
			// Each row pairs a local folder's id and name with a Google folder id. The Google id
			// column stays empty until the stored pairs are applied below.
			m_dtCalPim2Folders.Columns.Add("GartarelFolderId", typeof(string));
			m_dtCalPim2Folders.Columns.Add("GartarelFolderName", typeof(string));
			m_dtCalPim2Folders.Columns.Add("GOOGLE_FOLDER_ID", typeof(string));
			// The handlers are attached before any rows exist. ColumnChanged ignores everything
			// until m_bXCGoogleLoaded is set at the end of this method, so filling the table does
			// not mark the mapping as changed.
			m_dtCalPim2Folders.ColumnChanged += new DataColumnChangeEventHandler(m_dtXXXPim2Folders_ColumnChanged);
			m_dtCalPim2Folders.ColumnChanging += new DataColumnChangeEventHandler(m_dtXXXPim2Folders_ColumnChanging);

			foreach (ApptFolder folder in App.Instance.GetApptFolders())
			{
				// Only folders owned by this user are offered. Calendar rows come from all
				// appointment folders, while contact rows come only from contact folders with
				// create and write rights.
				if (folder.Owner != null && folder.Owner.OID == p_user.OID)
				{
					DataRow row = m_dtCalPim2Folders.NewRow();
					row["GartarelFolderId"] = folder.OidString;
					row["GartarelFolderName"] = folder.ResourceDisplayName;
					m_dtCalPim2Folders.Rows.Add(row);
				}
			}
			gridControlGoogleApptFolders.DataSource = m_dtCalPim2Folders;

			// Load Address-Folders
			m_dtConPim2Folders = new DataTable("XGCalPim2Folders");
			m_dtConPim2Folders.Columns.Add("GartarelFolderId", typeof(string));
			m_dtConPim2Folders.Columns.Add("GartarelFolderName", typeof(string));
			m_dtConPim2Folders.Columns.Add("GOOGLE_FOLDER_ID", typeof(string));
			m_dtConPim2Folders.ColumnChanged += new DataColumnChangeEventHandler(m_dtXXXPim2Folders_ColumnChanged);
			m_dtConPim2Folders.ColumnChanging += new DataColumnChangeEventHandler(m_dtXXXPim2Folders_ColumnChanging);
			foreach (ContactFolder folder in App.Instance.GetContactFoldersWithCreateAndWriteRight())
			{
				if (folder.Owner != null && folder.Owner.OID == p_user.OID)
				{
					DataRow row = m_dtConPim2Folders.NewRow();
					row["GartarelFolderId"] = folder.OidString;
					row["GartarelFolderName"] = folder.ResourceDisplayName;
					m_dtConPim2Folders.Rows.Add(row);
				}
			}
			gridControlGoogleContFolders.DataSource = m_dtConPim2Folders;

			// Load Google Config
			BLL.GoogleUserConfig googleConfig = BLL.GoogleUserConfig.FromCSV(p_user.XConfigGoogle);
			this.checkEditGoogleBackgroundSync.Checked = googleConfig.DoBackgroundSync;
			this.spinEditGoogleBackgroundSync.Value = googleConfig.BackgroundSyncInterval;

			// With no stored configuration, only the week ranges are set. The account, the sync
			// check boxes and the folder mappings are left as they are.
			if (string.IsNullOrEmpty(p_user.XConfigGoogle))
			{
				// Default Values
				comboBoxEditXGStart.SelectedIndex = googleConfig.WeeksBefore;
				comboBoxEditXGEnd.SelectedIndex = googleConfig.WeeksAfter;
			}
			else
			{
				this.textEditXGAccount.Text = googleConfig.Account;

				this.checkEditGoogleDoAppts.Checked = googleConfig.SyncAppts;
				comboBoxEditXGStart.SelectedIndex = googleConfig.WeeksBefore;
				comboBoxEditXGEnd.SelectedIndex = googleConfig.WeeksAfter;

                // If the server does not report existing consent, the consent dialog is shown. A
                // declined or failed consent hides the details and returns before
                // m_bXCGoogleLoaded is set, so the tab loads again on the next visit.
                if (!this.TestUserConsent(p_user, googleConfig.Account))
                {
                    if (!GetUserConsent(p_user, googleConfig.Account))
                    {
                        SetGoogleDetailControlsVisible(false);
                        return;
                    }
                }

                // A failure to load the calendar folders aborts the same way. The result of the
                // later contact folder load is not checked.
                if (!LoadGoogleFolders(p_user, "APPT"))
                {
                    SetGoogleDetailControlsVisible(false);
                    return;
                }

				// The stored pairs look like "idA%%%g1$$$idB%%%g2", with pairs split on "$$$" and
				// local and Google ids split on "%%%". For that example, row idA gets g1 and row
				// idB gets g2. Ids with no matching row are skipped. Single quotes are doubled so
				// the id is read as a literal in the Select filter.
				string[] pairs = googleConfig.CalendarPairs.Split(new string[] { "$$$" }, StringSplitOptions.RemoveEmptyEntries);
				foreach (string pair in pairs)
				{
					string gartarel = pair.Substring(0, pair.IndexOf("%%%"));
					// The Google id is everything after the first "%%%", since three characters
					// are skipped past the local id.
					string google = pair.Substring(gartarel.Length + 3);
					DataRow[] srcrow = m_dtCalPim2Folders.Select(string.Format("GartarelFolderId = '{0}'", gartarel.Replace("'", "''"), google));
					if (srcrow.Length > 0)
					{
						// Assigning here runs the ColumnChanging duplicate check, so a Google id
						// already used by another row is replaced with DBNull.
						srcrow[0]["GOOGLE_FOLDER_ID"] = google;
					}
				}

				this.checkEditGoogleDoContacts.Checked = googleConfig.SyncContacts;
				LoadGoogleFolders(p_user, "CONTACT");

				pairs = googleConfig.ContactPairs.Split(new string[] { "$$$" }, StringSplitOptions.RemoveEmptyEntries);
				foreach (string pair in pairs)
				{
					string gartarel = pair.Substring(0, pair.IndexOf("%%%"));
					string google = pair.Substring(gartarel.Length + 3);
					DataRow[] srcrow = m_dtConPim2Folders.Select(string.Format("GartarelFolderId = '{0}'", gartarel.Replace("'", "''"), google));
					if (srcrow.Length > 0)
					{
						srcrow[0]["GOOGLE_FOLDER_ID"] = google;
					}
				}
			}
			m_bXCGoogleLoaded = true;
		}

		/// <summary>
		/// Asks the sync service on the configured server and port whether consent exists, sending
		/// the login, the password and the account text box content. The reply bytes are decoded as
		/// UTF-16, and an ok message means true. Any failure is traced and rethrown as a new
		/// exception carrying the localized connect error with the server address and port.
		/// </summary>
		private bool TestUserConsent(User p_user, string p_GoogleAccount)
		{
			try
			{
				Tracer.Instance.WriteLine("TestUserConsent(" + p_user.Login + ", " + p_GoogleAccount + ")", Tracer.MessageTypes.Debug);
				string url = string.Format("http://{0}:{1}/GoogleSyncService/Service.aspx?pimerouser={2}&pimeropass={3}&googleuser={4}&remoteHost={5}&command=TEST_USER_CONSENT&scopeStart={6}&scopeEnd={7}",
						BLL.App.Instance.CurrentLocalConfig.ServerAddress, BLL.App.Instance.CurrentLocalConfig.ServerGoogleSyncServicePort,
						System.Web.HttpUtility.UrlEncode(p_user.Login), System.Web.HttpUtility.UrlEncode(p_user.Password),
						System.Web.HttpUtility.UrlEncode(this.textEditXGAccount.Text), "TEST", -1, 1);
				WebClient wc = new System.Net.WebClient();
				byte[] bArr = wc.DownloadData(url);
				string sRet = Encoding.Unicode.GetString(bArr);
				Tracer.Instance.WriteLine("Response: " + sRet, Tracer.MessageTypes.Debug);

				return sRet.Contains("<MESSAGE>ok</MESSAGE>");
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, false);
				throw new Exception(string.Format(Resources.Strings.ERROR_GARTAREL_GOOGLE_CONNECT, App.Instance.CurrentLocalConfig.ServerAddress, App.Instance.CurrentLocalConfig.ServerGoogleSyncServicePort));
			}
		}

		/// <summary>
		/// Shows the consent dialog. On OK, it sends the dialog's token response with the
		/// STORE_USER_CONSENT command and returns whether the reply contains the ok message. A
		/// cancelled dialog returns false without any request. Network errors are not caught here,
		/// so they reach the caller.
		/// </summary>
		private bool GetUserConsent(User p_user, string p_GoogleAccount)
		{
			GoogleSyncGetUserConsent getConsentForm = new GoogleSyncGetUserConsent(p_GoogleAccount);
            if (getConsentForm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				Tracer.Instance.WriteLine("GetUserConsent(" + p_user.Login + ", " + p_GoogleAccount + ")", Tracer.MessageTypes.Debug);
				string url = string.Format("http://{0}:{1}/GoogleSyncService/Service.aspx?pimerouser={2}&pimeropass={3}&googleuser={4}&remoteHost={5}&command=STORE_USER_CONSENT&scopeStart={6}&scopeEnd={7}&tokenResponse={8}",
						BLL.App.Instance.CurrentLocalConfig.ServerAddress, BLL.App.Instance.CurrentLocalConfig.ServerGoogleSyncServicePort,
						System.Web.HttpUtility.UrlEncode(p_user.Login), System.Web.HttpUtility.UrlEncode(p_user.Password),
						System.Web.HttpUtility.UrlEncode(p_GoogleAccount), "TEST", -1, 1, System.Web.HttpUtility.UrlEncode(getConsentForm.TokenResponse));
				WebClient wc = new System.Net.WebClient();
				byte[] bArr = wc.DownloadData(url);
				string sRet = Encoding.Unicode.GetString(bArr);
				Tracer.Instance.WriteLine("Response: " + sRet, Tracer.MessageTypes.Debug);

				return sRet.Contains("<MESSAGE>ok</MESSAGE>");
			}
			return false;
		}

		/// <summary>
		/// Sends the DISCARD_USER_CONSENT command, built the same way as the other two requests.
		/// Unlike TestUserConsent, any failure is traced and reported as false instead of being
		/// thrown.
		/// </summary>
		private bool DiscardUserConsent(User p_user, string p_GoogleAccount)
		{
			try
			{
				Tracer.Instance.WriteLine("GetUserConsent(" + p_user.Login + ", " + p_GoogleAccount + ")", Tracer.MessageTypes.Debug);
				string url = string.Format("http://{0}:{1}/GoogleSyncService/Service.aspx?pimerouser={2}&pimeropass={3}&googleuser={4}&remoteHost={5}&command=DISCARD_USER_CONSENT&scopeStart={6}&scopeEnd={7}",
						BLL.App.Instance.CurrentLocalConfig.ServerAddress, BLL.App.Instance.CurrentLocalConfig.ServerGoogleSyncServicePort,
						System.Web.HttpUtility.UrlEncode(p_user.Login), System.Web.HttpUtility.UrlEncode(p_user.Password),
						System.Web.HttpUtility.UrlEncode(p_GoogleAccount), "TEST", -1, 1);
				WebClient wc = new System.Net.WebClient();
				byte[] bArr = wc.DownloadData(url);
				string sRet = Encoding.Unicode.GetString(bArr);
				Tracer.Instance.WriteLine("Response: " + sRet, Tracer.MessageTypes.Debug);

				return (sRet.Contains("<MESSAGE>ok</MESSAGE>"));
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, false);
				return false;
			}
		}

		/// <summary>
		/// Shared by both mapping tables. Before a Google id is stored, the table is searched for
		/// rows already holding that id. On a match, the user is told and the proposed value
		/// becomes DBNull. For example, if row A holds g7 and g7 is then chosen for row B, row B
		/// ends up empty.
		/// </summary>
		private void m_dtXXXPim2Folders_ColumnChanging(object sender, DataColumnChangeEventArgs e)
		{
			try
			{
				// Es darf einen Gartarel-Kalender nur mit einer Google-Kalender-ID geben!
				if (e.Column.ColumnName == "GOOGLE_FOLDER_ID")
				{
					if ((sender as DataTable).Select("GOOGLE_FOLDER_ID = '" + Convert.ToString(e.ProposedValue).Replace("'", "''") + "'").Length > 0)
					{
						MessageBox.Show(this, Resources.Strings.CONFIG_ONLY_ONE, Resources.Strings.CONFIG_ONLY_ONE_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Error);
						e.ProposedValue = System.DBNull.Value;
					}
				}
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
			}
		}

		/// <summary>
		/// Also shared by both tables. After loading has finished, any committed column change
		/// marks the Google mapping as changed, so SaveUserLocalConfigValues will save it.
		/// </summary>
		private void m_dtXXXPim2Folders_ColumnChanged(object sender, DataColumnChangeEventArgs e)
		{
			try
			{
				if (!this.m_bXCGoogleLoaded)
					return;
				m_bXCGoogleChanged = true;
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
			}
		}
	}
}
