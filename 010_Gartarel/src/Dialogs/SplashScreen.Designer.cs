namespace Gartarel.Dialogs
{
    partial class SplashScreen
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashScreen));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelRemaining = new System.Windows.Forms.Label();
            this.labelExpired = new System.Windows.Forms.Label();
            this.buttonPurchase = new DevComponents.DotNetBar.ButtonX();
            this.buttonContinue = new DevComponents.DotNetBar.ButtonX();
            this.buttonEnterCode = new DevComponents.DotNetBar.ButtonX();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.AccessibleDescription = null;
            this.pictureBox1.AccessibleName = null;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackgroundImage = null;
            this.pictureBox1.Font = null;
            this.pictureBox1.ImageLocation = null;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // labelRemaining
            // 
            this.labelRemaining.AccessibleDescription = null;
            this.labelRemaining.AccessibleName = null;
            resources.ApplyResources(this.labelRemaining, "labelRemaining");
            this.labelRemaining.Font = null;
            this.labelRemaining.ForeColor = System.Drawing.Color.White;
            this.labelRemaining.Name = "labelRemaining";
            // 
            // labelExpired
            // 
            this.labelExpired.AccessibleDescription = null;
            this.labelExpired.AccessibleName = null;
            resources.ApplyResources(this.labelExpired, "labelExpired");
            this.labelExpired.Font = null;
            this.labelExpired.ForeColor = System.Drawing.Color.White;
            this.labelExpired.Name = "labelExpired";
            // 
            // buttonPurchase
            // 
            this.buttonPurchase.AccessibleDescription = null;
            this.buttonPurchase.AccessibleName = null;
            this.buttonPurchase.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.buttonPurchase, "buttonPurchase");
            this.buttonPurchase.BackgroundImage = null;
            this.buttonPurchase.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonPurchase.Font = null;
            this.buttonPurchase.Name = "buttonPurchase";
            this.buttonPurchase.Click += new System.EventHandler(this.buttonPurchase_Click);
            // 
            // buttonContinue
            // 
            this.buttonContinue.AccessibleDescription = null;
            this.buttonContinue.AccessibleName = null;
            this.buttonContinue.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.buttonContinue, "buttonContinue");
            this.buttonContinue.BackgroundImage = null;
            this.buttonContinue.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonContinue.Font = null;
            this.buttonContinue.Name = "buttonContinue";
            // 
            // buttonEnterCode
            // 
            this.buttonEnterCode.AccessibleDescription = null;
            this.buttonEnterCode.AccessibleName = null;
            this.buttonEnterCode.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.buttonEnterCode, "buttonEnterCode");
            this.buttonEnterCode.BackgroundImage = null;
            this.buttonEnterCode.DialogResult = System.Windows.Forms.DialogResult.Retry;
            this.buttonEnterCode.Font = null;
            this.buttonEnterCode.Name = "buttonEnterCode";
            // 
            // SplashScreen
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DimGray;
            this.BackgroundImage = null;
            this.Controls.Add(this.buttonEnterCode);
            this.Controls.Add(this.buttonContinue);
            this.Controls.Add(this.buttonPurchase);
            this.Controls.Add(this.labelRemaining);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.labelExpired);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "SplashScreen";
            this.Load += new System.EventHandler(this.SplashScreen_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label labelRemaining;
        private System.Windows.Forms.Label labelExpired;
        private DevComponents.DotNetBar.ButtonX buttonPurchase;
        private DevComponents.DotNetBar.ButtonX buttonContinue;
        private DevComponents.DotNetBar.ButtonX buttonEnterCode;
    }
}
