using EvbeBex;
using EvbeBex.ModelClasses;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Gartarel.Components;

namespace Gartarel.Views
{
    public class TodoView : DevComponents.DotNetBar.Office2007Form
    {

        private System.ComponentModel.IContainer components;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private Button buttonOk;
        private Button buttonCancel;
        private Button buttonApply;
        private CategorieComboBox comboBoxCategorie;
        private TextBox textBoxLocation;
        private Label label7;
        private ComboBox comboBoxReminderType;
        private TextBox textBoxReminderValue;
        private CheckBox checkBoxReminder;
        private CheckBox checkBoxPrivate;
        private Label label5;
        private TextBox textBoxText;
        private TextBox textBoxSubject;
        private Label label4;
        private Label label3;
        private ComboBox comboBoxDeadline;
        private Label label2;
        private DateTimePicker dateTimePickerDeadline;
        private CheckBox checkBoxDone;
        private Label label1;
        private ComboBox comboBoxPriority;
        private CheckedListBox checkedListBoxParticipatingUsers;
        private Label label11;
        private CheckBox checkBoxAskForEmailNotification;
        private PictureBox pictureBox1;
        private Label labelCreationTime;
        private Label labelChangeUser;
        private Label labelChangeTime;
        private Label label15;
        private Label labelCreationUser;
        private Label label12;


        /// <summary>
        /// The container is disposed only on an explicit Dispose, when disposing is true. The null
        /// check is needed because nothing here assigns components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Texts, layout and list items come from the form's resources. Two of these lists are read
        /// by position or parsed elsewhere: RemindTime treats reminder types 0, 1 and 2 as minutes,
        /// hours and days, and the Priority getter parses the priority text with int.Parse. Leaving
        /// the reminder value box or the deadline combo runs the CheckForErrors(object, EventArgs)
        /// adapter.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Gartarel.Views.TodoView));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxPriority = new System.Windows.Forms.ComboBox();
            this.checkBoxDone = new System.Windows.Forms.CheckBox();
            this.comboBoxCategorie = new Gartarel.Components.CategorieComboBox();
            this.textBoxLocation = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.comboBoxReminderType = new System.Windows.Forms.ComboBox();
            this.textBoxReminderValue = new System.Windows.Forms.TextBox();
            this.checkBoxReminder = new System.Windows.Forms.CheckBox();
            this.checkBoxPrivate = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxText = new System.Windows.Forms.TextBox();
            this.textBoxSubject = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxDeadline = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.dateTimePickerDeadline = new System.Windows.Forms.DateTimePicker();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.labelCreationTime = new System.Windows.Forms.Label();
            this.labelChangeUser = new System.Windows.Forms.Label();
            this.labelChangeTime = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.labelCreationUser = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.checkBoxAskForEmailNotification = new System.Windows.Forms.CheckBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.checkedListBoxParticipatingUsers = new System.Windows.Forms.CheckedListBox();
            this.label11 = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonApply = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.AccessibleDescription = null;
            this.tabControl1.AccessibleName = null;
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.BackgroundImage = null;
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Font = null;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.AccessibleDescription = null;
            this.tabPage1.AccessibleName = null;
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.BackgroundImage = null;
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.comboBoxPriority);
            this.tabPage1.Controls.Add(this.checkBoxDone);
            this.tabPage1.Controls.Add(this.comboBoxCategorie);
            this.tabPage1.Controls.Add(this.textBoxLocation);
            this.tabPage1.Controls.Add(this.label7);
            this.tabPage1.Controls.Add(this.comboBoxReminderType);
            this.tabPage1.Controls.Add(this.textBoxReminderValue);
            this.tabPage1.Controls.Add(this.checkBoxReminder);
            this.tabPage1.Controls.Add(this.checkBoxPrivate);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this.textBoxText);
            this.tabPage1.Controls.Add(this.textBoxSubject);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.comboBoxDeadline);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.dateTimePickerDeadline);
            this.tabPage1.Font = null;
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // comboBoxPriority
            // 
            this.comboBoxPriority.AccessibleDescription = null;
            this.comboBoxPriority.AccessibleName = null;
            resources.ApplyResources(this.comboBoxPriority, "comboBoxPriority");
            this.comboBoxPriority.BackgroundImage = null;
            this.comboBoxPriority.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPriority.Font = null;
            this.comboBoxPriority.FormattingEnabled = true;
            this.comboBoxPriority.Items.AddRange(new object[] {
            resources.GetString("comboBoxPriority.Items"),
            resources.GetString("comboBoxPriority.Items1"),
            resources.GetString("comboBoxPriority.Items2"),
            resources.GetString("comboBoxPriority.Items3"),
            resources.GetString("comboBoxPriority.Items4"),
            resources.GetString("comboBoxPriority.Items5"),
            resources.GetString("comboBoxPriority.Items6"),
            resources.GetString("comboBoxPriority.Items7"),
            resources.GetString("comboBoxPriority.Items8"),
            resources.GetString("comboBoxPriority.Items9"),
            resources.GetString("comboBoxPriority.Items10")});
            this.comboBoxPriority.Name = "comboBoxPriority";
            this.comboBoxPriority.SelectedIndexChanged += new System.EventHandler(this.comboBoxPriority_SelectedIndexChanged);
            // 
            // checkBoxDone
            // 
            this.checkBoxDone.AccessibleDescription = null;
            this.checkBoxDone.AccessibleName = null;
            resources.ApplyResources(this.checkBoxDone, "checkBoxDone");
            this.checkBoxDone.BackgroundImage = null;
            this.checkBoxDone.Font = null;
            this.checkBoxDone.Name = "checkBoxDone";
            this.checkBoxDone.UseVisualStyleBackColor = true;
            this.checkBoxDone.CheckedChanged += new System.EventHandler(this.checkBoxDone_CheckedChanged);
            // 
            // comboBoxCategorie
            // 
            this.comboBoxCategorie.AccessibleDescription = null;
            this.comboBoxCategorie.AccessibleName = null;
            resources.ApplyResources(this.comboBoxCategorie, "comboBoxCategorie");
            this.comboBoxCategorie.BackgroundImage = null;
            this.comboBoxCategorie.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.comboBoxCategorie.DropDownHeight = 300;
            this.comboBoxCategorie.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCategorie.DropDownWidth = 114;
            this.comboBoxCategorie.Font = null;
            this.comboBoxCategorie.FormattingEnabled = true;
            this.comboBoxCategorie.Name = "comboBoxCategorie";
            this.comboBoxCategorie.SelectedIndexChanged += new System.EventHandler(this.comboBoxCategorie_SelectedIndexChanged);
            // 
            // textBoxLocation
            // 
            this.textBoxLocation.AccessibleDescription = null;
            this.textBoxLocation.AccessibleName = null;
            resources.ApplyResources(this.textBoxLocation, "textBoxLocation");
            this.textBoxLocation.BackgroundImage = null;
            this.textBoxLocation.Font = null;
            this.textBoxLocation.Name = "textBoxLocation";
            this.textBoxLocation.TextChanged += new System.EventHandler(this.textBoxLocation_TextChanged);
            // 
            // label7
            // 
            this.label7.AccessibleDescription = null;
            this.label7.AccessibleName = null;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Font = null;
            this.label7.Name = "label7";
            // 
            // comboBoxReminderType
            // 
            this.comboBoxReminderType.AccessibleDescription = null;
            this.comboBoxReminderType.AccessibleName = null;
            resources.ApplyResources(this.comboBoxReminderType, "comboBoxReminderType");
            this.comboBoxReminderType.BackgroundImage = null;
            this.comboBoxReminderType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxReminderType.Font = null;
            this.comboBoxReminderType.FormattingEnabled = true;
            this.comboBoxReminderType.Items.AddRange(new object[] {
            resources.GetString("comboBoxReminderType.Items"),
            resources.GetString("comboBoxReminderType.Items1"),
            resources.GetString("comboBoxReminderType.Items2")});
            this.comboBoxReminderType.Name = "comboBoxReminderType";
            this.comboBoxReminderType.SelectedIndexChanged += new System.EventHandler(this.comboBoxReminderType_SelectedIndexChanged);
            // 
            // textBoxReminderValue
            // 
            this.textBoxReminderValue.AccessibleDescription = null;
            this.textBoxReminderValue.AccessibleName = null;
            resources.ApplyResources(this.textBoxReminderValue, "textBoxReminderValue");
            this.textBoxReminderValue.BackgroundImage = null;
            this.textBoxReminderValue.Font = null;
            this.textBoxReminderValue.Name = "textBoxReminderValue";
            this.textBoxReminderValue.Leave += new System.EventHandler(this.CheckForErrors);
            this.textBoxReminderValue.TextChanged += new System.EventHandler(this.textBoxReminderValue_TextChanged);
            // 
            // checkBoxReminder
            // 
            this.checkBoxReminder.AccessibleDescription = null;
            this.checkBoxReminder.AccessibleName = null;
            resources.ApplyResources(this.checkBoxReminder, "checkBoxReminder");
            this.checkBoxReminder.BackgroundImage = null;
            this.checkBoxReminder.Font = null;
            this.checkBoxReminder.Name = "checkBoxReminder";
            this.checkBoxReminder.UseVisualStyleBackColor = true;
            this.checkBoxReminder.CheckedChanged += new System.EventHandler(this.checkBoxReminder_CheckedChanged);
            // 
            // checkBoxPrivate
            // 
            this.checkBoxPrivate.AccessibleDescription = null;
            this.checkBoxPrivate.AccessibleName = null;
            resources.ApplyResources(this.checkBoxPrivate, "checkBoxPrivate");
            this.checkBoxPrivate.BackgroundImage = null;
            this.checkBoxPrivate.Font = null;
            this.checkBoxPrivate.Name = "checkBoxPrivate";
            this.checkBoxPrivate.UseVisualStyleBackColor = true;
            this.checkBoxPrivate.CheckedChanged += new System.EventHandler(this.checkBoxPrivate_CheckedChanged);
            // 
            // label5
            // 
            this.label5.AccessibleDescription = null;
            this.label5.AccessibleName = null;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Font = null;
            this.label5.Name = "label5";
            // 
            // textBoxText
            // 
            this.textBoxText.AccessibleDescription = null;
            this.textBoxText.AccessibleName = null;
            resources.ApplyResources(this.textBoxText, "textBoxText");
            this.textBoxText.BackgroundImage = null;
            this.textBoxText.Font = null;
            this.textBoxText.Name = "textBoxText";
            this.textBoxText.TextChanged += new System.EventHandler(this.textBoxText_TextChanged);
            // 
            // textBoxSubject
            // 
            this.textBoxSubject.AccessibleDescription = null;
            this.textBoxSubject.AccessibleName = null;
            resources.ApplyResources(this.textBoxSubject, "textBoxSubject");
            this.textBoxSubject.BackgroundImage = null;
            this.textBoxSubject.Font = null;
            this.textBoxSubject.Name = "textBoxSubject";
            this.textBoxSubject.TextChanged += new System.EventHandler(this.textBoxSubject_TextChanged);
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Font = null;
            this.label4.Name = "label4";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Font = null;
            this.label3.Name = "label3";
            // 
            // comboBoxDeadline
            // 
            this.comboBoxDeadline.AccessibleDescription = null;
            this.comboBoxDeadline.AccessibleName = null;
            resources.ApplyResources(this.comboBoxDeadline, "comboBoxDeadline");
            this.comboBoxDeadline.BackgroundImage = null;
            this.comboBoxDeadline.Font = null;
            this.comboBoxDeadline.FormattingEnabled = true;
            this.comboBoxDeadline.Name = "comboBoxDeadline";
            this.comboBoxDeadline.Leave += new System.EventHandler(this.CheckForErrors);
            this.comboBoxDeadline.SelectedIndexChanged += new System.EventHandler(this.comboBoxDeadline_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // dateTimePickerDeadline
            // 
            this.dateTimePickerDeadline.AccessibleDescription = null;
            this.dateTimePickerDeadline.AccessibleName = null;
            resources.ApplyResources(this.dateTimePickerDeadline, "dateTimePickerDeadline");
            this.dateTimePickerDeadline.BackgroundImage = null;
            this.dateTimePickerDeadline.CalendarFont = null;
            this.dateTimePickerDeadline.CustomFormat = null;
            this.dateTimePickerDeadline.Font = null;
            this.dateTimePickerDeadline.Name = "dateTimePickerDeadline";
            this.dateTimePickerDeadline.ValueChanged += new System.EventHandler(this.dateTimePickerDeadline_ValueChanged);
            // 
            // tabPage2
            // 
            this.tabPage2.AccessibleDescription = null;
            this.tabPage2.AccessibleName = null;
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.BackgroundImage = null;
            this.tabPage2.Controls.Add(this.labelCreationTime);
            this.tabPage2.Controls.Add(this.labelChangeUser);
            this.tabPage2.Controls.Add(this.labelChangeTime);
            this.tabPage2.Controls.Add(this.label15);
            this.tabPage2.Controls.Add(this.labelCreationUser);
            this.tabPage2.Controls.Add(this.label12);
            this.tabPage2.Controls.Add(this.checkBoxAskForEmailNotification);
            this.tabPage2.Controls.Add(this.pictureBox1);
            this.tabPage2.Controls.Add(this.checkedListBoxParticipatingUsers);
            this.tabPage2.Controls.Add(this.label11);
            this.tabPage2.Font = null;
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // labelCreationTime
            // 
            this.labelCreationTime.AccessibleDescription = null;
            this.labelCreationTime.AccessibleName = null;
            resources.ApplyResources(this.labelCreationTime, "labelCreationTime");
            this.labelCreationTime.ForeColor = System.Drawing.Color.Navy;
            this.labelCreationTime.Name = "labelCreationTime";
            // 
            // labelChangeUser
            // 
            this.labelChangeUser.AccessibleDescription = null;
            this.labelChangeUser.AccessibleName = null;
            resources.ApplyResources(this.labelChangeUser, "labelChangeUser");
            this.labelChangeUser.ForeColor = System.Drawing.Color.Navy;
            this.labelChangeUser.Name = "labelChangeUser";
            // 
            // labelChangeTime
            // 
            this.labelChangeTime.AccessibleDescription = null;
            this.labelChangeTime.AccessibleName = null;
            resources.ApplyResources(this.labelChangeTime, "labelChangeTime");
            this.labelChangeTime.ForeColor = System.Drawing.Color.Navy;
            this.labelChangeTime.Name = "labelChangeTime";
            // 
            // label15
            // 
            this.label15.AccessibleDescription = null;
            this.label15.AccessibleName = null;
            resources.ApplyResources(this.label15, "label15");
            this.label15.ForeColor = System.Drawing.Color.Black;
            this.label15.Name = "label15";
            // 
            // labelCreationUser
            // 
            this.labelCreationUser.AccessibleDescription = null;
            this.labelCreationUser.AccessibleName = null;
            resources.ApplyResources(this.labelCreationUser, "labelCreationUser");
            this.labelCreationUser.ForeColor = System.Drawing.Color.Navy;
            this.labelCreationUser.Name = "labelCreationUser";
            // 
            // label12
            // 
            this.label12.AccessibleDescription = null;
            this.label12.AccessibleName = null;
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // checkBoxAskForEmailNotification
            // 
            this.checkBoxAskForEmailNotification.AccessibleDescription = null;
            this.checkBoxAskForEmailNotification.AccessibleName = null;
            resources.ApplyResources(this.checkBoxAskForEmailNotification, "checkBoxAskForEmailNotification");
            this.checkBoxAskForEmailNotification.BackgroundImage = null;
            this.checkBoxAskForEmailNotification.Font = null;
            this.checkBoxAskForEmailNotification.Name = "checkBoxAskForEmailNotification";
            this.checkBoxAskForEmailNotification.UseVisualStyleBackColor = true;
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
            // checkedListBoxParticipatingUsers
            // 
            this.checkedListBoxParticipatingUsers.AccessibleDescription = null;
            this.checkedListBoxParticipatingUsers.AccessibleName = null;
            resources.ApplyResources(this.checkedListBoxParticipatingUsers, "checkedListBoxParticipatingUsers");
            this.checkedListBoxParticipatingUsers.BackgroundImage = null;
            this.checkedListBoxParticipatingUsers.CheckOnClick = true;
            this.checkedListBoxParticipatingUsers.Font = null;
            this.checkedListBoxParticipatingUsers.FormattingEnabled = true;
            this.checkedListBoxParticipatingUsers.Name = "checkedListBoxParticipatingUsers";
            this.checkedListBoxParticipatingUsers.Sorted = true;
            this.checkedListBoxParticipatingUsers.SelectedIndexChanged += new System.EventHandler(this.checkedListBoxParticipatingUsers_SelectedIndexChanged);
            // 
            // label11
            // 
            this.label11.AccessibleDescription = null;
            this.label11.AccessibleName = null;
            resources.ApplyResources(this.label11, "label11");
            this.label11.Font = null;
            this.label11.Name = "label11";
            // 
            // buttonOk
            // 
            this.buttonOk.AccessibleDescription = null;
            this.buttonOk.AccessibleName = null;
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.BackgroundImage = null;
            this.buttonOk.Font = null;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleDescription = null;
            this.buttonCancel.AccessibleName = null;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackgroundImage = null;
            this.buttonCancel.Font = null;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonApply
            // 
            this.buttonApply.AccessibleDescription = null;
            this.buttonApply.AccessibleName = null;
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.buttonApply.BackgroundImage = null;
            this.buttonApply.Font = null;
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // TodoView
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.tabControl1);
            this.Font = null;
            this.Name = "TodoView";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.TodoView_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        private EvbeBex.ModelClasses.Model model;
        private string todoId;
        private string userId;

        /// <summary>
        /// The delegate receives the dialog itself, so the handler can read the edited values
        /// through the public properties.
        /// </summary>
        public delegate void ApplyChangesClickedDelegate(string userId, string todoId, TodoView dialog);
        private ApplyChangesClickedDelegate applyChangesClicked;

        public delegate void CreateTodoClickedDelegate(string userId, string todoId, TodoView dialog);
        private CreateTodoClickedDelegate createTodoClicked;

        /// <summary>
        /// Each field has its own ErrorProvider, so the deadline marker and the reminder marker are
        /// set and cleared independently.
        /// </summary>
        private ErrorProvider deadLineEP = new ErrorProvider();
        private ErrorProvider remindValueEP = new ErrorProvider();

        private bool createNew;
        private User calendarUser;
        private Todo newTodo;

        /// <summary>
        /// Only stores state and builds the controls. The lists are filled later by
        /// DisplayDefaultValues in the Load handler.
        /// </summary>
        public TodoView(Model model, bool createNew, User calendarUser)
        {
            this.model = model;
            this.createNew = createNew;
            this.calendarUser = calendarUser;

            InitializeComponent();
        }

        public void DisplayDefaultValues()
        {
            // Selecting index 0 afterwards needs at least one category, because setting
            // SelectedIndex 0 on an empty combo throws.
            List<Category> categories = model.GetAllAppointmentCategories(Controller.ConfigLocal.GermanLanguage);
            comboBoxCategorie.BeginUpdate();
            
            foreach(Category category in categories) {
                comboBoxCategorie.Items.Add(category);
            }
            comboBoxCategorie.EndUpdate();
            comboBoxCategorie.SelectedIndex = 0;
            comboBoxReminderType.SelectedIndex = 0;

            DateTime t = new DateTime(1, 1, 1, 7, 0, 0);

            comboBoxDeadline.BeginUpdate();

            // Adds 27 half-hour slots starting at 07:00. The last one is 07:00 plus 26 × 30
            // minutes, which is 20:00.
            for (int i = 0; i < 27; i++)
            {
                comboBoxDeadline.Items.Add(t.ToShortTimeString());
                t = t.AddMinutes(30);
            }
            comboBoxDeadline.EndUpdate();

            // display apply button only when the todo is already created
            if (createNew)
            {
                // With Apply hidden, Cancel is aligned to the tab control's right edge, and OK
                // sits 5 pixels to its left.
                buttonApply.Visible = false;
                buttonCancel.Left = tabControl1.Right - buttonCancel.Width;
                buttonOk.Left = buttonCancel.Left - 5 - buttonOk.Width;
            }
        }


        public void DisplayTodo(string userId, string todoId, Todo newTodo, bool isInitialSetup)
        {
            try
            {
                this.userId = userId;
                this.todoId = todoId;

                User user = (User)model.Users[userId];
                if (user == null || user.Deleted)
                {
                    return;
                }

                Todo todo = null;

                if (createNew)
                {
                    todo = newTodo;
                    this.newTodo = newTodo;
                } else
                {
                    todo = user.GetTodoForId(todoId, false);
                }

                if (todo == null)
                {
                    return;
                }

                checkBoxDone.Checked = todo.Done;

                comboBoxDeadline.Text = todo.Deadline.ToShortTimeString();
                if (!createNew && todo.Deadline != DateTime.MaxValue)
                {
                    dateTimePickerDeadline.Value = todo.Deadline.Date;
                }

                textBoxSubject.Text = todo.Subject(Controller.ApplicationSession.ActingUser, EvbeBex.ModelClasses.Model.Instance);
                textBoxText.Text = todo.Body(Controller.ApplicationSession.ActingUser, EvbeBex.ModelClasses.Model.Instance);
                checkBoxPrivate.Checked = todo.IsPrivate;

                Category category = model.GetAppointmentCategoryForId(todo.CategoryId);
                comboBoxCategorie.SelectedItem = category;
                textBoxLocation.Text = todo.Location(Controller.ApplicationSession.ActingUser, EvbeBex.ModelClasses.Model.Instance);
                // The priority is selected through its text, so the number must match one of the
                // item strings from the resources.
                comboBoxPriority.Text = todo.Priority.ToString();
                checkBoxReminder.Checked = todo.DoRemind;

                // These enable rules match checkBoxReminder_CheckedChanged and
                // checkBoxDone_CheckedChanged, because setting Checked to the value it already has
                // raises no event.
                textBoxReminderValue.Enabled = todo.DoRemind;
                comboBoxReminderType.Enabled = todo.DoRemind;

                comboBoxDeadline.Enabled = !checkBoxDone.Checked;
                dateTimePickerDeadline.Enabled = !checkBoxDone.Checked;

                // Shows the reminder lead time in the largest unit that stays below its limit. For
                // example, a 10:00 deadline with a 08:30 reminder gives 90 minutes. That is not
                // under 60, so it falls to TotalHours 1.5, which is under 24, giving type 1 and
                // text "1.5". A 3-day lead time gives type 2 and text "3". RemindTime parses
                // fractional values, so they round-trip.
                if (todo.DoRemind)
                {
                    TimeSpan t = todo.Deadline - todo.RemindTime;
                    if (t.TotalMinutes < 60)
                    {
                        comboBoxReminderType.SelectedIndex = 0;
                        textBoxReminderValue.Text = "" + t.TotalMinutes;
                    } else if (t.TotalHours < 24)
                    {
                        comboBoxReminderType.SelectedIndex = 1;
                        textBoxReminderValue.Text = "" + t.TotalHours;
                    } else
                    {
                        comboBoxReminderType.SelectedIndex = 2;
                        textBoxReminderValue.Text = "" + t.TotalDays;
                    }
                }

                // The list is rebuilt from the write-enabled users. A user is checked if they
                // already participate, or, when creating, if they are the calendar user.
                checkedListBoxParticipatingUsers.Items.Clear();

                foreach (User u in model.GetWriteEnabledUsers(false, Controller.ProductInfo.EffectiveLicenses).Values)
                {
                    if (Utilities.StringArrayContains(model.GetParticipatingUserIds(todo), u.ItemId))
                    {
                        checkedListBoxParticipatingUsers.Items.Add(u, true);
                    } else if (createNew && u.ItemId == calendarUser.ItemId)
                    {
                        checkedListBoxParticipatingUsers.Items.Add(u, true);
                    } else
                    {
                        checkedListBoxParticipatingUsers.Items.Add(u, false);
                    }
                }

                if (isInitialSetup)
                {
                    // The same rule as in checkedListBoxParticipatingUsers_SelectedIndexChanged.
                    // Notification is turned off when nobody participates or only the acting user
                    // does. Otherwise it is turned on only if the config flag is set, and left
                    // unchanged if not.
                    if (ParticipationUsers.Length == 0 || (ParticipationUsers.Length == 1 &&
                        ParticipationUsers[0] == Controller.ApplicationSession.ActingUser.ItemId))
                    {
                        checkBoxAskForEmailNotification.Checked = false;
                    } else
                    {
                        if (Controller.ConfigLocal.askForEmailNotification)
                        {
                            checkBoxAskForEmailNotification.Checked = true;
                        }
                    }
                }

                // Each audit label is filled only when a user id or a non-MinValue time exists.
                // Otherwise the label keeps its resource text.
                if (!string.IsNullOrEmpty(todo.CreatedByUserId))
                {
                    User creationUser = Model.Instance.GetUserForId(todo.CreatedByUserId);
                    if (creationUser != null)
                    {
                        labelCreationUser.Text = creationUser.ToString();
                    }
                }
                if (todo.CreationDateTime != DateTime.MinValue)
                {
                    labelCreationTime.Text = todo.CreationDateTime.ToString();
                }

                if (!string.IsNullOrEmpty(todo.LastModifiedByUserId))
                {
                    User changeUser = Model.Instance.GetUserForId(todo.LastModifiedByUserId);
                    if (changeUser != null)
                    {
                        labelChangeUser.Text = changeUser.ToString();
                    }
                }

                if (todo.TimeStamp != DateTime.MinValue)
                {
                    labelChangeTime.Text = todo.TimeStamp.ToString();
                }

                // Filling the controls above fires the change handlers, which turn Apply on. It is
                // reset here so that Apply reflects only the user's own edits.
                buttonApply.Enabled = false;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        public void UpdateView()
        {
            // Passes false, so a refresh does not reset the e-mail notification box.
            DisplayTodo(userId, todoId, newTodo, false);
        }

        public ApplyChangesClickedDelegate ApplyChangesClicked
        {
            set { applyChangesClicked = value; }
            get { return applyChangesClicked; }
        }

        public CreateTodoClickedDelegate CreateTodoClicked
        {
            set { createTodoClicked = value; }
            get { return createTodoClicked; }
        }

        public bool Done
        {
            get { return checkBoxDone.Checked; }
            set { checkBoxDone.Checked = value; }
        }

        /// <summary>
        /// Combines the date from the picker with the hour and minute parsed from the combo text,
        /// with seconds set to zero. For example, text "14:30" gives the picker's date at 14:30:00.
        /// </summary>
        public DateTime DeadLine
        {
            get
            { 
                DateTime temp = Utilities.GetTimeForText(comboBoxDeadline.Text);
                DateTime date = dateTimePickerDeadline.Value;
                return new DateTime(date.Year, date.Month, date.Day, temp.Hour, temp.Minute, 0);
            }
        }

        public bool DoRemind
        {
            get { return checkBoxReminder.Checked; }
            set { checkBoxReminder.Checked = value; }
        }

        /// <summary>
        /// Subtracts the reminder value from DeadLine, in the unit chosen by the type index. For
        /// example, a 14:30 deadline with value 1.5 and type 1 gives 13:00. An index outside 0 to 2
        /// returns the deadline unchanged. Any exception, such as non-numeric text, returns
        /// DateTime.MinValue.
        /// </summary>
        public DateTime RemindTime
        {
            get
            {
                try
                {
                    DateTime date = DeadLine;
                    double d = Double.Parse(textBoxReminderValue.Text);
                    if (comboBoxReminderType.SelectedIndex == 0)
                    {
                        date = date.AddMinutes(-d);
                    } else if (comboBoxReminderType.SelectedIndex == 1)
                    {
                        date = date.AddHours(-d);
                    } else if (comboBoxReminderType.SelectedIndex == 2)
                    {
                        date = date.AddDays(-d);
                    }
                    return date;
                }
                catch (Exception)
                {
                    return DateTime.MinValue;
                }
            }
        }

        public int Priority
        {
            // int.Parse throws if the text is not an integer, for example when no priority is
            // selected.
            get { return int.Parse(comboBoxPriority.Text); }
            set { comboBoxPriority.Text = value.ToString(); }
        }

        public string CategoryId
        {
            get
            {
                // With no selection, reading ItemId on the null item throws. The exception is
                // logged and the getter returns null.
                try
                    {
                    Category category = (Category)comboBoxCategorie.SelectedItem;
                    return category.ItemId;
                }
                catch (Exception ex)
                {
                    Debug.WriteLogLine(ex);
                }
                return null;
            }
        }

        public string LocationText
        {
            get { return textBoxLocation.Text; }
        }

        public bool IsPrivate
        {
            get { return checkBoxPrivate.Checked; }
        }

        public string Subject
        {
            get { return textBoxSubject.Text; }
        }

        public string Body
        {
            get { return textBoxText.Text; }
        }

        /// <summary>
        /// Builds a new array of the ItemIds of the checked users, in the order the list shows
        /// them.
        /// </summary>
        public string[] ParticipationUsers
        {
            get
            {
                string[] usersArray = new string[checkedListBoxParticipatingUsers.CheckedItems.Count];
                int i = 0;
                foreach (User u in checkedListBoxParticipatingUsers.CheckedItems)
                {
                    usersArray[i] = u.ItemId;
                    i++;
                }
                return usersArray;
            }
        }

        public bool AskForEmailNotification
        {
            get { return checkBoxAskForEmailNotification.Checked; }
        }

        /// <summary>
        /// Validates the deadline time and, only when the reminder is on, checks that the reminder
        /// value is a number. It stops at the first failure, sets a "!" marker on that field and
        /// returns false, so the reminder is not checked while the deadline is invalid. A valid
        /// deadline clears its marker and is rewritten as a short time string. Any exception counts
        /// as invalid.
        /// </summary>
        private bool CheckForErrors()
        {
            try
            {
                DateTime t = Utilities.GetTimeForText(comboBoxDeadline.Text);
                // The code treats DateTime.MinValue from GetTimeForText as text that could not be
                // read as a time.
                if (t == DateTime.MinValue)
                {
                    deadLineEP.SetError(comboBoxDeadline, "!");
                    return false;
                } else
                {
                    deadLineEP.SetError(comboBoxDeadline, "");
                    comboBoxDeadline.Text = t.ToShortTimeString();
                }

                if (checkBoxReminder.Checked)
                {
                    double d;
                    if (!double.TryParse(textBoxReminderValue.Text, out d))
                    {
                        remindValueEP.SetError(textBoxReminderValue, "!");
                        return false;
                    } else
                    {
                        remindValueEP.SetError(textBoxReminderValue, "");
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void TodoView_Load(object sender, EventArgs e)
        {
            DisplayDefaultValues();
            // Focus starts on the subject box.
            this.ActiveControl = textBoxSubject;
        }

        private void checkBoxDone_CheckedChanged(object sender, EventArgs e)
        {
            buttonApply.Enabled = true;
            comboBoxDeadline.Enabled = !checkBoxDone.Checked;
            dateTimePickerDeadline.Enabled = !checkBoxDone.Checked;
        }
        private void comboBoxDeadline_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonApply.Enabled = true;
            
        }

        private void dateTimePickerDeadline_ValueChanged(object sender, EventArgs e)
        {
            buttonApply.Enabled = true;
            
        }
        
        private void checkBoxReminder_CheckedChanged(object sender, EventArgs e)
        {
            buttonApply.Enabled = true;
            textBoxReminderValue.Enabled = checkBoxReminder.Checked;
            comboBoxReminderType.Enabled = checkBoxReminder.Checked;

            // An empty value becomes "0" when the reminder is turned on. That passes
            // CheckForErrors and makes RemindTime equal to the deadline.
            if (textBoxReminderValue.Enabled && textBoxReminderValue.Text == "")
            {
                textBoxReminderValue.Text = "0";
            }
        }
        private void textBoxReminderValue_TextChanged(object sender, EventArgs e)
        {
            buttonApply.Enabled = true;
        }
        private void comboBoxReminderType_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonApply.Enabled = true;
        }

        private void comboBoxPriority_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonApply.Enabled = true;
        }
        private void comboBoxCategorie_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonApply.Enabled = true;
        }
        private void textBoxLocation_TextChanged(object sender, EventArgs e)
        {
            buttonApply.Enabled = true;
        }
        private void checkBoxPrivate_CheckedChanged(object sender, EventArgs e)
        {
            buttonApply.Enabled = true;
        }
        private void textBoxSubject_TextChanged(object sender, EventArgs e)
        {
            buttonApply.Enabled = true;
        }
        private void textBoxText_TextChanged(object sender, EventArgs e)
        {
            buttonApply.Enabled = true;
        }

        /// <summary>
        /// Because CheckOnClick is on, the notification box is recomputed from the checked
        /// participants whenever the selection changes, but only while an item is selected.
        /// </summary>
        private void checkedListBoxParticipatingUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonApply.Enabled = true;
            if (checkedListBoxParticipatingUsers.SelectedIndex >= 0)
            {
                if (ParticipationUsers.Length == 0 || (ParticipationUsers.Length == 1 &&
                    ParticipationUsers[0] == Controller.ApplicationSession.ActingUser.ItemId))
                {
                    checkBoxAskForEmailNotification.Checked = false;
                } else
                {
                    if (Controller.ConfigLocal.askForEmailNotification)
                    {
                        checkBoxAskForEmailNotification.Checked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Nothing happens unless the inputs are valid. The form is hidden before the delegate runs
        /// and closed afterwards, even when no delegate is set.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (!CheckForErrors())
                return;
            this.Visible = false;
            if (createNew)
            {
                if (createTodoClicked != null)
                {
                    createTodoClicked(userId, todoId, this);
                }
            } else
            {
                if (applyChangesClicked != null)
                {
                    applyChangesClicked(userId, todoId, this);
                }
            }
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Closes without calling any delegate, so edits since the last Apply are dropped.
            this.Close();
        }
        /// <summary>
        /// Runs only when an apply delegate is set. After the callback, both Cancel and Apply are
        /// disabled.
        /// </summary>
        private void buttonApply_Click(object sender, EventArgs e)
        {
            if (!CheckForErrors())
                return;
            if (applyChangesClicked != null)
            {
                applyChangesClicked(userId, todoId, this);
                buttonCancel.Enabled = false;
                buttonApply.Enabled = false;
            }
        }

        /// <summary>
        /// An adapter for the Leave events. The result is discarded, so leaving a field only
        /// updates the error markers.
        /// </summary>
        private void CheckForErrors(object sender, EventArgs e)
        {
            CheckForErrors();
        }
    }
}
