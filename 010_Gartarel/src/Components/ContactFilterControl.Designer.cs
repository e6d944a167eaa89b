namespace Gartarel.Components
{
    partial class ContactFilterControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContactFilterControl));
            this.groupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.labelX6 = new DevComponents.DotNetBar.LabelX();
            this.comboBoxLanguage = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.comboBoxCity = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.comboBoxState = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.comboBoxCountry = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.buttonOk = new DevComponents.DotNetBar.ButtonX();
            this.buttonCancel = new DevComponents.DotNetBar.ButtonX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.listViewCategory = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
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
            this.groupPanel1.AccessibleDescription = null;
            this.groupPanel1.AccessibleName = null;
            resources.ApplyResources(this.groupPanel1, "groupPanel1");
            this.groupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanel1.Controls.Add(this.labelX6);
            this.groupPanel1.Controls.Add(this.comboBoxLanguage);
            this.groupPanel1.Controls.Add(this.labelX5);
            this.groupPanel1.Controls.Add(this.comboBoxCity);
            this.groupPanel1.Controls.Add(this.labelX4);
            this.groupPanel1.Controls.Add(this.comboBoxState);
            this.groupPanel1.Controls.Add(this.labelX2);
            this.groupPanel1.Controls.Add(this.comboBoxCountry);
            this.groupPanel1.Controls.Add(this.labelX1);
            this.groupPanel1.Controls.Add(this.buttonOk);
            this.groupPanel1.Controls.Add(this.buttonCancel);
            this.groupPanel1.Controls.Add(this.labelX3);
            this.groupPanel1.Controls.Add(this.listViewCategory);
            this.groupPanel1.Font = null;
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
            // labelX6
            // 
            this.labelX6.AccessibleDescription = null;
            this.labelX6.AccessibleName = null;
            resources.ApplyResources(this.labelX6, "labelX6");
            this.labelX6.BackgroundImage = null;
            this.labelX6.Font = null;
            this.labelX6.Name = "labelX6";
            this.labelX6.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // comboBoxLanguage
            // 
            this.comboBoxLanguage.AccessibleDescription = null;
            this.comboBoxLanguage.AccessibleName = null;
            resources.ApplyResources(this.comboBoxLanguage, "comboBoxLanguage");
            this.comboBoxLanguage.BackgroundImage = null;
            this.comboBoxLanguage.DisplayMember = "Text";
            this.comboBoxLanguage.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLanguage.Font = null;
            this.comboBoxLanguage.FormattingEnabled = true;
            this.comboBoxLanguage.Name = "comboBoxLanguage";
            this.comboBoxLanguage.Sorted = true;
            this.comboBoxLanguage.SelectedIndexChanged += new System.EventHandler(this.ContentChanged);
            // 
            // labelX5
            // 
            this.labelX5.AccessibleDescription = null;
            this.labelX5.AccessibleName = null;
            resources.ApplyResources(this.labelX5, "labelX5");
            this.labelX5.BackgroundImage = null;
            this.labelX5.Font = null;
            this.labelX5.Name = "labelX5";
            this.labelX5.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // comboBoxCity
            // 
            this.comboBoxCity.AccessibleDescription = null;
            this.comboBoxCity.AccessibleName = null;
            resources.ApplyResources(this.comboBoxCity, "comboBoxCity");
            this.comboBoxCity.BackgroundImage = null;
            this.comboBoxCity.DisplayMember = "Text";
            this.comboBoxCity.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxCity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCity.Font = null;
            this.comboBoxCity.FormattingEnabled = true;
            this.comboBoxCity.Name = "comboBoxCity";
            this.comboBoxCity.Sorted = true;
            this.comboBoxCity.SelectedIndexChanged += new System.EventHandler(this.ContentChanged);
            // 
            // labelX4
            // 
            this.labelX4.AccessibleDescription = null;
            this.labelX4.AccessibleName = null;
            resources.ApplyResources(this.labelX4, "labelX4");
            this.labelX4.BackgroundImage = null;
            this.labelX4.Font = null;
            this.labelX4.Name = "labelX4";
            this.labelX4.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // comboBoxState
            // 
            this.comboBoxState.AccessibleDescription = null;
            this.comboBoxState.AccessibleName = null;
            resources.ApplyResources(this.comboBoxState, "comboBoxState");
            this.comboBoxState.BackgroundImage = null;
            this.comboBoxState.DisplayMember = "Text";
            this.comboBoxState.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxState.Font = null;
            this.comboBoxState.FormattingEnabled = true;
            this.comboBoxState.Name = "comboBoxState";
            this.comboBoxState.Sorted = true;
            this.comboBoxState.SelectedIndexChanged += new System.EventHandler(this.ContentChanged);
            // 
            // labelX2
            // 
            this.labelX2.AccessibleDescription = null;
            this.labelX2.AccessibleName = null;
            resources.ApplyResources(this.labelX2, "labelX2");
            this.labelX2.BackgroundImage = null;
            this.labelX2.Font = null;
            this.labelX2.Name = "labelX2";
            this.labelX2.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // comboBoxCountry
            // 
            this.comboBoxCountry.AccessibleDescription = null;
            this.comboBoxCountry.AccessibleName = null;
            resources.ApplyResources(this.comboBoxCountry, "comboBoxCountry");
            this.comboBoxCountry.BackgroundImage = null;
            this.comboBoxCountry.DisplayMember = "Text";
            this.comboBoxCountry.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCountry.Font = null;
            this.comboBoxCountry.FormattingEnabled = true;
            this.comboBoxCountry.Name = "comboBoxCountry";
            this.comboBoxCountry.Sorted = true;
            this.comboBoxCountry.SelectedIndexChanged += new System.EventHandler(this.ContentChanged);
            // 
            // labelX1
            // 
            this.labelX1.AccessibleDescription = null;
            this.labelX1.AccessibleName = null;
            resources.ApplyResources(this.labelX1, "labelX1");
            this.labelX1.BackgroundImage = null;
            this.labelX1.Font = null;
            this.labelX1.Name = "labelX1";
            this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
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
            this.buttonOk.Name = "buttonOk";
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleDescription = null;
            this.buttonCancel.AccessibleName = null;
            this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackgroundImage = null;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Font = null;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // labelX3
            // 
            this.labelX3.AccessibleDescription = null;
            this.labelX3.AccessibleName = null;
            resources.ApplyResources(this.labelX3, "labelX3");
            this.labelX3.BackgroundImage = null;
            this.labelX3.Font = null;
            this.labelX3.Name = "labelX3";
            this.labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // listViewCategory
            // 
            this.listViewCategory.AccessibleDescription = null;
            this.listViewCategory.AccessibleName = null;
            resources.ApplyResources(this.listViewCategory, "listViewCategory");
            this.listViewCategory.BackgroundImage = null;
            this.listViewCategory.Border.Class = "ListViewBorder";
            this.listViewCategory.CheckBoxes = true;
            this.listViewCategory.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listViewCategory.Font = null;
            this.listViewCategory.Name = "listViewCategory";
            this.listViewCategory.UseCompatibleStateImageBehavior = false;
            this.listViewCategory.View = System.Windows.Forms.View.Details;
            this.listViewCategory.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.ContentChanged);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // bar1
            // 
            this.bar1.AccessibleDescription = null;
            this.bar1.AccessibleName = null;
            resources.ApplyResources(this.bar1, "bar1");
            this.bar1.BackgroundImage = null;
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
            // ContactFilterControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = null;
            this.Controls.Add(this.groupPanel1);
            this.Controls.Add(this.bar1);
            this.Font = null;
            this.Name = "ContactFilterControl";
            this.Load += new System.EventHandler(this.ContactFilterControl_Load);
            this.groupPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bar1)).EndInit();
            this.ResumeLayout(false);
        }

        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel1;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewCategory;
        private DevComponents.DotNetBar.ButtonX buttonOk;
        private DevComponents.DotNetBar.ButtonX buttonCancel;
        private DevComponents.DotNetBar.Bar bar1;
        private DevComponents.DotNetBar.ButtonItem buttonItemReset;
        private DevComponents.DotNetBar.LabelItem labelItem1;
        private DevComponents.DotNetBar.ButtonItem buttonItemAll;
        private DevComponents.DotNetBar.ButtonItem buttonItemNone;
        private DevComponents.DotNetBar.ButtonItem buttonItemInvert;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxCountry;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.LabelX labelX5;
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxCity;
        private DevComponents.DotNetBar.LabelX labelX4;
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxState;
        private DevComponents.DotNetBar.LabelX labelX6;
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxLanguage;
    }
}
