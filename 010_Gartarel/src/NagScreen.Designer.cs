namespace Gartarel
{
	partial class NagScreen
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Button NS_BUYNOW;
		private System.Windows.Forms.Button NS_CONTINUE_TEST;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NagScreen));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.NS_BUYNOW = new System.Windows.Forms.Button();
			this.NS_CONTINUE_TEST = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(510, 317);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
			// 
			// NS_BUYNOW
			// 
			this.NS_BUYNOW.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.NS_BUYNOW.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.NS_BUYNOW.Location = new System.Drawing.Point(333, 323);
			this.NS_BUYNOW.Name = "NS_BUYNOW";
			this.NS_BUYNOW.Size = new System.Drawing.Size(165, 23);
			this.NS_BUYNOW.TabIndex = 1;
			this.NS_BUYNOW.Text = "NS_BUYNOW";
			this.NS_BUYNOW.UseVisualStyleBackColor = true;
			this.NS_BUYNOW.Click += new System.EventHandler(this.NS_BUYNOW_Click);
			// 
			// NS_CONTINUE_TEST
			// 
			this.NS_CONTINUE_TEST.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.NS_CONTINUE_TEST.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.NS_CONTINUE_TEST.Location = new System.Drawing.Point(12, 323);
			this.NS_CONTINUE_TEST.Name = "NS_CONTINUE_TEST";
			this.NS_CONTINUE_TEST.Size = new System.Drawing.Size(117, 23);
			this.NS_CONTINUE_TEST.TabIndex = 2;
			this.NS_CONTINUE_TEST.Text = "NS_CONTINUE_TEST";
			this.NS_CONTINUE_TEST.UseVisualStyleBackColor = true;
			// 
			// NagScreen
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(510, 358);
			this.ControlBox = false;
			this.Controls.Add(this.NS_CONTINUE_TEST);
			this.Controls.Add(this.NS_BUYNOW);
			this.Controls.Add(this.pictureBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "NagScreen";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "NagScreen";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
