// Stand-in for DevExpress.XtraScheduler (+ .Drawing, .UI, .Xml, .Reporting):
// holds only the members this project calls. A SchedulerStorage holds appointments (its own or
// read from a bound data source through the mappings) and raises their add/change/delete events;
// the SchedulerControl lists the appointments of its visible interval plainly (in the day views under
// their time cells, an empty cell of the work time as an empty row, under "work time only" no appointment
// outside it; the work week view only its work days, the month view without weekend no Saturday and Sunday;
// a recurring one's occurrences there: XtraScheduler.Recurrence.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraScheduler
{
    public enum AppointmentType { Normal, Pattern, Occurrence, ChangedOccurrence, DeletedOccurrence }
    public enum RecurrenceType { Daily, Weekly, Monthly, Yearly, Minutely, Hourly }
    public enum RecurrenceRange { NoEndDate, OccurrenceCount, EndByDate }
    [Flags]
    public enum WeekDays
    {
        Sunday = 1, Monday = 2, Tuesday = 4, Wednesday = 8, Thursday = 16, Friday = 32, Saturday = 64,
        WeekendDays = 65, WorkDays = 62, EveryDay = 127, AllWeek = 127
    }
    public enum WeekOfMonth { None, First, Second, Third, Fourth, Last }
    public enum SchedulerViewType { Day, Week, Month, Timeline, WorkWeek, Gantt }
    public enum SchedulerGroupType { None, Date, Resource }
    public enum AppointmentStatusDisplayType { Never, Time, Bounds }
    public enum AppointmentTimeVisibility { Auto, Always, Never }
    public enum AppointmentTimeDisplayType { Auto, Clock, Text }

    public interface IAppointmentView
    {
        Appointment Appointment { get; }
    }

    /// <summary>A span of time.</summary>
    public class TimeInterval
    {
        public TimeInterval() { }
        public TimeInterval(DateTime start, DateTime end) { Start = start; End = end; }
        public TimeInterval(DateTime start, TimeSpan duration) : this(start, start + duration) { }

        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public TimeSpan Duration { get { return End - Start; } }
        public bool LongerThanADay { get { return Duration > TimeSpan.FromDays(1); } }
        public bool AllDay { get { return Start == Start.Date && End == End.Date && End > Start; } }

        public bool IntersectsWith(TimeInterval other)
        {
            return Start < other.End && other.Start < End || Start == other.Start;
        }

        public override string ToString() { return Start + " - " + End; }
    }

    /// <summary>The recurrence rule of a pattern appointment.</summary>
    public class RecurrenceInfo
    {
        public RecurrenceInfo() { Id = Guid.NewGuid(); Periodicity = 1; Start = DateTime.Today; End = Start; }
        public RecurrenceInfo(DateTime start) : this() { Start = start; End = start; }
        public RecurrenceInfo(DateTime start, int occurrenceCount) : this(start)
        {
            OccurrenceCount = occurrenceCount;
            Range = RecurrenceRange.OccurrenceCount;
        }

        public Guid Id { get; set; }
        public RecurrenceType Type { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public RecurrenceRange Range { get; set; }
        public int OccurrenceCount { get; set; }
        public int Periodicity { get; set; }
        public WeekDays WeekDays { get; set; }
        public WeekOfMonth WeekOfMonth { get; set; }
        public int DayNumber { get; set; }
        public int Month { get; set; }
        /// <summary>The index of the occurrence that an exception (changed or deleted occurrence) stands for.</summary>
        internal int? Index { get; set; }
    }

    public class Reminder
    {
        public Reminder(Appointment appointment) { Appointment = appointment; }
        public Appointment Appointment { get; private set; }
        public DateTime AlertTime { get; set; }
        public TimeSpan TimeBeforeStart { get { return Appointment.Start - AlertTime; } set { AlertTime = Appointment.Start - value; } }
    }

    public class Resource
    {
        public Resource() { }
        public Resource(object id, string caption) { Id = id; Caption = caption; }
        public object Id { get; set; }
        public string Caption { get; set; }
        public Color Color { get; set; }
        public Image Image { get; set; }
        public bool Visible { get; set; } = true;
        public CustomFieldCollection CustomFields { get; } = new CustomFieldCollection();
        public Color GetColor() { return Color; }
        public void SetColor(Color color) { Color = color; }
        internal object Row { get; set; }
        /// <summary>
        /// The storage argument is ignored here: the result is the row recorded when the resource
        /// was read from a resource data source, and null for a resource made in code. DevExpress
        /// looks the row up through the storage that is passed.
        /// </summary>
        public object GetRow(ISchedulerStorageBase storage) { return Row; }
    }

    public class AppointmentCustomFieldMapping
    {
        public AppointmentCustomFieldMapping(string name, string member) { Name = name; Member = member; }
        public string Name { get; set; }
        public string Member { get; set; }
    }

    public class AppointmentCustomFieldMappingCollection : List<AppointmentCustomFieldMapping> { }

    /// <summary>Names of the data source members that give an appointment's fields.</summary>
    public class AppointmentMappingInfo
    {
        public string AllDay { get; set; }
        public string Description { get; set; }
        public string End { get; set; }
        public string Label { get; set; }
        public string Location { get; set; }
        public string RecurrenceInfo { get; set; }
        public string ReminderInfo { get; set; }
        public string ResourceId { get; set; }
        public string Start { get; set; }
        public string Status { get; set; }
        public string Subject { get; set; }
        public string Type { get; set; }
    }

    public class ResourceMappingInfo
    {
        public string Caption { get; set; }
        public string Color { get; set; }
        public string Id { get; set; }
        public string Image { get; set; }
    }

    public class CustomFieldCollection
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal Appointment Owner;

        public object this[string name]
        {
            get { object v; return values.TryGetValue(name, out v) ? v : null; }
            set
            {
                values[name] = value;
                if (Owner != null) Owner.Changed(name, value);
            }
        }

        internal void Load(string name, object value) { values[name] = value; }
    }

    /// <summary>One appointment, held by a storage.</summary>
    public class Appointment
    {
        private DateTime start, end;
        private string subject, location, description;
        private bool allDay;
        private int label, statusId;
        private object resourceId;
        internal SchedulerStorageBase Storage;
        internal object Row;
        internal bool Loading;

        public Appointment() : this(AppointmentType.Normal) { }
        public Appointment(AppointmentType type)
        {
            Type = type;
            Id = Guid.NewGuid();
            CustomFields = new CustomFieldCollection { Owner = this };
            ResourceIds = new AppointmentResourceIdCollection(this);
            start = DateTime.Now.Date; end = start;
            if (type == AppointmentType.Pattern) RecurrenceInfo = new RecurrenceInfo(start);
        }
        public Appointment(DateTime start, DateTime end) : this() { this.start = start; this.end = end; }
        public Appointment(DateTime start, DateTime end, string subject) : this(start, end) { this.subject = subject; }

        public object Id { get; internal set; }
        public AppointmentType Type { get; internal set; }
        public DateTime Start { get { return start; } set { start = value; Changed("Start", value); } }
        public DateTime End { get { return end; } set { end = value; Changed("End", value); } }
        public TimeSpan Duration { get { return end - start; } set { End = start + value; } }
        public string Subject { get { return subject; } set { subject = value; Changed("Subject", value); } }
        public string Location { get { return location; } set { location = value; Changed("Location", value); } }
        public string Description { get { return description; } set { description = value; Changed("Description", value); } }
        public bool AllDay { get { return allDay; } set { allDay = value; Changed("AllDay", value); } }
        public int LabelId { get { return label; } set { label = value; Changed("Label", value); } }
        public int StatusId { get { return statusId; } set { statusId = value; Changed("Status", value); } }
        public object ResourceId { get { return resourceId; } set { resourceId = value; Changed("ResourceId", value); } }
        public AppointmentResourceIdCollection ResourceIds { get; private set; }
        public RecurrenceInfo RecurrenceInfo { get; set; }
        public Reminder Reminder { get; set; }
        /// <summary>Set, the appointment gets a reminder (15 minutes before its start) unless it has one.</summary>
        public bool HasReminder
        {
            get { return Reminder != null; }
            set { Reminder = !value ? null : Reminder ?? new Reminder(this) { TimeBeforeStart = TimeSpan.FromMinutes(15) }; }
        }
        public CustomFieldCollection CustomFields { get; private set; }
        public int RecurrenceIndex { get; internal set; }
        public Appointment RecurrencePattern { get; internal set; }
        public bool IsRecurring { get { return Type != AppointmentType.Normal; } }
        public bool IsOccurrence { get { return Type == AppointmentType.Occurrence || Type == AppointmentType.ChangedOccurrence; } }
        public bool IsException { get { return Type == AppointmentType.ChangedOccurrence || Type == AppointmentType.DeletedOccurrence; } }
        public bool LongerThanADay { get { return Duration > TimeSpan.FromDays(1); } }

        /// <summary>The data source row this appointment was read from (null when it has none).</summary>
        public object GetRow(ISchedulerStorageBase storage) { return Row; }

        /// <summary>Removes the appointment (a pattern with its exceptions); an occurrence becomes a deleted occurrence.</summary>
        public void Delete()
        {
            if (Storage == null) return;
            if (Type == AppointmentType.Occurrence)
                Storage.AppointmentStorage.Add(SchedulerStorageBase.ToException(this, AppointmentType.DeletedOccurrence));
            else if (Type == AppointmentType.ChangedOccurrence)
            {
                Type = AppointmentType.DeletedOccurrence;
                Changed("Type", (int)Type);
            }
            else Storage.AppointmentStorage.Remove(this);
        }

        public Appointment Copy()
        {
            Appointment copy = new Appointment(Type);
            copy.Loading = true;
            copy.Start = start; copy.End = end; copy.Subject = subject; copy.Location = location;
            copy.Description = description; copy.AllDay = allDay; copy.LabelId = label; copy.StatusId = statusId;
            copy.ResourceId = resourceId;
            foreach (object id in ResourceIds) copy.ResourceIds.Add(id);
            copy.RecurrenceInfo = RecurrenceInfo;
            copy.Loading = false;
            return copy;
        }

        internal int UpdateLevel;
        internal bool ChangedInUpdate;

        /// <summary>The changes made until EndUpdate reach the storage as one change.</summary>
        public void BeginUpdate() { UpdateLevel++; }

        public void EndUpdate()
        {
            if (--UpdateLevel > 0 || !ChangedInUpdate) return;
            ChangedInUpdate = false;
            if (Storage != null) Storage.RaiseChanged(new PersistentObjectsEventArgs(new[] { this }));
        }

        /// <summary>Writes a changed field back to the bound row and tells the storage.</summary>
        internal void Changed(string field, object value)
        {
            if (Loading) return;
            if (Storage != null) Storage.AppointmentStorage.OnChanged(this, field, value);
        }
    }

    public class AppointmentResourceIdCollection : List<object>
    {
        private readonly Appointment owner;
        internal AppointmentResourceIdCollection(Appointment owner) { this.owner = owner; }
        public new void Add(object id)
        {
            base.Add(id);
            if (Count == 1) owner.ResourceId = id; else owner.Changed("ResourceIds", this);
        }
    }

    public class AppointmentBaseCollection : List<Appointment>
    {
        public AppointmentBaseCollection() { }
        public AppointmentBaseCollection(IEnumerable<Appointment> items) : base(items) { }

        /// <summary>The appointments of this collection that meet the interval.</summary>
        public AppointmentBaseCollection GetAppointments(TimeInterval interval)
        {
            return new AppointmentBaseCollection(this.Where(a => new TimeInterval(a.Start, a.End).IntersectsWith(interval)));
        }

        public static AppointmentBaseCollection GetAppointmentsFromSortedCollection(AppointmentBaseCollection appointments, TimeInterval interval)
        {
            return appointments.GetAppointments(interval);
        }
    }

    public class AppointmentStartDateComparer : IComparer<Appointment>
    {
        public int Compare(Appointment x, Appointment y) { return x.Start.CompareTo(y.Start); }
    }

    public class AppointmentCollection : AppointmentBaseCollection { }

    public class ResourceBaseCollection : List<Resource> { }
    public class ResourceCollection : ResourceBaseCollection { }

    public class PersistentObjectsEventArgs : EventArgs
    {
        public PersistentObjectsEventArgs(IList objects) { Objects = objects; }
        public IList Objects { get; private set; }
    }
    public delegate void PersistentObjectsEventHandler(object sender, PersistentObjectsEventArgs e);

    public class PersistentObjectCancelEventArgs : CancelEventArgs
    {
        public PersistentObjectCancelEventArgs(object obj) { Object = obj; }
        public object Object { get; private set; }
    }
    public delegate void PersistentObjectCancelEventHandler(object sender, PersistentObjectCancelEventArgs e);

    /// <summary>The appointments of a storage: its own, or read from DataSource through Mappings.</summary>
    public class AppointmentStorage
    {
        private readonly SchedulerStorageBase storage;
        private readonly AppointmentCollection items = new AppointmentCollection();
        private object dataSource;

        internal AppointmentStorage(SchedulerStorageBase storage)
        {
            this.storage = storage;
            Mappings = new AppointmentMappingInfo();
            CustomFieldMappings = new AppointmentCustomFieldMappingCollection();
        }

        public AppointmentMappingInfo Mappings { get; private set; }
        public AppointmentCustomFieldMappingCollection CustomFieldMappings { get; private set; }
        /// <summary>
        /// Only stored in this stub. Reload reads the ResourceId member as a list of ids whenever
        /// it holds an enumerable other than a string, and as one id otherwise, whatever this is
        /// set to. DevExpress, with sharing on, keeps the ids in that member as an XML string.
        /// </summary>
        public bool ResourceSharing { get; set; }
        public AppointmentCollection Items { get { return items; } }
        public int Count { get { return items.Count; } }
        public Appointment this[int index] { get { return items[index]; } }

        public object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; Reload(); }
        }

        public Appointment CreateAppointment(AppointmentType type) { return new Appointment(type); }

        public int Add(Appointment appointment)
        {
            var cancel = new PersistentObjectCancelEventArgs(appointment);
            storage.RaiseInserting(cancel);
            if (cancel.Cancel) return -1;
            appointment.Storage = storage;
            items.Add(appointment);
            storage.RaiseInserted(new PersistentObjectsEventArgs(new[] { appointment }));
            return items.Count - 1;
        }

        public void Remove(Appointment appointment)
        {
            var cancel = new PersistentObjectCancelEventArgs(appointment);
            storage.RaiseDeleting(cancel);
            if (cancel.Cancel || !items.Remove(appointment)) return;
            var removed = new List<Appointment> { appointment };
            removed.AddRange(items.Where(e => SchedulerStorageBase.IsExceptionOf(e, appointment)));
            foreach (Appointment a in removed) items.Remove(a);
            storage.RaiseDeleted(new PersistentObjectsEventArgs(removed));
            foreach (Appointment a in removed) a.Storage = null;
        }

        public void Clear() { items.Clear(); }

        internal void OnChanged(Appointment appointment, string field, object value)
        {
            if (appointment.Row != null)
            {
                string member = MemberFor(field);
                if (member != null) DataMember.Set(appointment.Row, member, value);
            }
            if (appointment.UpdateLevel > 0)
                appointment.ChangedInUpdate = true;
            else
                storage.RaiseChanged(new PersistentObjectsEventArgs(new[] { appointment }));
        }

        private string MemberFor(string field)
        {
            switch (field)
            {
                case "Start": return Mappings.Start;
                case "End": return Mappings.End;
                case "Subject": return Mappings.Subject;
                case "Location": return Mappings.Location;
                case "Description": return Mappings.Description;
                case "AllDay": return Mappings.AllDay;
                case "Label": return Mappings.Label;
                case "Status": return Mappings.Status;
                case "ReminderInfo": return Mappings.ReminderInfo;
                case "RecurrenceInfo": return Mappings.RecurrenceInfo;
                case "Type": return Mappings.Type;
                default:
                    var cf = CustomFieldMappings.FirstOrDefault(m => m.Name == field);
                    return cf != null ? cf.Member : null;
            }
        }

        /// <summary>Reads the appointments anew from the data source.</summary>
        internal void Reload()
        {
            if (dataSource == null) return;
            items.Clear();
            IEnumerable rows = dataSource as IEnumerable;
            if (dataSource is IListSource) rows = ((IListSource)dataSource).GetList();
            if (rows == null) return;
            foreach (object row in rows)
            {
                Appointment a = new Appointment();
                a.Loading = true;
                a.Row = row;
                a.Storage = storage;
                object v;
                if ((v = DataMember.Get(row, Mappings.Type)) != null) a.Type = (AppointmentType)Convert.ToInt32(v);
                if ((v = DataMember.Get(row, Mappings.Start)) is DateTime) a.Start = (DateTime)v;
                if ((v = DataMember.Get(row, Mappings.End)) is DateTime) a.End = (DateTime)v;
                a.Subject = Convert.ToString(DataMember.Get(row, Mappings.Subject));
                a.Location = Convert.ToString(DataMember.Get(row, Mappings.Location));
                a.Description = Convert.ToString(DataMember.Get(row, Mappings.Description));
                if ((v = DataMember.Get(row, Mappings.AllDay)) != null) a.AllDay = Convert.ToBoolean(v);
                if ((v = DataMember.Get(row, Mappings.Label)) != null) a.LabelId = Convert.ToInt32(v);
                if ((v = DataMember.Get(row, Mappings.Status)) != null) a.StatusId = Convert.ToInt32(v);
                v = DataMember.Get(row, Mappings.ResourceId);
                if (v is IEnumerable && !(v is string))
                    foreach (object id in (IEnumerable)v) a.ResourceIds.Add(id);
                else if (v != null) a.ResourceIds.Add(v);
                string pattern = DataMember.Get(row, Mappings.RecurrenceInfo) as string;
                if (!string.IsNullOrEmpty(pattern)) a.RecurrenceInfo = Xml.RecurrenceInfoXmlPersistenceHelper.ObjectFromXml(pattern);
                if (a.IsException && a.RecurrenceInfo != null) a.RecurrenceIndex = a.RecurrenceInfo.Index ?? 0;
                object reminder = DataMember.Get(row, Mappings.ReminderInfo);
                object alert = reminder is DateTime ? reminder : reminder is string ? ReminderXml.AlertTime((string)reminder) : DataMember.Get(reminder, "AlertTime");
                if (alert is DateTime) a.Reminder = new Reminder(a) { AlertTime = (DateTime)alert };
                foreach (var cf in CustomFieldMappings) a.CustomFields.Load(cf.Name, DataMember.Get(row, cf.Member));
                a.Loading = false;
                items.Add(a);
            }
            storage.OnReloaded();
        }
    }

    public class ResourceStorage
    {
        private object dataSource;
        internal ResourceStorage() { Mappings = new ResourceMappingInfo(); Items = new ResourceCollection(); }

        public ResourceMappingInfo Mappings { get; private set; }
        public ResourceCollection Items { get; private set; }
        public int Count { get { return Items.Count; } }
        public Resource this[int index] { get { return Items[index]; } }
        public void Add(Resource resource) { Items.Add(resource); }

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                Items.Clear();
                // Only an IEnumerable gives rows here. A DataTable or DataSet is a list source but
                // not enumerable itself, so it leaves the collection empty. The appointment
                // storage above and DevExpress both bind to such a source.
                IEnumerable rows = value as IEnumerable;
                if (rows == null) return;
                foreach (object row in rows)
                {
                    Resource r = new Resource(DataMember.Get(row, Mappings.Id), Convert.ToString(DataMember.Get(row, Mappings.Caption)));
                    r.Row = row;
                    r.Image = DataMember.Get(row, Mappings.Image) as Image;
                    object color = DataMember.Get(row, Mappings.Color);
                    if (color is Color) r.Color = (Color)color;
                    else if (color is int) r.Color = ColorTranslator.FromOle((int)color);
                    Items.Add(r);
                }
            }
        }
    }

    public interface ISchedulerStorageBase { }

    public partial class SchedulerStorageBase : Component, ISchedulerStorageBase, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public Resource CreateResource(object resourceId) { return new Resource(resourceId, ""); }
        public Resource CreateResource(object resourceId, string caption) { return new Resource(resourceId, caption); }

        public SchedulerStorageBase()
        {
            AppointmentStorage = new AppointmentStorage(this);
            Resources = new ResourceStorage();
        }

        internal AppointmentStorage AppointmentStorage;
        public AppointmentStorage Appointments { get { return AppointmentStorage; } }
        public ResourceStorage Resources { get; private set; }
        public bool EnableReminders { get; set; } = true;

        public event PersistentObjectCancelEventHandler AppointmentInserting;
        public event PersistentObjectsEventHandler AppointmentsInserted;
        public event PersistentObjectsEventHandler AppointmentsChanged;
        public event PersistentObjectCancelEventHandler AppointmentDeleting;
        public event PersistentObjectsEventHandler AppointmentsDeleted;

        internal void RaiseInserting(PersistentObjectCancelEventArgs e) { if (AppointmentInserting != null) AppointmentInserting(this, e); }
        internal void RaiseInserted(PersistentObjectsEventArgs e) { if (AppointmentsInserted != null) AppointmentsInserted(this, e); }
        internal void RaiseChanged(PersistentObjectsEventArgs e)
        {
            // An occurrence that is changed becomes an exception of its pattern (a changed occurrence), which the storage adds.
            Appointment occurrence = e.Objects.Count == 1 ? e.Objects[0] as Appointment : null;
            if (occurrence != null && occurrence.Type == AppointmentType.Occurrence)
                AppointmentStorage.Add(ToException(occurrence, AppointmentType.ChangedOccurrence));
            else if (AppointmentsChanged != null) AppointmentsChanged(this, e);
        }
        internal void RaiseDeleting(PersistentObjectCancelEventArgs e) { if (AppointmentDeleting != null) AppointmentDeleting(this, e); }
        internal void RaiseDeleted(PersistentObjectsEventArgs e) { if (AppointmentsDeleted != null) AppointmentsDeleted(this, e); }

        public void RefreshData() { AppointmentStorage.Reload(); }

        /// <summary>The appointments (occurrences of patterns included) that meet the interval.</summary>
        public AppointmentBaseCollection GetAppointments(TimeInterval interval)
        {
            var result = new AppointmentBaseCollection();
            foreach (Appointment a in AppointmentStorage.Items)
                if (a.Type == AppointmentType.Pattern) result.AddRange(Occurrences(a, interval));
                else if (!a.IsException && new TimeInterval(a.Start, a.End).IntersectsWith(interval)) result.Add(a);
            return result;
        }

        public AppointmentBaseCollection GetAppointments(TimeInterval interval, bool useLazyLoading)
        {
            // The flag is ignored, so both overloads give the same collection. DevExpress uses the
            // flag to decide whether appointments may be loaded on demand.
            return GetAppointments(interval);
        }

        public AppointmentBaseCollection GetAppointments(DateTime start, DateTime end)
        {
            return GetAppointments(new TimeInterval(start, end));
        }
    }

    public class SchedulerStorage : SchedulerStorageBase
    {
        public SchedulerStorage() { }
        public SchedulerStorage(IContainer container) { container.Add(this); }
    }

    /// <summary>Reads and writes a named member of a data row (object property or DataRowView column).</summary>
    internal static class DataMember
    {
        public static object Get(object row, string member)
        {
            if (row == null || string.IsNullOrEmpty(member)) return null;
            DataRowViewLike(ref row);
            PropertyDescriptor p = TypeDescriptor.GetProperties(row).Find(member, true);
            if (p == null) return null;
            object v = p.GetValue(row);
            return v is DBNull ? null : v;
        }

        public static void Set(object row, string member, object value)
        {
            if (row == null || string.IsNullOrEmpty(member)) return;
            DataRowViewLike(ref row);
            PropertyDescriptor p = TypeDescriptor.GetProperties(row).Find(member, true);
            if (p == null || p.IsReadOnly) return;
            try { p.SetValue(row, value ?? (object)DBNull.Value); }
            catch (ArgumentException) { }
            catch (InvalidCastException) { }
        }

        private static void DataRowViewLike(ref object row)
        {
            System.Data.DataRow dr = row as System.Data.DataRow;
            if (dr != null && dr.Table != null)
            {
                int i = dr.Table.Rows.IndexOf(dr);
                if (i >= 0) row = dr.Table.DefaultView[i];
            }
        }
    }
}

namespace DevExpress.XtraScheduler.Xml
{
    /// <summary>Writes a RecurrenceInfo as the one-element XML that the RecurPattern column holds, and reads it back.</summary>
    public class RecurrenceInfoXmlPersistenceHelper
    {
        private const string DateFormat = "MM/dd/yyyy HH:mm:ss";
        private readonly RecurrenceInfo info;

        public RecurrenceInfoXmlPersistenceHelper(RecurrenceInfo info) { this.info = info; }

        public string ToXml()
        {
            var el = new System.Xml.Linq.XElement("RecurrenceInfo",
                new System.Xml.Linq.XAttribute("Start", info.Start.ToString(DateFormat, CultureInfo.InvariantCulture)),
                new System.Xml.Linq.XAttribute("End", info.End.ToString(DateFormat, CultureInfo.InvariantCulture)),
                new System.Xml.Linq.XAttribute("WeekDays", (int)info.WeekDays),
                new System.Xml.Linq.XAttribute("Id", info.Id),
                new System.Xml.Linq.XAttribute("OccurrenceCount", info.OccurrenceCount),
                new System.Xml.Linq.XAttribute("Periodicity", info.Periodicity),
                new System.Xml.Linq.XAttribute("Range", (int)info.Range),
                new System.Xml.Linq.XAttribute("Type", (int)info.Type),
                new System.Xml.Linq.XAttribute("DayNumber", info.DayNumber),
                new System.Xml.Linq.XAttribute("Month", info.Month),
                new System.Xml.Linq.XAttribute("WeekOfMonth", (int)info.WeekOfMonth));
            if (info.Index.HasValue) el.Add(new System.Xml.Linq.XAttribute("Index", info.Index.Value));
            return el.ToString(System.Xml.Linq.SaveOptions.DisableFormatting);
        }

        public static RecurrenceInfo ObjectFromXml(string xml)
        {
            var el = System.Xml.Linq.XElement.Parse(xml);
            Func<string, string> a = n => { var x = el.Attribute(n); return x == null ? null : x.Value; };
            Func<string, int> i = n => { int v; return int.TryParse(a(n), out v) ? v : 0; };
            var info = new RecurrenceInfo();
            DateTime d;
            if (DateTime.TryParseExact(a("Start"), DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) info.Start = d;
            if (DateTime.TryParseExact(a("End"), DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) info.End = d;
            Guid id;
            if (Guid.TryParse(a("Id"), out id)) info.Id = id;
            info.WeekDays = (WeekDays)i("WeekDays");
            info.OccurrenceCount = i("OccurrenceCount");
            info.Periodicity = Math.Max(1, i("Periodicity"));
            info.Range = (RecurrenceRange)i("Range");
            info.Type = (RecurrenceType)i("Type");
            info.DayNumber = i("DayNumber");
            info.Month = i("Month");
            info.WeekOfMonth = (WeekOfMonth)i("WeekOfMonth");
            if (a("Index") != null) info.Index = i("Index");
            return info;
        }
    }
}

namespace DevExpress.XtraScheduler
{
    public enum SchedulerMenuItemId
    {
        DefaultMenu, CellMenu, NewAppointment, NewAllDayEvent, NewRecurringAppointment, OpenAppointment,
        EditSeries, DeleteAppointment, StatusSubMenu, LabelSubMenu, GotoToday, SwitchViewMenu
    }

    public class SchedulerMenuItem : DevExpress.Utils.Menu.DXMenuItem
    {
        public SchedulerMenuItem(string caption, SchedulerMenuItemId id) : base(caption) { Id = id; }
        internal SchedulerMenuItem(string caption, SchedulerMenuItemId id, Action click) : base(caption, (s, e) => click()) { Id = id; }
        public SchedulerMenuItemId Id { get; private set; }
    }

    public class SchedulerSubMenuItem : DevExpress.Utils.Menu.DXSubMenuItem
    {
        public SchedulerSubMenuItem(string caption, SchedulerMenuItemId id) : base(caption) { Id = id; }
        public SchedulerMenuItemId Id { get; private set; }
    }

    public class SchedulerPopupMenu : DevExpress.Utils.Menu.DXPopupMenu
    {
        public SchedulerPopupMenu(SchedulerMenuItemId id) { Id = id; }
        public SchedulerMenuItemId Id { get; private set; }
        public Color Background { get; set; }

        private static SchedulerMenuItemId? IdOf(DevExpress.Utils.Menu.DXMenuItem item)
        {
            if (item is SchedulerMenuItem) return ((SchedulerMenuItem)item).Id;
            if (item is SchedulerSubMenuItem) return ((SchedulerSubMenuItem)item).Id;
            return null;
        }

        public DevExpress.Utils.Menu.DXMenuItem GetMenuItemById(SchedulerMenuItemId id)
        {
            return Items.FirstOrDefault(i => IdOf(i) == id);
        }

        public void RemoveMenuItem(SchedulerMenuItemId id) { Items.RemoveAll(i => IdOf(i) == id); }
    }

    public class PreparePopupMenuEventArgs : EventArgs
    {
        public PreparePopupMenuEventArgs(SchedulerPopupMenu menu) { Menu = menu; }
        public SchedulerPopupMenu Menu { get; private set; }
    }
    public delegate void PreparePopupMenuEventHandler(object sender, PreparePopupMenuEventArgs e);

    public class AppointmentEventArgs : EventArgs
    {
        public AppointmentEventArgs(Appointment appointment) { Appointment = appointment; }
        public Appointment Appointment { get; private set; }
    }
    public delegate void AppointmentEventHandler(object sender, AppointmentEventArgs e);

    public class AppointmentDisplayTextEventArgs : AppointmentEventArgs
    {
        public AppointmentDisplayTextEventArgs(Appointment appointment, string text, string description) : base(appointment)
        {
            Text = text; Description = description; ViewInfo = new Drawing.AppointmentViewInfo(appointment);
        }
        public Drawing.AppointmentViewInfo ViewInfo { get; private set; }
        public string Text { get; set; }
        public string Description { get; set; }
    }
    public delegate void AppointmentDisplayTextEventHandler(object sender, AppointmentDisplayTextEventArgs e);

    public class AppointmentViewInfoOptions
    {
        public bool ShowStartTime { get; set; }
        public bool ShowEndTime { get; set; }
    }

    public class AppointmentViewInfoCustomizingEventArgs : EventArgs
    {
        public AppointmentViewInfoCustomizingEventArgs(Drawing.AppointmentViewInfo viewInfo) { ViewInfo = viewInfo; }
        public Drawing.AppointmentViewInfo ViewInfo { get; private set; }
    }
    public delegate void AppointmentViewInfoCustomizingEventHandler(object sender, AppointmentViewInfoCustomizingEventArgs e);

    public class CustomDrawObjectEventArgs : EventArgs
    {
        private readonly Action drawDefault;
        public CustomDrawObjectEventArgs(object objectInfo, Graphics graphics, Rectangle bounds, Action drawDefault)
        {
            ObjectInfo = objectInfo; Graphics = graphics; Bounds = bounds; this.drawDefault = drawDefault;
        }
        public object ObjectInfo { get; private set; }
        public Graphics Graphics { get; private set; }
        public Rectangle Bounds { get; private set; }
        public bool Handled { get; set; }
        public void DrawDefault() { if (drawDefault != null) drawDefault(); }
    }
    public delegate void CustomDrawObjectEventHandler(object sender, CustomDrawObjectEventArgs e);

    public class TimeIntervalCollection : List<TimeInterval>
    {
        public DateTime Start { get { return Count == 0 ? DateTime.MinValue : this.Min(i => i.Start); } }
        public DateTime End { get { return Count == 0 ? DateTime.MinValue : this.Max(i => i.End); } }
    }

    public class TimeScale
    {
        public TimeScale(string displayName) { DisplayName = displayName; Enabled = true; Visible = true; }
        public string DisplayName { get; private set; }
        public bool Enabled { get; set; }
        public bool Visible { get; set; }
    }

    public class TimeScaleCollection : List<TimeScale> { }

    public class SchedulerHitInfo
    {
        public Point HitPoint { get; internal set; }
        public Appointment Appointment { get; internal set; }
        public TimeInterval Interval { get; internal set; }
    }

    public class SchedulerViewInfoBase
    {
        private readonly SchedulerViewBase view;
        internal SchedulerViewInfoBase(SchedulerViewBase view) { this.view = view; }

        /// <summary>The appointment under the point of the control's list (null: none).</summary>
        public SchedulerHitInfo CalcHitInfo(Point pt, bool layoutOnly)
        {
            // Here layoutOnly is ignored and the point is read in the list's coordinates. Only an
            // appointment row fills Appointment, and Interval is always the control's selected
            // interval. DevExpress bases the hit on the drawn cell under the point.
            var info = new SchedulerHitInfo { HitPoint = pt, Interval = view.SelectedInterval };
            SchedulerControl control = view.Control;
            if (control != null)
            {
                ListViewItem item = control.List.GetItemAt(pt.X, pt.Y);
                if (item != null) info.Appointment = item.Tag as Appointment;
            }
            return info;
        }
    }

    public class SchedulerViewAppearance
    {
        public SchedulerViewAppearance() { Appointment = new DevExpress.Utils.AppearanceObject(); Header = new DevExpress.Utils.AppearanceObject(); }
        public DevExpress.Utils.AppearanceObject Appointment { get; private set; }
        public DevExpress.Utils.AppearanceObject Header { get; private set; }
    }

    /// <summary>One of the control's views: the days it shows and the selected interval.</summary>
    public class SchedulerViewBase : ISupportInitialize
    {
        internal SchedulerControl Control;

        internal SchedulerViewBase(SchedulerControl control, SchedulerViewType type, int days)
        {
            Control = control;
            Type = type;
            Days = days;
            ViewInfo = new SchedulerViewInfoBase(this);
            Appearance = new SchedulerViewAppearance();
            Enabled = true;
        }

        public SchedulerViewType Type { get; private set; }
        internal int Days;
        public string Caption { get; set; }
        public bool Enabled { get; set; }
        public SchedulerGroupType GroupType { get; set; }
        public SchedulerViewInfoBase ViewInfo { get; private set; }
        public SchedulerViewAppearance Appearance { get; private set; }
        public DevExpress.Utils.SuperToolTip SuperTip { get; set; }
        public int VisibleResourceCount { get; set; }
        public TimeInterval SelectedInterval { get { return Control.SelectedInterval; } }

        /// <summary>
        /// From the start date; the week and work week views from the first day of its week, the month view from the first
        /// of its month: the days it shows, one interval for each run of them (all, where it would show none).
        /// </summary>
        public TimeIntervalCollection GetVisibleIntervals()
        {
            DateTime start = Control.Start;
            // The month view starts here on the first of the start's month, not at the start of
            // that day's week, and always spans 35 days from it. DevExpress lays its month view
            // out in whole weeks.
            if (this is MonthView)
                start = start.Date.AddDays(1 - start.Day);
            else if (this is WeekView || this is WorkWeekView)
                start = start.Date.AddDays(-(((int)start.DayOfWeek - (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 7) % 7));
            var shown = new TimeIntervalCollection();
            for (DateTime day = start; day < start.AddDays(Days); day = day.AddDays(1))
                if (!Shows(day.DayOfWeek)) continue;
                else if (shown.Count > 0 && shown[shown.Count - 1].End == day) shown[shown.Count - 1].End = day.AddDays(1);
                else shown.Add(new TimeInterval(day, day.AddDays(1)));
            return shown.Count > 0 ? shown : new TimeIntervalCollection { new TimeInterval(start, start.AddDays(Days)) };
        }

        internal virtual bool Shows(DayOfWeek day) { return true; }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class DayView : SchedulerViewBase
    {
        internal DayView(SchedulerControl c) : base(c, SchedulerViewType.Day, 1) { }
        public int VisibleDayCount { get { return Days; } set { Days = Math.Max(1, value); } }
        /// <summary>One time cell (the list groups the appointments by cell); zoom steps through TimeScales (minutes).</summary>
        public TimeSpan TimeScale { get; set; } = TimeSpan.FromMinutes(30);
        internal static readonly int[] TimeScales = { 60, 30, 15, 10, 6, 5 };
        /// <summary>The work time, whose empty time cells the list shows; under ShowWorkTimeOnly only what meets it (and all-day ones).</summary>
        public TimeOfDayInterval WorkTime { get; set; } = new TimeOfDayInterval { Start = TimeSpan.FromHours(9), End = TimeSpan.FromHours(18) };
        public bool ShowWorkTimeOnly { get; set; }
        /// <summary>
        /// Only stored: all-day appointments are listed whatever its value. DevExpress removes the
        /// all-day area above the time cells when it is off.
        /// </summary>
        public bool ShowAllDayArea { get; set; } = true;
        public bool ShowDayHeaders { get; set; } = true;
        public int VisibleDayColumnCount { get; set; }
        public int ColumnArrangement { get; set; }

        /// <summary>The work time of each day of the intervals.</summary>
        internal IEnumerable<TimeInterval> WorkTimes(TimeIntervalCollection days)
        {
            foreach (TimeInterval interval in days)
                for (DateTime day = interval.Start.Date; day < interval.End; day = day.AddDays(1))
                    yield return new TimeInterval(day + WorkTime.Start, day + WorkTime.End);
        }
    }

    /// <summary>The work days (Control.WorkDays) of the week.</summary>
    public class WorkWeekView : DayView
    {
        internal WorkWeekView(SchedulerControl c) : base(c) { Days = 7; }
        internal override bool Shows(DayOfWeek day) { return (Control.WorkDays.Days & (WeekDays)(1 << (int)day)) != 0; }
    }

    public class WeekView : SchedulerViewBase
    {
        internal WeekView(SchedulerControl c) : base(c, SchedulerViewType.Week, 7) { }
        public int VisibleWeekCount { get { return Days / 7; } set { Days = Math.Max(1, value) * 7; } }
        public int VisibleWeekDayColumnCount { get; set; }
        public int ColumnArrangement { get; set; }
    }

    public class MonthView : WeekView
    {
        internal MonthView(SchedulerControl c) : base(c) { Days = 35; }
        public bool ShowWeekend { get; set; } = true;
        /// <summary>
        /// Only stored: the list shows Saturday and Sunday like any other day. DevExpress draws the
        /// two as one shared cell when this is on.
        /// </summary>
        public bool CompressWeekend { get; set; } = true;
        internal override bool Shows(DayOfWeek day) { return ShowWeekend || day != DayOfWeek.Saturday && day != DayOfWeek.Sunday; }
    }

    /// <summary>The days of the week that the work week view shows.</summary>
    public class WorkDaysCollection
    {
        internal WeekDays Days = WeekDays.WorkDays;
        public void Clear() { Days = 0; }
        public void Add(WeekDays days) { Days |= days; }
    }

    public class TimelineView : SchedulerViewBase
    {
        internal TimelineView(SchedulerControl c) : base(c, SchedulerViewType.Timeline, 10)
        {
            Scales = new TimeScaleCollection();
            // The scales are only named and stored. This timeline is ten days from the start date,
            // listed like the other views, while DevExpress draws its timeline by its enabled
            // scales.
            foreach (string name in new[] { "Year", "Quarter", "Month", "Week", "Day", "Hour", "Minutes" }) Scales.Add(new TimeScale(name));
        }
        public TimeScaleCollection Scales { get; private set; }
    }

    /// <summary>Lists the storage's appointments that meet the visible interval.</summary>
    public partial class SchedulerControl : UserControl, ISupportInitialize, DevExpress.XtraPrinting.IPrintable, DevExpress.XtraPrinting.IPrintableRows
    {
        private SchedulerStorage storage;
        private DateTime start = DateTime.Today;
        private SchedulerViewType activeViewType;
        private SchedulerGroupType groupType;
        private TimeInterval selectedInterval;
        internal readonly ListView List;

        public SchedulerControl()
        {
            List = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };
            List.Columns.Add("Start", 120);
            List.Columns.Add("End", 120);
            List.Columns.Add("Subject", 250);
            List.Columns.Add("Location", 150);
            Controls.Add(List);
            DayView = new DayView(this);
            WorkWeekView = new WorkWeekView(this);
            WeekView = new WeekView(this);
            MonthView = new MonthView(this);
            TimelineView = new TimelineView(this);
            selectedInterval = new TimeInterval(start, start.AddDays(1));
            PrintStyles = new Printing.SchedulerPrintStyleCollection();
            List.MouseDown += (s, e) => OnMouseDown(e);
            List.MouseUp += (s, e) => { if (e.Button == MouseButtons.Right) ShowMenu(e.Location); };
            // A double click on an appointment edits it, on an empty time cell makes a new one there.
            List.DoubleClick += (s, e) =>
            {
                if (SelectedAppointments.Count > 0) ShowEditAppointmentForm(SelectedAppointments[0]);
                else if (List.SelectedItems.Count > 0) NewAppointment(false, false);
            };
            List.ItemSelectionChanged += (s, e) => { if (e.IsSelected && e.Item.Tag is TimeInterval) selectedInterval = (TimeInterval)e.Item.Tag; };
            List.ItemMouseHover += (s, e) =>
            {
                if (ToolTipController != null && e.Item.Tag is Appointment) ToolTipController.ShowHint(List, new Drawing.AppointmentViewInfo((Appointment)e.Item.Tag), List.PointToClient(Cursor.Position));
            };
        }

        public SchedulerControl(SchedulerStorage storage) : this() { Storage = storage; }

        public DevExpress.Utils.ToolTipController ToolTipController { get; set; }
        public Printing.SchedulerPrintStyleCollection PrintStyles { get; private set; }

        /// <summary>The listed appointments as print rows (header first).</summary>
        List<string[]> DevExpress.XtraPrinting.IPrintableRows.GetPrintRows()
        {
            var rows = new List<string[]> { List.Columns.Cast<ColumnHeader>().Select(c => c.Text).ToArray() };
            foreach (ListViewItem i in List.Items.Cast<ListViewItem>().Where(i => i.Tag is Appointment)) rows.Add(i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text).ToArray());
            return rows;
        }

        public event PreparePopupMenuEventHandler PreparePopupMenu;
        public event AppointmentViewInfoCustomizingEventHandler AppointmentViewInfoCustomizing;
        public event CustomDrawObjectEventHandler CustomDrawAppointmentBackground;
        public event CustomDrawObjectEventHandler CustomDrawAppointment;
        public event AppointmentDisplayTextEventHandler InitAppointmentDisplayText;
        public event AppointmentEventHandler InitNewAppointment;
        public event EventHandler VisibleIntervalChanged;
        public event EventHandler ActiveViewChanged;
        public event EventHandler SelectionChanged;

        public DayView DayView { get; private set; }
        public WorkWeekView WorkWeekView { get; private set; }
        public WeekView WeekView { get; private set; }
        public MonthView MonthView { get; private set; }
        public TimelineView TimelineView { get; private set; }
        public WorkDaysCollection WorkDays { get; } = new WorkDaysCollection();
        public SchedulerGroupType GroupType
        {
            get { return groupType; }
            set { if (groupType == value) return; groupType = value; RefreshData(); }
        }

        public void BeginInit() { }
        public void EndInit() { RefreshData(); }

        public SchedulerStorage Storage
        {
            get { return storage; }
            set
            {
                if (storage != null)
                {
                    storage.AppointmentsInserted -= OnStorageChanged;
                    storage.AppointmentsChanged -= OnStorageChanged;
                    storage.AppointmentsDeleted -= OnStorageChanged;
                    storage.Reloaded -= OnStorageChanged;
                }
                storage = value;
                if (storage != null)
                {
                    storage.AppointmentsInserted += OnStorageChanged;
                    storage.AppointmentsChanged += OnStorageChanged;
                    storage.AppointmentsDeleted += OnStorageChanged;
                    storage.Reloaded += OnStorageChanged;
                }
                RefreshData();
            }
        }

        private void OnStorageChanged(object sender, EventArgs e) { RefreshData(); }

        public DateTime Start
        {
            get { return start; }
            set
            {
                if (start == value) return;
                start = value;
                // The selection stays where it lies within the days still shown, else it moves to the new start's day.
                if (!ActiveView.GetVisibleIntervals().Any(i => i.Start <= selectedInterval.Start && selectedInterval.End <= i.End))
                    selectedInterval = new TimeInterval(value, value.AddDays(1));
                RefreshData();
                if (VisibleIntervalChanged != null) VisibleIntervalChanged(this, EventArgs.Empty);
            }
        }

        public SchedulerViewType ActiveViewType
        {
            get { return activeViewType; }
            set
            {
                if (activeViewType == value) return;
                activeViewType = value;
                RefreshData();
                if (ActiveViewChanged != null) ActiveViewChanged(this, EventArgs.Empty);
                if (VisibleIntervalChanged != null) VisibleIntervalChanged(this, EventArgs.Empty);
            }
        }

        public SchedulerViewBase ActiveView
        {
            get
            {
                switch (activeViewType)
                {
                    case SchedulerViewType.WorkWeek: return WorkWeekView;
                    case SchedulerViewType.Week: return WeekView;
                    case SchedulerViewType.Month: return MonthView;
                    case SchedulerViewType.Timeline: return TimelineView;
                    default: return DayView;
                }
            }
        }

        public TimeInterval SelectedInterval { get { return selectedInterval; } }

        public AppointmentBaseCollection SelectedAppointments
        {
            get { return new AppointmentBaseCollection(List.SelectedItems.Cast<ListViewItem>().Select(i => i.Tag).OfType<Appointment>()); }
        }

        /// <summary>Lists the appointments of the visible interval anew.</summary>
        public void RefreshData()
        {
            List.BeginUpdate();
            try
            {
                List.Items.Clear();
                List.Groups.Clear();
                bool grouped = groupType != SchedulerGroupType.None || ActiveView is DayView;
                List.ShowGroups = grouped;
                if (storage == null) return;
                TimeIntervalCollection days = ActiveView.GetVisibleIntervals();
                DayView dayView = ActiveView as DayView;
                // The appointments that meet a day shown; in a day view under "work time only" (all-day ones aside) its work time.
                var times = dayView != null && dayView.ShowWorkTimeOnly ? dayView.WorkTimes(days).ToList() : days.ToList();
                List<Appointment> appointments = storage.GetAppointments(new TimeInterval(days.Start, days.End))
                    .Where(a => (a.AllDay ? days : times).Any(i => new TimeInterval(a.Start, a.End).IntersectsWith(i))).OrderBy(a => a.Start).ToList();
                var rows = appointments.Select(a => new KeyValuePair<DateTime, object>(a.AllDay ? a.Start.Date : a.Start, a)).ToList();
                // Ungrouped, the day views list a time cell of the work time that no appointment starts in as an empty row of its own.
                DayView day = groupType == SchedulerGroupType.None ? dayView : null;
                if (day != null)
                {
                    var used = new HashSet<DateTime>(appointments.Where(a => !a.AllDay).Select(a => CellOf(a.Start)));
                    foreach (TimeInterval work in day.WorkTimes(days))
                        for (DateTime cell = work.Start; cell < work.End; cell = cell + day.TimeScale)
                            if (!used.Contains(cell)) rows.Add(new KeyValuePair<DateTime, object>(cell, new TimeInterval(cell, cell + day.TimeScale)));
                }
                foreach (var row in rows.OrderBy(r => r.Key))
                {
                    Appointment a = row.Value as Appointment;
                    TimeInterval empty = row.Value as TimeInterval;
                    if (empty != null)
                    {
                        List.Items.Add(new ListViewItem(new[] { empty.Start.ToString("g"), empty.End.ToString("g"), "", "" }) { Tag = empty, Group = CellGroup(empty.Start) });
                        continue;
                    }
                    var text = new AppointmentDisplayTextEventArgs(a, a.Subject, a.Description);
                    if (InitAppointmentDisplayText != null) InitAppointmentDisplayText(this, text);
                    var viewInfo = new Drawing.AppointmentViewInfo(a);
                    if (AppointmentViewInfoCustomizing != null) AppointmentViewInfoCustomizing(this, new AppointmentViewInfoCustomizingEventArgs(viewInfo));
                    var item = new ListViewItem(new[]
                    {
                        a.AllDay ? a.Start.ToShortDateString() : a.Start.ToString("g"),
                        a.AllDay ? a.End.ToShortDateString() : a.End.ToString("g"),
                        text.Text ?? "",
                        a.Location ?? ""
                    }) { Tag = a };
                    if (grouped) item.Group = GroupOf(a);
                    if (!viewInfo.Appearance.BackColor.IsEmpty) item.BackColor = viewInfo.Appearance.BackColor;
                    List.Items.Add(item);
                }
            }
            finally { List.EndUpdate(); }
            OnCommandsChanged();
        }

        /// <summary>Edits the appointment's subject, location, times and description in a small form.</summary>
        public void ShowEditAppointmentForm(Appointment appointment)
        {
            if (appointment == null) return;
            using (var form = new UI.AppointmentForm(this, appointment)) form.ShowDialog(this);
        }
    }
}

namespace DevExpress.XtraScheduler.Drawing
{
    public class AppointmentViewInfo : IAppointmentView
    {
        public AppointmentViewInfo(Appointment appointment)
        {
            Appointment = appointment;
            Appearance = new DevExpress.Utils.AppearanceObject();
            Options = new AppointmentViewInfoOptions();
        }
        public Appointment Appointment { get; private set; }
        public DevExpress.Utils.AppearanceObject Appearance { get; private set; }
        public AppointmentViewInfoOptions Options { get; private set; }
        /// <summary>
        /// Bounds and InnerBounds start empty here, because the stub draws no appointments. In
        /// DevExpress they hold the rectangles the appointment is drawn in.
        /// </summary>
        public Rectangle Bounds { get; set; }
        public Rectangle InnerBounds { get; set; }
    }
}

namespace DevExpress.XtraScheduler.UI
{
    /// <summary>Holds a copy of an appointment (its recurrence and reminder too) while it is edited and applies it back.</summary>
    public class AppointmentFormController
    {
        public AppointmentFormController(SchedulerControl control, Appointment apt)
        {
            Control = control;
            SourceAppointment = apt;
            EditedAppointmentCopy = apt.Copy();
            foreach (var m in (control != null && control.Storage != null ? control.Storage.Appointments.CustomFieldMappings : new AppointmentCustomFieldMappingCollection()))
                EditedAppointmentCopy.CustomFields.Load(m.Name, apt.CustomFields[m.Name]);
            HasReminder = apt.HasReminder;
            ReminderTimeBeforeStart = apt.HasReminder ? apt.Reminder.TimeBeforeStart : TimeSpan.FromMinutes(15);
        }

        public SchedulerControl Control { get; private set; }
        public Appointment SourceAppointment { get; private set; }
        public Appointment EditedAppointmentCopy { get; private set; }

        public string Subject { get { return EditedAppointmentCopy.Subject; } set { EditedAppointmentCopy.Subject = value; } }
        public string Location { get { return EditedAppointmentCopy.Location; } set { EditedAppointmentCopy.Location = value; } }
        public string Description { get { return EditedAppointmentCopy.Description; } set { EditedAppointmentCopy.Description = value; } }
        public DateTime Start { get { return EditedAppointmentCopy.Start; } set { EditedAppointmentCopy.Start = value; } }
        public DateTime End { get { return EditedAppointmentCopy.End; } set { EditedAppointmentCopy.End = value; } }
        public bool AllDay { get { return EditedAppointmentCopy.AllDay; } set { EditedAppointmentCopy.AllDay = value; } }
        public RecurrenceInfo RecurrenceInfo { get { return EditedAppointmentCopy.RecurrenceInfo; } set { EditedAppointmentCopy.RecurrenceInfo = value; } }
        public bool HasReminder { get; set; }
        public TimeSpan ReminderTimeBeforeStart { get; set; }

        private static string ToXml(RecurrenceInfo info) { return info == null ? null : new Xml.RecurrenceInfoXmlPersistenceHelper(info).ToXml(); }

        public virtual bool IsAppointmentChanged()
        {
            Appointment a = SourceAppointment, b = EditedAppointmentCopy;
            return a.Subject != b.Subject || a.Location != b.Location || a.Description != b.Description
                || a.Start != b.Start || a.End != b.End || a.AllDay != b.AllDay || ToXml(a.RecurrenceInfo) != ToXml(b.RecurrenceInfo)
                || HasReminder != a.HasReminder || HasReminder && ReminderTimeBeforeStart != a.Reminder.TimeBeforeStart;
        }

        protected virtual void ApplyCustomFieldsValues() { }

        public void ApplyChanges()
        {
            Appointment a = SourceAppointment, b = EditedAppointmentCopy;
            a.BeginUpdate();
            try
            {
                a.Subject = b.Subject; a.Location = b.Location; a.Description = b.Description;
                a.Start = b.Start; a.End = b.End; a.AllDay = b.AllDay;
                if (ToXml(a.RecurrenceInfo) != ToXml(b.RecurrenceInfo))
                {
                    a.RecurrenceInfo = b.RecurrenceInfo;
                    a.Changed("RecurrenceInfo", ToXml(b.RecurrenceInfo));
                }
                // The reminder goes to the row through the ReminderInfo mapping, as reminder XML (none: empty).
                if (HasReminder || a.HasReminder)
                {
                    a.Reminder = HasReminder ? new Reminder(a) { TimeBeforeStart = ReminderTimeBeforeStart } : null;
                    a.Changed("ReminderInfo", HasReminder ? ReminderXml.ToXml(a.Reminder) : "");
                }
                ApplyCustomFieldsValues();
            }
            finally { a.EndUpdate(); }
        }
    }

    /// <summary>
    /// A plain form to edit an appointment's subject, location, times, reminder and description; a series also its
    /// recurrence (daily, weekly, monthly or yearly, every n, with no end, an end after n occurrences or by a date).
    /// </summary>
    internal class AppointmentForm : Form
    {
        private static readonly int[] ReminderMinutes = { 0, 5, 10, 15, 30, 60, 120, 1440, 2880, 10080 };
        private static readonly string[] ReminderTexts = { "0 minutes", "5 minutes", "10 minutes", "15 minutes", "30 minutes", "1 hour", "2 hours", "1 day", "2 days", "1 week" };
        private static readonly string[] Units = { "day(s)", "week(s)", "month(s)", "year(s)" };

        public AppointmentForm(SchedulerControl control, Appointment appointment)
        {
            var controller = new AppointmentFormController(control, appointment);
            bool series = appointment.Type == AppointmentType.Pattern;
            Text = appointment.Subject;
            Size = new Size(420, series ? 470 : 330);
            var subject = new TextBox { Text = appointment.Subject, Left = 100, Top = 10, Width = 290 };
            var location = new TextBox { Text = appointment.Location, Left = 100, Top = 40, Width = 290 };
            // Mono's picker shows nothing for the standard format "g": its two patterns are spelt out.
            string format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
            var start = new DateTimePicker { Value = appointment.Start, Left = 100, Top = 70, Width = 290, Format = DateTimePickerFormat.Custom, CustomFormat = format };
            var end = new DateTimePicker { Value = appointment.End, Left = 100, Top = 100, Width = 290, Format = DateTimePickerFormat.Custom, CustomFormat = format };
            // Moving the start takes the end with it, by the same length; an end changed by hand stays as typed.
            DateTime shownStart = start.Value;
            start.ValueChanged += (s, e) => { end.Value += start.Value - shownStart; shownStart = start.Value; };
            var reminder = new CheckBox { Text = "Reminder", Left = 10, Top = 130, Width = 85, Checked = controller.HasReminder };
            var before = new ComboBox { Left = 100, Top = 130, Width = 150, DropDownStyle = ComboBoxStyle.DropDownList, Enabled = reminder.Checked };
            before.Items.AddRange(ReminderTexts);
            int minutes = (int)controller.ReminderTimeBeforeStart.TotalMinutes;
            before.SelectedIndex = Math.Max(0, Array.FindLastIndex(ReminderMinutes, m => m <= minutes));
            reminder.CheckedChanged += (s, e) => before.Enabled = reminder.Checked;
            var description = new TextBox { Text = appointment.Description, Left = 100, Top = 160, Width = 290, Height = 80, Multiline = true };
            string[] labels = { "Subject", "Location", "Start", "End", "", "Description" };
            for (int i = 0; i < labels.Length; i++) if (labels[i] != "") Controls.Add(new Label { Text = labels[i], Left = 10, Top = 13 + 30 * i, Width = 85 });
            Controls.AddRange(new Control[] { subject, location, start, end, reminder, before, description });

            RecurrenceInfo info = appointment.RecurrenceInfo ?? new RecurrenceInfo(appointment.Start);
            var type = new ComboBox { Left = 90, Top = 20, Width = 100, DropDownStyle = ComboBoxStyle.DropDownList };
            type.Items.AddRange(new object[] { "Daily", "Weekly", "Monthly", "Yearly" });
            type.SelectedIndex = Math.Min((int)info.Type, 3);
            var every = new NumericUpDown { Left = 245, Top = 20, Width = 50, Minimum = 1, Maximum = 999, Value = Math.Max(1, Math.Min(999, info.Periodicity)) };
            var unit = new Label { Text = Units[type.SelectedIndex], Left = 300, Top = 23, Width = 75 };
            type.SelectedIndexChanged += (s, e) => unit.Text = Units[type.SelectedIndex];
            var noEnd = new RadioButton { Text = "No end date", Left = 10, Top = 50, Width = 150, Checked = info.Range == RecurrenceRange.NoEndDate };
            var after = new RadioButton { Text = "End after", Left = 10, Top = 75, Width = 85, Checked = info.Range == RecurrenceRange.OccurrenceCount };
            var count = new NumericUpDown { Left = 100, Top = 75, Width = 60, Minimum = 1, Maximum = 999, Value = info.OccurrenceCount > 0 ? Math.Min(999, info.OccurrenceCount) : 10 };
            var by = new RadioButton { Text = "End by", Left = 10, Top = 100, Width = 85, Checked = info.Range == RecurrenceRange.EndByDate };
            var until = new DateTimePicker { Left = 100, Top = 100, Width = 150, Format = DateTimePickerFormat.Short, Value = info.Range == RecurrenceRange.EndByDate ? info.End : appointment.Start };
            if (series)
            {
                var recurrence = new GroupBox { Text = "Recurrence", Left = 10, Top = 250, Width = 380, Height = 135 };
                recurrence.Controls.AddRange(new Control[] { new Label { Text = "Repeat", Left = 10, Top = 23, Width = 75 }, type,
                    new Label { Text = "every", Left = 200, Top = 23, Width = 40 }, every, unit, noEnd, after, count,
                    new Label { Text = "occurrences", Left = 165, Top = 78, Width = 100 }, by, until });
                Controls.Add(recurrence);
            }

            var ok = new Button { Text = "OK", Left = 230, Top = series ? 395 : 255, DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", Left = 315, Top = ok.Top, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            ok.Click += (s, e) =>
            {
                controller.Subject = subject.Text; controller.Location = location.Text; controller.Description = description.Text;
                controller.Start = start.Value; controller.End = end.Value;
                controller.HasReminder = reminder.Checked;
                controller.ReminderTimeBeforeStart = TimeSpan.FromMinutes(ReminderMinutes[before.SelectedIndex]);
                if (series)
                {
                    // The series keeps its id (its changed and deleted occurrences name it), and its days while its kind stays
                    // (and, but for a daily one, its start's day): a series moved to another day lies on the day it starts.
                    var kind = (RecurrenceType)type.SelectedIndex;
                    bool same = kind == info.Type && (kind == RecurrenceType.Daily || start.Value.Date == appointment.Start.Date);
                    controller.RecurrenceInfo = new RecurrenceInfo(start.Value)
                    {
                        Id = info.Id, Type = kind, Periodicity = (int)every.Value,
                        OccurrenceCount = after.Checked ? (int)count.Value : info.OccurrenceCount, End = by.Checked ? until.Value.Date : info.End,
                        Range = after.Checked ? RecurrenceRange.OccurrenceCount : by.Checked ? RecurrenceRange.EndByDate : RecurrenceRange.NoEndDate,
                        WeekDays = same ? info.WeekDays : kind == RecurrenceType.Weekly ? (WeekDays)(1 << (int)start.Value.DayOfWeek) : 0,
                        WeekOfMonth = same ? info.WeekOfMonth : WeekOfMonth.None,
                        DayNumber = same ? info.DayNumber : start.Value.Day,
                        Month = same ? info.Month : start.Value.Month
                    };
                }
                if (controller.IsAppointmentChanged()) controller.ApplyChanges();
            };
        }
    }
}

namespace DevExpress.XtraScheduler.Reporting
{
    public class ResourcesValidationEventArgs : EventArgs
    {
        public ResourcesValidationEventArgs(ResourceBaseCollection resources) { Resources = resources; }
        public ResourceBaseCollection Resources { get; private set; }
    }
    public delegate void ResourcesValidationEventHandler(object sender, ResourcesValidationEventArgs e);

    /// <summary>Gives a scheduler report its time interval and resources.</summary>
    public class SchedulerPrintAdapter : Component
    {
        public SchedulerPrintAdapter() { TimeInterval = new TimeInterval(DateTime.Today, DateTime.Today.AddDays(1)); }
        public TimeInterval TimeInterval { get; set; }
        public event ResourcesValidationEventHandler ValidateResources;
        protected virtual ResourceBaseCollection AllResources() { return new ResourceBaseCollection(); }

        /// <summary>The resources to print, as the ValidateResources handlers leave them.</summary>
        public ResourceBaseCollection GetResources()
        {
            var e = new ResourcesValidationEventArgs(AllResources());
            if (ValidateResources != null) ValidateResources(this, e);
            return e.Resources;
        }
    }

    public class SchedulerControlPrintAdapter : SchedulerPrintAdapter
    {
        public SchedulerControlPrintAdapter(SchedulerControl control) { SchedulerControl = control; }
        public SchedulerControl SchedulerControl { get; set; }

        protected override ResourceBaseCollection AllResources()
        {
            var list = new ResourceBaseCollection();
            if (SchedulerControl != null && SchedulerControl.Storage != null) list.AddRange(SchedulerControl.Storage.Resources.Items);
            return list;
        }
    }

    public partial class XtraSchedulerReport : DevExpress.XtraReports.UI.XtraReport
    {
        public SchedulerPrintAdapter SchedulerAdapter { get; set; }
    }
}
