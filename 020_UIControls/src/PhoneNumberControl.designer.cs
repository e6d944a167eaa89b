using System;
using System.Windows.Forms;

namespace UIControls
{
    partial class PhoneNumberControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PhoneNumberControl));
            this.textEditNum = new DevExpress.XtraEditors.TextEdit();
            this.comboBoxEditType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.pictureBoxNew = new System.Windows.Forms.PictureBox();
            this.pictureBoxDel = new System.Windows.Forms.PictureBox();
            this.labelInfo = new System.Windows.Forms.Label();
            this.labelPhoneType = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.textEditNum.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNew)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDel)).BeginInit();
            this.SuspendLayout();
            // 
            // textEditNum
            // 
            resources.ApplyResources(this.textEditNum, "textEditNum");
            this.textEditNum.Name = "textEditNum";
            this.textEditNum.Properties.AccessibleDescription = resources.GetString("textEditNum.Properties.AccessibleDescription");
            this.textEditNum.Properties.AccessibleName = resources.GetString("textEditNum.Properties.AccessibleName");
            this.textEditNum.Properties.AutoHeight = ((bool)(resources.GetObject("textEditNum.Properties.AutoHeight")));
            this.textEditNum.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("textEditNum.Properties.Mask.AutoComplete")));
            this.textEditNum.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("textEditNum.Properties.Mask.BeepOnError")));
            this.textEditNum.Properties.Mask.EditMask = Resources.Strings.ATT_UNINVITE;
            this.textEditNum.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("textEditNum.Properties.Mask.IgnoreMaskBlank")));
            this.textEditNum.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textEditNum.Properties.Mask.MaskType")));
            this.textEditNum.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("textEditNum.Properties.Mask.PlaceHolder")));
            this.textEditNum.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("textEditNum.Properties.Mask.SaveLiteral")));
            this.textEditNum.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("textEditNum.Properties.Mask.ShowPlaceHolders")));
            this.textEditNum.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("textEditNum.Properties.Mask.UseMaskAsDisplayFormat")));
            this.textEditNum.Properties.NullValuePrompt = Resources.Strings.ATT_UNINVITE;
            this.textEditNum.ToolTip = Resources.Strings.ATT_UNINVITE;
            this.textEditNum.ToolTipTitle = Resources.Strings.ATT_UNINVITE;
            this.textEditNum.EditValueChanged += new System.EventHandler(this.textEditNum_EditValueChanged);
            // 
            // comboBoxEditType
            // 
            resources.ApplyResources(this.comboBoxEditType, "comboBoxEditType");
            this.comboBoxEditType.Name = "comboBoxEditType";
            this.comboBoxEditType.Properties.AccessibleDescription = resources.GetString("comboBoxEditType.Properties.AccessibleDescription");
            this.comboBoxEditType.Properties.AccessibleName = resources.GetString("comboBoxEditType.Properties.AccessibleName");
            this.comboBoxEditType.Properties.AutoHeight = ((bool)(resources.GetObject("comboBoxEditType.Properties.AutoHeight")));
            this.comboBoxEditType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditType.Properties.Buttons"))))});
            this.comboBoxEditType.Properties.DropDownRows = 11;
            this.comboBoxEditType.Properties.NullText = resources.GetString("comboBoxEditType.Properties.NullText");
            this.comboBoxEditType.Properties.NullValuePrompt = Resources.Strings.ATT_UNINVITE;
            this.comboBoxEditType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditType.ToolTip = Resources.Strings.ATT_UNINVITE;
            this.comboBoxEditType.ToolTipTitle = Resources.Strings.ATT_UNINVITE;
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
            resources.ApplyResources(this.labelInfo, "labelInfo");
            this.labelInfo.AllowDrop = true;
            this.labelInfo.ImageKey = Resources.Strings.ATT_UNINVITE;
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Click += new System.EventHandler(this.labelInfo_Click);
            this.labelInfo.DragDrop += new System.Windows.Forms.DragEventHandler(this.labelInfo_DragDrop);
            this.labelInfo.DragEnter += new System.Windows.Forms.DragEventHandler(this.labelInfo_DragEnter);
            // 
            // labelPhoneType
            // 
            resources.ApplyResources(this.labelPhoneType, "labelPhoneType");
            this.labelPhoneType.AllowDrop = true;
            this.labelPhoneType.ForeColor = System.Drawing.Color.DimGray;
            this.labelPhoneType.ImageKey = Resources.Strings.ATT_UNINVITE;
            this.labelPhoneType.Name = "labelPhoneType";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelPhoneType);
            this.Controls.Add(this.pictureBoxNew);
            this.Controls.Add(this.textEditNum);
            this.Controls.Add(this.pictureBoxDel);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.comboBoxEditType);
            this.Name = "PhoneNumberControl";
            this.Load += new System.EventHandler(this.PhoneNumberControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.textEditNum.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNew)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditType;
        private PictureBox pictureBoxNew;
        private PictureBox pictureBoxDel;
        private Label labelInfo;
        public DevExpress.XtraEditors.TextEdit textEditNum;
        private Label labelPhoneType;
    }
}
