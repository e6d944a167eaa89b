namespace EmailModule.EmailDB.Views
{
    partial class ImportMailsView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportMailsView));
            this.fbdImport = new System.Windows.Forms.FolderBrowserDialog();
            this.btSelectFolder = new DevExpress.XtraEditors.SimpleButton();
            this.tbPath = new DevExpress.XtraEditors.TextEdit();
            this.chkSubfolders = new DevExpress.XtraEditors.CheckEdit();
            this.grcChooseFolder = new DevExpress.XtraEditors.GroupControl();
            this.grcChooseAccount = new DevExpress.XtraEditors.GroupControl();
            this.chkUnread = new DevExpress.XtraEditors.CheckEdit();
            this.comboAccount = new System.Windows.Forms.ComboBox();
            this.grcDestinationFolder = new DevExpress.XtraEditors.GroupControl();
            this.lbcDestinationFolder = new DevExpress.XtraEditors.ListBoxControl();
            this.btClose = new DevExpress.XtraEditors.SimpleButton();
            this.btImport = new DevExpress.XtraEditors.SimpleButton();
            this.importWorker = new System.ComponentModel.BackgroundWorker();
            this.proGress = new DevExpress.XtraEditors.ProgressBarControl();
            this.lblMessage = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.tbPath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSubfolders.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grcChooseFolder)).BeginInit();
            this.grcChooseFolder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grcChooseAccount)).BeginInit();
            this.grcChooseAccount.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkUnread.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grcDestinationFolder)).BeginInit();
            this.grcDestinationFolder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lbcDestinationFolder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.proGress.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // fbdImport
            // 
            resources.ApplyResources(this.fbdImport, "fbdImport");
            // 
            // btSelectFolder
            // 
            resources.ApplyResources(this.btSelectFolder, "btSelectFolder");
            this.btSelectFolder.Name = "btSelectFolder";
            this.btSelectFolder.Click += new System.EventHandler(this.btSelectFolder_Click);
            // 
            // tbPath
            // 
            resources.ApplyResources(this.tbPath, "tbPath");
            this.tbPath.Name = "tbPath";
            this.tbPath.Properties.AccessibleDescription = resources.GetString("tbPath.Properties.AccessibleDescription");
            this.tbPath.Properties.AccessibleName = resources.GetString("tbPath.Properties.AccessibleName");
            this.tbPath.Properties.AutoHeight = ((bool)(resources.GetObject("tbPath.Properties.AutoHeight")));
            this.tbPath.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.tbPath.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("tbPath.Properties.Mask.AutoComplete")));
            this.tbPath.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("tbPath.Properties.Mask.BeepOnError")));
            this.tbPath.Properties.Mask.EditMask = resources.GetString("tbPath.Properties.Mask.EditMask");
            this.tbPath.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("tbPath.Properties.Mask.IgnoreMaskBlank")));
            this.tbPath.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("tbPath.Properties.Mask.MaskType")));
            this.tbPath.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("tbPath.Properties.Mask.PlaceHolder")));
            this.tbPath.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("tbPath.Properties.Mask.SaveLiteral")));
            this.tbPath.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("tbPath.Properties.Mask.ShowPlaceHolders")));
            this.tbPath.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("tbPath.Properties.Mask.UseMaskAsDisplayFormat")));
            this.tbPath.Properties.NullValuePrompt = resources.GetString("tbPath.Properties.NullValuePrompt");
            // 
            // chkSubfolders
            // 
            resources.ApplyResources(this.chkSubfolders, "chkSubfolders");
            this.chkSubfolders.Name = "chkSubfolders";
            this.chkSubfolders.Properties.AccessibleDescription = resources.GetString("chkSubfolders.Properties.AccessibleDescription");
            this.chkSubfolders.Properties.AccessibleName = resources.GetString("chkSubfolders.Properties.AccessibleName");
            this.chkSubfolders.Properties.AutoHeight = ((bool)(resources.GetObject("chkSubfolders.Properties.AutoHeight")));
            this.chkSubfolders.Properties.Caption = resources.GetString("chkSubfolders.Properties.Caption");
            this.chkSubfolders.Properties.DisplayValueChecked = resources.GetString("chkSubfolders.Properties.DisplayValueChecked");
            this.chkSubfolders.Properties.DisplayValueGrayed = resources.GetString("chkSubfolders.Properties.DisplayValueGrayed");
            this.chkSubfolders.Properties.DisplayValueUnchecked = resources.GetString("chkSubfolders.Properties.DisplayValueUnchecked");
            // 
            // grcChooseFolder
            // 
            resources.ApplyResources(this.grcChooseFolder, "grcChooseFolder");
            this.grcChooseFolder.Controls.Add(this.tbPath);
            this.grcChooseFolder.Controls.Add(this.chkSubfolders);
            this.grcChooseFolder.Controls.Add(this.btSelectFolder);
            this.grcChooseFolder.Name = "grcChooseFolder";
            // 
            // grcChooseAccount
            // 
            resources.ApplyResources(this.grcChooseAccount, "grcChooseAccount");
            this.grcChooseAccount.Controls.Add(this.chkUnread);
            this.grcChooseAccount.Controls.Add(this.comboAccount);
            this.grcChooseAccount.Name = "grcChooseAccount";
            // 
            // chkUnread
            // 
            resources.ApplyResources(this.chkUnread, "chkUnread");
            this.chkUnread.Name = "chkUnread";
            this.chkUnread.Properties.AccessibleDescription = resources.GetString("chkUnread.Properties.AccessibleDescription");
            this.chkUnread.Properties.AccessibleName = resources.GetString("chkUnread.Properties.AccessibleName");
            this.chkUnread.Properties.AutoHeight = ((bool)(resources.GetObject("chkUnread.Properties.AutoHeight")));
            this.chkUnread.Properties.Caption = resources.GetString("chkUnread.Properties.Caption");
            this.chkUnread.Properties.DisplayValueChecked = resources.GetString("chkUnread.Properties.DisplayValueChecked");
            this.chkUnread.Properties.DisplayValueGrayed = resources.GetString("chkUnread.Properties.DisplayValueGrayed");
            this.chkUnread.Properties.DisplayValueUnchecked = resources.GetString("chkUnread.Properties.DisplayValueUnchecked");
            // 
            // comboAccount
            // 
            resources.ApplyResources(this.comboAccount, "comboAccount");
            this.comboAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboAccount.FormattingEnabled = true;
            this.comboAccount.Name = "comboAccount";
            // 
            // grcDestinationFolder
            // 
            resources.ApplyResources(this.grcDestinationFolder, "grcDestinationFolder");
            this.grcDestinationFolder.Controls.Add(this.lbcDestinationFolder);
            this.grcDestinationFolder.Name = "grcDestinationFolder";
            // 
            // lbcDestinationFolder
            // 
            resources.ApplyResources(this.lbcDestinationFolder, "lbcDestinationFolder");
            this.lbcDestinationFolder.Name = "lbcDestinationFolder";
            // 
            // btClose
            // 
            resources.ApplyResources(this.btClose, "btClose");
            this.btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btClose.Name = "btClose";
            // 
            // btImport
            // 
            resources.ApplyResources(this.btImport, "btImport");
            this.btImport.Name = "btImport";
            this.btImport.Click += new System.EventHandler(this.btImport_Click);
            // 
            // importWorker
            // 
            this.importWorker.WorkerReportsProgress = true;
            this.importWorker.WorkerSupportsCancellation = true;
            this.importWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.importWorker_DoWork);
            this.importWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.importWorker_ProgressChanged);
            this.importWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.importWorker_RunWorkerCompleted);
            // 
            // proGress
            // 
            resources.ApplyResources(this.proGress, "proGress");
            this.proGress.Name = "proGress";
            this.proGress.Properties.AccessibleDescription = resources.GetString("proGress.Properties.AccessibleDescription");
            this.proGress.Properties.AccessibleName = resources.GetString("proGress.Properties.AccessibleName");
            this.proGress.Properties.AutoHeight = ((bool)(resources.GetObject("proGress.Properties.AutoHeight")));
            this.proGress.Properties.ShowTitle = true;
            // 
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.Name = "lblMessage";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.proGress);
            this.Controls.Add(this.btImport);
            this.Controls.Add(this.btClose);
            this.Controls.Add(this.grcDestinationFolder);
            this.Controls.Add(this.grcChooseAccount);
            this.Controls.Add(this.grcChooseFolder);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "ImportMailsView";
            this.Load += new System.EventHandler(this.ImportMailsView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tbPath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSubfolders.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grcChooseFolder)).EndInit();
            this.grcChooseFolder.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grcChooseAccount)).EndInit();
            this.grcChooseAccount.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkUnread.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grcDestinationFolder)).EndInit();
            this.grcDestinationFolder.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lbcDestinationFolder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.proGress.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FolderBrowserDialog fbdImport;
        private DevExpress.XtraEditors.SimpleButton btSelectFolder;
        private DevExpress.XtraEditors.TextEdit tbPath;
        private DevExpress.XtraEditors.CheckEdit chkSubfolders;
        private DevExpress.XtraEditors.GroupControl grcChooseFolder;
        private DevExpress.XtraEditors.GroupControl grcChooseAccount;
        private DevExpress.XtraEditors.GroupControl grcDestinationFolder;
        private DevExpress.XtraEditors.ListBoxControl lbcDestinationFolder;
        private DevExpress.XtraEditors.SimpleButton btClose;
        private DevExpress.XtraEditors.SimpleButton btImport;
        private System.Windows.Forms.ComboBox comboAccount;
        private System.ComponentModel.BackgroundWorker importWorker;
        private DevExpress.XtraEditors.ProgressBarControl proGress;
        private DevExpress.XtraEditors.LabelControl lblMessage;
        private DevExpress.XtraEditors.CheckEdit chkUnread;
    }
}
