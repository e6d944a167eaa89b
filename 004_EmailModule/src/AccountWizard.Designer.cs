namespace EmailModule
{
    partial class AccountWizard
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountWizard));
            DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule conditionValidationRule1 = new DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule();
            DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule conditionValidationRule2 = new DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule();
            DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule conditionValidationRule3 = new DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule();
            DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule conditionValidationRule4 = new DevExpress.XtraEditors.DXErrorProvider.ConditionValidationRule();
            this.wizardControl1 = new DevExpress.XtraWizard.WizardControl();
            this.welcomeWizardPage1 = new DevExpress.XtraWizard.WelcomeWizardPage();
            this.pcWelcome = new DevExpress.XtraEditors.PanelControl();
            this.lblWelcome = new DevExpress.XtraEditors.LabelControl();
            this.wpAccountInfo = new DevExpress.XtraWizard.WizardPage();
            this.pcAccountInfo = new DevExpress.XtraEditors.PanelControl();
            this.lblAccName = new DevExpress.XtraEditors.LabelControl();
            this.tbAccName = new DevExpress.XtraEditors.TextEdit();
            this.lblExAccName = new DevExpress.XtraEditors.LabelControl();
            this.lblUserName = new DevExpress.XtraEditors.LabelControl();
            this.lblExAddress = new DevExpress.XtraEditors.LabelControl();
            this.tbOwnerName = new DevExpress.XtraEditors.TextEdit();
            this.tbMailAddress = new DevExpress.XtraEditors.TextEdit();
            this.lblExOwner = new DevExpress.XtraEditors.LabelControl();
            this.lblMailAddress = new DevExpress.XtraEditors.LabelControl();
            this.wpCompleted = new DevExpress.XtraWizard.CompletionWizardPage();
            this.pcFinish = new DevExpress.XtraEditors.PanelControl();
            this.lblFinish = new DevExpress.XtraEditors.LabelControl();
            this.wpInboxSettings = new DevExpress.XtraWizard.WizardPage();
            this.pcInbox = new DevExpress.XtraEditors.PanelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.radioGroupType = new DevExpress.XtraEditors.RadioGroup();
            this.lblPopServer = new DevExpress.XtraEditors.LabelControl();
            this.tbInboxServer = new DevExpress.XtraEditors.TextEdit();
            this.lblTestingInbox = new DevExpress.XtraEditors.LabelControl();
            this.lblPopPort = new DevExpress.XtraEditors.LabelControl();
            this.chkLeave = new System.Windows.Forms.CheckBox();
            this.tbInboxPass = new DevExpress.XtraEditors.TextEdit();
            this.chkInboxSecure = new DevExpress.XtraEditors.CheckEdit();
            this.lblPopPass = new DevExpress.XtraEditors.LabelControl();
            this.tbInboxPort = new DevExpress.XtraEditors.TextEdit();
            this.lblExPopServer = new DevExpress.XtraEditors.LabelControl();
            this.tbInboxUser = new DevExpress.XtraEditors.TextEdit();
            this.lblPopUser = new DevExpress.XtraEditors.LabelControl();
            this.wpOutboxSettings = new DevExpress.XtraWizard.WizardPage();
            this.pcOutbox = new DevExpress.XtraEditors.PanelControl();
            this.rgSmtpAuth = new DevExpress.XtraEditors.RadioGroup();
            this.lblSmtpServer = new DevExpress.XtraEditors.LabelControl();
            this.tbSmtpServer = new DevExpress.XtraEditors.TextEdit();
            this.lblTestingSmtp = new DevExpress.XtraEditors.LabelControl();
            this.lblSmtpPort = new DevExpress.XtraEditors.LabelControl();
            this.tbSmtpPass = new DevExpress.XtraEditors.TextEdit();
            this.tbSmtpPort = new DevExpress.XtraEditors.TextEdit();
            this.lblSmtpPass = new DevExpress.XtraEditors.LabelControl();
            this.lblExSmtpServer = new DevExpress.XtraEditors.LabelControl();
            this.tbSmtpUser = new DevExpress.XtraEditors.TextEdit();
            this.chkSmtpNeedsAuth = new DevExpress.XtraEditors.CheckEdit();
            this.lblSmtpUser = new DevExpress.XtraEditors.LabelControl();
            this.chkSmtpSecure = new DevExpress.XtraEditors.CheckEdit();
            this.wpSignature = new DevExpress.XtraWizard.WizardPage();
            this.pcSig = new DevExpress.XtraEditors.PanelControl();
            this.btManageSigs = new DevExpress.XtraEditors.SimpleButton();
            this.lblFwdSig = new DevExpress.XtraEditors.LabelControl();
            this.lblReplySig = new DevExpress.XtraEditors.LabelControl();
            this.lblSigNew = new DevExpress.XtraEditors.LabelControl();
            this.comboFwdSig = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboReplySig = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboNewSig = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblUseSig = new DevExpress.XtraEditors.LabelControl();
            this.wpImapSettings = new DevExpress.XtraWizard.WizardPage();
            this.pcImapSettings = new DevExpress.XtraEditors.PanelControl();
            this.btChangeInbox = new DevExpress.XtraEditors.SimpleButton();
            this.lblInboxPath = new DevExpress.XtraEditors.LabelControl();
            this.lblInboxFolder = new DevExpress.XtraEditors.LabelControl();
            this.btChangeDraft = new DevExpress.XtraEditors.SimpleButton();
            this.lblFolderPaths = new DevExpress.XtraEditors.LabelControl();
            this.lblTrashFolderPath = new DevExpress.XtraEditors.LabelControl();
            this.btChangeSent = new DevExpress.XtraEditors.SimpleButton();
            this.lblSentFolderPath = new DevExpress.XtraEditors.LabelControl();
            this.lblUseImapFolders = new DevExpress.XtraEditors.LabelControl();
            this.lblDraftFolderPath = new DevExpress.XtraEditors.LabelControl();
            this.btChangeTrash = new DevExpress.XtraEditors.SimpleButton();
            this.lblTrashFolder = new DevExpress.XtraEditors.LabelControl();
            this.chkUsedrafts = new DevExpress.XtraEditors.CheckEdit();
            this.lblSentFolder = new DevExpress.XtraEditors.LabelControl();
            this.chkUseSent = new DevExpress.XtraEditors.CheckEdit();
            this.lblDraftFolder = new DevExpress.XtraEditors.LabelControl();
            this.dxValidationProvider1 = new DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider(this.components);
            this.dxValidationProvider2 = new DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider(this.components);
            this.dxValidationProvider3 = new DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider(this.components);
            this.richEditBarController1 = new DevExpress.XtraRichEdit.UI.RichEditBarController();
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).BeginInit();
            this.wizardControl1.SuspendLayout();
            this.welcomeWizardPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcWelcome)).BeginInit();
            this.pcWelcome.SuspendLayout();
            this.wpAccountInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcAccountInfo)).BeginInit();
            this.pcAccountInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbAccName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbOwnerName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbMailAddress.Properties)).BeginInit();
            this.wpCompleted.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcFinish)).BeginInit();
            this.pcFinish.SuspendLayout();
            this.wpInboxSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcInbox)).BeginInit();
            this.pcInbox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbInboxServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbInboxPass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkInboxSecure.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbInboxPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbInboxUser.Properties)).BeginInit();
            this.wpOutboxSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcOutbox)).BeginInit();
            this.pcOutbox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rgSmtpAuth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSmtpServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSmtpPass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSmtpPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSmtpUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSmtpNeedsAuth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSmtpSecure.Properties)).BeginInit();
            this.wpSignature.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcSig)).BeginInit();
            this.pcSig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboFwdSig.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboReplySig.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboNewSig.Properties)).BeginInit();
            this.wpImapSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pcImapSettings)).BeginInit();
            this.pcImapSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkUsedrafts.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseSent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxValidationProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxValidationProvider2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxValidationProvider3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.richEditBarController1)).BeginInit();
            this.SuspendLayout();
            // 
            // wizardControl1
            // 
            resources.ApplyResources(this.wizardControl1, "wizardControl1");
            this.wizardControl1.Controls.Add(this.welcomeWizardPage1);
            this.wizardControl1.Controls.Add(this.wpAccountInfo);
            this.wizardControl1.Controls.Add(this.wpCompleted);
            this.wizardControl1.Controls.Add(this.wpInboxSettings);
            this.wizardControl1.Controls.Add(this.wpOutboxSettings);
            this.wizardControl1.Controls.Add(this.wpSignature);
            this.wizardControl1.Controls.Add(this.wpImapSettings);
            this.wizardControl1.Name = "wizardControl1";
            this.wizardControl1.Pages.AddRange(new DevExpress.XtraWizard.BaseWizardPage[] {
            this.welcomeWizardPage1,
            this.wpAccountInfo,
            this.wpInboxSettings,
            this.wpOutboxSettings,
            this.wpSignature,
            this.wpImapSettings,
            this.wpCompleted});
            this.wizardControl1.WizardStyle = DevExpress.XtraWizard.WizardStyle.WizardAero;
            this.wizardControl1.SelectedPageChanging += new DevExpress.XtraWizard.WizardPageChangingEventHandler(this.wizardControl1_SelectedPageChanging);
            this.wizardControl1.FinishClick += new System.ComponentModel.CancelEventHandler(this.wizardControl1_FinishClick);
            this.wizardControl1.NextClick += new DevExpress.XtraWizard.WizardCommandButtonClickEventHandler(this.wizardControl1_NextClick);
            // 
            // welcomeWizardPage1
            // 
            resources.ApplyResources(this.welcomeWizardPage1, "welcomeWizardPage1");
            this.welcomeWizardPage1.Controls.Add(this.pcWelcome);
            this.welcomeWizardPage1.Name = "welcomeWizardPage1";
            // 
            // pcWelcome
            // 
            resources.ApplyResources(this.pcWelcome, "pcWelcome");
            this.pcWelcome.Controls.Add(this.lblWelcome);
            this.pcWelcome.Name = "pcWelcome";
            // 
            // lblWelcome
            // 
            resources.ApplyResources(this.lblWelcome, "lblWelcome");
            this.lblWelcome.Name = "lblWelcome";
            // 
            // wpAccountInfo
            // 
            resources.ApplyResources(this.wpAccountInfo, "wpAccountInfo");
            this.wpAccountInfo.Controls.Add(this.pcAccountInfo);
            this.wpAccountInfo.Name = "wpAccountInfo";
            this.wpAccountInfo.PageValidating += new DevExpress.XtraWizard.WizardPageValidatingEventHandler(this.wizardPage1_PageValidating);
            // 
            // pcAccountInfo
            // 
            resources.ApplyResources(this.pcAccountInfo, "pcAccountInfo");
            this.pcAccountInfo.Controls.Add(this.lblAccName);
            this.pcAccountInfo.Controls.Add(this.tbAccName);
            this.pcAccountInfo.Controls.Add(this.lblExAccName);
            this.pcAccountInfo.Controls.Add(this.lblUserName);
            this.pcAccountInfo.Controls.Add(this.lblExAddress);
            this.pcAccountInfo.Controls.Add(this.tbOwnerName);
            this.pcAccountInfo.Controls.Add(this.tbMailAddress);
            this.pcAccountInfo.Controls.Add(this.lblExOwner);
            this.pcAccountInfo.Controls.Add(this.lblMailAddress);
            this.pcAccountInfo.Name = "pcAccountInfo";
            // 
            // lblAccName
            // 
            resources.ApplyResources(this.lblAccName, "lblAccName");
            this.lblAccName.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblAccName.Appearance.Options.UseFont = true;
            this.lblAccName.Name = "lblAccName";
            // 
            // tbAccName
            // 
            resources.ApplyResources(this.tbAccName, "tbAccName");
            this.tbAccName.Name = "tbAccName";
            this.tbAccName.Properties.AccessibleDescription = resources.GetString("tbAccName.Properties.AccessibleDescription");
            this.tbAccName.Properties.AccessibleName = resources.GetString("tbAccName.Properties.AccessibleName");
            this.tbAccName.Properties.AutoHeight = ((bool)(resources.GetObject("tbAccName.Properties.AutoHeight")));
            this.tbAccName.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("tbAccName.Properties.Mask.AutoComplete")));
            this.tbAccName.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("tbAccName.Properties.Mask.BeepOnError")));
            this.tbAccName.Properties.Mask.EditMask = resources.GetString("tbAccName.Properties.Mask.EditMask");
            this.tbAccName.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("tbAccName.Properties.Mask.IgnoreMaskBlank")));
            this.tbAccName.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("tbAccName.Properties.Mask.MaskType")));
            this.tbAccName.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("tbAccName.Properties.Mask.PlaceHolder")));
            this.tbAccName.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("tbAccName.Properties.Mask.SaveLiteral")));
            this.tbAccName.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("tbAccName.Properties.Mask.ShowPlaceHolders")));
            this.tbAccName.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("tbAccName.Properties.Mask.UseMaskAsDisplayFormat")));
            this.tbAccName.Properties.NullValuePrompt = resources.GetString("tbAccName.Properties.NullValuePrompt");
            conditionValidationRule1.ConditionOperator = DevExpress.XtraEditors.DXErrorProvider.ConditionOperator.IsNotBlank;
            resources.ApplyResources(conditionValidationRule1, "conditionValidationRule1");
            this.dxValidationProvider1.SetValidationRule(this.tbAccName, conditionValidationRule1);
            // 
            // lblExAccName
            // 
            resources.ApplyResources(this.lblExAccName, "lblExAccName");
            this.lblExAccName.Name = "lblExAccName";
            // 
            // lblUserName
            // 
            resources.ApplyResources(this.lblUserName, "lblUserName");
            this.lblUserName.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblUserName.Appearance.Options.UseFont = true;
            this.lblUserName.Name = "lblUserName";
            // 
            // lblExAddress
            // 
            resources.ApplyResources(this.lblExAddress, "lblExAddress");
            this.lblExAddress.Name = "lblExAddress";
            // 
            // tbOwnerName
            // 
            resources.ApplyResources(this.tbOwnerName, "tbOwnerName");
            this.tbOwnerName.Name = "tbOwnerName";
            this.tbOwnerName.Properties.AccessibleDescription = resources.GetString("tbOwnerName.Properties.AccessibleDescription");
            this.tbOwnerName.Properties.AccessibleName = resources.GetString("tbOwnerName.Properties.AccessibleName");
            this.tbOwnerName.Properties.AutoHeight = ((bool)(resources.GetObject("tbOwnerName.Properties.AutoHeight")));
            this.tbOwnerName.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("tbOwnerName.Properties.Mask.AutoComplete")));
            this.tbOwnerName.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("tbOwnerName.Properties.Mask.BeepOnError")));
            this.tbOwnerName.Properties.Mask.EditMask = resources.GetString("tbOwnerName.Properties.Mask.EditMask");
            this.tbOwnerName.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("tbOwnerName.Properties.Mask.IgnoreMaskBlank")));
            this.tbOwnerName.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("tbOwnerName.Properties.Mask.MaskType")));
            this.tbOwnerName.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("tbOwnerName.Properties.Mask.PlaceHolder")));
            this.tbOwnerName.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("tbOwnerName.Properties.Mask.SaveLiteral")));
            this.tbOwnerName.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("tbOwnerName.Properties.Mask.ShowPlaceHolders")));
            this.tbOwnerName.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("tbOwnerName.Properties.Mask.UseMaskAsDisplayFormat")));
            this.tbOwnerName.Properties.NullValuePrompt = resources.GetString("tbOwnerName.Properties.NullValuePrompt");
            conditionValidationRule2.ConditionOperator = DevExpress.XtraEditors.DXErrorProvider.ConditionOperator.IsNotBlank;
            resources.ApplyResources(conditionValidationRule2, "conditionValidationRule2");
            this.dxValidationProvider1.SetValidationRule(this.tbOwnerName, conditionValidationRule2);
            // 
            // tbMailAddress
            // 
            resources.ApplyResources(this.tbMailAddress, "tbMailAddress");
            this.tbMailAddress.Name = "tbMailAddress";
            this.tbMailAddress.Properties.AccessibleDescription = resources.GetString("tbMailAddress.Properties.AccessibleDescription");
            this.tbMailAddress.Properties.AccessibleName = resources.GetString("tbMailAddress.Properties.AccessibleName");
            this.tbMailAddress.Properties.AutoHeight = ((bool)(resources.GetObject("tbMailAddress.Properties.AutoHeight")));
            this.tbMailAddress.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("tbMailAddress.Properties.Mask.AutoComplete")));
            this.tbMailAddress.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("tbMailAddress.Properties.Mask.BeepOnError")));
            this.tbMailAddress.Properties.Mask.EditMask = resources.GetString("tbMailAddress.Properties.Mask.EditMask");
            this.tbMailAddress.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("tbMailAddress.Properties.Mask.IgnoreMaskBlank")));
            this.tbMailAddress.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("tbMailAddress.Properties.Mask.MaskType")));
            this.tbMailAddress.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("tbMailAddress.Properties.Mask.PlaceHolder")));
            this.tbMailAddress.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("tbMailAddress.Properties.Mask.SaveLiteral")));
            this.tbMailAddress.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("tbMailAddress.Properties.Mask.ShowPlaceHolders")));
            this.tbMailAddress.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("tbMailAddress.Properties.Mask.UseMaskAsDisplayFormat")));
            this.tbMailAddress.Properties.NullValuePrompt = resources.GetString("tbMailAddress.Properties.NullValuePrompt");
            // 
            // lblExOwner
            // 
            resources.ApplyResources(this.lblExOwner, "lblExOwner");
            this.lblExOwner.Name = "lblExOwner";
            // 
            // lblMailAddress
            // 
            resources.ApplyResources(this.lblMailAddress, "lblMailAddress");
            this.lblMailAddress.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblMailAddress.Appearance.Options.UseFont = true;
            this.lblMailAddress.Name = "lblMailAddress";
            // 
            // wpCompleted
            // 
            resources.ApplyResources(this.wpCompleted, "wpCompleted");
            this.wpCompleted.Controls.Add(this.pcFinish);
            this.wpCompleted.Name = "wpCompleted";
            // 
            // pcFinish
            // 
            resources.ApplyResources(this.pcFinish, "pcFinish");
            this.pcFinish.Controls.Add(this.lblFinish);
            this.pcFinish.Name = "pcFinish";
            // 
            // lblFinish
            // 
            resources.ApplyResources(this.lblFinish, "lblFinish");
            this.lblFinish.Name = "lblFinish";
            // 
            // wpInboxSettings
            // 
            resources.ApplyResources(this.wpInboxSettings, "wpInboxSettings");
            this.wpInboxSettings.Controls.Add(this.pcInbox);
            this.wpInboxSettings.Name = "wpInboxSettings";
            this.wpInboxSettings.PageValidating += new DevExpress.XtraWizard.WizardPageValidatingEventHandler(this.wizardPage2_PageValidating);
            this.wpInboxSettings.PageCommit += new System.EventHandler(this.wizardPage2_PageCommit);
            // 
            // pcInbox
            // 
            resources.ApplyResources(this.pcInbox, "pcInbox");
            this.pcInbox.Controls.Add(this.labelControl1);
            this.pcInbox.Controls.Add(this.radioGroupType);
            this.pcInbox.Controls.Add(this.lblPopServer);
            this.pcInbox.Controls.Add(this.tbInboxServer);
            this.pcInbox.Controls.Add(this.lblTestingInbox);
            this.pcInbox.Controls.Add(this.lblPopPort);
            this.pcInbox.Controls.Add(this.chkLeave);
            this.pcInbox.Controls.Add(this.tbInboxPass);
            this.pcInbox.Controls.Add(this.chkInboxSecure);
            this.pcInbox.Controls.Add(this.lblPopPass);
            this.pcInbox.Controls.Add(this.tbInboxPort);
            this.pcInbox.Controls.Add(this.lblExPopServer);
            this.pcInbox.Controls.Add(this.tbInboxUser);
            this.pcInbox.Controls.Add(this.lblPopUser);
            this.pcInbox.Name = "pcInbox";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Name = "labelControl1";
            // 
            // radioGroupType
            // 
            resources.ApplyResources(this.radioGroupType, "radioGroupType");
            this.radioGroupType.Name = "radioGroupType";
            this.radioGroupType.Properties.AccessibleDescription = resources.GetString("radioGroupType.Properties.AccessibleDescription");
            this.radioGroupType.Properties.AccessibleName = resources.GetString("radioGroupType.Properties.AccessibleName");
            this.radioGroupType.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.radioGroupType.Properties.Appearance.Options.UseBackColor = true;
            this.radioGroupType.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupType.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetString("radioGroupType.Properties.Items"), resources.GetString("radioGroupType.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetString("radioGroupType.Properties.Items2"), resources.GetString("radioGroupType.Properties.Items3"))});
            this.radioGroupType.SelectedIndexChanged += new System.EventHandler(this.radioGroupType_SelectedIndexChanged);
            // 
            // lblPopServer
            // 
            resources.ApplyResources(this.lblPopServer, "lblPopServer");
            this.lblPopServer.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblPopServer.Appearance.Options.UseFont = true;
            this.lblPopServer.Name = "lblPopServer";
            // 
            // tbInboxServer
            // 
            resources.ApplyResources(this.tbInboxServer, "tbInboxServer");
            this.tbInboxServer.Name = "tbInboxServer";
            this.tbInboxServer.Properties.AccessibleDescription = resources.GetString("tbInboxServer.Properties.AccessibleDescription");
            this.tbInboxServer.Properties.AccessibleName = resources.GetString("tbInboxServer.Properties.AccessibleName");
            this.tbInboxServer.Properties.AutoHeight = ((bool)(resources.GetObject("tbInboxServer.Properties.AutoHeight")));
            this.tbInboxServer.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("tbInboxServer.Properties.Mask.AutoComplete")));
            this.tbInboxServer.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("tbInboxServer.Properties.Mask.BeepOnError")));
            this.tbInboxServer.Properties.Mask.EditMask = resources.GetString("tbInboxServer.Properties.Mask.EditMask");
            this.tbInboxServer.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("tbInboxServer.Properties.Mask.IgnoreMaskBlank")));
            this.tbInboxServer.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("tbInboxServer.Properties.Mask.MaskType")));
            this.tbInboxServer.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("tbInboxServer.Properties.Mask.PlaceHolder")));
            this.tbInboxServer.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("tbInboxServer.Properties.Mask.SaveLiteral")));
            this.tbInboxServer.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("tbInboxServer.Properties.Mask.ShowPlaceHolders")));
            this.tbInboxServer.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("tbInboxServer.Properties.Mask.UseMaskAsDisplayFormat")));
            this.tbInboxServer.Properties.NullValuePrompt = resources.GetString("tbInboxServer.Properties.NullValuePrompt");
            conditionValidationRule3.ConditionOperator = DevExpress.XtraEditors.DXErrorProvider.ConditionOperator.IsNotBlank;
            resources.ApplyResources(conditionValidationRule3, "conditionValidationRule3");
            this.dxValidationProvider2.SetValidationRule(this.tbInboxServer, conditionValidationRule3);
            this.tbInboxServer.EditValueChanged += new System.EventHandler(this.inputFieldsInbox_ValueChanged);
            // 
            // lblTestingInbox
            // 
            resources.ApplyResources(this.lblTestingInbox, "lblTestingInbox");
            this.lblTestingInbox.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblTestingInbox.Appearance.Options.UseFont = true;
            this.lblTestingInbox.Name = "lblTestingInbox";
            // 
            // lblPopPort
            // 
            resources.ApplyResources(this.lblPopPort, "lblPopPort");
            this.lblPopPort.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblPopPort.Appearance.Options.UseFont = true;
            this.lblPopPort.Name = "lblPopPort";
            // 
            // chkLeave
            // 
            resources.ApplyResources(this.chkLeave, "chkLeave");
            this.chkLeave.Name = "chkLeave";
            this.chkLeave.UseVisualStyleBackColor = true;
            // 
            // tbInboxPass
            // 
            resources.ApplyResources(this.tbInboxPass, "tbInboxPass");
            this.tbInboxPass.Name = "tbInboxPass";
            this.tbInboxPass.Properties.AccessibleDescription = resources.GetString("tbInboxPass.Properties.AccessibleDescription");
            this.tbInboxPass.Properties.AccessibleName = resources.GetString("tbInboxPass.Properties.AccessibleName");
            this.tbInboxPass.Properties.AutoHeight = ((bool)(resources.GetObject("tbInboxPass.Properties.AutoHeight")));
            this.tbInboxPass.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("tbInboxPass.Properties.Mask.AutoComplete")));
            this.tbInboxPass.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("tbInboxPass.Properties.Mask.BeepOnError")));
            this.tbInboxPass.Properties.Mask.EditMask = resources.GetString("tbInboxPass.Properties.Mask.EditMask");
            this.tbInboxPass.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("tbInboxPass.Properties.Mask.IgnoreMaskBlank")));
            this.tbInboxPass.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("tbInboxPass.Properties.Mask.MaskType")));
            this.tbInboxPass.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("tbInboxPass.Properties.Mask.PlaceHolder")));
            this.tbInboxPass.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("tbInboxPass.Properties.Mask.SaveLiteral")));
            this.tbInboxPass.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("tbInboxPass.Properties.Mask.ShowPlaceHolders")));
            this.tbInboxPass.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("tbInboxPass.Properties.Mask.UseMaskAsDisplayFormat")));
            this.tbInboxPass.Properties.NullValuePrompt = resources.GetString("tbInboxPass.Properties.NullValuePrompt");
            this.tbInboxPass.Properties.PasswordChar = '*';
            this.tbInboxPass.EditValueChanged += new System.EventHandler(this.tbPopPass_EditValueChanged);
            // 
            // chkInboxSecure
            // 
            resources.ApplyResources(this.chkInboxSecure, "chkInboxSecure");
            this.chkInboxSecure.Name = "chkInboxSecure";
            this.chkInboxSecure.Properties.AccessibleDescription = resources.GetString("chkInboxSecure.Properties.AccessibleDescription");
            this.chkInboxSecure.Properties.AccessibleName = resources.GetString("chkInboxSecure.Properties.AccessibleName");
            this.chkInboxSecure.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.chkInboxSecure.Properties.Appearance.Options.UseFont = true;
            this.chkInboxSecure.Properties.AutoHeight = ((bool)(resources.GetObject("chkInboxSecure.Properties.AutoHeight")));
            this.chkInboxSecure.Properties.Caption = resources.GetString("chkInboxSecure.Properties.Caption");
            this.chkInboxSecure.Properties.DisplayValueChecked = resources.GetString("chkInboxSecure.Properties.DisplayValueChecked");
            this.chkInboxSecure.Properties.DisplayValueGrayed = resources.GetString("chkInboxSecure.Properties.DisplayValueGrayed");
            this.chkInboxSecure.Properties.DisplayValueUnchecked = resources.GetString("chkInboxSecure.Properties.DisplayValueUnchecked");
            this.chkInboxSecure.CheckedChanged += new System.EventHandler(this.chkPopSecure_CheckedChanged);
            this.chkInboxSecure.EditValueChanged += new System.EventHandler(this.inputFieldsInbox_ValueChanged);
            // 
            // lblPopPass
            // 
            resources.ApplyResources(this.lblPopPass, "lblPopPass");
            this.lblPopPass.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblPopPass.Appearance.Options.UseFont = true;
            this.lblPopPass.Name = "lblPopPass";
            // 
            // tbInboxPort
            // 
            resources.ApplyResources(this.tbInboxPort, "tbInboxPort");
            this.tbInboxPort.Name = "tbInboxPort";
            this.tbInboxPort.Properties.AccessibleDescription = resources.GetString("tbInboxPort.Properties.AccessibleDescription");
            this.tbInboxPort.Properties.AccessibleName = resources.GetString("tbInboxPort.Properties.AccessibleName");
            this.tbInboxPort.Properties.AutoHeight = ((bool)(resources.GetObject("tbInboxPort.Properties.AutoHeight")));
            this.tbInboxPort.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("tbInboxPort.Properties.Mask.AutoComplete")));
            this.tbInboxPort.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("tbInboxPort.Properties.Mask.BeepOnError")));
            this.tbInboxPort.Properties.Mask.EditMask = resources.GetString("tbInboxPort.Properties.Mask.EditMask");
            this.tbInboxPort.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("tbInboxPort.Properties.Mask.IgnoreMaskBlank")));
            this.tbInboxPort.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("tbInboxPort.Properties.Mask.MaskType")));
            this.tbInboxPort.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("tbInboxPort.Properties.Mask.PlaceHolder")));
            this.tbInboxPort.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("tbInboxPort.Properties.Mask.SaveLiteral")));
            this.tbInboxPort.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("tbInboxPort.Properties.Mask.ShowPlaceHolders")));
            this.tbInboxPort.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("tbInboxPort.Properties.Mask.UseMaskAsDisplayFormat")));
            this.tbInboxPort.Properties.NullValuePrompt = resources.GetString("tbInboxPort.Properties.NullValuePrompt");
            this.tbInboxPort.EditValueChanged += new System.EventHandler(this.inputFieldsInbox_ValueChanged);
            // 
            // lblExPopServer
            // 
            resources.ApplyResources(this.lblExPopServer, "lblExPopServer");
            this.lblExPopServer.Name = "lblExPopServer";
            // 
            // tbInboxUser
            // 
            resources.ApplyResources(this.tbInboxUser, "tbInboxUser");
            this.tbInboxUser.Name = "tbInboxUser";
            this.tbInboxUser.Properties.AccessibleDescription = resources.GetString("tbInboxUser.Properties.AccessibleDescription");
            this.tbInboxUser.Properties.AccessibleName = resources.GetString("tbInboxUser.Properties.AccessibleName");
            this.tbInboxUser.Properties.AutoHeight = ((bool)(resources.GetObject("tbInboxUser.Properties.AutoHeight")));
            this.tbInboxUser.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("tbInboxUser.Properties.Mask.AutoComplete")));
            this.tbInboxUser.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("tbInboxUser.Properties.Mask.BeepOnError")));
            this.tbInboxUser.Properties.Mask.EditMask = resources.GetString("tbInboxUser.Properties.Mask.EditMask");
            this.tbInboxUser.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("tbInboxUser.Properties.Mask.IgnoreMaskBlank")));
            this.tbInboxUser.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("tbInboxUser.Properties.Mask.MaskType")));
            this.tbInboxUser.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("tbInboxUser.Properties.Mask.PlaceHolder")));
            this.tbInboxUser.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("tbInboxUser.Properties.Mask.SaveLiteral")));
            this.tbInboxUser.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("tbInboxUser.Properties.Mask.ShowPlaceHolders")));
            this.tbInboxUser.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("tbInboxUser.Properties.Mask.UseMaskAsDisplayFormat")));
            this.tbInboxUser.Properties.NullValuePrompt = resources.GetString("tbInboxUser.Properties.NullValuePrompt");
            this.tbInboxUser.EditValueChanged += new System.EventHandler(this.tbPopUser_EditValueChanged);
            // 
            // lblPopUser
            // 
            resources.ApplyResources(this.lblPopUser, "lblPopUser");
            this.lblPopUser.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblPopUser.Appearance.Options.UseFont = true;
            this.lblPopUser.Name = "lblPopUser";
            // 
            // wpOutboxSettings
            // 
            resources.ApplyResources(this.wpOutboxSettings, "wpOutboxSettings");
            this.wpOutboxSettings.Controls.Add(this.pcOutbox);
            this.wpOutboxSettings.Name = "wpOutboxSettings";
            this.wpOutboxSettings.PageValidating += new DevExpress.XtraWizard.WizardPageValidatingEventHandler(this.wizardPage3_PageValidating);
            // 
            // pcOutbox
            // 
            resources.ApplyResources(this.pcOutbox, "pcOutbox");
            this.pcOutbox.Controls.Add(this.rgSmtpAuth);
            this.pcOutbox.Controls.Add(this.lblSmtpServer);
            this.pcOutbox.Controls.Add(this.tbSmtpServer);
            this.pcOutbox.Controls.Add(this.lblTestingSmtp);
            this.pcOutbox.Controls.Add(this.lblSmtpPort);
            this.pcOutbox.Controls.Add(this.tbSmtpPass);
            this.pcOutbox.Controls.Add(this.tbSmtpPort);
            this.pcOutbox.Controls.Add(this.lblSmtpPass);
            this.pcOutbox.Controls.Add(this.lblExSmtpServer);
            this.pcOutbox.Controls.Add(this.tbSmtpUser);
            this.pcOutbox.Controls.Add(this.chkSmtpNeedsAuth);
            this.pcOutbox.Controls.Add(this.lblSmtpUser);
            this.pcOutbox.Controls.Add(this.chkSmtpSecure);
            this.pcOutbox.Name = "pcOutbox";
            // 
            // rgSmtpAuth
            // 
            resources.ApplyResources(this.rgSmtpAuth, "rgSmtpAuth");
            this.rgSmtpAuth.Name = "rgSmtpAuth";
            this.rgSmtpAuth.Properties.AccessibleDescription = resources.GetString("rgSmtpAuth.Properties.AccessibleDescription");
            this.rgSmtpAuth.Properties.AccessibleName = resources.GetString("rgSmtpAuth.Properties.AccessibleName");
            this.rgSmtpAuth.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rgSmtpAuth.Properties.Appearance.Options.UseBackColor = true;
            this.rgSmtpAuth.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rgSmtpAuth.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetString("rgSmtpAuth.Properties.Items"), resources.GetString("rgSmtpAuth.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetString("rgSmtpAuth.Properties.Items2"), resources.GetString("rgSmtpAuth.Properties.Items3"))});
            this.rgSmtpAuth.SelectedIndexChanged += new System.EventHandler(this.rgSmtpAuth_SelectedIndexChanged);
            // 
            // lblSmtpServer
            // 
            resources.ApplyResources(this.lblSmtpServer, "lblSmtpServer");
            this.lblSmtpServer.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblSmtpServer.Appearance.Options.UseFont = true;
            this.lblSmtpServer.Name = "lblSmtpServer";
            // 
            // tbSmtpServer
            // 
            resources.ApplyResources(this.tbSmtpServer, "tbSmtpServer");
            this.tbSmtpServer.Name = "tbSmtpServer";
            this.tbSmtpServer.Properties.AccessibleDescription = resources.GetString("tbSmtpServer.Properties.AccessibleDescription");
            this.tbSmtpServer.Properties.AccessibleName = resources.GetString("tbSmtpServer.Properties.AccessibleName");
            this.tbSmtpServer.Properties.AutoHeight = ((bool)(resources.GetObject("tbSmtpServer.Properties.AutoHeight")));
            this.tbSmtpServer.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("tbSmtpServer.Properties.Mask.AutoComplete")));
            this.tbSmtpServer.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("tbSmtpServer.Properties.Mask.BeepOnError")));
            this.tbSmtpServer.Properties.Mask.EditMask = resources.GetString("tbSmtpServer.Properties.Mask.EditMask");
            this.tbSmtpServer.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("tbSmtpServer.Properties.Mask.IgnoreMaskBlank")));
            this.tbSmtpServer.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("tbSmtpServer.Properties.Mask.MaskType")));
            this.tbSmtpServer.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("tbSmtpServer.Properties.Mask.PlaceHolder")));
            this.tbSmtpServer.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("tbSmtpServer.Properties.Mask.SaveLiteral")));
            this.tbSmtpServer.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("tbSmtpServer.Properties.Mask.ShowPlaceHolders")));
            this.tbSmtpServer.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("tbSmtpServer.Properties.Mask.UseMaskAsDisplayFormat")));
            this.tbSmtpServer.Properties.NullValuePrompt = resources.GetString("tbSmtpServer.Properties.NullValuePrompt");
            conditionValidationRule4.ConditionOperator = DevExpress.XtraEditors.DXErrorProvider.ConditionOperator.IsNotBlank;
            resources.ApplyResources(conditionValidationRule4, "conditionValidationRule4");
            this.dxValidationProvider3.SetValidationRule(this.tbSmtpServer, conditionValidationRule4);
            this.tbSmtpServer.EditValueChanged += new System.EventHandler(this.inputFieldsOutbox_ValueChanged);
            // 
            // lblTestingSmtp
            // 
            resources.ApplyResources(this.lblTestingSmtp, "lblTestingSmtp");
            this.lblTestingSmtp.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblTestingSmtp.Appearance.Options.UseFont = true;
            this.lblTestingSmtp.Name = "lblTestingSmtp";
            // 
            // lblSmtpPort
            // 
            resources.ApplyResources(this.lblSmtpPort, "lblSmtpPort");
            this.lblSmtpPort.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblSmtpPort.Appearance.Options.UseFont = true;
            this.lblSmtpPort.Name = "lblSmtpPort";
            // 
            // tbSmtpPass
            // 
            resources.ApplyResources(this.tbSmtpPass, "tbSmtpPass");
            this.tbSmtpPass.Name = "tbSmtpPass";
            this.tbSmtpPass.Properties.AccessibleDescription = resources.GetString("tbSmtpPass.Properties.AccessibleDescription");
            this.tbSmtpPass.Properties.AccessibleName = resources.GetString("tbSmtpPass.Properties.AccessibleName");
            this.tbSmtpPass.Properties.AutoHeight = ((bool)(resources.GetObject("tbSmtpPass.Properties.AutoHeight")));
            this.tbSmtpPass.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("tbSmtpPass.Properties.Mask.AutoComplete")));
            this.tbSmtpPass.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("tbSmtpPass.Properties.Mask.BeepOnError")));
            this.tbSmtpPass.Properties.Mask.EditMask = resources.GetString("tbSmtpPass.Properties.Mask.EditMask");
            this.tbSmtpPass.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("tbSmtpPass.Properties.Mask.IgnoreMaskBlank")));
            this.tbSmtpPass.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("tbSmtpPass.Properties.Mask.MaskType")));
            this.tbSmtpPass.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("tbSmtpPass.Properties.Mask.PlaceHolder")));
            this.tbSmtpPass.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("tbSmtpPass.Properties.Mask.SaveLiteral")));
            this.tbSmtpPass.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("tbSmtpPass.Properties.Mask.ShowPlaceHolders")));
            this.tbSmtpPass.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("tbSmtpPass.Properties.Mask.UseMaskAsDisplayFormat")));
            this.tbSmtpPass.Properties.NullValuePrompt = resources.GetString("tbSmtpPass.Properties.NullValuePrompt");
            this.tbSmtpPass.Properties.PasswordChar = '*';
            this.tbSmtpPass.EditValueChanged += new System.EventHandler(this.inputFieldsOutbox_ValueChanged);
            // 
            // tbSmtpPort
            // 
            resources.ApplyResources(this.tbSmtpPort, "tbSmtpPort");
            this.tbSmtpPort.Name = "tbSmtpPort";
            this.tbSmtpPort.Properties.AccessibleDescription = resources.GetString("tbSmtpPort.Properties.AccessibleDescription");
            this.tbSmtpPort.Properties.AccessibleName = resources.GetString("tbSmtpPort.Properties.AccessibleName");
            this.tbSmtpPort.Properties.AutoHeight = ((bool)(resources.GetObject("tbSmtpPort.Properties.AutoHeight")));
            this.tbSmtpPort.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("tbSmtpPort.Properties.Mask.AutoComplete")));
            this.tbSmtpPort.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("tbSmtpPort.Properties.Mask.BeepOnError")));
            this.tbSmtpPort.Properties.Mask.EditMask = resources.GetString("tbSmtpPort.Properties.Mask.EditMask");
            this.tbSmtpPort.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("tbSmtpPort.Properties.Mask.IgnoreMaskBlank")));
            this.tbSmtpPort.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("tbSmtpPort.Properties.Mask.MaskType")));
            this.tbSmtpPort.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("tbSmtpPort.Properties.Mask.PlaceHolder")));
            this.tbSmtpPort.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("tbSmtpPort.Properties.Mask.SaveLiteral")));
            this.tbSmtpPort.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("tbSmtpPort.Properties.Mask.ShowPlaceHolders")));
            this.tbSmtpPort.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("tbSmtpPort.Properties.Mask.UseMaskAsDisplayFormat")));
            this.tbSmtpPort.Properties.NullValuePrompt = resources.GetString("tbSmtpPort.Properties.NullValuePrompt");
            this.tbSmtpPort.EditValueChanged += new System.EventHandler(this.inputFieldsOutbox_ValueChanged);
            // 
            // lblSmtpPass
            // 
            resources.ApplyResources(this.lblSmtpPass, "lblSmtpPass");
            this.lblSmtpPass.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblSmtpPass.Appearance.Options.UseFont = true;
            this.lblSmtpPass.Name = "lblSmtpPass";
            // 
            // lblExSmtpServer
            // 
            resources.ApplyResources(this.lblExSmtpServer, "lblExSmtpServer");
            this.lblExSmtpServer.Name = "lblExSmtpServer";
            // 
            // tbSmtpUser
            // 
            resources.ApplyResources(this.tbSmtpUser, "tbSmtpUser");
            this.tbSmtpUser.Name = "tbSmtpUser";
            this.tbSmtpUser.Properties.AccessibleDescription = resources.GetString("tbSmtpUser.Properties.AccessibleDescription");
            this.tbSmtpUser.Properties.AccessibleName = resources.GetString("tbSmtpUser.Properties.AccessibleName");
            this.tbSmtpUser.Properties.AutoHeight = ((bool)(resources.GetObject("tbSmtpUser.Properties.AutoHeight")));
            this.tbSmtpUser.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("tbSmtpUser.Properties.Mask.AutoComplete")));
            this.tbSmtpUser.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("tbSmtpUser.Properties.Mask.BeepOnError")));
            this.tbSmtpUser.Properties.Mask.EditMask = resources.GetString("tbSmtpUser.Properties.Mask.EditMask");
            this.tbSmtpUser.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("tbSmtpUser.Properties.Mask.IgnoreMaskBlank")));
            this.tbSmtpUser.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("tbSmtpUser.Properties.Mask.MaskType")));
            this.tbSmtpUser.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("tbSmtpUser.Properties.Mask.PlaceHolder")));
            this.tbSmtpUser.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("tbSmtpUser.Properties.Mask.SaveLiteral")));
            this.tbSmtpUser.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("tbSmtpUser.Properties.Mask.ShowPlaceHolders")));
            this.tbSmtpUser.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("tbSmtpUser.Properties.Mask.UseMaskAsDisplayFormat")));
            this.tbSmtpUser.Properties.NullValuePrompt = resources.GetString("tbSmtpUser.Properties.NullValuePrompt");
            this.tbSmtpUser.EditValueChanged += new System.EventHandler(this.inputFieldsOutbox_ValueChanged);
            // 
            // chkSmtpNeedsAuth
            // 
            resources.ApplyResources(this.chkSmtpNeedsAuth, "chkSmtpNeedsAuth");
            this.chkSmtpNeedsAuth.Name = "chkSmtpNeedsAuth";
            this.chkSmtpNeedsAuth.Properties.AccessibleDescription = resources.GetString("chkSmtpNeedsAuth.Properties.AccessibleDescription");
            this.chkSmtpNeedsAuth.Properties.AccessibleName = resources.GetString("chkSmtpNeedsAuth.Properties.AccessibleName");
            this.chkSmtpNeedsAuth.Properties.AutoHeight = ((bool)(resources.GetObject("chkSmtpNeedsAuth.Properties.AutoHeight")));
            this.chkSmtpNeedsAuth.Properties.Caption = resources.GetString("chkSmtpNeedsAuth.Properties.Caption");
            this.chkSmtpNeedsAuth.Properties.DisplayValueChecked = resources.GetString("chkSmtpNeedsAuth.Properties.DisplayValueChecked");
            this.chkSmtpNeedsAuth.Properties.DisplayValueGrayed = resources.GetString("chkSmtpNeedsAuth.Properties.DisplayValueGrayed");
            this.chkSmtpNeedsAuth.Properties.DisplayValueUnchecked = resources.GetString("chkSmtpNeedsAuth.Properties.DisplayValueUnchecked");
            this.chkSmtpNeedsAuth.CheckedChanged += new System.EventHandler(this.chkSmtpNeedsAuth_CheckedChanged);
            this.chkSmtpNeedsAuth.EditValueChanged += new System.EventHandler(this.inputFieldsOutbox_ValueChanged);
            // 
            // lblSmtpUser
            // 
            resources.ApplyResources(this.lblSmtpUser, "lblSmtpUser");
            this.lblSmtpUser.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblSmtpUser.Appearance.Options.UseFont = true;
            this.lblSmtpUser.Name = "lblSmtpUser";
            // 
            // chkSmtpSecure
            // 
            resources.ApplyResources(this.chkSmtpSecure, "chkSmtpSecure");
            this.chkSmtpSecure.Name = "chkSmtpSecure";
            this.chkSmtpSecure.Properties.AccessibleDescription = resources.GetString("chkSmtpSecure.Properties.AccessibleDescription");
            this.chkSmtpSecure.Properties.AccessibleName = resources.GetString("chkSmtpSecure.Properties.AccessibleName");
            this.chkSmtpSecure.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.chkSmtpSecure.Properties.Appearance.Options.UseFont = true;
            this.chkSmtpSecure.Properties.AutoHeight = ((bool)(resources.GetObject("chkSmtpSecure.Properties.AutoHeight")));
            this.chkSmtpSecure.Properties.Caption = resources.GetString("chkSmtpSecure.Properties.Caption");
            this.chkSmtpSecure.Properties.DisplayValueChecked = resources.GetString("chkSmtpSecure.Properties.DisplayValueChecked");
            this.chkSmtpSecure.Properties.DisplayValueGrayed = resources.GetString("chkSmtpSecure.Properties.DisplayValueGrayed");
            this.chkSmtpSecure.Properties.DisplayValueUnchecked = resources.GetString("chkSmtpSecure.Properties.DisplayValueUnchecked");
            this.chkSmtpSecure.CheckedChanged += new System.EventHandler(this.chkSmtpSecure_CheckedChanged);
            this.chkSmtpSecure.EditValueChanged += new System.EventHandler(this.inputFieldsOutbox_ValueChanged);
            // 
            // wpSignature
            // 
            resources.ApplyResources(this.wpSignature, "wpSignature");
            this.wpSignature.Controls.Add(this.pcSig);
            this.wpSignature.Name = "wpSignature";
            this.wpSignature.PageCommit += new System.EventHandler(this.wpSignature_PageCommit);
            // 
            // pcSig
            // 
            resources.ApplyResources(this.pcSig, "pcSig");
            this.pcSig.Controls.Add(this.btManageSigs);
            this.pcSig.Controls.Add(this.lblFwdSig);
            this.pcSig.Controls.Add(this.lblReplySig);
            this.pcSig.Controls.Add(this.lblSigNew);
            this.pcSig.Controls.Add(this.comboFwdSig);
            this.pcSig.Controls.Add(this.comboReplySig);
            this.pcSig.Controls.Add(this.comboNewSig);
            this.pcSig.Controls.Add(this.lblUseSig);
            this.pcSig.Name = "pcSig";
            // 
            // btManageSigs
            // 
            resources.ApplyResources(this.btManageSigs, "btManageSigs");
            this.btManageSigs.Name = "btManageSigs";
            this.btManageSigs.Click += new System.EventHandler(this.btManageSigs_Click);
            // 
            // lblFwdSig
            // 
            resources.ApplyResources(this.lblFwdSig, "lblFwdSig");
            this.lblFwdSig.Name = "lblFwdSig";
            // 
            // lblReplySig
            // 
            resources.ApplyResources(this.lblReplySig, "lblReplySig");
            this.lblReplySig.Name = "lblReplySig";
            // 
            // lblSigNew
            // 
            resources.ApplyResources(this.lblSigNew, "lblSigNew");
            this.lblSigNew.Name = "lblSigNew";
            // 
            // comboFwdSig
            // 
            resources.ApplyResources(this.comboFwdSig, "comboFwdSig");
            this.comboFwdSig.Name = "comboFwdSig";
            this.comboFwdSig.Properties.AccessibleDescription = resources.GetString("comboFwdSig.Properties.AccessibleDescription");
            this.comboFwdSig.Properties.AccessibleName = resources.GetString("comboFwdSig.Properties.AccessibleName");
            this.comboFwdSig.Properties.AutoHeight = ((bool)(resources.GetObject("comboFwdSig.Properties.AutoHeight")));
            this.comboFwdSig.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboFwdSig.Properties.Buttons"))))});
            this.comboFwdSig.Properties.NullValuePrompt = resources.GetString("comboFwdSig.Properties.NullValuePrompt");
            this.comboFwdSig.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // comboReplySig
            // 
            resources.ApplyResources(this.comboReplySig, "comboReplySig");
            this.comboReplySig.Name = "comboReplySig";
            this.comboReplySig.Properties.AccessibleDescription = resources.GetString("comboReplySig.Properties.AccessibleDescription");
            this.comboReplySig.Properties.AccessibleName = resources.GetString("comboReplySig.Properties.AccessibleName");
            this.comboReplySig.Properties.AutoHeight = ((bool)(resources.GetObject("comboReplySig.Properties.AutoHeight")));
            this.comboReplySig.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboReplySig.Properties.Buttons"))))});
            this.comboReplySig.Properties.NullValuePrompt = resources.GetString("comboReplySig.Properties.NullValuePrompt");
            this.comboReplySig.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // comboNewSig
            // 
            resources.ApplyResources(this.comboNewSig, "comboNewSig");
            this.comboNewSig.Name = "comboNewSig";
            this.comboNewSig.Properties.AccessibleDescription = resources.GetString("comboNewSig.Properties.AccessibleDescription");
            this.comboNewSig.Properties.AccessibleName = resources.GetString("comboNewSig.Properties.AccessibleName");
            this.comboNewSig.Properties.AutoHeight = ((bool)(resources.GetObject("comboNewSig.Properties.AutoHeight")));
            this.comboNewSig.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboNewSig.Properties.Buttons"))))});
            this.comboNewSig.Properties.NullValuePrompt = resources.GetString("comboNewSig.Properties.NullValuePrompt");
            this.comboNewSig.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // lblUseSig
            // 
            resources.ApplyResources(this.lblUseSig, "lblUseSig");
            this.lblUseSig.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblUseSig.Appearance.Options.UseFont = true;
            this.lblUseSig.Name = "lblUseSig";
            // 
            // wpImapSettings
            // 
            resources.ApplyResources(this.wpImapSettings, "wpImapSettings");
            this.wpImapSettings.Controls.Add(this.pcImapSettings);
            this.wpImapSettings.Name = "wpImapSettings";
            // 
            // pcImapSettings
            // 
            resources.ApplyResources(this.pcImapSettings, "pcImapSettings");
            this.pcImapSettings.Controls.Add(this.btChangeInbox);
            this.pcImapSettings.Controls.Add(this.lblInboxPath);
            this.pcImapSettings.Controls.Add(this.lblInboxFolder);
            this.pcImapSettings.Controls.Add(this.btChangeDraft);
            this.pcImapSettings.Controls.Add(this.lblFolderPaths);
            this.pcImapSettings.Controls.Add(this.lblTrashFolderPath);
            this.pcImapSettings.Controls.Add(this.btChangeSent);
            this.pcImapSettings.Controls.Add(this.lblSentFolderPath);
            this.pcImapSettings.Controls.Add(this.lblUseImapFolders);
            this.pcImapSettings.Controls.Add(this.lblDraftFolderPath);
            this.pcImapSettings.Controls.Add(this.btChangeTrash);
            this.pcImapSettings.Controls.Add(this.lblTrashFolder);
            this.pcImapSettings.Controls.Add(this.chkUsedrafts);
            this.pcImapSettings.Controls.Add(this.lblSentFolder);
            this.pcImapSettings.Controls.Add(this.chkUseSent);
            this.pcImapSettings.Controls.Add(this.lblDraftFolder);
            this.pcImapSettings.Name = "pcImapSettings";
            // 
            // btChangeInbox
            // 
            resources.ApplyResources(this.btChangeInbox, "btChangeInbox");
            this.btChangeInbox.Name = "btChangeInbox";
            this.btChangeInbox.Click += new System.EventHandler(this.btChangeInbox_Click);
            // 
            // lblInboxPath
            // 
            resources.ApplyResources(this.lblInboxPath, "lblInboxPath");
            this.lblInboxPath.Name = "lblInboxPath";
            // 
            // lblInboxFolder
            // 
            resources.ApplyResources(this.lblInboxFolder, "lblInboxFolder");
            this.lblInboxFolder.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblInboxFolder.Appearance.Options.UseFont = true;
            this.lblInboxFolder.Name = "lblInboxFolder";
            // 
            // btChangeDraft
            // 
            resources.ApplyResources(this.btChangeDraft, "btChangeDraft");
            this.btChangeDraft.Name = "btChangeDraft";
            this.btChangeDraft.Click += new System.EventHandler(this.btChangeDraft_Click);
            // 
            // lblFolderPaths
            // 
            resources.ApplyResources(this.lblFolderPaths, "lblFolderPaths");
            this.lblFolderPaths.Appearance.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFolderPaths.Appearance.Options.UseFont = true;
            this.lblFolderPaths.Name = "lblFolderPaths";
            // 
            // lblTrashFolderPath
            // 
            resources.ApplyResources(this.lblTrashFolderPath, "lblTrashFolderPath");
            this.lblTrashFolderPath.Name = "lblTrashFolderPath";
            // 
            // btChangeSent
            // 
            resources.ApplyResources(this.btChangeSent, "btChangeSent");
            this.btChangeSent.Name = "btChangeSent";
            this.btChangeSent.Click += new System.EventHandler(this.btChangeSent_Click);
            // 
            // lblSentFolderPath
            // 
            resources.ApplyResources(this.lblSentFolderPath, "lblSentFolderPath");
            this.lblSentFolderPath.Name = "lblSentFolderPath";
            // 
            // lblUseImapFolders
            // 
            resources.ApplyResources(this.lblUseImapFolders, "lblUseImapFolders");
            this.lblUseImapFolders.Appearance.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUseImapFolders.Appearance.Options.UseFont = true;
            this.lblUseImapFolders.Name = "lblUseImapFolders";
            // 
            // lblDraftFolderPath
            // 
            resources.ApplyResources(this.lblDraftFolderPath, "lblDraftFolderPath");
            this.lblDraftFolderPath.Name = "lblDraftFolderPath";
            // 
            // btChangeTrash
            // 
            resources.ApplyResources(this.btChangeTrash, "btChangeTrash");
            this.btChangeTrash.Name = "btChangeTrash";
            this.btChangeTrash.Click += new System.EventHandler(this.btChangeTrash_Click);
            // 
            // lblTrashFolder
            // 
            resources.ApplyResources(this.lblTrashFolder, "lblTrashFolder");
            this.lblTrashFolder.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTrashFolder.Appearance.Options.UseFont = true;
            this.lblTrashFolder.Name = "lblTrashFolder";
            // 
            // chkUsedrafts
            // 
            resources.ApplyResources(this.chkUsedrafts, "chkUsedrafts");
            this.chkUsedrafts.Name = "chkUsedrafts";
            this.chkUsedrafts.Properties.AccessibleDescription = resources.GetString("chkUsedrafts.Properties.AccessibleDescription");
            this.chkUsedrafts.Properties.AccessibleName = resources.GetString("chkUsedrafts.Properties.AccessibleName");
            this.chkUsedrafts.Properties.AutoHeight = ((bool)(resources.GetObject("chkUsedrafts.Properties.AutoHeight")));
            this.chkUsedrafts.Properties.Caption = resources.GetString("chkUsedrafts.Properties.Caption");
            this.chkUsedrafts.Properties.DisplayValueChecked = resources.GetString("chkUsedrafts.Properties.DisplayValueChecked");
            this.chkUsedrafts.Properties.DisplayValueGrayed = resources.GetString("chkUsedrafts.Properties.DisplayValueGrayed");
            this.chkUsedrafts.Properties.DisplayValueUnchecked = resources.GetString("chkUsedrafts.Properties.DisplayValueUnchecked");
            this.chkUsedrafts.CheckedChanged += new System.EventHandler(this.chkUsedrafts_CheckedChanged);
            // 
            // lblSentFolder
            // 
            resources.ApplyResources(this.lblSentFolder, "lblSentFolder");
            this.lblSentFolder.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSentFolder.Appearance.Options.UseFont = true;
            this.lblSentFolder.Name = "lblSentFolder";
            // 
            // chkUseSent
            // 
            resources.ApplyResources(this.chkUseSent, "chkUseSent");
            this.chkUseSent.Name = "chkUseSent";
            this.chkUseSent.Properties.AccessibleDescription = resources.GetString("chkUseSent.Properties.AccessibleDescription");
            this.chkUseSent.Properties.AccessibleName = resources.GetString("chkUseSent.Properties.AccessibleName");
            this.chkUseSent.Properties.AutoHeight = ((bool)(resources.GetObject("chkUseSent.Properties.AutoHeight")));
            this.chkUseSent.Properties.Caption = resources.GetString("chkUseSent.Properties.Caption");
            this.chkUseSent.Properties.DisplayValueChecked = resources.GetString("chkUseSent.Properties.DisplayValueChecked");
            this.chkUseSent.Properties.DisplayValueGrayed = resources.GetString("chkUseSent.Properties.DisplayValueGrayed");
            this.chkUseSent.Properties.DisplayValueUnchecked = resources.GetString("chkUseSent.Properties.DisplayValueUnchecked");
            this.chkUseSent.CheckedChanged += new System.EventHandler(this.chkUseSent_CheckedChanged);
            // 
            // lblDraftFolder
            // 
            resources.ApplyResources(this.lblDraftFolder, "lblDraftFolder");
            this.lblDraftFolder.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDraftFolder.Appearance.Options.UseFont = true;
            this.lblDraftFolder.Name = "lblDraftFolder";
            // 
            // AccountWizard
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.wizardControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "AccountWizard";
            this.Load += new System.EventHandler(this.AccountWizard_Load);
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).EndInit();
            this.wizardControl1.ResumeLayout(false);
            this.welcomeWizardPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pcWelcome)).EndInit();
            this.pcWelcome.ResumeLayout(false);
            this.pcWelcome.PerformLayout();
            this.wpAccountInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pcAccountInfo)).EndInit();
            this.pcAccountInfo.ResumeLayout(false);
            this.pcAccountInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbAccName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbOwnerName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbMailAddress.Properties)).EndInit();
            this.wpCompleted.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pcFinish)).EndInit();
            this.pcFinish.ResumeLayout(false);
            this.pcFinish.PerformLayout();
            this.wpInboxSettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pcInbox)).EndInit();
            this.pcInbox.ResumeLayout(false);
            this.pcInbox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbInboxServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbInboxPass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkInboxSecure.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbInboxPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbInboxUser.Properties)).EndInit();
            this.wpOutboxSettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pcOutbox)).EndInit();
            this.pcOutbox.ResumeLayout(false);
            this.pcOutbox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rgSmtpAuth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSmtpServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSmtpPass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSmtpPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSmtpUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSmtpNeedsAuth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSmtpSecure.Properties)).EndInit();
            this.wpSignature.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pcSig)).EndInit();
            this.pcSig.ResumeLayout(false);
            this.pcSig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboFwdSig.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboReplySig.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboNewSig.Properties)).EndInit();
            this.wpImapSettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pcImapSettings)).EndInit();
            this.pcImapSettings.ResumeLayout(false);
            this.pcImapSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkUsedrafts.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseSent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxValidationProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxValidationProvider2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxValidationProvider3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.richEditBarController1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraWizard.WizardControl wizardControl1;
        private DevExpress.XtraWizard.WelcomeWizardPage welcomeWizardPage1;
        private DevExpress.XtraWizard.WizardPage wpAccountInfo;
        private DevExpress.XtraWizard.CompletionWizardPage wpCompleted;
        private DevExpress.XtraWizard.WizardPage wpInboxSettings;
        private DevExpress.XtraEditors.TextEdit tbOwnerName;
        private DevExpress.XtraEditors.LabelControl lblUserName;
        private DevExpress.XtraEditors.TextEdit tbAccName;
        private DevExpress.XtraEditors.LabelControl lblAccName;
        private DevExpress.XtraEditors.TextEdit tbMailAddress;
        private DevExpress.XtraEditors.LabelControl lblMailAddress;
        private DevExpress.XtraEditors.LabelControl lblWelcome;
        private DevExpress.XtraEditors.TextEdit tbInboxUser;
        private DevExpress.XtraEditors.LabelControl lblPopUser;
        private DevExpress.XtraEditors.LabelControl lblPopPort;
        private DevExpress.XtraEditors.LabelControl lblPopServer;
        private DevExpress.XtraEditors.TextEdit tbInboxPort;
        private DevExpress.XtraEditors.TextEdit tbInboxServer;
        private DevExpress.XtraEditors.TextEdit tbInboxPass;
        private DevExpress.XtraEditors.LabelControl lblPopPass;
        private DevExpress.XtraWizard.WizardPage wpOutboxSettings;
        private DevExpress.XtraEditors.LabelControl lblSmtpPort;
        private DevExpress.XtraEditors.TextEdit tbSmtpServer;
        private DevExpress.XtraEditors.LabelControl lblSmtpServer;
        private DevExpress.XtraEditors.TextEdit tbSmtpPass;
        private DevExpress.XtraEditors.LabelControl lblSmtpPass;
        private DevExpress.XtraEditors.TextEdit tbSmtpUser;
        private DevExpress.XtraEditors.LabelControl lblSmtpUser;
        private DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider dxValidationProvider1;
        private DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider dxValidationProvider2;
        private System.Windows.Forms.CheckBox chkLeave;
        private DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider dxValidationProvider3;
        private DevExpress.XtraEditors.TextEdit tbSmtpPort;
        private DevExpress.XtraEditors.CheckEdit chkSmtpNeedsAuth;
        private DevExpress.XtraEditors.LabelControl lblExAccName;
        private DevExpress.XtraEditors.LabelControl lblExOwner;
        private DevExpress.XtraEditors.LabelControl lblExAddress;
        private DevExpress.XtraEditors.LabelControl lblExPopServer;
        private DevExpress.XtraEditors.LabelControl lblExSmtpServer;
        private DevExpress.XtraWizard.WizardPage wpSignature;
        private DevExpress.XtraEditors.LabelControl lblUseSig;
        private DevExpress.XtraEditors.CheckEdit chkInboxSecure;
        private DevExpress.XtraEditors.CheckEdit chkSmtpSecure;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.RadioGroup radioGroupType;
        private DevExpress.XtraRichEdit.UI.RichEditBarController richEditBarController1;
        private DevExpress.XtraEditors.LabelControl lblTestingInbox;
        private DevExpress.XtraEditors.LabelControl lblTestingSmtp;
        private DevExpress.XtraWizard.WizardPage wpImapSettings;
        private DevExpress.XtraEditors.LabelControl lblDraftFolder;
        private DevExpress.XtraEditors.LabelControl lblTrashFolder;
        private DevExpress.XtraEditors.LabelControl lblSentFolder;
        private DevExpress.XtraEditors.LabelControl lblTrashFolderPath;
        private DevExpress.XtraEditors.LabelControl lblSentFolderPath;
        private DevExpress.XtraEditors.LabelControl lblDraftFolderPath;
        private DevExpress.XtraEditors.CheckEdit chkUseSent;
        private DevExpress.XtraEditors.CheckEdit chkUsedrafts;
        private DevExpress.XtraEditors.LabelControl lblUseImapFolders;
        private DevExpress.XtraEditors.LabelControl lblFolderPaths;
        private DevExpress.XtraEditors.SimpleButton btChangeSent;
        private DevExpress.XtraEditors.SimpleButton btChangeDraft;
        private DevExpress.XtraEditors.SimpleButton btChangeTrash;
        private DevExpress.XtraEditors.PanelControl pcImapSettings;
        private DevExpress.XtraEditors.PanelControl pcFinish;
        private DevExpress.XtraEditors.PanelControl pcWelcome;
        private DevExpress.XtraEditors.PanelControl pcAccountInfo;
        private DevExpress.XtraEditors.PanelControl pcInbox;
        private DevExpress.XtraEditors.PanelControl pcOutbox;
        private DevExpress.XtraEditors.PanelControl pcSig;
        private DevExpress.XtraEditors.LabelControl lblFinish;
        private DevExpress.XtraEditors.RadioGroup rgSmtpAuth;
        private DevExpress.XtraEditors.ComboBoxEdit comboFwdSig;
        private DevExpress.XtraEditors.ComboBoxEdit comboReplySig;
        private DevExpress.XtraEditors.ComboBoxEdit comboNewSig;
        private DevExpress.XtraEditors.SimpleButton btManageSigs;
        private DevExpress.XtraEditors.LabelControl lblFwdSig;
        private DevExpress.XtraEditors.LabelControl lblReplySig;
        private DevExpress.XtraEditors.LabelControl lblSigNew;
        private DevExpress.XtraEditors.SimpleButton btChangeInbox;
        private DevExpress.XtraEditors.LabelControl lblInboxPath;
        private DevExpress.XtraEditors.LabelControl lblInboxFolder;
    }
}
