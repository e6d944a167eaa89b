/*
 * Shows a login dialog. On load it fills a drop-down with the users from
 * BLL.App.Instance.GetUsers(true), may preselect one, and moves focus to the password box. OK
 * compares the chosen user's Password with the typed text and sets DialogResult to OK only when
 * they match. Otherwise it marks the wrong editor with an error and leaves DialogResult at None.
 * The caller then reads SelectedUser, Password and AutoLogin. Enter and Escape go to the same OK
 * and Cancel handlers as the buttons.
 */
using System;
namespace Gartarel.Views
{
    using BLL;
    using BLL.Trace;
    using DevExpress.LookAndFeel;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.DXErrorProvider;
    using DevExpress.XtraEditors.Repository;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public class LoginView : XtraForm
    {
        /// <summary>
        /// User to select on load. It may be null, and then the drop-down gets focus instead of the
        /// password box.
        /// </summary>
        private BLL.User preSelect;
        private IContainer components;
        private TextEdit textEdit1;
        private SimpleButton simpleButtonCancel;
        private SimpleButton simpleButtonOk;
        private LookUpEdit lookUpEditUsers;
        private CheckEdit checkEditAutoLogin;
        private DXErrorProvider dxErrorProvider1;
        private DefaultLookAndFeel defaultLookAndFeel1;
        private LabelControl labelControl2;
        private LabelControl labelControl1;

        /// <summary>
        /// Stays true until LoginView_Load finishes, so setting the preselected user there does not
        /// trigger the password clearing in lookUpEditUsers_Properties_EditValueChanged.
        /// </summary>
        private bool loading = true;

        public LoginView(bool setLookAndFeel, BLL.User preSelect)
        {
            this.preSelect = preSelect;
            this.InitializeComponent();
            // The shared default look and feel switches to the "Black" skin style only when the
            // caller asks for it.
            if (setLookAndFeel)
            {
                this.defaultLookAndFeel1.LookAndFeel.Style = LookAndFeelStyle.Skin;
                this.defaultLookAndFeel1.LookAndFeel.UseWindowsXPTheme = false;
                this.defaultLookAndFeel1.LookAndFeel.SkinName = "Black";
                this.defaultLookAndFeel1.LookAndFeel.UseDefaultLookAndFeel = true;
            }
        }

        private void LoginView_Load(object sender, EventArgs e)
        {
            ((RepositoryItemLookUpEditBase)this.lookUpEditUsers.Properties).DataSource = new List<BLL.User>(BLL.App.Instance.GetUsers(true));
            this.lookUpEditUsers.Properties.Columns.Add(new LookUpColumnInfo("FullLoginName", "User", 0));
            try
            {
                // Exceptions from preselecting or focusing are traced as errors and do not stop
                // the load. The loading flag is cleared either way.
                if (this.preSelect != null)
                {
                    this.lookUpEditUsers.EditValue = this.preSelect;
                    base.ActiveControl = this.textEdit1;
                }
                else
                {
                    base.ActiveControl = this.lookUpEditUsers;
                }
            }
            catch (Exception exception)
            {
                BLL.Trace.Tracer.Instance.WriteLine(exception.ToString(), Tracer.MessageTypes.Error);
            }
            this.loading = false;
        }

        private void lookUpEditUsers_Properties_EditValueChanged(object sender, EventArgs e)
        {
            // Picking a different user after load blanks the password and moves focus to it.
            if (!this.loading)
            {
                this.textEdit1.Text = "";
                base.ActiveControl = this.textEdit1;
            }
        }

        public BLL.User SelectedUser
        {
            get
            {
                return (this.lookUpEditUsers.EditValue as BLL.User);
            }
        }

        public string Password
        {
            get
            {
                return this.textEdit1.Text;
            }
        }

        public bool AutoLogin
        {
            get
            {
                return this.checkEditAutoLogin.Checked;
            }
        }

        private void simpleButtonOk_Click(object sender, EventArgs e)
        {
            if (this.SelectedUser == null)
            {
                this.dxErrorProvider1.SetError(this.lookUpEditUsers, "Please select a user from the list.", ErrorType.Critical);
                // None keeps the modal dialog open, so the user can correct the choice.
                base.DialogResult = System.Windows.Forms.DialogResult.None;
            }
            else if (this.SelectedUser.Password != this.Password)
            {
                this.dxErrorProvider1.SetError(this.textEdit1, "Wrong Password.", ErrorType.Critical);
                base.DialogResult = System.Windows.Forms.DialogResult.None;
            }
            else
            {
                base.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
            base.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void LoginView_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so the form sees these keys before the focused editor. KeyData
            // must match exactly, so a modified key such as Shift+Enter is ignored.
            if (e.KeyData == Keys.Return)
            {
                this.simpleButtonOk_Click(sender, e);
            }
            else if (e.KeyData == Keys.Escape)
            {
                this.simpleButtonCancel_Click(sender, e);
            }
        }

        /// <summary>
        /// Uses the same routing as LoginView_KeyDown, but is bound to the password box itself.
        /// </summary>
        private void textEdit1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
            {
                this.simpleButtonOk_Click(sender, e);
            }
            else if (e.KeyData == Keys.Escape)
            {
                this.simpleButtonCancel_Click(sender, e);
            }
        }

        /// <summary>
        /// Editing either field clears the error that the OK handler set on it.
        /// </summary>
        private void lookUpEditUsers_EditValueChanged(object sender, EventArgs e)
        {
            this.dxErrorProvider1.SetError(this.lookUpEditUsers, null, ErrorType.None);
        }

        private void textEdit1_EditValueChanged(object sender, EventArgs e)
        {
            this.dxErrorProvider1.SetError(this.textEdit1, null, ErrorType.None);
        }

        /// <summary>
        /// Runs after the first display. TopMost then keeps the dialog above other windows for as
        /// long as it is open.
        /// </summary>
        private void LoginView_Shown(object sender, EventArgs e)
        {
            base.TopMost = true;
            base.BringToFront();
            base.Activate();
        }

        /// <summary>
        /// Disposes the designer container, which owns dxErrorProvider1 and defaultLookAndFeel1.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Most captions, sizes and mask settings come from the form's resources. The password box
        /// masks input with '*', and all event handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginView));
            this.textEdit1 = new DevExpress.XtraEditors.TextEdit();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.checkEditAutoLogin = new DevExpress.XtraEditors.CheckEdit();
            this.lookUpEditUsers = new DevExpress.XtraEditors.LookUpEdit();
            this.simpleButtonOk = new DevExpress.XtraEditors.SimpleButton();
            this.dxErrorProvider1 = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
            this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            ((ISupportInitialize)this.textEdit1.Properties).BeginInit();
            ((ISupportInitialize)this.checkEditAutoLogin.Properties).BeginInit();
            ((ISupportInitialize)this.lookUpEditUsers.Properties).BeginInit();
            ((ISupportInitialize)this.dxErrorProvider1).BeginInit();
            base.SuspendLayout();
            resources.ApplyResources(this.textEdit1, "textEdit1");
            this.textEdit1.BackgroundImage = null;
            this.textEdit1.EditValue = null;
            this.textEdit1.Name = "textEdit1";
            this.textEdit1.Properties.AccessibleDescription = null;
            this.textEdit1.Properties.AccessibleName = null;
            this.textEdit1.Properties.AutoHeight = (bool) resources.GetObject("textEdit1.Properties.AutoHeight");
            this.textEdit1.Properties.Mask.AutoComplete = (DevExpress.XtraEditors.Mask.AutoCompleteType) resources.GetObject("textEdit1.Properties.Mask.AutoComplete");
            this.textEdit1.Properties.Mask.BeepOnError = (bool) resources.GetObject("textEdit1.Properties.Mask.BeepOnError");
            this.textEdit1.Properties.Mask.EditMask = resources.GetString("textEdit1.Properties.Mask.EditMask");
            this.textEdit1.Properties.Mask.IgnoreMaskBlank = (bool) resources.GetObject("textEdit1.Properties.Mask.IgnoreMaskBlank");
            this.textEdit1.Properties.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType) resources.GetObject("textEdit1.Properties.Mask.MaskType");
            this.textEdit1.Properties.Mask.PlaceHolder = (char) resources.GetObject("textEdit1.Properties.Mask.PlaceHolder");
            this.textEdit1.Properties.Mask.SaveLiteral = (bool) resources.GetObject("textEdit1.Properties.Mask.SaveLiteral");
            this.textEdit1.Properties.Mask.ShowPlaceHolders = (bool) resources.GetObject("textEdit1.Properties.Mask.ShowPlaceHolders");
            this.textEdit1.Properties.Mask.UseMaskAsDisplayFormat = (bool) resources.GetObject("textEdit1.Properties.Mask.UseMaskAsDisplayFormat");
            this.textEdit1.Properties.NullValuePrompt = resources.GetString("textEdit1.Properties.NullValuePrompt");
            this.textEdit1.Properties.PasswordChar = '*';
            this.textEdit1.EditValueChanged += new System.EventHandler(this.textEdit1_EditValueChanged);
            this.textEdit1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textEdit1_KeyDown);
            this.simpleButtonCancel.AccessibleDescription = null;
            this.simpleButtonCancel.AccessibleName = null;
            resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
            this.simpleButtonCancel.BackgroundImage = null;
            this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
            resources.ApplyResources(this.checkEditAutoLogin, "checkEditAutoLogin");
            this.checkEditAutoLogin.BackgroundImage = null;
            this.checkEditAutoLogin.Name = "checkEditAutoLogin";
            this.checkEditAutoLogin.Properties.AccessibleDescription = null;
            this.checkEditAutoLogin.Properties.AccessibleName = null;
            this.checkEditAutoLogin.Properties.AutoHeight = (bool) resources.GetObject("checkEditAutoLogin.Properties.AutoHeight");
            this.checkEditAutoLogin.Properties.Caption = resources.GetString("checkEditAutoLogin.Properties.Caption");
            this.checkEditAutoLogin.Properties.DisplayValueChecked = resources.GetString("checkEditAutoLogin.Properties.DisplayValueChecked");
            this.checkEditAutoLogin.Properties.DisplayValueGrayed = resources.GetString("checkEditAutoLogin.Properties.DisplayValueGrayed");
            this.checkEditAutoLogin.Properties.DisplayValueUnchecked = resources.GetString("checkEditAutoLogin.Properties.DisplayValueUnchecked");
            resources.ApplyResources(this.lookUpEditUsers, "lookUpEditUsers");
            this.lookUpEditUsers.BackgroundImage = null;
            this.lookUpEditUsers.EditValue = null;
            this.lookUpEditUsers.Name = "lookUpEditUsers";
            this.lookUpEditUsers.Properties.AccessibleDescription = null;
            this.lookUpEditUsers.Properties.AccessibleName = null;
            this.lookUpEditUsers.Properties.AutoHeight = (bool) resources.GetObject("lookUpEditUsers.Properties.AutoHeight");
            this.lookUpEditUsers.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton((ButtonPredefines) resources.GetObject("lookUpEditUsers.Properties.Buttons")) });
            this.lookUpEditUsers.Properties.NullText = resources.GetString("lookUpEditUsers.Properties.NullText");
            this.lookUpEditUsers.Properties.NullValuePrompt = resources.GetString("lookUpEditUsers.Properties.NullValuePrompt");
            this.lookUpEditUsers.Properties.EditValueChanged += new System.EventHandler(this.lookUpEditUsers_Properties_EditValueChanged);
            this.lookUpEditUsers.EditValueChanged += new System.EventHandler(this.lookUpEditUsers_EditValueChanged);
            this.simpleButtonOk.AccessibleDescription = null;
            this.simpleButtonOk.AccessibleName = null;
            resources.ApplyResources(this.simpleButtonOk, "simpleButtonOk");
            this.simpleButtonOk.BackgroundImage = null;
            this.simpleButtonOk.Name = "simpleButtonOk";
            this.simpleButtonOk.Click += new System.EventHandler(this.simpleButtonOk_Click);
            this.dxErrorProvider1.ContainerControl = this;
            this.defaultLookAndFeel1.LookAndFeel.SkinName = "Black";
            this.labelControl1.AccessibleDescription = null;
            this.labelControl1.AccessibleName = null;
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            this.labelControl2.AccessibleDescription = null;
            this.labelControl2.AccessibleName = null;
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.Controls.Add(this.labelControl2);
            base.Controls.Add(this.labelControl1);
            base.Controls.Add(this.lookUpEditUsers);
            base.Controls.Add(this.textEdit1);
            base.Controls.Add(this.simpleButtonOk);
            base.Controls.Add(this.checkEditAutoLogin);
            base.Controls.Add(this.simpleButtonCancel);
            base.KeyPreview = true;
            base.Name = "LoginView";
            base.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            base.Load += new System.EventHandler(this.LoginView_Load);
            base.Shown += new System.EventHandler(this.LoginView_Shown);
            base.KeyDown += new System.Windows.Forms.KeyEventHandler(this.LoginView_KeyDown);
            ((ISupportInitialize)this.textEdit1.Properties).EndInit();
            ((ISupportInitialize)this.checkEditAutoLogin.Properties).EndInit();
            ((ISupportInitialize)this.lookUpEditUsers.Properties).EndInit();
            ((ISupportInitialize)this.dxErrorProvider1).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
