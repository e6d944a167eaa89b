namespace Gartarel.Views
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutlookImportView));
            this.checkEditDelete = new DevExpress.XtraEditors.CheckEdit();
            this.simpleButtonClose = new DevExpress.XtraEditors.SimpleButton();
            this.comboBoxEditApptDestination = new DevExpress.XtraEditors.ComboBoxEdit();
            this.progressBarControl1 = new DevExpress.XtraEditors.ProgressBarControl();
            this.simpleButtonImportAppts = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditApptSource = new DevExpress.XtraEditors.ComboBoxEdit();
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.xtraTabPage4 = new DevExpress.XtraTab.XtraTabPage();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.progressBarControl2 = new DevExpress.XtraEditors.ProgressBarControl();
            this.simpleButtonImportContacts = new DevExpress.XtraEditors.SimpleButton();
            this.comboBoxEditContactDest = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditContactSource = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDelete.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditApptDestination.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditApptSource.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            this.xtraTabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditContactDest.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditContactSource.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // checkEditDelete
            // 
            resources.ApplyResources(this.checkEditDelete, "checkEditDelete");
            this.checkEditDelete.Name = "checkEditDelete";
            this.checkEditDelete.Properties.AutoHeight = ((bool)(resources.GetObject("checkEditDelete.Properties.AutoHeight")));
            this.checkEditDelete.Properties.Caption = resources.GetString("checkEditDelete.Properties.Caption");
            // 
            // simpleButtonClose
            // 
            resources.ApplyResources(this.simpleButtonClose, "simpleButtonClose");
            this.simpleButtonClose.Name = "simpleButtonClose";
            this.simpleButtonClose.Click += new System.EventHandler(this.simpleButtonClose_Click);
            // 
            // comboBoxEditApptDestination
            // 
            resources.ApplyResources(this.comboBoxEditApptDestination, "comboBoxEditApptDestination");
            this.comboBoxEditApptDestination.Name = "comboBoxEditApptDestination";
            this.comboBoxEditApptDestination.Properties.AutoHeight = ((bool)(resources.GetObject("comboBoxEditApptDestination.Properties.AutoHeight")));
            this.comboBoxEditApptDestination.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditApptDestination.Properties.Buttons"))))});
            this.comboBoxEditApptDestination.Properties.NullText = resources.GetString("comboBoxEditApptDestination.Properties.NullText");
            this.comboBoxEditApptDestination.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditApptDestination.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditApptDestination_SelectedIndexChanged);
            // 
            // progressBarControl1
            // 
            resources.ApplyResources(this.progressBarControl1, "progressBarControl1");
            this.progressBarControl1.Name = "progressBarControl1";
            // 
            // simpleButtonImportAppts
            // 
            resources.ApplyResources(this.simpleButtonImportAppts, "simpleButtonImportAppts");
            this.simpleButtonImportAppts.Name = "simpleButtonImportAppts";
            this.simpleButtonImportAppts.Click += new System.EventHandler(this.simpleButtonImportAppts_Click);
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // comboBoxEditApptSource
            // 
            resources.ApplyResources(this.comboBoxEditApptSource, "comboBoxEditApptSource");
            this.comboBoxEditApptSource.Name = "comboBoxEditApptSource";
            this.comboBoxEditApptSource.Properties.AutoHeight = ((bool)(resources.GetObject("comboBoxEditApptSource.Properties.AutoHeight")));
            this.comboBoxEditApptSource.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditApptSource.Properties.Buttons"))))});
            this.comboBoxEditApptSource.Properties.NullText = resources.GetString("comboBoxEditApptSource.Properties.NullText");
            this.comboBoxEditApptSource.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditApptSource.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditApptSource_SelectedIndexChanged);
            // 
            // xtraTabControl1
            // 
            resources.ApplyResources(this.xtraTabControl1, "xtraTabControl1");
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.xtraTabPage1;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage1,
            this.xtraTabPage4});
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Controls.Add(this.label2);
            this.xtraTabPage1.Controls.Add(this.labelControl1);
            this.xtraTabPage1.Controls.Add(this.label1);
            this.xtraTabPage1.Controls.Add(this.checkEditDelete);
            this.xtraTabPage1.Controls.Add(this.progressBarControl1);
            this.xtraTabPage1.Controls.Add(this.comboBoxEditApptDestination);
            this.xtraTabPage1.Controls.Add(this.comboBoxEditApptSource);
            this.xtraTabPage1.Controls.Add(this.simpleButtonImportAppts);
            this.xtraTabPage1.Name = "xtraTabPage1";
            resources.ApplyResources(this.xtraTabPage1, "xtraTabPage1");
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
            // xtraTabPage4
            // 
            this.xtraTabPage4.Controls.Add(this.label3);
            this.xtraTabPage4.Controls.Add(this.label4);
            this.xtraTabPage4.Controls.Add(this.progressBarControl2);
            this.xtraTabPage4.Controls.Add(this.simpleButtonImportContacts);
            this.xtraTabPage4.Controls.Add(this.comboBoxEditContactDest);
            this.xtraTabPage4.Controls.Add(this.labelControl2);
            this.xtraTabPage4.Controls.Add(this.comboBoxEditContactSource);
            this.xtraTabPage4.Name = "xtraTabPage4";
            resources.ApplyResources(this.xtraTabPage4, "xtraTabPage4");
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // progressBarControl2
            // 
            resources.ApplyResources(this.progressBarControl2, "progressBarControl2");
            this.progressBarControl2.Name = "progressBarControl2";
            // 
            // simpleButtonImportContacts
            // 
            resources.ApplyResources(this.simpleButtonImportContacts, "simpleButtonImportContacts");
            this.simpleButtonImportContacts.Name = "simpleButtonImportContacts";
            this.simpleButtonImportContacts.Click += new System.EventHandler(this.simpleButtonImportContacts_Click);
            // 
            // comboBoxEditContactDest
            // 
            resources.ApplyResources(this.comboBoxEditContactDest, "comboBoxEditContactDest");
            this.comboBoxEditContactDest.Name = "comboBoxEditContactDest";
            this.comboBoxEditContactDest.Properties.AutoHeight = ((bool)(resources.GetObject("comboBoxEditContactDest.Properties.AutoHeight")));
            this.comboBoxEditContactDest.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditContactDest.Properties.Buttons"))))});
            this.comboBoxEditContactDest.Properties.NullText = resources.GetString("comboBoxEditContactDest.Properties.NullText");
            this.comboBoxEditContactDest.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditContactDest.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditContactDest_SelectedIndexChanged);
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // comboBoxEditContactSource
            // 
            resources.ApplyResources(this.comboBoxEditContactSource, "comboBoxEditContactSource");
            this.comboBoxEditContactSource.Name = "comboBoxEditContactSource";
            this.comboBoxEditContactSource.Properties.AutoHeight = ((bool)(resources.GetObject("comboBoxEditContactSource.Properties.AutoHeight")));
            this.comboBoxEditContactSource.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditContactSource.Properties.Buttons"))))});
            this.comboBoxEditContactSource.Properties.NullText = resources.GetString("comboBoxEditContactSource.Properties.NullText");
            this.comboBoxEditContactSource.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditContactSource.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditContactSource_SelectedIndexChanged);
            // 
            // OutlookImportView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.xtraTabControl1);
            this.Controls.Add(this.simpleButtonClose);
            this.Name = "OutlookImportView";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.OutlookImportView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDelete.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditApptDestination.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditApptSource.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.xtraTabPage1.ResumeLayout(false);
            this.xtraTabPage1.PerformLayout();
            this.xtraTabPage4.ResumeLayout(false);
            this.xtraTabPage4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditContactDest.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditContactSource.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditApptSource;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SimpleButton simpleButtonImportAppts;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage4;
        private DevExpress.XtraEditors.ProgressBarControl progressBarControl1;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditApptDestination;
        private DevExpress.XtraEditors.ProgressBarControl progressBarControl2;
        private DevExpress.XtraEditors.SimpleButton simpleButtonImportContacts;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditContactDest;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditContactSource;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.SimpleButton simpleButtonClose;
        private DevExpress.XtraEditors.CheckEdit checkEditDelete;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
    }
}
