namespace Gartarel.Dialogs
{
    partial class UserEditor
    {
        private System.ComponentModel.IContainer components;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserEditor));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.USERDLG_USERRIGHTS = new System.Windows.Forms.GroupBox();
            this.USERDLG_WRITEALL = new System.Windows.Forms.CheckBox();
            this.USERDLG_READALL = new System.Windows.Forms.CheckBox();
            this.USERDLG_WRITEENABLEDUSERS = new System.Windows.Forms.Label();
            this.USERDLG_READENABLEDUSERS = new System.Windows.Forms.Label();
            this.checkedListBoxRead = new System.Windows.Forms.CheckedListBox();
            this.checkedListBoxWrite = new System.Windows.Forms.CheckedListBox();
            this.USERDLG_DETAILS = new System.Windows.Forms.GroupBox();
            this.buttonBaseColor = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.CHANGE_PWD = new System.Windows.Forms.Button();
            this.textBoxEmail = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.USERDLG_REALNAME = new System.Windows.Forms.Label();
            this.USERDLG_LOGIN = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.textBoxPasswdRepeat = new System.Windows.Forms.TextBox();
            this.USERDLG_PASSWD_REPEAT = new System.Windows.Forms.Label();
            this.textBoxRealName = new System.Windows.Forms.TextBox();
            this.textBoxPasswd = new System.Windows.Forms.TextBox();
            this.USERDLG_PASSWD = new System.Windows.Forms.Label();
            this.texBoxLogin = new System.Windows.Forms.TextBox();
            this.tabPageUpdate = new System.Windows.Forms.TabPage();
            this.buttonCopySettings = new System.Windows.Forms.Button();
            this.buttonUpdate = new System.Windows.Forms.Button();
            this.buttonColor = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.dateTimePickerUntil = new System.Windows.Forms.DateTimePicker();
            this.dateTimePickerFrom = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxTimeType = new System.Windows.Forms.ComboBox();
            this.button2 = new System.Windows.Forms.Button();
            this.listViewTimes = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxDayOfWeek = new System.Windows.Forms.ComboBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.contextMenuStripCopyDays = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.sundayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mondayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tuesdayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wednesdaysToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.thursdayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fridayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saturdayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.USERDLG_USERRIGHTS.SuspendLayout();
            this.USERDLG_DETAILS.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabPageUpdate.SuspendLayout();
            this.contextMenuStripCopyDays.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.AccessibleDescription = null;
            this.tabControl1.AccessibleName = null;
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.BackgroundImage = null;
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPageUpdate);
            this.tabControl1.Font = null;
            this.tabControl1.ImageList = this.imageList1;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.AccessibleDescription = null;
            this.tabPage1.AccessibleName = null;
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.BackColor = System.Drawing.Color.White;
            this.tabPage1.BackgroundImage = null;
            this.tabPage1.Controls.Add(this.USERDLG_USERRIGHTS);
            this.tabPage1.Controls.Add(this.USERDLG_DETAILS);
            this.tabPage1.Font = null;
            this.tabPage1.Name = "tabPage1";
            // 
            // USERDLG_USERRIGHTS
            // 
            this.USERDLG_USERRIGHTS.AccessibleDescription = null;
            this.USERDLG_USERRIGHTS.AccessibleName = null;
            resources.ApplyResources(this.USERDLG_USERRIGHTS, "USERDLG_USERRIGHTS");
            this.USERDLG_USERRIGHTS.BackColor = System.Drawing.Color.White;
            this.USERDLG_USERRIGHTS.BackgroundImage = null;
            this.USERDLG_USERRIGHTS.Controls.Add(this.USERDLG_WRITEALL);
            this.USERDLG_USERRIGHTS.Controls.Add(this.USERDLG_READALL);
            this.USERDLG_USERRIGHTS.Controls.Add(this.USERDLG_WRITEENABLEDUSERS);
            this.USERDLG_USERRIGHTS.Controls.Add(this.USERDLG_READENABLEDUSERS);
            this.USERDLG_USERRIGHTS.Controls.Add(this.checkedListBoxRead);
            this.USERDLG_USERRIGHTS.Controls.Add(this.checkedListBoxWrite);
            this.USERDLG_USERRIGHTS.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.USERDLG_USERRIGHTS.Font = null;
            this.USERDLG_USERRIGHTS.Name = "USERDLG_USERRIGHTS";
            this.USERDLG_USERRIGHTS.TabStop = false;
            // 
            // USERDLG_WRITEALL
            // 
            this.USERDLG_WRITEALL.AccessibleDescription = null;
            this.USERDLG_WRITEALL.AccessibleName = null;
            resources.ApplyResources(this.USERDLG_WRITEALL, "USERDLG_WRITEALL");
            this.USERDLG_WRITEALL.BackgroundImage = null;
            this.USERDLG_WRITEALL.Checked = true;
            this.USERDLG_WRITEALL.CheckState = System.Windows.Forms.CheckState.Checked;
            this.USERDLG_WRITEALL.Font = null;
            this.USERDLG_WRITEALL.Name = "USERDLG_WRITEALL";
            this.USERDLG_WRITEALL.CheckedChanged += new System.EventHandler(this.USERDLG_WRITEALL_CheckedChanged);
            // 
            // USERDLG_READALL
            // 
            this.USERDLG_READALL.AccessibleDescription = null;
            this.USERDLG_READALL.AccessibleName = null;
            resources.ApplyResources(this.USERDLG_READALL, "USERDLG_READALL");
            this.USERDLG_READALL.BackgroundImage = null;
            this.USERDLG_READALL.Checked = true;
            this.USERDLG_READALL.CheckState = System.Windows.Forms.CheckState.Checked;
            this.USERDLG_READALL.Font = null;
            this.USERDLG_READALL.Name = "USERDLG_READALL";
            this.USERDLG_READALL.CheckedChanged += new System.EventHandler(this.USERDLG_READALL_CheckedChanged);
            // 
            // USERDLG_WRITEENABLEDUSERS
            // 
            this.USERDLG_WRITEENABLEDUSERS.AccessibleDescription = null;
            this.USERDLG_WRITEENABLEDUSERS.AccessibleName = null;
            resources.ApplyResources(this.USERDLG_WRITEENABLEDUSERS, "USERDLG_WRITEENABLEDUSERS");
            this.USERDLG_WRITEENABLEDUSERS.Font = null;
            this.USERDLG_WRITEENABLEDUSERS.Name = "USERDLG_WRITEENABLEDUSERS";
            // 
            // USERDLG_READENABLEDUSERS
            // 
            this.USERDLG_READENABLEDUSERS.AccessibleDescription = null;
            this.USERDLG_READENABLEDUSERS.AccessibleName = null;
            resources.ApplyResources(this.USERDLG_READENABLEDUSERS, "USERDLG_READENABLEDUSERS");
            this.USERDLG_READENABLEDUSERS.Font = null;
            this.USERDLG_READENABLEDUSERS.Name = "USERDLG_READENABLEDUSERS";
            // 
            // checkedListBoxRead
            // 
            this.checkedListBoxRead.AccessibleDescription = null;
            this.checkedListBoxRead.AccessibleName = null;
            resources.ApplyResources(this.checkedListBoxRead, "checkedListBoxRead");
            this.checkedListBoxRead.BackgroundImage = null;
            this.checkedListBoxRead.Font = null;
            this.checkedListBoxRead.Name = "checkedListBoxRead";
            this.checkedListBoxRead.Sorted = true;
            // 
            // checkedListBoxWrite
            // 
            this.checkedListBoxWrite.AccessibleDescription = null;
            this.checkedListBoxWrite.AccessibleName = null;
            resources.ApplyResources(this.checkedListBoxWrite, "checkedListBoxWrite");
            this.checkedListBoxWrite.BackgroundImage = null;
            this.checkedListBoxWrite.Font = null;
            this.checkedListBoxWrite.Name = "checkedListBoxWrite";
            this.checkedListBoxWrite.Sorted = true;
            // 
            // USERDLG_DETAILS
            // 
            this.USERDLG_DETAILS.AccessibleDescription = null;
            this.USERDLG_DETAILS.AccessibleName = null;
            resources.ApplyResources(this.USERDLG_DETAILS, "USERDLG_DETAILS");
            this.USERDLG_DETAILS.BackColor = System.Drawing.Color.White;
            this.USERDLG_DETAILS.BackgroundImage = null;
            this.USERDLG_DETAILS.Controls.Add(this.buttonBaseColor);
            this.USERDLG_DETAILS.Controls.Add(this.label5);
            this.USERDLG_DETAILS.Controls.Add(this.CHANGE_PWD);
            this.USERDLG_DETAILS.Controls.Add(this.textBoxEmail);
            this.USERDLG_DETAILS.Controls.Add(this.label1);
            this.USERDLG_DETAILS.Controls.Add(this.USERDLG_REALNAME);
            this.USERDLG_DETAILS.Controls.Add(this.USERDLG_LOGIN);
            this.USERDLG_DETAILS.Controls.Add(this.pictureBox1);
            this.USERDLG_DETAILS.Controls.Add(this.textBoxPasswdRepeat);
            this.USERDLG_DETAILS.Controls.Add(this.USERDLG_PASSWD_REPEAT);
            this.USERDLG_DETAILS.Controls.Add(this.textBoxRealName);
            this.USERDLG_DETAILS.Controls.Add(this.textBoxPasswd);
            this.USERDLG_DETAILS.Controls.Add(this.USERDLG_PASSWD);
            this.USERDLG_DETAILS.Controls.Add(this.texBoxLogin);
            this.USERDLG_DETAILS.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.USERDLG_DETAILS.Font = null;
            this.USERDLG_DETAILS.Name = "USERDLG_DETAILS";
            this.USERDLG_DETAILS.TabStop = false;
            // 
            // buttonBaseColor
            // 
            this.buttonBaseColor.AccessibleDescription = null;
            this.buttonBaseColor.AccessibleName = null;
            resources.ApplyResources(this.buttonBaseColor, "buttonBaseColor");
            this.buttonBaseColor.BackColor = System.Drawing.Color.LightSteelBlue;
            this.buttonBaseColor.BackgroundImage = null;
            this.buttonBaseColor.Font = null;
            this.buttonBaseColor.Name = "buttonBaseColor";
            this.buttonBaseColor.UseVisualStyleBackColor = false;
            this.buttonBaseColor.Click += new System.EventHandler(this.buttonBaseColor_Click);
            // 
            // label5
            // 
            this.label5.AccessibleDescription = null;
            this.label5.AccessibleName = null;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Font = null;
            this.label5.Name = "label5";
            // 
            // CHANGE_PWD
            // 
            this.CHANGE_PWD.AccessibleDescription = null;
            this.CHANGE_PWD.AccessibleName = null;
            resources.ApplyResources(this.CHANGE_PWD, "CHANGE_PWD");
            this.CHANGE_PWD.BackgroundImage = null;
            this.CHANGE_PWD.Font = null;
            this.CHANGE_PWD.Name = "CHANGE_PWD";
            this.CHANGE_PWD.Click += new System.EventHandler(this.CHANGE_PWD_Click);
            // 
            // textBoxEmail
            // 
            this.textBoxEmail.AccessibleDescription = null;
            this.textBoxEmail.AccessibleName = null;
            resources.ApplyResources(this.textBoxEmail, "textBoxEmail");
            this.textBoxEmail.BackgroundImage = null;
            this.textBoxEmail.Font = null;
            this.textBoxEmail.Name = "textBoxEmail";
            this.textBoxEmail.TextChanged += new System.EventHandler(this.textBoxEmail_TextChanged);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // USERDLG_REALNAME
            // 
            this.USERDLG_REALNAME.AccessibleDescription = null;
            this.USERDLG_REALNAME.AccessibleName = null;
            resources.ApplyResources(this.USERDLG_REALNAME, "USERDLG_REALNAME");
            this.USERDLG_REALNAME.Font = null;
            this.USERDLG_REALNAME.Name = "USERDLG_REALNAME";
            // 
            // USERDLG_LOGIN
            // 
            this.USERDLG_LOGIN.AccessibleDescription = null;
            this.USERDLG_LOGIN.AccessibleName = null;
            resources.ApplyResources(this.USERDLG_LOGIN, "USERDLG_LOGIN");
            this.USERDLG_LOGIN.Font = null;
            this.USERDLG_LOGIN.Name = "USERDLG_LOGIN";
            // 
            // pictureBox1
            // 
            this.pictureBox1.AccessibleDescription = null;
            this.pictureBox1.AccessibleName = null;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackgroundImage = null;
            this.pictureBox1.Font = null;
            this.pictureBox1.ImageLocation = null;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // textBoxPasswdRepeat
            // 
            this.textBoxPasswdRepeat.AccessibleDescription = null;
            this.textBoxPasswdRepeat.AccessibleName = null;
            resources.ApplyResources(this.textBoxPasswdRepeat, "textBoxPasswdRepeat");
            this.textBoxPasswdRepeat.BackgroundImage = null;
            this.textBoxPasswdRepeat.Font = null;
            this.textBoxPasswdRepeat.Name = "textBoxPasswdRepeat";
            this.textBoxPasswdRepeat.TextChanged += new System.EventHandler(this.textBoxPasswdRepeat_TextChanged);
            // 
            // USERDLG_PASSWD_REPEAT
            // 
            this.USERDLG_PASSWD_REPEAT.AccessibleDescription = null;
            this.USERDLG_PASSWD_REPEAT.AccessibleName = null;
            resources.ApplyResources(this.USERDLG_PASSWD_REPEAT, "USERDLG_PASSWD_REPEAT");
            this.USERDLG_PASSWD_REPEAT.Font = null;
            this.USERDLG_PASSWD_REPEAT.Name = "USERDLG_PASSWD_REPEAT";
            // 
            // textBoxRealName
            // 
            this.textBoxRealName.AccessibleDescription = null;
            this.textBoxRealName.AccessibleName = null;
            resources.ApplyResources(this.textBoxRealName, "textBoxRealName");
            this.textBoxRealName.BackgroundImage = null;
            this.textBoxRealName.Font = null;
            this.textBoxRealName.Name = "textBoxRealName";
            this.textBoxRealName.TextChanged += new System.EventHandler(this.textBoxRealName_TextChanged);
            // 
            // textBoxPasswd
            // 
            this.textBoxPasswd.AccessibleDescription = null;
            this.textBoxPasswd.AccessibleName = null;
            resources.ApplyResources(this.textBoxPasswd, "textBoxPasswd");
            this.textBoxPasswd.BackgroundImage = null;
            this.textBoxPasswd.Font = null;
            this.textBoxPasswd.Name = "textBoxPasswd";
            this.textBoxPasswd.TextChanged += new System.EventHandler(this.textBoxPasswd_TextChanged);
            // 
            // USERDLG_PASSWD
            // 
            this.USERDLG_PASSWD.AccessibleDescription = null;
            this.USERDLG_PASSWD.AccessibleName = null;
            resources.ApplyResources(this.USERDLG_PASSWD, "USERDLG_PASSWD");
            this.USERDLG_PASSWD.Font = null;
            this.USERDLG_PASSWD.Name = "USERDLG_PASSWD";
            // 
            // texBoxLogin
            // 
            this.texBoxLogin.AccessibleDescription = null;
            this.texBoxLogin.AccessibleName = null;
            resources.ApplyResources(this.texBoxLogin, "texBoxLogin");
            this.texBoxLogin.BackgroundImage = null;
            this.texBoxLogin.Font = null;
            this.texBoxLogin.Name = "texBoxLogin";
            this.texBoxLogin.TextChanged += new System.EventHandler(this.texBoxLogin_TextChanged);
            // 
            // tabPageUpdate
            // 
            this.tabPageUpdate.AccessibleDescription = null;
            this.tabPageUpdate.AccessibleName = null;
            resources.ApplyResources(this.tabPageUpdate, "tabPageUpdate");
            this.tabPageUpdate.BackgroundImage = null;
            this.tabPageUpdate.Controls.Add(this.buttonCopySettings);
            this.tabPageUpdate.Controls.Add(this.buttonUpdate);
            this.tabPageUpdate.Controls.Add(this.buttonColor);
            this.tabPageUpdate.Controls.Add(this.label4);
            this.tabPageUpdate.Controls.Add(this.dateTimePickerUntil);
            this.tabPageUpdate.Controls.Add(this.dateTimePickerFrom);
            this.tabPageUpdate.Controls.Add(this.label3);
            this.tabPageUpdate.Controls.Add(this.comboBoxTimeType);
            this.tabPageUpdate.Controls.Add(this.button2);
            this.tabPageUpdate.Controls.Add(this.listViewTimes);
            this.tabPageUpdate.Controls.Add(this.label2);
            this.tabPageUpdate.Controls.Add(this.comboBoxDayOfWeek);
            this.tabPageUpdate.Font = null;
            this.tabPageUpdate.Name = "tabPageUpdate";
            this.tabPageUpdate.UseVisualStyleBackColor = true;
            // 
            // buttonCopySettings
            // 
            this.buttonCopySettings.AccessibleDescription = null;
            this.buttonCopySettings.AccessibleName = null;
            resources.ApplyResources(this.buttonCopySettings, "buttonCopySettings");
            this.buttonCopySettings.BackgroundImage = null;
            this.buttonCopySettings.Font = null;
            this.buttonCopySettings.Name = "buttonCopySettings";
            this.buttonCopySettings.UseVisualStyleBackColor = true;
            this.buttonCopySettings.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // buttonUpdate
            // 
            this.buttonUpdate.AccessibleDescription = null;
            this.buttonUpdate.AccessibleName = null;
            resources.ApplyResources(this.buttonUpdate, "buttonUpdate");
            this.buttonUpdate.BackgroundImage = null;
            this.buttonUpdate.Font = null;
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.UseVisualStyleBackColor = true;
            this.buttonUpdate.Click += new System.EventHandler(this.button3_Click);
            // 
            // buttonColor
            // 
            this.buttonColor.AccessibleDescription = null;
            this.buttonColor.AccessibleName = null;
            resources.ApplyResources(this.buttonColor, "buttonColor");
            this.buttonColor.BackColor = System.Drawing.Color.Honeydew;
            this.buttonColor.BackgroundImage = null;
            this.buttonColor.Font = null;
            this.buttonColor.Name = "buttonColor";
            this.buttonColor.UseVisualStyleBackColor = false;
            this.buttonColor.Click += new System.EventHandler(this.buttonColor_Click);
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Font = null;
            this.label4.Name = "label4";
            // 
            // dateTimePickerUntil
            // 
            this.dateTimePickerUntil.AccessibleDescription = null;
            this.dateTimePickerUntil.AccessibleName = null;
            resources.ApplyResources(this.dateTimePickerUntil, "dateTimePickerUntil");
            this.dateTimePickerUntil.BackgroundImage = null;
            this.dateTimePickerUntil.CalendarFont = null;
            this.dateTimePickerUntil.Font = null;
            this.dateTimePickerUntil.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dateTimePickerUntil.Name = "dateTimePickerUntil";
            this.dateTimePickerUntil.ShowUpDown = true;
            this.dateTimePickerUntil.Value = new System.DateTime(2007, 1, 15, 12, 59, 0, 0);
            // 
            // dateTimePickerFrom
            // 
            this.dateTimePickerFrom.AccessibleDescription = null;
            this.dateTimePickerFrom.AccessibleName = null;
            resources.ApplyResources(this.dateTimePickerFrom, "dateTimePickerFrom");
            this.dateTimePickerFrom.BackgroundImage = null;
            this.dateTimePickerFrom.CalendarFont = null;
            this.dateTimePickerFrom.Font = null;
            this.dateTimePickerFrom.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dateTimePickerFrom.Name = "dateTimePickerFrom";
            this.dateTimePickerFrom.ShowUpDown = true;
            this.dateTimePickerFrom.Value = new System.DateTime(2007, 1, 15, 8, 0, 0, 0);
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Font = null;
            this.label3.Name = "label3";
            // 
            // comboBoxTimeType
            // 
            this.comboBoxTimeType.AccessibleDescription = null;
            this.comboBoxTimeType.AccessibleName = null;
            resources.ApplyResources(this.comboBoxTimeType, "comboBoxTimeType");
            this.comboBoxTimeType.BackgroundImage = null;
            this.comboBoxTimeType.Font = null;
            this.comboBoxTimeType.FormattingEnabled = true;
            this.comboBoxTimeType.Items.AddRange(new object[] {
            resources.GetString("comboBoxTimeType.Items"),
            resources.GetString("comboBoxTimeType.Items1")});
            this.comboBoxTimeType.Name = "comboBoxTimeType";
            // 
            // button2
            // 
            this.button2.AccessibleDescription = null;
            this.button2.AccessibleName = null;
            resources.ApplyResources(this.button2, "button2");
            this.button2.BackgroundImage = null;
            this.button2.Font = null;
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // listViewTimes
            // 
            this.listViewTimes.AccessibleDescription = null;
            this.listViewTimes.AccessibleName = null;
            resources.ApplyResources(this.listViewTimes, "listViewTimes");
            this.listViewTimes.BackgroundImage = null;
            this.listViewTimes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.listViewTimes.Font = null;
            this.listViewTimes.FullRowSelect = true;
            this.listViewTimes.GridLines = true;
            this.listViewTimes.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewTimes.HideSelection = false;
            this.listViewTimes.MultiSelect = false;
            this.listViewTimes.Name = "listViewTimes";
            this.listViewTimes.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewTimes.UseCompatibleStateImageBehavior = false;
            this.listViewTimes.View = System.Windows.Forms.View.Details;
            this.listViewTimes.SelectedIndexChanged += new System.EventHandler(this.listViewTimes_SelectedIndexChanged);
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
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // comboBoxDayOfWeek
            // 
            this.comboBoxDayOfWeek.AccessibleDescription = null;
            this.comboBoxDayOfWeek.AccessibleName = null;
            resources.ApplyResources(this.comboBoxDayOfWeek, "comboBoxDayOfWeek");
            this.comboBoxDayOfWeek.BackgroundImage = null;
            this.comboBoxDayOfWeek.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDayOfWeek.Font = null;
            this.comboBoxDayOfWeek.FormattingEnabled = true;
            this.comboBoxDayOfWeek.Items.AddRange(new object[] {
            resources.GetString("comboBoxDayOfWeek.Items"),
            resources.GetString("comboBoxDayOfWeek.Items1"),
            resources.GetString("comboBoxDayOfWeek.Items2"),
            resources.GetString("comboBoxDayOfWeek.Items3"),
            resources.GetString("comboBoxDayOfWeek.Items4"),
            resources.GetString("comboBoxDayOfWeek.Items5"),
            resources.GetString("comboBoxDayOfWeek.Items6")});
            this.comboBoxDayOfWeek.Name = "comboBoxDayOfWeek";
            this.comboBoxDayOfWeek.SelectedIndexChanged += new System.EventHandler(this.comboBoxDayOfWeek_SelectedIndexChanged);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "user_online_16_hot.png");
            this.imageList1.Images.SetKeyName(1, "today_16_hot.png");
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleDescription = null;
            this.buttonCancel.AccessibleName = null;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackgroundImage = null;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Font = null;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            this.buttonOk.AccessibleDescription = null;
            this.buttonOk.AccessibleName = null;
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.BackgroundImage = null;
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Font = null;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // contextMenuStripCopyDays
            // 
            this.contextMenuStripCopyDays.AccessibleDescription = null;
            this.contextMenuStripCopyDays.AccessibleName = null;
            resources.ApplyResources(this.contextMenuStripCopyDays, "contextMenuStripCopyDays");
            this.contextMenuStripCopyDays.BackgroundImage = null;
            this.contextMenuStripCopyDays.Font = null;
            this.contextMenuStripCopyDays.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sundayToolStripMenuItem,
            this.mondayToolStripMenuItem,
            this.tuesdayToolStripMenuItem,
            this.wednesdaysToolStripMenuItem,
            this.thursdayToolStripMenuItem,
            this.fridayToolStripMenuItem,
            this.saturdayToolStripMenuItem});
            this.contextMenuStripCopyDays.Name = "contextMenuStripCopyDays";
            // 
            // sundayToolStripMenuItem
            // 
            this.sundayToolStripMenuItem.AccessibleDescription = null;
            this.sundayToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.sundayToolStripMenuItem, "sundayToolStripMenuItem");
            this.sundayToolStripMenuItem.BackgroundImage = null;
            this.sundayToolStripMenuItem.Name = "sundayToolStripMenuItem";
            this.sundayToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.sundayToolStripMenuItem.Click += new System.EventHandler(this.sundayToolStripMenuItem_Click);
            // 
            // mondayToolStripMenuItem
            // 
            this.mondayToolStripMenuItem.AccessibleDescription = null;
            this.mondayToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.mondayToolStripMenuItem, "mondayToolStripMenuItem");
            this.mondayToolStripMenuItem.BackgroundImage = null;
            this.mondayToolStripMenuItem.Name = "mondayToolStripMenuItem";
            this.mondayToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.mondayToolStripMenuItem.Click += new System.EventHandler(this.mondayToolStripMenuItem_Click);
            // 
            // tuesdayToolStripMenuItem
            // 
            this.tuesdayToolStripMenuItem.AccessibleDescription = null;
            this.tuesdayToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.tuesdayToolStripMenuItem, "tuesdayToolStripMenuItem");
            this.tuesdayToolStripMenuItem.BackgroundImage = null;
            this.tuesdayToolStripMenuItem.Name = "tuesdayToolStripMenuItem";
            this.tuesdayToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.tuesdayToolStripMenuItem.Click += new System.EventHandler(this.tuesdayToolStripMenuItem_Click);
            // 
            // wednesdaysToolStripMenuItem
            // 
            this.wednesdaysToolStripMenuItem.AccessibleDescription = null;
            this.wednesdaysToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.wednesdaysToolStripMenuItem, "wednesdaysToolStripMenuItem");
            this.wednesdaysToolStripMenuItem.BackgroundImage = null;
            this.wednesdaysToolStripMenuItem.Name = "wednesdaysToolStripMenuItem";
            this.wednesdaysToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.wednesdaysToolStripMenuItem.Click += new System.EventHandler(this.wednesdaysToolStripMenuItem_Click);
            // 
            // thursdayToolStripMenuItem
            // 
            this.thursdayToolStripMenuItem.AccessibleDescription = null;
            this.thursdayToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.thursdayToolStripMenuItem, "thursdayToolStripMenuItem");
            this.thursdayToolStripMenuItem.BackgroundImage = null;
            this.thursdayToolStripMenuItem.Name = "thursdayToolStripMenuItem";
            this.thursdayToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.thursdayToolStripMenuItem.Click += new System.EventHandler(this.thursdayToolStripMenuItem_Click);
            // 
            // fridayToolStripMenuItem
            // 
            this.fridayToolStripMenuItem.AccessibleDescription = null;
            this.fridayToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.fridayToolStripMenuItem, "fridayToolStripMenuItem");
            this.fridayToolStripMenuItem.BackgroundImage = null;
            this.fridayToolStripMenuItem.Name = "fridayToolStripMenuItem";
            this.fridayToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.fridayToolStripMenuItem.Click += new System.EventHandler(this.fridayToolStripMenuItem_Click);
            // 
            // saturdayToolStripMenuItem
            // 
            this.saturdayToolStripMenuItem.AccessibleDescription = null;
            this.saturdayToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.saturdayToolStripMenuItem, "saturdayToolStripMenuItem");
            this.saturdayToolStripMenuItem.BackgroundImage = null;
            this.saturdayToolStripMenuItem.Name = "saturdayToolStripMenuItem";
            this.saturdayToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.saturdayToolStripMenuItem.Click += new System.EventHandler(this.saturdayToolStripMenuItem_Click);
            // 
            // UserEditor
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.BackgroundImage = null;
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.tabControl1);
            this.Font = null;
            this.Name = "UserEditor";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.UserEditor_KeyDown);
            this.Load += new System.EventHandler(this.UserEditor_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.USERDLG_USERRIGHTS.ResumeLayout(false);
            this.USERDLG_USERRIGHTS.PerformLayout();
            this.USERDLG_DETAILS.ResumeLayout(false);
            this.USERDLG_DETAILS.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabPageUpdate.ResumeLayout(false);
            this.tabPageUpdate.PerformLayout();
            this.contextMenuStripCopyDays.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPageUpdate;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.GroupBox USERDLG_DETAILS;
        private System.Windows.Forms.Button CHANGE_PWD;
        private System.Windows.Forms.TextBox textBoxEmail;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label USERDLG_REALNAME;
        private System.Windows.Forms.Label USERDLG_LOGIN;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TextBox textBoxPasswdRepeat;
        private System.Windows.Forms.Label USERDLG_PASSWD_REPEAT;
        private System.Windows.Forms.TextBox textBoxRealName;
        private System.Windows.Forms.TextBox textBoxPasswd;
        private System.Windows.Forms.Label USERDLG_PASSWD;
        private System.Windows.Forms.TextBox texBoxLogin;
        private System.Windows.Forms.GroupBox USERDLG_USERRIGHTS;
        private System.Windows.Forms.CheckBox USERDLG_WRITEALL;
        private System.Windows.Forms.CheckBox USERDLG_READALL;
        private System.Windows.Forms.Label USERDLG_WRITEENABLEDUSERS;
        private System.Windows.Forms.Label USERDLG_READENABLEDUSERS;
        private System.Windows.Forms.CheckedListBox checkedListBoxRead;
        private System.Windows.Forms.CheckedListBox checkedListBoxWrite;
        private System.Windows.Forms.ListView listViewTimes;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxDayOfWeek;
        private System.Windows.Forms.ComboBox comboBoxTimeType;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.DateTimePicker dateTimePickerFrom;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DateTimePicker dateTimePickerUntil;
        private System.Windows.Forms.Button buttonColor;
        private System.Windows.Forms.Button buttonUpdate;
        private System.Windows.Forms.Button buttonCopySettings;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripCopyDays;
        private System.Windows.Forms.ToolStripMenuItem sundayToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mondayToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tuesdayToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wednesdaysToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem thursdayToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fridayToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saturdayToolStripMenuItem;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button buttonBaseColor;
    }
}
