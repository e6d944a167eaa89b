namespace JalreRo
{
    partial class Form1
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.CB_START = new System.Windows.Forms.Button();
            this.TXT_IP = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // CB_START
            // 
            this.CB_START.Location = new System.Drawing.Point(71, 35);
            this.CB_START.Name = "CB_START";
            this.CB_START.Size = new System.Drawing.Size(141, 23);
            this.CB_START.TabIndex = 0;
            this.CB_START.Text = "Server starten";
            this.CB_START.UseVisualStyleBackColor = true;
            this.CB_START.Click += new System.EventHandler(this.CB_START_Click);
            // 
            // TXT_IP
            // 
            this.TXT_IP.Location = new System.Drawing.Point(71, 65);
            this.TXT_IP.Name = "TXT_IP";
            this.TXT_IP.Size = new System.Drawing.Size(141, 20);
            this.TXT_IP.TabIndex = 1;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Controls.Add(this.TXT_IP);
            this.Controls.Add(this.CB_START);
            this.Name = "Form1";
            this.Text = "Form1";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button CB_START;
        private System.Windows.Forms.TextBox TXT_IP;
    }
}
