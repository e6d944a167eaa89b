/*
 * Draws a scheduling view: a header strip of dates and hours above one row per readable user, with
 * that user's appointments as bars. It also finds hour ranges in which every checked user is free
 * for the number of hours set in numericUpDownHours. On Load, SetDefaultValues derives sizes from
 * the font; UpdateData then rebuilds userViews from the model, placing each appointment as a
 * rectangle in unscrolled pixel coordinates, marking busy hours per user and calling CalcHourTypes
 * to classify every hour. TimeLine_Paint draws from that state shifted by the two scroll bar
 * values, and the mouse handlers use the same arithmetic to map points back to hours, rows and
 * appointments. Clicking a valid start hour calls hotHourClickedDelegate, and checkedUserIds keeps
 * check marks across rebuilds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Gartarel.Configuration;
using EvbeBex;
using EvbeBex.ModelClasses;

namespace Gartarel.Components
{
    public partial class TimeLine : UserControl
    {
        /// <summary>
        /// Height in pixels of one user row, set to the font height plus 10; it is used both for
        /// layout and for mapping mouse Y back to a row.
        /// </summary>
        public int userLineHeight;
        /// <summary>
        /// Y of the first user row, one pixel below the header strip.
        /// </summary>
        private int userListTop;
        /// <summary>
        /// Width of one hour column; it changes with the zoom bar, and because every appointment
        /// rectangle is stored in pixels, a change needs UpdateData.
        /// </summary>
        private int hourColWidth;

        /// <summary>
        /// Unzoomed column width measured once from the font; the zoom bar scales it by 1.0 to 5.0.
        /// </summary>
        private int minHourColWidth;
        /// <summary>
        /// Header height: two text lines for date and hour plus room for the free/busy bar beneath
        /// them.
        /// </summary>
        private int timeLineHeight;
        /// <summary>
        /// X of hour column 0, copied from hScrollBar1.Left so columns line up with the scroll bar
        /// below.
        /// </summary>
        private int timeLineLeft;
        /// <summary>
        /// UpdateData returns early until this is true, because all geometry fields are still zero
        /// before SetDefaultValues.
        /// </summary>
        private bool defaultValuesSet;

        // Date-time range to be shown
        private DateTime start = DateTime.Now;
        /// <summary>
        /// UpdateData replaces start and end from the model; hour index 0 throughout this class
        /// means start plus zero hours.
        /// </summary>
        private DateTime end = DateTime.Now.AddMonths(1);

        // Dictionary<userId, UserTLView>
        private System.Collections.Specialized.OrderedDictionary userViews;
        /// <summary>
        /// Item ids of checked users, kept apart from userViews because UpdateData recreates every
        /// UserTLView and the new views read their check state from here.
        /// </summary>
        private List<string> checkedUserIds;

        /// <summary>
        /// Index of the valid start hour under the mouse, or -1 for none; it drives the bold
        /// highlighting in the header.
        /// </summary>
        private int hotPlusHour = -1;

        /// <summary>
        /// Called from TimeLine_MouseUp; while null, clicks on start hours have no effect.
        /// </summary>
        public HotHourClickedDelegate hotHourClickedDelegate;

        /// <summary>
        /// end is start plus the numericUpDownHours value in hours; participants are the checked
        /// users.
        /// </summary>
        public delegate void HotHourClickedDelegate(DateTime start, DateTime end, List<User> participants);

        /// <summary>
        /// Classification per hour index, length TotalHours, rebuilt by CalcHourTypes.
        /// </summary>
        private HourType[] hourTypes;
        /// <summary>
        /// True where a free block of at least numericUpDownHours hours can begin; such hours show
        /// a plus sign and can be clicked.
        /// </summary>
        private bool[] validStartHours;

        /// <summary>
        /// busy means at least one checked user is busy; freeButTooShort is free but in a run
        /// shorter than required; freePartOfBlock is free and inside a long enough run.
        /// </summary>
        enum HourType { busy = 0, freeButTooShort = 1, freePartOfBlock = 2}

        public TimeLine()
        {
            InitializeComponent();

            // Created here and not in UpdateData so check marks survive data reloads.
            checkedUserIds = new List<string>();
        }




        /// <summary>
        /// Needs the control parented and sized, so it runs from Load before the first UpdateData.
        /// </summary>
        private void SetDefaultValues()
        {
            if (this.Parent != null)
            {
                this.Location = new Point(0, 0);
                this.Size = this.Parent.Size;
            }
            // Every scroll step and hot-hour change repaints the whole control, so double
            // buffering keeps that from flickering.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            userLineHeight = this.Font.Height + 10;
            // Room for the date line and hour line (at y 1 and Font.Height + 2 in TimeLine_Paint)
            // plus the bar below them.
            timeLineHeight = 2 * this.Font.Height + 12;
            // vScrollBar1 spans from below the header to above hScrollBar1, so its height equals
            // the visible height of the user rows.
            vScrollBar1.Bounds = new Rectangle(vScrollBar1.Left, timeLineHeight + 1, vScrollBar1.Width, this.Height - timeLineHeight - hScrollBar1.Height);
            userListTop = timeLineHeight + 1;
            // "23 " is the widest two-digit hour label with a gap; 2 pixels are added as margin.
            hourColWidth = (int)CreateGraphics().MeasureString("23 ", this.Font).Width + 2;
            minHourColWidth = hourColWidth;
            timeLineLeft = hScrollBar1.Left;

            defaultValuesSet = true;
        }


        public void AdaptToConfig()
        {
            // Does nothing until the local configuration exists.
            if (Controller.ConfigLocal == null)
                return;
            
            BackColor = Color.White;
        }


        /// <summary>
        /// Rebuilds all row and appointment views from the model; it is called on load, after
        /// zooming, after a check toggle and from Paint, and exceptions are logged, not rethrown.
        /// </summary>
        public void UpdateData()
        {
            try
            {
                // Leaves everything unchanged until the model has a view range, SetDefaultValues
                // has run and product info is available.
                if (Model.Instance.MainViewStart == DateTime.MinValue || Model.Instance.MainViewEnd == DateTime.MinValue || !defaultValuesSet || Controller.ProductInfo == null)
                    return;

                start = Model.Instance.MainViewStart;
                end = Model.Instance.MainViewEnd;

                // Get all readable users
                List<User> users = Model.Instance.GetReadEnabledUserList(Controller.ProductInfo.EffectiveLicenses);
                // A null list keeps the previous userViews.
                if (users == null)
                    return;

                // Iterate through all users and create a user view for each
                // and create a view for each appointment of the user
                userViews = new System.Collections.Specialized.OrderedDictionary();
                int y = userListTop;
                int userIndex = 0;
                foreach (User user in users)
                {
                    // Add a new UserTLView for user
                    UserTLView userView = new UserTLView();
                    userView.user = user;
                    // One entry per hour of the range, all marked free.
                    userView.ResetHourIndexes(TotalHours);
                    // Check state comes from checkedUserIds because this view object is new.
                    userView.checkedForChecking = checkedUserIds.Contains(user.ItemId);
                    // Row top in unscrolled coordinates; scroll offsets are applied only when
                    // painting and hit-testing.
                    y = userListTop + userIndex * userLineHeight;

                    // Get user's appointments
                    InfoItemCollection appointments = user.GetAppointments(start, end.AddDays(1).AddSeconds(-1), true, Controller.ApplicationSession.ActingUser, Model.Instance.AppointmentViewFilter);
                    // The query above runs to the last second of end's day, end plus one day minus
                    // one second.
                    foreach (Appointment appointment in appointments.Values)
                    {
                        // Add a appointment view for each appointment
                        AppointmentTLView appoView = new AppointmentTLView();
                        appoView.appo = appointment;

                        // Pixels relative to start: with hourColWidth 24, an appointment starting
                        // 90 minutes after start begins 36 pixels right of timeLineLeft.
                        int appoStartX = GetXForTimeAbsolute(appointment.Start);
                        int appoEndX = GetXForTimeAbsolute(appointment.End);

                        // Indices are clamped to 0 for appointments beginning before start. The
                        // end uses End minus one minute so an appointment ending on the hour does
                        // not take the next hour: with start at 00:00, 09:00 to 11:00 gives
                        // indices 9 and 10.
                        int appoStartHourIndex = Math.Max((int)(appointment.Start - start).TotalHours, 0);
                        int appoEndHourIndex = Math.Max((int)((appointment.End.AddMinutes(-1)) - start).TotalHours, 0);
                        if (appointment.IsAllDayEvent)
                        {
                            // All-day events cover whole days, from midnight of Start to 23:59 on
                            // End's date, for both hour indices and pixels.
                            appoStartHourIndex = Math.Max((int)(appointment.Start.Date - start).TotalHours, 0);
                            appoEndHourIndex = Math.Max((int)(appointment.End.Date.AddDays(1).AddMinutes(-1) - start).TotalHours, 0);
                            
                            appoStartX = GetXForTimeAbsolute(appointment.Start.Date);
                            appoEndX = GetXForTimeAbsolute(appointment.End.Date.AddDays(1).AddMinutes(-1));
                        }

                        System.Drawing.Rectangle rect = new Rectangle(appoStartX, y, appoEndX - appoStartX, userLineHeight);
                        appoView.rect = rect;

                        // Appointments marked Free do not block hours but are still stored and
                        // drawn.
                        if (appointment.Busy != Appointment.BusyStatus.Free)
                            userView.AddBusyHours(appoStartHourIndex, appoEndHourIndex);

                        // OrderedDictionary.Add throws on a repeated key; the catch below would
                        // log it and stop the rebuild.
                        userView.appoViews.Add(appointment.ItemId, appoView);
                    }

                    // Insertion order is row order; Paint and GetUserViewForPoint access rows by
                    // index.
                    userViews.Add(user.ItemId, userView);
                    userIndex++;
                }

                // Scroll ranges depend on the user count and the date range, so they are set
                // before hour types are computed and the control repaints.
                ResizeScrollBars();

                CalcHourTypes();

                Invalidate();
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }

        /// <summary>
        /// Docks the scroll bars to the right and bottom edges and sets their ranges; it also runs
        /// on every size change.
        /// </summary>
        private void ResizeScrollBars()
        {
            if (userViews == null)
                return;

            // Resize the scrollbars
            vScrollBar1.Left = this.Width - vScrollBar1.Width;
            hScrollBar1.Top = this.Height - hScrollBar1.Height;

            // Set the spec for the scroll bars
            vScrollBar1.Maximum = userViews.Count;
            // Rows that fit plus one: a height of 230 with rows of 23 gives 11. A standard scroll
            // bar lets Value reach Maximum minus LargeChange plus 1 by user input.
            vScrollBar1.LargeChange = vScrollBar1.Height / userLineHeight + 1;
            // Hours from start to the last second of end's day.
            hScrollBar1.Maximum = (int)((end.AddDays(1).AddSeconds(-1) - start).TotalHours);
            // Columns that fit plus one partial column.
            hScrollBar1.LargeChange = hScrollBar1.Width / hourColWidth + 1;
        }



        /// <summary>
        /// Maps a time to X in unscrolled content coordinates at minute resolution; times before
        /// start give X left of timeLineLeft.
        /// </summary>
        private int GetXForTimeAbsolute(DateTime dateTime)
        {
            int x = timeLineLeft;
            int startMinute = (int)((dateTime - start).TotalMinutes);
            x += (int)(startMinute * ((double)hourColWidth / 60.0));
            return x;
        }

        /// <summary>
        /// Returns the hour under a header point if it is a valid start hour, else
        /// DateTime.MinValue. hourIndex is written only after both position checks pass, so callers
        /// otherwise keep their initial value.
        /// </summary>
        private DateTime GetValidStartHourForPoint(Point point, ref int hourIndex)
        {
            try
            {
                if (point.X < hScrollBar1.Left)
                    return DateTime.MinValue;

                // Only the header strip counts; points in the user rows are rejected.
                if (point.Y > userListTop)
                    return DateTime.MinValue;

                // Adds the scrolled-out columns: with Left 150, hourColWidth 20 and scroll value
                // 5, X 195 gives 45 + 100 = 145, hour index 7.
                int xInTimeLine = point.X - hScrollBar1.Left + hScrollBar1.Value * hourColWidth;
                hourIndex = xInTimeLine / (hourColWidth);

                // An index past the array throws, and the catch logs it and returns MinValue.
                if (validStartHours[hourIndex])
                    return start.AddHours(hourIndex);

                return DateTime.MinValue;
            }
            catch (Exception e)
            {
                Debug.WriteLogLine(e);
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Returns the user row under a point, accounting for vertical scroll, or null outside the
        /// rows.
        /// </summary>
        private UserTLView GetUserViewForPoint(Point p)
        {
            if (userViews == null)
                return null;

            if (p.X > hScrollBar1.Right)
                return null;

            if (p.Y < userListTop || p.Y > vScrollBar1.Bottom)
                return null;

            // With userListTop 40, row height 23 and scroll value 2, Y 75 gives 35 + 46 = 81, row
            // index 3.
            int yOnControl = (p.Y - userListTop) + vScrollBar1.Value * userLineHeight;
            int userIndex = yOnControl / userLineHeight;

            if (userIndex < userViews.Count)
                return (UserTLView)userViews[userIndex];

            return null;
        }

        /// <summary>
        /// Shifts the point into unscrolled coordinates instead of shifting every rectangle, and
        /// returns the first match in insertion order.
        /// </summary>
        private AppointmentTLView GetAppointmentView(UserTLView userView, Point point)
        {
            Point p = point;
            p.Offset(hScrollBar1.Value * hourColWidth, vScrollBar1.Value * userLineHeight);
            foreach (AppointmentTLView appoView in userView.appoViews.Values)
            {
                if (appoView.rect.Contains(p))
                    return appoView;
            }
            return null;
        }



        /// <summary>
        /// Paints three clipped regions in order: names and check boxes on the left, the header
        /// with dates, hours, free/busy bar and plus signs, then the rows with day separators and
        /// appointment bars.
        /// </summary>
        private void TimeLine_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                if (userViews == null)
                    return;

                // If the range shrank below the scroll position, the value is pulled back and data
                // rebuilt; UpdateData invalidates, so this pass draws nothing more.
                if (hScrollBar1.Value > TotalHours)
                {
                    hScrollBar1.Value = TotalHours - 1;
                    UpdateData();
                    return;
                }

                // Draws the appointments for each user per line
                Graphics g = e.Graphics;
                g.TextRenderingHint = Controller.ConfigLocal.textRenderingHint;



                // Draw User line for each user per line - first the invariant part
                int y = userListTop;
                // Left column, as wide as the space before hScrollBar1 and as tall as vScrollBar1.
                Rectangle rectUser = new Rectangle(0, userListTop, hScrollBar1.Left - 1, vScrollBar1.Height);

                g.SetClip(rectUser);

                int yIndex = 0;
                // Starts at the first visible row; rows past the bottom are cut off by the clip.
                for (int i = vScrollBar1.Value; i < userViews.Count; i++)
                {
                    UserTLView userView = (UserTLView)userViews[i];
                    User user = userView.user;

                    // Draws the user's name
                    Rectangle rectCell = new Rectangle(rectUser.Left, userListTop + yIndex * userLineHeight, timeLineLeft, userLineHeight);
                    LinearGradientBrush gb = new LinearGradientBrush(rectCell, Gartarel.Configuration.ConfigurationLocal.ColorTable.Bar.PopupToolbarBackground.Start,
                                                                Gartarel.Configuration.ConfigurationLocal.ColorTable.Bar.PopupToolbarBackground.End, 90f, false);
                    g.FillRectangle(gb, rectCell);
                    g.DrawRectangle(Pens.Black, rectCell.Left, rectCell.Top, rectCell.Width - 1, rectCell.Height);

                    // y still equals userListTop here, so this centres the text in its row.
                    int yText = y + yIndex * userLineHeight + userLineHeight / 2 - Font.Height / 2;

                    // Names begin at x 20, right of the check box; TimeLine_MouseUp treats clicks
                    // left of x 20 as check box clicks.
                    g.DrawString(user.RealName, Font, Brushes.Black, 20, yText);

                    // Draws the checkbox for each user
                    if (userView.checkedForChecking)
                        ControlPaint.DrawCheckBox(g, new Rectangle(4, yText, Font.Height, Font.Height), ButtonState.Checked);
                    else
                        ControlPaint.DrawCheckBox(g, new Rectangle(4, yText, Font.Height, Font.Height), ButtonState.Normal);

                    yIndex++;
                }
                g.ResetClip();



                // Draw TimeLine - first the invariant part
                Rectangle rectTimeLine = new Rectangle(hScrollBar1.Left, 0, hScrollBar1.Width, vScrollBar1.Top);
                g.SetClip(rectTimeLine);

                // Glass themes get a flat fill, others a vertical gradient; both finish with a
                // bottom and a right border line.
                if (Controller.ConfigLocal.currentTheme.StartsWith("Glass"))
                {
                    g.FillRectangle(new SolidBrush(Gartarel.Configuration.ConfigurationLocal.ColorTable.CheckBoxItem.Default.CheckBackground.End), rectTimeLine);
                    g.DrawLine(Pens.Black, rectTimeLine.Left, rectTimeLine.Bottom - 1, rectTimeLine.Right - 1, rectTimeLine.Bottom - 1);
                    g.DrawLine(Pens.Black, rectTimeLine.Right - 1, rectTimeLine.Bottom - 1, rectTimeLine.Right - 1, rectTimeLine.Top);
                }
                else
                {
                    LinearGradientBrush lgb = new LinearGradientBrush(rectTimeLine, Gartarel.Configuration.ConfigurationLocal.ColorTable.Form.Active.CaptionTopBackground.Start,
                                                                Gartarel.Configuration.ConfigurationLocal.ColorTable.Form.Active.CaptionTopBackground.End, 90f, false);
                    g.FillRectangle(lgb, rectTimeLine);
                    lgb.Dispose();

                    g.DrawLine(Pens.Black, rectTimeLine.Left, rectTimeLine.Bottom - 1, rectTimeLine.Right - 1, rectTimeLine.Bottom - 1);
                    g.DrawLine(Pens.Black, rectTimeLine.Right - 1, rectTimeLine.Bottom - 1, rectTimeLine.Right - 1, rectTimeLine.Top);
                }


                // Starts at the first visible hour; hourIndex stays equal to the hourTypes index
                // of the current column.
                DateTime showDate = this.start.AddHours(hScrollBar1.Value);
                DateTime lastDate = DateTime.MinValue;
                int hourIndex = hScrollBar1.Value;
                int column = 0;
                // Header rows: date text at y 1, hour numbers below it, the bar from yPlus down to
                // timeLineHeight, and the plus sign placed over the bar.
                int yTiadd = 1;
                int yHAdd = yTiadd + Font.Height + 1;
                int yPlus = yHAdd + Font.Height + 1;
                int yPlusText = yPlus - Font.Height / 2 + 4;

                // Columns that fit in the bar plus one partial column at the right.
                int totalHours = hScrollBar1.Width / hourColWidth + 1;
                DateTime lastShownDate = showDate.AddHours(totalHours);

                while (showDate < lastShownDate)
                {
                    int columnStart = timeLineLeft + column * hourColWidth;
                    // The first column and the first column of each new day get a date label and a
                    // faint separator.
                    if (lastDate.Date != showDate.Date)
                    {
                        // Draw new Date
                        string dayInMonthString = showDate.ToString("ddd dd.MM.", Controller.ConfigLocal.CurrentCulture);
                        g.DrawString(dayInMonthString, Font, Brushes.Black, columnStart, yTiadd);
                        g.DrawLine(Pens.WhiteSmoke, columnStart - 1, rectTimeLine.Top, columnStart - 1, rectTimeLine.Bottom - 2);

                        lastDate = showDate;
                    }

                    int hourOfDay = showDate.Hour;
                    // 12-hour display maps 13 to 23 onto 1 to 11 and 0 onto 12, while 12 stays 12.
                    if (!Controller.ConfigLocal.CultureIs24)
                    {
                        if (hourOfDay > 12)
                            hourOfDay -= 12;
                        else if (hourOfDay == 0)
                            hourOfDay = 12;
                    }

                    // Draws the the hour numer
                    if (hotPlusHour > -1 && (hourIndex == hotPlusHour || hourIndex < (hotPlusHour + (int)numericUpDownHours.Value) && hourIndex >= hotPlusHour))
                    {
                        // Bold marks the proposed interval: with the hot hour at 5 and
                        // numericUpDownHours 3, hours 5, 6 and 7 are bold.
                        Font fontBold = new Font(Font, FontStyle.Bold);
                        g.DrawString("" + hourOfDay, fontBold, Brushes.Black, columnStart, yHAdd);
                    }
                    else
                        g.DrawString("" + hourOfDay, Font, Brushes.Black, columnStart, yHAdd);

                    // Free time areas
                    if (hourTypes != null && hourTypes.Length > hourIndex)
                    {
                        // The bar fills the header below yPlus; flat fills are one pixel shorter
                        // so the bottom border line stays visible.
                        int height = timeLineHeight - yPlus;
                        if (hourTypes[hourIndex] == HourType.busy)
                        {
                            if (Controller.ConfigLocal.currentTheme.StartsWith("Glass"))
                                Gartarel.Components.ComponentTools.PaintHorizontalGlasBarBrightBase(Color.LightCoral, g, new Rectangle(columnStart, yPlus, hourColWidth, height));
                            else
                                g.FillRectangle(new SolidBrush(Color.FromArgb(195, 4, 4)), columnStart, yPlus, hourColWidth, height - 1);
                        }
                        else if (hourTypes[hourIndex] == HourType.freeButTooShort)
                        {
                            if (Controller.ConfigLocal.currentTheme.StartsWith("Glass"))
                                Gartarel.Components.ComponentTools.PaintHorizontalGlasBarBrightBase(Color.WhiteSmoke, g, new Rectangle(columnStart, yPlus, hourColWidth, height));
                            else
                                g.FillRectangle(Brushes.WhiteSmoke, columnStart, yPlus, hourColWidth, height - 1);
                        }
                        else if (hourTypes[hourIndex] == HourType.freePartOfBlock)
                        {
                            if (Controller.ConfigLocal.currentTheme.StartsWith("Glass"))
                                Gartarel.Components.ComponentTools.PaintHorizontalGlasBarBrightBase(Color.LightGreen, g, new Rectangle(columnStart, yPlus, hourColWidth, height));
                            else
                                g.FillRectangle(new SolidBrush(Color.FromArgb(91, 176, 0)), columnStart, yPlus, hourColWidth, height - 1);
                        }
                    }

                    // A plus sign appears only where a long enough free block can start, bold for
                    // the hour under the mouse.
                    if (hourIndex >= 0 && hourIndex < validStartHours.Length)
                    {
                        // Plus sign on the start column for each hour
                        if (validStartHours[hourIndex])
                        {
                            if (hourIndex == hotPlusHour)
                            {
                                Font fontBold = new Font(Font, FontStyle.Bold);
                                g.DrawString("+", fontBold, Brushes.Black, columnStart, yPlusText);
                            }
                            else
                                g.DrawString("+", Font, Brushes.Black, columnStart, yPlusText);
                        }
                    }


                    showDate = showDate.AddHours(1);
                    hourIndex++;
                    column++;
                }
                g.ResetClip();




                // Draw appointments for each user per line
                Rectangle rectAppos = new Rectangle(hScrollBar1.Left, vScrollBar1.Top, hScrollBar1.Width, vScrollBar1.Height);
                // Third region: the rows area right of the names and below the header.
                g.SetClip(rectAppos);

                // Outer border
                g.DrawRectangle(Pens.Gray, rectAppos);

                yIndex = 0;
                // One light separator at the bottom edge of each visible row.
                for (int i = vScrollBar1.Value; i < userViews.Count; i++)
                {
                    // Horizontal separating lines
                    g.DrawLine(Pens.LightGray, timeLineLeft, y + (yIndex + 1) * userLineHeight, hScrollBar1.Right, y + (yIndex + 1) * userLineHeight);

                    yIndex++;
                }

                // Draw "Date Turn"-Line for each hours of type User
                showDate = start.AddHours(hScrollBar1.Value);
                lastDate = DateTime.MinValue;
                hourIndex = hScrollBar1.Value;
                column = 0;

                while (showDate < lastShownDate)
                {
                    int columnStart = timeLineLeft + column * hourColWidth;

                    if (lastDate.Date != showDate.Date)
                    {
                        g.DrawLine(Pens.Black, columnStart - 1, rectAppos.Top + 2, columnStart - 1, rectAppos.Bottom - 2);
                        lastDate = showDate;
                    }

                    showDate = showDate.AddHours(1);
                    hourIndex++;
                    column++;
                }

                // Draw the appointments
                foreach (UserTLView userView in userViews.Values)
                {
                    // Draw each appointment view
                    foreach (AppointmentTLView appoView in userView.appoViews.Values)
                    {
                        // Adjust at the screen scrolling offsets
                        Rectangle rectAppo = appoView.rect;
                        // Moves the stored content rectangle into view coordinates.
                        rectAppo.Offset(-hScrollBar1.Value * hourColWidth, -vScrollBar1.Value * userLineHeight);

                        // Perform an intersection with the appointment rect and the visisble control rect
                        if (rectAppo.IntersectsWith(rectAppos))
                        {
                            // Get the intersection rect and inflate it in order to put unfilled empty cells round if
                            Rectangle paintRect = rectAppo;
                            // One extra pixel on each side so a border drawn on the bar's edge is
                            // not clipped away.
                            paintRect.Inflate(1, 1);

                            // Composite the main clipping area with the intersection area to spare marginla area
                            g.SetClip(rectAppos, CombineMode.Intersect);
                            g.SetClip(paintRect, CombineMode.Intersect);

                            // Paint the appointment
                            appoView.PaintAppointment(g, this, rectAppo);

                            g.ResetClip();
                        }

                    }
                }
                g.ResetClip();
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }



        private void TimeLine_Load(object sender, EventArgs e)
        {
            // Geometry must exist before UpdateData, which otherwise returns at once.
            SetDefaultValues();
            AdaptToConfig();
            UpdateData();
        }
        
        private void vScrollBar1_ValueChanged(object sender, EventArgs e)
        {
            // Scroll offsets are applied only at paint time, so a repaint is all that is needed.
            this.Invalidate();
        }
        
        private void hScrollBar1_ValueChanged(object sender, EventArgs e)
        {
            Invalidate();
        }
        
        private void TimeLine_SizeChanged(object sender, EventArgs e)
        {
            // Only scroll bar positions and ranges change; hour types and rectangles stay valid.
            ResizeScrollBars();
        }


        /// <summary>
        /// First updates the hot start hour and repaints if it changed; only when it is unchanged
        /// does it look for an appointment under the pointer and manage its tooltip.
        /// </summary>
        private void TimeLine_MouseMove(object sender, MouseEventArgs e)
        {
            int hoursearchIndex = -1;
            DateTime hoursearchHour = GetValidStartHourForPoint(e.Location, ref hoursearchIndex);

            // Outside the header the index stays -1, which equals an unset hot hour, so control
            // reaches the tooltip code; over a header hour that is not a valid start the hot hour
            // becomes -1.
            if (hotPlusHour != hoursearchIndex)
            {
                if (hoursearchHour != DateTime.MinValue)
                    hotPlusHour = hoursearchIndex;
                else
                    hotPlusHour = -1;

                Refresh();
                return;
            }


            UserTLView userView = GetUserViewForPoint(e.Location);
            if (userView != null)
            {
                AppointmentTLView foundAppointment = GetAppointmentView(userView, e.Location);
                // Moving off every appointment within a row, or having popups disabled, hides and
                // clears the tooltip.
                if (foundAppointment != null && Controller.ConfigLocal.infoTextPopups)
                {
                    // The tooltip is built only if the acting user may read this user's data.
                    if (userView != null && userView.user.MayUserRead(Controller.ApplicationSession.ActingUser))
                    {
                        string headerText = "<font size=\"+2\">" + foundAppointment.appo.SubjectResolved(Controller.ApplicationSession.ActingUser, Model.Instance) + "</font>";
                        string bodyWithoutHeader = foundAppointment.appo.InfoText(Controller.ApplicationSession.ActingUser, Model.Instance);

                        SuperTooltipInfo sti = toolTip.GetSuperTooltip(this);
                        string prevHeader = sti != null ? sti.HeaderText : null;
                        string prevBodyWithoutHeader = sti != null ? sti.BodyText : null;

                        // Rebuilt only when the text differs, so small moves over the same
                        // appointment do not reset the tooltip.
                        if (prevHeader != headerText || prevBodyWithoutHeader != bodyWithoutHeader)
                        {
                            SuperTooltipInfo superTooltip = new SuperTooltipInfo();
                            superTooltip.HeaderText = headerText;
                            superTooltip.BodyText = bodyWithoutHeader;

                            Category cat = Model.Instance.GetAppointmentCategoryForId(foundAppointment.appo.CategoryId);
                            if (cat != null)
                            {
                                if (cat.Image != null)
                                {
                                    // The category image is scaled to a 16 by 16 footer icon.
                                    Bitmap b16x16 = new Bitmap(cat.Image, new Size(16, 16));
                                    superTooltip.FooterImage = b16x16;
                                }
                                superTooltip.FooterText = cat.Name;
                            }

                            toolTip.SetSuperTooltip(this, superTooltip);

                            // Only show if there is body information.
                            // The header information is displayed in most cases with the Subject anyway.
                            if (!string.IsNullOrEmpty(bodyWithoutHeader))
                                toolTip.ShowTooltip(this);
                        }
                    }
                }
                else
                {
                    toolTip.HideTooltip();
                    toolTip.SetSuperTooltip(this, null);
                }
            }
        }



        private void numericUpDownHours_ValueChanged(object sender, EventArgs e)
        {
            // Changing the required length changes blocks but not busy hours, so only
            // CalcHourTypes reruns.
            CalcHourTypes();

            Invalidate();
        }

        /// <summary>
        /// Merges busy hours of checked users into one array, then marks free runs at least
        /// numericUpDownHours long and the hours where such a run can begin.
        /// </summary>
        private void CalcHourTypes()
        {
            try
            {
                int maxHoursIndex = TotalHours;

                hourTypes = new HourType[maxHoursIndex];
                validStartHours = new bool[maxHoursIndex];

                // reset and fill for checked users
                for (int i = 0; i < maxHoursIndex; i++)
                {
                    hourTypes[i] = HourType.freeButTooShort;
                    validStartHours[i] = false;
                }

                // An hour is busy if any checked user is busy then; with nobody checked every hour
                // stays free and the whole range forms one block.
                foreach (UserTLView userView in userViews.Values)
                {
                    if (userView.checkedForChecking) // filter users with check
                    {
                        for (int i = 0; i < maxHoursIndex; i++)
                        {
                            if (!userView.hours[i])
                                hourTypes[i] = HourType.busy;
                        }
                    }
                }

                // Required length in hours, 1 to 99 as set on the control.
                int startIntervalSize = (int)numericUpDownHours.Value;

                // search for intervals with the required size
                for (int i = 0; i < maxHoursIndex; i++)
                {
                    if (hourTypes[i] == HourType.freeButTooShort)
                    {
                        int intervalSearchCounter = 0;
                        // Counts free hours from i up to the next busy hour or the end of the
                        // range.
                        for (int j = i; j < maxHoursIndex; j++)
                        {
                            if (hourTypes[j] == HourType.freeButTooShort)
                                intervalSearchCounter++;
                            else if (hourTypes[j] == HourType.busy)
                                break;

                        }

                        // With a required length of 2 and types free, free, free, busy, free from
                        // index 0, the count at 0 is 3: indices 0 to 2 become freePartOfBlock and
                        // 0 and 1 valid starts. i jumps to 3 and the loop step to 4, passing the
                        // busy index; the run of 1 at 4 stays freeButTooShort.
                        if (intervalSearchCounter >= startIntervalSize)
                        {
                            // valid block -> valid start hours

                            for (int k = i; k < i + intervalSearchCounter; k++)
                            {
                                hourTypes[k] = HourType.freePartOfBlock;
                            }

                            // Number of starts where the block still fits: a run of 3 with a
                            // requirement of 2 gives 2 starts.
                            int endIntervalIndex = intervalSearchCounter - startIntervalSize + 1;
                            for (int k = i; k < i + endIntervalIndex; k++)
                            {
                                validStartHours[k] = true;
                            }

                            // For performance
                            i += intervalSearchCounter;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLogLine(ex);
            }
        }



        /// <summary>
        /// Hours from midnight of start to the end of end's day: start on day 1 at 10:00 and end on
        /// day 3 give 71.99 hours, truncated to 71, plus 1 makes 72.
        /// </summary>
        public int TotalHours
        {
            get
            {
                return (1 + (int)(end.Date.AddDays(1).AddSeconds(-1) - start.Date).TotalHours);
            }
        }

        private void hScrollBar2_Scroll(object sender, ScrollEventArgs e)
        {
            // Zoom value 10 to 50 divided by 10 scales the minimum width: value 25 with a minimum
            // of 20 gives 50 pixels; rectangles are stored in pixels, so the data is rebuilt.
            hourColWidth = (int)((double)hScrollBarZoom.Value / 10.0 * minHourColWidth);
            UpdateData();
        }

        /// <summary>
        /// Two independent actions: a click on a valid start hour reports an interval, and a click
        /// left of x 20 in a row toggles that user's check.
        /// </summary>
        private void TimeLine_MouseUp(object sender, MouseEventArgs e)
        {
            int hoursearchIndex = -1;
            DateTime hoursearchHour = GetValidStartHourForPoint(e.Location, ref hoursearchIndex);
            if (hoursearchHour != DateTime.MinValue && hotHourClickedDelegate != null)
            {
                List<User> participants = new List<User>();
                foreach (UserTLView checkedView in userViews.Values)
                {
                    if (checkedView.checkedForChecking)
                        participants.Add(checkedView.user);
                }

                // The interval runs from the clicked hour for numericUpDownHours hours, with the
                // checked users as participants.
                hotHourClickedDelegate(hoursearchHour, hoursearchHour.AddHours((double)numericUpDownHours.Value), participants);
            }

            // User line selection checkbox changed?
            if (e.Location.X < 20)
            {
                // The check box is drawn from x 4 and names start at x 20, so this column covers
                // the box.
                UserTLView userView = GetUserViewForPoint(e.Location);
                if (userView != null)
                {
                    // Toggle check
                    if (userView.checkedForChecking)
                    {
                        userView.checkedForChecking = false;
                        if (checkedUserIds.Contains(userView.user.ItemId))
                            checkedUserIds.Remove(userView.user.ItemId);
                    }
                    else
                    {
                        userView.checkedForChecking = true;
                        if (!checkedUserIds.Contains(userView.user.ItemId))
                            checkedUserIds.Add(userView.user.ItemId);
                    }
                    
                    // A full rebuild lets the new views pick up the changed check state and
                    // recomputes the hour types for the new set of users.
                    UpdateData();
                }
            }
        }
        
    }
}
