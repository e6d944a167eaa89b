namespace Gartarel.Views {
    partial class iCalendarImportView {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iCalendarImportView));
            this.textEditICalFile = new DevExpress.XtraEditors.TextEdit();
            this.simpleButtonClose = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonImport = new DevExpress.XtraEditors.SimpleButton();
            this.comboBoxEdit1 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.simpleButtonOpenFile = new DevExpress.XtraEditors.SimpleButton();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.textEditICalFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // textEditICalFile
            // 
            resources.ApplyResources(this.textEditICalFile, "textEditICalFile");
            this.textEditICalFile.Name = "textEditICalFile";
            this.textEditICalFile.Properties.AccessibleDescription = resources.GetString("textEditICalFile.Properties.AccessibleDescription");
            this.textEditICalFile.Properties.AccessibleName = resources.GetString("textEditICalFile.Properties.AccessibleName");
            this.textEditICalFile.Properties.AutoHeight = ((bool)(resources.GetObject("textEditICalFile.Properties.AutoHeight")));
            this.textEditICalFile.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("textEditICalFile.Properties.Mask.AutoComplete")));
            this.textEditICalFile.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("textEditICalFile.Properties.Mask.BeepOnError")));
            this.textEditICalFile.Properties.Mask.EditMask = resources.GetString("textEditICalFile.Properties.Mask.EditMask");
            this.textEditICalFile.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("textEditICalFile.Properties.Mask.IgnoreMaskBlank")));
            this.textEditICalFile.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textEditICalFile.Properties.Mask.MaskType")));
            this.textEditICalFile.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("textEditICalFile.Properties.Mask.PlaceHolder")));
            this.textEditICalFile.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("textEditICalFile.Properties.Mask.SaveLiteral")));
            this.textEditICalFile.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("textEditICalFile.Properties.Mask.ShowPlaceHolders")));
            this.textEditICalFile.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("textEditICalFile.Properties.Mask.UseMaskAsDisplayFormat")));
            this.textEditICalFile.Properties.NullValuePrompt = resources.GetString("textEditICalFile.Properties.NullValuePrompt");
            this.textEditICalFile.TextChanged += new System.EventHandler(this.textEditICalFile_TextChanged);
            // 
            // simpleButtonClose
            // 
            resources.ApplyResources(this.simpleButtonClose, "simpleButtonClose");
            this.simpleButtonClose.Name = "simpleButtonClose";
            this.simpleButtonClose.Click += new System.EventHandler(this.simpleButtonClose_Click);
            // 
            // simpleButtonImport
            // 
            resources.ApplyResources(this.simpleButtonImport, "simpleButtonImport");
            this.simpleButtonImport.Name = "simpleButtonImport";
            this.simpleButtonImport.Click += new System.EventHandler(this.simpleButtonImport_Click);
            // 
            // comboBoxEdit1
            // 
            resources.ApplyResources(this.comboBoxEdit1, "comboBoxEdit1");
            this.comboBoxEdit1.Name = "comboBoxEdit1";
            this.comboBoxEdit1.Properties.AccessibleDescription = resources.GetString("comboBoxEdit1.Properties.AccessibleDescription");
            this.comboBoxEdit1.Properties.AccessibleName = resources.GetString("comboBoxEdit1.Properties.AccessibleName");
            this.comboBoxEdit1.Properties.AutoHeight = ((bool)(resources.GetObject("comboBoxEdit1.Properties.AutoHeight")));
            this.comboBoxEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit1.Properties.Buttons"))))});
            this.comboBoxEdit1.Properties.NullValuePrompt = resources.GetString("comboBoxEdit1.Properties.NullValuePrompt");
            this.comboBoxEdit1.SelectedIndexChanged += new System.EventHandler(this.comboBoxEdit1_SelectedIndexChanged);
            // 
            // simpleButtonOpenFile
            // 
            resources.ApplyResources(this.simpleButtonOpenFile, "simpleButtonOpenFile");
            this.simpleButtonOpenFile.Name = "simpleButtonOpenFile";
            this.simpleButtonOpenFile.Click += new System.EventHandler(this.simpleButtonOpenFile_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // iCalendarImportView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.simpleButtonClose);
            this.Controls.Add(this.textEditICalFile);
            this.Controls.Add(this.simpleButtonImport);
            this.Controls.Add(this.simpleButtonOpenFile);
            this.Controls.Add(this.comboBoxEdit1);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "iCalendarImportView";
            this.Load += new System.EventHandler(this.iCalendarImportView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.textEditICalFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit1.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit1;
        private DevExpress.XtraEditors.SimpleButton simpleButtonClose;
        private DevExpress.XtraEditors.SimpleButton simpleButtonImport;
        private DevExpress.XtraEditors.SimpleButton simpleButtonOpenFile;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private DevExpress.XtraEditors.TextEdit textEditICalFile;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
    }
}
