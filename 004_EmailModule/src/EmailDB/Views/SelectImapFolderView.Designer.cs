#region

using EmailModule.EmailDB.UserControls;
using EmailModule.Res;

#endregion

namespace EmailModule.EmailDB.Views
{
    partial class SelectImapFolderView 
    {
        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private readonly System.ComponentModel.IContainer components = null;

        private imapFolderBrowser ifbAccount;
        private DevExpress.XtraEditors.LabelControl lblCaption;
        private DevExpress.XtraEditors.SimpleButton btOk;
        private DevExpress.XtraEditors.SimpleButton btCancel;
        private DevExpress.XtraEditors.SimpleButton btNewFolder;

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        ///     true if managed resources should be disposed; otherwise, false.
        /// </param>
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
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectImapFolderView));
            this.lblCaption = new DevExpress.XtraEditors.LabelControl();
            this.btOk = new DevExpress.XtraEditors.SimpleButton();
            this.btCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btNewFolder = new DevExpress.XtraEditors.SimpleButton();
            this.ifbAccount = new EmailModule.EmailDB.UserControls.imapFolderBrowser();
            this.SuspendLayout();
            // 
            // lblCaption
            // 
            resources.ApplyResources(this.lblCaption, "lblCaption");
            this.lblCaption.Name = "lblCaption";
            // 
            // btOk
            // 
            this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.Name = "btOk";
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.Name = "btCancel";
            // 
            // btNewFolder
            // 
            resources.ApplyResources(this.btNewFolder, "btNewFolder");
            this.btNewFolder.Name = "btNewFolder";
            this.btNewFolder.Click += new System.EventHandler(this.btNewFolder_Click);
            // 
            // ifbAccount
            // 
            resources.ApplyResources(this.ifbAccount, "ifbAccount");
            this.ifbAccount.Name = "ifbAccount";
            this.ifbAccount.ProposedPath = "";
            // 
            // SelectImapFolderView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btNewFolder);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.ifbAccount);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "SelectImapFolderView";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
