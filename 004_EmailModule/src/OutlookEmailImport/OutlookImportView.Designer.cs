namespace OutlookEmailImport
{
  partial class OutlookImportView
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutlookImportView));
      this.treeList1 = new DevExpress.XtraTreeList.TreeList();
      this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
      this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
      this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
      this.grcSourceFolders = new DevExpress.XtraEditors.GroupControl();
      this.grcDestinationFolder = new DevExpress.XtraEditors.GroupControl();
      this.lbcDestinationFolder = new DevExpress.XtraEditors.ListBoxControl();
      this.grcTargetAccount = new DevExpress.XtraEditors.GroupControl();
      this.chkUnread = new DevExpress.XtraEditors.CheckEdit();
      this.comboAccount = new System.Windows.Forms.ComboBox();
      this.lblControlFinish = new System.Windows.Forms.Label();
      this.proGress = new DevExpress.XtraEditors.ProgressBarControl();
      ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.grcSourceFolders)).BeginInit();
      this.grcSourceFolders.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.grcDestinationFolder)).BeginInit();
      this.grcDestinationFolder.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.lbcDestinationFolder)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.grcTargetAccount)).BeginInit();
      this.grcTargetAccount.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.chkUnread.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.proGress.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // treeList1
      // 
      resources.ApplyResources(this.treeList1, "treeList1");
      this.treeList1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
      this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1,
            this.treeListColumn2});
      this.treeList1.Name = "treeList1";
      this.treeList1.OptionsView.ShowCheckBoxes = true;
      this.treeList1.OptionsView.ShowFocusedFrame = false;
      this.treeList1.OptionsView.ShowHorzLines = false;
      this.treeList1.OptionsView.ShowIndicator = false;
      this.treeList1.OptionsView.ShowVertLines = false;
      this.treeList1.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.treeList1_AfterCheckNode);
      // 
      // treeListColumn1
      // 
      resources.ApplyResources(this.treeListColumn1, "treeListColumn1");
      this.treeListColumn1.FieldName = "DisplayName";
      this.treeListColumn1.Name = "treeListColumn1";
      this.treeListColumn1.OptionsColumn.AllowEdit = false;
      this.treeListColumn1.OptionsColumn.AllowFocus = false;
      this.treeListColumn1.OptionsColumn.AllowMove = false;
      this.treeListColumn1.OptionsColumn.AllowSort = false;
      this.treeListColumn1.OptionsColumn.ReadOnly = true;
      // 
      // treeListColumn2
      // 
      resources.ApplyResources(this.treeListColumn2, "treeListColumn2");
      this.treeListColumn2.FieldName = "ItemCount";
      this.treeListColumn2.Name = "treeListColumn2";
      this.treeListColumn2.OptionsColumn.AllowEdit = false;
      this.treeListColumn2.OptionsColumn.AllowFocus = false;
      this.treeListColumn2.OptionsColumn.AllowMove = false;
      this.treeListColumn2.OptionsColumn.AllowSort = false;
      this.treeListColumn2.OptionsColumn.ReadOnly = true;
      // 
      // simpleButton1
      // 
      resources.ApplyResources(this.simpleButton1, "simpleButton1");
      this.simpleButton1.Name = "simpleButton1";
      this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
      // 
      // simpleButton2
      // 
      resources.ApplyResources(this.simpleButton2, "simpleButton2");
      this.simpleButton2.Name = "simpleButton2";
      this.simpleButton2.Click += new System.EventHandler(this.simpleButton2_Click);
      // 
      // backgroundWorker1
      // 
      this.backgroundWorker1.WorkerReportsProgress = true;
      this.backgroundWorker1.WorkerSupportsCancellation = true;
      this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
      this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
      this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
      // 
      // grcSourceFolders
      // 
      resources.ApplyResources(this.grcSourceFolders, "grcSourceFolders");
      this.grcSourceFolders.Controls.Add(this.treeList1);
      this.grcSourceFolders.Name = "grcSourceFolders";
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
      // grcTargetAccount
      // 
      resources.ApplyResources(this.grcTargetAccount, "grcTargetAccount");
      this.grcTargetAccount.Controls.Add(this.chkUnread);
      this.grcTargetAccount.Controls.Add(this.comboAccount);
      this.grcTargetAccount.Name = "grcTargetAccount";
      // 
      // chkUnread
      // 
      resources.ApplyResources(this.chkUnread, "chkUnread");
      this.chkUnread.Name = "chkUnread";
      this.chkUnread.Properties.Caption = resources.GetString("chkUnread.Properties.Caption");
      // 
      // comboAccount
      // 
      resources.ApplyResources(this.comboAccount, "comboAccount");
      this.comboAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboAccount.FormattingEnabled = true;
      this.comboAccount.Name = "comboAccount";
      // 
      // lblControlFinish
      // 
      resources.ApplyResources(this.lblControlFinish, "lblControlFinish");
      this.lblControlFinish.Name = "lblControlFinish";
      // 
      // proGress
      // 
      resources.ApplyResources(this.proGress, "proGress");
      this.proGress.Name = "proGress";
      this.proGress.Properties.ShowTitle = true;
      // 
      // OutlookImportView
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.proGress);
      this.Controls.Add(this.lblControlFinish);
      this.Controls.Add(this.grcTargetAccount);
      this.Controls.Add(this.grcDestinationFolder);
      this.Controls.Add(this.grcSourceFolders);
      this.Controls.Add(this.simpleButton2);
      this.Controls.Add(this.simpleButton1);
      this.Name = "OutlookImportView";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.Load += new System.EventHandler(this.OutlookImportView_Load);
      ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.grcSourceFolders)).EndInit();
      this.grcSourceFolders.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.grcDestinationFolder)).EndInit();
      this.grcDestinationFolder.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.lbcDestinationFolder)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.grcTargetAccount)).EndInit();
      this.grcTargetAccount.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.chkUnread.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.proGress.Properties)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private DevExpress.XtraTreeList.TreeList treeList1;
    private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
    private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
    private DevExpress.XtraEditors.SimpleButton simpleButton1;
    private DevExpress.XtraEditors.SimpleButton simpleButton2;
    private System.ComponentModel.BackgroundWorker backgroundWorker1;
    private DevExpress.XtraEditors.GroupControl grcSourceFolders;
    private DevExpress.XtraEditors.GroupControl grcDestinationFolder;
    private DevExpress.XtraEditors.ListBoxControl lbcDestinationFolder;
    private DevExpress.XtraEditors.GroupControl grcTargetAccount;
    private System.Windows.Forms.ComboBox comboAccount;
    private System.Windows.Forms.Label lblControlFinish;
    private DevExpress.XtraEditors.CheckEdit chkUnread;
    private DevExpress.XtraEditors.ProgressBarControl proGress;
  }
}
