/*
 * A Windows Forms dialog that loads appointments and to-dos from Outlook into two checked lists
 * and writes the checked ones into the PIM model for the acting user. The constructor stores the
 * model, user and global configuration, builds the controls, and then localizes every visible
 * text. The Start button fills both lists with all items pre-checked. The import button then
 * creates entries missing from the model or overwrites older ones, and closes the dialog. The file
 * also declares delegate types used for list box and context menu callbacks.
 */
#region using

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

#endregion

namespace Gartarel
{
	public class ImportOutlookDialog : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage IOD_APPOINTMENTS_TASKS;
        private System.Windows.Forms.Button IOD_DO_IMPORT;
        private System.Windows.Forms.Button IOD_START_IMPORT;
        private System.Windows.Forms.Label IOD_EXPL;
        private System.Windows.Forms.CheckedListBox checkedListBoxAppos;
        private System.Windows.Forms.Button IOD_CANCEL_IMPORT;
        private System.Windows.Forms.CheckedListBox checkedListBoxTodos;

        private PIMModel model;
        private User actingUser;
        private ConfigurationGlobal configGlobal;

		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code
        /// <summary>
        /// Each control's Text is set to its own Name, which UpdateLanguage later uses as a lookup
        /// key. The two bottom buttons carry DialogResult OK and Cancel, so a modal ShowDialog
        /// returns that result when either is clicked.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportOutlookDialog));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.IOD_APPOINTMENTS_TASKS = new System.Windows.Forms.TabPage();
            this.checkedListBoxTodos = new System.Windows.Forms.CheckedListBox();
            this.checkedListBoxAppos = new System.Windows.Forms.CheckedListBox();
            this.IOD_START_IMPORT = new System.Windows.Forms.Button();
            this.IOD_EXPL = new System.Windows.Forms.Label();
            this.IOD_DO_IMPORT = new System.Windows.Forms.Button();
            this.IOD_CANCEL_IMPORT = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.IOD_APPOINTMENTS_TASKS.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.IOD_APPOINTMENTS_TASKS);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(639, 506);
            this.tabControl1.TabIndex = 0;
            // 
            // IOD_APPOINTMENTS_TASKS
            // 
            this.IOD_APPOINTMENTS_TASKS.Controls.Add(this.checkedListBoxTodos);
            this.IOD_APPOINTMENTS_TASKS.Controls.Add(this.checkedListBoxAppos);
            this.IOD_APPOINTMENTS_TASKS.Controls.Add(this.IOD_START_IMPORT);
            this.IOD_APPOINTMENTS_TASKS.Controls.Add(this.IOD_EXPL);
            this.IOD_APPOINTMENTS_TASKS.Location = new System.Drawing.Point(4, 22);
            this.IOD_APPOINTMENTS_TASKS.Name = "IOD_APPOINTMENTS_TASKS";
            this.IOD_APPOINTMENTS_TASKS.Padding = new System.Windows.Forms.Padding(3);
            this.IOD_APPOINTMENTS_TASKS.Size = new System.Drawing.Size(631, 480);
            this.IOD_APPOINTMENTS_TASKS.TabIndex = 0;
            this.IOD_APPOINTMENTS_TASKS.Text = "IOD_APPOINTMENTS_TASKS";
            this.IOD_APPOINTMENTS_TASKS.UseVisualStyleBackColor = true;
            // 
            // checkedListBoxTodos
            // 
            this.checkedListBoxTodos.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.checkedListBoxTodos.FormattingEnabled = true;
            this.checkedListBoxTodos.Location = new System.Drawing.Point(9, 303);
            this.checkedListBoxTodos.Name = "checkedListBoxTodos";
            this.checkedListBoxTodos.Size = new System.Drawing.Size(616, 169);
            this.checkedListBoxTodos.TabIndex = 3;
            // 
            // checkedListBoxAppos
            // 
            this.checkedListBoxAppos.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.checkedListBoxAppos.FormattingEnabled = true;
            this.checkedListBoxAppos.Location = new System.Drawing.Point(9, 128);
            this.checkedListBoxAppos.Name = "checkedListBoxAppos";
            this.checkedListBoxAppos.Size = new System.Drawing.Size(616, 169);
            this.checkedListBoxAppos.TabIndex = 2;
            // 
            // IOD_START_IMPORT
            // 
            this.IOD_START_IMPORT.Location = new System.Drawing.Point(9, 99);
            this.IOD_START_IMPORT.Name = "IOD_START_IMPORT";
            this.IOD_START_IMPORT.Size = new System.Drawing.Size(141, 23);
            this.IOD_START_IMPORT.TabIndex = 1;
            this.IOD_START_IMPORT.Text = "IOD_START_IMPORT";
            this.IOD_START_IMPORT.UseVisualStyleBackColor = true;
            this.IOD_START_IMPORT.Click += new System.EventHandler(this.IOD_START_IMPORT_Click);
            // 
            // IOD_EXPL
            // 
            this.IOD_EXPL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.IOD_EXPL.Location = new System.Drawing.Point(6, 12);
            this.IOD_EXPL.Name = "IOD_EXPL";
            this.IOD_EXPL.Size = new System.Drawing.Size(619, 84);
            this.IOD_EXPL.TabIndex = 0;
            this.IOD_EXPL.Text = "Hier Import von Ouutlook. Alte Appos werden Archiviert; Termine werden dem Benutz" +
                "er XXX zugeordnet. Klick auf Start zum beginnen; Outlook fragt um Erlaubnis - Ge" +
                "statten.";
            // 
            // IOD_DO_IMPORT
            // 
            this.IOD_DO_IMPORT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.IOD_DO_IMPORT.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.IOD_DO_IMPORT.Location = new System.Drawing.Point(452, 524);
            this.IOD_DO_IMPORT.Name = "IOD_DO_IMPORT";
            this.IOD_DO_IMPORT.Size = new System.Drawing.Size(199, 23);
            this.IOD_DO_IMPORT.TabIndex = 1;
            this.IOD_DO_IMPORT.Text = "IOD_DO_IMPORT";
            this.IOD_DO_IMPORT.UseVisualStyleBackColor = true;
            this.IOD_DO_IMPORT.Click += new System.EventHandler(this.IOD_DO_IMPORT_Click);
            // 
            // IOD_CANCEL_IMPORT
            // 
            this.IOD_CANCEL_IMPORT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.IOD_CANCEL_IMPORT.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.IOD_CANCEL_IMPORT.Location = new System.Drawing.Point(322, 524);
            this.IOD_CANCEL_IMPORT.Name = "IOD_CANCEL_IMPORT";
            this.IOD_CANCEL_IMPORT.Size = new System.Drawing.Size(124, 23);
            this.IOD_CANCEL_IMPORT.TabIndex = 2;
            this.IOD_CANCEL_IMPORT.Text = "IOD_CANCEL_IMPORT";
            this.IOD_CANCEL_IMPORT.UseVisualStyleBackColor = true;
            // 
            // ImportOutlookDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(663, 559);
            this.Controls.Add(this.IOD_CANCEL_IMPORT);
            this.Controls.Add(this.IOD_DO_IMPORT);
            this.Controls.Add(this.tabControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ImportOutlookDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ImportOutlookDialog";
            this.tabControl1.ResumeLayout(false);
            this.IOD_APPOINTMENTS_TASKS.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
        

		public ImportOutlookDialog(PIMModel model, User actingUser, ConfigurationGlobal configGlobal)
		{
            this.model = model;
            this.actingUser = actingUser;
            this.configGlobal = configGlobal;
		
			// The fields must be assigned before UpdateLanguage runs, because it reads actingUser
			// and configGlobal. InitializeComponent must run first too, because UpdateLanguage
			// walks the Controls tree it creates.
			InitializeComponent();
			UpdateLanguage();
		}

        public void UpdateLanguage()
        {
            this.Text = Culture.GetString("IOD_TITLE");

            // Walks four levels of nesting: form, tab control, tab page, then the page's children
            // and their children. Each control's Text is replaced by the culture string keyed on
            // its Name. Controls nested deeper than four levels keep their designer text.
            foreach (Control c in this.Controls)
            {
                c.Text = Culture.GetString(c.Name);
                foreach (Control c2 in c.Controls)
                {
                    c2.Text = Culture.GetString(c2.Name);
                    foreach (Control c3 in c2.Controls)
                    {
                        c3.Text = Culture.GetString(c3.Name);
                        foreach (Control c4 in c3.Controls)
                        {
                            c4.Text = Culture.GetString(c4.Name);
                        }
                    }
                }
            }

            {
                // IOD_EXPL is set again after the loop because its localized text is a format
                // string: {0} takes the user's real name and {1} the archive cutoff date. With
                // ArchiveAfterDays of 30, the cutoff is thirty days before now, shown in the
                // culture's short date pattern "d".
                DateTime earliestDateToKeep = DateTime.Now.AddDays(-configGlobal.ArchiveAfterDays);
                this.IOD_EXPL.Text = string.Format(Culture.GetString("IOD_EXPL"), actingUser.Realname, earliestDateToKeep.ToString("d", Culture.CurrentCulture));

            }

        }

        private void IOD_START_IMPORT_Click(object sender, System.EventArgs e)
        {
            // Clearing first keeps repeated Start clicks from piling up duplicate items.
            checkedListBoxAppos.Items.Clear();
            checkedListBoxTodos.Items.Clear();

            OutlookInterface outlook = new OutlookInterface();
            // If Outlook can't be reached, the user sees an error, the exception is logged, and
            // the lists stay empty.
            try
            {
                outlook.TestForOutlook();
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(Culture.GetString("ERROR_NO_OUTLOOK"));
                Utilities.WriteLogLine(ex);
                return;
            }
            
            // get Apointments
            EntryCollection outAppts = outlook.GetAppointmentsFromOutlook(actingUser);
            foreach (Appointment app in outAppts)
            {
                // Items are added already checked, so everything is imported unless the user
                // unchecks it.
                checkedListBoxAppos.Items.Add(app, true);
            }

            // get To-Dos
            EntryCollection outTodos = outlook.GetTodosFromOutlook(actingUser);
            foreach (Todo todo in outTodos)
            {
                checkedListBoxTodos.Items.Add(todo, true);
            }

        }

        private void IOD_DO_IMPORT_Click(object sender, System.EventArgs e)
        {

            Appointment appt;
            foreach (Appointment app in checkedListBoxAppos.CheckedItems)
            {
                // An empty RecurringId marks a single appointment, which is looked up by Id for
                // the acting user.
                if (app.RecurringId == "")
                {
                    appt = (Appointment)model.GetEntry(app.Id, actingUser.Id);
                    if (appt == null)
                    {
                        model.CreateEntryOneUser(
                            app.Id, app.UserId, app.Start, app.End,
                            app.GetSubject(actingUser.Id), app.GetText(actingUser.Id),
                            app.RecurringId,
                            RecurringTypes.YEARS, app.RecurringValue, DateTime.MinValue,
                            app.Type.ToString(), app.IsPrivate,
                            app.Alarm,
                            app.IsAllDay, "", System.DateTime.MinValue, false, false);
                    }
                    else
                    {
                        // The model entry is only overwritten when the Outlook copy is strictly
                        // newer. Equal or older timestamps leave the entry unchanged.
                        if (app.LastModified > appt.LastModified)
                        {
                            model.ChangeEntryAllUsers(app.Id, app.Start, app.End, app.GetSubject(actingUser.Id), app.GetText(actingUser.Id),
                                                      app.Type.ToString(), app.IsPrivate,
                                                      app.Alarm,
                                                      app.IsAllDay, "", System.DateTime.MinValue, false);
                        }
                    }

                }
                else
                {
                    RecurringTypes recurType = RecurringTypes.YEARS;
                    // The switch is case-sensitive, and anything unmatched keeps YEARS. For
                    // example, "weeks" gives WEEKS, but "Weeks" gives YEARS.
                    switch (app.RecurringType)
                    {
                        case "days": recurType = RecurringTypes.DAYS; break;
                        case "weeks": recurType = RecurringTypes.WEEKS; break;
                        case "months": recurType = RecurringTypes.MONTHS; break;
                        case "years": recurType = RecurringTypes.YEARS; break;
                            
                    }
                    // A series is matched by RecurringId. Its first entry supplies both the
                    // timestamp compared against Outlook and the Id passed to ChangeEntryGroup.
                    EntryCollection apptColl = model.GetRecurringEntries(app.RecurringId);
                    if (apptColl.Count == 0)
                    {
                        model.CreateEntryGroupOneUser(app.RecurringId, app.UserId, app.Start, app.End, app.GetSubject(actingUser.Id), app.GetText(actingUser.Id),
                            recurType, app.RecurringValue, app.RecurringEnd, app.Type.ToString(),
                            app.IsPrivate, app.Alarm, app.IsAllDay, "", DateTime.MinValue, "false");
                    }
                    else
                    {
                        appt = (Appointment)apptColl[0];
                        if (app.LastModified > appt.LastModified)
                        {
                            // A deleted series is undeleted before it is changed, and only when
                            // the Outlook copy is newer.
                            if (appt.Deleted) this.model.UnDeleteEntrySeries(app.RecurringId);
                            model.ChangeEntryGroup(appt.Id, app.RecurringId, app.Start, app.End, app.GetSubject(actingUser.Id), app.GetText(actingUser.Id),
                               recurType, app.RecurringValue, app.RecurringEnd, app.Type.ToString(), app.IsPrivate, app.Alarm, app.IsAllDay, "", System.DateTime.MinValue, false);
                        }
                    }
                }
                
            }


            Todo todo;
            // To-dos are only created when absent. An existing to-do is never updated, whatever
            // its LastModified.
            foreach (Todo todo1 in checkedListBoxTodos.CheckedItems)
            {
                todo = (Todo)model.GetEntry(todo1.Id, actingUser.Id);
                if (todo == null)
                {
                    model.CreateEntryOneUser(todo1.Id, todo1.UserId, DateTime.MinValue, DateTime.MinValue,
                        todo1.GetSubject(actingUser.Id), todo1.GetText(actingUser.Id),
                        "",
                        RecurringTypes.YEARS, "", DateTime.MinValue,
                        todo1.Type.ToString(), todo1.IsPrivate,
                        todo1.Alarm,
                        false, "" + todo1.Priority, todo1.TodoUntil, todo1.Done, true);
                }
            }

            // Closes after the import. Because this button's DialogResult is OK, a modal caller
            // also receives OK.
            this.Close();
        }
    }


    #region delegates
    /// <summary>
    /// A double-click callback that carries only the id of the affected user.
    /// </summary>
    public delegate void CheckedIconListBoxDoubleClickedDelegate(string userId);

    /// <summary>
    /// A right-click callback that carries the user id plus the sender and mouse arguments.
    /// </summary>
    public delegate void CheckedIconListBoxRightClickedDelegate(string userId, object sender, System.Windows.Forms.MouseEventArgs e);

    /// <summary>
    /// Passes both the selected ListView items and the clicked ToolStrip item's event arguments.
    /// </summary>
    public delegate void UserContextMenuClickedDelegate(ListView.SelectedListViewItemCollection selectedItems, System.Windows.Forms.ToolStripItemClickedEventArgs e);

    #endregion

}
