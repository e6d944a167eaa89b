/*
 * Asks the user to choose between a single and a network installation with two radio buttons. The
 * single option starts checked. EnableNetworkSynchronisation reads the choice and can preset it.
 * The window has no control box and stays on top, so the OK button is its only way to close. After
 * the layout is built, the constructor swaps every placeholder caption for a localised string.
 */
namespace Gartarel
{
	/// <summary>
	/// Lets the user choose between a single and a network installation.
	/// </summary>
	public class EnableNetworkDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage ENS_BEHAVIOR;
		private System.Windows.Forms.Button ENS_OK;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.RadioButton ENS_SINGLE_INSTALLATION;
		private System.Windows.Forms.Label ENS_EXPL;
		private System.Windows.Forms.RadioButton ENS_NETWORK_INSTALLATION;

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
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnableNetworkDialog));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.ENS_BEHAVIOR = new System.Windows.Forms.TabPage();
			this.ENS_OK = new System.Windows.Forms.Button();
			this.ENS_EXPL = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.ENS_SINGLE_INSTALLATION = new System.Windows.Forms.RadioButton();
			this.ENS_NETWORK_INSTALLATION = new System.Windows.Forms.RadioButton();
			this.tabControl1.SuspendLayout();
			this.ENS_BEHAVIOR.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.tabControl1.Controls.Add(this.ENS_BEHAVIOR);
			this.tabControl1.Location = new System.Drawing.Point(12, 12);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(518, 254);
			this.tabControl1.TabIndex = 0;
			// 
			// ENS_BEHAVIOR
			// 
			this.ENS_BEHAVIOR.Controls.Add(this.panel1);
			this.ENS_BEHAVIOR.Controls.Add(this.ENS_EXPL);
			this.ENS_BEHAVIOR.Location = new System.Drawing.Point(4, 22);
			this.ENS_BEHAVIOR.Name = "ENS_BEHAVIOR";
			this.ENS_BEHAVIOR.Padding = new System.Windows.Forms.Padding(3);
			this.ENS_BEHAVIOR.Size = new System.Drawing.Size(510, 228);
			this.ENS_BEHAVIOR.TabIndex = 0;
			this.ENS_BEHAVIOR.Text = "ENS_BEHAVIOR";
			this.ENS_BEHAVIOR.UseVisualStyleBackColor = true;
			// 
			// ENS_OK
			// 
			this.ENS_OK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.ENS_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.ENS_OK.Location = new System.Drawing.Point(455, 272);
			this.ENS_OK.Name = "ENS_OK";
			this.ENS_OK.Size = new System.Drawing.Size(75, 23);
			this.ENS_OK.TabIndex = 1;
			this.ENS_OK.Text = "ENS_OK";
			this.ENS_OK.UseVisualStyleBackColor = true;
			// 
			// ENS_EXPL
			// 
			this.ENS_EXPL.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.ENS_EXPL.Location = new System.Drawing.Point(3, 12);
			this.ENS_EXPL.Name = "ENS_EXPL";
			this.ENS_EXPL.Size = new System.Drawing.Size(501, 124);
			this.ENS_EXPL.TabIndex = 0;
			this.ENS_EXPL.Text = "ENS_EXPL";
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.panel1.Controls.Add(this.ENS_NETWORK_INSTALLATION);
			this.panel1.Controls.Add(this.ENS_SINGLE_INSTALLATION);
			this.panel1.Location = new System.Drawing.Point(0, 139);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(504, 83);
			this.panel1.TabIndex = 1;
			// 
			// ENS_SINGLE_INSTALLATION
			// 
			this.ENS_SINGLE_INSTALLATION.AutoSize = true;
			this.ENS_SINGLE_INSTALLATION.Checked = true;
			this.ENS_SINGLE_INSTALLATION.Location = new System.Drawing.Point(58, 16);
			this.ENS_SINGLE_INSTALLATION.Name = "ENS_SINGLE_INSTALLATION";
			this.ENS_SINGLE_INSTALLATION.Size = new System.Drawing.Size(175, 17);
			this.ENS_SINGLE_INSTALLATION.TabIndex = 0;
			this.ENS_SINGLE_INSTALLATION.TabStop = true;
			this.ENS_SINGLE_INSTALLATION.Text = "ENS_SINGLE_INSTALLATION";
			this.ENS_SINGLE_INSTALLATION.UseVisualStyleBackColor = true;
			// 
			// ENS_NETWORK_INSTALLATION
			// 
			this.ENS_NETWORK_INSTALLATION.AutoSize = true;
			this.ENS_NETWORK_INSTALLATION.Location = new System.Drawing.Point(58, 48);
			this.ENS_NETWORK_INSTALLATION.Name = "ENS_NETWORK_INSTALLATION";
			this.ENS_NETWORK_INSTALLATION.Size = new System.Drawing.Size(192, 17);
			this.ENS_NETWORK_INSTALLATION.TabIndex = 1;
			this.ENS_NETWORK_INSTALLATION.Text = "ENS_NETWORK_INSTALLATION";
			this.ENS_NETWORK_INSTALLATION.UseVisualStyleBackColor = true;
			// 
			// EnableNetworkDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(542, 307);
			this.ControlBox = false;
			this.Controls.Add(this.ENS_OK);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "EnableNetworkDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ENS_TITLE";
			this.TopMost = true;
			this.tabControl1.ResumeLayout(false);
			this.ENS_BEHAVIOR.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
		}
		
		public EnableNetworkDialog()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			// Must follow InitializeComponent, because it reads the Name of controls that method
			// creates.
			UpdateLanguage();
		}

		public void UpdateLanguage()
		{
			this.Text = Culture.GetString("ENS_TITLE");
			// Walks four levels because the radio buttons sit inside panel1 on the tab page inside
			// tabControl1; unlike the debug dialog, no control type is skipped.
			foreach(System.Windows.Forms.Control c in Controls)
			{
				c.Text = Culture.GetString(c.Name);
				foreach (System.Windows.Forms.Control d in c.Controls)
				{
					d.Text = Culture.GetString(d.Name);
					foreach (System.Windows.Forms.Control e in d.Controls)
					{
						e.Text = Culture.GetString(e.Name);
						foreach (System.Windows.Forms.Control f in e.Controls)
						{
							f.Text = Culture.GetString(f.Name);
						}
					}
				}
			}
		}

		public bool EnableNetworkSynchronisation
		{
			get
			{
				return this.ENS_NETWORK_INSTALLATION.Checked;
			}
			set
			{
				this.ENS_NETWORK_INSTALLATION.Checked = value;
				// Both buttons are set explicitly, because unchecking the network option alone
				// would leave neither button checked.
				this.ENS_SINGLE_INSTALLATION.Checked = !value;
			}
		}
	}
}
