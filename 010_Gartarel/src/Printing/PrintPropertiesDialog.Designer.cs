namespace Gartarel.Printing
{
	partial class PrintPropertiesDialog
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintPropertiesDialog));
			this.directoryEntry1 = new System.DirectoryServices.DirectoryEntry();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.comboBoxPrintingType = new System.Windows.Forms.ComboBox();
			this.groupBoxTasksList = new System.Windows.Forms.GroupBox();
			this.numericUpDownTodoEnd = new System.Windows.Forms.NumericUpDown();
			this.numericUpDownTodoStart = new System.Windows.Forms.NumericUpDown();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.dateTimePickerTodoEnd = new System.Windows.Forms.DateTimePicker();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.dateTimePickerTodoStart = new System.Windows.Forms.DateTimePicker();
			this.label5 = new System.Windows.Forms.Label();
			this.checkedListBoxTodoUsers = new System.Windows.Forms.CheckedListBox();
			this.checkBoxTodosDone = new System.Windows.Forms.CheckBox();
			this.checkBoxTodosNormal = new System.Windows.Forms.CheckBox();
			this.checkBoxTodoUrgent = new System.Windows.Forms.CheckBox();
			this.groupBoxContactsList = new System.Windows.Forms.GroupBox();
			this.comboBoxContactListType = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.radioButtonCopntactsAll = new System.Windows.Forms.RadioButton();
			this.radioButtonContactsMy = new System.Windows.Forms.RadioButton();
			this.groupBoxAppoList = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.dateTimePickerAppoEnd = new System.Windows.Forms.DateTimePicker();
			this.label2 = new System.Windows.Forms.Label();
			this.dateTimePickerAppoStart = new System.Windows.Forms.DateTimePicker();
			this.label4 = new System.Windows.Forms.Label();
			this.checkedListBoxAppoUsers = new System.Windows.Forms.CheckedListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBoxCalendarImage = new System.Windows.Forms.GroupBox();
			this.label13 = new System.Windows.Forms.Label();
			this.checkedListBoxSheetUsers = new System.Windows.Forms.CheckedListBox();
			this.checkBoxCalendarSheetWithTodos = new System.Windows.Forms.CheckBox();
			this.label11 = new System.Windows.Forms.Label();
			this.dateTimePickerSheetUntil = new System.Windows.Forms.DateTimePicker();
			this.label12 = new System.Windows.Forms.Label();
			this.dateTimePickerSheetFrom = new System.Windows.Forms.DateTimePicker();
			this.groupBoxTasksList.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownTodoEnd)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownTodoStart)).BeginInit();
			this.groupBoxContactsList.SuspendLayout();
			this.groupBoxAppoList.SuspendLayout();
			this.groupBoxCalendarImage.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonOk
			// 
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// comboBoxPrintingType
			// 
			resources.ApplyResources(this.comboBoxPrintingType, "comboBoxPrintingType");
			this.comboBoxPrintingType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPrintingType.FormattingEnabled = true;
			this.comboBoxPrintingType.Items.AddRange(new object[] {
            resources.GetString("comboBoxPrintingType.Items"),
            resources.GetString("comboBoxPrintingType.Items1"),
            resources.GetString("comboBoxPrintingType.Items2"),
            resources.GetString("comboBoxPrintingType.Items3")});
			this.comboBoxPrintingType.Name = "comboBoxPrintingType";
			this.comboBoxPrintingType.SelectedIndexChanged += new System.EventHandler(this.comboBoxPrintingType_SelectedIndexChanged);
			// 
			// groupBoxTasksList
			// 
			resources.ApplyResources(this.groupBoxTasksList, "groupBoxTasksList");
			this.groupBoxTasksList.Controls.Add(this.numericUpDownTodoEnd);
			this.groupBoxTasksList.Controls.Add(this.numericUpDownTodoStart);
			this.groupBoxTasksList.Controls.Add(this.label9);
			this.groupBoxTasksList.Controls.Add(this.label10);
			this.groupBoxTasksList.Controls.Add(this.dateTimePickerTodoEnd);
			this.groupBoxTasksList.Controls.Add(this.label8);
			this.groupBoxTasksList.Controls.Add(this.label7);
			this.groupBoxTasksList.Controls.Add(this.dateTimePickerTodoStart);
			this.groupBoxTasksList.Controls.Add(this.label5);
			this.groupBoxTasksList.Controls.Add(this.checkedListBoxTodoUsers);
			this.groupBoxTasksList.Controls.Add(this.checkBoxTodosDone);
			this.groupBoxTasksList.Controls.Add(this.checkBoxTodosNormal);
			this.groupBoxTasksList.Controls.Add(this.checkBoxTodoUrgent);
			this.groupBoxTasksList.Name = "groupBoxTasksList";
			this.groupBoxTasksList.TabStop = false;
			// 
			// numericUpDownTodoEnd
			// 
			resources.ApplyResources(this.numericUpDownTodoEnd, "numericUpDownTodoEnd");
			this.numericUpDownTodoEnd.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.numericUpDownTodoEnd.Name = "numericUpDownTodoEnd";
			// 
			// numericUpDownTodoStart
			// 
			resources.ApplyResources(this.numericUpDownTodoStart, "numericUpDownTodoStart");
			this.numericUpDownTodoStart.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.numericUpDownTodoStart.Name = "numericUpDownTodoStart";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// dateTimePickerTodoEnd
			// 
			resources.ApplyResources(this.dateTimePickerTodoEnd, "dateTimePickerTodoEnd");
			this.dateTimePickerTodoEnd.Name = "dateTimePickerTodoEnd";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// dateTimePickerTodoStart
			// 
			resources.ApplyResources(this.dateTimePickerTodoStart, "dateTimePickerTodoStart");
			this.dateTimePickerTodoStart.Name = "dateTimePickerTodoStart";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// checkedListBoxTodoUsers
			// 
			resources.ApplyResources(this.checkedListBoxTodoUsers, "checkedListBoxTodoUsers");
			this.checkedListBoxTodoUsers.CheckOnClick = true;
			this.checkedListBoxTodoUsers.FormattingEnabled = true;
			this.checkedListBoxTodoUsers.Name = "checkedListBoxTodoUsers";
			this.checkedListBoxTodoUsers.Sorted = true;
			// 
			// checkBoxTodosDone
			// 
			resources.ApplyResources(this.checkBoxTodosDone, "checkBoxTodosDone");
			this.checkBoxTodosDone.Name = "checkBoxTodosDone";
			this.checkBoxTodosDone.UseVisualStyleBackColor = true;
			// 
			// checkBoxTodosNormal
			// 
			resources.ApplyResources(this.checkBoxTodosNormal, "checkBoxTodosNormal");
			this.checkBoxTodosNormal.Checked = true;
			this.checkBoxTodosNormal.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxTodosNormal.Name = "checkBoxTodosNormal";
			this.checkBoxTodosNormal.UseVisualStyleBackColor = true;
			// 
			// checkBoxTodoUrgent
			// 
			resources.ApplyResources(this.checkBoxTodoUrgent, "checkBoxTodoUrgent");
			this.checkBoxTodoUrgent.Checked = true;
			this.checkBoxTodoUrgent.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxTodoUrgent.Name = "checkBoxTodoUrgent";
			this.checkBoxTodoUrgent.UseVisualStyleBackColor = true;
			// 
			// groupBoxContactsList
			// 
			resources.ApplyResources(this.groupBoxContactsList, "groupBoxContactsList");
			this.groupBoxContactsList.Controls.Add(this.comboBoxContactListType);
			this.groupBoxContactsList.Controls.Add(this.label6);
			this.groupBoxContactsList.Controls.Add(this.radioButtonCopntactsAll);
			this.groupBoxContactsList.Controls.Add(this.radioButtonContactsMy);
			this.groupBoxContactsList.Name = "groupBoxContactsList";
			this.groupBoxContactsList.TabStop = false;
			// 
			// comboBoxContactListType
			// 
			resources.ApplyResources(this.comboBoxContactListType, "comboBoxContactListType");
			this.comboBoxContactListType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxContactListType.FormattingEnabled = true;
			this.comboBoxContactListType.Items.AddRange(new object[] {
            resources.GetString("comboBoxContactListType.Items"),
            resources.GetString("comboBoxContactListType.Items1"),
            resources.GetString("comboBoxContactListType.Items2")});
			this.comboBoxContactListType.Name = "comboBoxContactListType";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// radioButtonCopntactsAll
			// 
			resources.ApplyResources(this.radioButtonCopntactsAll, "radioButtonCopntactsAll");
			this.radioButtonCopntactsAll.Name = "radioButtonCopntactsAll";
			this.radioButtonCopntactsAll.UseVisualStyleBackColor = true;
			// 
			// radioButtonContactsMy
			// 
			resources.ApplyResources(this.radioButtonContactsMy, "radioButtonContactsMy");
			this.radioButtonContactsMy.Checked = true;
			this.radioButtonContactsMy.Name = "radioButtonContactsMy";
			this.radioButtonContactsMy.TabStop = true;
			this.radioButtonContactsMy.UseVisualStyleBackColor = true;
			// 
			// groupBoxAppoList
			// 
			resources.ApplyResources(this.groupBoxAppoList, "groupBoxAppoList");
			this.groupBoxAppoList.Controls.Add(this.label3);
			this.groupBoxAppoList.Controls.Add(this.dateTimePickerAppoEnd);
			this.groupBoxAppoList.Controls.Add(this.label2);
			this.groupBoxAppoList.Controls.Add(this.dateTimePickerAppoStart);
			this.groupBoxAppoList.Controls.Add(this.label4);
			this.groupBoxAppoList.Controls.Add(this.checkedListBoxAppoUsers);
			this.groupBoxAppoList.Name = "groupBoxAppoList";
			this.groupBoxAppoList.TabStop = false;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// dateTimePickerAppoEnd
			// 
			resources.ApplyResources(this.dateTimePickerAppoEnd, "dateTimePickerAppoEnd");
			this.dateTimePickerAppoEnd.Name = "dateTimePickerAppoEnd";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// dateTimePickerAppoStart
			// 
			resources.ApplyResources(this.dateTimePickerAppoStart, "dateTimePickerAppoStart");
			this.dateTimePickerAppoStart.Name = "dateTimePickerAppoStart";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// checkedListBoxAppoUsers
			// 
			resources.ApplyResources(this.checkedListBoxAppoUsers, "checkedListBoxAppoUsers");
			this.checkedListBoxAppoUsers.CheckOnClick = true;
			this.checkedListBoxAppoUsers.FormattingEnabled = true;
			this.checkedListBoxAppoUsers.Name = "checkedListBoxAppoUsers";
			this.checkedListBoxAppoUsers.Sorted = true;
			this.checkedListBoxAppoUsers.SelectedIndexChanged += new System.EventHandler(this.checkedListBoxAppoUsers_SelectedIndexChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// groupBoxCalendarImage
			// 
			resources.ApplyResources(this.groupBoxCalendarImage, "groupBoxCalendarImage");
			this.groupBoxCalendarImage.Controls.Add(this.label13);
			this.groupBoxCalendarImage.Controls.Add(this.checkedListBoxSheetUsers);
			this.groupBoxCalendarImage.Controls.Add(this.checkBoxCalendarSheetWithTodos);
			this.groupBoxCalendarImage.Controls.Add(this.label11);
			this.groupBoxCalendarImage.Controls.Add(this.dateTimePickerSheetUntil);
			this.groupBoxCalendarImage.Controls.Add(this.label12);
			this.groupBoxCalendarImage.Controls.Add(this.dateTimePickerSheetFrom);
			this.groupBoxCalendarImage.Name = "groupBoxCalendarImage";
			this.groupBoxCalendarImage.TabStop = false;
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// checkedListBoxSheetUsers
			// 
			resources.ApplyResources(this.checkedListBoxSheetUsers, "checkedListBoxSheetUsers");
			this.checkedListBoxSheetUsers.CheckOnClick = true;
			this.checkedListBoxSheetUsers.FormattingEnabled = true;
			this.checkedListBoxSheetUsers.Name = "checkedListBoxSheetUsers";
			this.checkedListBoxSheetUsers.Sorted = true;
			this.checkedListBoxSheetUsers.SelectedIndexChanged += new System.EventHandler(this.checkedListBoxSheetUsers_SelectedIndexChanged);
			// 
			// checkBoxCalendarSheetWithTodos
			// 
			resources.ApplyResources(this.checkBoxCalendarSheetWithTodos, "checkBoxCalendarSheetWithTodos");
			this.checkBoxCalendarSheetWithTodos.Checked = true;
			this.checkBoxCalendarSheetWithTodos.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxCalendarSheetWithTodos.Name = "checkBoxCalendarSheetWithTodos";
			this.checkBoxCalendarSheetWithTodos.UseVisualStyleBackColor = true;
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// dateTimePickerSheetUntil
			// 
			resources.ApplyResources(this.dateTimePickerSheetUntil, "dateTimePickerSheetUntil");
			this.dateTimePickerSheetUntil.Name = "dateTimePickerSheetUntil";
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// dateTimePickerSheetFrom
			// 
			resources.ApplyResources(this.dateTimePickerSheetFrom, "dateTimePickerSheetFrom");
			this.dateTimePickerSheetFrom.Name = "dateTimePickerSheetFrom";
			// 
			// PrintPropertiesDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.Controls.Add(this.groupBoxAppoList);
			this.Controls.Add(this.groupBoxCalendarImage);
			this.Controls.Add(this.groupBoxTasksList);
			this.Controls.Add(this.groupBoxContactsList);
			this.Controls.Add(this.comboBoxPrintingType);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonCancel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PrintPropertiesDialog";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.PrintPropertiesDialog_Load);
			this.groupBoxTasksList.ResumeLayout(false);
			this.groupBoxTasksList.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownTodoEnd)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownTodoStart)).EndInit();
			this.groupBoxContactsList.ResumeLayout(false);
			this.groupBoxContactsList.PerformLayout();
			this.groupBoxAppoList.ResumeLayout(false);
			this.groupBoxAppoList.PerformLayout();
			this.groupBoxCalendarImage.ResumeLayout(false);
			this.groupBoxCalendarImage.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.DirectoryServices.DirectoryEntry directoryEntry1;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.ComboBox comboBoxPrintingType;
		private System.Windows.Forms.GroupBox groupBoxTasksList;
		private System.Windows.Forms.GroupBox groupBoxContactsList;
		private System.Windows.Forms.GroupBox groupBoxAppoList;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.CheckedListBox checkedListBoxAppoUsers;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.DateTimePicker dateTimePickerAppoEnd;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.DateTimePicker dateTimePickerAppoStart;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.CheckedListBox checkedListBoxTodoUsers;
		private System.Windows.Forms.CheckBox checkBoxTodosDone;
		private System.Windows.Forms.CheckBox checkBoxTodosNormal;
		private System.Windows.Forms.CheckBox checkBoxTodoUrgent;
		private System.Windows.Forms.RadioButton radioButtonCopntactsAll;
		private System.Windows.Forms.RadioButton radioButtonContactsMy;
		private System.Windows.Forms.ComboBox comboBoxContactListType;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.GroupBox groupBoxCalendarImage;
		private System.Windows.Forms.NumericUpDown numericUpDownTodoEnd;
		private System.Windows.Forms.NumericUpDown numericUpDownTodoStart;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.DateTimePicker dateTimePickerTodoEnd;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.DateTimePicker dateTimePickerTodoStart;
		private System.Windows.Forms.CheckBox checkBoxCalendarSheetWithTodos;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.DateTimePicker dateTimePickerSheetUntil;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.DateTimePicker dateTimePickerSheetFrom;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.CheckedListBox checkedListBoxSheetUsers;
	}
}
