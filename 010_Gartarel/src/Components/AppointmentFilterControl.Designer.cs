namespace Gartarel.Components
{	
	partial class AppointmentFilterControl
	{
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppointmentFilterControl));
			this.groupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
			this.comboBoxExLocation = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.labelX1 = new DevComponents.DotNetBar.LabelX();
			this.buttonOk = new DevComponents.DotNetBar.ButtonX();
			this.buttonCancel = new DevComponents.DotNetBar.ButtonX();
			this.checkBoxRecurringSeries = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.checkBoxRecurringSingle = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.labelX4 = new DevComponents.DotNetBar.LabelX();
			this.labelX3 = new DevComponents.DotNetBar.LabelX();
			this.listViewCategory = new DevComponents.DotNetBar.Controls.ListViewEx();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.checkBoxBusyOOO = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.checkBoxBusyBusy = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.checkBoxBusyFree = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.labelX2 = new DevComponents.DotNetBar.LabelX();
			this.bar1 = new DevComponents.DotNetBar.Bar();
			this.buttonItemReset = new DevComponents.DotNetBar.ButtonItem();
			this.labelItem1 = new DevComponents.DotNetBar.LabelItem();
			this.buttonItemAll = new DevComponents.DotNetBar.ButtonItem();
			this.buttonItemNone = new DevComponents.DotNetBar.ButtonItem();
			this.buttonItemInvert = new DevComponents.DotNetBar.ButtonItem();
			this.groupPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bar1)).BeginInit();
			this.SuspendLayout();
			// 
			// groupPanel1
			// 
			resources.ApplyResources(this.groupPanel1, "groupPanel1");
			this.groupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
			this.groupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.groupPanel1.Controls.Add(this.comboBoxExLocation);
			this.groupPanel1.Controls.Add(this.labelX1);
			this.groupPanel1.Controls.Add(this.buttonOk);
			this.groupPanel1.Controls.Add(this.buttonCancel);
			this.groupPanel1.Controls.Add(this.checkBoxRecurringSeries);
			this.groupPanel1.Controls.Add(this.checkBoxRecurringSingle);
			this.groupPanel1.Controls.Add(this.labelX4);
			this.groupPanel1.Controls.Add(this.labelX3);
			this.groupPanel1.Controls.Add(this.listViewCategory);
			this.groupPanel1.Controls.Add(this.checkBoxBusyOOO);
			this.groupPanel1.Controls.Add(this.checkBoxBusyBusy);
			this.groupPanel1.Controls.Add(this.checkBoxBusyFree);
			this.groupPanel1.Controls.Add(this.labelX2);
			this.groupPanel1.Name = "groupPanel1";
			this.groupPanel1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.groupPanel1.Style.BackColorGradientAngle = 90;
			this.groupPanel1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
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
			this.groupPanel1.TitleImagePosition = DevComponents.DotNetBar.eTitleImagePosition.Right;
			// 
			// comboBoxExLocation
			// 
			resources.ApplyResources(this.comboBoxExLocation, "comboBoxExLocation");
			this.comboBoxExLocation.DisplayMember = "Text";
			this.comboBoxExLocation.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.comboBoxExLocation.FormattingEnabled = true;
			this.comboBoxExLocation.Name = "comboBoxExLocation";
			this.comboBoxExLocation.Leave += new System.EventHandler(this.comboBoxExLocation_Leave);
			// 
			// labelX1
			// 
			resources.ApplyResources(this.labelX1, "labelX1");
			this.labelX1.Name = "labelX1";
			this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
			// 
			// buttonOk
			// 
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Name = "buttonOk";
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			// 
			// checkBoxRecurringSeries
			// 
			resources.ApplyResources(this.checkBoxRecurringSeries, "checkBoxRecurringSeries");
			this.checkBoxRecurringSeries.Checked = true;
			this.checkBoxRecurringSeries.Name = "checkBoxRecurringSeries";
			this.checkBoxRecurringSeries.CheckedChanged += new System.EventHandler(this.checkBoxRecurringSeries_CheckedChanged);
			// 
			// checkBoxRecurringSingle
			// 
			resources.ApplyResources(this.checkBoxRecurringSingle, "checkBoxRecurringSingle");
			this.checkBoxRecurringSingle.Checked = true;
			this.checkBoxRecurringSingle.Name = "checkBoxRecurringSingle";
			this.checkBoxRecurringSingle.CheckedChanged += new System.EventHandler(this.checkBoxRecurringSingle_CheckedChanged);
			// 
			// labelX4
			// 
			resources.ApplyResources(this.labelX4, "labelX4");
			this.labelX4.Name = "labelX4";
			this.labelX4.TextAlignment = System.Drawing.StringAlignment.Far;
			// 
			// labelX3
			// 
			resources.ApplyResources(this.labelX3, "labelX3");
			this.labelX3.Name = "labelX3";
			this.labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
			// 
			// listViewCategory
			// 
			resources.ApplyResources(this.listViewCategory, "listViewCategory");
			this.listViewCategory.Border.Class = "ListViewBorder";
			this.listViewCategory.CheckBoxes = true;
			this.listViewCategory.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
			this.listViewCategory.Name = "listViewCategory";
			this.listViewCategory.UseCompatibleStateImageBehavior = false;
			this.listViewCategory.View = System.Windows.Forms.View.Details;
			this.listViewCategory.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listViewCategory_ItemChecked);
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// checkBoxBusyOOO
			// 
			resources.ApplyResources(this.checkBoxBusyOOO, "checkBoxBusyOOO");
			this.checkBoxBusyOOO.Checked = true;
			this.checkBoxBusyOOO.Name = "checkBoxBusyOOO";
			this.checkBoxBusyOOO.CheckedChanged += new System.EventHandler(this.checkBoxBusyOOO_CheckedChanged);
			// 
			// checkBoxBusyBusy
			// 
			resources.ApplyResources(this.checkBoxBusyBusy, "checkBoxBusyBusy");
			this.checkBoxBusyBusy.Checked = true;
			this.checkBoxBusyBusy.Name = "checkBoxBusyBusy";
			this.checkBoxBusyBusy.CheckedChanged += new System.EventHandler(this.checkBoxBusyBusy_CheckedChanged);
			// 
			// checkBoxBusyFree
			// 
			resources.ApplyResources(this.checkBoxBusyFree, "checkBoxBusyFree");
			this.checkBoxBusyFree.Checked = true;
			this.checkBoxBusyFree.Name = "checkBoxBusyFree";
			this.checkBoxBusyFree.CheckedChanged += new System.EventHandler(this.checkBoxBusyFree_CheckedChanged);
			// 
			// labelX2
			// 
			resources.ApplyResources(this.labelX2, "labelX2");
			this.labelX2.Name = "labelX2";
			this.labelX2.TextAlignment = System.Drawing.StringAlignment.Far;
			// 
			// bar1
			// 
			resources.ApplyResources(this.bar1, "bar1");
			this.bar1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemReset,
            this.labelItem1,
            this.buttonItemAll,
            this.buttonItemNone,
            this.buttonItemInvert});
			this.bar1.Name = "bar1";
			this.bar1.Stretch = true;
			this.bar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.bar1.TabStop = false;
			// 
			// buttonItemReset
			// 
			this.buttonItemReset.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItemReset, "buttonItemReset");
			this.buttonItemReset.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemReset.Image")));
			this.buttonItemReset.ImagePaddingHorizontal = 8;
			this.buttonItemReset.Name = "buttonItemReset";
			this.buttonItemReset.Click += new System.EventHandler(this.buttonItemReset_Click);
			// 
			// labelItem1
			// 
			resources.ApplyResources(this.labelItem1, "labelItem1");
			this.labelItem1.DividerStyle = true;
			this.labelItem1.Name = "labelItem1";
			// 
			// buttonItemAll
			// 
			this.buttonItemAll.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItemAll, "buttonItemAll");
			this.buttonItemAll.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemAll.Image")));
			this.buttonItemAll.ImagePaddingHorizontal = 8;
			this.buttonItemAll.Name = "buttonItemAll";
			this.buttonItemAll.Click += new System.EventHandler(this.buttonItemAll_Click);
			// 
			// buttonItemNone
			// 
			this.buttonItemNone.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItemNone, "buttonItemNone");
			this.buttonItemNone.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemNone.Image")));
			this.buttonItemNone.ImagePaddingHorizontal = 8;
			this.buttonItemNone.Name = "buttonItemNone";
			this.buttonItemNone.Click += new System.EventHandler(this.buttonItemNone_Click);
			// 
			// buttonItemInvert
			// 
			this.buttonItemInvert.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			resources.ApplyResources(this.buttonItemInvert, "buttonItemInvert");
			this.buttonItemInvert.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemInvert.Image")));
			this.buttonItemInvert.ImagePaddingHorizontal = 8;
			this.buttonItemInvert.Name = "buttonItemInvert";
			this.buttonItemInvert.Click += new System.EventHandler(this.buttonItemInvert_Click);
			// 
			// AppointmentFilterControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.groupPanel1);
			this.Controls.Add(this.bar1);
			this.Name = "AppointmentFilterControl";
			this.Load += new System.EventHandler(this.AppointmentFilterControl_Load);
			this.groupPanel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.bar1)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
		private DevComponents.DotNetBar.Controls.GroupPanel groupPanel1;
		private DevComponents.DotNetBar.LabelX labelX3;
		private DevComponents.DotNetBar.Controls.ListViewEx listViewCategory;
		private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxBusyOOO;
		private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxBusyBusy;
		private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxBusyFree;
		private DevComponents.DotNetBar.LabelX labelX2;
		private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxRecurringSeries;
		private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxRecurringSingle;
		private DevComponents.DotNetBar.LabelX labelX4;
		private DevComponents.DotNetBar.ButtonX buttonOk;
		private DevComponents.DotNetBar.ButtonX buttonCancel;
		private DevComponents.DotNetBar.Bar bar1;
		private DevComponents.DotNetBar.ButtonItem buttonItemReset;
		private DevComponents.DotNetBar.LabelItem labelItem1;
		private DevComponents.DotNetBar.ButtonItem buttonItemAll;
		private DevComponents.DotNetBar.ButtonItem buttonItemNone;
		private DevComponents.DotNetBar.ButtonItem buttonItemInvert;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private DevComponents.DotNetBar.LabelX labelX1;
		private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxExLocation;		
	}
}
