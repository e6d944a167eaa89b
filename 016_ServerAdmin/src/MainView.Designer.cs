namespace ServerAdmin
{
    partial class MainView
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainView));
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.CB_InstallUninstallGartarelServer = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl57 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl56 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl55 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonServiceStartStop = new DevExpress.XtraEditors.SimpleButton();
            this.labelControlServiceDataDir = new DevExpress.XtraEditors.LabelControl();
            this.labelControlServiceInstallState = new DevExpress.XtraEditors.LabelControl();
            this.labelControlServiceState = new DevExpress.XtraEditors.LabelControl();
            this.timerUpdate = new System.Windows.Forms.Timer(this.components);
            this.groupControlLicense = new DevExpress.XtraEditors.GroupControl();
            this.labelControl54 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl53 = new DevExpress.XtraEditors.LabelControl();
            this.listBoxInstalledProducts = new System.Windows.Forms.ListBox();
            this.insert_key_button = new DevExpress.XtraEditors.SimpleButton();
            this.listBoxLicensedProducts = new System.Windows.Forms.ListBox();
            this.simpleButtonDeleteDevice = new DevExpress.XtraEditors.SimpleButton();
            this.gridControlDevices = new DevExpress.XtraGrid.GridControl();
            this.gridViewDevices = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.simpleButtonServerRefresh = new DevExpress.XtraEditors.SimpleButton();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStripNotify = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.minimizeMaximizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.quitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPageState = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabPageSync = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabControl2 = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPageSyncPim = new DevExpress.XtraTab.XtraTabPage();
            this.spinEditChatGartarelPort = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl38 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl36 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonGartarelApply = new DevExpress.XtraEditors.SimpleButton();
            this.spinEditSyncGartarelPort = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl37 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl14 = new DevExpress.XtraEditors.LabelControl();
            this.xtraTabPageSyncIPhone = new DevExpress.XtraTab.XtraTabPage();
            this.labelControliCheck = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonICheck = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonRefreshiPhone = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonDeleteiPhone = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtoniPhoneApply = new DevExpress.XtraEditors.SimpleButton();
            this.checkEditiPhoneOn = new DevExpress.XtraEditors.CheckEdit();
            this.gridControliPhone = new DevExpress.XtraGrid.GridControl();
            this.gridViewiPhone = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.labelControl15 = new DevExpress.XtraEditors.LabelControl();
            this.spinEditServreSyncServicePort = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            this.xtraTabPageGoogle = new DevExpress.XtraTab.XtraTabPage();
            this.labelControlGAvail = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonGTestAvail = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonGoogleRefresh = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonGoogleDelete = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl16 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonSyncGoogleApply = new DevExpress.XtraEditors.SimpleButton();
            this.checkEditSyncGoogle = new DevExpress.XtraEditors.CheckEdit();
            this.gridControlSyncGoogle = new DevExpress.XtraGrid.GridControl();
            this.gridViewSyncGoogle = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn6 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn7 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn8 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.labelControl17 = new DevExpress.XtraEditors.LabelControl();
            this.spinEditSyncGoogle = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl18 = new DevExpress.XtraEditors.LabelControl();
            this.xtraTabPageBB = new DevExpress.XtraTab.XtraTabPage();
            this.labelControlBBCheck = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonBBTest = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl19 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonRefreshBB = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonDelBB = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonBBApply = new DevExpress.XtraEditors.SimpleButton();
            this.checkEditBBEnabled = new DevExpress.XtraEditors.CheckEdit();
            this.gridControlBB = new DevExpress.XtraGrid.GridControl();
            this.gridViewBB = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn9 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn10 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn11 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.labelControl20 = new DevExpress.XtraEditors.LabelControl();
            this.spinEditBBPort = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl21 = new DevExpress.XtraEditors.LabelControl();
            this.xtraTabPageiGartarel3 = new DevExpress.XtraTab.XtraTabPage();
            this.labelControliGartarelUpdateInfo = new DevExpress.XtraEditors.LabelControl();
            this.labelControliGartarel3Checking = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtoniGartarel3UpdateNow = new DevExpress.XtraEditors.SimpleButton();
            this.labelControliGartarel3NewVersionHere = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtoniGartarelChechUpdates = new DevExpress.XtraEditors.SimpleButton();
            this.labelControliGartarel3InstVersion = new DevExpress.XtraEditors.LabelControl();
            this.labelControl35 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl34 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl33 = new DevExpress.XtraEditors.LabelControl();
            this.textEditURLiGartarel3 = new DevExpress.XtraEditors.TextEdit();
            this.labelControl23 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtoniGartarel3OpenBrowser = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonRefreshiGartarel3 = new DevExpress.XtraEditors.SimpleButton();
            this.labelControliGartarel3Check = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtoniGartarel3Test = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl28 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtoniGartarel3Apply = new DevExpress.XtraEditors.SimpleButton();
            this.checkEditiGartarel3Enabled = new DevExpress.XtraEditors.CheckEdit();
            this.gridControliGartarel3 = new DevExpress.XtraGrid.GridControl();
            this.gridView4 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn12 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn13 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn14 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.labelControl31 = new DevExpress.XtraEditors.LabelControl();
            this.spinEditiGartarel3Port = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl32 = new DevExpress.XtraEditors.LabelControl();
            this.labelControliGartarel3InstalledRecent = new DevExpress.XtraEditors.LabelControl();
            this.xtraTabPageSettings = new DevExpress.XtraTab.XtraTabPage();
            this.LINK_HELP = new System.Windows.Forms.LinkLabel();
            this.pictureBoxPorts = new System.Windows.Forms.PictureBox();
            this.pictureBoxFirewall = new System.Windows.Forms.PictureBox();
            this.labelErrorPorts = new DevExpress.XtraEditors.LabelControl();
            this.labelErrorFirewall = new DevExpress.XtraEditors.LabelControl();
            this.labelControl48 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl47 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl45 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonCreatePortforwarding = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl46 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonCreateFWExceptions = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl44 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonNetPwd = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl43 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonChangeAdminPwd = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl42 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl41 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl40 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonBackupUpdate = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl39 = new DevExpress.XtraEditors.LabelControl();
            this.spinEditBackupGens = new DevExpress.XtraEditors.SpinEdit();
            this.checkEditBackup = new DevExpress.XtraEditors.CheckEdit();
            this.spinEditBackupInterval = new DevExpress.XtraEditors.SpinEdit();
            this.textEditBackupDir = new DevExpress.XtraEditors.TextEdit();
            this.simpleButtonBackupDir = new DevExpress.XtraEditors.SimpleButton();
            this.xtraTabPageLogging = new DevExpress.XtraTab.XtraTabPage();
            this.gridControlLogTable = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.CHANGEDATE = new DevExpress.XtraGrid.Columns.GridColumn();
            this.LASTMODIFIED = new DevExpress.XtraGrid.Columns.GridColumn();
            this.SUBJECT = new DevExpress.XtraGrid.Columns.GridColumn();
            this.FOLDERTYPE = new DevExpress.XtraGrid.Columns.GridColumn();
            this.OID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.USERNAME = new DevExpress.XtraGrid.Columns.GridColumn();
            this.DOINGACTION = new DevExpress.XtraGrid.Columns.GridColumn();
            this.simpleButtonClearLog = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonRefresh = new DevExpress.XtraEditors.SimpleButton();
            this.checkEditLogging = new DevExpress.XtraEditors.CheckEdit();
            this.xtraTabPageBackupRestore = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl52 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonBrowse = new DevExpress.XtraEditors.SimpleButton();
            this.textEditBackupFolder = new DevExpress.XtraEditors.TextEdit();
            this.labelControl51 = new DevExpress.XtraEditors.LabelControl();
            this.gridControlRestoreBackup = new DevExpress.XtraGrid.GridControl();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.Filename = new DevExpress.XtraGrid.Columns.GridColumn();
            this.BackupTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Compressed = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridView3 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.labelControl50 = new DevExpress.XtraEditors.LabelControl();
            this.labelControlInfo = new DevExpress.XtraEditors.LabelControl();
            this.labelControl49 = new DevExpress.XtraEditors.LabelControl();
            this.textEditDestinationDatabase = new DevExpress.XtraEditors.TextEdit();
            this.simpleButtonRestore = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonChange = new DevExpress.XtraEditors.SimpleButton();
            this.xtraTabPageIntegrate = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControlImportProgress = new DevExpress.XtraEditors.LabelControl();
            this.progressBarControlImport = new DevExpress.XtraEditors.ProgressBarControl();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonStartImport = new DevExpress.XtraEditors.SimpleButton();
            this.groupControlIntegrate = new DevExpress.XtraEditors.GroupControl();
            this.labelControlImportError = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonChooseImport = new DevExpress.XtraEditors.SimpleButton();
            this.labelControlImportLastMod = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControlImportItemCount = new DevExpress.XtraEditors.LabelControl();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.textEditImportLocation = new DevExpress.XtraEditors.TextEdit();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.groupControl5 = new DevExpress.XtraEditors.GroupControl();
            this.labelControlServerError = new DevExpress.XtraEditors.LabelControl();
            this.labelControlServerLastMod = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.labelControlServerItemCount = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.textEditServerLocation = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.tabUndelete = new DevExpress.XtraTab.XtraTabPage();
            this.groupControlUndel3 = new DevExpress.XtraEditors.GroupControl();
            this.simpleButtonUndelete = new DevExpress.XtraEditors.SimpleButton();
            this.groupControlUndel2 = new DevExpress.XtraEditors.GroupControl();
            this.labelControl30 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditUndelDest = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl29 = new DevExpress.XtraEditors.LabelControl();
            this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
            this.gridControlUndel = new DevExpress.XtraGrid.GridControl();
            this.gridViewUndel = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnOID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnUNDELETE = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnSUBJECT = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnSFLASTMODIFIED = new DevExpress.XtraGrid.Columns.GridColumn();
            this.dateEditUndelEnd = new DevExpress.XtraEditors.DateEdit();
            this.labelControl27 = new DevExpress.XtraEditors.LabelControl();
            this.dateEditUndelStart = new DevExpress.XtraEditors.DateEdit();
            this.labelControl26 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl25 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditUndelType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl24 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl22 = new DevExpress.XtraEditors.LabelControl();
            this.folderBrowserDialogBackup = new System.Windows.Forms.FolderBrowserDialog();
            this.saveFileDialogDestinationBackup = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialogIntegrateDb = new System.Windows.Forms.OpenFileDialog();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlLicense)).BeginInit();
            this.groupControlLicense.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlDevices)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDevices)).BeginInit();
            this.contextMenuStripNotify.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.xtraTabPageState.SuspendLayout();
            this.xtraTabPageSync.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl2)).BeginInit();
            this.xtraTabControl2.SuspendLayout();
            this.xtraTabPageSyncPim.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditChatGartarelPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditSyncGartarelPort.Properties)).BeginInit();
            this.xtraTabPageSyncIPhone.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditiPhoneOn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControliPhone)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewiPhone)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditServreSyncServicePort.Properties)).BeginInit();
            this.xtraTabPageGoogle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSyncGoogle.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlSyncGoogle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewSyncGoogle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditSyncGoogle.Properties)).BeginInit();
            this.xtraTabPageBB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBBEnabled.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlBB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewBB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditBBPort.Properties)).BeginInit();
            this.xtraTabPageiGartarel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditURLiGartarel3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditiGartarel3Enabled.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControliGartarel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditiGartarel3Port.Properties)).BeginInit();
            this.xtraTabPageSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPorts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFirewall)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditBackupGens.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBackup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditBackupInterval.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditBackupDir.Properties)).BeginInit();
            this.xtraTabPageLogging.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlLogTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLogging.Properties)).BeginInit();
            this.xtraTabPageBackupRestore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditBackupFolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlRestoreBackup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDestinationDatabase.Properties)).BeginInit();
            this.xtraTabPageIntegrate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControlImport.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlIntegrate)).BeginInit();
            this.groupControlIntegrate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditImportLocation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl5)).BeginInit();
            this.groupControl5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditServerLocation.Properties)).BeginInit();
            this.tabUndelete.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlUndel3)).BeginInit();
            this.groupControlUndel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlUndel2)).BeginInit();
            this.groupControlUndel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditUndelDest.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
            this.groupControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlUndel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewUndel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditUndelEnd.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditUndelEnd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditUndelStart.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditUndelStart.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditUndelType.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.CB_InstallUninstallGartarelServer);
            this.groupControl1.Controls.Add(this.labelControl57);
            this.groupControl1.Controls.Add(this.labelControl56);
            this.groupControl1.Controls.Add(this.labelControl55);
            this.groupControl1.Controls.Add(this.simpleButtonServiceStartStop);
            this.groupControl1.Controls.Add(this.labelControlServiceDataDir);
            this.groupControl1.Controls.Add(this.labelControlServiceInstallState);
            this.groupControl1.Controls.Add(this.labelControlServiceState);
            resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.Name = "groupControl1";
            // 
            // CB_InstallUninstallGartarelServer
            // 
            resources.ApplyResources(this.CB_InstallUninstallGartarelServer, "CB_InstallUninstallGartarelServer");
            this.CB_InstallUninstallGartarelServer.Name = "CB_InstallUninstallGartarelServer";
            this.CB_InstallUninstallGartarelServer.Click += new System.EventHandler(this.CB_InstallUninstallGartarelServer_Click);
            // 
            // labelControl57
            // 
            resources.ApplyResources(this.labelControl57, "labelControl57");
            this.labelControl57.Name = "labelControl57";
            // 
            // labelControl56
            // 
            resources.ApplyResources(this.labelControl56, "labelControl56");
            this.labelControl56.Name = "labelControl56";
            // 
            // labelControl55
            // 
            resources.ApplyResources(this.labelControl55, "labelControl55");
            this.labelControl55.Name = "labelControl55";
            // 
            // simpleButtonServiceStartStop
            // 
            resources.ApplyResources(this.simpleButtonServiceStartStop, "simpleButtonServiceStartStop");
            this.simpleButtonServiceStartStop.Name = "simpleButtonServiceStartStop";
            this.simpleButtonServiceStartStop.Click += new System.EventHandler(this.simpleButtonServiceStartStop_Click);
            // 
            // labelControlServiceDataDir
            // 
            this.labelControlServiceDataDir.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControlServiceDataDir.Appearance.Font")));
            resources.ApplyResources(this.labelControlServiceDataDir, "labelControlServiceDataDir");
            this.labelControlServiceDataDir.Name = "labelControlServiceDataDir";
            // 
            // labelControlServiceInstallState
            // 
            this.labelControlServiceInstallState.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControlServiceInstallState.Appearance.Font")));
            resources.ApplyResources(this.labelControlServiceInstallState, "labelControlServiceInstallState");
            this.labelControlServiceInstallState.Name = "labelControlServiceInstallState";
            // 
            // labelControlServiceState
            // 
            this.labelControlServiceState.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControlServiceState.Appearance.Font")));
            resources.ApplyResources(this.labelControlServiceState, "labelControlServiceState");
            this.labelControlServiceState.Name = "labelControlServiceState";
            // 
            // timerUpdate
            // 
            this.timerUpdate.Interval = 2000;
            this.timerUpdate.Tick += new System.EventHandler(this.timerUpdate_Tick);
            // 
            // groupControlLicense
            // 
            this.groupControlLicense.Controls.Add(this.labelControl54);
            this.groupControlLicense.Controls.Add(this.labelControl53);
            this.groupControlLicense.Controls.Add(this.listBoxInstalledProducts);
            this.groupControlLicense.Controls.Add(this.insert_key_button);
            this.groupControlLicense.Controls.Add(this.listBoxLicensedProducts);
            resources.ApplyResources(this.groupControlLicense, "groupControlLicense");
            this.groupControlLicense.Name = "groupControlLicense";
            // 
            // labelControl54
            // 
            resources.ApplyResources(this.labelControl54, "labelControl54");
            this.labelControl54.Name = "labelControl54";
            // 
            // labelControl53
            // 
            resources.ApplyResources(this.labelControl53, "labelControl53");
            this.labelControl53.Name = "labelControl53";
            // 
            // listBoxInstalledProducts
            // 
            resources.ApplyResources(this.listBoxInstalledProducts, "listBoxInstalledProducts");
            this.listBoxInstalledProducts.FormattingEnabled = true;
            this.listBoxInstalledProducts.Name = "listBoxInstalledProducts";
            // 
            // insert_key_button
            // 
            resources.ApplyResources(this.insert_key_button, "insert_key_button");
            this.insert_key_button.Name = "insert_key_button";
            this.insert_key_button.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // listBoxLicensedProducts
            // 
            resources.ApplyResources(this.listBoxLicensedProducts, "listBoxLicensedProducts");
            this.listBoxLicensedProducts.FormattingEnabled = true;
            this.listBoxLicensedProducts.Name = "listBoxLicensedProducts";
            // 
            // simpleButtonDeleteDevice
            // 
            resources.ApplyResources(this.simpleButtonDeleteDevice, "simpleButtonDeleteDevice");
            this.simpleButtonDeleteDevice.Name = "simpleButtonDeleteDevice";
            this.simpleButtonDeleteDevice.Click += new System.EventHandler(this.simpleButtonDeleteDevice_Click);
            // 
            // gridControlDevices
            // 
            resources.ApplyResources(this.gridControlDevices, "gridControlDevices");
            this.gridControlDevices.MainView = this.gridViewDevices;
            this.gridControlDevices.Name = "gridControlDevices";
            this.gridControlDevices.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewDevices});
            // 
            // gridViewDevices
            // 
            this.gridViewDevices.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.gridColumn2});
            this.gridViewDevices.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewDevices.GridControl = this.gridControlDevices;
            this.gridViewDevices.Name = "gridViewDevices";
            this.gridViewDevices.OptionsMenu.EnableFooterMenu = false;
            this.gridViewDevices.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewDevices.OptionsView.ShowFooter = true;
            this.gridViewDevices.OptionsView.ShowGroupPanel = false;
            this.gridViewDevices.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gridColumn2, DevExpress.Data.ColumnSortOrder.Descending)});
            this.gridViewDevices.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewDevices_FocusedRowChanged);
            // 
            // gridColumn1
            // 
            resources.ApplyResources(this.gridColumn1, "gridColumn1");
            this.gridColumn1.FieldName = "Name";
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.OptionsColumn.AllowEdit = false;
            this.gridColumn1.OptionsColumn.ReadOnly = true;
            this.gridColumn1.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(((DevExpress.Data.SummaryItemType)(resources.GetObject("gridColumn1.Summary"))), resources.GetString("gridColumn1.Summary1"), resources.GetString("gridColumn1.Summary2"))});
            // 
            // gridColumn2
            // 
            resources.ApplyResources(this.gridColumn2, "gridColumn2");
            this.gridColumn2.DisplayFormat.FormatString = "f";
            this.gridColumn2.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gridColumn2.FieldName = "LastSynced";
            this.gridColumn2.Name = "gridColumn2";
            this.gridColumn2.OptionsColumn.AllowEdit = false;
            this.gridColumn2.OptionsColumn.ReadOnly = true;
            // 
            // simpleButtonServerRefresh
            // 
            resources.ApplyResources(this.simpleButtonServerRefresh, "simpleButtonServerRefresh");
            this.simpleButtonServerRefresh.Name = "simpleButtonServerRefresh";
            this.simpleButtonServerRefresh.Click += new System.EventHandler(this.simpleButtonServerRefresh_Click);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            resources.ApplyResources(this.notifyIcon1, "notifyIcon1");
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStripNotify;
            this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseClick);
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            // 
            // contextMenuStripNotify
            // 
            this.contextMenuStripNotify.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.minimizeMaximizeToolStripMenuItem,
            this.toolStripMenuItem1,
            this.quitToolStripMenuItem});
            this.contextMenuStripNotify.Name = "contextMenuStripNotify";
            resources.ApplyResources(this.contextMenuStripNotify, "contextMenuStripNotify");
            // 
            // minimizeMaximizeToolStripMenuItem
            // 
            this.minimizeMaximizeToolStripMenuItem.Name = "minimizeMaximizeToolStripMenuItem";
            resources.ApplyResources(this.minimizeMaximizeToolStripMenuItem, "minimizeMaximizeToolStripMenuItem");
            this.minimizeMaximizeToolStripMenuItem.Click += new System.EventHandler(this.minimizeMaximizeToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // quitToolStripMenuItem
            // 
            this.quitToolStripMenuItem.Name = "quitToolStripMenuItem";
            resources.ApplyResources(this.quitToolStripMenuItem, "quitToolStripMenuItem");
            this.quitToolStripMenuItem.Click += new System.EventHandler(this.quitToolStripMenuItem_Click);
            // 
            // xtraTabControl1
            // 
            resources.ApplyResources(this.xtraTabControl1, "xtraTabControl1");
            this.xtraTabControl1.LookAndFeel.SkinName = "Blue";
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.xtraTabPageState;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageState,
            this.xtraTabPageSync,
            this.xtraTabPageSettings,
            this.xtraTabPageLogging,
            this.xtraTabPageBackupRestore,
            this.xtraTabPageIntegrate,
            this.tabUndelete});
            this.xtraTabControl1.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.xtraTabControl1_SelectedPageChanged);
            this.xtraTabControl1.SelectedPageChanging += new DevExpress.XtraTab.TabPageChangingEventHandler(this.xtraTabControl1_SelectedPageChanging);
            // 
            // xtraTabPageState
            // 
            this.xtraTabPageState.Controls.Add(this.groupControlLicense);
            this.xtraTabPageState.Controls.Add(this.panel1);
            this.xtraTabPageState.Controls.Add(this.groupControl1);
            this.xtraTabPageState.Name = "xtraTabPageState";
            resources.ApplyResources(this.xtraTabPageState, "xtraTabPageState");
            // 
            // xtraTabPageSync
            // 
            this.xtraTabPageSync.Controls.Add(this.xtraTabControl2);
            this.xtraTabPageSync.Name = "xtraTabPageSync";
            resources.ApplyResources(this.xtraTabPageSync, "xtraTabPageSync");
            // 
            // xtraTabControl2
            // 
            resources.ApplyResources(this.xtraTabControl2, "xtraTabControl2");
            this.xtraTabControl2.Name = "xtraTabControl2";
            this.xtraTabControl2.SelectedTabPage = this.xtraTabPageSyncPim;
            this.xtraTabControl2.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageSyncPim,
            this.xtraTabPageSyncIPhone,
            this.xtraTabPageGoogle,
            this.xtraTabPageBB,
            this.xtraTabPageiGartarel3});
            this.xtraTabControl2.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.xtraTabControl2_SelectedPageChanged);
            // 
            // xtraTabPageSyncPim
            // 
            this.xtraTabPageSyncPim.Controls.Add(this.spinEditChatGartarelPort);
            this.xtraTabPageSyncPim.Controls.Add(this.labelControl38);
            this.xtraTabPageSyncPim.Controls.Add(this.labelControl36);
            this.xtraTabPageSyncPim.Controls.Add(this.simpleButtonGartarelApply);
            this.xtraTabPageSyncPim.Controls.Add(this.spinEditSyncGartarelPort);
            this.xtraTabPageSyncPim.Controls.Add(this.labelControl37);
            this.xtraTabPageSyncPim.Controls.Add(this.labelControl14);
            this.xtraTabPageSyncPim.Controls.Add(this.gridControlDevices);
            this.xtraTabPageSyncPim.Controls.Add(this.simpleButtonDeleteDevice);
            this.xtraTabPageSyncPim.Controls.Add(this.simpleButtonServerRefresh);
            this.xtraTabPageSyncPim.Name = "xtraTabPageSyncPim";
            resources.ApplyResources(this.xtraTabPageSyncPim, "xtraTabPageSyncPim");
            // 
            // spinEditChatGartarelPort
            // 
            resources.ApplyResources(this.spinEditChatGartarelPort, "spinEditChatGartarelPort");
            this.spinEditChatGartarelPort.Name = "spinEditChatGartarelPort";
            this.spinEditChatGartarelPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditChatGartarelPort.Properties.Mask.EditMask = resources.GetString("spinEditChatGartarelPort.Properties.Mask.EditMask");
            this.spinEditChatGartarelPort.EditValueChanged += new System.EventHandler(this.spinEditChatGartarelPort_EditValueChanged);
            // 
            // labelControl38
            // 
            resources.ApplyResources(this.labelControl38, "labelControl38");
            this.labelControl38.Name = "labelControl38";
            // 
            // labelControl36
            // 
            this.labelControl36.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl36.Appearance.Font")));
            this.labelControl36.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl36.Appearance.ForeColor")));
            resources.ApplyResources(this.labelControl36, "labelControl36");
            this.labelControl36.Name = "labelControl36";
            // 
            // simpleButtonGartarelApply
            // 
            resources.ApplyResources(this.simpleButtonGartarelApply, "simpleButtonGartarelApply");
            this.simpleButtonGartarelApply.Name = "simpleButtonGartarelApply";
            this.simpleButtonGartarelApply.Click += new System.EventHandler(this.simpleButtonGartarelApply_Click);
            // 
            // spinEditSyncGartarelPort
            // 
            resources.ApplyResources(this.spinEditSyncGartarelPort, "spinEditSyncGartarelPort");
            this.spinEditSyncGartarelPort.Name = "spinEditSyncGartarelPort";
            this.spinEditSyncGartarelPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditSyncGartarelPort.Properties.Mask.EditMask = resources.GetString("spinEditSyncGartarelPort.Properties.Mask.EditMask");
            this.spinEditSyncGartarelPort.EditValueChanged += new System.EventHandler(this.spinEditSyncGartarelPort_EditValueChanged);
            // 
            // labelControl37
            // 
            resources.ApplyResources(this.labelControl37, "labelControl37");
            this.labelControl37.Name = "labelControl37";
            // 
            // labelControl14
            // 
            this.labelControl14.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl14.Appearance.Font")));
            this.labelControl14.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl14.Appearance.ForeColor")));
            resources.ApplyResources(this.labelControl14, "labelControl14");
            this.labelControl14.Name = "labelControl14";
            // 
            // xtraTabPageSyncIPhone
            // 
            this.xtraTabPageSyncIPhone.Controls.Add(this.labelControliCheck);
            this.xtraTabPageSyncIPhone.Controls.Add(this.simpleButtonICheck);
            this.xtraTabPageSyncIPhone.Controls.Add(this.labelControl12);
            this.xtraTabPageSyncIPhone.Controls.Add(this.simpleButtonRefreshiPhone);
            this.xtraTabPageSyncIPhone.Controls.Add(this.simpleButtonDeleteiPhone);
            this.xtraTabPageSyncIPhone.Controls.Add(this.simpleButtoniPhoneApply);
            this.xtraTabPageSyncIPhone.Controls.Add(this.checkEditiPhoneOn);
            this.xtraTabPageSyncIPhone.Controls.Add(this.gridControliPhone);
            this.xtraTabPageSyncIPhone.Controls.Add(this.labelControl15);
            this.xtraTabPageSyncIPhone.Controls.Add(this.spinEditServreSyncServicePort);
            this.xtraTabPageSyncIPhone.Controls.Add(this.labelControl13);
            this.xtraTabPageSyncIPhone.Name = "xtraTabPageSyncIPhone";
            resources.ApplyResources(this.xtraTabPageSyncIPhone, "xtraTabPageSyncIPhone");
            // 
            // labelControliCheck
            // 
            resources.ApplyResources(this.labelControliCheck, "labelControliCheck");
            this.labelControliCheck.Name = "labelControliCheck";
            // 
            // simpleButtonICheck
            // 
            resources.ApplyResources(this.simpleButtonICheck, "simpleButtonICheck");
            this.simpleButtonICheck.Name = "simpleButtonICheck";
            this.simpleButtonICheck.Click += new System.EventHandler(this.simpleButtonICheck_Click);
            // 
            // labelControl12
            // 
            this.labelControl12.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl12.Appearance.Font")));
            this.labelControl12.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl12.Appearance.ForeColor")));
            resources.ApplyResources(this.labelControl12, "labelControl12");
            this.labelControl12.Name = "labelControl12";
            // 
            // simpleButtonRefreshiPhone
            // 
            resources.ApplyResources(this.simpleButtonRefreshiPhone, "simpleButtonRefreshiPhone");
            this.simpleButtonRefreshiPhone.Name = "simpleButtonRefreshiPhone";
            this.simpleButtonRefreshiPhone.Click += new System.EventHandler(this.simpleButtonRefreshiPhone_Click);
            // 
            // simpleButtonDeleteiPhone
            // 
            resources.ApplyResources(this.simpleButtonDeleteiPhone, "simpleButtonDeleteiPhone");
            this.simpleButtonDeleteiPhone.Name = "simpleButtonDeleteiPhone";
            this.simpleButtonDeleteiPhone.Click += new System.EventHandler(this.simpleButtonDeleteiPhone_Click);
            // 
            // simpleButtoniPhoneApply
            // 
            resources.ApplyResources(this.simpleButtoniPhoneApply, "simpleButtoniPhoneApply");
            this.simpleButtoniPhoneApply.Name = "simpleButtoniPhoneApply";
            this.simpleButtoniPhoneApply.Click += new System.EventHandler(this.simpleButtoniPhoneApply_Click);
            // 
            // checkEditiPhoneOn
            // 
            resources.ApplyResources(this.checkEditiPhoneOn, "checkEditiPhoneOn");
            this.checkEditiPhoneOn.Name = "checkEditiPhoneOn";
            this.checkEditiPhoneOn.Properties.Caption = resources.GetString("checkEditiPhoneOn.Properties.Caption");
            this.checkEditiPhoneOn.CheckedChanged += new System.EventHandler(this.checkEditiPhoneOn_CheckedChanged);
            // 
            // gridControliPhone
            // 
            resources.ApplyResources(this.gridControliPhone, "gridControliPhone");
            this.gridControliPhone.MainView = this.gridViewiPhone;
            this.gridControliPhone.Name = "gridControliPhone";
            this.gridControliPhone.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewiPhone});
            // 
            // gridViewiPhone
            // 
            this.gridViewiPhone.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn3,
            this.gridColumn4,
            this.gridColumn5});
            this.gridViewiPhone.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewiPhone.GridControl = this.gridControliPhone;
            this.gridViewiPhone.Name = "gridViewiPhone";
            this.gridViewiPhone.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewiPhone.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewiPhone.OptionsBehavior.AutoPopulateColumns = false;
            this.gridViewiPhone.OptionsBehavior.Editable = false;
            this.gridViewiPhone.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewiPhone.OptionsView.ShowGroupPanel = false;
            this.gridViewiPhone.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewiPhone_FocusedRowChanged);
            // 
            // gridColumn3
            // 
            resources.ApplyResources(this.gridColumn3, "gridColumn3");
            this.gridColumn3.FieldName = "RHOST";
            this.gridColumn3.Name = "gridColumn3";
            // 
            // gridColumn4
            // 
            resources.ApplyResources(this.gridColumn4, "gridColumn4");
            this.gridColumn4.FieldName = "USERNAME";
            this.gridColumn4.Name = "gridColumn4";
            // 
            // gridColumn5
            // 
            resources.ApplyResources(this.gridColumn5, "gridColumn5");
            this.gridColumn5.FieldName = "FOLDERNAME";
            this.gridColumn5.Name = "gridColumn5";
            // 
            // labelControl15
            // 
            this.labelControl15.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl15.Appearance.Font")));
            this.labelControl15.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl15.Appearance.ForeColor")));
            resources.ApplyResources(this.labelControl15, "labelControl15");
            this.labelControl15.Name = "labelControl15";
            // 
            // spinEditServreSyncServicePort
            // 
            resources.ApplyResources(this.spinEditServreSyncServicePort, "spinEditServreSyncServicePort");
            this.spinEditServreSyncServicePort.Name = "spinEditServreSyncServicePort";
            this.spinEditServreSyncServicePort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditServreSyncServicePort.Properties.Mask.EditMask = resources.GetString("spinEditServreSyncServicePort.Properties.Mask.EditMask");
            this.spinEditServreSyncServicePort.EditValueChanged += new System.EventHandler(this.spinEditServreSyncServicePort_EditValueChanged);
            // 
            // labelControl13
            // 
            resources.ApplyResources(this.labelControl13, "labelControl13");
            this.labelControl13.Name = "labelControl13";
            // 
            // xtraTabPageGoogle
            // 
            this.xtraTabPageGoogle.Controls.Add(this.labelControlGAvail);
            this.xtraTabPageGoogle.Controls.Add(this.simpleButtonGTestAvail);
            this.xtraTabPageGoogle.Controls.Add(this.simpleButtonGoogleRefresh);
            this.xtraTabPageGoogle.Controls.Add(this.simpleButtonGoogleDelete);
            this.xtraTabPageGoogle.Controls.Add(this.labelControl16);
            this.xtraTabPageGoogle.Controls.Add(this.simpleButtonSyncGoogleApply);
            this.xtraTabPageGoogle.Controls.Add(this.checkEditSyncGoogle);
            this.xtraTabPageGoogle.Controls.Add(this.gridControlSyncGoogle);
            this.xtraTabPageGoogle.Controls.Add(this.labelControl17);
            this.xtraTabPageGoogle.Controls.Add(this.spinEditSyncGoogle);
            this.xtraTabPageGoogle.Controls.Add(this.labelControl18);
            this.xtraTabPageGoogle.Name = "xtraTabPageGoogle";
            resources.ApplyResources(this.xtraTabPageGoogle, "xtraTabPageGoogle");
            // 
            // labelControlGAvail
            // 
            resources.ApplyResources(this.labelControlGAvail, "labelControlGAvail");
            this.labelControlGAvail.Name = "labelControlGAvail";
            // 
            // simpleButtonGTestAvail
            // 
            resources.ApplyResources(this.simpleButtonGTestAvail, "simpleButtonGTestAvail");
            this.simpleButtonGTestAvail.Name = "simpleButtonGTestAvail";
            this.simpleButtonGTestAvail.Click += new System.EventHandler(this.simpleButtonGTestAvail_Click);
            // 
            // simpleButtonGoogleRefresh
            // 
            resources.ApplyResources(this.simpleButtonGoogleRefresh, "simpleButtonGoogleRefresh");
            this.simpleButtonGoogleRefresh.Name = "simpleButtonGoogleRefresh";
            this.simpleButtonGoogleRefresh.Click += new System.EventHandler(this.simpleButtonGoogleRefresh_Click);
            // 
            // simpleButtonGoogleDelete
            // 
            resources.ApplyResources(this.simpleButtonGoogleDelete, "simpleButtonGoogleDelete");
            this.simpleButtonGoogleDelete.Name = "simpleButtonGoogleDelete";
            this.simpleButtonGoogleDelete.Click += new System.EventHandler(this.simpleButtonGoogleDelete_Click);
            // 
            // labelControl16
            // 
            this.labelControl16.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl16.Appearance.Font")));
            this.labelControl16.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl16.Appearance.ForeColor")));
            resources.ApplyResources(this.labelControl16, "labelControl16");
            this.labelControl16.Name = "labelControl16";
            // 
            // simpleButtonSyncGoogleApply
            // 
            resources.ApplyResources(this.simpleButtonSyncGoogleApply, "simpleButtonSyncGoogleApply");
            this.simpleButtonSyncGoogleApply.Name = "simpleButtonSyncGoogleApply";
            this.simpleButtonSyncGoogleApply.Click += new System.EventHandler(this.simpleButtonSyncGoogleApply_Click);
            // 
            // checkEditSyncGoogle
            // 
            resources.ApplyResources(this.checkEditSyncGoogle, "checkEditSyncGoogle");
            this.checkEditSyncGoogle.Name = "checkEditSyncGoogle";
            this.checkEditSyncGoogle.Properties.Caption = resources.GetString("checkEditSyncGoogle.Properties.Caption");
            this.checkEditSyncGoogle.CheckedChanged += new System.EventHandler(this.checkEditSyncGoogle_CheckedChanged);
            // 
            // gridControlSyncGoogle
            // 
            resources.ApplyResources(this.gridControlSyncGoogle, "gridControlSyncGoogle");
            this.gridControlSyncGoogle.MainView = this.gridViewSyncGoogle;
            this.gridControlSyncGoogle.Name = "gridControlSyncGoogle";
            this.gridControlSyncGoogle.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewSyncGoogle});
            // 
            // gridViewSyncGoogle
            // 
            this.gridViewSyncGoogle.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn6,
            this.gridColumn7,
            this.gridColumn8});
            this.gridViewSyncGoogle.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewSyncGoogle.GridControl = this.gridControlSyncGoogle;
            this.gridViewSyncGoogle.Name = "gridViewSyncGoogle";
            this.gridViewSyncGoogle.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewSyncGoogle.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewSyncGoogle.OptionsBehavior.AutoPopulateColumns = false;
            this.gridViewSyncGoogle.OptionsBehavior.Editable = false;
            this.gridViewSyncGoogle.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewSyncGoogle.OptionsView.ShowGroupPanel = false;
            this.gridViewSyncGoogle.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewSyncGoogle_FocusedRowChanged);
            // 
            // gridColumn6
            // 
            resources.ApplyResources(this.gridColumn6, "gridColumn6");
            this.gridColumn6.FieldName = "RHOST";
            this.gridColumn6.Name = "gridColumn6";
            // 
            // gridColumn7
            // 
            resources.ApplyResources(this.gridColumn7, "gridColumn7");
            this.gridColumn7.FieldName = "USERNAME";
            this.gridColumn7.Name = "gridColumn7";
            // 
            // gridColumn8
            // 
            resources.ApplyResources(this.gridColumn8, "gridColumn8");
            this.gridColumn8.FieldName = "FOLDERNAME";
            this.gridColumn8.Name = "gridColumn8";
            // 
            // labelControl17
            // 
            this.labelControl17.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl17.Appearance.Font")));
            this.labelControl17.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl17.Appearance.ForeColor")));
            resources.ApplyResources(this.labelControl17, "labelControl17");
            this.labelControl17.Name = "labelControl17";
            // 
            // spinEditSyncGoogle
            // 
            resources.ApplyResources(this.spinEditSyncGoogle, "spinEditSyncGoogle");
            this.spinEditSyncGoogle.Name = "spinEditSyncGoogle";
            this.spinEditSyncGoogle.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditSyncGoogle.Properties.Mask.EditMask = resources.GetString("spinEditSyncGoogle.Properties.Mask.EditMask");
            this.spinEditSyncGoogle.EditValueChanged += new System.EventHandler(this.spinEditSyncGoogle_EditValueChanged);
            // 
            // labelControl18
            // 
            resources.ApplyResources(this.labelControl18, "labelControl18");
            this.labelControl18.Name = "labelControl18";
            // 
            // xtraTabPageBB
            // 
            this.xtraTabPageBB.Controls.Add(this.labelControlBBCheck);
            this.xtraTabPageBB.Controls.Add(this.simpleButtonBBTest);
            this.xtraTabPageBB.Controls.Add(this.labelControl19);
            this.xtraTabPageBB.Controls.Add(this.simpleButtonRefreshBB);
            this.xtraTabPageBB.Controls.Add(this.simpleButtonDelBB);
            this.xtraTabPageBB.Controls.Add(this.simpleButtonBBApply);
            this.xtraTabPageBB.Controls.Add(this.checkEditBBEnabled);
            this.xtraTabPageBB.Controls.Add(this.gridControlBB);
            this.xtraTabPageBB.Controls.Add(this.labelControl20);
            this.xtraTabPageBB.Controls.Add(this.spinEditBBPort);
            this.xtraTabPageBB.Controls.Add(this.labelControl21);
            this.xtraTabPageBB.Name = "xtraTabPageBB";
            resources.ApplyResources(this.xtraTabPageBB, "xtraTabPageBB");
            // 
            // labelControlBBCheck
            // 
            resources.ApplyResources(this.labelControlBBCheck, "labelControlBBCheck");
            this.labelControlBBCheck.Name = "labelControlBBCheck";
            // 
            // simpleButtonBBTest
            // 
            resources.ApplyResources(this.simpleButtonBBTest, "simpleButtonBBTest");
            this.simpleButtonBBTest.Name = "simpleButtonBBTest";
            this.simpleButtonBBTest.Click += new System.EventHandler(this.simpleButtonBBTest_Click);
            // 
            // labelControl19
            // 
            this.labelControl19.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl19.Appearance.Font")));
            this.labelControl19.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl19.Appearance.ForeColor")));
            resources.ApplyResources(this.labelControl19, "labelControl19");
            this.labelControl19.Name = "labelControl19";
            // 
            // simpleButtonRefreshBB
            // 
            resources.ApplyResources(this.simpleButtonRefreshBB, "simpleButtonRefreshBB");
            this.simpleButtonRefreshBB.Name = "simpleButtonRefreshBB";
            this.simpleButtonRefreshBB.Click += new System.EventHandler(this.simpleButtonRefreshBBPhone_Click);
            // 
            // simpleButtonDelBB
            // 
            resources.ApplyResources(this.simpleButtonDelBB, "simpleButtonDelBB");
            this.simpleButtonDelBB.Name = "simpleButtonDelBB";
            this.simpleButtonDelBB.Click += new System.EventHandler(this.simpleButtonDeleteBBPhone_Click);
            // 
            // simpleButtonBBApply
            // 
            resources.ApplyResources(this.simpleButtonBBApply, "simpleButtonBBApply");
            this.simpleButtonBBApply.Name = "simpleButtonBBApply";
            this.simpleButtonBBApply.Click += new System.EventHandler(this.simpleButtonBBApply_Click);
            // 
            // checkEditBBEnabled
            // 
            resources.ApplyResources(this.checkEditBBEnabled, "checkEditBBEnabled");
            this.checkEditBBEnabled.Name = "checkEditBBEnabled";
            this.checkEditBBEnabled.Properties.Caption = resources.GetString("checkEditBBEnabled.Properties.Caption");
            this.checkEditBBEnabled.CheckedChanged += new System.EventHandler(this.checkEditBBOn_CheckedChanged);
            // 
            // gridControlBB
            // 
            resources.ApplyResources(this.gridControlBB, "gridControlBB");
            this.gridControlBB.MainView = this.gridViewBB;
            this.gridControlBB.Name = "gridControlBB";
            this.gridControlBB.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewBB});
            // 
            // gridViewBB
            // 
            this.gridViewBB.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn9,
            this.gridColumn10,
            this.gridColumn11});
            this.gridViewBB.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewBB.GridControl = this.gridControlBB;
            this.gridViewBB.Name = "gridViewBB";
            this.gridViewBB.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewBB.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewBB.OptionsBehavior.AutoPopulateColumns = false;
            this.gridViewBB.OptionsBehavior.Editable = false;
            this.gridViewBB.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewBB.OptionsView.ShowGroupPanel = false;
            this.gridViewBB.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewBB_FocusedRowChanged);
            // 
            // gridColumn9
            // 
            resources.ApplyResources(this.gridColumn9, "gridColumn9");
            this.gridColumn9.FieldName = "RHOST";
            this.gridColumn9.Name = "gridColumn9";
            // 
            // gridColumn10
            // 
            resources.ApplyResources(this.gridColumn10, "gridColumn10");
            this.gridColumn10.FieldName = "USERNAME";
            this.gridColumn10.Name = "gridColumn10";
            // 
            // gridColumn11
            // 
            resources.ApplyResources(this.gridColumn11, "gridColumn11");
            this.gridColumn11.FieldName = "FOLDERNAME";
            this.gridColumn11.Name = "gridColumn11";
            // 
            // labelControl20
            // 
            this.labelControl20.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl20.Appearance.Font")));
            this.labelControl20.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl20.Appearance.ForeColor")));
            resources.ApplyResources(this.labelControl20, "labelControl20");
            this.labelControl20.Name = "labelControl20";
            // 
            // spinEditBBPort
            // 
            resources.ApplyResources(this.spinEditBBPort, "spinEditBBPort");
            this.spinEditBBPort.Name = "spinEditBBPort";
            this.spinEditBBPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditBBPort.Properties.Mask.EditMask = resources.GetString("spinEditBBPort.Properties.Mask.EditMask");
            this.spinEditBBPort.EditValueChanged += new System.EventHandler(this.spinEditServreBBSyncServicePort_EditValueChanged);
            // 
            // labelControl21
            // 
            resources.ApplyResources(this.labelControl21, "labelControl21");
            this.labelControl21.Name = "labelControl21";
            // 
            // xtraTabPageiGartarel3
            // 
            this.xtraTabPageiGartarel3.Controls.Add(this.labelControliGartarelUpdateInfo);
            this.xtraTabPageiGartarel3.Controls.Add(this.labelControliGartarel3Checking);
            this.xtraTabPageiGartarel3.Controls.Add(this.simpleButtoniGartarel3UpdateNow);
            this.xtraTabPageiGartarel3.Controls.Add(this.labelControliGartarel3NewVersionHere);
            this.xtraTabPageiGartarel3.Controls.Add(this.simpleButtoniGartarelChechUpdates);
            this.xtraTabPageiGartarel3.Controls.Add(this.labelControliGartarel3InstVersion);
            this.xtraTabPageiGartarel3.Controls.Add(this.labelControl35);
            this.xtraTabPageiGartarel3.Controls.Add(this.labelControl34);
            this.xtraTabPageiGartarel3.Controls.Add(this.labelControl33);
            this.xtraTabPageiGartarel3.Controls.Add(this.textEditURLiGartarel3);
            this.xtraTabPageiGartarel3.Controls.Add(this.labelControl23);
            this.xtraTabPageiGartarel3.Controls.Add(this.simpleButtoniGartarel3OpenBrowser);
            this.xtraTabPageiGartarel3.Controls.Add(this.simpleButtonRefreshiGartarel3);
            this.xtraTabPageiGartarel3.Controls.Add(this.labelControliGartarel3Check);
            this.xtraTabPageiGartarel3.Controls.Add(this.simpleButtoniGartarel3Test);
            this.xtraTabPageiGartarel3.Controls.Add(this.labelControl28);
            this.xtraTabPageiGartarel3.Controls.Add(this.simpleButtoniGartarel3Apply);
            this.xtraTabPageiGartarel3.Controls.Add(this.checkEditiGartarel3Enabled);
            this.xtraTabPageiGartarel3.Controls.Add(this.gridControliGartarel3);
            this.xtraTabPageiGartarel3.Controls.Add(this.labelControl31);
            this.xtraTabPageiGartarel3.Controls.Add(this.spinEditiGartarel3Port);
            this.xtraTabPageiGartarel3.Controls.Add(this.labelControl32);
            this.xtraTabPageiGartarel3.Controls.Add(this.labelControliGartarel3InstalledRecent);
            this.xtraTabPageiGartarel3.Name = "xtraTabPageiGartarel3";
            resources.ApplyResources(this.xtraTabPageiGartarel3, "xtraTabPageiGartarel3");
            this.xtraTabPageiGartarel3.Paint += new System.Windows.Forms.PaintEventHandler(this.xtraTabPageiGartarel3_Paint);
            // 
            // labelControliGartarelUpdateInfo
            // 
            resources.ApplyResources(this.labelControliGartarelUpdateInfo, "labelControliGartarelUpdateInfo");
            this.labelControliGartarelUpdateInfo.Name = "labelControliGartarelUpdateInfo";
            // 
            // labelControliGartarel3Checking
            // 
            resources.ApplyResources(this.labelControliGartarel3Checking, "labelControliGartarel3Checking");
            this.labelControliGartarel3Checking.Name = "labelControliGartarel3Checking";
            // 
            // simpleButtoniGartarel3UpdateNow
            // 
            resources.ApplyResources(this.simpleButtoniGartarel3UpdateNow, "simpleButtoniGartarel3UpdateNow");
            this.simpleButtoniGartarel3UpdateNow.Name = "simpleButtoniGartarel3UpdateNow";
            this.simpleButtoniGartarel3UpdateNow.Click += new System.EventHandler(this.simpleButtoniGartarel3UpdateNow_Click);
            // 
            // labelControliGartarel3NewVersionHere
            // 
            resources.ApplyResources(this.labelControliGartarel3NewVersionHere, "labelControliGartarel3NewVersionHere");
            this.labelControliGartarel3NewVersionHere.Name = "labelControliGartarel3NewVersionHere";
            this.labelControliGartarel3NewVersionHere.Tag = "New version {0} available!";
            // 
            // simpleButtoniGartarelChechUpdates
            // 
            resources.ApplyResources(this.simpleButtoniGartarelChechUpdates, "simpleButtoniGartarelChechUpdates");
            this.simpleButtoniGartarelChechUpdates.Name = "simpleButtoniGartarelChechUpdates";
            this.simpleButtoniGartarelChechUpdates.Click += new System.EventHandler(this.simpleButtoniGartarelChechUpdates_Click);
            // 
            // labelControliGartarel3InstVersion
            // 
            resources.ApplyResources(this.labelControliGartarel3InstVersion, "labelControliGartarel3InstVersion");
            this.labelControliGartarel3InstVersion.Name = "labelControliGartarel3InstVersion";
            // 
            // labelControl35
            // 
            resources.ApplyResources(this.labelControl35, "labelControl35");
            this.labelControl35.Name = "labelControl35";
            // 
            // labelControl34
            // 
            this.labelControl34.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl34.Appearance.Font")));
            this.labelControl34.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl34.Appearance.ForeColor")));
            resources.ApplyResources(this.labelControl34, "labelControl34");
            this.labelControl34.Name = "labelControl34";
            // 
            // labelControl33
            // 
            this.labelControl33.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl33.Appearance.Font")));
            this.labelControl33.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl33.Appearance.ForeColor")));
            resources.ApplyResources(this.labelControl33, "labelControl33");
            this.labelControl33.Name = "labelControl33";
            // 
            // textEditURLiGartarel3
            // 
            resources.ApplyResources(this.textEditURLiGartarel3, "textEditURLiGartarel3");
            this.textEditURLiGartarel3.Name = "textEditURLiGartarel3";
            // 
            // labelControl23
            // 
            resources.ApplyResources(this.labelControl23, "labelControl23");
            this.labelControl23.Name = "labelControl23";
            // 
            // simpleButtoniGartarel3OpenBrowser
            // 
            resources.ApplyResources(this.simpleButtoniGartarel3OpenBrowser, "simpleButtoniGartarel3OpenBrowser");
            this.simpleButtoniGartarel3OpenBrowser.Name = "simpleButtoniGartarel3OpenBrowser";
            this.simpleButtoniGartarel3OpenBrowser.Click += new System.EventHandler(this.simpleButtoniGartarel3OpenBrowser_Click);
            // 
            // simpleButtonRefreshiGartarel3
            // 
            resources.ApplyResources(this.simpleButtonRefreshiGartarel3, "simpleButtonRefreshiGartarel3");
            this.simpleButtonRefreshiGartarel3.Name = "simpleButtonRefreshiGartarel3";
            this.simpleButtonRefreshiGartarel3.Click += new System.EventHandler(this.simpleButtonRefreshiGartarel3_Click);
            // 
            // labelControliGartarel3Check
            // 
            resources.ApplyResources(this.labelControliGartarel3Check, "labelControliGartarel3Check");
            this.labelControliGartarel3Check.Name = "labelControliGartarel3Check";
            // 
            // simpleButtoniGartarel3Test
            // 
            resources.ApplyResources(this.simpleButtoniGartarel3Test, "simpleButtoniGartarel3Test");
            this.simpleButtoniGartarel3Test.Name = "simpleButtoniGartarel3Test";
            this.simpleButtoniGartarel3Test.Click += new System.EventHandler(this.simpleButtoniGartarel3Test_Click);
            // 
            // labelControl28
            // 
            this.labelControl28.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl28.Appearance.Font")));
            this.labelControl28.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl28.Appearance.ForeColor")));
            resources.ApplyResources(this.labelControl28, "labelControl28");
            this.labelControl28.Name = "labelControl28";
            // 
            // simpleButtoniGartarel3Apply
            // 
            resources.ApplyResources(this.simpleButtoniGartarel3Apply, "simpleButtoniGartarel3Apply");
            this.simpleButtoniGartarel3Apply.Name = "simpleButtoniGartarel3Apply";
            this.simpleButtoniGartarel3Apply.Click += new System.EventHandler(this.simpleButtoniGartarel3Apply_Click);
            // 
            // checkEditiGartarel3Enabled
            // 
            resources.ApplyResources(this.checkEditiGartarel3Enabled, "checkEditiGartarel3Enabled");
            this.checkEditiGartarel3Enabled.Name = "checkEditiGartarel3Enabled";
            this.checkEditiGartarel3Enabled.Properties.Caption = resources.GetString("checkEditiGartarel3Enabled.Properties.Caption");
            this.checkEditiGartarel3Enabled.CheckedChanged += new System.EventHandler(this.checkEditiGartarel3Enabled_CheckedChanged);
            // 
            // gridControliGartarel3
            // 
            resources.ApplyResources(this.gridControliGartarel3, "gridControliGartarel3");
            this.gridControliGartarel3.MainView = this.gridView4;
            this.gridControliGartarel3.Name = "gridControliGartarel3";
            this.gridControliGartarel3.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView4});
            // 
            // gridView4
            // 
            this.gridView4.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn12,
            this.gridColumn13,
            this.gridColumn14});
            this.gridView4.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridView4.GridControl = this.gridControliGartarel3;
            this.gridView4.Name = "gridView4";
            this.gridView4.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridView4.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridView4.OptionsBehavior.AutoPopulateColumns = false;
            this.gridView4.OptionsBehavior.Editable = false;
            this.gridView4.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView4.OptionsView.ShowGroupPanel = false;
            // 
            // gridColumn12
            // 
            resources.ApplyResources(this.gridColumn12, "gridColumn12");
            this.gridColumn12.FieldName = "RHOST";
            this.gridColumn12.Name = "gridColumn12";
            // 
            // gridColumn13
            // 
            resources.ApplyResources(this.gridColumn13, "gridColumn13");
            this.gridColumn13.FieldName = "USERNAME";
            this.gridColumn13.Name = "gridColumn13";
            // 
            // gridColumn14
            // 
            resources.ApplyResources(this.gridColumn14, "gridColumn14");
            this.gridColumn14.FieldName = "FOLDERNAME";
            this.gridColumn14.Name = "gridColumn14";
            // 
            // labelControl31
            // 
            this.labelControl31.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl31.Appearance.Font")));
            this.labelControl31.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl31.Appearance.ForeColor")));
            resources.ApplyResources(this.labelControl31, "labelControl31");
            this.labelControl31.Name = "labelControl31";
            // 
            // spinEditiGartarel3Port
            // 
            resources.ApplyResources(this.spinEditiGartarel3Port, "spinEditiGartarel3Port");
            this.spinEditiGartarel3Port.Name = "spinEditiGartarel3Port";
            this.spinEditiGartarel3Port.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditiGartarel3Port.Properties.Mask.EditMask = resources.GetString("spinEditiGartarel3Port.Properties.Mask.EditMask");
            this.spinEditiGartarel3Port.EditValueChanged += new System.EventHandler(this.spinEditiGartarel3Port_EditValueChanged);
            // 
            // labelControl32
            // 
            resources.ApplyResources(this.labelControl32, "labelControl32");
            this.labelControl32.Name = "labelControl32";
            // 
            // labelControliGartarel3InstalledRecent
            // 
            resources.ApplyResources(this.labelControliGartarel3InstalledRecent, "labelControliGartarel3InstalledRecent");
            this.labelControliGartarel3InstalledRecent.Name = "labelControliGartarel3InstalledRecent";
            // 
            // xtraTabPageSettings
            // 
            this.xtraTabPageSettings.Controls.Add(this.LINK_HELP);
            this.xtraTabPageSettings.Controls.Add(this.pictureBoxPorts);
            this.xtraTabPageSettings.Controls.Add(this.pictureBoxFirewall);
            this.xtraTabPageSettings.Controls.Add(this.labelErrorPorts);
            this.xtraTabPageSettings.Controls.Add(this.labelErrorFirewall);
            this.xtraTabPageSettings.Controls.Add(this.labelControl48);
            this.xtraTabPageSettings.Controls.Add(this.labelControl47);
            this.xtraTabPageSettings.Controls.Add(this.labelControl45);
            this.xtraTabPageSettings.Controls.Add(this.simpleButtonCreatePortforwarding);
            this.xtraTabPageSettings.Controls.Add(this.labelControl46);
            this.xtraTabPageSettings.Controls.Add(this.simpleButtonCreateFWExceptions);
            this.xtraTabPageSettings.Controls.Add(this.labelControl44);
            this.xtraTabPageSettings.Controls.Add(this.simpleButtonNetPwd);
            this.xtraTabPageSettings.Controls.Add(this.labelControl43);
            this.xtraTabPageSettings.Controls.Add(this.simpleButtonChangeAdminPwd);
            this.xtraTabPageSettings.Controls.Add(this.labelControl42);
            this.xtraTabPageSettings.Controls.Add(this.labelControl41);
            this.xtraTabPageSettings.Controls.Add(this.labelControl40);
            this.xtraTabPageSettings.Controls.Add(this.simpleButtonBackupUpdate);
            this.xtraTabPageSettings.Controls.Add(this.labelControl39);
            this.xtraTabPageSettings.Controls.Add(this.spinEditBackupGens);
            this.xtraTabPageSettings.Controls.Add(this.checkEditBackup);
            this.xtraTabPageSettings.Controls.Add(this.spinEditBackupInterval);
            this.xtraTabPageSettings.Controls.Add(this.textEditBackupDir);
            this.xtraTabPageSettings.Controls.Add(this.simpleButtonBackupDir);
            this.xtraTabPageSettings.Name = "xtraTabPageSettings";
            resources.ApplyResources(this.xtraTabPageSettings, "xtraTabPageSettings");
            // 
            // LINK_HELP
            // 
            resources.ApplyResources(this.LINK_HELP, "LINK_HELP");
            this.LINK_HELP.Name = "LINK_HELP";
            this.LINK_HELP.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LINK_HELP_LinkClicked);
            // 
            // pictureBoxPorts
            // 
            this.pictureBoxPorts.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pictureBoxPorts, "pictureBoxPorts");
            this.pictureBoxPorts.Name = "pictureBoxPorts";
            this.pictureBoxPorts.TabStop = false;
            // 
            // pictureBoxFirewall
            // 
            this.pictureBoxFirewall.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pictureBoxFirewall, "pictureBoxFirewall");
            this.pictureBoxFirewall.Name = "pictureBoxFirewall";
            this.pictureBoxFirewall.TabStop = false;
            // 
            // labelErrorPorts
            // 
            this.labelErrorPorts.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelErrorPorts.Appearance.ForeColor")));
            this.labelErrorPorts.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            resources.ApplyResources(this.labelErrorPorts, "labelErrorPorts");
            this.labelErrorPorts.Name = "labelErrorPorts";
            // 
            // labelErrorFirewall
            // 
            this.labelErrorFirewall.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelErrorFirewall.Appearance.ForeColor")));
            this.labelErrorFirewall.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            resources.ApplyResources(this.labelErrorFirewall, "labelErrorFirewall");
            this.labelErrorFirewall.Name = "labelErrorFirewall";
            // 
            // labelControl48
            // 
            this.labelControl48.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl48.Appearance.Font")));
            this.labelControl48.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl48.Appearance.ForeColor")));
            resources.ApplyResources(this.labelControl48, "labelControl48");
            this.labelControl48.Name = "labelControl48";
            // 
            // labelControl47
            // 
            this.labelControl47.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl47.Appearance.Font")));
            this.labelControl47.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl47.Appearance.ForeColor")));
            resources.ApplyResources(this.labelControl47, "labelControl47");
            this.labelControl47.Name = "labelControl47";
            // 
            // labelControl45
            // 
            resources.ApplyResources(this.labelControl45, "labelControl45");
            this.labelControl45.Name = "labelControl45";
            // 
            // simpleButtonCreatePortforwarding
            // 
            resources.ApplyResources(this.simpleButtonCreatePortforwarding, "simpleButtonCreatePortforwarding");
            this.simpleButtonCreatePortforwarding.Name = "simpleButtonCreatePortforwarding";
            this.simpleButtonCreatePortforwarding.Click += new System.EventHandler(this.simpleButtonCreatePortforwarding_Click);
            // 
            // labelControl46
            // 
            resources.ApplyResources(this.labelControl46, "labelControl46");
            this.labelControl46.Name = "labelControl46";
            // 
            // simpleButtonCreateFWExceptions
            // 
            resources.ApplyResources(this.simpleButtonCreateFWExceptions, "simpleButtonCreateFWExceptions");
            this.simpleButtonCreateFWExceptions.Name = "simpleButtonCreateFWExceptions";
            this.simpleButtonCreateFWExceptions.Click += new System.EventHandler(this.simpleButtonCreateFWExceptions_Click);
            // 
            // labelControl44
            // 
            resources.ApplyResources(this.labelControl44, "labelControl44");
            this.labelControl44.Name = "labelControl44";
            // 
            // simpleButtonNetPwd
            // 
            resources.ApplyResources(this.simpleButtonNetPwd, "simpleButtonNetPwd");
            this.simpleButtonNetPwd.Name = "simpleButtonNetPwd";
            this.simpleButtonNetPwd.Click += new System.EventHandler(this.simpleButtonNetPwd_Click);
            // 
            // labelControl43
            // 
            resources.ApplyResources(this.labelControl43, "labelControl43");
            this.labelControl43.Name = "labelControl43";
            // 
            // simpleButtonChangeAdminPwd
            // 
            resources.ApplyResources(this.simpleButtonChangeAdminPwd, "simpleButtonChangeAdminPwd");
            this.simpleButtonChangeAdminPwd.Name = "simpleButtonChangeAdminPwd";
            this.simpleButtonChangeAdminPwd.Click += new System.EventHandler(this.simpleButtonChangeAdminPwd_Click);
            // 
            // labelControl42
            // 
            resources.ApplyResources(this.labelControl42, "labelControl42");
            this.labelControl42.Name = "labelControl42";
            // 
            // labelControl41
            // 
            resources.ApplyResources(this.labelControl41, "labelControl41");
            this.labelControl41.Name = "labelControl41";
            // 
            // labelControl40
            // 
            resources.ApplyResources(this.labelControl40, "labelControl40");
            this.labelControl40.Name = "labelControl40";
            // 
            // simpleButtonBackupUpdate
            // 
            resources.ApplyResources(this.simpleButtonBackupUpdate, "simpleButtonBackupUpdate");
            this.simpleButtonBackupUpdate.Name = "simpleButtonBackupUpdate";
            this.simpleButtonBackupUpdate.Click += new System.EventHandler(this.simpleButtonBackupUpdate_Click);
            // 
            // labelControl39
            // 
            this.labelControl39.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl39.Appearance.Font")));
            this.labelControl39.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl39.Appearance.ForeColor")));
            resources.ApplyResources(this.labelControl39, "labelControl39");
            this.labelControl39.Name = "labelControl39";
            // 
            // spinEditBackupGens
            // 
            resources.ApplyResources(this.spinEditBackupGens, "spinEditBackupGens");
            this.spinEditBackupGens.Name = "spinEditBackupGens";
            this.spinEditBackupGens.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditBackupGens.Properties.Mask.EditMask = resources.GetString("spinEditBackupGens.Properties.Mask.EditMask");
            this.spinEditBackupGens.EditValueChanged += new System.EventHandler(this.spinEditBackupGens_EditValueChanged);
            // 
            // checkEditBackup
            // 
            resources.ApplyResources(this.checkEditBackup, "checkEditBackup");
            this.checkEditBackup.Name = "checkEditBackup";
            this.checkEditBackup.Properties.Caption = resources.GetString("checkEditBackup.Properties.Caption");
            this.checkEditBackup.CheckedChanged += new System.EventHandler(this.checkEditBackup_CheckedChanged);
            // 
            // spinEditBackupInterval
            // 
            resources.ApplyResources(this.spinEditBackupInterval, "spinEditBackupInterval");
            this.spinEditBackupInterval.Name = "spinEditBackupInterval";
            this.spinEditBackupInterval.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditBackupInterval.Properties.Mask.EditMask = resources.GetString("spinEditBackupInterval.Properties.Mask.EditMask");
            this.spinEditBackupInterval.EditValueChanged += new System.EventHandler(this.spinEditBackupInterval_EditValueChanged);
            // 
            // textEditBackupDir
            // 
            resources.ApplyResources(this.textEditBackupDir, "textEditBackupDir");
            this.textEditBackupDir.Name = "textEditBackupDir";
            this.textEditBackupDir.Properties.ReadOnly = true;
            this.textEditBackupDir.EditValueChanged += new System.EventHandler(this.textEditBackupDir_EditValueChanged);
            // 
            // simpleButtonBackupDir
            // 
            resources.ApplyResources(this.simpleButtonBackupDir, "simpleButtonBackupDir");
            this.simpleButtonBackupDir.Name = "simpleButtonBackupDir";
            this.simpleButtonBackupDir.Click += new System.EventHandler(this.simpleButtonBackupDir_Click);
            // 
            // xtraTabPageLogging
            // 
            this.xtraTabPageLogging.Controls.Add(this.gridControlLogTable);
            this.xtraTabPageLogging.Controls.Add(this.simpleButtonClearLog);
            this.xtraTabPageLogging.Controls.Add(this.simpleButtonRefresh);
            this.xtraTabPageLogging.Controls.Add(this.checkEditLogging);
            this.xtraTabPageLogging.Name = "xtraTabPageLogging";
            resources.ApplyResources(this.xtraTabPageLogging, "xtraTabPageLogging");
            // 
            // gridControlLogTable
            // 
            resources.ApplyResources(this.gridControlLogTable, "gridControlLogTable");
            this.gridControlLogTable.MainView = this.gridView1;
            this.gridControlLogTable.Name = "gridControlLogTable";
            this.gridControlLogTable.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.CHANGEDATE,
            this.LASTMODIFIED,
            this.SUBJECT,
            this.FOLDERTYPE,
            this.OID,
            this.USERNAME,
            this.DOINGACTION});
            this.gridView1.GridControl = this.gridControlLogTable;
            this.gridView1.GroupCount = 1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridView1.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.CHANGEDATE, DevExpress.Data.ColumnSortOrder.Descending)});
            // 
            // CHANGEDATE
            // 
            resources.ApplyResources(this.CHANGEDATE, "CHANGEDATE");
            this.CHANGEDATE.DisplayFormat.FormatString = "G";
            this.CHANGEDATE.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.CHANGEDATE.FieldName = "CHANGEDATE";
            this.CHANGEDATE.Name = "CHANGEDATE";
            this.CHANGEDATE.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
            this.CHANGEDATE.UnboundType = DevExpress.Data.UnboundColumnType.DateTime;
            // 
            // LASTMODIFIED
            // 
            resources.ApplyResources(this.LASTMODIFIED, "LASTMODIFIED");
            this.LASTMODIFIED.DisplayFormat.FormatString = "G";
            this.LASTMODIFIED.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.LASTMODIFIED.FieldName = "LASTMODIFIED";
            this.LASTMODIFIED.Name = "LASTMODIFIED";
            this.LASTMODIFIED.UnboundType = DevExpress.Data.UnboundColumnType.DateTime;
            // 
            // SUBJECT
            // 
            resources.ApplyResources(this.SUBJECT, "SUBJECT");
            this.SUBJECT.FieldName = "SUBJECT";
            this.SUBJECT.Name = "SUBJECT";
            this.SUBJECT.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // FOLDERTYPE
            // 
            resources.ApplyResources(this.FOLDERTYPE, "FOLDERTYPE");
            this.FOLDERTYPE.FieldName = "FOLDERTYPE";
            this.FOLDERTYPE.Name = "FOLDERTYPE";
            this.FOLDERTYPE.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // OID
            // 
            resources.ApplyResources(this.OID, "OID");
            this.OID.FieldName = "OID";
            this.OID.Name = "OID";
            this.OID.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // USERNAME
            // 
            resources.ApplyResources(this.USERNAME, "USERNAME");
            this.USERNAME.FieldName = "USERNAME";
            this.USERNAME.Name = "USERNAME";
            this.USERNAME.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // DOINGACTION
            // 
            resources.ApplyResources(this.DOINGACTION, "DOINGACTION");
            this.DOINGACTION.FieldName = "DOINGACTION";
            this.DOINGACTION.Name = "DOINGACTION";
            this.DOINGACTION.UnboundType = DevExpress.Data.UnboundColumnType.String;
            // 
            // simpleButtonClearLog
            // 
            resources.ApplyResources(this.simpleButtonClearLog, "simpleButtonClearLog");
            this.simpleButtonClearLog.Name = "simpleButtonClearLog";
            this.simpleButtonClearLog.Click += new System.EventHandler(this.simpleButtonClearLog_Click);
            // 
            // simpleButtonRefresh
            // 
            resources.ApplyResources(this.simpleButtonRefresh, "simpleButtonRefresh");
            this.simpleButtonRefresh.Name = "simpleButtonRefresh";
            this.simpleButtonRefresh.Click += new System.EventHandler(this.simpleButtonRefresh_Click);
            // 
            // checkEditLogging
            // 
            resources.ApplyResources(this.checkEditLogging, "checkEditLogging");
            this.checkEditLogging.Name = "checkEditLogging";
            this.checkEditLogging.Properties.Caption = resources.GetString("checkEditLogging.Properties.Caption");
            this.checkEditLogging.CheckedChanged += new System.EventHandler(this.checkEditLogging_CheckedChanged);
            // 
            // xtraTabPageBackupRestore
            // 
            this.xtraTabPageBackupRestore.Controls.Add(this.labelControl52);
            this.xtraTabPageBackupRestore.Controls.Add(this.simpleButtonBrowse);
            this.xtraTabPageBackupRestore.Controls.Add(this.textEditBackupFolder);
            this.xtraTabPageBackupRestore.Controls.Add(this.labelControl51);
            this.xtraTabPageBackupRestore.Controls.Add(this.gridControlRestoreBackup);
            this.xtraTabPageBackupRestore.Controls.Add(this.labelControl50);
            this.xtraTabPageBackupRestore.Controls.Add(this.labelControlInfo);
            this.xtraTabPageBackupRestore.Controls.Add(this.labelControl49);
            this.xtraTabPageBackupRestore.Controls.Add(this.textEditDestinationDatabase);
            this.xtraTabPageBackupRestore.Controls.Add(this.simpleButtonRestore);
            this.xtraTabPageBackupRestore.Controls.Add(this.simpleButtonChange);
            this.xtraTabPageBackupRestore.Name = "xtraTabPageBackupRestore";
            resources.ApplyResources(this.xtraTabPageBackupRestore, "xtraTabPageBackupRestore");
            // 
            // labelControl52
            // 
            resources.ApplyResources(this.labelControl52, "labelControl52");
            this.labelControl52.Name = "labelControl52";
            // 
            // simpleButtonBrowse
            // 
            resources.ApplyResources(this.simpleButtonBrowse, "simpleButtonBrowse");
            this.simpleButtonBrowse.Name = "simpleButtonBrowse";
            this.simpleButtonBrowse.Click += new System.EventHandler(this.simpleButtonBrowse_Click);
            // 
            // textEditBackupFolder
            // 
            resources.ApplyResources(this.textEditBackupFolder, "textEditBackupFolder");
            this.textEditBackupFolder.Name = "textEditBackupFolder";
            this.textEditBackupFolder.Properties.ReadOnly = true;
            // 
            // labelControl51
            // 
            resources.ApplyResources(this.labelControl51, "labelControl51");
            this.labelControl51.Name = "labelControl51";
            // 
            // gridControlRestoreBackup
            // 
            resources.ApplyResources(this.gridControlRestoreBackup, "gridControlRestoreBackup");
            this.gridControlRestoreBackup.MainView = this.gridView2;
            this.gridControlRestoreBackup.Name = "gridControlRestoreBackup";
            this.gridControlRestoreBackup.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView2,
            this.gridView3});
            // 
            // gridView2
            // 
            this.gridView2.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.Filename,
            this.BackupTime,
            this.Compressed});
            this.gridView2.GridControl = this.gridControlRestoreBackup;
            this.gridView2.Name = "gridView2";
            this.gridView2.OptionsView.ShowGroupPanel = false;
            this.gridView2.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.BackupTime, DevExpress.Data.ColumnSortOrder.Descending)});
            this.gridView2.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView2_FocusedRowChanged);
            // 
            // Filename
            // 
            resources.ApplyResources(this.Filename, "Filename");
            this.Filename.FieldName = "FullName";
            this.Filename.Name = "Filename";
            // 
            // BackupTime
            // 
            resources.ApplyResources(this.BackupTime, "BackupTime");
            this.BackupTime.DisplayFormat.FormatString = "f";
            this.BackupTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.BackupTime.FieldName = "LastWriteTime";
            this.BackupTime.Name = "BackupTime";
            this.BackupTime.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            // 
            // Compressed
            // 
            resources.ApplyResources(this.Compressed, "Compressed");
            this.Compressed.FieldName = "Extension";
            this.Compressed.GroupInterval = DevExpress.XtraGrid.ColumnGroupInterval.Value;
            this.Compressed.Name = "Compressed";
            // 
            // gridView3
            // 
            this.gridView3.GridControl = this.gridControlRestoreBackup;
            this.gridView3.Name = "gridView3";
            // 
            // labelControl50
            // 
            resources.ApplyResources(this.labelControl50, "labelControl50");
            this.labelControl50.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl50.Appearance.Font")));
            this.labelControl50.Name = "labelControl50";
            // 
            // labelControlInfo
            // 
            resources.ApplyResources(this.labelControlInfo, "labelControlInfo");
            this.labelControlInfo.Name = "labelControlInfo";
            // 
            // labelControl49
            // 
            resources.ApplyResources(this.labelControl49, "labelControl49");
            this.labelControl49.Name = "labelControl49";
            // 
            // textEditDestinationDatabase
            // 
            resources.ApplyResources(this.textEditDestinationDatabase, "textEditDestinationDatabase");
            this.textEditDestinationDatabase.Name = "textEditDestinationDatabase";
            // 
            // simpleButtonRestore
            // 
            resources.ApplyResources(this.simpleButtonRestore, "simpleButtonRestore");
            this.simpleButtonRestore.Name = "simpleButtonRestore";
            this.simpleButtonRestore.Click += new System.EventHandler(this.simpleButtonRestore_Click);
            // 
            // simpleButtonChange
            // 
            resources.ApplyResources(this.simpleButtonChange, "simpleButtonChange");
            this.simpleButtonChange.Name = "simpleButtonChange";
            this.simpleButtonChange.Click += new System.EventHandler(this.simpleButtonChange_Click);
            // 
            // xtraTabPageIntegrate
            // 
            this.xtraTabPageIntegrate.Controls.Add(this.labelControl6);
            this.xtraTabPageIntegrate.Controls.Add(this.labelControlImportProgress);
            this.xtraTabPageIntegrate.Controls.Add(this.progressBarControlImport);
            this.xtraTabPageIntegrate.Controls.Add(this.labelControl11);
            this.xtraTabPageIntegrate.Controls.Add(this.labelControl8);
            this.xtraTabPageIntegrate.Controls.Add(this.simpleButtonStartImport);
            this.xtraTabPageIntegrate.Controls.Add(this.groupControlIntegrate);
            this.xtraTabPageIntegrate.Controls.Add(this.labelControl4);
            this.xtraTabPageIntegrate.Controls.Add(this.groupControl5);
            this.xtraTabPageIntegrate.Controls.Add(this.labelControl1);
            this.xtraTabPageIntegrate.Name = "xtraTabPageIntegrate";
            resources.ApplyResources(this.xtraTabPageIntegrate, "xtraTabPageIntegrate");
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // labelControlImportProgress
            // 
            resources.ApplyResources(this.labelControlImportProgress, "labelControlImportProgress");
            this.labelControlImportProgress.Name = "labelControlImportProgress";
            // 
            // progressBarControlImport
            // 
            resources.ApplyResources(this.progressBarControlImport, "progressBarControlImport");
            this.progressBarControlImport.Name = "progressBarControlImport";
            this.progressBarControlImport.Properties.Step = 1;
            // 
            // labelControl11
            // 
            this.labelControl11.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl11.Appearance.Font")));
            this.labelControl11.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl11.Appearance.ForeColor")));
            resources.ApplyResources(this.labelControl11, "labelControl11");
            this.labelControl11.Name = "labelControl11";
            // 
            // labelControl8
            // 
            this.labelControl8.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl8.Appearance.Font")));
            this.labelControl8.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl8.Appearance.ForeColor")));
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            // 
            // simpleButtonStartImport
            // 
            resources.ApplyResources(this.simpleButtonStartImport, "simpleButtonStartImport");
            this.simpleButtonStartImport.Name = "simpleButtonStartImport";
            this.simpleButtonStartImport.Click += new System.EventHandler(this.simpleButtonStartImport_Click);
            // 
            // groupControlIntegrate
            // 
            resources.ApplyResources(this.groupControlIntegrate, "groupControlIntegrate");
            this.groupControlIntegrate.Controls.Add(this.labelControlImportError);
            this.groupControlIntegrate.Controls.Add(this.simpleButtonChooseImport);
            this.groupControlIntegrate.Controls.Add(this.labelControlImportLastMod);
            this.groupControlIntegrate.Controls.Add(this.labelControl7);
            this.groupControlIntegrate.Controls.Add(this.labelControlImportItemCount);
            this.groupControlIntegrate.Controls.Add(this.labelControl9);
            this.groupControlIntegrate.Controls.Add(this.textEditImportLocation);
            this.groupControlIntegrate.Controls.Add(this.labelControl10);
            this.groupControlIntegrate.Name = "groupControlIntegrate";
            // 
            // labelControlImportError
            // 
            this.labelControlImportError.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControlImportError.Appearance.ForeColor")));
            resources.ApplyResources(this.labelControlImportError, "labelControlImportError");
            this.labelControlImportError.Name = "labelControlImportError";
            // 
            // simpleButtonChooseImport
            // 
            resources.ApplyResources(this.simpleButtonChooseImport, "simpleButtonChooseImport");
            this.simpleButtonChooseImport.Name = "simpleButtonChooseImport";
            this.simpleButtonChooseImport.Click += new System.EventHandler(this.simpleButtonChooseImport_Click);
            // 
            // labelControlImportLastMod
            // 
            resources.ApplyResources(this.labelControlImportLastMod, "labelControlImportLastMod");
            this.labelControlImportLastMod.Name = "labelControlImportLastMod";
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // labelControlImportItemCount
            // 
            resources.ApplyResources(this.labelControlImportItemCount, "labelControlImportItemCount");
            this.labelControlImportItemCount.Name = "labelControlImportItemCount";
            // 
            // labelControl9
            // 
            resources.ApplyResources(this.labelControl9, "labelControl9");
            this.labelControl9.Name = "labelControl9";
            // 
            // textEditImportLocation
            // 
            resources.ApplyResources(this.textEditImportLocation, "textEditImportLocation");
            this.textEditImportLocation.Name = "textEditImportLocation";
            this.textEditImportLocation.Properties.ReadOnly = true;
            // 
            // labelControl10
            // 
            resources.ApplyResources(this.labelControl10, "labelControl10");
            this.labelControl10.Name = "labelControl10";
            // 
            // labelControl4
            // 
            this.labelControl4.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl4.Appearance.Font")));
            this.labelControl4.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControl4.Appearance.ForeColor")));
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // groupControl5
            // 
            resources.ApplyResources(this.groupControl5, "groupControl5");
            this.groupControl5.Controls.Add(this.labelControlServerError);
            this.groupControl5.Controls.Add(this.labelControlServerLastMod);
            this.groupControl5.Controls.Add(this.labelControl5);
            this.groupControl5.Controls.Add(this.labelControlServerItemCount);
            this.groupControl5.Controls.Add(this.labelControl3);
            this.groupControl5.Controls.Add(this.textEditServerLocation);
            this.groupControl5.Controls.Add(this.labelControl2);
            this.groupControl5.Name = "groupControl5";
            // 
            // labelControlServerError
            // 
            this.labelControlServerError.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelControlServerError.Appearance.ForeColor")));
            resources.ApplyResources(this.labelControlServerError, "labelControlServerError");
            this.labelControlServerError.Name = "labelControlServerError";
            // 
            // labelControlServerLastMod
            // 
            resources.ApplyResources(this.labelControlServerLastMod, "labelControlServerLastMod");
            this.labelControlServerLastMod.Name = "labelControlServerLastMod";
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // labelControlServerItemCount
            // 
            resources.ApplyResources(this.labelControlServerItemCount, "labelControlServerItemCount");
            this.labelControlServerItemCount.Name = "labelControlServerItemCount";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // textEditServerLocation
            // 
            resources.ApplyResources(this.textEditServerLocation, "textEditServerLocation");
            this.textEditServerLocation.Name = "textEditServerLocation";
            this.textEditServerLocation.Properties.ReadOnly = true;
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // tabUndelete
            // 
            this.tabUndelete.Controls.Add(this.groupControlUndel3);
            this.tabUndelete.Controls.Add(this.groupControlUndel2);
            this.tabUndelete.Controls.Add(this.groupControl3);
            this.tabUndelete.Controls.Add(this.labelControl22);
            this.tabUndelete.Name = "tabUndelete";
            resources.ApplyResources(this.tabUndelete, "tabUndelete");
            // 
            // groupControlUndel3
            // 
            this.groupControlUndel3.Controls.Add(this.simpleButtonUndelete);
            resources.ApplyResources(this.groupControlUndel3, "groupControlUndel3");
            this.groupControlUndel3.Name = "groupControlUndel3";
            // 
            // simpleButtonUndelete
            // 
            resources.ApplyResources(this.simpleButtonUndelete, "simpleButtonUndelete");
            this.simpleButtonUndelete.Name = "simpleButtonUndelete";
            this.simpleButtonUndelete.Click += new System.EventHandler(this.simpleButtonUndelete_Click);
            // 
            // groupControlUndel2
            // 
            this.groupControlUndel2.Controls.Add(this.labelControl30);
            this.groupControlUndel2.Controls.Add(this.comboBoxEditUndelDest);
            this.groupControlUndel2.Controls.Add(this.labelControl29);
            resources.ApplyResources(this.groupControlUndel2, "groupControlUndel2");
            this.groupControlUndel2.Name = "groupControlUndel2";
            // 
            // labelControl30
            // 
            resources.ApplyResources(this.labelControl30, "labelControl30");
            this.labelControl30.Name = "labelControl30";
            // 
            // comboBoxEditUndelDest
            // 
            resources.ApplyResources(this.comboBoxEditUndelDest, "comboBoxEditUndelDest");
            this.comboBoxEditUndelDest.Name = "comboBoxEditUndelDest";
            this.comboBoxEditUndelDest.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditUndelDest.Properties.Buttons"))))});
            this.comboBoxEditUndelDest.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // labelControl29
            // 
            resources.ApplyResources(this.labelControl29, "labelControl29");
            this.labelControl29.Name = "labelControl29";
            // 
            // groupControl3
            // 
            this.groupControl3.Controls.Add(this.gridControlUndel);
            this.groupControl3.Controls.Add(this.dateEditUndelEnd);
            this.groupControl3.Controls.Add(this.labelControl27);
            this.groupControl3.Controls.Add(this.dateEditUndelStart);
            this.groupControl3.Controls.Add(this.labelControl26);
            this.groupControl3.Controls.Add(this.labelControl25);
            this.groupControl3.Controls.Add(this.comboBoxEditUndelType);
            this.groupControl3.Controls.Add(this.labelControl24);
            resources.ApplyResources(this.groupControl3, "groupControl3");
            this.groupControl3.Name = "groupControl3";
            // 
            // gridControlUndel
            // 
            resources.ApplyResources(this.gridControlUndel, "gridControlUndel");
            this.gridControlUndel.MainView = this.gridViewUndel;
            this.gridControlUndel.Name = "gridControlUndel";
            this.gridControlUndel.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewUndel});
            // 
            // gridViewUndel
            // 
            this.gridViewUndel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gridViewUndel.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnOID,
            this.gridColumnUNDELETE,
            this.gridColumnSUBJECT,
            this.gridColumnSFLASTMODIFIED});
            this.gridViewUndel.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewUndel.GridControl = this.gridControlUndel;
            this.gridViewUndel.Name = "gridViewUndel";
            this.gridViewUndel.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewUndel.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewUndel.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewUndel.OptionsView.ShowGroupPanel = false;
            this.gridViewUndel.OptionsView.ShowIndicator = false;
            this.gridViewUndel.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            // 
            // gridColumnOID
            // 
            resources.ApplyResources(this.gridColumnOID, "gridColumnOID");
            this.gridColumnOID.FieldName = "OID";
            this.gridColumnOID.Name = "gridColumnOID";
            // 
            // gridColumnUNDELETE
            // 
            resources.ApplyResources(this.gridColumnUNDELETE, "gridColumnUNDELETE");
            this.gridColumnUNDELETE.FieldName = "UNDELETE";
            this.gridColumnUNDELETE.Name = "gridColumnUNDELETE";
            // 
            // gridColumnSUBJECT
            // 
            resources.ApplyResources(this.gridColumnSUBJECT, "gridColumnSUBJECT");
            this.gridColumnSUBJECT.FieldName = "Subject";
            this.gridColumnSUBJECT.Name = "gridColumnSUBJECT";
            this.gridColumnSUBJECT.OptionsColumn.AllowEdit = false;
            // 
            // gridColumnSFLASTMODIFIED
            // 
            resources.ApplyResources(this.gridColumnSFLASTMODIFIED, "gridColumnSFLASTMODIFIED");
            this.gridColumnSFLASTMODIFIED.FieldName = "SFLASTMODIFIED";
            this.gridColumnSFLASTMODIFIED.Name = "gridColumnSFLASTMODIFIED";
            this.gridColumnSFLASTMODIFIED.OptionsColumn.AllowEdit = false;
            // 
            // dateEditUndelEnd
            // 
            resources.ApplyResources(this.dateEditUndelEnd, "dateEditUndelEnd");
            this.dateEditUndelEnd.Name = "dateEditUndelEnd";
            this.dateEditUndelEnd.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dateEditUndelEnd.Properties.Buttons"))))});
            this.dateEditUndelEnd.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.dateEditUndelEnd.EditValueChanged += new System.EventHandler(this.dateEditUndelStart_EditValueChanged);
            // 
            // labelControl27
            // 
            resources.ApplyResources(this.labelControl27, "labelControl27");
            this.labelControl27.Name = "labelControl27";
            // 
            // dateEditUndelStart
            // 
            resources.ApplyResources(this.dateEditUndelStart, "dateEditUndelStart");
            this.dateEditUndelStart.Name = "dateEditUndelStart";
            this.dateEditUndelStart.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dateEditUndelStart.Properties.Buttons"))))});
            this.dateEditUndelStart.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.dateEditUndelStart.EditValueChanged += new System.EventHandler(this.dateEditUndelStart_EditValueChanged);
            // 
            // labelControl26
            // 
            resources.ApplyResources(this.labelControl26, "labelControl26");
            this.labelControl26.Name = "labelControl26";
            // 
            // labelControl25
            // 
            this.labelControl25.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControl25.Appearance.Font")));
            resources.ApplyResources(this.labelControl25, "labelControl25");
            this.labelControl25.Name = "labelControl25";
            // 
            // comboBoxEditUndelType
            // 
            resources.ApplyResources(this.comboBoxEditUndelType, "comboBoxEditUndelType");
            this.comboBoxEditUndelType.Name = "comboBoxEditUndelType";
            this.comboBoxEditUndelType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditUndelType.Properties.Buttons"))))});
            this.comboBoxEditUndelType.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxEditUndelType.Properties.Items"),
            resources.GetString("comboBoxEditUndelType.Properties.Items1"),
            resources.GetString("comboBoxEditUndelType.Properties.Items2"),
            resources.GetString("comboBoxEditUndelType.Properties.Items3"),
            resources.GetString("comboBoxEditUndelType.Properties.Items4")});
            this.comboBoxEditUndelType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditUndelType.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditUndelType_SelectedIndexChanged);
            // 
            // labelControl24
            // 
            resources.ApplyResources(this.labelControl24, "labelControl24");
            this.labelControl24.Name = "labelControl24";
            // 
            // labelControl22
            // 
            resources.ApplyResources(this.labelControl22, "labelControl22");
            this.labelControl22.Name = "labelControl22";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Name = "panel1";
            // 
            // MainView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.xtraTabControl1);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainView_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Name = "MainView";
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlLicense)).EndInit();
            this.groupControlLicense.ResumeLayout(false);
            this.groupControlLicense.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlDevices)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDevices)).EndInit();
            this.contextMenuStripNotify.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.xtraTabPageState.ResumeLayout(false);
            this.xtraTabPageSync.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl2)).EndInit();
            this.xtraTabControl2.ResumeLayout(false);
            this.xtraTabPageSyncPim.ResumeLayout(false);
            this.xtraTabPageSyncPim.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditChatGartarelPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditSyncGartarelPort.Properties)).EndInit();
            this.xtraTabPageSyncIPhone.ResumeLayout(false);
            this.xtraTabPageSyncIPhone.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditiPhoneOn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControliPhone)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewiPhone)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditServreSyncServicePort.Properties)).EndInit();
            this.xtraTabPageGoogle.ResumeLayout(false);
            this.xtraTabPageGoogle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditSyncGoogle.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlSyncGoogle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewSyncGoogle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditSyncGoogle.Properties)).EndInit();
            this.xtraTabPageBB.ResumeLayout(false);
            this.xtraTabPageBB.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBBEnabled.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlBB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewBB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditBBPort.Properties)).EndInit();
            this.xtraTabPageiGartarel3.ResumeLayout(false);
            this.xtraTabPageiGartarel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditURLiGartarel3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditiGartarel3Enabled.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControliGartarel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditiGartarel3Port.Properties)).EndInit();
            this.xtraTabPageSettings.ResumeLayout(false);
            this.xtraTabPageSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPorts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFirewall)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditBackupGens.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBackup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditBackupInterval.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditBackupDir.Properties)).EndInit();
            this.xtraTabPageLogging.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlLogTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditLogging.Properties)).EndInit();
            this.xtraTabPageBackupRestore.ResumeLayout(false);
            this.xtraTabPageBackupRestore.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditBackupFolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlRestoreBackup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDestinationDatabase.Properties)).EndInit();
            this.xtraTabPageIntegrate.ResumeLayout(false);
            this.xtraTabPageIntegrate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControlImport.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlIntegrate)).EndInit();
            this.groupControlIntegrate.ResumeLayout(false);
            this.groupControlIntegrate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditImportLocation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl5)).EndInit();
            this.groupControl5.ResumeLayout(false);
            this.groupControl5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditServerLocation.Properties)).EndInit();
            this.tabUndelete.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlUndel3)).EndInit();
            this.groupControlUndel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlUndel2)).EndInit();
            this.groupControlUndel2.ResumeLayout(false);
            this.groupControlUndel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditUndelDest.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
            this.groupControl3.ResumeLayout(false);
            this.groupControl3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlUndel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewUndel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditUndelEnd.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditUndelEnd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditUndelStart.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditUndelStart.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditUndelType.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.LabelControl labelControlServiceDataDir;
        private DevExpress.XtraEditors.LabelControl labelControlServiceInstallState;
        private DevExpress.XtraEditors.LabelControl labelControlServiceState;
        private DevExpress.XtraEditors.SimpleButton simpleButtonServiceStartStop;
        private System.Windows.Forms.Timer timerUpdate;

        private DevExpress.XtraEditors.GroupControl groupControlLicense;
        private DevExpress.XtraEditors.SimpleButton insert_key_button;
        private System.Windows.Forms.ListBox listBoxLicensedProducts;
        private System.Windows.Forms.ListBox listBoxInstalledProducts;
        private DevExpress.XtraEditors.LabelControl labelControl53;
        private DevExpress.XtraEditors.LabelControl labelControl54;
        private DevExpress.XtraEditors.SimpleButton simpleButtonDeleteDevice;
        private DevExpress.XtraGrid.GridControl gridControlDevices;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewDevices;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private DevExpress.XtraEditors.SimpleButton simpleButtonServerRefresh;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripNotify;
        private System.Windows.Forms.ToolStripMenuItem minimizeMaximizeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem quitToolStripMenuItem;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageState;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageSync;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl2;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageSyncPim;
        private DevExpress.XtraEditors.SpinEdit spinEditChatGartarelPort;
        private DevExpress.XtraEditors.LabelControl labelControl38;
        private DevExpress.XtraEditors.LabelControl labelControl36;
        private DevExpress.XtraEditors.SimpleButton simpleButtonGartarelApply;
        private DevExpress.XtraEditors.SpinEdit spinEditSyncGartarelPort;
        private DevExpress.XtraEditors.LabelControl labelControl37;
        private DevExpress.XtraEditors.LabelControl labelControl14;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageSyncIPhone;
        private DevExpress.XtraEditors.SimpleButton simpleButtonRefreshiPhone;
        private DevExpress.XtraEditors.SimpleButton simpleButtonDeleteiPhone;
        private DevExpress.XtraEditors.SimpleButton simpleButtoniPhoneApply;
        private DevExpress.XtraEditors.CheckEdit checkEditiPhoneOn;
        private DevExpress.XtraGrid.GridControl gridControliPhone;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewiPhone;
        private DevExpress.XtraEditors.SpinEdit spinEditServreSyncServicePort;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageGoogle;
        private DevExpress.XtraEditors.SimpleButton simpleButtonGoogleRefresh;
        private DevExpress.XtraEditors.SimpleButton simpleButtonGoogleDelete;
        private DevExpress.XtraEditors.CheckEdit checkEditSyncGoogle;
        private DevExpress.XtraGrid.GridControl gridControlSyncGoogle;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewSyncGoogle;
        private DevExpress.XtraEditors.SpinEdit spinEditSyncGoogle;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageBB;
        private DevExpress.XtraEditors.SimpleButton simpleButtonRefreshBB;
        private DevExpress.XtraEditors.SimpleButton simpleButtonDelBB;
        private DevExpress.XtraEditors.SimpleButton simpleButtonBBApply;
        private DevExpress.XtraEditors.CheckEdit checkEditBBEnabled;
        private DevExpress.XtraGrid.GridControl gridControlBB;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewBB;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn9;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn10;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn11;
        private DevExpress.XtraEditors.SpinEdit spinEditBBPort;
        private DevExpress.XtraEditors.LabelControl labelControl16;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSyncGoogleApply;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn6;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn7;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn8;
        private DevExpress.XtraEditors.LabelControl labelControl17;
        private DevExpress.XtraEditors.LabelControl labelControl18;
        private DevExpress.XtraEditors.LabelControl labelControl20;
        private DevExpress.XtraEditors.LabelControl labelControl21;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private DevExpress.XtraEditors.LabelControl labelControl15;
        private DevExpress.XtraEditors.LabelControl labelControl13;
        private DevExpress.XtraEditors.LabelControl labelControl19;
        private DevExpress.XtraEditors.LabelControl labelControliCheck;
        private   DevExpress.XtraEditors.SimpleButton simpleButtonICheck;
        private DevExpress.XtraEditors.LabelControl labelControlGAvail;
        private DevExpress.XtraEditors.SimpleButton simpleButtonGTestAvail;
        private DevExpress.XtraEditors.LabelControl labelControlBBCheck;
        private DevExpress.XtraEditors.SimpleButton simpleButtonBBTest;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageiGartarel3;
        private DevExpress.XtraEditors.LabelControl labelControliGartarelUpdateInfo;
        private DevExpress.XtraEditors.LabelControl labelControliGartarel3Checking;
        private   DevExpress.XtraEditors.SimpleButton simpleButtoniGartarel3UpdateNow;
        private   DevExpress.XtraEditors.LabelControl labelControliGartarel3NewVersionHere;
        private   DevExpress.XtraEditors.SimpleButton simpleButtoniGartarelChechUpdates;
        private   DevExpress.XtraEditors.LabelControl labelControliGartarel3InstVersion;
        private   DevExpress.XtraEditors.LabelControl labelControl35;
        private   DevExpress.XtraEditors.LabelControl labelControl34;
        private   DevExpress.XtraEditors.LabelControl labelControl33;
        private DevExpress.XtraEditors.TextEdit textEditURLiGartarel3;
        private   DevExpress.XtraEditors.LabelControl labelControl23;
        private   DevExpress.XtraEditors.SimpleButton simpleButtoniGartarel3OpenBrowser;
        private DevExpress.XtraEditors.SimpleButton simpleButtonRefreshiGartarel3;
        private DevExpress.XtraEditors.LabelControl labelControliGartarel3Check;
        private   DevExpress.XtraEditors.SimpleButton simpleButtoniGartarel3Test;
        private DevExpress.XtraEditors.LabelControl labelControl28;
        private DevExpress.XtraEditors.SimpleButton simpleButtoniGartarel3Apply;
        private DevExpress.XtraEditors.CheckEdit checkEditiGartarel3Enabled;
        private DevExpress.XtraGrid.GridControl gridControliGartarel3;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView4;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn12;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn13;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn14;
        private DevExpress.XtraEditors.LabelControl labelControl31;
        private DevExpress.XtraEditors.SpinEdit spinEditiGartarel3Port;
        private DevExpress.XtraEditors.LabelControl labelControl32;
        private DevExpress.XtraEditors.LabelControl labelControliGartarel3InstalledRecent;
        private DevExpress.XtraEditors.GroupControl groupControl3;
        private DevExpress.XtraEditors.LabelControl labelControl24;
        private DevExpress.XtraEditors.LabelControl labelControl25;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditUndelType;
        private DevExpress.XtraTab.XtraTabPage tabUndelete;
        private DevExpress.XtraGrid.GridControl gridControlUndel;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewUndel;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnOID;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnUNDELETE;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnSUBJECT;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnSFLASTMODIFIED;
        private DevExpress.XtraEditors.DateEdit dateEditUndelEnd;
        private DevExpress.XtraEditors.LabelControl labelControl27;
        private DevExpress.XtraEditors.DateEdit dateEditUndelStart;
        private DevExpress.XtraEditors.LabelControl labelControl26;
        private DevExpress.XtraEditors.LabelControl labelControl22;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditUndelDest;
        private DevExpress.XtraEditors.LabelControl labelControl30;
        private DevExpress.XtraEditors.LabelControl labelControl29;
        private DevExpress.XtraEditors.GroupControl groupControlUndel3;
        private DevExpress.XtraEditors.SimpleButton simpleButtonUndelete;
        private DevExpress.XtraEditors.GroupControl groupControlUndel2;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialogBackup;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageSettings;
        private System.Windows.Forms.PictureBox pictureBoxPorts;
        private System.Windows.Forms.PictureBox pictureBoxFirewall;
        private DevExpress.XtraEditors.LabelControl labelErrorPorts;
        private DevExpress.XtraEditors.LabelControl labelErrorFirewall;
        private DevExpress.XtraEditors.LabelControl labelControl48;
        private DevExpress.XtraEditors.LabelControl labelControl47;
        private DevExpress.XtraEditors.LabelControl labelControl45;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCreatePortforwarding;
        private DevExpress.XtraEditors.LabelControl labelControl46;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCreateFWExceptions;
        private DevExpress.XtraEditors.LabelControl labelControl44;
        private DevExpress.XtraEditors.SimpleButton simpleButtonNetPwd;
        private DevExpress.XtraEditors.LabelControl labelControl43;
        private DevExpress.XtraEditors.SimpleButton simpleButtonChangeAdminPwd;
        private DevExpress.XtraEditors.LabelControl labelControl42;
        private DevExpress.XtraEditors.LabelControl labelControl41;
        private DevExpress.XtraEditors.LabelControl labelControl40;
        private DevExpress.XtraEditors.SimpleButton simpleButtonBackupUpdate;
        private DevExpress.XtraEditors.LabelControl labelControl39;
        private DevExpress.XtraEditors.SpinEdit spinEditBackupGens;
        private DevExpress.XtraEditors.CheckEdit checkEditBackup;
        private DevExpress.XtraEditors.SpinEdit spinEditBackupInterval;
        private DevExpress.XtraEditors.TextEdit textEditBackupDir;
        private DevExpress.XtraEditors.SimpleButton simpleButtonBackupDir;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageLogging;
        private DevExpress.XtraGrid.GridControl gridControlLogTable;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn CHANGEDATE;
        private DevExpress.XtraGrid.Columns.GridColumn LASTMODIFIED;
        private DevExpress.XtraGrid.Columns.GridColumn SUBJECT;
        private DevExpress.XtraGrid.Columns.GridColumn FOLDERTYPE;
        private DevExpress.XtraGrid.Columns.GridColumn OID;
        private DevExpress.XtraGrid.Columns.GridColumn USERNAME;
        private DevExpress.XtraGrid.Columns.GridColumn DOINGACTION;
        private DevExpress.XtraEditors.SimpleButton simpleButtonClearLog;
        private DevExpress.XtraEditors.SimpleButton simpleButtonRefresh;
        private DevExpress.XtraEditors.CheckEdit checkEditLogging;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageBackupRestore;
        private DevExpress.XtraEditors.LabelControl labelControl52;
        private DevExpress.XtraEditors.SimpleButton simpleButtonBrowse;
        private DevExpress.XtraEditors.TextEdit textEditBackupFolder;
        private DevExpress.XtraEditors.LabelControl labelControl51;
        private DevExpress.XtraGrid.GridControl gridControlRestoreBackup;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private DevExpress.XtraGrid.Columns.GridColumn Filename;
        private DevExpress.XtraGrid.Columns.GridColumn BackupTime;
        private DevExpress.XtraGrid.Columns.GridColumn Compressed;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView3;
        private DevExpress.XtraEditors.LabelControl labelControl50;
        private DevExpress.XtraEditors.LabelControl labelControlInfo;
        private DevExpress.XtraEditors.LabelControl labelControl49;
        private DevExpress.XtraEditors.TextEdit textEditDestinationDatabase;
        private DevExpress.XtraEditors.SimpleButton simpleButtonRestore;
        private DevExpress.XtraEditors.SimpleButton simpleButtonChange;
        private DevExpress.XtraTab.XtraTabPage xtraTabPageIntegrate;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControlImportProgress;
        private DevExpress.XtraEditors.ProgressBarControl progressBarControlImport;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.SimpleButton simpleButtonStartImport;
        private DevExpress.XtraEditors.GroupControl groupControlIntegrate;
        private DevExpress.XtraEditors.LabelControl labelControlImportError;
        private DevExpress.XtraEditors.SimpleButton simpleButtonChooseImport;
        private DevExpress.XtraEditors.LabelControl labelControlImportLastMod;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControlImportItemCount;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.TextEdit textEditImportLocation;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.GroupControl groupControl5;
        private DevExpress.XtraEditors.LabelControl labelControlServerError;
        private DevExpress.XtraEditors.LabelControl labelControlServerLastMod;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.LabelControl labelControlServerItemCount;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.TextEdit textEditServerLocation;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private System.Windows.Forms.SaveFileDialog saveFileDialogDestinationBackup;
        private DevExpress.XtraEditors.SimpleButton CB_InstallUninstallGartarelServer;
        private DevExpress.XtraEditors.LabelControl labelControl57;
        private DevExpress.XtraEditors.LabelControl labelControl56;
        private DevExpress.XtraEditors.LabelControl labelControl55;
        private System.Windows.Forms.LinkLabel LINK_HELP;
        private System.Windows.Forms.OpenFileDialog openFileDialogIntegrateDb;
        private System.Windows.Forms.Panel panel1;
    }
}
