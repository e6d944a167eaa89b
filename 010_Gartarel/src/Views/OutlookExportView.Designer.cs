namespace Gartarel.Views
{
    partial class OutlookExportView
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelˆscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode f¸r die Designerunterstuetzung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor ge‰ndert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutlookExportView));
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonClose = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxApptSource = new DevExpress.XtraEditors.ComboBoxEdit();
            this.simpleButtonStartExport = new DevExpress.XtraEditors.SimpleButton();
            this.comboBoxApptDest = new DevExpress.XtraEditors.ComboBoxEdit();
            this.progressBarControl1 = new DevExpress.XtraEditors.ProgressBarControl();
            this.checkEditDelete = new DevExpress.XtraEditors.CheckEdit();
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxApptSource.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxApptDest.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDelete.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // xtraTabPage1
            // 
            resources.ApplyResources(this.xtraTabPage1, "xtraTabPage1");
            this.xtraTabPage1.Controls.Add(this.labelControl3);
            this.xtraTabPage1.Controls.Add(this.labelControl2);
            this.xtraTabPage1.Controls.Add(this.simpleButtonClose);
            this.xtraTabPage1.Controls.Add(this.labelControl1);
            this.xtraTabPage1.Controls.Add(this.comboBoxApptSource);
            this.xtraTabPage1.Controls.Add(this.simpleButtonStartExport);
            this.xtraTabPage1.Controls.Add(this.comboBoxApptDest);
            this.xtraTabPage1.Controls.Add(this.progressBarControl1);
            this.xtraTabPage1.Controls.Add(this.checkEditDelete);
            this.xtraTabPage1.Name = "xtraTabPage1";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // simpleButtonClose
            // 
            resources.ApplyResources(this.simpleButtonClose, "simpleButtonClose");
            this.simpleButtonClose.Name = "simpleButtonClose";
            this.simpleButtonClose.Click += new System.EventHandler(this.simpleButtonClose_Click);
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // comboBoxApptSource
            // 
            resources.ApplyResources(this.comboBoxApptSource, "comboBoxApptSource");
            this.comboBoxApptSource.Name = "comboBoxApptSource";
            this.comboBoxApptSource.Properties.AccessibleDescription = resources.GetString("comboBoxApptSource.Properties.AccessibleDescription");
            this.comboBoxApptSource.Properties.AccessibleName = resources.GetString("comboBoxApptSource.Properties.AccessibleName");
            this.comboBoxApptSource.Properties.AutoHeight = ((bool)(resources.GetObject("comboBoxApptSource.Properties.AutoHeight")));
            this.comboBoxApptSource.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxApptSource.Properties.Buttons"))))});
            this.comboBoxApptSource.Properties.NullValuePrompt = resources.GetString("comboBoxApptSource.Properties.NullValuePrompt");
            this.comboBoxApptSource.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxApptSource.SelectedIndexChanged += new System.EventHandler(this.comboBoxApptSource_SelectedIndexChanged);
            // 
            // simpleButtonStartExport
            // 
            resources.ApplyResources(this.simpleButtonStartExport, "simpleButtonStartExport");
            this.simpleButtonStartExport.Name = "simpleButtonStartExport";
            this.simpleButtonStartExport.Click += new System.EventHandler(this.simpleButtonStartExport_Click);
            // 
            // comboBoxApptDest
            // 
            resources.ApplyResources(this.comboBoxApptDest, "comboBoxApptDest");
            this.comboBoxApptDest.Name = "comboBoxApptDest";
            this.comboBoxApptDest.Properties.AccessibleDescription = resources.GetString("comboBoxApptDest.Properties.AccessibleDescription");
            this.comboBoxApptDest.Properties.AccessibleName = resources.GetString("comboBoxApptDest.Properties.AccessibleName");
            this.comboBoxApptDest.Properties.AutoHeight = ((bool)(resources.GetObject("comboBoxApptDest.Properties.AutoHeight")));
            this.comboBoxApptDest.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxApptDest.Properties.Buttons"))))});
            this.comboBoxApptDest.Properties.NullValuePrompt = resources.GetString("comboBoxApptDest.Properties.NullValuePrompt");
            this.comboBoxApptDest.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxApptDest.SelectedIndexChanged += new System.EventHandler(this.comboBoxApptDest_SelectedIndexChanged);
            // 
            // progressBarControl1
            // 
            resources.ApplyResources(this.progressBarControl1, "progressBarControl1");
            this.progressBarControl1.Name = "progressBarControl1";
            this.progressBarControl1.Properties.AccessibleDescription = resources.GetString("progressBarControl1.Properties.AccessibleDescription");
            this.progressBarControl1.Properties.AccessibleName = resources.GetString("progressBarControl1.Properties.AccessibleName");
            this.progressBarControl1.Properties.AutoHeight = ((bool)(resources.GetObject("progressBarControl1.Properties.AutoHeight")));
            // 
            // checkEditDelete
            // 
            resources.ApplyResources(this.checkEditDelete, "checkEditDelete");
            this.checkEditDelete.Name = "checkEditDelete";
            this.checkEditDelete.Properties.AccessibleDescription = resources.GetString("checkEditDelete.Properties.AccessibleDescription");
            this.checkEditDelete.Properties.AccessibleName = resources.GetString("checkEditDelete.Properties.AccessibleName");
            this.checkEditDelete.Properties.AutoHeight = ((bool)(resources.GetObject("checkEditDelete.Properties.AutoHeight")));
            this.checkEditDelete.Properties.Caption = resources.GetString("checkEditDelete.Properties.Caption");
            this.checkEditDelete.Properties.DisplayValueChecked = resources.GetString("checkEditDelete.Properties.DisplayValueChecked");
            this.checkEditDelete.Properties.DisplayValueGrayed = resources.GetString("checkEditDelete.Properties.DisplayValueGrayed");
            this.checkEditDelete.Properties.DisplayValueUnchecked = resources.GetString("checkEditDelete.Properties.DisplayValueUnchecked");
            // 
            // xtraTabControl1
            // 
            resources.ApplyResources(this.xtraTabControl1, "xtraTabControl1");
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.xtraTabPage1;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage1});
            // 
            // OutlookExportView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.xtraTabControl1);
            this.Name = "OutlookExportView";
            this.Load += new System.EventHandler(this.OutlookExportView_Load);
            this.xtraTabPage1.ResumeLayout(false);
            this.xtraTabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxApptSource.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxApptDest.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDelete.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxApptDest;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxApptSource;
        private DevExpress.XtraEditors.SimpleButton simpleButtonStartExport;
        private DevExpress.XtraEditors.SimpleButton simpleButtonClose;
        private DevExpress.XtraEditors.ProgressBarControl progressBarControl1;
        private DevExpress.XtraEditors.CheckEdit checkEditDelete;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl2;
    }
}
