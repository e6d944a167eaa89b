namespace Gartarel.Views
{
    partial class MainView
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The ribbon with the calendar and extras pages (the module pages are added by FindModules), the
        /// tab control with the calendar page, the dock panels, the tray icon and the alerts.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ribbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.ribbonStatusBar = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.repositoryItemProgressBarSchlotze = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
            this.popupMenuTray = new DevExpress.XtraBars.PopupMenu(this.components);
            this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.dockManager1 = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.dockPanelDateNavigator = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanelFolders = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanelRss = new DevExpress.XtraBars.Docking.DockPanel();
            this.xtraTabControlMain = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPageCalendar = new DevExpress.XtraTab.XtraTabPage();
            this.schedulerControl1 = new DevExpress.XtraScheduler.SchedulerControl();
            this.schedulerStorage1 = new DevExpress.XtraScheduler.SchedulerStorage(this.components);
            this.panel6 = new DevExpress.XtraEditors.PanelControl();
            this.labelControlSelectedTimeIntervall = new DevExpress.XtraEditors.LabelControl();
            this.labelControlNoCalendar = new DevExpress.XtraEditors.LabelControl();
            this.buttonEditFind = new DevExpress.XtraEditors.ButtonEdit();
            this.buttonAgenda = new DevExpress.XtraEditors.SimpleButton();
            this.rssWebBrowser = new System.Windows.Forms.WebBrowser();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.alertControlSyncMsg = new DevExpress.XtraBars.Alerter.AlertControl(this.components);
            this.alertControlNewMails = new DevExpress.XtraBars.Alerter.AlertControl(this.components);
            this.alertControliGartarel3Check = new DevExpress.XtraBars.Alerter.AlertControl(this.components);
            this.alertControliGartarel3Help = new DevExpress.XtraBars.Alerter.AlertControl(this.components);
            this.alertControliGartarelInfo = new DevExpress.XtraBars.Alerter.AlertControl(this.components);
            this.backgroundWorkeriGartarel3Check = new System.ComponentModel.BackgroundWorker();
            this.printableComponentLinkAppts = new DevExpress.XtraPrinting.PrintableComponentLink();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.rssTimer = new System.Timers.Timer();
            this.checkEdit1 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit2 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit3 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit4 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit5 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit6 = new DevExpress.XtraEditors.CheckEdit();
            this.checkEdit7 = new DevExpress.XtraEditors.CheckEdit();
            this.barButtonExportToCSV = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonImportFromICalendar = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonImportFromOutlook = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonImportFromVCF = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonContactExportToVCard = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem8 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem9 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem10 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem11 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem12 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem13 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem14 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem15 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem16 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem17 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem18 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem19 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem21 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem22 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem24 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemApptNew = new DevExpress.XtraScheduler.UI.NewAppointmentItem();
            this.barButtonItemCalItemEdit = new DevExpress.XtraScheduler.UI.OpenAppointmentItem();
            this.barButtonItemDayView = new DevExpress.XtraScheduler.UI.ViewSelectorItem(DevExpress.XtraScheduler.SchedulerViewType.Day);
            this.barButtonItemDeleteAppt = new DevExpress.XtraScheduler.UI.DeleteAppointmentsItem();
            this.barButtonItemEditAppt = new DevExpress.XtraScheduler.UI.OpenAppointmentItem();
            this.barButtonItemEditApptSeries = new DevExpress.XtraScheduler.UI.EditAppointmentSeriesItem();
            this.barButtonItemEventNew = new DevExpress.XtraScheduler.UI.NewAllDayEventItem();
            this.barButtonItemExportToOutlook = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemGroupDate = new DevExpress.XtraScheduler.UI.GroupBySelectorItem(DevExpress.XtraScheduler.SchedulerGroupType.Date);
            this.barButtonItemGroupFolder = new DevExpress.XtraScheduler.UI.GroupBySelectorItem(DevExpress.XtraScheduler.SchedulerGroupType.Resource);
            this.barButtonItemGroup_no = new DevExpress.XtraScheduler.UI.GroupBySelectorItem(DevExpress.XtraScheduler.SchedulerGroupType.None);
            this.barButtonItemImportStandAlone = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemInstantMSG = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemMonth = new DevExpress.XtraScheduler.UI.ViewSelectorItem(DevExpress.XtraScheduler.SchedulerViewType.Month);
            this.barButtonItemNewCalItem = new DevExpress.XtraScheduler.UI.NewAppointmentItem();
            this.barButtonItemNotifyMaximize = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemNotifyMinimize = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemNotifyQuit = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemPrint = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemPrintPageSettings = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemRssFeed = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemSearch = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemTimeLine = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemWeek = new DevExpress.XtraScheduler.UI.ViewSelectorItem(DevExpress.XtraScheduler.SchedulerViewType.Week);
            this.barButtonItemWorkingWeek = new DevExpress.XtraScheduler.UI.ViewSelectorItem(DevExpress.XtraScheduler.SchedulerViewType.WorkWeek);
            this.barButton_EmailProgress = new DevExpress.XtraBars.BarButtonItem();
            this.barButton_GoogleInfo = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemQuickView = new DevExpress.XtraBars.BarButtonItem();
            this.bbi_google_sync = new DevExpress.XtraBars.BarButtonItem();
            this.bbi_configMobileSync = new DevExpress.XtraBars.BarButtonItem();
            this.bbi_iGartarel3 = new DevExpress.XtraBars.BarButtonItem();
            this.iAppFilter = new DevExpress.XtraBars.BarButtonItem();
            this.iAppFilterClear = new DevExpress.XtraBars.BarButtonItem();
            this.iApptCategories = new DevExpress.XtraBars.BarButtonItem();
            this.iButtonCalCopy = new DevExpress.XtraBars.BarButtonItem();
            this.iButtonCalCut = new DevExpress.XtraBars.BarButtonItem();
            this.iButtonCalPaste = new DevExpress.XtraBars.BarButtonItem();
            this.iContactCategories = new DevExpress.XtraBars.BarButtonItem();
            this.iError = new DevExpress.XtraBars.BarButtonItem();
            this.iHelp = new DevExpress.XtraBars.BarButtonItem();
            this.iHelpItemAbout = new DevExpress.XtraBars.BarButtonItem();
            this.iLiveHelp = new DevExpress.XtraBars.BarButtonItem();
            this.iOptions = new DevExpress.XtraBars.BarButtonItem();
            this.iOptionsAdmin = new DevExpress.XtraBars.BarButtonItem();
            this.iOptionsUser = new DevExpress.XtraBars.BarButtonItem();
            this.iSkypeManger = new DevExpress.XtraBars.BarButtonItem();
            this.iSystemReport = new DevExpress.XtraBars.BarButtonItem();
            this.iStatusPhoneSync = new DevExpress.XtraBars.BarStaticItem();
            this.iStatusNetClient = new DevExpress.XtraBars.BarStaticItem();
            this.iPhoneSyncSchlotze = new DevExpress.XtraBars.BarEditItem();
            this.barCheckItem1 = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItem2 = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItem3 = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItem4 = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItem5 = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItem6 = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItem7 = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemCalendarWMonday = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemCalendarWTuesday = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemCalendarWWednesday = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemCalendarWThursday = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemCalendarWFriday = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemCalendarWSaturday = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemCalendarWSunday = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemMonthCompressWeekend = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemMonthShowWeekend = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemWeek5Days = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemWeek6Days = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemWeek7Days = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemWeekCompressed = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemWeekShowAllDay = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemWeekShowDayHeaders = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemWeekShowTimeOnly = new DevExpress.XtraBars.BarCheckItem();
            this.iGroupNone = new DevExpress.XtraScheduler.UI.GroupBySelectorItem(DevExpress.XtraScheduler.SchedulerGroupType.None);
            this.iGroupDate = new DevExpress.XtraScheduler.UI.GroupBySelectorItem(DevExpress.XtraScheduler.SchedulerGroupType.Date);
            this.iGroupResource = new DevExpress.XtraScheduler.UI.GroupBySelectorItem(DevExpress.XtraScheduler.SchedulerGroupType.Resource);
            this.barSubItem1 = new DevExpress.XtraBars.BarSubItem();
            this.barSubItem2 = new DevExpress.XtraBars.BarSubItem();
            this.barSubItem3 = new DevExpress.XtraBars.BarSubItem();
            this.barSubItem4 = new DevExpress.XtraBars.BarSubItem();
            this.barSubItem5 = new DevExpress.XtraBars.BarSubItem();
            this.bgSchedulerViewType = new DevExpress.XtraBars.BarButtonGroup();
            this.bgSchedulerGrouping = new DevExpress.XtraBars.BarButtonGroup();
            this.viewNavigatorBackwardItem1 = new DevExpress.XtraScheduler.UI.ViewNavigatorBackwardItem();
            this.viewNavigatorForwardItem1 = new DevExpress.XtraScheduler.UI.ViewNavigatorForwardItem();
            this.viewNavigatorTodayItem1 = new DevExpress.XtraScheduler.UI.ViewNavigatorTodayItem();
            this.viewNavigatorZoomInItem1 = new DevExpress.XtraScheduler.UI.ViewNavigatorZoomInItem();
            this.viewNavigatorZoomOutItem1 = new DevExpress.XtraScheduler.UI.ViewNavigatorZoomOutItem();
            this.viewSelectorItem1 = new DevExpress.XtraScheduler.UI.ViewSelectorItem(DevExpress.XtraScheduler.SchedulerViewType.Day);
            this.viewSelectorItem2 = new DevExpress.XtraScheduler.UI.ViewSelectorItem(DevExpress.XtraScheduler.SchedulerViewType.WorkWeek);
            this.viewSelectorItem3 = new DevExpress.XtraScheduler.UI.ViewSelectorItem(DevExpress.XtraScheduler.SchedulerViewType.Week);
            this.viewSelectorItem4 = new DevExpress.XtraScheduler.UI.ViewSelectorItem(DevExpress.XtraScheduler.SchedulerViewType.Month);
            this.viewSelectorItem5 = new DevExpress.XtraScheduler.UI.ViewSelectorItem(DevExpress.XtraScheduler.SchedulerViewType.Timeline);
            this.ribbonPageCalendar = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageExtras = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupAppointment = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupView = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupGrouping = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageCalClipboard = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupCalFilter = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupCalPrinting = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupData = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup3 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup4 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupNews = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupHelp = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.viewNavigatorRibbonPageGroup1 = new DevExpress.XtraScheduler.UI.ViewNavigatorRibbonPageGroup();
            this.viewSelectorRibbonPageGroup1 = new DevExpress.XtraScheduler.UI.ViewSelectorRibbonPageGroup();
            this.schedulerBarController1 = new DevExpress.XtraScheduler.UI.SchedulerBarController(this.components);
            this.viewNavigator1 = new DevExpress.XtraScheduler.UI.ViewNavigator(this.components);
            this.viewSelector1 = new DevExpress.XtraScheduler.UI.ViewSelector(this.components);
            this.popupMenuNewCalItem = new DevExpress.XtraBars.PopupMenu(this.components);
            this.popupMenuCalItemEdit = new DevExpress.XtraBars.PopupMenu(this.components);
            // bar items
            this.ribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
                this.barButtonExportToCSV,
                this.barButtonImportFromICalendar,
                this.barButtonImportFromOutlook,
                this.barButtonImportFromVCF,
                this.barButtonContactExportToVCard,
                this.barButtonItem8,
                this.barButtonItem9,
                this.barButtonItem10,
                this.barButtonItem11,
                this.barButtonItem12,
                this.barButtonItem13,
                this.barButtonItem14,
                this.barButtonItem15,
                this.barButtonItem16,
                this.barButtonItem17,
                this.barButtonItem18,
                this.barButtonItem19,
                this.barButtonItem21,
                this.barButtonItem22,
                this.barButtonItem24,
                this.barButtonItemApptNew,
                this.barButtonItemCalItemEdit,
                this.barButtonItemDayView,
                this.barButtonItemDeleteAppt,
                this.barButtonItemEditAppt,
                this.barButtonItemEditApptSeries,
                this.barButtonItemEventNew,
                this.barButtonItemExportToOutlook,
                this.barButtonItemGroupDate,
                this.barButtonItemGroupFolder,
                this.barButtonItemGroup_no,
                this.barButtonItemImportStandAlone,
                this.barButtonItemInstantMSG,
                this.barButtonItemMonth,
                this.barButtonItemNewCalItem,
                this.barButtonItemNotifyMaximize,
                this.barButtonItemNotifyMinimize,
                this.barButtonItemNotifyQuit,
                this.barButtonItemPrint,
                this.barButtonItemPrintPageSettings,
                this.barButtonItemRssFeed,
                this.barButtonItemSearch,
                this.barButtonItemTimeLine,
                this.barButtonItemWeek,
                this.barButtonItemWorkingWeek,
                this.barButton_EmailProgress,
                this.barButton_GoogleInfo,
                this.barButtonItemQuickView,
                this.bbi_google_sync,
                this.bbi_configMobileSync,
                this.bbi_iGartarel3,
                this.iAppFilter,
                this.iAppFilterClear,
                this.iApptCategories,
                this.iButtonCalCopy,
                this.iButtonCalCut,
                this.iButtonCalPaste,
                this.iContactCategories,
                this.iError,
                this.iHelp,
                this.iHelpItemAbout,
                this.iLiveHelp,
                this.iOptions,
                this.iOptionsAdmin,
                this.iOptionsUser,
                this.iSkypeManger,
                this.iSystemReport,
                this.iStatusPhoneSync,
                this.iStatusNetClient,
                this.iPhoneSyncSchlotze,
                this.barCheckItem1,
                this.barCheckItem2,
                this.barCheckItem3,
                this.barCheckItem4,
                this.barCheckItem5,
                this.barCheckItem6,
                this.barCheckItem7,
                this.barCheckItemCalendarWMonday,
                this.barCheckItemCalendarWTuesday,
                this.barCheckItemCalendarWWednesday,
                this.barCheckItemCalendarWThursday,
                this.barCheckItemCalendarWFriday,
                this.barCheckItemCalendarWSaturday,
                this.barCheckItemCalendarWSunday,
                this.barCheckItemMonthCompressWeekend,
                this.barCheckItemMonthShowWeekend,
                this.barCheckItemWeek5Days,
                this.barCheckItemWeek6Days,
                this.barCheckItemWeek7Days,
                this.barCheckItemWeekCompressed,
                this.barCheckItemWeekShowAllDay,
                this.barCheckItemWeekShowDayHeaders,
                this.barCheckItemWeekShowTimeOnly,
                this.iGroupNone,
                this.iGroupDate,
                this.iGroupResource,
                this.barSubItem1,
                this.barSubItem2,
                this.barSubItem3,
                this.barSubItem4,
                this.barSubItem5,
                this.bgSchedulerViewType,
                this.bgSchedulerGrouping,
                this.viewNavigatorBackwardItem1,
                this.viewNavigatorForwardItem1,
                this.viewNavigatorTodayItem1,
                this.viewNavigatorZoomInItem1,
                this.viewNavigatorZoomOutItem1,
                this.viewSelectorItem1,
                this.viewSelectorItem2,
                this.viewSelectorItem3,
                this.viewSelectorItem4,
                this.viewSelectorItem5});
            this.iPhoneSyncSchlotze.Edit = this.repositoryItemProgressBarSchlotze;
            this.iPhoneSyncSchlotze.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.iStatusPhoneSync.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.barButtonExportToCSV.Name = "barButtonExportToCSV";
            this.barButtonExportToCSV.Caption = "Export to CSV";
            this.barButtonExportToCSV.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonExportToCSV_ItemClick);
            this.barButtonImportFromICalendar.Name = "barButtonImportFromICalendar";
            this.barButtonImportFromICalendar.Caption = "Import from iCalendar";
            this.barButtonImportFromICalendar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonImportFromICalendar_ItemClick);
            this.barButtonImportFromOutlook.Name = "barButtonImportFromOutlook";
            this.barButtonImportFromOutlook.Caption = "Import from Outlook";
            this.barButtonImportFromOutlook.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonImportFromOutlook_ItemClick);
            this.barButtonImportFromVCF.Name = "barButtonImportFromVCF";
            this.barButtonImportFromVCF.Caption = "Import from vCard";
            this.barButtonImportFromVCF.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonImportFromVCF_ItemClick);
            this.barButtonContactExportToVCard.Name = "barButtonContactExportToVCard";
            this.barButtonContactExportToVCard.Caption = "Export contact to vCard";
            this.barButtonContactExportToVCard.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonContactExportToVCard_ItemClick);
            this.barButtonItem8.Name = "barButtonItem8";
            this.barButtonItem9.Name = "barButtonItem9";
            this.barButtonItem10.Name = "barButtonItem10";
            this.barButtonItem11.Name = "barButtonItem11";
            this.barButtonItem12.Name = "barButtonItem12";
            this.barButtonItem13.Name = "barButtonItem13";
            this.barButtonItem14.Name = "barButtonItem14";
            this.barButtonItem14.Caption = "Enter registration code";
            this.barButtonItem14.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem14_ItemClick);
            this.barButtonItem15.Name = "barButtonItem15";
            this.barButtonItem15.Caption = "Quit";
            this.barButtonItem15.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem15_ItemClick);
            this.barButtonItem16.Name = "barButtonItem16";
            this.barButtonItem17.Name = "barButtonItem17";
            this.barButtonItem17.Caption = "Export to vCalendar";
            this.barButtonItem17.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem17_ItemClick);
            this.barButtonItem18.Name = "barButtonItem18";
            this.barButtonItem19.Name = "barButtonItem19";
            this.barButtonItem21.Name = "barButtonItem21";
            this.barButtonItem21.Caption = "Import Gartarel data";
            this.barButtonItem21.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem21_ItemClick);
            this.barButtonItem22.Name = "barButtonItem22";
            this.barButtonItem22.Caption = "Export to iCalendar";
            this.barButtonItem22.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem22_ItemClick);
            this.barButtonItem24.Name = "barButtonItem24";
            this.barButtonItem24.Caption = "Import contacts from CSV";
            this.barButtonItem24.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem24_ItemClick);
            this.barButtonItemApptNew.Name = "barButtonItemApptNew";
            this.barButtonItemApptNew.Caption = "New appointment";
            this.barButtonItemCalItemEdit.Name = "barButtonItemCalItemEdit";
            this.barButtonItemCalItemEdit.Caption = "Edit";
            this.barButtonItemDayView.Name = "barButtonItemDayView";
            this.barButtonItemDayView.Caption = "Day";
            this.barButtonItemDeleteAppt.Name = "barButtonItemDeleteAppt";
            this.barButtonItemDeleteAppt.Caption = "Delete";
            this.barButtonItemEditAppt.Name = "barButtonItemEditAppt";
            this.barButtonItemEditAppt.Caption = "Edit appointment";
            this.barButtonItemEditApptSeries.Name = "barButtonItemEditApptSeries";
            this.barButtonItemEditApptSeries.Caption = "Edit series";
            this.barButtonItemEventNew.Name = "barButtonItemEventNew";
            this.barButtonItemEventNew.Caption = "New event";
            this.barButtonItemExportToOutlook.Name = "barButtonItemExportToOutlook";
            this.barButtonItemExportToOutlook.Caption = "Export to Outlook";
            this.barButtonItemExportToOutlook.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemExportToOutlook_ItemClick);
            this.barButtonItemGroupDate.Name = "barButtonItemGroupDate";
            this.barButtonItemGroupDate.Caption = "By date";
            this.barButtonItemGroupFolder.Name = "barButtonItemGroupFolder";
            this.barButtonItemGroupFolder.Caption = "By calendar";
            this.barButtonItemGroup_no.Name = "barButtonItemGroup_no";
            this.barButtonItemGroup_no.Caption = "No grouping";
            this.barButtonItemImportStandAlone.Name = "barButtonItemImportStandAlone";
            this.barButtonItemImportStandAlone.Caption = "Import from single-user version";
            this.barButtonItemImportStandAlone.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemImportStandAlone_ItemClick);
            this.barButtonItemInstantMSG.Name = "barButtonItemInstantMSG";
            this.barButtonItemInstantMSG.Caption = "Instant messages";
            this.barButtonItemInstantMSG.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemInstantMSG_ItemClick);
            this.barButtonItemMonth.Name = "barButtonItemMonth";
            this.barButtonItemMonth.Caption = "Month";
            this.barButtonItemNewCalItem.Name = "barButtonItemNewCalItem";
            this.barButtonItemNewCalItem.Caption = "New";
            this.barButtonItemNotifyMaximize.Name = "barButtonItemNotifyMaximize";
            this.barButtonItemNotifyMaximize.Caption = "Open Gartarel";
            this.barButtonItemNotifyMaximize.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemNotifyMaximize_ItemClick);
            this.barButtonItemNotifyMinimize.Name = "barButtonItemNotifyMinimize";
            this.barButtonItemNotifyMinimize.Caption = "Minimize";
            this.barButtonItemNotifyMinimize.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemNotifyMinimize_ItemClick);
            this.barButtonItemNotifyQuit.Name = "barButtonItemNotifyQuit";
            this.barButtonItemNotifyQuit.Caption = "Quit";
            this.barButtonItemNotifyQuit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemNotifyQuit_ItemClick);
            this.barButtonItemPrint.Name = "barButtonItemPrint";
            this.barButtonItemPrint.Caption = "Print";
            this.barButtonItemPrintPageSettings.Name = "barButtonItemPrintPageSettings";
            this.barButtonItemPrintPageSettings.Caption = "Page setup";
            this.barButtonItemRssFeed.Name = "barButtonItemRssFeed";
            this.barButtonItemRssFeed.Caption = "News";
            this.barButtonItemSearch.Name = "barButtonItemSearch";
            this.barButtonItemSearch.Caption = "Search";
            this.barButtonItemTimeLine.Name = "barButtonItemTimeLine";
            this.barButtonItemTimeLine.Caption = "Timeline";
            this.barButtonItemWeek.Name = "barButtonItemWeek";
            this.barButtonItemWeek.Caption = "Week";
            this.barButtonItemWorkingWeek.Name = "barButtonItemWorkingWeek";
            this.barButtonItemWorkingWeek.Caption = "Work week";
            this.barButton_EmailProgress.Name = "barButton_EmailProgress";
            this.barButton_EmailProgress.Caption = "Mail transmission";
            this.barButton_EmailProgress.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButton_EmailProgress_ItemClick);
            this.barButton_GoogleInfo.Name = "barButton_GoogleInfo";
            this.barButton_GoogleInfo.Caption = "Google sync result";
            this.barButton_GoogleInfo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButton_GoogleInfo_ItemClick);
            this.barButtonItemQuickView.Name = "barButtonItemQuickView";
            this.barButtonItemQuickView.Caption = "Quick view";
            this.barButtonItemQuickView.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemQuickView_ItemClick);
            this.bbi_google_sync.Name = "bbi_google_sync";
            this.bbi_google_sync.Caption = "Google sync";
            this.bbi_google_sync.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbi_google_sync_ItemClick);
            this.bbi_configMobileSync.Name = "bbi_configMobileSync";
            this.bbi_configMobileSync.Caption = "Mobile sync";
            this.bbi_configMobileSync.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbi_configMobileSync_ItemClick);
            this.bbi_iGartarel3.Name = "bbi_iGartarel3";
            this.bbi_iGartarel3.Caption = "Mobile app";
            this.bbi_iGartarel3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbi_iGartarel3_ItemClick);
            this.iAppFilter.Name = "iAppFilter";
            this.iAppFilterClear.Name = "iAppFilterClear";
            this.iApptCategories.Name = "iApptCategories";
            this.iApptCategories.Caption = "Appointment categories";
            this.iButtonCalCopy.Name = "iButtonCalCopy";
            this.iButtonCalCopy.Caption = "Copy";
            this.iButtonCalCut.Name = "iButtonCalCut";
            this.iButtonCalCut.Caption = "Cut";
            this.iButtonCalPaste.Name = "iButtonCalPaste";
            this.iButtonCalPaste.Caption = "Paste";
            this.iContactCategories.Name = "iContactCategories";
            this.iContactCategories.Caption = "Contact categories";
            this.iError.Name = "iError";
            this.iError.Caption = "Mail errors";
            this.iError.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.iError_ItemClick);
            this.iError.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.iHelp.Name = "iHelp";
            this.iHelpItemAbout.Name = "iHelpItemAbout";
            this.iLiveHelp.Name = "iLiveHelp";
            this.iOptions.Name = "iOptions";
            this.iOptions.Caption = "Options";
            this.iOptionsAdmin.Name = "iOptionsAdmin";
            this.iOptionsUser.Name = "iOptionsUser";
            this.iOptionsUser.Caption = "User options";
            this.iSkypeManger.Name = "iSkypeManger";
            this.iSkypeManger.Caption = "Skype";
            this.iSkypeManger.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.iSkypeManger_ItemClick);
            this.iSystemReport.Name = "iSystemReport";
            this.iSystemReport.Caption = "System report";
            this.barButtonItemPrint.ItemClick += this.barButtonItemPrint_ItemClick; this.barButtonItemPrintPageSettings.ItemClick += this.barButtonItemPrintPageSettings_ItemClick; this.iSystemReport.ItemClick += this.iSystemReport_ItemClick; this.barButtonItemTimeLine.ItemClick += this.barButtonItemTimeLine_ItemClick;
            this.iStatusPhoneSync.Name = "iStatusPhoneSync";
            this.iStatusNetClient.Name = "iStatusNetClient";
            this.iStatusNetClient.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.iStatusNetClient_ItemClick);
            this.iStatusNetClient.ItemDoubleClick += new DevExpress.XtraBars.ItemClickEventHandler(this.iStatusNetClient_ItemDoubleClick);
            this.iPhoneSyncSchlotze.Name = "iPhoneSyncSchlotze";
            this.barCheckItem1.Name = "barCheckItem1";
            this.barCheckItem2.Name = "barCheckItem2";
            this.barCheckItem3.Name = "barCheckItem3";
            this.barCheckItem4.Name = "barCheckItem4";
            this.barCheckItem5.Name = "barCheckItem5";
            this.barCheckItem6.Name = "barCheckItem6";
            this.barCheckItem7.Name = "barCheckItem7";
            this.barCheckItemCalendarWMonday.Name = "barCheckItemCalendarWMonday";
            this.barCheckItemCalendarWMonday.Caption = "Monday";
            this.barCheckItemCalendarWMonday.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemCalendarWMonday_CheckedChanged);
            this.barCheckItemCalendarWTuesday.Name = "barCheckItemCalendarWTuesday";
            this.barCheckItemCalendarWTuesday.Caption = "Tuesday";
            this.barCheckItemCalendarWTuesday.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemCalendarWTuesday_CheckedChanged);
            this.barCheckItemCalendarWWednesday.Name = "barCheckItemCalendarWWednesday";
            this.barCheckItemCalendarWWednesday.Caption = "Wednesday";
            this.barCheckItemCalendarWWednesday.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemCalendarWWednesday_CheckedChanged);
            this.barCheckItemCalendarWThursday.Name = "barCheckItemCalendarWThursday";
            this.barCheckItemCalendarWThursday.Caption = "Thursday";
            this.barCheckItemCalendarWThursday.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemCalendarWThursday_CheckedChanged);
            this.barCheckItemCalendarWFriday.Name = "barCheckItemCalendarWFriday";
            this.barCheckItemCalendarWFriday.Caption = "Friday";
            this.barCheckItemCalendarWFriday.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemCalendarWFriday_CheckedChanged);
            this.barCheckItemCalendarWSaturday.Name = "barCheckItemCalendarWSaturday";
            this.barCheckItemCalendarWSaturday.Caption = "Saturday";
            this.barCheckItemCalendarWSaturday.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemCalendarWSaturday_CheckedChanged);
            this.barCheckItemCalendarWSunday.Name = "barCheckItemCalendarWSunday";
            this.barCheckItemCalendarWSunday.Caption = "Sunday";
            this.barCheckItemCalendarWSunday.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemCalendarWSunday_CheckedChanged);
            this.barCheckItemMonthCompressWeekend.Name = "barCheckItemMonthCompressWeekend";
            this.barCheckItemMonthCompressWeekend.Caption = "Compress weekend";
            this.barCheckItemMonthCompressWeekend.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemMonthCompressWeekend_CheckedChanged);
            this.barCheckItemMonthShowWeekend.Name = "barCheckItemMonthShowWeekend";
            this.barCheckItemMonthShowWeekend.Caption = "Show weekend";
            this.barCheckItemMonthShowWeekend.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemMonthShowWeekend_CheckedChanged);
            this.barCheckItemWeek5Days.Name = "barCheckItemWeek5Days";
            this.barCheckItemWeek5Days.Caption = "5 days";
            this.barCheckItemWeek5Days.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemWeek5Days_CheckedChanged);
            this.barCheckItemWeek6Days.Name = "barCheckItemWeek6Days";
            this.barCheckItemWeek6Days.Caption = "6 days";
            this.barCheckItemWeek6Days.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemWeek6Days_CheckedChanged);
            this.barCheckItemWeek7Days.Name = "barCheckItemWeek7Days";
            this.barCheckItemWeek7Days.Caption = "7 days";
            this.barCheckItemWeek7Days.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemWeek7Days_CheckedChanged);
            this.barCheckItemWeekCompressed.Name = "barCheckItemWeekCompressed";
            this.barCheckItemWeekCompressed.Caption = "Compressed";
            this.barCheckItemWeekCompressed.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemWeekCompressed_CheckedChanged);
            this.barCheckItemWeekShowAllDay.Name = "barCheckItemWeekShowAllDay";
            this.barCheckItemWeekShowAllDay.Caption = "All-day area";
            this.barCheckItemWeekShowAllDay.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemWeekShowAllDay_CheckedChanged);
            this.barCheckItemWeekShowDayHeaders.Name = "barCheckItemWeekShowDayHeaders";
            this.barCheckItemWeekShowDayHeaders.Caption = "Day headers";
            this.barCheckItemWeekShowDayHeaders.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemWeekShowDayHeaders_CheckedChanged);
            this.barCheckItemWeekShowTimeOnly.Name = "barCheckItemWeekShowTimeOnly";
            this.barCheckItemWeekShowTimeOnly.Caption = "Time only";
            this.barCheckItemWeekShowTimeOnly.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemWeekShowTimeOnly_CheckedChanged);
            this.iGroupNone.Name = "iGroupNone";
            this.iGroupNone.Caption = "No grouping";
            this.iGroupDate.Name = "iGroupDate";
            this.iGroupDate.Caption = "Group by date";
            this.iGroupResource.Name = "iGroupResource";
            this.iGroupResource.Caption = "Group by calendar";
            this.barSubItem1.Name = "barSubItem1";
            this.barSubItem1.Caption = "Import";
            this.barSubItem2.Name = "barSubItem2";
            this.barSubItem2.Caption = "Export";
            this.barSubItem3.Name = "barSubItem3";
            this.barSubItem3.Caption = "Calendar view";
            this.barSubItem4.Name = "barSubItem4";
            this.barSubItem4.Caption = "Week view";
            this.barSubItem5.Name = "barSubItem5";
            this.barSubItem5.Caption = "Month view";
            this.bgSchedulerViewType.Name = "bgSchedulerViewType";
            this.bgSchedulerViewType.Caption = "View";
            this.bgSchedulerGrouping.Name = "bgSchedulerGrouping";
            this.bgSchedulerGrouping.Caption = "Grouping";
            this.viewNavigatorBackwardItem1.Name = "viewNavigatorBackwardItem1";
            this.viewNavigatorBackwardItem1.Caption = "Backward";
            this.viewNavigatorForwardItem1.Name = "viewNavigatorForwardItem1";
            this.viewNavigatorForwardItem1.Caption = "Forward";
            this.viewNavigatorTodayItem1.Name = "viewNavigatorTodayItem1";
            this.viewNavigatorTodayItem1.Caption = "Today";
            this.viewNavigatorZoomInItem1.Name = "viewNavigatorZoomInItem1";
            this.viewNavigatorZoomInItem1.Caption = "Zoom in";
            this.viewNavigatorZoomOutItem1.Name = "viewNavigatorZoomOutItem1";
            this.viewNavigatorZoomOutItem1.Caption = "Zoom out";
            this.viewSelectorItem1.Name = "viewSelectorItem1";
            this.viewSelectorItem1.Caption = "Day";
            this.viewSelectorItem2.Name = "viewSelectorItem2";
            this.viewSelectorItem2.Caption = "Work week";
            this.viewSelectorItem3.Name = "viewSelectorItem3";
            this.viewSelectorItem3.Caption = "Week";
            this.viewSelectorItem4.Name = "viewSelectorItem4";
            this.viewSelectorItem4.Caption = "Month";
            this.viewSelectorItem5.Name = "viewSelectorItem5";
            this.viewSelectorItem5.Caption = "Timeline";
            this.barSubItem1.ItemLinks.Add(this.barButtonImportFromVCF);
            this.barSubItem1.ItemLinks.Add(this.barButtonImportFromICalendar);
            this.barSubItem1.ItemLinks.Add(this.barButtonImportFromOutlook);
            this.barSubItem1.ItemLinks.Add(this.barButtonItem24);
            this.barSubItem1.ItemLinks.Add(this.barButtonItem21);
            this.barSubItem2.ItemLinks.Add(this.barButtonContactExportToVCard);
            this.barSubItem2.ItemLinks.Add(this.barButtonItem17);
            this.barSubItem2.ItemLinks.Add(this.barButtonItem22);
            this.barSubItem2.ItemLinks.Add(this.barButtonItemExportToOutlook);
            this.barSubItem2.ItemLinks.Add(this.barButtonExportToCSV);
            this.barSubItem3.ItemLinks.Add(this.barCheckItemCalendarWMonday);
            this.barSubItem3.ItemLinks.Add(this.barCheckItemCalendarWTuesday);
            this.barSubItem3.ItemLinks.Add(this.barCheckItemCalendarWWednesday);
            this.barSubItem3.ItemLinks.Add(this.barCheckItemCalendarWThursday);
            this.barSubItem3.ItemLinks.Add(this.barCheckItemCalendarWFriday);
            this.barSubItem3.ItemLinks.Add(this.barCheckItemCalendarWSaturday);
            this.barSubItem3.ItemLinks.Add(this.barCheckItemCalendarWSunday);
            this.barSubItem4.ItemLinks.Add(this.barCheckItemWeek5Days);
            this.barSubItem4.ItemLinks.Add(this.barCheckItemWeek6Days);
            this.barSubItem4.ItemLinks.Add(this.barCheckItemWeek7Days);
            this.barSubItem4.ItemLinks.Add(this.barCheckItemWeekCompressed);
            this.barSubItem4.ItemLinks.Add(this.barCheckItemWeekShowAllDay);
            this.barSubItem4.ItemLinks.Add(this.barCheckItemWeekShowDayHeaders);
            this.barSubItem4.ItemLinks.Add(this.barCheckItemWeekShowTimeOnly);
            this.barSubItem5.ItemLinks.Add(this.barCheckItemMonthShowWeekend);
            this.barSubItem5.ItemLinks.Add(this.barCheckItemMonthCompressWeekend);
            // New and Edit drop down their two items
            this.barButtonItemNewCalItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.barButtonItemNewCalItem.DropDownControl = this.popupMenuNewCalItem;
            this.popupMenuNewCalItem.Ribbon = this.ribbon;
            this.popupMenuNewCalItem.ItemLinks.Add(this.barButtonItemApptNew);
            this.popupMenuNewCalItem.ItemLinks.Add(this.barButtonItemEventNew);
            this.barButtonItemCalItemEdit.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.barButtonItemCalItemEdit.DropDownControl = this.popupMenuCalItemEdit;
            this.popupMenuCalItemEdit.Ribbon = this.ribbon;
            this.popupMenuCalItemEdit.ItemLinks.Add(this.barButtonItemEditAppt);
            this.popupMenuCalItemEdit.ItemLinks.Add(this.barButtonItemEditApptSeries);
            this.ribbonPageGroupAppointment.Name = "ribbonPageGroupAppointment";
            this.ribbonPageGroupAppointment.Text = "Appointment";
            this.ribbonPageGroupAppointment.ItemLinks.Add(this.barButtonItemNewCalItem);
            this.ribbonPageGroupAppointment.ItemLinks.Add(this.barButtonItemCalItemEdit);
            this.ribbonPageGroupAppointment.ItemLinks.Add(this.barButtonItemDeleteAppt);
            this.viewNavigatorRibbonPageGroup1.Name = "viewNavigatorRibbonPageGroup1";
            this.viewNavigatorRibbonPageGroup1.Text = "Navigate";
            this.viewNavigatorRibbonPageGroup1.ItemLinks.Add(this.viewNavigatorBackwardItem1);
            this.viewNavigatorRibbonPageGroup1.ItemLinks.Add(this.viewNavigatorForwardItem1);
            this.viewNavigatorRibbonPageGroup1.ItemLinks.Add(this.viewNavigatorTodayItem1);
            this.viewNavigatorRibbonPageGroup1.ItemLinks.Add(this.viewNavigatorZoomInItem1);
            this.viewNavigatorRibbonPageGroup1.ItemLinks.Add(this.viewNavigatorZoomOutItem1);
            this.viewSelectorRibbonPageGroup1.Name = "viewSelectorRibbonPageGroup1";
            this.viewSelectorRibbonPageGroup1.Text = "Arrange";
            this.viewSelectorRibbonPageGroup1.ItemLinks.Add(this.viewSelectorItem1);
            this.viewSelectorRibbonPageGroup1.ItemLinks.Add(this.viewSelectorItem2);
            this.viewSelectorRibbonPageGroup1.ItemLinks.Add(this.viewSelectorItem3);
            this.viewSelectorRibbonPageGroup1.ItemLinks.Add(this.viewSelectorItem4);
            this.bgSchedulerViewType.ItemLinks.Add(this.barButtonItemDayView);
            this.bgSchedulerViewType.ItemLinks.Add(this.barButtonItemWorkingWeek);
            this.bgSchedulerViewType.ItemLinks.Add(this.barButtonItemWeek);
            this.bgSchedulerViewType.ItemLinks.Add(this.barButtonItemMonth);
            this.viewSelectorRibbonPageGroup1.ItemLinks.Add(this.barButtonItemTimeLine);
            this.ribbonPageGroupView.Name = "ribbonPageGroupView";
            this.ribbonPageGroupView.Text = "View";
            this.ribbonPageGroupView.ItemLinks.Add(this.bgSchedulerViewType);
            this.ribbonPageGroupView.ItemLinks.Add(this.barSubItem3);
            this.ribbonPageGroupView.ItemLinks.Add(this.barSubItem4);
            this.ribbonPageGroupView.ItemLinks.Add(this.barSubItem5);
            this.ribbonPageGroupView.ItemLinks.Add(this.barButtonItemQuickView);
            this.ribbonPageGroupGrouping.Name = "ribbonPageGroupGrouping";
            this.ribbonPageGroupGrouping.Text = "Grouping";
            this.ribbonPageGroupGrouping.ItemLinks.Add(this.bgSchedulerGrouping);
            this.bgSchedulerGrouping.ItemLinks.Add(this.iGroupNone);
            this.bgSchedulerGrouping.ItemLinks.Add(this.iGroupDate);
            this.bgSchedulerGrouping.ItemLinks.Add(this.iGroupResource);
            this.ribbonPageGroupGrouping.ItemLinks.Add(this.barButtonItemGroup_no);
            this.ribbonPageGroupGrouping.ItemLinks.Add(this.barButtonItemGroupDate);
            this.ribbonPageGroupGrouping.ItemLinks.Add(this.barButtonItemGroupFolder);
            this.ribbonPageCalClipboard.Name = "ribbonPageCalClipboard";
            this.ribbonPageCalClipboard.Text = "Clipboard";
            this.ribbonPageCalClipboard.ItemLinks.Add(this.iButtonCalCut);
            this.ribbonPageCalClipboard.ItemLinks.Add(this.iButtonCalCopy);
            this.ribbonPageCalClipboard.ItemLinks.Add(this.iButtonCalPaste);
            this.ribbonPageGroupCalFilter.Name = "ribbonPageGroupCalFilter";
            this.ribbonPageGroupCalFilter.Text = "Filter";
            this.ribbonPageGroupCalFilter.ItemLinks.Add(this.iApptCategories);
            this.ribbonPageGroupCalFilter.ItemLinks.Add(this.iContactCategories);
            this.ribbonPageGroupCalFilter.ItemLinks.Add(this.barButtonItemSearch);
            this.ribbonPageGroupCalPrinting.Name = "ribbonPageGroupCalPrinting";
            this.ribbonPageGroupCalPrinting.Text = "Print";
            this.ribbonPageGroupCalPrinting.ItemLinks.Add(this.barButtonItemPrint);
            this.ribbonPageGroupCalPrinting.ItemLinks.Add(this.barButtonItemPrintPageSettings);
            this.ribbonPageGroupData.Name = "ribbonPageGroupData";
            this.ribbonPageGroupData.Text = "Data";
            this.ribbonPageGroupData.ItemLinks.Add(this.barSubItem1);
            this.ribbonPageGroupData.ItemLinks.Add(this.barSubItem2);
            this.ribbonPageGroupData.ItemLinks.Add(this.barButtonItemImportStandAlone);
            this.ribbonPageGroupData.ItemLinks.Add(this.bbi_google_sync);
            this.ribbonPageGroupData.ItemLinks.Add(this.barButton_GoogleInfo);
            this.ribbonPageGroupData.ItemLinks.Add(this.bbi_configMobileSync);
            this.ribbonPageGroupData.ItemLinks.Add(this.bbi_iGartarel3);
            this.ribbonPageGroup3.Name = "ribbonPageGroup3";
            this.ribbonPageGroup3.Text = "Options";
            this.ribbonPageGroup3.ItemLinks.Add(this.iOptions);
            this.ribbonPageGroup3.ItemLinks.Add(this.iOptionsUser);
            this.ribbonPageGroup3.ItemLinks.Add(this.barButtonItem14);
            this.ribbonPageGroup3.ItemLinks.Add(this.barButtonItem15);
            this.ribbonPageGroup4.Name = "ribbonPageGroup4";
            this.ribbonPageGroup4.Text = "Tools";
            this.ribbonPageGroup4.ItemLinks.Add(this.iSkypeManger);
            this.ribbonPageGroup4.ItemLinks.Add(this.barButtonItemInstantMSG);
            this.ribbonPageGroup4.ItemLinks.Add(this.barButton_EmailProgress);
            this.ribbonPageGroup4.ItemLinks.Add(this.iError);
            this.ribbonPageGroup4.ItemLinks.Add(this.iSystemReport);
            this.ribbonPageGroupNews.Name = "ribbonPageGroupNews";
            this.ribbonPageGroupNews.Text = "News";
            this.ribbonPageGroupNews.ItemLinks.Add(this.barButtonItemRssFeed);
            this.ribbonPageGroupHelp.Name = "ribbonPageGroupHelp";
            this.ribbonPageGroupHelp.Text = "Help";
            this.ribbonPageCalendar.Name = "ribbonPageCalendar";
            this.ribbonPageCalendar.Text = "Calendar";
            this.ribbonPageCalendar.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] { this.ribbonPageGroupAppointment, this.viewNavigatorRibbonPageGroup1, this.viewSelectorRibbonPageGroup1, this.ribbonPageGroupView, this.ribbonPageGroupGrouping, this.ribbonPageCalClipboard, this.ribbonPageGroupCalFilter, this.ribbonPageGroupCalPrinting });
            this.ribbonPageExtras.Name = "ribbonPageExtras";
            this.ribbonPageExtras.Text = "Extras";
            this.ribbonPageExtras.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] { this.ribbonPageGroupData, this.ribbonPageGroup3, this.ribbonPageGroup4, this.ribbonPageGroupNews });
            // ribbon, status bar, tray menu
            this.ribbon.Name = "ribbon";
            this.ribbon.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] { this.ribbonPageCalendar, this.ribbonPageExtras });
            this.ribbon.RepositoryItems.Add(this.repositoryItemProgressBarSchlotze);
            this.ribbon.StatusBar = this.ribbonStatusBar;
            this.ribbon.SelectedPageChanging += new DevExpress.XtraBars.Ribbon.RibbonPageChangingEventHandler(this.ribbon_SelectedPageChanging);
            this.ribbon.SelectedPageChanged += new System.EventHandler(this.ribbon_SelectedPageChanged);
            this.ribbon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ribbon_MouseClick);
            this.ribbonStatusBar.Name = "ribbonStatusBar";
            this.ribbonStatusBar.Ribbon = this.ribbon;
            this.ribbonStatusBar.ItemLinks.Add(this.iStatusNetClient);
            this.ribbonStatusBar.ItemLinks.Add(this.iStatusPhoneSync);
            this.ribbonStatusBar.ItemLinks.Add(this.iPhoneSyncSchlotze);
            this.popupMenuTray.Ribbon = this.ribbon;
            this.popupMenuTray.ItemLinks.Add(this.barButtonItemNotifyMaximize);
            this.popupMenuTray.ItemLinks.Add(this.barButtonItemNotifyMinimize);
            this.popupMenuTray.ItemLinks.Add(this.barButtonItemNotifyQuit);
            this.defaultLookAndFeel1.LookAndFeel.SkinName = "Black";
            // calendar: the scheduler on its tab page, with the time-scale check boxes below the folder list
            this.schedulerStorage1.Appointments.Mappings.Start = "Start";
            this.schedulerStorage1.Appointments.Mappings.End = "End";
            this.schedulerStorage1.Appointments.Mappings.Subject = "Subject";
            this.schedulerStorage1.Appointments.Mappings.Description = "Description";
            this.schedulerStorage1.Appointments.Mappings.Location = "Location";
            this.schedulerStorage1.Appointments.Mappings.AllDay = "AllDay";
            this.schedulerStorage1.Appointments.Mappings.Label = "Label";
            this.schedulerStorage1.Appointments.Mappings.Status = "Status";
            this.schedulerStorage1.Appointments.Mappings.Type = "AppointmentType";
            this.schedulerStorage1.Appointments.Mappings.RecurrenceInfo = "RecurPattern";
            this.schedulerStorage1.Appointments.Mappings.ReminderInfo = "CurrentUserReminder";
            this.schedulerStorage1.Appointments.Mappings.ResourceId = "ResourceIds";
            this.schedulerStorage1.Appointments.ResourceSharing = true;
            this.schedulerStorage1.Appointments.CustomFieldMappings.Add(new DevExpress.XtraScheduler.AppointmentCustomFieldMapping("IsPrivate", "IsPrivate"));
            this.schedulerStorage1.Resources.Mappings.Caption = "ResourceDisplayName";
            this.schedulerStorage1.Resources.Mappings.Color = "ColorOle";
            this.schedulerStorage1.Resources.Mappings.Id = "OID";
            this.schedulerStorage1.Resources.Mappings.Image = "Picture";
            this.schedulerStorage1.AppointmentsInserted += new DevExpress.XtraScheduler.PersistentObjectsEventHandler(this.schedulerStorage1_AppointmentsInserted);
            this.schedulerStorage1.AppointmentsChanged += new DevExpress.XtraScheduler.PersistentObjectsEventHandler(this.schedulerStorage1_AppointmentsChanged);
            this.schedulerStorage1.AppointmentsDeleted += new DevExpress.XtraScheduler.PersistentObjectsEventHandler(this.schedulerStorage1_AppointmentsDeleted);
            this.schedulerControl1.Name = "schedulerControl1";
            this.schedulerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.schedulerControl1.Storage = this.schedulerStorage1;
            this.schedulerControl1.ToolTipController = this.toolTipController1;
            this.schedulerControl1.VisibleIntervalChanged += new System.EventHandler(this.schedulerControl1_VisibleIntervalChanged);
            this.schedulerControl1.InitAppointmentDisplayText += new DevExpress.XtraScheduler.AppointmentDisplayTextEventHandler(this.schedulerControl1_InitAppointmentDisplayText);
            this.schedulerControl1.PreparePopupMenu += new DevExpress.XtraScheduler.PreparePopupMenuEventHandler(this.schedulerControl1_PreparePopupMenu);
            this.schedulerControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.schedulerControl1_MouseDown);
            this.schedulerControl1.AppointmentViewInfoCustomizing += new DevExpress.XtraScheduler.AppointmentViewInfoCustomizingEventHandler(this.schedulerControl1_AppointmentViewInfoCustomizing);
            this.schedulerControl1.CustomDrawAppointmentBackground += new DevExpress.XtraScheduler.CustomDrawObjectEventHandler(this.schedulerControl1_CustomDrawAppointmentBackground);
            this.schedulerControl1.InitNewAppointment += new DevExpress.XtraScheduler.AppointmentEventHandler(this.schedulerControl1_InitNewAppointment);
            this.toolTipController1.BeforeShow += this.toolTipController1_BeforeShow;
            this.schedulerControl1.ActiveViewChanged += new System.EventHandler(this.schedulerControl1_ActiveViewChanged);
            this.schedulerControl1.VisibleIntervalChanged += new System.EventHandler(this.ApplyDaysShown);
            // the scheduler's command items run their commands on the calendar
            this.viewNavigator1.BarItems.AddRange(new DevExpress.XtraBars.BarItem[] { this.viewNavigatorBackwardItem1, this.viewNavigatorForwardItem1, this.viewNavigatorTodayItem1, this.viewNavigatorZoomInItem1, this.viewNavigatorZoomOutItem1 });
            this.viewNavigator1.Control = this.schedulerControl1;
            this.viewSelector1.BarItems.AddRange(new DevExpress.XtraBars.BarItem[] { this.viewSelectorItem1, this.viewSelectorItem2, this.viewSelectorItem3, this.viewSelectorItem4, this.viewSelectorItem5 });
            this.viewSelector1.Control = this.schedulerControl1;
            this.schedulerBarController1.BarItems.AddRange(new DevExpress.XtraBars.BarItem[] {
                this.barButtonItemNewCalItem, this.barButtonItemApptNew, this.barButtonItemEventNew, this.barButtonItemCalItemEdit, this.barButtonItemEditAppt, this.barButtonItemEditApptSeries, this.barButtonItemDeleteAppt,
                this.barButtonItemDayView, this.barButtonItemWorkingWeek, this.barButtonItemWeek, this.barButtonItemMonth,
                this.iGroupNone, this.iGroupDate, this.iGroupResource, this.barButtonItemGroup_no, this.barButtonItemGroupDate, this.barButtonItemGroupFolder });
            this.schedulerBarController1.Control = this.schedulerControl1;
            // items whose job is one the window already does for the modules
            this.iButtonCalCut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.moduleTasks_Cut);
            this.iButtonCalCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.moduleTasks_Copy);
            this.iButtonCalPaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.moduleTasks_Paste);
            this.iApptCategories.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.catEdit_Click);
            this.iContactCategories.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.iContactCategories_ItemClick);
            this.barButtonItemSearch.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.moduleTasks_OpenSearchDialog);
            this.iOptions.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.moduleEmail_OptionsClicked);
            this.iOptionsUser.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.moduleEmail_OptionsClicked);
            this.barButtonItemRssFeed.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemRssFeed_ItemClick);
            this.xtraTabPageCalendar.Name = "xtraTabPageCalendar";
            this.xtraTabPageCalendar.Text = "Calendar";
            this.xtraTabPageCalendar.Controls.Add(this.schedulerControl1);
            this.xtraTabControlMain.Name = "xtraTabControlMain";
            this.xtraTabControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControlMain.TabPages.Add(this.xtraTabPageCalendar);
            this.xtraTabControlMain.SelectedPageChanging += new DevExpress.XtraTab.TabPageChangingEventHandler(this.xtraTabControlMain_SelectedPageChanging);
            this.xtraTabControlMain.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.xtraTabControlMain_SelectedPageChanged);
            string[] scales = { "Year", "Quarter", "Month", "Week", "Day", "Hour", "15 minutes" };
            System.Windows.Forms.Control[] scaleChecks = { this.checkEdit1, this.checkEdit2, this.checkEdit3, this.checkEdit4, this.checkEdit5, this.checkEdit6, this.checkEdit7 };
            this.labelControlSelectedTimeIntervall.Location = new System.Drawing.Point(6, 6);
            this.labelControlSelectedTimeIntervall.Name = "labelControlSelectedTimeIntervall";
            this.panel6.Controls.Add(this.labelControlSelectedTimeIntervall);
            for (int i = 0; i < scaleChecks.Length; i++)
            {
                scaleChecks[i].Name = "checkEdit" + (i + 1);
                scaleChecks[i].Text = scales[i];
                scaleChecks[i].Location = new System.Drawing.Point(6, 26 + 20 * i);
                scaleChecks[i].Size = new System.Drawing.Size(180, 19);
                scaleChecks[i].Visible = false;
                this.panel6.Controls.Add(scaleChecks[i]);
            }
            this.checkEdit1.CheckedChanged += new System.EventHandler(this.checkEdit1_CheckedChanged);
            this.checkEdit2.CheckedChanged += new System.EventHandler(this.checkEdit2_CheckedChanged);
            this.checkEdit3.CheckedChanged += new System.EventHandler(this.checkEdit3_CheckedChanged);
            this.checkEdit4.CheckedChanged += new System.EventHandler(this.checkEdit4_CheckedChanged);
            this.checkEdit5.CheckedChanged += new System.EventHandler(this.checkEdit5_CheckedChanged);
            this.checkEdit6.CheckedChanged += new System.EventHandler(this.checkEdit6_CheckedChanged);
            this.checkEdit7.CheckedChanged += new System.EventHandler(this.checkEdit7_CheckedChanged);
            this.panel6.Name = "panel6";
            this.panel6.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel6.Height = 30;
            this.labelControlNoCalendar.Name = "labelControlNoCalendar";
            this.labelControlNoCalendar.Text = "No calendar open.";
            this.labelControlNoCalendar.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelControlNoCalendar.Visible = false;
            this.buttonEditFind.Name = "buttonEditFind";
            this.buttonEditFind.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonEditFind.Properties.NullValuePrompt = "Quick search";
            this.buttonEditFind.TextChanged += new System.EventHandler(this.buttonEditFind_TextChanged);
            this.buttonEditFind.Properties.Click += new System.EventHandler(this.buttonEditFind_Properties_Click);
            this.buttonAgenda.Name = "buttonAgenda";
            this.buttonAgenda.Text = "Agenda";
            this.buttonAgenda.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonAgenda.Click += new System.EventHandler(this.buttonAgenda_Click);
            // dock panels: date navigator, folders (search, calendars, time scales), news
            this.dockManager1.Form = this;
            this.dockPanelDateNavigator.Name = "dockPanelDateNavigator";
            this.dockPanelDateNavigator.Text = "Calendar";
            this.dockPanelDateNavigator.Dock = System.Windows.Forms.DockStyle.Top;
            this.dockPanelDateNavigator.Height = 23;
            this.dockPanelDateNavigator.Controls.Add(this.buttonAgenda);
            this.dockPanelFolders.Name = "dockPanelFolders";
            this.dockPanelFolders.Text = "View";
            this.dockPanelFolders.Dock = System.Windows.Forms.DockStyle.Left;
            this.dockPanelFolders.Width = 200;
            this.dockPanelFolders.Controls.Add(this.panel6);
            this.dockPanelFolders.Controls.Add(this.labelControlNoCalendar);
            this.dockPanelFolders.Controls.Add(this.buttonEditFind);
            this.dockPanelFolders.Controls.Add(this.dockPanelDateNavigator);
            this.dockPanelRss.Name = "dockPanelRss";
            this.dockPanelRss.Text = "News";
            this.dockPanelRss.Dock = System.Windows.Forms.DockStyle.Right;
            this.dockPanelRss.Width = 220;
            this.rssWebBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rssWebBrowser.Name = "rssWebBrowser";
            this.rssWebBrowser.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.rssWebBrowser_Navigating);
            this.rssWebBrowser.NewWindow += new System.ComponentModel.CancelEventHandler(this.rssWebBrowser_NewWindow);
            this.rssWebBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.rssWebBrowser_DocumentCompleted);
            this.dockPanelRss.Controls.Add(this.rssWebBrowser);
            this.dockManager1.Panels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] { this.dockPanelDateNavigator, this.dockPanelFolders, this.dockPanelRss });
            // tray icon, alerts, workers, printing, dialogs, news timer
            this.notifyIcon1.Text = "Gartarel";
            this.notifyIcon1.Icon = System.Drawing.Icon.FromHandle(Gartarel.Resources.Images.CALENDAR1_16.GetHicon());
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseClick);
            this.alertControlSyncMsg.Buttons.Add(new DevExpress.XtraBars.Alerter.AlertButton { Name = "alertButtonDiscard", Hint = "Discard" });
            this.alertControlSyncMsg.Buttons.Add(new DevExpress.XtraBars.Alerter.AlertButton { Name = "alertButtonInfo", Hint = "Show" });
            this.alertControlSyncMsg.ButtonClick += new DevExpress.XtraBars.Alerter.AlertButtonClickEventHandler(this.alertControlSyncMsg_ButtonClick);
            this.alertControlSyncMsg.AlertClick += new DevExpress.XtraBars.Alerter.AlertClickEventHandler(this.alertControlSyncMsg_AlertClick);
            this.alertControlNewMails.AlertClick += new DevExpress.XtraBars.Alerter.AlertClickEventHandler(this.alertControlNewMails_AlertClick);
            this.alertControliGartarel3Check.BeforeFormShow += new DevExpress.XtraBars.Alerter.AlertFormEventHandler(this.alertControliGartarel3Check_BeforeFormShow);
            this.alertControliGartarel3Help.BeforeFormShow += new DevExpress.XtraBars.Alerter.AlertFormEventHandler(this.alertControliGartarel3Help_BeforeFormShow);
            this.alertControliGartarel3Help.AlertClick += new DevExpress.XtraBars.Alerter.AlertClickEventHandler(this.alertControliGartarel3Help_AlertClick);
            this.alertControliGartarelInfo.BeforeFormShow += new DevExpress.XtraBars.Alerter.AlertFormEventHandler(this.alertControliGartarelInfo_BeforeFormShow);
            this.alertControliGartarelInfo.AlertClick += new DevExpress.XtraBars.Alerter.AlertClickEventHandler(this.alertControliGartarelInfo_AlertClick);
            this.alertControliGartarelInfo.ButtonClick += new DevExpress.XtraBars.Alerter.AlertButtonClickEventHandler(this.alertControliGartarelInfo_ButtonClick);
            this.backgroundWorkeriGartarel3Check.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkeriGartarel3Check_DoWork);
            this.backgroundWorkeriGartarel3Check.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkeriGartarel3Check_RunWorkerCompleted);
            this.printableComponentLinkAppts.Component = this.schedulerControl1;
            this.printableComponentLinkAppts.PrintingSystem = new DevExpress.XtraPrinting.PrintingSystem();
            this.rssTimer.Interval = 3600000;
            this.rssTimer.SynchronizingObject = this;
            this.rssTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.rssTimer_Elapsed);
            // form
            this.ClientSize = new System.Drawing.Size(1100, 750);
            this.Controls.Add(this.xtraTabControlMain);
            this.Controls.Add(this.dockPanelRss);
            this.Controls.Add(this.dockPanelFolders);
            this.Controls.Add(this.ribbonStatusBar);
            this.Controls.Add(this.ribbon);
            this.Name = "MainView";
            this.Ribbon = this.ribbon;
            this.StatusBar = this.ribbonStatusBar;
            this.Text = "Gartarel";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        private DevExpress.XtraBars.Ribbon.RibbonControl ribbon;
        private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar;
        private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgressBarSchlotze;
        private DevExpress.XtraBars.PopupMenu popupMenuTray;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;
        private DevExpress.XtraBars.Docking.DockManager dockManager1;
        private DevExpress.XtraBars.Docking.DockPanel dockPanelDateNavigator;
        private DevExpress.XtraBars.Docking.DockPanel dockPanelFolders;
        private DevExpress.XtraBars.Docking.DockPanel dockPanelRss;
        private DevExpress.XtraTab.XtraTabControl xtraTabControlMain;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageCalendar;
        private DevExpress.XtraScheduler.SchedulerControl schedulerControl1;
        private DevExpress.XtraScheduler.SchedulerStorage schedulerStorage1;
        private DevExpress.XtraEditors.PanelControl panel6;
        private DevExpress.XtraEditors.LabelControl labelControlSelectedTimeIntervall;
        private DevExpress.XtraEditors.LabelControl labelControlNoCalendar;
        private DevExpress.XtraEditors.ButtonEdit buttonEditFind;
        private DevExpress.XtraEditors.SimpleButton buttonAgenda;
        private System.Windows.Forms.WebBrowser rssWebBrowser;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private DevExpress.XtraBars.Alerter.AlertControl alertControlSyncMsg;
        private DevExpress.XtraBars.Alerter.AlertControl alertControlNewMails;
        private DevExpress.XtraBars.Alerter.AlertControl alertControliGartarel3Check;
        private DevExpress.XtraBars.Alerter.AlertControl alertControliGartarel3Help;
        private DevExpress.XtraBars.Alerter.AlertControl alertControliGartarelInfo;
        private System.ComponentModel.BackgroundWorker backgroundWorkeriGartarel3Check;
        private DevExpress.XtraPrinting.PrintableComponentLink printableComponentLinkAppts;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private DevExpress.Utils.ToolTipController toolTipController1;
        private System.Timers.Timer rssTimer;
        private DevExpress.XtraEditors.CheckEdit checkEdit1;
        private DevExpress.XtraEditors.CheckEdit checkEdit2;
        private DevExpress.XtraEditors.CheckEdit checkEdit3;
        private DevExpress.XtraEditors.CheckEdit checkEdit4;
        private DevExpress.XtraEditors.CheckEdit checkEdit5;
        private DevExpress.XtraEditors.CheckEdit checkEdit6;
        private DevExpress.XtraEditors.CheckEdit checkEdit7;
        private DevExpress.XtraBars.BarButtonItem barButtonExportToCSV;
        private DevExpress.XtraBars.BarButtonItem barButtonImportFromICalendar;
        private DevExpress.XtraBars.BarButtonItem barButtonImportFromOutlook;
        private DevExpress.XtraBars.BarButtonItem barButtonImportFromVCF;
        private DevExpress.XtraBars.BarButtonItem barButtonContactExportToVCard;
        private DevExpress.XtraBars.BarButtonItem barButtonItem8;
        private DevExpress.XtraBars.BarButtonItem barButtonItem9;
        private DevExpress.XtraBars.BarButtonItem barButtonItem10;
        private DevExpress.XtraBars.BarButtonItem barButtonItem11;
        private DevExpress.XtraBars.BarButtonItem barButtonItem12;
        private DevExpress.XtraBars.BarButtonItem barButtonItem13;
        private DevExpress.XtraBars.BarButtonItem barButtonItem14;
        private DevExpress.XtraBars.BarButtonItem barButtonItem15;
        private DevExpress.XtraBars.BarButtonItem barButtonItem16;
        private DevExpress.XtraBars.BarButtonItem barButtonItem17;
        private DevExpress.XtraBars.BarButtonItem barButtonItem18;
        private DevExpress.XtraBars.BarButtonItem barButtonItem19;
        private DevExpress.XtraBars.BarButtonItem barButtonItem21;
        private DevExpress.XtraBars.BarButtonItem barButtonItem22;
        private DevExpress.XtraBars.BarButtonItem barButtonItem24;
        private DevExpress.XtraScheduler.UI.NewAppointmentItem barButtonItemApptNew;
        private DevExpress.XtraScheduler.UI.OpenAppointmentItem barButtonItemCalItemEdit;
        private DevExpress.XtraScheduler.UI.ViewSelectorItem barButtonItemDayView;
        private DevExpress.XtraScheduler.UI.DeleteAppointmentsItem barButtonItemDeleteAppt;
        private DevExpress.XtraScheduler.UI.OpenAppointmentItem barButtonItemEditAppt;
        private DevExpress.XtraScheduler.UI.EditAppointmentSeriesItem barButtonItemEditApptSeries;
        private DevExpress.XtraScheduler.UI.NewAllDayEventItem barButtonItemEventNew;
        private DevExpress.XtraBars.BarButtonItem barButtonItemExportToOutlook;
        private DevExpress.XtraScheduler.UI.GroupBySelectorItem barButtonItemGroupDate;
        private DevExpress.XtraScheduler.UI.GroupBySelectorItem barButtonItemGroupFolder;
        private DevExpress.XtraScheduler.UI.GroupBySelectorItem barButtonItemGroup_no;
        private DevExpress.XtraBars.BarButtonItem barButtonItemImportStandAlone;
        private DevExpress.XtraBars.BarButtonItem barButtonItemInstantMSG;
        private DevExpress.XtraScheduler.UI.ViewSelectorItem barButtonItemMonth;
        private DevExpress.XtraScheduler.UI.NewAppointmentItem barButtonItemNewCalItem;
        private DevExpress.XtraBars.BarButtonItem barButtonItemNotifyMaximize;
        private DevExpress.XtraBars.BarButtonItem barButtonItemNotifyMinimize;
        private DevExpress.XtraBars.BarButtonItem barButtonItemNotifyQuit;
        private DevExpress.XtraBars.BarButtonItem barButtonItemPrint;
        private DevExpress.XtraBars.BarButtonItem barButtonItemPrintPageSettings;
        private DevExpress.XtraBars.BarButtonItem barButtonItemRssFeed;
        private DevExpress.XtraBars.BarButtonItem barButtonItemSearch;
        private DevExpress.XtraBars.BarButtonItem barButtonItemTimeLine;
        private DevExpress.XtraScheduler.UI.ViewSelectorItem barButtonItemWeek;
        private DevExpress.XtraScheduler.UI.ViewSelectorItem barButtonItemWorkingWeek;
        private DevExpress.XtraBars.BarButtonItem barButton_EmailProgress;
        private DevExpress.XtraBars.BarButtonItem barButton_GoogleInfo;
        private DevExpress.XtraBars.BarButtonItem barButtonItemQuickView;
        internal DevExpress.XtraBars.BarButtonItem bbi_google_sync;
        private DevExpress.XtraBars.BarButtonItem bbi_configMobileSync;
        private DevExpress.XtraBars.BarButtonItem bbi_iGartarel3;
        private DevExpress.XtraBars.BarButtonItem iAppFilter;
        private DevExpress.XtraBars.BarButtonItem iAppFilterClear;
        private DevExpress.XtraBars.BarButtonItem iApptCategories;
        private DevExpress.XtraBars.BarButtonItem iButtonCalCopy;
        private DevExpress.XtraBars.BarButtonItem iButtonCalCut;
        private DevExpress.XtraBars.BarButtonItem iButtonCalPaste;
        private DevExpress.XtraBars.BarButtonItem iContactCategories;
        private DevExpress.XtraBars.BarButtonItem iError;
        private DevExpress.XtraBars.BarButtonItem iHelp;
        private DevExpress.XtraBars.BarButtonItem iHelpItemAbout;
        private DevExpress.XtraBars.BarButtonItem iLiveHelp;
        private DevExpress.XtraBars.BarButtonItem iOptions;
        private DevExpress.XtraBars.BarButtonItem iOptionsAdmin;
        private DevExpress.XtraBars.BarButtonItem iOptionsUser;
        private DevExpress.XtraBars.BarButtonItem iSkypeManger;
        private DevExpress.XtraBars.BarButtonItem iSystemReport;
        private DevExpress.XtraBars.BarStaticItem iStatusPhoneSync;
        private DevExpress.XtraBars.BarStaticItem iStatusNetClient;
        private DevExpress.XtraBars.BarEditItem iPhoneSyncSchlotze;
        private DevExpress.XtraBars.BarCheckItem barCheckItem1;
        private DevExpress.XtraBars.BarCheckItem barCheckItem2;
        private DevExpress.XtraBars.BarCheckItem barCheckItem3;
        private DevExpress.XtraBars.BarCheckItem barCheckItem4;
        private DevExpress.XtraBars.BarCheckItem barCheckItem5;
        private DevExpress.XtraBars.BarCheckItem barCheckItem6;
        private DevExpress.XtraBars.BarCheckItem barCheckItem7;
        private DevExpress.XtraBars.BarCheckItem barCheckItemCalendarWMonday;
        private DevExpress.XtraBars.BarCheckItem barCheckItemCalendarWTuesday;
        private DevExpress.XtraBars.BarCheckItem barCheckItemCalendarWWednesday;
        private DevExpress.XtraBars.BarCheckItem barCheckItemCalendarWThursday;
        private DevExpress.XtraBars.BarCheckItem barCheckItemCalendarWFriday;
        private DevExpress.XtraBars.BarCheckItem barCheckItemCalendarWSaturday;
        private DevExpress.XtraBars.BarCheckItem barCheckItemCalendarWSunday;
        private DevExpress.XtraBars.BarCheckItem barCheckItemMonthCompressWeekend;
        private DevExpress.XtraBars.BarCheckItem barCheckItemMonthShowWeekend;
        private DevExpress.XtraBars.BarCheckItem barCheckItemWeek5Days;
        private DevExpress.XtraBars.BarCheckItem barCheckItemWeek6Days;
        private DevExpress.XtraBars.BarCheckItem barCheckItemWeek7Days;
        private DevExpress.XtraBars.BarCheckItem barCheckItemWeekCompressed;
        private DevExpress.XtraBars.BarCheckItem barCheckItemWeekShowAllDay;
        private DevExpress.XtraBars.BarCheckItem barCheckItemWeekShowDayHeaders;
        private DevExpress.XtraBars.BarCheckItem barCheckItemWeekShowTimeOnly;
        private DevExpress.XtraScheduler.UI.GroupBySelectorItem iGroupNone;
        private DevExpress.XtraScheduler.UI.GroupBySelectorItem iGroupDate;
        private DevExpress.XtraScheduler.UI.GroupBySelectorItem iGroupResource;
        private DevExpress.XtraBars.BarSubItem barSubItem1;
        private DevExpress.XtraBars.BarSubItem barSubItem2;
        private DevExpress.XtraBars.BarSubItem barSubItem3;
        private DevExpress.XtraBars.BarSubItem barSubItem4;
        private DevExpress.XtraBars.BarSubItem barSubItem5;
        private DevExpress.XtraBars.BarButtonGroup bgSchedulerViewType;
        private DevExpress.XtraBars.BarButtonGroup bgSchedulerGrouping;
        private DevExpress.XtraScheduler.UI.ViewNavigatorBackwardItem viewNavigatorBackwardItem1;
        private DevExpress.XtraScheduler.UI.ViewNavigatorForwardItem viewNavigatorForwardItem1;
        private DevExpress.XtraScheduler.UI.ViewNavigatorTodayItem viewNavigatorTodayItem1;
        private DevExpress.XtraScheduler.UI.ViewNavigatorZoomInItem viewNavigatorZoomInItem1;
        private DevExpress.XtraScheduler.UI.ViewNavigatorZoomOutItem viewNavigatorZoomOutItem1;
        private DevExpress.XtraScheduler.UI.ViewSelectorItem viewSelectorItem1;
        private DevExpress.XtraScheduler.UI.ViewSelectorItem viewSelectorItem2;
        private DevExpress.XtraScheduler.UI.ViewSelectorItem viewSelectorItem3;
        private DevExpress.XtraScheduler.UI.ViewSelectorItem viewSelectorItem4;
        private DevExpress.XtraScheduler.UI.ViewSelectorItem viewSelectorItem5;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageCalendar;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageExtras;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupAppointment;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupView;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupGrouping;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageCalClipboard;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupCalFilter;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupCalPrinting;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupData;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup3;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup4;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupNews;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupHelp;
        private DevExpress.XtraScheduler.UI.ViewNavigatorRibbonPageGroup viewNavigatorRibbonPageGroup1;
        private DevExpress.XtraScheduler.UI.ViewSelectorRibbonPageGroup viewSelectorRibbonPageGroup1;
        private DevExpress.XtraScheduler.UI.SchedulerBarController schedulerBarController1;
        private DevExpress.XtraScheduler.UI.ViewNavigator viewNavigator1;
        private DevExpress.XtraScheduler.UI.ViewSelector viewSelector1;
        private DevExpress.XtraBars.PopupMenu popupMenuNewCalItem;
        private DevExpress.XtraBars.PopupMenu popupMenuCalItemEdit;
    }
}
