/*
 * Hosts a row of UserCalendar child controls inside a panel, with a vertical and a horizontal
 * scrollbar, and holds the state they all read: the shown date range, the Detailed or Oververview
 * mode, the visible hours, the interval length, fonts, brushes and the appointment selection. The
 * constructor builds the controls, sets defaults and then applies configuration. AddUserCalendar
 * places calendars; UpdateData has each one rebuild, then sizes the all-day area and refreshes
 * them. Size changes lay the calendars side by side and resize both scrollbars, and scrolling
 * shifts their Left positions or their YStart offset.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Gartarel.Configuration;
using EvbeBex;
using EvbeBex.ModelClasses;

namespace Gartarel.CalendarComponents
{
    public class CalendarMap : UserControl
    {
        public delegate void AppointmentDoubleClickedDelegate(User calendarUser, Appointment appo);
        public delegate void AppointmentClickedDelegate(User calendarUser, Appointment appo, MouseButtons button);
        public delegate void AppointmentDroppedDelegate(User calendarUser, Appointment appo, CalendarArea area, DateTime hitTime);
        public delegate void AppointmentResizedDelegate(User calendarUser, Appointment appo, DateTime newStart, DateTime newEnd);
        public delegate void DayPanelDoubleClickedDelegate(List<User> calendarUsers, DateTime hitTime);
        public delegate void DayPanelClickedDelegate(List<User> calendarUsers, MouseButtons button, DateTime hitTime);
        public delegate void AllDayAreaDoubleClickedDelegate(List<User> calendarUsers, DateTime hitTime);
        public delegate void AllDayAreaClickedDelegate(List<User> calendarUsers, MouseButtons button, DateTime hitTime);
        public delegate void MoveLeftClickedDelegate(List<User> calendarUsers, DateTime hitTime);
        public delegate void MoveRightClickedDelegate(List<User> calendarUsers, DateTime hitTime);

        /// <summary>
        /// Public delegate fields rather than events: assigning one replaces any handler already
        /// set, and outside code may invoke or clear it directly.
        /// </summary>
        public AppointmentDoubleClickedDelegate AppointmentDoubleClicked;
        public AppointmentClickedDelegate AppointmentClicked;
        public AppointmentDroppedDelegate AppointmentDropped;
        public AppointmentResizedDelegate AppointmentResized;
        public DayPanelDoubleClickedDelegate DayPanelDoubleClicked;
        public DayPanelClickedDelegate DayPanelClicked;
        public AllDayAreaDoubleClickedDelegate AllDayAreaDoubleClicked;
        public AllDayAreaClickedDelegate AllDayAreaClicked;
        public MoveLeftClickedDelegate MoveLeftClicked;
        public MoveRightClickedDelegate MoveRightClicked;
        public MouseEventHandler DayPanelMouseMove;

        /// <summary>
        /// The selection is replaced with a new list rather than cleared, so a caller holding the
        /// old reference from SelectedAppointments keeps the old contents.
        /// </summary>
        private List<Appointment> selectedAppointments = new List<Appointment>();

        IContainer components = null;
        private VScrollBar vScrollBar;
        private HScrollBar hScrollBar;
        private Panel panelUserControls;
        private bool initializationCompleted;
        private CalendarMode calendarMode;
        /// <summary>
        /// The length of one time slot in minutes, used as a divisor in NumIntervalls and
        /// MainAreaVirtualHeight, so a zero from configuration makes those throw
        /// DivideByZeroException.
        /// </summary>
        private int intervallMinutes = 15;
        private int dayStartHour;
        /// <summary>
        /// The last visible hour, counted inclusively, so 19 shows the slot from 19:00 to 20:00.
        /// </summary>
        private int dayEndHour = 19;
        private int timeLineWidth = 42;
        private int dayPadding = 5;
        private Font timeLineFont;
        private Font holidayFont;
        private LinearGradientBrush timeLineGradientBrush;
        private SolidBrush detailedBackBrush;
        private SolidBrush detailedWeekendBackBrush;
        /// <summary>
        /// Shared range for all calendars; AddUserCalendar and ChangeTimeRange overwrite it, and
        /// the last call wins.
        /// </summary>
        private DateTime start;
        private DateTime end;
        private System.Globalization.CultureInfo culture;
        private bool overlayMode;

        /// <summary>
        /// The standard dispose pattern, releasing the components container only when called with
        /// disposing true.
        /// </summary>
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
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.hScrollBar = new System.Windows.Forms.HScrollBar();
            this.panelUserControls = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // vScrollBar
            // 
            this.vScrollBar.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Right)));
            this.vScrollBar.Location = new System.Drawing.Point(794, 122);
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.Size = new System.Drawing.Size(17, 423);
            this.vScrollBar.TabIndex = 0;
            this.vScrollBar.Scroll += new ScrollEventHandler(this.vScrollBar_Scroll);
            // 
            // hScrollBar
            // 
            this.hScrollBar.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.hScrollBar.LargeChange = 853;
            this.hScrollBar.Location = new System.Drawing.Point(0, 545);
            this.hScrollBar.Maximum = 1800;
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.Size = new System.Drawing.Size(794, 17);
            this.hScrollBar.SmallChange = 50;
            this.hScrollBar.TabIndex = 1;
            this.hScrollBar.Scroll += new ScrollEventHandler(this.hScrollBar_Scroll);
            // 
            // panelUserControls
            // 
            this.panelUserControls.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.panelUserControls.Location = new System.Drawing.Point(0, 0);
            this.panelUserControls.Name = "panelUserControls";
            this.panelUserControls.Size = new System.Drawing.Size(794, 545);
            this.panelUserControls.TabIndex = 2;
            // 
            // CalendarMap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panelUserControls);
            this.Controls.Add(this.hScrollBar);
            this.Controls.Add(this.vScrollBar);
            this.Name = "CalendarMap";
            this.Size = new System.Drawing.Size(811, 562);
            this.SizeChanged += new System.EventHandler(this.CalendarMap_SizeChanged);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Each step's exception is logged and swallowed, so the control is still created, possibly
        /// with fields left at their initializers.
        /// </summary>
        public CalendarMap()
        {
            try
            {
                InitializeComponent();
                InitDefaultValues();
                AdaptToConfig();
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Sets a five-day range from today's midnight to one second before midnight five days
        /// later. AdaptToConfig, which runs right after, overwrites the culture and hours in both
        /// of its branches.
        /// </summary>
        private void InitDefaultValues()
        {
            try
            {
                this.start = DateTime.Now.Date;
                this.end = start.AddDays(5).AddSeconds(-1);
                this.culture = new System.Globalization.CultureInfo("en-US");
                this.dayStartHour = 0;
                this.dayEndHour = 23;
                // Both fonts take the family of the control's current font at 14 points.
                this.timeLineFont = new Font(this.Font.Name, 14);
                this.holidayFont = new Font(this.Font.Name, 14);
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Recreates the brushes and reloads culture, hours and interval length, from configuration
        /// when it is loaded and otherwise from fixed fallbacks. Only the configured branch
        /// refreshes, and only after UpdateData has completed once, so a call from the constructor
        /// does not touch calendars that do not exist yet.
        /// </summary>
        public void AdaptToConfig()
        {
            try
            {
                if (Controller.ConfigLocal != null)
                {
                    this.timeLineGradientBrush = new LinearGradientBrush(new Point(0, 0), new Point(20, 0), Color.Wheat, Color.Violet);
                    this.detailedBackBrush = new SolidBrush(ConfigurationLocal.ColorTable.Menu.Background.End);
                    this.detailedWeekendBackBrush = new SolidBrush(Controller.ConfigLocal.veryLightBackColor);
                    this.culture = Controller.ConfigLocal.CurrentCulture;
                    this.dayStartHour = Controller.ConfigLocal.mainViewDayStartHour;
                    this.dayEndHour = Controller.ConfigLocal.mainViewDayEndHour;
                    this.intervallMinutes = Controller.ConfigLocal.mainViewIntervallMinutes;
                    if (this.initializationCompleted)
                    {
                        UpdateData();
                    }
                }
                else
                {
                    this.timeLineGradientBrush = new LinearGradientBrush(new Point(0, 0), new Point(20, 0), Color.Wheat, Color.Violet);
                    this.detailedBackBrush = new SolidBrush(Color.Turquoise);
                    this.detailedWeekendBackBrush = new SolidBrush(Color.SlateGray);
                    this.culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                    this.dayStartHour = 7;
                    this.dayEndHour = 19;
                    this.intervallMinutes = 15;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }
        private EventHandler selectionChangedHandler;

        /// <summary>
        /// The add and remove accessors are marked Synchronized, so they lock on this instance
        /// while changing the handler chain.
        /// </summary>
        public event EventHandler SelectionChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.selectionChangedHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.selectionChangedHandler -= value;
            }
        }

        /// <summary>
        /// Refreshes all calendars through UpdateData before raising SelectionChanged, so handlers
        /// see the drawn state already matching the empty selection.
        /// </summary>
        internal void ClearSelection()
        {
            this.selectedAppointments = new List<Appointment>();
            this.UpdateData();
            if (this.selectionChangedHandler != null)
            {
                this.selectionChangedHandler(this, new EventArgs());
            }
        }

        /// <summary>
        /// When addToSelection is false the old selection is dropped first; otherwise appo is
        /// appended with no duplicate check. Unlike ClearSelection it does not redraw the
        /// calendars, it only raises SelectionChanged.
        /// </summary>
        internal void AddSelection(Appointment appo, bool addToSelection)
        {
            try
            {
                if (!addToSelection)
                {
                    selectedAppointments = new List<Appointment>();
                }
                selectedAppointments.Add(appo);
                if (this.selectionChangedHandler != null)
                {
                    this.selectionChangedHandler(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
            
        }

        public List<Appointment> SelectedAppointments
        {
            get { return selectedAppointments; }
        }

        /// <summary>
        /// Setting the value programmatically does not raise the scrollbar's Scroll event, so the
        /// calendars are not moved until MoveUserCalendars runs; a value outside Minimum to Maximum
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public int XStart
        {
            get { return hScrollBar.Value; }
            set { hScrollBar.Value = value; }
        }

        public bool OverlayMode
        {
            get { return overlayMode; }
            set { overlayMode = value; }
        }

        public System.Globalization.CultureInfo Culture
        {
            get { return culture; }
        }

        public DateTime Start
        {
            get { return start; }
        }

        public DateTime End
        {
            get { return end; }
        }

        /// <summary>
        /// Row height for one interval: the font height plus 3 pixels, never below 15. A 13-pixel
        /// font gives 16.
        /// </summary>
        public int LineHeight
        {
            get
            {
                int ret = Math.Max(this.Font.Height + 3, 15);
                return ret;
            }
        }

        /// <summary>
        /// All-day row height: the font height plus 6, never below 19, so a 13-pixel font gives 19.
        /// </summary>
        public int AllDayLineHeight
        {
            get
            {
                int ret = Math.Max(this.Font.Height + 6, 19);
                return ret;
            }
        }

        /// <summary>
        /// Pushes the new width to every existing calendar; calendars added later do not receive it
        /// from this setter.
        /// </summary>
        public int TimeLineWidth
        {
            get
            {
                return this.timeLineWidth;
            }
            set
            {
                try
                {
                    this.timeLineWidth = value;
                    foreach (UserCalendar calendar in this.UserCalendars)
                    {
                        calendar.TimeLineWidth = this.timeLineWidth;
                    }
                }
                catch (Exception ex)
                {
                    Debug.WriteLogLine(ex);
                }
            }
        }

        public Font TimeLineFont
        {
            get { return timeLineFont; }
        }

        public Font HolidayFont
        {
            get { return holidayFont; }
        }

        public LinearGradientBrush TimeLineGradientBrush
        {
            get { return timeLineGradientBrush; }
        }

        public SolidBrush DetailedBackBrush
        {
            get { return detailedBackBrush; }
        }
        public SolidBrush DetailedWeekendBackBrush
        {
            get { return detailedWeekendBackBrush; }
        }


        /// <summary>
        /// The end hour is inclusive: hours 7 to 19 give 19 + 1 - 7 = 13.
        /// </summary>
        public int HoursPerDay
        {
            get { return this.dayEndHour+1 - this.dayStartHour; }
        }

        /// <summary>
        /// With 13 hours and 15-minute slots this is 13 * 60 / 15 = 52; integer division drops any
        /// partial slot.
        /// </summary>
        public int NumIntervalls
        {
            get { return this.HoursPerDay * 60 / intervallMinutes; }
        }

        public int IntervallMinutes
        {
            get { return intervallMinutes; }
        }

        public int DayStartHour
        {
            get { return dayStartHour; }
        }

        public int DayEndHour
        {
            get { return dayEndHour; }
        }

        public int DayPadding
        {
            get { return this.dayPadding; }
        }

        /// <summary>
        /// Write-only: sets the all-day row count on every calendar, then resizes the vertical
        /// scrollbar from the calendars' updated metrics.
        /// </summary>
        public int AllDayLines
        {
            set
            {
                foreach (UserCalendar cal in this.UserCalendars)
                {
                    cal.AllDayLines = value;
                }
                UpdateVScoller();
            }
        }

        public CalendarMode CalendarMode
        {
            get { return this.calendarMode; }
        }

        /// <summary>
        /// In Detailed mode one column per day, at most 7; every other mode uses a fixed 6.
        /// </summary>
        public int NumDayColumns
        {
            get
            {
                if(this.calendarMode == CalendarMode.Detailed)
                {
                    return Math.Min(7, this.DayCount);
                }
                else
                {
                    return 6;
                }
            }
        }

        /// <summary>
        /// Counts calendar dates inclusively, ignoring the time of day: Monday 00:00 to Friday
        /// 23:59:59 gives 4 + 1 = 5.
        /// </summary>
        public int DayCount
        {
            get
            {
                return (int)(end.Date - start.Date).TotalDays + 1;
            }
        }
        /// <summary>
        /// Splits the day panel's visible height evenly across the weeks but never below 250
        /// pixels: 600 pixels over 5 weeks gives 120, so 250 is used.
        /// </summary>
        public int WeekHeight
        {
            get
            {
                int visibleHeight = this.UserCalendars.Count > 0 ? this.MainAreaDayPanelVisibleHeight : 0;
                return Math.Max(visibleHeight / this.WeekCount, 250);
            }
        }

        /// <summary>
        /// Whole weeks by integer division, at least 1: 35 days give 5, 10 days give 1.
        /// </summary>
        public int WeekCount
        {
            get { return Math.Max(DayCount / 7, 1); }
        }

        /// <summary>
        /// Full scrollable height of the main area. In Detailed mode it multiplies before dividing
        /// to avoid truncation: 13 hours, line height 16 and 15 minutes give 13 * 60 * 16 / 15 =
        /// 832. Otherwise it is the number of weeks times WeekHeight.
        /// </summary>
        public int MainAreaVirtualHeight
        {
            get {
                if (this.calendarMode == CalendarMode.Detailed)
                {
                    return this.HoursPerDay * 60 * this.LineHeight / this.IntervallMinutes;
                }
                else
                {
                    return this.WeekCount * this.WeekHeight;
                }
            }
        }

        /// <summary>
        /// Read from the first calendar, as the calendars share one layout; with no calendars it
        /// falls back to the virtual height, so everything counts as visible.
        /// </summary>
        public int MainAreaVisibleHeight
        {
            get
            {
                if (this.UserCalendars.Count>0)
                {
                    return this.UserCalendars[0].MainAreaVisibleHeight;
                }
                return this.MainAreaVirtualHeight;
            }
        }

        public int MainAreaDayPanelVisibleHeight
        {
            get
            {
                if (this.UserCalendars.Count > 0)
                {
                    return this.UserCalendars[0].MainAreaDayPanelVisibleHeight;
                }
                return this.MainAreaVirtualHeight;
            }
        }

        public int MainAreaTop
        {
            get {
                if (this.UserCalendars.Count > 0)
                {
                    return this.UserCalendars[0].MainAreaTop;
                }
                return UserCalendar.DefaultMainAreaTop;
            }
        }

        public Rectangle UserCalendarArea
        {
            get
            {
                return this.panelUserControls.Bounds;
            }
        }

        /// <summary>
        /// Builds a new list on every access by filtering the panel's children, so loops should not
        /// call it per iteration when it can be avoided. The order follows the panel's Controls
        /// collection, which decides left-to-right placement.
        /// </summary>
        public List<UserCalendar> UserCalendars
        {
            get
            {
                List<UserCalendar> list = new List<UserCalendar>();
                foreach (Control c in this.panelUserControls.Controls)
                {
                    if (c is UserCalendar)
                    {
                        list.Add(c as UserCalendar);
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Each day column needs 70 pixels, with a 120-pixel floor: 7 columns need 490, 1 column
        /// needs 120.
        /// </summary>
        public int MinUserCalendarWith
        {
            get { return Math.Max(NumDayColumns * 70, 120); }
        }

        /// <summary>
        /// Has every calendar rebuild its data and report how many all-day lines it needs, then
        /// sizes the shared all-day area from the largest count.
        /// </summary>
        internal void UpdateData()
        {
            try
            {
                int totalDays = (this.End - this.Start).Days + 1;

                int maxAllDayLines = 0;
                foreach (UserCalendar calendar in this.UserCalendars)
                {
                    int numLines = calendar.UpdateData();
                    maxAllDayLines = Math.Max(numLines, maxAllDayLines);
                }
                // Ranges over 7 days get no all-day rows; shorter ones get the largest count plus
                // one spare row, so 2 needed lines give 3.
                if (totalDays > 7)
                {
                    //maximize spce for normal area
                    this.AllDayLines = 0;
                }
                else
                {
                    this.AllDayLines = maxAllDayLines + 1;
                }
                foreach (UserCalendar calendar in this.UserCalendars)
                {
                    calendar.Refresh();
                }
                // Marks the control ready, which lets later AdaptToConfig calls refresh the
                // calendars.
                this.initializationCompleted = true;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Does nothing when the range is unchanged. Under 7 days the range is kept as given in
        /// Detailed mode; otherwise it is widened to whole weeks through Utilities. No refresh
        /// happens here, so UpdateData must follow.
        /// </summary>
        public void ChangeTimeRange(DateTime newStart, DateTime newEnd)
        {
            if (newStart != this.start || newEnd != this.end)
            {
                if ((newEnd - newStart).TotalDays < 7)
                {
                    this.calendarMode = CalendarMode.Detailed;
                    this.start = newStart;
                    this.end = newEnd;
                }
                else
                {
                    this.calendarMode = CalendarMode.Oververview;
                    this.start = Utilities.GetWeekStartBeforeDate(newStart);
                    this.end = Utilities.GetWeekEndAfterDate(newEnd);
                }
            }
        }

        /// <summary>
        /// In overlay mode the user joins the first calendar in the panel if one exists, so several
        /// users share one calendar; otherwise a new single-user calendar is created. Every call
        /// also overwrites the map's range with start and end without changing calendarMode.
        /// </summary>
        internal UserCalendar AddUserCalendar(User user, int left, int width, bool withTimeLine, DateTime start, DateTime end, bool overlayCalendars)
        {
            try
            {
                UserCalendar calendar = null;
                if (overlayCalendars)
                {
                    if (this.panelUserControls.Controls.Count > 0)
                    {
                        calendar = this.panelUserControls.Controls[0] as UserCalendar;
                        if (calendar != null)
                        {
                            calendar.Users.Add(user);
                        }
                    }
                    else
                    {
                        List<User> users = new List<User>();
                        users.Add(user);
                        calendar = new UserCalendar(this, users);
                    }
                }
                else
                {
                    List<User> users = new List<User>();
                    users.Add(user);
                    calendar = new UserCalendar(this, users);
                }

                this.start = start;
                this.end = end;

                // Fills the panel's full height at the given left edge; the caller chooses left
                // and width.
                calendar.Bounds = new Rectangle(left, 0, width, this.UserCalendarArea.Height);

                calendar.ShowTimeLine = withTimeLine;
                // Aligns the new calendar with the current vertical scroll position, so it does
                // not start at the top while the others are scrolled.
                calendar.YStart = -this.vScrollBar.Value;

                this.panelUserControls.Controls.Add(calendar);
                return calendar;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the first calendar whose Users contains the user, or null when none does.
        /// </summary>
        internal UserCalendar GetUserCalendarForUser(User user)
        {
            try
            {
                foreach (UserCalendar calendar in this.UserCalendars)
                {
                    if (calendar.Users.Contains(user))
                    {
                        return calendar;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                return null;
            }
        }

        /// <summary>
        /// In overlay mode only the user is removed, and the calendar stays even if no users
        /// remain. Otherwise the whole calendar control is removed. Widths and scrollbars are not
        /// recomputed here.
        /// </summary>
        internal void RemoveCalendar(User user, bool overlayMode)
        {
            try
            {
                UserCalendar calendar = this.GetUserCalendarForUser(user);
                if (calendar != null)
                {
                    if (overlayMode)
                    {
                        calendar.Users.Remove(user);
                    }
                    else
                    {
                        this.panelUserControls.Controls.Remove(calendar);
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// A positive delta scrolls up. The value is clamped to the scrollbar's reachable range:
        /// from 100 with delta 120 it stops at 0; with Maximum 832 and LargeChange 400 it stops at
        /// 432. Math.Max keeps the value at Minimum when the page is larger than the content.
        /// </summary>
        internal void ScrollCalendars(int delta)
        {
            if (this.vScrollBar.Value - delta < this.vScrollBar.Minimum)
            {
                this.vScrollBar.Value = this.vScrollBar.Minimum;
            }
            else if (this.vScrollBar.Value - delta + this.vScrollBar.LargeChange > this.vScrollBar.Maximum)
            {
                this.vScrollBar.Value = Math.Max(this.vScrollBar.Minimum, this.vScrollBar.Maximum-this.vScrollBar.LargeChange);
            }
            else
            {
                this.vScrollBar.Value -= delta;
            }
            // Setting Value in code does not raise Scroll, so the calendars must be moved
            // explicitly.
            ScrollCalendars();
        }

        /// <summary>
        /// The scroll range is the total width of all calendars, and one page is the panel width.
        /// Two calendars of 490 in a 794 panel give Maximum 980, leaving 186 hidden pixels to
        /// scroll to.
        /// </summary>
        public void UpdateHScroller()
        {
            try
            {
                this.hScrollBar.Minimum = 0;
                this.hScrollBar.Maximum = this.UserCalendars.Count * this.GetOneCalendarWidth(this.UserCalendars.Count);
                this.hScrollBar.LargeChange = this.panelUserControls.Width;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Places the bar beside the main area only, below the calendars' header region, and sizes
        /// its page to its own height so a full page scroll moves one visible screen.
        /// </summary>
        private void UpdateVScoller()
        {
            try
            {
                this.vScrollBar.Top = this.MainAreaTop;
                this.vScrollBar.Height = this.MainAreaVisibleHeight;
                this.vScrollBar.Minimum = 0;
                this.vScrollBar.Maximum = this.MainAreaVirtualHeight;
                this.vScrollBar.LargeChange = this.vScrollBar.Height;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Shares the panel width evenly but never below MinUserCalendarWith: 794 over 2 calendars
        /// gives 397, below 490, so 490 is used and horizontal scrolling is needed. With no
        /// calendars the full width is returned, which avoids dividing by zero.
        /// </summary>
        public int GetOneCalendarWidth(int calendarCount)
        {
            if (calendarCount == 0)
            {
                Rectangle bounds = this.UserCalendarArea;
                return bounds.Width;
            }
            return Math.Max(this.UserCalendarArea.Width / calendarCount, this.MinUserCalendarWith);
        }

        /// <summary>
        /// Places calendars side by side, shifted left by the horizontal scroll value, so the
        /// scroll offset becomes a negative origin.
        /// </summary>
        private void MoveUserCalendars()
        {
            int width = this.GetOneCalendarWidth(this.UserCalendars.Count);
            int idx = 0;
            int xbase = -this.hScrollBar.Value;


            foreach (UserCalendar calendar in this.UserCalendars)
            {
                calendar.Left = xbase + idx*width;
                idx++;
            }
        }

        /// <summary>
        /// Shifts every calendar's content by the negative scroll value first, then repaints each
        /// main area.
        /// </summary>
        private void ScrollCalendars()
        {
            foreach (UserCalendar calendar in this.UserCalendars)
            {
                calendar.YStart = -this.vScrollBar.Value;
            }
            
            foreach (UserCalendar calendar in this.UserCalendars)
            {
                calendar.AreaMain.Refresh();
            }
        }

        /// <summary>
        /// Ignored while hidden. Re-lays the calendars from x = 0 without the horizontal scroll
        /// offset, then rebuilds both scrollbars for the new size.
        /// </summary>
        private void CalendarMap_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                if (!this.Visible)
                {
                    return;
                }
                int width = this.GetOneCalendarWidth(this.UserCalendars.Count);
                int i = 0;
                foreach (UserCalendar calendar in this.UserCalendars)
                {
                    calendar.Bounds = new Rectangle(i * width, 0, width, this.UserCalendarArea.Height);
                    i++;
                }
                this.UpdateHScroller();
                this.UpdateVScoller();
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
            
        }

        /// <summary>
        /// Handles user scrolling only; programmatic Value changes do not reach this handler.
        /// </summary>
        private void hScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            MoveUserCalendars();
        }

        private void vScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            ScrollCalendars();
        }

    }
}
