/*
 * Draws the main area of a calendar view and maps mouse positions back to calendar data. A
 * UserCalendar parent supplies every layout number, the appointments, their views and the
 * holidays. DrawToBitmap renders the whole virtual height once into a cached bitmap, and the days
 * panel's Paint handler copies that bitmap at the yStart offset and draws any appointment being
 * dragged on top. Rendering lays days out either as time-slotted columns (Detailed) or as a week
 * grid (Oververview), and while doing so stores each appointment's on-bitmap rectangle in its
 * AppointmentView.realRect. GetLocationInfo reads those rectangles for hit-testing, so it finds
 * appointments only after a bitmap has been rendered, while mouse events from both child panels
 * are converted to parent coordinates and handed to the parent's MouseEvent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using EvbeBex;
using EvbeBex.ModelClasses;
using Gartarel.Configuration;
using Gartarel;
using Gartarel.Components;
using System.Collections.Specialized;

namespace Gartarel.CalendarComponents
{
	/// <summary>
	/// User control with two child panels: a narrow timeline panel on the left for hour labels and
	/// a days panel that shows the cached calendar bitmap. It keeps no calendar data of its own and
	/// reads everything through ParentUserCalendar.
	/// </summary>
	public class AreaMain : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Vertical offset, in pixels, at which the cached bitmap and the timeline are drawn;
		/// GetLocationInfo subtracts it to turn panel coordinates into bitmap coordinates, so
		/// painting and hit-testing must use the same value.
		/// </summary>
		private int yStart;

        /// <summary>
        /// Cached rendering of the whole main area, replaced by DrawToBitmap unless externalOnly is
        /// set; null until the first render, in which case the days panel paints only the drag
        /// overlay.
        /// </summary>
        private Bitmap bitmap;

		/// <summary>
		/// Designer container, disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;

        public AreaMain()
        {
            // With AllPaintingInWmPaint and UserPaint the control skips the separate background
            // erase and paints itself, which keeps the layered panels from flickering.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // The Paint handlers draw the timeline and copy the cached bitmap, and every mouse
            // handler forwards to the parent calendar. Only the days panel reports button down and
            // up, so press and release reach the parent only from there.
            this.panelTimeline.Paint += new PaintEventHandler(panelTimeline_Paint);
            this.panelDays.Paint += new PaintEventHandler(panelDays_Paint);
            this.panelDays.MouseClick += new MouseEventHandler(panelDays_MouseClick);
            this.panelTimeline.MouseClick += new MouseEventHandler(panelTimeline_MouseClick);
            this.panelDays.MouseDoubleClick += new MouseEventHandler(panelDays_MouseDoubleClick);
            this.panelTimeline.MouseDoubleClick += new MouseEventHandler(panelTimeline_MouseDoubleClick);
            this.panelDays.MouseMove += new MouseEventHandler(panelDays_MouseMove);
            this.panelTimeline.MouseMove += new MouseEventHandler(panelTimeline_MouseMove);
            this.panelDays.MouseDown += new MouseEventHandler(panelDays_MouseDown);
            this.panelDays.MouseUp += new MouseEventHandler(panelDays_MouseUp);
        }

        /// <summary>
        /// Converts the release point from the days panel's coordinates to the parent calendar's
        /// coordinates by way of screen coordinates, then forwards it. The original MouseEventArgs
        /// goes along unchanged, so its Location is still panel-relative while the separate point
        /// is relative to the parent.
        /// </summary>
        private void panelDays_MouseUp(object sender, MouseEventArgs e)
        {
            Point pScreen = (sender as Control).PointToScreen(e.Location);
            Point pUserCalendar = ParentUserCalendar.PointToClient(pScreen);
            ParentUserCalendar.MouseEvent(UserCalendar.MouseEventTypes.Up, pUserCalendar, e);
        }

        /// <summary>
        /// Same conversion as the release handler; this is the only place a press is forwarded,
        /// since the timeline panel has no MouseDown handler.
        /// </summary>
        private void panelDays_MouseDown(object sender, MouseEventArgs e)
        {
            Point pScreen = (sender as Control).PointToScreen(e.Location);
            Point pUserCalendar = ParentUserCalendar.PointToClient(pScreen);
            ParentUserCalendar.MouseEvent(UserCalendar.MouseEventTypes.Down, pUserCalendar, e);
        }

        /// <summary>
        /// Forwards moves over the timeline panel with the same conversion, so the parent keeps
        /// receiving the pointer position when it leaves the day columns.
        /// </summary>
        private void panelTimeline_MouseMove(object sender, MouseEventArgs e)
        {
            Point pScreen = (sender as Control).PointToScreen(e.Location);
            Point pUserCalendar = ParentUserCalendar.PointToClient(pScreen);
            ParentUserCalendar.MouseEvent(UserCalendar.MouseEventTypes.Move, pUserCalendar, e);
        }

        /// <summary>
        /// Forwards every move over the days panel, not only those made while a button is held.
        /// </summary>
        private void panelDays_MouseMove(object sender, MouseEventArgs e)
        {
            Point pScreen = (sender as Control).PointToScreen(e.Location);
            Point pUserCalendar = ParentUserCalendar.PointToClient(pScreen);
            ParentUserCalendar.MouseEvent(UserCalendar.MouseEventTypes.Move, pUserCalendar, e);
        }

        /// <summary>
        /// Both panels map double-clicks to the same event type; the parent can tell them apart
        /// only by the converted point.
        /// </summary>
        private void panelTimeline_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Point pScreen = (sender as Control).PointToScreen(e.Location);
            Point pUserCalendar = ParentUserCalendar.PointToClient(pScreen);
            ParentUserCalendar.MouseEvent(UserCalendar.MouseEventTypes.DoubleClick, pUserCalendar, e);
        }

        private void panelDays_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Point pScreen = (sender as Control).PointToScreen(e.Location);
            Point pUserCalendar = ParentUserCalendar.PointToClient(pScreen);
            ParentUserCalendar.MouseEvent(UserCalendar.MouseEventTypes.DoubleClick, pUserCalendar, e);
        }

        /// <summary>
        /// Clicks on the days panel go out as Click; the button and click count travel in the
        /// unchanged MouseEventArgs.
        /// </summary>
        private void panelDays_MouseClick(object sender, MouseEventArgs e)
        {
            Point pScreen = (sender as Control).PointToScreen(e.Location);
            Point pUserCalendar = ParentUserCalendar.PointToClient(pScreen); 
            ParentUserCalendar.MouseEvent(UserCalendar.MouseEventTypes.Click, pUserCalendar, e);
        }

        /// <summary>
        /// PointToScreen is called on the sender, so the same three steps give a correct parent
        /// point whichever panel raised the event.
        /// </summary>
        private void panelTimeline_MouseClick(object sender, MouseEventArgs e)
        {
            Point pScreen = (sender as Control).PointToScreen(e.Location);
            Point pUserCalendar = ParentUserCalendar.PointToClient(pScreen); 
            ParentUserCalendar.MouseEvent(UserCalendar.MouseEventTypes.Click, pUserCalendar, e);
        }


        /// <summary>
        /// Looked up on every access rather than stored, so it follows reparenting; it yields null
        /// when the control is not hosted directly in a UserCalendar. The two Paint methods return
        /// early on null, while the mouse handlers and calculation methods use it without a check
        /// and so require a UserCalendar parent.
        /// </summary>
        private UserCalendar ParentUserCalendar
        {
            get
            {
                UserCalendar result = null;
                if (this.Parent != null && this.Parent is UserCalendar) result = this.Parent as UserCalendar;

                return result;
            }
        }
     


        #region Calculation

        /// <summary>
        /// Converts a time of day to a y offset within a day column, measured from DayStartHour;
        /// the date and seconds are ignored. minutesPerPixel is the total visible minutes over the
        /// total column height. Example: DayStartHour 8, HoursPerDay 10, LineHeight 20 and
        /// NumIntervalls 20 give 600 / 400 = 1.5 minutes per pixel, so 9:30 yields timeDiff 90 and
        /// y 60. Times before DayStartHour give negative values.
        /// </summary>
        internal int GetYForTime(System.DateTime date)
        {
            int timeDiff = (date.Hour - ParentUserCalendar.DayStartHour) * 60 + date.Minute;
            double minutesPerPixel = ((double)ParentUserCalendar.HoursPerDay * 60.0) / ((double)((double)ParentUserCalendar.LineHeight * (double)ParentUserCalendar.NumIntervalls));
            int y = (int)((double)timeDiff / minutesPerPixel);

            return y;
        }

        /// <summary>
        /// Day column for an x already shifted past the timeline. Example: DayWidth 100 and x 250
        /// give column 2. Integer division truncates toward zero, so any x from -99 to 99 yields 0,
        /// and DayPadding is not taken into account.
        /// </summary>
        private int GetDetailedDayIndexForX(int x)
        {
            int index = x / ParentUserCalendar.DayWidth;

            return index;
        }

        /// <summary>
        /// Maps a point to a day index in the week grid drawn by PaintOverview, seven days per row.
        /// Column 5 holds two stacked days, the sixth of the row in its upper half and the seventh
        /// in its lower half, so a hit in the lower half adds one. Example: DayWidth 100,
        /// WeekHeight 120 and point (530, 190) give column 5, row 1, index 12; 190 - 120 = 70
        /// exceeds 60, so the result is 13.
        /// </summary>
        private int GetOverviewDayIndex(Point pointClient)
        {
            int xIndex = pointClient.X / ParentUserCalendar.DayWidth;
            int yIndex = pointClient.Y / ParentUserCalendar.WeekHeight;

            int index = 7 * yIndex + xIndex;
            if (xIndex == 5 && ((pointClient.Y - (yIndex * ParentUserCalendar.WeekHeight)) > ParentUserCalendar.WeekHeight / 2)) index++;
            return index;
        }

        /// <summary>
        /// Inverse of GetYForTime, snapped down to the start of an interval because the integer
        /// division by LineHeight comes first. Example: LineHeight 20, IntervallMinutes 30,
        /// DayStartHour 8 and y 45 give 45 / 20 = 2 intervals, 60 minutes, plus 480, so 9:00 on 1
        /// January of year 1. GetLocationInfo takes only the time fields of the result.
        /// </summary>
        internal System.DateTime GetTimeForY(int y)
        {
            int minutes = (y / ParentUserCalendar.LineHeight * ParentUserCalendar.IntervallMinutes) + ParentUserCalendar.DayStartHour * 60;
            System.DateTime result = new DateTime(1, 1, 1).AddMinutes(minutes);

            return result;
        }

        /// <summary>
        /// Day indexes count from the parent's Start date, matching the order in which
        /// PaintDetailed and PaintOverview advance one day per cell.
        /// </summary>
        private DateTime GetDateForDayIndex(int dayIndex)
        {
            return ParentUserCalendar.Start.AddDays(dayIndex);
        }


        #endregion

        #region Handling MouseEvents

        /// <summary>
        /// Hit-test for a point in parent calendar coordinates, returning through the ref
        /// parameters the area, the date and time under the point, the day index and the
        /// appointment hit, if any. The point goes from parent to screen to this control's client
        /// coordinates, then loses the timeline width and yStart to land in the cached bitmap's
        /// coordinate system, where the realRect values were stored during rendering.
        /// </summary>
        internal void GetLocationInfo(Point pointOnUserCalendar, ref CalendarArea calendarArea, ref System.DateTime hitTime, ref int dayIndex, ref Appointment hitAppo)
        {
            try
            {
                // All outputs are reset first, so after an exception they hold these defaults or
                // whatever was assigned before the failure.
                calendarArea = CalendarArea.DayPanel;
                hitTime = DateTime.MinValue;
                dayIndex = -1;
                hitAppo = null;
                Point pointOnScreen = ParentUserCalendar.PointToScreen(pointOnUserCalendar);
                Point pointClient = this.PointToClient(pointOnScreen);
                Point virtualPointClient = pointClient;
                int tls = this.ShowTimeLine ? this.TimeLineWidth:0; // Important: This method is also called when this control is invisible e.g. when printing (prevent NullReferenceExceptions).
                // Example: a timeline width of 57, yStart -200 and a client point of (157, 100)
                // give (100, 300) in bitmap coordinates.
                virtualPointClient.Offset(-tls, -yStart);

                // In Detailed mode the column gives the date and the y gives the snapped time of
                // day, combined into one DateTime. In the week grid only the date is known, so
                // hitTime carries the time of day of Start.
                if (ParentUserCalendar.CalendarMode == CalendarMode.Detailed)
                {
                    dayIndex = GetDetailedDayIndexForX(virtualPointClient.X);
                    DateTime theDay = GetDateForDayIndex(dayIndex);
                    DateTime theTime = GetTimeForY(virtualPointClient.Y);
                    hitTime = new DateTime(theDay.Year, theDay.Month, theDay.Day, theTime.Hour, theTime.Minute, theTime.Second);
                }
                else
                {
                    dayIndex = GetOverviewDayIndex(virtualPointClient);
                    hitTime = GetDateForDayIndex(dayIndex);
                }

                // These checks skip the search when no views exist or when dayIndex lies past the
                // last rendered day.
                if (ParentUserCalendar.AppointmentViews != null && ParentUserCalendar.AppointmentViews.Length > 0
                    && ParentUserCalendar.AppointmentViews.Length > dayIndex && ParentUserCalendar.AppointmentViews[dayIndex] != null)
                {
                    foreach (AppointmentView av in ParentUserCalendar.AppointmentViews[dayIndex].Values)
                    {
                        // realRect is in bitmap coordinates, matching virtualPointClient. Views
                        // are tested in dictionary order and the first qualifying match wins, so
                        // where rectangles overlap the earlier view is chosen.
                        if (av.realRect.Contains(virtualPointClient))
                        {
                            // retrieve real appointment
                            InfoItemCollection appoSR = ParentUserCalendar.Appointments[dayIndex];
                            // The appointment is looked up in the day's collection by a key built
                            // from the owning InfoItem's ItemId, a semicolon and the view's
                            // itemId, so this key must match how that collection is keyed.
                            string tmpKey = ((InfoItem)av.user).ItemId + ";" + av.itemId;
                            Appointment appo = (Appointment)((OrderedDictionary)appoSR)[tmpKey];
                            // All-day appointments are not drawn in Detailed day columns, so a hit
                            // on one is ignored there and the search continues. In the week grid
                            // every appointment is shown and counts.
                            if (ParentUserCalendar.CalendarMode == CalendarMode.Detailed)
                            {
                                if (!appo.IsAllDayEvent)
                                {
                                    hitAppo = appo;
                                    break;
                                }
                            }
                            else if (ParentUserCalendar.CalendarMode == CalendarMode.Oververview)
                            {
                                hitAppo = appo;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged and never reach the caller.
                Debug.WriteLogLine(ex);
            }
        }

        #endregion


        #region Painting

        /// <summary>
        /// The timeline is painted at the same yStart as the cached day bitmap, so the hour labels
        /// line up with the slot lines.
        /// </summary>
        private void panelTimeline_Paint(object sender, PaintEventArgs e)
        {
            PaintTimeLine(e.Graphics, yStart);
        }
  
        /// <summary>
        /// Paints the timeline background, a marker for the current time and one label per hour.
        /// topOffset is a parameter, not the yStart field, so the method can draw onto any Graphics
        /// at any vertical offset.
        /// </summary>
        internal void PaintTimeLine(System.Drawing.Graphics gfx, int topOffset)
        {
            try
            {
                if (ParentUserCalendar == null) return;

                Color colorTimelineMajor = Color.FromArgb(50, 50, 50);
                // Themes whose name starts with "Glass" get a vertical gradient, and other themes
                // a horizontal one sized to the panel bounds. Both draw light gray top and left
                // edges and black right and bottom edges.
                if (Controller.ConfigLocal != null && Controller.ConfigLocal.currentTheme.StartsWith("Glass"))
                {
                    Rectangle timelineBackRect = new Rectangle(0, topOffset, this.panelTimeline.Width - 1, ParentUserCalendar.MainAreaHeight);
                    System.Drawing.Drawing2D.LinearGradientBrush timelineBackBrush = new System.Drawing.Drawing2D.LinearGradientBrush(timelineBackRect, ConfigurationLocal.ColorTable.CheckBoxItem.Default.CheckBackground.Start, ConfigurationLocal.ColorTable.CheckBoxItem.Default.CheckBackground.End, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                    gfx.FillRectangle(timelineBackBrush, timelineBackRect);
                    gfx.DrawLine(Pens.LightGray, 0, topOffset, 0, ParentUserCalendar.MainAreaHeight + topOffset);
                    gfx.DrawLine(Pens.LightGray, 0, topOffset, this.panelTimeline.Width - 1, topOffset);

                    gfx.DrawLine(Pens.Black, this.panelTimeline.Width - 1, topOffset, this.panelTimeline.Width - 1, ParentUserCalendar.MainAreaHeight + topOffset - 1);
                    gfx.DrawLine(Pens.Black, 0, ParentUserCalendar.MainAreaHeight + topOffset - 1, this.panelTimeline.Width - 1, ParentUserCalendar.MainAreaHeight + topOffset - 1);

                    colorTimelineMajor = Color.FromArgb(50, 50, 50);
                }
                else
                {
                    Rectangle timelineBackRect = new Rectangle(0, topOffset, this.panelTimeline.Width - 1, ParentUserCalendar.MainAreaHeight);
                    System.Drawing.Drawing2D.LinearGradientBrush timelineBackBrush = new System.Drawing.Drawing2D.LinearGradientBrush(this.panelTimeline.Bounds, ConfigurationLocal.ColorTable.Form.Active.CaptionTopBackground.Start, ConfigurationLocal.ColorTable.Form.Active.CaptionTopBackground.End, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);

                    gfx.FillRectangle(timelineBackBrush, timelineBackRect);
                    gfx.DrawLine(Pens.LightGray, 0, topOffset, 0, ParentUserCalendar.MainAreaHeight + topOffset);
                    gfx.DrawLine(Pens.LightGray, 0, topOffset, this.panelTimeline.Width - 1, topOffset);

                    gfx.DrawLine(Pens.Black, this.panelTimeline.Width - 1, topOffset, this.panelTimeline.Width - 1, ParentUserCalendar.MainAreaHeight + topOffset - 1);
                    gfx.DrawLine(Pens.Black, 0, ParentUserCalendar.MainAreaHeight + topOffset - 1, this.panelTimeline.Width - 1, ParentUserCalendar.MainAreaHeight + topOffset - 1);
                    colorTimelineMajor = Color.FromArgb(50, 50, 50);
                    timelineBackBrush.Dispose();
                }

                // Current-time marker: a band from now to 15 minutes later, fading from cJ to
                // transparent. It uses the same scale as the day columns, so at 1.5 minutes per
                // pixel the band is 10 pixels apart and filled 9 high. It falls outside the panel
                // when now is before DayStartHour or after the visible hours.
                int y1 = GetYForTime(System.DateTime.Now) + topOffset;
                int y2 = GetYForTime(System.DateTime.Now.AddMinutes(15)) + topOffset;
                Color cJ = Color.FromArgb(238, 175, 83);
                System.Drawing.Drawing2D.LinearGradientBrush topFadeBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new Point(0, y1), new Point(0, y2), cJ, Color.Transparent);
                gfx.FillRectangle(topFadeBrush, 0, y1, this.panelTimeline.Width - 1, y2 - y1 - 1);
                
                // The minute suffix "00" is measured once in the control font, and each hour label
                // is right-aligned against it.
                float wMajorLabel = gfx.MeasureString("00", this.Font).Width;
                // Loop counters are in intervals since midnight. Example: IntervallMinutes 30
                // gives 2 intervals per hour, and DayStartHour 8 starts the counter at 16. The
                // loop runs while the counter is below NumIntervalls + 16 and steps one hour, 2
                // intervals, each time.
                int intervallsOnTimeLine = 60 / ParentUserCalendar.IntervallMinutes; 
                int yInit = -2;
                if (intervallsOnTimeLine == 1) yInit = -8;
                int currentIntervallsOnTimeLine = ParentUserCalendar.DayStartHour * intervallsOnTimeLine;
                int baseIntervallsOnTimeLine = currentIntervallsOnTimeLine;
                while (currentIntervallsOnTimeLine < ParentUserCalendar.NumIntervalls + baseIntervallsOnTimeLine)
                {
                    // Because the counter starts on a whole hour and steps in whole hours, this
                    // holds whenever IntervallMinutes divides 60.
                    if (((currentIntervallsOnTimeLine) * ParentUserCalendar.IntervallMinutes) % 60 == 0)
                    {
                        int hour = currentIntervallsOnTimeLine / intervallsOnTimeLine;
                        // 12-hour cultures show 13 to 23 as 1 to 11 and 0 as 12; 12 stays 12.
                        if (!Controller.ConfigLocal.CultureIs24)
                        {
                            if (hour > 12) hour -= 12;
                            else  if (hour == 0) hour = 12;
                        }
                        string timelineString = "" + hour;
                        float width = 15;
                        if (this.ParentUserCalendar != null)
                        {
                            width = gfx.MeasureString(timelineString, this.ParentUserCalendar.TimeLineFont).Width;
                        }
                        // y is measured from the first visible hour. Example: base 16, counter 20,
                        // LineHeight 20, topOffset 0 and yInit -2 give (20 - 16) * 20 - 2 = 78 for
                        // the 10 o'clock label.
                        int y = (currentIntervallsOnTimeLine - baseIntervallsOnTimeLine) * ParentUserCalendar.LineHeight + topOffset + yInit;

                        int y2b = y + 1;

                        // tl is where "00" starts, 3 pixels plus its own width in from the right
                        // edge. tl2 places the hour number so that it ends 3 pixels past tl, and
                        // the smaller "00" is drawn one pixel lower.
                        int tl = this.panelTimeline.Width - (int)wMajorLabel - 3;

                        int tl2 = tl - (int)width + 3;

                        gfx.DrawString(timelineString, ParentUserCalendar.TimeLineFont, new SolidBrush(colorTimelineMajor), tl2, y);

                        gfx.DrawString("00", this.Font, new SolidBrush(colorTimelineMajor), tl, y2b);
                    }
                    currentIntervallsOnTimeLine += intervallsOnTimeLine;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Copies the cached bitmap into the days panel at yStart, then draws the dragged
        /// appointment on top. Because the overlay is not part of the bitmap, it can move on every
        /// repaint without the whole area being rendered again.
        /// </summary>
        private void panelDays_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                if (ParentUserCalendar == null) return;

                if (bitmap != null)
                {
                    // Clipping to the invalidated rectangle limits the copy to the region being
                    // repainted.
                    e.Graphics.SetClip(e.ClipRectangle);
                    e.Graphics.DrawImageUnscaled(bitmap, 0, yStart);
                    e.Graphics.ResetClip();
                }

                // The overlay is drawn only while a mouse action is in progress, the parent holds
                // both the action appointment and its view, and this control is the one under the
                // mouse. realRect is in bitmap coordinates, so yStart is added just as for the
                // bitmap itself.
                if (ParentUserCalendar.currentMouseAction > UserCalendar.MouseActions.None
                    && ParentUserCalendar.actionAppo != null && ParentUserCalendar.controlUnderMouse == this && ParentUserCalendar.actionAppoView != null)
                {
                    Rectangle dragRect = ParentUserCalendar.actionAppoView.realRect;
                    dragRect.Offset(0, yStart);
                    if (ParentUserCalendar.CalendarMode == CalendarMode.Detailed)
                    {
                        PaintDetailedAppointment(e.Graphics, dragRect, ParentUserCalendar.actionAppo, true, false, false, 0);
                    }
                    else
                    {
                        // In the week grid the dragged appointment is drawn 4 pixels to the left
                        // of its stored rectangle.
                        dragRect.Offset(-4, 0);
                        PaintOverviewAppointment(e.Graphics, dragRect, ParentUserCalendar.actionAppo, true, false, false, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Renders the whole main area at its virtual height into a new bitmap, using the
        /// configured text rendering hint. The Detailed painter skips exceptDragging, since the
        /// overlay draws it. withBackground enables the background image and, in Detailed mode, the
        /// time-span shading, and overlayMode reaches the Detailed painter only. Rendering also
        /// refreshes the realRect of every painted view, which hit-testing relies on.
        /// </summary>
        internal Bitmap DrawToBitmap(Appointment exceptDragging, bool withBackground, bool externalOnly, bool overlayMode)
        {
            try
            {
                Bitmap bmp = new Bitmap(Width, ParentUserCalendar.MainAreaVirtualHeight);
                Graphics g = Graphics.FromImage(bmp);
                g.TextRenderingHint = Controller.ConfigLocal.textRenderingHint;

                switch (ParentUserCalendar.CalendarMode)
                {
                    case CalendarMode.Detailed:
                        {
                            this.PaintDetailed(g, exceptDragging, withBackground, overlayMode);
                            break;
                        }
                    case CalendarMode.Oververview:
                        {
                            this.PaintOverview(g, exceptDragging, withBackground);
                            break;
                        }
                }

                g.Dispose();
                // With externalOnly the caller owns the returned bitmap and the cache is
                // untouched. Otherwise the old cache is disposed and the returned bitmap becomes
                // the cache, so the caller must not dispose it. On failure null is returned and
                // the cache stays as it was.
                if (!externalOnly)
                {
                    if (this.bitmap != null) this.bitmap.Dispose();
                    this.bitmap = bmp;
                }
                return bmp;
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
                return null;
            }
        }




        #region Detailed

        /// <summary>
        /// Lays out Detailed mode as one column per day from Start to End inclusive; with
        /// DayPadding 4 and DayWidth 100, day 2 starts at x 204. The local yStart of 0 hides the
        /// field, because the bitmap always starts at the top and the offset is applied only when
        /// the bitmap is copied to the panel.
        /// </summary>
        private void PaintDetailed(Graphics gfx, Appointment exceptDragging, bool withBackground, bool overlayMode)
        {
            int yStart = 0;
            DateTime tmpDate = ParentUserCalendar.Start;
            int dayIndex = 0;

            if (withBackground)
            {

                // The background image or white fill covers a strip AllDayColumnWidth wide across
                // the full virtual height.
                Rectangle rect3 = new Rectangle(0, yStart, ParentUserCalendar.AllDayColumnWidth, ParentUserCalendar.MainAreaVirtualHeight - 1);
                if (Controller.ConfigLocal.useBgImage && Controller.ConfigLocal.bgImage != null)
                    gfx.DrawImage(Controller.ConfigLocal.bgImage, rect3);
                else gfx.FillRectangle(Brushes.White, rect3);
               
            }
            while (tmpDate <= ParentUserCalendar.End)
            {
                Rectangle dayRect = new Rectangle(ParentUserCalendar.DayPadding + dayIndex * ParentUserCalendar.DayWidth, yStart, ParentUserCalendar.InnerDayWidth, ParentUserCalendar.MainAreaVirtualHeight - 1);
                // The background is drawn before the appointments, so shading and slot lines lie
                // beneath them.
                PaintDetailedBackground(gfx, dayRect, tmpDate.DayOfWeek == DayOfWeek.Saturday | tmpDate.DayOfWeek == DayOfWeek.Sunday, withBackground, dayIndex);
                PaintDetailedDay(gfx, dayRect, tmpDate, dayIndex, exceptDragging, overlayMode);
                dayIndex++;
                tmpDate = tmpDate.AddDays(1);
            }
        }

        /// <summary>
        /// Shades each configured time span of the day, then draws the horizontal slot lines.
        /// </summary>
        private void PaintDetailedBackground(Graphics gfx, Rectangle dayRect, bool weekend, bool withBackground, int dayIndex)
        {
            // The span list uses the same day index as the columns and needs an entry for every
            // rendered day.
            if (withBackground && ParentUserCalendar.CalendarTimeSpanList[dayIndex] != null)
            {
                foreach (EvbeBex.ModelClasses.CalendarTimeSpan cts in ParentUserCalendar.CalendarTimeSpanList[dayIndex])
                {
                    int yStart = GetYForTime(cts.From);
                    // Spans use GetYForTime's scale, and their end is extended by 2 pixels. At 1.5
                    // minutes per pixel, a span from 8:00 to 12:00 covers y 0 to 162.
                    int yEnd = GetYForTime(cts.Until) + 2;
                    Rectangle r = new Rectangle(dayRect.X, yStart, dayRect.Width, yEnd - yStart);
                    SolidBrush sb;
                    // With a background image, bgImageOpacity is read as a percentage and turned
                    // into the span color's alpha, so 40 gives 255 * 0.4 = 102 and the image shows
                    // through.
                    if (Controller.ConfigLocal.useBgImage)
                        sb = new SolidBrush(Color.FromArgb((int)(255.0 * ((double)Controller.ConfigLocal.bgImageOpacity / 100.0)), cts.Color));
                    else sb = new SolidBrush(cts.Color);
                     
                    gfx.FillRectangle(sb, r);
                }
            }

            int lineHeight = ParentUserCalendar.LineHeight;

                        // Lines are drawn only between slots, from 1 to NumIntervalls - 1, and
                        // stop 10 pixels short of the column's right edge.
                        for (int iLine = 1; iLine < ParentUserCalendar.NumIntervalls; iLine++)
                        {
                            gfx.DrawLine(Pens.LightGray, dayRect.Left, dayRect.Top + lineHeight * iLine, dayRect.Left + dayRect.Width - 10, dayRect.Top + lineHeight * iLine);
                        }
        }


         /// <summary>
         /// Draws the holiday names and then every timed appointment of one day. It returns before
         /// drawing anything, holidays included, when the parent has no appointment arrays.
         /// </summary>
         private void PaintDetailedDay(Graphics gfx, Rectangle rect, DateTime date, int dayIndex, Appointment exceptDragging, bool overlayMode)
        {
            if (ParentUserCalendar.Appointments == null || ParentUserCalendar.Appointments.Length == 0) return;
           

            if (Controller.ConfigLocal.showHolidays && ParentUserCalendar.Holidays != null && ParentUserCalendar.Holidays.Length > dayIndex &&
                ParentUserCalendar.Holidays[dayIndex] != null && ParentUserCalendar.Holidays[dayIndex].Count > 0)
            {

                int holidayNum = ParentUserCalendar.Holidays[dayIndex].Count;
               
                string sHoliday = "";
                foreach (string h in ParentUserCalendar.Holidays[dayIndex])
                {
                    sHoliday = sHoliday + h + "\n";
                }

                // gfx.Transform returns a copy, so the rotated matrix has to be assigned back.
                // After a 90 degree rotation about the origin a drawing point (x, y) lands at
                // screen (-y, x): x moves text down, negative y moves it right, and successive
                // lines stack leftward.
                System.Drawing.Drawing2D.Matrix transform = gfx.Transform;
                transform.RotateAt(90f, new PointF(0f, 0f));
                gfx.Transform = transform;


                // Centers the holiday block on the day column. Example: DayWidth 100, a
                // HolidayFont height of 12, two holidays and day index 1 give y = -50 - 12 - 100 =
                // -162. The first line then starts at screen x 162 and the two lines reach left to
                // 138, around the column center at 150.
                int y = -ParentUserCalendar.DayWidth / 2 - ParentUserCalendar.HolidayFont.Height*holidayNum / 2;
                y -= (dayIndex) * ParentUserCalendar.DayWidth;
                int x = ParentUserCalendar.LineHeight / 2;
              
                gfx.DrawString(sHoliday, ParentUserCalendar.HolidayFont, new SolidBrush(ConfigurationLocal.ColorTable.Form.Inactive.CaptionText), x, y);
                // Rotating by -90 degrees returns the Graphics to its earlier orientation before
                // the appointments are drawn.
                gfx.RotateTransform(-90f);

            }

            // Appointments and their views share the appointment object as key. All-day
            // appointments and the one being dragged are skipped.
            foreach (Appointment appo in ((OrderedDictionary)ParentUserCalendar.Appointments[dayIndex]).Values)
            {

                if (!appo.IsAllDayEvent && (appo != exceptDragging))
                {
                   
                        // The view's rect is relative to the day rectangle. Offsetting it and
                        // storing the result in realRect gives the bitmap coordinates that
                        // GetLocationInfo and the drag overlay read.
                        AppointmentView appoView = (AppointmentView)ParentUserCalendar.AppointmentViews[dayIndex][appo];
                        Rectangle appoRect = appoView.rect;
                        appoRect.Offset(rect.Left, rect.Top);
                        appoView.realRect = appoRect;
                        this.PaintDetailedAppointment(gfx, appoRect, appo, false, appoView.selected, overlayMode, dayIndex);
                   
                               
                }
            }
        }


        /// <summary>
        /// Glass-theme rendering of a timed appointment: a base fill, a near-white top edge,
        /// border-colored bottom and right edges, a header bar one LineHeight tall in the category
        /// color, the time range centered in that bar and the subject below it. Colors and alpha
        /// come from the parent's GetAppointmentColors.
        /// </summary>
        private void PaintDetailedGlasAppointment(Graphics gfx, Rectangle appoRect, Appointment appo, bool transparent, bool selected, bool useBaseColor, int dayIndex)
        {
            byte alpha;
            Color baseColor;
            Color borderColor;
            ParentUserCalendar.GetAppointmentColors(appo, transparent, selected, useBaseColor, dayIndex, out alpha, out baseColor, out borderColor);

            SolidBrush laterBrush = new SolidBrush(baseColor);
            Pen borderPen1 = new Pen(Color.FromArgb(alpha, 252, 252, 252));
            Pen borderPen2 = new Pen(Color.FromArgb(alpha, borderColor));

            gfx.FillRectangle(laterBrush, appoRect);
            gfx.DrawLine(borderPen1, appoRect.X, appoRect.Y, appoRect.Right - 1, appoRect.Y);
            gfx.DrawLine(borderPen2, appoRect.X, appoRect.Bottom - 1, appoRect.Right - 1, appoRect.Bottom - 1);
            gfx.DrawLine(borderPen2, appoRect.Right - 1, appoRect.Bottom - 1, appoRect.Right - 1, appoRect.Y);

            Category category = Model.Instance.GetAppointmentCategoryForId(appo.CategoryId);
            ComponentTools.PaintHorizontalGlasBarBrightBase(Color.FromArgb(alpha, category.Color.R, category.Color.G, category.Color.B),
                gfx, new Rectangle(appoRect.X, appoRect.Y, appoRect.Width, ParentUserCalendar.LineHeight));

            Font miniFont = new Font(this.Font.Name, 8);
            DateTime dt = appo.Start;
            string s1 = dt.ToString("t", ParentUserCalendar.Culture);
            string s2 = " - ";
            string s3 = appo.End.ToString("t",ParentUserCalendar.Culture);

            SizeF tsize1 = gfx.MeasureString(s1, miniFont);
            int s1w = (int)tsize1.Width;
            SizeF tsize2 = gfx.MeasureString(s2, miniFont);
            int s2w = (int)tsize2.Width;
            int s3w = (int)gfx.MeasureString(s3, miniFont).Width;

            string timeText = "";

            int wtp = 0;

            // The time text is the full range if it fits the width, otherwise just the start time.
            // If even that does not fit, the method returns, so very narrow appointments show
            // neither category image nor subject.
            if (s1w + s2w + s3w < appoRect.Width)
            {
                wtp = s1w + s2w + s3w;
                timeText = s1 + s2 + s3;
            }
            else if (s1w < appoRect.Width)
            {
                wtp = s1w;
                timeText = s1;
            }
            else return;

            gfx.SetClip(appoRect);
            // xoff centers the text. The layout rectangle keeps the full width, so anything past
            // the appointment's right edge is cut off by the clip.
            int xoff = appoRect.Width / 2 - wtp / 2;

            // The category image goes below the header only when the appointment is tall enough to
            // hold it.
            if (category.Image != null && appoRect.Height >= ParentUserCalendar.LineHeight + category.Image.Height)
            {
                gfx.DrawImage(category.Image, appoRect.Left + 2, appoRect.Top + ParentUserCalendar.LineHeight + 2, category.Image.Width, category.Image.Height);
            }
            // yoff centers the 8-point font vertically in the header bar.
            int yoff = ParentUserCalendar.LineHeight / 2 - miniFont.Height / 2 - 1;
            RectangleF textRect = new RectangleF(appoRect.Left + xoff, appoRect.Top + yoff, appoRect.Width, ParentUserCalendar.LineHeight);
            gfx.DrawString(timeText, miniFont, Brushes.White, textRect);
            gfx.ResetClip();

            int xoff2 = 0;
            if (category.Image != null) xoff2 = category.Image.Width;
            // The subject area starts below the header and to the right of the category image, if
            // there is one, and its own clip keeps wrapped text inside.
            textRect = new RectangleF(appoRect.Left + xoff2 + 2, appoRect.Top + ParentUserCalendar.LineHeight + 2, appoRect.Width-xoff2-2, appoRect.Height - ParentUserCalendar.LineHeight - 2);
            gfx.SetClip(textRect);
            gfx.DrawString(appo.SubjectResolved(Controller.ApplicationSession.ActingUser, Model.Instance), this.Font, Brushes.Black, textRect);
            gfx.ResetClip();
        }



        /// <summary>
        /// Flat-theme rendering: a base fill with a gray outline, a 5-pixel strip in the category
        /// color on the left, an optional category image, and then the time range and subject as
        /// two lines of text.
        /// </summary>
        private void PaintDetailedFlatAppointment(Graphics gfx, Rectangle appoRect, Appointment appo, bool transparent, bool selected, bool useBaseColor, int dayIndex)
        {
            byte alpha;
            Color baseColor;
            Color borderColor;
            ParentUserCalendar.GetAppointmentColors(appo, transparent, selected, useBaseColor, dayIndex, out alpha, out baseColor, out borderColor);

            Category category = Model.Instance.GetAppointmentCategoryForId(appo.CategoryId);
            // The strip starts one pixel inside the outline.
            Rectangle r = new Rectangle(appoRect.Left + 1, appoRect.Top + 1, 5, appoRect.Height - 1);

            SolidBrush laterBrush = new SolidBrush(baseColor);
            Color c = Color.FromArgb(alpha, category.Color);
            Brush b = new SolidBrush(c);
            StringBuilder sb = new StringBuilder();
            sb.Append(appo.Start.ToString("t", ParentUserCalendar.Culture));
            sb.Append(" - ");
            sb.Append(appo.End.ToString("t", ParentUserCalendar.Culture));
            sb.Append("\n");
            sb.Append(appo.SubjectResolved(Controller.ApplicationSession.ActingUser, Model.Instance));
            string text = sb.ToString();

            Brush bw = new SolidBrush(Color.FromArgb(100, 250, 200, 200));

            gfx.FillRectangle(laterBrush, appoRect);
            gfx.DrawRectangle(Pens.Gray, appoRect);
            gfx.FillRectangle(b, r);

            gfx.SetClip(appoRect);
            int xo = 0;
            if (category.Image != null)
            {
                gfx.DrawImage(category.Image, appoRect.Left + 7, appoRect.Top + 2, category.Image.Width, category.Image.Height);
                xo = category.Image.Width;
            }
            // Text starts 8 pixels in, past the strip, plus the image width when there is an
            // image.
            RectangleF tRect = new RectangleF(appoRect.Left + 8 + xo, appoRect.Top, appoRect.Width - 8 - xo, appoRect.Height);
            gfx.DrawString(text, this.Font, Brushes.Black, tRect);
            gfx.ResetClip();
        }

        /// <summary>
        /// Chooses the painter by the theme name's prefix; used both for bitmap rendering and for
        /// the drag overlay.
        /// </summary>
        private void PaintDetailedAppointment(Graphics gfx, Rectangle appoRect, Appointment appo, bool transparent, bool selected, bool useBaseColor, int dayIndex)
        {
            if (Controller.ConfigLocal.currentTheme.StartsWith("Glass"))
            {
                    PaintDetailedGlasAppointment(gfx, appoRect, appo, transparent, selected, useBaseColor, dayIndex);
            }
            else PaintDetailedFlatAppointment(gfx, appoRect, appo, transparent, selected, useBaseColor, dayIndex);
        } 

        #endregion

        #region Overview

        /// <summary>
        /// Lays out the week grid as WeekCount rows of seven days, starting at Start. Columns 0 to
        /// 4 take one full cell each. The sixth day takes the top half of column 5 and the seventh
        /// the bottom half of that same column, which is why its x uses ix - 1. Example: DayWidth
        /// 100 and WeekHeight 120 give the seventh day of row 1 the rectangle (500, 180, 99, 59).
        /// </summary>
        private void PaintOverview(Graphics gfx, Appointment exceptDragging, bool withBackground)
        {
            int x = 0;
            int y = 0;
            DateTime tmpDate = ParentUserCalendar.Start;
            Rectangle dayRect = Rectangle.Empty;
            int dayIndex = 0;

              // Without a background image nothing is drawn here, since each day cell fills
              // itself.
              if (withBackground)
             {
                 if (Controller.ConfigLocal.useBgImage && Controller.ConfigLocal.bgImage != null)
                 {
                     Rectangle rect3 = new Rectangle(0, 0, ParentUserCalendar.AllDayColumnWidth, ParentUserCalendar.MainAreaVirtualHeight - 1);
                     gfx.DrawImage(Controller.ConfigLocal.bgImage, rect3);
                 }
             }

            for (int iy = 0; iy < ParentUserCalendar.WeekCount; iy++)
            {
                for (int ix = 0; ix < 7; ix++)
                {
                    if (ix < 5)
                    {
                        dayRect = new Rectangle(x + ix * ParentUserCalendar.DayWidth, y + iy * ParentUserCalendar.WeekHeight, ParentUserCalendar.DayWidth - 1, ParentUserCalendar.WeekHeight - 1);
                    }
                    else if(ix==5)
                    {
                        dayRect = new Rectangle(x + ix * ParentUserCalendar.DayWidth, y + iy * ParentUserCalendar.WeekHeight, ParentUserCalendar.DayWidth - 1, ParentUserCalendar.WeekHeight / 2 - 1);
                    }
                    else
                    {
                        dayRect = new Rectangle(x + (ix - 1) * ParentUserCalendar.DayWidth, y + iy * ParentUserCalendar.WeekHeight + ParentUserCalendar.WeekHeight / 2, ParentUserCalendar.DayWidth - 1, ParentUserCalendar.WeekHeight / 2 - 1);
                    }

                    this.PaintOverviewDay(gfx, exceptDragging, dayRect, tmpDate, dayIndex);
                    dayIndex++;
                    tmpDate = tmpDate.AddDays(1);
                }
            }
        }

        /// <summary>
        /// Paints one grid cell: its background, a two-line header with the date and holidays, then
        /// the day's appointments, all clipped to the cell.
        /// </summary>
        private void PaintOverviewDay(Graphics gfx, Appointment exceptDragging, Rectangle dayRect, DateTime tmpDate, int dayIndex)
        {
            // The header height fits two text lines plus 3 pixels each.
            int linearHeight = (this.Font.Height + 3) * 2;

            Rectangle dayRectHat = new Rectangle(dayRect.X, dayRect.Y, dayRect.Width, linearHeight);

            SolidBrush sb2 = null;
            int op = 255;
            // With a background image, bgImageOpacity, a percentage, is scaled by 2.5 into an
            // alpha, so 40 gives 100, and that alpha also applies to the header colors. Without an
            // image op stays 255.
            if (Controller.ConfigLocal.useBgImage && Controller.ConfigLocal.bgImage != null)
            {
                   op = (int)((double)Controller.ConfigLocal.bgImageOpacity * 2.5);
                  sb2 = new SolidBrush(Color.FromArgb(op, Controller.ConfigLocal.veryLightBackColor));
            }
            else sb2 = new SolidBrush(Controller.ConfigLocal.veryLightBackColor);
            gfx.FillRectangle(sb2, dayRect);
            // Today's header uses the theme's checked-button colors, and other days use the ribbon
            // panel colors.
            if (tmpDate.Date == DateTime.Today)
            {
                ComponentTools.PaintHorizontalGlasBar(
                    Color.FromArgb(op, ConfigurationLocal.ColorTable.ButtonItemColors["Office2007WithBackground"].Checked.TopBackground.Start),
                    Color.FromArgb(op, ConfigurationLocal.ColorTable.ButtonItemColors["Office2007WithBackground"].Checked.TopBackground.End),
                    Color.FromArgb(op, ConfigurationLocal.ColorTable.ButtonItemColors["Office2007WithBackground"].Checked.BottomBackground.Start),
                    Color.FromArgb(op, ConfigurationLocal.ColorTable.ButtonItemColors["Office2007WithBackground"].Checked.BottomBackground.End),
                    Color.Black, gfx, dayRectHat, "", this.Font, true); 
            }
            else ComponentTools.PaintHorizontalGlasBar(Color.FromArgb(op, ConfigurationLocal.ColorTable.RibbonControl.PanelTopBackground.Start), Color.FromArgb(op, ConfigurationLocal.ColorTable.RibbonControl.PanelTopBackground.End),
                    Color.FromArgb(op, ConfigurationLocal.ColorTable.RibbonControl.PanelBottomBackground.Start), Color.FromArgb(op, ConfigurationLocal.ColorTable.RibbonControl.PanelBottomBackground.End), Color.Black, gfx, dayRectHat, "", this.Font, true); 

            // The clip keeps the date, holiday text and appointments inside the cell.
            gfx.SetClip(dayRect);
            string sHoliday = "";
            // Add holidays
            if (Controller.ConfigLocal.showHolidays && ParentUserCalendar.Holidays != null && ParentUserCalendar.Holidays.Length > dayIndex &&
                ParentUserCalendar.Holidays[dayIndex] != null && ParentUserCalendar.Holidays[dayIndex].Count > 0)
            {

                int holidayNum = ParentUserCalendar.Holidays[dayIndex].Count;

                foreach (string h in ParentUserCalendar.Holidays[dayIndex])
                {
                    sHoliday = sHoliday + h + ", ";
                }
                // Holidays are joined with ", " and the trailing separator is removed; the
                // non-empty check above ensures there is one to remove.
                sHoliday = sHoliday.Substring(0, sHoliday.Length - 2);
            }

            Font font = null;
            int wtp = 100;
            string sDate = tmpDate.ToShortDateString();
            // Today's date is drawn bold and 3 pixels in from the right edge, other dates flush
            // right. The holiday text goes on the second line, also right-aligned.
            if (tmpDate.Date == DateTime.Now.Date)
            {
                font = new Font(this.Font, FontStyle.Bold);  
                SizeF tsize3 = gfx.MeasureString(sDate, font);
                wtp = (int)tsize3.Width;
                SizeF tsize4 = gfx.MeasureString(sHoliday, font);
                int wtp2 = (int)tsize4.Width;

                gfx.DrawString(sDate, font, Brushes.Black, dayRect.Right - wtp - 3, dayRect.Top + 2);
                gfx.DrawString(sHoliday, font, Brushes.Black, dayRect.Right - wtp2, dayRect.Top + 3 + font.Height);
            }
            else
            {
                font = this.Font;
                SizeF tsize3 = gfx.MeasureString(sDate, font);
                wtp = (int)tsize3.Width;
                int wtp2 = (int)gfx.MeasureString(sHoliday, font).Width;
                gfx.DrawString(sDate, font, Brushes.Black, dayRect.Right - wtp, dayRect.Top + 2);
                gfx.DrawString(sHoliday, font, Brushes.Black, dayRect.Right - wtp2, dayRect.Top + 3 + font.Height);
            }

            // Appointments start one pixel below the header.
            PaintOverviewAppointments(gfx, exceptDragging, dayRect, dayRect.Top + linearHeight + 1, dayIndex);
            gfx.ResetClip();
        }

        /// <summary>
        /// Stacks every appointment of the day, timed and all-day, in rows AllDayLineHeight apart.
        /// Each row is one pixel taller than the step, so neighbouring rows overlap by a pixel, and
        /// rows past the cell bottom are cut off by the clip set in PaintOverviewDay. The first
        /// missing view stops the loop and leaves the rest of that day unpainted.
        /// </summary>
        private void PaintOverviewAppointments(Graphics gfx, Appointment exceptDragging, Rectangle dayRect, int yTop, int dayIndex)
        {

            if (ParentUserCalendar.Appointments != null)
            {
                int count = 0;
                foreach (Appointment appo in ((OrderedDictionary)ParentUserCalendar.Appointments[dayIndex]).Values)
                {
                        Rectangle appoRect = new Rectangle(dayRect.Left + 1, yTop + ParentUserCalendar.AllDayLineHeight * count, dayRect.Width - 1, ParentUserCalendar.AllDayLineHeight + 1);
                        AppointmentView appoView = (AppointmentView)ParentUserCalendar.AppointmentViews[dayIndex][appo];
                        if (appoView == null) return;
                       appoView.realRect = appoRect;
                        this.PaintOverviewAppointment(gfx, appoRect, appo, false, appoView.selected, Model.Instance.MainViewState.overlayCalendars, dayIndex);
                        count++;
                }
            }
        }

        /// <summary>
        /// Draws one row of the week grid. A background is filled only for selected appointments or
        /// when base colors are used; otherwise the row is transparent over the cell.
        /// </summary>
        private void PaintOverviewAppointment(Graphics gfx, Rectangle appoRect, Appointment appo, bool isDragged, bool selected, bool useBaseColor, int dayIndex)
        {
            byte alpha;
            Color baseColor;
            Color borderColor;
            if (selected || useBaseColor)
            {
                ParentUserCalendar.GetAppointmentColors(appo, false, selected, useBaseColor, dayIndex, out alpha, out baseColor, out borderColor);
                SolidBrush laterBrush = new SolidBrush(Color.FromArgb(alpha, baseColor));
                gfx.FillRectangle(laterBrush, appoRect);
            }

            Category category = Model.Instance.GetAppointmentCategoryForId(appo.CategoryId);
            gfx.SetClip(appoRect);
            int xi = 0;
            if (category.Image != null)
            {
                xi = category.Image.Width;
                gfx.DrawImage(category.Image, appoRect.Left + 1, appoRect.Top + 1, category.Image.Width, category.Image.Height);
            }
            // The text is centered vertically in the row and starts to the right of the category
            // image.
            int yo = appoRect.Top + appoRect.Height / 2 - Font.Height / 2;
            Rectangle appoTextRect = new Rectangle(appoRect.Left + xi + 2, yo, appoRect.Width - xi - 4, Font.Height);

            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            Font font = this.Font;
            // Timed appointments are prefixed with their start time in the parent culture's
            // short-time format, while all-day appointments have no time and are set in italics.
            if (!appo.IsAllDayEvent)
            {
                stringBuilder.Append(appo.Start.ToString(@"t", ParentUserCalendar.Culture));
                stringBuilder.Append(" ");
            }
            else
            {
                font = new Font(base.Font, FontStyle.Italic);
            }
            stringBuilder.Append(appo.SubjectResolved(Controller.ApplicationSession.ActingUser, Model.Instance));
            gfx.DrawString(stringBuilder.ToString(), font, Brushes.Black, appoTextRect);

            gfx.ResetClip();
        }

        #endregion

        #endregion


        #region Properties

        /// <summary>
        /// Changing YStart does not repaint; callers must invalidate the panels for the new offset
        /// to show.
        /// </summary>
        public int YStart
        {
            get
            {
                return yStart;
            }
            set
            {
                yStart = value;
            }
        }

        /// <summary>
        /// Setting it also moves the days panel to start right of the timeline, or at 0, and
        /// resizes it to fill the rest of the width. This uses the current TimeLineWidth, so set
        /// the width first.
        /// </summary>
        public bool ShowTimeLine
        {
            get
            {
                return this.panelTimeline.Visible;
            }
            set
            {
                this.panelTimeline.Visible = value;
                if(value) 
                {
                    this.panelTimeline.BringToFront();
                    this.panelDays.Left = this.TimeLineWidth;
                    this.panelDays.Width = this.Width-this.TimeLineWidth;
                }
                else
                {
                    this.panelDays.BringToFront();
                    this.panelDays.Left = 0;
                    this.panelDays.Width = this.Width;
                }
            }

        }

        /// <summary>
        /// Setting the width repaints the timeline but leaves the days panel where it is; assign
        /// ShowTimeLine again to reposition it.
        /// </summary>
        public int TimeLineWidth
        {
            get
            {
                return this.panelTimeline.Width;
            }
            set
            {
                this.panelTimeline.Width = value;
                this.panelTimeline.Invalidate();
            }

        }

        #endregion

        /// <summary>
        /// When the control is placed in a UserCalendar, sizes the timeline to the minute suffix
        /// "00" in the control font plus "88" in the timeline font, the room a two-digit hour label
        /// needs. The days panel is not moved here.
        /// </summary>
        private void AreaMain_ParentChanged(object sender, EventArgs e)
        {
            if (this.ParentUserCalendar == null) return;
            Graphics g = this.panelTimeline.CreateGraphics();
            float w1, w2;
            SizeF size = g.MeasureString("00", this.Font);
            w1 = size.Width;
            w2 = g.MeasureString("88", this.ParentUserCalendar.TimeLineFont).Width;
            this.panelTimeline.Width = (int)(w1 + w2);
        }

        /// <summary>
        /// Keeps both panels at the control's full height; widths are handled by ShowTimeLine and
        /// the anchors.
        /// </summary>
        private void AreaMain_SizeChanged(object sender, EventArgs e)
        {
            this.panelTimeline.Height = this.Height;
            this.panelDays.Height = this.Height;
        }

		/// <summary> 
		/// Bereinigung der verwendeten Ressourcen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer components; the panels are child controls and are disposed by
			// the base class.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Komponenten-Designer generierter Code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
        {
            this.panelTimeline = new Gartarel.Components.DoubleBufferedPanel();
            this.panelDays = new Gartarel.Components.DoubleBufferedPanel();
            this.SuspendLayout();
            // 
            // panelTimeline
            // 
            this.panelTimeline.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left)));
            this.panelTimeline.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panelTimeline.Location = new System.Drawing.Point(-1, -1);
            this.panelTimeline.Margin = new Padding(4, 4, 4, 4);
            this.panelTimeline.Name = "panelTimeline";
            this.panelTimeline.Size = new System.Drawing.Size(57, 726);
            this.panelTimeline.TabIndex = 2;
            // 
            // panelDays
            // 
            this.panelDays.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.panelDays.BackColor = System.Drawing.Color.White;
            this.panelDays.Location = new System.Drawing.Point(133, 0);
            this.panelDays.Margin = new Padding(4, 4, 4, 4);
            this.panelDays.Name = "panelDays";
            this.panelDays.Size = new System.Drawing.Size(605, 725);
            this.panelDays.TabIndex = 1;
            // 
            // AreaMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.panelTimeline);
            this.Controls.Add(this.panelDays);
            this.Margin = new Padding(4, 4, 4, 4);
            this.Name = "AreaMain";
            this.Size = new System.Drawing.Size(737, 724);
            this.ParentChanged += new EventHandler(this.AreaMain_ParentChanged);
            this.SizeChanged += new EventHandler(this.AreaMain_SizeChanged);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Left-hand panel for the hour labels; its Visible and Width values back ShowTimeLine and
        /// TimeLineWidth.
        /// </summary>
        private Gartarel.Components.DoubleBufferedPanel panelTimeline;
        /// <summary>
        /// Panel that shows the cached bitmap; it is internal, so other classes in the assembly can
        /// reach it.
        /// </summary>
        internal Gartarel.Components.DoubleBufferedPanel panelDays;

    }

}
