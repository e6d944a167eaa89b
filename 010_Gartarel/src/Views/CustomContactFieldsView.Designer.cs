#pragma warning disable 1591

namespace Gartarel.Views
{
	partial class CustomContactFieldsView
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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Gartarel.Views.CustomContactFieldsView));
			this.groupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.buttonUp = new DevComponents.DotNetBar.ButtonX();
			this.buttonDown = new DevComponents.DotNetBar.ButtonX();
			this.buttonDelete = new DevComponents.DotNetBar.ButtonX();
			this.buttonEdit = new DevComponents.DotNetBar.ButtonX();
			this.buttonNew = new DevComponents.DotNetBar.ButtonX();
			this.labelX1 = new DevComponents.DotNetBar.LabelX();
			this.listViewFields = new DevComponents.DotNetBar.Controls.ListViewEx();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.buttonOk = new DevComponents.DotNetBar.ButtonX();
			this.groupPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupPanel1
			// 
			this.groupPanel1.AccessibleDescription = null;
			this.groupPanel1.AccessibleName = null;
			resources.ApplyResources(this.groupPanel1, "groupPanel1");
			// 
			// 
			// 
			this.groupPanel1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.groupPanel1.Style.BackColorGradientAngle = 90;
			this.groupPanel1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.groupPanel1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel1.Style.BorderBottomWidth = 1;
			this.groupPanel1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.groupPanel1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel1.Style.BorderLeftWidth = 1;
			this.groupPanel1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel1.Style.BorderRightWidth = 1;
			this.groupPanel1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.groupPanel1.Style.BorderTopWidth = 1;
			this.groupPanel1.Style.CornerDiameter = 4;
			this.groupPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.groupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
			this.groupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.groupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
			// 
			// 
			// 
			this.groupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
			this.groupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.groupPanel1.Controls.Add(this.buttonUp);
			this.groupPanel1.Controls.Add(this.buttonDown);
			this.groupPanel1.Controls.Add(this.buttonDelete);
			this.groupPanel1.Controls.Add(this.buttonEdit);
			this.groupPanel1.Controls.Add(this.buttonNew);
			this.groupPanel1.Controls.Add(this.labelX1);
			this.groupPanel1.Controls.Add(this.listViewFields);
			this.groupPanel1.Font = null;
			this.groupPanel1.Name = "groupPanel1";
			// 
			// buttonUp
			// 
			this.buttonUp.AccessibleDescription = null;
			this.buttonUp.AccessibleName = null;
			this.buttonUp.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			resources.ApplyResources(this.buttonUp, "buttonUp");
			this.buttonUp.BackColor = System.Drawing.Color.Transparent;
			this.buttonUp.BackgroundImage = null;
			this.buttonUp.Font = null;
			this.buttonUp.Image = ((System.Drawing.Image)(resources.GetObject("buttonUp.Image")));
			this.buttonUp.Name = "buttonUp";
			this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
			// 
			// buttonDown
			// 
			this.buttonDown.AccessibleDescription = null;
			this.buttonDown.AccessibleName = null;
			this.buttonDown.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			resources.ApplyResources(this.buttonDown, "buttonDown");
			this.buttonDown.BackColor = System.Drawing.Color.Transparent;
			this.buttonDown.BackgroundImage = null;
			this.buttonDown.Font = null;
			this.buttonDown.Image = ((System.Drawing.Image)(resources.GetObject("buttonDown.Image")));
			this.buttonDown.Name = "buttonDown";
			this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
			// 
			// buttonDelete
			// 
			this.buttonDelete.AccessibleDescription = null;
			this.buttonDelete.AccessibleName = null;
			this.buttonDelete.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			resources.ApplyResources(this.buttonDelete, "buttonDelete");
			this.buttonDelete.BackColor = System.Drawing.Color.Transparent;
			this.buttonDelete.BackgroundImage = null;
			this.buttonDelete.Font = null;
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// buttonEdit
			// 
			this.buttonEdit.AccessibleDescription = null;
			this.buttonEdit.AccessibleName = null;
			this.buttonEdit.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			resources.ApplyResources(this.buttonEdit, "buttonEdit");
			this.buttonEdit.BackColor = System.Drawing.Color.Transparent;
			this.buttonEdit.BackgroundImage = null;
			this.buttonEdit.Font = null;
			this.buttonEdit.Name = "buttonEdit";
			this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
			// 
			// buttonNew
			// 
			this.buttonNew.AccessibleDescription = null;
			this.buttonNew.AccessibleName = null;
			this.buttonNew.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			resources.ApplyResources(this.buttonNew, "buttonNew");
			this.buttonNew.BackColor = System.Drawing.Color.Transparent;
			this.buttonNew.BackgroundImage = null;
			this.buttonNew.Font = null;
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
			// 
			// labelX1
			// 
			this.labelX1.AccessibleDescription = null;
			this.labelX1.AccessibleName = null;
			resources.ApplyResources(this.labelX1, "labelX1");
			this.labelX1.BackColor = System.Drawing.Color.Transparent;
			this.labelX1.BackgroundImage = null;
			this.labelX1.Font = null;
			this.labelX1.Name = "labelX1";
			// 
			// listViewFields
			// 
			this.listViewFields.AccessibleDescription = null;
			this.listViewFields.AccessibleName = null;
			resources.ApplyResources(this.listViewFields, "listViewFields");
			this.listViewFields.BackgroundImage = null;
			// 
			// 
			// 
			this.listViewFields.Border.Class = "ListViewBorder";
			this.listViewFields.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
			this.listViewFields.Font = null;
			this.listViewFields.FullRowSelect = true;
			this.listViewFields.MultiSelect = false;
			this.listViewFields.Name = "listViewFields";
			this.listViewFields.UseCompatibleStateImageBehavior = false;
			this.listViewFields.View = System.Windows.Forms.View.Details;
			this.listViewFields.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewFields_MouseDoubleClick);
			this.listViewFields.SelectedIndexChanged += new System.EventHandler(this.listViewFields_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// columnHeader2
			// 
			resources.ApplyResources(this.columnHeader2, "columnHeader2");
			// 
			// columnHeader3
			// 
			resources.ApplyResources(this.columnHeader3, "columnHeader3");
			// 
			// buttonOk
			// 
			this.buttonOk.AccessibleDescription = null;
			this.buttonOk.AccessibleName = null;
			this.buttonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.BackColor = System.Drawing.Color.Transparent;
			this.buttonOk.BackgroundImage = null;
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Font = null;
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// CustomContactFieldsView
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.groupPanel1);
			this.Font = null;
			this.Name = "CustomContactFieldsView";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.CustomContactFieldsView_Load);
			this.groupPanel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private DevComponents.DotNetBar.Controls.GroupPanel groupPanel1;
		private DevComponents.DotNetBar.ButtonX buttonNew;
		private DevComponents.DotNetBar.LabelX labelX1;
		private DevComponents.DotNetBar.Controls.ListViewEx listViewFields;
		private DevComponents.DotNetBar.ButtonX buttonOk;
		private DevComponents.DotNetBar.ButtonX buttonDelete;
		private DevComponents.DotNetBar.ButtonX buttonEdit;
		private DevComponents.DotNetBar.ButtonX buttonDown;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private DevComponents.DotNetBar.ButtonX buttonUp;
	}
}
#pragma warning restore 1591
