namespace UIControls
{
    partial class FolderAddRemControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FolderAddRemControl));
            this.pictureBoxNew = new System.Windows.Forms.PictureBox();
            this.pictureBoxDel = new System.Windows.Forms.PictureBox();
            this.labelInfo = new System.Windows.Forms.Label();
            this.comboBoxEdit1 = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNew)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxNew
            // 
            resources.ApplyResources(this.pictureBoxNew, "pictureBoxNew");
            this.pictureBoxNew.Name = "pictureBoxNew";
            this.pictureBoxNew.TabStop = false;
            this.pictureBoxNew.Click += new System.EventHandler(this.pictureBoxNew_Click);
            // 
            // pictureBoxDel
            // 
            resources.ApplyResources(this.pictureBoxDel, "pictureBoxDel");
            this.pictureBoxDel.Name = "pictureBoxDel";
            this.pictureBoxDel.TabStop = false;
            this.pictureBoxDel.Click += new System.EventHandler(this.pictureBoxDel_Click);
            // 
            // labelInfo
            // 
            this.labelInfo.AllowDrop = true;
            resources.ApplyResources(this.labelInfo, "labelInfo");
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Click += new System.EventHandler(this.labelInfo_Click);
            // 
            // comboBoxEdit1
            // 
            resources.ApplyResources(this.comboBoxEdit1, "comboBoxEdit1");
            this.comboBoxEdit1.Name = "comboBoxEdit1";
            this.comboBoxEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit1.Properties.Buttons"))))});
            this.comboBoxEdit1.Closed += new DevExpress.XtraEditors.Controls.ClosedEventHandler(this.comboBoxEdit1_Closed);
            // 
            // FolderAddRemControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.pictureBoxNew);
            this.Controls.Add(this.pictureBoxDel);
            this.Controls.Add(this.comboBoxEdit1);
            this.Name = "FolderAddRemControl";
            this.Load += new System.EventHandler(this.PhoneNumberControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNew)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit1.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBoxNew;
        private System.Windows.Forms.PictureBox pictureBoxDel;
        private System.Windows.Forms.Label labelInfo;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit1;
    }
}
