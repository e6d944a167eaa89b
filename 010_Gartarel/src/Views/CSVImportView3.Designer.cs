namespace Gartarel.Views
{
    partial class CSVImportView3
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CSVImportView3));
            this.wizardControl1 = new DevExpress.XtraWizard.WizardControl();
            this.welcomeWizardPage1 = new DevExpress.XtraWizard.WelcomeWizardPage();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonChooseFile = new DevExpress.XtraEditors.SimpleButton();
            this.labelControlFileName = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.wizardPagePreview = new DevExpress.XtraWizard.WizardPage();
            this.labelControlReading = new DevExpress.XtraEditors.LabelControl();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.labelControlPreviewCount = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditDateTimeFormat = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditEncoding = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditComment = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditScape = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditQuote = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.checkEditFirstLineIsHeader = new DevExpress.XtraEditors.CheckEdit();
            this.comboBoxEditDelimiter = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.completionWizardPage1 = new DevExpress.XtraWizard.CompletionWizardPage();
            this.lookUpEditTargetFolder = new DevExpress.XtraEditors.LookUpEdit();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.labelControlProgress = new DevExpress.XtraEditors.LabelControl();
            this.progressBarControl1 = new DevExpress.XtraEditors.ProgressBarControl();
            this.labelControl15 = new DevExpress.XtraEditors.LabelControl();
            this.labelControlDestinationFolder = new DevExpress.XtraEditors.LabelControl();
            this.wizardPageAssignFields = new DevExpress.XtraWizard.WizardPage();
            this.gridControlFields = new DevExpress.XtraGrid.GridControl();
            this.gridViewFields = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnImport = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnCSVField = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnAssignedField = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemLookUpEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.backgroundWorkerImport = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).BeginInit();
            this.wizardControl1.SuspendLayout();
            this.welcomeWizardPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditType.Properties)).BeginInit();
            this.wizardPagePreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditDateTimeFormat.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditEncoding.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComment.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditScape.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditQuote.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditFirstLineIsHeader.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditDelimiter.Properties)).BeginInit();
            this.completionWizardPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEditTargetFolder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).BeginInit();
            this.wizardPageAssignFields.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlFields)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewFields)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // wizardControl1
            // 
            this.wizardControl1.Controls.Add(this.welcomeWizardPage1);
            this.wizardControl1.Controls.Add(this.wizardPagePreview);
            this.wizardControl1.Controls.Add(this.completionWizardPage1);
            this.wizardControl1.Controls.Add(this.wizardPageAssignFields);
            resources.ApplyResources(this.wizardControl1, "wizardControl1");
            this.wizardControl1.Name = "wizardControl1";
            this.wizardControl1.Pages.AddRange(new DevExpress.XtraWizard.BaseWizardPage[] {
            this.welcomeWizardPage1,
            this.wizardPagePreview,
            this.wizardPageAssignFields,
            this.completionWizardPage1});
            this.wizardControl1.WizardStyle = DevExpress.XtraWizard.WizardStyle.WizardAero;
            this.wizardControl1.SelectedPageChanged += new DevExpress.XtraWizard.WizardPageChangedEventHandler(this.wizardControl1_SelectedPageChanged);
            this.wizardControl1.SelectedPageChanging += new DevExpress.XtraWizard.WizardPageChangingEventHandler(this.wizardControl1_SelectedPageChanging);
            this.wizardControl1.CancelClick += new System.ComponentModel.CancelEventHandler(this.wizardControl1_CancelClick);
            this.wizardControl1.FinishClick += new System.ComponentModel.CancelEventHandler(this.wizardControl1_FinishClick);
            this.wizardControl1.CustomizeCommandButtons += new DevExpress.XtraWizard.WizardCustomizeCommandButtonsEventHandler(this.wizardControl1_CustomizeCommandButtons);
            // 
            // welcomeWizardPage1
            // 
            this.welcomeWizardPage1.Controls.Add(this.labelControl12);
            this.welcomeWizardPage1.Controls.Add(this.simpleButtonChooseFile);
            this.welcomeWizardPage1.Controls.Add(this.labelControlFileName);
            this.welcomeWizardPage1.Controls.Add(this.labelControl4);
            this.welcomeWizardPage1.Controls.Add(this.comboBoxEditType);
            this.welcomeWizardPage1.Controls.Add(this.labelControl3);
            resources.ApplyResources(this.welcomeWizardPage1, "welcomeWizardPage1");
            this.welcomeWizardPage1.Name = "welcomeWizardPage1";
            // 
            // labelControl12
            // 
            resources.ApplyResources(this.labelControl12, "labelControl12");
            this.labelControl12.Name = "labelControl12";
            // 
            // simpleButtonChooseFile
            // 
            resources.ApplyResources(this.simpleButtonChooseFile, "simpleButtonChooseFile");
            this.simpleButtonChooseFile.Name = "simpleButtonChooseFile";
            this.simpleButtonChooseFile.Click += new System.EventHandler(this.simpleButtonChooseFile_Click);
            // 
            // labelControlFileName
            // 
            this.labelControlFileName.AutoEllipsis = true;
            resources.ApplyResources(this.labelControlFileName, "labelControlFileName");
            this.labelControlFileName.Name = "labelControlFileName";
            // 
            // labelControl4
            // 
            this.labelControl4.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // comboBoxEditType
            // 
            resources.ApplyResources(this.comboBoxEditType, "comboBoxEditType");
            this.comboBoxEditType.Name = "comboBoxEditType";
            this.comboBoxEditType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditType.Properties.Buttons"))))});
            this.comboBoxEditType.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxEditType.Properties.Items"),
            resources.GetString("comboBoxEditType.Properties.Items1"),
            resources.GetString("comboBoxEditType.Properties.Items2"),
            resources.GetString("comboBoxEditType.Properties.Items3")});
            this.comboBoxEditType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditType.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditType_SelectedIndexChanged);
            // 
            // labelControl3
            // 
            this.labelControl3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // wizardPagePreview
            // 
            this.wizardPagePreview.Controls.Add(this.labelControlReading);
            this.wizardPagePreview.Controls.Add(this.dataGridView1);
            this.wizardPagePreview.Controls.Add(this.labelControlPreviewCount);
            this.wizardPagePreview.Controls.Add(this.comboBoxEditDateTimeFormat);
            this.wizardPagePreview.Controls.Add(this.labelControl11);
            this.wizardPagePreview.Controls.Add(this.comboBoxEditEncoding);
            this.wizardPagePreview.Controls.Add(this.labelControl10);
            this.wizardPagePreview.Controls.Add(this.comboBoxEditComment);
            this.wizardPagePreview.Controls.Add(this.labelControl9);
            this.wizardPagePreview.Controls.Add(this.comboBoxEditScape);
            this.wizardPagePreview.Controls.Add(this.labelControl8);
            this.wizardPagePreview.Controls.Add(this.comboBoxEditQuote);
            this.wizardPagePreview.Controls.Add(this.labelControl7);
            this.wizardPagePreview.Controls.Add(this.checkEditFirstLineIsHeader);
            this.wizardPagePreview.Controls.Add(this.comboBoxEditDelimiter);
            this.wizardPagePreview.Controls.Add(this.labelControl6);
            this.wizardPagePreview.Controls.Add(this.labelControl5);
            this.wizardPagePreview.Name = "wizardPagePreview";
            resources.ApplyResources(this.wizardPagePreview, "wizardPagePreview");
            // 
            // labelControlReading
            // 
            this.labelControlReading.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControlReading.Appearance.Font")));
            this.labelControlReading.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.labelControlReading, "labelControlReading");
            this.labelControlReading.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.labelControlReading.Name = "labelControlReading";
            this.labelControlReading.Tag = "";
            // 
            // dataGridView1
            // 
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.Name = "dataGridView1";
            // 
            // labelControlPreviewCount
            // 
            this.labelControlPreviewCount.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelControlPreviewCount.Appearance.Font")));
            resources.ApplyResources(this.labelControlPreviewCount, "labelControlPreviewCount");
            this.labelControlPreviewCount.Name = "labelControlPreviewCount";
            this.labelControlPreviewCount.Tag = "Lines (without heading): {0}";
            // 
            // comboBoxEditDateTimeFormat
            // 
            resources.ApplyResources(this.comboBoxEditDateTimeFormat, "comboBoxEditDateTimeFormat");
            this.comboBoxEditDateTimeFormat.Name = "comboBoxEditDateTimeFormat";
            this.comboBoxEditDateTimeFormat.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditDateTimeFormat.Properties.Buttons"))))});
            this.comboBoxEditDateTimeFormat.TextChanged += new System.EventHandler(this.comboBoxEditDelimiter_TextChanged);
            // 
            // labelControl11
            // 
            this.labelControl11.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl11, "labelControl11");
            this.labelControl11.Name = "labelControl11";
            // 
            // comboBoxEditEncoding
            // 
            resources.ApplyResources(this.comboBoxEditEncoding, "comboBoxEditEncoding");
            this.comboBoxEditEncoding.Name = "comboBoxEditEncoding";
            this.comboBoxEditEncoding.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditEncoding.Properties.Buttons"))))});
            this.comboBoxEditEncoding.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxEditEncoding.Properties.Items"),
            resources.GetString("comboBoxEditEncoding.Properties.Items1"),
            resources.GetString("comboBoxEditEncoding.Properties.Items2"),
            resources.GetString("comboBoxEditEncoding.Properties.Items3"),
            resources.GetString("comboBoxEditEncoding.Properties.Items4"),
            resources.GetString("comboBoxEditEncoding.Properties.Items5")});
            this.comboBoxEditEncoding.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditEncoding.TextChanged += new System.EventHandler(this.comboBoxEditDelimiter_TextChanged);
            // 
            // labelControl10
            // 
            this.labelControl10.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl10, "labelControl10");
            this.labelControl10.Name = "labelControl10";
            // 
            // comboBoxEditComment
            // 
            resources.ApplyResources(this.comboBoxEditComment, "comboBoxEditComment");
            this.comboBoxEditComment.Name = "comboBoxEditComment";
            this.comboBoxEditComment.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditComment.Properties.Buttons"))))});
            this.comboBoxEditComment.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxEditComment.Properties.Items"),
            resources.GetString("comboBoxEditComment.Properties.Items1")});
            this.comboBoxEditComment.TextChanged += new System.EventHandler(this.comboBoxEditDelimiter_TextChanged);
            // 
            // labelControl9
            // 
            this.labelControl9.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl9, "labelControl9");
            this.labelControl9.Name = "labelControl9";
            // 
            // comboBoxEditScape
            // 
            resources.ApplyResources(this.comboBoxEditScape, "comboBoxEditScape");
            this.comboBoxEditScape.Name = "comboBoxEditScape";
            this.comboBoxEditScape.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditScape.Properties.Buttons"))))});
            this.comboBoxEditScape.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxEditScape.Properties.Items"),
            resources.GetString("comboBoxEditScape.Properties.Items1"),
            resources.GetString("comboBoxEditScape.Properties.Items2")});
            this.comboBoxEditScape.TextChanged += new System.EventHandler(this.comboBoxEditDelimiter_TextChanged);
            // 
            // labelControl8
            // 
            this.labelControl8.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            // 
            // comboBoxEditQuote
            // 
            resources.ApplyResources(this.comboBoxEditQuote, "comboBoxEditQuote");
            this.comboBoxEditQuote.Name = "comboBoxEditQuote";
            this.comboBoxEditQuote.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditQuote.Properties.Buttons"))))});
            this.comboBoxEditQuote.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxEditQuote.Properties.Items"),
            resources.GetString("comboBoxEditQuote.Properties.Items1")});
            this.comboBoxEditQuote.TextChanged += new System.EventHandler(this.comboBoxEditDelimiter_TextChanged);
            // 
            // labelControl7
            // 
            this.labelControl7.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // checkEditFirstLineIsHeader
            // 
            resources.ApplyResources(this.checkEditFirstLineIsHeader, "checkEditFirstLineIsHeader");
            this.checkEditFirstLineIsHeader.Name = "checkEditFirstLineIsHeader";
            this.checkEditFirstLineIsHeader.Properties.Caption = resources.GetString("checkEditFirstLineIsHeader.Properties.Caption");
            this.checkEditFirstLineIsHeader.CheckedChanged += new System.EventHandler(this.checkEditFirstLineIsHeader_CheckedChanged);
            // 
            // comboBoxEditDelimiter
            // 
            resources.ApplyResources(this.comboBoxEditDelimiter, "comboBoxEditDelimiter");
            this.comboBoxEditDelimiter.Name = "comboBoxEditDelimiter";
            this.comboBoxEditDelimiter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditDelimiter.Properties.Buttons"))))});
            this.comboBoxEditDelimiter.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxEditDelimiter.Properties.Items"),
            resources.GetString("comboBoxEditDelimiter.Properties.Items1"),
            resources.GetString("comboBoxEditDelimiter.Properties.Items2")});
            this.comboBoxEditDelimiter.TextChanged += new System.EventHandler(this.comboBoxEditDelimiter_TextChanged);
            // 
            // labelControl6
            // 
            this.labelControl6.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // completionWizardPage1
            // 
            this.completionWizardPage1.Controls.Add(this.lookUpEditTargetFolder);
            this.completionWizardPage1.Controls.Add(this.simpleButtonCancel);
            this.completionWizardPage1.Controls.Add(this.labelControlProgress);
            this.completionWizardPage1.Controls.Add(this.progressBarControl1);
            this.completionWizardPage1.Controls.Add(this.labelControl15);
            this.completionWizardPage1.Controls.Add(this.labelControlDestinationFolder);
            this.completionWizardPage1.Name = "completionWizardPage1";
            resources.ApplyResources(this.completionWizardPage1, "completionWizardPage1");
            // 
            // lookUpEditTargetFolder
            // 
            resources.ApplyResources(this.lookUpEditTargetFolder, "lookUpEditTargetFolder");
            this.lookUpEditTargetFolder.Name = "lookUpEditTargetFolder";
            this.lookUpEditTargetFolder.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lookUpEditTargetFolder.Properties.Buttons"))))});
            this.lookUpEditTargetFolder.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookUpEditTargetFolder.Properties.Columns"), ((int)(resources.GetObject("lookUpEditTargetFolder.Properties.Columns1"))), resources.GetString("lookUpEditTargetFolder.Properties.Columns2"))});
            this.lookUpEditTargetFolder.Properties.NullText = resources.GetString("lookUpEditTargetFolder.Properties.NullText");
            this.lookUpEditTargetFolder.EditValueChanged += new System.EventHandler(this.lookUpEditTargetFolder_EditValueChanged);
            // 
            // simpleButtonCancel
            // 
            resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
            // 
            // labelControlProgress
            // 
            this.labelControlProgress.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.labelControlProgress, "labelControlProgress");
            this.labelControlProgress.Name = "labelControlProgress";
            // 
            // progressBarControl1
            // 
            resources.ApplyResources(this.progressBarControl1, "progressBarControl1");
            this.progressBarControl1.Name = "progressBarControl1";
            // 
            // labelControl15
            // 
            resources.ApplyResources(this.labelControl15, "labelControl15");
            this.labelControl15.Name = "labelControl15";
            // 
            // labelControlDestinationFolder
            // 
            this.labelControlDestinationFolder.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControlDestinationFolder, "labelControlDestinationFolder");
            this.labelControlDestinationFolder.Name = "labelControlDestinationFolder";
            // 
            // wizardPageAssignFields
            // 
            this.wizardPageAssignFields.Controls.Add(this.gridControlFields);
            this.wizardPageAssignFields.Controls.Add(this.labelControl13);
            this.wizardPageAssignFields.Name = "wizardPageAssignFields";
            resources.ApplyResources(this.wizardPageAssignFields, "wizardPageAssignFields");
            // 
            // gridControlFields
            // 
            resources.ApplyResources(this.gridControlFields, "gridControlFields");
            this.gridControlFields.MainView = this.gridViewFields;
            this.gridControlFields.Name = "gridControlFields";
            this.gridControlFields.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1,
            this.repositoryItemLookUpEdit1,
            this.repositoryItemCheckEdit1});
            this.gridControlFields.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewFields});
            // 
            // gridViewFields
            // 
            this.gridViewFields.Appearance.Row.Font = ((System.Drawing.Font)(resources.GetObject("gridViewFields.Appearance.Row.Font")));
            this.gridViewFields.Appearance.Row.Options.UseFont = true;
            this.gridViewFields.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnImport,
            this.gridColumnCSVField,
            this.gridColumnAssignedField});
            this.gridViewFields.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewFields.GridControl = this.gridControlFields;
            this.gridViewFields.Name = "gridViewFields";
            this.gridViewFields.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewFields.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridViewFields.OptionsView.ShowGroupPanel = false;
            this.gridViewFields.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewFields.OptionsView.ShowIndicator = false;
            this.gridViewFields.OptionsView.ShowPreview = true;
            this.gridViewFields.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewFields.PreviewFieldName = "FieldContentExample";
            this.gridViewFields.PreviewIndent = 90;
            this.gridViewFields.RowHeight = 30;
            // 
            // gridColumnImport
            // 
            this.gridColumnImport.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumnImport.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.gridColumnImport, "gridColumnImport");
            this.gridColumnImport.FieldName = "ImportField";
            this.gridColumnImport.MaxWidth = 90;
            this.gridColumnImport.MinWidth = 90;
            this.gridColumnImport.Name = "gridColumnImport";
            // 
            // gridColumnCSVField
            // 
            resources.ApplyResources(this.gridColumnCSVField, "gridColumnCSVField");
            this.gridColumnCSVField.FieldName = "FieldName";
            this.gridColumnCSVField.Name = "gridColumnCSVField";
            this.gridColumnCSVField.OptionsColumn.AllowEdit = false;
            // 
            // gridColumnAssignedField
            // 
            this.gridColumnAssignedField.AppearanceCell.Options.UseTextOptions = true;
            this.gridColumnAssignedField.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Bottom;
            resources.ApplyResources(this.gridColumnAssignedField, "gridColumnAssignedField");
            this.gridColumnAssignedField.ColumnEdit = this.repositoryItemLookUpEdit1;
            this.gridColumnAssignedField.FieldName = "AssignedField";
            this.gridColumnAssignedField.Name = "gridColumnAssignedField";
            // 
            // repositoryItemLookUpEdit1
            // 
            resources.ApplyResources(this.repositoryItemLookUpEdit1, "repositoryItemLookUpEdit1");
            this.repositoryItemLookUpEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemLookUpEdit1.Buttons"))))});
            this.repositoryItemLookUpEdit1.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("repositoryItemLookUpEdit1.Columns"), resources.GetString("repositoryItemLookUpEdit1.Columns1"))});
            this.repositoryItemLookUpEdit1.DisplayMember = "FieldDisplayName";
            this.repositoryItemLookUpEdit1.DropDownRows = 25;
            this.repositoryItemLookUpEdit1.Name = "repositoryItemLookUpEdit1";
            this.repositoryItemLookUpEdit1.EditValueChanged += new System.EventHandler(this.repositoryItemLookUpEdit1_EditValueChanged);
            // 
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
            this.repositoryItemComboBox1.ImmediatePopup = true;
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // labelControl13
            // 
            resources.ApplyResources(this.labelControl13, "labelControl13");
            this.labelControl13.Name = "labelControl13";
            // 
            // openFileDialog1
            // 
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            // 
            // backgroundWorkerImport
            // 
            this.backgroundWorkerImport.WorkerReportsProgress = true;
            this.backgroundWorkerImport.WorkerSupportsCancellation = true;
            this.backgroundWorkerImport.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerImport_DoWork);
            this.backgroundWorkerImport.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerImport_ProgressChanged);
            this.backgroundWorkerImport.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerImport_RunWorkerCompleted);
            // 
            // CSVImportView3
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.wizardControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "CSVImportView3";
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).EndInit();
            this.wizardControl1.ResumeLayout(false);
            this.welcomeWizardPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditType.Properties)).EndInit();
            this.wizardPagePreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditDateTimeFormat.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditEncoding.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditComment.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditScape.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditQuote.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditFirstLineIsHeader.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditDelimiter.Properties)).EndInit();
            this.completionWizardPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEditTargetFolder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).EndInit();
            this.wizardPageAssignFields.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlFields)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewFields)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraWizard.WizardControl wizardControl1;
        private DevExpress.XtraWizard.WelcomeWizardPage welcomeWizardPage1;
        private DevExpress.XtraEditors.SimpleButton simpleButtonChooseFile;
        private DevExpress.XtraEditors.LabelControl labelControlFileName;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditType;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraWizard.WizardPage wizardPagePreview;
        private DevExpress.XtraWizard.CompletionWizardPage completionWizardPage1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditComment;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditScape;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditQuote;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.CheckEdit checkEditFirstLineIsHeader;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditDelimiter;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditEncoding;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditDateTimeFormat;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraEditors.LabelControl labelControlPreviewCount;
        private System.Windows.Forms.DataGridView dataGridView1;
        private DevExpress.XtraEditors.LabelControl labelControlProgress;
        private DevExpress.XtraEditors.ProgressBarControl progressBarControl1;
        private DevExpress.XtraEditors.LabelControl labelControl15;
        private DevExpress.XtraEditors.LabelControl labelControlDestinationFolder;
        private DevExpress.XtraWizard.WizardPage wizardPageAssignFields;
        private DevExpress.XtraGrid.GridControl gridControlFields;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewFields;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnImport;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnCSVField;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnAssignedField;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraEditors.LabelControl labelControl13;
        private System.ComponentModel.BackgroundWorker backgroundWorkerImport;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        private DevExpress.XtraEditors.LookUpEdit lookUpEditTargetFolder;
        private DevExpress.XtraEditors.LabelControl labelControlReading;
        private DevExpress.XtraEditors.LabelControl labelControl12;
    }
}
