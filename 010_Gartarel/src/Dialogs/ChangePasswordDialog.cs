/*
 * Asks for a new password twice and, when the caller requires it, the current one, and checks them
 * before the dialog may close. The OK button and the Enter key both run HandleOk. It rejects a
 * wrong old password, an empty new one or a mismatch by marking the field with its own
 * ErrorProvider, showing a message and keeping the form open. Entering a field clears its mark.
 * After an OK result the caller reads NewPassword; Escape and the Cancel button close with Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Gartarel.Resources;
using DevComponents.DotNetBar;

namespace Gartarel.Dialogs
{
    public class ChangePasswordDialog : DevComponents.DotNetBar.Office2007Form
    {
        private System.Windows.Forms.TextBox textBoxNewPwd;
        private System.Windows.Forms.Label NEWPWD;
        private System.Windows.Forms.TextBox texBoxOldPwd;
        private System.Windows.Forms.TextBox textBoxRepeat;
        private System.Windows.Forms.Label REPEATPWD;

        ///<summary>
        /// Erforderliche Designervariable.
        ///</summary>
        private System.ComponentModel.Container components = null;

        private string oldPassword;
        private ErrorProvider epOld = new ErrorProvider();
        private ErrorProvider epNew = new ErrorProvider();
        private ErrorProvider epNewRep = new ErrorProvider();
        private System.Windows.Forms.GroupBox PASSWORD_INFORMATIONS;
        private System.Windows.Forms.Button BT_OK;
        private System.Windows.Forms.Button BT_CANCEL;
        private System.Windows.Forms.Label OLDPWD;
        private bool needsToKnowOldPwd;

        /// <summary>
        /// When the old password is not needed, its box is disabled and focus starts on the new
        /// password.
        /// </summary>
        public ChangePasswordDialog(string oldPassword, bool needsToKnowOldPwd)
        {
            this.oldPassword = oldPassword;
            this.needsToKnowOldPwd = needsToKnowOldPwd;
            InitializeComponent();
            // Set focus:
            if(needsToKnowOldPwd)
                this.ActiveControl = texBoxOldPwd;
            else
            {
                this.ActiveControl = textBoxNewPwd; 
                texBoxOldPwd.Enabled = false;
            }
        }

        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Vom Designer generierter Code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangePasswordDialog));
            this.textBoxNewPwd = new System.Windows.Forms.TextBox();
            this.NEWPWD = new System.Windows.Forms.Label();
            this.texBoxOldPwd = new System.Windows.Forms.TextBox();
            this.OLDPWD = new System.Windows.Forms.Label();
            this.textBoxRepeat = new System.Windows.Forms.TextBox();
            this.REPEATPWD = new System.Windows.Forms.Label();
            this.PASSWORD_INFORMATIONS = new System.Windows.Forms.GroupBox();
            this.BT_OK = new System.Windows.Forms.Button();
            this.BT_CANCEL = new System.Windows.Forms.Button();
            this.PASSWORD_INFORMATIONS.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxNewPwd
            // 
            resources.ApplyResources(this.textBoxNewPwd, "textBoxNewPwd");
            this.textBoxNewPwd.Name = "textBoxNewPwd";
            this.textBoxNewPwd.Enter += new System.EventHandler(this.textBoxNewPwd_Enter);
            // 
            // NEWPWD
            // 
            resources.ApplyResources(this.NEWPWD, "NEWPWD");
            this.NEWPWD.Name = "NEWPWD";
            // 
            // texBoxOldPwd
            // 
            resources.ApplyResources(this.texBoxOldPwd, "texBoxOldPwd");
            this.texBoxOldPwd.Name = "texBoxOldPwd";
            this.texBoxOldPwd.Enter += new System.EventHandler(this.texBoxOldPwd_Enter);
            // 
            // OLDPWD
            // 
            resources.ApplyResources(this.OLDPWD, "OLDPWD");
            this.OLDPWD.Name = "OLDPWD";
            // 
            // textBoxRepeat
            // 
            resources.ApplyResources(this.textBoxRepeat, "textBoxRepeat");
            this.textBoxRepeat.Name = "textBoxRepeat";
            this.textBoxRepeat.Enter += new System.EventHandler(this.textBoxRepeat_Enter);
            // 
            // REPEATPWD
            // 
            resources.ApplyResources(this.REPEATPWD, "REPEATPWD");
            this.REPEATPWD.Name = "REPEATPWD";
            // 
            // PASSWORD_INFORMATIONS
            // 
            this.PASSWORD_INFORMATIONS.Controls.Add(this.textBoxNewPwd);
            this.PASSWORD_INFORMATIONS.Controls.Add(this.texBoxOldPwd);
            this.PASSWORD_INFORMATIONS.Controls.Add(this.NEWPWD);
            this.PASSWORD_INFORMATIONS.Controls.Add(this.textBoxRepeat);
            this.PASSWORD_INFORMATIONS.Controls.Add(this.REPEATPWD);
            this.PASSWORD_INFORMATIONS.Controls.Add(this.OLDPWD);
            this.PASSWORD_INFORMATIONS.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.PASSWORD_INFORMATIONS, "PASSWORD_INFORMATIONS");
            this.PASSWORD_INFORMATIONS.Name = "PASSWORD_INFORMATIONS";
            this.PASSWORD_INFORMATIONS.TabStop = false;
            // 
            // BT_OK
            // 
            resources.ApplyResources(this.BT_OK, "BT_OK");
            this.BT_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.BT_OK.Name = "BT_OK";
            this.BT_OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // BT_CANCEL
            // 
            resources.ApplyResources(this.BT_CANCEL, "BT_CANCEL");
            this.BT_CANCEL.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BT_CANCEL.Name = "BT_CANCEL";
            // 
            // ChangePasswordDialog
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.BT_CANCEL);
            this.Controls.Add(this.BT_OK);
            this.Controls.Add(this.PASSWORD_INFORMATIONS);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.Name = "ChangePasswordDialog";
            this.ShowInTaskbar = false;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ChangePasswordDialog_KeyDown);
            this.Load += new System.EventHandler(this.ChangePasswordDialog_Load);
            this.PASSWORD_INFORMATIONS.ResumeLayout(false);
            this.PASSWORD_INFORMATIONS.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        public string NewPassword
        {
            get { return textBoxNewPwd.Text; }
        }
        /// <summary>
        /// DialogResult starts as OK and is set to None on any failure. For the OK button this also
        /// overrides the OK the button sets before Click runs, so the form stays open. The old
        /// password is checked first, and the new ones only if it passes. An empty entry is refused
        /// even when the stored password is empty. Comparisons are exact and case-sensitive, so
        /// "abc" and "Abc" count as a mismatch.
        /// </summary>
        private void HandleOk()
        {
            DialogResult = DialogResult.OK;
            if ( needsToKnowOldPwd && ((texBoxOldPwd.Text == "") || (texBoxOldPwd.Text != oldPassword)))
            {
                DialogResult = DialogResult.None;
                epOld.SetError(texBoxOldPwd, Strings.ERROR_OLD_PASSWORD);
                MessageBoxEx.Show(Strings.ERROR_OLD_PASSWORD);
            }
            else
            {
                if (textBoxNewPwd.Text == "")
                {
                    DialogResult = DialogResult.None;
                    epNew.SetError(textBoxNewPwd, Strings.ERROR_NO_PASSWORD);
                    MessageBoxEx.Show(Strings.ERROR_NO_PASSWORD);
                    // After a failure both new-password boxes are emptied so they must be typed
                    // again; the old-password box keeps its text.
                    textBoxNewPwd.Text = "";
                    textBoxRepeat.Text = "";
                }
                else if (textBoxNewPwd.Text != textBoxRepeat.Text)
                {
                    DialogResult = DialogResult.None;
                    epNew.SetError(textBoxNewPwd, Strings.ERROR_PASSWORD_MATCH);
                    epNewRep.SetError(textBoxRepeat, Strings.ERROR_PASSWORD_MATCH);
                    MessageBoxEx.Show(Strings.ERROR_PASSWORD_MATCH);
                    textBoxNewPwd.Text = "";
                    textBoxRepeat.Text = "";
                }               
            }
        }
        private void OK_Click(object sender, System.EventArgs e)
        {
            HandleOk();
        }

        /// <summary>
        /// Each box clears only its own provider's mark; a mismatch mark on the new-password box
        /// uses epNew, so it goes when that box is entered.
        /// </summary>
        private void texBoxOldPwd_Enter(object sender, System.EventArgs e)
        {
            epOld.SetError(texBoxOldPwd, "");
        }

        private void textBoxNewPwd_Enter(object sender, System.EventArgs e)
        {
            epNew.SetError(textBoxNewPwd, "");
        }

        private void textBoxRepeat_Enter(object sender, System.EventArgs e)
        {
            epNewRep.SetError(textBoxRepeat, "");
        }

        /// <summary>
        /// KeyPreview lets the form see these keys before the focused text box, so Enter runs the
        /// checks from any field.
        /// </summary>
        private void ChangePasswordDialog_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // Exit the dialog with CANCEL
                this.DialogResult = DialogResult.Cancel;
            }
            else if (e.KeyCode == Keys.Enter)
            {
                HandleOk();
            }
        }

        private void ChangePasswordDialog_Load(object sender, System.EventArgs e)
        {
       
        }
    }
}
