/*
 * Builds a DevExpress day-view scheduler report from the form's day settings and supplies the
 * event handlers that shape what it prints. CreateDayView sets paper and margins on a new
 * XtraSchedulerReport, stacks a time interval, calendar, header rows, time ruler and time cells in
 * a single detail band, and binds them all to one ReportDayView between BeginInit and EndInit.
 * While printing, SchedulerAdapter_ValidateResourcesDay picks the resources named in
 * LIST_USING_DAY. The appointment handlers turn start and end times on or off and set images and
 * background colours from each appointment's folders or categories. GetFolderApptItem maps a
 * scheduler appointment back to its FolderApptItem row for those handlers, and
 * GetAppointmentSource loads appointments for listed resources into the scheduler storage.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Reporting;
using DevExpress.XtraEditors.Controls;

using BLL;

using Gartarel.Resources;
using GartarelChatClient;

namespace Gartarel.Views
{
    public partial class SchedulerReportCustomizer : XtraForm
    {
        /// <summary>    
        /// Create Report for DayView
        /// </summary>      
        private void CreateDayView()
        {
            // Initialize report
            int columnCount = 1;
            // rpt is replaced on every call, and the layout code below reads its PageSize and
            // Margins, so paper and margins must be set before any control is positioned.
            rpt = new XtraSchedulerReport();
            rpt.Landscape = m_bDayLandscape;
            // The list must hold PaperKind values, because the selection is unboxed straight to
            // that enum; with no selection the cast throws.
            rpt.PaperKind = (System.Drawing.Printing.PaperKind)LIST_PAPERFORMAT_DAY.SelectedItem;
            rpt.Margins.Bottom = ObjectFactory.DB2Net_Int(TXT_DAYMARG_BOTTOM.Text);
            rpt.Margins.Top = ObjectFactory.DB2Net_Int(TXT_DAYMARG_TOP.Text);
            rpt.Margins.Left = ObjectFactory.DB2Net_Int(TXT_DAYMARG_LEFT.Text);
            rpt.Margins.Right = ObjectFactory.DB2Net_Int(TXT_DAYMARG_RIGHT.Text);

            // Only this one detail band is added; it is fetched back by type further down to
            // receive the controls.
            rpt.Bands.Add(new DevExpress.XtraReports.UI.DetailBand());

            // Create a day view. Specify the view's appearance.   
            ReportDayView dayView = new ReportDayView();
            rpt.Views.Add(dayView);
            // BeginInit holds the view's updates until the matching EndInit at the end of the
            // method, after grouping and bindings are complete.
            dayView.BeginInit();

            // Use SchedulerControl as a source of data for the report.
            rpt.SchedulerAdapter = new SchedulerControlPrintAdapter(m_Scheduler);

            // Specify the date interval for the report.              
            rpt.SchedulerAdapter.TimeInterval.Start = new DateTime(this.DATESTART_DAY.DateTime.Year,
            this.DATESTART_DAY.DateTime.Month, this.DATESTART_DAY.DateTime.Day, 0, 0, 1);
            // The start is taken at 00:00:01 of its day and the end at 23:59:59 of its day, so
            // choosing the same day in both editors prints that whole single day.
            rpt.SchedulerAdapter.TimeInterval.End = new DateTime(this.DATEEND_DAY.DateTime.Year,
            this.DATEEND_DAY.DateTime.Month, this.DATEEND_DAY.DateTime.Day, 23, 59, 59);

            // Select resources to display.
            rpt.SchedulerAdapter.ValidateResources += new ResourcesValidationEventHandler(SchedulerAdapter_ValidateResourcesDay);

            // Create the main report controls.
            DayViewTimeCells dayCells = new DayViewTimeCells();
            DayViewTimeRuler timeRuler = new DayViewTimeRuler();
            HorizontalDateHeaders dateHeaders = new HorizontalDateHeaders();
            HorizontalResourceHeaders resourceHeaders = new HorizontalResourceHeaders();
            CalendarControl calendar = new CalendarControl();
            TimeIntervalInfo timeInterval = new TimeIntervalInfo();

            // These handlers set time display and colours, add category images and paint empty
            // cells, all for every appointment or cell the report draws.
            dayCells.AppointmentViewInfoCustomizing += new AppointmentViewInfoCustomizingEventHandler(DAY_dayCells_AppointmentViewInfoCustomizing);
            dayCells.InitAppointmentImages += new AppointmentImagesEventHandler(InitAppointmentImages);
            dayCells.CustomDrawTimeCell += new CustomDrawObjectEventHandler(dayCells_CustomDrawTimeCell);

            DevExpress.XtraReports.UI.Band band = rpt.Bands.GetBandByType(typeof(DevExpress.XtraReports.UI.DetailBand));

            // Resource headers are placed on the band only when grouping is by resource or by
            // date; with no grouping they are still bound to the view but not laid out.
            band.Controls.Add(timeInterval);
            band.Controls.Add(calendar);
            if (GROUPBY_DAY.Text == Strings.SCR_GROUPTYPE_RESOURCE || GROUPBY_DAY.Text == Strings.SCR_GROUPTYPE_DATE)
            {
                band.Controls.Add(resourceHeaders);
                band.Controls.Add(dateHeaders);
            }
            else
            {
                band.Controls.Add(dateHeaders);
            }
            band.Controls.Add(timeRuler);
            band.Controls.Add(dayCells);

            // The calendar is right-aligned: x is page width minus both margins minus its width
            // minus 50, e.g. 850 − 100 − 100 − 200 − 50 = 400.
            timeInterval.Location = new Point(15, 0);
            calendar.Location = new Point(
                rpt.PageSize.Width -
                rpt.Margins.Right -
                rpt.Margins.Left -
                calendar.Width - 50, 0);
            if (GROUPBY_DAY.Text == Strings.SCR_GROUPTYPE_RESOURCE || GROUPBY_DAY.Text == Strings.SCR_GROUPTYPE_DATE)
            {
                // Everything below the calendar row starts at its height: the ruler at the left
                // edge, then the date headers, the resource headers under them, and the cells
                // under both rows.
                timeRuler.Location = new Point(0, calendar.Height);
                dateHeaders.Location = new Point(timeRuler.Width, calendar.Height);
                resourceHeaders.Location = new Point(timeRuler.Width, calendar.Height + dateHeaders.Height);
                dayCells.Location = new Point(timeRuler.Width, dateHeaders.Height + calendar.Height + resourceHeaders.Height);
            }
            else
            {
                // With a single header row the cells start right below the date headers.
                timeRuler.Location = new Point(0, calendar.Height);
                dateHeaders.Location = new Point(timeRuler.Width, calendar.Height);
                dayCells.Location = new Point(timeRuler.Width, dateHeaders.Height + calendar.Height);
            }

            // Specify appearance settings for the day view.

            dayView.Appearance.Appointment.Font = new System.Drawing.Font(FONTAPPT_DAY.Text, (int)SIZEAPPT_DAY.Value);
            // The time ruler takes the font chosen in the date font controls; the int casts drop
            // any fractional part of the chosen sizes.
            dayView.Appearance.TimeRuler.Font = new System.Drawing.Font(FONTDATE_DAY.Text, (int)SIZEDATE_DAY.Value);
            // columnCount is fixed at 1 above, so VisibleResourceCount is always 1 here.
            dayView.VisibleResourceCount = columnCount;

            // Bind different controls to the day view.
            dayCells.View = dayView;
            // All controls share one view, so they print the same days, resources and grouping.
            timeRuler.View = dayView;
            dateHeaders.View = dayView;
            resourceHeaders.View = dayView;
            calendar.View = dayView;


            // Headers are chained so the outer row drives the inner one: by resource, date headers
            // drive resource headers and the cells follow the resource row; by date the chain is
            // reversed.
            if (GROUPBY_DAY.Text == Strings.SCR_GROUPTYPE_RESOURCE)
            {
                resourceHeaders.HorizontalHeaders = dateHeaders;
                dayCells.HorizontalHeaders = resourceHeaders;
                dayView.GroupType = SchedulerGroupType.Resource;
            }
            else if (GROUPBY_DAY.Text == Strings.SCR_GROUPTYPE_DATE)
            {
                dateHeaders.HorizontalHeaders = resourceHeaders;
                dayCells.HorizontalHeaders = dateHeaders;
                dayView.GroupType = SchedulerGroupType.Date;
            }
            else
            {
                // Without grouping the cells follow the date headers directly.
                dayCells.HorizontalHeaders = dateHeaders;
                dayView.GroupType = SchedulerGroupType.None;
            }

            // Ruler, interval caption and calendar take their time range from the cells, which is
            // why VisibleTime is set through timeRuler.TimeCells below.
            timeRuler.TimeCells = dayCells;
            timeInterval.TimeCells = dayCells;
            calendar.TimeCells = dayCells;

            // Specify the day view's visible time interval.
            timeRuler.TimeCells.VisibleTime.Start = new TimeSpan(FROM_DAY.Time.Hour, 0, 0);
            // Only the hour of each editor is used, so 07:30 to 18:45 becomes 07:00 to 18:00.
            timeRuler.TimeCells.VisibleTime.End = new TimeSpan(TO_DAY.Time.Hour, 0, 0);

            if (GROUPBY_DAY.Text == Strings.SCR_GROUPTYPE_RESOURCE || GROUPBY_DAY.Text == Strings.SCR_GROUPTYPE_DATE)
            {
                // The cells fill the printable area left of the ruler and below the calendar and
                // both header rows; e.g. width 850 − 100 − 100 − 60 − 2 = 588.
                dayCells.Size = new Size(rpt.PageSize.Width
                    - rpt.Margins.Left
                    - rpt.Margins.Right
                    - timeRuler.Width - 2,
                    rpt.PageSize.Height
                    - rpt.Margins.Bottom
                    - rpt.Margins.Top
                    - dateHeaders.Height
                    - resourceHeaders.Height
                    - calendar.Height - 1);

                // The ruler starts beside the header rows, which its top corner covers, and spans
                // them and the cells, so it ends with the grid and its hour marks meet the rows.
                timeRuler.Size = new Size(timeRuler.Width,
                    rpt.PageSize.Height
                    - rpt.Margins.Bottom
                    - rpt.Margins.Top
                    - calendar.Height - 1);
                // Header rows get the cells' width so their columns line up with the cells
                // beneath.
                dateHeaders.Size = new Size(dayCells.Width,
                    dateHeaders.Size.Height);
                resourceHeaders.Size = new Size(dayCells.Width,
                    resourceHeaders.Size.Height);
            }
            else
            {
                // Same sizing as above, but only the date header row is subtracted from the
                // height.
                dayCells.Size = new Size(rpt.PageSize.Width
                    - rpt.Margins.Left
                    - rpt.Margins.Right
                    - timeRuler.Width - 2,
                    rpt.PageSize.Height
                    - rpt.Margins.Bottom
                    - rpt.Margins.Top
                    - dateHeaders.Height
                    - calendar.Height - 1);

                // The ruler spans from below the calendar to the bottom margin, covering the
                // header row and the cells.
                timeRuler.Size = new Size(timeRuler.Width,
                    rpt.PageSize.Height
                    - rpt.Margins.Bottom
                    - rpt.Margins.Top
                    - calendar.Height - 1);
                dateHeaders.Size = new Size(dayCells.Width,
                    dateHeaders.Size.Height);
            }
            // Show time for each one hour.
            dayCells.TimeScale = new TimeSpan(1, 0, 0);
            // Extra cells are shown only when the checkbox is ticked.
            dayCells.ExtraCells.Visible = CHECK_SHOW_XTRA_CELLS_DAY.Checked;

            // Draw a horizontal line (the corners) at the top of the time ruler width the same width as the
            // horizontal headers control.
            if (GROUPBY_DAY.Text == Strings.SCR_GROUPTYPE_RESOURCE)
            {
                dayView.GroupType = SchedulerGroupType.Resource;
                // The corner line sits at the combined header height minus 2, the bottom edge of
                // both rows. GroupType gets the same value chosen earlier.
                timeRuler.Corners.Top = dateHeaders.Height + resourceHeaders.Height - 2;
            }
            else if (GROUPBY_DAY.Text == Strings.SCR_GROUPTYPE_DATE)
            {
                dayView.GroupType = SchedulerGroupType.Date;
                timeRuler.Corners.Top = dateHeaders.Height + resourceHeaders.Height - 2;
            }
            else
            {
                dayView.GroupType = SchedulerGroupType.None;
                // With one header row the corner sits at that row's height minus 1.
                timeRuler.Corners.Top = dateHeaders.Height - 1;
            }

            // Closes the BeginInit above; settings made after this point would not be part of the
            // initialised view.
            dayView.EndInit();
        }

        // the background where there are no appointments (but time is available)
        private void dayCells_CustomDrawTimeCell(object sender, CustomDrawObjectEventArgs e)
        {
            // Every empty time cell is printed white with black borders; draw objects that are not
            // TimeCell are left unchanged.
            try
            {
                DevExpress.XtraScheduler.Drawing.TimeCell erg = e.ObjectInfo as DevExpress.XtraScheduler.Drawing.TimeCell;
                if (erg != null)
                {
                    erg.Appearance.BackColor = Color.White;
                    erg.Appearance.BorderColor = Color.Black;
                }

            }
            catch (Exception ex)
            {
                // The rethrown exception is a plain Exception carrying only the original's text.
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Collects the ids of storage resources whose caption appears in the list box, then
        /// replaces the storage's appointment source with BLL results for that range. Distinct
        /// drops duplicates by FolderApptItem's equality.
        /// </summary>
        private void GetAppointmentSource(DateTime start, DateTime end, DevExpress.XtraEditors.ListBoxControl control)
        {
            List<string> _ScRes = new List<string>();
            foreach (Resource Item in m_Scheduler.Storage.Resources.Items)
            {
                if (control.Items.Contains(Item.Caption))
                {
                    _ScRes.Add(Item.Id.ToString());
                }
            }

            var appointments = new List<FolderApptItem>(BLL.App.Instance.GetAppointments(start, end, _ScRes.AsReadOnly()).Distinct());
            m_Scheduler.Storage.Appointments.DataSource = appointments;
        }

        /// <summary>
        /// Occurrences of a series, but not changed exceptions, share the pattern's row, so the
        /// pattern's row is returned for them. The result is null for a null appointment or a row
        /// that is not a FolderApptItem.
        /// </summary>
        private FolderApptItem GetFolderApptItem(Appointment appointment)
        {
            if (appointment == null)
            {
                return null;
            }

            if (appointment.IsRecurring && !appointment.IsException && appointment.RecurrencePattern != null)
            {
                return appointment.RecurrencePattern.GetRow(m_storage) as FolderApptItem;
            }

            return appointment.GetRow(m_storage) as FolderApptItem;
        }

        /// <summary>
        /// Adds one visible image per category, taken from PictureOrColor. An appointment with no
        /// row or no categories gets none, and errors are only traced, so drawing goes on.
        /// </summary>
        private void InitAppointmentImages(object sender, AppointmentImagesEventArgs e)
        {
            try
            {
                FolderApptItem v = GetFolderApptItem(e.Appointment);
                if (v == default(FolderApptItem) || !v.GetCategories().Any())
                {
                    return;
                }
                foreach (Category vCat in v.GetCategories())
                {
                    DevExpress.XtraScheduler.Drawing.AppointmentImageInfo vInfo = new DevExpress.XtraScheduler.Drawing.AppointmentImageInfo();
                    vInfo.Image = vCat.PictureOrColor;
                    vInfo.Visible = true;
                    e.ImageInfoList.Add(vInfo);
                }
            }
            catch (Exception ex)
            {
                BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), BLL.Trace.Tracer.MessageTypes.Information);
            }
        }

        /// <summary>
        /// One checkbox turns both start and end times on or off; colours are applied after that.
        /// </summary>
        private void DAY_dayCells_AppointmentViewInfoCustomizing(object sender, AppointmentViewInfoCustomizingEventArgs e)
        {
            try
            {
                e.ViewInfo.Options.ShowStartTime = CHECK_SHOW_TIMES_DAY.Checked;
                e.ViewInfo.Options.ShowEndTime = CHECK_SHOW_TIMES_DAY.Checked;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
            //Customize the color of Appointments
            CustomizeBackgroundColor(e);
        }

        /// <summary>
        /// Without user config the default colours stay. BackColor and BackColor2 are always given
        /// the same colour, which yields a solid fill.
        /// </summary>
        private void CustomizeBackgroundColor(AppointmentViewInfoCustomizingEventArgs e)
        {
            try
            {
                if (userLocalConfig == null)
                {
                    return;
                }

                FolderApptItem v = GetFolderApptItem(e.ViewInfo.Appointment);
                if (v != null)
                {
                    // Folder colouring applies only when the on-screen m_Scheduler is ungrouped;
                    // the report's own grouping is not checked.
                    if (userLocalConfig.ApptBGIsFolder && m_Scheduler.GroupType == SchedulerGroupType.None)
                    {
                        Color c = Color.Empty;
                        int i = 0;
                        // A single folder gives its colour. With several folders, only those owned
                        // by actingUser count, and exactly one must match: three folders of which
                        // two are owned leave i at 2 and no colour.
                        if (v.GetFolders().Count() == 1)
                        {
                            i = 1;
                            c = v.GetFolders().First().Color;
                        }
                        else
                        {
                            foreach (ApptFolder vFolder in v.GetFolders())
                            {
                                if (vFolder.Owner != null && vFolder.Owner.OID == actingUser.OID)
                                {
                                    c = vFolder.Color;
                                    i++;
                                }
                            }
                        }

                        // Check i so we can see if there is one folder where we are owner
                        if (i == 1 && c != Color.Empty)
                        {
                            e.ViewInfo.Appearance.BackColor = c;
                            e.ViewInfo.Appearance.BackColor2 = c;
                        }
                    }
                    else
                    {
                        //Used for all other group types and also for Appointment Background coloring
                        if (v.GetCategories().Count() == 1)
                        {
                            e.ViewInfo.Appearance.BackColor = v.GetCategories().First().Color;
                            e.ViewInfo.Appearance.BackColor2 = v.GetCategories().First().Color;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), BLL.Trace.Tracer.MessageTypes.Information);
            }
        }

        /// <summary>
        /// Resources follow the order of LIST_USING_DAY. Each list item is turned into text with
        /// string.Concat and compared with every storage caption, so duplicate captions are all
        /// added.
        /// </summary>
        private void SchedulerAdapter_ValidateResourcesDay(object sender, ResourcesValidationEventArgs e)
        {
            try
            {
                int count = m_Scheduler.Storage.Resources.Count;

                ResourceBaseCollection ResourceCollection = new ResourceBaseCollection();

                for (int i = 0; i < LIST_USING_DAY.Items.Count; i++)
                {
                    for (int j = 0; j < count; j++)
                    {
                        if (m_Scheduler.Storage.Resources[j].Caption == string.Concat(LIST_USING_DAY.Items[i]))
                        {
                            ResourceCollection.Add(m_Scheduler.Storage.Resources[j]);
                            // Matching resources are also made visible in the scheduler's own
                            // storage, not only in the report.
                            m_Scheduler.Storage.Resources[j].Visible = true;
                        }
                    }
                }

                // The report's resource list is replaced, not extended. If an exception is raised
                // before this line, the original list stays as it was.
                e.Resources.Clear();
                //Add Selected Resources to Report
                e.Resources.AddRange(ResourceCollection);
            }
            catch (Exception ex)
            {
                BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error, "Error in creating daily resource-collection!");
            }
        }


    }
}
