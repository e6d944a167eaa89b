namespace Gartarel.Views
{
  partial class ContactViewNG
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

    #region Vom Windows Form-Designer generierter Code

    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContactViewNG));
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
      this.tabControl2 = new DevComponents.DotNetBar.TabControl();
      this.tabControlPanel1 = new DevComponents.DotNetBar.TabControlPanel();
      this.comboBoxCompany = new DevComponents.DotNetBar.Controls.ComboBoxEx();
      this.buttonPrivateAddress = new DevComponents.DotNetBar.ButtonX();
      this.buttonItemCopyPrivate = new DevComponents.DotNetBar.ButtonItem();
      this.buttonItemCopyPrivateFull = new DevComponents.DotNetBar.ButtonItem();
      this.buttonItemCopyPrivateToBusiness = new DevComponents.DotNetBar.ButtonItem();
      this.panelNotes = new System.Windows.Forms.Panel();
      this.comboBoxFont = new DevComponents.DotNetBar.Controls.ComboBoxEx();
      this.colorPickerButton = new DevComponents.DotNetBar.ColorPickerButton();
      this.richTextBoxNotes = new System.Windows.Forms.RichTextBox();
      this.comboBoxFontSize = new DevComponents.DotNetBar.Controls.ComboBoxEx();
      this.comboItem1 = new DevComponents.Editors.ComboItem();
      this.comboItem2 = new DevComponents.Editors.ComboItem();
      this.comboItem3 = new DevComponents.Editors.ComboItem();
      this.comboItem4 = new DevComponents.Editors.ComboItem();
      this.comboItem5 = new DevComponents.Editors.ComboItem();
      this.comboItem6 = new DevComponents.Editors.ComboItem();
      this.comboItem7 = new DevComponents.Editors.ComboItem();
      this.comboItem8 = new DevComponents.Editors.ComboItem();
      this.comboItem9 = new DevComponents.Editors.ComboItem();
      this.comboItem10 = new DevComponents.Editors.ComboItem();
      this.textBoxWebsite = new DevComponents.DotNetBar.Controls.TextBoxX();
      this.textBoxEmails = new DevComponents.DotNetBar.Controls.TextBoxX();
      this.textBoxPrivateAddress = new DevComponents.DotNetBar.Controls.TextBoxX();
      this.textBoxBusinessAddress = new DevComponents.DotNetBar.Controls.TextBoxX();
      this.labelX10 = new DevComponents.DotNetBar.LabelX();
      this.labelX9 = new DevComponents.DotNetBar.LabelX();
      this.labelX8 = new DevComponents.DotNetBar.LabelX();
      this.labelX7 = new DevComponents.DotNetBar.LabelX();
      this.labelX6 = new DevComponents.DotNetBar.LabelX();
      this.labelX5 = new DevComponents.DotNetBar.LabelX();
      this.buttonBusinessAddress = new DevComponents.DotNetBar.ButtonX();
      this.buttonItemCopyBusiness = new DevComponents.DotNetBar.ButtonItem();
      this.buttonItemCopyBusinessFull = new DevComponents.DotNetBar.ButtonItem();
      this.buttonItemCopyBusinessToPrivate = new DevComponents.DotNetBar.ButtonItem();
      this.labelX4 = new DevComponents.DotNetBar.LabelX();
      this.labelX3 = new DevComponents.DotNetBar.LabelX();
      this.labelX2 = new DevComponents.DotNetBar.LabelX();
      this.labelX1 = new DevComponents.DotNetBar.LabelX();
      this.comboBoxTitle = new DevComponents.DotNetBar.Controls.ComboBoxEx();
      this.comboItem13 = new DevComponents.Editors.ComboItem();
      this.comboItem14 = new DevComponents.Editors.ComboItem();
      this.textBoxLastName = new DevComponents.DotNetBar.Controls.TextBoxX();
      this.comboBoxSalutation = new DevComponents.DotNetBar.Controls.ComboBoxEx();
      this.comboItem11 = new DevComponents.Editors.ComboItem();
      this.comboItem12 = new DevComponents.Editors.ComboItem();
      this.textBoxFirstName = new DevComponents.DotNetBar.Controls.TextBoxX();
      this.dataGridViewPhones = new System.Windows.Forms.DataGridView();
      this.ColumnPhoneType = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.ColumnPhoneNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.label23 = new System.Windows.Forms.Label();
      this.label22 = new System.Windows.Forms.Label();
      this.label21 = new System.Windows.Forms.Label();
      this.categorieComboBox = new Gartarel.Components.CategorieComboBoxNG();
      this.borderPanel2 = new Gartarel.Components.BorderPanel();
      this.tabItemGeneral = new DevComponents.DotNetBar.TabItem(this.components);
      this.tabControlPanel3 = new DevComponents.DotNetBar.TabControlPanel();
      this.labelX22 = new DevComponents.DotNetBar.LabelX();
      this.buttonEditCustomFields = new DevComponents.DotNetBar.ButtonX();
      this.customFieldControl = new Gartarel.ContactComponents.CustomFieldControl();
      this.tabItemCustomFields = new DevComponents.DotNetBar.TabItem(this.components);
      this.tabControlPanel2 = new DevComponents.DotNetBar.TabControlPanel();
      this.labelX20 = new DevComponents.DotNetBar.LabelX();
      this.labelX19 = new DevComponents.DotNetBar.LabelX();
      this.labelX18 = new DevComponents.DotNetBar.LabelX();
      this.comboBoxGnder = new DevComponents.DotNetBar.Controls.ComboBoxEx();
      this.buttonBirthday = new DevComponents.DotNetBar.ButtonX();
      this.labelX17 = new DevComponents.DotNetBar.LabelX();
      this.labelX16 = new DevComponents.DotNetBar.LabelX();
      this.textBoxHobby = new DevComponents.DotNetBar.Controls.TextBoxX();
      this.comboBoxLanguage = new DevComponents.DotNetBar.Controls.ComboBoxEx();
      this.labelX15 = new DevComponents.DotNetBar.LabelX();
      this.labelX14 = new DevComponents.DotNetBar.LabelX();
      this.labelX13 = new DevComponents.DotNetBar.LabelX();
      this.textBoxJobTitle = new DevComponents.DotNetBar.Controls.TextBoxX();
      this.labelX12 = new DevComponents.DotNetBar.LabelX();
      this.textBoxDepartment = new DevComponents.DotNetBar.Controls.TextBoxX();
      this.labelX11 = new DevComponents.DotNetBar.LabelX();
      this.dataGridViewVoIP = new System.Windows.Forms.DataGridView();
      this.ColumnProtocol = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.Handle = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.Phone = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this.Chat = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this.dateTimePickerBrthday = new System.Windows.Forms.DateTimePicker();
      this.borderPanel7 = new Gartarel.Components.BorderPanel();
      this.tabItemDetails = new DevComponents.DotNetBar.TabItem(this.components);
      this.buttonAddContact = new DevComponents.DotNetBar.ButtonX();
      this.buttonCancel = new DevComponents.DotNetBar.ButtonX();
      this.pictureBox2 = new System.Windows.Forms.PictureBox();
      this.checkBoxPrivateContact = new DevComponents.DotNetBar.Controls.CheckBoxX();
      this.buttonSaveContact = new DevComponents.DotNetBar.ButtonX();
      this.buttonItem1 = new DevComponents.DotNetBar.ButtonItem();
      ((System.ComponentModel.ISupportInitialize)(this.tabControl2)).BeginInit();
      this.tabControl2.SuspendLayout();
      this.tabControlPanel1.SuspendLayout();
      this.panelNotes.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPhones)).BeginInit();
      this.tabControlPanel3.SuspendLayout();
      this.tabControlPanel2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridViewVoIP)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
      this.SuspendLayout();
      // 
      // tabControl2
      // 
      resources.ApplyResources(this.tabControl2, "tabControl2");
      this.tabControl2.CanReorderTabs = true;
      this.tabControl2.Controls.Add(this.tabControlPanel3);
      this.tabControl2.Controls.Add(this.tabControlPanel1);
      this.tabControl2.Controls.Add(this.tabControlPanel2);
      this.tabControl2.Name = "tabControl2";
      this.tabControl2.SelectedTabFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
      this.tabControl2.SelectedTabIndex = 0;
      this.tabControl2.Style = DevComponents.DotNetBar.eTabStripStyle.VS2005Dock;
      this.tabControl2.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
      this.tabControl2.Tabs.Add(this.tabItemGeneral);
      this.tabControl2.Tabs.Add(this.tabItemDetails);
      this.tabControl2.Tabs.Add(this.tabItemCustomFields);
      this.tabControl2.BackColor = System.Drawing.Color.FromArgb(194, 217, 247);
      // 
      // tabControlPanel1
      // 
      resources.ApplyResources(this.tabControlPanel1, "tabControlPanel1");
      this.tabControlPanel1.Controls.Add(this.comboBoxCompany);
      this.tabControlPanel1.Controls.Add(this.buttonPrivateAddress);
      this.tabControlPanel1.Controls.Add(this.panelNotes);
      this.tabControlPanel1.Controls.Add(this.textBoxWebsite);
      this.tabControlPanel1.Controls.Add(this.textBoxEmails);
      this.tabControlPanel1.Controls.Add(this.textBoxPrivateAddress);
      this.tabControlPanel1.Controls.Add(this.textBoxBusinessAddress);
      this.tabControlPanel1.Controls.Add(this.labelX10);
      this.tabControlPanel1.Controls.Add(this.labelX9);
      this.tabControlPanel1.Controls.Add(this.labelX8);
      this.tabControlPanel1.Controls.Add(this.labelX7);
      this.tabControlPanel1.Controls.Add(this.labelX6);
      this.tabControlPanel1.Controls.Add(this.labelX5);
      this.tabControlPanel1.Controls.Add(this.buttonBusinessAddress);
      this.tabControlPanel1.Controls.Add(this.labelX4);
      this.tabControlPanel1.Controls.Add(this.labelX3);
      this.tabControlPanel1.Controls.Add(this.labelX2);
      this.tabControlPanel1.Controls.Add(this.labelX1);
      this.tabControlPanel1.Controls.Add(this.comboBoxTitle);
      this.tabControlPanel1.Controls.Add(this.textBoxLastName);
      this.tabControlPanel1.Controls.Add(this.comboBoxSalutation);
      this.tabControlPanel1.Controls.Add(this.textBoxFirstName);
      this.tabControlPanel1.Controls.Add(this.dataGridViewPhones);
      this.tabControlPanel1.Controls.Add(this.label23);
      this.tabControlPanel1.Controls.Add(this.label22);
      this.tabControlPanel1.Controls.Add(this.label21);
      this.tabControlPanel1.Controls.Add(this.categorieComboBox);
      this.tabControlPanel1.Controls.Add(this.borderPanel2);
      this.tabControlPanel1.Name = "tabControlPanel1";
      // 
      // 
      // 
      this.tabControlPanel1.Style.BackColor1.Color = System.Drawing.Color.FromArgb(253, 253, 254);
      this.tabControlPanel1.Style.BackColor2.Color = System.Drawing.Color.FromArgb(157, 188, 227);
      this.tabControlPanel1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
      this.tabControlPanel1.Style.BorderColor.Color = System.Drawing.Color.FromArgb(146, 165, 199);
      this.tabControlPanel1.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) 
            | DevComponents.DotNetBar.eBorderSide.Bottom)));
      this.tabControlPanel1.Style.GradientAngle = 90;
      this.tabControlPanel1.TabItem = this.tabItemGeneral;
      // 
      // comboBoxCompany
      // 
      resources.ApplyResources(this.comboBoxCompany, "comboBoxCompany");
      this.comboBoxCompany.DisplayMember = "Text";
      this.comboBoxCompany.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.comboBoxCompany.FormattingEnabled = true;
      this.comboBoxCompany.Name = "comboBoxCompany";
      this.comboBoxCompany.Sorted = true;
      // 
      // buttonPrivateAddress
      // 
      resources.ApplyResources(this.buttonPrivateAddress, "buttonPrivateAddress");
      this.buttonPrivateAddress.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.buttonPrivateAddress.Name = "buttonPrivateAddress";
      this.buttonPrivateAddress.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemCopyPrivate,
            this.buttonItemCopyPrivateFull,
            this.buttonItemCopyPrivateToBusiness});
      this.buttonPrivateAddress.Click += new System.EventHandler(this.buttonPrivateAddress_Click);
      // 
      // buttonItemCopyPrivate
      // 
      this.buttonItemCopyPrivate.GlobalItem = false;
      this.buttonItemCopyPrivate.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemCopyPrivate.Image")));
      this.buttonItemCopyPrivate.ImagePaddingHorizontal = 8;
      this.buttonItemCopyPrivate.Name = "buttonItemCopyPrivate";
      resources.ApplyResources(this.buttonItemCopyPrivate, "buttonItemCopyPrivate");
      this.buttonItemCopyPrivate.Click += new System.EventHandler(this.buttonItemCopyPrivate_Click);
      // 
      // buttonItemCopyPrivateFull
      // 
      this.buttonItemCopyPrivateFull.GlobalItem = false;
      this.buttonItemCopyPrivateFull.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemCopyPrivateFull.Image")));
      this.buttonItemCopyPrivateFull.ImagePaddingHorizontal = 8;
      this.buttonItemCopyPrivateFull.Name = "buttonItemCopyPrivateFull";
      resources.ApplyResources(this.buttonItemCopyPrivateFull, "buttonItemCopyPrivateFull");
      this.buttonItemCopyPrivateFull.Click += new System.EventHandler(this.buttonItemCopyPrivateFull_Click);
      // 
      // buttonItemCopyPrivateToBusiness
      // 
      this.buttonItemCopyPrivateToBusiness.GlobalItem = false;
      this.buttonItemCopyPrivateToBusiness.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemCopyPrivateToBusiness.Image")));
      this.buttonItemCopyPrivateToBusiness.ImagePaddingHorizontal = 8;
      this.buttonItemCopyPrivateToBusiness.Name = "buttonItemCopyPrivateToBusiness";
      resources.ApplyResources(this.buttonItemCopyPrivateToBusiness, "buttonItemCopyPrivateToBusiness");
      this.buttonItemCopyPrivateToBusiness.Click += new System.EventHandler(this.buttonItemCopyPrivateToBusiness_Click);
      // 
      // panelNotes
      // 
      resources.ApplyResources(this.panelNotes, "panelNotes");
      this.panelNotes.BackColor = System.Drawing.Color.Transparent;
      this.panelNotes.Controls.Add(this.comboBoxFont);
      this.panelNotes.Controls.Add(this.colorPickerButton);
      this.panelNotes.Controls.Add(this.richTextBoxNotes);
      this.panelNotes.Controls.Add(this.comboBoxFontSize);
      this.panelNotes.Name = "panelNotes";
      this.panelNotes.Enter += new System.EventHandler(this.panelNotes_Enter);
      this.panelNotes.Leave += new System.EventHandler(this.panelNotes_Leave);
      // 
      // comboBoxFont
      // 
      resources.ApplyResources(this.comboBoxFont, "comboBoxFont");
      this.comboBoxFont.DisplayMember = "Text";
      this.comboBoxFont.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.comboBoxFont.FormattingEnabled = true;
      this.comboBoxFont.Name = "comboBoxFont";
      this.comboBoxFont.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBoxFont_SelectedIndexChanged);
      // 
      // colorPickerButton
      // 
      resources.ApplyResources(this.colorPickerButton, "colorPickerButton");
      this.colorPickerButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.colorPickerButton.Image = ((System.Drawing.Image)(resources.GetObject("colorPickerButton.Image")));
      this.colorPickerButton.Name = "colorPickerButton";
      this.colorPickerButton.SelectedColorImageRectangle = new System.Drawing.Rectangle(2, 2, 12, 12);
      this.colorPickerButton.SelectedColorChanged += new System.EventHandler(this.chooseColorToolStripMenuItem_Click);
      // 
      // richTextBoxNotes
      // 
      resources.ApplyResources(this.richTextBoxNotes, "richTextBoxNotes");
      this.richTextBoxNotes.BackColor = System.Drawing.Color.White;
      this.richTextBoxNotes.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.richTextBoxNotes.Name = "richTextBoxNotes";
      // 
      // comboBoxFontSize
      // 
      resources.ApplyResources(this.comboBoxFontSize, "comboBoxFontSize");
      this.comboBoxFontSize.DisplayMember = "Text";
      this.comboBoxFontSize.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.comboBoxFontSize.FormattingEnabled = true;
      this.comboBoxFontSize.Items.AddRange(new object[] {
            this.comboItem1,
            this.comboItem2,
            this.comboItem3,
            this.comboItem4,
            this.comboItem5,
            this.comboItem6,
            this.comboItem7,
            this.comboItem8,
            this.comboItem9,
            this.comboItem10});
      this.comboBoxFontSize.Name = "comboBoxFontSize";
      this.comboBoxFontSize.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBoxFontSize_SelectedIndexChanged);
      // 
      // comboItem1
      // 
      resources.ApplyResources(this.comboItem1, "comboItem1");
      // 
      // comboItem2
      // 
      resources.ApplyResources(this.comboItem2, "comboItem2");
      // 
      // comboItem3
      // 
      resources.ApplyResources(this.comboItem3, "comboItem3");
      // 
      // comboItem4
      // 
      resources.ApplyResources(this.comboItem4, "comboItem4");
      // 
      // comboItem5
      // 
      resources.ApplyResources(this.comboItem5, "comboItem5");
      // 
      // comboItem6
      // 
      resources.ApplyResources(this.comboItem6, "comboItem6");
      // 
      // comboItem7
      // 
      resources.ApplyResources(this.comboItem7, "comboItem7");
      // 
      // comboItem8
      // 
      resources.ApplyResources(this.comboItem8, "comboItem8");
      // 
      // comboItem9
      // 
      resources.ApplyResources(this.comboItem9, "comboItem9");
      // 
      // comboItem10
      // 
      resources.ApplyResources(this.comboItem10, "comboItem10");
      // 
      // textBoxWebsite
      // 
      resources.ApplyResources(this.textBoxWebsite, "textBoxWebsite");
      // 
      // 
      // 
      this.textBoxWebsite.Border.Class = "TextBoxBorder";
      this.textBoxWebsite.Name = "textBoxWebsite";
      // 
      // textBoxEmails
      // 
      resources.ApplyResources(this.textBoxEmails, "textBoxEmails");
      // 
      // 
      // 
      this.textBoxEmails.Border.Class = "TextBoxBorder";
      this.textBoxEmails.Name = "textBoxEmails";
      this.textBoxEmails.Enter += new System.EventHandler(this.HandleMultilineBoxActivatedTAB);
      this.textBoxEmails.Click += new System.EventHandler(this.HandleMultilineBoxActivatedMOUSE);
      // 
      // textBoxPrivateAddress
      // 
      resources.ApplyResources(this.textBoxPrivateAddress, "textBoxPrivateAddress");
      // 
      // 
      // 
      this.textBoxPrivateAddress.Border.Class = "TextBoxBorder";
      this.textBoxPrivateAddress.Name = "textBoxPrivateAddress";
      this.textBoxPrivateAddress.Enter += new System.EventHandler(this.HandleMultilineBoxActivatedTAB);
      this.textBoxPrivateAddress.Click += new System.EventHandler(this.HandleMultilineBoxActivatedMOUSE);
      // 
      // textBoxBusinessAddress
      // 
      resources.ApplyResources(this.textBoxBusinessAddress, "textBoxBusinessAddress");
      // 
      // 
      // 
      this.textBoxBusinessAddress.Border.Class = "TextBoxBorder";
      this.textBoxBusinessAddress.Name = "textBoxBusinessAddress";
      this.textBoxBusinessAddress.Enter += new System.EventHandler(this.HandleMultilineBoxActivatedTAB);
      this.textBoxBusinessAddress.Click += new System.EventHandler(this.HandleMultilineBoxActivatedMOUSE);
      // 
      // labelX10
      // 
      resources.ApplyResources(this.labelX10, "labelX10");
      this.labelX10.BackColor = System.Drawing.Color.Transparent;
      this.labelX10.Name = "labelX10";
      // 
      // labelX9
      // 
      resources.ApplyResources(this.labelX9, "labelX9");
      this.labelX9.BackColor = System.Drawing.Color.Transparent;
      this.labelX9.Name = "labelX9";
      // 
      // labelX8
      // 
      resources.ApplyResources(this.labelX8, "labelX8");
      this.labelX8.BackColor = System.Drawing.Color.Transparent;
      this.labelX8.Name = "labelX8";
      // 
      // labelX7
      // 
      resources.ApplyResources(this.labelX7, "labelX7");
      this.labelX7.BackColor = System.Drawing.Color.Transparent;
      this.labelX7.Name = "labelX7";
      // 
      // labelX6
      // 
      resources.ApplyResources(this.labelX6, "labelX6");
      this.labelX6.BackColor = System.Drawing.Color.Transparent;
      this.labelX6.Name = "labelX6";
      // 
      // labelX5
      // 
      resources.ApplyResources(this.labelX5, "labelX5");
      this.labelX5.BackColor = System.Drawing.Color.Transparent;
      this.labelX5.Name = "labelX5";
      // 
      // buttonBusinessAddress
      // 
      resources.ApplyResources(this.buttonBusinessAddress, "buttonBusinessAddress");
      this.buttonBusinessAddress.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.buttonBusinessAddress.Name = "buttonBusinessAddress";
      this.buttonBusinessAddress.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemCopyBusiness,
            this.buttonItemCopyBusinessFull,
            this.buttonItemCopyBusinessToPrivate});
      this.buttonBusinessAddress.Click += new System.EventHandler(this.buttonBusinessAddress_Click);
      // 
      // buttonItemCopyBusiness
      // 
      this.buttonItemCopyBusiness.GlobalItem = false;
      this.buttonItemCopyBusiness.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemCopyBusiness.Image")));
      this.buttonItemCopyBusiness.ImagePaddingHorizontal = 8;
      this.buttonItemCopyBusiness.Name = "buttonItemCopyBusiness";
      resources.ApplyResources(this.buttonItemCopyBusiness, "buttonItemCopyBusiness");
      this.buttonItemCopyBusiness.Click += new System.EventHandler(this.buttonItemCopyBusiness_Click);
      // 
      // buttonItemCopyBusinessFull
      // 
      this.buttonItemCopyBusinessFull.GlobalItem = false;
      this.buttonItemCopyBusinessFull.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemCopyBusinessFull.Image")));
      this.buttonItemCopyBusinessFull.ImagePaddingHorizontal = 8;
      this.buttonItemCopyBusinessFull.Name = "buttonItemCopyBusinessFull";
      resources.ApplyResources(this.buttonItemCopyBusinessFull, "buttonItemCopyBusinessFull");
      this.buttonItemCopyBusinessFull.Click += new System.EventHandler(this.buttonItemCopyBusinessFull_Click);
      // 
      // buttonItemCopyBusinessToPrivate
      // 
      this.buttonItemCopyBusinessToPrivate.GlobalItem = false;
      this.buttonItemCopyBusinessToPrivate.Image = ((System.Drawing.Image)(resources.GetObject("buttonItemCopyBusinessToPrivate.Image")));
      this.buttonItemCopyBusinessToPrivate.ImagePaddingHorizontal = 8;
      this.buttonItemCopyBusinessToPrivate.Name = "buttonItemCopyBusinessToPrivate";
      resources.ApplyResources(this.buttonItemCopyBusinessToPrivate, "buttonItemCopyBusinessToPrivate");
      this.buttonItemCopyBusinessToPrivate.Click += new System.EventHandler(this.buttonItemCopyBusinessToPrivate_Click);
      // 
      // labelX4
      // 
      resources.ApplyResources(this.labelX4, "labelX4");
      this.labelX4.BackColor = System.Drawing.Color.Transparent;
      this.labelX4.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
      this.labelX4.BorderType = DevComponents.DotNetBar.eBorderType.SingleLine;
      this.labelX4.Name = "labelX4";
      // 
      // labelX3
      // 
      resources.ApplyResources(this.labelX3, "labelX3");
      this.labelX3.BackColor = System.Drawing.Color.Transparent;
      this.labelX3.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
      this.labelX3.BorderType = DevComponents.DotNetBar.eBorderType.SingleLine;
      this.labelX3.Name = "labelX3";
      // 
      // labelX2
      // 
      resources.ApplyResources(this.labelX2, "labelX2");
      this.labelX2.BackColor = System.Drawing.Color.Transparent;
      this.labelX2.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
      this.labelX2.BorderType = DevComponents.DotNetBar.eBorderType.SingleLine;
      this.labelX2.Name = "labelX2";
      // 
      // labelX1
      // 
      resources.ApplyResources(this.labelX1, "labelX1");
      this.labelX1.BackColor = System.Drawing.Color.Transparent;
      this.labelX1.Name = "labelX1";
      // 
      // comboBoxTitle
      // 
      resources.ApplyResources(this.comboBoxTitle, "comboBoxTitle");
      this.comboBoxTitle.DisplayMember = "Text";
      this.comboBoxTitle.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.comboBoxTitle.FormattingEnabled = true;
      this.comboBoxTitle.Items.AddRange(new object[] {
            this.comboItem13,
            this.comboItem14});
      this.comboBoxTitle.Name = "comboBoxTitle";
      // 
      // comboItem13
      // 
      resources.ApplyResources(this.comboItem13, "comboItem13");
      // 
      // comboItem14
      // 
      resources.ApplyResources(this.comboItem14, "comboItem14");
      // 
      // textBoxLastName
      // 
      resources.ApplyResources(this.textBoxLastName, "textBoxLastName");
      // 
      // 
      // 
      this.textBoxLastName.Border.Class = "TextBoxBorder";
      this.textBoxLastName.Name = "textBoxLastName";
      // 
      // comboBoxSalutation
      // 
      resources.ApplyResources(this.comboBoxSalutation, "comboBoxSalutation");
      this.comboBoxSalutation.DisplayMember = "Text";
      this.comboBoxSalutation.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.comboBoxSalutation.FormattingEnabled = true;
      this.comboBoxSalutation.Items.AddRange(new object[] {
            this.comboItem11,
            this.comboItem12});
      this.comboBoxSalutation.Name = "comboBoxSalutation";
      // 
      // comboItem11
      // 
      resources.ApplyResources(this.comboItem11, "comboItem11");
      // 
      // comboItem12
      // 
      resources.ApplyResources(this.comboItem12, "comboItem12");
      // 
      // textBoxFirstName
      // 
      resources.ApplyResources(this.textBoxFirstName, "textBoxFirstName");
      // 
      // 
      // 
      this.textBoxFirstName.Border.Class = "TextBoxBorder";
      this.textBoxFirstName.Name = "textBoxFirstName";
      // 
      // dataGridViewPhones
      // 
      resources.ApplyResources(this.dataGridViewPhones, "dataGridViewPhones");
      this.dataGridViewPhones.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
      this.dataGridViewPhones.BackgroundColor = System.Drawing.Color.White;
      this.dataGridViewPhones.BorderStyle = System.Windows.Forms.BorderStyle.None;
      dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.dataGridViewPhones.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
      this.dataGridViewPhones.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dataGridViewPhones.ColumnHeadersVisible = false;
      this.dataGridViewPhones.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnPhoneType,
            this.ColumnPhoneNumber});
      dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
      dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
      dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.dataGridViewPhones.DefaultCellStyle = dataGridViewCellStyle2;
      this.dataGridViewPhones.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
      this.dataGridViewPhones.Name = "dataGridViewPhones";
      dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.dataGridViewPhones.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
      this.dataGridViewPhones.RowHeadersVisible = false;
      // 
      // ColumnPhoneType
      // 
      this.ColumnPhoneType.FillWeight = 75F;
      resources.ApplyResources(this.ColumnPhoneType, "ColumnPhoneType");
      this.ColumnPhoneType.Name = "ColumnPhoneType";
      // 
      // ColumnPhoneNumber
      // 
      this.ColumnPhoneNumber.FillWeight = 139.0863F;
      resources.ApplyResources(this.ColumnPhoneNumber, "ColumnPhoneNumber");
      this.ColumnPhoneNumber.Name = "ColumnPhoneNumber";
      this.ColumnPhoneNumber.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.ColumnPhoneNumber.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // label23
      // 
      resources.ApplyResources(this.label23, "label23");
      this.label23.BackColor = System.Drawing.Color.Transparent;
      this.label23.ForeColor = System.Drawing.Color.Gray;
      this.label23.Name = "label23";
      // 
      // label22
      // 
      resources.ApplyResources(this.label22, "label22");
      this.label22.BackColor = System.Drawing.Color.Transparent;
      this.label22.ForeColor = System.Drawing.Color.Gray;
      this.label22.Name = "label22";
      // 
      // label21
      // 
      resources.ApplyResources(this.label21, "label21");
      this.label21.BackColor = System.Drawing.Color.Transparent;
      this.label21.ForeColor = System.Drawing.Color.Gray;
      this.label21.Name = "label21";
      // 
      // categorieComboBox
      // 
      resources.ApplyResources(this.categorieComboBox, "categorieComboBox");
      this.categorieComboBox.DisableInternalDrawing = true;
      this.categorieComboBox.DisplayMember = "Text";
      this.categorieComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.categorieComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.categorieComboBox.FormattingEnabled = true;
      this.categorieComboBox.Name = "categorieComboBox";
      // 
      // borderPanel2
      // 
      resources.ApplyResources(this.borderPanel2, "borderPanel2");
      this.borderPanel2.BackgroundStyle = Gartarel.Components.BorderPanel.BackgroundStyles.Plain;
      this.borderPanel2.GradientColor1 = System.Drawing.Color.LightSteelBlue;
      this.borderPanel2.GradientColor2 = System.Drawing.Color.White;
      this.borderPanel2.Name = "borderPanel2";
      // 
      // tabItemGeneral
      // 
      this.tabItemGeneral.AttachedControl = this.tabControlPanel1;
      this.tabItemGeneral.Image = ((System.Drawing.Image)(resources.GetObject("tabItemGeneral.Image")));
      this.tabItemGeneral.Name = "tabItemGeneral";
      resources.ApplyResources(this.tabItemGeneral, "tabItemGeneral");
      // 
      // tabControlPanel3
      // 
      resources.ApplyResources(this.tabControlPanel3, "tabControlPanel3");
      this.tabControlPanel3.Controls.Add(this.labelX22);
      this.tabControlPanel3.Controls.Add(this.buttonEditCustomFields);
      this.tabControlPanel3.Controls.Add(this.customFieldControl);
      this.tabControlPanel3.Name = "tabControlPanel3";
      // 
      // 
      // 
      this.tabControlPanel3.Style.BackColor1.Color = System.Drawing.Color.FromArgb(253, 253, 254);
      this.tabControlPanel3.Style.BackColor2.Color = System.Drawing.Color.FromArgb(157, 188, 227);
      this.tabControlPanel3.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
      this.tabControlPanel3.Style.BorderColor.Color = System.Drawing.Color.FromArgb(146, 165, 199);
      this.tabControlPanel3.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) 
            | DevComponents.DotNetBar.eBorderSide.Bottom)));
      this.tabControlPanel3.Style.GradientAngle = 90;
      this.tabControlPanel3.TabItem = this.tabItemCustomFields;
      // 
      // labelX22
      // 
      resources.ApplyResources(this.labelX22, "labelX22");
      this.labelX22.BackColor = System.Drawing.Color.Transparent;
      this.labelX22.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
      this.labelX22.BorderType = DevComponents.DotNetBar.eBorderType.SingleLine;
      this.labelX22.Name = "labelX22";
      // 
      // buttonEditCustomFields
      // 
      resources.ApplyResources(this.buttonEditCustomFields, "buttonEditCustomFields");
      this.buttonEditCustomFields.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.buttonEditCustomFields.Name = "buttonEditCustomFields";
      this.buttonEditCustomFields.Click += new System.EventHandler(this.buttonEditCustomFields_Click);
      // 
      // customFieldControl
      // 
      resources.ApplyResources(this.customFieldControl, "customFieldControl");
      this.customFieldControl.BackColor = System.Drawing.Color.White;
      this.customFieldControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.customFieldControl.Contact = null;
      this.customFieldControl.Name = "customFieldControl";
      // 
      // tabItemCustomFields
      // 
      this.tabItemCustomFields.AttachedControl = this.tabControlPanel3;
      this.tabItemCustomFields.Image = ((System.Drawing.Image)(resources.GetObject("tabItemCustomFields.Image")));
      this.tabItemCustomFields.Name = "tabItemCustomFields";
      resources.ApplyResources(this.tabItemCustomFields, "tabItemCustomFields");
      // 
      // tabControlPanel2
      // 
      resources.ApplyResources(this.tabControlPanel2, "tabControlPanel2");
      this.tabControlPanel2.Controls.Add(this.labelX20);
      this.tabControlPanel2.Controls.Add(this.labelX19);
      this.tabControlPanel2.Controls.Add(this.labelX18);
      this.tabControlPanel2.Controls.Add(this.comboBoxGnder);
      this.tabControlPanel2.Controls.Add(this.buttonBirthday);
      this.tabControlPanel2.Controls.Add(this.labelX17);
      this.tabControlPanel2.Controls.Add(this.labelX16);
      this.tabControlPanel2.Controls.Add(this.textBoxHobby);
      this.tabControlPanel2.Controls.Add(this.comboBoxLanguage);
      this.tabControlPanel2.Controls.Add(this.labelX15);
      this.tabControlPanel2.Controls.Add(this.labelX14);
      this.tabControlPanel2.Controls.Add(this.labelX13);
      this.tabControlPanel2.Controls.Add(this.textBoxJobTitle);
      this.tabControlPanel2.Controls.Add(this.labelX12);
      this.tabControlPanel2.Controls.Add(this.textBoxDepartment);
      this.tabControlPanel2.Controls.Add(this.labelX11);
      this.tabControlPanel2.Controls.Add(this.dataGridViewVoIP);
      this.tabControlPanel2.Controls.Add(this.dateTimePickerBrthday);
      this.tabControlPanel2.Controls.Add(this.borderPanel7);
      this.tabControlPanel2.Name = "tabControlPanel2";
      // 
      // 
      // 
      this.tabControlPanel2.Style.BackColor1.Color = System.Drawing.Color.FromArgb(253, 253, 254);
      this.tabControlPanel2.Style.BackColor2.Color = System.Drawing.Color.FromArgb(157, 188, 227);
      this.tabControlPanel2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
      this.tabControlPanel2.Style.BorderColor.Color = System.Drawing.Color.FromArgb(146, 165, 199);
      this.tabControlPanel2.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) 
            | DevComponents.DotNetBar.eBorderSide.Bottom)));
      this.tabControlPanel2.Style.GradientAngle = 90;
      this.tabControlPanel2.TabItem = this.tabItemDetails;
      // 
      // labelX20
      // 
      resources.ApplyResources(this.labelX20, "labelX20");
      this.labelX20.BackColor = System.Drawing.Color.Transparent;
      this.labelX20.Name = "labelX20";
      // 
      // labelX19
      // 
      resources.ApplyResources(this.labelX19, "labelX19");
      this.labelX19.BackColor = System.Drawing.Color.Transparent;
      this.labelX19.Name = "labelX19";
      this.labelX19.TextLineAlignment = System.Drawing.StringAlignment.Near;
      this.labelX19.WordWrap = true;
      // 
      // labelX18
      // 
      resources.ApplyResources(this.labelX18, "labelX18");
      this.labelX18.BackColor = System.Drawing.Color.Transparent;
      this.labelX18.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
      this.labelX18.BorderType = DevComponents.DotNetBar.eBorderType.SingleLine;
      this.labelX18.Name = "labelX18";
      // 
      // comboBoxGnder
      // 
      resources.ApplyResources(this.comboBoxGnder, "comboBoxGnder");
      this.comboBoxGnder.DisplayMember = "Text";
      this.comboBoxGnder.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.comboBoxGnder.FormattingEnabled = true;
      this.comboBoxGnder.Name = "comboBoxGnder";
      // 
      // buttonBirthday
      // 
      resources.ApplyResources(this.buttonBirthday, "buttonBirthday");
      this.buttonBirthday.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.buttonBirthday.Name = "buttonBirthday";
      this.buttonBirthday.Click += new System.EventHandler(this.buttonBirthday_Click);
      // 
      // labelX17
      // 
      resources.ApplyResources(this.labelX17, "labelX17");
      this.labelX17.BackColor = System.Drawing.Color.Transparent;
      this.labelX17.Name = "labelX17";
      // 
      // labelX16
      // 
      resources.ApplyResources(this.labelX16, "labelX16");
      this.labelX16.BackColor = System.Drawing.Color.Transparent;
      this.labelX16.Name = "labelX16";
      // 
      // textBoxHobby
      // 
      resources.ApplyResources(this.textBoxHobby, "textBoxHobby");
      // 
      // 
      // 
      this.textBoxHobby.Border.Class = "TextBoxBorder";
      this.textBoxHobby.Name = "textBoxHobby";
      // 
      // comboBoxLanguage
      // 
      resources.ApplyResources(this.comboBoxLanguage, "comboBoxLanguage");
      this.comboBoxLanguage.DisplayMember = "Text";
      this.comboBoxLanguage.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.comboBoxLanguage.FormattingEnabled = true;
      this.comboBoxLanguage.Name = "comboBoxLanguage";
      // 
      // labelX15
      // 
      resources.ApplyResources(this.labelX15, "labelX15");
      this.labelX15.BackColor = System.Drawing.Color.Transparent;
      this.labelX15.Name = "labelX15";
      // 
      // labelX14
      // 
      resources.ApplyResources(this.labelX14, "labelX14");
      this.labelX14.BackColor = System.Drawing.Color.Transparent;
      this.labelX14.Name = "labelX14";
      // 
      // labelX13
      // 
      resources.ApplyResources(this.labelX13, "labelX13");
      this.labelX13.BackColor = System.Drawing.Color.Transparent;
      this.labelX13.BorderSide = DevComponents.DotNetBar.eBorderSide.Bottom;
      this.labelX13.BorderType = DevComponents.DotNetBar.eBorderType.SingleLine;
      this.labelX13.Name = "labelX13";
      // 
      // textBoxJobTitle
      // 
      resources.ApplyResources(this.textBoxJobTitle, "textBoxJobTitle");
      // 
      // 
      // 
      this.textBoxJobTitle.Border.Class = "TextBoxBorder";
      this.textBoxJobTitle.Name = "textBoxJobTitle";
      // 
      // labelX12
      // 
      resources.ApplyResources(this.labelX12, "labelX12");
      this.labelX12.BackColor = System.Drawing.Color.Transparent;
      this.labelX12.Name = "labelX12";
      // 
      // textBoxDepartment
      // 
      resources.ApplyResources(this.textBoxDepartment, "textBoxDepartment");
      // 
      // 
      // 
      this.textBoxDepartment.Border.Class = "TextBoxBorder";
      this.textBoxDepartment.Name = "textBoxDepartment";
      // 
      // labelX11
      // 
      resources.ApplyResources(this.labelX11, "labelX11");
      this.labelX11.BackColor = System.Drawing.Color.Transparent;
      this.labelX11.Name = "labelX11";
      // 
      // dataGridViewVoIP
      // 
      resources.ApplyResources(this.dataGridViewVoIP, "dataGridViewVoIP");
      this.dataGridViewVoIP.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
      this.dataGridViewVoIP.BackgroundColor = System.Drawing.Color.White;
      this.dataGridViewVoIP.BorderStyle = System.Windows.Forms.BorderStyle.None;
      dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.dataGridViewVoIP.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
      this.dataGridViewVoIP.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dataGridViewVoIP.ColumnHeadersVisible = false;
      this.dataGridViewVoIP.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnProtocol,
            this.Handle,
            this.Phone,
            this.Chat});
      dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
      dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
      dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.dataGridViewVoIP.DefaultCellStyle = dataGridViewCellStyle5;
      this.dataGridViewVoIP.GridColor = System.Drawing.Color.LightSteelBlue;
      this.dataGridViewVoIP.Name = "dataGridViewVoIP";
      dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.dataGridViewVoIP.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
      this.dataGridViewVoIP.RowHeadersVisible = false;
      // 
      // ColumnProtocol
      // 
      resources.ApplyResources(this.ColumnProtocol, "ColumnProtocol");
      this.ColumnProtocol.Items.AddRange(new object[] {
            "Skype"});
      this.ColumnProtocol.Name = "ColumnProtocol";
      // 
      // Handle
      // 
      this.Handle.FillWeight = 140F;
      resources.ApplyResources(this.Handle, "Handle");
      this.Handle.Name = "Handle";
      // 
      // Phone
      // 
      this.Phone.FillWeight = 80F;
      resources.ApplyResources(this.Phone, "Phone");
      this.Phone.Name = "Phone";
      this.Phone.ReadOnly = true;
      // 
      // Chat
      // 
      this.Chat.FillWeight = 80F;
      resources.ApplyResources(this.Chat, "Chat");
      this.Chat.Name = "Chat";
      // 
      // dateTimePickerBrthday
      // 
      resources.ApplyResources(this.dateTimePickerBrthday, "dateTimePickerBrthday");
      this.dateTimePickerBrthday.CalendarFont = null;
      this.dateTimePickerBrthday.Checked = false;
      this.dateTimePickerBrthday.Format = System.Windows.Forms.DateTimePickerFormat.Short;
      this.dateTimePickerBrthday.Name = "dateTimePickerBrthday";
      this.dateTimePickerBrthday.ShowCheckBox = true;
      this.dateTimePickerBrthday.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dateTimePickerBrthday_MouseUp);
      // 
      // borderPanel7
      // 
      resources.ApplyResources(this.borderPanel7, "borderPanel7");
      this.borderPanel7.BackgroundStyle = Gartarel.Components.BorderPanel.BackgroundStyles.Plain;
      this.borderPanel7.GradientColor1 = System.Drawing.Color.LightSteelBlue;
      this.borderPanel7.GradientColor2 = System.Drawing.Color.White;
      this.borderPanel7.Name = "borderPanel7";
      // 
      // tabItemDetails
      // 
      this.tabItemDetails.AttachedControl = this.tabControlPanel2;
      this.tabItemDetails.Image = ((System.Drawing.Image)(resources.GetObject("tabItemDetails.Image")));
      this.tabItemDetails.Name = "tabItemDetails";
      resources.ApplyResources(this.tabItemDetails, "tabItemDetails");
      // 
      // buttonAddContact
      // 
      resources.ApplyResources(this.buttonAddContact, "buttonAddContact");
      this.buttonAddContact.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.buttonAddContact.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonAddContact.Name = "buttonAddContact";
      this.buttonAddContact.Click += new System.EventHandler(this.buttonAddContact_Click);
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // pictureBox2
      // 
      resources.ApplyResources(this.pictureBox2, "pictureBox2");
      this.pictureBox2.Name = "pictureBox2";
      this.pictureBox2.TabStop = false;
      // 
      // checkBoxPrivateContact
      // 
      resources.ApplyResources(this.checkBoxPrivateContact, "checkBoxPrivateContact");
      this.checkBoxPrivateContact.Name = "checkBoxPrivateContact";
      // 
      // buttonSaveContact
      // 
      resources.ApplyResources(this.buttonSaveContact, "buttonSaveContact");
      this.buttonSaveContact.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.buttonSaveContact.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonSaveContact.Name = "buttonSaveContact";
      this.buttonSaveContact.Click += new System.EventHandler(this.buttonSaveContact_Click);
      // 
      // buttonItem1
      // 
      this.buttonItem1.GlobalItem = false;
      this.buttonItem1.ImagePaddingHorizontal = 8;
      this.buttonItem1.Name = "buttonItem1";
      resources.ApplyResources(this.buttonItem1, "buttonItem1");
      // 
      // ContactViewNG
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.buttonAddContact);
      this.Controls.Add(this.buttonSaveContact);
      this.Controls.Add(this.checkBoxPrivateContact);
      this.Controls.Add(this.pictureBox2);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.tabControl2);
      this.Name = "ContactViewNG";
      this.Load += new System.EventHandler(this.ContactViewNG_Load);
      ((System.ComponentModel.ISupportInitialize)(this.tabControl2)).EndInit();
      this.tabControl2.ResumeLayout(false);
      this.tabControlPanel1.ResumeLayout(false);
      this.tabControlPanel1.PerformLayout();
      this.panelNotes.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPhones)).EndInit();
      this.tabControlPanel3.ResumeLayout(false);
      this.tabControlPanel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.dataGridViewVoIP)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private DevComponents.DotNetBar.TabControl tabControl2;
    private DevComponents.DotNetBar.TabControlPanel tabControlPanel1;
    private DevComponents.DotNetBar.TabItem tabItemGeneral;
    private DevComponents.DotNetBar.ButtonX buttonAddContact;
    private DevComponents.DotNetBar.ButtonX buttonCancel;
    private DevComponents.DotNetBar.TabControlPanel tabControlPanel2;
    private DevComponents.DotNetBar.TabItem tabItemDetails;
    private System.Windows.Forms.DataGridView dataGridViewPhones;
    private System.Windows.Forms.DataGridViewComboBoxColumn ColumnPhoneType;
    private System.Windows.Forms.DataGridViewTextBoxColumn ColumnPhoneNumber;
    private System.Windows.Forms.Label label23;
    private System.Windows.Forms.Label label22;
    private System.Windows.Forms.Label label21;
    private Gartarel.Components.BorderPanel borderPanel2;
    private DevComponents.DotNetBar.Controls.TextBoxX textBoxFirstName;
    private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxSalutation;
    private DevComponents.DotNetBar.Controls.TextBoxX textBoxLastName;
    private Gartarel.Components.CategorieComboBoxNG categorieComboBox;
    private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxTitle;
    private DevComponents.DotNetBar.LabelX labelX1;
    private DevComponents.DotNetBar.LabelX labelX3;
    private DevComponents.DotNetBar.LabelX labelX2;
    private DevComponents.DotNetBar.LabelX labelX4;
    private DevComponents.DotNetBar.ButtonX buttonBusinessAddress;
    private DevComponents.DotNetBar.ButtonItem buttonItemCopyBusiness;
    private DevComponents.DotNetBar.LabelX labelX6;
    private DevComponents.DotNetBar.LabelX labelX5;
    private DevComponents.DotNetBar.Controls.TextBoxX textBoxBusinessAddress;
    private DevComponents.DotNetBar.LabelX labelX10;
    private DevComponents.DotNetBar.LabelX labelX9;
    private DevComponents.DotNetBar.LabelX labelX8;
    private DevComponents.DotNetBar.LabelX labelX7;
    private DevComponents.DotNetBar.Controls.TextBoxX textBoxPrivateAddress;
    private DevComponents.DotNetBar.Controls.TextBoxX textBoxEmails;
    private DevComponents.DotNetBar.Controls.TextBoxX textBoxWebsite;
    private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxFont;
    private System.Windows.Forms.RichTextBox richTextBoxNotes;
    private DevComponents.DotNetBar.ColorPickerButton colorPickerButton;
    private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxFontSize;
    private System.Windows.Forms.Panel panelNotes;
    private System.Windows.Forms.DataGridView dataGridViewVoIP;
    private System.Windows.Forms.DataGridViewComboBoxColumn ColumnProtocol;
    private System.Windows.Forms.DataGridViewTextBoxColumn Handle;
    private System.Windows.Forms.DataGridViewCheckBoxColumn Phone;
    private System.Windows.Forms.DataGridViewCheckBoxColumn Chat;
    internal System.Windows.Forms.DateTimePicker dateTimePickerBrthday;
    private Gartarel.Components.BorderPanel borderPanel7;
    private DevComponents.DotNetBar.Controls.TextBoxX textBoxDepartment;
    private DevComponents.DotNetBar.LabelX labelX11;
    private DevComponents.DotNetBar.Controls.TextBoxX textBoxJobTitle;
    private DevComponents.DotNetBar.LabelX labelX12;
    private DevComponents.DotNetBar.LabelX labelX15;
    private DevComponents.DotNetBar.LabelX labelX14;
    private DevComponents.DotNetBar.LabelX labelX13;
    private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxLanguage;
    private DevComponents.DotNetBar.Controls.TextBoxX textBoxHobby;
    private DevComponents.DotNetBar.ButtonX buttonBirthday;
    private DevComponents.DotNetBar.LabelX labelX17;
    private DevComponents.DotNetBar.LabelX labelX16;
    private DevComponents.DotNetBar.LabelX labelX18;
    private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxGnder;
    private DevComponents.DotNetBar.LabelX labelX20;
    private DevComponents.DotNetBar.LabelX labelX19;
    private System.Windows.Forms.PictureBox pictureBox2;
    private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxPrivateContact;
    private DevComponents.DotNetBar.ButtonX buttonSaveContact;
    private DevComponents.Editors.ComboItem comboItem1;
    private DevComponents.Editors.ComboItem comboItem2;
    private DevComponents.Editors.ComboItem comboItem3;
    private DevComponents.Editors.ComboItem comboItem4;
    private DevComponents.Editors.ComboItem comboItem5;
    private DevComponents.Editors.ComboItem comboItem6;
    private DevComponents.Editors.ComboItem comboItem7;
    private DevComponents.Editors.ComboItem comboItem8;
    private DevComponents.Editors.ComboItem comboItem9;
    private DevComponents.Editors.ComboItem comboItem10;
    private DevComponents.Editors.ComboItem comboItem11;
    private DevComponents.Editors.ComboItem comboItem12;
    private DevComponents.Editors.ComboItem comboItem13;
    private DevComponents.Editors.ComboItem comboItem14;
    private DevComponents.DotNetBar.ButtonItem buttonItemCopyBusinessToPrivate;
    private DevComponents.DotNetBar.ButtonItem buttonItemCopyBusinessFull;
    private DevComponents.DotNetBar.ButtonItem buttonItem1;
    private DevComponents.DotNetBar.ButtonX buttonPrivateAddress;
    private DevComponents.DotNetBar.ButtonItem buttonItemCopyPrivate;
    private DevComponents.DotNetBar.ButtonItem buttonItemCopyPrivateFull;
    private DevComponents.DotNetBar.ButtonItem buttonItemCopyPrivateToBusiness;
    private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxCompany;
    private DevComponents.DotNetBar.TabControlPanel tabControlPanel3;
    private DevComponents.DotNetBar.TabItem tabItemCustomFields;
    private DevComponents.DotNetBar.ButtonX buttonEditCustomFields;
    private Gartarel.ContactComponents.CustomFieldControl customFieldControl;
    private DevComponents.DotNetBar.LabelX labelX22;
    public string businessAddressStreet;
    public string businessAddressCity;
    public string businessAddressPostalCode;
    public string businessAddressState;
    public string businessAddressCountry;
    public string businessAddressPostOfficeBox;
    public string privateAddressStreet;
    public string privateAddressCity;
    public string privateAddressPostalCode;
    public string privateAddressState;
    public string privateAddressCountry;
  }
}
