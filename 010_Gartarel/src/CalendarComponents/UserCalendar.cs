using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Gartarel.Components;
using EvbeBex;
using EvbeBex.ModelClasses;
using Gartarel.Configuration;
using System.Drawing.Drawing2D;
using DevComponents.DotNetBar;
using Gartarel.Resources;
using Plastic = Gartarel.Resources.Plastic;


namespace Gartarel.CalendarComponents
{
    /** <summary>
     * This class is the logic part of the calendar. It's like a real paper calendar
     * with a header 
     * a scrolling area in the middle 
     * an area on the bottom
     * A refresh method evaluates data from the model 
     * </summary>
     * */

    public partial class UserCalendar : UserControl
    {
        /// <summary>
        /// This holds one slot per weekday position, filled only in normal mode with a single user.
        /// </summary>
        private List<CalendarTimeSpan>[] calendarTimeSpanList = new List<CalendarTimeSpan>[7];
        public CalendarMap parentMap;
        List<User> users;
        InfoItemCollection[] appointments;
        Hashtable[] appointmentViews;
        List<String>[] holidays;
        bool showTimeLine = true;

        Point lastMousePoint;
        internal MouseActions currentMouseAction;
        internal Appointment actionAppo;
        internal AppointmentView actionAppoView;
        Point mouseDownPosOnScreen;
        Rectangle mouseDownAppoRect;
        Rectangle dragToleranceRectOnScreen;
        Appointment appoUnderMouse;
        AppointmentView appoViewUnderMouse;
        Point mousePosOnScreen;
        int dayIndexUnderMouse;
        internal Control controlUnderMouse;
        Point mouseOffsetToActionAppoCorner;
        Control lastDraggingOverControl;

        internal delegate void MouseEventDelegate(MouseEventTypes type, Point pointOnUserCalendar, MouseEventArgs e);
        internal MouseEventDelegate MouseEvent;

        /** <summary>
         * Constructor gets the parent map and the users whose calendars are shown
         * </summary>
         * */
        public UserCalendar(CalendarMap parentMap, List<User> users )
        {
            try
            {
                // The control paints itself in WM_PAINT only, which together with the
                // double-buffered child panels keeps repainting during a drag from flickering.
                SetStyle(ControlStyles.UserPaint, true);
                SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                SetStyle(ControlStyles.ContainerControl, true);
                this.parentMap = parentMap;
                this.users = users;
                InitializeComponent();
                panelNameHeader.MouseClick += new MouseEventHandler(panelNameHeader_MouseClick);
                panelColumnHeader.MouseClick += new MouseEventHandler(panelColumnHeader_MouseClick);
                panelNameHeader.MouseDoubleClick += new MouseEventHandler(panelNameHeader_MouseDoubleClick);
                panelColumnHeader.MouseDoubleClick += new MouseEventHandler(panelColumnHeader_MouseDoubleClick);
                panelNameHeader.MouseMove += new MouseEventHandler(panelNameHeader_MouseMove);
                panelColumnHeader.MouseMove += new MouseEventHandler(panelColumnHeader_MouseMove);
                // All child areas report mouse input through this delegate with points in this
                // control's coordinates, so hit testing in GetLocationInfo is done in one
                // coordinate space.
                MouseEvent += new MouseEventDelegate(HandleChildMouseEvent);
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
            }
        }

        #region Properties

        public AreaMain AreaMain
        {
            get { return areaMain; }
        }

        public AreaAllDay  AreaAllDay
        {
            get { return areaAllDay; }
        }

        /// <summary>
        /// Die Kalender der User
        /// </summary>
        public List<User> Users
        {
            get { return users; }
            set { users = value; }
        }


        /// <summary>
        /// Wie weit nach oben ist der Kalender geschrollt
        /// </summary>
        public int MainAreaTop
        {
            get { return  areaMain.Top; }
            set { areaMain.Top = value; }
        }


        /// <summary>
        /// die Anzahl der AllDay-Zeilen
        /// </summary>
        public int AllDayLines
        {
            get { return  areaAllDay.AllDayLines; }
            set { areaAllDay.AllDayLines = value; }
        }


        /// <summary>
        /// Die Höhe des rechteckigen Hauptbenutzbereiches
        /// </summary>
        public int MainAreaVisibleHeight
        {
            get { return areaMain.Height; }
        }


        /// <summary>
        /// Die Höhe des in diesem Kalender sichtbaren Teils des Hauptbereiches
        /// </summary>
        public int MainAreaDayPanelVisibleHeight
        {
            get 
            {
                // This uses the control height minus both headers, so the all-day area is still
                // included in the result.
                int mainAreaVisibleHeight = Height - NameHeaderHeight - DayNameHeaderHeight;
                return mainAreaVisibleHeight;
            }
        }


        /// <summary>
        /// Der Y-Wert des ersten virtuellen Pixels unterhalb der Kopfleiste.
        /// </summary>
        public static int DefaultMainAreaTop
        {
            get { return 89; }
        }


        /// <summary>
        /// Die Breite des Rasters, das einen Tag darstellt.
        /// </summary>
        public int DayWidth
        {
            get
            {
                if (parentMap.CalendarMode == CalendarMode.Normal)
                {
                    // Integer division: a width of 700 over 7 days gives 100, and any remainder
                    // pixels are left unused at the right edge.
                    return AllDayColumnWidth / (int)parentMap.DayCount;
                }
                else
                {
                    // Overview mode always uses 6 columns, matching the 6 weekday names drawn in
                    // panelColumnHeader_Paint.
                    return  AllDayColumnWidth / 6;
                }
            }
        }


        /// <summary>
        /// Die Breite des Rasters, das einen Tag darstellt, wenn man die Abstände dazwischen nicht mitrechnet.
        /// </summary>
        public int InnerDayWidth
        {
            get
            {
                // Padding is taken off both sides of a day. Example: DayWidth 100 with padding 3
                // gives 94.
                return  DayWidth - 2 * parentMap.DayPadding;
            }
        }


        /// <summary>
        /// Der Abstand zwischen den Tagen
        /// </summary>
        public int DayPadding
        {
            get
            {
                return parentMap.DayPadding;
            }
        }


        /// <summary>
        /// Die Breite des Feldes "Ganztags" ohne die Zeitzeile
        /// </summary>
        public int AllDayColumnWidth
        {
            get
            {
                int allDayColumnWidth = Width;
                // wenn die Zeitzeile angezeigt wird, geht ihre Breite von der Spalte ab
                if (showTimeLine && parentMap.CalendarMode == CalendarMode.Normal)
                {
                    allDayColumnWidth -= TimeLineWidth;
                }

                return allDayColumnWidth;
            }
        }


        /// <summary>
        /// Die Position des ScrollBalkens senkrecht.
        /// </summary>
        public int YStart
        {
            get { return  areaMain.YStart; }
            set { areaMain.YStart = value; }
        }

      
        /// <summary>
        /// Die Breite der Zeitzeile, in der man in diesem Kalender die Uhrzeiten angibt.
        /// </summary>
        public int TimeLineWidth
        {
            get
            {
                if (showTimeLine)
                {
                    return areaMain.TimeLineWidth;
                }
                // When the time line is hidden its width reads as 0, and setting it is ignored, so
                // the stored width comes back when the line is shown again.
                return 0;
            }
            set
            {
                if (showTimeLine)
                {
                    areaMain.TimeLineWidth = value;
                }
            }
        }

        /// <summary>
        /// Die Höhe des Feldes mit der Kopfleiste
        /// </summary>
        public int NameHeaderHeight
        {
            get { return panelNameHeader.Height; }
        }

        /// <summary>
        /// Die Höhe des Feldes mit dem Kopf fuer die Tage
        /// </summary>
        public int DayNameHeaderHeight
        {
            get { return  panelColumnHeader.Height; }
        }

        /// <summary>
        /// Schaltet das Anzeigen der Uhrzeitenzeile ein/aus
        /// </summary>
        public bool ShowTimeLine
        {
            get { return showTimeLine; }
            set 
            { 
                showTimeLine = value; 
                areaMain.ShowTimeLine = value;
            }
        }

        /// <summary>
        /// Die Zeitspannen des Benutzers für die einzelnen angezeigten Tage
        /// </summary>
        public List<CalendarTimeSpan>[] CalendarTimeSpanList
        {
            get { return calendarTimeSpanList; }
        }

        /// <summary>
        /// Alle vom aktiven Benutzer sichtbaren Termine zum angezeigten Zeitraum
        /// </summary>
        public InfoItemCollection[] Appointments
        {
            get { return appointments; }
        }

        /// <summary>
        /// Die Feiertage für die einzelnen angezeigten Tage.
        /// </summary>
        public List<String>[] Holidays
        {
            get { return holidays; }
        }

        /// <summary>
        /// Die Ansichten der Termine für die einzelnen angezeigten Tage
        /// </summary>
        public Hashtable[] AppointmentViews
        {
            get { return appointmentViews; }
        }

        /// <summary>
        /// set the properties of this user calendar that depend on the actual calendar configuration
        /// read data from the model to show apppointments and holidays
        /// update the views of the calendar afterwards
        /// </summary>
        /// <returns>die maximale Anzahl ganztägiger Termine des Zeitraumes</returns>
        public int UpdateData()
        {
            try
            {
                int maxAllDayNumber = 0;

                if (users == null)
                {
                    // With no users only appointments is reset. holidays and appointmentViews keep
                    // their previous arrays or stay null.
                    appointments = new InfoItemCollection[0];
                }
                else
                {
                    holidays = new List<string>[parentMap.DayCount];
                    appointments = new InfoItemCollection[parentMap.DayCount];
                    appointmentViews = new Hashtable[parentMap.DayCount];

                    DateTime date = parentMap.Start;

                    for (int dayIndex = 0; dayIndex < parentMap.DayCount; dayIndex++)
                    {
                        // The all-day count is reset per day but not per user. maxAllDayNumber
                        // therefore tracks the running total for all users of one day.
                        uint allDayIndex = 0;

                        // In der Normalansicht mit nur einem Benutzer gibt es auch nur eine Liste von TimeSpans
                        if (CalendarMode == CalendarMode.Normal && Users.Count == 1)
                        {
                            calendarTimeSpanList[dayIndex] = Users[0].GetTimeSpansForWeekDay(date.DayOfWeek);
                        }

                        // Die Feiertage auch gleich sammeln
                        List<String> holidaysForDate = Model.Instance.GetHolidays(date);
                        holidays[dayIndex] = holidaysForDate;

                        appointments[dayIndex] = new InfoItemCollection("userCalendarData");
                        appointmentViews[dayIndex] = new Hashtable();

                        foreach (User user in Users)
                        {
                            // get the appointments in this time range
                            // according to the known data

                            InfoItemCollection appoDailyCollection = user.GetAppointmentsSorted(
                                    date, date.AddDays(1).AddSeconds(-1),
                                    true, Controller.ApplicationSession.ActingUser, Model.Instance.AppointmentViewFilter);

                            foreach (Appointment appo in appoDailyCollection.Values)
                            {                          
                                // The key joins the user id and the appointment id. The same
                                // appointment shown for two users in overlay mode gets two entries
                                // instead of a duplicate-key exception from Add.
                                string appoKey = user.ItemId + ";" + appo.ItemId; // userItemId + ";" + appoItemId -> unique

                                // create an item in the appointment data hash table
                                // for the complete calendar

                                appointments[dayIndex].Add(appoKey, appo);

                                // zähle die ganztägigen Termine, damit wir rausfinden können,
                                // wieviele Zeilen braucht man für diese Zeitspanne
                                if (appo.IsAllDayEvent)
                                {
                                    allDayIndex++;
                                }

                                AppointmentView appoView = new AppointmentView();
                                appoView.itemId = appo.ItemId;
                                appoView.user = user;
                                if (appo.IsRecurring)
                                {
                                    appoView.originalOccurenceId = appo.Recurrance.OriginalItemId;
                                }

                                // Markiere alle Termine, die dasselbe Original haben, als selektiert
                                foreach (Appointment selectedAppo in parentMap.SelectedAppointments)
                                {
                                    if (selectedAppo.OriginalOccurrenceId == appo.OriginalOccurrenceId)
                                    {
                                        appoView.selected = true;
                                    }
                                }

                                // Start and end are clipped to the shown day, so an appointment
                                // that spans midnight is drawn only from 0:00 or up to 23:59:59 on
                                // each day. Both edges snap down to a grid line.
                                appoView.rect.Y = SnapYToGrid(areaMain.GetYForTime(appo.Start >= date.Date ? appo.Start : date.Date), false);
                                int appoBottom = SnapYToGrid(areaMain.GetYForTime(appo.End < date.AddDays(1) ? appo.End : date.AddDays(1).AddSeconds(-1)), false);
                                // The height is never less than one grid line, so a zero-length or
                                // very short appointment stays visible and clickable.
                                appoView.rect.Height = Math.Max(appoBottom - appoView.rect.Top, (int)parentMap.LineHeight);
                            
                                // create an item in the appointmentView hash table for the corresponding user and calendar
                                appointmentViews[dayIndex].Add(appo, appoView);
                            }

                            // merke Dir den größten Bereich an ganztägigen Terminen
                            if (allDayIndex > maxAllDayNumber)
                            {
                                maxAllDayNumber = (int)allDayIndex;
                            }
                        }
                        // Lanes are computed after all users' appointments of the day are
                        // collected, so appointments of different users share the width of one
                        // day.
                        ManageIntersections(appointments[dayIndex], dayIndex, null);

                        date = date.AddDays(1);
                    }
                }

                // die Bitmaps der Bereiche neu erzeugen
                areaMain.DrawToBitmap(null, true, false, parentMap.OverlayMode);
                areaAllDay.DrawToBitmap(null, false);

                // Ist ein selektierter Termin geloescht, wird die Selektion aufgehoben
                bool userRemoved = false;
                // Selection is cleared only after the redraw, and only when a selected appointment
                // is flagged Deleted.
                foreach (Appointment appo in parentMap.SelectedAppointments)
                {
                    if (appo.Deleted) { userRemoved = true; break; }
                }
                if (userRemoved) parentMap.ClearSelection();

                return maxAllDayNumber;
            }
            catch (Exception ex)
            {

                Debug.WriteLogLine(ex);
                return 0;
            }
        }

        /// <summary>
        /// Renders the paper version of the appointment user calendar,
        /// so you can save it as a graphic or send it to the printer
        /// </summary>
        /// <returns></returns>
        public Bitmap GetBitmap(bool withBackground)
        {
            try
            {
                // The bitmap height uses the full virtual height of the main area, not the visible
                // part, so the printed calendar shows the whole day even when the view is
                // scrolled.
                Bitmap bmp = new Bitmap(this.Width, this.NameHeaderHeight + this.DayNameHeaderHeight + areaAllDay.Height + MainAreaVirtualHeight);
                this.DrawToBitmap(bmp, new Rectangle(0, 0, this.Width, this.Height));


                Graphics gr = Graphics.FromImage(bmp);

                int top = this.NameHeaderHeight + this.DayNameHeaderHeight + areaAllDay.Height + 1;
                areaMain.PaintTimeLine(gr, top);
                
                // The main area is rendered into a bitmap of its own and drawn over the control
                // snapshot. DrawToBitmap of the control alone only captures the visible, scrolled
                // part.
                Bitmap mainAreaLittleBitmap = areaMain.DrawToBitmap(null, withBackground, true, parentMap.OverlayMode);
                // The image starts one pixel to the right of the time line and is stretched to
                // MainAreaVirtualHeight.
                gr.DrawImage(mainAreaLittleBitmap, new Rectangle(TimeLineWidth + 1, this.NameHeaderHeight + this.DayNameHeaderHeight + areaAllDay.Height, areaMain.Width, this.MainAreaVirtualHeight));
                                               
                return bmp;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                return null;
            }
        }

        internal void GetAppointmentColors(Appointment appo, bool transparent, bool selected, bool useBaseColor, int dayIndex, out byte alpha,  out Color backColor, out Color darkerColor)
        {
            int appoOpacity = Controller.ConfigLocal.appoOpacity; // degree of Opacity between 30% and 100%
            // Example: opacity 60 gives alpha 153. The transparent factor then lowers it to 122.
            alpha = (byte)(255.0 * ((double)appoOpacity / 100)); 

            if (transparent)
            {
                alpha = (byte)(alpha * 0.8); // deltaOpacity for transparent appointments. 
            }
            
            User appoUser = null; 
            if (useBaseColor && AppointmentViews[dayIndex].ContainsKey(appo))
            {
                AppointmentView value = (AppointmentView)AppointmentViews[dayIndex][appo];
                appoUser = value.user;
            }
            // maximum of brightness; minimum = 0 -> maximum of darkness
            if (useBaseColor && appoUser != null)
            {
                backColor = Color.FromArgb(alpha, appoUser.BaseColor);
            }
            else
            {
                // This is a near-white fallback when the user's base color is not used or the
                // appointment has no view for the day.
                backColor = Color.FromArgb(alpha, 248, 248, 248);
            }
            
            if (selected)
            {
                // Selected appointments are darkened by 10% per channel. darkerColor below is
                // taken from the already darkened color, so it ends up at about 81% of the base.
                backColor = Color.FromArgb(
                    alpha,
                    (int)((double)backColor.R * 0.9),
                    (int)((double)backColor.G * 0.9),
                    (int)((double)backColor.B * 0.9));
            }

            // pen and background have the same alpha channel
            darkerColor = Color.FromArgb(
                alpha,
                (int)((double)backColor.R * 0.9),
                (int)((double)backColor.G * 0.9),
                (int)((double)backColor.B * 0.9));

            // but clickable, solid rectangle has a larger delta alpha
            alpha = Math.Max(alpha, (byte)40);
        }


        /// <summary>
        /// Snap to next grid line (rounded up or down, just only one in one direction).
        /// To snap up => f(15, true) = 30
        ///            => f(15, false) = 0
        ///            => f(60, true) = 60
        ///            => f(60, false) = 30
        /// </summary>
        /// <param name="y">the value to snap to down</param>
        /// <returns> The next scanline </returns>
        private int SnapYToGrid(int y, bool roundUp)
        {
            try
            {
                int ySnapped = 0;
                // attention: Integer division ahead
                int line = y / parentMap.LineHeight;

                if (roundUp)
                {
                    // Rounding up always moves to the next line, even when y is already on one.
                    // With LineHeight 30 this gives f(60, true) = 90, not the 60 shown in the
                    // summary.
                    ySnapped = (line + 1) * (int)parentMap.LineHeight;
                }
                else
                {
                    // With LineHeight 30, f(60, false) = 60 and f(45, false) = 30.
                    ySnapped = line * parentMap.LineHeight;
                }
                // do not allow negative values
                ySnapped = Math.Max(0, ySnapped);
                return ySnapped; 
                
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                return y;
            }
        }


        // snap horizontally to a day in the header
        private int SnapXToGrid(int x)
        {
            try
            {
                int topLeftX4Calendar = 0;
                // attention: Integer division ahead
                int day = (x - topLeftX4Calendar) / DayWidth;
                // The X value snaps to the left edge of the day column plus 5 pixels. Example:
                // x=230 with DayWidth 100 gives day 2 and a result of 205.
                int xs = 5 + topLeftX4Calendar + (int)DayWidth * day;
                return xs;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex); 
                return x;
            }
        }

        public class Lane
        {
            internal ArrayList dates;

            public Lane(Appointment first)
            {
                dates = new ArrayList();
                dates.Add(first);
            }
        }

        #endregion

        # region methods concerning intersecting appointments

        /// <summary>
        /// Each timed appointment gets the lowest lane with no vertical overlap, in collection
        /// order. The width of the day is then split by the number of occupied lanes, and an
        /// appointment widens to the right over free lanes. Example: InnerDayWidth 90 with 3
        /// occupied lanes gives 30 per lane, and an appointment in lane 0 with lane 1 free becomes
        /// 60 wide. The exception keeps its X so a rectangle being moved is not placed back.
        /// </summary>
        internal void ManageIntersections(InfoItemCollection appoinments, int dayIndex, Appointment exception)
        {
            try
            {
                // Every timed appointment starts in its own lane, with lane i holding the i-th
                // timed appointment. The loop below may move it into a lower free lane.
                ArrayList lanes = new ArrayList(appoinments.Values.Count);

                foreach (Appointment appo in appoinments.Values)
                {
                    if (appo.IsAllDayEvent == false)
                    {
                        Lane lane = new Lane(appo);
                        lanes.Add(lane);
                    }
                }

                int startPos = 0;
                foreach (Appointment appo in appoinments.Values)
                {
                    if (appo.IsAllDayEvent == false)
                    {
                        int bestLane = startPos;
                        Rectangle newForRect = ((AppointmentView)appointmentViews[dayIndex][appo]).rect;

                        // The search runs from the appointment's own lane down to lane 0 and keeps
                        // the lowest lane without a conflict. Its own lane holds only itself when
                        // tested, and an appointment overlaps itself, so it stays there only when
                        // every lower lane conflicts.
                        for (int i = startPos; i >= 0; i--)
                        {
                            bool conflicts = false;
                            Lane testedLane = ((Lane)lanes[i]);

                            foreach (Appointment cmpAppo in testedLane.dates)
                            {
                                if (cmpAppo.IsAllDayEvent == false)
                                {
                                    Rectangle cmpForRect =  ((AppointmentView)appointmentViews[dayIndex][cmpAppo]).rect;
                                    
                                    // Überschneidung?
                                    if ((cmpForRect.Top >= newForRect.Top && cmpForRect.Top < newForRect.Top + newForRect.Height) ||
                                        (cmpForRect.Top < newForRect.Top && cmpForRect.Top + cmpForRect.Height > newForRect.Top))
                                    {
                                        conflicts = true;
                                    }
                                }
                            }

                            // falls es keinen Konflikt gibt, diese Spur nehmen
                            if (!conflicts)
                            {
                                bestLane = i; 
                            }

                            conflicts = false;
                        }

                        // to optimize the calculation of the bottom, remember the currently used lane 
                        if (startPos != bestLane)
                        {
                            ((Lane)lanes[startPos]).dates.Remove(appo);
                            ((Lane)lanes[bestLane]).dates.Add(appo);
                        }
                        // store the lane of the appointment in the view
                        ((AppointmentView)appointmentViews[dayIndex][appo]).lane = bestLane;

                        startPos++;
                    }
                }

                //Anzahl der belegten Spuren (== höchste Anzahl der konkurrierenden Termine)
                int maxOccupiedLanes = 0;
                foreach (Lane lane in lanes)
                {
                    if (lane.dates.Count > 0)
                        maxOccupiedLanes++;
                }
                // ermittle die genaue Breite jedes Termins
                // ein Termin ist bei 5 belegten Spuren doppelt so breit wie ein vergleichbarer bei 10 belegten Spuren
                foreach (Appointment style in appoinments.Values)
                {
                    if (style.IsAllDayEvent == false)
                    {
                        AppointmentView styleView = (AppointmentView)appointmentViews[dayIndex][style];
                        Rectangle rect = styleView.rect;
                        // When the day has only all-day appointments this line is never reached,
                        // so maxOccupiedLanes being 0 never divides here.
                        int width = InnerDayWidth / (maxOccupiedLanes);

                        // der geänderte Termine muss in Echtzeit gezeichnet werde können. deshalb die Ausnahme
                        if (style != exception)
                        {
                            rect.X = styleView.lane * width;
                        }
                        
                        // start at 1 because this appopintment is included in the maxLane calculation
                        int testLane = 1; 

                        // Teste, ob die Spuren rechts vom Termin frei sind, damit der Termin sie mitbenutzen kann
                        for (int i = styleView.lane + 1; i < maxOccupiedLanes; i++)
                        {
                            bool conflicts = false;

                            foreach (Appointment testStyle in ((Lane)lanes[i]).dates)
                            {
                                if (testStyle.IsAllDayEvent == false)
                                {
                                    Rectangle testRect = ((AppointmentView)appointmentViews[dayIndex][testStyle]).rect;


                                    // Überschneidung?
                                    if ((testRect.Top >= rect.Top && testRect.Top < rect.Top + rect.Height) ||
                                        (testRect.Top < rect.Top && testRect.Top + testRect.Height > rect.Top))
                                    {
                                        conflicts = true;
                                        break;
                                    }
                                }
                            }

                            if (conflicts)
                            {
                                break;
                            }

                            testLane++;
                        }


                        // The width is a whole multiple of the lane width. The remainder of
                        // InnerDayWidth divided by the lane count stays unused at the right.
                        rect.Width = width * testLane;
                        styleView.rect = rect;
                    }
                }

            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }
        #endregion
        
        #region methods concerning information about specific areas of the calendar
        /// <summary>
        /// All outputs are reset first, so a point outside every area yields ColdArea, day -1 and
        /// no appointment. The 40-pixel strips at each end of the name header are the arrow hit
        /// zones, wider than the drawn arrow images.
        /// </summary>
        private void GetLocationInfo(Point pointOnUserCalendar, ref CalendarArea  calendarArea, ref DateTime hitTime, ref int dayIndex, ref Appointment hitAppo)
        {
            try
            {
                //Initiate
                calendarArea = CalendarArea.ColdArea;
                hitTime = DateTime.MinValue;
                dayIndex = -1;
                hitAppo = null;

                if (panelNameHeader.Bounds.Contains(pointOnUserCalendar))
                {
                    if (pointOnUserCalendar.X < 40)
                    {
                        calendarArea = CalendarArea.LeftArrow;
                        return;
                    }
                    else if (pointOnUserCalendar.X < panelNameHeader.Width - 40)
                    {
                        calendarArea = CalendarArea.CalendarName;
                        return;
                    }
                    else
                    {
                        calendarArea = CalendarArea.RightArrow;
                        return;
                    }
                }

                if (panelColumnHeader.Bounds.Contains(pointOnUserCalendar))
                {
                    calendarArea = CalendarArea.ColumnHeader;
                    return;
                }

                if (areaAllDay.Bounds.Contains(pointOnUserCalendar))
                {
                    // Hits in the two day areas are resolved by the areas themselves, which fill
                    // in the day, the time and the appointment.
                    areaAllDay.GetLocationInfo(pointOnUserCalendar, ref calendarArea, ref hitTime, ref dayIndex, ref hitAppo);
                    return;
                }

                if (areaMain.Bounds.Contains(pointOnUserCalendar))
                {
                    areaMain.GetLocationInfo(pointOnUserCalendar, ref calendarArea, ref hitTime, ref dayIndex, ref hitAppo);
                    return;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }


        private Control GetControlForArea(CalendarArea area)
        {
            if (area == CalendarArea.AllDayArea)
            {
                return areaAllDay;
            }
            if (area == CalendarArea.DayPanel)
            {
                return areaMain;
            }

            return null;
        }


        #endregion
        #region properties proxy

        /** <summary>Read access to the culture</summary>
          * <returns>the CultureInfo</returns>
          **/
        public System.Globalization.CultureInfo Culture
        {
            get { return parentMap.Culture; }
        }
        /** <summary>Read access to the CalendarMode</summary>
          * <returns>the CalendarMode</returns>
          **/
        public CalendarMode CalendarMode
        {
            get { return parentMap.CalendarMode; }
        }
        /** <summary>Read access to the start of the range</summary>
          * <returns>start of the range</returns>
          **/
        public DateTime Start
        {
            get { return parentMap.Start; }
        }
        /** <summary>Read access to the end of the range</summary>
          * <returns>end of the range</returns>
          **/
        public DateTime End
        {
            get { return parentMap.End; }
        }
        /** <summary>Read access to the MainAreaVirtualHeight</summary>
          * <returns>height of whole navigable area</returns>
          **/
        public int MainAreaVirtualHeight
        {
            get { return parentMap.MainAreaVirtualHeight; }
        }
        /** <summary>Read access to the NumIntervalls</summary>
          * <returns>the number of intervalls in one range</returns>
          **/
        public int NumIntervalls
        {
            get { return parentMap.NumIntervalls; }
        }
        /** <summary>Read access to the IntervallMinutes</summary>
          * <returns>amount of miutes in one intervall</returns>
          **/
        public int IntervallMinutes
        {
            get { return parentMap.IntervallMinutes; }
        }
        /** <summary>Read access to the HoursPerDay</summary>
          * <returns>Number of hours per day</returns>
          **/
        public int HoursPerDay
        {
            get { return parentMap.HoursPerDay; }
        }
        /** <summary>Read access to the MainAreaHeight</summary>
          * <returns>height of whole navigable area</returns>
          **/
        public int MainAreaHeight
        {
            get { return parentMap.MainAreaVirtualHeight; }
        }
        /** <summary>Read access to the DayStartHour</summary>
          * <returns>hour of first intervall in one day</returns>
          **/
        public int DayStartHour
        {
            get { return parentMap.DayStartHour; }
        }
        /** <summary>Read access to the DayEndHour</summary>
          * <returns>hour of last intervall in one day</returns>
          **/
        public int DayEndHour
        {
            get { return parentMap.DayEndHour; }
        }
        /** <summary>Read access to the LineHeight</summary>
          * <returns>Height of one gridline in the navigable area</returns>
          **/
        public int LineHeight
        {
            get { return parentMap.LineHeight; }
        }
        /** <summary>Read access to the WeekHeight</summary>
          * <returns>Height in pixels of one week containing the grid</returns>
          **/
        public int WeekHeight
        {
            get { return parentMap.WeekHeight; }
        }
        /** <summary>Read access to the WeekCount</summary>
          * <returns>the number of weeks in the whole range</returns>
          **/
        public int WeekCount
        {
            get { return parentMap.WeekCount; }
        }
        /** <summary>Read access to the AllDayLineHeight</summary>
          * <returns>Height of one line in the all day area</returns>
          **/
        public int AllDayLineHeight
        {
            get { return parentMap.AllDayLineHeight; }
        }
        /** <summary>Read access to the TimeLineFont</summary>
          * <returns>font used to draw the times on the left</returns>
          **/
        public Font TimeLineFont
        {
            get { return parentMap.TimeLineFont; }
        }
        /** <summary>Read access to the HolidayFont</summary>
          * <returns>font used to draw the holidays</returns>
          **/
        public Font HolidayFont
        {
            get { return parentMap.HolidayFont; }
        }
        /** <summary>Read access to the TimeLineGradientBrush</summary>
          * <returns>brush used for drawing the left timeline</returns>
          **/
        public LinearGradientBrush TimeLineGradientBrush
        {
            get { return parentMap.TimeLineGradientBrush; }
        }
        /** <summary>Read access to the DetailedBackBrush</summary>
          * <returns>brush used to draw normal work days</returns>
          **/
        public SolidBrush DetailedBackBrush
        {
            get { return parentMap.DetailedBackBrush; }
        }
        /** <summary>Read access to the DetailedWeekendBackBrush</summary>
          * <returns>brush used to draw days of the weekend</returns>
          **/
        public SolidBrush DetailedWeekendBackBrush
        {
            get { return parentMap.DetailedWeekendBackBrush; }
        }

        #endregion

        #region Events

                
        /// <summary>
        /// Handles the drawing of the calendar name and the arrows to move the range
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panelNameHeader_Paint(object sender, PaintEventArgs e)
        {
            Graphics gr = e.Graphics;

            // Indicate that this user calendar is in overlay mode
            // It is otherwise indistinguishedable by color unless it's only 1 user

            string text = "";
            if (users != null && users.Count == 1)
            {
                text = users[0].RealName;
            }
            else
            {
                // More than one user, or none, shows the overlay label with the user count.
                text = Gartarel.Resources.Strings.OVERLAY_CALENDARS + " (" + (users != null ? users.Count : 0) + ")";
            }

            if (Controller.ConfigLocal.currentTheme.StartsWith("Glass"))
            {
                ComponentTools.PaintHorizontalGlasBar(ConfigurationLocal.ColorTable.Form.Active.CaptionTopBackground.Start,
                     ConfigurationLocal.ColorTable.Form.Active.CaptionTopBackground.End,
                     ConfigurationLocal.ColorTable.Form.Active.CaptionBottomBackground.Start,
                     ConfigurationLocal.ColorTable.Form.Active.CaptionBottomBackground.End,
                     ConfigurationLocal.ColorTable.Form.Active.CaptionText,
                     gr,
                     new Rectangle(0, 0, this.Width, NameHeaderHeight),
                     text, this.Font, true);
            }
            else
            {
                LinearGradientBrush brSkyOverWater = new LinearGradientBrush(new Point(0, 0), new Point(0, NameHeaderHeight),
                    ConfigurationLocal.ColorTable.Form.Active.CaptionTopBackground.Start,
                    ConfigurationLocal.ColorTable.Form.Active.CaptionTopBackground.End);

                gr.FillRectangle(brSkyOverWater, 0, 0, Width, NameHeaderHeight);
                gr.DrawLine(Pens.White, 0, 0, Width, 0);
                gr.DrawLine(Pens.White, 0, 0, 0, Height);
                gr.DrawLine(Pens.Black, 0, NameHeaderHeight, Width, NameHeaderHeight);
                gr.DrawLine(Pens.Black, Width - 1, 0, Width - 1, NameHeaderHeight);

                gr.DrawString(text, this.Font, Brushes.Black, new PointF(Width / 2 - gr.MeasureString(text, this.Font).Width / 2, NameHeaderHeight / 2 - this.Font.Height / 2));
            }

            Image pfeilLinks = null;
            Image pfeilRechts = null;

            if (Controller.ConfigLocal.currentTheme == "Sophistique")
            {
                pfeilLinks = Sophistique.Images.Pfeil_links_neu;
                pfeilRechts = Sophistique.Images.Pfeil_rechts_neu;
            }
            else
            {
                pfeilLinks = Plastic.Images.Pfeil_links;
                pfeilRechts = Plastic.Images.Pfeil_rechts;
            }
            
            if (pfeilLinks != null && pfeilRechts != null)
            {
                // Both arrows are centred vertically using the height of the left image.
                int y = NameHeaderHeight / 2 - pfeilLinks.Height / 2;
                gr.DrawImage(pfeilLinks, 2, y, pfeilLinks.Width, pfeilLinks.Height);
                gr.DrawImage(pfeilRechts, Width - pfeilRechts.Width - 2, y, pfeilRechts.Width, pfeilRechts.Height);
            }
        }


        /// <summary>
        /// Handles the drawing of the header telling the calendar day of the week as well as the date
        /// This includes weekday names in overview mode.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void panelColumnHeader_Paint(object sender, PaintEventArgs e)
        {
            Graphics gr = e.Graphics;
            gr.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

            int scrollY, scrollX;
            Point point = AutoScrollPosition;
            scrollY = point.Y;
            scrollX = AutoScrollPosition.X;

            if (CalendarMode == CalendarMode.Normal && this.ShowTimeLine)
            {
                scrollX += (int)TimeLineWidth;
            }

            DateTime date = parentMap.Start;
            int dayIndex = 0;

            if (parentMap.Culture == null)
            {
                return;
            }

            int headerTextY = DayNameHeaderHeight / 2 - this.Font.Height / 2;

            if (CalendarMode == CalendarMode.Normal)
            {
                // One label is drawn per day from Start to End inclusive, so End is expected to
                // match DayCount days from Start.
                while (date <= parentMap.End)
                {
                    // Setze die Schriftart fuer die DayNames: Wenn der angezeigte Tag heute ist,
                    // dann Fett, sonst normal.
                    Font font = this.Font;

                    if (date.Date == System.DateTime.Now.Date)
                    {
                        // A bold copy of the font is made for today's column on every paint.
                        font = new Font(this.Font, FontStyle.Bold);
                    }

                    // Erst einmal den Wochentag anzeigen
                    String dateString = date.ToString("ddd ");

                    // The last five characters of the short date are cut off, expected to be the
                    // separator and a four-digit year. German dates keep the dot after the month.
                    // Cultures with other short date layouts would cut a different part.
                    int endsAt = date.ToShortDateString().Length - 5;
                    if (parentMap.Culture.ToString().StartsWith("de"))
                    {
                        // Beim deutschen Datum den Punkt nach dem Monat mitnehmen
                        endsAt++;
                    }

                    // Und den Rest mit der Jahreszahl aus dem ShortDateString abschneiden
                    dateString += date.ToShortDateString().Substring(0, endsAt);

                    // Den String in der Mitte des Rasters zentrieren
                    int textX = (int)(DayWidth * dayIndex + DayWidth / 2 - gr.MeasureString(dateString, font).Width / 2);
                    gr.DrawString(dateString, font, Brushes.Black, scrollX + textX,
                        scrollY + headerTextY);

                    date = date.AddDays(1);
                    dayIndex++;
                }
            }
            else if (parentMap.CalendarMode == CalendarMode.Oververview)
            {
                // Alle 6 Tage je einen Tagesnamen schreiben (kulturangepasst)
                while (dayIndex < 6)
                {
                    String dateString = date.ToString("dddd", parentMap.Culture);
                    int textX = DayWidth / 2 - (int)gr.MeasureString(dateString, this.Font).Width / 2;
                    textX += dayIndex * (int)DayWidth;
                    gr.DrawString(dateString, this.Font, Brushes.Black, scrollX + textX,
                        scrollY + headerTextY);
                    date = date.AddDays(1);
                    dayIndex++;
                }
            }
        }


        void panelColumnHeader_MouseMove(object sender, MouseEventArgs e)
        {
            // compute the mouse position in absolute screen coordinates (pixels)
            Point mousePosOnScreen = ((Control)sender).PointToScreen(e.Location);
            // compute the mouse position in the calendar control referential 
            Point mousePosOnCalendar = this.PointToClient(mousePosOnScreen);

            MouseEvent.Invoke(MouseEventTypes.Move, mousePosOnCalendar, e);

        }

        
        private void panelNameHeader_MouseMove(object sender, MouseEventArgs e)
        {
            Point mousePosOnScreen = ((Control)sender).PointToScreen(e.Location);
            Point mousePosOnCalendar = this.PointToClient(mousePosOnScreen);

            MouseEvent.Invoke(MouseEventTypes.Move, mousePosOnCalendar, e);
        }

        
        private void panelColumnHeader_MouseClick(object sender, MouseEventArgs e)
        {
            Point mousePosOnScreen = ((Control)sender).PointToScreen(e.Location);
            Point mousePosOnCalendar = this.PointToClient(mousePosOnScreen);

            MouseEvent.Invoke(MouseEventTypes.Click, mousePosOnCalendar, e);
        }

        private void panelNameHeader_MouseClick(object sender, MouseEventArgs e)
        {
            Point mousePosOnScreen = ((Control)sender).PointToScreen(e.Location);
            Point mousePosOnCalendar = this.PointToClient(mousePosOnScreen);

            MouseEvent.Invoke(MouseEventTypes.Click, mousePosOnCalendar, e);
        }

        private void panelColumnHeader_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Point mousePosOnScreen = ((Control)sender).PointToScreen(e.Location);
            Point mousePosOnCalendar = this.PointToClient(mousePosOnScreen);

            MouseEvent.Invoke(MouseEventTypes.DoubleClick, mousePosOnCalendar, e);
        }

        void panelNameHeader_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Point mousePosOnScreen = ((Control)sender).PointToScreen(e.Location);
            Point mousePosOnCalendar = this.PointToClient(mousePosOnScreen);

            MouseEvent.Invoke(MouseEventTypes.DoubleClick, mousePosOnCalendar, e); 
        }
        

        /// <summary>
        /// The central method for distributing mouse messages.
        /// The position is given relative to the user calendar.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="pointOnUserCalendar"></param>
        /// <param name="e"></param>
        private void HandleChildMouseEvent(MouseEventTypes type, Point pointOnUserCalendar, MouseEventArgs e)
        {
            MouseButtons button = e.Button;
            try
            {
                switch (type)
                {
                    case MouseEventTypes.Click:
                        HandleChildClick(pointOnUserCalendar, button);
                        break;
                    case MouseEventTypes.DoubleClick:
                        HandleChildDoubleClick(pointOnUserCalendar, button);
                        break;
                    case MouseEventTypes.Move:
                        // Windows can repeat a move message without a change of position. Dropping
                        // these keeps the delta in HandleChildMouseMove from being zero and keeps
                        // the cursor and tooltip from being redone.
                        if (pointOnUserCalendar != lastMousePoint)  // ignore false move events
                        {
                            HandleChildMouseMove(pointOnUserCalendar, button);
                        }
                        break;
                    case MouseEventTypes.Down:
                        HandleMouseDown();
                        break;
                    case MouseEventTypes.Up:
                        HandleMouseUp();
                        break;
                    case MouseEventTypes.Wheel:
                        break;
                }
                // This runs for every event type, including ignored moves, so lastMousePoint
                // always holds the previous position for the next delta.
                lastMousePoint = pointOnUserCalendar;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }


        /// <summary>
        /// Handler fuer das Click-Event im UserCalendar
        /// Hier wird entschieden, was der Benutzer haben moechte,
        /// die Ausfuehrung liegt im CalendarMap
        /// </summary>
        /// <param name="pointOnUserCalendar">Ort des Geschehens</param>
        /// <param name="button">Maustaste</param>
        private void HandleChildClick(Point pointOnUserCalendar, MouseButtons button)
        {
            CalendarArea calendarArea = CalendarArea.ColdArea;
            DateTime hitTime = DateTime.MinValue;
            int dayIndex = -1;
            Appointment appo = null;

            GetLocationInfo(pointOnUserCalendar, ref calendarArea, ref hitTime, ref dayIndex, ref appo);
            Point absolutePos = this.PointToScreen(pointOnUserCalendar);

            // hat man die STRG Taste gedrueckt,
            // wird die Selektion erweitert
            bool modifyMultiSelection = (ModifierKeys == Keys.Control);
            

            // Klicks in den Tagesbereichen werden nur ausgewertet, wenn die Maus innerhalb
            // des Toleranzkastens um die Position des Mausdrueckens losgelassen wurde
            if (!dragToleranceRectOnScreen.Contains(absolutePos))
            {
                if (calendarArea == CalendarArea.AllDayArea || calendarArea == CalendarArea.DayPanel)
                {
                    return;
                }
            }

            // Clearing the active control takes focus away from any editor on the form before the
            // click is acted on.
            this.ParentForm.ActiveControl = null;


            switch (calendarArea)
            {
                case CalendarArea.LeftArrow:
                    parentMap.MoveLeftClicked.Invoke(Users, hitTime);
                    break;

                case CalendarArea.RightArrow:
                    parentMap.MoveRightClicked.Invoke(Users, hitTime);
                    break;

                case CalendarArea.AllDayArea:
                    if (appo != null)
                    {
                        parentMap.AddSelection(appo, modifyMultiSelection);

                        // ermittle den User
                        User user = Users[0];
                        if (appointmentViews[dayIndex].Contains(appo))
                        {
                            // that's a hit
                            AppointmentView value = (AppointmentView)appointmentViews[dayIndex][appo];
                            user = value.user;
                            parentMap.AppointmentClicked.Invoke(user, appo, button);
                        }
                    }
                    else
                    {
                        parentMap.ClearSelection();
                        parentMap.AllDayAreaClicked.Invoke(Users, button, hitTime);
                    }

                    break;

                case CalendarArea.DayPanel:
                    if (appo != null)
                    {
                        parentMap.AddSelection(appo, modifyMultiSelection);

                        User user = Users[0];

                        if (appointmentViews[dayIndex].Contains(appo))
                        {
                            // That's a match ...
                            AppointmentView value = (AppointmentView)appointmentViews[dayIndex][appo];
                            user = value.user;
                            parentMap.AppointmentClicked.Invoke(user, appo, button);
                        }
                    }
                    else
                    {
                        parentMap.ClearSelection();
                        parentMap.DayPanelClicked.Invoke(Users, button, hitTime);
                    }

                    break;
            }


            // The data is reloaded after every click, so selection marks and lane layout show the
            // new selection.
            UpdateData();
            this.Refresh();
        }

        private void HandleChildDoubleClick(Point pointOnUserCalendar, MouseButtons button)
        {
            CalendarArea calendarArea = CalendarArea.ColdArea;
            DateTime hitTime = DateTime.MinValue;
            int dayIndex = -1;
            Appointment appo = null;

            GetLocationInfo(pointOnUserCalendar, ref calendarArea, ref hitTime, ref dayIndex, ref appo);

            switch (calendarArea)
            {
                case CalendarArea.LeftArrow:
                    // verschiebe den Zeitraum nach links
                    parentMap.MoveLeftClicked.Invoke(Users, hitTime);
                    break;

                case CalendarArea.RightArrow:
                    // verschiebe den Zeitraum nach rechts
                    parentMap.MoveRightClicked.Invoke(Users, hitTime);
                    break;

                case CalendarArea.AllDayArea:
                    if (appo != null)
                    {
                        // ermittle den User
                        User user = Users[0];
                        if (appointmentViews[dayIndex].Contains(appo))
                        {
                            // A double click opens the appointment for the user recorded in its
                            // view, so in overlay mode the owner calendar is used.
                            AppointmentView value = (AppointmentView)appointmentViews[dayIndex][appo];
                            user = value.user;
                        }
                        parentMap.AppointmentDoubleClicked.Invoke(user, appo);
                    }
                    else
                    {
                        parentMap.AllDayAreaDoubleClicked.Invoke(Users, hitTime);
                    }
                    break;

                case CalendarArea.DayPanel:
                    if (appo != null)
                    {
                        User user = Users[0];
                        if (appointmentViews[dayIndex].Contains(appo))
                        {
                            // That's a hit ...
                            AppointmentView value = (AppointmentView)appointmentViews[dayIndex][appo];
                            user = value.user;
                        }
                        parentMap.AppointmentDoubleClicked.Invoke(user, appo);
                    }
                    else
                    {
                        parentMap.DayPanelDoubleClicked.Invoke(Users, hitTime);
                    }
                    break;
            }
        }


        /// <summary>
        /// Mouse down handler. This may be the first hit on an appointment to eventually later
        /// initialize the dragging  or resizing
        /// </summary>
        private void HandleMouseDown()
        {
            // Als erstes merke, dass ein Mausbutton gedrueckt ist, in erwartung einer Dragging-Operation
            currentMouseAction = MouseActions.MouseButtonHeld;

            // das ist wichtig zu wissen, um Bewegungsvektor zu berechnen
            mouseDownPosOnScreen = mousePosOnScreen;
            
            // mache einen kleinen Toleranzkasten um die Mausbutton-Position rum,
            // so weiß das Programm, dass die Dragging-Operation erst dann gestartet werden soll, 
            // wenn man sich mehr als eine bestimmte Anzahl von Pixelns vom Mausaufdruecken wegbewegt hat.
            dragToleranceRectOnScreen = new Rectangle(mouseDownPosOnScreen.X - 5, mouseDownPosOnScreen.Y - 5, 10, 10);
            
            // merke, wenn man auf einen Termin geklickt hat
            if (appoUnderMouse != null)
            {
                // allow no drag operation on a resctricted appointment
                if (appoUnderMouse.PrivateProtected(Controller.ApplicationSession.ActingUser, Model.Instance)) { return; }

                // den Termin und seine Ansicht fuer die Drag-And-Drop-Handler merken
                actionAppo = appoUnderMouse;
                // dayIndexUnderMouse and appoUnderMouse are set by the last mouse move, so a mouse
                // down without a prior move in this control acts on stale hit data. The Hashtable
                // indexer returns null for an unknown key, which the next line turns into an early
                // return.
                actionAppoView = (AppointmentView)appointmentViews[dayIndexUnderMouse][appoUnderMouse];
                if (actionAppoView == null) { return; }

                // merke Dir wie weit die Maus von aktuellen Termin entfernt ist,
                // damit man blind den Termin auf irgendeinem Punkt anpacken kann.
                // Ansonsten dockt der Termin seine obere linke Ecke immer am Mauszeiger an
                Point mousePosOnControl = controlUnderMouse.PointToClient(mouseDownPosOnScreen);
                // The offset is taken from the corner of the appointment to the press point, with
                // the time line width removed from X. Example: a press at X=120 over an
                // appointment whose realRect.X is 50, with a time line 44 wide, gives an X offset
                // of 26.
                mouseOffsetToActionAppoCorner = new Point(
                    mousePosOnControl.X - TimeLineWidth - actionAppoView.realRect.X,
                    mousePosOnControl.Y - actionAppoView.realRect.Y);


                // fuer ResizingFromBottom und ResizingFromTop aktuellen Zustand setzen,
                // wenn die Maus am unteren oder oberen Rand des Termins gedrueckt wurde
                if (parentMap.CalendarMode == CalendarMode.Normal && actionAppo.IsAllDayEvent == false)
                {
                    Rectangle realRect = actionAppoView.realRect;
                    // realRect is stored without scrolling, while the press point is in control
                    // coordinates, so the rectangle is moved by YStart before the edge test.
                    realRect.Offset(0, YStart);


                    // The lowest 5 pixels of the appointment arm a resize of the end and the top 5
                    // pixels arm a resize of the start. The end check comes first, so on an
                    // appointment 10 pixels high or less the bottom band wins where the two bands
                    // overlap.
                    if (mousePosOnControl.Y >= realRect.Bottom - 5 && mousePosOnControl.Y <= realRect.Bottom)
                    {
                        currentMouseAction = MouseActions.BeforeResizingFromBottom;
                    }
                    else if (mousePosOnControl.Y >= realRect.Y && mousePosOnControl.Y <= realRect.Y + 5)
                    {
                        currentMouseAction = MouseActions.BeforeResizingFromTop;
                    }
                }

            }
        }

        DateTime GetTimeForY(int y)
        {
            if (controlUnderMouse == areaMain)
            {
                DateTime insertTime = areaMain.GetTimeForY(y);
                return insertTime;
            }
            else
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Stop resizing or dragging and (eventually) trigger events to the user control
        /// </summary>
        private void HandleMouseUp()
        {
            DateTime oldStart;
            DateTime newStart;
            DateTime oldEnd;
            DateTime newEnd;

            //change the End
            if (this.currentMouseAction == MouseActions.ResizingFromBottom)
            {
                if ((parentMap.AppointmentResized != null) && (actionAppo != null))
                {
                    oldStart = actionAppo.Start;
                    // The new end keeps the old end date and takes only the time from the resized
                    // bottom edge, so a resize cannot move the end to another day.
                    DateTime insertTime = GetTimeForY(actionAppoView.realRect.Bottom);
                    oldEnd = actionAppo.End;
                    newEnd = new DateTime(oldEnd.Year, actionAppo.End.Month, actionAppo.End.Day,
                        insertTime.Hour, insertTime.Minute, 0);
                    // Resize and drop events always report Users[0], even in overlay mode with
                    // several users.
                    parentMap.AppointmentResized.Invoke(Users[0], actionAppo, oldStart, newEnd);
                }
                currentMouseAction = MouseActions.None;
                actionAppo = null;
                actionAppoView = null;
                // controlUnderMouse is the area of the last move. If the mouse went up over a
                // header this would be null, but a move there cancels the resize first.
                controlUnderMouse.Invalidate();

            }

            //change the Start
            else if (this.currentMouseAction == MouseActions.ResizingFromTop)
            {
                // This check differs from the bottom case: actionAppo is not tested for null here.
                if (parentMap.AppointmentResized != null)
                {
                    DateTime insertTime = GetTimeForY(actionAppoView.realRect.Top);
                    oldStart = actionAppo.Start;
                    newStart = new DateTime(oldStart.Year, actionAppo.Start.Month, actionAppo.Start.Day,
                        insertTime.Hour, insertTime.Minute, 0);
                    parentMap.AppointmentResized.Invoke(Users[0], actionAppo, newStart, actionAppo.End);
                }
                currentMouseAction = MouseActions.None;
                actionAppo = null;
                actionAppoView = null;
                controlUnderMouse.Invalidate();
            }

            else if (this.currentMouseAction == MouseActions.Dragging)
            {
                // change a date of a appointment
                CalendarArea calendarArea = CalendarArea.ColdArea;
                DateTime hitTime = DateTime.MinValue;
                int dayIndex = -1;
                Appointment appo = null;

                // from all day area to all day area
                if (controlUnderMouse == areaAllDay && actionAppo.IsAllDayEvent)
                {
                    Point realLocation = actionAppoView.realRect.Location;
                    Point absoluteLocation = areaAllDay.PointToScreen(realLocation);
                    Point virtualLocation = this.PointToClient(absoluteLocation);
                    virtualLocation.Offset((int)TimeLineWidth, 0);
                    GetLocationInfo(virtualLocation, ref calendarArea, ref hitTime, ref dayIndex, ref appo);
                }

                // from normal day area to normal day area
                else if (controlUnderMouse == areaMain && !actionAppo.IsAllDayEvent)
                {
                    Point virtualLocation = actionAppoView.realRect.Location;
                    // The stored rectangle is turned into the visible position and then into this
                    // control's coordinates. The time line width and YStart are added back because
                    // the main-area hit test expects them.
                    virtualLocation.Offset(0, -YStart);
                    Point realLocation = virtualLocation;
                    Point absoluteLocation = areaMain.PointToScreen(realLocation);
                    Point lastLocation = this.PointToClient(absoluteLocation);
                    lastLocation.Offset((int)TimeLineWidth, YStart);
                    GetLocationInfo(lastLocation, ref calendarArea, ref hitTime, ref dayIndex, ref appo);

                }

                // from normal day area to all day area 
                else if (controlUnderMouse == areaAllDay && !actionAppo.IsAllDayEvent)
                {
                    Point realLocation = actionAppoView.realRect.Location;
                    Point virtualLocation = new Point(realLocation.X, Math.Max(actionAppoView.realRect.Location.Y, 0));
                    Point absoluteLocation = areaAllDay.PointToScreen(virtualLocation);
                    Point lastLocation = this.PointToClient(absoluteLocation);
                    lastLocation.Offset((int)TimeLineWidth, 0);
                    GetLocationInfo(lastLocation, ref calendarArea, ref hitTime, ref dayIndex, ref appo);
                    // Dropping a timed appointment on the all-day area converts it to all-day. The
                    // flag is set on the object before the drop event, so the handler sees the new
                    // state.
                    actionAppo.IsAllDayEvent = true;
                }             
                // from all day area to normal day area
                else if (parentMap.CalendarMode == CalendarMode.Normal)
                {
                    // This offsets realRect in place, but Rectangle is a struct, so Offset on the
                    // field may leave the stored view unchanged. The hit location is read from the
                    // same field.
                    actionAppoView.realRect.Offset((int)TimeLineWidth, 0);
                    GetLocationInfo(actionAppoView.realRect.Location, ref calendarArea, ref hitTime, ref dayIndex, ref appo);
                    actionAppo.IsAllDayEvent = false;
                }
                else
                {
                    // overview mode
                    Point realLocation = actionAppoView.realRect.Location;
                    Point absoluteLocation = areaMain.PointToScreen(realLocation);
                    Point lastLocation = this.PointToClient(absoluteLocation);
                    lastLocation.Offset((int)TimeLineWidth, YStart);
                    GetLocationInfo(lastLocation, ref calendarArea, ref hitTime, ref dayIndex, ref appo);
                }

                if (parentMap.AppointmentDropped != null)
                {
                    if (parentMap.CalendarMode == CalendarMode.Oververview)
                    {
                        // In overview mode only the day comes from the drop point. The original
                        // start time of day is kept.
                        hitTime = new DateTime(hitTime.Year, hitTime.Month, hitTime.Day, actionAppo.Start.Hour, actionAppo.Start.Minute, 0);
                    }
                    parentMap.AppointmentDropped.Invoke(Users[0], actionAppo, calendarArea, hitTime);
                }
            }


            // The state is reset on every mouse up, including a plain click, so the next press
            // always starts from None.
            currentMouseAction = MouseActions.None;
            actionAppo = null;
            actionAppoView = null;
            this.Refresh();
        }

        /// <summary>
        /// Handling the mouse move also the handling of the mouse down and up event. This is merely implemented
        /// to save redundant code for resize and drag operations.
        /// </summary>
        /// <param name="pointOnUserCalendar"></param>
        /// <param name="button"></param>
        private void HandleChildMouseMove(Point pointOnUserCalendar, MouseButtons button)
        {
            CalendarArea calendarArea = CalendarArea.ColdArea;
            DateTime hitTime = DateTime.MinValue;
            Rectangle appoRectOnUserCalendar = Rectangle.Empty;


            mousePosOnScreen = this.PointToScreen(pointOnUserCalendar);
            GetLocationInfo(pointOnUserCalendar, ref calendarArea, ref hitTime, ref dayIndexUnderMouse, ref appoUnderMouse);
            // Only the all-day area and the day panel return a control. Any other area, such as
            // the headers, cancels a drag or resize in progress.
            controlUnderMouse = GetControlForArea(calendarArea);
            if (controlUnderMouse == null)
            {
                HandleDragDropCancel();
                return;
            }

            if (appoUnderMouse != null)
            {
                // The Hashtable indexer gives null when the appointment has no view for that day,
                // so the null check below is needed.
                appoViewUnderMouse = (AppointmentView)appointmentViews[dayIndexUnderMouse][appoUnderMouse];
                if (appoViewUnderMouse != null)
                {
                    appoRectOnUserCalendar = appoViewUnderMouse.realRect;
                    appoRectOnUserCalendar = controlUnderMouse.RectangleToScreen(appoRectOnUserCalendar);
                    appoRectOnUserCalendar = this.RectangleToClient(appoRectOnUserCalendar);
                    // The view rectangle is brought into this control's coordinates and shifted by
                    // the scroll offset, so it can be compared with the pointer position in
                    // HandleMouseCursor.
                    appoRectOnUserCalendar.Offset(0, YStart);
                }
            }

            if (currentMouseAction == MouseActions.None)
            {
                // if nothing is done, just change the cursor properly according to the appointment under the mouse
                HandleMouseCursor(appoUnderMouse, dayIndexUnderMouse, appoRectOnUserCalendar, pointOnUserCalendar);
                return;
            }

            // Fuer Benutzer, die nur lesen duerfen, aber nicht schreiben duerfen, soll nur das Klicken/Zeigen-Event abgefeuert werden,
            // aber auf gar keinen Fall die Neugruppierung von Terminen
            if (!Model.Instance.MayUserWrite(Controller.ApplicationSession.ActingUser, Users))
            {
                return;
            }


            // calculate the amount of pixels the mouse moved actually
            // and the point where the mouse was before this move
            int deltaY = pointOnUserCalendar.Y - lastMousePoint.Y;
            // virtualTopRect is the point where the mouse was before this move (the current point
            // moved back up by deltaY). It is used to find the appointment again once the pointer
            // has already left it.
            Point virtualTopRect = pointOnUserCalendar;
            Point realTopRect = new Point(0, -deltaY);
            virtualTopRect.Offset(realTopRect);

            // test if the mouse left the appointment while resizing from the bottom
            if (appoUnderMouse == null)
                if (currentMouseAction == MouseActions.BeforeResizingFromBottom)
                {
                    GetLocationInfo(virtualTopRect, ref calendarArea, ref hitTime, ref dayIndexUnderMouse, ref appoUnderMouse);
                    // This reads appoViewUnderMouse from the last move that was over an
                    // appointment, because the GetLocationInfo call above does not update that
                    // field.
                    mouseDownAppoRect = appoViewUnderMouse.realRect;
                    currentMouseAction = MouseActions.ResizingFromBottom;
                }

            // teste, wie sich die Maus weiterbewegt hat.
            // Aufgezogene Maus wird aber nur ausgewertet, wenn man die Maus ausserhalb der ToleranzBox bewegt
            Rectangle dragToleranceRect = RectangleToClient(dragToleranceRectOnScreen);
            if (currentMouseAction == MouseActions.MouseButtonHeld ||
                    currentMouseAction == MouseActions.BeforeResizingFromBottom ||
                    currentMouseAction == MouseActions.BeforeResizingFromTop)
                if (!dragToleranceRect.Contains(pointOnUserCalendar) && actionAppo != null)
                {
                    // Im Drag-And-Drop-Modus soll man an sich nur Termine verschieben bzw. die Groesse 
                    // von Terminen veraendern, wenn man die Strg-Taste drueckt.
                    if (Controller.ConfigLocal.dragDropWithQualifier && ModifierKeys != Keys.Control)
                    {
                        return;
                    }

                    mouseDownAppoRect = appoViewUnderMouse.realRect;

                    // Die Entscheidung, ob ein Dragging- oder ein Resizing-Modus vorliegt, haengt vom vorherigen Zustand der Maustaste ab
                    if (parentMap.CalendarMode == CalendarMode.Normal && !actionAppo.IsAllDayEvent &&
                        currentMouseAction == MouseActions.BeforeResizingFromBottom)
                    {
                        currentMouseAction = MouseActions.ResizingFromBottom;
                    }
                    else if (parentMap.CalendarMode == CalendarMode.Normal && !actionAppo.IsAllDayEvent &&
                        currentMouseAction == MouseActions.BeforeResizingFromTop)
                    {
                        currentMouseAction = MouseActions.ResizingFromTop;
                    }
                    else
                    {
                        currentMouseAction = MouseActions.Dragging;
                    }

                    // fuer die drei Modi ist es notwendig, den Termin in der Bitmap des Bereiches auszublenden
                    if (controlUnderMouse == areaAllDay)
                    {
                        areaAllDay.DrawToBitmap(actionAppo, false);
                        areaAllDay.Refresh();
                    }
                    else if (controlUnderMouse == areaMain)
                    {
                        areaMain.DrawToBitmap(actionAppo, true, false, parentMap.OverlayMode);
                        areaMain.Refresh();
                    }
                }

            // determine if the appointment dragging or appointment resizing must be handled
            if (currentMouseAction == MouseActions.Dragging)
            {
                HandleDragging(controlUnderMouse);
                return;
            }
            if (currentMouseAction == MouseActions.ResizingFromTop)
            {
                HandleResizeFromTop(controlUnderMouse);
                return;
            }
            if (currentMouseAction == MouseActions.ResizingFromBottom)
            {
                HandleResizeFromBottom(controlUnderMouse);
            }
        }

        /// <summary>
        /// Depending on the state of the appointment under the mouse the mouse pointer gets
        /// some specific shape and the appointment tooltip is shown. When the mouse pointer
        /// is not hovering over an appointment, the mouse cursor is reset and the tooltip hidden.
        /// </summary>
        /// <param name="appoUnderMouse">The appointment under the mouse, null if none</param>
        /// <param name="dayIndexUnderMouse">The index of the day under the mouse</param>
        /// <param name="appoRectOnUserCalendar">the coordinates of the appointment on the calendar, which are
        /// independent of the coordinates of the main calendar panel or the AllDay area</param>
        /// <param name="pointOnUserCalendar">The coordinates of the pointer itself.</param>
        private void HandleMouseCursor(Appointment appoUnderMouse, int dayIndexUnderMouse, Rectangle appoRectOnUserCalendar, Point pointOnUserCalendar)
        {
            // In the day area the tooltip is bound to areaMain.panelDays, which is where that
            // area's mouse events come from.
            Control docked;
            if (controlUnderMouse == areaAllDay) docked = controlUnderMouse;
            else docked = areaMain.panelDays;

            // Set the mouse pointer
            if (appoUnderMouse != null)
            {

                if (Controller.ConfigLocal.infoTextPopups)
                {
                    // view only tooltip
                    bool usrCanRead = Model.Instance.MayUserRead(Controller.ApplicationSession.ActingUser, Users);
                    if (usrCanRead)
                    {
                        string head = "<font size=\"+2\">" + appoUnderMouse.SubjectResolved(Controller.ApplicationSession.ActingUser, Model.Instance) + "</font>";
                        string body = appoUnderMouse.InfoText(Controller.ApplicationSession.ActingUser, Model.Instance);
                        SuperTooltipInfo old = toolTip.GetSuperTooltip(docked);
                        string oldhead = (old != null) ? old.HeaderText : null;
                        string oldbody = (old != null) ? old.BodyText : null;
                        // The tooltip is rebuilt only when its header or body text changes.
                        // Rebuilding on every move would make it flicker and restart its delay.
                        if (oldhead != head || oldbody != body)
                        {
                            SuperTooltipInfo newTooltip = new SuperTooltipInfo();
                            newTooltip.HeaderText = head;
                            newTooltip.BodyText = body;
                            // and the category image
                            Category styleType = Model.Instance.GetAppointmentCategoryForId(appoUnderMouse.CategoryId);
                            if (styleType != null)
                            {
                                if (styleType.Image != null)
                                {
                                    newTooltip.FooterImage = new Bitmap(styleType.Image, new Size(16, 16));
                                }
                                newTooltip.FooterText = styleType.Name;
                            }
                            toolTip.SetSuperTooltip(docked, newTooltip);
                            // An appointment without info text updates the tooltip but does not
                            // pop it up.
                            if (!string.IsNullOrEmpty(body)) toolTip.ShowTooltip(docked);
                        }
                    }
                }

                bool allow = (Model.Instance.MayUserWrite(Controller.ApplicationSession.ActingUser, Users));
                if (allow)
                {
                    // Is the drag and drop modifierkey required but not pressed
                    if (Controller.ConfigLocal.dragDropWithQualifier && ModifierKeys != Keys.Control)
                    {
                        return;
                    }

                    // The cursor bands here are strict at both ends, while HandleMouseDown
                    // includes the boundary pixels, so the edge pixels can arm a resize without
                    // the resize cursor.
                    if (parentMap.CalendarMode == CalendarMode.Normal && !appoUnderMouse.IsAllDayEvent &&
                        pointOnUserCalendar.Y > appoRectOnUserCalendar.Bottom - 5 &&
                        pointOnUserCalendar.Y < appoRectOnUserCalendar.Bottom)
                    {
                        this.Cursor = Cursors.SizeNS;
                        return;
                    }
                    if (parentMap.CalendarMode == CalendarMode.Normal && !appoUnderMouse.IsAllDayEvent
                         && pointOnUserCalendar.Y < appoRectOnUserCalendar.Top + 5 &&
                        pointOnUserCalendar.Y > appoRectOnUserCalendar.Top)
                    {
                        this.Cursor = Cursors.SizeNS;
                        return;
                    }
                    // Change cursor appearance to 'hand'
                    this.Cursor = Cursors.Hand;
                }
            }
            else
            {
                this.Cursor = Cursors.Default;
                if (Controller.ConfigLocal.infoTextPopups)
                {
                    toolTip.HideTooltip();
                    toolTip.SetSuperTooltip(docked, null);
                };
            }

        }


        private void HandleResizeFromTop(Control controlUnderMouse)
        {
            // calculate the appointment draw rectangle as the delta of the top of the appointment on screen 
            // and the actual mouse position on screen -> normally only y differs
            int yDelta = mousePosOnScreen.Y - controlUnderMouse.PointToScreen(new Point(0, actionAppoView.realRect.Top + YStart)).Y;

            // calc real appointment height
            int height = actionAppoView.realRect.Height - yDelta;

            actionAppoView.realRect = new Rectangle(
                actionAppoView.realRect.X,
                actionAppoView.realRect.Y + yDelta,
                actionAppoView.realRect.Width,
                height);

            controlUnderMouse.Refresh();
        }


        private void HandleResizeFromBottom(Control controlUnderMouse)
        {
            if (controlUnderMouse == null || actionAppoView == null)
            {
                return;
            }

            // Berechne die Veraenderung des Termins nach unten gezogen
            int yDelta = mousePosOnScreen.Y - controlUnderMouse.PointToScreen(new Point(0, actionAppoView.realRect.Bottom + YStart)).Y;

            // Passe die Tiefe des Terminfensters an, aber rasterisiere die Hoehe
            // SnapYToGrid sucht die naechste Rasterlinie, auf der das Objekt in der Hoehe sitzen kann
            int height = Math.Max(SnapYToGrid(actionAppoView.realRect.Height + yDelta, true),
                         (int)this.LineHeight);

            actionAppoView.realRect = new Rectangle(
                actionAppoView.realRect.X,
                actionAppoView.realRect.Y,
                actionAppoView.realRect.Width,
                height);

            controlUnderMouse.Refresh();
        }


        private void HandleDragging(Control controlUnderMouse)
        {
            // den zuletzt ueberfahrenen Bereich aktualisieren, wenn die Maus in einen anderen Bereich wechselt
            if (lastDraggingOverControl != null && controlUnderMouse != lastDraggingOverControl)
            {
                lastDraggingOverControl.Refresh();
            }
            lastDraggingOverControl = controlUnderMouse;

            if (controlUnderMouse == null)
            {
                HandleDragDropCancel();
                return;
            }

            // calculate the appointment draw rectangle as the delta of mouseDown position on screen 
            // and the actual mouse position on screen
            Point deltaMove = new Point(mousePosOnScreen.X - mouseDownPosOnScreen.X,
                mousePosOnScreen.Y - mouseDownPosOnScreen.Y);


            // snap to grid
            int xSnapped = SnapXToGrid(mouseDownAppoRect.X + deltaMove.X + mouseOffsetToActionAppoCorner.X);
            int ySnapped = SnapYToGrid(mouseDownAppoRect.Y + deltaMove.Y, false);
            if (actionAppoView == null)
            {
                return;
            }

            actionAppoView.realRect = new Rectangle(xSnapped, ySnapped,
                actionAppoView.realRect.Width, actionAppoView.realRect.Height);


            controlUnderMouse.Refresh();
        }


        /// <summary>
        /// Reset the drag and drop state and redraw. This method is called
        /// in several handlers.
        /// </summary>
        private void HandleDragDropCancel()
        {
            // The area bitmaps are redrawn with nothing left out, so an appointment hidden during
            // the drag shows up again in its old place.
            currentMouseAction = MouseActions.None;
            actionAppo = null;
            actionAppoView = null;
            areaAllDay.DrawToBitmap(null, false);
            areaMain.DrawToBitmap(null, true, false, parentMap.OverlayMode);
            this.Refresh();
        }

        #endregion

        internal enum MouseEventTypes
        {
            None,
            Click,
            DoubleClick,
            Move,
            Down,
            Up,
            Wheel
        }

        /// <summary>
        /// The Before states mean a press on an edge that has not yet passed the tolerance box.
        /// They become the matching Resizing state, or Dragging when resizing does not apply.
        /// </summary>
        internal enum MouseActions
        {
            None,
            // The button has been hold down. Now the user may
            // step into two different states: Dragging or Resizing
            MouseButtonHeld,
            Dragging,
            BeforeResizingFromBottom,
            ResizingFromBottom,
            BeforeResizingFromTop,
            ResizingFromTop
        }
    }
}
