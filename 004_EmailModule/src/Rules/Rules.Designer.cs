namespace EmailModule.Rules
{
    partial class Rules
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Rules));
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gridControlRules = new DevExpress.XtraGrid.GridControl();
            this.gridViewRules = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colActive = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.btNew = new DevExpress.XtraEditors.SimpleButton();
            this.btEdit = new DevExpress.XtraEditors.SimpleButton();
            this.btDuplicate = new DevExpress.XtraEditors.SimpleButton();
            this.btDelete = new DevExpress.XtraEditors.SimpleButton();
            this.btClose = new DevExpress.XtraEditors.SimpleButton();
            this.lblRules = new DevExpress.XtraEditors.LabelControl();
            this.progressBarControl1 = new DevExpress.XtraEditors.ProgressBarControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.btCancel = new DevExpress.XtraEditors.SimpleButton();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.ceAccounts = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlRules)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewRules)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceAccounts.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            this.repositoryItemCheckEdit1.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
            this.repositoryItemCheckEdit1.CheckedChanged += new System.EventHandler(this.repositoryItemCheckEdit1_CheckedChanged);
            // 
            // gridControlRules
            // 
            resources.ApplyResources(this.gridControlRules, "gridControlRules");
            this.gridControlRules.MainView = this.gridViewRules;
            this.gridControlRules.Name = "gridControlRules";
            this.gridControlRules.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewRules});
            // 
            // gridViewRules
            // 
            this.gridViewRules.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.gridViewRules.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colActive,
            this.colName});
            this.gridViewRules.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridViewRules.GridControl = this.gridControlRules;
            this.gridViewRules.Name = "gridViewRules";
            this.gridViewRules.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewRules.OptionsCustomization.AllowColumnResizing = false;
            this.gridViewRules.OptionsCustomization.AllowFilter = false;
            this.gridViewRules.OptionsCustomization.AllowGroup = false;
            this.gridViewRules.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridViewRules.OptionsCustomization.AllowRowSizing = true;
            this.gridViewRules.OptionsCustomization.AllowSort = false;
            this.gridViewRules.OptionsDetail.EnableMasterViewMode = false;
            this.gridViewRules.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gridViewRules.OptionsFilter.AllowFilterEditor = false;
            this.gridViewRules.OptionsFilter.AllowMRUFilterList = false;
            this.gridViewRules.OptionsMenu.EnableColumnMenu = false;
            this.gridViewRules.OptionsMenu.EnableFooterMenu = false;
            this.gridViewRules.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewRules.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
            this.gridViewRules.OptionsMenu.ShowGroupSortSummaryItems = false;
            this.gridViewRules.OptionsMenu.ShowGroupSummaryEditorItem = true;
            this.gridViewRules.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewRules.OptionsSelection.UseIndicatorForSelection = false;
            this.gridViewRules.OptionsView.ShowGroupPanel = false;
            this.gridViewRules.OptionsView.ShowIndicator = false;
            this.gridViewRules.DoubleClick += new System.EventHandler(this.gridViewRules_DoubleClick);
            // 
            // colActive
            // 
            this.colActive.AppearanceHeader.Options.UseTextOptions = true;
            this.colActive.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.colActive, "colActive");
            this.colActive.ColumnEdit = this.repositoryItemCheckEdit1;
            this.colActive.FieldName = "IsActive";
            this.colActive.Name = "colActive";
            this.colActive.OptionsFilter.AllowAutoFilter = false;
            this.colActive.OptionsFilter.AllowFilter = false;
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.OptionsColumn.AllowEdit = false;
            this.colName.OptionsFilter.AllowAutoFilter = false;
            this.colName.OptionsFilter.AllowFilter = false;
            // 
            // btNew
            // 
            resources.ApplyResources(this.btNew, "btNew");
            this.btNew.Name = "btNew";
            this.btNew.Click += new System.EventHandler(this.btNew_Click);
            // 
            // btEdit
            // 
            resources.ApplyResources(this.btEdit, "btEdit");
            this.btEdit.Name = "btEdit";
            this.btEdit.Click += new System.EventHandler(this.btEdit_Click);
            // 
            // btDuplicate
            // 
            resources.ApplyResources(this.btDuplicate, "btDuplicate");
            this.btDuplicate.Name = "btDuplicate";
            this.btDuplicate.Click += new System.EventHandler(this.btDuplicate_Click);
            // 
            // btDelete
            // 
            resources.ApplyResources(this.btDelete, "btDelete");
            this.btDelete.Name = "btDelete";
            this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
            // 
            // btClose
            // 
            this.btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btClose, "btClose");
            this.btClose.Name = "btClose";
            // 
            // lblRules
            // 
            resources.ApplyResources(this.lblRules, "lblRules");
            this.lblRules.Name = "lblRules";
            // 
            // progressBarControl1
            // 
            resources.ApplyResources(this.progressBarControl1, "progressBarControl1");
            this.progressBarControl1.Name = "progressBarControl1";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.Name = "btCancel";
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // ceAccounts
            // 
            resources.ApplyResources(this.ceAccounts, "ceAccounts");
            this.ceAccounts.Name = "ceAccounts";
            this.ceAccounts.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ceAccounts.Properties.Buttons"))))});
            this.ceAccounts.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.ceAccounts.SelectedIndexChanged += new System.EventHandler(this.comboAccounts_SelectedIndexChanged);
            // 
            // Rules
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControlRules);
            this.Controls.Add(this.ceAccounts);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.progressBarControl1);
            this.Controls.Add(this.lblRules);
            this.Controls.Add(this.btClose);
            this.Controls.Add(this.btDelete);
            this.Controls.Add(this.btDuplicate);
            this.Controls.Add(this.btEdit);
            this.Controls.Add(this.btNew);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Rules";
            this.Load += new System.EventHandler(this.Rules_Load);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlRules)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewRules)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceAccounts.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraGrid.GridControl gridControlRules;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewRules;
        private DevExpress.XtraEditors.SimpleButton btNew;
        private DevExpress.XtraEditors.SimpleButton btEdit;
        private DevExpress.XtraEditors.SimpleButton btDuplicate;
        private DevExpress.XtraEditors.SimpleButton btDelete;
        private DevExpress.XtraEditors.SimpleButton btClose;
        private DevExpress.XtraGrid.Columns.GridColumn colActive;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraEditors.LabelControl lblRules;
        private DevExpress.XtraEditors.ProgressBarControl progressBarControl1;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SimpleButton btCancel;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private DevExpress.XtraEditors.ComboBoxEdit ceAccounts;
    }
}
