/*
 * A form that collects one password and returns it through Password. The OK and Cancel buttons
 * carry their DialogResult values. With KeyPreview on, the form's KeyDown handler sees keys before
 * the text box: Escape cancels and closes the form, Enter accepts.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Gartarel.Dialogs
{
	/// <summary>
	/// Dialog asking for the administrator password
	/// </summary>
	public class AdminLoginDialog : DevComponents.DotNetBar.Office2007Form
	{
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage ADL_LOGIN;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label ADL_PASSWORD;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.Button ADL_OK;
		private System.Windows.Forms.Button ADL_CANCEL;
		private System.ComponentModel.Container components = null;

		public AdminLoginDialog()
		{
			InitializeComponent();
			// Set after InitializeComponent so that the password box has focus when the form
			// appears.
			this.ActiveControl = textBoxPassword;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdminLoginDialog));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.ADL_LOGIN = new System.Windows.Forms.TabPage();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.ADL_PASSWORD = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.ADL_OK = new System.Windows.Forms.Button();
			this.ADL_CANCEL = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.ADL_LOGIN.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.Controls.Add(this.ADL_LOGIN);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			// 
			// ADL_LOGIN
			// 
			this.ADL_LOGIN.BackColor = System.Drawing.SystemColors.Window;
			this.ADL_LOGIN.Controls.Add(this.textBoxPassword);
			this.ADL_LOGIN.Controls.Add(this.ADL_PASSWORD);
			this.ADL_LOGIN.Controls.Add(this.pictureBox1);
			resources.ApplyResources(this.ADL_LOGIN, "ADL_LOGIN");
			this.ADL_LOGIN.Name = "ADL_LOGIN";
			// 
			// textBoxPassword
			// 
			resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
			this.textBoxPassword.Name = "textBoxPassword";
			// 
			// ADL_PASSWORD
			// 
			resources.ApplyResources(this.ADL_PASSWORD, "ADL_PASSWORD");
			this.ADL_PASSWORD.Name = "ADL_PASSWORD";
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// ADL_OK
			// 
			resources.ApplyResources(this.ADL_OK, "ADL_OK");
			this.ADL_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.ADL_OK.Name = "ADL_OK";
			// 
			// ADL_CANCEL
			// 
			resources.ApplyResources(this.ADL_CANCEL, "ADL_CANCEL");
			this.ADL_CANCEL.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ADL_CANCEL.Name = "ADL_CANCEL";
			// 
			// AdminLoginDialog
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.ADL_CANCEL);
			this.Controls.Add(this.ADL_OK);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.Name = "AdminLoginDialog";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AdminLoginDialog_KeyDown);
			this.tabControl1.ResumeLayout(false);
			this.ADL_LOGIN.ResumeLayout(false);
			this.ADL_LOGIN.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Returns the text as typed; nothing here checks it, so comparing it with a stored
		/// password is up to the caller.
		/// </summary>
		public string Password
		{
			get { 
				return this.textBoxPassword.Text;
			}
		}

		private void AdminLoginDialog_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape) 
			{
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			} 
			else if (e.KeyCode == Keys.Enter)
			{
				// Enter only sets DialogResult; on a form shown with ShowDialog that alone ends
				// the dialog, while Escape also calls Close.
				this.DialogResult = DialogResult.OK;
			}

		}

	}
}
