#region usings

using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

#endregion

namespace Gartarel.Views
	{
	public partial class UserLocalConfigView : XtraForm
		{
		#region Designer

		/// <summary>
		/// Designer-generated layout for the settings dialog. Every BeginInit and SuspendLayout
		/// below is paired with an EndInit or ResumeLayout near the end of the method. A control
		/// added without its pair keeps batching changes and never finishes initialising.
		/// </summary>
		private void InitializeComponent ( )
			{
			// Position, size, text and most captions come from this resource manager rather than
			// from code. A localized resource set therefore replaces them for the current UI
			// culture, and a layout change has to be made in the resource file as well.
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager ( typeof ( UserLocalConfigView ) );
			this.repositoryItemGridLookUpEditXGContacts = new DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit ( );
			this.repositoryItemGridLookUpEdit1View = new DevExpress.XtraGrid.Views.Grid.GridView ( );
			this.tabControlUserLocalConfig = new DevExpress.XtraTab.XtraTabControl ( );
			this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage ( );
			this.groupControl8 = new DevExpress.XtraEditors.GroupControl ( );
			this.checkEditShowOnlySelectedUsers = new DevExpress.XtraEditors.CheckEdit ( );
			this.checkedListBoxControlSelectedUsers = new DevExpress.XtraEditors.CheckedListBoxControl ( );
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl ( );
			this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton ( );
			this.labelControl8 = new DevExpress.XtraEditors.LabelControl ( );
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl ( );
			this.comboBoxEditSkin = new DevExpress.XtraEditors.ComboBoxEdit ( );
			this.groupControl5 = new DevExpress.XtraEditors.GroupControl ( );
			this.checkEditAutoLogin = new DevExpress.XtraEditors.CheckEdit ( );
			this.checkEditStartMinimized = new DevExpress.XtraEditors.CheckEdit ( );
			this.groupControl2 = new DevExpress.XtraEditors.GroupControl ( );
			this.comboBoxEditLanguage = new DevExpress.XtraEditors.ComboBoxEdit ( );
			this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage ( );
			this.groupControl10 = new DevExpress.XtraEditors.GroupControl ( );
			this.labelControl17 = new DevExpress.XtraEditors.LabelControl ( );
			this.spinEditApptDuration = new DevExpress.XtraEditors.SpinEdit ( );
			this.labelControl16 = new DevExpress.XtraEditors.LabelControl ( );
			this.checkEditApptReminder = new DevExpress.XtraEditors.CheckEdit ( );
			this.checkEditApptPushReminder = new DevExpress.XtraEditors.CheckEdit ( );
			this.comboBoxEditDefaultReminder = new DevExpress.XtraEditors.ComboBoxEdit ( );
			this.labelControl9 = new DevExpress.XtraEditors.LabelControl ( );
			this.groupControlSchedulerDisplayGroup = new DevExpress.XtraEditors.GroupControl ( );
			this.simpleButtonPlay = new DevExpress.XtraEditors.SimpleButton ( );
			this.simpleButtonChosseSoundFile = new DevExpress.XtraEditors.SimpleButton ( );
			this.comboBoxEditReminderSound = new DevExpress.XtraEditors.ComboBoxEdit ( );
			this.checkEditPlayReminder = new DevExpress.XtraEditors.CheckEdit ( );
			this.checkEditApptBGFolder = new DevExpress.XtraEditors.CheckEdit ( );
			this.labelControl15 = new DevExpress.XtraEditors.LabelControl ( );
			this.labelControl14 = new DevExpress.XtraEditors.LabelControl ( );
			this.labelControl13 = new DevExpress.XtraEditors.LabelControl ( );
			this.imageComboBoxEditApptStatus = new DevExpress.XtraEditors.ImageComboBoxEdit ( );
			this.imageComboBoxEditApptAllDayStatus = new DevExpress.XtraEditors.ImageComboBoxEdit ( );
			this.imageComboBoxEditDisplayTimeAs = new DevExpress.XtraEditors.ImageComboBoxEdit ( );
			this.checkEditShowEndTime = new DevExpress.XtraEditors.CheckEdit ( );
			this.checkEditApptShadows = new DevExpress.XtraEditors.CheckEdit ( );
			this.checkEditShowStartTime = new DevExpress.XtraEditors.CheckEdit ( );
			this.checkEditApptShowPopup = new DevExpress.XtraEditors.CheckEdit ( );
			this.checkEditApptLockItem = new DevExpress.XtraEditors.CheckEdit ( );
			this.groupControl3 = new DevExpress.XtraEditors.GroupControl ( );
			this.labelControl11 = new DevExpress.XtraEditors.LabelControl ( );
			this.labelControl10 = new DevExpress.XtraEditors.LabelControl ( );
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl ( );
			this.comboBoxEditTimeRangeStart = new DevExpress.XtraEditors.ComboBoxEdit ( );
			this.comboBoxEditTimeRangeEnd = new DevExpress.XtraEditors.ComboBoxEdit ( );
			this.comboBoxEditPartition = new DevExpress.XtraEditors.ComboBoxEdit ( );
			this.labelControl3 = new DevExpress.XtraEditors.LabelControl ( );
			this.groupControl4 = new DevExpress.XtraEditors.GroupControl ( );
			this.labelControl12 = new DevExpress.XtraEditors.LabelControl ( );
			this.comboBoxEditHolidays = new DevExpress.XtraEditors.ComboBoxEdit ( );
			this.checkEditHolidayEnable = new DevExpress.XtraEditors.CheckEdit ( );
			this.xtraTabPageRssFeed = new DevExpress.XtraTab.XtraTabPage ( );
			this.labelControl6 = new DevExpress.XtraEditors.LabelControl ( );
			this.labelControl5 = new DevExpress.XtraEditors.LabelControl ( );
			this.labelControl4 = new DevExpress.XtraEditors.LabelControl ( );
			this.spinEditRssItemCount = new DevExpress.XtraEditors.SpinEdit ( );
			this.checkEditRssEnabled = new DevExpress.XtraEditors.CheckEdit ( );
			this.textEditRssUrl = new DevExpress.XtraEditors.TextEdit ( );
			this.spinEditRssUpdateIntervall = new DevExpress.XtraEditors.SpinEdit ( );
			this.simpleButtonCheckRssUrl = new DevExpress.XtraEditors.SimpleButton ( );
			this.xtraTabPageEmail = new DevExpress.XtraTab.XtraTabPage ( );
			this.groupControlFont = new DevExpress.XtraEditors.GroupControl ( );
			this.richEditControlHtmlFontExample = new DevExpress.XtraRichEdit.RichEditControl ( );
			this.spinEditHtmlFontSize = new DevExpress.XtraEditors.SpinEdit ( );
			this.fontEditHtmlFontName = new DevExpress.XtraEditors.FontEdit ( );
			this.grcLayoutCommon = new DevExpress.XtraEditors.GroupControl ( );
			this.chkShowColor = new DevExpress.XtraEditors.CheckEdit ( );
			this.grcFoldersView = new DevExpress.XtraEditors.GroupControl ( );
			this.chkGroupByDate = new DevExpress.XtraEditors.CheckEdit ( );
			this.grcDesign = new DevExpress.XtraEditors.GroupControl ( );
			this.chkShowAddress = new DevExpress.XtraEditors.CheckEdit ( );
			this.spinEditEmailPreviewLines = new DevExpress.XtraEditors.SpinEdit ( );
			this.lblPreviewLines = new DevExpress.XtraEditors.LabelControl ( );
			this.groupControlSignatures = new DevExpress.XtraEditors.GroupControl ( );
			this.btManageSigs = new DevExpress.XtraEditors.SimpleButton ( );
			this.groupControl12 = new DevExpress.XtraEditors.GroupControl ( );
			this.simpleButtonDefaultClient = new DevExpress.XtraEditors.SimpleButton ( );
			this.groupControl6 = new DevExpress.XtraEditors.GroupControl ( );
			this.chkSound = new DevExpress.XtraEditors.CheckEdit ( );
			this.groupControl9 = new DevExpress.XtraEditors.GroupControl ( );
			this.lblSeconds = new DevExpress.XtraEditors.LabelControl ( );
			this.spinEditEmailSeconds = new DevExpress.XtraEditors.SpinEdit ( );
			this.chkMarkRead = new DevExpress.XtraEditors.CheckEdit ( );
			this.xtraTabPageMobile = new DevExpress.XtraTab.XtraTabPage ( );
			this.linkLabelNotInFree = new System.Windows.Forms.LinkLabel ( );
			this.comboBoxEditXConfigType = new DevExpress.XtraEditors.ComboBoxEdit ( );
			this.labelControl21 = new DevExpress.XtraEditors.LabelControl ( );
			this.xtraTabControlXConfig = new DevExpress.XtraTab.XtraTabControl ( );
			this.xtraTabPagePhoneI = new DevExpress.XtraTab.XtraTabPage ( );
			this.linkLabel1 = new System.Windows.Forms.LinkLabel ( );
			this.labelControl27 = new DevExpress.XtraEditors.LabelControl ( );
			this.xtraTabPagePhoneGoogle = new DevExpress.XtraTab.XtraTabPage ( );
			this.simpleButtonXGDisconnect = new DevExpress.XtraEditors.SimpleButton ( );
			this.spinEditGoogleBackgroundSync = new DevExpress.XtraEditors.SpinEdit ( );
			this.labelControlGoogleBackgroundInterval = new DevExpress.XtraEditors.LabelControl ( );
			this.checkEditGoogleBackgroundSync = new DevExpress.XtraEditors.CheckEdit ( );
			this.panelGoogleHelp = new System.Windows.Forms.Panel ( );
			this.groupControlHelp = new DevExpress.XtraEditors.GroupControl ( );
			this.linkLabel2 = new System.Windows.Forms.LinkLabel ( );
			this.labelControl32 = new DevExpress.XtraEditors.LabelControl ( );
			this.groupControlXGoogleSyncNow = new DevExpress.XtraEditors.GroupControl ( );
			this.simpleButton_GoogleSync = new DevExpress.XtraEditors.SimpleButton ( );
			this.labelControlXGoogleOk = new DevExpress.XtraEditors.LabelControl ( );
			this.simpleButtonXGConnect = new DevExpress.XtraEditors.SimpleButton ( );
			this.groupControlXGoogleContacts = new DevExpress.XtraEditors.GroupControl ( );
			this.gridControlGoogleContFolders = new DevExpress.XtraGrid.GridControl ( );
			this.gridViewContFolders = new DevExpress.XtraGrid.Views.Grid.GridView ( );
			this.gridColumn6 = new DevExpress.XtraGrid.Columns.GridColumn ( );
			this.gridColumn7 = new DevExpress.XtraGrid.Columns.GridColumn ( );
			this.gridColumn8 = new DevExpress.XtraGrid.Columns.GridColumn ( );
			this.gridView4 = new DevExpress.XtraGrid.Views.Grid.GridView ( );
			this.checkEditGoogleDoContacts = new DevExpress.XtraEditors.CheckEdit ( );
			this.groupControlXGoogleCals = new DevExpress.XtraEditors.GroupControl ( );
			this.checkEditGoogleDoAppts = new DevExpress.XtraEditors.CheckEdit ( );
			this.gridControlGoogleApptFolders = new DevExpress.XtraGrid.GridControl ( );
			this.gridViewGoogleApptFolders = new DevExpress.XtraGrid.Views.Grid.GridView ( );
			this.gridColumnXGApptPimId = new DevExpress.XtraGrid.Columns.GridColumn ( );
			this.gridColumnXGApptPimName = new DevExpress.XtraGrid.Columns.GridColumn ( );
			this.gridColumnXGApptGoogle = new DevExpress.XtraGrid.Columns.GridColumn ( );
			this.repositoryItemGridLookUpEditXGCals = new DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit ( );
			this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView ( );
			this.labelControl26 = new DevExpress.XtraEditors.LabelControl ( );
			this.labelControl24 = new DevExpress.XtraEditors.LabelControl ( );
			this.comboBoxEditXGStart = new DevExpress.XtraEditors.ComboBoxEdit ( );
			this.comboBoxEditXGEnd = new DevExpress.XtraEditors.ComboBoxEdit ( );
			this.labelControl25 = new DevExpress.XtraEditors.LabelControl ( );
			this.textEditXGAccount = new DevExpress.XtraEditors.TextEdit ( );
			this.labelControl22 = new DevExpress.XtraEditors.LabelControl ( );
			this.xtraTabPageBB = new DevExpress.XtraTab.XtraTabPage ( );
			this.linkLabelBB = new System.Windows.Forms.LinkLabel ( );
			this.labelControl33 = new DevExpress.XtraEditors.LabelControl ( );
			this.tabChat = new DevExpress.XtraTab.XtraTabPage ( );
			this.groupControl17 = new DevExpress.XtraEditors.GroupControl ( );
			this.labelControl42 = new DevExpress.XtraEditors.LabelControl ( );
			this.checkedListBoxControlBlockMsg = new DevExpress.XtraEditors.CheckedListBoxControl ( );
			this.groupControl16 = new DevExpress.XtraEditors.GroupControl ( );
			this.checkEditDisableInstantMessaging = new DevExpress.XtraEditors.CheckEdit ( );
			this.checkEditChatOpenPrivate = new DevExpress.XtraEditors.CheckEdit ( );
			this.checkEditChatOpenPublic = new DevExpress.XtraEditors.CheckEdit ( );
			this.labelControl40 = new DevExpress.XtraEditors.LabelControl ( );
			this.groupControl15 = new DevExpress.XtraEditors.GroupControl ( );
			this.colorEditSpeechBubble = new DevExpress.XtraEditors.ColorEdit ( );
			this.labelControl44 = new DevExpress.XtraEditors.LabelControl ( );
			this.labelControl41 = new DevExpress.XtraEditors.LabelControl ( );
			this.comboBoxEditChatSkin = new DevExpress.XtraEditors.ComboBoxEdit ( );
			this.groupControl14 = new DevExpress.XtraEditors.GroupControl ( );
			this.checkEditLoadOlderMessages = new DevExpress.XtraEditors.CheckEdit ( );
			this.simpleButtonPlayIncMsgSound = new DevExpress.XtraEditors.SimpleButton ( );
			this.comboBoxEditLoadOlderMessages = new DevExpress.XtraEditors.ComboBoxEdit ( );
			this.simpleButtonChooseSoundFileChat = new DevExpress.XtraEditors.SimpleButton ( );
			this.comboBoxEditIncMsgSound = new DevExpress.XtraEditors.ComboBoxEdit ( );
			this.checkEditPlayIncMsg = new DevExpress.XtraEditors.CheckEdit ( );
			this.labelControl43 = new DevExpress.XtraEditors.LabelControl ( );
			this.comboBoxEditChatSendMsgSC = new DevExpress.XtraEditors.ComboBoxEdit ( );
			this.simpleButtonOk = new DevExpress.XtraEditors.SimpleButton ( );
			this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton ( );
			this.simpleButtonApply = new DevExpress.XtraEditors.SimpleButton ( );
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog ( );
			this.dxErrorProvider1 = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider ( );
			this.tabPageScheme = new System.Windows.Forms.TabPage ( );
			this.openFileDialogPicture = new System.Windows.Forms.OpenFileDialog ( );
			( (System.ComponentModel.ISupportInitialize) ( this.repositoryItemGridLookUpEditXGContacts ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.repositoryItemGridLookUpEdit1View ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.tabControlUserLocalConfig ) ).BeginInit ( );
			// Layout is suspended on every container before children are added. Otherwise each
			// Controls.Add and ApplyResources call would trigger its own layout pass.
			this.tabControlUserLocalConfig.SuspendLayout ( );
			this.xtraTabPage1.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl8 ) ).BeginInit ( );
			this.groupControl8.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditShowOnlySelectedUsers.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkedListBoxControlSelectedUsers ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl1 ) ).BeginInit ( );
			this.groupControl1.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditSkin.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl5 ) ).BeginInit ( );
			this.groupControl5.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditAutoLogin.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditStartMinimized.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl2 ) ).BeginInit ( );
			this.groupControl2.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditLanguage.Properties ) ).BeginInit ( );
			this.xtraTabPage2.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl10 ) ).BeginInit ( );
			this.groupControl10.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.spinEditApptDuration.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditApptReminder.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditApptPushReminder.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditDefaultReminder.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControlSchedulerDisplayGroup ) ).BeginInit ( );
			this.groupControlSchedulerDisplayGroup.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditReminderSound.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditPlayReminder.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditApptBGFolder.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.imageComboBoxEditApptStatus.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.imageComboBoxEditApptAllDayStatus.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.imageComboBoxEditDisplayTimeAs.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditShowEndTime.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditApptShadows.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditShowStartTime.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditApptShowPopup.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditApptLockItem.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl3 ) ).BeginInit ( );
			this.groupControl3.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditTimeRangeStart.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditTimeRangeEnd.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditPartition.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl4 ) ).BeginInit ( );
			this.groupControl4.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditHolidays.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditHolidayEnable.Properties ) ).BeginInit ( );
			this.xtraTabPageRssFeed.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.spinEditRssItemCount.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditRssEnabled.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.textEditRssUrl.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.spinEditRssUpdateIntervall.Properties ) ).BeginInit ( );
			this.xtraTabPageEmail.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControlFont ) ).BeginInit ( );
			this.groupControlFont.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.spinEditHtmlFontSize.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.fontEditHtmlFontName.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.grcLayoutCommon ) ).BeginInit ( );
			this.grcLayoutCommon.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.chkShowColor.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.grcFoldersView ) ).BeginInit ( );
			this.grcFoldersView.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.chkGroupByDate.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.grcDesign ) ).BeginInit ( );
			this.grcDesign.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.chkShowAddress.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.spinEditEmailPreviewLines.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControlSignatures ) ).BeginInit ( );
			this.groupControlSignatures.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl12 ) ).BeginInit ( );
			this.groupControl12.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl6 ) ).BeginInit ( );
			this.groupControl6.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.chkSound.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl9 ) ).BeginInit ( );
			this.groupControl9.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.spinEditEmailSeconds.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.chkMarkRead.Properties ) ).BeginInit ( );
			this.xtraTabPageMobile.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditXConfigType.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.xtraTabControlXConfig ) ).BeginInit ( );
			this.xtraTabControlXConfig.SuspendLayout ( );
			this.xtraTabPagePhoneI.SuspendLayout ( );
			this.xtraTabPagePhoneGoogle.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.spinEditGoogleBackgroundSync.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditGoogleBackgroundSync.Properties ) ).BeginInit ( );
			this.panelGoogleHelp.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControlHelp ) ).BeginInit ( );
			this.groupControlHelp.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControlXGoogleSyncNow ) ).BeginInit ( );
			this.groupControlXGoogleSyncNow.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControlXGoogleContacts ) ).BeginInit ( );
			this.groupControlXGoogleContacts.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.gridControlGoogleContFolders ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.gridViewContFolders ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.gridView4 ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditGoogleDoContacts.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControlXGoogleCals ) ).BeginInit ( );
			this.groupControlXGoogleCals.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditGoogleDoAppts.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.gridControlGoogleApptFolders ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.gridViewGoogleApptFolders ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.repositoryItemGridLookUpEditXGCals ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.gridView2 ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditXGStart.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditXGEnd.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.textEditXGAccount.Properties ) ).BeginInit ( );
			this.xtraTabPageBB.SuspendLayout ( );
			this.tabChat.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl17 ) ).BeginInit ( );
			this.groupControl17.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkedListBoxControlBlockMsg ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl16 ) ).BeginInit ( );
			this.groupControl16.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditDisableInstantMessaging.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditChatOpenPrivate.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditChatOpenPublic.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl15 ) ).BeginInit ( );
			this.groupControl15.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.colorEditSpeechBubble.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditChatSkin.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl14 ) ).BeginInit ( );
			this.groupControl14.SuspendLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditLoadOlderMessages.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditLoadOlderMessages.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditIncMsgSound.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditPlayIncMsg.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditChatSendMsgSC.Properties ) ).BeginInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.dxErrorProvider1 ) ).BeginInit ( );
			// The form itself is suspended last and resumed last (at the end of the method), so
			// the whole dialog is laid out once.
			this.SuspendLayout ( );
			// 
			// repositoryItemGridLookUpEditXGContacts
			// 
			this.repositoryItemGridLookUpEditXGContacts.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFitResizePopup;
			// The dropdown button kind is read from resources and cast to ButtonPredefines. The
			// resource entry must hold a value of that enum, or the cast throws while the form is
			// being built.
			this.repositoryItemGridLookUpEditXGContacts.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( (DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject ( "repositoryItemGridLookUpEditXGContacts.Buttons" ) ) } );
			this.repositoryItemGridLookUpEditXGContacts.Name = "repositoryItemGridLookUpEditXGContacts";
			resources.ApplyResources ( this.repositoryItemGridLookUpEditXGContacts, "repositoryItemGridLookUpEditXGContacts" );
			this.repositoryItemGridLookUpEditXGContacts.PopupSizeable = false;
			this.repositoryItemGridLookUpEditXGContacts.ShowFooter = false;
			// The contacts lookup and the calendars lookup both use this single popup grid view. A
			// column or option set on it shows up in both dropdowns.
			this.repositoryItemGridLookUpEditXGContacts.View = this.repositoryItemGridLookUpEdit1View;
			// 
			// repositoryItemGridLookUpEdit1View
			// 
			this.repositoryItemGridLookUpEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
			this.repositoryItemGridLookUpEdit1View.Name = "repositoryItemGridLookUpEdit1View";
			this.repositoryItemGridLookUpEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
			// The popup shows no headers, group panel or row indicator, so only the cell values
			// remain visible in the dropdown list.
			this.repositoryItemGridLookUpEdit1View.OptionsView.ShowColumnHeaders = false;
			this.repositoryItemGridLookUpEdit1View.OptionsView.ShowGroupPanel = false;
			this.repositoryItemGridLookUpEdit1View.OptionsView.ShowIndicator = false;
			// 
			// tabControlUserLocalConfig
			// 
			resources.ApplyResources ( this.tabControlUserLocalConfig, "tabControlUserLocalConfig" );
			this.tabControlUserLocalConfig.Name = "tabControlUserLocalConfig";
			// The dialog opens on the general page until code changes SelectedTabPage.
			this.tabControlUserLocalConfig.SelectedTabPage = this.xtraTabPage1;
			this.tabControlUserLocalConfig.TabPages.AddRange ( new DevExpress.XtraTab.XtraTabPage [ ] {
				this.xtraTabPage1,
				this.xtraTabPage2,
				this.xtraTabPageRssFeed,
				this.xtraTabPageEmail,
				this.xtraTabPageMobile,
				this.tabChat } );
			// SelectedPageChanging fires before the switch happens. Its handler can set Cancel to
			// keep the user on the current page.
			this.tabControlUserLocalConfig.SelectedPageChanging += new DevExpress.XtraTab.TabPageChangingEventHandler ( this.tabControlUserLocalConfig_SelectedPageChanging );
			// 
			// xtraTabPage1
			// 
			this.xtraTabPage1.Controls.Add ( this.groupControl8 );
			this.xtraTabPage1.Controls.Add ( this.groupControl1 );
			this.xtraTabPage1.Controls.Add ( this.groupControl5 );
			this.xtraTabPage1.Controls.Add ( this.groupControl2 );
			this.xtraTabPage1.Name = "xtraTabPage1";
			resources.ApplyResources ( this.xtraTabPage1, "xtraTabPage1" );
			// 
			// groupControl8
			// 
			resources.ApplyResources ( this.groupControl8, "groupControl8" );
			this.groupControl8.AppearanceCaption.Font = (System.Drawing.Font) resources.GetObject ( "groupControl8.AppearanceCaption.Font" );
			this.groupControl8.AppearanceCaption.Options.UseFont = true;
			this.groupControl8.Controls.Add ( this.checkEditShowOnlySelectedUsers );
			this.groupControl8.Controls.Add ( this.checkedListBoxControlSelectedUsers );
			this.groupControl8.Name = "groupControl8";
			// 
			// checkEditShowOnlySelectedUsers
			// 
			resources.ApplyResources ( this.checkEditShowOnlySelectedUsers, "checkEditShowOnlySelectedUsers" );
			this.checkEditShowOnlySelectedUsers.Name = "checkEditShowOnlySelectedUsers";
			this.checkEditShowOnlySelectedUsers.Properties.Caption = resources.GetString ( "checkEditShowOnlySelectedUsers.Properties.Caption" );
			// The handler runs on every toggle, including a toggle made by code while loading
			// settings.
			this.checkEditShowOnlySelectedUsers.CheckedChanged += new System.EventHandler ( this.checkEditShowOnlySelectedUsers_CheckedChanged );
			// 
			// checkedListBoxControlSelectedUsers
			// 
			resources.ApplyResources ( this.checkedListBoxControlSelectedUsers, "checkedListBoxControlSelectedUsers" );
			// CheckOnClick toggles an item with a single click instead of select-then-click.
			// MultiColumn wraps the items into columns when they exceed the height.
			this.checkedListBoxControlSelectedUsers.CheckOnClick = true;
			this.checkedListBoxControlSelectedUsers.MultiColumn = true;
			this.checkedListBoxControlSelectedUsers.Name = "checkedListBoxControlSelectedUsers";
			// 
			// groupControl1
			// 
			resources.ApplyResources ( this.groupControl1, "groupControl1" );
			this.groupControl1.AppearanceCaption.Font = (System.Drawing.Font) resources.GetObject ( "groupControl1.AppearanceCaption.Font" );
			this.groupControl1.AppearanceCaption.Options.UseFont = true;
			this.groupControl1.Controls.Add ( this.simpleButton1 );
			this.groupControl1.Controls.Add ( this.labelControl8 );
			this.groupControl1.Controls.Add ( this.labelControl1 );
			this.groupControl1.Controls.Add ( this.comboBoxEditSkin );
			this.groupControl1.Name = "groupControl1";
			// 
			// simpleButton1
			// 
			resources.ApplyResources ( this.simpleButton1, "simpleButton1" );
			this.simpleButton1.Name = "simpleButton1";
			// The button is named simpleButton1 but is wired to simpleButton1_Click. Keep both
			// names in step if either is renamed.
			this.simpleButton1.Click += new System.EventHandler ( this.simpleButton1_Click );
			// 
			// labelControl8
			// 
			resources.ApplyResources ( this.labelControl8, "labelControl8" );
			this.labelControl8.Name = "labelControl8";
			// 
			// labelControl1
			// 
			resources.ApplyResources ( this.labelControl1, "labelControl1" );
			this.labelControl1.Name = "labelControl1";
			// 
			// comboBoxEditSkin
			// 
			resources.ApplyResources ( this.comboBoxEditSkin, "comboBoxEditSkin" );
			this.comboBoxEditSkin.Name = "comboBoxEditSkin";
			this.comboBoxEditSkin.Properties.AutoHeight = (bool) resources.GetObject ( "comboBoxEditSkin.Properties.AutoHeight" );
			this.comboBoxEditSkin.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( (DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject ( "comboBoxEditSkin.Properties.Buttons" ) ) } );
			// The 22 skin entries are resource strings read by key in order. The position of an
			// entry in this list fixes its SelectedIndex.
			this.comboBoxEditSkin.Properties.Items.AddRange ( new object [ ] {
				resources.GetString ( "comboBoxEditSkin.Properties.Items" ),
				resources.GetString ( "comboBoxEditSkin.Properties.Items1" ),
				resources.GetString ( "comboBoxEditSkin.Properties.Items2" ),
				resources.GetString ( "comboBoxEditSkin.Properties.Items3" ),
				resources.GetString ( "comboBoxEditSkin.Properties.Items4" ),
				resources.GetString ( "comboBoxEditSkin.Properties.Items5" ),
				resources.GetString ( "comboBoxEditSkin.Properties.Items6" ),
				resources.GetString ( "comboBoxEditSkin.Properties.Items7" ),
				resources.GetString ( "comboBoxEditSkin.Properties.Items8" ),
				resources.GetString ( "comboBoxEditSkin.Properties.Items9" ),
				resources.GetString ( "comboBoxEditSkin.Properties.Items10" ),
				resources.GetString ( "comboBoxEditSkin.Properties.Items11" ),
				resources.GetString ( "comboBoxEditSkin.Properties.Items12" ),
				resources.GetString ( "comboBoxEditSkin.Properties.Items13" ),
				resources.GetString ( "comboBoxEditSkin.Properties.Items14" ),
				resources.GetString ( "comboBoxEditSkin.Properties.Items15" ),
				resources.GetString ( "comboBoxEditSkin.Properties.Items16" ),
				resources.GetString ( "comboBoxEditSkin.Properties.Items17" ),
				resources.GetString ( "comboBoxEditSkin.Properties.Items18" ),
				resources.GetString ( "comboBoxEditSkin.Properties.Items19" ),
				resources.GetString ( "comboBoxEditSkin.Properties.Items20" ),
				resources.GetString ( "comboBoxEditSkin.Properties.Items21" ) } );
			// HideTextEditor leaves the user only able to pick a listed entry, so the edit value
			// is always one of the items or null.
			this.comboBoxEditSkin.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// groupControl5
			// 
			this.groupControl5.AppearanceCaption.Font = (System.Drawing.Font) resources.GetObject ( "groupControl5.AppearanceCaption.Font" );
			this.groupControl5.AppearanceCaption.Options.UseFont = true;
			this.groupControl5.Controls.Add ( this.checkEditAutoLogin );
			this.groupControl5.Controls.Add ( this.checkEditStartMinimized );
			resources.ApplyResources ( this.groupControl5, "groupControl5" );
			this.groupControl5.Name = "groupControl5";
			// 
			// checkEditAutoLogin
			// 
			resources.ApplyResources ( this.checkEditAutoLogin, "checkEditAutoLogin" );
			this.checkEditAutoLogin.Name = "checkEditAutoLogin";
			this.checkEditAutoLogin.Properties.AutoHeight = (bool) resources.GetObject ( "checkEditAutoLogin.Properties.AutoHeight" );
			this.checkEditAutoLogin.Properties.Caption = resources.GetString ( "checkEditAutoLogin.Properties.Caption" );
			// 
			// checkEditStartMinimized
			// 
			resources.ApplyResources ( this.checkEditStartMinimized, "checkEditStartMinimized" );
			this.checkEditStartMinimized.Name = "checkEditStartMinimized";
			this.checkEditStartMinimized.Properties.AutoHeight = (bool) resources.GetObject ( "checkEditStartMinimized.Properties.AutoHeight" );
			this.checkEditStartMinimized.Properties.Caption = resources.GetString ( "checkEditStartMinimized.Properties.Caption" );
			// 
			// groupControl2
			// 
			resources.ApplyResources ( this.groupControl2, "groupControl2" );
			this.groupControl2.AppearanceCaption.Font = (System.Drawing.Font) resources.GetObject ( "groupControl2.AppearanceCaption.Font" );
			this.groupControl2.AppearanceCaption.Options.UseFont = true;
			this.groupControl2.Controls.Add ( this.comboBoxEditLanguage );
			this.groupControl2.Name = "groupControl2";
			// 
			// comboBoxEditLanguage
			// 
			resources.ApplyResources ( this.comboBoxEditLanguage, "comboBoxEditLanguage" );
			this.comboBoxEditLanguage.Name = "comboBoxEditLanguage";
			this.comboBoxEditLanguage.Properties.AutoHeight = (bool) resources.GetObject ( "comboBoxEditLanguage.Properties.AutoHeight" );
			this.comboBoxEditLanguage.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( (DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject ( "comboBoxEditLanguage.Properties.Buttons" ) ) } );
			// The three language entries are resource strings, and their order fixes the index
			// each language gets.
			this.comboBoxEditLanguage.Properties.Items.AddRange ( new object [ ] {
				resources.GetString ( "comboBoxEditLanguage.Properties.Items" ),
				resources.GetString ( "comboBoxEditLanguage.Properties.Items1" ),
				resources.GetString ( "comboBoxEditLanguage.Properties.Items2" ) } );
			this.comboBoxEditLanguage.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// xtraTabPage2
			// 
			this.xtraTabPage2.Controls.Add ( this.groupControl10 );
			this.xtraTabPage2.Controls.Add ( this.groupControlSchedulerDisplayGroup );
			this.xtraTabPage2.Controls.Add ( this.groupControl3 );
			this.xtraTabPage2.Controls.Add ( this.groupControl4 );
			this.xtraTabPage2.Name = "xtraTabPage2";
			resources.ApplyResources ( this.xtraTabPage2, "xtraTabPage2" );
			// 
			// groupControl10
			// 
			this.groupControl10.AppearanceCaption.Font = (System.Drawing.Font) resources.GetObject ( "groupControl10.AppearanceCaption.Font" );
			this.groupControl10.AppearanceCaption.Options.UseFont = true;
			this.groupControl10.Controls.Add ( this.labelControl17 );
			this.groupControl10.Controls.Add ( this.spinEditApptDuration );
			this.groupControl10.Controls.Add ( this.labelControl16 );
			this.groupControl10.Controls.Add ( this.checkEditApptReminder );
			this.groupControl10.Controls.Add ( this.checkEditApptPushReminder );
			this.groupControl10.Controls.Add ( this.comboBoxEditDefaultReminder );
			this.groupControl10.Controls.Add ( this.labelControl9 );
			resources.ApplyResources ( this.groupControl10, "groupControl10" );
			this.groupControl10.Name = "groupControl10";
			// 
			// labelControl17
			// 
			resources.ApplyResources ( this.labelControl17, "labelControl17" );
			this.labelControl17.Name = "labelControl17";
			// 
			// spinEditApptDuration
			// 
			resources.ApplyResources ( this.spinEditApptDuration, "spinEditApptDuration" );
			this.spinEditApptDuration.Name = "spinEditApptDuration";
			this.spinEditApptDuration.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( ) } );
			this.spinEditApptDuration.Properties.Mask.EditMask = resources.GetString ( "spinEditApptDuration.Properties.Mask.EditMask" );
			// The decimal(int[]) form is lo, mid, hi, flags. { 1000000, 0, 0, 0 } is 1,000,000
			// with scale 0, so the spin edit allows values up to one million. No MinValue is set
			// here.
			this.spinEditApptDuration.Properties.MaxValue = new decimal ( new int [ ] { 1000000, 0, 0, 0 } );
			// 
			// labelControl16
			// 
			resources.ApplyResources ( this.labelControl16, "labelControl16" );
			this.labelControl16.Name = "labelControl16";
			// 
			// checkEditApptReminder
			// 
			resources.ApplyResources ( this.checkEditApptReminder, "checkEditApptReminder" );
			this.checkEditApptReminder.Name = "checkEditApptReminder";
			this.checkEditApptReminder.Properties.AutoHeight = (bool) resources.GetObject ( "checkEditApptReminder.Properties.AutoHeight" );
			this.checkEditApptReminder.Properties.Caption = resources.GetString ( "checkEditApptReminder.Properties.Caption" );
			// Fires whenever the checked state changes, including when code sets it during load.
			this.checkEditApptReminder.CheckedChanged += new System.EventHandler ( this.checkEditApptReminder_CheckedChanged );
			// 
			// checkEditApptPushReminder
			// 
			resources.ApplyResources ( this.checkEditApptPushReminder, "checkEditApptPushReminder" );
			this.checkEditApptPushReminder.Name = "checkEditApptPushReminder";
			this.checkEditApptPushReminder.Properties.AutoHeight = (bool) resources.GetObject ( "checkEditApptPushReminder.Properties.AutoHeight" );
			this.checkEditApptPushReminder.Properties.Caption = resources.GetString ( "checkEditApptPushReminder.Properties.Caption" );
			// 
			// comboBoxEditDefaultReminder
			// 
			resources.ApplyResources ( this.comboBoxEditDefaultReminder, "comboBoxEditDefaultReminder" );
			this.comboBoxEditDefaultReminder.Name = "comboBoxEditDefaultReminder";
			this.comboBoxEditDefaultReminder.Properties.AutoHeight = (bool) resources.GetObject ( "comboBoxEditDefaultReminder.Properties.AutoHeight" );
			this.comboBoxEditDefaultReminder.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( (DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject ( "comboBoxEditDefaultReminder.Properties.Buttons" ) ) } );
			this.comboBoxEditDefaultReminder.Properties.Items.AddRange ( new object [ ] {
				resources.GetString ( "comboBoxEditDefaultReminder.Properties.Items" ),
				resources.GetString ( "comboBoxEditDefaultReminder.Properties.Items1" ),
				resources.GetString ( "comboBoxEditDefaultReminder.Properties.Items2" ),
				resources.GetString ( "comboBoxEditDefaultReminder.Properties.Items3" ),
				resources.GetString ( "comboBoxEditDefaultReminder.Properties.Items4" ),
				resources.GetString ( "comboBoxEditDefaultReminder.Properties.Items5" ),
				resources.GetString ( "comboBoxEditDefaultReminder.Properties.Items6" ),
				resources.GetString ( "comboBoxEditDefaultReminder.Properties.Items7" ),
				resources.GetString ( "comboBoxEditDefaultReminder.Properties.Items8" ),
				resources.GetString ( "comboBoxEditDefaultReminder.Properties.Items9" ) } );
			this.comboBoxEditDefaultReminder.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// labelControl9
			// 
			resources.ApplyResources ( this.labelControl9, "labelControl9" );
			this.labelControl9.Name = "labelControl9";
			// 
			// groupControlSchedulerDisplayGroup
			// 
			this.groupControlSchedulerDisplayGroup.AppearanceCaption.Font = (System.Drawing.Font) resources.GetObject ( "groupControlSchedulerDisplayGroup.AppearanceCaption.Font" );
			this.groupControlSchedulerDisplayGroup.AppearanceCaption.Options.UseFont = true;
			this.groupControlSchedulerDisplayGroup.Controls.Add ( this.simpleButtonPlay );
			this.groupControlSchedulerDisplayGroup.Controls.Add ( this.simpleButtonChosseSoundFile );
			this.groupControlSchedulerDisplayGroup.Controls.Add ( this.comboBoxEditReminderSound );
			this.groupControlSchedulerDisplayGroup.Controls.Add ( this.checkEditPlayReminder );
			this.groupControlSchedulerDisplayGroup.Controls.Add ( this.checkEditApptBGFolder );
			this.groupControlSchedulerDisplayGroup.Controls.Add ( this.labelControl15 );
			this.groupControlSchedulerDisplayGroup.Controls.Add ( this.labelControl14 );
			this.groupControlSchedulerDisplayGroup.Controls.Add ( this.labelControl13 );
			this.groupControlSchedulerDisplayGroup.Controls.Add ( this.imageComboBoxEditApptStatus );
			this.groupControlSchedulerDisplayGroup.Controls.Add ( this.imageComboBoxEditApptAllDayStatus );
			this.groupControlSchedulerDisplayGroup.Controls.Add ( this.imageComboBoxEditDisplayTimeAs );
			this.groupControlSchedulerDisplayGroup.Controls.Add ( this.checkEditShowEndTime );
			this.groupControlSchedulerDisplayGroup.Controls.Add ( this.checkEditApptShadows );
			this.groupControlSchedulerDisplayGroup.Controls.Add ( this.checkEditShowStartTime );
			this.groupControlSchedulerDisplayGroup.Controls.Add ( this.checkEditApptShowPopup );
			this.groupControlSchedulerDisplayGroup.Controls.Add ( this.checkEditApptLockItem );
			resources.ApplyResources ( this.groupControlSchedulerDisplayGroup, "groupControlSchedulerDisplayGroup" );
			this.groupControlSchedulerDisplayGroup.Name = "groupControlSchedulerDisplayGroup";
			// 
			// simpleButtonPlay
			// 
			this.simpleButtonPlay.Image = Gartarel.Properties.Resources._1313140917_player_play;
			resources.ApplyResources ( this.simpleButtonPlay, "simpleButtonPlay" );
			this.simpleButtonPlay.Name = "simpleButtonPlay";
			// The same image is used by the chat sound play button.
			this.simpleButtonPlay.Click += new System.EventHandler ( this.simpleButtonPlay_Click );
			// 
			// simpleButtonChosseSoundFile
			// 
			resources.ApplyResources ( this.simpleButtonChosseSoundFile, "simpleButtonChosseSoundFile" );
			this.simpleButtonChosseSoundFile.Name = "simpleButtonChosseSoundFile";
			this.simpleButtonChosseSoundFile.Click += new System.EventHandler ( this.simpleButtonChosseSoundFile_Click );
			// 
			// comboBoxEditReminderSound
			// 
			resources.ApplyResources ( this.comboBoxEditReminderSound, "comboBoxEditReminderSound" );
			this.comboBoxEditReminderSound.Name = "comboBoxEditReminderSound";
			this.comboBoxEditReminderSound.Properties.AutoHeight = (bool) resources.GetObject ( "comboBoxEditReminderSound.Properties.AutoHeight" );
			this.comboBoxEditReminderSound.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( (DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject ( "comboBoxEditReminderSound.Properties.Buttons" ) ) } );
			// The sound combo starts with one resource item. Further sound entries have to be
			// added at runtime.
			this.comboBoxEditReminderSound.Properties.Items.AddRange ( new object [ ] {
				resources.GetString ( "comboBoxEditReminderSound.Properties.Items" ) } );
			this.comboBoxEditReminderSound.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// SelectedValueChanged fires for selections made by code as well as by the user.
			this.comboBoxEditReminderSound.SelectedValueChanged += new System.EventHandler ( this.comboBoxEditReminderSound_SelectedValueChanged );
			// 
			// checkEditPlayReminder
			// 
			resources.ApplyResources ( this.checkEditPlayReminder, "checkEditPlayReminder" );
			this.checkEditPlayReminder.Name = "checkEditPlayReminder";
			this.checkEditPlayReminder.Properties.AutoHeight = (bool) resources.GetObject ( "checkEditPlayReminder.Properties.AutoHeight" );
			this.checkEditPlayReminder.Properties.Caption = resources.GetString ( "checkEditPlayReminder.Properties.Caption" );
			this.checkEditPlayReminder.CheckedChanged += new System.EventHandler ( this.checkEditPlayReminder_CheckedChanged );
			// 
			// checkEditApptBGFolder
			// 
			resources.ApplyResources ( this.checkEditApptBGFolder, "checkEditApptBGFolder" );
			this.checkEditApptBGFolder.Name = "checkEditApptBGFolder";
			this.checkEditApptBGFolder.Properties.AutoHeight = (bool) resources.GetObject ( "checkEditApptBGFolder.Properties.AutoHeight" );
			this.checkEditApptBGFolder.Properties.Caption = resources.GetString ( "checkEditApptBGFolder.Properties.Caption" );
			// 
			// labelControl15
			// 
			resources.ApplyResources ( this.labelControl15, "labelControl15" );
			this.labelControl15.Name = "labelControl15";
			// 
			// labelControl14
			// 
			resources.ApplyResources ( this.labelControl14, "labelControl14" );
			this.labelControl14.Name = "labelControl14";
			// 
			// labelControl13
			// 
			resources.ApplyResources ( this.labelControl13, "labelControl13" );
			this.labelControl13.Name = "labelControl13";
			// 
			// imageComboBoxEditApptStatus
			// 
			resources.ApplyResources ( this.imageComboBoxEditApptStatus, "imageComboBoxEditApptStatus" );
			this.imageComboBoxEditApptStatus.Name = "imageComboBoxEditApptStatus";
			this.imageComboBoxEditApptStatus.Properties.AutoHeight = (bool) resources.GetObject ( "imageComboBoxEditApptStatus.Properties.AutoHeight" );
			this.imageComboBoxEditApptStatus.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( (DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject ( "imageComboBoxEditApptStatus.Properties.Buttons" ) ) } );
			// Each ImageComboBoxItem takes a description, a value object and an image index, all
			// read from resources. The value is what EditValue returns for that item, and the
			// image index needs an image list to show anything.
			this.imageComboBoxEditApptStatus.Properties.Items.AddRange ( new DevExpress.XtraEditors.Controls.ImageComboBoxItem [ ] {
				new DevExpress.XtraEditors.Controls.ImageComboBoxItem ( resources.GetString ( "imageComboBoxEditApptStatus.Properties.Items" ), resources.GetObject ( "imageComboBoxEditApptStatus.Properties.Items1" ), (int) resources.GetObject ( "imageComboBoxEditApptStatus.Properties.Items2" ) ),
				new DevExpress.XtraEditors.Controls.ImageComboBoxItem ( resources.GetString ( "imageComboBoxEditApptStatus.Properties.Items3" ), resources.GetObject ( "imageComboBoxEditApptStatus.Properties.Items4" ), (int) resources.GetObject ( "imageComboBoxEditApptStatus.Properties.Items5" ) ),
				new DevExpress.XtraEditors.Controls.ImageComboBoxItem ( resources.GetString ( "imageComboBoxEditApptStatus.Properties.Items6" ), resources.GetObject ( "imageComboBoxEditApptStatus.Properties.Items7" ), (int) resources.GetObject ( "imageComboBoxEditApptStatus.Properties.Items8" ) ) } );
			// Of the three image combos only the status combo reacts to a change of selection.
			this.imageComboBoxEditApptStatus.SelectedIndexChanged += new System.EventHandler ( this.imageComboBoxEditApptStatus_SelectedIndexChanged );
			// 
			// imageComboBoxEditApptAllDayStatus
			// 
			resources.ApplyResources ( this.imageComboBoxEditApptAllDayStatus, "imageComboBoxEditApptAllDayStatus" );
			this.imageComboBoxEditApptAllDayStatus.Name = "imageComboBoxEditApptAllDayStatus";
			this.imageComboBoxEditApptAllDayStatus.Properties.AutoHeight = (bool) resources.GetObject ( "imageComboBoxEditApptAllDayStatus.Properties.AutoHeight" );
			this.imageComboBoxEditApptAllDayStatus.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( (DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject ( "imageComboBoxEditApptAllDayStatus.Properties.Buttons" ) ) } );
			this.imageComboBoxEditApptAllDayStatus.Properties.Items.AddRange ( new DevExpress.XtraEditors.Controls.ImageComboBoxItem [ ] {
				new DevExpress.XtraEditors.Controls.ImageComboBoxItem ( resources.GetString ( "imageComboBoxEditApptAllDayStatus.Properties.Items" ), resources.GetObject ( "imageComboBoxEditApptAllDayStatus.Properties.Items1" ), (int) resources.GetObject ( "imageComboBoxEditApptAllDayStatus.Properties.Items2" ) ),
				new DevExpress.XtraEditors.Controls.ImageComboBoxItem ( resources.GetString ( "imageComboBoxEditApptAllDayStatus.Properties.Items3" ), resources.GetObject ( "imageComboBoxEditApptAllDayStatus.Properties.Items4" ), (int) resources.GetObject ( "imageComboBoxEditApptAllDayStatus.Properties.Items5" ) ),
				new DevExpress.XtraEditors.Controls.ImageComboBoxItem ( resources.GetString ( "imageComboBoxEditApptAllDayStatus.Properties.Items6" ), resources.GetObject ( "imageComboBoxEditApptAllDayStatus.Properties.Items7" ), (int) resources.GetObject ( "imageComboBoxEditApptAllDayStatus.Properties.Items8" ) ) } );
			// 
			// imageComboBoxEditDisplayTimeAs
			// 
			resources.ApplyResources ( this.imageComboBoxEditDisplayTimeAs, "imageComboBoxEditDisplayTimeAs" );
			this.imageComboBoxEditDisplayTimeAs.Name = "imageComboBoxEditDisplayTimeAs";
			this.imageComboBoxEditDisplayTimeAs.Properties.AutoHeight = (bool) resources.GetObject ( "imageComboBoxEditDisplayTimeAs.Properties.AutoHeight" );
			this.imageComboBoxEditDisplayTimeAs.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( (DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject ( "imageComboBoxEditDisplayTimeAs.Properties.Buttons" ) ) } );
			this.imageComboBoxEditDisplayTimeAs.Properties.Items.AddRange ( new DevExpress.XtraEditors.Controls.ImageComboBoxItem [ ] {
				new DevExpress.XtraEditors.Controls.ImageComboBoxItem ( resources.GetString ( "imageComboBoxEditDisplayTimeAs.Properties.Items" ), resources.GetObject ( "imageComboBoxEditDisplayTimeAs.Properties.Items1" ), (int) resources.GetObject ( "imageComboBoxEditDisplayTimeAs.Properties.Items2" ) ),
				new DevExpress.XtraEditors.Controls.ImageComboBoxItem ( resources.GetString ( "imageComboBoxEditDisplayTimeAs.Properties.Items3" ), resources.GetObject ( "imageComboBoxEditDisplayTimeAs.Properties.Items4" ), (int) resources.GetObject ( "imageComboBoxEditDisplayTimeAs.Properties.Items5" ) ),
				new DevExpress.XtraEditors.Controls.ImageComboBoxItem ( resources.GetString ( "imageComboBoxEditDisplayTimeAs.Properties.Items6" ), resources.GetObject ( "imageComboBoxEditDisplayTimeAs.Properties.Items7" ), (int) resources.GetObject ( "imageComboBoxEditDisplayTimeAs.Properties.Items8" ) ) } );
			// 
			// checkEditShowEndTime
			// 
			resources.ApplyResources ( this.checkEditShowEndTime, "checkEditShowEndTime" );
			this.checkEditShowEndTime.Name = "checkEditShowEndTime";
			this.checkEditShowEndTime.Properties.AutoHeight = (bool) resources.GetObject ( "checkEditShowEndTime.Properties.AutoHeight" );
			this.checkEditShowEndTime.Properties.Caption = resources.GetString ( "checkEditShowEndTime.Properties.Caption" );
			// 
			// checkEditApptShadows
			// 
			resources.ApplyResources ( this.checkEditApptShadows, "checkEditApptShadows" );
			this.checkEditApptShadows.Name = "checkEditApptShadows";
			this.checkEditApptShadows.Properties.AutoHeight = (bool) resources.GetObject ( "checkEditApptShadows.Properties.AutoHeight" );
			this.checkEditApptShadows.Properties.Caption = resources.GetString ( "checkEditApptShadows.Properties.Caption" );
			// 
			// checkEditShowStartTime
			// 
			resources.ApplyResources ( this.checkEditShowStartTime, "checkEditShowStartTime" );
			this.checkEditShowStartTime.Name = "checkEditShowStartTime";
			this.checkEditShowStartTime.Properties.AutoHeight = (bool) resources.GetObject ( "checkEditShowStartTime.Properties.AutoHeight" );
			this.checkEditShowStartTime.Properties.Caption = resources.GetString ( "checkEditShowStartTime.Properties.Caption" );
			// 
			// checkEditApptShowPopup
			// 
			resources.ApplyResources ( this.checkEditApptShowPopup, "checkEditApptShowPopup" );
			this.checkEditApptShowPopup.Name = "checkEditApptShowPopup";
			this.checkEditApptShowPopup.Properties.AutoHeight = (bool) resources.GetObject ( "checkEditApptShowPopup.Properties.AutoHeight" );
			this.checkEditApptShowPopup.Properties.Caption = resources.GetString ( "checkEditApptShowPopup.Properties.Caption" );
			// 
			// checkEditApptLockItem
			// 
			resources.ApplyResources ( this.checkEditApptLockItem, "checkEditApptLockItem" );
			this.checkEditApptLockItem.Name = "checkEditApptLockItem";
			this.checkEditApptLockItem.Properties.AutoHeight = (bool) resources.GetObject ( "checkEditApptLockItem.Properties.AutoHeight" );
			this.checkEditApptLockItem.Properties.Caption = resources.GetString ( "checkEditApptLockItem.Properties.Caption" );
			// 
			// groupControl3
			// 
			resources.ApplyResources ( this.groupControl3, "groupControl3" );
			this.groupControl3.AppearanceCaption.Font = (System.Drawing.Font) resources.GetObject ( "groupControl3.AppearanceCaption.Font" );
			this.groupControl3.AppearanceCaption.Options.UseFont = true;
			this.groupControl3.Controls.Add ( this.labelControl11 );
			this.groupControl3.Controls.Add ( this.labelControl10 );
			this.groupControl3.Controls.Add ( this.labelControl2 );
			this.groupControl3.Controls.Add ( this.comboBoxEditTimeRangeStart );
			this.groupControl3.Controls.Add ( this.comboBoxEditTimeRangeEnd );
			this.groupControl3.Controls.Add ( this.comboBoxEditPartition );
			this.groupControl3.Controls.Add ( this.labelControl3 );
			this.groupControl3.Name = "groupControl3";
			// 
			// labelControl11
			// 
			resources.ApplyResources ( this.labelControl11, "labelControl11" );
			this.labelControl11.Name = "labelControl11";
			// 
			// labelControl10
			// 
			resources.ApplyResources ( this.labelControl10, "labelControl10" );
			this.labelControl10.Name = "labelControl10";
			// 
			// labelControl2
			// 
			resources.ApplyResources ( this.labelControl2, "labelControl2" );
			this.labelControl2.Name = "labelControl2";
			// 
			// comboBoxEditTimeRangeStart
			// 
			resources.ApplyResources ( this.comboBoxEditTimeRangeStart, "comboBoxEditTimeRangeStart" );
			this.comboBoxEditTimeRangeStart.Name = "comboBoxEditTimeRangeStart";
			this.comboBoxEditTimeRangeStart.Properties.AutoHeight = (bool) resources.GetObject ( "comboBoxEditTimeRangeStart.Properties.AutoHeight" );
			this.comboBoxEditTimeRangeStart.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( (DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject ( "comboBoxEditTimeRangeStart.Properties.Buttons" ) ) } );
			// The start and end time combos have no items at design time, so code must fill them
			// before a selection can occur.
			this.comboBoxEditTimeRangeStart.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// Start and end each have a change handler. A change to one fires only its own
			// handler.
			this.comboBoxEditTimeRangeStart.SelectedIndexChanged += new System.EventHandler ( this.comboBoxEditTimeRangeStart_SelectedIndexChanged );
			// 
			// comboBoxEditTimeRangeEnd
			// 
			resources.ApplyResources ( this.comboBoxEditTimeRangeEnd, "comboBoxEditTimeRangeEnd" );
			this.comboBoxEditTimeRangeEnd.Name = "comboBoxEditTimeRangeEnd";
			this.comboBoxEditTimeRangeEnd.Properties.AutoHeight = (bool) resources.GetObject ( "comboBoxEditTimeRangeEnd.Properties.AutoHeight" );
			this.comboBoxEditTimeRangeEnd.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( (DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject ( "comboBoxEditTimeRangeEnd.Properties.Buttons" ) ) } );
			this.comboBoxEditTimeRangeEnd.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.comboBoxEditTimeRangeEnd.SelectedIndexChanged += new System.EventHandler ( this.comboBoxEditTimeRangeEnd_SelectedIndexChanged );
			// 
			// comboBoxEditPartition
			// 
			resources.ApplyResources ( this.comboBoxEditPartition, "comboBoxEditPartition" );
			this.comboBoxEditPartition.Name = "comboBoxEditPartition";
			this.comboBoxEditPartition.Properties.AutoHeight = (bool) resources.GetObject ( "comboBoxEditPartition.Properties.AutoHeight" );
			this.comboBoxEditPartition.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( (DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject ( "comboBoxEditPartition.Properties.Buttons" ) ) } );
			this.comboBoxEditPartition.Properties.Items.AddRange ( new object [ ] {
				resources.GetString ( "comboBoxEditPartition.Properties.Items" ),
				resources.GetString ( "comboBoxEditPartition.Properties.Items1" ),
				resources.GetString ( "comboBoxEditPartition.Properties.Items2" ),
				resources.GetString ( "comboBoxEditPartition.Properties.Items3" ),
				resources.GetString ( "comboBoxEditPartition.Properties.Items4" ),
				resources.GetString ( "comboBoxEditPartition.Properties.Items5" ) } );
			this.comboBoxEditPartition.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// labelControl3
			// 
			resources.ApplyResources ( this.labelControl3, "labelControl3" );
			this.labelControl3.Name = "labelControl3";
			// 
			// groupControl4
			// 
			resources.ApplyResources ( this.groupControl4, "groupControl4" );
			this.groupControl4.AppearanceCaption.Font = (System.Drawing.Font) resources.GetObject ( "groupControl4.AppearanceCaption.Font" );
			this.groupControl4.AppearanceCaption.Options.UseFont = true;
			this.groupControl4.Controls.Add ( this.labelControl12 );
			this.groupControl4.Controls.Add ( this.comboBoxEditHolidays );
			this.groupControl4.Controls.Add ( this.checkEditHolidayEnable );
			this.groupControl4.Name = "groupControl4";
			// 
			// labelControl12
			// 
			resources.ApplyResources ( this.labelControl12, "labelControl12" );
			this.labelControl12.Name = "labelControl12";
			// 
			// comboBoxEditHolidays
			// 
			resources.ApplyResources ( this.comboBoxEditHolidays, "comboBoxEditHolidays" );
			this.comboBoxEditHolidays.Name = "comboBoxEditHolidays";
			this.comboBoxEditHolidays.Properties.AutoHeight = (bool) resources.GetObject ( "comboBoxEditHolidays.Properties.AutoHeight" );
			this.comboBoxEditHolidays.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( (DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject ( "comboBoxEditHolidays.Properties.Buttons" ) ) } );
			// The holiday list has two fixed resource entries, and their order fixes their index.
			this.comboBoxEditHolidays.Properties.Items.AddRange ( new object [ ] {
				resources.GetString ( "comboBoxEditHolidays.Properties.Items" ),
				resources.GetString ( "comboBoxEditHolidays.Properties.Items1" ) } );
			this.comboBoxEditHolidays.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// checkEditHolidayEnable
			// 
			resources.ApplyResources ( this.checkEditHolidayEnable, "checkEditHolidayEnable" );
			this.checkEditHolidayEnable.Name = "checkEditHolidayEnable";
			this.checkEditHolidayEnable.Properties.AutoHeight = (bool) resources.GetObject ( "checkEditHolidayEnable.Properties.AutoHeight" );
			this.checkEditHolidayEnable.Properties.Caption = resources.GetString ( "checkEditHolidayEnable.Properties.Caption" );
			// 
			// xtraTabPageRssFeed
			// 
			this.xtraTabPageRssFeed.Controls.Add ( this.labelControl6 );
			this.xtraTabPageRssFeed.Controls.Add ( this.labelControl5 );
			this.xtraTabPageRssFeed.Controls.Add ( this.labelControl4 );
			this.xtraTabPageRssFeed.Controls.Add ( this.spinEditRssItemCount );
			this.xtraTabPageRssFeed.Controls.Add ( this.checkEditRssEnabled );
			this.xtraTabPageRssFeed.Controls.Add ( this.textEditRssUrl );
			this.xtraTabPageRssFeed.Controls.Add ( this.spinEditRssUpdateIntervall );
			this.xtraTabPageRssFeed.Controls.Add ( this.simpleButtonCheckRssUrl );
			this.xtraTabPageRssFeed.Name = "xtraTabPageRssFeed";
			resources.ApplyResources ( this.xtraTabPageRssFeed, "xtraTabPageRssFeed" );
			// 
			// labelControl6
			// 
			resources.ApplyResources ( this.labelControl6, "labelControl6" );
			this.labelControl6.Name = "labelControl6";
			// 
			// labelControl5
			// 
			resources.ApplyResources ( this.labelControl5, "labelControl5" );
			this.labelControl5.Name = "labelControl5";
			// 
			// labelControl4
			// 
			resources.ApplyResources ( this.labelControl4, "labelControl4" );
			this.labelControl4.Name = "labelControl4";
			// 
			// spinEditRssItemCount
			// 
			resources.ApplyResources ( this.spinEditRssItemCount, "spinEditRssItemCount" );
			this.spinEditRssItemCount.Name = "spinEditRssItemCount";
			this.spinEditRssItemCount.Properties.AutoHeight = (bool) resources.GetObject ( "spinEditRssItemCount.Properties.AutoHeight" );
			this.spinEditRssItemCount.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( ) } );
			// Mask settings for the spin edits come from resources, so a localized file can change
			// the accepted input format.
			this.spinEditRssItemCount.Properties.Mask.EditMask = resources.GetString ( "spinEditRssItemCount.Properties.Mask.EditMask" );
			this.spinEditRssItemCount.Properties.Mask.IgnoreMaskBlank = (bool) resources.GetObject ( "spinEditRssItemCount.Properties.Mask.IgnoreMaskBlank" );
			this.spinEditRssItemCount.Properties.Mask.SaveLiteral = (bool) resources.GetObject ( "spinEditRssItemCount.Properties.Mask.SaveLiteral" );
			this.spinEditRssItemCount.Properties.Mask.ShowPlaceHolders = (bool) resources.GetObject ( "spinEditRssItemCount.Properties.Mask.ShowPlaceHolders" );
			// { 25, 0, 0, 0 } and { 1, 0, 0, 0 } make the item count range 1 to 25.
			this.spinEditRssItemCount.Properties.MaxValue = new decimal ( new int [ ] { 25, 0, 0, 0 } );
			this.spinEditRssItemCount.Properties.MinValue = new decimal ( new int [ ] { 1, 0, 0, 0 } );
			// 
			// checkEditRssEnabled
			// 
			resources.ApplyResources ( this.checkEditRssEnabled, "checkEditRssEnabled" );
			this.checkEditRssEnabled.Name = "checkEditRssEnabled";
			this.checkEditRssEnabled.Properties.AutoHeight = (bool) resources.GetObject ( "checkEditRssEnabled.Properties.AutoHeight" );
			this.checkEditRssEnabled.Properties.Caption = resources.GetString ( "checkEditRssEnabled.Properties.Caption" );
			// 
			// textEditRssUrl
			// 
			resources.ApplyResources ( this.textEditRssUrl, "textEditRssUrl" );
			this.textEditRssUrl.Name = "textEditRssUrl";
			this.textEditRssUrl.Properties.AutoHeight = (bool) resources.GetObject ( "textEditRssUrl.Properties.AutoHeight" );
			this.textEditRssUrl.Properties.Mask.EditMask = resources.GetString ( "textEditRssUrl.Properties.Mask.EditMask" );
			this.textEditRssUrl.Properties.Mask.IgnoreMaskBlank = (bool) resources.GetObject ( "textEditRssUrl.Properties.Mask.IgnoreMaskBlank" );
			this.textEditRssUrl.Properties.Mask.SaveLiteral = (bool) resources.GetObject ( "textEditRssUrl.Properties.Mask.SaveLiteral" );
			// The URL text box also takes its mask from resources.
			this.textEditRssUrl.Properties.Mask.ShowPlaceHolders = (bool) resources.GetObject ( "textEditRssUrl.Properties.Mask.ShowPlaceHolders" );
			// 
			// spinEditRssUpdateIntervall
			// 
			resources.ApplyResources ( this.spinEditRssUpdateIntervall, "spinEditRssUpdateIntervall" );
			this.spinEditRssUpdateIntervall.Name = "spinEditRssUpdateIntervall";
			this.spinEditRssUpdateIntervall.Properties.AutoHeight = (bool) resources.GetObject ( "spinEditRssUpdateIntervall.Properties.AutoHeight" );
			this.spinEditRssUpdateIntervall.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( ) } );
			this.spinEditRssUpdateIntervall.Properties.Mask.EditMask = resources.GetString ( "spinEditRssUpdateIntervall.Properties.Mask.EditMask" );
			this.spinEditRssUpdateIntervall.Properties.Mask.IgnoreMaskBlank = (bool) resources.GetObject ( "spinEditRssUpdateIntervall.Properties.Mask.IgnoreMaskBlank" );
			this.spinEditRssUpdateIntervall.Properties.Mask.SaveLiteral = (bool) resources.GetObject ( "spinEditRssUpdateIntervall.Properties.Mask.SaveLiteral" );
			this.spinEditRssUpdateIntervall.Properties.Mask.ShowPlaceHolders = (bool) resources.GetObject ( "spinEditRssUpdateIntervall.Properties.Mask.ShowPlaceHolders" );
			// The update interval is limited to 3 to 180 in the same decimal encoding.
			this.spinEditRssUpdateIntervall.Properties.MaxValue = new decimal ( new int [ ] { 180, 0, 0, 0 } );
			this.spinEditRssUpdateIntervall.Properties.MinValue = new decimal ( new int [ ] { 3, 0, 0, 0 } );
			// 
			// simpleButtonCheckRssUrl
			// 
			resources.ApplyResources ( this.simpleButtonCheckRssUrl, "simpleButtonCheckRssUrl" );
			this.simpleButtonCheckRssUrl.Name = "simpleButtonCheckRssUrl";
			// Handler that tests the URL typed in textEditRssUrl.
			this.simpleButtonCheckRssUrl.Click += new System.EventHandler ( this.simpleButtonCheckRssUrl_Click );
			// 
			// xtraTabPageEmail
			// 
			this.xtraTabPageEmail.Controls.Add ( this.groupControlFont );
			this.xtraTabPageEmail.Controls.Add ( this.grcLayoutCommon );
			this.xtraTabPageEmail.Controls.Add ( this.grcFoldersView );
			this.xtraTabPageEmail.Controls.Add ( this.grcDesign );
			this.xtraTabPageEmail.Controls.Add ( this.groupControlSignatures );
			this.xtraTabPageEmail.Controls.Add ( this.groupControl12 );
			this.xtraTabPageEmail.Controls.Add ( this.groupControl6 );
			this.xtraTabPageEmail.Controls.Add ( this.groupControl9 );
			this.xtraTabPageEmail.Name = "xtraTabPageEmail";
			resources.ApplyResources ( this.xtraTabPageEmail, "xtraTabPageEmail" );
			// 
			// groupControlFont
			// 
			this.groupControlFont.AppearanceCaption.Font = (System.Drawing.Font) resources.GetObject ( "groupControlFont.AppearanceCaption.Font" );
			this.groupControlFont.AppearanceCaption.Options.UseFont = true;
			this.groupControlFont.Controls.Add ( this.richEditControlHtmlFontExample );
			this.groupControlFont.Controls.Add ( this.spinEditHtmlFontSize );
			this.groupControlFont.Controls.Add ( this.fontEditHtmlFontName );
			resources.ApplyResources ( this.groupControlFont, "groupControlFont" );
			this.groupControlFont.Name = "groupControlFont";
			// 
			// richEditControlHtmlFontExample
			// 
			this.richEditControlHtmlFontExample.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;
			this.richEditControlHtmlFontExample.Appearance.Text.Font = (System.Drawing.Font) resources.GetObject ( "richEditControlHtmlFontExample.Appearance.Text.Font" );
			this.richEditControlHtmlFontExample.Appearance.Text.Options.UseFont = true;
			resources.ApplyResources ( this.richEditControlHtmlFontExample, "richEditControlHtmlFontExample" );
			this.richEditControlHtmlFontExample.Name = "richEditControlHtmlFontExample";
			// The vertical scrollbar is hidden, so text taller than the control is cut off rather
			// than scrollable.
			this.richEditControlHtmlFontExample.Options.VerticalScrollbar.Visibility = DevExpress.XtraRichEdit.RichEditScrollbarVisibility.Hidden;
			// ReadOnly keeps the user from typing into the sample.
			this.richEditControlHtmlFontExample.ReadOnly = true;
			// 
			// spinEditHtmlFontSize
			// 
			resources.ApplyResources ( this.spinEditHtmlFontSize, "spinEditHtmlFontSize" );
			this.spinEditHtmlFontSize.Name = "spinEditHtmlFontSize";
			this.spinEditHtmlFontSize.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( ) } );
			// "f1" shows one decimal place, so 10.5 displays as "10.5" and 12 as "12.0". Display
			// and edit formats match, so the text does not change when the field gains focus.
			this.spinEditHtmlFontSize.Properties.DisplayFormat.FormatString = "f1";
			this.spinEditHtmlFontSize.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.spinEditHtmlFontSize.Properties.EditFormat.FormatString = "f1";
			this.spinEditHtmlFontSize.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.spinEditHtmlFontSize.Properties.Mask.EditMask = resources.GetString ( "spinEditHtmlFontSize.Properties.Mask.EditMask" );
			// The font size range is 4 to 60.
			this.spinEditHtmlFontSize.Properties.MaxValue = new decimal ( new int [ ] { 60, 0, 0, 0 } );
			this.spinEditHtmlFontSize.Properties.MinValue = new decimal ( new int [ ] { 4, 0, 0, 0 } );
			// EditValueChanged fires on each committed value change, which lets the sample follow
			// the size.
			this.spinEditHtmlFontSize.EditValueChanged += new System.EventHandler ( this.spinEditHtmlFontSize_EditValueChanged );
			// 
			// fontEditHtmlFontName
			// 
			resources.ApplyResources ( this.fontEditHtmlFontName, "fontEditHtmlFontName" );
			this.fontEditHtmlFontName.Name = "fontEditHtmlFontName";
			this.fontEditHtmlFontName.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( (DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject ( "fontEditHtmlFontName.Properties.Buttons" ) ) } );
			// Changing the font name also fires a handler, so name and size both drive the sample.
			this.fontEditHtmlFontName.SelectedIndexChanged += new System.EventHandler ( this.fontEditHtmlFontName_SelectedIndexChanged );
			// 
			// grcLayoutCommon
			// 
			this.grcLayoutCommon.AppearanceCaption.Font = (System.Drawing.Font) resources.GetObject ( "grcLayoutCommon.AppearanceCaption.Font" );
			this.grcLayoutCommon.AppearanceCaption.Options.UseFont = true;
			this.grcLayoutCommon.Controls.Add ( this.chkShowColor );
			resources.ApplyResources ( this.grcLayoutCommon, "grcLayoutCommon" );
			this.grcLayoutCommon.Name = "grcLayoutCommon";
			// 
			// chkShowColor
			// 
			resources.ApplyResources ( this.chkShowColor, "chkShowColor" );
			this.chkShowColor.Name = "chkShowColor";
			this.chkShowColor.Properties.Caption = resources.GetString ( "chkShowColor.Properties.Caption" );
			// 
			// grcFoldersView
			// 
			this.grcFoldersView.Appearance.Options.UseFont = true;
			this.grcFoldersView.AppearanceCaption.Font = (System.Drawing.Font) resources.GetObject ( "grcFoldersView.AppearanceCaption.Font" );
			this.grcFoldersView.AppearanceCaption.Options.UseFont = true;
			this.grcFoldersView.Controls.Add ( this.chkGroupByDate );
			resources.ApplyResources ( this.grcFoldersView, "grcFoldersView" );
			this.grcFoldersView.Name = "grcFoldersView";
			// 
			// chkGroupByDate
			// 
			resources.ApplyResources ( this.chkGroupByDate, "chkGroupByDate" );
			this.chkGroupByDate.Name = "chkGroupByDate";
			this.chkGroupByDate.Properties.Caption = resources.GetString ( "chkGroupByDate.Properties.Caption" );
			// 
			// grcDesign
			// 
			this.grcDesign.AppearanceCaption.Font = (System.Drawing.Font) resources.GetObject ( "grcDesign.AppearanceCaption.Font" );
			this.grcDesign.AppearanceCaption.Options.UseFont = true;
			this.grcDesign.Controls.Add ( this.chkShowAddress );
			this.grcDesign.Controls.Add ( this.spinEditEmailPreviewLines );
			this.grcDesign.Controls.Add ( this.lblPreviewLines );
			resources.ApplyResources ( this.grcDesign, "grcDesign" );
			this.grcDesign.Name = "grcDesign";
			// 
			// chkShowAddress
			// 
			resources.ApplyResources ( this.chkShowAddress, "chkShowAddress" );
			this.chkShowAddress.Name = "chkShowAddress";
			this.chkShowAddress.Properties.Caption = resources.GetString ( "chkShowAddress.Properties.Caption" );
			// 
			// spinEditEmailPreviewLines
			// 
			resources.ApplyResources ( this.spinEditEmailPreviewLines, "spinEditEmailPreviewLines" );
			this.spinEditEmailPreviewLines.Name = "spinEditEmailPreviewLines";
			this.spinEditEmailPreviewLines.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( ) } );
			// IsFloatValue false makes the spin edit accept whole numbers only. With MaxValue 5
			// and no MinValue set, the allowed range is 0 to 5.
			this.spinEditEmailPreviewLines.Properties.IsFloatValue = false;
			this.spinEditEmailPreviewLines.Properties.MaxValue = new decimal ( new int [ ] { 5, 0, 0, 0 } );
			// 
			// lblPreviewLines
			// 
			resources.ApplyResources ( this.lblPreviewLines, "lblPreviewLines" );
			this.lblPreviewLines.Name = "lblPreviewLines";
			// 
			// groupControlSignatures
			// 
			this.groupControlSignatures.AppearanceCaption.Font = (System.Drawing.Font) resources.GetObject ( "groupControlSignatures.AppearanceCaption.Font" );
			this.groupControlSignatures.AppearanceCaption.Options.UseFont = true;
			this.groupControlSignatures.Controls.Add ( this.btManageSigs );
			resources.ApplyResources ( this.groupControlSignatures, "groupControlSignatures" );
			this.groupControlSignatures.Name = "groupControlSignatures";
			// 
			// btManageSigs
			// 
			resources.ApplyResources ( this.btManageSigs, "btManageSigs" );
			this.btManageSigs.Name = "btManageSigs";
			// The signature button opens its own flow from this handler.
			this.btManageSigs.Click += new System.EventHandler ( this.btManageSigs_Click );
			// 
			// groupControl12
			// 
			this.groupControl12.AppearanceCaption.Font = (System.Drawing.Font) resources.GetObject ( "groupControl12.AppearanceCaption.Font" );
			this.groupControl12.AppearanceCaption.Options.UseFont = true;
			this.groupControl12.Controls.Add ( this.simpleButtonDefaultClient );
			resources.ApplyResources ( this.groupControl12, "groupControl12" );
			this.groupControl12.Name = "groupControl12";
			// 
			// simpleButtonDefaultClient
			// 
			resources.ApplyResources ( this.simpleButtonDefaultClient, "simpleButtonDefaultClient" );
			this.simpleButtonDefaultClient.Name = "simpleButtonDefaultClient";
			// Handler for the default-client button.
			this.simpleButtonDefaultClient.Click += new System.EventHandler ( this.simpleButtonDefaultClient_Click );
			// 
			// groupControl6
			// 
			this.groupControl6.AppearanceCaption.Font = (System.Drawing.Font) resources.GetObject ( "groupControl6.AppearanceCaption.Font" );
			this.groupControl6.AppearanceCaption.Options.UseFont = true;
			this.groupControl6.Controls.Add ( this.chkSound );
			resources.ApplyResources ( this.groupControl6, "groupControl6" );
			this.groupControl6.Name = "groupControl6";
			// 
			// chkSound
			// 
			resources.ApplyResources ( this.chkSound, "chkSound" );
			this.chkSound.Name = "chkSound";
			this.chkSound.Properties.Caption = resources.GetString ( "chkSound.Properties.Caption" );
			// 
			// groupControl9
			// 
			resources.ApplyResources ( this.groupControl9, "groupControl9" );
			this.groupControl9.AppearanceCaption.Font = (System.Drawing.Font) resources.GetObject ( "groupControl9.AppearanceCaption.Font" );
			this.groupControl9.AppearanceCaption.Options.UseFont = true;
			this.groupControl9.Controls.Add ( this.lblSeconds );
			this.groupControl9.Controls.Add ( this.spinEditEmailSeconds );
			this.groupControl9.Controls.Add ( this.chkMarkRead );
			this.groupControl9.Name = "groupControl9";
			// 
			// lblSeconds
			// 
			resources.ApplyResources ( this.lblSeconds, "lblSeconds" );
			this.lblSeconds.Name = "lblSeconds";
			// 
			// spinEditEmailSeconds
			// 
			resources.ApplyResources ( this.spinEditEmailSeconds, "spinEditEmailSeconds" );
			this.spinEditEmailSeconds.Name = "spinEditEmailSeconds";
			this.spinEditEmailSeconds.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( ) } );
			this.spinEditEmailSeconds.Properties.Mask.EditMask = resources.GetString ( "spinEditEmailSeconds.Properties.Mask.EditMask" );
			// The seconds spin edit runs from 0 to 60, with 0 left as the minimum because no
			// MinValue is set.
			this.spinEditEmailSeconds.Properties.MaxValue = new decimal ( new int [ ] { 60, 0, 0, 0 } );
			// 
			// chkMarkRead
			// 
			resources.ApplyResources ( this.chkMarkRead, "chkMarkRead" );
			this.chkMarkRead.Name = "chkMarkRead";
			this.chkMarkRead.Properties.Caption = resources.GetString ( "chkMarkRead.Properties.Caption" );
			// The mark-read check has a handler, which can tie the seconds editor to its state.
			this.chkMarkRead.CheckedChanged += new System.EventHandler ( this.chkMarkRead_CheckedChanged );
			// 
			// xtraTabPageMobile
			// 
			this.xtraTabPageMobile.Controls.Add ( this.linkLabelNotInFree );
			this.xtraTabPageMobile.Controls.Add ( this.comboBoxEditXConfigType );
			this.xtraTabPageMobile.Controls.Add ( this.labelControl21 );
			this.xtraTabPageMobile.Controls.Add ( this.xtraTabControlXConfig );
			this.xtraTabPageMobile.Name = "xtraTabPageMobile";
			resources.ApplyResources ( this.xtraTabPageMobile, "xtraTabPageMobile" );
			// 
			// linkLabelNotInFree
			// 
			resources.ApplyResources ( this.linkLabelNotInFree, "linkLabelNotInFree" );
			// FromArgb(0, 0, 192) sets RGB with full alpha, a darker blue than the default link
			// colour.
			this.linkLabelNotInFree.LinkColor = System.Drawing.Color.FromArgb ( 0, 0, 192 );
			this.linkLabelNotInFree.Name = "linkLabelNotInFree";
			this.linkLabelNotInFree.TabStop = true;
			// Handler for the link label on the mobile page.
			this.linkLabelNotInFree.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler ( this.linkLabelNotInFree_LinkClicked );
			// 
			// comboBoxEditXConfigType
			// 
			resources.ApplyResources ( this.comboBoxEditXConfigType, "comboBoxEditXConfigType" );
			this.comboBoxEditXConfigType.Name = "comboBoxEditXConfigType";
			// AllowNullInput lets the sync type combo hold null. NullValuePrompt is the grey hint
			// shown while it is empty.
			this.comboBoxEditXConfigType.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
			this.comboBoxEditXConfigType.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( (DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject ( "comboBoxEditXConfigType.Properties.Buttons" ) ) } );
			// The three sync types are resource strings, and their order fixes their index.
			this.comboBoxEditXConfigType.Properties.Items.AddRange ( new object [ ] {
				resources.GetString ( "comboBoxEditXConfigType.Properties.Items" ),
				resources.GetString ( "comboBoxEditXConfigType.Properties.Items1" ),
				resources.GetString ( "comboBoxEditXConfigType.Properties.Items2" ) } );
			this.comboBoxEditXConfigType.Properties.NullValuePrompt = resources.GetString ( "comboBoxEditXConfigType.Properties.NullValuePrompt" );
			this.comboBoxEditXConfigType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// A selection, or a reset to null, fires this handler.
			this.comboBoxEditXConfigType.SelectedValueChanged += new System.EventHandler ( this.comboBoxEditXConfigType_SelectedValueChanged );
			// 
			// labelControl21
			// 
			resources.ApplyResources ( this.labelControl21, "labelControl21" );
			this.labelControl21.Name = "labelControl21";
			// 
			// xtraTabControlXConfig
			// 
			resources.ApplyResources ( this.xtraTabControlXConfig, "xtraTabControlXConfig" );
			this.xtraTabControlXConfig.Name = "xtraTabControlXConfig";
			// The inner sync tab control starts on its first page.
			this.xtraTabControlXConfig.SelectedTabPage = this.xtraTabPagePhoneI;
			this.xtraTabControlXConfig.TabPages.AddRange ( new DevExpress.XtraTab.XtraTabPage [ ] {
				this.xtraTabPagePhoneI,
				this.xtraTabPagePhoneGoogle,
				this.xtraTabPageBB } );
			// As with the outer tabs, SelectedPageChanging can cancel a switch of inner page.
			this.xtraTabControlXConfig.SelectedPageChanging += new DevExpress.XtraTab.TabPageChangingEventHandler ( this.xtraTabControlXConfig_SelectedPageChanging );
			// 
			// xtraTabPagePhoneI
			// 
			this.xtraTabPagePhoneI.Controls.Add ( this.linkLabel1 );
			this.xtraTabPagePhoneI.Controls.Add ( this.labelControl27 );
			this.xtraTabPagePhoneI.Name = "xtraTabPagePhoneI";
			resources.ApplyResources ( this.xtraTabPagePhoneI, "xtraTabPagePhoneI" );
			// 
			// linkLabel1
			// 
			resources.ApplyResources ( this.linkLabel1, "linkLabel1" );
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.TabStop = true;
			// The _1 suffix is part of the handler name. The wiring must match it exactly.
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler ( this.linkLabel1_LinkClicked_1 );
			// 
			// labelControl27
			// 
			resources.ApplyResources ( this.labelControl27, "labelControl27" );
			this.labelControl27.Name = "labelControl27";
			// 
			// xtraTabPagePhoneGoogle
			// 
			this.xtraTabPagePhoneGoogle.Controls.Add ( this.simpleButtonXGDisconnect );
			this.xtraTabPagePhoneGoogle.Controls.Add ( this.spinEditGoogleBackgroundSync );
			this.xtraTabPagePhoneGoogle.Controls.Add ( this.labelControlGoogleBackgroundInterval );
			this.xtraTabPagePhoneGoogle.Controls.Add ( this.checkEditGoogleBackgroundSync );
			this.xtraTabPagePhoneGoogle.Controls.Add ( this.panelGoogleHelp );
			this.xtraTabPagePhoneGoogle.Controls.Add ( this.groupControlXGoogleSyncNow );
			this.xtraTabPagePhoneGoogle.Controls.Add ( this.labelControlXGoogleOk );
			this.xtraTabPagePhoneGoogle.Controls.Add ( this.simpleButtonXGConnect );
			this.xtraTabPagePhoneGoogle.Controls.Add ( this.groupControlXGoogleContacts );
			this.xtraTabPagePhoneGoogle.Controls.Add ( this.groupControlXGoogleCals );
			this.xtraTabPagePhoneGoogle.Controls.Add ( this.textEditXGAccount );
			this.xtraTabPagePhoneGoogle.Controls.Add ( this.labelControl22 );
			this.xtraTabPagePhoneGoogle.Name = "xtraTabPagePhoneGoogle";
			resources.ApplyResources ( this.xtraTabPagePhoneGoogle, "xtraTabPagePhoneGoogle" );
			// 
			// simpleButtonXGDisconnect
			// 
			resources.ApplyResources ( this.simpleButtonXGDisconnect, "simpleButtonXGDisconnect" );
			this.simpleButtonXGDisconnect.Name = "simpleButtonXGDisconnect";
			this.simpleButtonXGDisconnect.Click += new System.EventHandler ( this.simpleButtonXGDisconnect_Click );
			// 
			// spinEditGoogleBackgroundSync
			// 
			resources.ApplyResources ( this.spinEditGoogleBackgroundSync, "spinEditGoogleBackgroundSync" );
			this.spinEditGoogleBackgroundSync.Name = "spinEditGoogleBackgroundSync";
			this.spinEditGoogleBackgroundSync.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( ) } );
			this.spinEditGoogleBackgroundSync.Properties.Mask.EditMask = resources.GetString ( "spinEditGoogleBackgroundSync.Properties.Mask.EditMask" );
			// { 10000000, 0, 0, 0 } and { 10, 0, 0, 0 } make the background sync interval range 10
			// to 10,000,000.
			this.spinEditGoogleBackgroundSync.Properties.MaxValue = new decimal ( new int [ ] { 10000000, 0, 0, 0 } );
			this.spinEditGoogleBackgroundSync.Properties.MinValue = new decimal ( new int [ ] { 10, 0, 0, 0 } );
			// Every value change fires this handler, including each spin click.
			this.spinEditGoogleBackgroundSync.EditValueChanged += new System.EventHandler ( this.spinEditGoogleBackgroundSync_EditValueChanged );
			// 
			// labelControlGoogleBackgroundInterval
			// 
			resources.ApplyResources ( this.labelControlGoogleBackgroundInterval, "labelControlGoogleBackgroundInterval" );
			this.labelControlGoogleBackgroundInterval.Name = "labelControlGoogleBackgroundInterval";
			// 
			// checkEditGoogleBackgroundSync
			// 
			resources.ApplyResources ( this.checkEditGoogleBackgroundSync, "checkEditGoogleBackgroundSync" );
			this.checkEditGoogleBackgroundSync.Name = "checkEditGoogleBackgroundSync";
			this.checkEditGoogleBackgroundSync.Properties.Caption = resources.GetString ( "checkEditGoogleBackgroundSync.Properties.Caption" );
			// Toggling background sync fires a handler, separate from the interval change.
			this.checkEditGoogleBackgroundSync.CheckedChanged += new System.EventHandler ( this.checkEditGoogleBackgroundSync_CheckedChanged );
			// 
			// panelGoogleHelp
			// 
			this.panelGoogleHelp.BackColor = System.Drawing.Color.White;
			this.panelGoogleHelp.Controls.Add ( this.groupControlHelp );
			resources.ApplyResources ( this.panelGoogleHelp, "panelGoogleHelp" );
			this.panelGoogleHelp.Name = "panelGoogleHelp";
			// 
			// groupControlHelp
			// 
			this.groupControlHelp.Controls.Add ( this.linkLabel2 );
			this.groupControlHelp.Controls.Add ( this.labelControl32 );
			resources.ApplyResources ( this.groupControlHelp, "groupControlHelp" );
			this.groupControlHelp.Name = "groupControlHelp";
			// 
			// linkLabel2
			// 
			resources.ApplyResources ( this.linkLabel2, "linkLabel2" );
			this.linkLabel2.Name = "linkLabel2";
			this.linkLabel2.TabStop = true;
			// Link inside the sync help group.
			this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler ( this.linkLabel2_LinkClicked );
			// 
			// labelControl32
			// 
			resources.ApplyResources ( this.labelControl32, "labelControl32" );
			this.labelControl32.Name = "labelControl32";
			// 
			// groupControlXGoogleSyncNow
			// 
			resources.ApplyResources ( this.groupControlXGoogleSyncNow, "groupControlXGoogleSyncNow" );
			this.groupControlXGoogleSyncNow.Controls.Add ( this.simpleButton_GoogleSync );
			this.groupControlXGoogleSyncNow.Name = "groupControlXGoogleSyncNow";
			// 
			// simpleButton_GoogleSync
			// 
			resources.ApplyResources ( this.simpleButton_GoogleSync, "simpleButton_GoogleSync" );
			this.simpleButton_GoogleSync.Name = "simpleButton_GoogleSync";
			// The sync-now button is named simpleButton_GoogleSync but is wired to
			// simpleButton2_Click.
			this.simpleButton_GoogleSync.Click += new System.EventHandler ( this.simpleButton2_Click );
			// 
			// labelControlXGoogleOk
			// 
			resources.ApplyResources ( this.labelControlXGoogleOk, "labelControlXGoogleOk" );
			this.labelControlXGoogleOk.Name = "labelControlXGoogleOk";
			// 
			// simpleButtonXGConnect
			// 
			resources.ApplyResources ( this.simpleButtonXGConnect, "simpleButtonXGConnect" );
			this.simpleButtonXGConnect.Name = "simpleButtonXGConnect";
			this.simpleButtonXGConnect.Click += new System.EventHandler ( this.simpleButtonXGConnect_Click );
			// 
			// groupControlXGoogleContacts
			// 
			resources.ApplyResources ( this.groupControlXGoogleContacts, "groupControlXGoogleContacts" );
			this.groupControlXGoogleContacts.Controls.Add ( this.gridControlGoogleContFolders );
			this.groupControlXGoogleContacts.Controls.Add ( this.checkEditGoogleDoContacts );
			this.groupControlXGoogleContacts.Name = "groupControlXGoogleContacts";
			// 
			// gridControlGoogleContFolders
			// 
			resources.ApplyResources ( this.gridControlGoogleContFolders, "gridControlGoogleContFolders" );
			// MainView is the view the grid displays. gridView4 is registered in ViewCollection
			// but is not the main view.
			this.gridControlGoogleContFolders.MainView = this.gridViewContFolders;
			this.gridControlGoogleContFolders.Name = "gridControlGoogleContFolders";
			this.gridControlGoogleContFolders.ViewCollection.AddRange ( new DevExpress.XtraGrid.Views.Base.BaseView [ ] {
				this.gridViewContFolders,
				this.gridView4 } );
			// 
			// gridViewContFolders
			// 
			this.gridViewContFolders.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.gridViewContFolders.Columns.AddRange ( new DevExpress.XtraGrid.Columns.GridColumn [ ] {
				this.gridColumn6,
				this.gridColumn7,
				this.gridColumn8 } );
			this.gridViewContFolders.GridControl = this.gridControlGoogleContFolders;
			this.gridViewContFolders.Name = "gridViewContFolders";
			this.gridViewContFolders.OptionsView.ShowDetailButtons = false;
			this.gridViewContFolders.OptionsView.ShowGroupPanel = false;
			this.gridViewContFolders.OptionsView.ShowIndicator = false;
			this.gridViewContFolders.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
			// 
			// gridColumn6
			// 
			this.gridColumn6.FieldName = "GartarelFolderId";
			this.gridColumn6.Name = "gridColumn6";
			// The id and name columns are read-only, so only the mapping column can be edited.
			this.gridColumn6.OptionsColumn.AllowEdit = false;
			// 
			// gridColumn7
			// 
			resources.ApplyResources ( this.gridColumn7, "gridColumn7" );
			this.gridColumn7.FieldName = "GartarelFolderName";
			this.gridColumn7.Name = "gridColumn7";
			this.gridColumn7.OptionsColumn.AllowEdit = false;
			// 
			// gridColumn8
			// 
			resources.ApplyResources ( this.gridColumn8, "gridColumn8" );
			// The mapping column edits GOOGLE_FOLDER_ID through the shared lookup. The stored
			// value is whatever the lookup's value member gives.
			this.gridColumn8.ColumnEdit = this.repositoryItemGridLookUpEditXGContacts;
			this.gridColumn8.FieldName = "GOOGLE_FOLDER_ID";
			this.gridColumn8.Name = "gridColumn8";
			// 
			// gridView4
			// 
			this.gridView4.GridControl = this.gridControlGoogleContFolders;
			this.gridView4.Name = "gridView4";
			// 
			// checkEditGoogleDoContacts
			// 
			resources.ApplyResources ( this.checkEditGoogleDoContacts, "checkEditGoogleDoContacts" );
			this.checkEditGoogleDoContacts.Name = "checkEditGoogleDoContacts";
			this.checkEditGoogleDoContacts.Properties.Caption = resources.GetString ( "checkEditGoogleDoContacts.Properties.Caption" );
			// Toggling contact sync fires a handler.
			this.checkEditGoogleDoContacts.CheckedChanged += new System.EventHandler ( this.checkEditGoogleDoContacts_CheckedChanged );
			// 
			// groupControlXGoogleCals
			// 
			resources.ApplyResources ( this.groupControlXGoogleCals, "groupControlXGoogleCals" );
			this.groupControlXGoogleCals.Controls.Add ( this.checkEditGoogleDoAppts );
			this.groupControlXGoogleCals.Controls.Add ( this.gridControlGoogleApptFolders );
			this.groupControlXGoogleCals.Controls.Add ( this.labelControl26 );
			this.groupControlXGoogleCals.Controls.Add ( this.labelControl24 );
			this.groupControlXGoogleCals.Controls.Add ( this.comboBoxEditXGStart );
			this.groupControlXGoogleCals.Controls.Add ( this.comboBoxEditXGEnd );
			this.groupControlXGoogleCals.Controls.Add ( this.labelControl25 );
			this.groupControlXGoogleCals.Name = "groupControlXGoogleCals";
			// 
			// checkEditGoogleDoAppts
			// 
			resources.ApplyResources ( this.checkEditGoogleDoAppts, "checkEditGoogleDoAppts" );
			this.checkEditGoogleDoAppts.Name = "checkEditGoogleDoAppts";
			this.checkEditGoogleDoAppts.Properties.Caption = resources.GetString ( "checkEditGoogleDoAppts.Properties.Caption" );
			// Toggling appointment sync fires a handler.
			this.checkEditGoogleDoAppts.CheckedChanged += new System.EventHandler ( this.checkEditGoogleDoAppts_CheckedChanged );
			// 
			// gridControlGoogleApptFolders
			// 
			resources.ApplyResources ( this.gridControlGoogleApptFolders, "gridControlGoogleApptFolders" );
			this.gridControlGoogleApptFolders.MainView = this.gridViewGoogleApptFolders;
			this.gridControlGoogleApptFolders.Name = "gridControlGoogleApptFolders";
			// Only the calendars lookup is registered in this grid's RepositoryItems. The contacts
			// lookup reaches its grid only through ColumnEdit.
			this.gridControlGoogleApptFolders.RepositoryItems.AddRange ( new DevExpress.XtraEditors.Repository.RepositoryItem [ ] {
				this.repositoryItemGridLookUpEditXGCals } );
			this.gridControlGoogleApptFolders.ViewCollection.AddRange ( new DevExpress.XtraGrid.Views.Base.BaseView [ ] {
				this.gridViewGoogleApptFolders,
				this.gridView2 } );
			// 
			// gridViewGoogleApptFolders
			// 
			this.gridViewGoogleApptFolders.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			// Same three-column pattern as the contacts grid: id, name, mapped folder.
			this.gridViewGoogleApptFolders.Columns.AddRange ( new DevExpress.XtraGrid.Columns.GridColumn [ ] {
				this.gridColumnXGApptPimId,
				this.gridColumnXGApptPimName,
				this.gridColumnXGApptGoogle } );
			this.gridViewGoogleApptFolders.GridControl = this.gridControlGoogleApptFolders;
			this.gridViewGoogleApptFolders.Name = "gridViewGoogleApptFolders";
			this.gridViewGoogleApptFolders.OptionsView.ShowDetailButtons = false;
			this.gridViewGoogleApptFolders.OptionsView.ShowGroupPanel = false;
			this.gridViewGoogleApptFolders.OptionsView.ShowIndicator = false;
			this.gridViewGoogleApptFolders.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
			// 
			// gridColumnXGApptPimId
			// 
			this.gridColumnXGApptPimId.FieldName = "GartarelFolderId";
			this.gridColumnXGApptPimId.Name = "gridColumnXGApptPimId";
			this.gridColumnXGApptPimId.OptionsColumn.AllowEdit = false;
			// 
			// gridColumnXGApptPimName
			// 
			resources.ApplyResources ( this.gridColumnXGApptPimName, "gridColumnXGApptPimName" );
			this.gridColumnXGApptPimName.FieldName = "GartarelFolderName";
			this.gridColumnXGApptPimName.Name = "gridColumnXGApptPimName";
			this.gridColumnXGApptPimName.OptionsColumn.AllowEdit = false;
			// 
			// gridColumnXGApptGoogle
			// 
			resources.ApplyResources ( this.gridColumnXGApptGoogle, "gridColumnXGApptGoogle" );
			this.gridColumnXGApptGoogle.ColumnEdit = this.repositoryItemGridLookUpEditXGCals;
			// The calendar mapping writes to the same GOOGLE_FOLDER_ID field name as the contacts
			// mapping.
			this.gridColumnXGApptGoogle.FieldName = "GOOGLE_FOLDER_ID";
			this.gridColumnXGApptGoogle.Name = "gridColumnXGApptGoogle";
			// 
			// repositoryItemGridLookUpEditXGCals
			// 
			this.repositoryItemGridLookUpEditXGCals.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFitResizePopup;
			this.repositoryItemGridLookUpEditXGCals.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( (DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject ( "repositoryItemGridLookUpEditXGCals.Buttons" ) ) } );
			this.repositoryItemGridLookUpEditXGCals.Name = "repositoryItemGridLookUpEditXGCals";
			resources.ApplyResources ( this.repositoryItemGridLookUpEditXGCals, "repositoryItemGridLookUpEditXGCals" );
			this.repositoryItemGridLookUpEditXGCals.PopupSizeable = false;
			this.repositoryItemGridLookUpEditXGCals.ShowFooter = false;
			// Shares the popup view with the contacts lookup.
			this.repositoryItemGridLookUpEditXGCals.View = this.repositoryItemGridLookUpEdit1View;
			// BeforeShowMenu fires before the lookup's context menu opens, which lets the handler
			// change or suppress the menu.
			this.repositoryItemGridLookUpEditXGCals.BeforeShowMenu += new DevExpress.XtraEditors.Controls.BeforeShowMenuEventHandler ( this.repositoryItemGridLookUpEditXGCals_BeforeShowMenu );
			// 
			// gridView2
			// 
			this.gridView2.GridControl = this.gridControlGoogleApptFolders;
			this.gridView2.Name = "gridView2";
			// 
			// labelControl26
			// 
			resources.ApplyResources ( this.labelControl26, "labelControl26" );
			this.labelControl26.Name = "labelControl26";
			// 
			// labelControl24
			// 
			resources.ApplyResources ( this.labelControl24, "labelControl24" );
			this.labelControl24.Name = "labelControl24";
			// 
			// comboBoxEditXGStart
			// 
			resources.ApplyResources ( this.comboBoxEditXGStart, "comboBoxEditXGStart" );
			this.comboBoxEditXGStart.Name = "comboBoxEditXGStart";
			this.comboBoxEditXGStart.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( (DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject ( "comboBoxEditXGStart.Properties.Buttons" ) ) } );
			// The sync start and end combos have no items and no change handlers. Code must fill
			// them and read them back.
			this.comboBoxEditXGStart.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// comboBoxEditXGEnd
			// 
			resources.ApplyResources ( this.comboBoxEditXGEnd, "comboBoxEditXGEnd" );
			this.comboBoxEditXGEnd.Name = "comboBoxEditXGEnd";
			this.comboBoxEditXGEnd.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( (DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject ( "comboBoxEditXGEnd.Properties.Buttons" ) ) } );
			this.comboBoxEditXGEnd.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// labelControl25
			// 
			resources.ApplyResources ( this.labelControl25, "labelControl25" );
			this.labelControl25.Name = "labelControl25";
			// 
			// textEditXGAccount
			// 
			resources.ApplyResources ( this.textEditXGAccount, "textEditXGAccount" );
			this.textEditXGAccount.Name = "textEditXGAccount";
			// TextChanged fires on every keystroke in the account box, not only when editing ends.
			this.textEditXGAccount.TextChanged += new System.EventHandler ( this.textEditXGAccount_TextChanged );
			// 
			// labelControl22
			// 
			resources.ApplyResources ( this.labelControl22, "labelControl22" );
			this.labelControl22.Name = "labelControl22";
			// 
			// xtraTabPageBB
			// 
			this.xtraTabPageBB.Controls.Add ( this.linkLabelBB );
			this.xtraTabPageBB.Controls.Add ( this.labelControl33 );
			this.xtraTabPageBB.Name = "xtraTabPageBB";
			resources.ApplyResources ( this.xtraTabPageBB, "xtraTabPageBB" );
			// 
			// linkLabelBB
			// 
			resources.ApplyResources ( this.linkLabelBB, "linkLabelBB" );
			this.linkLabelBB.Name = "linkLabelBB";
			this.linkLabelBB.TabStop = true;
			// Handler for the link on the third sync page.
			this.linkLabelBB.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler ( this.linkLabelBB_LinkClicked );
			// 
			// labelControl33
			// 
			resources.ApplyResources ( this.labelControl33, "labelControl33" );
			this.labelControl33.Name = "labelControl33";
			// 
			// tabChat
			// 
			this.tabChat.Controls.Add ( this.groupControl17 );
			this.tabChat.Controls.Add ( this.groupControl16 );
			this.tabChat.Controls.Add ( this.groupControl15 );
			this.tabChat.Controls.Add ( this.groupControl14 );
			this.tabChat.Name = "tabChat";
			resources.ApplyResources ( this.tabChat, "tabChat" );
			// 
			// groupControl17
			// 
			resources.ApplyResources ( this.groupControl17, "groupControl17" );
			this.groupControl17.AppearanceCaption.Font = (System.Drawing.Font) resources.GetObject ( "groupControl17.AppearanceCaption.Font" );
			this.groupControl17.AppearanceCaption.Options.UseFont = true;
			this.groupControl17.Controls.Add ( this.labelControl42 );
			this.groupControl17.Controls.Add ( this.checkedListBoxControlBlockMsg );
			this.groupControl17.Name = "groupControl17";
			// 
			// labelControl42
			// 
			resources.ApplyResources ( this.labelControl42, "labelControl42" );
			this.labelControl42.Name = "labelControl42";
			// 
			// checkedListBoxControlBlockMsg
			// 
			resources.ApplyResources ( this.checkedListBoxControlBlockMsg, "checkedListBoxControlBlockMsg" );
			this.checkedListBoxControlBlockMsg.CheckOnClick = true;
			this.checkedListBoxControlBlockMsg.MultiColumn = true;
			this.checkedListBoxControlBlockMsg.Name = "checkedListBoxControlBlockMsg";
			// ItemCheck fires as each item is checked or cleared in the block list.
			this.checkedListBoxControlBlockMsg.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler ( this.checkedListBoxControlBlockMsg_ItemCheck );
			// 
			// groupControl16
			// 
			resources.ApplyResources ( this.groupControl16, "groupControl16" );
			this.groupControl16.AppearanceCaption.Font = (System.Drawing.Font) resources.GetObject ( "groupControl16.AppearanceCaption.Font" );
			this.groupControl16.AppearanceCaption.Options.UseFont = true;
			this.groupControl16.Controls.Add ( this.checkEditDisableInstantMessaging );
			this.groupControl16.Controls.Add ( this.checkEditChatOpenPrivate );
			this.groupControl16.Controls.Add ( this.checkEditChatOpenPublic );
			this.groupControl16.Controls.Add ( this.labelControl40 );
			this.groupControl16.Name = "groupControl16";
			// 
			// checkEditDisableInstantMessaging
			// 
			resources.ApplyResources ( this.checkEditDisableInstantMessaging, "checkEditDisableInstantMessaging" );
			this.checkEditDisableInstantMessaging.Name = "checkEditDisableInstantMessaging";
			this.checkEditDisableInstantMessaging.Properties.Caption = resources.GetString ( "checkEditDisableInstantMessaging.Properties.Caption" );
			// Toggling this check fires a handler, which can enable or disable the other chat
			// options.
			this.checkEditDisableInstantMessaging.CheckedChanged += new System.EventHandler ( this.checkEditDisableInstantMessaging_CheckedChanged );
			// 
			// checkEditChatOpenPrivate
			// 
			resources.ApplyResources ( this.checkEditChatOpenPrivate, "checkEditChatOpenPrivate" );
			this.checkEditChatOpenPrivate.Name = "checkEditChatOpenPrivate";
			this.checkEditChatOpenPrivate.Properties.Caption = resources.GetString ( "checkEditChatOpenPrivate.Properties.Caption" );
			// 
			// checkEditChatOpenPublic
			// 
			resources.ApplyResources ( this.checkEditChatOpenPublic, "checkEditChatOpenPublic" );
			this.checkEditChatOpenPublic.Name = "checkEditChatOpenPublic";
			this.checkEditChatOpenPublic.Properties.Caption = resources.GetString ( "checkEditChatOpenPublic.Properties.Caption" );
			// 
			// labelControl40
			// 
			resources.ApplyResources ( this.labelControl40, "labelControl40" );
			this.labelControl40.Name = "labelControl40";
			// 
			// groupControl15
			// 
			resources.ApplyResources ( this.groupControl15, "groupControl15" );
			this.groupControl15.AppearanceCaption.Font = (System.Drawing.Font) resources.GetObject ( "groupControl15.AppearanceCaption.Font" );
			this.groupControl15.AppearanceCaption.Options.UseFont = true;
			this.groupControl15.Controls.Add ( this.colorEditSpeechBubble );
			this.groupControl15.Controls.Add ( this.labelControl44 );
			this.groupControl15.Controls.Add ( this.labelControl41 );
			this.groupControl15.Controls.Add ( this.comboBoxEditChatSkin );
			this.groupControl15.Name = "groupControl15";
			// 
			// colorEditSpeechBubble
			// 
			resources.ApplyResources ( this.colorEditSpeechBubble, "colorEditSpeechBubble" );
			this.colorEditSpeechBubble.Name = "colorEditSpeechBubble";
			this.colorEditSpeechBubble.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( (DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject ( "colorEditSpeechBubble.Properties.Buttons" ) ) } );
			// Standard text style lets the user type a colour value as well as pick one.
			this.colorEditSpeechBubble.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
			// 
			// labelControl44
			// 
			resources.ApplyResources ( this.labelControl44, "labelControl44" );
			this.labelControl44.Name = "labelControl44";
			// 
			// labelControl41
			// 
			resources.ApplyResources ( this.labelControl41, "labelControl41" );
			this.labelControl41.Name = "labelControl41";
			// 
			// comboBoxEditChatSkin
			// 
			resources.ApplyResources ( this.comboBoxEditChatSkin, "comboBoxEditChatSkin" );
			this.comboBoxEditChatSkin.Name = "comboBoxEditChatSkin";
			this.comboBoxEditChatSkin.Properties.AutoHeight = (bool) resources.GetObject ( "comboBoxEditChatSkin.Properties.AutoHeight" );
			this.comboBoxEditChatSkin.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( (DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject ( "comboBoxEditChatSkin.Properties.Buttons" ) ) } );
			// The two chat skin entries come from resources, and their order fixes their index.
			this.comboBoxEditChatSkin.Properties.Items.AddRange ( new object [ ] {
				resources.GetString ( "comboBoxEditChatSkin.Properties.Items" ),
				resources.GetString ( "comboBoxEditChatSkin.Properties.Items1" ) } );
			this.comboBoxEditChatSkin.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// groupControl14
			// 
			resources.ApplyResources ( this.groupControl14, "groupControl14" );
			this.groupControl14.AppearanceCaption.Font = (System.Drawing.Font) resources.GetObject ( "groupControl14.AppearanceCaption.Font" );
			this.groupControl14.AppearanceCaption.Options.UseFont = true;
			this.groupControl14.Controls.Add ( this.checkEditLoadOlderMessages );
			this.groupControl14.Controls.Add ( this.simpleButtonPlayIncMsgSound );
			this.groupControl14.Controls.Add ( this.comboBoxEditLoadOlderMessages );
			this.groupControl14.Controls.Add ( this.simpleButtonChooseSoundFileChat );
			this.groupControl14.Controls.Add ( this.comboBoxEditIncMsgSound );
			this.groupControl14.Controls.Add ( this.checkEditPlayIncMsg );
			this.groupControl14.Controls.Add ( this.labelControl43 );
			this.groupControl14.Controls.Add ( this.comboBoxEditChatSendMsgSC );
			this.groupControl14.Name = "groupControl14";
			// 
			// checkEditLoadOlderMessages
			// 
			resources.ApplyResources ( this.checkEditLoadOlderMessages, "checkEditLoadOlderMessages" );
			this.checkEditLoadOlderMessages.Name = "checkEditLoadOlderMessages";
			this.checkEditLoadOlderMessages.Properties.AutoHeight = (bool) resources.GetObject ( "checkEditLoadOlderMessages.Properties.AutoHeight" );
			this.checkEditLoadOlderMessages.Properties.Caption = resources.GetString ( "checkEditLoadOlderMessages.Properties.Caption" );
			// Toggling the older-messages check fires a handler, which can enable or disable the
			// range combo.
			this.checkEditLoadOlderMessages.CheckedChanged += new System.EventHandler ( this.checkEditLoadOlderMessages_CheckedChanged );
			// 
			// simpleButtonPlayIncMsgSound
			// 
			this.simpleButtonPlayIncMsgSound.Image = Gartarel.Properties.Resources._1313140917_player_play;
			resources.ApplyResources ( this.simpleButtonPlayIncMsgSound, "simpleButtonPlayIncMsgSound" );
			this.simpleButtonPlayIncMsgSound.Name = "simpleButtonPlayIncMsgSound";
			this.simpleButtonPlayIncMsgSound.Click += new System.EventHandler ( this.simpleButtonPlayIncMsgSound_Click );
			// 
			// comboBoxEditLoadOlderMessages
			// 
			resources.ApplyResources ( this.comboBoxEditLoadOlderMessages, "comboBoxEditLoadOlderMessages" );
			this.comboBoxEditLoadOlderMessages.Name = "comboBoxEditLoadOlderMessages";
			this.comboBoxEditLoadOlderMessages.Properties.AutoHeight = (bool) resources.GetObject ( "comboBoxEditLoadOlderMessages.Properties.AutoHeight" );
			this.comboBoxEditLoadOlderMessages.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( (DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject ( "comboBoxEditLoadOlderMessages.Properties.Buttons" ) ) } );
			// The six range entries come from resources, and their order fixes their index.
			this.comboBoxEditLoadOlderMessages.Properties.Items.AddRange ( new object [ ] {
				resources.GetString ( "comboBoxEditLoadOlderMessages.Properties.Items" ),
				resources.GetString ( "comboBoxEditLoadOlderMessages.Properties.Items1" ),
				resources.GetString ( "comboBoxEditLoadOlderMessages.Properties.Items2" ),
				resources.GetString ( "comboBoxEditLoadOlderMessages.Properties.Items3" ),
				resources.GetString ( "comboBoxEditLoadOlderMessages.Properties.Items4" ),
				resources.GetString ( "comboBoxEditLoadOlderMessages.Properties.Items5" ) } );
			this.comboBoxEditLoadOlderMessages.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// simpleButtonChooseSoundFileChat
			// 
			resources.ApplyResources ( this.simpleButtonChooseSoundFileChat, "simpleButtonChooseSoundFileChat" );
			this.simpleButtonChooseSoundFileChat.Name = "simpleButtonChooseSoundFileChat";
			this.simpleButtonChooseSoundFileChat.Click += new System.EventHandler ( this.simpleButtonChooseSoundFileChat_Click );
			// 
			// comboBoxEditIncMsgSound
			// 
			resources.ApplyResources ( this.comboBoxEditIncMsgSound, "comboBoxEditIncMsgSound" );
			this.comboBoxEditIncMsgSound.Name = "comboBoxEditIncMsgSound";
			this.comboBoxEditIncMsgSound.Properties.AutoHeight = (bool) resources.GetObject ( "comboBoxEditIncMsgSound.Properties.AutoHeight" );
			this.comboBoxEditIncMsgSound.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( (DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject ( "comboBoxEditIncMsgSound.Properties.Buttons" ) ) } );
			this.comboBoxEditIncMsgSound.Properties.Items.AddRange ( new object [ ] {
				resources.GetString ( "comboBoxEditIncMsgSound.Properties.Items" ) } );
			this.comboBoxEditIncMsgSound.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// checkEditPlayIncMsg
			// 
			resources.ApplyResources ( this.checkEditPlayIncMsg, "checkEditPlayIncMsg" );
			this.checkEditPlayIncMsg.Name = "checkEditPlayIncMsg";
			this.checkEditPlayIncMsg.Properties.AutoHeight = (bool) resources.GetObject ( "checkEditPlayIncMsg.Properties.AutoHeight" );
			this.checkEditPlayIncMsg.Properties.Caption = resources.GetString ( "checkEditPlayIncMsg.Properties.Caption" );
			// Toggling incoming-message sound fires a handler.
			this.checkEditPlayIncMsg.CheckedChanged += new System.EventHandler ( this.checkEditPlayIncMsg_CheckedChanged );
			// 
			// labelControl43
			// 
			resources.ApplyResources ( this.labelControl43, "labelControl43" );
			this.labelControl43.Name = "labelControl43";
			// 
			// comboBoxEditChatSendMsgSC
			// 
			resources.ApplyResources ( this.comboBoxEditChatSendMsgSC, "comboBoxEditChatSendMsgSC" );
			this.comboBoxEditChatSendMsgSC.Name = "comboBoxEditChatSendMsgSC";
			this.comboBoxEditChatSendMsgSC.Properties.AutoHeight = (bool) resources.GetObject ( "comboBoxEditChatSendMsgSC.Properties.AutoHeight" );
			this.comboBoxEditChatSendMsgSC.Properties.Buttons.AddRange ( new DevExpress.XtraEditors.Controls.EditorButton [ ] {
				new DevExpress.XtraEditors.Controls.EditorButton ( (DevExpress.XtraEditors.Controls.ButtonPredefines) resources.GetObject ( "comboBoxEditChatSendMsgSC.Properties.Buttons" ) ) } );
			// The two send-shortcut entries come from resources, and their order fixes their
			// index.
			this.comboBoxEditChatSendMsgSC.Properties.Items.AddRange ( new object [ ] {
				resources.GetString ( "comboBoxEditChatSendMsgSC.Properties.Items" ),
				resources.GetString ( "comboBoxEditChatSendMsgSC.Properties.Items1" ) } );
			this.comboBoxEditChatSendMsgSC.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// simpleButtonOk
			// 
			resources.ApplyResources ( this.simpleButtonOk, "simpleButtonOk" );
			// DialogResult OK closes a modal dialog once the Click handler has run. Setting
			// DialogResult back to None in the handler keeps it open.
			this.simpleButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.simpleButtonOk.Name = "simpleButtonOk";
			this.simpleButtonOk.Click += new System.EventHandler ( this.simpleButtonOk_Click );
			// 
			// simpleButtonCancel
			// 
			resources.ApplyResources ( this.simpleButtonCancel, "simpleButtonCancel" );
			// Cancel closes the modal dialog the same way, after its handler runs.
			this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.simpleButtonCancel.Name = "simpleButtonCancel";
			this.simpleButtonCancel.Click += new System.EventHandler ( this.simpleButtonCancel_Click );
			// 
			// simpleButtonApply
			// 
			resources.ApplyResources ( this.simpleButtonApply, "simpleButtonApply" );
			// Apply has no DialogResult, so the dialog stays open after its handler runs.
			this.simpleButtonApply.Name = "simpleButtonApply";
			this.simpleButtonApply.Click += new System.EventHandler ( this.simpleButtonApply_Click );
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.FileName = "openFileDialog1";
			// 
			// dxErrorProvider1
			// 
			this.dxErrorProvider1.ContainerControl = this;
			// 
			// tabPageScheme
			// 
			resources.ApplyResources ( this.tabPageScheme, "tabPageScheme" );
			// This TabPage is created and given resources but is never added to any tab control or
			// to the form.
			this.tabPageScheme.Name = "tabPageScheme";
			this.tabPageScheme.UseVisualStyleBackColor = true;
			// 
			// openFileDialogPicture
			// 
			this.openFileDialogPicture.FileName = "openFileDialog2";
			// 
			// UserLocalConfigView
			// 
			resources.ApplyResources ( this, "$this" );
			// Font scaling resizes the form and its controls with the system font, relative to the
			// design font in resources.
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			// Controls added later are placed above earlier ones in z-order. That order matters
			// for docked or overlapping controls.
			this.Controls.Add ( this.tabControlUserLocalConfig );
			this.Controls.Add ( this.simpleButtonApply );
			this.Controls.Add ( this.simpleButtonOk );
			this.Controls.Add ( this.simpleButtonCancel );
			this.Name = "UserLocalConfigView";
			// The size grip is hidden.
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			// Load runs after InitializeComponent, once the handle exists and before the first
			// display. Controls are filled from stored settings there.
			this.Load += new System.EventHandler ( this.UserLocalConfigView_Load );
			( (System.ComponentModel.ISupportInitialize) ( this.repositoryItemGridLookUpEditXGContacts ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.repositoryItemGridLookUpEdit1View ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.tabControlUserLocalConfig ) ).EndInit ( );
			// ResumeLayout(false) ends suspension without forcing a layout. Containers that also
			// call PerformLayout get an explicit pass.
			this.tabControlUserLocalConfig.ResumeLayout ( false );
			this.xtraTabPage1.ResumeLayout ( false );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl8 ) ).EndInit ( );
			this.groupControl8.ResumeLayout ( false );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditShowOnlySelectedUsers.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkedListBoxControlSelectedUsers ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl1 ) ).EndInit ( );
			this.groupControl1.ResumeLayout ( false );
			this.groupControl1.PerformLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditSkin.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl5 ) ).EndInit ( );
			this.groupControl5.ResumeLayout ( false );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditAutoLogin.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditStartMinimized.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl2 ) ).EndInit ( );
			this.groupControl2.ResumeLayout ( false );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditLanguage.Properties ) ).EndInit ( );
			this.xtraTabPage2.ResumeLayout ( false );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl10 ) ).EndInit ( );
			this.groupControl10.ResumeLayout ( false );
			this.groupControl10.PerformLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.spinEditApptDuration.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditApptReminder.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditApptPushReminder.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditDefaultReminder.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControlSchedulerDisplayGroup ) ).EndInit ( );
			this.groupControlSchedulerDisplayGroup.ResumeLayout ( false );
			this.groupControlSchedulerDisplayGroup.PerformLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditReminderSound.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditPlayReminder.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditApptBGFolder.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.imageComboBoxEditApptStatus.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.imageComboBoxEditApptAllDayStatus.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.imageComboBoxEditDisplayTimeAs.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditShowEndTime.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditApptShadows.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditShowStartTime.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditApptShowPopup.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditApptLockItem.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl3 ) ).EndInit ( );
			this.groupControl3.ResumeLayout ( false );
			this.groupControl3.PerformLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditTimeRangeStart.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditTimeRangeEnd.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditPartition.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl4 ) ).EndInit ( );
			this.groupControl4.ResumeLayout ( false );
			this.groupControl4.PerformLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditHolidays.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditHolidayEnable.Properties ) ).EndInit ( );
			this.xtraTabPageRssFeed.ResumeLayout ( false );
			this.xtraTabPageRssFeed.PerformLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.spinEditRssItemCount.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditRssEnabled.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.textEditRssUrl.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.spinEditRssUpdateIntervall.Properties ) ).EndInit ( );
			this.xtraTabPageEmail.ResumeLayout ( false );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControlFont ) ).EndInit ( );
			this.groupControlFont.ResumeLayout ( false );
			( (System.ComponentModel.ISupportInitialize) ( this.spinEditHtmlFontSize.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.fontEditHtmlFontName.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.grcLayoutCommon ) ).EndInit ( );
			this.grcLayoutCommon.ResumeLayout ( false );
			( (System.ComponentModel.ISupportInitialize) ( this.chkShowColor.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.grcFoldersView ) ).EndInit ( );
			this.grcFoldersView.ResumeLayout ( false );
			( (System.ComponentModel.ISupportInitialize) ( this.chkGroupByDate.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.grcDesign ) ).EndInit ( );
			this.grcDesign.ResumeLayout ( false );
			this.grcDesign.PerformLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.chkShowAddress.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.spinEditEmailPreviewLines.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControlSignatures ) ).EndInit ( );
			this.groupControlSignatures.ResumeLayout ( false );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl12 ) ).EndInit ( );
			this.groupControl12.ResumeLayout ( false );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl6 ) ).EndInit ( );
			this.groupControl6.ResumeLayout ( false );
			( (System.ComponentModel.ISupportInitialize) ( this.chkSound.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl9 ) ).EndInit ( );
			this.groupControl9.ResumeLayout ( false );
			this.groupControl9.PerformLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.spinEditEmailSeconds.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.chkMarkRead.Properties ) ).EndInit ( );
			this.xtraTabPageMobile.ResumeLayout ( false );
			this.xtraTabPageMobile.PerformLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditXConfigType.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.xtraTabControlXConfig ) ).EndInit ( );
			this.xtraTabControlXConfig.ResumeLayout ( false );
			this.xtraTabPagePhoneI.ResumeLayout ( false );
			this.xtraTabPagePhoneI.PerformLayout ( );
			this.xtraTabPagePhoneGoogle.ResumeLayout ( false );
			this.xtraTabPagePhoneGoogle.PerformLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.spinEditGoogleBackgroundSync.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditGoogleBackgroundSync.Properties ) ).EndInit ( );
			this.panelGoogleHelp.ResumeLayout ( false );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControlHelp ) ).EndInit ( );
			this.groupControlHelp.ResumeLayout ( false );
			this.groupControlHelp.PerformLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControlXGoogleSyncNow ) ).EndInit ( );
			this.groupControlXGoogleSyncNow.ResumeLayout ( false );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControlXGoogleContacts ) ).EndInit ( );
			this.groupControlXGoogleContacts.ResumeLayout ( false );
			( (System.ComponentModel.ISupportInitialize) ( this.gridControlGoogleContFolders ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.gridViewContFolders ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.gridView4 ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditGoogleDoContacts.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControlXGoogleCals ) ).EndInit ( );
			this.groupControlXGoogleCals.ResumeLayout ( false );
			this.groupControlXGoogleCals.PerformLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditGoogleDoAppts.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.gridControlGoogleApptFolders ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.gridViewGoogleApptFolders ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.repositoryItemGridLookUpEditXGCals ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.gridView2 ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditXGStart.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditXGEnd.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.textEditXGAccount.Properties ) ).EndInit ( );
			this.xtraTabPageBB.ResumeLayout ( false );
			this.xtraTabPageBB.PerformLayout ( );
			this.tabChat.ResumeLayout ( false );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl17 ) ).EndInit ( );
			this.groupControl17.ResumeLayout ( false );
			this.groupControl17.PerformLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkedListBoxControlBlockMsg ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl16 ) ).EndInit ( );
			this.groupControl16.ResumeLayout ( false );
			this.groupControl16.PerformLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditDisableInstantMessaging.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditChatOpenPrivate.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditChatOpenPublic.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl15 ) ).EndInit ( );
			this.groupControl15.ResumeLayout ( false );
			this.groupControl15.PerformLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.colorEditSpeechBubble.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditChatSkin.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.groupControl14 ) ).EndInit ( );
			this.groupControl14.ResumeLayout ( false );
			this.groupControl14.PerformLayout ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditLoadOlderMessages.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditLoadOlderMessages.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditIncMsgSound.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.checkEditPlayIncMsg.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.comboBoxEditChatSendMsgSC.Properties ) ).EndInit ( );
			( (System.ComponentModel.ISupportInitialize) ( this.dxErrorProvider1 ) ).EndInit ( );
			// The final resume of the form releases all layout suspended at the start of the
			// method.
			this.ResumeLayout ( false );
			}

		#endregion
		}
	}
