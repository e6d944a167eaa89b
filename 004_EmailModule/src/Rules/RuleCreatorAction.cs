/*
 * Provides one editable row of a mail-rule editor: an action list, a value editor, a warning icon
 * and plus/minus buttons. On Load it fills the action list, which is shorter for IMAP accounts,
 * and then, if an existing MailRuleAction was passed in, selects its action and value. Changing
 * the action swaps the value editor between a folder or category list, a text box for forwarding,
 * or nothing. The Action property reads the controls back into a new MailRuleAction, and the two
 * events let the host form add or remove rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using EmailModule.EmailDB.BLL;
using EmailModule.EmailDB.BLL.Rules;
using MailRes = EmailModule.Res.MailRes;

namespace EmailModule.Rules
{
    public class RuleCreatorAction : XtraUserControl
    {
        /// <summary>
        /// Rule action being edited; stays null for a new row, and only then does the Action getter
        /// leave RuleActionId unset.
        /// </summary>
        private MailRuleAction myAction;
        /// <summary>
        /// Decides in fillActions whether Move, Copy and Delete are offered.
        /// </summary>
        private bool isImapAccount;

        private IContainer components;
        private ComboBox comboAction;
        private SimpleButton btPlus;
        private SimpleButton btMinus;
        private ComboBox comboValue;
        private TextEdit teValue;
        private PictureEdit pictureEdit1;

        /// <summary>
        /// Both events pass this control as sender, so the host can tell which row was clicked.
        /// </summary>
        public event EventHandler RemoveActionClicked;
        public event EventHandler AddActionClicked;

        /// <summary>
        /// Used for a blank row; nothing is preselected on Load.
        /// </summary>
        public RuleCreatorAction(bool imapAcc)
        {
            InitializeComponent();
            isImapAccount = imapAcc;
        }

        /// <summary>
        /// Used to edit a stored action, which Load selects once the lists exist.
        /// </summary>
        public RuleCreatorAction(MailRuleAction action, bool imapAcc)
        {
            InitializeComponent();
            myAction = action;
            isImapAccount = imapAcc;
        }

        private void btPlus_Click(object sender, EventArgs e)
        {
            if (AddActionClicked != null)
            {
                AddActionClicked(this, new EventArgs());
            }
        }

        private void btMinus_Click(object sender, EventArgs e)
        {
            if (RemoveActionClicked != null)
            {
                RemoveActionClicked(this, new EventArgs());
            }
        }

        /// <summary>
        /// Lets the host decide whether this row may be removed.
        /// </summary>
        internal void SetMinusButtonStatus(bool enable)
        {
            btMinus.Enabled = enable;
        }

        private void RuleCreatorAction_Load(object sender, EventArgs e)
        {
            // The action list must be filled before SetAction, because SetAction selects by value
            // within it.
            fillActions();
            if (myAction != null)
                SetAction(myAction);

            // The icon stays hidden, as set in InitializeComponent, until SetAction finds a stored
            // value missing from the list.
            pictureEdit1.Image = MailRes.Error;
        }

        private void fillActions()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Text", typeof(string));
            dt.Columns.Add("Action", typeof(MailRuleAction.Actions));
            // Non-IMAP accounts get six actions in the order Move, Copy, Fwd, MarkRead,
            // Categorize, Delete; IMAP accounts get only Fwd, MarkRead and Categorize.
            if (!isImapAccount)
            {
                dt.Rows.Add(new object[] { MailRuleStrings.AC_MOVE, MailRuleAction.Actions.Move });
                dt.Rows.Add(new object[] { MailRuleStrings.AC_COPY, MailRuleAction.Actions.Copy });
            }
            dt.Rows.Add(new object[] { MailRuleStrings.AC_FWD, MailRuleAction.Actions.Fwd });
            dt.Rows.Add(new object[] { MailRuleStrings.AC_MARKREAD, MailRuleAction.Actions.MarkRead });
            dt.Rows.Add(new object[] { MailRuleStrings.AC_CATEGORIZE, MailRuleAction.Actions.Categorize });

            if (!isImapAccount)
            {
                dt.Rows.Add(new object[] { MailRuleStrings.AC_DELETE, MailRuleAction.Actions.Delete });
            }

            comboAction.DisplayMember = "Text";
            comboAction.ValueMember = "Action";
            comboAction.DataSource = dt;
        }

        // Actionok (mit csináljon) és valuek (mivel csináljon)
        private void comboAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            // Returns early while the list has no selected value.
            if (cb.SelectedValue == null)
                return;
            MailRuleAction.Actions newAction = (MailRuleAction.Actions)cb.SelectedValue;
            
            // comboValue and teValue occupy the same spot, so BringToFront decides which one shows
            // on top; clearing DataSource first drops the previous action's list before rebinding.
            if (newAction == MailRuleAction.Actions.Move || newAction == MailRuleAction.Actions.Copy)
            {
                comboValue.DataSource = null;
                fillMailFolders();
                comboValue.Visible = true;
                comboValue.BringToFront();
            }
            else if (newAction == MailRuleAction.Actions.Fwd)
            {
                teValue.Visible = true;
                teValue.BringToFront();
            }
            else if (newAction == MailRuleAction.Actions.Categorize)
            {
                comboValue.DataSource = null;
                fillCategories();
                comboValue.Visible = true;
                comboValue.BringToFront();
            }
            else if (newAction == MailRuleAction.Actions.MarkRead || newAction == MailRuleAction.Actions.Delete)
            {
                // These actions take no value, so both editors are hidden.
                comboValue.Visible = false;
                teValue.Visible = false;
            }
        }

        private void fillCategories()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Text", typeof(string));
            dt.Columns.Add("IntColor", typeof(int));

            IEnumerable<BLL.Category> categories = BLL.App.Instance.GetCategories(false);
            foreach (BLL.Category c in categories)
            {
                // A category is identified by its colour as an ARGB int, so Color.Red is stored as
                // -65536.
                dt.Rows.Add(new object[] { c.Name, c.Color.ToArgb() });
            }
            comboValue.DataSource = dt;
            comboValue.DisplayMember = "Text";
            comboValue.ValueMember = "IntColor";
        }

        private void fillMailFolders()
        {
            DataTable dt = DataHandling.getMoveRuleTargetFolders();

            comboValue.DisplayMember = "FOLDERNAME";
            comboValue.ValueMember = "FOLDERID";
            comboValue.DataSource = dt;
        }

        public MailRuleAction Action
        {
            get
            {
                // Builds a fresh object on every read; the value comes from whichever editor the
                // chosen action uses.
                MailRuleAction mra = new MailRuleAction();
                mra.Action = (EmailModule.EmailDB.BLL.Rules.MailRuleAction.Actions)comboAction.SelectedValue;

                if (mra.Action == EmailModule.EmailDB.BLL.Rules.MailRuleAction.Actions.Move ||
                    mra.Action == EmailModule.EmailDB.BLL.Rules.MailRuleAction.Actions.Copy ||
                    mra.Action == EmailModule.EmailDB.BLL.Rules.MailRuleAction.Actions.Categorize)
                {
                    mra.Value = comboValue.SelectedValue;
                }
                else if (mra.Action == EmailModule.EmailDB.BLL.Rules.MailRuleAction.Actions.Fwd)
                {
                    mra.Value = teValue.Text;
                }
                else if (mra.Action == EmailModule.EmailDB.BLL.Rules.MailRuleAction.Actions.MarkRead ||
                    mra.Action == EmailModule.EmailDB.BLL.Rules.MailRuleAction.Actions.Delete)
                {
                    mra.Value = null;
                }

                // Carries the stored id over, so the edited action stays linked to the same
                // record.
                if (myAction != null)
                {
                    mra.RuleActionId = myAction.RuleActionId;
                }
                return mra;
            }
        }

        public void SetAction(MailRuleAction action)
        {
            // The list's table holds the actions as Int32; a stored folder or colour comes back as text.
            comboAction.SelectedValue = (int)action.Action;
            // A stored action without a value keeps only its action selection.
            if (action.Value == null)
            {
                return;
            }

            if (action.Action == MailRuleAction.Actions.Copy || action.Action == MailRuleAction.Actions.Move)
            {
                // Setting the action above refills comboValue with folders, and a folder id absent
                // from that list leaves SelectedValue null.
                comboValue.SelectedValue = Convert.ToInt32(action.Value);
                // A null selection means the saved target no longer exists, so the warning icon
                // appears with a folder tooltip.
                if (comboValue.SelectedValue == null)
                {
                    pictureEdit1.Visible = true;
                    pictureEdit1.ToolTip = MailRuleStrings.VAL_FOLDER;
                }
            }
            else if (action.Action == MailRuleAction.Actions.Categorize)
            {
                // Category values are the ARGB ints from fillCategories, so a colour with no
                // matching category leaves nothing selected.
                comboValue.SelectedValue = Convert.ToInt32(action.Value);
                if (comboValue.SelectedValue == null)
                {
                    pictureEdit1.Visible = true;
                    pictureEdit1.ToolTip = MailRuleStrings.VAL_CAT;
                }
            }
            else if (action.Action == MailRuleAction.Actions.Fwd)
            {
                // Forward actions keep their address as plain text in teValue.
                teValue.Text = action.Value.ToString();
            }
        }

        /// <summary>
        /// Any new value choice hides the warning that SetAction may have shown for a missing
        /// folder or category.
        /// </summary>
        private void comboValue_SelectedIndexChanged(object sender, EventArgs e)
        {
            pictureEdit1.Visible = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out one 623×22 row: the value list and text box share position (280, 1), with the
        /// 15-pixel warning icon to their right and hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboAction = new System.Windows.Forms.ComboBox();
            this.btPlus = new DevExpress.XtraEditors.SimpleButton();
            this.btMinus = new DevExpress.XtraEditors.SimpleButton();
            this.comboValue = new System.Windows.Forms.ComboBox();
            this.teValue = new DevExpress.XtraEditors.TextEdit();
            this.pictureEdit1 = new DevExpress.XtraEditors.PictureEdit();
            ((System.ComponentModel.ISupportInitialize)(this.teValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // comboAction
            // 
            this.comboAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboAction.FormattingEnabled = true;
            this.comboAction.Location = new System.Drawing.Point(3, 1);
            this.comboAction.Name = "comboAction";
            this.comboAction.Size = new System.Drawing.Size(271, 21);
            this.comboAction.TabIndex = 0;
            this.comboAction.SelectedIndexChanged += new System.EventHandler(this.comboAction_SelectedIndexChanged);
            // 
            // btPlus
            // 
            this.btPlus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btPlus.Location = new System.Drawing.Point(574, 1);
            this.btPlus.Name = "btPlus";
            this.btPlus.Size = new System.Drawing.Size(20, 20);
            this.btPlus.TabIndex = 1;
            this.btPlus.Text = "+";
            this.btPlus.Click += new System.EventHandler(this.btPlus_Click);
            // 
            // btMinus
            // 
            this.btMinus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btMinus.Location = new System.Drawing.Point(601, 1);
            this.btMinus.Name = "btMinus";
            this.btMinus.Size = new System.Drawing.Size(20, 20);
            this.btMinus.TabIndex = 2;
            this.btMinus.Text = "-";
            this.btMinus.Click += new System.EventHandler(this.btMinus_Click);
            // 
            // comboValue
            // 
            this.comboValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboValue.FormattingEnabled = true;
            this.comboValue.Location = new System.Drawing.Point(280, 1);
            this.comboValue.Name = "comboValue";
            this.comboValue.Size = new System.Drawing.Size(213, 21);
            this.comboValue.TabIndex = 3;
            this.comboValue.SelectedIndexChanged += new System.EventHandler(this.comboValue_SelectedIndexChanged);
            // 
            // teValue
            // 
            this.teValue.Location = new System.Drawing.Point(280, 1);
            this.teValue.Name = "teValue";
            this.teValue.Size = new System.Drawing.Size(213, 20);
            this.teValue.TabIndex = 4;
            // 
            // pictureEdit1
            // 
            this.pictureEdit1.Location = new System.Drawing.Point(495, 3);
            this.pictureEdit1.Name = "pictureEdit1";
            this.pictureEdit1.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.pictureEdit1.Properties.Appearance.Options.UseBackColor = true;
            this.pictureEdit1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pictureEdit1.Properties.ReadOnly = true;
            this.pictureEdit1.Properties.ShowMenu = false;
            this.pictureEdit1.Size = new System.Drawing.Size(15, 15);
            this.pictureEdit1.TabIndex = 6;
            this.pictureEdit1.Visible = false;
            // 
            // RuleCreatorAction
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureEdit1);
            this.Controls.Add(this.teValue);
            this.Controls.Add(this.comboValue);
            this.Controls.Add(this.btMinus);
            this.Controls.Add(this.btPlus);
            this.Controls.Add(this.comboAction);
            this.Name = "RuleCreatorAction";
            this.Size = new System.Drawing.Size(623, 22);
            this.Load += new System.EventHandler(this.RuleCreatorAction_Load);
            ((System.ComponentModel.ISupportInitialize)(this.teValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
