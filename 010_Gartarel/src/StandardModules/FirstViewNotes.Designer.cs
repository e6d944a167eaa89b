namespace StandardModules
{
    partial class FirstViewNotes
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirstViewNotes));
            this.lbl_Caption = new DevExpress.XtraEditors.LabelControl();
            this.lbl_Message = new DevExpress.XtraEditors.LabelControl();
            this.CB_CLOSE = new DevExpress.XtraEditors.SimpleButton();
            this.CHECK_SHOW_AGAIN = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.CHECK_SHOW_AGAIN.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lbl_Caption
            // 
            resources.ApplyResources(this.lbl_Caption, "lbl_Caption");
            this.lbl_Caption.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Underline);
            this.lbl_Caption.Appearance.Options.UseFont = true;
            this.lbl_Caption.Name = "lbl_Caption";
            // 
            // lbl_Message
            // 
            resources.ApplyResources(this.lbl_Message, "lbl_Message");
            this.lbl_Message.Appearance.Font = new System.Drawing.Font("Tahoma", 9.75F);
            this.lbl_Message.Appearance.Options.UseFont = true;
            this.lbl_Message.Appearance.Options.UseTextOptions = true;
            this.lbl_Message.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.lbl_Message.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.lbl_Message.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lbl_Message.Name = "lbl_Message";
            // 
            // CB_CLOSE
            // 
            resources.ApplyResources(this.CB_CLOSE, "CB_CLOSE");
            this.CB_CLOSE.Name = "CB_CLOSE";
            this.CB_CLOSE.Click += new System.EventHandler(this.CB_CLOSE_Click);
            // 
            // CHECK_SHOW_AGAIN
            // 
            resources.ApplyResources(this.CHECK_SHOW_AGAIN, "CHECK_SHOW_AGAIN");
            this.CHECK_SHOW_AGAIN.Name = "CHECK_SHOW_AGAIN";
            this.CHECK_SHOW_AGAIN.Properties.AccessibleDescription = resources.GetString("CHECK_SHOW_AGAIN.Properties.AccessibleDescription");
            this.CHECK_SHOW_AGAIN.Properties.AccessibleName = resources.GetString("CHECK_SHOW_AGAIN.Properties.AccessibleName");
            this.CHECK_SHOW_AGAIN.Properties.AutoHeight = ((bool)(resources.GetObject("CHECK_SHOW_AGAIN.Properties.AutoHeight")));
            this.CHECK_SHOW_AGAIN.Properties.Caption = resources.GetString("CHECK_SHOW_AGAIN.Properties.Caption");
            this.CHECK_SHOW_AGAIN.Properties.DisplayValueChecked = resources.GetString("CHECK_SHOW_AGAIN.Properties.DisplayValueChecked");
            this.CHECK_SHOW_AGAIN.Properties.DisplayValueGrayed = resources.GetString("CHECK_SHOW_AGAIN.Properties.DisplayValueGrayed");
            this.CHECK_SHOW_AGAIN.Properties.DisplayValueUnchecked = resources.GetString("CHECK_SHOW_AGAIN.Properties.DisplayValueUnchecked");
            // 
            // FirstViewNotes
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.CHECK_SHOW_AGAIN);
            this.Controls.Add(this.CB_CLOSE);
            this.Controls.Add(this.lbl_Message);
            this.Controls.Add(this.lbl_Caption);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FirstViewNotes";
            ((System.ComponentModel.ISupportInitialize)(this.CHECK_SHOW_AGAIN.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private DevExpress.XtraEditors.LabelControl lbl_Caption;
        private DevExpress.XtraEditors.LabelControl lbl_Message;
        private DevExpress.XtraEditors.SimpleButton CB_CLOSE;
        private DevExpress.XtraEditors.CheckEdit CHECK_SHOW_AGAIN;

        #endregion
    }
}
