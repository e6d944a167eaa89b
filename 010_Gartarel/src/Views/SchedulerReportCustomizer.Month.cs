/*
 * Builds a DevExpress scheduler report laid out as a month view from the month-tab settings on
 * this form, and supplies the event handlers it hooks into printing. CreateMonthView creates the
 * report, its detail band and view, and wires a print adapter over m_Scheduler with the chosen
 * date range. It then adds the interval, day-header, time-cell and optional resource-header
 * controls, placing and sizing them from the page size minus the margins. During rendering, the
 * adapter asks SchedulerAdapter_ValidateResourcesMonth which resources to print, while the time
 * cells call back for cell drawing and appointment coloring. The finished report is kept in the
 * shared rpt field.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BLL;
using BLL.Trace;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Reporting;
using DevExpress.XtraScheduler.Drawing;
using System.Drawing.Drawing2D;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Gartarel.Resources;
namespace Gartarel.Views
{
    public partial class SchedulerReportCustomizer : XtraForm
    {

        /// <summary>
        /// Erstellt eine Monatsansicht für den Drucker anhand der einstellungen
        /// </summary>
        private void CreateMonthView()
        {

            // Fixed at 1 and used only for VisibleResourceCount below.
            int resourcecount = 1;


            bool isLandscape = false;
            // Index 0 of the orientation list means portrait; any other index gives landscape.
            if (MONTH_PAPERAUSRICHTUNG.SelectedIndex != 0)
                isLandscape = true;
          

            rpt = new XtraSchedulerReport();

            // The detail band must be added here because it is fetched again with GetBandByType
            // before controls are placed on it.
            rpt.Bands.Add(new DetailBand());


            ReportMonthView week = new ReportMonthView();
            rpt.Views.Add(week);
            // Paired with EndInit at the end of the method, so the view's settings in between are
            // applied together.
            week.BeginInit();

            rpt.SchedulerAdapter = new SchedulerControlPrintAdapter(m_Scheduler);

            rpt.SchedulerAdapter.TimeInterval.Start = DATESTART_MONTH.DateTime;
            rpt.SchedulerAdapter.TimeInterval.End = DATEEND_MONTH.DateTime;

            // Hooked before rendering so the resource filter further down decides which resources
            // are printed.
            rpt.SchedulerAdapter.ValidateResources += SchedulerAdapter_ValidateResourcesMonth;

            rpt.Landscape = isLandscape;
            rpt.PaperKind = (System.Drawing.Printing.PaperKind)LIST_PAPERFORMAT_MONTH.SelectedItem;
            // The margins must be set before the size calculations below, because every width and
            // height is derived from them.
            rpt.Margins.Bottom = ObjectFactory.DB2Net_Int(TXT_MONTHMARG_BOTTOM.Text);
            rpt.Margins.Top = ObjectFactory.DB2Net_Int(TXT_MONTHMARG_TOP.Text);
            rpt.Margins.Left = ObjectFactory.DB2Net_Int(TXT_MONTHMARG_LEFT.Text);
            rpt.Margins.Right = ObjectFactory.DB2Net_Int(TXT_MONTHMARG_RIGHT.Text);

            week.VisibleResourceCount = resourcecount;

            DayOfWeekHeaders headers = new DayOfWeekHeaders();
            HorizontalWeek timeCells = new HorizontalWeek();
            TimeIntervalInfo interval = new TimeIntervalInfo();
            VerticalResourceHeaders rowHeader = new VerticalResourceHeaders();
            HorizontalResourceHeaders columnHeader = new HorizontalResourceHeaders();
            Band detailBand = rpt.Bands.GetBandByType(typeof(DetailBand));

            detailBand.Controls.Add(headers);
            detailBand.Controls.Add(timeCells);
            detailBand.Controls.Add(interval);

            if (CHECK_MONTH_SHORTWEEKEND.Checked)
                timeCells.CompressWeekend = true;
            else
                timeCells.CompressWeekend = false;

            if (CHECK_MONTH_NO_WEEKEND.Checked)
                timeCells.VisibleWeekDays = WeekDays.WorkDays;
            else
                timeCells.VisibleWeekDays = WeekDays.AllWeek;
            timeCells.View = week;
            headers.View = week;

            // Both the interval caption and the day headers take their dates from timeCells, which
            // keeps them on the same range.
            interval.TimeCells = timeCells;

            headers.TimeCells = timeCells;

            bool setverticalheaders = false;
            bool setcolumheaders = false;

            // The grouping is picked by comparing the combo text with localized strings: resource
            // grouping adds a horizontal resource header, date grouping adds a vertical header on
            // the left, and any other text adds none.
            if (GROUPBY_MONTH.Text == Strings.SCR_GROUPTYPE_RESOURCE)
            {
                detailBand.Controls.Add(columnHeader);
                columnHeader.View = week;
                timeCells.HorizontalHeaders = columnHeader;
                week.GroupType = SchedulerGroupType.Resource;


                setcolumheaders = true;

            }
            else if (GROUPBY_MONTH.Text == Strings.SCR_GROUPTYPE_DATE)
            {
                detailBand.Controls.Add(rowHeader);
                rowHeader.View = week;
                rowHeader.TimeCells = timeCells;
                week.GroupType = SchedulerGroupType.Date;

                setverticalheaders = true;


            }
            else
            {
                week.GroupType = SchedulerGroupType.None;
            }

            // A layout value starting with "1" gives one week-day column; any other value gives
            // two columns in ascending order.
            if (LAYOUT_MONTH.EditValue.ToString().StartsWith("1"))
            {
                week.VisibleWeekDayColumnCount = 1;
            }
            else
            {
                week.VisibleWeekDayColumnCount = 2;
                week.ColumnArrangement = ColumnArrangementMode.Ascending;
            }

            timeCells.AppointmentViewInfoCustomizing += new AppointmentViewInfoCustomizingEventHandler(week_AppointmentViewInfoCustomizing);
            timeCells.InitAppointmentImages += new AppointmentImagesEventHandler(InitAppointmentImages);

            timeCells.CustomDrawTimeCell += monthCells_CustomDrawTimeCell;

            // The controls stack from the top: the interval first, then the optional column
            // header, then the day headers, then the cells. For example, with an interval height
            // of 40 and a column header height of 20, the day headers start at y 60.
            interval.Location = new Point(15, 0);
            if (setcolumheaders)
            {
                columnHeader.Location = new Point(0, interval.Height);
                headers.Location = new Point(0, interval.Height + columnHeader.Height);
                timeCells.Location = new Point(0, interval.Height + headers.Height + columnHeader.Height);
            }
            else if (setverticalheaders)
            {
                // The row header takes a strip on the left, so the day headers and cells shift
                // right by its width; Corners.Top lines its top corner up with the day-header row.
                rowHeader.Location = new Point(0, interval.Height);
                headers.Location = new Point(rowHeader.Width, interval.Height);
                timeCells.Location = new Point(rowHeader.Width, interval.Height + headers.Height);
                rowHeader.Corners.Top = headers.Height;
            }
            else
            {
                headers.Location = new Point(0, interval.Height);
                timeCells.Location = new Point(0, interval.Height + headers.Height);
            }

            // The printable width is the page width minus the left and right margins. For example,
            // 850 minus 50 minus 50 gives 750, and the interval is 60 narrower at 690.
            interval.Size = new Size(rpt.PageSize.Width - rpt.Margins.Left - rpt.Margins.Right - 60, interval.Height);

            headers.Size = new Size(rpt.PageSize.Width - rpt.Margins.Left - rpt.Margins.Right, headers.Height);

            if (setcolumheaders)
            {
                // headers.Height is subtracted twice, once for the day headers and once for the
                // column header, which gets the same height below.
                timeCells.Size = new Size(rpt.PageSize.Width - rpt.Margins.Left - rpt.Margins.Right - 1,
                                             rpt.PageSize.Height - rpt.Margins.Bottom - rpt.Margins.Top - headers.Height - headers.Height - interval.Height - 1);

                columnHeader.Size = new Size(rpt.PageSize.Width - rpt.Margins.Left - rpt.Margins.Right - 1, headers.Height);
            }
            else if (setverticalheaders)
            {
                headers.Size = new Size(rpt.PageSize.Width - rpt.Margins.Left - rpt.Margins.Right, headers.Height);
                // The cells lose the row header's width, and the row header is then made exactly
                // as tall as the cells.
                timeCells.Size = new Size(rpt.PageSize.Width - rpt.Margins.Left - rpt.Margins.Right - rowHeader.Width - 1,
                             rpt.PageSize.Height - rpt.Margins.Bottom - rpt.Margins.Top - headers.Height - headers.Height - interval.Height - 1);
                rowHeader.Size = new Size(rowHeader.Width, timeCells.Height);
            }
            else
            {
                // With no resource header, only the day headers and the interval are taken from
                // the printable height.
                timeCells.Size = new Size(rpt.PageSize.Width - rpt.Margins.Left - rpt.Margins.Right - 1,
                        rpt.PageSize.Height - rpt.Margins.Bottom - rpt.Margins.Top - headers.Height - interval.Height - 1);
            }

            // The size is cast to int before float, so a fractional size is truncated, for example
            // 9.5 becomes 9.
            week.Appearance.Appointment.Font = new Font(FONTAPPT_MONTH.Text, (float)(int)SIZEAPPT_MONTH.Value);

            week.Appearance.CellHeaderCaption.Font = new Font(FONTDATE_MONTH.Text, (float)(int)SIZEDATE_MONTH.Value);


            week.EndInit();
        }


        /// <summary>
        /// färbt den Hintergrund der Monatszellen ein
        /// </summary>
        void monthCells_CustomDrawTimeCell(object sender, CustomDrawObjectEventArgs e)
        {
            try
            {
                // Only month cells are recolored; any other drawn object keeps its default look.
                MonthSingleWeekCell cel = e.ObjectInfo as MonthSingleWeekCell;


                if (null != cel)
                {
                    // Every month cell gets a white background and a black border, whatever its
                    // date.
                    cel.Appearance.BackColor = Color.White;
                    cel.Appearance.BorderColor = Color.Black;
                }
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception that carries only the original exception's text.
                throw new Exception(ex.ToString());
            }
        }


        private void week_AppointmentViewInfoCustomizing(object sender, AppointmentViewInfoCustomizingEventArgs e)
        {

            // Appointment coloring is handed to CustomizeBackgroundColor.
            CustomizeBackgroundColor(e);

        }



    /// <summary>
    ///  Methode zum filtern der zu Druckenden Elemente der Montansicht
    /// </summary>
        void SchedulerAdapter_ValidateResourcesMonth(object sender, ResourcesValidationEventArgs e)
        {
            try
            {
            int resourcecount = m_Scheduler.Storage.Resources.Count;

            ResourceBaseCollection resources = new ResourceBaseCollection();

            // The result follows the order of the list. A caption shared by several stored
            // resources adds all of them, and a repeated list entry adds its resources again.
            for (int x = 0; x < LIST_USING_MONTH.Items.Count; x++)
            {
               
                for (int ind = 0; ind < resourcecount; ind++)
                {
                  
                    if (m_Scheduler.Storage.Resources[ind].Caption == Convert.ToString(LIST_USING_MONTH.Items[x]))
                    {
                   
                        resources.Add(m_Scheduler.Storage.Resources[ind]);
                       
                        // This also changes the visibility of the resource in the scheduler's own
                        // storage, not only in the printout.
                        m_Scheduler.Storage.Resources[ind].Visible = true;
                    }

                    
                }
            }

            // Replaces the adapter's resources with the filtered set, so an empty list prints no
            // resources.
            e.Resources.Clear();
            e.Resources.AddRange(resources);
            }
            catch (Exception ex)
            {
                // The error is logged and printing goes on; if the failure comes before Clear,
                // e.Resources keeps its previous contents.
                Tracer.Instance.WriteLine(Convert.ToString(ex), Tracer.MessageTypes.EXCEPTION_CONTINUE, "Error in creating monthly resource-collection!");
               
            }
        }
    }
}
