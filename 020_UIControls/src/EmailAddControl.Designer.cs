namespace UIControls
{
    partial class EmailAddControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailAddControl));
            this.pictureBoxNew = new System.Windows.Forms.PictureBox();
            this.labelInfo = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNew)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxNew
            // 
            this.pictureBoxNew.AccessibleDescription = null;
            this.pictureBoxNew.AccessibleName = null;
            resources.ApplyResources(this.pictureBoxNew, "pictureBoxNew");
            this.pictureBoxNew.BackgroundImage = null;
            this.pictureBoxNew.Font = null;
            this.pictureBoxNew.ImageLocation = null;
            this.pictureBoxNew.Name = "pictureBoxNew";
            this.pictureBoxNew.TabStop = false;
            this.pictureBoxNew.Click += new System.EventHandler(this.pictureBox1New_Click);
            // 
            // labelInfo
            // 
            this.labelInfo.AccessibleDescription = null;
            this.labelInfo.AccessibleName = null;
            this.labelInfo.AllowDrop = true;
            resources.ApplyResources(this.labelInfo, "labelInfo");
            this.labelInfo.Font = null;
            this.labelInfo.Name = "labelInfo";
            // 
            // EmailAddControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.pictureBoxNew);
            this.Name = "EmailAddControl";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNew)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBoxNew;
        private System.Windows.Forms.Label labelInfo;
    }
}
