/*
 * Polls for the acting user's current task reminders and pops up a grid of them whenever any
 * exist. Each tick of a UI-thread timer starts a low-priority background thread that queries the
 * data layer, then hands the result back to the UI thread through the parent form's Invoke. The
 * form builds its controls on the first non-empty result and hides itself when the list comes back
 * empty. Dismiss and Dismiss All save the tasks with no reminder and then poll again at once,
 * while Snooze only stretches the next timer interval; a user close just hides the form, so
 * polling goes on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using BLL;
using BLL.Trace;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using System.IO;

namespace Gartarel.Views
{
    public class ReminderView : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Signature used to re-enter ShowReminder on the thread that owns the parent form.
        /// </summary>
        delegate void ShowReminderDelegate(BindingList<TaskReminder> reminders);
        /// <summary>
        /// Marshalling target and owner window; the parent is used for Invoke because this form may
        /// not have been shown yet.
        /// </summary>
        private Form parent;
        /// <summary>
        /// Guards InitializeFull so controls and snooze items are built at most once.
        /// </summary>
        private bool fullyInitialized = false;
        /// <summary>
        /// Static, so it pauses polling for every instance; it is checked only at the start of a
        /// tick, so a thread already started still shows its result.
        /// </summary>
        public static bool Paused { get; set; }
        
        /// <summary>
        /// Builds no controls, only the poll timer; every control field stays null until
        /// InitializeFull runs on the first non-empty poll.
        /// </summary>
        public ReminderView(Form parent)
        {
            this.parent = parent;

            timer1 = new Timer();
            timer1.Interval = 5000;  //check for tasks every 5 seconds, but hidden
            timer1.Tick += new EventHandler(timer1_Tick);
            timer1.Start();
        }

        private Timer timer1;

        /// <summary>
        /// Must run before any control is touched; ShowReminder calls it before binding the grid or
        /// showing the form.
        /// </summary>
        private void InitializeFull()
        { 
            if (fullyInitialized)
                return;

            this.InitializeComponent();

            foreach (RemindTime time in RemindTime.GetDefaultSnoozeTimes())
            {
                time.MinutesAfterText = ""; //empty overrides.
                comboBoxEdit1.Properties.Items.Add(time);
            }

            fullyInitialized = true;
        }

        /// <summary>
        /// Also serves as the re-poll entry point called directly by the dismiss buttons.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                if (Paused)
                    return;

                // Restores the normal interval after a snooze: a 15-minute snooze sets 900000 ms,
                // and the first tick after it drops back to 5000.
                if (timer1.Interval != 5000)
                    timer1.Interval = 5000;

                //HACK:  does the blocking outside the UI thread to not block the normal funcitons of the app.
                new System.Threading.Thread(DoLoadReminders) { IsBackground = true, Priority = System.Threading.ThreadPriority.Lowest }.Start();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, "Error in task timer.");
            }
        }

        /// <summary>
        /// Runs on the worker thread; any failure, including the cast to the Firebird data layer,
        /// is only logged and the form is left as it was.
        /// </summary>
        private void DoLoadReminders()
        {
            try
            {
                BindingList<TaskReminder> reminders = ((DAL.FirebirdServerDataLayer)App.Instance.DataLayer).GetTaskCurrentReminders(App.Instance.GetActingUser().OID);
                ShowReminder(reminders);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, false);
            }
        }

        /// <summary>
        /// Called from the worker, InvokeRequired is true, so it re-invokes itself synchronously on
        /// the UI thread and the worker waits until that call ends. A null or empty list hides the
        /// form.
        /// </summary>
        private void ShowReminder(BindingList<TaskReminder> reminders)
        {
            if (parent.InvokeRequired)
                parent.Invoke(new ShowReminderDelegate(this.ShowReminder), reminders);

            else
            {
                if (reminders != null && reminders.Count > 0)
                {
                    if (!fullyInitialized)
                        InitializeFull();

                    // Each poll replaces the whole row set with the newly loaded list.
                    gridControlTasks.DataSource = reminders;
                    if (!this.Visible)
                        this.Show(parent);
                    SetEnableStates();
                }
                else
                    this.Visible = false;
            }
        }

        private void ReminderView_Load(object sender, EventArgs e)
        {
            SetEnableStates();
            // Preselects the second default snooze time, so at least two defaults must exist.
            comboBoxEdit1.SelectedIndex = 1;
        }

        private void SetEnableStates()
        {
            // Both buttons act on FocusedTask, which is non-null only when exactly one row is
            // selected.
            simpleButtonDismiss.Enabled = this.FocusedTask != null;
            simpleButtonOpen.Enabled = this.FocusedTask != null;
        }

        private void ReminderView_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user close is turned into a hide; other close reasons proceed and dispose the
            // form.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                this.Visible = false;
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Looks the task up again by the reminder's OID on every read; it returns null for zero or
        /// several selected rows, or a row that is no TaskReminder.
        /// </summary>
        public BLL.FolderTaskItem FocusedTask
        {
            get 
            {
                if (gridViewTasks.SelectedRowsCount == 1)
                {
                    var reminder = gridViewTasks.GetRow(gridViewTasks.GetSelectedRows()[0]) as TaskReminder;
                    if (reminder == null)
                        return null;
                    else
                        return App.Instance.GetTaskById(reminder.OID);
                }
                else
                    return null;
            }
        }

        private void gridViewTasks_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            SetEnableStates();
        }

        private void simpleButtonDismiss_Click(object sender, EventArgs e)
        {
            // After clearing and saving, the immediate tick reloads the list, which hides the form
            // once no reminders remain.
            if (this.FocusedTask != null)
            {
                this.FocusedTask.CurrentUserReminder = null;
                App.Instance.SaveObject(this.FocusedTask);
                timer1_Tick(this, new EventArgs());
            }

        }

        private void simpleButtonOpen_Click(object sender, EventArgs e)
        {
            if (this.FocusedTask != null)
            {
                var view = new TaskView4(this.FocusedTask);
                view.Show(this);
            }
        }

        private void simpleButtonSnooze_Click(object sender, EventArgs e)
        {
            var time = comboBoxEdit1.SelectedItem as RemindTime;
            if (time != null)
            {
                // Snooze only delays the next tick, and a tick does nothing while Paused is set.
                timer1.Interval = time.minutesOffset * 60 * 1000; //convert minutes to milliseconds
                this.Visible = false;
            }
        }

        private void simpleButtonDismissAll_Click(object sender, EventArgs e)
        {
            try
            {
                // Rows whose task cannot be found are skipped. An exception stops the loop, leaves
                // the tasks already saved as they are, and skips the re-poll.
                for (int index = gridViewTasks.RowCount - 1; index >= 0; index--)
                {
                    var reminder = gridViewTasks.GetRow(index) as TaskReminder;
                    if (reminder != null)
                    {
                        var task = App.Instance.GetTaskById(reminder.OID);
                        if (task != null)
                        {
                            task.CurrentUserReminder = null;
                            App.Instance.SaveObject(task);
                        }
                    }
                }

                timer1_Tick(this, new EventArgs());
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, "Error in Task Reminder View");
            }
        }

        private void gridViewTasks_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            this.SetEnableStates();
        }

        private void gridControlTasks_DoubleClick(object sender, EventArgs e)
        {
            this.simpleButtonOpen_Click(sender, e);//same reaction as the open button
        }

        /// <summary>
        /// Plays a sound on each change to visible, whether from a poll or another caller.
        /// </summary>
        private void ReminderView_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.Visible)
                {
                    var config = App.Instance.GetUserLocalConfig();
                    if (config.PlayReminderSound)
                    {
                        System.Media.SoundPlayer player = null;
                        // A configured sound file is used only if it exists; otherwise the
                        // embedded reminder sound plays.
                        if (!string.IsNullOrEmpty(config.ReminderSoundFile) && File.Exists(config.ReminderSoundFile))
                        {
                            player = new System.Media.SoundPlayer(config.ReminderSoundFile);
                        }
                        else
                        {
                            player = new System.Media.SoundPlayer(Gartarel.Resources.Sounds.reminder_new);
                        }

                        try
                        {
                            // Playback errors are logged as warnings and the player is disposed
                            // either way.
                            player.Play();
                        }
                        catch (Exception ex)
                        {
                            Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Warning);
                        }
                        finally
                        {
                            player.Dispose();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraGrid.GridControl gridControlTasks;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewTasks;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit1;
        private DevExpress.XtraEditors.SimpleButton simpleButtonDismiss;
        private DevExpress.XtraEditors.SimpleButton simpleButtonDismissAll;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSnooze;
        private DevExpress.XtraGrid.Columns.GridColumn colSubject;
        private DevExpress.XtraGrid.Columns.GridColumn colDeadline;
        private DevExpress.XtraEditors.SimpleButton simpleButtonOpen;

        protected override void Dispose(bool disposing)
        {
            // The poll timer is no component of the form: it stops with the form.
            if (disposing)
                timer1.Dispose();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Grid columns bind to the Subject and Deadline fields of each row, with Deadline shown as
        /// a short date.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReminderView));
            this.simpleButtonOpen = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonDismissAll = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonSnooze = new DevExpress.XtraEditors.SimpleButton();
            this.comboBoxEdit1 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.simpleButtonDismiss = new DevExpress.XtraEditors.SimpleButton();
            this.gridControlTasks = new DevExpress.XtraGrid.GridControl();
            this.gridViewTasks = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colSubject = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDeadline = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlTasks)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewTasks)).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButtonOpen
            // 
            this.simpleButtonOpen.AccessibleDescription = null;
            this.simpleButtonOpen.AccessibleName = null;
            resources.ApplyResources(this.simpleButtonOpen, "simpleButtonOpen");
            this.simpleButtonOpen.BackgroundImage = null;
            this.simpleButtonOpen.Name = "simpleButtonOpen";
            this.simpleButtonOpen.Click += new System.EventHandler(this.simpleButtonOpen_Click);
            // 
            // simpleButtonDismissAll
            // 
            this.simpleButtonDismissAll.AccessibleDescription = null;
            this.simpleButtonDismissAll.AccessibleName = null;
            resources.ApplyResources(this.simpleButtonDismissAll, "simpleButtonDismissAll");
            this.simpleButtonDismissAll.BackgroundImage = null;
            this.simpleButtonDismissAll.Name = "simpleButtonDismissAll";
            this.simpleButtonDismissAll.Click += new System.EventHandler(this.simpleButtonDismissAll_Click);
            // 
            // simpleButtonSnooze
            // 
            this.simpleButtonSnooze.AccessibleDescription = null;
            this.simpleButtonSnooze.AccessibleName = null;
            resources.ApplyResources(this.simpleButtonSnooze, "simpleButtonSnooze");
            this.simpleButtonSnooze.BackgroundImage = null;
            this.simpleButtonSnooze.Name = "simpleButtonSnooze";
            this.simpleButtonSnooze.Click += new System.EventHandler(this.simpleButtonSnooze_Click);
            // 
            // comboBoxEdit1
            // 
            resources.ApplyResources(this.comboBoxEdit1, "comboBoxEdit1");
            this.comboBoxEdit1.BackgroundImage = null;
            this.comboBoxEdit1.EditValue = null;
            this.comboBoxEdit1.Name = "comboBoxEdit1";
            this.comboBoxEdit1.Properties.AccessibleDescription = null;
            this.comboBoxEdit1.Properties.AccessibleName = null;
            this.comboBoxEdit1.Properties.AutoHeight = ((bool)(resources.GetObject("comboBoxEdit1.Properties.AutoHeight")));
            this.comboBoxEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEdit1.Properties.Buttons"))))});
            this.comboBoxEdit1.Properties.NullValuePrompt = resources.GetString("comboBoxEdit1.Properties.NullValuePrompt");
            this.comboBoxEdit1.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // simpleButtonDismiss
            // 
            this.simpleButtonDismiss.AccessibleDescription = null;
            this.simpleButtonDismiss.AccessibleName = null;
            resources.ApplyResources(this.simpleButtonDismiss, "simpleButtonDismiss");
            this.simpleButtonDismiss.BackgroundImage = null;
            this.simpleButtonDismiss.Name = "simpleButtonDismiss";
            this.simpleButtonDismiss.Click += new System.EventHandler(this.simpleButtonDismiss_Click);
            // 
            // gridControlTasks
            // 
            this.gridControlTasks.AccessibleDescription = null;
            this.gridControlTasks.AccessibleName = null;
            resources.ApplyResources(this.gridControlTasks, "gridControlTasks");
            this.gridControlTasks.BackgroundImage = null;
            this.gridControlTasks.EmbeddedNavigator.AccessibleDescription = null;
            this.gridControlTasks.EmbeddedNavigator.AccessibleName = null;
            this.gridControlTasks.EmbeddedNavigator.AllowHtmlTextInToolTip = ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("gridControlTasks.EmbeddedNavigator.AllowHtmlTextInToolTip")));
            this.gridControlTasks.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gridControlTasks.EmbeddedNavigator.Anchor")));
            this.gridControlTasks.EmbeddedNavigator.BackgroundImage = null;
            this.gridControlTasks.EmbeddedNavigator.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("gridControlTasks.EmbeddedNavigator.BackgroundImageLayout")));
            this.gridControlTasks.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gridControlTasks.EmbeddedNavigator.ImeMode")));
            this.gridControlTasks.EmbeddedNavigator.TextLocation = ((DevExpress.XtraEditors.NavigatorButtonsTextLocation)(resources.GetObject("gridControlTasks.EmbeddedNavigator.TextLocation")));
            this.gridControlTasks.EmbeddedNavigator.ToolTip = resources.GetString("gridControlTasks.EmbeddedNavigator.ToolTip");
            this.gridControlTasks.EmbeddedNavigator.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("gridControlTasks.EmbeddedNavigator.ToolTipIconType")));
            this.gridControlTasks.EmbeddedNavigator.ToolTipTitle = resources.GetString("gridControlTasks.EmbeddedNavigator.ToolTipTitle");
            this.gridControlTasks.Font = null;
            this.gridControlTasks.MainView = this.gridViewTasks;
            this.gridControlTasks.Name = "gridControlTasks";
            this.gridControlTasks.ShowOnlyPredefinedDetails = true;
            this.gridControlTasks.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewTasks});
            this.gridControlTasks.DoubleClick += new System.EventHandler(this.gridControlTasks_DoubleClick);
            // 
            // gridViewTasks
            // 
            this.gridViewTasks.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.gridViewTasks, "gridViewTasks");
            this.gridViewTasks.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSubject,
            this.colDeadline});
            this.gridViewTasks.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gridViewTasks.GridControl = this.gridControlTasks;
            this.gridViewTasks.Name = "gridViewTasks";
            this.gridViewTasks.OptionsBehavior.Editable = false;
            this.gridViewTasks.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewTasks.OptionsView.ShowGroupPanel = false;
            this.gridViewTasks.OptionsView.ShowIndicator = false;
            this.gridViewTasks.OptionsView.ShowVertLines = false;
            this.gridViewTasks.RowHeight = 35;
            this.gridViewTasks.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewTasks_FocusedRowChanged);
            this.gridViewTasks.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.gridViewTasks_SelectionChanged);
            // 
            // colSubject
            // 
            resources.ApplyResources(this.colSubject, "colSubject");
            this.colSubject.FieldName = "Subject";
            this.colSubject.Name = "colSubject";
            // 
            // colDeadline
            // 
            resources.ApplyResources(this.colDeadline, "colDeadline");
            this.colDeadline.DisplayFormat.FormatString = "d";
            this.colDeadline.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colDeadline.FieldName = "Deadline";
            this.colDeadline.Name = "colDeadline";
            // 
            // ReminderView
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.simpleButtonDismissAll);
            this.Controls.Add(this.simpleButtonSnooze);
            this.Controls.Add(this.simpleButtonDismiss);
            this.Controls.Add(this.gridControlTasks);
            this.Controls.Add(this.comboBoxEdit1);
            this.Controls.Add(this.simpleButtonOpen);
            this.Name = "ReminderView";
            this.Load += new System.EventHandler(this.ReminderView_Load);
            this.VisibleChanged += new System.EventHandler(this.ReminderView_VisibleChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ReminderView_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlTasks)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewTasks)).EndInit();
            this.ResumeLayout(false);
        }

    }
}
