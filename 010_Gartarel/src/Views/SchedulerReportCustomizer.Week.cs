/*
 * Builds the weekly scheduler printout from the week settings on the form, in one of two layouts.
 * CreateWeekViewHorizontal builds a day-view report with a time ruler, date headers, resource
 * headers and hourly time cells. CreateWeekViewVertical builds a week-view report with full-week
 * cells under resource headers. Both methods replace the shared rpt field, take paper, margins and
 * date range from the form, and read the scheduler's data through a print adapter over
 * m_Scheduler. Both hook the same handlers: one limits printed resources to those listed on the
 * form, one sets appointment display, one paints free cells, and one rewrites the interval
 * caption.
 */
#region

using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using BLL;
using BLL.Trace;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Reporting;
using Gartarel.Resources;

#endregion

namespace Gartarel.Views
{
    public partial class SchedulerReportCustomizer : XtraForm
    {
        private void CreateWeekViewHorizontal()
        {
            // The per-page resource count from the spin editor becomes VisibleResourceCount
            // further down.
            int viewCount = Convert.ToInt32(WEEK_RES_PER_PAGE.Value);
            bool scrollTime = false;
            // Any arrangement index other than 0 sets scrollTime. That flag later decides whether
            // the visible hours and weekdays come from the form or cover the whole day and week.
            if (RG_ARRANGEDAYS.SelectedIndex == 0)
            {
                scrollTime = false;
            }
            else
            {
                scrollTime = true;
            }

            //page format
            bool landscape = false;
            // Any orientation index other than 0 means landscape.
            if (WEEKPAPER_AUSRICHTUNG.SelectedIndex != 0) landscape = true;

            rpt = new XtraSchedulerReport();
            rpt.Bands.Add(new DevExpress.XtraReports.UI.DetailBand());
            rpt.Landscape = landscape;
            // The selected list item is unboxed straight to PaperKind, so the list must hold
            // PaperKind values.
            rpt.PaperKind = (PaperKind)LIST_PAPERFORMAT_WEEK.SelectedItem;
            // Margins are set before any control is placed, because every position and size below
            // is computed from PageSize minus these margins.
            rpt.Margins.Bottom = ObjectFactory.DB2Net_Int(TXT_WEEKMARG_BOTTOM.Text);
            rpt.Margins.Top = ObjectFactory.DB2Net_Int(TXT_WEEKMARG_TOP.Text);
            rpt.Margins.Left = ObjectFactory.DB2Net_Int(TXT_WEEKMARG_LEFT.Text);
            rpt.Margins.Right = ObjectFactory.DB2Net_Int(TXT_WEEKMARG_RIGHT.Text);

            ReportDayView reportDayView = new ReportDayView();
            rpt.Views.Add(reportDayView);
            // Everything up to EndInit at the end of the method configures the view inside this
            // BeginInit bracket.
            reportDayView.BeginInit();

            rpt.SchedulerAdapter = new SchedulerControlPrintAdapter(m_Scheduler);
            // Start is set to midnight and end to 23:59:59, so both chosen days are fully printed.
            // A range from the 3rd to the 9th covers the 3rd at 00:00 through the 9th at 23:59:59,
            // whatever time parts the editors hold.
            rpt.SchedulerAdapter.TimeInterval.Start = new DateTime(DATESTART_WEEK.DateTime.Year, DATESTART_WEEK.DateTime.Month, DATESTART_WEEK.DateTime.Day, 0, 0, 0);
            rpt.SchedulerAdapter.TimeInterval.End = new DateTime(DATEEND_WEEK.DateTime.Year, DATEEND_WEEK.DateTime.Month, DATEEND_WEEK.DateTime.Day, 23, 59, 59);
            // The printed resources are chosen by SchedulerAdapter_ValidateResourcesWeek, not by
            // the scheduler's current selection.
            rpt.SchedulerAdapter.ValidateResources += new ResourcesValidationEventHandler(SchedulerAdapter_ValidateResourcesWeek);

            DayViewTimeCells dayCells = new DayViewTimeCells();
            DayViewTimeRuler ruler = new DayViewTimeRuler();
            HorizontalDateHeaders dateHeaders = new HorizontalDateHeaders();
            HorizontalWeek dateHeadersSecond = new HorizontalWeek();
            HorizontalResourceHeaders resourceHeaders = new HorizontalResourceHeaders();
            CalendarControl calendarControl = new CalendarControl();
            TimeIntervalInfo info = new TimeIntervalInfo();

            // The vertical layout attaches these same three handlers to its FullWeek control, so
            // any change here affects both layouts.
            dayCells.AppointmentViewInfoCustomizing += new AppointmentViewInfoCustomizingEventHandler(WEEK_dayCells_AppointmentViewInfoCustomizing);
            dayCells.InitAppointmentImages += new AppointmentImagesEventHandler(InitAppointmentImages);
            dayCells.CustomDrawTimeCell += new CustomDrawObjectEventHandler(weekCells_CustomDrawTimeCell);

            // This returns the detail band added just after the report was created; all report
            // controls live in that band.
            DevExpress.XtraReports.UI.XRControl band = rpt.Bands.GetBandByType(typeof(DevExpress.XtraReports.UI.DetailBand));

            band.Controls.Add(dayCells);
            band.Controls.Add(ruler);
            band.Controls.Add(dateHeadersSecond);
            band.Controls.Add(calendarControl);
            band.Controls.Add(info);
            band.Controls.Add(dateHeaders);
            band.Controls.Add(resourceHeaders);

            //setting positions and sizes

            info.Location = new Point(15, 0);

            // The calendar is right-aligned. Its X is the printable width minus its own width
            // minus a gap of 50, at the top of the band.
            calendarControl.Location = new Point(rpt.PageSize.Width - rpt.Margins.Right - rpt.Margins.Left - calendarControl.Width - 50, 0);

            ruler.Location = new Point(0, calendarControl.Height);

            dateHeaders.Location = new Point(ruler.Width, calendarControl.Height);
            resourceHeaders.Location = new Point(ruler.Width, calendarControl.Height + dateHeaders.Height);

            // Cells start below the calendar and two header rows of dateHeaders height: the date
            // row, plus the row shared by the resource headers and the weekday band.
            dayCells.Location = new Point(ruler.Width, dateHeaders.Height + calendarControl.Height + dateHeaders.Height);

            // The weekday band takes the same Y as resourceHeaders, so the two overlap in the
            // second header row.
            dateHeadersSecond.Location = new Point(ruler.Width, dateHeaders.Height + calendarControl.Height);

            // The font sizes are cast to int, so a fractional size such as 8.5 prints as 8.
            reportDayView.Appearance.Appointment.Font = new Font(FONTAPPT_WEEK.Text, (int)SIZEAPPT_WEEK.Value);
            reportDayView.Appearance.TimeRuler.Font = new Font(FONTDATE_WEEK.Text, (int)SIZEDATE_WEEK.Value);

            reportDayView.VisibleResourceCount = viewCount;

            // Only the first character of the layout value counts. A value starting with "1" shows
            // seven days in one row. Anything else spreads the seven days over two columns in
            // ascending order.
            if (LAYOUT_WEEK.EditValue.ToString().StartsWith("1"))
            {
                reportDayView.VisibleDayCount = 7;
            }
            else
            {
                reportDayView.VisibleDayCount = 7;
                reportDayView.VisibleDayColumnCount = 2;
                reportDayView.ColumnArrangement = ColumnArrangementMode.Ascending;
            }
            // The interval caption is rewritten by info_CustomizeText, which reads the same layout
            // value and date editors.
            info.CustomizeText += new TextCustomizingEventHandler(info_CustomizeText);

            // parse to report
            ruler.TimeCells = dayCells;
            // Ruler, cells, calendar and info control must all point to the same view and cells,
            // or they would print different intervals and scales.
            ruler.View = reportDayView;
            dayCells.View = reportDayView;

            calendarControl.View = reportDayView;
            calendarControl.TimeCells = dayCells;
            info.TimeCells = dayCells;

            resourceHeaders.View = reportDayView;
            dateHeaders.View = reportDayView;

            // The header chain decides nesting. Grouped by resource, each resource header carries
            // the date headers and the cells follow the dates. Grouped by date, the order is
            // reversed. With any other text, no chain is set and the view is ungrouped.
            if (GROUPBY_WEEK.Text == Strings.SCR_GROUPTYPE_RESOURCE)
            {
                dateHeaders.HorizontalHeaders = resourceHeaders;
                dayCells.HorizontalHeaders = dateHeaders;
                reportDayView.GroupType = SchedulerGroupType.Resource;
            }
            else if (GROUPBY_WEEK.Text == Strings.SCR_GROUPTYPE_DATE)
            {
                resourceHeaders.HorizontalHeaders = dateHeaders;
                dayCells.HorizontalHeaders = resourceHeaders;
                reportDayView.GroupType = SchedulerGroupType.Date;
            }
            else
            {
                reportDayView.GroupType = SchedulerGroupType.None;
            }

            dayCells.ExtraCells.Visible = CHECK_SHOW_XTRA_CELLS_WEEK.Checked;

            if (scrollTime)
            {

                // Weekends are hidden only in this branch; the other branch always shows every
                // weekday.
                if (CHECK_WEEK_NO_WEEKEND.Checked)
                {
                    dateHeadersSecond.VisibleWeekDays = WeekDays.WorkDays;
                }
                else
                {
                    dateHeadersSecond.VisibleWeekDays = WeekDays.EveryDay;
                }

                // Only the hour is taken from the time editors, so a range of 07:30 to 18:45
                // prints 07:00 to 18:00.
                ruler.TimeCells.VisibleTime.Start = new TimeSpan(FROM_WEEK.Time.Hour, 0, 0);
                ruler.TimeCells.VisibleTime.End = new TimeSpan(TO_WEEK.Time.Hour, 0, 0);
            }
            else
            {
                // Without scrollTime the whole 24 hours of every weekday are shown, whatever the
                // hour editors say.
                dateHeadersSecond.VisibleWeekDays = WeekDays.EveryDay;
                ruler.TimeCells.VisibleTime.Start = new TimeSpan(0, 0, 0);
                ruler.TimeCells.VisibleTime.End = new TimeSpan(24, 0, 0);
            }

            //setting dimensions
            ruler.Size = new Size(ruler.Width, rpt.PageSize.Height - rpt.Margins.Bottom - rpt.Margins.Top - calendarControl.Height - 1);
            // Width is the printable width minus the ruler and 2. On an 850-wide page with 100
            // margins on each side and a 60-wide ruler, that gives 588. Height is the printable
            // height minus two header rows, the calendar and 1.
            dayCells.Size = new Size(rpt.PageSize.Width - rpt.Margins.Left - rpt.Margins.Right - ruler.Width - 2, rpt.PageSize.Height - rpt.Margins.Bottom - rpt.Margins.Top - dateHeaders.Height - resourceHeaders.Height - calendarControl.Height - 1);
            dateHeaders.Size = new Size(dayCells.Width, dateHeaders.Size.Height);
            // The resource headers get the date headers' height, which keeps the offset used when
            // placing dayCells correct.
            resourceHeaders.Size = new Size(dayCells.Width, dateHeaders.Size.Height);

            // The ruler's top corner spans both header rows, minus 2.
            ruler.Corners.Top = dateHeaders.Height + resourceHeaders.Height - 2;
            // Each time cell covers one hour, which matches the whole-hour visible range set
            // above.
            dayCells.TimeScale = new TimeSpan(1, 0, 0);

            reportDayView.EndInit();
        }

        /// <summary>
        /// Both layouts use this handler. The start and end times appear only when the show-times
        /// box is checked. Any failure is rethrown as a plain Exception carrying the original's
        /// full text. The background colour is applied after the try block, so it is not wrapped.
        /// </summary>
        private void WEEK_dayCells_AppointmentViewInfoCustomizing(object sender, AppointmentViewInfoCustomizingEventArgs e)
        {
            try
            {
                e.ViewInfo.Options.ShowStartTime = CHECK_SHOW_TIMES_WEEK.Checked;
                e.ViewInfo.Options.ShowEndTime = CHECK_SHOW_TIMES_WEEK.Checked;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }

            CustomizeBackgroundColor(e);
        }

        /// <summary>
        /// Shared by both week layouts, like the day and month handlers: every free cell is printed
        /// white with black borders. The horizontal layout gives time cells, the vertical one the
        /// cells of its week.
        /// </summary>
        private void weekCells_CustomDrawTimeCell(object sender, CustomDrawObjectEventArgs e)
        {
            try
            {
                DevExpress.XtraScheduler.Drawing.TimeCell timeCell = e.ObjectInfo as DevExpress.XtraScheduler.Drawing.TimeCell;
                if (timeCell != null)
                {
                    timeCell.Appearance.BackColor = Color.White;
                    timeCell.Appearance.BorderColor = Color.Black;
                }
                // The object is tested against both cell types without an else. TimeCell matches
                // in the horizontal layout and SingleWeekCell in the vertical one.
                DevExpress.XtraScheduler.Drawing.SingleWeekCell weekCell = e.ObjectInfo as DevExpress.XtraScheduler.Drawing.SingleWeekCell;
                if (weekCell != null)
                {
                    weekCell.Appearance.BackColor = Color.White;
                    weekCell.Appearance.BorderColor = Color.Black;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        private void info_CustomizeText(object sender, TextCustomizingEventArgs e)
        {
            try
            {
                // The caption is rewritten only when e.Text parses as a date in the current
                // culture; otherwise the default text stays.
                TimeIntervalTextCustomizingEventArgs args = e as TimeIntervalTextCustomizingEventArgs;
                DateTime date;
                if (DateTime.TryParse(e.Text, out date))
                {
                    // Calculate end date
                    DateTime nextDate;
                    // For a layout starting with "1", the range always runs to the end-date
                    // editor.
                    if (LAYOUT_WEEK.EditValue.ToString().StartsWith("1"))
                    {
                        nextDate = DATEEND_WEEK.DateTime;
                    }
                    else
                    {
                        // In the two-column layout, the parsed date is compared exactly, time part
                        // included, with the start editor. On a match, the end shown is the end
                        // date minus 4 days, so an end of the 9th shows the 5th. Otherwise the end
                        // date itself is shown.
                        if (date != DATESTART_WEEK.DateTime)
                        {
                            nextDate = DATEEND_WEEK.DateTime;
                        }
                        else
                        {
                            nextDate = DATEEND_WEEK.DateTime.AddDays(-4);
                        }
                    }

                    // The month and weekday names follow the current culture. The first line
                    // breaks after the dash, and the second line repeats the range as weekday
                    // names.
                    args.Text = date.ToString("dd. MMMM yyyy") + " - " + "\r\n" + nextDate.ToString("dd. MMMM yyyy");
                    args.SecondLineText = date.ToString("dddd", CultureInfo.CurrentCulture) + " - " + nextDate.ToString("dddd", CultureInfo.CurrentCulture);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// This mirrors CreateWeekViewHorizontal but has no time ruler. A ReportWeekView drives a
        /// FullWeek control, and the resource headers span the full printable width.
        /// </summary>
        private void CreateWeekViewVertical()
        {
            int viewCount = Convert.ToInt32(WEEK_RES_PER_PAGE.Value);

            //page format
            bool landscape = false;
            if (WEEKPAPER_AUSRICHTUNG.SelectedIndex != 0) landscape = true;

            rpt = new XtraSchedulerReport();
            rpt.Bands.Add(new DevExpress.XtraReports.UI.DetailBand());
            rpt.Landscape = landscape;
            rpt.PaperKind = (PaperKind)LIST_PAPERFORMAT_WEEK.SelectedItem;
            rpt.Margins.Bottom = ObjectFactory.DB2Net_Int(TXT_WEEKMARG_BOTTOM.Text);
            rpt.Margins.Top = ObjectFactory.DB2Net_Int(TXT_WEEKMARG_TOP.Text);
            rpt.Margins.Left = ObjectFactory.DB2Net_Int(TXT_WEEKMARG_LEFT.Text);
            rpt.Margins.Right = ObjectFactory.DB2Net_Int(TXT_WEEKMARG_RIGHT.Text);

            ReportWeekView reportWeekView = new ReportWeekView();
            rpt.Views.Add(reportWeekView);
            reportWeekView.BeginInit();

            rpt.SchedulerAdapter = new SchedulerControlPrintAdapter(m_Scheduler);
            rpt.SchedulerAdapter.TimeInterval.Start = new DateTime(DATESTART_WEEK.DateTime.Year, DATESTART_WEEK.DateTime.Month, DATESTART_WEEK.DateTime.Day, 0, 0, 0);
            rpt.SchedulerAdapter.TimeInterval.End = new DateTime(DATEEND_WEEK.DateTime.Year, DATEEND_WEEK.DateTime.Month, DATEEND_WEEK.DateTime.Day, 23, 59, 59);
            rpt.SchedulerAdapter.ValidateResources += new ResourcesValidationEventHandler(SchedulerAdapter_ValidateResourcesWeek);

            HorizontalDateHeaders dateHeaders = new HorizontalDateHeaders();
            FullWeek weeks = new FullWeek();
            HorizontalResourceHeaders resourceHeaders = new HorizontalResourceHeaders();
            CalendarControl calendarControl = new CalendarControl();
            TimeIntervalInfo info = new TimeIntervalInfo();

            weeks.AppointmentViewInfoCustomizing += new AppointmentViewInfoCustomizingEventHandler(WEEK_dayCells_AppointmentViewInfoCustomizing);
            weeks.InitAppointmentImages += new AppointmentImagesEventHandler(InitAppointmentImages);
            weeks.CustomDrawTimeCell += new CustomDrawObjectEventHandler(weekCells_CustomDrawTimeCell);

            DevExpress.XtraReports.UI.XRControl band = rpt.Bands.GetBandByType(typeof(DevExpress.XtraReports.UI.DetailBand));

            band.Controls.Add(resourceHeaders);
            band.Controls.Add(weeks);
            band.Controls.Add(calendarControl);
            band.Controls.Add(info);

            //setting positions and sizes

            info.Location = new Point(15, 0);

            calendarControl.Location = new Point(rpt.PageSize.Width - rpt.Margins.Right - rpt.Margins.Left - calendarControl.Width - 50, 0);

            // Resource headers sit at the left edge directly under the calendar, and the week
            // cells start below them.
            resourceHeaders.Location = new Point(0, calendarControl.Height);

            weeks.Location = new Point(0, calendarControl.Height + resourceHeaders.Height);

            info.CustomizeText += new TextCustomizingEventHandler(info_CustomizeText);

            reportWeekView.Appearance.Appointment.Font = new Font(FONTAPPT_WEEK.Text, (int)SIZEAPPT_WEEK.Value);
            reportWeekView.Appearance.CellHeaderCaption.Font = new Font(FONTDATE_WEEK.Text, (int)SIZEDATE_WEEK.Value);
            // Day captions in the week cells are centred and use the date font settings.
            reportWeekView.Appearance.CellHeaderCaption.TextOptions.HAlignment = HorzAlignment.Center;

            reportWeekView.VisibleResourceCount = viewCount;

            // Only resource grouping is supported here, so choosing date grouping prints
            // ungrouped.
            if (GROUPBY_WEEK.Text == Strings.SCR_GROUPTYPE_RESOURCE)
            {
                reportWeekView.GroupType = SchedulerGroupType.Resource;
            }
            else
            {
                reportWeekView.GroupType = SchedulerGroupType.None;
            }

            // One week is printed in either case. Non-"1" layouts split its days into two
            // ascending columns.
            if (LAYOUT_WEEK.EditValue.ToString().StartsWith("1"))
            {
                reportWeekView.VisibleWeekCount = 1;
            }
            else
            {
                reportWeekView.VisibleWeekCount = 1;
                reportWeekView.VisibleWeekDayColumnCount = 2;
                reportWeekView.ColumnArrangement = ColumnArrangementMode.Ascending;
            }

            // parse to report
            weeks.View = reportWeekView;
            resourceHeaders.View = reportWeekView;
            // Linking the week control to the resource headers makes each resource's week print
            // under its own header.
            weeks.HorizontalHeaders = resourceHeaders;

            calendarControl.View = weeks.View;
            calendarControl.TimeCells = weeks;
            info.TimeCells = weeks;

            //setting dimensions
            resourceHeaders.Size = new Size(rpt.PageSize.Width - rpt.Margins.Left - rpt.Margins.Right - 1, resourceHeaders.Height);
            // Both controls are the printable width minus 1. The week cells fill the remaining
            // height under the calendar and the resource headers.
            weeks.Size = new Size(rpt.PageSize.Width - rpt.Margins.Left - rpt.Margins.Right - 1, rpt.PageSize.Height - rpt.Margins.Bottom - rpt.Margins.Top - resourceHeaders.Height - calendarControl.Height - 1);

            reportWeekView.EndInit();
        }

        /// <summary>
        /// The printed resources are rebuilt from LIST_USING_WEEK. For each list entry in order,
        /// every storage resource whose caption equals the entry's string form is added and made
        /// visible in the scheduler's storage. Two resources with the same caption are both added,
        /// and an entry listed twice adds its resources twice.
        /// </summary>
        private void SchedulerAdapter_ValidateResourcesWeek(object sender, ResourcesValidationEventArgs e)
        {
            try
            {
                int set_x = m_Scheduler.Storage.Resources.Count;

                ResourceBaseCollection myResources = new ResourceBaseCollection();

                for (int i = 0; i < LIST_USING_WEEK.Items.Count; i++)
                {
                    for (int j = 0; j < set_x; j++)
                    {
                        if (m_Scheduler.Storage.Resources[j].Caption == string.Concat(LIST_USING_WEEK.Items[i]))
                        {
                            myResources.Add(m_Scheduler.Storage.Resources[j]);
                            m_Scheduler.Storage.Resources[j].Visible = true;
                        }
                    }
                }

                // The adapter's list is replaced entirely, so if no caption matches, no resource
                // is printed.
                e.Resources.Clear();
                e.Resources.AddRange(myResources);
            }
            catch (Exception ex)
            {
                // Unlike the other handlers, this one logs the failure and does not rethrow. A
                // failure inside the loops leaves e.Resources as it arrived.
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.ERROR, "Error in creating weekly resource-collection!");
            }
        }
    }
}
