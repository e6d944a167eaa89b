/*
 * Fills the print-settings form's lookups and lists from enums, localized strings and the original
 * scheduler's resources, and seeds default date and time ranges for the day, week, month and
 * detail reports. InitControls runs that setup first. It then either restores saved settings, when
 * a file exists at the settings path, or applies defaults through the per-view init methods. Any
 * exception along that path is only traced. The margins-change handler copies a margin value from
 * the print preview into the margin box of whichever style tab is selected, then rebuilds that
 * tab's view.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.IO.Compression;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;
using BLL;
using BLL.Trace;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraPrinting;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Reporting;
using Gartarel.Resources;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace Gartarel.Views
{
    public partial class SchedulerReportCustomizer : XtraForm
    {
        /// <summary>
        /// InitControls calls this before LoadSettings or the per-view init methods, so every
        /// lookup source, list and default date is already in place when those run.
        /// </summary>
        private void InitAll()
        {
            DataTable tableLookupGroupBy = new DataTable();
            tableLookupGroupBy.Columns.Add("Grouptype", typeof(string));
            // Each SchedulerGroupType value becomes one row. Values whose name is neither Resource
            // nor Date get the None caption.
            foreach (SchedulerGroupType temp in Enum.GetValues(typeof(SchedulerGroupType)))
            {
                DataRow rowLookup = tableLookupGroupBy.NewRow();
                if (temp.ToString() == "Resource")
                    rowLookup["Grouptype"] = Strings.SCR_GROUPTYPE_RESOURCE;
                else if (temp.ToString() == "Date")
                    rowLookup["Grouptype"] = Strings.SCR_GROUPTYPE_DATE;
                else
                    rowLookup["Grouptype"] = Strings.SCR_GROUPTYPE_NONE;

                tableLookupGroupBy.Rows.Add(rowLookup);
            }
            // The display member and value member are the same localized caption column, so the
            // editor's EditValue is caption text, not a SchedulerGroupType value.
            GROUPBY_WEEK.Properties.DataSource = tableLookupGroupBy;
            GROUPBY_WEEK.Properties.DisplayMember = "Grouptype";
            GROUPBY_WEEK.Properties.ValueMember = "Grouptype";
            GROUPBY_WEEK.Properties.ShowHeader = false;

            // This table is built exactly like the week one but is a separate instance, so the
            // week editor does not share rows with the day and month editors.
            DataTable tableLookupGroupByMonthDay = new DataTable();
            tableLookupGroupByMonthDay.Columns.Add("Grouptype", typeof(string));
            foreach (SchedulerGroupType temp in Enum.GetValues(typeof(SchedulerGroupType)))
            {
                DataRow rowLookup = tableLookupGroupByMonthDay.NewRow();
                if (temp.ToString() == "Resource")
                    rowLookup["Grouptype"] = Strings.SCR_GROUPTYPE_RESOURCE;
                else if (temp.ToString() == "Date")
                    rowLookup["Grouptype"] = Strings.SCR_GROUPTYPE_DATE;
                else
                    rowLookup["Grouptype"] = Strings.SCR_GROUPTYPE_NONE;

                tableLookupGroupByMonthDay.Rows.Add(rowLookup);
            }

            GROUPBY_DAY.Properties.DataSource = tableLookupGroupByMonthDay;
            GROUPBY_DAY.Properties.DisplayMember = "Grouptype";
            GROUPBY_DAY.Properties.ValueMember = "Grouptype";
            GROUPBY_DAY.Properties.ShowHeader = false;


            // The month editor is bound to the same DataTable instance as the day editor, so a
            // change to its rows shows in both.
            GROUPBY_MONTH.Properties.DataSource = tableLookupGroupByMonthDay;
            GROUPBY_MONTH.Properties.DisplayMember = "Grouptype";
            GROUPBY_MONTH.Properties.ValueMember = "Grouptype";
            GROUPBY_MONTH.Properties.ShowHeader = false;

            // Both layout tables hold just two localized caption rows each. As with the group-by
            // lookups, the caption text itself is the selected value.
            DataTable tableLookupLayout = new DataTable("T_LAYOUT");
            tableLookupLayout.Columns.Add("LayoutTyp", typeof(string));
            DataRow rowLayout = tableLookupLayout.NewRow();
            rowLayout["LayoutTyp"] = Strings.SCR_LAYOUT_WEEK_1;
            tableLookupLayout.Rows.Add(rowLayout);
            rowLayout = tableLookupLayout.NewRow();
            rowLayout["LayoutTyp"] = Strings.SCR_LAYOUT_WEEK_2;
            tableLookupLayout.Rows.Add(rowLayout);
            LAYOUT_WEEK.Properties.DataSource = tableLookupLayout;
            LAYOUT_WEEK.Properties.DisplayMember = "LayoutTyp";
            LAYOUT_WEEK.Properties.ValueMember = "LayoutTyp";
            LAYOUT_WEEK.Properties.ShowHeader = false;

            DataTable tableLookupLayoutMonth = new DataTable("T_LAYOUT");
            tableLookupLayoutMonth.Columns.Add("LayoutTyp", typeof(string));
            rowLayout = tableLookupLayoutMonth.NewRow();
            rowLayout["LayoutTyp"] = Strings.SCR_LAYOUT_MONTH_1;
            tableLookupLayoutMonth.Rows.Add(rowLayout);
            rowLayout = tableLookupLayoutMonth.NewRow();
            rowLayout["LayoutTyp"] = Strings.SCR_LAYOUT_MONTH_2;
            tableLookupLayoutMonth.Rows.Add(rowLayout);
            LAYOUT_MONTH.Properties.DataSource = tableLookupLayoutMonth;
            LAYOUT_MONTH.Properties.DisplayMember = "LayoutTyp";
            LAYOUT_MONTH.Properties.ValueMember = "LayoutTyp";
            LAYOUT_MONTH.Properties.ShowHeader = false;

            // Every PaperKind value is added as an enum item, not as text, to each of the four
            // paper-format lists, in the order Enum.GetValues returns them.
            foreach (PaperKind temp in Enum.GetValues(typeof(PaperKind)))
            {
                LIST_PAPERFORMAT_DETAIL.Items.Add(temp);
                LIST_PAPERFORMAT_DAY.Items.Add(temp);
                LIST_PAPERFORMAT_MONTH.Items.Add(temp);
                LIST_PAPERFORMAT_WEEK.Items.Add(temp);
            }

            // Resources are split by their Visible flag: hidden ones go to the available list and
            // visible ones to the using list. The same split runs once per view, so each view gets
            // its own independent pair of lists holding only captions.
            ResourceCollection itemsList = OriginalScheduler.Storage.Resources.Items;
            foreach (Resource temp in itemsList)
            {
                if (temp.Visible == false)
                    LIST_AVAILABLE_MONTH.Items.Add(temp.Caption);
                else
                    LIST_USING_MONTH.Items.Add(temp.Caption);
            }

            foreach (Resource temp in itemsList)
            {
                if (temp.Visible == false)
                    LIST_AVAILABLE_WEEK.Items.Add(temp.Caption);
                else
                    LIST_USING_WEEK.Items.Add(temp.Caption);
            }

            foreach (Resource temp in itemsList)
            {
                if (temp.Visible == false)
                    LIST_AVAILABLE_DAY.Items.Add(temp.Caption);
                else
                    LIST_USING_DAY.Items.Add(temp.Caption);
            }

            foreach (Resource temp in itemsList)
            {
                if (temp.Visible == false)
                    LIST_AVAILABLE_DETAIL.Items.Add(temp.Caption);
                else
                    LIST_USING_DETAIL.Items.Add(temp.Caption);
            }

            // Choices for the detail report's start-each option are day, week and month, with day
            // preselected.
            DataTable tableEach = new DataTable();
            tableEach.Columns.Add("START", typeof(string));

            DataRow rowEach = tableEach.NewRow();
            rowEach["START"] = Strings.SCR_DETAIL_DAY;
            tableEach.Rows.Add(rowEach);

            rowEach = tableEach.NewRow();
            rowEach["START"] = Strings.SCR_DETAIL_WEEK;
            tableEach.Rows.Add(rowEach);

            rowEach = tableEach.NewRow();
            rowEach["START"] = Strings.SCR_DETAIL_MONTH;
            tableEach.Rows.Add(rowEach);

            DD_STARTEACH.Properties.DataSource = tableEach;
            DD_STARTEACH.Properties.DisplayMember = "START";
            DD_STARTEACH.Properties.ValueMember = "START";
            DD_STARTEACH.Properties.ShowHeader = false;
            DD_STARTEACH.EditValue = Strings.SCR_DETAIL_DAY;

            // Day report defaults to today, with a time window from 7:00 to 18:00.
            FROM_DAY.Time = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 7, 0, 0);
            TO_DAY.Time = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 18, 0, 0);
            DATEEND_DAY.DateTime = DateTime.Now;
            DATESTART_DAY.DateTime = DateTime.Now;

            // Offset back to the most recent Monday. DayOfWeek counts Sunday as 0 and Monday as 1.
            // For Wednesday (3): (7 + 2) % 7 = 2, so it goes back two days. For Sunday (0): (7 -
            // 1) % 7 = 6, so it goes back to the previous Monday. The added 7 keeps the operand
            // non-negative on Sunday, and .Date drops the time of day.
            DateTime startWeek= DateTime.Now.AddDays(-((7 + (DateTime.Now.DayOfWeek - DayOfWeek.Monday)) % 7)).Date;
            FROM_WEEK.Time = new DateTime(startWeek.Year, startWeek.Month, startWeek.Day,  8, 0, 0);
            // The week ends on the Sunday six days after startWeek. Its time window runs from 8:00
            // on Monday to 18:00 on that Sunday.
            var toWeekDate = startWeek.AddDays(6);
            TO_WEEK.Time = new DateTime(toWeekDate.Year, toWeekDate.Month, toWeekDate.Day, 18, 0, 0);
            DATEEND_WEEK.DateTime = toWeekDate;
            DATESTART_WEEK.DateTime = startWeek;

            // The last day of the month is the first of the next month minus one day, which gives
            // day 30 for a 30-day month and handles February without a day table.
            var firstDayOfMonth = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            DATEEND_MONTH.DateTime = firstDayOfMonth.AddMonths(1).AddDays(-1);
            DATESTART_MONTH.DateTime = firstDayOfMonth;

            // The detail report defaults to a range starting and ending today.
            DATESTART_DETAIL.DateTime = DateTime.Now;
            DATEEND_DETAIL.DateTime = DateTime.Now;
        }

        private void InitControls()
        {
            // Exceptions from setup or loading are written to the trace as errors and swallowed.
            // The form still opens with whatever InitAll had set before the failure.
            try
            {
                InitAll();

                // When a settings file exists, the per-view init methods are not called here, so
                // the defaults come only from what LoadSettings applies.
                if (File.Exists(GetSettingsPath()))
                {
                    LoadSettings();
                }
                else
                {
                    InitDayViewControls();
                    InitWeekViewControls();
                    InitMonthViewControls();
                    InitDetailViewControls();
                }
            }
            catch (Exception ex) { Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, String.Format("Error while loading printsettings!")); }
        }

        /// <summary>
        /// Raised when margins change in the print preview. It keeps the margin text boxes of the
        /// selected style tab in step with the preview.
        /// </summary>
        private void PrintingSystem_AfterMarginsChange(object sender, MarginsChangeEventArgs e)
        {
            // Any exception is rethrown as a plain Exception whose message holds the original's
            // full text, so the original exception type does not reach callers.
            try
            {
                var value = e.Value;
                var side = e.Side;

                // The target tab is matched by exact page-name string. A page whose name matches
                // none of these checks is ignored, and the trifold tab deliberately does nothing.
                if (TABCONTROL_STYLES.SelectedTabPage.Name == "STYLETAB_DAY")
                {
                    // The side is compared by its enum name, and the value is written with
                    // ToString, so the text box holds it as formatted in the current culture.
                    if (e.Side.ToString() == "Left")
                        TXT_DAYMARG_LEFT.Text = e.Value.ToString();
                    else if (e.Side.ToString() == "Right")
                        TXT_DAYMARG_RIGHT.Text = e.Value.ToString();
                    else if (e.Side.ToString() == "Bottom")
                        TXT_DAYMARG_BOTTOM.Text = e.Value.ToString();
                    else if (e.Side.ToString() == "Top")
                        TXT_DAYMARG_TOP.Text = e.Value.ToString();

                    // The view is rebuilt only after the matching margin box holds the new value.
                    // A side name matching none of the four checks still triggers the rebuild.
                    InitDayView();
                }
                else if (TABCONTROL_STYLES.SelectedTabPage.Name == "STYLETAB_WEEK")
                {
                    if (e.Side.ToString() == "Left")
                        TXT_WEEKMARG_LEFT.Text = e.Value.ToString();
                    else if (e.Side.ToString() == "Right")
                        TXT_WEEKMARG_RIGHT.Text = e.Value.ToString();
                    else if (e.Side.ToString() == "Bottom")
                        TXT_WEEKMARG_BOTTOM.Text = e.Value.ToString();
                    else if (e.Side.ToString() == "Top")
                        TXT_WEEKMARG_TOP.Text = e.Value.ToString();

                    // Week margins follow the same order: update the box, then rebuild the week
                    // view.
                    InitWeekView();
                }
                else if (TABCONTROL_STYLES.SelectedTabPage.Name == "STYLETAB_MONTH")
                {
                    if (e.Side.ToString() == "Left")
                        TXT_MONTHMARG_LEFT.Text = e.Value.ToString();
                    else if (e.Side.ToString() == "Right")
                        TXT_MONTHMARG_RIGHT.Text = e.Value.ToString();
                    else if (e.Side.ToString() == "Bottom")
                        TXT_MONTHMARG_BOTTOM.Text = e.Value.ToString();
                    else if (e.Side.ToString() == "Top")
                        TXT_MONTHMARG_TOP.Text = e.Value.ToString();

                    // Month margins are handled the same way before the month view is rebuilt.
                    InitMonthView();
                }
                else if (TABCONTROL_STYLES.SelectedTabPage.Name == "STYLETAB_TRIFOLD")
                {

                }
                else if (TABCONTROL_STYLES.SelectedTabPage.Name == "STYLE_TAB_DETAIL")
                {
                    // On the detail tab the four margin sides map to the detail margin boxes.
                    if (e.Side.ToString() == "Left")
                        TXT_DETAILMARG_LEFT.Text = e.Value.ToString();
                    else if (e.Side.ToString() == "Right")
                        TXT_DETAILMARG_RIGHT.Text = e.Value.ToString();
                    else if (e.Side.ToString() == "Bottom")
                        TXT_DETAILMARG_BOTTOM.Text = e.Value.ToString();
                    else if (e.Side.ToString() == "Top")
                        TXT_DETAILMARG_TOP.Text = e.Value.ToString();

                    // The detail view is rebuilt last, after its margin box is updated.
                    InitDetailView();
                }
            }
            catch (Exception ex) { throw new Exception(ex.ToString()); }
        }
    }
}
