namespace Gartarel.Views
{
    partial class VCFImportView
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
            this.CB_IMPORT = new DevExpress.XtraEditors.SimpleButton();
            this.CB_CANCEL = new DevExpress.XtraEditors.SimpleButton();
            this.CG_CONTACTS = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.RIC_FOLDER = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.CC_FOLDERS = new DevExpress.XtraEditors.LookUpEdit();
            this.CCHECK_ALL = new DevExpress.XtraEditors.CheckEdit();
            this.CCHECK_IMPORT = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.CG_CONTACTS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RIC_FOLDER)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CC_FOLDERS.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CCHECK_ALL.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CCHECK_IMPORT.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // CB_IMPORT
            // 
            this.CB_IMPORT.Location = new System.Drawing.Point(578, 513);
            this.CB_IMPORT.Name = "CB_IMPORT";
            this.CB_IMPORT.Size = new System.Drawing.Size(155, 22);
            this.CB_IMPORT.TabIndex = 21;
            this.CB_IMPORT.Text = "Import";
            this.CB_IMPORT.Click += new System.EventHandler(this.CB_IMPORT_Click);
            // 
            // CB_CANCEL
            // 
            this.CB_CANCEL.Location = new System.Drawing.Point(739, 513);
            this.CB_CANCEL.Name = "CB_CANCEL";
            this.CB_CANCEL.Size = new System.Drawing.Size(155, 22);
            this.CB_CANCEL.TabIndex = 22;
            this.CB_CANCEL.Text = "Close";
            this.CB_CANCEL.Click += new System.EventHandler(this.CB_CANCEL_Click);
            // 
            // CG_CONTACTS
            // 
            this.CG_CONTACTS.Location = new System.Drawing.Point(12, 47);
            this.CG_CONTACTS.MainView = this.gridView1;
            this.CG_CONTACTS.Name = "CG_CONTACTS";
            this.CG_CONTACTS.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.RIC_FOLDER});
            this.CG_CONTACTS.Size = new System.Drawing.Size(882, 449);
            this.CG_CONTACTS.TabIndex = 23;
            this.CG_CONTACTS.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.CG_CONTACTS;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ShowColumnHeaders = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // RIC_FOLDER
            // 
            this.RIC_FOLDER.AutoHeight = false;
            this.RIC_FOLDER.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.RIC_FOLDER.Name = "RIC_FOLDER";
            // 
            // CC_FOLDERS
            // 
            this.CC_FOLDERS.Location = new System.Drawing.Point(671, 21);
            this.CC_FOLDERS.Name = "CC_FOLDERS";
            this.CC_FOLDERS.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.CC_FOLDERS.Size = new System.Drawing.Size(223, 20);
            this.CC_FOLDERS.TabIndex = 24;
            this.CC_FOLDERS.Closed += new DevExpress.XtraEditors.Controls.ClosedEventHandler(this.CC_FOLDERS_Closed);
            // 
            // CCHECK_ALL
            // 
            this.CCHECK_ALL.Location = new System.Drawing.Point(622, 21);
            this.CCHECK_ALL.Name = "CCHECK_ALL";
            this.CCHECK_ALL.Properties.Caption = "";
            this.CCHECK_ALL.Size = new System.Drawing.Size(26, 18);
            this.CCHECK_ALL.TabIndex = 25;
            this.CCHECK_ALL.ToolTip = "Assign folder to all contacts";
            this.CCHECK_ALL.CheckedChanged += new System.EventHandler(this.CCHECK_ALL_CheckedChanged);
            // 
            // CCHECK_IMPORT
            // 
            this.CCHECK_IMPORT.Location = new System.Drawing.Point(49, 21);
            this.CCHECK_IMPORT.Name = "CCHECK_IMPORT";
            this.CCHECK_IMPORT.Properties.Caption = "Select or deselect all contacts";
            this.CCHECK_IMPORT.Size = new System.Drawing.Size(169, 18);
            this.CCHECK_IMPORT.TabIndex = 26;
            this.CCHECK_IMPORT.CheckedChanged += new System.EventHandler(this.CCHECK_IMPORT_CheckedChanged);
            // 
            // VCFImportView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(906, 547);
            this.ControlBox = false;
            this.Controls.Add(this.CCHECK_IMPORT);
            this.Controls.Add(this.CCHECK_ALL);
            this.Controls.Add(this.CC_FOLDERS);
            this.Controls.Add(this.CG_CONTACTS);
            this.Controls.Add(this.CB_CANCEL);
            this.Controls.Add(this.CB_IMPORT);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "VCFImportView";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "VCF Import";
            this.Load += new System.EventHandler(this.VCFImportView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.CG_CONTACTS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RIC_FOLDER)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CC_FOLDERS.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CCHECK_ALL.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CCHECK_IMPORT.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.SimpleButton CB_IMPORT;
        private DevExpress.XtraEditors.SimpleButton CB_CANCEL;
        private DevExpress.XtraGrid.GridControl CG_CONTACTS;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox RIC_FOLDER;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraEditors.LookUpEdit CC_FOLDERS;
        private DevExpress.XtraEditors.CheckEdit CCHECK_ALL;
        private DevExpress.XtraEditors.CheckEdit CCHECK_IMPORT;
    }
}
