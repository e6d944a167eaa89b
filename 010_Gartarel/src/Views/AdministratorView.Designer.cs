namespace Gartarel.Views
{
    partial class AdministratorView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ToolStripContainer toolStripContainer;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Panel panelNetwork;
        private System.Windows.Forms.Panel panelUser;
        private System.Windows.Forms.Button buttonDeleteUser;
        private System.Windows.Forms.Button buttonEditUser;
        private System.Windows.Forms.Button buttonAddUser;
        private System.Windows.Forms.Panel panelMisc;
        private System.Windows.Forms.ToolStripButton toolStripButtonUser;
        private System.Windows.Forms.ToolStripButton toolStripButtonNetwork;
        private System.Windows.Forms.ToolStripButton toolStripButtonMisc;
        private System.Windows.Forms.TextBox textBoxMulticastAddress;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ToolStripButton toolStripButtonActiveHosts;
        private System.Windows.Forms.Panel panelActiveHosts;
        private System.Windows.Forms.GroupBox groupBoxActiveHosts;
        private System.Windows.Forms.GroupBox groupBoxMisc;
        private System.Windows.Forms.GroupBox groupBoxNetwork;
        private System.Windows.Forms.GroupBox groupBoxUser;
        private System.Windows.Forms.ListView userListBox;
        private System.Windows.Forms.ImageList imageListUserIcons;
        private System.Windows.Forms.ColumnHeader columnRealName;
        private System.Windows.Forms.ColumnHeader columnLogin;
        private System.Windows.Forms.ColumnHeader columnEmail;
        private System.Windows.Forms.RadioButton radioButtonNetInstallation;
        private System.Windows.Forms.RadioButton radioButtonSingleInstallation;
        private System.Windows.Forms.Panel panelDynmicServers;
        private System.Windows.Forms.RadioButton radioButtonLocalServer;
        private System.Windows.Forms.RadioButton radioButtonDynamicServers;
        private System.Windows.Forms.NumericUpDown numericUpDownPriority;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.RadioButton radioButtonLocalClient;
        private System.Windows.Forms.Panel panelConnectToServer;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox textBoxConnectToServerName;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Panel panelStaticServer;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button buttonChangeAdminPassword;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBoxNetInstallation;
        private System.Windows.Forms.NumericUpDown numericUpDownConnectToServerPort;
        private System.Windows.Forms.NumericUpDown numericUpDownListenServerPortWhenStatic;
        private System.Windows.Forms.NumericUpDown numericUpDownRouterHops;
        private System.Windows.Forms.NumericUpDown numericUpDownMulticastPort;
        private System.Windows.Forms.NumericUpDown numericUpDownListenServerPortWhenDynamic;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ListView listViewActiveHosts;
        private System.Windows.Forms.ColumnHeader columnHeaderHost;
        private System.Windows.Forms.ColumnHeader columnHeaderServer;
        private System.Windows.Forms.ColumnHeader columnHeaderUser;
        private System.Windows.Forms.Button buttonRefreshHosts;
        private System.Windows.Forms.ColumnHeader columnHeaderHello;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox textBoxSmtpPassword;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox textBoxSmtpAccount;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox textBoxSmtpHost;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.CheckBox checkBoxDoPeriodicalBackups;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Button buttonSelectBackupFolder;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox textBoxBackupFolder;
        private System.Windows.Forms.NumericUpDown numericUpDownBackupPeriod;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.NumericUpDown numericUpDownBackupRingSize;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Button buttonChangeNetworkAdapter;
        private System.Windows.Forms.NumericUpDown numericUpDownNewsTimerIntervall;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label20;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdministratorView));
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.panelMisc = new System.Windows.Forms.Panel();
            this.groupBoxMisc = new System.Windows.Forms.GroupBox();
            this.numericUpDownNewsTimerIntervall = new System.Windows.Forms.NumericUpDown();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.numericUpDownBackupRingSize = new System.Windows.Forms.NumericUpDown();
            this.label18 = new System.Windows.Forms.Label();
            this.numericUpDownBackupPeriod = new System.Windows.Forms.NumericUpDown();
            this.label17 = new System.Windows.Forms.Label();
            this.buttonSelectBackupFolder = new System.Windows.Forms.Button();
            this.label16 = new System.Windows.Forms.Label();
            this.textBoxBackupFolder = new System.Windows.Forms.TextBox();
            this.checkBoxDoPeriodicalBackups = new System.Windows.Forms.CheckBox();
            this.label15 = new System.Windows.Forms.Label();
            this.textBoxSmtpPassword = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.textBoxSmtpAccount = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.textBoxSmtpHost = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.panelNetwork = new System.Windows.Forms.Panel();
            this.groupBoxNetwork = new System.Windows.Forms.GroupBox();
            this.radioButtonNetInstallation = new System.Windows.Forms.RadioButton();
            this.groupBoxNetInstallation = new System.Windows.Forms.GroupBox();
            this.buttonChangeNetworkAdapter = new System.Windows.Forms.Button();
            this.buttonChangeAdminPassword = new System.Windows.Forms.Button();
            this.panelConnectToServer = new System.Windows.Forms.Panel();
            this.numericUpDownConnectToServerPort = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.textBoxConnectToServerName = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.radioButtonDynamicServers = new System.Windows.Forms.RadioButton();
            this.panelStaticServer = new System.Windows.Forms.Panel();
            this.numericUpDownListenServerPortWhenStatic = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.radioButtonLocalServer = new System.Windows.Forms.RadioButton();
            this.radioButtonLocalClient = new System.Windows.Forms.RadioButton();
            this.panelDynmicServers = new System.Windows.Forms.Panel();
            this.numericUpDownListenServerPortWhenDynamic = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.numericUpDownRouterHops = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownMulticastPort = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownPriority = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxMulticastAddress = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.radioButtonSingleInstallation = new System.Windows.Forms.RadioButton();
            this.panelActiveHosts = new System.Windows.Forms.Panel();
            this.groupBoxActiveHosts = new System.Windows.Forms.GroupBox();
            this.buttonRefreshHosts = new System.Windows.Forms.Button();
            this.listViewActiveHosts = new System.Windows.Forms.ListView();
            this.columnHeaderHost = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderHello = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderServer = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderUser = new System.Windows.Forms.ColumnHeader();
            this.panelUser = new System.Windows.Forms.Panel();
            this.groupBoxUser = new System.Windows.Forms.GroupBox();
            this.userListBox = new System.Windows.Forms.ListView();
            this.columnRealName = new System.Windows.Forms.ColumnHeader();
            this.columnLogin = new System.Windows.Forms.ColumnHeader();
            this.columnEmail = new System.Windows.Forms.ColumnHeader();
            this.imageListUserIcons = new System.Windows.Forms.ImageList(this.components);
            this.buttonAddUser = new System.Windows.Forms.Button();
            this.buttonDeleteUser = new System.Windows.Forms.Button();
            this.buttonEditUser = new System.Windows.Forms.Button();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonUser = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonNetwork = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonMisc = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonActiveHosts = new System.Windows.Forms.ToolStripButton();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.LeftToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.panelMisc.SuspendLayout();
            this.groupBoxMisc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNewsTimerIntervall)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBackupRingSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBackupPeriod)).BeginInit();
            this.panelNetwork.SuspendLayout();
            this.groupBoxNetwork.SuspendLayout();
            this.groupBoxNetInstallation.SuspendLayout();
            this.panelConnectToServer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownConnectToServerPort)).BeginInit();
            this.panelStaticServer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownListenServerPortWhenStatic)).BeginInit();
            this.panelDynmicServers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownListenServerPortWhenDynamic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRouterHops)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMulticastPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPriority)).BeginInit();
            this.panelActiveHosts.SuspendLayout();
            this.groupBoxActiveHosts.SuspendLayout();
            this.panelUser.SuspendLayout();
            this.groupBoxUser.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer
            // 
            resources.ApplyResources(this.toolStripContainer, "toolStripContainer");
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.BackColor = System.Drawing.Color.LightGray;
            this.toolStripContainer.ContentPanel.Controls.Add(this.panelMisc);
            this.toolStripContainer.ContentPanel.Controls.Add(this.panelNetwork);
            this.toolStripContainer.ContentPanel.Controls.Add(this.panelActiveHosts);
            this.toolStripContainer.ContentPanel.Controls.Add(this.panelUser);
            resources.ApplyResources(this.toolStripContainer.ContentPanel, "toolStripContainer.ContentPanel");
            // 
            // toolStripContainer.LeftToolStripPanel
            // 
            this.toolStripContainer.LeftToolStripPanel.Controls.Add(this.toolStrip1);
            this.toolStripContainer.Name = "toolStripContainer";
            // 
            // panelMisc
            // 
            resources.ApplyResources(this.panelMisc, "panelMisc");
            this.panelMisc.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panelMisc.Controls.Add(this.groupBoxMisc);
            this.panelMisc.Name = "panelMisc";
            // 
            // groupBoxMisc
            // 
            this.groupBoxMisc.Controls.Add(this.numericUpDownNewsTimerIntervall);
            this.groupBoxMisc.Controls.Add(this.label22);
            this.groupBoxMisc.Controls.Add(this.label21);
            this.groupBoxMisc.Controls.Add(this.label20);
            this.groupBoxMisc.Controls.Add(this.label19);
            this.groupBoxMisc.Controls.Add(this.numericUpDownBackupRingSize);
            this.groupBoxMisc.Controls.Add(this.label18);
            this.groupBoxMisc.Controls.Add(this.numericUpDownBackupPeriod);
            this.groupBoxMisc.Controls.Add(this.label17);
            this.groupBoxMisc.Controls.Add(this.buttonSelectBackupFolder);
            this.groupBoxMisc.Controls.Add(this.label16);
            this.groupBoxMisc.Controls.Add(this.textBoxBackupFolder);
            this.groupBoxMisc.Controls.Add(this.checkBoxDoPeriodicalBackups);
            this.groupBoxMisc.Controls.Add(this.label15);
            this.groupBoxMisc.Controls.Add(this.textBoxSmtpPassword);
            this.groupBoxMisc.Controls.Add(this.label14);
            this.groupBoxMisc.Controls.Add(this.textBoxSmtpAccount);
            this.groupBoxMisc.Controls.Add(this.label13);
            this.groupBoxMisc.Controls.Add(this.textBoxSmtpHost);
            this.groupBoxMisc.Controls.Add(this.label12);
            this.groupBoxMisc.Controls.Add(this.label11);
            this.groupBoxMisc.Controls.Add(this.label10);
            resources.ApplyResources(this.groupBoxMisc, "groupBoxMisc");
            this.groupBoxMisc.Name = "groupBoxMisc";
            this.groupBoxMisc.TabStop = false;
            // 
            // numericUpDownNewsTimerIntervall
            // 
            resources.ApplyResources(this.numericUpDownNewsTimerIntervall, "numericUpDownNewsTimerIntervall");
            this.numericUpDownNewsTimerIntervall.Maximum = new decimal(new int[] {
            86400,
            0,
            0,
            0});
            this.numericUpDownNewsTimerIntervall.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericUpDownNewsTimerIntervall.Name = "numericUpDownNewsTimerIntervall";
            this.numericUpDownNewsTimerIntervall.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // numericUpDownBackupRingSize
            // 
            resources.ApplyResources(this.numericUpDownBackupRingSize, "numericUpDownBackupRingSize");
            this.numericUpDownBackupRingSize.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericUpDownBackupRingSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownBackupRingSize.Name = "numericUpDownBackupRingSize";
            this.numericUpDownBackupRingSize.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // numericUpDownBackupPeriod
            // 
            resources.ApplyResources(this.numericUpDownBackupPeriod, "numericUpDownBackupPeriod");
            this.numericUpDownBackupPeriod.Maximum = new decimal(new int[] {
            1440,
            0,
            0,
            0});
            this.numericUpDownBackupPeriod.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownBackupPeriod.Name = "numericUpDownBackupPeriod";
            this.numericUpDownBackupPeriod.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // buttonSelectBackupFolder
            // 
            resources.ApplyResources(this.buttonSelectBackupFolder, "buttonSelectBackupFolder");
            this.buttonSelectBackupFolder.Name = "buttonSelectBackupFolder";
            this.buttonSelectBackupFolder.UseVisualStyleBackColor = true;
            this.buttonSelectBackupFolder.Click += new System.EventHandler(this.buttonSelectBackupFolder_Click);
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // textBoxBackupFolder
            // 
            resources.ApplyResources(this.textBoxBackupFolder, "textBoxBackupFolder");
            this.textBoxBackupFolder.Name = "textBoxBackupFolder";
            // 
            // checkBoxDoPeriodicalBackups
            // 
            resources.ApplyResources(this.checkBoxDoPeriodicalBackups, "checkBoxDoPeriodicalBackups");
            this.checkBoxDoPeriodicalBackups.Name = "checkBoxDoPeriodicalBackups";
            this.checkBoxDoPeriodicalBackups.UseVisualStyleBackColor = true;
            this.checkBoxDoPeriodicalBackups.CheckedChanged += new System.EventHandler(this.checkBoxDoPeriodicalBackups_CheckedChanged);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // textBoxSmtpPassword
            // 
            resources.ApplyResources(this.textBoxSmtpPassword, "textBoxSmtpPassword");
            this.textBoxSmtpPassword.Name = "textBoxSmtpPassword";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // textBoxSmtpAccount
            // 
            resources.ApplyResources(this.textBoxSmtpAccount, "textBoxSmtpAccount");
            this.textBoxSmtpAccount.Name = "textBoxSmtpAccount";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // textBoxSmtpHost
            // 
            resources.ApplyResources(this.textBoxSmtpHost, "textBoxSmtpHost");
            this.textBoxSmtpHost.Name = "textBoxSmtpHost";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.MaximumSize = new System.Drawing.Size(450, 0);
            this.label11.Name = "label11";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // panelNetwork
            // 
            resources.ApplyResources(this.panelNetwork, "panelNetwork");
            this.panelNetwork.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panelNetwork.Controls.Add(this.groupBoxNetwork);
            this.panelNetwork.Name = "panelNetwork";
            // 
            // groupBoxNetwork
            // 
            this.groupBoxNetwork.Controls.Add(this.radioButtonNetInstallation);
            this.groupBoxNetwork.Controls.Add(this.groupBoxNetInstallation);
            this.groupBoxNetwork.Controls.Add(this.label3);
            this.groupBoxNetwork.Controls.Add(this.radioButtonSingleInstallation);
            resources.ApplyResources(this.groupBoxNetwork, "groupBoxNetwork");
            this.groupBoxNetwork.Name = "groupBoxNetwork";
            this.groupBoxNetwork.TabStop = false;
            // 
            // radioButtonNetInstallation
            // 
            resources.ApplyResources(this.radioButtonNetInstallation, "radioButtonNetInstallation");
            this.radioButtonNetInstallation.Checked = true;
            this.radioButtonNetInstallation.Name = "radioButtonNetInstallation";
            this.radioButtonNetInstallation.TabStop = true;
            this.radioButtonNetInstallation.UseVisualStyleBackColor = true;
            this.radioButtonNetInstallation.CheckedChanged += new System.EventHandler(this.HandleRadioButtons);
            // 
            // groupBoxNetInstallation
            // 
            resources.ApplyResources(this.groupBoxNetInstallation, "groupBoxNetInstallation");
            this.groupBoxNetInstallation.Controls.Add(this.buttonChangeNetworkAdapter);
            this.groupBoxNetInstallation.Controls.Add(this.buttonChangeAdminPassword);
            this.groupBoxNetInstallation.Controls.Add(this.panelConnectToServer);
            this.groupBoxNetInstallation.Controls.Add(this.radioButtonDynamicServers);
            this.groupBoxNetInstallation.Controls.Add(this.panelStaticServer);
            this.groupBoxNetInstallation.Controls.Add(this.radioButtonLocalServer);
            this.groupBoxNetInstallation.Controls.Add(this.radioButtonLocalClient);
            this.groupBoxNetInstallation.Controls.Add(this.panelDynmicServers);
            this.groupBoxNetInstallation.Name = "groupBoxNetInstallation";
            this.groupBoxNetInstallation.TabStop = false;
            // 
            // buttonChangeNetworkAdapter
            // 
            resources.ApplyResources(this.buttonChangeNetworkAdapter, "buttonChangeNetworkAdapter");
            this.buttonChangeNetworkAdapter.Name = "buttonChangeNetworkAdapter";
            this.buttonChangeNetworkAdapter.UseVisualStyleBackColor = true;
            this.buttonChangeNetworkAdapter.Click += new System.EventHandler(this.buttonChangeNetworkAdapter_Click);
            // 
            // buttonChangeAdminPassword
            // 
            resources.ApplyResources(this.buttonChangeAdminPassword, "buttonChangeAdminPassword");
            this.buttonChangeAdminPassword.Name = "buttonChangeAdminPassword";
            this.buttonChangeAdminPassword.UseVisualStyleBackColor = true;
            this.buttonChangeAdminPassword.Click += new System.EventHandler(this.buttonChangeAdminPassword_Click);
            // 
            // panelConnectToServer
            // 
            resources.ApplyResources(this.panelConnectToServer, "panelConnectToServer");
            this.panelConnectToServer.Controls.Add(this.numericUpDownConnectToServerPort);
            this.panelConnectToServer.Controls.Add(this.label9);
            this.panelConnectToServer.Controls.Add(this.textBoxConnectToServerName);
            this.panelConnectToServer.Controls.Add(this.label8);
            this.panelConnectToServer.Name = "panelConnectToServer";
            // 
            // numericUpDownConnectToServerPort
            // 
            resources.ApplyResources(this.numericUpDownConnectToServerPort, "numericUpDownConnectToServerPort");
            this.numericUpDownConnectToServerPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numericUpDownConnectToServerPort.Name = "numericUpDownConnectToServerPort";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // textBoxConnectToServerName
            // 
            resources.ApplyResources(this.textBoxConnectToServerName, "textBoxConnectToServerName");
            this.textBoxConnectToServerName.Name = "textBoxConnectToServerName";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // radioButtonDynamicServers
            // 
            resources.ApplyResources(this.radioButtonDynamicServers, "radioButtonDynamicServers");
            this.radioButtonDynamicServers.Checked = true;
            this.radioButtonDynamicServers.Name = "radioButtonDynamicServers";
            this.radioButtonDynamicServers.TabStop = true;
            this.radioButtonDynamicServers.UseVisualStyleBackColor = true;
            this.radioButtonDynamicServers.CheckedChanged += new System.EventHandler(this.HandleRadioButtons);
            // 
            // panelStaticServer
            // 
            resources.ApplyResources(this.panelStaticServer, "panelStaticServer");
            this.panelStaticServer.Controls.Add(this.numericUpDownListenServerPortWhenStatic);
            this.panelStaticServer.Controls.Add(this.label7);
            this.panelStaticServer.Name = "panelStaticServer";
            // 
            // numericUpDownListenServerPortWhenStatic
            // 
            resources.ApplyResources(this.numericUpDownListenServerPortWhenStatic, "numericUpDownListenServerPortWhenStatic");
            this.numericUpDownListenServerPortWhenStatic.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numericUpDownListenServerPortWhenStatic.Name = "numericUpDownListenServerPortWhenStatic";
            this.numericUpDownListenServerPortWhenStatic.ValueChanged += new System.EventHandler(this.numericUpDownListenServerPortWhenStatic_ValueChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // radioButtonLocalServer
            // 
            resources.ApplyResources(this.radioButtonLocalServer, "radioButtonLocalServer");
            this.radioButtonLocalServer.Name = "radioButtonLocalServer";
            this.radioButtonLocalServer.UseVisualStyleBackColor = true;
            this.radioButtonLocalServer.CheckedChanged += new System.EventHandler(this.HandleRadioButtons);
            // 
            // radioButtonLocalClient
            // 
            resources.ApplyResources(this.radioButtonLocalClient, "radioButtonLocalClient");
            this.radioButtonLocalClient.Name = "radioButtonLocalClient";
            this.radioButtonLocalClient.UseVisualStyleBackColor = true;
            this.radioButtonLocalClient.CheckedChanged += new System.EventHandler(this.HandleRadioButtons);
            // 
            // panelDynmicServers
            // 
            resources.ApplyResources(this.panelDynmicServers, "panelDynmicServers");
            this.panelDynmicServers.BackColor = System.Drawing.Color.Transparent;
            this.panelDynmicServers.Controls.Add(this.numericUpDownListenServerPortWhenDynamic);
            this.panelDynmicServers.Controls.Add(this.label4);
            this.panelDynmicServers.Controls.Add(this.numericUpDownRouterHops);
            this.panelDynmicServers.Controls.Add(this.numericUpDownMulticastPort);
            this.panelDynmicServers.Controls.Add(this.numericUpDownPriority);
            this.panelDynmicServers.Controls.Add(this.label6);
            this.panelDynmicServers.Controls.Add(this.textBoxMulticastAddress);
            this.panelDynmicServers.Controls.Add(this.label5);
            this.panelDynmicServers.Controls.Add(this.label1);
            this.panelDynmicServers.Controls.Add(this.label2);
            this.panelDynmicServers.Name = "panelDynmicServers";
            // 
            // numericUpDownListenServerPortWhenDynamic
            // 
            resources.ApplyResources(this.numericUpDownListenServerPortWhenDynamic, "numericUpDownListenServerPortWhenDynamic");
            this.numericUpDownListenServerPortWhenDynamic.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numericUpDownListenServerPortWhenDynamic.Name = "numericUpDownListenServerPortWhenDynamic";
            this.numericUpDownListenServerPortWhenDynamic.ValueChanged += new System.EventHandler(this.numericUpDownListenServerPortWhenDynamic_ValueChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // numericUpDownRouterHops
            // 
            resources.ApplyResources(this.numericUpDownRouterHops, "numericUpDownRouterHops");
            this.numericUpDownRouterHops.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericUpDownRouterHops.Name = "numericUpDownRouterHops";
            // 
            // numericUpDownMulticastPort
            // 
            resources.ApplyResources(this.numericUpDownMulticastPort, "numericUpDownMulticastPort");
            this.numericUpDownMulticastPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numericUpDownMulticastPort.Name = "numericUpDownMulticastPort";
            // 
            // numericUpDownPriority
            // 
            resources.ApplyResources(this.numericUpDownPriority, "numericUpDownPriority");
            this.numericUpDownPriority.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownPriority.Name = "numericUpDownPriority";
            this.numericUpDownPriority.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // textBoxMulticastAddress
            // 
            resources.ApplyResources(this.textBoxMulticastAddress, "textBoxMulticastAddress");
            this.textBoxMulticastAddress.Name = "textBoxMulticastAddress";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // radioButtonSingleInstallation
            // 
            resources.ApplyResources(this.radioButtonSingleInstallation, "radioButtonSingleInstallation");
            this.radioButtonSingleInstallation.Name = "radioButtonSingleInstallation";
            this.radioButtonSingleInstallation.UseVisualStyleBackColor = true;
            this.radioButtonSingleInstallation.CheckedChanged += new System.EventHandler(this.HandleRadioButtons);
            // 
            // panelActiveHosts
            // 
            resources.ApplyResources(this.panelActiveHosts, "panelActiveHosts");
            this.panelActiveHosts.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panelActiveHosts.Controls.Add(this.groupBoxActiveHosts);
            this.panelActiveHosts.Name = "panelActiveHosts";
            // 
            // groupBoxActiveHosts
            // 
            this.groupBoxActiveHosts.Controls.Add(this.buttonRefreshHosts);
            this.groupBoxActiveHosts.Controls.Add(this.listViewActiveHosts);
            resources.ApplyResources(this.groupBoxActiveHosts, "groupBoxActiveHosts");
            this.groupBoxActiveHosts.Name = "groupBoxActiveHosts";
            this.groupBoxActiveHosts.TabStop = false;
            // 
            // buttonRefreshHosts
            // 
            resources.ApplyResources(this.buttonRefreshHosts, "buttonRefreshHosts");
            this.buttonRefreshHosts.Name = "buttonRefreshHosts";
            this.buttonRefreshHosts.UseVisualStyleBackColor = true;
            this.buttonRefreshHosts.Click += new System.EventHandler(this.buttonRefreshHosts_Click);
            // 
            // listViewActiveHosts
            // 
            resources.ApplyResources(this.listViewActiveHosts, "listViewActiveHosts");
            this.listViewActiveHosts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderHost,
            this.columnHeaderHello,
            this.columnHeaderServer,
            this.columnHeaderUser});
            this.listViewActiveHosts.FullRowSelect = true;
            this.listViewActiveHosts.GridLines = true;
            this.listViewActiveHosts.HideSelection = false;
            this.listViewActiveHosts.Name = "listViewActiveHosts";
            this.listViewActiveHosts.UseCompatibleStateImageBehavior = false;
            this.listViewActiveHosts.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderHost
            // 
            resources.ApplyResources(this.columnHeaderHost, "columnHeaderHost");
            // 
            // columnHeaderHello
            // 
            resources.ApplyResources(this.columnHeaderHello, "columnHeaderHello");
            // 
            // columnHeaderServer
            // 
            resources.ApplyResources(this.columnHeaderServer, "columnHeaderServer");
            // 
            // columnHeaderUser
            // 
            resources.ApplyResources(this.columnHeaderUser, "columnHeaderUser");
            // 
            // panelUser
            // 
            resources.ApplyResources(this.panelUser, "panelUser");
            this.panelUser.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panelUser.Controls.Add(this.groupBoxUser);
            this.panelUser.Name = "panelUser";
            // 
            // groupBoxUser
            // 
            this.groupBoxUser.Controls.Add(this.userListBox);
            this.groupBoxUser.Controls.Add(this.buttonAddUser);
            this.groupBoxUser.Controls.Add(this.buttonDeleteUser);
            this.groupBoxUser.Controls.Add(this.buttonEditUser);
            resources.ApplyResources(this.groupBoxUser, "groupBoxUser");
            this.groupBoxUser.Name = "groupBoxUser";
            this.groupBoxUser.TabStop = false;
            // 
            // userListBox
            // 
            resources.ApplyResources(this.userListBox, "userListBox");
            this.userListBox.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnRealName,
            this.columnLogin,
            this.columnEmail});
            this.userListBox.FullRowSelect = true;
            this.userListBox.GridLines = true;
            this.userListBox.HideSelection = false;
            this.userListBox.Name = "userListBox";
            this.userListBox.SmallImageList = this.imageListUserIcons;
            this.userListBox.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.userListBox.UseCompatibleStateImageBehavior = false;
            this.userListBox.View = System.Windows.Forms.View.Details;
            this.userListBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.userListBox_MouseDoubleClick);
            // 
            // columnRealName
            // 
            resources.ApplyResources(this.columnRealName, "columnRealName");
            // 
            // columnLogin
            // 
            resources.ApplyResources(this.columnLogin, "columnLogin");
            // 
            // columnEmail
            // 
            resources.ApplyResources(this.columnEmail, "columnEmail");
            // 
            // imageListUserIcons
            // 
            this.imageListUserIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListUserIcons.ImageStream")));
            this.imageListUserIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListUserIcons.Images.SetKeyName(0, "user_offline_16_hot.png");
            this.imageListUserIcons.Images.SetKeyName(1, "user_online_16_hot.png");
            // 
            // buttonAddUser
            // 
            resources.ApplyResources(this.buttonAddUser, "buttonAddUser");
            this.buttonAddUser.Name = "buttonAddUser";
            this.buttonAddUser.UseVisualStyleBackColor = true;
            this.buttonAddUser.Click += new System.EventHandler(this.buttonAddUser_Click);
            // 
            // buttonDeleteUser
            // 
            resources.ApplyResources(this.buttonDeleteUser, "buttonDeleteUser");
            this.buttonDeleteUser.Name = "buttonDeleteUser";
            this.buttonDeleteUser.UseVisualStyleBackColor = true;
            this.buttonDeleteUser.Click += new System.EventHandler(this.buttonDeleteUser_Click);
            // 
            // buttonEditUser
            // 
            resources.ApplyResources(this.buttonEditUser, "buttonEditUser");
            this.buttonEditUser.Name = "buttonEditUser";
            this.buttonEditUser.UseVisualStyleBackColor = true;
            this.buttonEditUser.Click += new System.EventHandler(this.buttonEditUser_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.LightSteelBlue;
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonUser,
            this.toolStripButtonNetwork,
            this.toolStripButtonMisc,
            this.toolStripSeparator1,
            this.toolStripButtonActiveHosts});
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Stretch = true;
            // 
            // toolStripButtonUser
            // 
            resources.ApplyResources(this.toolStripButtonUser, "toolStripButtonUser");
            this.toolStripButtonUser.Checked = true;
            this.toolStripButtonUser.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButtonUser.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonUser.Name = "toolStripButtonUser";
            this.toolStripButtonUser.Click += new System.EventHandler(this.ToolStripButtonClicked);
            // 
            // toolStripButtonNetwork
            // 
            resources.ApplyResources(this.toolStripButtonNetwork, "toolStripButtonNetwork");
            this.toolStripButtonNetwork.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonNetwork.Name = "toolStripButtonNetwork";
            this.toolStripButtonNetwork.Click += new System.EventHandler(this.ToolStripButtonClicked);
            // 
            // toolStripButtonMisc
            // 
            resources.ApplyResources(this.toolStripButtonMisc, "toolStripButtonMisc");
            this.toolStripButtonMisc.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonMisc.Name = "toolStripButtonMisc";
            this.toolStripButtonMisc.Click += new System.EventHandler(this.ToolStripButtonClicked);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.ForeColor = System.Drawing.Color.White;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonActiveHosts
            // 
            resources.ApplyResources(this.toolStripButtonActiveHosts, "toolStripButtonActiveHosts");
            this.toolStripButtonActiveHosts.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonActiveHosts.Name = "toolStripButtonActiveHosts";
            this.toolStripButtonActiveHosts.Click += new System.EventHandler(this.ToolStripButtonClicked);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // AdministratorView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.toolStripContainer);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "AdministratorView";
            this.Load += new System.EventHandler(this.AdministratorOptions_Load);
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.LeftToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.LeftToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.panelMisc.ResumeLayout(false);
            this.groupBoxMisc.ResumeLayout(false);
            this.groupBoxMisc.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNewsTimerIntervall)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBackupRingSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownBackupPeriod)).EndInit();
            this.panelNetwork.ResumeLayout(false);
            this.groupBoxNetwork.ResumeLayout(false);
            this.groupBoxNetwork.PerformLayout();
            this.groupBoxNetInstallation.ResumeLayout(false);
            this.groupBoxNetInstallation.PerformLayout();
            this.panelConnectToServer.ResumeLayout(false);
            this.panelConnectToServer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownConnectToServerPort)).EndInit();
            this.panelStaticServer.ResumeLayout(false);
            this.panelStaticServer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownListenServerPortWhenStatic)).EndInit();
            this.panelDynmicServers.ResumeLayout(false);
            this.panelDynmicServers.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownListenServerPortWhenDynamic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRouterHops)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMulticastPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPriority)).EndInit();
            this.panelActiveHosts.ResumeLayout(false);
            this.groupBoxActiveHosts.ResumeLayout(false);
            this.panelUser.ResumeLayout(false);
            this.groupBoxUser.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
