/*
 * Shows a dialog that turns one email into a simple mail rule. The constructor stores the mail and
 * looks up its account. Load fills the address, folder and category combos, pre-fills the sender
 * label and subject, and hides move and delete for IMAP accounts. Every condition and action
 * checkbox re-runs checkConditions, so OK is enabled only while at least one of each is ticked.
 * After the dialog closes, CreateRule reads the checkboxes and combos into a MailRule whose
 * conditions must all match.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using EmailModule.EmailDB.BLL;
using EmailModule.EmailDB.BLL.Rules;

namespace EmailModule.Rules
{
	public class SimpleRuleCreator : XtraForm
	{
		private EmailModule.EmailDB.BLL.Email mail;
		private MailAccount currentAccount;
		private IContainer components;
		private GroupControl groupControl1;
		private GroupControl groupControl2;
		private CheckEdit chkSent;
		private CheckEdit chkSubject;
		private CheckEdit chkFrom;
		private CheckEdit chkMoveTo;
		private CheckEdit chkDelete;
		private CheckEdit chkCategorize;
		private CheckEdit chkMarkRead;
		private SimpleButton btCancel;
		private SimpleButton btOK;
		private ComboBox comboAddress;
		private TextEdit teSubject;
		private ComboBox comboCat;
		private ComboBox comboFolder;

		/// <summary>
		/// The account is resolved here because Load and fillAddressCombo read currentAccount, so
		/// it must be set before the form is shown.
		/// </summary>
		public SimpleRuleCreator(EmailModule.EmailDB.BLL.Email Mail)
		{
			this.InitializeComponent();
			this.mail = Mail;
			this.currentAccount = DataHandling.getAccountById(this.mail.AccountId);
		}

		private void SimpleRuleCreator_Load(object sender, EventArgs e)
		{
			// The combos are filled before checkConditions runs, and that first call sets OK's
			// state from the initial check states.
			this.fillAddressCombo();
			this.fillFolderCombo();
			this.fillCategoryCombo();
			this.fillOtherControls();
			this.checkConditions();
			// Hiding a checkbox does not change its Checked state, and CreateRule still reads
			// chkMoveTo and chkDelete.
			if (this.currentAccount.IsImap)
			{
				((Control)this.chkMoveTo).Visible = false;
				((Control)this.chkDelete).Visible = false;
				((Control)this.comboFolder).Visible = false;
			}
		}

		/// <summary>
		/// Each checked condition overwrites Name, so the last one wins in the order From, Subject,
		/// Sent. For example, with From and Subject checked, the name comes from SIMPLE_CONTAINS.
		/// </summary>
		public MailRule CreateRule()
		{
			MailRule MailRule = new MailRule();
			MailRule.Conditions = new List<MailRuleCondition>();
			MailRule.Actions = new List<MailRuleAction>();
			MailRule.Match = MailRule.Matching.All;
			if (this.chkFrom.Checked)
			{
				MailRuleCondition MailRuleCondition = new MailRuleCondition();
				MailRuleCondition.Field = MailRuleCondition.Fields.From;
				MailRuleCondition.Operator = MailRuleCondition.Operators.Is;
				// Only the first contact of the From list is used, both for the condition value
				// and for the rule name.
				MailRuleCondition.Value = this.mail.From.Contacts[0].Address;
				MailRule.Conditions.Add(MailRuleCondition);
				MailRule.Name = string.Format(MailRuleStrings.SIMPLE_FROM, this.mail.From.Contacts[0].Address);
			}
			if (this.chkSubject.Checked)
			{
				MailRuleCondition MailRuleCondition2 = new MailRuleCondition();
				MailRuleCondition2.Field = MailRuleCondition.Fields.Subject;
				MailRuleCondition2.Operator = MailRuleCondition.Operators.Contains;
				// The stored value is trimmed and lower-cased, but the name keeps the case. For
				// example, "  Invoice " gives the value "invoice" and a name built from "Invoice".
				MailRuleCondition2.Value = this.teSubject.Text.ToLower().Trim();
				MailRule.Conditions.Add(MailRuleCondition2);
				MailRule.Name = string.Format(MailRuleStrings.SIMPLE_CONTAINS, this.teSubject.Text.Trim());
			}
			if (this.chkSent.Checked)
			{
				MailRuleCondition MailRuleCondition3 = new MailRuleCondition();
				// The Sent condition tests the To field, comparing it with the chosen own
				// address rather than the sender of this mail.
				MailRuleCondition3.Field = MailRuleCondition.Fields.To;
				MailRuleCondition3.Operator = MailRuleCondition.Operators.Is;
				// SelectedValue comes from the Address column built in fillAddressCombo.
				MailRuleCondition3.Value = this.comboAddress.SelectedValue;
				MailRule.Conditions.Add(MailRuleCondition3);
				MailRule.Name = string.Format(MailRuleStrings.SIMPLE_TO, this.comboAddress.SelectedValue.ToString());
			}
			if (this.chkMoveTo.Checked)
			{
				MailRuleAction MailRuleAction = new MailRuleAction();
				MailRuleAction.Action = MailRuleAction.Actions.Move;
				// The value is the FOLDERID of the chosen row from fillFolderCombo.
				MailRuleAction.Value = this.comboFolder.SelectedValue;
				MailRule.Actions.Add(MailRuleAction);
			}
			if (this.chkMarkRead.Checked)
			{
				MailRuleAction MailRuleAction2 = new MailRuleAction();
				MailRuleAction2.Action = MailRuleAction.Actions.MarkRead;
				MailRule.Actions.Add(MailRuleAction2);
			}
			if (this.chkCategorize.Checked)
			{
				MailRuleAction MailRuleAction3 = new MailRuleAction();
				MailRuleAction3.Action = MailRuleAction.Actions.Categorize;
				// The category is stored as its colour's ARGB integer (the IntColor column), not
				// as its name.
				MailRuleAction3.Value = this.comboCat.SelectedValue;
				MailRule.Actions.Add(MailRuleAction3);
			}
			if (this.chkDelete.Checked)
			{
				MailRuleAction MailRuleAction4 = new MailRuleAction();
				MailRuleAction4.Action = MailRuleAction.Actions.Delete;
				// Delete discards any actions added above, so Move + MarkRead + Delete yields a
				// single Delete action.
				MailRule.Actions.Clear();
				MailRule.Actions.Add(MailRuleAction4);
			}
			// If no condition was checked, Description copies whatever Name the new MailRule
			// already holds.
			MailRule.Description = MailRule.Name;
			return MailRule;
		}

		private void fillOtherControls()
		{
			// The label reads "Name <address>" when the first sender has a name, otherwise just
			// the address.
			string text = this.mail.From.Contacts[0].Address;
			if (!string.IsNullOrEmpty(this.mail.From.Contacts[0].Name))
			{
				text = this.mail.From.Contacts[0].Name + " <" + text + ">";
			}
			((Control)this.chkFrom).Text = string.Format(MailRuleStrings.SIMPLE_FROM, text);
			((Control)this.teSubject).Text = this.mail.Subject;
		}

		private void fillAddressCombo()
		{
			DataTable dataTable = new DataTable();
			dataTable.Columns.Add("Text", typeof(string));
			dataTable.Columns.Add("Address", typeof(string));
			// An IMAP account offers only its own address, while a non-IMAP mail offers the
			// address of every non-IMAP account. Text and Address hold the same string.
			if (this.currentAccount.IsImap)
			{
				dataTable.Rows.Add(new object[]
				{
					this.currentAccount.MailAddress,
					this.currentAccount.MailAddress
				});
			}
			else
			{
				foreach (MailAccount current in DataHandling.getAccountList())
				{
					if (!current.IsImap)
					{
						dataTable.Rows.Add(new object[]
						{
							current.MailAddress,
							current.MailAddress
						});
					}
				}
			}
			this.comboAddress.DataSource = dataTable;
			this.comboAddress.DisplayMember = "Text";
			this.comboAddress.ValueMember = "Address";
		}

		private void fillFolderCombo()
		{
			DataTable moveRuleTargetFolders = new DataTable();
			moveRuleTargetFolders = DataHandling.getMoveRuleTargetFolders();
			// Binding a DataTable shows its DefaultView, so this sort orders the folder list by
			// display name.
			moveRuleTargetFolders.DefaultView.Sort = "DISPLAYNAME";
			this.comboFolder.DisplayMember = "DISPLAYNAME";
			this.comboFolder.ValueMember = "FOLDERID";
			this.comboFolder.DataSource = moveRuleTargetFolders;
		}

		private void fillCategoryCombo()
		{
			DataTable dataTable = new DataTable();
			dataTable.Columns.Add("Text", typeof(string));
			dataTable.Columns.Add("IntColor", typeof(int));
			IEnumerable<global::BLL.Category> categories = global::BLL.App.Instance.GetCategories(false);
			foreach (global::BLL.Category current in categories)
			{
				dataTable.Rows.Add(new object[]
				{
					current.Name,
					current.Color.ToArgb()
				});
			}
			this.comboCat.DataSource = dataTable;
			this.comboCat.DisplayMember = "Text";
			this.comboCat.ValueMember = "IntColor";
		}

		/// <summary>
		/// OK needs at least one condition and at least one action. For example, From alone leaves
		/// it disabled, and From plus MarkRead enables it.
		/// </summary>
		private void checkConditions()
		{
			bool flag;
			if (!this.chkFrom.Checked && !this.chkSubject.Checked && !this.chkSent.Checked)
			{
				flag = false;
			}
			else
			{
				flag = true;
			}
			bool flag2;
			if (!this.chkMoveTo.Checked && !this.chkMarkRead.Checked && !this.chkCategorize.Checked && !this.chkDelete.Checked)
			{
				flag2 = false;
			}
			else
			{
				flag2 = true;
			}
			if (!flag || !flag2)
			{
				((Control)this.btOK).Enabled = false;
				return;
			}
			((Control)this.btOK).Enabled = true;
		}

		/// <summary>
		/// All seven condition and action checkboxes share this handler.
		/// </summary>
		private void chkCondtion_CheckedChanged(object sender, EventArgs e)
		{
			this.checkConditions();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(SimpleRuleCreator));
			this.groupControl1 = new GroupControl();
			this.comboAddress = new ComboBox();
			this.teSubject = new TextEdit();
			this.chkSent = new CheckEdit();
			this.chkSubject = new CheckEdit();
			this.chkFrom = new CheckEdit();
			this.groupControl2 = new GroupControl();
			this.comboCat = new ComboBox();
			this.comboFolder = new ComboBox();
			this.chkDelete = new CheckEdit();
			this.chkCategorize = new CheckEdit();
			this.chkMarkRead = new CheckEdit();
			this.chkMoveTo = new CheckEdit();
			this.btCancel = new SimpleButton();
			this.btOK = new SimpleButton();
			((ISupportInitialize)this.groupControl1).BeginInit();
			((Control)this.groupControl1).SuspendLayout();
			((ISupportInitialize)this.teSubject.Properties).BeginInit();
			((ISupportInitialize)this.chkSent.Properties).BeginInit();
			((ISupportInitialize)this.chkSubject.Properties).BeginInit();
			((ISupportInitialize)this.chkFrom.Properties).BeginInit();
			((ISupportInitialize)this.groupControl2).BeginInit();
			((Control)this.groupControl2).SuspendLayout();
			((ISupportInitialize)this.chkDelete.Properties).BeginInit();
			((ISupportInitialize)this.chkCategorize.Properties).BeginInit();
			((ISupportInitialize)this.chkMarkRead.Properties).BeginInit();
			((ISupportInitialize)this.chkMoveTo.Properties).BeginInit();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.groupControl1, "groupControl1");
			((Control)this.groupControl1).Controls.Add(this.comboAddress);
			((Control)this.groupControl1).Controls.Add(this.teSubject);
			((Control)this.groupControl1).Controls.Add(this.chkSent);
			((Control)this.groupControl1).Controls.Add(this.chkSubject);
			((Control)this.groupControl1).Controls.Add(this.chkFrom);
			((Control)this.groupControl1).Name = "groupControl1";
			componentResourceManager.ApplyResources(this.comboAddress, "comboAddress");
			this.comboAddress.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboAddress.FormattingEnabled = true;
			this.comboAddress.Name = "comboAddress";
			componentResourceManager.ApplyResources(this.teSubject, "teSubject");
			((Control)this.teSubject).Name = "teSubject";
			((RepositoryItem)this.teSubject.Properties).AccessibleDescription = componentResourceManager.GetString("teSubject.Properties.AccessibleDescription");
			((RepositoryItem)this.teSubject.Properties).AccessibleName = componentResourceManager.GetString("teSubject.Properties.AccessibleName");
			((RepositoryItem)this.teSubject.Properties).AutoHeight = (bool)componentResourceManager.GetObject("teSubject.Properties.AutoHeight");
			this.teSubject.Properties.Mask.AutoComplete = (DevExpress.XtraEditors.Mask.AutoCompleteType)componentResourceManager.GetObject("teSubject.Properties.Mask.AutoComplete");
			this.teSubject.Properties.Mask.BeepOnError = (bool)componentResourceManager.GetObject("teSubject.Properties.Mask.BeepOnError");
			this.teSubject.Properties.Mask.EditMask = componentResourceManager.GetString("teSubject.Properties.Mask.EditMask");
			this.teSubject.Properties.Mask.IgnoreMaskBlank = (bool)componentResourceManager.GetObject("teSubject.Properties.Mask.IgnoreMaskBlank");
			this.teSubject.Properties.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)componentResourceManager.GetObject("teSubject.Properties.Mask.MaskType");
			this.teSubject.Properties.Mask.PlaceHolder = (char)componentResourceManager.GetObject("teSubject.Properties.Mask.PlaceHolder");
			this.teSubject.Properties.Mask.SaveLiteral = (bool)componentResourceManager.GetObject("teSubject.Properties.Mask.SaveLiteral");
			this.teSubject.Properties.Mask.ShowPlaceHolders = (bool)componentResourceManager.GetObject("teSubject.Properties.Mask.ShowPlaceHolders");
			this.teSubject.Properties.Mask.UseMaskAsDisplayFormat = (bool)componentResourceManager.GetObject("teSubject.Properties.Mask.UseMaskAsDisplayFormat");
			this.teSubject.Properties.NullValuePrompt = componentResourceManager.GetString("teSubject.Properties.NullValuePrompt");
			componentResourceManager.ApplyResources(this.chkSent, "chkSent");
			((Control)this.chkSent).Name = "chkSent";
			((RepositoryItem)this.chkSent.Properties).AccessibleDescription = componentResourceManager.GetString("chkSent.Properties.AccessibleDescription");
			((RepositoryItem)this.chkSent.Properties).AccessibleName = componentResourceManager.GetString("chkSent.Properties.AccessibleName");
			((RepositoryItem)this.chkSent.Properties).AutoHeight = (bool)componentResourceManager.GetObject("chkSent.Properties.AutoHeight");
			this.chkSent.Properties.Caption = componentResourceManager.GetString("chkSent.Properties.Caption");
			this.chkSent.Properties.DisplayValueChecked = componentResourceManager.GetString("chkSent.Properties.DisplayValueChecked");
			this.chkSent.Properties.DisplayValueGrayed = componentResourceManager.GetString("chkSent.Properties.DisplayValueGrayed");
			this.chkSent.Properties.DisplayValueUnchecked = componentResourceManager.GetString("chkSent.Properties.DisplayValueUnchecked");
			this.chkSent.CheckedChanged += new EventHandler(this.chkCondtion_CheckedChanged);
			componentResourceManager.ApplyResources(this.chkSubject, "chkSubject");
			((Control)this.chkSubject).Name = "chkSubject";
			((RepositoryItem)this.chkSubject.Properties).AccessibleDescription = componentResourceManager.GetString("chkSubject.Properties.AccessibleDescription");
			((RepositoryItem)this.chkSubject.Properties).AccessibleName = componentResourceManager.GetString("chkSubject.Properties.AccessibleName");
			((RepositoryItem)this.chkSubject.Properties).AutoHeight = (bool)componentResourceManager.GetObject("chkSubject.Properties.AutoHeight");
			this.chkSubject.Properties.Caption = componentResourceManager.GetString("chkSubject.Properties.Caption");
			this.chkSubject.Properties.DisplayValueChecked = componentResourceManager.GetString("chkSubject.Properties.DisplayValueChecked");
			this.chkSubject.Properties.DisplayValueGrayed = componentResourceManager.GetString("chkSubject.Properties.DisplayValueGrayed");
			this.chkSubject.Properties.DisplayValueUnchecked = componentResourceManager.GetString("chkSubject.Properties.DisplayValueUnchecked");
			this.chkSubject.CheckedChanged += new EventHandler(this.chkCondtion_CheckedChanged);
			componentResourceManager.ApplyResources(this.chkFrom, "chkFrom");
			((Control)this.chkFrom).Name = "chkFrom";
			((RepositoryItem)this.chkFrom.Properties).AccessibleDescription = componentResourceManager.GetString("chkFrom.Properties.AccessibleDescription");
			((RepositoryItem)this.chkFrom.Properties).AccessibleName = componentResourceManager.GetString("chkFrom.Properties.AccessibleName");
			((RepositoryItem)this.chkFrom.Properties).AutoHeight = (bool)componentResourceManager.GetObject("chkFrom.Properties.AutoHeight");
			this.chkFrom.Properties.Caption = componentResourceManager.GetString("chkFrom.Properties.Caption");
			this.chkFrom.Properties.DisplayValueChecked = componentResourceManager.GetString("chkFrom.Properties.DisplayValueChecked");
			this.chkFrom.Properties.DisplayValueGrayed = componentResourceManager.GetString("chkFrom.Properties.DisplayValueGrayed");
			this.chkFrom.Properties.DisplayValueUnchecked = componentResourceManager.GetString("chkFrom.Properties.DisplayValueUnchecked");
			this.chkFrom.CheckedChanged += new EventHandler(this.chkCondtion_CheckedChanged);
			componentResourceManager.ApplyResources(this.groupControl2, "groupControl2");
			((Control)this.groupControl2).Controls.Add(this.comboCat);
			((Control)this.groupControl2).Controls.Add(this.comboFolder);
			((Control)this.groupControl2).Controls.Add(this.chkDelete);
			((Control)this.groupControl2).Controls.Add(this.chkCategorize);
			((Control)this.groupControl2).Controls.Add(this.chkMarkRead);
			((Control)this.groupControl2).Controls.Add(this.chkMoveTo);
			((Control)this.groupControl2).Name = "groupControl2";
			componentResourceManager.ApplyResources(this.comboCat, "comboCat");
			this.comboCat.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboCat.FormattingEnabled = true;
			this.comboCat.Name = "comboCat";
			componentResourceManager.ApplyResources(this.comboFolder, "comboFolder");
			this.comboFolder.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboFolder.FormattingEnabled = true;
			this.comboFolder.Name = "comboFolder";
			componentResourceManager.ApplyResources(this.chkDelete, "chkDelete");
			((Control)this.chkDelete).Name = "chkDelete";
			((RepositoryItem)this.chkDelete.Properties).AccessibleDescription = componentResourceManager.GetString("chkDelete.Properties.AccessibleDescription");
			((RepositoryItem)this.chkDelete.Properties).AccessibleName = componentResourceManager.GetString("chkDelete.Properties.AccessibleName");
			((RepositoryItem)this.chkDelete.Properties).AutoHeight = (bool)componentResourceManager.GetObject("chkDelete.Properties.AutoHeight");
			this.chkDelete.Properties.Caption = componentResourceManager.GetString("chkDelete.Properties.Caption");
			this.chkDelete.Properties.DisplayValueChecked = componentResourceManager.GetString("chkDelete.Properties.DisplayValueChecked");
			this.chkDelete.Properties.DisplayValueGrayed = componentResourceManager.GetString("chkDelete.Properties.DisplayValueGrayed");
			this.chkDelete.Properties.DisplayValueUnchecked = componentResourceManager.GetString("chkDelete.Properties.DisplayValueUnchecked");
			this.chkDelete.CheckedChanged += new EventHandler(this.chkCondtion_CheckedChanged);
			componentResourceManager.ApplyResources(this.chkCategorize, "chkCategorize");
			((Control)this.chkCategorize).Name = "chkCategorize";
			((RepositoryItem)this.chkCategorize.Properties).AccessibleDescription = componentResourceManager.GetString("chkCategorize.Properties.AccessibleDescription");
			((RepositoryItem)this.chkCategorize.Properties).AccessibleName = componentResourceManager.GetString("chkCategorize.Properties.AccessibleName");
			((RepositoryItem)this.chkCategorize.Properties).AutoHeight = (bool)componentResourceManager.GetObject("chkCategorize.Properties.AutoHeight");
			this.chkCategorize.Properties.Caption = componentResourceManager.GetString("chkCategorize.Properties.Caption");
			this.chkCategorize.Properties.DisplayValueChecked = componentResourceManager.GetString("chkCategorize.Properties.DisplayValueChecked");
			this.chkCategorize.Properties.DisplayValueGrayed = componentResourceManager.GetString("chkCategorize.Properties.DisplayValueGrayed");
			this.chkCategorize.Properties.DisplayValueUnchecked = componentResourceManager.GetString("chkCategorize.Properties.DisplayValueUnchecked");
			this.chkCategorize.CheckedChanged += new EventHandler(this.chkCondtion_CheckedChanged);
			componentResourceManager.ApplyResources(this.chkMarkRead, "chkMarkRead");
			((Control)this.chkMarkRead).Name = "chkMarkRead";
			((RepositoryItem)this.chkMarkRead.Properties).AccessibleDescription = componentResourceManager.GetString("chkMarkRead.Properties.AccessibleDescription");
			((RepositoryItem)this.chkMarkRead.Properties).AccessibleName = componentResourceManager.GetString("chkMarkRead.Properties.AccessibleName");
			((RepositoryItem)this.chkMarkRead.Properties).AutoHeight = (bool)componentResourceManager.GetObject("chkMarkRead.Properties.AutoHeight");
			this.chkMarkRead.Properties.Caption = componentResourceManager.GetString("chkMarkRead.Properties.Caption");
			this.chkMarkRead.Properties.DisplayValueChecked = componentResourceManager.GetString("chkMarkRead.Properties.DisplayValueChecked");
			this.chkMarkRead.Properties.DisplayValueGrayed = componentResourceManager.GetString("chkMarkRead.Properties.DisplayValueGrayed");
			this.chkMarkRead.Properties.DisplayValueUnchecked = componentResourceManager.GetString("chkMarkRead.Properties.DisplayValueUnchecked");
			this.chkMarkRead.CheckedChanged += new EventHandler(this.chkCondtion_CheckedChanged);
			componentResourceManager.ApplyResources(this.chkMoveTo, "chkMoveTo");
			((Control)this.chkMoveTo).Name = "chkMoveTo";
			((RepositoryItem)this.chkMoveTo.Properties).AccessibleDescription = componentResourceManager.GetString("chkMoveTo.Properties.AccessibleDescription");
			((RepositoryItem)this.chkMoveTo.Properties).AccessibleName = componentResourceManager.GetString("chkMoveTo.Properties.AccessibleName");
			((RepositoryItem)this.chkMoveTo.Properties).AutoHeight = (bool)componentResourceManager.GetObject("chkMoveTo.Properties.AutoHeight");
			this.chkMoveTo.Properties.Caption = componentResourceManager.GetString("chkMoveTo.Properties.Caption");
			this.chkMoveTo.Properties.DisplayValueChecked = componentResourceManager.GetString("chkMoveTo.Properties.DisplayValueChecked");
			this.chkMoveTo.Properties.DisplayValueGrayed = componentResourceManager.GetString("chkMoveTo.Properties.DisplayValueGrayed");
			this.chkMoveTo.Properties.DisplayValueUnchecked = componentResourceManager.GetString("chkMoveTo.Properties.DisplayValueUnchecked");
			this.chkMoveTo.CheckedChanged += new EventHandler(this.chkCondtion_CheckedChanged);
			componentResourceManager.ApplyResources(this.btCancel, "btCancel");
			((BaseButton)this.btCancel).DialogResult = DialogResult.Cancel;
			((Control)this.btCancel).Name = "btCancel";
			componentResourceManager.ApplyResources(this.btOK, "btOK");
			((BaseButton)this.btOK).DialogResult = DialogResult.OK;
			((Control)this.btOK).Name = "btOK";
			componentResourceManager.ApplyResources(this, "$this");
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.btOK);
			base.Controls.Add(this.btCancel);
			base.Controls.Add(this.groupControl2);
			base.Controls.Add(this.groupControl1);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "SimpleRuleCreator";
			base.ShowInTaskbar = false;
			base.Load += new EventHandler(this.SimpleRuleCreator_Load);
			((ISupportInitialize)this.groupControl1).EndInit();
			((Control)this.groupControl1).ResumeLayout(false);
			((ISupportInitialize)this.teSubject.Properties).EndInit();
			((ISupportInitialize)this.chkSent.Properties).EndInit();
			((ISupportInitialize)this.chkSubject.Properties).EndInit();
			((ISupportInitialize)this.chkFrom.Properties).EndInit();
			((ISupportInitialize)this.groupControl2).EndInit();
			((Control)this.groupControl2).ResumeLayout(false);
			((ISupportInitialize)this.chkDelete.Properties).EndInit();
			((ISupportInitialize)this.chkCategorize.Properties).EndInit();
			((ISupportInitialize)this.chkMarkRead.Properties).EndInit();
			((ISupportInitialize)this.chkMoveTo.Properties).EndInit();
			base.ResumeLayout(false);
		}
	}
}
