namespace Gartarel.Views
{
    partial class MailMergeView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MailMergeView));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.neuToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.öffnenToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.speichernToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageTemplate = new System.Windows.Forms.TabPage();
            this.labelFrom = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.textBoxSubject = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.borderPanelHelp1 = new Gartarel.Components.BorderPanel();
            this.label16 = new System.Windows.Forms.Label();
            this.linkLabel7 = new System.Windows.Forms.LinkLabel();
            this.label11 = new System.Windows.Forms.Label();
            this.linkLabel3 = new System.Windows.Forms.LinkLabel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.linkLabelSelectSourceType = new System.Windows.Forms.LinkLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.linkLabelGotoRecipients = new System.Windows.Forms.LinkLabel();
            this.labelTemplateFileName = new System.Windows.Forms.Label();
            this.buttonOpenSource = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxSourceType = new System.Windows.Forms.ComboBox();
            this.borderPanel3 = new Gartarel.Components.BorderPanel();
            this.richTextBoxTemplate = new System.Windows.Forms.RichTextBox();
            this.toolStripEditor = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownButtonField = new System.Windows.Forms.ToolStripDropDownButton();
            this.salutationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dearfirstnamelastnameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dearfirstnameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dearSirOrMadamToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ladiesAndGentlemenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.automaticOfficialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.automaticPersonalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.salutationGermanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sehrGeehrterfirstnamelastnameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sehrGeehrteDamenUndHerrenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hallofirstnamelastnameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hallofirstnameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.automaticOfficialToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.automaticPersonalToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.variableFieldToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.borderPanel2 = new Gartarel.Components.BorderPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.tabPageRecipients = new System.Windows.Forms.TabPage();
            this.comboBoxRecipientFiled = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.borderPanel4 = new Gartarel.Components.BorderPanel();
            this.label6 = new System.Windows.Forms.Label();
            this.linkLabelNewContactFilterList = new System.Windows.Forms.LinkLabel();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.linkLabelSelectAll = new System.Windows.Forms.LinkLabel();
            this.linkLabelPreviewMailing = new System.Windows.Forms.LinkLabel();
            this.listViewRecipients = new System.Windows.Forms.ListView();
            this.linkLabelOpenFilterFile = new System.Windows.Forms.LinkLabel();
            this.tabPagePreview = new System.Windows.Forms.TabPage();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelCurrentTask = new System.Windows.Forms.Label();
            this.progressBarMerging = new System.Windows.Forms.ProgressBar();
            this.linkLabelPrintNow = new System.Windows.Forms.LinkLabel();
            this.linkLabelSendAsMailNow = new System.Windows.Forms.LinkLabel();
            this.label9 = new System.Windows.Forms.Label();
            this.labelFirstSelectedRecipients = new System.Windows.Forms.Label();
            this.labelRecipientsCount = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.borderPanel6 = new Gartarel.Components.BorderPanel();
            this.borderPanel5 = new Gartarel.Components.BorderPanel();
            this.label7 = new System.Windows.Forms.Label();
            this.richTextBoxPreview = new System.Windows.Forms.RichTextBox();
            this.borderPanelHelp3 = new Gartarel.Components.BorderPanel();
            this.label17 = new System.Windows.Forms.Label();
            this.linkLabel8 = new System.Windows.Forms.LinkLabel();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.label18 = new System.Windows.Forms.Label();
            this.linkLabel9 = new System.Windows.Forms.LinkLabel();
            this.label19 = new System.Windows.Forms.Label();
            this.borderPanelHelp2 = new Gartarel.Components.BorderPanel();
            this.label5 = new System.Windows.Forms.Label();
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.label12 = new System.Windows.Forms.Label();
            this.linkLabel4 = new System.Windows.Forms.LinkLabel();
            this.label13 = new System.Windows.Forms.Label();
            this.linkLabel5 = new System.Windows.Forms.LinkLabel();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.label14 = new System.Windows.Forms.Label();
            this.linkLabel6 = new System.Windows.Forms.LinkLabel();
            this.label15 = new System.Windows.Forms.Label();
            this.toolStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageTemplate.SuspendLayout();
            this.borderPanelHelp1.SuspendLayout();
            this.borderPanel3.SuspendLayout();
            this.toolStripEditor.SuspendLayout();
            this.borderPanel2.SuspendLayout();
            this.tabPageRecipients.SuspendLayout();
            this.borderPanel4.SuspendLayout();
            this.tabPagePreview.SuspendLayout();
            this.borderPanel6.SuspendLayout();
            this.borderPanel5.SuspendLayout();
            this.borderPanelHelp3.SuspendLayout();
            this.borderPanelHelp2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.neuToolStripButton,
            this.öffnenToolStripButton,
            this.speichernToolStripButton});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // neuToolStripButton
            // 
            this.neuToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.neuToolStripButton, "neuToolStripButton");
            this.neuToolStripButton.Name = "neuToolStripButton";
            this.neuToolStripButton.Click += new System.EventHandler(this.neuToolStripButton_Click);
            // 
            // öffnenToolStripButton
            // 
            this.öffnenToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.öffnenToolStripButton, "öffnenToolStripButton");
            this.öffnenToolStripButton.Name = "öffnenToolStripButton";
            this.öffnenToolStripButton.Click += new System.EventHandler(this.öffnenToolStripButton_Click);
            // 
            // speichernToolStripButton
            // 
            this.speichernToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.speichernToolStripButton, "speichernToolStripButton");
            this.speichernToolStripButton.Name = "speichernToolStripButton";
            this.speichernToolStripButton.Click += new System.EventHandler(this.speichernToolStripButton_Click);
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPageTemplate);
            this.tabControl1.Controls.Add(this.tabPageRecipients);
            this.tabControl1.Controls.Add(this.tabPagePreview);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Selected);
            // 
            // tabPageTemplate
            // 
            this.tabPageTemplate.Controls.Add(this.labelFrom);
            this.tabPageTemplate.Controls.Add(this.label20);
            this.tabPageTemplate.Controls.Add(this.textBoxSubject);
            this.tabPageTemplate.Controls.Add(this.label8);
            this.tabPageTemplate.Controls.Add(this.borderPanel3);
            this.tabPageTemplate.Controls.Add(this.linkLabelGotoRecipients);
            this.tabPageTemplate.Controls.Add(this.labelTemplateFileName);
            this.tabPageTemplate.Controls.Add(this.buttonOpenSource);
            this.tabPageTemplate.Controls.Add(this.label4);
            this.tabPageTemplate.Controls.Add(this.comboBoxSourceType);
            this.tabPageTemplate.Controls.Add(this.borderPanel2);
            resources.ApplyResources(this.tabPageTemplate, "tabPageTemplate");
            this.tabPageTemplate.Name = "tabPageTemplate";
            this.tabPageTemplate.UseVisualStyleBackColor = true;
            // 
            // labelFrom
            // 
            resources.ApplyResources(this.labelFrom, "labelFrom");
            this.labelFrom.Name = "labelFrom";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // textBoxSubject
            // 
            resources.ApplyResources(this.textBoxSubject, "textBoxSubject");
            this.textBoxSubject.Name = "textBoxSubject";
            this.textBoxSubject.TextChanged += new System.EventHandler(this.textBoxSubject_TextChanged);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // borderPanelHelp1
            // 
            resources.ApplyResources(this.borderPanelHelp1, "borderPanelHelp1");
            this.borderPanelHelp1.BackgroundStyle = Gartarel.Components.BorderPanel.BackgroundStyles.HorizontalGradient;
            this.borderPanelHelp1.Controls.Add(this.label16);
            this.borderPanelHelp1.Controls.Add(this.linkLabel7);
            this.borderPanelHelp1.Controls.Add(this.label11);
            this.borderPanelHelp1.Controls.Add(this.linkLabel3);
            this.borderPanelHelp1.Controls.Add(this.pictureBox1);
            this.borderPanelHelp1.Controls.Add(this.label3);
            this.borderPanelHelp1.Controls.Add(this.linkLabelSelectSourceType);
            this.borderPanelHelp1.Controls.Add(this.label1);
            this.borderPanelHelp1.GradientColor1 = System.Drawing.Color.LightSteelBlue;
            this.borderPanelHelp1.GradientColor2 = System.Drawing.Color.White;
            this.borderPanelHelp1.Name = "borderPanelHelp1";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.BackColor = System.Drawing.Color.Transparent;
            this.label16.Name = "label16";
            // 
            // linkLabel7
            // 
            resources.ApplyResources(this.linkLabel7, "linkLabel7");
            this.linkLabel7.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel7.LinkColor = System.Drawing.Color.Black;
            this.linkLabel7.Name = "linkLabel7";
            this.linkLabel7.TabStop = true;
            this.linkLabel7.VisitedLinkColor = System.Drawing.Color.Black;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.BackColor = System.Drawing.Color.Transparent;
            this.label11.Name = "label11";
            // 
            // linkLabel3
            // 
            resources.ApplyResources(this.linkLabel3, "linkLabel3");
            this.linkLabel3.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel3.LinkColor = System.Drawing.Color.Black;
            this.linkLabel3.Name = "linkLabel3";
            this.linkLabel3.TabStop = true;
            this.linkLabel3.VisitedLinkColor = System.Drawing.Color.Black;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Name = "label3";
            // 
            // linkLabelSelectSourceType
            // 
            resources.ApplyResources(this.linkLabelSelectSourceType, "linkLabelSelectSourceType");
            this.linkLabelSelectSourceType.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelSelectSourceType.LinkColor = System.Drawing.Color.Black;
            this.linkLabelSelectSourceType.Name = "linkLabelSelectSourceType";
            this.linkLabelSelectSourceType.TabStop = true;
            this.linkLabelSelectSourceType.VisitedLinkColor = System.Drawing.Color.Black;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Name = "label1";
            // 
            // linkLabelGotoRecipients
            // 
            resources.ApplyResources(this.linkLabelGotoRecipients, "linkLabelGotoRecipients");
            this.linkLabelGotoRecipients.LinkColor = System.Drawing.Color.Navy;
            this.linkLabelGotoRecipients.Name = "linkLabelGotoRecipients";
            this.linkLabelGotoRecipients.TabStop = true;
            this.linkLabelGotoRecipients.VisitedLinkColor = System.Drawing.Color.Navy;
            this.linkLabelGotoRecipients.Click += new System.EventHandler(this.linkLabelGotoRecipients_Click);
            this.linkLabelGotoRecipients.EnabledChanged += new System.EventHandler(this.linkLabelGotoRecipients_EnabledChanged);
            // 
            // labelTemplateFileName
            // 
            resources.ApplyResources(this.labelTemplateFileName, "labelTemplateFileName");
            this.labelTemplateFileName.AutoEllipsis = true;
            this.labelTemplateFileName.Name = "labelTemplateFileName";
            // 
            // buttonOpenSource
            // 
            resources.ApplyResources(this.buttonOpenSource, "buttonOpenSource");
            this.buttonOpenSource.Name = "buttonOpenSource";
            this.buttonOpenSource.UseVisualStyleBackColor = true;
            this.buttonOpenSource.Click += new System.EventHandler(this.buttonOpenSource_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // comboBoxSourceType
            // 
            resources.ApplyResources(this.comboBoxSourceType, "comboBoxSourceType");
            this.comboBoxSourceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSourceType.FormattingEnabled = true;
            this.comboBoxSourceType.Items.AddRange(new object[] {
            resources.GetString("comboBoxSourceType.Items"),
            resources.GetString("comboBoxSourceType.Items1")});
            this.comboBoxSourceType.Name = "comboBoxSourceType";
            this.comboBoxSourceType.SelectedIndexChanged += new System.EventHandler(this.comboBoxSourceType_SelectedIndexChanged);
            // 
            // borderPanel3
            // 
            resources.ApplyResources(this.borderPanel3, "borderPanel3");
            this.borderPanel3.BackgroundStyle = Gartarel.Components.BorderPanel.BackgroundStyles.Plain;
            this.borderPanel3.Controls.Add(this.toolStripEditor);
            this.borderPanel3.Controls.Add(this.richTextBoxTemplate);
            this.borderPanel3.GradientColor1 = System.Drawing.Color.LightSteelBlue;
            this.borderPanel3.GradientColor2 = System.Drawing.Color.White;
            this.borderPanel3.Name = "borderPanel3";
            // 
            // richTextBoxTemplate
            // 
            resources.ApplyResources(this.richTextBoxTemplate, "richTextBoxTemplate");
            this.richTextBoxTemplate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBoxTemplate.Name = "richTextBoxTemplate";
            this.richTextBoxTemplate.TextChanged += new System.EventHandler(this.richTextBoxTemplate_TextChanged);
            // 
            // toolStripEditor
            // 
            resources.ApplyResources(this.toolStripEditor, "toolStripEditor");
            this.toolStripEditor.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButtonField});
            this.toolStripEditor.Name = "toolStripEditor";
            // 
            // toolStripDropDownButtonField
            // 
            this.toolStripDropDownButtonField.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.salutationToolStripMenuItem,
            this.salutationGermanToolStripMenuItem,
            this.toolStripMenuItem3,
            this.variableFieldToolStripMenuItem});
            resources.ApplyResources(this.toolStripDropDownButtonField, "toolStripDropDownButtonField");
            this.toolStripDropDownButtonField.Name = "toolStripDropDownButtonField";
            // 
            // salutationToolStripMenuItem
            // 
            this.salutationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dearfirstnamelastnameToolStripMenuItem,
            this.dearfirstnameToolStripMenuItem,
            this.dearSirOrMadamToolStripMenuItem,
            this.ladiesAndGentlemenToolStripMenuItem,
            this.toolStripMenuItem1,
            this.automaticOfficialToolStripMenuItem,
            this.automaticPersonalToolStripMenuItem});
            resources.ApplyResources(this.salutationToolStripMenuItem, "salutationToolStripMenuItem");
            this.salutationToolStripMenuItem.Name = "salutationToolStripMenuItem";
            // 
            // dearfirstnamelastnameToolStripMenuItem
            // 
            resources.ApplyResources(this.dearfirstnamelastnameToolStripMenuItem, "dearfirstnamelastnameToolStripMenuItem");
            this.dearfirstnamelastnameToolStripMenuItem.Name = "dearfirstnamelastnameToolStripMenuItem";
            this.dearfirstnamelastnameToolStripMenuItem.Click += new System.EventHandler(this.EnterFieldItemKlick);
            // 
            // dearfirstnameToolStripMenuItem
            // 
            resources.ApplyResources(this.dearfirstnameToolStripMenuItem, "dearfirstnameToolStripMenuItem");
            this.dearfirstnameToolStripMenuItem.Name = "dearfirstnameToolStripMenuItem";
            this.dearfirstnameToolStripMenuItem.Click += new System.EventHandler(this.EnterFieldItemKlick);
            // 
            // dearSirOrMadamToolStripMenuItem
            // 
            resources.ApplyResources(this.dearSirOrMadamToolStripMenuItem, "dearSirOrMadamToolStripMenuItem");
            this.dearSirOrMadamToolStripMenuItem.Name = "dearSirOrMadamToolStripMenuItem";
            this.dearSirOrMadamToolStripMenuItem.Click += new System.EventHandler(this.EnterFieldItemKlick);
            // 
            // ladiesAndGentlemenToolStripMenuItem
            // 
            resources.ApplyResources(this.ladiesAndGentlemenToolStripMenuItem, "ladiesAndGentlemenToolStripMenuItem");
            this.ladiesAndGentlemenToolStripMenuItem.Name = "ladiesAndGentlemenToolStripMenuItem";
            this.ladiesAndGentlemenToolStripMenuItem.Click += new System.EventHandler(this.EnterFieldItemKlick);
            // 
            // toolStripMenuItem1
            // 
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // automaticOfficialToolStripMenuItem
            // 
            resources.ApplyResources(this.automaticOfficialToolStripMenuItem, "automaticOfficialToolStripMenuItem");
            this.automaticOfficialToolStripMenuItem.Name = "automaticOfficialToolStripMenuItem";
            this.automaticOfficialToolStripMenuItem.Click += new System.EventHandler(this.EnterAutoSalutation);
            // 
            // automaticPersonalToolStripMenuItem
            // 
            resources.ApplyResources(this.automaticPersonalToolStripMenuItem, "automaticPersonalToolStripMenuItem");
            this.automaticPersonalToolStripMenuItem.Name = "automaticPersonalToolStripMenuItem";
            this.automaticPersonalToolStripMenuItem.Click += new System.EventHandler(this.EnterAutoSalutation);
            // 
            // salutationGermanToolStripMenuItem
            // 
            this.salutationGermanToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sehrGeehrterfirstnamelastnameToolStripMenuItem,
            this.sehrGeehrteDamenUndHerrenToolStripMenuItem,
            this.hallofirstnamelastnameToolStripMenuItem,
            this.hallofirstnameToolStripMenuItem,
            this.toolStripMenuItem2,
            this.automaticOfficialToolStripMenuItem1,
            this.automaticPersonalToolStripMenuItem1});
            resources.ApplyResources(this.salutationGermanToolStripMenuItem, "salutationGermanToolStripMenuItem");
            this.salutationGermanToolStripMenuItem.Name = "salutationGermanToolStripMenuItem";
            // 
            // sehrGeehrterfirstnamelastnameToolStripMenuItem
            // 
            resources.ApplyResources(this.sehrGeehrterfirstnamelastnameToolStripMenuItem, "sehrGeehrterfirstnamelastnameToolStripMenuItem");
            this.sehrGeehrterfirstnamelastnameToolStripMenuItem.Name = "sehrGeehrterfirstnamelastnameToolStripMenuItem";
            this.sehrGeehrterfirstnamelastnameToolStripMenuItem.Click += new System.EventHandler(this.EnterFieldItemKlick);
            // 
            // sehrGeehrteDamenUndHerrenToolStripMenuItem
            // 
            resources.ApplyResources(this.sehrGeehrteDamenUndHerrenToolStripMenuItem, "sehrGeehrteDamenUndHerrenToolStripMenuItem");
            this.sehrGeehrteDamenUndHerrenToolStripMenuItem.Name = "sehrGeehrteDamenUndHerrenToolStripMenuItem";
            this.sehrGeehrteDamenUndHerrenToolStripMenuItem.Click += new System.EventHandler(this.EnterFieldItemKlick);
            // 
            // hallofirstnamelastnameToolStripMenuItem
            // 
            resources.ApplyResources(this.hallofirstnamelastnameToolStripMenuItem, "hallofirstnamelastnameToolStripMenuItem");
            this.hallofirstnamelastnameToolStripMenuItem.Name = "hallofirstnamelastnameToolStripMenuItem";
            this.hallofirstnamelastnameToolStripMenuItem.Click += new System.EventHandler(this.EnterFieldItemKlick);
            // 
            // hallofirstnameToolStripMenuItem
            // 
            resources.ApplyResources(this.hallofirstnameToolStripMenuItem, "hallofirstnameToolStripMenuItem");
            this.hallofirstnameToolStripMenuItem.Name = "hallofirstnameToolStripMenuItem";
            this.hallofirstnameToolStripMenuItem.Click += new System.EventHandler(this.EnterFieldItemKlick);
            // 
            // toolStripMenuItem2
            // 
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            // 
            // automaticOfficialToolStripMenuItem1
            // 
            resources.ApplyResources(this.automaticOfficialToolStripMenuItem1, "automaticOfficialToolStripMenuItem1");
            this.automaticOfficialToolStripMenuItem1.Name = "automaticOfficialToolStripMenuItem1";
            this.automaticOfficialToolStripMenuItem1.Click += new System.EventHandler(this.EnterAutoSalutation);
            // 
            // automaticPersonalToolStripMenuItem1
            // 
            resources.ApplyResources(this.automaticPersonalToolStripMenuItem1, "automaticPersonalToolStripMenuItem1");
            this.automaticPersonalToolStripMenuItem1.Name = "automaticPersonalToolStripMenuItem1";
            this.automaticPersonalToolStripMenuItem1.Click += new System.EventHandler(this.EnterAutoSalutation);
            // 
            // toolStripMenuItem3
            // 
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            // 
            // variableFieldToolStripMenuItem
            // 
            resources.ApplyResources(this.variableFieldToolStripMenuItem, "variableFieldToolStripMenuItem");
            this.variableFieldToolStripMenuItem.Name = "variableFieldToolStripMenuItem";
            // 
            // borderPanel2
            // 
            resources.ApplyResources(this.borderPanel2, "borderPanel2");
            this.borderPanel2.BackgroundStyle = Gartarel.Components.BorderPanel.BackgroundStyles.VerticalGradient;
            this.borderPanel2.Controls.Add(this.label2);
            this.borderPanel2.GradientColor1 = System.Drawing.Color.LightSteelBlue;
            this.borderPanel2.GradientColor2 = System.Drawing.Color.White;
            this.borderPanel2.Name = "borderPanel2";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tabPageRecipients
            // 
            this.tabPageRecipients.Controls.Add(this.comboBoxRecipientFiled);
            this.tabPageRecipients.Controls.Add(this.label10);
            this.tabPageRecipients.Controls.Add(this.linkLabelNewContactFilterList);
            this.tabPageRecipients.Controls.Add(this.linkLabel1);
            this.tabPageRecipients.Controls.Add(this.linkLabelSelectAll);
            this.tabPageRecipients.Controls.Add(this.linkLabelPreviewMailing);
            this.tabPageRecipients.Controls.Add(this.listViewRecipients);
            this.tabPageRecipients.Controls.Add(this.linkLabelOpenFilterFile);
            this.tabPageRecipients.Controls.Add(this.borderPanel4);
            resources.ApplyResources(this.tabPageRecipients, "tabPageRecipients");
            this.tabPageRecipients.Name = "tabPageRecipients";
            this.tabPageRecipients.UseVisualStyleBackColor = true;
            // 
            // comboBoxRecipientFiled
            // 
            resources.ApplyResources(this.comboBoxRecipientFiled, "comboBoxRecipientFiled");
            this.comboBoxRecipientFiled.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRecipientFiled.FormattingEnabled = true;
            this.comboBoxRecipientFiled.Items.AddRange(new object[] {
            resources.GetString("comboBoxRecipientFiled.Items"),
            resources.GetString("comboBoxRecipientFiled.Items1"),
            resources.GetString("comboBoxRecipientFiled.Items2")});
            this.comboBoxRecipientFiled.Name = "comboBoxRecipientFiled";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // linkLabelNewContactFilterList
            // 
            resources.ApplyResources(this.linkLabelNewContactFilterList, "linkLabelNewContactFilterList");
            this.linkLabelNewContactFilterList.LinkColor = System.Drawing.Color.Navy;
            this.linkLabelNewContactFilterList.Name = "linkLabelNewContactFilterList";
            this.linkLabelNewContactFilterList.TabStop = true;
            this.linkLabelNewContactFilterList.VisitedLinkColor = System.Drawing.Color.Navy;
            this.linkLabelNewContactFilterList.Click += new System.EventHandler(this.linkLabelNewContactFilterList_Click);
            // 
            // linkLabel1
            // 
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.LinkColor = System.Drawing.Color.Navy;
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabStop = true;
            this.linkLabel1.VisitedLinkColor = System.Drawing.Color.Navy;
            this.linkLabel1.Click += new System.EventHandler(this.linkLabel1_Click);
            // 
            // linkLabelSelectAll
            // 
            resources.ApplyResources(this.linkLabelSelectAll, "linkLabelSelectAll");
            this.linkLabelSelectAll.LinkColor = System.Drawing.Color.Navy;
            this.linkLabelSelectAll.Name = "linkLabelSelectAll";
            this.linkLabelSelectAll.TabStop = true;
            this.linkLabelSelectAll.VisitedLinkColor = System.Drawing.Color.Navy;
            this.linkLabelSelectAll.Click += new System.EventHandler(this.linkLabelSelectAll_Click);
            // 
            // linkLabelPreviewMailing
            // 
            resources.ApplyResources(this.linkLabelPreviewMailing, "linkLabelPreviewMailing");
            this.linkLabelPreviewMailing.LinkColor = System.Drawing.Color.Navy;
            this.linkLabelPreviewMailing.Name = "linkLabelPreviewMailing";
            this.linkLabelPreviewMailing.TabStop = true;
            this.linkLabelPreviewMailing.VisitedLinkColor = System.Drawing.Color.Navy;
            this.linkLabelPreviewMailing.Click += new System.EventHandler(this.linkLabelPreviewMailing_Click);
            this.linkLabelPreviewMailing.EnabledChanged += new System.EventHandler(this.linkLabelPreviewMailing_EnabledChanged);
            // 
            // listViewRecipients
            // 
            resources.ApplyResources(this.listViewRecipients, "listViewRecipients");
            this.listViewRecipients.CheckBoxes = true;
            this.listViewRecipients.FullRowSelect = true;
            this.listViewRecipients.GridLines = true;
            this.listViewRecipients.Name = "listViewRecipients";
            this.listViewRecipients.UseCompatibleStateImageBehavior = false;
            this.listViewRecipients.View = System.Windows.Forms.View.Details;
            this.listViewRecipients.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listViewRecipients_ItemChecked);
            this.listViewRecipients.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewRecipients_ColumnClick);
            // 
            // linkLabelOpenFilterFile
            // 
            resources.ApplyResources(this.linkLabelOpenFilterFile, "linkLabelOpenFilterFile");
            this.linkLabelOpenFilterFile.LinkColor = System.Drawing.Color.Navy;
            this.linkLabelOpenFilterFile.Name = "linkLabelOpenFilterFile";
            this.linkLabelOpenFilterFile.TabStop = true;
            this.linkLabelOpenFilterFile.VisitedLinkColor = System.Drawing.Color.Navy;
            this.linkLabelOpenFilterFile.Click += new System.EventHandler(this.linkLabelOpenFilterFile_Click);
            // 
            // borderPanel4
            // 
            resources.ApplyResources(this.borderPanel4, "borderPanel4");
            this.borderPanel4.BackgroundStyle = Gartarel.Components.BorderPanel.BackgroundStyles.VerticalGradient;
            this.borderPanel4.Controls.Add(this.label6);
            this.borderPanel4.GradientColor1 = System.Drawing.Color.LightSteelBlue;
            this.borderPanel4.GradientColor2 = System.Drawing.Color.White;
            this.borderPanel4.Name = "borderPanel4";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tabPagePreview
            // 
            this.tabPagePreview.Controls.Add(this.buttonCancel);
            this.tabPagePreview.Controls.Add(this.labelCurrentTask);
            this.tabPagePreview.Controls.Add(this.progressBarMerging);
            this.tabPagePreview.Controls.Add(this.linkLabelPrintNow);
            this.tabPagePreview.Controls.Add(this.linkLabelSendAsMailNow);
            this.tabPagePreview.Controls.Add(this.label9);
            this.tabPagePreview.Controls.Add(this.labelFirstSelectedRecipients);
            this.tabPagePreview.Controls.Add(this.labelRecipientsCount);
            this.tabPagePreview.Controls.Add(this.pictureBox2);
            this.tabPagePreview.Controls.Add(this.borderPanel6);
            this.tabPagePreview.Controls.Add(this.borderPanel5);
            resources.ApplyResources(this.tabPagePreview, "tabPagePreview");
            this.tabPagePreview.Name = "tabPagePreview";
            this.tabPagePreview.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelCurrentTask
            // 
            resources.ApplyResources(this.labelCurrentTask, "labelCurrentTask");
            this.labelCurrentTask.Name = "labelCurrentTask";
            // 
            // progressBarMerging
            // 
            resources.ApplyResources(this.progressBarMerging, "progressBarMerging");
            this.progressBarMerging.Name = "progressBarMerging";
            // 
            // linkLabelPrintNow
            // 
            resources.ApplyResources(this.linkLabelPrintNow, "linkLabelPrintNow");
            this.linkLabelPrintNow.LinkColor = System.Drawing.Color.Navy;
            this.linkLabelPrintNow.Name = "linkLabelPrintNow";
            this.linkLabelPrintNow.TabStop = true;
            this.linkLabelPrintNow.VisitedLinkColor = System.Drawing.Color.Navy;
            this.linkLabelPrintNow.Click += new System.EventHandler(this.linkLabelPrintNow_Click);
            // 
            // linkLabelSendAsMailNow
            // 
            resources.ApplyResources(this.linkLabelSendAsMailNow, "linkLabelSendAsMailNow");
            this.linkLabelSendAsMailNow.LinkColor = System.Drawing.Color.Navy;
            this.linkLabelSendAsMailNow.Name = "linkLabelSendAsMailNow";
            this.linkLabelSendAsMailNow.TabStop = true;
            this.linkLabelSendAsMailNow.VisitedLinkColor = System.Drawing.Color.Navy;
            this.linkLabelSendAsMailNow.Click += new System.EventHandler(this.linkLabelSendAsMailNow_Click);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // labelFirstSelectedRecipients
            // 
            resources.ApplyResources(this.labelFirstSelectedRecipients, "labelFirstSelectedRecipients");
            this.labelFirstSelectedRecipients.AutoEllipsis = true;
            this.labelFirstSelectedRecipients.Name = "labelFirstSelectedRecipients";
            // 
            // labelRecipientsCount
            // 
            resources.ApplyResources(this.labelRecipientsCount, "labelRecipientsCount");
            this.labelRecipientsCount.Name = "labelRecipientsCount";
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // borderPanel6
            // 
            resources.ApplyResources(this.borderPanel6, "borderPanel6");
            this.borderPanel6.BackgroundStyle = Gartarel.Components.BorderPanel.BackgroundStyles.Plain;
            this.borderPanel6.Controls.Add(this.richTextBoxPreview);
            this.borderPanel6.GradientColor1 = System.Drawing.Color.LightSteelBlue;
            this.borderPanel6.GradientColor2 = System.Drawing.Color.White;
            this.borderPanel6.Name = "borderPanel6";
            // 
            // borderPanel5
            // 
            resources.ApplyResources(this.borderPanel5, "borderPanel5");
            this.borderPanel5.BackgroundStyle = Gartarel.Components.BorderPanel.BackgroundStyles.VerticalGradient;
            this.borderPanel5.Controls.Add(this.label7);
            this.borderPanel5.GradientColor1 = System.Drawing.Color.LightSteelBlue;
            this.borderPanel5.GradientColor2 = System.Drawing.Color.White;
            this.borderPanel5.Name = "borderPanel5";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // richTextBoxPreview
            // 
            resources.ApplyResources(this.richTextBoxPreview, "richTextBoxPreview");
            this.richTextBoxPreview.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBoxPreview.Name = "richTextBoxPreview";
            // 
            // borderPanelHelp3
            // 
            resources.ApplyResources(this.borderPanelHelp3, "borderPanelHelp3");
            this.borderPanelHelp3.BackgroundStyle = Gartarel.Components.BorderPanel.BackgroundStyles.HorizontalGradient;
            this.borderPanelHelp3.Controls.Add(this.label17);
            this.borderPanelHelp3.Controls.Add(this.linkLabel8);
            this.borderPanelHelp3.Controls.Add(this.pictureBox4);
            this.borderPanelHelp3.Controls.Add(this.label18);
            this.borderPanelHelp3.Controls.Add(this.linkLabel9);
            this.borderPanelHelp3.Controls.Add(this.label19);
            this.borderPanelHelp3.GradientColor1 = System.Drawing.Color.LightSteelBlue;
            this.borderPanelHelp3.GradientColor2 = System.Drawing.Color.White;
            this.borderPanelHelp3.Name = "borderPanelHelp3";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.BackColor = System.Drawing.Color.Transparent;
            this.label17.Name = "label17";
            // 
            // linkLabel8
            // 
            resources.ApplyResources(this.linkLabel8, "linkLabel8");
            this.linkLabel8.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel8.LinkColor = System.Drawing.Color.Black;
            this.linkLabel8.Name = "linkLabel8";
            this.linkLabel8.TabStop = true;
            this.linkLabel8.VisitedLinkColor = System.Drawing.Color.Black;
            // 
            // pictureBox4
            // 
            resources.ApplyResources(this.pictureBox4, "pictureBox4");
            this.pictureBox4.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.TabStop = false;
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.BackColor = System.Drawing.Color.Transparent;
            this.label18.Name = "label18";
            // 
            // linkLabel9
            // 
            resources.ApplyResources(this.linkLabel9, "linkLabel9");
            this.linkLabel9.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel9.LinkColor = System.Drawing.Color.Black;
            this.linkLabel9.Name = "linkLabel9";
            this.linkLabel9.TabStop = true;
            this.linkLabel9.VisitedLinkColor = System.Drawing.Color.Black;
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.BackColor = System.Drawing.Color.Transparent;
            this.label19.Name = "label19";
            // 
            // borderPanelHelp2
            // 
            resources.ApplyResources(this.borderPanelHelp2, "borderPanelHelp2");
            this.borderPanelHelp2.BackgroundStyle = Gartarel.Components.BorderPanel.BackgroundStyles.HorizontalGradient;
            this.borderPanelHelp2.Controls.Add(this.label5);
            this.borderPanelHelp2.Controls.Add(this.linkLabel2);
            this.borderPanelHelp2.Controls.Add(this.label12);
            this.borderPanelHelp2.Controls.Add(this.linkLabel4);
            this.borderPanelHelp2.Controls.Add(this.label13);
            this.borderPanelHelp2.Controls.Add(this.linkLabel5);
            this.borderPanelHelp2.Controls.Add(this.pictureBox3);
            this.borderPanelHelp2.Controls.Add(this.label14);
            this.borderPanelHelp2.Controls.Add(this.linkLabel6);
            this.borderPanelHelp2.Controls.Add(this.label15);
            this.borderPanelHelp2.GradientColor1 = System.Drawing.Color.LightSteelBlue;
            this.borderPanelHelp2.GradientColor2 = System.Drawing.Color.White;
            this.borderPanelHelp2.Name = "borderPanelHelp2";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Name = "label5";
            // 
            // linkLabel2
            // 
            resources.ApplyResources(this.linkLabel2, "linkLabel2");
            this.linkLabel2.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel2.LinkColor = System.Drawing.Color.Black;
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.TabStop = true;
            this.linkLabel2.VisitedLinkColor = System.Drawing.Color.Black;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.BackColor = System.Drawing.Color.Transparent;
            this.label12.Name = "label12";
            // 
            // linkLabel4
            // 
            resources.ApplyResources(this.linkLabel4, "linkLabel4");
            this.linkLabel4.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel4.LinkColor = System.Drawing.Color.Black;
            this.linkLabel4.Name = "linkLabel4";
            this.linkLabel4.TabStop = true;
            this.linkLabel4.VisitedLinkColor = System.Drawing.Color.Black;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.BackColor = System.Drawing.Color.Transparent;
            this.label13.Name = "label13";
            // 
            // linkLabel5
            // 
            resources.ApplyResources(this.linkLabel5, "linkLabel5");
            this.linkLabel5.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel5.LinkColor = System.Drawing.Color.Black;
            this.linkLabel5.Name = "linkLabel5";
            this.linkLabel5.TabStop = true;
            this.linkLabel5.VisitedLinkColor = System.Drawing.Color.Black;
            // 
            // pictureBox3
            // 
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.BackColor = System.Drawing.Color.Transparent;
            this.label14.Name = "label14";
            // 
            // linkLabel6
            // 
            resources.ApplyResources(this.linkLabel6, "linkLabel6");
            this.linkLabel6.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel6.LinkColor = System.Drawing.Color.Black;
            this.linkLabel6.Name = "linkLabel6";
            this.linkLabel6.TabStop = true;
            this.linkLabel6.VisitedLinkColor = System.Drawing.Color.Black;
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.BackColor = System.Drawing.Color.Transparent;
            this.label15.Name = "label15";
            // 
            // MailMergeView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.borderPanelHelp1);
            this.Controls.Add(this.borderPanelHelp3);
            this.Controls.Add(this.borderPanelHelp2);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "MailMergeView";
            this.Load += new System.EventHandler(this.MailMergeView_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPageTemplate.ResumeLayout(false);
            this.tabPageTemplate.PerformLayout();
            this.borderPanelHelp1.ResumeLayout(false);
            this.borderPanelHelp1.PerformLayout();
            this.borderPanel3.ResumeLayout(false);
            this.borderPanel3.PerformLayout();
            this.toolStripEditor.ResumeLayout(false);
            this.toolStripEditor.PerformLayout();
            this.borderPanel2.ResumeLayout(false);
            this.borderPanel2.PerformLayout();
            this.tabPageRecipients.ResumeLayout(false);
            this.tabPageRecipients.PerformLayout();
            this.borderPanel4.ResumeLayout(false);
            this.borderPanel4.PerformLayout();
            this.tabPagePreview.ResumeLayout(false);
            this.tabPagePreview.PerformLayout();
            this.borderPanel6.ResumeLayout(false);
            this.borderPanel5.ResumeLayout(false);
            this.borderPanel5.PerformLayout();
            this.borderPanelHelp3.ResumeLayout(false);
            this.borderPanelHelp3.PerformLayout();
            this.borderPanelHelp2.ResumeLayout(false);
            this.borderPanelHelp2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton neuToolStripButton;
        private System.Windows.Forms.ToolStripButton öffnenToolStripButton;
        private System.Windows.Forms.ToolStripButton speichernToolStripButton;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageTemplate;
        private Gartarel.Components.BorderPanel borderPanelHelp1;
        private Gartarel.Components.BorderPanel borderPanel2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.LinkLabel linkLabelSelectSourceType;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox comboBoxSourceType;
        private System.Windows.Forms.Label labelTemplateFileName;
        private System.Windows.Forms.Button buttonOpenSource;
        private System.Windows.Forms.LinkLabel linkLabelGotoRecipients;
        private System.Windows.Forms.PictureBox pictureBox1;
        private Gartarel.Components.BorderPanel borderPanel3;
        private System.Windows.Forms.RichTextBox richTextBoxTemplate;
        private System.Windows.Forms.TabPage tabPageRecipients;
        private System.Windows.Forms.LinkLabel linkLabelOpenFilterFile;
        private Gartarel.Components.BorderPanel borderPanel4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ListView listViewRecipients;
        private System.Windows.Forms.LinkLabel linkLabelPreviewMailing;
        private System.Windows.Forms.TabPage tabPagePreview;
        private Gartarel.Components.BorderPanel borderPanel5;
        private System.Windows.Forms.Label label7;
        private Gartarel.Components.BorderPanel borderPanel6;
        private System.Windows.Forms.RichTextBox richTextBoxPreview;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label labelFirstSelectedRecipients;
        private System.Windows.Forms.Label labelRecipientsCount;
        private System.Windows.Forms.LinkLabel linkLabelPrintNow;
        private System.Windows.Forms.LinkLabel linkLabelSendAsMailNow;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.LinkLabel linkLabelSelectAll;
        private System.Windows.Forms.TextBox textBoxSubject;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ToolStrip toolStripEditor;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonField;
        private System.Windows.Forms.ToolStripMenuItem salutationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dearfirstnamelastnameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dearfirstnameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dearSirOrMadamToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ladiesAndGentlemenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem variableFieldToolStripMenuItem;
        private System.Windows.Forms.ProgressBar progressBarMerging;
        private System.Windows.Forms.Label labelCurrentTask;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.LinkLabel linkLabel3;
        private Gartarel.Components.BorderPanel borderPanelHelp2;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.LinkLabel linkLabel4;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.LinkLabel linkLabel5;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.LinkLabel linkLabel6;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.LinkLabel linkLabelNewContactFilterList;
        private Gartarel.Components.BorderPanel borderPanelHelp3;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.LinkLabel linkLabel8;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.LinkLabel linkLabel9;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.ComboBox comboBoxRecipientFiled;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.LinkLabel linkLabel2;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.LinkLabel linkLabel7;
        private System.Windows.Forms.Label labelFrom;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.ToolStripMenuItem salutationGermanToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sehrGeehrteDamenUndHerrenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sehrGeehrterfirstnamelastnameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem hallofirstnamelastnameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem hallofirstnameToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem automaticOfficialToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem automaticPersonalToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem automaticOfficialToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem automaticPersonalToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
    }
}
