// Stand-in for DevExpress.XtraScheduler.Reporting (report views and the report's scheduler controls),
// DevExpress.XtraScheduler.Printing (print styles) and the cells and image events they raise: holds only
// the members this project calls. A scheduler report prints one page per block of days (and of resources)
// of its adapter's interval; on each page its controls lay out plain text: the interval, a small month,
// the date, weekday and resource headers, the hours of a ruler and, in the cells, the appointments that
// the adapter's scheduler storage holds for each day and resource.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraScheduler.Drawing;

namespace DevExpress.XtraScheduler
{
    /// <summary>A span of the day (the hours a day view shows).</summary>
    public class TimeOfDayInterval
    {
        public TimeOfDayInterval() { End = TimeSpan.FromDays(1); }
        public TimeSpan Start { get; set; }
        public TimeSpan End { get; set; }
    }

    public class AppointmentImagesEventArgs : EventArgs
    {
        public AppointmentImagesEventArgs(Appointment appointment) { Appointment = appointment; ImageInfoList = new AppointmentImageInfoCollection(); }
        public Appointment Appointment { get; private set; }
        public AppointmentImageInfoCollection ImageInfoList { get; private set; }
    }
    public delegate void AppointmentImagesEventHandler(object sender, AppointmentImagesEventArgs e);
}

namespace DevExpress.XtraScheduler.Drawing
{
    public class AppointmentImageInfo
    {
        public Image Image { get; set; }
        public bool Visible { get; set; }
    }

    public class AppointmentImageInfoCollection : List<AppointmentImageInfo> { }

    /// <summary>A printed cell of a day and resource; the custom draw handlers set its colours.</summary>
    public class SchedulerViewCellBase
    {
        internal SchedulerViewCellBase(TimeInterval interval, Resource resource)
        {
            Interval = interval;
            Resource = resource;
            Appearance = new DevExpress.Utils.AppearanceObject();
        }
        public TimeInterval Interval { get; private set; }
        public Resource Resource { get; private set; }
        public DevExpress.Utils.AppearanceObject Appearance { get; private set; }
    }

    /// <summary>A cell of a day view's time grid.</summary>
    public class TimeCell : SchedulerViewCellBase
    {
        internal TimeCell(TimeInterval interval, Resource resource) : base(interval, resource) { }
    }

    /// <summary>A day's cell of a week.</summary>
    public class SingleWeekCell : SchedulerViewCellBase
    {
        internal SingleWeekCell(TimeInterval interval, Resource resource) : base(interval, resource) { }
    }

    /// <summary>A day's cell of a month.</summary>
    public class MonthSingleWeekCell : SingleWeekCell
    {
        internal MonthSingleWeekCell(TimeInterval interval, Resource resource) : base(interval, resource) { }
    }
}

namespace DevExpress.XtraScheduler.Printing
{
    public enum SchedulerPrintStyleKind { Daily, Weekly, Monthly }

    public class SchedulerPrintStyle { }

    public class PrintStyleResourceOptions
    {
        public PrintStyleResourceOptions() { CustomResourcesCollection = new ResourceBaseCollection(); }
        /// <summary>The resources chosen for printing (none until a caller adds them).</summary>
        public ResourceBaseCollection CustomResourcesCollection { get; private set; }
    }

    public class PrintStyleWithResourceOptions : SchedulerPrintStyle
    {
        internal PrintStyleWithResourceOptions() { ResourceOptions = new PrintStyleResourceOptions(); }
        public PrintStyleResourceOptions ResourceOptions { get; private set; }
    }

    /// <summary>The print styles of a scheduler control, one per kind.</summary>
    public class SchedulerPrintStyleCollection
    {
        private readonly Dictionary<SchedulerPrintStyleKind, SchedulerPrintStyle> styles = new Dictionary<SchedulerPrintStyleKind, SchedulerPrintStyle>();

        public SchedulerPrintStyle this[SchedulerPrintStyleKind kind]
        {
            get
            {
                SchedulerPrintStyle style;
                if (!styles.TryGetValue(kind, out style)) styles[kind] = style = new PrintStyleWithResourceOptions();
                return style;
            }
        }
    }
}

namespace DevExpress.XtraScheduler.Reporting
{
    public enum ColumnArrangementMode { Ascending }

    public class TextCustomizingEventArgs : EventArgs
    {
        public TextCustomizingEventArgs(string text) { Text = text; }
        public string Text { get; set; }
    }
    public delegate void TextCustomizingEventHandler(object sender, TextCustomizingEventArgs e);

    public class TimeIntervalTextCustomizingEventArgs : TextCustomizingEventArgs
    {
        public TimeIntervalTextCustomizingEventArgs(string text, string secondLineText) : base(text) { SecondLineText = secondLineText; }
        public string SecondLineText { get; set; }
    }

    public class ReportViewAppearance
    {
        public ReportViewAppearance()
        {
            Appointment = new DevExpress.Utils.AppearanceObject();
            TimeRuler = new DevExpress.Utils.AppearanceObject();
            CellHeaderCaption = new DevExpress.Utils.AppearanceObject();
        }
        public DevExpress.Utils.AppearanceObject Appointment { get; private set; }
        public DevExpress.Utils.AppearanceObject TimeRuler { get; private set; }
        public DevExpress.Utils.AppearanceObject CellHeaderCaption { get; private set; }
    }

    /// <summary>A report's view: how many days and resources one page shows, and how they are grouped.</summary>
    public abstract class ReportViewBase : Component, ISupportInitialize
    {
        protected ReportViewBase() { Appearance = new ReportViewAppearance(); VisibleResourceCount = 1; }

        internal XtraSchedulerReport Report;
        public ReportViewAppearance Appearance { get; private set; }
        public int VisibleResourceCount { get; set; }
        public SchedulerGroupType GroupType { get; set; }
        public ColumnArrangementMode ColumnArrangement { get; set; }
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>The days one page shows from the given day on.</summary>
        internal abstract int DaysPerPage(DateTime first);
    }

    public class ReportDayView : ReportViewBase
    {
        public ReportDayView() { VisibleDayCount = 1; VisibleDayColumnCount = 1; }
        public int VisibleDayCount { get; set; }
        public int VisibleDayColumnCount { get; set; }

        /// <summary>The visible days spread over VisibleDayColumnCount pages.</summary>
        internal override int DaysPerPage(DateTime first)
        {
            int pages = Math.Max(1, VisibleDayColumnCount);
            return Math.Max(1, (VisibleDayCount + pages - 1) / pages);
        }
    }

    public class ReportWeekView : ReportViewBase
    {
        public ReportWeekView() { VisibleWeekCount = 1; }
        public int VisibleWeekCount { get; set; }
        public int VisibleWeekDayColumnCount { get; set; }
        internal override int DaysPerPage(DateTime first) { return 7 * Math.Max(1, VisibleWeekCount); }
    }

    public class ReportMonthView : ReportWeekView
    {
        internal override int DaysPerPage(DateTime first) { return (first.AddMonths(1) - first).Days; }
    }

    public class ReportViewCollection : List<ReportViewBase>
    {
        private readonly XtraSchedulerReport owner;
        internal ReportViewCollection(XtraSchedulerReport owner) { this.owner = owner; }
        public new void Add(ReportViewBase view) { view.Report = owner; base.Add(view); }
    }

    public partial class XtraSchedulerReport
    {
        private ReportViewCollection views;
        internal TimeInterval PageInterval = new TimeInterval(DateTime.Today, DateTime.Today.AddDays(1));
        internal ResourceBaseCollection PageResources = new ResourceBaseCollection();

        public ReportViewCollection Views { get { return views ?? (views = new ReportViewCollection(this)); } }

        /// <summary>Prints the bands once per page: per block of days of the first view, and per block of
        /// VisibleResourceCount resources when the view is grouped.</summary>
        public override void CreateDocument()
        {
            PrintingSystem.ClearContent();
            ReportViewBase view = Views.FirstOrDefault();
            TimeInterval all = SchedulerAdapter != null ? SchedulerAdapter.TimeInterval : PageInterval;
            ResourceBaseCollection resources = SchedulerAdapter != null ? SchedulerAdapter.GetResources() : new ResourceBaseCollection();
            int perPage = view == null || view.GroupType == SchedulerGroupType.None ? Math.Max(1, resources.Count) : Math.Max(1, view.VisibleResourceCount);
            DateTime first = all.Start.Date, last = (all.End > all.Start ? all.End.AddTicks(-1) : all.End).Date;
            for (DateTime day = first; day <= last;)
            {
                int days = Math.Min(view == null ? (last - first).Days + 1 : view.DaysPerPage(day), (last - day).Days + 1);
                for (int r = 0; r == 0 || r < resources.Count; r += perPage)
                {
                    PageInterval = new TimeInterval(day, day.AddDays(days));
                    PageResources = new ResourceBaseCollection();
                    PageResources.AddRange(resources.Skip(r).Take(perPage));
                    AddPages();
                }
                day = day.AddDays(days);
            }
        }
    }

    /// <summary>One printed column: a day, and the resource when the view is grouped.</summary>
    internal class PrintColumn
    {
        public DateTime Day;
        public Resource Resource;
    }

    /// <summary>A scheduler control of a report: prints what its view shows on the current page.</summary>
    public class ReportRelatedControlBase : XRControl
    {
        public ReportRelatedControlBase() { Font = new Font(FontFamily.GenericSansSerif, 8f); }

        public ReportViewBase View
        {
            get { return view ?? (LinkedCells != null && LinkedCells != this ? LinkedCells.View : null); }
            set { view = value; }
        }

        private ReportViewBase view;

        /// <summary>The cells this control belongs to: their view serves when the control has none.</summary>
        internal virtual TimeCellsControlBase LinkedCells { get { return null; } }

        internal XtraSchedulerReport Report { get { return View == null ? null : View.Report; } }

        internal TimeInterval PageInterval { get { return Report == null ? new TimeInterval(DateTime.Today, DateTime.Today.AddDays(1)) : Report.PageInterval; } }

        internal bool Grouped { get { return View != null && View.GroupType != SchedulerGroupType.None && Report != null && Report.PageResources.Count > 0; } }

        internal List<DateTime> Days(WeekDays visible)
        {
            var days = new List<DateTime>();
            for (DateTime d = PageInterval.Start.Date; d < PageInterval.End; d = d.AddDays(1))
                if ((visible & DayFlag(d.DayOfWeek)) != 0) days.Add(d);
            return days;
        }

        internal static WeekDays DayFlag(DayOfWeek day) { return (WeekDays)(1 << (int)day); }

        /// <summary>The resources of the page as blocks (one null block when not grouped).</summary>
        internal List<Resource> Blocks()
        {
            return Grouped ? Report.PageResources.ToList() : new List<Resource> { null };
        }

        /// <summary>The page's columns in the order of the view's grouping.</summary>
        internal List<PrintColumn> Columns(WeekDays visible)
        {
            List<DateTime> days = Days(visible);
            List<Resource> blocks = Blocks();
            if (View != null && View.GroupType == SchedulerGroupType.Date)
                return days.SelectMany(d => blocks.Select(r => new PrintColumn { Day = d, Resource = r })).ToList();
            return blocks.SelectMany(r => days.Select(d => new PrintColumn { Day = d, Resource = r })).ToList();
        }

        internal static void AddText(List<PrintItem> page, string text, RectangleF bounds, Font font, BorderSide borders)
        {
            page.Add(new PrintItem { Text = text, Bounds = bounds, Font = font, ForeColor = Color.Black, Borders = borders });
        }

        internal override void PrintTo(List<PrintItem> page, RectangleF bounds, object record)
        {
            if (View != null) Print(page, bounds);
        }

        internal virtual void Print(List<PrintItem> page, RectangleF bounds) { }
    }

    public class ExtraCellsOptions
    {
        public bool Visible { get; set; }
    }

    public class ControlCornersOptions
    {
        public int Top { get; set; }
        public int Bottom { get; set; }
    }

    /// <summary>Cells that show the appointments of their days and resources.</summary>
    public class TimeCellsControlBase : ReportRelatedControlBase
    {
        public TimeCellsControlBase() { ExtraCells = new ExtraCellsOptions(); VisibleWeekDays = WeekDays.EveryDay; Size = new Size(400, 300); }

        public event AppointmentViewInfoCustomizingEventHandler AppointmentViewInfoCustomizing;
        public event AppointmentImagesEventHandler InitAppointmentImages;
        public event CustomDrawObjectEventHandler CustomDrawTimeCell;

        public ReportRelatedControlBase HorizontalHeaders { get; set; }
        public ExtraCellsOptions ExtraCells { get; private set; }
        public WeekDays VisibleWeekDays { get; set; }

        internal Font AppointmentFont { get { return View.Appearance.Appointment.Font; } }

        /// <summary>The appointments of the storage on the day (of the resource, when given), by start.</summary>
        internal List<Appointment> Appointments(DateTime day, Resource resource)
        {
            SchedulerControlPrintAdapter adapter = Report.SchedulerAdapter as SchedulerControlPrintAdapter;
            if (adapter == null || adapter.SchedulerControl == null || adapter.SchedulerControl.Storage == null) return new List<Appointment>();
            return adapter.SchedulerControl.Storage.GetAppointments(new TimeInterval(day, day.AddDays(1)))
                .Where(a => resource == null || Equals(a.ResourceId, resource.Id) || a.ResourceIds.Any(id => Equals(id, resource.Id)))
                .OrderBy(a => a.Start).ToList();
        }

        /// <summary>Raises CustomDrawTimeCell for the cell and prints its frame in the colours it was given.</summary>
        internal void PrintCell(List<PrintItem> page, SchedulerViewCellBase cell, RectangleF bounds)
        {
            cell.Appearance.BackColor = Color.White;
            // Only the BackColor that the handler leaves on the cell's Appearance is read back,
            // and the default frame is printed even when the handler sets Handled. In DevExpress,
            // a handled custom draw replaces the default painting.
            if (CustomDrawTimeCell != null) CustomDrawTimeCell(this, new CustomDrawObjectEventArgs(cell, null, Rectangle.Round(bounds), null));
            page.Add(new PrintItem { Bounds = bounds, BackColor = cell.Appearance.BackColor, Borders = BorderSide.All, ForeColor = Color.Black });
        }

        /// <summary>Prints an appointment as the customizing handlers leave it (times shown, background).</summary>
        internal void PrintAppointment(List<PrintItem> page, Appointment a, RectangleF bounds, bool showTimes)
        {
            var info = new AppointmentViewInfo(a) { Bounds = Rectangle.Round(bounds) };
            info.Options.ShowStartTime = showTimes;
            info.Options.ShowEndTime = showTimes;
            // Afterwards only ShowStartTime, ShowEndTime and Appearance.BackColor are read back
            // from the view info. Any other option or appearance a handler sets has no effect in
            // this stub, unlike DevExpress, which applies them when it paints the appointment.
            if (AppointmentViewInfoCustomizing != null) AppointmentViewInfoCustomizing(this, new AppointmentViewInfoCustomizingEventArgs(info));
            // The images that handlers add to ImageInfoList are never read, so no appointment
            // image is ever printed here. DevExpress draws the visible images inside the
            // appointment.
            if (InitAppointmentImages != null) InitAppointmentImages(this, new AppointmentImagesEventArgs(a));
            string text = (info.Options.ShowStartTime && !a.AllDay ? a.Start.ToString("t", CultureInfo.CurrentCulture) : "")
                + (info.Options.ShowEndTime && !a.AllDay ? "-" + a.End.ToString("t", CultureInfo.CurrentCulture) : "");
            text = (text.Length > 0 ? text + " " : "") + a.Subject + (string.IsNullOrEmpty(a.Location) ? "" : " (" + a.Location + ")");
            page.Add(new PrintItem
            {
                Text = text,
                Bounds = bounds,
                Font = AppointmentFont,
                ForeColor = Color.Black,
                BackColor = info.Appearance.BackColor.IsEmpty ? Color.WhiteSmoke : info.Appearance.BackColor,
                Borders = BorderSide.All
            });
        }

        /// <summary>Prints a day's cell of a week or month: the date, then one line per appointment.</summary>
        internal void PrintDayCell(List<PrintItem> page, SchedulerViewCellBase cell, RectangleF bounds, string caption)
        {
            PrintCell(page, cell, bounds);
            Font captionFont = View.Appearance.CellHeaderCaption.Font;
            float line = captionFont.GetHeight() + 2;
            AddText(page, caption, new RectangleF(bounds.Left + 2, bounds.Top + 1, bounds.Width - 4, line), captionFont, BorderSide.Bottom);
            float y = bounds.Top + line + 2;
            foreach (Appointment a in Appointments(cell.Interval.Start, cell.Resource))
            {
                // As many lines as the text needs in the cell's width, at most three.
                float height;
                using (var image = new Bitmap(1, 1))
                using (Graphics g = Graphics.FromImage(image))
                    height = Math.Min(3 * AppointmentFont.GetHeight(), g.MeasureString(a.Start.ToString("t") + "-" + a.End.ToString("t") + " " + a.Subject, AppointmentFont, (int)bounds.Width - 4).Height) + 3;
                if (y + height > bounds.Bottom) break;
                PrintAppointment(page, a, new RectangleF(bounds.Left + 2, y, bounds.Width - 4, height), true);
                y += height;
            }
        }
    }

    /// <summary>The time grid of a day view: a column per day and resource, a row per time scale step.</summary>
    public class DayViewTimeCells : TimeCellsControlBase
    {
        public DayViewTimeCells() { VisibleTime = new TimeOfDayInterval(); TimeScale = TimeSpan.FromMinutes(30); }

        public TimeOfDayInterval VisibleTime { get; private set; }
        public TimeSpan TimeScale { get; set; }

        internal int RowCount
        {
            get
            {
                TimeSpan span = VisibleTime.End > VisibleTime.Start ? VisibleTime.End - VisibleTime.Start : TimeSpan.FromDays(1) - VisibleTime.Start;
                return Math.Max(1, (int)Math.Ceiling(span.Ticks / (double)Math.Max(TimeSpan.FromMinutes(5).Ticks, TimeScale.Ticks)));
            }
        }

        internal override void Print(List<PrintItem> page, RectangleF bounds)
        {
            List<PrintColumn> columns = Columns(WeekDays.EveryDay);
            if (columns.Count == 0) return;
            int rows = RowCount;
            float width = bounds.Width / columns.Count, height = bounds.Height / rows;
            double step = TimeScale.TotalMinutes > 0 ? TimeScale.TotalMinutes : 30;
            for (int c = 0; c < columns.Count; c++)
            {
                DateTime day = columns[c].Day;
                float x = bounds.Left + c * width;
                for (int r = 0; r < rows; r++)
                {
                    DateTime start = day + VisibleTime.Start + TimeSpan.FromMinutes(r * step);
                    PrintCell(page, new TimeCell(new TimeInterval(start, start.AddMinutes(step)), columns[c].Resource), new RectangleF(x, bounds.Top + r * height, width, height));
                }
                // Appointments side by side in lanes; those outside the shown hours only in the extra cells.
                var laneEnds = new List<DateTime>();
                var placed = new List<Tuple<Appointment, int, float, float>>();
                foreach (Appointment a in Appointments(day, columns[c].Resource))
                {
                    double from = ((a.AllDay || a.Start < day ? day : a.Start) - (day + VisibleTime.Start)).TotalMinutes / step;
                    double to = ((a.AllDay || a.End > day.AddDays(1) ? day.AddDays(1) : a.End) - (day + VisibleTime.Start)).TotalMinutes / step;
                    bool outside = to <= 0 || from >= rows || a.AllDay;
                    if (outside && !ExtraCells.Visible) continue;
                    float top = outside ? (from >= rows ? rows - 1 : 0) : (float)Math.Max(0, from);
                    float bottom = outside ? top + 1 : (float)Math.Min(rows, Math.Max(to, from + 1));
                    int lane = laneEnds.FindIndex(end => end <= a.Start);
                    if (lane < 0) { lane = laneEnds.Count; laneEnds.Add(a.End); } else laneEnds[lane] = a.End;
                    placed.Add(Tuple.Create(a, lane, top, bottom));
                }
                foreach (var p in placed)
                {
                    float laneWidth = (width - 6) / laneEnds.Count;
                    PrintAppointment(page, p.Item1, new RectangleF(x + 3 + p.Item2 * laneWidth, bounds.Top + p.Item3 * height + 1, laneWidth - 1, (p.Item4 - p.Item3) * height - 2), true);
                }
            }
        }
    }

    /// <summary>The days of a month (or of the interval) as weeks, one row per week.</summary>
    public class HorizontalWeek : TimeCellsControlBase
    {
        public bool CompressWeekend { get; set; }

        internal override void Print(List<PrintItem> page, RectangleF bounds)
        {
            List<DayOfWeek> weekDays = WeekColumns(VisibleWeekDays, CompressWeekend);
            List<DateTime> days = Days(VisibleWeekDays);
            if (days.Count == 0 || weekDays.Count == 0) return;
            // Weeks here always start on Monday, whatever the culture or the scheduler's first day
            // of the week. The column order in WeekColumns and the offset in CalendarControl keep
            // the same Monday start. In DevExpress, the first-day-of-week setting decides where a
            // week begins.
            DateTime firstMonday = days[0].AddDays(-(((int)days[0].DayOfWeek + 6) % 7));
            int weeks = (days[days.Count - 1] - firstMonday).Days / 7 + 1;
            List<Resource> blocks = Blocks();
            bool vertical = View.GroupType == SchedulerGroupType.Date;
            float blockWidth = vertical ? bounds.Width : bounds.Width / blocks.Count, blockHeight = vertical ? bounds.Height / blocks.Count : bounds.Height;
            for (int b = 0; b < blocks.Count; b++)
            {
                float left = bounds.Left + (vertical ? 0 : b * blockWidth), top = bounds.Top + (vertical ? b * blockHeight : 0);
                float width = blockWidth / weekDays.Count, height = blockHeight / weeks;
                for (int w = 0; w < weeks; w++)
                    for (int c = 0; c < weekDays.Count; c++)
                    {
                        DateTime day = firstMonday.AddDays(7 * w + ((int)weekDays[c] + 6) % 7);
                        RectangleF cell = new RectangleF(left + c * width, top + w * height, width, height);
                        bool weekend = CompressWeekend && weekDays[c] == DayOfWeek.Saturday && (VisibleWeekDays & WeekDays.Sunday) != 0;
                        if (weekend) cell.Height /= 2;
                        PrintDayCell(page, new MonthSingleWeekCell(new TimeInterval(day, day.AddDays(1)), blocks[b]), cell, day.ToString(day.Day == 1 ? "d MMM" : "%d"));
                        if (weekend)
                            PrintDayCell(page, new MonthSingleWeekCell(new TimeInterval(day.AddDays(1), day.AddDays(2)), blocks[b]), new RectangleF(cell.Left, cell.Bottom, cell.Width, cell.Height), day.AddDays(1).ToString("%d"));
                    }
            }
        }

        /// <summary>The weekdays shown as columns, Monday first (Sunday shares Saturday's column when compressed).</summary>
        internal static List<DayOfWeek> WeekColumns(WeekDays visible, bool compressWeekend)
        {
            return Enumerable.Range(1, 7).Select(i => (DayOfWeek)(i % 7))
                .Where(d => (visible & DayFlag(d)) != 0 && !(compressWeekend && d == DayOfWeek.Sunday && (visible & WeekDays.Saturday) != 0)).ToList();
        }
    }

    /// <summary>A week in two columns of day cells.</summary>
    public class FullWeek : TimeCellsControlBase
    {
        internal override void Print(List<PrintItem> page, RectangleF bounds)
        {
            List<DateTime> days = Days(VisibleWeekDays);
            if (days.Count == 0) return;
            List<Resource> blocks = Blocks();
            int rows = (days.Count + 1) / 2;
            float blockWidth = bounds.Width / blocks.Count, width = blockWidth / 2, height = bounds.Height / rows;
            for (int b = 0; b < blocks.Count; b++)
                for (int i = 0; i < days.Count; i++)
                    PrintDayCell(page, new SingleWeekCell(new TimeInterval(days[i], days[i].AddDays(1)), blocks[b]),
                        new RectangleF(bounds.Left + b * blockWidth + (i / rows) * width, bounds.Top + (i % rows) * height, width, height),
                        days[i].ToString("dddd, d MMMM", CultureInfo.CurrentCulture));
        }
    }

    /// <summary>The hours beside a day view's time cells.</summary>
    public class DayViewTimeRuler : ReportRelatedControlBase
    {
        public DayViewTimeRuler() { Corners = new ControlCornersOptions(); Size = new Size(50, 300); }

        public DayViewTimeCells TimeCells { get; set; }
        public ControlCornersOptions Corners { get; private set; }
        internal override TimeCellsControlBase LinkedCells { get { return TimeCells; } }

        internal override void Print(List<PrintItem> page, RectangleF bounds)
        {
            if (TimeCells == null) return;
            int rows = TimeCells.RowCount;
            float top = bounds.Top + TimeCells.Top - Top, height = TimeCells.Height / (float)rows;
            double step = TimeCells.TimeScale.TotalMinutes > 0 ? TimeCells.TimeScale.TotalMinutes : 30;
            for (int r = 0; r < rows; r++)
            {
                DateTime time = DateTime.Today + TimeCells.VisibleTime.Start + TimeSpan.FromMinutes(r * step);
                AddText(page, time.ToString("t", CultureInfo.CurrentCulture), new RectangleF(bounds.Left, top + r * height, bounds.Width, height), View.Appearance.TimeRuler.Font, BorderSide.Top);
            }
        }
    }

    /// <summary>A row of header cells over the page's columns.</summary>
    public class HorizontalHeadersControlBase : ReportRelatedControlBase
    {
        public HorizontalHeadersControlBase() { Size = new Size(400, 25); }

        public ReportRelatedControlBase HorizontalHeaders { get; set; }

        internal void PrintHeaders(List<PrintItem> page, RectangleF bounds, List<PrintColumn> columns, Func<PrintColumn, string> caption)
        {
            if (columns.Count == 0) return;
            float width = bounds.Width / columns.Count;
            for (int start = 0; start < columns.Count;)
            {
                int end = start + 1;
                while (end < columns.Count && caption(columns[end]) == caption(columns[start])) end++;
                AddText(page, caption(columns[start]), new RectangleF(bounds.Left + start * width, bounds.Top, (end - start) * width, bounds.Height), Font, BorderSide.All);
                start = end;
            }
        }
    }

    public class HorizontalDateHeaders : HorizontalHeadersControlBase
    {
        internal override void Print(List<PrintItem> page, RectangleF bounds)
        {
            PrintHeaders(page, bounds, Columns(WeekDays.EveryDay), c => c.Day.ToString("ddd d MMM", CultureInfo.CurrentCulture));
        }
    }

    public class HorizontalResourceHeaders : HorizontalHeadersControlBase
    {
        internal override void Print(List<PrintItem> page, RectangleF bounds)
        {
            if (Grouped) PrintHeaders(page, bounds, Blocks().Select(r => new PrintColumn { Resource = r }).ToList(), c => c.Resource.Caption);
        }
    }

    /// <summary>The weekday names over a week's or month's cells.</summary>
    public class DayOfWeekHeaders : HorizontalHeadersControlBase
    {
        public TimeCellsControlBase TimeCells { get; set; }
        internal override TimeCellsControlBase LinkedCells { get { return TimeCells; } }

        internal override void Print(List<PrintItem> page, RectangleF bounds)
        {
            HorizontalWeek week = TimeCells as HorizontalWeek;
            WeekDays visible = TimeCells == null ? WeekDays.EveryDay : TimeCells.VisibleWeekDays;
            List<DayOfWeek> days = HorizontalWeek.WeekColumns(visible, week != null && week.CompressWeekend);
            int blocks = View.GroupType == SchedulerGroupType.Resource ? Blocks().Count : 1;
            var columns = Enumerable.Range(0, blocks).SelectMany(b => days).ToList();
            float width = bounds.Width / Math.Max(1, columns.Count);
            for (int i = 0; i < columns.Count; i++)
                AddText(page, CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(columns[i]), new RectangleF(bounds.Left + i * width, bounds.Top, width, bounds.Height), Font, BorderSide.All);
        }
    }

    /// <summary>The resource captions down the side of cells grouped by date.</summary>
    public class VerticalResourceHeaders : ReportRelatedControlBase
    {
        public VerticalResourceHeaders() { Corners = new ControlCornersOptions(); Size = new Size(40, 300); }

        public TimeCellsControlBase TimeCells { get; set; }
        public ControlCornersOptions Corners { get; private set; }
        internal override TimeCellsControlBase LinkedCells { get { return TimeCells; } }

        internal override void Print(List<PrintItem> page, RectangleF bounds)
        {
            if (!Grouped) return;
            List<Resource> blocks = Blocks();
            float height = bounds.Height / blocks.Count;
            for (int i = 0; i < blocks.Count; i++)
                AddText(page, blocks[i].Caption, new RectangleF(bounds.Left, bounds.Top + i * height, bounds.Width, height), Font, BorderSide.All);
        }
    }

    /// <summary>A small calendar of the month the page starts in.</summary>
    public class CalendarControl : ReportRelatedControlBase
    {
        public CalendarControl() { Size = new Size(180, 110); }

        public TimeCellsControlBase TimeCells { get; set; }
        internal override TimeCellsControlBase LinkedCells { get { return TimeCells; } }

        internal override void Print(List<PrintItem> page, RectangleF bounds)
        {
            DateTime first = new DateTime(PageInterval.Start.Year, PageInterval.Start.Month, 1);
            float width = bounds.Width / 7, height = bounds.Height / 8;
            AddText(page, first.ToString("MMMM yyyy", CultureInfo.CurrentCulture), new RectangleF(bounds.Left, bounds.Top, bounds.Width, height), Font, BorderSide.None);
            int offset = ((int)first.DayOfWeek + 6) % 7;
            for (int d = 0; d < DateTime.DaysInMonth(first.Year, first.Month); d++)
            {
                int cell = offset + d;
                AddText(page, (d + 1).ToString(), new RectangleF(bounds.Left + (cell % 7) * width, bounds.Top + (1 + cell / 7) * height, width, height), Font, BorderSide.None);
            }
        }
    }

    /// <summary>The page's interval as a caption; CustomizeText may rewrite it.</summary>
    public class TimeIntervalInfo : ReportRelatedControlBase
    {
        public TimeIntervalInfo() { Size = new Size(300, 60); Font = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Bold); }

        public TimeCellsControlBase TimeCells { get; set; }
        internal override TimeCellsControlBase LinkedCells { get { return TimeCells; } }
        public event TextCustomizingEventHandler CustomizeText;

        internal override void Print(List<PrintItem> page, RectangleF bounds)
        {
            TimeInterval interval = PageInterval;
            DateTime last = interval.End.AddDays(-1);
            var e = new TimeIntervalTextCustomizingEventArgs(interval.Start.ToString("D", CultureInfo.CurrentCulture),
                last > interval.Start ? "- " + last.ToString("D", CultureInfo.CurrentCulture) : "");
            if (CustomizeText != null) CustomizeText(this, e);
            AddText(page, e.Text + (string.IsNullOrEmpty(e.SecondLineText) ? "" : "\n" + e.SecondLineText), bounds, Font, BorderSide.None);
        }
    }
}
