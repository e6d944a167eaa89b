/*
 * A small control whose picture box raises NewButtonClicked. Read-only mode hides the whole
 * control, and edit mode shows it again.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace UIControls
{
	public partial class EmailAddControl : DevExpress.XtraEditors.XtraUserControl
	{
		public EmailAddControl()
		{
			InitializeComponent();
		}

		public event EventHandler NewButtonClicked;

        /// <summary>
        /// Holds -1 until a caller assigns an id.
        /// </summary>
        int emailId = -1;
        public int EmailId
        {
            get { return this.emailId; }
            set { this.emailId = value; }
        }

		bool isInEditMode = true;

		private void pictureBox1New_Click(object sender, EventArgs e)
		{
			if (NewButtonClicked != null)
			{
				NewButtonClicked(this, new EventArgs());
			}
		}


		public void SetInReadOnlyMode()
		{
			this.isInEditMode = false;
			this.Visible = false;
		}

		public void SetInEditMode()
		{
			this.isInEditMode = true;
			this.Visible = true;
		}
	}
}
