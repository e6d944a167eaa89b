/*
 * Presents the user's local settings in a tabbed dialog and writes them back on demand. The
 * constructor keeps the UserLocalConfig object, the shared DefaultLookAndFeel and the bildIsOld
 * flag. The Load handler then copies each config value into its control, converting between stored
 * and displayed forms, such as milliseconds to seconds or a boolean to a combo index. Ok and Apply
 * both go through SaveAndApplySkin, which saves and then pushes the chosen skin to the shared look
 * and feel; Apply also raises ApplyButtonClickedHandler afterwards. The two time range combos
 * watch each other so that the end stays after the start.
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using BLL;
using BLL.Config;
using BLL.Trace;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraScheduler;

namespace Gartarel.Views
{
    /// <summary>
    /// Called when the user presses Apply, so the main window can take the changed settings at once.
    /// </summary>
    public delegate void ApplyButtonClicked();

    public partial class UserLocalConfigView : XtraForm
    {
		/// <summary>
		/// Holds the components created by InitializeComponent.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Source of every value shown on Load and the object that SaveUserLocalConfigValues writes
		/// to; the Skin that SaveAndApplySkin applies is read from it.
		/// </summary>
		private UserLocalConfig userLocalConfig;
		/// <summary>
		/// May be null, in which case SaveAndApplySkin saves the settings without changing the
		/// application skin.
		/// </summary>
		private DefaultLookAndFeel defaultLookAndFeel;
		private OpenFileDialog dlgSoundFile;

		// Gartarel folder to Google folder pairs of the Google page (appointments, contacts).
		private DataTable m_dtCalPim2Folders;
		private DataTable m_dtConPim2Folders;
		private bool m_bXCGoogleLoaded;
		private bool m_bXCGoogleChanged;

		/// <summary>
		/// Raised only by Apply, after the values are saved, so a subscriber reads the new
		/// settings; Ok never raises it.
		/// </summary>
		public event ApplyButtonClicked ApplyButtonClickedHandler;

		private DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit repositoryItemGridLookUpEditXGContacts;
		private DevExpress.XtraGrid.Views.Grid.GridView repositoryItemGridLookUpEdit1View;
		public DevExpress.XtraTab.XtraTabControl tabControlUserLocalConfig;
		private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
		private DevExpress.XtraEditors.GroupControl groupControl8;
		private DevExpress.XtraEditors.CheckEdit checkEditShowOnlySelectedUsers;
		private DevExpress.XtraEditors.CheckedListBoxControl checkedListBoxControlSelectedUsers;
		private DevExpress.XtraEditors.GroupControl groupControl1;
		private DevExpress.XtraEditors.SimpleButton simpleButton1;
		private DevExpress.XtraEditors.LabelControl labelControl8;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditSkin;
		private DevExpress.XtraEditors.GroupControl groupControl5;
		private DevExpress.XtraEditors.CheckEdit checkEditAutoLogin;
		private DevExpress.XtraEditors.CheckEdit checkEditStartMinimized;
		private DevExpress.XtraEditors.GroupControl groupControl2;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditLanguage;
		private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
		private DevExpress.XtraEditors.GroupControl groupControl10;
		private DevExpress.XtraEditors.LabelControl labelControl17;
		private DevExpress.XtraEditors.SpinEdit spinEditApptDuration;
		private DevExpress.XtraEditors.LabelControl labelControl16;
		private DevExpress.XtraEditors.CheckEdit checkEditApptReminder;
		private DevExpress.XtraEditors.CheckEdit checkEditApptPushReminder;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditDefaultReminder;
		private DevExpress.XtraEditors.LabelControl labelControl9;
		private DevExpress.XtraEditors.GroupControl groupControlSchedulerDisplayGroup;
		private DevExpress.XtraEditors.SimpleButton simpleButtonPlay;
		private DevExpress.XtraEditors.SimpleButton simpleButtonChosseSoundFile;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditReminderSound;
		private DevExpress.XtraEditors.CheckEdit checkEditPlayReminder;
		private DevExpress.XtraEditors.CheckEdit checkEditApptBGFolder;
		private DevExpress.XtraEditors.LabelControl labelControl15;
		private DevExpress.XtraEditors.LabelControl labelControl14;
		private DevExpress.XtraEditors.LabelControl labelControl13;
		private DevExpress.XtraEditors.ImageComboBoxEdit imageComboBoxEditApptStatus;
		private DevExpress.XtraEditors.ImageComboBoxEdit imageComboBoxEditApptAllDayStatus;
		private DevExpress.XtraEditors.ImageComboBoxEdit imageComboBoxEditDisplayTimeAs;
		private DevExpress.XtraEditors.CheckEdit checkEditShowEndTime;
		private DevExpress.XtraEditors.CheckEdit checkEditApptShadows;
		private DevExpress.XtraEditors.CheckEdit checkEditShowStartTime;
		private DevExpress.XtraEditors.CheckEdit checkEditApptShowPopup;
		private DevExpress.XtraEditors.CheckEdit checkEditApptLockItem;
		private DevExpress.XtraEditors.GroupControl groupControl3;
		private DevExpress.XtraEditors.LabelControl labelControl11;
		private DevExpress.XtraEditors.LabelControl labelControl10;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditTimeRangeStart;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditTimeRangeEnd;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditPartition;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		private DevExpress.XtraEditors.GroupControl groupControl4;
		private DevExpress.XtraEditors.LabelControl labelControl12;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditHolidays;
		private DevExpress.XtraEditors.CheckEdit checkEditHolidayEnable;
		private DevExpress.XtraTab.XtraTabPage xtraTabPageRssFeed;
		private DevExpress.XtraEditors.LabelControl labelControl6;
		private DevExpress.XtraEditors.LabelControl labelControl5;
		private DevExpress.XtraEditors.LabelControl labelControl4;
		private DevExpress.XtraEditors.SpinEdit spinEditRssItemCount;
		private DevExpress.XtraEditors.CheckEdit checkEditRssEnabled;
		private DevExpress.XtraEditors.TextEdit textEditRssUrl;
		private DevExpress.XtraEditors.SpinEdit spinEditRssUpdateIntervall;
		private DevExpress.XtraEditors.SimpleButton simpleButtonCheckRssUrl;
		public DevExpress.XtraTab.XtraTabPage xtraTabPageEmail;
		private DevExpress.XtraEditors.GroupControl groupControlFont;
		private DevExpress.XtraRichEdit.RichEditControl richEditControlHtmlFontExample;
		private DevExpress.XtraEditors.SpinEdit spinEditHtmlFontSize;
		private DevExpress.XtraEditors.FontEdit fontEditHtmlFontName;
		private DevExpress.XtraEditors.GroupControl grcLayoutCommon;
		private DevExpress.XtraEditors.CheckEdit chkShowColor;
		private DevExpress.XtraEditors.GroupControl grcFoldersView;
		private DevExpress.XtraEditors.CheckEdit chkGroupByDate;
		private DevExpress.XtraEditors.GroupControl grcDesign;
		private DevExpress.XtraEditors.CheckEdit chkShowAddress;
		private DevExpress.XtraEditors.SpinEdit spinEditEmailPreviewLines;
		private DevExpress.XtraEditors.LabelControl lblPreviewLines;
		private DevExpress.XtraEditors.GroupControl groupControlSignatures;
		private DevExpress.XtraEditors.SimpleButton btManageSigs;
		private DevExpress.XtraEditors.GroupControl groupControl12;
		private DevExpress.XtraEditors.SimpleButton simpleButtonDefaultClient;
		private DevExpress.XtraEditors.GroupControl groupControl6;
		private DevExpress.XtraEditors.CheckEdit chkSound;
		private DevExpress.XtraEditors.GroupControl groupControl9;
		private DevExpress.XtraEditors.LabelControl lblSeconds;
		private DevExpress.XtraEditors.SpinEdit spinEditEmailSeconds;
		private DevExpress.XtraEditors.CheckEdit chkMarkRead;
		public DevExpress.XtraTab.XtraTabPage xtraTabPageMobile;
		private System.Windows.Forms.LinkLabel linkLabelNotInFree;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditXConfigType;
		private DevExpress.XtraEditors.LabelControl labelControl21;
		private DevExpress.XtraTab.XtraTabControl xtraTabControlXConfig;
		private DevExpress.XtraTab.XtraTabPage xtraTabPagePhoneI;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private DevExpress.XtraEditors.LabelControl labelControl27;
		private DevExpress.XtraTab.XtraTabPage xtraTabPagePhoneGoogle;
		private DevExpress.XtraEditors.SimpleButton simpleButtonXGDisconnect;
		private DevExpress.XtraEditors.SpinEdit spinEditGoogleBackgroundSync;
		private DevExpress.XtraEditors.LabelControl labelControlGoogleBackgroundInterval;
		private DevExpress.XtraEditors.CheckEdit checkEditGoogleBackgroundSync;
		private System.Windows.Forms.Panel panelGoogleHelp;
		private DevExpress.XtraEditors.GroupControl groupControlHelp;
		private System.Windows.Forms.LinkLabel linkLabel2;
		private DevExpress.XtraEditors.LabelControl labelControl32;
		private DevExpress.XtraEditors.GroupControl groupControlXGoogleSyncNow;
		private DevExpress.XtraEditors.SimpleButton simpleButton_GoogleSync;
		private DevExpress.XtraEditors.LabelControl labelControlXGoogleOk;
		private DevExpress.XtraEditors.SimpleButton simpleButtonXGConnect;
		private DevExpress.XtraEditors.GroupControl groupControlXGoogleContacts;
		private DevExpress.XtraGrid.GridControl gridControlGoogleContFolders;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewContFolders;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn6;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn7;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn8;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView4;
		private DevExpress.XtraEditors.CheckEdit checkEditGoogleDoContacts;
		private DevExpress.XtraEditors.GroupControl groupControlXGoogleCals;
		private DevExpress.XtraEditors.CheckEdit checkEditGoogleDoAppts;
		private DevExpress.XtraGrid.GridControl gridControlGoogleApptFolders;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewGoogleApptFolders;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnXGApptPimId;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnXGApptPimName;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnXGApptGoogle;
		private DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit repositoryItemGridLookUpEditXGCals;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
		private DevExpress.XtraEditors.LabelControl labelControl26;
		private DevExpress.XtraEditors.LabelControl labelControl24;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditXGStart;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditXGEnd;
		private DevExpress.XtraEditors.LabelControl labelControl25;
		private DevExpress.XtraEditors.TextEdit textEditXGAccount;
		private DevExpress.XtraEditors.LabelControl labelControl22;
		private DevExpress.XtraTab.XtraTabPage xtraTabPageBB;
		private System.Windows.Forms.LinkLabel linkLabelBB;
		private DevExpress.XtraEditors.LabelControl labelControl33;
		private DevExpress.XtraTab.XtraTabPage tabChat;
		private DevExpress.XtraEditors.GroupControl groupControl17;
		private DevExpress.XtraEditors.LabelControl labelControl42;
		private DevExpress.XtraEditors.CheckedListBoxControl checkedListBoxControlBlockMsg;
		private DevExpress.XtraEditors.GroupControl groupControl16;
		private DevExpress.XtraEditors.CheckEdit checkEditDisableInstantMessaging;
		private DevExpress.XtraEditors.CheckEdit checkEditChatOpenPrivate;
		private DevExpress.XtraEditors.CheckEdit checkEditChatOpenPublic;
		private DevExpress.XtraEditors.LabelControl labelControl40;
		private DevExpress.XtraEditors.GroupControl groupControl15;
		private DevExpress.XtraEditors.ColorEdit colorEditSpeechBubble;
		private DevExpress.XtraEditors.LabelControl labelControl44;
		private DevExpress.XtraEditors.LabelControl labelControl41;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditChatSkin;
		private DevExpress.XtraEditors.GroupControl groupControl14;
		private DevExpress.XtraEditors.CheckEdit checkEditLoadOlderMessages;
		private DevExpress.XtraEditors.SimpleButton simpleButtonPlayIncMsgSound;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditLoadOlderMessages;
		private DevExpress.XtraEditors.SimpleButton simpleButtonChooseSoundFileChat;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditIncMsgSound;
		private DevExpress.XtraEditors.CheckEdit checkEditPlayIncMsg;
		private DevExpress.XtraEditors.LabelControl labelControl43;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditChatSendMsgSC;
		private DevExpress.XtraEditors.SimpleButton simpleButtonOk;
		private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
		private DevExpress.XtraEditors.SimpleButton simpleButtonApply;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider1;
		private System.Windows.Forms.TabPage tabPageScheme;
		private System.Windows.Forms.OpenFileDialog openFileDialogPicture;

		/// <summary>
		/// When true, Load disables the whole inner sync tab control and shows linkLabelNotInFree.
		/// It is set once in the constructor.
		/// </summary>
		private bool bildIsOld;

		/// <summary>
		/// The three values are stored before InitializeComponent, but no control is filled here.
		/// That happens in the Load handler, so the controls show the config as it stands when the
		/// form loads.
		/// </summary>
		public UserLocalConfigView(UserLocalConfig userLocalConfig, DefaultLookAndFeel defaultLookAndFeel, bool bildIsOld)
		{
			this.userLocalConfig = userLocalConfig;
			this.defaultLookAndFeel = defaultLookAndFeel;
			this.bildIsOld = bildIsOld;
			InitializeComponent();
		}

		/// <summary>
		/// Opens the dialog on the Google page of the mobile tab.
		/// </summary>
		public void GotoGoogleConfig()
		{
			// The outer tab is switched first so the mobile page is showing, then the inner page
			// is chosen within it. When bildIsOld is set, this page is still selected but its tab
			// control is disabled on Load.
			this.tabControlUserLocalConfig.SelectedTabPage = this.xtraTabPageMobile;
			this.xtraTabControlXConfig.SelectedTabPage = this.xtraTabPagePhoneGoogle;
		}

		/// <summary>
		/// Shows the values of userLocalConfig and the acting user; SaveUserLocalConfigValues writes them back.
		/// </summary>
		private void UserLocalConfigView_Load(object sender, EventArgs e)
		{
			// Any exception is traced as an error and the dialog still opens. Controls after the
			// failing assignment keep whatever state InitializeComponent gave them.
			try
			{
				// The old edition has no client and smartphone sync.
				this.linkLabelNotInFree.Visible = this.bildIsOld;
				this.xtraTabControlXConfig.Enabled = !this.bildIsOld;

				this.checkEditStartMinimized.Checked = this.userLocalConfig.StartMinimized;
				// Auto login is read from the login session, not from userLocalConfig; with no
				// session the box is unchecked.
				this.checkEditAutoLogin.Checked = App.LoginSession != null && App.LoginSession.AutoUserLogin;

				// The acting user is fetched once, before the loop, and is only used to leave that
				// user out of the block list.
				User currentUser = App.Instance.GetActingUser();
				this.checkEditShowOnlySelectedUsers.Checked = this.userLocalConfig.ShowOnlySelectedUsers;
				// The user list can be edited only while the show-only-selected option is on.
				this.checkedListBoxControlSelectedUsers.Enabled = this.userLocalConfig.ShowOnlySelectedUsers;
				// Both lists are cleared before they are refilled, so loading the form again does
				// not list any user twice.
				this.checkedListBoxControlSelectedUsers.Items.Clear();
				this.checkedListBoxControlBlockMsg.Items.Clear();
				foreach (User user in App.Instance.GetUsers())
				{
					// A user is pre-checked when its OID is a key in UsersShownInSelector.
					this.checkedListBoxControlSelectedUsers.Items.Add(new CheckedListBoxItem(user, this.userLocalConfig.UsersShownInSelector.ContainsKey(user.OID)));
					// The acting user is left out of the block list, so users never see themselves
					// there; with no acting user, every user is listed. BlockMessagesFromUsers is
					// looked up by the OID's string form, while UsersShownInSelector uses the OID
					// itself.
					if (currentUser == null || user.OID != currentUser.OID)
						this.checkedListBoxControlBlockMsg.Items.Add(new CheckedListBoxItem(user, this.userLocalConfig.BlockMessagesFromUsers.ContainsKey(user.OID.ToString())));
				}

				// Chat
				this.comboBoxEditChatSendMsgSC.SelectedIndex = this.userLocalConfig.ChatSendMsgWithReturn ? 1 : 0;
				this.checkEditDisableInstantMessaging.Checked = this.userLocalConfig.DisableInstantMessaging;
				this.checkEditChatOpenPrivate.Checked = this.userLocalConfig.OpenChatWinForPrivateMsg;
				this.checkEditChatOpenPublic.Checked = this.userLocalConfig.OpenChatWinForPublicMsg;
				// Only the exact skin name "Bright" selects item 1; any other value, including
				// null, selects item 0.
				this.comboBoxEditChatSkin.SelectedIndex = this.userLocalConfig.ChatSkin == "Bright" ? 1 : 0;
				this.checkEditPlayIncMsg.Checked = this.userLocalConfig.PlayIncomingMsgSound;
				// A custom sound file that is not yet in the combo is added before it is selected;
				// see SelectSoundFile.
				SelectSoundFile(this.comboBoxEditIncMsgSound, this.userLocalConfig.IncomingMsgSoundFile);
				this.checkEditLoadOlderMessages.Checked = this.userLocalConfig.LoadMessageHistory;
				// The stored history range is the combo index itself, with no conversion.
				this.comboBoxEditLoadOlderMessages.SelectedIndex = this.userLocalConfig.LoadHistoryRange;
				this.colorEditSpeechBubble.Color = this.userLocalConfig.SpeechBubbleColor;

				// Appointments
				if (CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern.Contains("t"))
					FillComboBoxEditStartEnd_12H();
				else
					FillComboBoxEditStartEnd_24H();
				// The combo is filled in 12-hour or 24-hour form before the stored indexes are
				// applied, because an index only has meaning once the items exist. The form is
				// chosen by whether the culture's short time pattern contains "t", the AM/PM
				// designator. Setting the start index here runs the start handler, which may move
				// the end.
				this.comboBoxEditTimeRangeStart.SelectedIndex = this.userLocalConfig.SchedulerStartTimeIndex;
				// The end is then set to its stored value, and its own handler may move the start
				// back so the end is still after the start.
				this.comboBoxEditTimeRangeEnd.SelectedIndex = this.userLocalConfig.SchedulerEndTimeIndex;
				this.comboBoxEditPartition.SelectedIndex = this.userLocalConfig.SelectedPartitionIndex;
				this.checkEditApptShowPopup.Checked = this.userLocalConfig.ShowPopup;
				this.checkEditApptReminder.Checked = this.userLocalConfig.DefaultReminder;
				this.checkEditApptPushReminder.Checked = this.userLocalConfig.DefaultReminderPush;
				this.comboBoxEditDefaultReminder.SelectedIndex = this.userLocalConfig.DefaultReminderIndex;
				// The reminder interval and the push option are enabled only when a default
				// reminder is on, matching the check box above.
				this.comboBoxEditDefaultReminder.Enabled = this.userLocalConfig.DefaultReminder;
				this.checkEditApptPushReminder.Enabled = this.userLocalConfig.DefaultReminder;
				this.checkEditApptLockItem.Checked = this.userLocalConfig.ApptLocked;
				// The three image combos are selected by value through EditValue, not by index.
				this.imageComboBoxEditApptStatus.EditValue = this.userLocalConfig.ApptDisplayType;
				this.imageComboBoxEditApptAllDayStatus.EditValue = this.userLocalConfig.AllDayApptDisplayType;
				this.imageComboBoxEditDisplayTimeAs.EditValue = this.userLocalConfig.TimeDisplayType;
				this.checkEditApptShadows.Checked = this.userLocalConfig.ShowApptShadows;
				this.spinEditApptDuration.Value = this.userLocalConfig.DefaultApptDuration;
				this.checkEditApptBGFolder.Checked = this.userLocalConfig.ApptBGIsFolder;
				// Any visibility other than Never checks the box, so the box does not show which
				// of the other values is stored.
				this.checkEditShowStartTime.Checked = this.userLocalConfig.ShowStartTime != AppointmentTimeVisibility.Never;
				this.checkEditShowEndTime.Checked = this.userLocalConfig.ShowEndTime != AppointmentTimeVisibility.Never;

				// Holidays
				this.checkEditHolidayEnable.Checked = this.userLocalConfig.enableHolidays;
				this.comboBoxEditHolidays.SelectedItem = this.userLocalConfig.HolidayCountry;

				this.checkEditPlayReminder.Checked = this.userLocalConfig.PlayReminderSound;
				SelectSoundFile(this.comboBoxEditReminderSound, this.userLocalConfig.ReminderSoundFile);

				// If the stored skin name is not among the items, SelectedIndex stays at -1 and
				// the first skin is selected instead.
				this.comboBoxEditSkin.SelectedItem = this.userLocalConfig.Skin;
				if (this.comboBoxEditSkin.SelectedIndex < 0)
					this.comboBoxEditSkin.SelectedIndex = 0;
				this.comboBoxEditLanguage.SelectedIndex = this.userLocalConfig.LanguageIndex;

				this.checkEditRssEnabled.Checked = this.userLocalConfig.RssEnabled;
				this.textEditRssUrl.Text = this.userLocalConfig.RssUrl;
				this.spinEditRssUpdateIntervall.Value = this.userLocalConfig.RssUpdateIntervall;
				this.spinEditRssItemCount.Value = this.userLocalConfig.RssItemCount;

				// E-mail: a mark-as-read time of -1 means off, 100 ms stands for 0 seconds.
				this.chkMarkRead.Checked = this.userLocalConfig.EmailMarkAsReadTime >= 0;
				// The seconds box follows the check box, so it stays disabled while marking as
				// read is off.
				this.spinEditEmailSeconds.Enabled = this.chkMarkRead.Checked;
				// Values above 100 are whole milliseconds shown as seconds with integer division:
				// 5000 shows 5 and 2500 shows 2. A value of 100 or less, including -1 for off,
				// shows 0.
				this.spinEditEmailSeconds.Value = this.userLocalConfig.EmailMarkAsReadTime > 100 ? this.userLocalConfig.EmailMarkAsReadTime / 1000 : 0;
				this.chkSound.Checked = this.userLocalConfig.EmailPlaySound;
				// A negative preview line count is shown as 0.
				this.spinEditEmailPreviewLines.Value = this.userLocalConfig.EmailPreviewLines < 0 ? 0 : this.userLocalConfig.EmailPreviewLines;
				this.chkShowAddress.Checked = this.userLocalConfig.EmailShowAddress;
				// Two settings are stored in negated form, so these boxes show the inverse of
				// EmailNotGroupByDate and EmailNotShowColors.
				this.chkGroupByDate.Checked = !this.userLocalConfig.EmailNotGroupByDate;
				this.chkShowColor.Checked = !this.userLocalConfig.EmailNotShowColors;
				this.fontEditHtmlFontName.EditValue = this.userLocalConfig.HtmlFontName;
				// The font size is cast to decimal because SpinEdit.Value is a decimal.
				this.spinEditHtmlFontSize.Value = (decimal)this.userLocalConfig.HtmlFontSize;
			}
			catch (Exception ex)
			{
				// The full exception text, including the stack trace, is written to the tracer.
				Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
			}
		}

		/// <summary>
		/// Item 0 of a sound combo is the built-in sound; a file of the user's own is added after it.
		/// </summary>
		private static void SelectSoundFile(ComboBoxEdit comboBox, string soundFile)
		{
			// Null and empty both mean the built-in sound at item 0.
			if (string.IsNullOrEmpty(soundFile))
			{
				comboBox.SelectedIndex = 0;
				return;
			}
			// The Contains check keeps a file from being listed twice when the same combo is
			// filled again or holds the same file already.
			if (comboBox.Properties.Items.Contains(soundFile) == false)
				comboBox.Properties.Items.Add(soundFile);
			// Selecting by item finds the entry that was either present already or just added.
			comboBox.SelectedItem = soundFile;
		}

		/// <summary>
		/// When the start moves onto or past the end, the end moves to one slot after the start,
		/// capped at the last item. For example, with 24 items, start 23 and end 5 give end min(24,
		/// 23) = 23. That change runs the end handler, which sees end 23 &lt;= start 23 and sets
		/// start to 22; the start handler then finds 22 &lt; 23 and stops. Nothing happens while
		/// the end has no selection.
		/// </summary>
		private void comboBoxEditTimeRangeStart_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The visible range must end after it starts.
			if (this.comboBoxEditTimeRangeEnd.SelectedIndex >= 0 && this.comboBoxEditTimeRangeStart.SelectedIndex >= this.comboBoxEditTimeRangeEnd.SelectedIndex)
				this.comboBoxEditTimeRangeEnd.SelectedIndex = Math.Min(this.comboBoxEditTimeRangeStart.SelectedIndex + 1, this.comboBoxEditTimeRangeEnd.Properties.Items.Count - 1);
		}

		/// <summary>
		/// The mirror rule: when the end moves onto or before the start, the start moves to one
		/// slot before it, but not below 0. For example, setting the end to 0 sets the start to
		/// max(-1, 0) = 0, and the start handler then pushes the end to 1. Nothing happens while
		/// the start has no selection.
		/// </summary>
		private void comboBoxEditTimeRangeEnd_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.comboBoxEditTimeRangeStart.SelectedIndex >= 0 && this.comboBoxEditTimeRangeEnd.SelectedIndex <= this.comboBoxEditTimeRangeStart.SelectedIndex)
				this.comboBoxEditTimeRangeStart.SelectedIndex = Math.Max(this.comboBoxEditTimeRangeEnd.SelectedIndex - 1, 0);
		}

		private void simpleButtonOk_Click(object sender, EventArgs e)
		{
			// Ok saves and applies the skin but does not raise ApplyButtonClickedHandler.
			SaveAndApplySkin();
		}

		private void simpleButtonApply_Click(object sender, EventArgs e)
		{
			SaveAndApplySkin();
			// Raised only after saving, so subscribers read the new values; it is skipped when
			// nobody has subscribed.
			if (ApplyButtonClickedHandler != null)
				ApplyButtonClickedHandler();
		}

		private void SaveAndApplySkin()
		{
			// Saving runs first, so the Skin read below holds whatever the save wrote.
			SaveUserLocalConfigValues();
			// With no shared look and feel, the settings are saved but the skin on screen is left
			// unchanged.
			if (this.defaultLookAndFeel != null)
				this.defaultLookAndFeel.LookAndFeel.SkinName = this.userLocalConfig.Skin;
		}

		private void simpleButtonCancel_Click(object sender, EventArgs e)
		{
			// Cancel only closes the form; values saved earlier with Apply stay saved.
			this.Close();
		}
    }
}
