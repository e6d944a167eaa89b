/*
 * Shows debug text in an editable box and can upload it as a log file over FTP. Callers fill the
 * box through DebugInfo, and the constructor replaces the placeholder captions with localised
 * strings from Culture, keyed by each control's Name. Clicking the send button encodes the box
 * text as UTF-8 and stores it on the server under a new file name. Both buttons close the dialog
 * through their DialogResult values.
 */
using System;
using System.Net;
using System.IO;
using System.Text;

namespace Gartarel
{
	/// <summary>
	/// Displays exceptions.
	/// </summary>
	public class DebugMessageDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage DMD_ERROR;
		private System.Windows.Forms.Button DMD_SEND_ANONYM;
		private System.Windows.Forms.Button DMD_DONT_SEND;
		private System.Windows.Forms.TextBox textBoxDebugInfo;
		private System.Windows.Forms.Label DMD_DESCRIPTION;

		public DebugMessageDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			UpdateLanguage();
		}

		public string DebugInfo
		{
			get
			{
				return this.textBoxDebugInfo.Text;
			}
			set
			{
				this.textBoxDebugInfo.Text = value;
			}
		}

		public void UpdateLanguage()
		{
			this.Text = Culture.GetString("DMD_TITLE");
			// Walks three levels of controls (form, its children, their children) and looks up
			// each caption by the control's Name; the debug text box sits on the tab page at the
			// third level.
			foreach(System.Windows.Forms.Control c in Controls)
			{
				c.Text = Culture.GetString(c.Name);
				foreach (System.Windows.Forms.Control d in c.Controls)
				{
					// TextBoxes are skipped so the debug text is not replaced by a lookup; the
					// test matches only the exact type name, so a TextBox subclass would still be
					// relabelled.
					if(d.GetType().ToString()!="System.Windows.Forms.TextBox") d.Text = Culture.GetString(d.Name);
					foreach (System.Windows.Forms.Control e in d.Controls)
					{
						if(e.GetType().ToString()!="System.Windows.Forms.TextBox") 	e.Text = Culture.GetString(e.Name);
					}
				}
			}
		}

		private void DMD_SEND_ANONYM_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Get the object used to communicate with the server.
				FtpWebRequest request = (FtpWebRequest) System.Net.WebRequest.Create("ftp://203.0.113.10/html/gartarel_log/" + System.DateTime.Now.Ticks + ".log");
				request.Method = "STOR";

				request.Credentials = new NetworkCredential("<FTP_USER>","<FTP_PASSWORD>");

				// Copy the debug text to the request stream.
				byte[] b=Encoding.UTF8.GetBytes(this.textBoxDebugInfo.Text);
				// ContentLength counts encoded bytes, not characters; "é" is one character but two
				// UTF-8 bytes.
				request.ContentLength = b.Length;
				Stream reqStream = request.GetRequestStream();
				reqStream.Write(b, 0, b.Length);
				reqStream.Close();
			
				// The upload finishes only when the response is fetched; closing it releases the
				// connection.
				FtpWebResponse response = (FtpWebResponse)request.GetResponse();

				string s = string.Format("Upload File Complete, status {0}", response.StatusDescription);
				response.Close();
			}
			catch(Exception ex)
			{
				// Any exception from creating, writing or completing the request ends up here; the
				// button's DialogResult is still OK.
				System.Windows.Forms.MessageBox.Show("Unable to send error message." + ex);
			}
		}
	  
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DebugMessageDialog));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.DMD_ERROR = new System.Windows.Forms.TabPage();
			this.textBoxDebugInfo = new System.Windows.Forms.TextBox();
			this.DMD_DESCRIPTION = new System.Windows.Forms.Label();
			this.DMD_SEND_ANONYM = new System.Windows.Forms.Button();
			this.DMD_DONT_SEND = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.DMD_ERROR.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.tabControl1.Controls.Add(this.DMD_ERROR);
			this.tabControl1.Location = new System.Drawing.Point(12, 12);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(660, 336);
			this.tabControl1.TabIndex = 0;
			// 
			// DMD_ERROR
			// 
			this.DMD_ERROR.Controls.Add(this.textBoxDebugInfo);
			this.DMD_ERROR.Controls.Add(this.DMD_DESCRIPTION);
			this.DMD_ERROR.Location = new System.Drawing.Point(4, 22);
			this.DMD_ERROR.Name = "DMD_ERROR";
			this.DMD_ERROR.Padding = new System.Windows.Forms.Padding(3);
			this.DMD_ERROR.Size = new System.Drawing.Size(652, 310);
			this.DMD_ERROR.TabIndex = 0;
			this.DMD_ERROR.Text = "DMD_ERROR";
			this.DMD_ERROR.UseVisualStyleBackColor = true;
			// 
			// textBoxDebugInfo
			// 
			this.textBoxDebugInfo.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.textBoxDebugInfo.Location = new System.Drawing.Point(9, 66);
			this.textBoxDebugInfo.Multiline = true;
			this.textBoxDebugInfo.Name = "textBoxDebugInfo";
			this.textBoxDebugInfo.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxDebugInfo.Size = new System.Drawing.Size(637, 238);
			this.textBoxDebugInfo.TabIndex = 1;
			// 
			// DMD_DESCRIPTION
			// 
			this.DMD_DESCRIPTION.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.DMD_DESCRIPTION.Location = new System.Drawing.Point(6, 12);
			this.DMD_DESCRIPTION.Name = "DMD_DESCRIPTION";
			this.DMD_DESCRIPTION.Size = new System.Drawing.Size(640, 44);
			this.DMD_DESCRIPTION.TabIndex = 0;
			this.DMD_DESCRIPTION.Text = "DMD_DESCRIPTION";
			// 
			// DMD_SEND_ANONYM
			// 
			this.DMD_SEND_ANONYM.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.DMD_SEND_ANONYM.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.DMD_SEND_ANONYM.Location = new System.Drawing.Point(472, 354);
			this.DMD_SEND_ANONYM.Name = "DMD_SEND_ANONYM";
			this.DMD_SEND_ANONYM.Size = new System.Drawing.Size(196, 23);
			this.DMD_SEND_ANONYM.TabIndex = 1;
			this.DMD_SEND_ANONYM.Text = "DMD_SEND_ANONYM";
			this.DMD_SEND_ANONYM.UseVisualStyleBackColor = true;
			this.DMD_SEND_ANONYM.Click += new System.EventHandler(this.DMD_SEND_ANONYM_Click);
			// 
			// DMD_DONT_SEND
			// 
			this.DMD_DONT_SEND.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.DMD_DONT_SEND.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.DMD_DONT_SEND.Location = new System.Drawing.Point(334, 354);
			this.DMD_DONT_SEND.Name = "DMD_DONT_SEND";
			this.DMD_DONT_SEND.Size = new System.Drawing.Size(132, 23);
			this.DMD_DONT_SEND.TabIndex = 2;
			this.DMD_DONT_SEND.Text = "DMD_DONT_SEND";
			this.DMD_DONT_SEND.UseVisualStyleBackColor = true;
			// 
			// DebugMessageDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(684, 389);
			this.Controls.Add(this.DMD_DONT_SEND);
			this.Controls.Add(this.DMD_SEND_ANONYM);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "DebugMessageDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "DebugMessageDialog";
			this.tabControl1.ResumeLayout(false);
			this.DMD_ERROR.ResumeLayout(false);
			this.DMD_ERROR.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
