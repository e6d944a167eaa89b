namespace Gartarel.Dialogs
{
    partial class ImportPrepGenericCsv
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportPrepGenericCsv));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.comboBoxTextQualifier = new System.Windows.Forms.ComboBox();
            this.checkBoxFirstRowColumnNames = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxSeparator = new System.Windows.Forms.ComboBox();
            this.dataGridViewColumnMapping = new System.Windows.Forms.DataGridView();
            this.ColumnGartarel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ImportColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxImportType = new System.Windows.Forms.ComboBox();
            this.buttonSelectFile = new System.Windows.Forms.Button();
            this.textBoxImportFile = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonSaveSettings = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.comboBoxSettingsName = new System.Windows.Forms.ComboBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewColumnMapping)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.comboBoxTextQualifier);
            this.groupBox1.Controls.Add(this.checkBoxFirstRowColumnNames);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.comboBoxSeparator);
            this.groupBox1.Controls.Add(this.dataGridViewColumnMapping);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.comboBoxImportType);
            this.groupBox1.Controls.Add(this.buttonSelectFile);
            this.groupBox1.Controls.Add(this.textBoxImportFile);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // comboBoxTextQualifier
            // 
            resources.ApplyResources(this.comboBoxTextQualifier, "comboBoxTextQualifier");
            this.comboBoxTextQualifier.DropDownWidth = 110;
            this.comboBoxTextQualifier.FormattingEnabled = true;
            this.comboBoxTextQualifier.Items.AddRange(new object[] {
            resources.GetString("comboBoxTextQualifier.Items"),
            resources.GetString("comboBoxTextQualifier.Items1"),
            resources.GetString("comboBoxTextQualifier.Items2")});
            this.comboBoxTextQualifier.Name = "comboBoxTextQualifier";
            this.comboBoxTextQualifier.SelectedIndexChanged += new System.EventHandler(this.comboBoxTextQualifier_SelectedIndexChanged);
            // 
            // checkBoxFirstRowColumnNames
            // 
            resources.ApplyResources(this.checkBoxFirstRowColumnNames, "checkBoxFirstRowColumnNames");
            this.checkBoxFirstRowColumnNames.Name = "checkBoxFirstRowColumnNames";
            this.checkBoxFirstRowColumnNames.UseVisualStyleBackColor = true;
            this.checkBoxFirstRowColumnNames.CheckedChanged += new System.EventHandler(this.checkBoxFirstRowColumnNames_CheckedChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // comboBoxSeparator
            // 
            resources.ApplyResources(this.comboBoxSeparator, "comboBoxSeparator");
            this.comboBoxSeparator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSeparator.FormattingEnabled = true;
            this.comboBoxSeparator.Items.AddRange(new object[] {
            resources.GetString("comboBoxSeparator.Items"),
            resources.GetString("comboBoxSeparator.Items1"),
            resources.GetString("comboBoxSeparator.Items2")});
            this.comboBoxSeparator.Name = "comboBoxSeparator";
            this.comboBoxSeparator.SelectedIndexChanged += new System.EventHandler(this.comboBoxSeparator_SelectedIndexChanged);
            // 
            // dataGridViewColumnMapping
            // 
            resources.ApplyResources(this.dataGridViewColumnMapping, "dataGridViewColumnMapping");
            this.dataGridViewColumnMapping.AllowUserToAddRows = false;
            this.dataGridViewColumnMapping.AllowUserToDeleteRows = false;
            this.dataGridViewColumnMapping.AllowUserToResizeRows = false;
            this.dataGridViewColumnMapping.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewColumnMapping.BackgroundColor = System.Drawing.Color.LightSteelBlue;
            this.dataGridViewColumnMapping.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewColumnMapping.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnGartarel,
            this.ImportColumn});
            this.dataGridViewColumnMapping.Name = "dataGridViewColumnMapping";
            this.dataGridViewColumnMapping.RowHeadersVisible = false;
            // 
            // ColumnGartarel
            // 
            resources.ApplyResources(this.ColumnGartarel, "ColumnGartarel");
            this.ColumnGartarel.Name = "ColumnGartarel";
            this.ColumnGartarel.ReadOnly = true;
            // 
            // ImportColumn
            // 
            resources.ApplyResources(this.ImportColumn, "ImportColumn");
            this.ImportColumn.Name = "ImportColumn";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // comboBoxImportType
            // 
            resources.ApplyResources(this.comboBoxImportType, "comboBoxImportType");
            this.comboBoxImportType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxImportType.FormattingEnabled = true;
            this.comboBoxImportType.Items.AddRange(new object[] {
            resources.GetString("comboBoxImportType.Items"),
            resources.GetString("comboBoxImportType.Items1"),
            resources.GetString("comboBoxImportType.Items2")});
            this.comboBoxImportType.Name = "comboBoxImportType";
            this.comboBoxImportType.SelectedIndexChanged += new System.EventHandler(this.comboBoxImportType_SelectedIndexChanged);
            // 
            // buttonSelectFile
            // 
            resources.ApplyResources(this.buttonSelectFile, "buttonSelectFile");
            this.buttonSelectFile.Name = "buttonSelectFile";
            this.buttonSelectFile.UseVisualStyleBackColor = true;
            this.buttonSelectFile.Click += new System.EventHandler(this.buttonSelectFile_Click);
            // 
            // textBoxImportFile
            // 
            resources.ApplyResources(this.textBoxImportFile, "textBoxImportFile");
            this.textBoxImportFile.Name = "textBoxImportFile";
            this.textBoxImportFile.TextChanged += new System.EventHandler(this.textBoxImportFile_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonSaveSettings
            // 
            resources.ApplyResources(this.buttonSaveSettings, "buttonSaveSettings");
            this.buttonSaveSettings.Name = "buttonSaveSettings";
            this.buttonSaveSettings.UseVisualStyleBackColor = true;
            this.buttonSaveSettings.Click += new System.EventHandler(this.buttonSaveSettings_Click);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // comboBoxSettingsName
            // 
            resources.ApplyResources(this.comboBoxSettingsName, "comboBoxSettingsName");
            this.comboBoxSettingsName.FormattingEnabled = true;
            this.comboBoxSettingsName.Name = "comboBoxSettingsName";
            this.comboBoxSettingsName.Sorted = true;
            this.comboBoxSettingsName.SelectedIndexChanged += new System.EventHandler(this.comboBoxSettingsName_SelectedIndexChanged);
            // 
            // ImportPrepGenericCsv
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.comboBoxSettingsName);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.buttonSaveSettings);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Name = "ImportPrepGenericCsv";
            this.Load += new System.EventHandler(this.ImportPrepGenericCsv_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewColumnMapping)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonSelectFile;
        private System.Windows.Forms.TextBox textBoxImportFile;
        private System.Windows.Forms.DataGridView dataGridViewColumnMapping;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBoxImportType;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox comboBoxSeparator;
        private System.Windows.Forms.CheckBox checkBoxFirstRowColumnNames;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox comboBoxTextQualifier;
        private System.Windows.Forms.Button buttonSaveSettings;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox comboBoxSettingsName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnGartarel;
        private System.Windows.Forms.DataGridViewComboBoxColumn ImportColumn;
    }
}
