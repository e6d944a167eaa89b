/*
 * Builds and refreshes a scheduler print preview for several style tabs: day, week, month, detail
 * and tri-fold. Changes to a tab's controls (date and time editors, paper and margin settings, and
 * the pair of available/using resource lists) call that tab's Init method, mostly only once
 * m_bStartUp is false. Most Init methods rebuild the report held in rpt through a Create method,
 * then point printControl1 at rpt's printing system, regenerate the document and replace the print
 * bar manager. rpt, m_Scheduler and the LIST_USING_* lists are shared state: the using list picks
 * the resources whose appointments reach the report. Small helpers find a resource's caption or
 * colour by comparing ids as strings, and draw a coloured marker square for a resource.
 */
using System;
using System.Collections.Generic;

namespace Gartarel.Views
{
    
    public partial class SchedulerReportCustomizer : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Draws a bordered square filled with the resource's colour at the left edge of the band
        /// and returns it so the caller can place further content beside it. Both sides are set
        /// from label.Height, so the new label's default height decides the square's size. The
        /// colour comes from GetResourceColor, so an id that is not found gives a white square.
        /// </summary>
        DevExpress.XtraReports.UI.XRLabel AddResourceIndicator(DevExpress.XtraReports.UI.Band band, int lastheight , string p_strResId,System.Drawing.Font font)
        {
            DevExpress.XtraReports.UI.XRLabel label = new DevExpress.XtraReports.UI.XRLabel();
            label.BackColor = GetResourceColor(p_strResId);
            // The square sits 10 units above lastheight. For example, lastheight 40 gives y = 30,
            // and a lastheight below 10 gives a negative y.
            label.Location = new System.Drawing.Point(0, lastheight - 10);
            label.Size = new System.Drawing.Size(label.Height, label.Height);
            label.Borders = ((DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right)
                        | DevExpress.XtraPrinting.BorderSide.Top)
                        | DevExpress.XtraPrinting.BorderSide.Bottom));
            label.BorderColor = System.Drawing.Color.Black;
            label.Font = font;
            label.Text = " ";
            label.BorderWidth = 1.0F;
            label.CanShrink = true;
            label.CanGrow = true;
            band.Controls.Add(label);
            return label;
        }

        /// <summary>
        /// Does a linear search of the report adapter's resources, matching p against each
        /// Id.ToString(). It returns the first match's caption, or an empty string when nothing
        /// matches. It searches a different source from GetResourceColor, which reads
        /// OriginalScheduler's storage, so one id can resolve in one helper and not in the other.
        /// </summary>
        private string GetResourceName(string p)
        {
            foreach (DevExpress.XtraScheduler.Resource r in rpt.SchedulerAdapter.GetResources())
            {
               
                if (p == r.Id.ToString())
                {
                    return r.Caption;
                }
            }
            return "";
        }

        /// <summary>
        /// Matches ids as strings in the same way as GetResourceName, but over OriginalScheduler's
        /// storage. Unknown ids fall back to white rather than failing.
        /// </summary>
        private System.Drawing.Color GetResourceColor(string p)
        {
            foreach (DevExpress.XtraScheduler.Resource r in OriginalScheduler.Storage.Resources.Items)
            {

                if (p == r.Id.ToString())
                {
                    return r.Color;
                }
            }
            return System.Drawing.Color.White;
        }

        /// <summary>
        /// Replaces whatever resource set the adapter proposes for the detail report with every
        /// resource in m_Scheduler's storage, in storage order. Any exception is logged and
        /// swallowed, so report generation goes on with whatever e.Resources holds at that moment.
        /// </summary>
        private void SchedulerAdapter_DETAIL_ValidateResources(object sender, DevExpress.XtraScheduler.Reporting.ResourcesValidationEventArgs e)
        {
            try
            {
                int count =e.Resources.Count;

                // The new set is built completely before e.Resources is cleared, so the clear and
                // refill happen back to back.
                DevExpress.XtraScheduler.ResourceBaseCollection resources = new DevExpress.XtraScheduler.ResourceBaseCollection();
                foreach (DevExpress.XtraScheduler.Resource r in m_Scheduler.Storage.Resources.Items)
                {
                    {
                        resources.Add(r);
                    }
                }
                e.Resources.Clear();
                e.Resources.AddRange(resources);
            }
            catch (Exception ex)
            {
                BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error, "Error in creating detail resource-collection!");
            }
        }

        /// <summary>
        /// Returns copies of the appointments in the adapter's interval that belong to resources
        /// listed in LIST_USING_DETAIL. The interval is widened to whole days. For example, 3 Mar
        /// 14:00 to 5 Mar 09:00 becomes 3 Mar 00:00 to 5 Mar 23:59:59. Resources are matched to
        /// list entries by exact caption. When CHECK_DETAIL_GROUP is checked, the result is grouped
        /// by resource in list order. Otherwise it is one list sorted by start time.
        /// </summary>
        DevExpress.XtraScheduler.AppointmentBaseCollection GetAppointmentsFromResource(DevExpress.XtraScheduler.Reporting.XtraSchedulerReport rpt)
        {

            DevExpress.XtraScheduler.SchedulerStorage Storage = m_Scheduler.Storage;
            // The same widened interval is built here and again in the next statement, so the two
            // filters always agree on the period.
            DevExpress.XtraScheduler.AppointmentBaseCollection appointments = Storage.GetAppointments(new DevExpress.XtraScheduler.TimeInterval(rpt.SchedulerAdapter.TimeInterval.Start.Date, rpt.SchedulerAdapter.TimeInterval.End.Date.Add(new TimeSpan(23, 59, 59))), false);

            // GetAppointmentsFromSortedCollection expects its input already ordered by start, so
            // this sort must come before that call.
            appointments.Sort(new DevExpress.XtraScheduler.AppointmentStartDateComparer());
            DevExpress.XtraScheduler.AppointmentBaseCollection appointments1
                = DevExpress.XtraScheduler.AppointmentBaseCollection.GetAppointmentsFromSortedCollection(appointments, new DevExpress.XtraScheduler.TimeInterval(rpt.SchedulerAdapter.TimeInterval.Start.Date, rpt.SchedulerAdapter.TimeInterval.End.Date.Add(new TimeSpan(23, 59, 59))));

            // The variable is reused as the result collection. From here on, appointments1 holds
            // the interval-filtered source.
            appointments = new DevExpress.XtraScheduler.AppointmentBaseCollection();
            DevExpress.XtraScheduler.ResourceBaseCollection resources = rpt.SchedulerAdapter.GetResources();
            List<object> ids = new List<object>();
            // The foreach casts each list item to string, so LIST_USING_DETAIL must hold only
            // strings. Any other item type throws InvalidCastException. If two resources share a
            // caption, both ids are collected.
            foreach (string p in LIST_USING_DETAIL.Items)
            {

                foreach (DevExpress.XtraScheduler.Resource r in resources)
                {

                    if (r.Caption == p)
                    {
                        ids.Add(r.Id);
                    }
                }
            }
            // The grouped branch loops over ids first, so appointments come out grouped per
            // resource in list order, each group in start order. If a caption appears twice in the
            // list, its id is added twice, and this branch then copies that resource's
            // appointments twice. The ungrouped branch copies them only once.
            if (CHECK_DETAIL_GROUP.Checked == true)
            {
                for (int i = 0; i < ids.Count; i++)
                {
                    foreach (DevExpress.XtraScheduler.Appointment appointment in appointments1)
                    {
                        // Ids are compared as strings here. The ungrouped branch below uses
                        // List.Contains instead, which compares the id objects with Equals.
                        if (appointment.ResourceId.ToString() == ids[i].ToString())
                        {
                            DevExpress.XtraScheduler.Appointment app = appointment.Copy();
                            appointments.Add(app);
                        }
                    }
                }
            }
            else
            {
                // Walks the start-sorted source once and keeps each appointment whose resource id
                // is selected, so every appointment is copied at most once.
                for (int i = 0; i < appointments1.Count; i++)
                {
                    if (ids.Contains(appointments1[i].ResourceId))
                    {
                        DevExpress.XtraScheduler.Appointment app = appointments1[i].Copy();
                        appointments.Add(app);
                    }
                }
                appointments.Sort(new DevExpress.XtraScheduler.AppointmentStartDateComparer());
            }
            return appointments;
        }



        #region Style-tabsheets

        /// <summary>
        /// Refreshes the day preview. The dates are normalised first, then CreateDayView runs.
        /// After that, the appointment source is loaded from the interval of the report now in rpt.
        /// The document is generated only after the data is in place, and the toolbar is rebuilt
        /// last against the new printing system.
        /// </summary>
        private void InitDayView()
        {
            try
            {
                // An emptied date takes the other date of the period, so the period stays whole.
                if (!(DATESTART_DAY.EditValue is DateTime))
                    DATESTART_DAY.EditValue = DATEEND_DAY.EditValue;
                if (!(DATEEND_DAY.EditValue is DateTime))
                    DATEEND_DAY.EditValue = DATESTART_DAY.EditValue;
                this.CreateDayView();
                printControl1.PrintingSystem = this.rpt.PrintingSystem;
                rpt.PrintingSystem.AfterMarginsChange += new DevExpress.XtraPrinting.MarginsChangeEventHandler(PrintingSystem_AfterMarginsChange);
                // Reads the interval from rpt's adapter, so this call has to follow CreateDayView
                // and use the report that call left in rpt.
                this.GetAppointmentSource(rpt.SchedulerAdapter.TimeInterval.Start, rpt.SchedulerAdapter.TimeInterval.End, LIST_USING_DAY);
                rpt.CreateDocument();
                
                InitBarManager();
            }
            catch (Exception ex)
            {
                // Unlike the week, month and detail views, a failure here is rethrown as a new
                // Exception whose message is the whole text of the original, so it reaches the
                // caller. TABCONTROL_STYLES_SelectedPageChanged logs it, while the day control
                // handlers wrap and rethrow it again.
                throw new Exception(ex.ToString());
            }

        }

        /// <summary>
        /// Disposes any previous manager before creating the next one, so repeated refreshes leave
        /// a single manager bound to printControl1. The Watermark command is hidden before
        /// Initialize runs. Errors are logged and swallowed, so a toolbar failure does not stop the
        /// preview that has already been built.
        /// </summary>
        private void InitBarManager()
        {
            try
            {
                if (m_PrintBarManager != null)
                    m_PrintBarManager.Dispose();

                m_PrintBarManager = new DevExpress.XtraPrinting.Preview.PrintBarManager();
                m_PrintBarManager.Form = printControl1;
                printControl1.PrintingSystem.SetCommandVisibility(DevExpress.XtraPrinting.PrintingSystemCommand.Watermark, DevExpress.XtraPrinting.CommandVisibility.None);
                m_PrintBarManager.Initialize(printControl1);
            }
            catch (Exception ex)
            {
                BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error, "Error in initialising barmanager");
            }
        }

        /// <summary>
        /// Refreshes the week preview, following the same sequence as the day view. Errors are
        /// logged here and do not propagate.
        /// </summary>
        private void InitWeekView()
        {

            try
            {
                // An emptied date takes the other date of the period, so the period stays whole.
                if (!(DATESTART_WEEK.EditValue is DateTime))
                    DATESTART_WEEK.EditValue = DATEEND_WEEK.EditValue;
                if (!(DATEEND_WEEK.EditValue is DateTime))
                    DATEEND_WEEK.EditValue = DATESTART_WEEK.EditValue;

                // Index 0 of RG_ARRANGEDAYS selects the vertical layout, and any other index
                // selects the horizontal one. RG_ARRANGEDAYS_SelectedIndexChanged enables the time
                // and weekend options only for the non-zero indexes.
                if (RG_ARRANGEDAYS.SelectedIndex == 0)
                {
                    CreateWeekViewVertical();
                }
                else
                {
                    CreateWeekViewHorizontal();
                }
                printControl1.PrintingSystem = this.rpt.PrintingSystem;
                rpt.PrintingSystem.AfterMarginsChange += new DevExpress.XtraPrinting.MarginsChangeEventHandler(PrintingSystem_AfterMarginsChange);
                this.GetAppointmentSource(rpt.SchedulerAdapter.TimeInterval.Start, rpt.SchedulerAdapter.TimeInterval.End, LIST_USING_WEEK);

                rpt.CreateDocument();
                InitBarManager();
            }
            catch (Exception ex)
            {
                BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error, "Error in creating week view");
            }
        }


        /// <summary>
        /// Refreshes the month preview: it normalises the dates, calls CreateMonthView, loads the
        /// appointments for LIST_USING_MONTH, generates the document and rebuilds the toolbar.
        /// Errors are logged and do not propagate.
        /// </summary>
        private void InitMonthView()
        {

            try
            {
                // An emptied date takes the other date of the period, so the period stays whole.
                if (!(DATESTART_MONTH.EditValue is DateTime))
                    DATESTART_MONTH.EditValue = DATEEND_MONTH.EditValue;
                if (!(DATEEND_MONTH.EditValue is DateTime))
                    DATEEND_MONTH.EditValue = DATESTART_MONTH.EditValue;
                CreateMonthView();
                printControl1.PrintingSystem = this.rpt.PrintingSystem;
                rpt.PrintingSystem.AfterMarginsChange += new DevExpress.XtraPrinting.MarginsChangeEventHandler(PrintingSystem_AfterMarginsChange);
                this.GetAppointmentSource(rpt.SchedulerAdapter.TimeInterval.Start, rpt.SchedulerAdapter.TimeInterval.End, LIST_USING_MONTH);

                rpt.CreateDocument();
                InitBarManager();

            }
            catch (Exception ex)
            {
                BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error, "Error in creating month view");
            }
        }

        

        /// <summary>
        /// Does not rebuild the report, normalise dates or load appointments. It regenerates
        /// whatever report rpt currently holds. There is no try block, so exceptions go to the
        /// tab-change handler, which logs them.
        /// </summary>
        private void InitTriFoldView()
        {
            printControl1.PrintingSystem = this.rpt.PrintingSystem;
            rpt.PrintingSystem.AfterMarginsChange += new DevExpress.XtraPrinting.MarginsChangeEventHandler(PrintingSystem_AfterMarginsChange);

            rpt.CreateDocument();
            InitBarManager();

        }

        /// <summary>
        /// Unlike the day, week and month views, this method does not call GetAppointmentSource
        /// itself. It only normalises the dates, calls CreateDetailView, generates the document and
        /// rebuilds the toolbar. Errors are logged and do not propagate.
        /// </summary>
        private void InitDetailView()
        {

            try
            {
                // An emptied date takes the other date of the period, so the period stays whole.
                if (!(DATESTART_DETAIL.EditValue is DateTime))
                    DATESTART_DETAIL.EditValue = DATEEND_DETAIL.EditValue;
                if (!(DATEEND_DETAIL.EditValue is DateTime))
                    DATEEND_DETAIL.EditValue = DATESTART_DETAIL.EditValue;
                CreateDetailView();
                printControl1.PrintingSystem = this.rpt.PrintingSystem;
                rpt.PrintingSystem.AfterMarginsChange += new DevExpress.XtraPrinting.MarginsChangeEventHandler(PrintingSystem_AfterMarginsChange);

                rpt.CreateDocument();
                InitBarManager();

            }
            catch (Exception ex)
            {
                BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error, "Error in creating detail view");
            }
        }
        #endregion
        #region windows-events


        /// <summary>
        /// Dispatches on the page's Name string, so the literals must match the designer names
        /// exactly, including the differently formed "STYLE_TAB_DETAIL". Unknown pages do nothing.
        /// This path is not gated by m_bStartUp. Exceptions from any Init method are logged here.
        /// </summary>
        private void TABCONTROL_STYLES_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            try
            {
                if (e.Page.Name == "STYLETAB_DAY")
                {
                    InitDayView();
                }
                else if (e.Page.Name == "STYLETAB_WEEK")
                {
                    InitWeekView();
                }
                else if (e.Page.Name == "STYLETAB_MONTH")
                {
                    InitMonthView();
                }
                else if (e.Page.Name == "STYLE_TAB_DETAIL")
                {
                    InitDetailView();
                }
                else if (e.Page.Name == "STYLETAB_TRIFOLD")
                {
                    InitTriFoldView();
                }
            }
            catch (Exception ex)
            {
                BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error, "Error in tab changing");
            }
        }


        #endregion

        #region Windowscontrol-events

        #region GLOBAL

        private void CB_CLOSE_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The m_bStartUp check keeps value changes made while the form is being set up from
        /// triggering a rebuild. Failures are wrapped and rethrown.
        /// </summary>
        private void DAY_SPINNER_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_bStartUp == false)
                    InitDayView();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        private void TXT_DAYMARG_Leave(object sender, EventArgs e)
        {
            try
            {
                if (m_bStartUp == false)
                    InitDayView();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        #endregion
        #region DayView

        /// <summary>
        /// Shared by the day date editors and the day time editor, told apart by exact runtime
        /// type, so subclasses of these editors match neither branch. With start 10 Mar and end 20
        /// Mar, setting the end to 5 Mar pulls the start down to 5 Mar. Setting the start to 25 Mar
        /// snaps the start back to 20 Mar. For times, an edited time earlier than FROM_DAY's
        /// becomes FROM_DAY's new time.
        /// </summary>
        private void DAY_DD_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender.GetType() == typeof(DevExpress.XtraEditors.DateEdit))
                {
                    DevExpress.XtraEditors.DateEdit edit = (DevExpress.XtraEditors.DateEdit)sender;
                    if (edit.EditValue is DateTime && DATESTART_DAY.EditValue is DateTime && (DateTime)edit.EditValue < (DateTime)DATESTART_DAY.EditValue)
                    {
                        DATESTART_DAY.EditValue = edit.EditValue;
                    }
                    else if (edit.EditValue is DateTime && DATEEND_DAY.EditValue is DateTime && (DateTime)edit.EditValue > (DateTime)DATEEND_DAY.EditValue)
                    {
                        edit.EditValue = DATEEND_DAY.EditValue;
                    }

                }
                else if (sender.GetType() == typeof(DevExpress.XtraEditors.TimeEdit))
                {
                    DevExpress.XtraEditors.TimeEdit edit = (DevExpress.XtraEditors.TimeEdit)sender;

                    if (edit.Time.TimeOfDay < FROM_DAY.Time.TimeOfDay)
                    {
                        FROM_DAY.Time = edit.Time;
                    }
                }
                if (m_bStartUp == false)
                    InitDayView();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }

        }

        /// <summary>
        /// Index 0 means not landscape. Every other index sets m_bDayLandscape to true, and the
        /// rebuilt day view reads that field.
        /// </summary>
        private void DAYPAPER_AUSRICHTUNG_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (DAYPAPER_AUSRICHTUNG.SelectedIndex == 0)
                {
                    m_bDayLandscape = false;
                }
                else
                {
                    m_bDayLandscape = true;
                }
                if (m_bStartUp == false)
                    InitDayView();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }


        private void LIST_PAPERFORMAT_DAY_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {

                if (m_bStartUp == false)
                    InitDayView();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        private void TXT_DAYMARGIN_TextChanged(object sender, EventArgs e)
        {
            try
            {

                if (m_bStartUp == false)
                    InitDayView();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Must be wired only to a TimeEdit. The as-cast yields null otherwise, and the resulting
        /// exception is wrapped and rethrown. If the from time equals maxTime, or is later than
        /// TO_DAY, it resets to minTime. For example, with TO at 17:00, a FROM of 18:00 becomes
        /// minTime. The handler is detached around the assignment so the reset does not re-enter
        /// this method.
        /// </summary>
        private void FROM_DAY_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                DevExpress.XtraEditors.TimeEdit _sender = sender as DevExpress.XtraEditors.TimeEdit;

                if (_sender.EditValue != null && _sender.Time.TimeOfDay == maxTime.TimeOfDay)
                {
                    FROM_DAY.EditValueChanged -= new EventHandler(FROM_DAY_EditValueChanged);
                    _sender.Time = minTime;
                    FROM_DAY.EditValueChanged += new EventHandler(FROM_DAY_EditValueChanged);
                }
                else if (_sender.EditValue != null && _sender.Time.TimeOfDay > TO_DAY.Time.TimeOfDay)
                {
                    FROM_DAY.EditValueChanged -= new EventHandler(FROM_DAY_EditValueChanged);
                    _sender.Time = minTime;
                    FROM_DAY.EditValueChanged += new EventHandler(FROM_DAY_EditValueChanged);
                }
                if (m_bStartUp == false)
                    InitDayView();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Mirrors the FROM_DAY rule. A to time past maxTime, or earlier than FROM_DAY, becomes
        /// maxTime. For example, with FROM at 09:00, a TO of 08:00 becomes maxTime. The handler is
        /// detached while the value is set so it does not run again for its own change.
        /// </summary>
        private void TO_DAY_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                DevExpress.XtraEditors.TimeEdit _sender = sender as DevExpress.XtraEditors.TimeEdit;

                if (_sender.EditValue != null && _sender.Time.TimeOfDay > maxTime.TimeOfDay)
                {
                    TO_DAY.EditValueChanged -= new EventHandler(TO_DAY_EditValueChanged);
                    _sender.Time = maxTime;
                    TO_DAY.EditValueChanged += new EventHandler(TO_DAY_EditValueChanged);
                }
                else if (_sender.EditValue != null && _sender.Time.TimeOfDay < FROM_DAY.Time.TimeOfDay)
                {
                    TO_DAY.EditValueChanged -= new EventHandler(TO_DAY_EditValueChanged);
                    _sender.Time = maxTime;
                    TO_DAY.EditValueChanged += new EventHandler(TO_DAY_EditValueChanged);
                }
                if (m_bStartUp == false)
                    InitDayView();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Adds to the using list before removing from the available list. SelectedItem is read in
        /// both statements, and removing first would clear the selection, so the second read would
        /// be null.
        /// </summary>
        private void CB_RIGHT_DAY_Click(object sender, EventArgs e)
        {
            try
            {
                if (LIST_AVAILABLE_DAY.SelectedItem != null)
                {
                    LIST_USING_DAY.Items.Add(LIST_AVAILABLE_DAY.SelectedItem);
                    LIST_AVAILABLE_DAY.Items.Remove(LIST_AVAILABLE_DAY.SelectedItem);
                    if (m_bStartUp == false)
                        InitDayView();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Copies every item and then clears the source. Removing inside the foreach would change
        /// the collection while it is being enumerated, which throws. The rebuild here runs without
        /// the m_bStartUp check, and nothing happens when the list is empty.
        /// </summary>
        private void CB_RIGHTALL_DAY_Click(object sender, EventArgs e)
        {
            try
            {
                if (LIST_AVAILABLE_DAY.Items.Count != 0)
                {
                    foreach (Object p in LIST_AVAILABLE_DAY.Items)
                    {
                        LIST_USING_DAY.Items.Add(p);
                    }
                    LIST_AVAILABLE_DAY.Items.Clear();
                    InitDayView();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Same add-then-remove order as CB_RIGHT_DAY_Click, for the same reason. The rebuild here
        /// is not gated by m_bStartUp.
        /// </summary>
        private void CB_LEFT_DAY_Click(object sender, EventArgs e)
        {
            try
            {
                if (LIST_USING_DAY.SelectedItem != null)
                {
                    LIST_AVAILABLE_DAY.Items.Add(LIST_USING_DAY.SelectedItem);
                    LIST_USING_DAY.Items.Remove(LIST_USING_DAY.SelectedItem);
                    InitDayView();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Moves every used resource back to the available list, then rebuilds without checking
        /// m_bStartUp. Nothing happens when the using list is already empty.
        /// </summary>
        private void CB_LEFTALL_DAY_Click(object sender, EventArgs e)
        {
            try
            {
                if (LIST_USING_DAY.Items.Count != 0)
                {
                    foreach (Object p in LIST_USING_DAY.Items)
                    {
                        LIST_AVAILABLE_DAY.Items.Add(p);
                    }
                    LIST_USING_DAY.Items.Clear();
                    InitDayView();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Each text change rebuilds the day preview once start-up is over.
        /// </summary>
        private void RES_DAY_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_bStartUp == false)
                    InitDayView();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }


        #endregion
        #region WeekView

        /// <summary>
        /// Rebuilds the week preview on a value change once start-up is over, and wraps and
        /// rethrows any failure.
        /// </summary>
        private void WEEK_RES_PER_PAGE_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_bStartUp == false)
                    InitWeekView();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Week counterpart of DAY_DD_TextChanged, with the same date rules. For example, with end
        /// 20 Mar, a start set to 25 Mar snaps back to 20 Mar. The two type checks are separate ifs
        /// here, but a sender cannot match both, so at most one branch runs.
        /// </summary>
        private void WEEK_DD_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender.GetType() == typeof(DevExpress.XtraEditors.DateEdit))
                {
                    DevExpress.XtraEditors.DateEdit edit = (DevExpress.XtraEditors.DateEdit)sender;
                    if (edit.EditValue is DateTime && DATESTART_WEEK.EditValue is DateTime && (DateTime)edit.EditValue < (DateTime)DATESTART_WEEK.EditValue)
                    {
                        DATESTART_WEEK.EditValue = edit.EditValue;
                    }
                    else if (edit.EditValue is DateTime && DATEEND_WEEK.EditValue is DateTime && (DateTime)edit.EditValue > (DateTime)DATEEND_WEEK.EditValue)
                    {
                        edit.EditValue = DATEEND_WEEK.EditValue;
                    }

                }
                if (sender.GetType() == typeof(DevExpress.XtraEditors.TimeEdit))
                {
                    DevExpress.XtraEditors.TimeEdit edit = (DevExpress.XtraEditors.TimeEdit)sender;

                    if (edit.Time.TimeOfDay < FROM_WEEK.Time.TimeOfDay)
                    {
                        FROM_WEEK.Time = edit.Time;
                    }
                }
                if (m_bStartUp == false)
                    InitWeekView();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Leaving the margin box rebuilds the week preview with the value entered there.
        /// </summary>
        private void TXT_WEEKMARG_Leave(object sender, EventArgs e)
        {
            try
            {
                if (m_bStartUp == false)
                    InitWeekView();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        private void WEEK_SPINNER_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_bStartUp == false)
                    InitWeekView();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }
        /// <summary>
        /// Same clamping as TO_DAY_EditValueChanged, checked against FROM_WEEK. A to time before
        /// FROM_WEEK, or past maxTime, becomes maxTime, with the handler detached while it is set.
        /// </summary>
        private void TO_WEEK_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                DevExpress.XtraEditors.TimeEdit _sender = sender as DevExpress.XtraEditors.TimeEdit;

                if (_sender.EditValue != null && _sender.Time.TimeOfDay > maxTime.TimeOfDay)
                {
                    TO_WEEK.EditValueChanged -= new EventHandler(TO_WEEK_EditValueChanged);
                    _sender.Time = maxTime;
                    TO_WEEK.EditValueChanged += new EventHandler(TO_WEEK_EditValueChanged);
                }
                else if (_sender.EditValue != null && _sender.Time.TimeOfDay < FROM_WEEK.Time.TimeOfDay)
                {
                    TO_WEEK.EditValueChanged -= new EventHandler(TO_WEEK_EditValueChanged);
                    _sender.Time = maxTime;
                    TO_WEEK.EditValueChanged += new EventHandler(TO_WEEK_EditValueChanged);
                }
                if (m_bStartUp == false)
                    InitWeekView();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Same rule as FROM_DAY_EditValueChanged, checked against TO_WEEK. A from time equal to
        /// maxTime, or later than TO_WEEK, becomes minTime.
        /// </summary>
        private void FROM_WEEK_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                DevExpress.XtraEditors.TimeEdit _sender = sender as DevExpress.XtraEditors.TimeEdit;

                if (_sender.EditValue != null && _sender.Time.TimeOfDay == maxTime.TimeOfDay)
                {
                    FROM_WEEK.EditValueChanged -= new EventHandler(FROM_WEEK_EditValueChanged);
                    _sender.Time = minTime;
                    FROM_WEEK.EditValueChanged += new EventHandler(FROM_WEEK_EditValueChanged);
                }
                else if (_sender.EditValue != null && _sender.Time.TimeOfDay > TO_WEEK.Time.TimeOfDay)
                {
                    FROM_WEEK.EditValueChanged -= new EventHandler(FROM_WEEK_EditValueChanged);
                    _sender.Time = minTime;
                    FROM_WEEK.EditValueChanged += new EventHandler(FROM_WEEK_EditValueChanged);
                }
                if (m_bStartUp == false)
                    InitWeekView();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Add-then-remove order keeps SelectedItem valid for both statements. The rebuild is not
        /// gated by m_bStartUp.
        /// </summary>
        private void CB_RIGHT_WEEK_Click(object sender, EventArgs e)
        {
            try
            {
                if (LIST_AVAILABLE_WEEK.SelectedItem != null)
                {
                    LIST_USING_WEEK.Items.Add(LIST_AVAILABLE_WEEK.SelectedItem);
                    LIST_AVAILABLE_WEEK.Items.Remove(LIST_AVAILABLE_WEEK.SelectedItem);
                    InitWeekView();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Items are copied first and the source is cleared afterwards, because the list cannot
        /// change while the foreach enumerates it.
        /// </summary>
        private void CB_RIGHTALL_WEEK_Click(object sender, EventArgs e)
        {
            try
            {
                if (LIST_AVAILABLE_WEEK.Items.Count != 0)
                {
                    foreach (Object p in LIST_AVAILABLE_WEEK.Items)
                    {
                        LIST_USING_WEEK.Items.Add(p);

                    }
                    LIST_AVAILABLE_WEEK.Items.Clear();
                    InitWeekView();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Returns the selected resource to the available list and refreshes the preview without
        /// the start-up check.
        /// </summary>
        private void CB_LEFT_WEEK_Click(object sender, EventArgs e)
        {
            try
            {
                if (LIST_USING_WEEK.SelectedItem != null)
                {
                    LIST_AVAILABLE_WEEK.Items.Add(LIST_USING_WEEK.SelectedItem);
                    LIST_USING_WEEK.Items.Remove(LIST_USING_WEEK.SelectedItem);
                    InitWeekView();
                }

            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Empties the using list back into the available list. An empty list skips the rebuild.
        /// </summary>
        private void CB_LEFTALL_WEEK_Click(object sender, EventArgs e)
        {
            try
            {
                if (LIST_USING_WEEK.Items.Count != 0)
                {
                    foreach (Object p in LIST_USING_WEEK.Items)
                    {
                        LIST_AVAILABLE_WEEK.Items.Add(p);
                    }
                    LIST_USING_WEEK.Items.Clear();
                    InitWeekView();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }
        private void WEEK_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_bStartUp == false)
                    InitWeekView();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Non-zero indexes, which InitWeekView treats as the horizontal layout, enable the time
        /// range and weekend options. Index 0 disables them, except CHECK_SHOW_TIMES_WEEK, which
        /// stays enabled for every index.
        /// </summary>
        private void RG_ARRANGEDAYS_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (RG_ARRANGEDAYS.SelectedIndex > 0)
                {
                    FROM_WEEK.Enabled = true;
                    TO_WEEK.Enabled = true;
                    CHECK_WEEK_NO_WEEKEND.Enabled = true;
                    CHECK_SHOW_TIMES_WEEK.Enabled = true;
                    CHECK_SHOW_XTRA_CELLS_WEEK.Enabled = true;
                }
                else
                {
                    FROM_WEEK.Enabled = false;
                    TO_WEEK.Enabled = false;
                    CHECK_WEEK_NO_WEEKEND.Enabled = false;
                    CHECK_SHOW_TIMES_WEEK.Enabled = true;
                    CHECK_SHOW_XTRA_CELLS_WEEK.Enabled = false;
                }
                if (m_bStartUp == false)
                    InitWeekView();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        private void CHECKWEEK_NO_WEEKEND_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_bStartUp == false)
                    InitWeekView();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }
        #endregion
        #region MonthView


        /// <summary>
        /// Applies only the date rule. For example, with start 1 Mar and end 31 Mar, an edit to 15
        /// Feb moves the start to 15 Feb. Senders of any other type skip straight to the rebuild,
        /// so there is no time clamping for the month view.
        /// </summary>
        private void MONTH_DD_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender.GetType() == typeof(DevExpress.XtraEditors.DateEdit))
                {
                    DevExpress.XtraEditors.DateEdit edit = (DevExpress.XtraEditors.DateEdit)sender;
                    if (edit.EditValue is DateTime && DATESTART_MONTH.EditValue is DateTime && (DateTime)edit.EditValue < (DateTime)DATESTART_MONTH.EditValue)
                    {
                        DATESTART_MONTH.EditValue = edit.EditValue;
                    }
                    else if (edit.EditValue is DateTime && DATEEND_MONTH.EditValue is DateTime && (DateTime)edit.EditValue > (DateTime)DATEEND_MONTH.EditValue)
                    {
                        edit.EditValue = DATEEND_MONTH.EditValue;
                    }

                }
                if (m_bStartUp == false)
                    InitMonthView();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Applies a new month margin when focus leaves the box. The m_bStartUp check skips this
        /// during set-up.
        /// </summary>
        private void TXT_MONTHMARG_Leave(object sender, EventArgs e)
        {
            try
            {

                if (m_bStartUp == false)
                    InitMonthView();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// Each month checkbox toggle regenerates the month preview with the new setting.
        /// </summary>
        private void CHECK_MONTH_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_bStartUp == false)
                    InitMonthView();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        #endregion
 
        #endregion
    }
}
