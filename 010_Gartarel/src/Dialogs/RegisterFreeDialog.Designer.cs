#pragma warning disable 1591

namespace Gartarel.Dialogs
{
	partial class RegisterFreeDialog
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Gartarel.Dialogs.RegisterFreeDialog));
			this.webBrowser = new System.Windows.Forms.WebBrowser();
			this.buttonOk = new DevComponents.DotNetBar.ButtonX();
			this.buttonEnterCode = new DevComponents.DotNetBar.ButtonX();
			this.SuspendLayout();
			// 
			// webBrowser
			// 
			this.webBrowser.AccessibleDescription = null;
			this.webBrowser.AccessibleName = null;
			resources.ApplyResources(this.webBrowser, "webBrowser");
			this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this.webBrowser.Name = "webBrowser";
			this.webBrowser.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.webBrowser_Navigated);
			this.webBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser_DocumentCompleted);
			// 
			// buttonOk
			// 
			this.buttonOk.AccessibleDescription = null;
			this.buttonOk.AccessibleName = null;
			this.buttonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.BackgroundImage = null;
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Font = null;
			this.buttonOk.Image = ((System.Drawing.Image)(resources.GetObject("buttonOk.Image")));
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonEnterCode
			// 
			this.buttonEnterCode.AccessibleDescription = null;
			this.buttonEnterCode.AccessibleName = null;
			this.buttonEnterCode.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			resources.ApplyResources(this.buttonEnterCode, "buttonEnterCode");
			this.buttonEnterCode.BackgroundImage = null;
			this.buttonEnterCode.Font = null;
			this.buttonEnterCode.Image = ((System.Drawing.Image)(resources.GetObject("buttonEnterCode.Image")));
			this.buttonEnterCode.Name = "buttonEnterCode";
			this.buttonEnterCode.Click += new System.EventHandler(this.buttonEnterCode_Click);
			// 
			// RegisterFreeDialog
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.buttonEnterCode);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.webBrowser);
			this.Font = null;
			this.Name = "RegisterFreeDialog";
			this.Load += new System.EventHandler(this.RegisterFreeDialog_Load);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.WebBrowser webBrowser;
		private DevComponents.DotNetBar.ButtonX buttonOk;
		private DevComponents.DotNetBar.ButtonX buttonEnterCode;
	}
}
#pragma warning restore 1591
