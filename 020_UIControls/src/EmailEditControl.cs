/*
 * Shows one email address in a text box, with an "Email n:" label and a delete picture. It
 * switches between an editable look and a read-only look. SetFolder fills in the address and id.
 * Delete clicks raise DeleteButtonClicked only in edit mode.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace UIControls
{
	public partial class EmailEditControl : DevExpress.XtraEditors.XtraUserControl
	{
		public event EventHandler NewButtonClicked;
		public event EventHandler DeleteButtonClicked;
		public event EventHandler<QueryFolderEventArgs> QueryIsFolderInList;

		public int EmailId
		{
			get { return emailId; }
		}

		public string Email
		{
			get { return textEdit1.Text; }
		}

		public bool IsEmpty
		{
			get
			{
				// True only for empty text; text of only spaces counts as not empty.
				return string.IsNullOrEmpty(textEdit1.Text);
			}
		}

		int emailId = -1;
		bool isInEditMode = false;
		Color origBackColor_Text;

		public EmailEditControl()
		{
			InitializeComponent();
			// The original background is captured right after InitializeComponent, so
			// SetInEditMode can restore it after read-only mode has recolored the box.
			origBackColor_Text = this.textEdit1.BackColor;
		}

		public void SetInReadOnlyMode(Color c)
		{
			pictureBoxDel.Visible = false;

			this.textEdit1.BackColor = c;
			this.textEdit1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.textEdit1.Properties.ReadOnly = true;
			this.isInEditMode = false;
		}

		public void SetInEditMode()
		{
			pictureBoxDel.Visible = true;

			this.textEdit1.BackColor = origBackColor_Text;
			this.textEdit1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
			this.textEdit1.Properties.ReadOnly = false;
			this.isInEditMode = true;
		}


		private void PhoneNumberControl_Load(object sender, EventArgs e)
		{
		}

		public void SetFolder(int emailId, string email)
		{
			this.emailId = emailId;
			textEdit1.Text = email;
			// The delete picture follows the current mode, so filling in a new address does not
			// show it in read-only mode.
			pictureBoxDel.Visible = isInEditMode;
			this.labelEmailId.Text = "Email " + emailId + ":";
			this.labelEmailId.Visible = true;
		}

		private void pictureBoxDel_Click(object sender, EventArgs e)
		{
			if (!isInEditMode) return;
			if (DeleteButtonClicked != null)
			{
				DeleteButtonClicked(this, new EventArgs());
			}
		}

	}
}
