using System.ComponentModel;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace LogCreator
{
    public partial class Form1 : XtraForm
    {
        #region variables
        private IContainer components;
        private SimpleButton simpleButtonCreate;
        private PictureEdit pictureEdit1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private SimpleButton simpleButtonUpload;
        private LabelControl labelControl2;
        private LabelControl labelControl3;
        private LabelControl labelControl6;
        private DefaultLookAndFeel defaultLookAndFeel1;
#endregion

        #region Dispose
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
        #endregion

        #region InitializeComponent
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (Form1));
            simpleButtonUpload = new DevExpress.XtraEditors.SimpleButton();
            simpleButtonCreate = new DevExpress.XtraEditors.SimpleButton();
            pictureEdit1 = new DevExpress.XtraEditors.PictureEdit();
            saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            labelControl2 = new DevExpress.XtraEditors.LabelControl();
            labelControl3 = new DevExpress.XtraEditors.LabelControl();
            labelControl6 = new DevExpress.XtraEditors.LabelControl();
            defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(components);
            ((System.ComponentModel.ISupportInitialize)(pictureEdit1.Properties)).BeginInit();
            SuspendLayout();
            // 
            // simpleButtonUpload
            // 
            resources.ApplyResources(simpleButtonUpload, "simpleButtonUpload");
            simpleButtonUpload.Name = "simpleButtonUpload";
            simpleButtonUpload.Click += new System.EventHandler(simpleButton1_Click);
            // 
            // simpleButtonCreate
            // 
            resources.ApplyResources(simpleButtonCreate, "simpleButtonCreate");
            simpleButtonCreate.Name = "simpleButtonCreate";
            simpleButtonCreate.Click += new System.EventHandler(simpleButtonCreate_Click);
            // 
            // pictureEdit1
            // 
            resources.ApplyResources(pictureEdit1, "pictureEdit1");
            pictureEdit1.Name = "pictureEdit1";
            pictureEdit1.Properties.AccessibleDescription = resources.GetString("pictureEdit1.Properties.AccessibleDescription");
            pictureEdit1.Properties.AccessibleName = resources.GetString("pictureEdit1.Properties.AccessibleName");
            pictureEdit1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            // 
            // saveFileDialog1
            // 
            resources.ApplyResources(saveFileDialog1, "saveFileDialog1");
            // 
            // labelControl2
            // 
            resources.ApplyResources(labelControl2, "labelControl2");
            labelControl2.Appearance.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelControl2.Appearance.Options.UseFont = true;
            labelControl2.Name = "labelControl2";
            // 
            // labelControl3
            // 
            resources.ApplyResources(labelControl3, "labelControl3");
            labelControl3.Name = "labelControl3";
            // 
            // labelControl6
            // 
            resources.ApplyResources(labelControl6, "labelControl6");
            labelControl6.Appearance.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelControl6.Appearance.Options.UseFont = true;
            labelControl6.Name = "labelControl6";
            // 
            // defaultLookAndFeel1
            // 
            defaultLookAndFeel1.LookAndFeel.SkinName = "Seven";
            // 
            // Form1
            // 
            resources.ApplyResources(this, "$this");
            Appearance.BackColor = System.Drawing.Color.White;
            Appearance.Options.UseBackColor = true;
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(labelControl6);
            Controls.Add(labelControl3);
            Controls.Add(labelControl2);
            Controls.Add(pictureEdit1);
            Controls.Add(simpleButtonCreate);
            Controls.Add(simpleButtonUpload);
            Name = "Form1";
            ((System.ComponentModel.ISupportInitialize)(pictureEdit1.Properties)).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion
    }
}
