// Stand-in for DevExpress.XtraScheduler.UI's command items and their controllers, and for the scheduler's commands,
// popup menu and reminders: holds only the members this project uses. A controller (SchedulerBarController,
// ViewNavigator, ViewSelector) binds its bar items to a SchedulerControl; each item runs its command on that control
// when clicked (navigate, today, zoom, switch view, group, new appointment or all-day event, open, edit series,
// delete) and shows whether it applies. The storage's due reminders are shown in a plain reminder form.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;

namespace DevExpress.XtraScheduler
{
    public partial class SchedulerControl
    {
        private Timer reminderTimer;
        private UI.RemindersForm remindersForm;
        private bool commandsHooked;

        /// <summary>Raised when the selection, the view or the grouping changes (the command items update).</summary>
        internal event EventHandler CommandsChanged;

        internal void HookCommands()
        {
            if (commandsHooked) return;
            commandsHooked = true;
            List.SelectedIndexChanged += (s, e) => OnCommandsChanged();
            ActiveViewChanged += (s, e) => OnCommandsChanged();
        }

        internal void OnCommandsChanged()
        {
            if (CommandsChanged != null) CommandsChanged(this, EventArgs.Empty);
        }

        private void OnVisibleDaysChanged()
        {
            RefreshData();
            if (VisibleIntervalChanged != null) VisibleIntervalChanged(this, EventArgs.Empty);
        }

        /// <summary>Moves the visible interval one step back (-1) or forward (1): a month in the month view, a week in the work week view, else the days shown.</summary>
        internal void Navigate(int direction)
        {
            if (activeViewType == SchedulerViewType.Month)
                Start = start.AddMonths(direction);
            else
                Start = start.AddDays(direction * (activeViewType == SchedulerViewType.WorkWeek ? 7 : ActiveView.Days));
        }

        internal void GotoToday() { Start = DateTime.Today; selectedInterval = new TimeInterval(DateTime.Today, DateTime.Today.AddDays(1)); }

        /// <summary>
        /// In the day and work week views zooming in makes the time cells shorter, zooming out longer; in the others
        /// zooming in shows fewer days (weeks in the week and month views), zooming out more.
        /// </summary>
        internal void Zoom(bool zoomIn)
        {
            SchedulerViewBase view = ActiveView;
            DayView dayView = view as DayView;
            if (dayView != null)
            {
                int at = Array.IndexOf(DayView.TimeScales, (int)dayView.TimeScale.TotalMinutes) + (zoomIn ? 1 : -1);
                if (at < 0 || at >= DayView.TimeScales.Length) return;
                dayView.TimeScale = TimeSpan.FromMinutes(DayView.TimeScales[at]);
                RefreshData();
                return;
            }
            int unit = view is WeekView ? 7 : 1;
            int count = view.Days / unit;
            count = zoomIn ? Math.Max(1, unit == 7 ? count - 1 : count / 2) : Math.Min(unit == 7 ? 12 : 62, unit == 7 ? count + 1 : count * 2);
            if (count * unit == view.Days) return;
            view.Days = count * unit;
            OnVisibleDaysChanged();
        }

        internal void SetGroupType(SchedulerGroupType type)
        {
            GroupType = type;
            OnCommandsChanged();
        }

        /// <summary>The list group of an appointment: its day, its resources, or (ungrouped day view) its start's time cell.</summary>
        private ListViewGroup GroupOf(Appointment a)
        {
            string key;
            if (groupType == SchedulerGroupType.Date || (groupType == SchedulerGroupType.None && a.AllDay))
                key = a.Start.Date.ToLongDateString();
            else if (groupType == SchedulerGroupType.None)
                return CellGroup(CellOf(a.Start));
            else
            {
                var names = a.ResourceIds.Select(id => storage.Resources.Items.FirstOrDefault(r => Equals(r.Id, id))).Select(r => r != null ? r.Caption : null).Where(n => n != null).ToList();
                key = names.Count > 0 ? string.Join(", ", names) : "(none)";
            }
            return List.Groups[key] ?? List.Groups.Add(key, key);
        }

        /// <summary>The start of the day view's time cell that holds the time.</summary>
        private DateTime CellOf(DateTime time)
        {
            int scale = (int)((DayView)ActiveView).TimeScale.TotalMinutes;
            return time.Date.AddMinutes((int)time.TimeOfDay.TotalMinutes / scale * scale);
        }

        private ListViewGroup CellGroup(DateTime cell)
        {
            string key = cell.ToLongDateString() + "  " + cell.ToShortTimeString() + " - " + (cell + ((DayView)ActiveView).TimeScale).ToShortTimeString();
            return List.Groups[key] ?? List.Groups.Add(key, key);
        }

        /// <summary>The edit form on a new appointment (or all-day event, or weekly recurring appointment) of the selected time cell or day; OK adds it to the storage.</summary>
        internal void NewAppointment(bool allDay, bool recurring)
        {
            if (storage == null) return;
            DateTime day = selectedInterval.Start.Date;
            Appointment a = new Appointment(recurring ? AppointmentType.Pattern : AppointmentType.Normal);
            if (allDay)
            {
                a.AllDay = true;
                a.Start = day;
                a.End = day.AddDays(1);
            }
            else if (selectedInterval.Duration < TimeSpan.FromDays(1))
            {
                // The selected time cell.
                a.Start = selectedInterval.Start;
                a.End = selectedInterval.End;
            }
            else
            {
                a.Start = day.AddHours(day == DateTime.Today ? Math.Min(DateTime.Now.Hour + 1, 23) : 9);
                a.End = a.Start.AddMinutes(30);
            }
            if (recurring)
                a.RecurrenceInfo = new RecurrenceInfo(a.Start) { Type = RecurrenceType.Weekly, WeekDays = (WeekDays)(1 << (int)a.Start.DayOfWeek), Range = RecurrenceRange.NoEndDate };
            if (InitNewAppointment != null) InitNewAppointment(this, new AppointmentEventArgs(a));
            // An all-day appointment covers whole days, whatever duration the handler gave it.
            if (a.AllDay && a.End < a.Start.AddDays(1)) a.End = a.Start.AddDays(1);
            using (var form = new UI.AppointmentForm(this, a))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                    storage.Appointments.Add(a);
            }
        }

        /// <summary>The edit form on the selected appointment, or on the series it belongs to.</summary>
        internal void OpenSelected(bool series)
        {
            Appointment a = SelectedAppointments.FirstOrDefault();
            if (a == null) return;
            if (series && a.RecurrencePattern != null) a = a.RecurrencePattern;
            ShowEditAppointmentForm(a);
        }

        /// <summary>Deletes the selected appointments; for an occurrence of a series the user chooses the occurrence or the series.</summary>
        internal void DeleteSelected()
        {
            List<Appointment> selected = SelectedAppointments;
            Appointment occurrence = selected.FirstOrDefault(a => a.RecurrencePattern != null);
            if (occurrence != null)
                using (var form = new UI.DeleteRecurrenceForm(occurrence.Subject))
                {
                    if (form.ShowDialog(this) != DialogResult.OK) return;
                    if (form.Series) selected = selected.Select(a => a.RecurrencePattern ?? a).Distinct().ToList();
                }
            // Removals first: an occurrence's exception, once stored, has the storage read anew.
            foreach (Appointment a in selected.OrderBy(a => a.RecurrencePattern != null)) a.Delete();
        }

        /// <summary>
        /// Over an appointment (selected by the click) the default menu: open, edit series (recurring ones), delete
        /// and the items that make new appointments; over free space or an empty time cell the cell menu of new items and Go to Today.
        /// </summary>
        private void ShowMenu(Point pt)
        {
            ListViewItem hit = List.GetItemAt(pt.X, pt.Y);
            if (hit != null && !hit.Selected)
            {
                List.SelectedItems.Clear();
                hit.Selected = true;
            }
            // Over an empty time cell the cell menu.
            if (hit != null && !(hit.Tag is Appointment)) hit = null;
            var menu = new SchedulerPopupMenu(hit != null ? SchedulerMenuItemId.DefaultMenu : SchedulerMenuItemId.CellMenu);
            if (hit != null)
            {
                Appointment a = (Appointment)hit.Tag;
                menu.Items.Add(new SchedulerMenuItem("Open", SchedulerMenuItemId.OpenAppointment, () => OpenSelected(false)));
                if (a.IsRecurring)
                    menu.Items.Add(new SchedulerMenuItem("Edit Series", SchedulerMenuItemId.EditSeries, () => OpenSelected(true)));
                menu.Items.Add(new SchedulerMenuItem("Delete", SchedulerMenuItemId.DeleteAppointment, DeleteSelected));
            }
            menu.Items.Add(new SchedulerMenuItem("New Appointment", SchedulerMenuItemId.NewAppointment, () => NewAppointment(false, false)) { BeginGroup = hit != null });
            menu.Items.Add(new SchedulerMenuItem("New All Day Event", SchedulerMenuItemId.NewAllDayEvent, () => NewAppointment(true, false)));
            menu.Items.Add(new SchedulerMenuItem("New Recurring Appointment", SchedulerMenuItemId.NewRecurringAppointment, () => NewAppointment(false, true)));
            if (hit == null)
                menu.Items.Add(new SchedulerMenuItem("Go to Today", SchedulerMenuItemId.GotoToday, GotoToday) { BeginGroup = true });
            if (PreparePopupMenu != null) PreparePopupMenu(this, new PreparePopupMenuEventArgs(menu));
            menu.ShowPopup(List, pt);
        }

        /// <summary>Every few seconds the due reminders of the storage (while it enables them) show in the reminder form.</summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (reminderTimer != null) return;
            reminderTimer = new Timer { Interval = 5000 };
            reminderTimer.Tick += (s, a) => ShowDueReminders();
            reminderTimer.Start();
            Disposed += (s, a) => reminderTimer.Dispose();
        }

        internal void ShowDueReminders()
        {
            List<Appointment> due = storage != null && storage.EnableReminders ? storage.DueReminders() : new List<Appointment>();
            if (due.Count == 0)
            {
                if (remindersForm != null) remindersForm.Close();
                return;
            }
            if (remindersForm == null || remindersForm.IsDisposed)
            {
                remindersForm = new UI.RemindersForm(storage);
                remindersForm.Show(FindForm());
            }
            remindersForm.SetReminders(due);
        }
    }

    public partial class SchedulerStorageBase
    {
        /// <summary>Raised when the appointments are read anew from the data source (the control lists them).</summary>
        internal event EventHandler Reloaded;

        internal void OnReloaded()
        {
            if (Reloaded != null) Reloaded(this, EventArgs.Empty);
        }

        /// <summary>The appointments whose reminder is due now.</summary>
        internal List<Appointment> DueReminders()
        {
            return AppointmentStorage.Items.Where(a => a.HasReminder && a.Reminder.AlertTime <= DateTime.Now).OrderBy(a => a.Reminder.AlertTime).ToList();
        }

        /// <summary>Sets (null: dismisses) the appointment's reminder and writes it to the bound row as reminder XML.</summary>
        internal void SetReminder(Appointment a, DateTime? alertTime)
        {
            a.Reminder = alertTime.HasValue ? new Reminder(a) { AlertTime = alertTime.Value } : null;
            AppointmentStorage.OnChanged(a, "ReminderInfo", a.Reminder != null ? ReminderXml.ToXml(a.Reminder) : "");
        }
    }

    /// <summary>The reminder XML of the ReminderInfo mapping: &lt;Reminders&gt;&lt;Reminder AlertTime="MM/dd/yyyy HH:mm:ss" TimeBeforeStart="…" /&gt;&lt;/Reminders&gt;.</summary>
    internal static class ReminderXml
    {
        private const string DateFormat = "MM/dd/yyyy HH:mm:ss";

        public static object AlertTime(string xml)
        {
            try
            {
                var reminder = System.Xml.Linq.XElement.Parse(xml).Element("Reminder");
                DateTime d;
                if (reminder != null && DateTime.TryParseExact((string)reminder.Attribute("AlertTime"), DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                    return d;
            }
            catch (System.Xml.XmlException) { }
            return null;
        }

        public static string ToXml(Reminder reminder)
        {
            return string.Format("<Reminders><Reminder AlertTime=\"{0}\" TimeBeforeStart=\"{1}\" /></Reminders>",
                reminder.AlertTime.ToString(DateFormat, CultureInfo.InvariantCulture), reminder.TimeBeforeStart.ToString("c", CultureInfo.InvariantCulture));
        }
    }
}

namespace DevExpress.XtraScheduler.UI
{
    public class ViewNavigatorRibbonPageGroup : DevExpress.XtraBars.Ribbon.RibbonPageGroup { }
    public class ViewSelectorRibbonPageGroup : DevExpress.XtraBars.Ribbon.RibbonPageGroup { }

    /// <summary>Binds its bar items to the scheduler control they run their commands on.</summary>
    public class SchedulerBarController : Component
    {
        private SchedulerControl control;

        public SchedulerBarController() { BarItems = new List<BarItem>(); }
        public SchedulerBarController(IContainer container) : this() { if (container != null) container.Add(this); }

        public List<BarItem> BarItems { get; private set; }

        public SchedulerControl Control
        {
            get { return control; }
            set
            {
                control = value;
                foreach (ISchedulerCommandItem item in BarItems.OfType<ISchedulerCommandItem>()) item.Bind(value);
            }
        }
    }

    public class ViewNavigator : SchedulerBarController
    {
        public ViewNavigator() { }
        public ViewNavigator(IContainer container) : base(container) { }
    }

    public class ViewSelector : SchedulerBarController
    {
        public ViewSelector() { }
        public ViewSelector(IContainer container) : base(container) { }
    }

    internal interface ISchedulerCommandItem
    {
        void Bind(SchedulerControl control);
    }

    /// <summary>A button that runs its command on the bound scheduler control; disabled where the command does not apply.</summary>
    public abstract class SchedulerCommandBarButtonItem : BarButtonItem, ISchedulerCommandItem
    {
        protected SchedulerControl Control { get; private set; }

        void ISchedulerCommandItem.Bind(SchedulerControl control)
        {
            Control = control;
            if (control == null) return;
            control.HookCommands();
            control.CommandsChanged += (s, e) => Enabled = CanExecute();
            Enabled = CanExecute();
        }

        protected virtual bool CanExecute() { return true; }
        protected abstract void Execute();

        internal override void PerformClick(BarItemLink link)
        {
            if (!Enabled) return;
            base.PerformClick(link);
            if (Control != null) Execute();
        }
    }

    /// <summary>A check item that runs its command on the bound scheduler control and is checked while its state is the control's.</summary>
    public abstract class SchedulerCommandBarCheckItem : BarCheckItem, ISchedulerCommandItem
    {
        protected SchedulerControl Control { get; private set; }

        void ISchedulerCommandItem.Bind(SchedulerControl control)
        {
            Control = control;
            if (control == null) return;
            control.HookCommands();
            control.CommandsChanged += (s, e) => Checked = IsActive();
            Checked = IsActive();
        }

        protected abstract bool IsActive();
        protected abstract void Execute();

        internal override void PerformClick(BarItemLink link)
        {
            if (!Enabled) return;
            base.PerformClick(link);
            if (Control == null) return;
            Execute();
            Checked = IsActive();
        }
    }

    public class ViewNavigatorBackwardItem : SchedulerCommandBarButtonItem
    {
        protected override void Execute() { Control.Navigate(-1); }
    }

    public class ViewNavigatorForwardItem : SchedulerCommandBarButtonItem
    {
        protected override void Execute() { Control.Navigate(1); }
    }

    public class ViewNavigatorTodayItem : SchedulerCommandBarButtonItem
    {
        protected override void Execute() { Control.GotoToday(); }
    }

    public class ViewNavigatorZoomInItem : SchedulerCommandBarButtonItem
    {
        protected override void Execute() { Control.Zoom(true); }
    }

    public class ViewNavigatorZoomOutItem : SchedulerCommandBarButtonItem
    {
        protected override void Execute() { Control.Zoom(false); }
    }

    /// <summary>Switches the control to its view.</summary>
    public class ViewSelectorItem : SchedulerCommandBarCheckItem
    {
        public ViewSelectorItem() { }
        public ViewSelectorItem(SchedulerViewType viewType) { SchedulerViewType = viewType; }

        public SchedulerViewType SchedulerViewType { get; set; }

        protected override bool IsActive() { return Control.ActiveViewType == SchedulerViewType; }
        protected override void Execute() { Control.ActiveViewType = SchedulerViewType; }
    }

    /// <summary>Groups the control's appointments by nothing, date or resource.</summary>
    public class GroupBySelectorItem : SchedulerCommandBarCheckItem
    {
        public GroupBySelectorItem() { }
        public GroupBySelectorItem(SchedulerGroupType groupType) { GroupType = groupType; }

        public SchedulerGroupType GroupType { get; set; }

        protected override bool IsActive() { return Control.GroupType == GroupType; }
        protected override void Execute() { Control.SetGroupType(GroupType); }
    }

    public class NewAppointmentItem : SchedulerCommandBarButtonItem
    {
        protected override void Execute() { Control.NewAppointment(false, false); }
    }

    public class NewAllDayEventItem : SchedulerCommandBarButtonItem
    {
        protected override void Execute() { Control.NewAppointment(true, false); }
    }

    public class OpenAppointmentItem : SchedulerCommandBarButtonItem
    {
        protected override bool CanExecute() { return Control.SelectedAppointments.Count == 1; }
        protected override void Execute() { Control.OpenSelected(false); }
    }

    public class EditAppointmentSeriesItem : SchedulerCommandBarButtonItem
    {
        protected override bool CanExecute() { return Control.SelectedAppointments.Count == 1 && Control.SelectedAppointments[0].IsRecurring; }
        protected override void Execute() { Control.OpenSelected(true); }
    }

    public class DeleteAppointmentsItem : SchedulerCommandBarButtonItem
    {
        protected override bool CanExecute() { return Control.SelectedAppointments.Count > 0; }
        protected override void Execute() { Control.DeleteSelected(); }
    }

    /// <summary>A plain reminder form: the due appointments, Dismiss and Snooze (by the chosen minutes).</summary>
    internal class RemindersForm : Form
    {
        private readonly SchedulerStorageBase storage;
        private readonly ListBox list = new ListBox { Left = 10, Top = 10, Width = 390, Height = 150, SelectionMode = SelectionMode.MultiExtended };
        private readonly ComboBox snooze = new ComboBox { Left = 10, Top = 172, Width = 120, DropDownStyle = ComboBoxStyle.DropDownList };

        public RemindersForm(SchedulerStorageBase storage)
        {
            this.storage = storage;
            Text = "Reminders";
            Size = new Size(425, 245);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ShowInTaskbar = false;
            foreach (int minutes in new[] { 5, 10, 15, 30, 60 }) snooze.Items.Add(minutes + " minutes");
            snooze.SelectedIndex = 0;
            var snoozeButton = new Button { Text = "Snooze", Left = 140, Top = 170, Width = 80 };
            var dismiss = new Button { Text = "Dismiss", Left = 230, Top = 170, Width = 80 };
            var dismissAll = new Button { Text = "Dismiss all", Left = 320, Top = 170, Width = 80 };
            snoozeButton.Click += (s, e) => Apply(Selected(), DateTime.Now.AddMinutes(new[] { 5, 10, 15, 30, 60 }[snooze.SelectedIndex]));
            dismiss.Click += (s, e) => Apply(Selected(), null);
            dismissAll.Click += (s, e) => Apply(list.Items.Cast<Entry>().Select(i => i.Appointment).ToList(), null);
            Controls.AddRange(new Control[] { list, snooze, snoozeButton, dismiss, dismissAll });
        }

        private class Entry
        {
            public Appointment Appointment { get; set; }
            public override string ToString() { return Appointment.Start.ToString("g") + "  " + Appointment.Subject; }
        }

        /// <summary>Lists the due appointments; the selected ones stay selected (after a reload of the storage: those of the same data row).</summary>
        public void SetReminders(List<Appointment> due)
        {
            var selected = Selected();
            list.BeginUpdate();
            list.Items.Clear();
            foreach (Appointment a in due) list.Items.Add(new Entry { Appointment = a });
            for (int i = 0; i < list.Items.Count; i++)
                if (selected.Any(a => a == due[i] || (a.Row != null && a.Row == due[i].Row)) || (selected.Count == 0 && i == 0)) list.SetSelected(i, true);
            list.EndUpdate();
        }

        private List<Appointment> Selected() { return list.SelectedItems.Cast<Entry>().Select(i => i.Appointment).ToList(); }

        private void Apply(List<Appointment> appointments, DateTime? alertTime)
        {
            foreach (Appointment a in appointments) storage.SetReminder(a, alertTime);
            var due = storage.DueReminders();
            if (due.Count == 0) Close(); else SetReminders(due);
        }
    }
}
