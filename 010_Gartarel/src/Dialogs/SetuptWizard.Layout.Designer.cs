namespace Gartarel.Dialogs
{
    partial class SetuptWizard
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetuptWizard));
            this.panelInstallType = new System.Windows.Forms.Panel();
            this.pictureBoxInstallType = new System.Windows.Forms.PictureBox();
            this.buttonInstallTypeTeam = new System.Windows.Forms.Button();
            this.buttonInstallTypeSingleSync = new System.Windows.Forms.Button();
            this.buttonInstallTypeSingleNoSync = new System.Windows.Forms.Button();
            this.panelSingleUserNoSyncNewUser = new System.Windows.Forms.Panel();
            this.textBoxSingleUserNoSyncEmail = new System.Windows.Forms.TextBox();
            this.textBoxSingleUserNoSyncPasswordRepeat = new System.Windows.Forms.TextBox();
            this.textBoxSingleUserNoSyncPassword = new System.Windows.Forms.TextBox();
            this.textBoxSingleUserNoSyncLoginName = new System.Windows.Forms.TextBox();
            this.textBoxSingleUserNoSyncName = new System.Windows.Forms.TextBox();
            this.pictureBoxSingleUserNoSyncNewUser = new System.Windows.Forms.PictureBox();
            this.buttonSingleUserNoSyncNewUserPrev = new System.Windows.Forms.Button();
            this.buttonSingleUserNoSyncNewUserNext = new System.Windows.Forms.Button();
            this.panelSingleUserNoSyncLogin = new System.Windows.Forms.Panel();
            this.labelSingleUserNoSyncLoginSuccessMsg = new System.Windows.Forms.Label();
            this.pictureBoxSingleUserNoSyncLogin = new System.Windows.Forms.PictureBox();
            this.buttonSingleUserNoSyncLoginNext = new System.Windows.Forms.Button();
            this.panelSingleUserSyncSelect = new System.Windows.Forms.Panel();
            this.pictureBoxSingleUserSyncSelect = new System.Windows.Forms.PictureBox();
            this.buttonSingleUserSyncSelectPrev = new System.Windows.Forms.Button();
            this.buttonSingleUserSyncSelectEnterNetPass = new System.Windows.Forms.Button();
            this.buttonSingleUserSyncSelectNewNetPass = new System.Windows.Forms.Button();
            this.panelSingleUserSyncNewNetPass = new System.Windows.Forms.Panel();
            this.textBoxSingleUserSyncNewNetPassRepeat = new System.Windows.Forms.TextBox();
            this.textBoxSingleUserSyncNewNetPass = new System.Windows.Forms.TextBox();
            this.pictureBoxSingleUserSyncNewNetPass = new System.Windows.Forms.PictureBox();
            this.buttonSingleUserSyncNewNetPassNext = new System.Windows.Forms.Button();
            this.buttonSingleUserSyncNewNetPassPrev = new System.Windows.Forms.Button();
            this.panelSingleUserSyncNewUser = new System.Windows.Forms.Panel();
            this.textBoxSingleUserSyncNewUserEmail = new System.Windows.Forms.TextBox();
            this.textBoxSingleUserSyncNewUserPasswordRepeat = new System.Windows.Forms.TextBox();
            this.textBoxSingleUserSyncNewUserPassword = new System.Windows.Forms.TextBox();
            this.textBoxSingleUserSyncNewUserLogin = new System.Windows.Forms.TextBox();
            this.textBoxSingleUserSyncNewUserName = new System.Windows.Forms.TextBox();
            this.pictureBoxSingleUserSyncNewUser = new System.Windows.Forms.PictureBox();
            this.buttonSingleUserSyncNewUserPrev = new System.Windows.Forms.Button();
            this.buttonSingleUserSyncNewUserNext = new System.Windows.Forms.Button();
            this.panelSingleUserSyncLogin = new System.Windows.Forms.Panel();
            this.labelSingleUserSyncLoginSuccesMsg = new System.Windows.Forms.Label();
            this.pictureBoxSingleUserSyncLogin = new System.Windows.Forms.PictureBox();
            this.buttonSingleUserSyncLoginNext = new System.Windows.Forms.Button();
            this.panelSingleUserSyncEnterNetPass = new System.Windows.Forms.Panel();
            this.textBoxSingleUserSyncEnterNetPass = new System.Windows.Forms.TextBox();
            this.pictureBoxSingleUserSyncEnterNetPass = new System.Windows.Forms.PictureBox();
            this.buttonSingleUserSyncEnterNetPassNext = new System.Windows.Forms.Button();
            this.buttonSingleUserSyncEnterNetPassPrev = new System.Windows.Forms.Button();
            this.panelSingleUserSyncConnect = new System.Windows.Forms.Panel();
            this.pictureBoxSingleUserSyncConnectOk3 = new System.Windows.Forms.PictureBox();
            this.pictureBoxSingleUserSyncConnectOk2 = new System.Windows.Forms.PictureBox();
            this.pictureBoxSingleUserSyncConnectOk1 = new System.Windows.Forms.PictureBox();
            this.pictureBoxSingleUserSyncConnectUserCount = new System.Windows.Forms.PictureBox();
            this.labelSingleUserSyncConnectWaitMsg = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labelSingleUserSyncConnectUserCount = new System.Windows.Forms.Label();
            this.labelSingleUserSyncConnectSyncState = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonSingleUserSyncConnectNext = new System.Windows.Forms.Button();
            this.labelSingleUserSyncConnectNetworkState = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBoxSingleUserSyncConnect = new System.Windows.Forms.PictureBox();
            this.buttonSingleUserSyncConnectPrev = new System.Windows.Forms.Button();
            this.panelTeamNetType = new System.Windows.Forms.Panel();
            this.pictureBoxTeamNetType = new System.Windows.Forms.PictureBox();
            this.buttonTeamNetTypePeer = new System.Windows.Forms.Button();
            this.buttonTeamNetTypeClientServer = new System.Windows.Forms.Button();
            this.buttonTeamNetTypePrev = new System.Windows.Forms.Button();
            this.panelTeamPeerSelect = new System.Windows.Forms.Panel();
            this.pictureBoxTeamPeerSelect = new System.Windows.Forms.PictureBox();
            this.buttonTeamPeerSelectPrev = new System.Windows.Forms.Button();
            this.buttonTeamPeerSelectEnter = new System.Windows.Forms.Button();
            this.buttonTeamPeerSelectNew = new System.Windows.Forms.Button();
            this.panelTeamPeerNewNetPass = new System.Windows.Forms.Panel();
            this.textBoxTeamPeerNewNetPassRepeat = new System.Windows.Forms.TextBox();
            this.textBoxTeamPeerNewNetPass = new System.Windows.Forms.TextBox();
            this.pictureBoxTeamPeerNewNetPass = new System.Windows.Forms.PictureBox();
            this.buttonTeamPeerNewNetPassPrev = new System.Windows.Forms.Button();
            this.buttonTeamPeerNewNetPassNext = new System.Windows.Forms.Button();
            this.panelTeamPeerNewUser = new System.Windows.Forms.Panel();
            this.textBoxTeamPeerNewUserEmail = new System.Windows.Forms.TextBox();
            this.textBoxTeamPeerNewUserPassRepeat = new System.Windows.Forms.TextBox();
            this.textBoxTeamPeerNewUserPass = new System.Windows.Forms.TextBox();
            this.textBoxTeamPeerNewUserLogin = new System.Windows.Forms.TextBox();
            this.textBoxTeamPeerNewUserName = new System.Windows.Forms.TextBox();
            this.pictureBoxlTeamPeerNewUser = new System.Windows.Forms.PictureBox();
            this.buttonTeamPeerNewUserPrev = new System.Windows.Forms.Button();
            this.buttonTeamPeerNewUserNext = new System.Windows.Forms.Button();
            this.panelTeamPeerLogin = new System.Windows.Forms.Panel();
            this.labelTeamPeerLoginSuccessMsg = new System.Windows.Forms.Label();
            this.pictureBoxTeamPeerLogin = new System.Windows.Forms.PictureBox();
            this.buttonTeamPeerLoginNext = new System.Windows.Forms.Button();
            this.panelTeamPeerEnterNetPass = new System.Windows.Forms.Panel();
            this.textBoxTeamPeerEnterNetPass = new System.Windows.Forms.TextBox();
            this.pictureBoxTeamPeerEnterNetPass = new System.Windows.Forms.PictureBox();
            this.buttonTeamPeerEnterNetPassNext = new System.Windows.Forms.Button();
            this.buttonTeamPeerEnterNetPassPrev = new System.Windows.Forms.Button();
            this.panelTeamPeerConnect = new System.Windows.Forms.Panel();
            this.buttonTeamPeerConnectNext = new System.Windows.Forms.Button();
            this.labelTeamPeerConnectWaitMsg = new System.Windows.Forms.Label();
            this.labelTeamPeerConnectUserAccounts = new System.Windows.Forms.Label();
            this.labelTeamPeerConnectSyncState = new System.Windows.Forms.Label();
            this.labelTeamPeerConnectNetState = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.pictureBoxTeamPeerConnectWait = new System.Windows.Forms.PictureBox();
            this.pictureBoxTeamPeerConnectOk3 = new System.Windows.Forms.PictureBox();
            this.pictureBoxTeamPeerConnectOk2 = new System.Windows.Forms.PictureBox();
            this.pictureBoxTeamPeerConnectOk1 = new System.Windows.Forms.PictureBox();
            this.pictureBoxTeamPeerConnect = new System.Windows.Forms.PictureBox();
            this.buttonTeamPeerConnectPrev = new System.Windows.Forms.Button();
            this.panelTeamCSSelect = new System.Windows.Forms.Panel();
            this.pictureBoxTeamCSSelect = new System.Windows.Forms.PictureBox();
            this.buttonTeamCSSelectServer = new System.Windows.Forms.Button();
            this.buttonTeamCSSelectClient = new System.Windows.Forms.Button();
            this.buttonTeamCSSelectPrev = new System.Windows.Forms.Button();
            this.panelTeamServerVerify = new System.Windows.Forms.Panel();
            this.pictureBoxTeamServerVerify = new System.Windows.Forms.PictureBox();
            this.buttonTeamServerVerifyPrev = new System.Windows.Forms.Button();
            this.buttonTeamServerVerifyClient = new System.Windows.Forms.Button();
            this.buttonTeamServerVerifyServer = new System.Windows.Forms.Button();
            this.panelTeamServerNewNetPass = new System.Windows.Forms.Panel();
            this.textBoxTeamServerNewNetPassRepeat = new System.Windows.Forms.TextBox();
            this.textBoxTeamServerNewNetPass = new System.Windows.Forms.TextBox();
            this.pictureBoxTeamServerNewNetPass = new System.Windows.Forms.PictureBox();
            this.buttonTeamServerNewNetPassPrev = new System.Windows.Forms.Button();
            this.buttonTeamServerNewNetPassNext = new System.Windows.Forms.Button();
            this.panelTeamServerPort = new System.Windows.Forms.Panel();
            this.textBoxTeamServerPort = new System.Windows.Forms.TextBox();
            this.pictureBoxTeamServerPort = new System.Windows.Forms.PictureBox();
            this.buttonTeamServerPortNext = new System.Windows.Forms.Button();
            this.buttonTeamServerPortPrev = new System.Windows.Forms.Button();
            this.panelTeamServerWithAccount = new System.Windows.Forms.Panel();
            this.pictureBoxTeamServerWithAccount = new System.Windows.Forms.PictureBox();
            this.buttonTeamServerWithAccountYes = new System.Windows.Forms.Button();
            this.buttonTeamServerWithAccountNo = new System.Windows.Forms.Button();
            this.buttonTeamServerWithAccountPrev = new System.Windows.Forms.Button();
            this.panelTeamServerStart = new System.Windows.Forms.Panel();
            this.pictureBoxTeamServerStart = new System.Windows.Forms.PictureBox();
            this.buttonTeamServerStart = new System.Windows.Forms.Button();
            this.panelTeamServerNewUser = new System.Windows.Forms.Panel();
            this.textBoxTeamServerNewUserEmail = new System.Windows.Forms.TextBox();
            this.textBoxTeamServerNewUserPassRepeat = new System.Windows.Forms.TextBox();
            this.textBoxTeamServerNewUserPass = new System.Windows.Forms.TextBox();
            this.textBoxTeamServerNewUserLogin = new System.Windows.Forms.TextBox();
            this.textBoxTeamServerNewUserName = new System.Windows.Forms.TextBox();
            this.pictureBoxTeamServerNewUser = new System.Windows.Forms.PictureBox();
            this.buttonTeamServerNewUserPrev = new System.Windows.Forms.Button();
            this.buttonTeamServerNewUserNext = new System.Windows.Forms.Button();
            this.panelTeamServerLogin = new System.Windows.Forms.Panel();
            this.labelTeamServerLoginSuccessMsg = new System.Windows.Forms.Label();
            this.pictureBoxTeamServerLogin = new System.Windows.Forms.PictureBox();
            this.buttonTeamServerLogin = new System.Windows.Forms.Button();
            this.panelTeamClientVerify = new System.Windows.Forms.Panel();
            this.pictureBoxTeamClientVerify = new System.Windows.Forms.PictureBox();
            this.buttonTeamClientVerifyNext = new System.Windows.Forms.Button();
            this.buttonTeamClientVerifyPref = new System.Windows.Forms.Button();
            this.panelTeamClientServerData = new System.Windows.Forms.Panel();
            this.textBoxTeamClientServerDataNetPass = new System.Windows.Forms.TextBox();
            this.textBoxTeamClientServerDataPort = new System.Windows.Forms.TextBox();
            this.textBoxTeamClientServerDataHost = new System.Windows.Forms.TextBox();
            this.pictureBoxTeamClientServerData = new System.Windows.Forms.PictureBox();
            this.buttonTeamClientServerDataNext = new System.Windows.Forms.Button();
            this.buttonTeamClientServerDataPrev = new System.Windows.Forms.Button();
            this.panelTeamClientConnect = new System.Windows.Forms.Panel();
            this.buttonTeamClientConnectNext = new System.Windows.Forms.Button();
            this.labelTeamClientConnectWaitMsg = new System.Windows.Forms.Label();
            this.labelTeamClientConnectUserAccounts = new System.Windows.Forms.Label();
            this.labelTeamClientConnectSyncState = new System.Windows.Forms.Label();
            this.labelTeamClientConnectNetState = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.pictureBoxTeamClientConnectWait = new System.Windows.Forms.PictureBox();
            this.pictureBoxTeamClientConnectOk3 = new System.Windows.Forms.PictureBox();
            this.pictureBoxTeamClientConnectOk2 = new System.Windows.Forms.PictureBox();
            this.pictureBoxTeamClientConnectOk1 = new System.Windows.Forms.PictureBox();
            this.pictureBoxTeamClientConnect = new System.Windows.Forms.PictureBox();
            this.buttonTeamClientConnectPrev = new System.Windows.Forms.Button();
            this.pictureBoxOnlineHelp = new System.Windows.Forms.PictureBox();
            this.panelInstallType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInstallType)).BeginInit();
            this.panelSingleUserNoSyncNewUser.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSingleUserNoSyncNewUser)).BeginInit();
            this.panelSingleUserNoSyncLogin.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSingleUserNoSyncLogin)).BeginInit();
            this.panelSingleUserSyncSelect.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSingleUserSyncSelect)).BeginInit();
            this.panelSingleUserSyncNewNetPass.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSingleUserSyncNewNetPass)).BeginInit();
            this.panelSingleUserSyncNewUser.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSingleUserSyncNewUser)).BeginInit();
            this.panelSingleUserSyncLogin.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSingleUserSyncLogin)).BeginInit();
            this.panelSingleUserSyncEnterNetPass.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSingleUserSyncEnterNetPass)).BeginInit();
            this.panelSingleUserSyncConnect.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSingleUserSyncConnectOk3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSingleUserSyncConnectOk2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSingleUserSyncConnectOk1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSingleUserSyncConnectUserCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSingleUserSyncConnect)).BeginInit();
            this.panelTeamNetType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamNetType)).BeginInit();
            this.panelTeamPeerSelect.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamPeerSelect)).BeginInit();
            this.panelTeamPeerNewNetPass.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamPeerNewNetPass)).BeginInit();
            this.panelTeamPeerNewUser.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxlTeamPeerNewUser)).BeginInit();
            this.panelTeamPeerLogin.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamPeerLogin)).BeginInit();
            this.panelTeamPeerEnterNetPass.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamPeerEnterNetPass)).BeginInit();
            this.panelTeamPeerConnect.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamPeerConnectWait)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamPeerConnectOk3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamPeerConnectOk2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamPeerConnectOk1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamPeerConnect)).BeginInit();
            this.panelTeamCSSelect.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamCSSelect)).BeginInit();
            this.panelTeamServerVerify.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamServerVerify)).BeginInit();
            this.panelTeamServerNewNetPass.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamServerNewNetPass)).BeginInit();
            this.panelTeamServerPort.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamServerPort)).BeginInit();
            this.panelTeamServerWithAccount.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamServerWithAccount)).BeginInit();
            this.panelTeamServerStart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamServerStart)).BeginInit();
            this.panelTeamServerNewUser.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamServerNewUser)).BeginInit();
            this.panelTeamServerLogin.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamServerLogin)).BeginInit();
            this.panelTeamClientVerify.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamClientVerify)).BeginInit();
            this.panelTeamClientServerData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamClientServerData)).BeginInit();
            this.panelTeamClientConnect.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamClientConnectWait)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamClientConnectOk3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamClientConnectOk2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamClientConnectOk1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamClientConnect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOnlineHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // panelInstallType
            // 
            this.panelInstallType.AccessibleDescription = null;
            this.panelInstallType.AccessibleName = null;
            resources.ApplyResources(this.panelInstallType, "panelInstallType");
            this.panelInstallType.BackgroundImage = null;
            this.panelInstallType.Controls.Add(this.pictureBoxInstallType);
            this.panelInstallType.Controls.Add(this.buttonInstallTypeTeam);
            this.panelInstallType.Controls.Add(this.buttonInstallTypeSingleSync);
            this.panelInstallType.Controls.Add(this.buttonInstallTypeSingleNoSync);
            this.panelInstallType.Font = null;
            this.panelInstallType.Name = "panelInstallType";
            // 
            // pictureBoxInstallType
            // 
            this.pictureBoxInstallType.AccessibleDescription = null;
            this.pictureBoxInstallType.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxInstallType, "pictureBoxInstallType");
            this.pictureBoxInstallType.BackgroundImage = null;
            this.pictureBoxInstallType.Font = null;
            this.pictureBoxInstallType.ImageLocation = null;
            this.pictureBoxInstallType.Name = "pictureBoxInstallType";
            this.pictureBoxInstallType.TabStop = false;
            this.pictureBoxInstallType.DoubleClick += new System.EventHandler(this.InvokeStartThrough);
            this.pictureBoxInstallType.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxInstallType.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonInstallTypeTeam
            // 
            this.buttonInstallTypeTeam.AccessibleDescription = null;
            this.buttonInstallTypeTeam.AccessibleName = null;
            resources.ApplyResources(this.buttonInstallTypeTeam, "buttonInstallTypeTeam");
            this.buttonInstallTypeTeam.BackgroundImage = null;
            this.buttonInstallTypeTeam.Font = null;
            this.buttonInstallTypeTeam.Name = "buttonInstallTypeTeam";
            this.buttonInstallTypeTeam.UseVisualStyleBackColor = true;
            // 
            // buttonInstallTypeSingleSync
            // 
            this.buttonInstallTypeSingleSync.AccessibleDescription = null;
            this.buttonInstallTypeSingleSync.AccessibleName = null;
            resources.ApplyResources(this.buttonInstallTypeSingleSync, "buttonInstallTypeSingleSync");
            this.buttonInstallTypeSingleSync.BackgroundImage = null;
            this.buttonInstallTypeSingleSync.Font = null;
            this.buttonInstallTypeSingleSync.Name = "buttonInstallTypeSingleSync";
            this.buttonInstallTypeSingleSync.UseVisualStyleBackColor = true;
            // 
            // buttonInstallTypeSingleNoSync
            // 
            this.buttonInstallTypeSingleNoSync.AccessibleDescription = null;
            this.buttonInstallTypeSingleNoSync.AccessibleName = null;
            resources.ApplyResources(this.buttonInstallTypeSingleNoSync, "buttonInstallTypeSingleNoSync");
            this.buttonInstallTypeSingleNoSync.BackgroundImage = null;
            this.buttonInstallTypeSingleNoSync.Font = null;
            this.buttonInstallTypeSingleNoSync.Name = "buttonInstallTypeSingleNoSync";
            this.buttonInstallTypeSingleNoSync.UseVisualStyleBackColor = true;
            // 
            // panelSingleUserNoSyncNewUser
            // 
            this.panelSingleUserNoSyncNewUser.AccessibleDescription = null;
            this.panelSingleUserNoSyncNewUser.AccessibleName = null;
            resources.ApplyResources(this.panelSingleUserNoSyncNewUser, "panelSingleUserNoSyncNewUser");
            this.panelSingleUserNoSyncNewUser.BackgroundImage = null;
            this.panelSingleUserNoSyncNewUser.Controls.Add(this.textBoxSingleUserNoSyncEmail);
            this.panelSingleUserNoSyncNewUser.Controls.Add(this.textBoxSingleUserNoSyncPasswordRepeat);
            this.panelSingleUserNoSyncNewUser.Controls.Add(this.textBoxSingleUserNoSyncPassword);
            this.panelSingleUserNoSyncNewUser.Controls.Add(this.textBoxSingleUserNoSyncLoginName);
            this.panelSingleUserNoSyncNewUser.Controls.Add(this.textBoxSingleUserNoSyncName);
            this.panelSingleUserNoSyncNewUser.Controls.Add(this.pictureBoxSingleUserNoSyncNewUser);
            this.panelSingleUserNoSyncNewUser.Controls.Add(this.buttonSingleUserNoSyncNewUserPrev);
            this.panelSingleUserNoSyncNewUser.Controls.Add(this.buttonSingleUserNoSyncNewUserNext);
            this.panelSingleUserNoSyncNewUser.Font = null;
            this.panelSingleUserNoSyncNewUser.Name = "panelSingleUserNoSyncNewUser";
            // 
            // textBoxSingleUserNoSyncEmail
            // 
            this.textBoxSingleUserNoSyncEmail.AccessibleDescription = null;
            this.textBoxSingleUserNoSyncEmail.AccessibleName = null;
            resources.ApplyResources(this.textBoxSingleUserNoSyncEmail, "textBoxSingleUserNoSyncEmail");
            this.textBoxSingleUserNoSyncEmail.BackgroundImage = null;
            this.textBoxSingleUserNoSyncEmail.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxSingleUserNoSyncEmail.Name = "textBoxSingleUserNoSyncEmail";
            this.textBoxSingleUserNoSyncEmail.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // textBoxSingleUserNoSyncPasswordRepeat
            // 
            this.textBoxSingleUserNoSyncPasswordRepeat.AccessibleDescription = null;
            this.textBoxSingleUserNoSyncPasswordRepeat.AccessibleName = null;
            resources.ApplyResources(this.textBoxSingleUserNoSyncPasswordRepeat, "textBoxSingleUserNoSyncPasswordRepeat");
            this.textBoxSingleUserNoSyncPasswordRepeat.BackgroundImage = null;
            this.textBoxSingleUserNoSyncPasswordRepeat.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxSingleUserNoSyncPasswordRepeat.Name = "textBoxSingleUserNoSyncPasswordRepeat";
            this.textBoxSingleUserNoSyncPasswordRepeat.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // textBoxSingleUserNoSyncPassword
            // 
            this.textBoxSingleUserNoSyncPassword.AccessibleDescription = null;
            this.textBoxSingleUserNoSyncPassword.AccessibleName = null;
            resources.ApplyResources(this.textBoxSingleUserNoSyncPassword, "textBoxSingleUserNoSyncPassword");
            this.textBoxSingleUserNoSyncPassword.BackgroundImage = null;
            this.textBoxSingleUserNoSyncPassword.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxSingleUserNoSyncPassword.Name = "textBoxSingleUserNoSyncPassword";
            this.textBoxSingleUserNoSyncPassword.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // textBoxSingleUserNoSyncLoginName
            // 
            this.textBoxSingleUserNoSyncLoginName.AccessibleDescription = null;
            this.textBoxSingleUserNoSyncLoginName.AccessibleName = null;
            resources.ApplyResources(this.textBoxSingleUserNoSyncLoginName, "textBoxSingleUserNoSyncLoginName");
            this.textBoxSingleUserNoSyncLoginName.BackgroundImage = null;
            this.textBoxSingleUserNoSyncLoginName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxSingleUserNoSyncLoginName.Name = "textBoxSingleUserNoSyncLoginName";
            this.textBoxSingleUserNoSyncLoginName.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // textBoxSingleUserNoSyncName
            // 
            this.textBoxSingleUserNoSyncName.AccessibleDescription = null;
            this.textBoxSingleUserNoSyncName.AccessibleName = null;
            resources.ApplyResources(this.textBoxSingleUserNoSyncName, "textBoxSingleUserNoSyncName");
            this.textBoxSingleUserNoSyncName.BackgroundImage = null;
            this.textBoxSingleUserNoSyncName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxSingleUserNoSyncName.Name = "textBoxSingleUserNoSyncName";
            this.textBoxSingleUserNoSyncName.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // pictureBoxSingleUserNoSyncNewUser
            // 
            this.pictureBoxSingleUserNoSyncNewUser.AccessibleDescription = null;
            this.pictureBoxSingleUserNoSyncNewUser.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxSingleUserNoSyncNewUser, "pictureBoxSingleUserNoSyncNewUser");
            this.pictureBoxSingleUserNoSyncNewUser.BackgroundImage = null;
            this.pictureBoxSingleUserNoSyncNewUser.Font = null;
            this.pictureBoxSingleUserNoSyncNewUser.ImageLocation = null;
            this.pictureBoxSingleUserNoSyncNewUser.Name = "pictureBoxSingleUserNoSyncNewUser";
            this.pictureBoxSingleUserNoSyncNewUser.TabStop = false;
            this.pictureBoxSingleUserNoSyncNewUser.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxSingleUserNoSyncNewUser.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonSingleUserNoSyncNewUserPrev
            // 
            this.buttonSingleUserNoSyncNewUserPrev.AccessibleDescription = null;
            this.buttonSingleUserNoSyncNewUserPrev.AccessibleName = null;
            resources.ApplyResources(this.buttonSingleUserNoSyncNewUserPrev, "buttonSingleUserNoSyncNewUserPrev");
            this.buttonSingleUserNoSyncNewUserPrev.BackgroundImage = null;
            this.buttonSingleUserNoSyncNewUserPrev.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonSingleUserNoSyncNewUserPrev.Font = null;
            this.buttonSingleUserNoSyncNewUserPrev.Name = "buttonSingleUserNoSyncNewUserPrev";
            this.buttonSingleUserNoSyncNewUserPrev.UseVisualStyleBackColor = true;
            // 
            // buttonSingleUserNoSyncNewUserNext
            // 
            this.buttonSingleUserNoSyncNewUserNext.AccessibleDescription = null;
            this.buttonSingleUserNoSyncNewUserNext.AccessibleName = null;
            resources.ApplyResources(this.buttonSingleUserNoSyncNewUserNext, "buttonSingleUserNoSyncNewUserNext");
            this.buttonSingleUserNoSyncNewUserNext.BackgroundImage = null;
            this.buttonSingleUserNoSyncNewUserNext.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonSingleUserNoSyncNewUserNext.Font = null;
            this.buttonSingleUserNoSyncNewUserNext.Name = "buttonSingleUserNoSyncNewUserNext";
            this.buttonSingleUserNoSyncNewUserNext.UseVisualStyleBackColor = true;
            // 
            // panelSingleUserNoSyncLogin
            // 
            this.panelSingleUserNoSyncLogin.AccessibleDescription = null;
            this.panelSingleUserNoSyncLogin.AccessibleName = null;
            resources.ApplyResources(this.panelSingleUserNoSyncLogin, "panelSingleUserNoSyncLogin");
            this.panelSingleUserNoSyncLogin.BackgroundImage = null;
            this.panelSingleUserNoSyncLogin.Controls.Add(this.labelSingleUserNoSyncLoginSuccessMsg);
            this.panelSingleUserNoSyncLogin.Controls.Add(this.pictureBoxSingleUserNoSyncLogin);
            this.panelSingleUserNoSyncLogin.Controls.Add(this.buttonSingleUserNoSyncLoginNext);
            this.panelSingleUserNoSyncLogin.Font = null;
            this.panelSingleUserNoSyncLogin.Name = "panelSingleUserNoSyncLogin";
            // 
            // labelSingleUserNoSyncLoginSuccessMsg
            // 
            this.labelSingleUserNoSyncLoginSuccessMsg.AccessibleDescription = null;
            this.labelSingleUserNoSyncLoginSuccessMsg.AccessibleName = null;
            resources.ApplyResources(this.labelSingleUserNoSyncLoginSuccessMsg, "labelSingleUserNoSyncLoginSuccessMsg");
            this.labelSingleUserNoSyncLoginSuccessMsg.BackColor = System.Drawing.Color.White;
            this.labelSingleUserNoSyncLoginSuccessMsg.MinimumSize = new System.Drawing.Size(287, 102);
            this.labelSingleUserNoSyncLoginSuccessMsg.Name = "labelSingleUserNoSyncLoginSuccessMsg";
            // 
            // pictureBoxSingleUserNoSyncLogin
            // 
            this.pictureBoxSingleUserNoSyncLogin.AccessibleDescription = null;
            this.pictureBoxSingleUserNoSyncLogin.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxSingleUserNoSyncLogin, "pictureBoxSingleUserNoSyncLogin");
            this.pictureBoxSingleUserNoSyncLogin.BackgroundImage = null;
            this.pictureBoxSingleUserNoSyncLogin.Font = null;
            this.pictureBoxSingleUserNoSyncLogin.ImageLocation = null;
            this.pictureBoxSingleUserNoSyncLogin.Name = "pictureBoxSingleUserNoSyncLogin";
            this.pictureBoxSingleUserNoSyncLogin.TabStop = false;
            this.pictureBoxSingleUserNoSyncLogin.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxSingleUserNoSyncLogin.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonSingleUserNoSyncLoginNext
            // 
            this.buttonSingleUserNoSyncLoginNext.AccessibleDescription = null;
            this.buttonSingleUserNoSyncLoginNext.AccessibleName = null;
            resources.ApplyResources(this.buttonSingleUserNoSyncLoginNext, "buttonSingleUserNoSyncLoginNext");
            this.buttonSingleUserNoSyncLoginNext.BackgroundImage = null;
            this.buttonSingleUserNoSyncLoginNext.Font = null;
            this.buttonSingleUserNoSyncLoginNext.Name = "buttonSingleUserNoSyncLoginNext";
            this.buttonSingleUserNoSyncLoginNext.UseVisualStyleBackColor = true;
            // 
            // panelSingleUserSyncSelect
            // 
            this.panelSingleUserSyncSelect.AccessibleDescription = null;
            this.panelSingleUserSyncSelect.AccessibleName = null;
            resources.ApplyResources(this.panelSingleUserSyncSelect, "panelSingleUserSyncSelect");
            this.panelSingleUserSyncSelect.BackgroundImage = null;
            this.panelSingleUserSyncSelect.Controls.Add(this.pictureBoxSingleUserSyncSelect);
            this.panelSingleUserSyncSelect.Controls.Add(this.buttonSingleUserSyncSelectPrev);
            this.panelSingleUserSyncSelect.Controls.Add(this.buttonSingleUserSyncSelectEnterNetPass);
            this.panelSingleUserSyncSelect.Controls.Add(this.buttonSingleUserSyncSelectNewNetPass);
            this.panelSingleUserSyncSelect.Font = null;
            this.panelSingleUserSyncSelect.Name = "panelSingleUserSyncSelect";
            // 
            // pictureBoxSingleUserSyncSelect
            // 
            this.pictureBoxSingleUserSyncSelect.AccessibleDescription = null;
            this.pictureBoxSingleUserSyncSelect.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxSingleUserSyncSelect, "pictureBoxSingleUserSyncSelect");
            this.pictureBoxSingleUserSyncSelect.BackgroundImage = null;
            this.pictureBoxSingleUserSyncSelect.Font = null;
            this.pictureBoxSingleUserSyncSelect.ImageLocation = null;
            this.pictureBoxSingleUserSyncSelect.Name = "pictureBoxSingleUserSyncSelect";
            this.pictureBoxSingleUserSyncSelect.TabStop = false;
            this.pictureBoxSingleUserSyncSelect.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxSingleUserSyncSelect.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonSingleUserSyncSelectPrev
            // 
            this.buttonSingleUserSyncSelectPrev.AccessibleDescription = null;
            this.buttonSingleUserSyncSelectPrev.AccessibleName = null;
            resources.ApplyResources(this.buttonSingleUserSyncSelectPrev, "buttonSingleUserSyncSelectPrev");
            this.buttonSingleUserSyncSelectPrev.BackgroundImage = null;
            this.buttonSingleUserSyncSelectPrev.Font = null;
            this.buttonSingleUserSyncSelectPrev.Name = "buttonSingleUserSyncSelectPrev";
            this.buttonSingleUserSyncSelectPrev.UseVisualStyleBackColor = true;
            // 
            // buttonSingleUserSyncSelectEnterNetPass
            // 
            this.buttonSingleUserSyncSelectEnterNetPass.AccessibleDescription = null;
            this.buttonSingleUserSyncSelectEnterNetPass.AccessibleName = null;
            resources.ApplyResources(this.buttonSingleUserSyncSelectEnterNetPass, "buttonSingleUserSyncSelectEnterNetPass");
            this.buttonSingleUserSyncSelectEnterNetPass.BackgroundImage = null;
            this.buttonSingleUserSyncSelectEnterNetPass.Font = null;
            this.buttonSingleUserSyncSelectEnterNetPass.Name = "buttonSingleUserSyncSelectEnterNetPass";
            this.buttonSingleUserSyncSelectEnterNetPass.UseVisualStyleBackColor = true;
            // 
            // buttonSingleUserSyncSelectNewNetPass
            // 
            this.buttonSingleUserSyncSelectNewNetPass.AccessibleDescription = null;
            this.buttonSingleUserSyncSelectNewNetPass.AccessibleName = null;
            resources.ApplyResources(this.buttonSingleUserSyncSelectNewNetPass, "buttonSingleUserSyncSelectNewNetPass");
            this.buttonSingleUserSyncSelectNewNetPass.BackgroundImage = null;
            this.buttonSingleUserSyncSelectNewNetPass.Font = null;
            this.buttonSingleUserSyncSelectNewNetPass.Name = "buttonSingleUserSyncSelectNewNetPass";
            this.buttonSingleUserSyncSelectNewNetPass.UseVisualStyleBackColor = true;
            // 
            // panelSingleUserSyncNewNetPass
            // 
            this.panelSingleUserSyncNewNetPass.AccessibleDescription = null;
            this.panelSingleUserSyncNewNetPass.AccessibleName = null;
            resources.ApplyResources(this.panelSingleUserSyncNewNetPass, "panelSingleUserSyncNewNetPass");
            this.panelSingleUserSyncNewNetPass.BackgroundImage = null;
            this.panelSingleUserSyncNewNetPass.Controls.Add(this.textBoxSingleUserSyncNewNetPassRepeat);
            this.panelSingleUserSyncNewNetPass.Controls.Add(this.textBoxSingleUserSyncNewNetPass);
            this.panelSingleUserSyncNewNetPass.Controls.Add(this.pictureBoxSingleUserSyncNewNetPass);
            this.panelSingleUserSyncNewNetPass.Controls.Add(this.buttonSingleUserSyncNewNetPassNext);
            this.panelSingleUserSyncNewNetPass.Controls.Add(this.buttonSingleUserSyncNewNetPassPrev);
            this.panelSingleUserSyncNewNetPass.Font = null;
            this.panelSingleUserSyncNewNetPass.Name = "panelSingleUserSyncNewNetPass";
            // 
            // textBoxSingleUserSyncNewNetPassRepeat
            // 
            this.textBoxSingleUserSyncNewNetPassRepeat.AccessibleDescription = null;
            this.textBoxSingleUserSyncNewNetPassRepeat.AccessibleName = null;
            resources.ApplyResources(this.textBoxSingleUserSyncNewNetPassRepeat, "textBoxSingleUserSyncNewNetPassRepeat");
            this.textBoxSingleUserSyncNewNetPassRepeat.BackgroundImage = null;
            this.textBoxSingleUserSyncNewNetPassRepeat.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxSingleUserSyncNewNetPassRepeat.Name = "textBoxSingleUserSyncNewNetPassRepeat";
            this.textBoxSingleUserSyncNewNetPassRepeat.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // textBoxSingleUserSyncNewNetPass
            // 
            this.textBoxSingleUserSyncNewNetPass.AccessibleDescription = null;
            this.textBoxSingleUserSyncNewNetPass.AccessibleName = null;
            resources.ApplyResources(this.textBoxSingleUserSyncNewNetPass, "textBoxSingleUserSyncNewNetPass");
            this.textBoxSingleUserSyncNewNetPass.BackgroundImage = null;
            this.textBoxSingleUserSyncNewNetPass.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxSingleUserSyncNewNetPass.Name = "textBoxSingleUserSyncNewNetPass";
            this.textBoxSingleUserSyncNewNetPass.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // pictureBoxSingleUserSyncNewNetPass
            // 
            this.pictureBoxSingleUserSyncNewNetPass.AccessibleDescription = null;
            this.pictureBoxSingleUserSyncNewNetPass.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxSingleUserSyncNewNetPass, "pictureBoxSingleUserSyncNewNetPass");
            this.pictureBoxSingleUserSyncNewNetPass.BackgroundImage = null;
            this.pictureBoxSingleUserSyncNewNetPass.Font = null;
            this.pictureBoxSingleUserSyncNewNetPass.ImageLocation = null;
            this.pictureBoxSingleUserSyncNewNetPass.Name = "pictureBoxSingleUserSyncNewNetPass";
            this.pictureBoxSingleUserSyncNewNetPass.TabStop = false;
            this.pictureBoxSingleUserSyncNewNetPass.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxSingleUserSyncNewNetPass.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonSingleUserSyncNewNetPassNext
            // 
            this.buttonSingleUserSyncNewNetPassNext.AccessibleDescription = null;
            this.buttonSingleUserSyncNewNetPassNext.AccessibleName = null;
            resources.ApplyResources(this.buttonSingleUserSyncNewNetPassNext, "buttonSingleUserSyncNewNetPassNext");
            this.buttonSingleUserSyncNewNetPassNext.BackgroundImage = null;
            this.buttonSingleUserSyncNewNetPassNext.Font = null;
            this.buttonSingleUserSyncNewNetPassNext.Name = "buttonSingleUserSyncNewNetPassNext";
            this.buttonSingleUserSyncNewNetPassNext.UseVisualStyleBackColor = true;
            // 
            // buttonSingleUserSyncNewNetPassPrev
            // 
            this.buttonSingleUserSyncNewNetPassPrev.AccessibleDescription = null;
            this.buttonSingleUserSyncNewNetPassPrev.AccessibleName = null;
            resources.ApplyResources(this.buttonSingleUserSyncNewNetPassPrev, "buttonSingleUserSyncNewNetPassPrev");
            this.buttonSingleUserSyncNewNetPassPrev.BackgroundImage = null;
            this.buttonSingleUserSyncNewNetPassPrev.Font = null;
            this.buttonSingleUserSyncNewNetPassPrev.Name = "buttonSingleUserSyncNewNetPassPrev";
            this.buttonSingleUserSyncNewNetPassPrev.UseVisualStyleBackColor = true;
            // 
            // panelSingleUserSyncNewUser
            // 
            this.panelSingleUserSyncNewUser.AccessibleDescription = null;
            this.panelSingleUserSyncNewUser.AccessibleName = null;
            resources.ApplyResources(this.panelSingleUserSyncNewUser, "panelSingleUserSyncNewUser");
            this.panelSingleUserSyncNewUser.BackgroundImage = null;
            this.panelSingleUserSyncNewUser.Controls.Add(this.textBoxSingleUserSyncNewUserEmail);
            this.panelSingleUserSyncNewUser.Controls.Add(this.textBoxSingleUserSyncNewUserPasswordRepeat);
            this.panelSingleUserSyncNewUser.Controls.Add(this.textBoxSingleUserSyncNewUserPassword);
            this.panelSingleUserSyncNewUser.Controls.Add(this.textBoxSingleUserSyncNewUserLogin);
            this.panelSingleUserSyncNewUser.Controls.Add(this.textBoxSingleUserSyncNewUserName);
            this.panelSingleUserSyncNewUser.Controls.Add(this.pictureBoxSingleUserSyncNewUser);
            this.panelSingleUserSyncNewUser.Controls.Add(this.buttonSingleUserSyncNewUserPrev);
            this.panelSingleUserSyncNewUser.Controls.Add(this.buttonSingleUserSyncNewUserNext);
            this.panelSingleUserSyncNewUser.Font = null;
            this.panelSingleUserSyncNewUser.Name = "panelSingleUserSyncNewUser";
            // 
            // textBoxSingleUserSyncNewUserEmail
            // 
            this.textBoxSingleUserSyncNewUserEmail.AccessibleDescription = null;
            this.textBoxSingleUserSyncNewUserEmail.AccessibleName = null;
            resources.ApplyResources(this.textBoxSingleUserSyncNewUserEmail, "textBoxSingleUserSyncNewUserEmail");
            this.textBoxSingleUserSyncNewUserEmail.BackgroundImage = null;
            this.textBoxSingleUserSyncNewUserEmail.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxSingleUserSyncNewUserEmail.Name = "textBoxSingleUserSyncNewUserEmail";
            this.textBoxSingleUserSyncNewUserEmail.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // textBoxSingleUserSyncNewUserPasswordRepeat
            // 
            this.textBoxSingleUserSyncNewUserPasswordRepeat.AccessibleDescription = null;
            this.textBoxSingleUserSyncNewUserPasswordRepeat.AccessibleName = null;
            resources.ApplyResources(this.textBoxSingleUserSyncNewUserPasswordRepeat, "textBoxSingleUserSyncNewUserPasswordRepeat");
            this.textBoxSingleUserSyncNewUserPasswordRepeat.BackgroundImage = null;
            this.textBoxSingleUserSyncNewUserPasswordRepeat.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxSingleUserSyncNewUserPasswordRepeat.Name = "textBoxSingleUserSyncNewUserPasswordRepeat";
            this.textBoxSingleUserSyncNewUserPasswordRepeat.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // textBoxSingleUserSyncNewUserPassword
            // 
            this.textBoxSingleUserSyncNewUserPassword.AccessibleDescription = null;
            this.textBoxSingleUserSyncNewUserPassword.AccessibleName = null;
            resources.ApplyResources(this.textBoxSingleUserSyncNewUserPassword, "textBoxSingleUserSyncNewUserPassword");
            this.textBoxSingleUserSyncNewUserPassword.BackgroundImage = null;
            this.textBoxSingleUserSyncNewUserPassword.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxSingleUserSyncNewUserPassword.Name = "textBoxSingleUserSyncNewUserPassword";
            this.textBoxSingleUserSyncNewUserPassword.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // textBoxSingleUserSyncNewUserLogin
            // 
            this.textBoxSingleUserSyncNewUserLogin.AccessibleDescription = null;
            this.textBoxSingleUserSyncNewUserLogin.AccessibleName = null;
            resources.ApplyResources(this.textBoxSingleUserSyncNewUserLogin, "textBoxSingleUserSyncNewUserLogin");
            this.textBoxSingleUserSyncNewUserLogin.BackgroundImage = null;
            this.textBoxSingleUserSyncNewUserLogin.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxSingleUserSyncNewUserLogin.Name = "textBoxSingleUserSyncNewUserLogin";
            this.textBoxSingleUserSyncNewUserLogin.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // textBoxSingleUserSyncNewUserName
            // 
            this.textBoxSingleUserSyncNewUserName.AccessibleDescription = null;
            this.textBoxSingleUserSyncNewUserName.AccessibleName = null;
            resources.ApplyResources(this.textBoxSingleUserSyncNewUserName, "textBoxSingleUserSyncNewUserName");
            this.textBoxSingleUserSyncNewUserName.BackgroundImage = null;
            this.textBoxSingleUserSyncNewUserName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxSingleUserSyncNewUserName.Name = "textBoxSingleUserSyncNewUserName";
            this.textBoxSingleUserSyncNewUserName.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // pictureBoxSingleUserSyncNewUser
            // 
            this.pictureBoxSingleUserSyncNewUser.AccessibleDescription = null;
            this.pictureBoxSingleUserSyncNewUser.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxSingleUserSyncNewUser, "pictureBoxSingleUserSyncNewUser");
            this.pictureBoxSingleUserSyncNewUser.BackgroundImage = null;
            this.pictureBoxSingleUserSyncNewUser.Font = null;
            this.pictureBoxSingleUserSyncNewUser.ImageLocation = null;
            this.pictureBoxSingleUserSyncNewUser.Name = "pictureBoxSingleUserSyncNewUser";
            this.pictureBoxSingleUserSyncNewUser.TabStop = false;
            this.pictureBoxSingleUserSyncNewUser.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxSingleUserSyncNewUser.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonSingleUserSyncNewUserPrev
            // 
            this.buttonSingleUserSyncNewUserPrev.AccessibleDescription = null;
            this.buttonSingleUserSyncNewUserPrev.AccessibleName = null;
            resources.ApplyResources(this.buttonSingleUserSyncNewUserPrev, "buttonSingleUserSyncNewUserPrev");
            this.buttonSingleUserSyncNewUserPrev.BackgroundImage = null;
            this.buttonSingleUserSyncNewUserPrev.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonSingleUserSyncNewUserPrev.Font = null;
            this.buttonSingleUserSyncNewUserPrev.Name = "buttonSingleUserSyncNewUserPrev";
            this.buttonSingleUserSyncNewUserPrev.UseVisualStyleBackColor = true;
            // 
            // buttonSingleUserSyncNewUserNext
            // 
            this.buttonSingleUserSyncNewUserNext.AccessibleDescription = null;
            this.buttonSingleUserSyncNewUserNext.AccessibleName = null;
            resources.ApplyResources(this.buttonSingleUserSyncNewUserNext, "buttonSingleUserSyncNewUserNext");
            this.buttonSingleUserSyncNewUserNext.BackgroundImage = null;
            this.buttonSingleUserSyncNewUserNext.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonSingleUserSyncNewUserNext.Font = null;
            this.buttonSingleUserSyncNewUserNext.Name = "buttonSingleUserSyncNewUserNext";
            this.buttonSingleUserSyncNewUserNext.UseVisualStyleBackColor = true;
            // 
            // panelSingleUserSyncLogin
            // 
            this.panelSingleUserSyncLogin.AccessibleDescription = null;
            this.panelSingleUserSyncLogin.AccessibleName = null;
            resources.ApplyResources(this.panelSingleUserSyncLogin, "panelSingleUserSyncLogin");
            this.panelSingleUserSyncLogin.BackgroundImage = null;
            this.panelSingleUserSyncLogin.Controls.Add(this.labelSingleUserSyncLoginSuccesMsg);
            this.panelSingleUserSyncLogin.Controls.Add(this.pictureBoxSingleUserSyncLogin);
            this.panelSingleUserSyncLogin.Controls.Add(this.buttonSingleUserSyncLoginNext);
            this.panelSingleUserSyncLogin.Font = null;
            this.panelSingleUserSyncLogin.Name = "panelSingleUserSyncLogin";
            // 
            // labelSingleUserSyncLoginSuccesMsg
            // 
            this.labelSingleUserSyncLoginSuccesMsg.AccessibleDescription = null;
            this.labelSingleUserSyncLoginSuccesMsg.AccessibleName = null;
            resources.ApplyResources(this.labelSingleUserSyncLoginSuccesMsg, "labelSingleUserSyncLoginSuccesMsg");
            this.labelSingleUserSyncLoginSuccesMsg.BackColor = System.Drawing.Color.White;
            this.labelSingleUserSyncLoginSuccesMsg.MinimumSize = new System.Drawing.Size(287, 102);
            this.labelSingleUserSyncLoginSuccesMsg.Name = "labelSingleUserSyncLoginSuccesMsg";
            // 
            // pictureBoxSingleUserSyncLogin
            // 
            this.pictureBoxSingleUserSyncLogin.AccessibleDescription = null;
            this.pictureBoxSingleUserSyncLogin.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxSingleUserSyncLogin, "pictureBoxSingleUserSyncLogin");
            this.pictureBoxSingleUserSyncLogin.BackgroundImage = null;
            this.pictureBoxSingleUserSyncLogin.Font = null;
            this.pictureBoxSingleUserSyncLogin.ImageLocation = null;
            this.pictureBoxSingleUserSyncLogin.Name = "pictureBoxSingleUserSyncLogin";
            this.pictureBoxSingleUserSyncLogin.TabStop = false;
            this.pictureBoxSingleUserSyncLogin.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxSingleUserSyncLogin.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonSingleUserSyncLoginNext
            // 
            this.buttonSingleUserSyncLoginNext.AccessibleDescription = null;
            this.buttonSingleUserSyncLoginNext.AccessibleName = null;
            resources.ApplyResources(this.buttonSingleUserSyncLoginNext, "buttonSingleUserSyncLoginNext");
            this.buttonSingleUserSyncLoginNext.BackgroundImage = null;
            this.buttonSingleUserSyncLoginNext.Font = null;
            this.buttonSingleUserSyncLoginNext.Name = "buttonSingleUserSyncLoginNext";
            this.buttonSingleUserSyncLoginNext.UseVisualStyleBackColor = true;
            // 
            // panelSingleUserSyncEnterNetPass
            // 
            this.panelSingleUserSyncEnterNetPass.AccessibleDescription = null;
            this.panelSingleUserSyncEnterNetPass.AccessibleName = null;
            resources.ApplyResources(this.panelSingleUserSyncEnterNetPass, "panelSingleUserSyncEnterNetPass");
            this.panelSingleUserSyncEnterNetPass.BackgroundImage = null;
            this.panelSingleUserSyncEnterNetPass.Controls.Add(this.textBoxSingleUserSyncEnterNetPass);
            this.panelSingleUserSyncEnterNetPass.Controls.Add(this.pictureBoxSingleUserSyncEnterNetPass);
            this.panelSingleUserSyncEnterNetPass.Controls.Add(this.buttonSingleUserSyncEnterNetPassNext);
            this.panelSingleUserSyncEnterNetPass.Controls.Add(this.buttonSingleUserSyncEnterNetPassPrev);
            this.panelSingleUserSyncEnterNetPass.Font = null;
            this.panelSingleUserSyncEnterNetPass.Name = "panelSingleUserSyncEnterNetPass";
            // 
            // textBoxSingleUserSyncEnterNetPass
            // 
            this.textBoxSingleUserSyncEnterNetPass.AccessibleDescription = null;
            this.textBoxSingleUserSyncEnterNetPass.AccessibleName = null;
            resources.ApplyResources(this.textBoxSingleUserSyncEnterNetPass, "textBoxSingleUserSyncEnterNetPass");
            this.textBoxSingleUserSyncEnterNetPass.BackgroundImage = null;
            this.textBoxSingleUserSyncEnterNetPass.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxSingleUserSyncEnterNetPass.Name = "textBoxSingleUserSyncEnterNetPass";
            // 
            // pictureBoxSingleUserSyncEnterNetPass
            // 
            this.pictureBoxSingleUserSyncEnterNetPass.AccessibleDescription = null;
            this.pictureBoxSingleUserSyncEnterNetPass.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxSingleUserSyncEnterNetPass, "pictureBoxSingleUserSyncEnterNetPass");
            this.pictureBoxSingleUserSyncEnterNetPass.BackgroundImage = null;
            this.pictureBoxSingleUserSyncEnterNetPass.Font = null;
            this.pictureBoxSingleUserSyncEnterNetPass.ImageLocation = null;
            this.pictureBoxSingleUserSyncEnterNetPass.Name = "pictureBoxSingleUserSyncEnterNetPass";
            this.pictureBoxSingleUserSyncEnterNetPass.TabStop = false;
            this.pictureBoxSingleUserSyncEnterNetPass.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxSingleUserSyncEnterNetPass.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonSingleUserSyncEnterNetPassNext
            // 
            this.buttonSingleUserSyncEnterNetPassNext.AccessibleDescription = null;
            this.buttonSingleUserSyncEnterNetPassNext.AccessibleName = null;
            resources.ApplyResources(this.buttonSingleUserSyncEnterNetPassNext, "buttonSingleUserSyncEnterNetPassNext");
            this.buttonSingleUserSyncEnterNetPassNext.BackgroundImage = null;
            this.buttonSingleUserSyncEnterNetPassNext.Font = null;
            this.buttonSingleUserSyncEnterNetPassNext.Name = "buttonSingleUserSyncEnterNetPassNext";
            this.buttonSingleUserSyncEnterNetPassNext.UseVisualStyleBackColor = true;
            // 
            // buttonSingleUserSyncEnterNetPassPrev
            // 
            this.buttonSingleUserSyncEnterNetPassPrev.AccessibleDescription = null;
            this.buttonSingleUserSyncEnterNetPassPrev.AccessibleName = null;
            resources.ApplyResources(this.buttonSingleUserSyncEnterNetPassPrev, "buttonSingleUserSyncEnterNetPassPrev");
            this.buttonSingleUserSyncEnterNetPassPrev.BackgroundImage = null;
            this.buttonSingleUserSyncEnterNetPassPrev.Font = null;
            this.buttonSingleUserSyncEnterNetPassPrev.Name = "buttonSingleUserSyncEnterNetPassPrev";
            this.buttonSingleUserSyncEnterNetPassPrev.UseVisualStyleBackColor = true;
            // 
            // panelSingleUserSyncConnect
            // 
            this.panelSingleUserSyncConnect.AccessibleDescription = null;
            this.panelSingleUserSyncConnect.AccessibleName = null;
            resources.ApplyResources(this.panelSingleUserSyncConnect, "panelSingleUserSyncConnect");
            this.panelSingleUserSyncConnect.BackgroundImage = null;
            this.panelSingleUserSyncConnect.Controls.Add(this.pictureBoxSingleUserSyncConnectOk3);
            this.panelSingleUserSyncConnect.Controls.Add(this.pictureBoxSingleUserSyncConnectOk2);
            this.panelSingleUserSyncConnect.Controls.Add(this.pictureBoxSingleUserSyncConnectOk1);
            this.panelSingleUserSyncConnect.Controls.Add(this.pictureBoxSingleUserSyncConnectUserCount);
            this.panelSingleUserSyncConnect.Controls.Add(this.labelSingleUserSyncConnectWaitMsg);
            this.panelSingleUserSyncConnect.Controls.Add(this.label3);
            this.panelSingleUserSyncConnect.Controls.Add(this.labelSingleUserSyncConnectUserCount);
            this.panelSingleUserSyncConnect.Controls.Add(this.labelSingleUserSyncConnectSyncState);
            this.panelSingleUserSyncConnect.Controls.Add(this.label2);
            this.panelSingleUserSyncConnect.Controls.Add(this.buttonSingleUserSyncConnectNext);
            this.panelSingleUserSyncConnect.Controls.Add(this.labelSingleUserSyncConnectNetworkState);
            this.panelSingleUserSyncConnect.Controls.Add(this.label1);
            this.panelSingleUserSyncConnect.Controls.Add(this.pictureBoxSingleUserSyncConnect);
            this.panelSingleUserSyncConnect.Controls.Add(this.buttonSingleUserSyncConnectPrev);
            this.panelSingleUserSyncConnect.Font = null;
            this.panelSingleUserSyncConnect.Name = "panelSingleUserSyncConnect";
            // 
            // pictureBoxSingleUserSyncConnectOk3
            // 
            this.pictureBoxSingleUserSyncConnectOk3.AccessibleDescription = null;
            this.pictureBoxSingleUserSyncConnectOk3.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxSingleUserSyncConnectOk3, "pictureBoxSingleUserSyncConnectOk3");
            this.pictureBoxSingleUserSyncConnectOk3.BackColor = System.Drawing.Color.White;
            this.pictureBoxSingleUserSyncConnectOk3.BackgroundImage = null;
            this.pictureBoxSingleUserSyncConnectOk3.Font = null;
            this.pictureBoxSingleUserSyncConnectOk3.ImageLocation = null;
            this.pictureBoxSingleUserSyncConnectOk3.Name = "pictureBoxSingleUserSyncConnectOk3";
            this.pictureBoxSingleUserSyncConnectOk3.TabStop = false;
            // 
            // pictureBoxSingleUserSyncConnectOk2
            // 
            this.pictureBoxSingleUserSyncConnectOk2.AccessibleDescription = null;
            this.pictureBoxSingleUserSyncConnectOk2.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxSingleUserSyncConnectOk2, "pictureBoxSingleUserSyncConnectOk2");
            this.pictureBoxSingleUserSyncConnectOk2.BackColor = System.Drawing.Color.White;
            this.pictureBoxSingleUserSyncConnectOk2.BackgroundImage = null;
            this.pictureBoxSingleUserSyncConnectOk2.Font = null;
            this.pictureBoxSingleUserSyncConnectOk2.ImageLocation = null;
            this.pictureBoxSingleUserSyncConnectOk2.Name = "pictureBoxSingleUserSyncConnectOk2";
            this.pictureBoxSingleUserSyncConnectOk2.TabStop = false;
            // 
            // pictureBoxSingleUserSyncConnectOk1
            // 
            this.pictureBoxSingleUserSyncConnectOk1.AccessibleDescription = null;
            this.pictureBoxSingleUserSyncConnectOk1.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxSingleUserSyncConnectOk1, "pictureBoxSingleUserSyncConnectOk1");
            this.pictureBoxSingleUserSyncConnectOk1.BackColor = System.Drawing.Color.White;
            this.pictureBoxSingleUserSyncConnectOk1.BackgroundImage = null;
            this.pictureBoxSingleUserSyncConnectOk1.Font = null;
            this.pictureBoxSingleUserSyncConnectOk1.ImageLocation = null;
            this.pictureBoxSingleUserSyncConnectOk1.Name = "pictureBoxSingleUserSyncConnectOk1";
            this.pictureBoxSingleUserSyncConnectOk1.TabStop = false;
            // 
            // pictureBoxSingleUserSyncConnectUserCount
            // 
            this.pictureBoxSingleUserSyncConnectUserCount.AccessibleDescription = null;
            this.pictureBoxSingleUserSyncConnectUserCount.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxSingleUserSyncConnectUserCount, "pictureBoxSingleUserSyncConnectUserCount");
            this.pictureBoxSingleUserSyncConnectUserCount.BackColor = System.Drawing.Color.White;
            this.pictureBoxSingleUserSyncConnectUserCount.BackgroundImage = null;
            this.pictureBoxSingleUserSyncConnectUserCount.Font = null;
            this.pictureBoxSingleUserSyncConnectUserCount.ImageLocation = null;
            this.pictureBoxSingleUserSyncConnectUserCount.Name = "pictureBoxSingleUserSyncConnectUserCount";
            this.pictureBoxSingleUserSyncConnectUserCount.TabStop = false;
            // 
            // labelSingleUserSyncConnectWaitMsg
            // 
            this.labelSingleUserSyncConnectWaitMsg.AccessibleDescription = null;
            this.labelSingleUserSyncConnectWaitMsg.AccessibleName = null;
            resources.ApplyResources(this.labelSingleUserSyncConnectWaitMsg, "labelSingleUserSyncConnectWaitMsg");
            this.labelSingleUserSyncConnectWaitMsg.BackColor = System.Drawing.Color.White;
            this.labelSingleUserSyncConnectWaitMsg.MaximumSize = new System.Drawing.Size(472, 53);
            this.labelSingleUserSyncConnectWaitMsg.Name = "labelSingleUserSyncConnectWaitMsg";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.White;
            this.label3.Name = "label3";
            // 
            // labelSingleUserSyncConnectUserCount
            // 
            this.labelSingleUserSyncConnectUserCount.AccessibleDescription = null;
            this.labelSingleUserSyncConnectUserCount.AccessibleName = null;
            resources.ApplyResources(this.labelSingleUserSyncConnectUserCount, "labelSingleUserSyncConnectUserCount");
            this.labelSingleUserSyncConnectUserCount.BackColor = System.Drawing.Color.White;
            this.labelSingleUserSyncConnectUserCount.MaximumSize = new System.Drawing.Size(344, 31);
            this.labelSingleUserSyncConnectUserCount.Name = "labelSingleUserSyncConnectUserCount";
            // 
            // labelSingleUserSyncConnectSyncState
            // 
            this.labelSingleUserSyncConnectSyncState.AccessibleDescription = null;
            this.labelSingleUserSyncConnectSyncState.AccessibleName = null;
            resources.ApplyResources(this.labelSingleUserSyncConnectSyncState, "labelSingleUserSyncConnectSyncState");
            this.labelSingleUserSyncConnectSyncState.BackColor = System.Drawing.Color.White;
            this.labelSingleUserSyncConnectSyncState.MaximumSize = new System.Drawing.Size(344, 31);
            this.labelSingleUserSyncConnectSyncState.Name = "labelSingleUserSyncConnectSyncState";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.White;
            this.label2.Name = "label2";
            // 
            // buttonSingleUserSyncConnectNext
            // 
            this.buttonSingleUserSyncConnectNext.AccessibleDescription = null;
            this.buttonSingleUserSyncConnectNext.AccessibleName = null;
            resources.ApplyResources(this.buttonSingleUserSyncConnectNext, "buttonSingleUserSyncConnectNext");
            this.buttonSingleUserSyncConnectNext.BackColor = System.Drawing.Color.White;
            this.buttonSingleUserSyncConnectNext.BackgroundImage = null;
            this.buttonSingleUserSyncConnectNext.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonSingleUserSyncConnectNext.FlatAppearance.BorderSize = 0;
            this.buttonSingleUserSyncConnectNext.Font = null;
            this.buttonSingleUserSyncConnectNext.Name = "buttonSingleUserSyncConnectNext";
            this.buttonSingleUserSyncConnectNext.UseVisualStyleBackColor = false;
            this.buttonSingleUserSyncConnectNext.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            // 
            // labelSingleUserSyncConnectNetworkState
            // 
            this.labelSingleUserSyncConnectNetworkState.AccessibleDescription = null;
            this.labelSingleUserSyncConnectNetworkState.AccessibleName = null;
            resources.ApplyResources(this.labelSingleUserSyncConnectNetworkState, "labelSingleUserSyncConnectNetworkState");
            this.labelSingleUserSyncConnectNetworkState.BackColor = System.Drawing.Color.White;
            this.labelSingleUserSyncConnectNetworkState.MaximumSize = new System.Drawing.Size(344, 31);
            this.labelSingleUserSyncConnectNetworkState.Name = "labelSingleUserSyncConnectNetworkState";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.Name = "label1";
            // 
            // pictureBoxSingleUserSyncConnect
            // 
            this.pictureBoxSingleUserSyncConnect.AccessibleDescription = null;
            this.pictureBoxSingleUserSyncConnect.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxSingleUserSyncConnect, "pictureBoxSingleUserSyncConnect");
            this.pictureBoxSingleUserSyncConnect.BackgroundImage = null;
            this.pictureBoxSingleUserSyncConnect.Font = null;
            this.pictureBoxSingleUserSyncConnect.ImageLocation = null;
            this.pictureBoxSingleUserSyncConnect.Name = "pictureBoxSingleUserSyncConnect";
            this.pictureBoxSingleUserSyncConnect.TabStop = false;
            this.pictureBoxSingleUserSyncConnect.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxSingleUserSyncConnect.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonSingleUserSyncConnectPrev
            // 
            this.buttonSingleUserSyncConnectPrev.AccessibleDescription = null;
            this.buttonSingleUserSyncConnectPrev.AccessibleName = null;
            resources.ApplyResources(this.buttonSingleUserSyncConnectPrev, "buttonSingleUserSyncConnectPrev");
            this.buttonSingleUserSyncConnectPrev.BackgroundImage = null;
            this.buttonSingleUserSyncConnectPrev.Font = null;
            this.buttonSingleUserSyncConnectPrev.Name = "buttonSingleUserSyncConnectPrev";
            this.buttonSingleUserSyncConnectPrev.UseVisualStyleBackColor = true;
            // 
            // panelTeamNetType
            // 
            this.panelTeamNetType.AccessibleDescription = null;
            this.panelTeamNetType.AccessibleName = null;
            resources.ApplyResources(this.panelTeamNetType, "panelTeamNetType");
            this.panelTeamNetType.BackgroundImage = null;
            this.panelTeamNetType.Controls.Add(this.pictureBoxTeamNetType);
            this.panelTeamNetType.Controls.Add(this.buttonTeamNetTypePeer);
            this.panelTeamNetType.Controls.Add(this.buttonTeamNetTypeClientServer);
            this.panelTeamNetType.Controls.Add(this.buttonTeamNetTypePrev);
            this.panelTeamNetType.Font = null;
            this.panelTeamNetType.Name = "panelTeamNetType";
            // 
            // pictureBoxTeamNetType
            // 
            this.pictureBoxTeamNetType.AccessibleDescription = null;
            this.pictureBoxTeamNetType.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTeamNetType, "pictureBoxTeamNetType");
            this.pictureBoxTeamNetType.BackgroundImage = null;
            this.pictureBoxTeamNetType.Font = null;
            this.pictureBoxTeamNetType.ImageLocation = null;
            this.pictureBoxTeamNetType.Name = "pictureBoxTeamNetType";
            this.pictureBoxTeamNetType.TabStop = false;
            this.pictureBoxTeamNetType.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxTeamNetType.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonTeamNetTypePeer
            // 
            this.buttonTeamNetTypePeer.AccessibleDescription = null;
            this.buttonTeamNetTypePeer.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamNetTypePeer, "buttonTeamNetTypePeer");
            this.buttonTeamNetTypePeer.BackgroundImage = null;
            this.buttonTeamNetTypePeer.Font = null;
            this.buttonTeamNetTypePeer.Name = "buttonTeamNetTypePeer";
            this.buttonTeamNetTypePeer.UseVisualStyleBackColor = true;
            // 
            // buttonTeamNetTypeClientServer
            // 
            this.buttonTeamNetTypeClientServer.AccessibleDescription = null;
            this.buttonTeamNetTypeClientServer.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamNetTypeClientServer, "buttonTeamNetTypeClientServer");
            this.buttonTeamNetTypeClientServer.BackgroundImage = null;
            this.buttonTeamNetTypeClientServer.Font = null;
            this.buttonTeamNetTypeClientServer.Name = "buttonTeamNetTypeClientServer";
            this.buttonTeamNetTypeClientServer.UseVisualStyleBackColor = true;
            // 
            // buttonTeamNetTypePrev
            // 
            this.buttonTeamNetTypePrev.AccessibleDescription = null;
            this.buttonTeamNetTypePrev.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamNetTypePrev, "buttonTeamNetTypePrev");
            this.buttonTeamNetTypePrev.BackgroundImage = null;
            this.buttonTeamNetTypePrev.Font = null;
            this.buttonTeamNetTypePrev.Name = "buttonTeamNetTypePrev";
            this.buttonTeamNetTypePrev.UseVisualStyleBackColor = true;
            // 
            // panelTeamPeerSelect
            // 
            this.panelTeamPeerSelect.AccessibleDescription = null;
            this.panelTeamPeerSelect.AccessibleName = null;
            resources.ApplyResources(this.panelTeamPeerSelect, "panelTeamPeerSelect");
            this.panelTeamPeerSelect.BackgroundImage = null;
            this.panelTeamPeerSelect.Controls.Add(this.pictureBoxTeamPeerSelect);
            this.panelTeamPeerSelect.Controls.Add(this.buttonTeamPeerSelectPrev);
            this.panelTeamPeerSelect.Controls.Add(this.buttonTeamPeerSelectEnter);
            this.panelTeamPeerSelect.Controls.Add(this.buttonTeamPeerSelectNew);
            this.panelTeamPeerSelect.Font = null;
            this.panelTeamPeerSelect.Name = "panelTeamPeerSelect";
            // 
            // pictureBoxTeamPeerSelect
            // 
            this.pictureBoxTeamPeerSelect.AccessibleDescription = null;
            this.pictureBoxTeamPeerSelect.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTeamPeerSelect, "pictureBoxTeamPeerSelect");
            this.pictureBoxTeamPeerSelect.BackgroundImage = null;
            this.pictureBoxTeamPeerSelect.Font = null;
            this.pictureBoxTeamPeerSelect.ImageLocation = null;
            this.pictureBoxTeamPeerSelect.Name = "pictureBoxTeamPeerSelect";
            this.pictureBoxTeamPeerSelect.TabStop = false;
            this.pictureBoxTeamPeerSelect.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxTeamPeerSelect.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonTeamPeerSelectPrev
            // 
            this.buttonTeamPeerSelectPrev.AccessibleDescription = null;
            this.buttonTeamPeerSelectPrev.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamPeerSelectPrev, "buttonTeamPeerSelectPrev");
            this.buttonTeamPeerSelectPrev.BackgroundImage = null;
            this.buttonTeamPeerSelectPrev.Font = null;
            this.buttonTeamPeerSelectPrev.Name = "buttonTeamPeerSelectPrev";
            this.buttonTeamPeerSelectPrev.UseVisualStyleBackColor = true;
            // 
            // buttonTeamPeerSelectEnter
            // 
            this.buttonTeamPeerSelectEnter.AccessibleDescription = null;
            this.buttonTeamPeerSelectEnter.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamPeerSelectEnter, "buttonTeamPeerSelectEnter");
            this.buttonTeamPeerSelectEnter.BackgroundImage = null;
            this.buttonTeamPeerSelectEnter.Font = null;
            this.buttonTeamPeerSelectEnter.Name = "buttonTeamPeerSelectEnter";
            this.buttonTeamPeerSelectEnter.UseVisualStyleBackColor = true;
            // 
            // buttonTeamPeerSelectNew
            // 
            this.buttonTeamPeerSelectNew.AccessibleDescription = null;
            this.buttonTeamPeerSelectNew.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamPeerSelectNew, "buttonTeamPeerSelectNew");
            this.buttonTeamPeerSelectNew.BackgroundImage = null;
            this.buttonTeamPeerSelectNew.Font = null;
            this.buttonTeamPeerSelectNew.Name = "buttonTeamPeerSelectNew";
            this.buttonTeamPeerSelectNew.UseVisualStyleBackColor = true;
            // 
            // panelTeamPeerNewNetPass
            // 
            this.panelTeamPeerNewNetPass.AccessibleDescription = null;
            this.panelTeamPeerNewNetPass.AccessibleName = null;
            resources.ApplyResources(this.panelTeamPeerNewNetPass, "panelTeamPeerNewNetPass");
            this.panelTeamPeerNewNetPass.BackgroundImage = null;
            this.panelTeamPeerNewNetPass.Controls.Add(this.textBoxTeamPeerNewNetPassRepeat);
            this.panelTeamPeerNewNetPass.Controls.Add(this.textBoxTeamPeerNewNetPass);
            this.panelTeamPeerNewNetPass.Controls.Add(this.pictureBoxTeamPeerNewNetPass);
            this.panelTeamPeerNewNetPass.Controls.Add(this.buttonTeamPeerNewNetPassPrev);
            this.panelTeamPeerNewNetPass.Controls.Add(this.buttonTeamPeerNewNetPassNext);
            this.panelTeamPeerNewNetPass.Font = null;
            this.panelTeamPeerNewNetPass.Name = "panelTeamPeerNewNetPass";
            // 
            // textBoxTeamPeerNewNetPassRepeat
            // 
            this.textBoxTeamPeerNewNetPassRepeat.AccessibleDescription = null;
            this.textBoxTeamPeerNewNetPassRepeat.AccessibleName = null;
            resources.ApplyResources(this.textBoxTeamPeerNewNetPassRepeat, "textBoxTeamPeerNewNetPassRepeat");
            this.textBoxTeamPeerNewNetPassRepeat.BackgroundImage = null;
            this.textBoxTeamPeerNewNetPassRepeat.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxTeamPeerNewNetPassRepeat.Name = "textBoxTeamPeerNewNetPassRepeat";
            this.textBoxTeamPeerNewNetPassRepeat.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // textBoxTeamPeerNewNetPass
            // 
            this.textBoxTeamPeerNewNetPass.AccessibleDescription = null;
            this.textBoxTeamPeerNewNetPass.AccessibleName = null;
            resources.ApplyResources(this.textBoxTeamPeerNewNetPass, "textBoxTeamPeerNewNetPass");
            this.textBoxTeamPeerNewNetPass.BackgroundImage = null;
            this.textBoxTeamPeerNewNetPass.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxTeamPeerNewNetPass.Name = "textBoxTeamPeerNewNetPass";
            this.textBoxTeamPeerNewNetPass.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // pictureBoxTeamPeerNewNetPass
            // 
            this.pictureBoxTeamPeerNewNetPass.AccessibleDescription = null;
            this.pictureBoxTeamPeerNewNetPass.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTeamPeerNewNetPass, "pictureBoxTeamPeerNewNetPass");
            this.pictureBoxTeamPeerNewNetPass.BackgroundImage = null;
            this.pictureBoxTeamPeerNewNetPass.Font = null;
            this.pictureBoxTeamPeerNewNetPass.ImageLocation = null;
            this.pictureBoxTeamPeerNewNetPass.Name = "pictureBoxTeamPeerNewNetPass";
            this.pictureBoxTeamPeerNewNetPass.TabStop = false;
            this.pictureBoxTeamPeerNewNetPass.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxTeamPeerNewNetPass.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonTeamPeerNewNetPassPrev
            // 
            this.buttonTeamPeerNewNetPassPrev.AccessibleDescription = null;
            this.buttonTeamPeerNewNetPassPrev.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamPeerNewNetPassPrev, "buttonTeamPeerNewNetPassPrev");
            this.buttonTeamPeerNewNetPassPrev.BackgroundImage = null;
            this.buttonTeamPeerNewNetPassPrev.Font = null;
            this.buttonTeamPeerNewNetPassPrev.Name = "buttonTeamPeerNewNetPassPrev";
            this.buttonTeamPeerNewNetPassPrev.UseVisualStyleBackColor = true;
            // 
            // buttonTeamPeerNewNetPassNext
            // 
            this.buttonTeamPeerNewNetPassNext.AccessibleDescription = null;
            this.buttonTeamPeerNewNetPassNext.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamPeerNewNetPassNext, "buttonTeamPeerNewNetPassNext");
            this.buttonTeamPeerNewNetPassNext.BackgroundImage = null;
            this.buttonTeamPeerNewNetPassNext.Font = null;
            this.buttonTeamPeerNewNetPassNext.Name = "buttonTeamPeerNewNetPassNext";
            this.buttonTeamPeerNewNetPassNext.UseVisualStyleBackColor = true;
            // 
            // panelTeamPeerNewUser
            // 
            this.panelTeamPeerNewUser.AccessibleDescription = null;
            this.panelTeamPeerNewUser.AccessibleName = null;
            resources.ApplyResources(this.panelTeamPeerNewUser, "panelTeamPeerNewUser");
            this.panelTeamPeerNewUser.BackgroundImage = null;
            this.panelTeamPeerNewUser.Controls.Add(this.textBoxTeamPeerNewUserEmail);
            this.panelTeamPeerNewUser.Controls.Add(this.textBoxTeamPeerNewUserPassRepeat);
            this.panelTeamPeerNewUser.Controls.Add(this.textBoxTeamPeerNewUserPass);
            this.panelTeamPeerNewUser.Controls.Add(this.textBoxTeamPeerNewUserLogin);
            this.panelTeamPeerNewUser.Controls.Add(this.textBoxTeamPeerNewUserName);
            this.panelTeamPeerNewUser.Controls.Add(this.pictureBoxlTeamPeerNewUser);
            this.panelTeamPeerNewUser.Controls.Add(this.buttonTeamPeerNewUserPrev);
            this.panelTeamPeerNewUser.Controls.Add(this.buttonTeamPeerNewUserNext);
            this.panelTeamPeerNewUser.Font = null;
            this.panelTeamPeerNewUser.Name = "panelTeamPeerNewUser";
            // 
            // textBoxTeamPeerNewUserEmail
            // 
            this.textBoxTeamPeerNewUserEmail.AccessibleDescription = null;
            this.textBoxTeamPeerNewUserEmail.AccessibleName = null;
            resources.ApplyResources(this.textBoxTeamPeerNewUserEmail, "textBoxTeamPeerNewUserEmail");
            this.textBoxTeamPeerNewUserEmail.BackgroundImage = null;
            this.textBoxTeamPeerNewUserEmail.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxTeamPeerNewUserEmail.Name = "textBoxTeamPeerNewUserEmail";
            this.textBoxTeamPeerNewUserEmail.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // textBoxTeamPeerNewUserPassRepeat
            // 
            this.textBoxTeamPeerNewUserPassRepeat.AccessibleDescription = null;
            this.textBoxTeamPeerNewUserPassRepeat.AccessibleName = null;
            resources.ApplyResources(this.textBoxTeamPeerNewUserPassRepeat, "textBoxTeamPeerNewUserPassRepeat");
            this.textBoxTeamPeerNewUserPassRepeat.BackgroundImage = null;
            this.textBoxTeamPeerNewUserPassRepeat.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxTeamPeerNewUserPassRepeat.Name = "textBoxTeamPeerNewUserPassRepeat";
            this.textBoxTeamPeerNewUserPassRepeat.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // textBoxTeamPeerNewUserPass
            // 
            this.textBoxTeamPeerNewUserPass.AccessibleDescription = null;
            this.textBoxTeamPeerNewUserPass.AccessibleName = null;
            resources.ApplyResources(this.textBoxTeamPeerNewUserPass, "textBoxTeamPeerNewUserPass");
            this.textBoxTeamPeerNewUserPass.BackgroundImage = null;
            this.textBoxTeamPeerNewUserPass.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxTeamPeerNewUserPass.Name = "textBoxTeamPeerNewUserPass";
            this.textBoxTeamPeerNewUserPass.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // textBoxTeamPeerNewUserLogin
            // 
            this.textBoxTeamPeerNewUserLogin.AccessibleDescription = null;
            this.textBoxTeamPeerNewUserLogin.AccessibleName = null;
            resources.ApplyResources(this.textBoxTeamPeerNewUserLogin, "textBoxTeamPeerNewUserLogin");
            this.textBoxTeamPeerNewUserLogin.BackgroundImage = null;
            this.textBoxTeamPeerNewUserLogin.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxTeamPeerNewUserLogin.Name = "textBoxTeamPeerNewUserLogin";
            this.textBoxTeamPeerNewUserLogin.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // textBoxTeamPeerNewUserName
            // 
            this.textBoxTeamPeerNewUserName.AccessibleDescription = null;
            this.textBoxTeamPeerNewUserName.AccessibleName = null;
            resources.ApplyResources(this.textBoxTeamPeerNewUserName, "textBoxTeamPeerNewUserName");
            this.textBoxTeamPeerNewUserName.BackgroundImage = null;
            this.textBoxTeamPeerNewUserName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxTeamPeerNewUserName.Name = "textBoxTeamPeerNewUserName";
            this.textBoxTeamPeerNewUserName.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // pictureBoxlTeamPeerNewUser
            // 
            this.pictureBoxlTeamPeerNewUser.AccessibleDescription = null;
            this.pictureBoxlTeamPeerNewUser.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxlTeamPeerNewUser, "pictureBoxlTeamPeerNewUser");
            this.pictureBoxlTeamPeerNewUser.BackgroundImage = null;
            this.pictureBoxlTeamPeerNewUser.Font = null;
            this.pictureBoxlTeamPeerNewUser.ImageLocation = null;
            this.pictureBoxlTeamPeerNewUser.Name = "pictureBoxlTeamPeerNewUser";
            this.pictureBoxlTeamPeerNewUser.TabStop = false;
            this.pictureBoxlTeamPeerNewUser.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxlTeamPeerNewUser.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonTeamPeerNewUserPrev
            // 
            this.buttonTeamPeerNewUserPrev.AccessibleDescription = null;
            this.buttonTeamPeerNewUserPrev.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamPeerNewUserPrev, "buttonTeamPeerNewUserPrev");
            this.buttonTeamPeerNewUserPrev.BackgroundImage = null;
            this.buttonTeamPeerNewUserPrev.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonTeamPeerNewUserPrev.Font = null;
            this.buttonTeamPeerNewUserPrev.Name = "buttonTeamPeerNewUserPrev";
            this.buttonTeamPeerNewUserPrev.UseVisualStyleBackColor = true;
            // 
            // buttonTeamPeerNewUserNext
            // 
            this.buttonTeamPeerNewUserNext.AccessibleDescription = null;
            this.buttonTeamPeerNewUserNext.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamPeerNewUserNext, "buttonTeamPeerNewUserNext");
            this.buttonTeamPeerNewUserNext.BackgroundImage = null;
            this.buttonTeamPeerNewUserNext.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonTeamPeerNewUserNext.Font = null;
            this.buttonTeamPeerNewUserNext.Name = "buttonTeamPeerNewUserNext";
            this.buttonTeamPeerNewUserNext.UseVisualStyleBackColor = true;
            // 
            // panelTeamPeerLogin
            // 
            this.panelTeamPeerLogin.AccessibleDescription = null;
            this.panelTeamPeerLogin.AccessibleName = null;
            resources.ApplyResources(this.panelTeamPeerLogin, "panelTeamPeerLogin");
            this.panelTeamPeerLogin.BackgroundImage = null;
            this.panelTeamPeerLogin.Controls.Add(this.labelTeamPeerLoginSuccessMsg);
            this.panelTeamPeerLogin.Controls.Add(this.pictureBoxTeamPeerLogin);
            this.panelTeamPeerLogin.Controls.Add(this.buttonTeamPeerLoginNext);
            this.panelTeamPeerLogin.Font = null;
            this.panelTeamPeerLogin.Name = "panelTeamPeerLogin";
            // 
            // labelTeamPeerLoginSuccessMsg
            // 
            this.labelTeamPeerLoginSuccessMsg.AccessibleDescription = null;
            this.labelTeamPeerLoginSuccessMsg.AccessibleName = null;
            resources.ApplyResources(this.labelTeamPeerLoginSuccessMsg, "labelTeamPeerLoginSuccessMsg");
            this.labelTeamPeerLoginSuccessMsg.BackColor = System.Drawing.Color.White;
            this.labelTeamPeerLoginSuccessMsg.MinimumSize = new System.Drawing.Size(287, 102);
            this.labelTeamPeerLoginSuccessMsg.Name = "labelTeamPeerLoginSuccessMsg";
            // 
            // pictureBoxTeamPeerLogin
            // 
            this.pictureBoxTeamPeerLogin.AccessibleDescription = null;
            this.pictureBoxTeamPeerLogin.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTeamPeerLogin, "pictureBoxTeamPeerLogin");
            this.pictureBoxTeamPeerLogin.BackgroundImage = null;
            this.pictureBoxTeamPeerLogin.Font = null;
            this.pictureBoxTeamPeerLogin.ImageLocation = null;
            this.pictureBoxTeamPeerLogin.Name = "pictureBoxTeamPeerLogin";
            this.pictureBoxTeamPeerLogin.TabStop = false;
            this.pictureBoxTeamPeerLogin.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxTeamPeerLogin.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonTeamPeerLoginNext
            // 
            this.buttonTeamPeerLoginNext.AccessibleDescription = null;
            this.buttonTeamPeerLoginNext.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamPeerLoginNext, "buttonTeamPeerLoginNext");
            this.buttonTeamPeerLoginNext.BackgroundImage = null;
            this.buttonTeamPeerLoginNext.Font = null;
            this.buttonTeamPeerLoginNext.Name = "buttonTeamPeerLoginNext";
            this.buttonTeamPeerLoginNext.UseVisualStyleBackColor = true;
            // 
            // panelTeamPeerEnterNetPass
            // 
            this.panelTeamPeerEnterNetPass.AccessibleDescription = null;
            this.panelTeamPeerEnterNetPass.AccessibleName = null;
            resources.ApplyResources(this.panelTeamPeerEnterNetPass, "panelTeamPeerEnterNetPass");
            this.panelTeamPeerEnterNetPass.BackgroundImage = null;
            this.panelTeamPeerEnterNetPass.Controls.Add(this.textBoxTeamPeerEnterNetPass);
            this.panelTeamPeerEnterNetPass.Controls.Add(this.pictureBoxTeamPeerEnterNetPass);
            this.panelTeamPeerEnterNetPass.Controls.Add(this.buttonTeamPeerEnterNetPassNext);
            this.panelTeamPeerEnterNetPass.Controls.Add(this.buttonTeamPeerEnterNetPassPrev);
            this.panelTeamPeerEnterNetPass.Font = null;
            this.panelTeamPeerEnterNetPass.Name = "panelTeamPeerEnterNetPass";
            // 
            // textBoxTeamPeerEnterNetPass
            // 
            this.textBoxTeamPeerEnterNetPass.AccessibleDescription = null;
            this.textBoxTeamPeerEnterNetPass.AccessibleName = null;
            resources.ApplyResources(this.textBoxTeamPeerEnterNetPass, "textBoxTeamPeerEnterNetPass");
            this.textBoxTeamPeerEnterNetPass.BackgroundImage = null;
            this.textBoxTeamPeerEnterNetPass.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxTeamPeerEnterNetPass.Name = "textBoxTeamPeerEnterNetPass";
            // 
            // pictureBoxTeamPeerEnterNetPass
            // 
            this.pictureBoxTeamPeerEnterNetPass.AccessibleDescription = null;
            this.pictureBoxTeamPeerEnterNetPass.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTeamPeerEnterNetPass, "pictureBoxTeamPeerEnterNetPass");
            this.pictureBoxTeamPeerEnterNetPass.BackgroundImage = null;
            this.pictureBoxTeamPeerEnterNetPass.Font = null;
            this.pictureBoxTeamPeerEnterNetPass.ImageLocation = null;
            this.pictureBoxTeamPeerEnterNetPass.Name = "pictureBoxTeamPeerEnterNetPass";
            this.pictureBoxTeamPeerEnterNetPass.TabStop = false;
            this.pictureBoxTeamPeerEnterNetPass.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxTeamPeerEnterNetPass.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonTeamPeerEnterNetPassNext
            // 
            this.buttonTeamPeerEnterNetPassNext.AccessibleDescription = null;
            this.buttonTeamPeerEnterNetPassNext.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamPeerEnterNetPassNext, "buttonTeamPeerEnterNetPassNext");
            this.buttonTeamPeerEnterNetPassNext.BackgroundImage = null;
            this.buttonTeamPeerEnterNetPassNext.Font = null;
            this.buttonTeamPeerEnterNetPassNext.Name = "buttonTeamPeerEnterNetPassNext";
            this.buttonTeamPeerEnterNetPassNext.UseVisualStyleBackColor = true;
            // 
            // buttonTeamPeerEnterNetPassPrev
            // 
            this.buttonTeamPeerEnterNetPassPrev.AccessibleDescription = null;
            this.buttonTeamPeerEnterNetPassPrev.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamPeerEnterNetPassPrev, "buttonTeamPeerEnterNetPassPrev");
            this.buttonTeamPeerEnterNetPassPrev.BackgroundImage = null;
            this.buttonTeamPeerEnterNetPassPrev.Font = null;
            this.buttonTeamPeerEnterNetPassPrev.Name = "buttonTeamPeerEnterNetPassPrev";
            this.buttonTeamPeerEnterNetPassPrev.UseVisualStyleBackColor = true;
            // 
            // panelTeamPeerConnect
            // 
            this.panelTeamPeerConnect.AccessibleDescription = null;
            this.panelTeamPeerConnect.AccessibleName = null;
            resources.ApplyResources(this.panelTeamPeerConnect, "panelTeamPeerConnect");
            this.panelTeamPeerConnect.BackgroundImage = null;
            this.panelTeamPeerConnect.Controls.Add(this.buttonTeamPeerConnectNext);
            this.panelTeamPeerConnect.Controls.Add(this.labelTeamPeerConnectWaitMsg);
            this.panelTeamPeerConnect.Controls.Add(this.labelTeamPeerConnectUserAccounts);
            this.panelTeamPeerConnect.Controls.Add(this.labelTeamPeerConnectSyncState);
            this.panelTeamPeerConnect.Controls.Add(this.labelTeamPeerConnectNetState);
            this.panelTeamPeerConnect.Controls.Add(this.label10);
            this.panelTeamPeerConnect.Controls.Add(this.label8);
            this.panelTeamPeerConnect.Controls.Add(this.label5);
            this.panelTeamPeerConnect.Controls.Add(this.pictureBoxTeamPeerConnectWait);
            this.panelTeamPeerConnect.Controls.Add(this.pictureBoxTeamPeerConnectOk3);
            this.panelTeamPeerConnect.Controls.Add(this.pictureBoxTeamPeerConnectOk2);
            this.panelTeamPeerConnect.Controls.Add(this.pictureBoxTeamPeerConnectOk1);
            this.panelTeamPeerConnect.Controls.Add(this.pictureBoxTeamPeerConnect);
            this.panelTeamPeerConnect.Controls.Add(this.buttonTeamPeerConnectPrev);
            this.panelTeamPeerConnect.Font = null;
            this.panelTeamPeerConnect.Name = "panelTeamPeerConnect";
            // 
            // buttonTeamPeerConnectNext
            // 
            this.buttonTeamPeerConnectNext.AccessibleDescription = null;
            this.buttonTeamPeerConnectNext.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamPeerConnectNext, "buttonTeamPeerConnectNext");
            this.buttonTeamPeerConnectNext.BackColor = System.Drawing.Color.White;
            this.buttonTeamPeerConnectNext.BackgroundImage = null;
            this.buttonTeamPeerConnectNext.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonTeamPeerConnectNext.FlatAppearance.BorderSize = 0;
            this.buttonTeamPeerConnectNext.Font = null;
            this.buttonTeamPeerConnectNext.Name = "buttonTeamPeerConnectNext";
            this.buttonTeamPeerConnectNext.UseVisualStyleBackColor = false;
            this.buttonTeamPeerConnectNext.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            // 
            // labelTeamPeerConnectWaitMsg
            // 
            this.labelTeamPeerConnectWaitMsg.AccessibleDescription = null;
            this.labelTeamPeerConnectWaitMsg.AccessibleName = null;
            resources.ApplyResources(this.labelTeamPeerConnectWaitMsg, "labelTeamPeerConnectWaitMsg");
            this.labelTeamPeerConnectWaitMsg.BackColor = System.Drawing.Color.White;
            this.labelTeamPeerConnectWaitMsg.MaximumSize = new System.Drawing.Size(472, 53);
            this.labelTeamPeerConnectWaitMsg.Name = "labelTeamPeerConnectWaitMsg";
            // 
            // labelTeamPeerConnectUserAccounts
            // 
            this.labelTeamPeerConnectUserAccounts.AccessibleDescription = null;
            this.labelTeamPeerConnectUserAccounts.AccessibleName = null;
            resources.ApplyResources(this.labelTeamPeerConnectUserAccounts, "labelTeamPeerConnectUserAccounts");
            this.labelTeamPeerConnectUserAccounts.BackColor = System.Drawing.Color.White;
            this.labelTeamPeerConnectUserAccounts.MaximumSize = new System.Drawing.Size(344, 31);
            this.labelTeamPeerConnectUserAccounts.Name = "labelTeamPeerConnectUserAccounts";
            // 
            // labelTeamPeerConnectSyncState
            // 
            this.labelTeamPeerConnectSyncState.AccessibleDescription = null;
            this.labelTeamPeerConnectSyncState.AccessibleName = null;
            resources.ApplyResources(this.labelTeamPeerConnectSyncState, "labelTeamPeerConnectSyncState");
            this.labelTeamPeerConnectSyncState.BackColor = System.Drawing.Color.White;
            this.labelTeamPeerConnectSyncState.MaximumSize = new System.Drawing.Size(344, 31);
            this.labelTeamPeerConnectSyncState.Name = "labelTeamPeerConnectSyncState";
            // 
            // labelTeamPeerConnectNetState
            // 
            this.labelTeamPeerConnectNetState.AccessibleDescription = null;
            this.labelTeamPeerConnectNetState.AccessibleName = null;
            resources.ApplyResources(this.labelTeamPeerConnectNetState, "labelTeamPeerConnectNetState");
            this.labelTeamPeerConnectNetState.BackColor = System.Drawing.Color.White;
            this.labelTeamPeerConnectNetState.MaximumSize = new System.Drawing.Size(344, 31);
            this.labelTeamPeerConnectNetState.Name = "labelTeamPeerConnectNetState";
            // 
            // label10
            // 
            this.label10.AccessibleDescription = null;
            this.label10.AccessibleName = null;
            resources.ApplyResources(this.label10, "label10");
            this.label10.BackColor = System.Drawing.Color.White;
            this.label10.Name = "label10";
            // 
            // label8
            // 
            this.label8.AccessibleDescription = null;
            this.label8.AccessibleName = null;
            resources.ApplyResources(this.label8, "label8");
            this.label8.BackColor = System.Drawing.Color.White;
            this.label8.Name = "label8";
            // 
            // label5
            // 
            this.label5.AccessibleDescription = null;
            this.label5.AccessibleName = null;
            resources.ApplyResources(this.label5, "label5");
            this.label5.BackColor = System.Drawing.Color.White;
            this.label5.Name = "label5";
            // 
            // pictureBoxTeamPeerConnectWait
            // 
            this.pictureBoxTeamPeerConnectWait.AccessibleDescription = null;
            this.pictureBoxTeamPeerConnectWait.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTeamPeerConnectWait, "pictureBoxTeamPeerConnectWait");
            this.pictureBoxTeamPeerConnectWait.BackColor = System.Drawing.Color.White;
            this.pictureBoxTeamPeerConnectWait.BackgroundImage = null;
            this.pictureBoxTeamPeerConnectWait.Font = null;
            this.pictureBoxTeamPeerConnectWait.ImageLocation = null;
            this.pictureBoxTeamPeerConnectWait.Name = "pictureBoxTeamPeerConnectWait";
            this.pictureBoxTeamPeerConnectWait.TabStop = false;
            // 
            // pictureBoxTeamPeerConnectOk3
            // 
            this.pictureBoxTeamPeerConnectOk3.AccessibleDescription = null;
            this.pictureBoxTeamPeerConnectOk3.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTeamPeerConnectOk3, "pictureBoxTeamPeerConnectOk3");
            this.pictureBoxTeamPeerConnectOk3.BackColor = System.Drawing.Color.White;
            this.pictureBoxTeamPeerConnectOk3.BackgroundImage = null;
            this.pictureBoxTeamPeerConnectOk3.Font = null;
            this.pictureBoxTeamPeerConnectOk3.ImageLocation = null;
            this.pictureBoxTeamPeerConnectOk3.Name = "pictureBoxTeamPeerConnectOk3";
            this.pictureBoxTeamPeerConnectOk3.TabStop = false;
            // 
            // pictureBoxTeamPeerConnectOk2
            // 
            this.pictureBoxTeamPeerConnectOk2.AccessibleDescription = null;
            this.pictureBoxTeamPeerConnectOk2.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTeamPeerConnectOk2, "pictureBoxTeamPeerConnectOk2");
            this.pictureBoxTeamPeerConnectOk2.BackColor = System.Drawing.Color.White;
            this.pictureBoxTeamPeerConnectOk2.BackgroundImage = null;
            this.pictureBoxTeamPeerConnectOk2.Font = null;
            this.pictureBoxTeamPeerConnectOk2.ImageLocation = null;
            this.pictureBoxTeamPeerConnectOk2.Name = "pictureBoxTeamPeerConnectOk2";
            this.pictureBoxTeamPeerConnectOk2.TabStop = false;
            // 
            // pictureBoxTeamPeerConnectOk1
            // 
            this.pictureBoxTeamPeerConnectOk1.AccessibleDescription = null;
            this.pictureBoxTeamPeerConnectOk1.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTeamPeerConnectOk1, "pictureBoxTeamPeerConnectOk1");
            this.pictureBoxTeamPeerConnectOk1.BackColor = System.Drawing.Color.White;
            this.pictureBoxTeamPeerConnectOk1.BackgroundImage = null;
            this.pictureBoxTeamPeerConnectOk1.Font = null;
            this.pictureBoxTeamPeerConnectOk1.ImageLocation = null;
            this.pictureBoxTeamPeerConnectOk1.Name = "pictureBoxTeamPeerConnectOk1";
            this.pictureBoxTeamPeerConnectOk1.TabStop = false;
            // 
            // pictureBoxTeamPeerConnect
            // 
            this.pictureBoxTeamPeerConnect.AccessibleDescription = null;
            this.pictureBoxTeamPeerConnect.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTeamPeerConnect, "pictureBoxTeamPeerConnect");
            this.pictureBoxTeamPeerConnect.BackgroundImage = null;
            this.pictureBoxTeamPeerConnect.Font = null;
            this.pictureBoxTeamPeerConnect.ImageLocation = null;
            this.pictureBoxTeamPeerConnect.Name = "pictureBoxTeamPeerConnect";
            this.pictureBoxTeamPeerConnect.TabStop = false;
            this.pictureBoxTeamPeerConnect.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxTeamPeerConnect.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonTeamPeerConnectPrev
            // 
            this.buttonTeamPeerConnectPrev.AccessibleDescription = null;
            this.buttonTeamPeerConnectPrev.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamPeerConnectPrev, "buttonTeamPeerConnectPrev");
            this.buttonTeamPeerConnectPrev.BackgroundImage = null;
            this.buttonTeamPeerConnectPrev.Font = null;
            this.buttonTeamPeerConnectPrev.Name = "buttonTeamPeerConnectPrev";
            this.buttonTeamPeerConnectPrev.UseVisualStyleBackColor = true;
            // 
            // panelTeamCSSelect
            // 
            this.panelTeamCSSelect.AccessibleDescription = null;
            this.panelTeamCSSelect.AccessibleName = null;
            resources.ApplyResources(this.panelTeamCSSelect, "panelTeamCSSelect");
            this.panelTeamCSSelect.BackgroundImage = null;
            this.panelTeamCSSelect.Controls.Add(this.pictureBoxTeamCSSelect);
            this.panelTeamCSSelect.Controls.Add(this.buttonTeamCSSelectServer);
            this.panelTeamCSSelect.Controls.Add(this.buttonTeamCSSelectClient);
            this.panelTeamCSSelect.Controls.Add(this.buttonTeamCSSelectPrev);
            this.panelTeamCSSelect.Font = null;
            this.panelTeamCSSelect.Name = "panelTeamCSSelect";
            // 
            // pictureBoxTeamCSSelect
            // 
            this.pictureBoxTeamCSSelect.AccessibleDescription = null;
            this.pictureBoxTeamCSSelect.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTeamCSSelect, "pictureBoxTeamCSSelect");
            this.pictureBoxTeamCSSelect.BackgroundImage = null;
            this.pictureBoxTeamCSSelect.Font = null;
            this.pictureBoxTeamCSSelect.ImageLocation = null;
            this.pictureBoxTeamCSSelect.Name = "pictureBoxTeamCSSelect";
            this.pictureBoxTeamCSSelect.TabStop = false;
            this.pictureBoxTeamCSSelect.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxTeamCSSelect.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonTeamCSSelectServer
            // 
            this.buttonTeamCSSelectServer.AccessibleDescription = null;
            this.buttonTeamCSSelectServer.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamCSSelectServer, "buttonTeamCSSelectServer");
            this.buttonTeamCSSelectServer.BackgroundImage = null;
            this.buttonTeamCSSelectServer.Font = null;
            this.buttonTeamCSSelectServer.Name = "buttonTeamCSSelectServer";
            this.buttonTeamCSSelectServer.UseVisualStyleBackColor = true;
            // 
            // buttonTeamCSSelectClient
            // 
            this.buttonTeamCSSelectClient.AccessibleDescription = null;
            this.buttonTeamCSSelectClient.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamCSSelectClient, "buttonTeamCSSelectClient");
            this.buttonTeamCSSelectClient.BackgroundImage = null;
            this.buttonTeamCSSelectClient.Font = null;
            this.buttonTeamCSSelectClient.Name = "buttonTeamCSSelectClient";
            this.buttonTeamCSSelectClient.UseVisualStyleBackColor = true;
            // 
            // buttonTeamCSSelectPrev
            // 
            this.buttonTeamCSSelectPrev.AccessibleDescription = null;
            this.buttonTeamCSSelectPrev.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamCSSelectPrev, "buttonTeamCSSelectPrev");
            this.buttonTeamCSSelectPrev.BackgroundImage = null;
            this.buttonTeamCSSelectPrev.Font = null;
            this.buttonTeamCSSelectPrev.Name = "buttonTeamCSSelectPrev";
            this.buttonTeamCSSelectPrev.UseVisualStyleBackColor = true;
            // 
            // panelTeamServerVerify
            // 
            this.panelTeamServerVerify.AccessibleDescription = null;
            this.panelTeamServerVerify.AccessibleName = null;
            resources.ApplyResources(this.panelTeamServerVerify, "panelTeamServerVerify");
            this.panelTeamServerVerify.BackgroundImage = null;
            this.panelTeamServerVerify.Controls.Add(this.pictureBoxTeamServerVerify);
            this.panelTeamServerVerify.Controls.Add(this.buttonTeamServerVerifyPrev);
            this.panelTeamServerVerify.Controls.Add(this.buttonTeamServerVerifyClient);
            this.panelTeamServerVerify.Controls.Add(this.buttonTeamServerVerifyServer);
            this.panelTeamServerVerify.Font = null;
            this.panelTeamServerVerify.Name = "panelTeamServerVerify";
            // 
            // pictureBoxTeamServerVerify
            // 
            this.pictureBoxTeamServerVerify.AccessibleDescription = null;
            this.pictureBoxTeamServerVerify.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTeamServerVerify, "pictureBoxTeamServerVerify");
            this.pictureBoxTeamServerVerify.BackgroundImage = null;
            this.pictureBoxTeamServerVerify.Font = null;
            this.pictureBoxTeamServerVerify.ImageLocation = null;
            this.pictureBoxTeamServerVerify.Name = "pictureBoxTeamServerVerify";
            this.pictureBoxTeamServerVerify.TabStop = false;
            this.pictureBoxTeamServerVerify.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxTeamServerVerify.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonTeamServerVerifyPrev
            // 
            this.buttonTeamServerVerifyPrev.AccessibleDescription = null;
            this.buttonTeamServerVerifyPrev.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamServerVerifyPrev, "buttonTeamServerVerifyPrev");
            this.buttonTeamServerVerifyPrev.BackgroundImage = null;
            this.buttonTeamServerVerifyPrev.Font = null;
            this.buttonTeamServerVerifyPrev.Name = "buttonTeamServerVerifyPrev";
            this.buttonTeamServerVerifyPrev.UseVisualStyleBackColor = true;
            // 
            // buttonTeamServerVerifyClient
            // 
            this.buttonTeamServerVerifyClient.AccessibleDescription = null;
            this.buttonTeamServerVerifyClient.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamServerVerifyClient, "buttonTeamServerVerifyClient");
            this.buttonTeamServerVerifyClient.BackgroundImage = null;
            this.buttonTeamServerVerifyClient.Font = null;
            this.buttonTeamServerVerifyClient.Name = "buttonTeamServerVerifyClient";
            this.buttonTeamServerVerifyClient.UseVisualStyleBackColor = true;
            // 
            // buttonTeamServerVerifyServer
            // 
            this.buttonTeamServerVerifyServer.AccessibleDescription = null;
            this.buttonTeamServerVerifyServer.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamServerVerifyServer, "buttonTeamServerVerifyServer");
            this.buttonTeamServerVerifyServer.BackgroundImage = null;
            this.buttonTeamServerVerifyServer.Font = null;
            this.buttonTeamServerVerifyServer.Name = "buttonTeamServerVerifyServer";
            this.buttonTeamServerVerifyServer.UseVisualStyleBackColor = true;
            // 
            // panelTeamServerNewNetPass
            // 
            this.panelTeamServerNewNetPass.AccessibleDescription = null;
            this.panelTeamServerNewNetPass.AccessibleName = null;
            resources.ApplyResources(this.panelTeamServerNewNetPass, "panelTeamServerNewNetPass");
            this.panelTeamServerNewNetPass.BackgroundImage = null;
            this.panelTeamServerNewNetPass.Controls.Add(this.textBoxTeamServerNewNetPassRepeat);
            this.panelTeamServerNewNetPass.Controls.Add(this.textBoxTeamServerNewNetPass);
            this.panelTeamServerNewNetPass.Controls.Add(this.pictureBoxTeamServerNewNetPass);
            this.panelTeamServerNewNetPass.Controls.Add(this.buttonTeamServerNewNetPassPrev);
            this.panelTeamServerNewNetPass.Controls.Add(this.buttonTeamServerNewNetPassNext);
            this.panelTeamServerNewNetPass.Font = null;
            this.panelTeamServerNewNetPass.Name = "panelTeamServerNewNetPass";
            // 
            // textBoxTeamServerNewNetPassRepeat
            // 
            this.textBoxTeamServerNewNetPassRepeat.AccessibleDescription = null;
            this.textBoxTeamServerNewNetPassRepeat.AccessibleName = null;
            resources.ApplyResources(this.textBoxTeamServerNewNetPassRepeat, "textBoxTeamServerNewNetPassRepeat");
            this.textBoxTeamServerNewNetPassRepeat.BackgroundImage = null;
            this.textBoxTeamServerNewNetPassRepeat.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxTeamServerNewNetPassRepeat.Name = "textBoxTeamServerNewNetPassRepeat";
            this.textBoxTeamServerNewNetPassRepeat.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // textBoxTeamServerNewNetPass
            // 
            this.textBoxTeamServerNewNetPass.AccessibleDescription = null;
            this.textBoxTeamServerNewNetPass.AccessibleName = null;
            resources.ApplyResources(this.textBoxTeamServerNewNetPass, "textBoxTeamServerNewNetPass");
            this.textBoxTeamServerNewNetPass.BackgroundImage = null;
            this.textBoxTeamServerNewNetPass.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxTeamServerNewNetPass.Name = "textBoxTeamServerNewNetPass";
            this.textBoxTeamServerNewNetPass.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // pictureBoxTeamServerNewNetPass
            // 
            this.pictureBoxTeamServerNewNetPass.AccessibleDescription = null;
            this.pictureBoxTeamServerNewNetPass.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTeamServerNewNetPass, "pictureBoxTeamServerNewNetPass");
            this.pictureBoxTeamServerNewNetPass.BackgroundImage = null;
            this.pictureBoxTeamServerNewNetPass.Font = null;
            this.pictureBoxTeamServerNewNetPass.ImageLocation = null;
            this.pictureBoxTeamServerNewNetPass.Name = "pictureBoxTeamServerNewNetPass";
            this.pictureBoxTeamServerNewNetPass.TabStop = false;
            this.pictureBoxTeamServerNewNetPass.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxTeamServerNewNetPass.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonTeamServerNewNetPassPrev
            // 
            this.buttonTeamServerNewNetPassPrev.AccessibleDescription = null;
            this.buttonTeamServerNewNetPassPrev.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamServerNewNetPassPrev, "buttonTeamServerNewNetPassPrev");
            this.buttonTeamServerNewNetPassPrev.BackgroundImage = null;
            this.buttonTeamServerNewNetPassPrev.Font = null;
            this.buttonTeamServerNewNetPassPrev.Name = "buttonTeamServerNewNetPassPrev";
            this.buttonTeamServerNewNetPassPrev.UseVisualStyleBackColor = true;
            // 
            // buttonTeamServerNewNetPassNext
            // 
            this.buttonTeamServerNewNetPassNext.AccessibleDescription = null;
            this.buttonTeamServerNewNetPassNext.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamServerNewNetPassNext, "buttonTeamServerNewNetPassNext");
            this.buttonTeamServerNewNetPassNext.BackgroundImage = null;
            this.buttonTeamServerNewNetPassNext.Font = null;
            this.buttonTeamServerNewNetPassNext.Name = "buttonTeamServerNewNetPassNext";
            this.buttonTeamServerNewNetPassNext.UseVisualStyleBackColor = true;
            // 
            // panelTeamServerPort
            // 
            this.panelTeamServerPort.AccessibleDescription = null;
            this.panelTeamServerPort.AccessibleName = null;
            resources.ApplyResources(this.panelTeamServerPort, "panelTeamServerPort");
            this.panelTeamServerPort.BackgroundImage = null;
            this.panelTeamServerPort.Controls.Add(this.textBoxTeamServerPort);
            this.panelTeamServerPort.Controls.Add(this.pictureBoxTeamServerPort);
            this.panelTeamServerPort.Controls.Add(this.buttonTeamServerPortNext);
            this.panelTeamServerPort.Controls.Add(this.buttonTeamServerPortPrev);
            this.panelTeamServerPort.Font = null;
            this.panelTeamServerPort.Name = "panelTeamServerPort";
            // 
            // textBoxTeamServerPort
            // 
            this.textBoxTeamServerPort.AccessibleDescription = null;
            this.textBoxTeamServerPort.AccessibleName = null;
            resources.ApplyResources(this.textBoxTeamServerPort, "textBoxTeamServerPort");
            this.textBoxTeamServerPort.BackgroundImage = null;
            this.textBoxTeamServerPort.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxTeamServerPort.Name = "textBoxTeamServerPort";
            // 
            // pictureBoxTeamServerPort
            // 
            this.pictureBoxTeamServerPort.AccessibleDescription = null;
            this.pictureBoxTeamServerPort.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTeamServerPort, "pictureBoxTeamServerPort");
            this.pictureBoxTeamServerPort.BackgroundImage = null;
            this.pictureBoxTeamServerPort.Font = null;
            this.pictureBoxTeamServerPort.ImageLocation = null;
            this.pictureBoxTeamServerPort.Name = "pictureBoxTeamServerPort";
            this.pictureBoxTeamServerPort.TabStop = false;
            this.pictureBoxTeamServerPort.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxTeamServerPort.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonTeamServerPortNext
            // 
            this.buttonTeamServerPortNext.AccessibleDescription = null;
            this.buttonTeamServerPortNext.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamServerPortNext, "buttonTeamServerPortNext");
            this.buttonTeamServerPortNext.BackgroundImage = null;
            this.buttonTeamServerPortNext.Font = null;
            this.buttonTeamServerPortNext.Name = "buttonTeamServerPortNext";
            this.buttonTeamServerPortNext.UseVisualStyleBackColor = true;
            // 
            // buttonTeamServerPortPrev
            // 
            this.buttonTeamServerPortPrev.AccessibleDescription = null;
            this.buttonTeamServerPortPrev.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamServerPortPrev, "buttonTeamServerPortPrev");
            this.buttonTeamServerPortPrev.BackgroundImage = null;
            this.buttonTeamServerPortPrev.Font = null;
            this.buttonTeamServerPortPrev.Name = "buttonTeamServerPortPrev";
            this.buttonTeamServerPortPrev.UseVisualStyleBackColor = true;
            // 
            // panelTeamServerWithAccount
            // 
            this.panelTeamServerWithAccount.AccessibleDescription = null;
            this.panelTeamServerWithAccount.AccessibleName = null;
            resources.ApplyResources(this.panelTeamServerWithAccount, "panelTeamServerWithAccount");
            this.panelTeamServerWithAccount.BackgroundImage = null;
            this.panelTeamServerWithAccount.Controls.Add(this.pictureBoxTeamServerWithAccount);
            this.panelTeamServerWithAccount.Controls.Add(this.buttonTeamServerWithAccountYes);
            this.panelTeamServerWithAccount.Controls.Add(this.buttonTeamServerWithAccountNo);
            this.panelTeamServerWithAccount.Controls.Add(this.buttonTeamServerWithAccountPrev);
            this.panelTeamServerWithAccount.Font = null;
            this.panelTeamServerWithAccount.Name = "panelTeamServerWithAccount";
            // 
            // pictureBoxTeamServerWithAccount
            // 
            this.pictureBoxTeamServerWithAccount.AccessibleDescription = null;
            this.pictureBoxTeamServerWithAccount.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTeamServerWithAccount, "pictureBoxTeamServerWithAccount");
            this.pictureBoxTeamServerWithAccount.BackgroundImage = null;
            this.pictureBoxTeamServerWithAccount.Font = null;
            this.pictureBoxTeamServerWithAccount.ImageLocation = null;
            this.pictureBoxTeamServerWithAccount.Name = "pictureBoxTeamServerWithAccount";
            this.pictureBoxTeamServerWithAccount.TabStop = false;
            this.pictureBoxTeamServerWithAccount.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxTeamServerWithAccount.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonTeamServerWithAccountYes
            // 
            this.buttonTeamServerWithAccountYes.AccessibleDescription = null;
            this.buttonTeamServerWithAccountYes.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamServerWithAccountYes, "buttonTeamServerWithAccountYes");
            this.buttonTeamServerWithAccountYes.BackgroundImage = null;
            this.buttonTeamServerWithAccountYes.Font = null;
            this.buttonTeamServerWithAccountYes.Name = "buttonTeamServerWithAccountYes";
            this.buttonTeamServerWithAccountYes.UseVisualStyleBackColor = true;
            // 
            // buttonTeamServerWithAccountNo
            // 
            this.buttonTeamServerWithAccountNo.AccessibleDescription = null;
            this.buttonTeamServerWithAccountNo.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamServerWithAccountNo, "buttonTeamServerWithAccountNo");
            this.buttonTeamServerWithAccountNo.BackgroundImage = null;
            this.buttonTeamServerWithAccountNo.Font = null;
            this.buttonTeamServerWithAccountNo.Name = "buttonTeamServerWithAccountNo";
            this.buttonTeamServerWithAccountNo.UseVisualStyleBackColor = true;
            // 
            // buttonTeamServerWithAccountPrev
            // 
            this.buttonTeamServerWithAccountPrev.AccessibleDescription = null;
            this.buttonTeamServerWithAccountPrev.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamServerWithAccountPrev, "buttonTeamServerWithAccountPrev");
            this.buttonTeamServerWithAccountPrev.BackgroundImage = null;
            this.buttonTeamServerWithAccountPrev.Font = null;
            this.buttonTeamServerWithAccountPrev.Name = "buttonTeamServerWithAccountPrev";
            this.buttonTeamServerWithAccountPrev.UseVisualStyleBackColor = true;
            // 
            // panelTeamServerStart
            // 
            this.panelTeamServerStart.AccessibleDescription = null;
            this.panelTeamServerStart.AccessibleName = null;
            resources.ApplyResources(this.panelTeamServerStart, "panelTeamServerStart");
            this.panelTeamServerStart.BackgroundImage = null;
            this.panelTeamServerStart.Controls.Add(this.pictureBoxTeamServerStart);
            this.panelTeamServerStart.Controls.Add(this.buttonTeamServerStart);
            this.panelTeamServerStart.Font = null;
            this.panelTeamServerStart.Name = "panelTeamServerStart";
            // 
            // pictureBoxTeamServerStart
            // 
            this.pictureBoxTeamServerStart.AccessibleDescription = null;
            this.pictureBoxTeamServerStart.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTeamServerStart, "pictureBoxTeamServerStart");
            this.pictureBoxTeamServerStart.BackgroundImage = null;
            this.pictureBoxTeamServerStart.Font = null;
            this.pictureBoxTeamServerStart.ImageLocation = null;
            this.pictureBoxTeamServerStart.Name = "pictureBoxTeamServerStart";
            this.pictureBoxTeamServerStart.TabStop = false;
            this.pictureBoxTeamServerStart.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxTeamServerStart.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonTeamServerStart
            // 
            this.buttonTeamServerStart.AccessibleDescription = null;
            this.buttonTeamServerStart.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamServerStart, "buttonTeamServerStart");
            this.buttonTeamServerStart.BackgroundImage = null;
            this.buttonTeamServerStart.Font = null;
            this.buttonTeamServerStart.Name = "buttonTeamServerStart";
            this.buttonTeamServerStart.UseVisualStyleBackColor = true;
            // 
            // panelTeamServerNewUser
            // 
            this.panelTeamServerNewUser.AccessibleDescription = null;
            this.panelTeamServerNewUser.AccessibleName = null;
            resources.ApplyResources(this.panelTeamServerNewUser, "panelTeamServerNewUser");
            this.panelTeamServerNewUser.BackgroundImage = null;
            this.panelTeamServerNewUser.Controls.Add(this.textBoxTeamServerNewUserEmail);
            this.panelTeamServerNewUser.Controls.Add(this.textBoxTeamServerNewUserPassRepeat);
            this.panelTeamServerNewUser.Controls.Add(this.textBoxTeamServerNewUserPass);
            this.panelTeamServerNewUser.Controls.Add(this.textBoxTeamServerNewUserLogin);
            this.panelTeamServerNewUser.Controls.Add(this.textBoxTeamServerNewUserName);
            this.panelTeamServerNewUser.Controls.Add(this.pictureBoxTeamServerNewUser);
            this.panelTeamServerNewUser.Controls.Add(this.buttonTeamServerNewUserPrev);
            this.panelTeamServerNewUser.Controls.Add(this.buttonTeamServerNewUserNext);
            this.panelTeamServerNewUser.Font = null;
            this.panelTeamServerNewUser.Name = "panelTeamServerNewUser";
            // 
            // textBoxTeamServerNewUserEmail
            // 
            this.textBoxTeamServerNewUserEmail.AccessibleDescription = null;
            this.textBoxTeamServerNewUserEmail.AccessibleName = null;
            resources.ApplyResources(this.textBoxTeamServerNewUserEmail, "textBoxTeamServerNewUserEmail");
            this.textBoxTeamServerNewUserEmail.BackgroundImage = null;
            this.textBoxTeamServerNewUserEmail.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxTeamServerNewUserEmail.Name = "textBoxTeamServerNewUserEmail";
            this.textBoxTeamServerNewUserEmail.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // textBoxTeamServerNewUserPassRepeat
            // 
            this.textBoxTeamServerNewUserPassRepeat.AccessibleDescription = null;
            this.textBoxTeamServerNewUserPassRepeat.AccessibleName = null;
            resources.ApplyResources(this.textBoxTeamServerNewUserPassRepeat, "textBoxTeamServerNewUserPassRepeat");
            this.textBoxTeamServerNewUserPassRepeat.BackgroundImage = null;
            this.textBoxTeamServerNewUserPassRepeat.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxTeamServerNewUserPassRepeat.Name = "textBoxTeamServerNewUserPassRepeat";
            this.textBoxTeamServerNewUserPassRepeat.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // textBoxTeamServerNewUserPass
            // 
            this.textBoxTeamServerNewUserPass.AccessibleDescription = null;
            this.textBoxTeamServerNewUserPass.AccessibleName = null;
            resources.ApplyResources(this.textBoxTeamServerNewUserPass, "textBoxTeamServerNewUserPass");
            this.textBoxTeamServerNewUserPass.BackgroundImage = null;
            this.textBoxTeamServerNewUserPass.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxTeamServerNewUserPass.Name = "textBoxTeamServerNewUserPass";
            this.textBoxTeamServerNewUserPass.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // textBoxTeamServerNewUserLogin
            // 
            this.textBoxTeamServerNewUserLogin.AccessibleDescription = null;
            this.textBoxTeamServerNewUserLogin.AccessibleName = null;
            resources.ApplyResources(this.textBoxTeamServerNewUserLogin, "textBoxTeamServerNewUserLogin");
            this.textBoxTeamServerNewUserLogin.BackgroundImage = null;
            this.textBoxTeamServerNewUserLogin.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxTeamServerNewUserLogin.Name = "textBoxTeamServerNewUserLogin";
            this.textBoxTeamServerNewUserLogin.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // textBoxTeamServerNewUserName
            // 
            this.textBoxTeamServerNewUserName.AccessibleDescription = null;
            this.textBoxTeamServerNewUserName.AccessibleName = null;
            resources.ApplyResources(this.textBoxTeamServerNewUserName, "textBoxTeamServerNewUserName");
            this.textBoxTeamServerNewUserName.BackgroundImage = null;
            this.textBoxTeamServerNewUserName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxTeamServerNewUserName.Name = "textBoxTeamServerNewUserName";
            this.textBoxTeamServerNewUserName.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // pictureBoxTeamServerNewUser
            // 
            this.pictureBoxTeamServerNewUser.AccessibleDescription = null;
            this.pictureBoxTeamServerNewUser.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTeamServerNewUser, "pictureBoxTeamServerNewUser");
            this.pictureBoxTeamServerNewUser.BackgroundImage = null;
            this.pictureBoxTeamServerNewUser.Font = null;
            this.pictureBoxTeamServerNewUser.ImageLocation = null;
            this.pictureBoxTeamServerNewUser.Name = "pictureBoxTeamServerNewUser";
            this.pictureBoxTeamServerNewUser.TabStop = false;
            this.pictureBoxTeamServerNewUser.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxTeamServerNewUser.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonTeamServerNewUserPrev
            // 
            this.buttonTeamServerNewUserPrev.AccessibleDescription = null;
            this.buttonTeamServerNewUserPrev.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamServerNewUserPrev, "buttonTeamServerNewUserPrev");
            this.buttonTeamServerNewUserPrev.BackgroundImage = null;
            this.buttonTeamServerNewUserPrev.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonTeamServerNewUserPrev.Font = null;
            this.buttonTeamServerNewUserPrev.Name = "buttonTeamServerNewUserPrev";
            this.buttonTeamServerNewUserPrev.UseVisualStyleBackColor = true;
            // 
            // buttonTeamServerNewUserNext
            // 
            this.buttonTeamServerNewUserNext.AccessibleDescription = null;
            this.buttonTeamServerNewUserNext.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamServerNewUserNext, "buttonTeamServerNewUserNext");
            this.buttonTeamServerNewUserNext.BackgroundImage = null;
            this.buttonTeamServerNewUserNext.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonTeamServerNewUserNext.Font = null;
            this.buttonTeamServerNewUserNext.Name = "buttonTeamServerNewUserNext";
            this.buttonTeamServerNewUserNext.UseVisualStyleBackColor = true;
            // 
            // panelTeamServerLogin
            // 
            this.panelTeamServerLogin.AccessibleDescription = null;
            this.panelTeamServerLogin.AccessibleName = null;
            resources.ApplyResources(this.panelTeamServerLogin, "panelTeamServerLogin");
            this.panelTeamServerLogin.BackgroundImage = null;
            this.panelTeamServerLogin.Controls.Add(this.labelTeamServerLoginSuccessMsg);
            this.panelTeamServerLogin.Controls.Add(this.pictureBoxTeamServerLogin);
            this.panelTeamServerLogin.Controls.Add(this.buttonTeamServerLogin);
            this.panelTeamServerLogin.Font = null;
            this.panelTeamServerLogin.Name = "panelTeamServerLogin";
            // 
            // labelTeamServerLoginSuccessMsg
            // 
            this.labelTeamServerLoginSuccessMsg.AccessibleDescription = null;
            this.labelTeamServerLoginSuccessMsg.AccessibleName = null;
            resources.ApplyResources(this.labelTeamServerLoginSuccessMsg, "labelTeamServerLoginSuccessMsg");
            this.labelTeamServerLoginSuccessMsg.BackColor = System.Drawing.Color.White;
            this.labelTeamServerLoginSuccessMsg.MinimumSize = new System.Drawing.Size(287, 102);
            this.labelTeamServerLoginSuccessMsg.Name = "labelTeamServerLoginSuccessMsg";
            // 
            // pictureBoxTeamServerLogin
            // 
            this.pictureBoxTeamServerLogin.AccessibleDescription = null;
            this.pictureBoxTeamServerLogin.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTeamServerLogin, "pictureBoxTeamServerLogin");
            this.pictureBoxTeamServerLogin.BackgroundImage = null;
            this.pictureBoxTeamServerLogin.Font = null;
            this.pictureBoxTeamServerLogin.ImageLocation = null;
            this.pictureBoxTeamServerLogin.Name = "pictureBoxTeamServerLogin";
            this.pictureBoxTeamServerLogin.TabStop = false;
            this.pictureBoxTeamServerLogin.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxTeamServerLogin.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonTeamServerLogin
            // 
            this.buttonTeamServerLogin.AccessibleDescription = null;
            this.buttonTeamServerLogin.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamServerLogin, "buttonTeamServerLogin");
            this.buttonTeamServerLogin.BackgroundImage = null;
            this.buttonTeamServerLogin.Font = null;
            this.buttonTeamServerLogin.Name = "buttonTeamServerLogin";
            this.buttonTeamServerLogin.UseVisualStyleBackColor = true;
            // 
            // panelTeamClientVerify
            // 
            this.panelTeamClientVerify.AccessibleDescription = null;
            this.panelTeamClientVerify.AccessibleName = null;
            resources.ApplyResources(this.panelTeamClientVerify, "panelTeamClientVerify");
            this.panelTeamClientVerify.BackgroundImage = null;
            this.panelTeamClientVerify.Controls.Add(this.pictureBoxTeamClientVerify);
            this.panelTeamClientVerify.Controls.Add(this.buttonTeamClientVerifyNext);
            this.panelTeamClientVerify.Controls.Add(this.buttonTeamClientVerifyPref);
            this.panelTeamClientVerify.Font = null;
            this.panelTeamClientVerify.Name = "panelTeamClientVerify";
            // 
            // pictureBoxTeamClientVerify
            // 
            this.pictureBoxTeamClientVerify.AccessibleDescription = null;
            this.pictureBoxTeamClientVerify.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTeamClientVerify, "pictureBoxTeamClientVerify");
            this.pictureBoxTeamClientVerify.BackgroundImage = null;
            this.pictureBoxTeamClientVerify.Font = null;
            this.pictureBoxTeamClientVerify.ImageLocation = null;
            this.pictureBoxTeamClientVerify.Name = "pictureBoxTeamClientVerify";
            this.pictureBoxTeamClientVerify.TabStop = false;
            this.pictureBoxTeamClientVerify.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxTeamClientVerify.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonTeamClientVerifyNext
            // 
            this.buttonTeamClientVerifyNext.AccessibleDescription = null;
            this.buttonTeamClientVerifyNext.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamClientVerifyNext, "buttonTeamClientVerifyNext");
            this.buttonTeamClientVerifyNext.BackgroundImage = null;
            this.buttonTeamClientVerifyNext.Font = null;
            this.buttonTeamClientVerifyNext.Name = "buttonTeamClientVerifyNext";
            this.buttonTeamClientVerifyNext.UseVisualStyleBackColor = true;
            // 
            // buttonTeamClientVerifyPref
            // 
            this.buttonTeamClientVerifyPref.AccessibleDescription = null;
            this.buttonTeamClientVerifyPref.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamClientVerifyPref, "buttonTeamClientVerifyPref");
            this.buttonTeamClientVerifyPref.BackgroundImage = null;
            this.buttonTeamClientVerifyPref.Font = null;
            this.buttonTeamClientVerifyPref.Name = "buttonTeamClientVerifyPref";
            this.buttonTeamClientVerifyPref.UseVisualStyleBackColor = true;
            // 
            // panelTeamClientServerData
            // 
            this.panelTeamClientServerData.AccessibleDescription = null;
            this.panelTeamClientServerData.AccessibleName = null;
            resources.ApplyResources(this.panelTeamClientServerData, "panelTeamClientServerData");
            this.panelTeamClientServerData.BackgroundImage = null;
            this.panelTeamClientServerData.Controls.Add(this.textBoxTeamClientServerDataNetPass);
            this.panelTeamClientServerData.Controls.Add(this.textBoxTeamClientServerDataPort);
            this.panelTeamClientServerData.Controls.Add(this.textBoxTeamClientServerDataHost);
            this.panelTeamClientServerData.Controls.Add(this.pictureBoxTeamClientServerData);
            this.panelTeamClientServerData.Controls.Add(this.buttonTeamClientServerDataNext);
            this.panelTeamClientServerData.Controls.Add(this.buttonTeamClientServerDataPrev);
            this.panelTeamClientServerData.Font = null;
            this.panelTeamClientServerData.Name = "panelTeamClientServerData";
            // 
            // textBoxTeamClientServerDataNetPass
            // 
            this.textBoxTeamClientServerDataNetPass.AccessibleDescription = null;
            this.textBoxTeamClientServerDataNetPass.AccessibleName = null;
            resources.ApplyResources(this.textBoxTeamClientServerDataNetPass, "textBoxTeamClientServerDataNetPass");
            this.textBoxTeamClientServerDataNetPass.BackgroundImage = null;
            this.textBoxTeamClientServerDataNetPass.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxTeamClientServerDataNetPass.Name = "textBoxTeamClientServerDataNetPass";
            this.textBoxTeamClientServerDataNetPass.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // textBoxTeamClientServerDataPort
            // 
            this.textBoxTeamClientServerDataPort.AccessibleDescription = null;
            this.textBoxTeamClientServerDataPort.AccessibleName = null;
            resources.ApplyResources(this.textBoxTeamClientServerDataPort, "textBoxTeamClientServerDataPort");
            this.textBoxTeamClientServerDataPort.BackgroundImage = null;
            this.textBoxTeamClientServerDataPort.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxTeamClientServerDataPort.Name = "textBoxTeamClientServerDataPort";
            this.textBoxTeamClientServerDataPort.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // textBoxTeamClientServerDataHost
            // 
            this.textBoxTeamClientServerDataHost.AccessibleDescription = null;
            this.textBoxTeamClientServerDataHost.AccessibleName = null;
            resources.ApplyResources(this.textBoxTeamClientServerDataHost, "textBoxTeamClientServerDataHost");
            this.textBoxTeamClientServerDataHost.BackgroundImage = null;
            this.textBoxTeamClientServerDataHost.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxTeamClientServerDataHost.Name = "textBoxTeamClientServerDataHost";
            this.textBoxTeamClientServerDataHost.TextChanged += new System.EventHandler(this.ResetErrorProvider);
            // 
            // pictureBoxTeamClientServerData
            // 
            this.pictureBoxTeamClientServerData.AccessibleDescription = null;
            this.pictureBoxTeamClientServerData.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTeamClientServerData, "pictureBoxTeamClientServerData");
            this.pictureBoxTeamClientServerData.BackgroundImage = null;
            this.pictureBoxTeamClientServerData.Font = null;
            this.pictureBoxTeamClientServerData.ImageLocation = null;
            this.pictureBoxTeamClientServerData.Name = "pictureBoxTeamClientServerData";
            this.pictureBoxTeamClientServerData.TabStop = false;
            this.pictureBoxTeamClientServerData.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxTeamClientServerData.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonTeamClientServerDataNext
            // 
            this.buttonTeamClientServerDataNext.AccessibleDescription = null;
            this.buttonTeamClientServerDataNext.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamClientServerDataNext, "buttonTeamClientServerDataNext");
            this.buttonTeamClientServerDataNext.BackgroundImage = null;
            this.buttonTeamClientServerDataNext.Font = null;
            this.buttonTeamClientServerDataNext.Name = "buttonTeamClientServerDataNext";
            this.buttonTeamClientServerDataNext.UseVisualStyleBackColor = true;
            // 
            // buttonTeamClientServerDataPrev
            // 
            this.buttonTeamClientServerDataPrev.AccessibleDescription = null;
            this.buttonTeamClientServerDataPrev.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamClientServerDataPrev, "buttonTeamClientServerDataPrev");
            this.buttonTeamClientServerDataPrev.BackgroundImage = null;
            this.buttonTeamClientServerDataPrev.Font = null;
            this.buttonTeamClientServerDataPrev.Name = "buttonTeamClientServerDataPrev";
            this.buttonTeamClientServerDataPrev.UseVisualStyleBackColor = true;
            // 
            // panelTeamClientConnect
            // 
            this.panelTeamClientConnect.AccessibleDescription = null;
            this.panelTeamClientConnect.AccessibleName = null;
            resources.ApplyResources(this.panelTeamClientConnect, "panelTeamClientConnect");
            this.panelTeamClientConnect.BackgroundImage = null;
            this.panelTeamClientConnect.Controls.Add(this.buttonTeamClientConnectNext);
            this.panelTeamClientConnect.Controls.Add(this.labelTeamClientConnectWaitMsg);
            this.panelTeamClientConnect.Controls.Add(this.labelTeamClientConnectUserAccounts);
            this.panelTeamClientConnect.Controls.Add(this.labelTeamClientConnectSyncState);
            this.panelTeamClientConnect.Controls.Add(this.labelTeamClientConnectNetState);
            this.panelTeamClientConnect.Controls.Add(this.label11);
            this.panelTeamClientConnect.Controls.Add(this.label12);
            this.panelTeamClientConnect.Controls.Add(this.label13);
            this.panelTeamClientConnect.Controls.Add(this.pictureBoxTeamClientConnectWait);
            this.panelTeamClientConnect.Controls.Add(this.pictureBoxTeamClientConnectOk3);
            this.panelTeamClientConnect.Controls.Add(this.pictureBoxTeamClientConnectOk2);
            this.panelTeamClientConnect.Controls.Add(this.pictureBoxTeamClientConnectOk1);
            this.panelTeamClientConnect.Controls.Add(this.pictureBoxTeamClientConnect);
            this.panelTeamClientConnect.Controls.Add(this.buttonTeamClientConnectPrev);
            this.panelTeamClientConnect.Font = null;
            this.panelTeamClientConnect.Name = "panelTeamClientConnect";
            // 
            // buttonTeamClientConnectNext
            // 
            this.buttonTeamClientConnectNext.AccessibleDescription = null;
            this.buttonTeamClientConnectNext.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamClientConnectNext, "buttonTeamClientConnectNext");
            this.buttonTeamClientConnectNext.BackColor = System.Drawing.Color.White;
            this.buttonTeamClientConnectNext.BackgroundImage = null;
            this.buttonTeamClientConnectNext.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonTeamClientConnectNext.FlatAppearance.BorderSize = 0;
            this.buttonTeamClientConnectNext.Font = null;
            this.buttonTeamClientConnectNext.Name = "buttonTeamClientConnectNext";
            this.buttonTeamClientConnectNext.UseVisualStyleBackColor = false;
            this.buttonTeamClientConnectNext.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            // 
            // labelTeamClientConnectWaitMsg
            // 
            this.labelTeamClientConnectWaitMsg.AccessibleDescription = null;
            this.labelTeamClientConnectWaitMsg.AccessibleName = null;
            resources.ApplyResources(this.labelTeamClientConnectWaitMsg, "labelTeamClientConnectWaitMsg");
            this.labelTeamClientConnectWaitMsg.BackColor = System.Drawing.Color.White;
            this.labelTeamClientConnectWaitMsg.MaximumSize = new System.Drawing.Size(472, 53);
            this.labelTeamClientConnectWaitMsg.Name = "labelTeamClientConnectWaitMsg";
            // 
            // labelTeamClientConnectUserAccounts
            // 
            this.labelTeamClientConnectUserAccounts.AccessibleDescription = null;
            this.labelTeamClientConnectUserAccounts.AccessibleName = null;
            resources.ApplyResources(this.labelTeamClientConnectUserAccounts, "labelTeamClientConnectUserAccounts");
            this.labelTeamClientConnectUserAccounts.BackColor = System.Drawing.Color.White;
            this.labelTeamClientConnectUserAccounts.MaximumSize = new System.Drawing.Size(344, 31);
            this.labelTeamClientConnectUserAccounts.Name = "labelTeamClientConnectUserAccounts";
            // 
            // labelTeamClientConnectSyncState
            // 
            this.labelTeamClientConnectSyncState.AccessibleDescription = null;
            this.labelTeamClientConnectSyncState.AccessibleName = null;
            resources.ApplyResources(this.labelTeamClientConnectSyncState, "labelTeamClientConnectSyncState");
            this.labelTeamClientConnectSyncState.BackColor = System.Drawing.Color.White;
            this.labelTeamClientConnectSyncState.MaximumSize = new System.Drawing.Size(344, 31);
            this.labelTeamClientConnectSyncState.Name = "labelTeamClientConnectSyncState";
            // 
            // labelTeamClientConnectNetState
            // 
            this.labelTeamClientConnectNetState.AccessibleDescription = null;
            this.labelTeamClientConnectNetState.AccessibleName = null;
            resources.ApplyResources(this.labelTeamClientConnectNetState, "labelTeamClientConnectNetState");
            this.labelTeamClientConnectNetState.BackColor = System.Drawing.Color.White;
            this.labelTeamClientConnectNetState.MaximumSize = new System.Drawing.Size(344, 31);
            this.labelTeamClientConnectNetState.Name = "labelTeamClientConnectNetState";
            // 
            // label11
            // 
            this.label11.AccessibleDescription = null;
            this.label11.AccessibleName = null;
            resources.ApplyResources(this.label11, "label11");
            this.label11.BackColor = System.Drawing.Color.White;
            this.label11.Name = "label11";
            // 
            // label12
            // 
            this.label12.AccessibleDescription = null;
            this.label12.AccessibleName = null;
            resources.ApplyResources(this.label12, "label12");
            this.label12.BackColor = System.Drawing.Color.White;
            this.label12.Name = "label12";
            // 
            // label13
            // 
            this.label13.AccessibleDescription = null;
            this.label13.AccessibleName = null;
            resources.ApplyResources(this.label13, "label13");
            this.label13.BackColor = System.Drawing.Color.White;
            this.label13.Name = "label13";
            // 
            // pictureBoxTeamClientConnectWait
            // 
            this.pictureBoxTeamClientConnectWait.AccessibleDescription = null;
            this.pictureBoxTeamClientConnectWait.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTeamClientConnectWait, "pictureBoxTeamClientConnectWait");
            this.pictureBoxTeamClientConnectWait.BackColor = System.Drawing.Color.White;
            this.pictureBoxTeamClientConnectWait.BackgroundImage = null;
            this.pictureBoxTeamClientConnectWait.Font = null;
            this.pictureBoxTeamClientConnectWait.ImageLocation = null;
            this.pictureBoxTeamClientConnectWait.Name = "pictureBoxTeamClientConnectWait";
            this.pictureBoxTeamClientConnectWait.TabStop = false;
            // 
            // pictureBoxTeamClientConnectOk3
            // 
            this.pictureBoxTeamClientConnectOk3.AccessibleDescription = null;
            this.pictureBoxTeamClientConnectOk3.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTeamClientConnectOk3, "pictureBoxTeamClientConnectOk3");
            this.pictureBoxTeamClientConnectOk3.BackColor = System.Drawing.Color.White;
            this.pictureBoxTeamClientConnectOk3.BackgroundImage = null;
            this.pictureBoxTeamClientConnectOk3.Font = null;
            this.pictureBoxTeamClientConnectOk3.ImageLocation = null;
            this.pictureBoxTeamClientConnectOk3.Name = "pictureBoxTeamClientConnectOk3";
            this.pictureBoxTeamClientConnectOk3.TabStop = false;
            // 
            // pictureBoxTeamClientConnectOk2
            // 
            this.pictureBoxTeamClientConnectOk2.AccessibleDescription = null;
            this.pictureBoxTeamClientConnectOk2.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTeamClientConnectOk2, "pictureBoxTeamClientConnectOk2");
            this.pictureBoxTeamClientConnectOk2.BackColor = System.Drawing.Color.White;
            this.pictureBoxTeamClientConnectOk2.BackgroundImage = null;
            this.pictureBoxTeamClientConnectOk2.Font = null;
            this.pictureBoxTeamClientConnectOk2.ImageLocation = null;
            this.pictureBoxTeamClientConnectOk2.Name = "pictureBoxTeamClientConnectOk2";
            this.pictureBoxTeamClientConnectOk2.TabStop = false;
            // 
            // pictureBoxTeamClientConnectOk1
            // 
            this.pictureBoxTeamClientConnectOk1.AccessibleDescription = null;
            this.pictureBoxTeamClientConnectOk1.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTeamClientConnectOk1, "pictureBoxTeamClientConnectOk1");
            this.pictureBoxTeamClientConnectOk1.BackColor = System.Drawing.Color.White;
            this.pictureBoxTeamClientConnectOk1.BackgroundImage = null;
            this.pictureBoxTeamClientConnectOk1.Font = null;
            this.pictureBoxTeamClientConnectOk1.ImageLocation = null;
            this.pictureBoxTeamClientConnectOk1.Name = "pictureBoxTeamClientConnectOk1";
            this.pictureBoxTeamClientConnectOk1.TabStop = false;
            // 
            // pictureBoxTeamClientConnect
            // 
            this.pictureBoxTeamClientConnect.AccessibleDescription = null;
            this.pictureBoxTeamClientConnect.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxTeamClientConnect, "pictureBoxTeamClientConnect");
            this.pictureBoxTeamClientConnect.BackgroundImage = null;
            this.pictureBoxTeamClientConnect.Font = null;
            this.pictureBoxTeamClientConnect.ImageLocation = null;
            this.pictureBoxTeamClientConnect.Name = "pictureBoxTeamClientConnect";
            this.pictureBoxTeamClientConnect.TabStop = false;
            this.pictureBoxTeamClientConnect.Click += new System.EventHandler(this.InvokeMatchingButtonEvent);
            this.pictureBoxTeamClientConnect.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestMouseCursor);
            // 
            // buttonTeamClientConnectPrev
            // 
            this.buttonTeamClientConnectPrev.AccessibleDescription = null;
            this.buttonTeamClientConnectPrev.AccessibleName = null;
            resources.ApplyResources(this.buttonTeamClientConnectPrev, "buttonTeamClientConnectPrev");
            this.buttonTeamClientConnectPrev.BackgroundImage = null;
            this.buttonTeamClientConnectPrev.Font = null;
            this.buttonTeamClientConnectPrev.Name = "buttonTeamClientConnectPrev";
            this.buttonTeamClientConnectPrev.UseVisualStyleBackColor = true;
            // 
            // pictureBoxOnlineHelp
            // 
            this.pictureBoxOnlineHelp.AccessibleDescription = null;
            this.pictureBoxOnlineHelp.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxOnlineHelp, "pictureBoxOnlineHelp");
            this.pictureBoxOnlineHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxOnlineHelp.BackgroundImage = null;
            this.pictureBoxOnlineHelp.Cursor = System.Windows.Forms.Cursors.Help;
            this.pictureBoxOnlineHelp.Font = null;
            this.pictureBoxOnlineHelp.ImageLocation = null;
            this.pictureBoxOnlineHelp.Name = "pictureBoxOnlineHelp";
            this.pictureBoxOnlineHelp.TabStop = false;
            this.pictureBoxOnlineHelp.Click += new System.EventHandler(this.pictureBoxOnlineHelp_Click);
            // 
            // SetuptWizard
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.pictureBoxOnlineHelp);
            this.Controls.Add(this.panelTeamServerWithAccount);
            this.Controls.Add(this.panelInstallType);
            this.Controls.Add(this.panelTeamPeerSelect);
            this.Controls.Add(this.panelTeamClientConnect);
            this.Controls.Add(this.panelTeamClientServerData);
            this.Controls.Add(this.panelTeamClientVerify);
            this.Controls.Add(this.panelTeamServerLogin);
            this.Controls.Add(this.panelTeamServerNewUser);
            this.Controls.Add(this.panelTeamServerStart);
            this.Controls.Add(this.panelTeamServerPort);
            this.Controls.Add(this.panelTeamServerNewNetPass);
            this.Controls.Add(this.panelTeamServerVerify);
            this.Controls.Add(this.panelTeamCSSelect);
            this.Controls.Add(this.panelTeamPeerConnect);
            this.Controls.Add(this.panelTeamPeerEnterNetPass);
            this.Controls.Add(this.panelTeamPeerLogin);
            this.Controls.Add(this.panelTeamPeerNewUser);
            this.Controls.Add(this.panelTeamPeerNewNetPass);
            this.Controls.Add(this.panelTeamNetType);
            this.Controls.Add(this.panelSingleUserSyncConnect);
            this.Controls.Add(this.panelSingleUserSyncEnterNetPass);
            this.Controls.Add(this.panelSingleUserSyncLogin);
            this.Controls.Add(this.panelSingleUserSyncNewUser);
            this.Controls.Add(this.panelSingleUserSyncNewNetPass);
            this.Controls.Add(this.panelSingleUserSyncSelect);
            this.Controls.Add(this.panelSingleUserNoSyncLogin);
            this.Controls.Add(this.panelSingleUserNoSyncNewUser);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "SetuptWizard";
            this.Load += new System.EventHandler(this.SetuptWizard_Load);
            this.panelInstallType.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInstallType)).EndInit();
            this.panelSingleUserNoSyncNewUser.ResumeLayout(false);
            this.panelSingleUserNoSyncNewUser.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSingleUserNoSyncNewUser)).EndInit();
            this.panelSingleUserNoSyncLogin.ResumeLayout(false);
            this.panelSingleUserNoSyncLogin.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSingleUserNoSyncLogin)).EndInit();
            this.panelSingleUserSyncSelect.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSingleUserSyncSelect)).EndInit();
            this.panelSingleUserSyncNewNetPass.ResumeLayout(false);
            this.panelSingleUserSyncNewNetPass.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSingleUserSyncNewNetPass)).EndInit();
            this.panelSingleUserSyncNewUser.ResumeLayout(false);
            this.panelSingleUserSyncNewUser.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSingleUserSyncNewUser)).EndInit();
            this.panelSingleUserSyncLogin.ResumeLayout(false);
            this.panelSingleUserSyncLogin.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSingleUserSyncLogin)).EndInit();
            this.panelSingleUserSyncEnterNetPass.ResumeLayout(false);
            this.panelSingleUserSyncEnterNetPass.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSingleUserSyncEnterNetPass)).EndInit();
            this.panelSingleUserSyncConnect.ResumeLayout(false);
            this.panelSingleUserSyncConnect.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSingleUserSyncConnectOk3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSingleUserSyncConnectOk2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSingleUserSyncConnectOk1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSingleUserSyncConnectUserCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSingleUserSyncConnect)).EndInit();
            this.panelTeamNetType.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamNetType)).EndInit();
            this.panelTeamPeerSelect.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamPeerSelect)).EndInit();
            this.panelTeamPeerNewNetPass.ResumeLayout(false);
            this.panelTeamPeerNewNetPass.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamPeerNewNetPass)).EndInit();
            this.panelTeamPeerNewUser.ResumeLayout(false);
            this.panelTeamPeerNewUser.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxlTeamPeerNewUser)).EndInit();
            this.panelTeamPeerLogin.ResumeLayout(false);
            this.panelTeamPeerLogin.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamPeerLogin)).EndInit();
            this.panelTeamPeerEnterNetPass.ResumeLayout(false);
            this.panelTeamPeerEnterNetPass.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamPeerEnterNetPass)).EndInit();
            this.panelTeamPeerConnect.ResumeLayout(false);
            this.panelTeamPeerConnect.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamPeerConnectWait)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamPeerConnectOk3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamPeerConnectOk2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamPeerConnectOk1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamPeerConnect)).EndInit();
            this.panelTeamCSSelect.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamCSSelect)).EndInit();
            this.panelTeamServerVerify.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamServerVerify)).EndInit();
            this.panelTeamServerNewNetPass.ResumeLayout(false);
            this.panelTeamServerNewNetPass.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamServerNewNetPass)).EndInit();
            this.panelTeamServerPort.ResumeLayout(false);
            this.panelTeamServerPort.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamServerPort)).EndInit();
            this.panelTeamServerWithAccount.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamServerWithAccount)).EndInit();
            this.panelTeamServerStart.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamServerStart)).EndInit();
            this.panelTeamServerNewUser.ResumeLayout(false);
            this.panelTeamServerNewUser.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamServerNewUser)).EndInit();
            this.panelTeamServerLogin.ResumeLayout(false);
            this.panelTeamServerLogin.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamServerLogin)).EndInit();
            this.panelTeamClientVerify.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamClientVerify)).EndInit();
            this.panelTeamClientServerData.ResumeLayout(false);
            this.panelTeamClientServerData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamClientServerData)).EndInit();
            this.panelTeamClientConnect.ResumeLayout(false);
            this.panelTeamClientConnect.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamClientConnectWait)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamClientConnectOk3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamClientConnectOk2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamClientConnectOk1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeamClientConnect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOnlineHelp)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
