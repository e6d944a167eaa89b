/*
 * Builds the detail printout of the scheduler. CreateDetailView replaces rpt with a new
 * XtraSchedulerReport and fills its single detail band with absolutely placed labels and page
 * breaks, one group of labels per appointment in the chosen date range. Paper size, orientation
 * and margins come from the form's detail controls. The layout depends on two choices: whether a
 * break is wanted per day, week or month, and whether a day's appointments are grouped under
 * resource headings. Every path moves one vertical cursor, dX, and uses LastApptDay, GroupedbyDay
 * and, when grouping, lastid and DateIndicatorSet to decide when to add a date header, a resource
 * heading or a break.
 */
using BLL;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Reporting;
using Gartarel.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace Gartarel.Views
{
    public partial class SchedulerReportCustomizer : XtraForm
    {
        /// <summary>
        /// Nothing is returned; the result is the rpt field, which ends up holding the finished
        /// report. The method reads the detail controls directly, so they must already be populated
        /// when it runs. LIST_PAPERFORMAT_DETAIL.SelectedItem must hold a boxed PaperKind, because
        /// the unboxing cast below throws on any other value or on no selection. Every Font
        /// constructor below throws ArgumentException when its size control truncates to zero or
        /// less.
        /// </summary>
        private void CreateDetailView()
        {
            // Orientation is keyed on position, not text. Index 0 of DETAIL_PAPERAUSRICHTUNG means
            // portrait; every other index, including -1 when nothing is selected, means landscape.
            bool Landscape = false;
            if (DETAIL_PAPERAUSRICHTUNG.SelectedIndex != 0) Landscape = true;

            // A fresh report is made on each call, so repeated runs never stack controls onto an
            // older band. The DetailBand added here is the one GetBandByType finds further down,
            // and every label and page break goes into it.
            rpt = new XtraSchedulerReport();
            rpt.Bands.Add(new DetailBand());
            // The print adapter is built over m_Scheduler. Only the time interval and the resource
            // validation handler set below belong to this report alone.
            rpt.SchedulerAdapter = new SchedulerControlPrintAdapter(m_Scheduler);
            // Only the date part of the start picker is kept, and the time becomes 00:00:01.
            // Whatever hour is picked, say 14:30, the range still begins one second after midnight
            // of that day. The week and month code below takes .Date of this value again, so that
            // one second is dropped there.
            rpt.SchedulerAdapter.TimeInterval.Start = new DateTime(DATESTART_DETAIL.DateTime.Year, DATESTART_DETAIL.DateTime.Month, DATESTART_DETAIL.DateTime.Day, 00, 00, 01);
            // The end is moved to the last second of the end day. A range whose start and end
            // dates are equal therefore still covers that whole day, from 00:00:01 to 23:59:59.
            rpt.SchedulerAdapter.TimeInterval.End = new DateTime(DATEEND_DETAIL.DateTime.Year, DATEEND_DETAIL.DateTime.Month, DATEEND_DETAIL.DateTime.Day, 23, 59, 59);
            // The handler is attached to this adapter instance. A new adapter is created on every
            // call, so it is never attached twice to the same adapter.
            rpt.SchedulerAdapter.ValidateResources += new ResourcesValidationEventHandler(SchedulerAdapter_DETAIL_ValidateResources);
            // This call must come after both interval bounds are set, because it receives them
            // together with LIST_USING_DETAIL. Every appointment fetch in the branches below runs
            // after it.
            GetAppointmentSource(rpt.SchedulerAdapter.TimeInterval.Start, rpt.SchedulerAdapter.TimeInterval.End, LIST_USING_DETAIL);


            // GetAppointmentsFromResource fills this in each layout branch. If
            // CHECK_DETAIL_EACHPAGE is checked but DD_STARTEACH shows none of the day, week or
            // month strings, no branch runs and the band gets no controls. The page setup below is
            // still applied in that case.
            AppointmentBaseCollection appointments = null;


            rpt.Landscape = Landscape;
            // The combo must hold PaperKind values themselves. A string, or an empty selection,
            // makes this cast throw before any layout is built.
            rpt.PaperKind = (PaperKind)LIST_PAPERFORMAT_DETAIL.SelectedItem;
            // Margins are parsed from free text through ObjectFactory.DB2Net_Int. Every label
            // width below subtracts them from the page width, so they must be set before any label
            // is created.
            rpt.Margins.Bottom = ObjectFactory.DB2Net_Int(TXT_DETAILMARG_BOTTOM.Text);
            rpt.Margins.Top = ObjectFactory.DB2Net_Int(TXT_DETAILMARG_TOP.Text);
            rpt.Margins.Left = ObjectFactory.DB2Net_Int(TXT_DETAILMARG_LEFT.Text);
            rpt.Margins.Right = ObjectFactory.DB2Net_Int(TXT_DETAILMARG_RIGHT.Text);

            // dX is the vertical position inside the band where the next row goes, and each added
            // label moves it down. It starts at 50 here, but only the day-per-page branch keeps
            // that value; the week, month and continuous branches reset it to 0.
            Band band = rpt.Bands.GetBandByType(typeof(DetailBand));
            int dX = 50;

            // There are two shared fonts. ApptFont is used for subject and description text.
            // ApptFontBold, built from the separate date font controls, is used for date headers.
            // The int cast truncates each size, so 10.75 becomes 10 and anything below 1 becomes
            // 0, which the Font constructor rejects.
            Font ApptFont = new Font(FONTAPPT_DETAIL.Text, (int)SIZEAPPT_DETAIL.Value);
            Font ApptFontBold = new Font(FONTDATE_DETAIL.Text, (int)SIZEDATE_DETAIL.Value, FontStyle.Bold);

            // There are two layouts. With the box checked, breaks are inserted per day, week or
            // month as chosen in DD_STARTEACH. Without it, the continuous list in the final else
            // branch runs and adds no page breaks at all.
            if (CHECK_DETAIL_EACHPAGE.Checked)
            {
                // The branch is chosen by comparing the displayed text with the localized Strings
                // resources. The drop-down items must therefore match those strings exactly, or no
                // branch runs.
                if (DD_STARTEACH.Text == Strings.SCR_DETAIL_DAY)
                {
                    // GroupedbyDay is true while the current day's header is in place. Starting it
                    // at false makes the first appointment get a header whether or not its date is
                    // later than LastApptDay.
                    bool GroupedbyDay = false;
                    appointments = GetAppointmentsFromResource(rpt);

                    // LastApptDay holds the date of the last printed appointment and starts at the
                    // range start date. A new header is forced only when an appointment's date is
                    // strictly later, so days are separated correctly only when appointments
                    // arrive in ascending date order.
                    DateTime LastApptDay = rpt.SchedulerAdapter.TimeInterval.Start.Date;
                    // Grouped mode prints each day's appointments together. It puts a resource
                    // heading, an indicator plus the resource name, above each run of consecutive
                    // appointments that share a resource.
                    if (CHECK_DETAIL_GROUP.Checked)
                    {
                        // DateIndicatorSet says whether a resource heading is already in place for
                        // the current run. lastid keeps the ResourceId text of the last printed
                        // appointment, and "" means nothing has been printed yet.
                        bool DateIndicatorSet = false;
                        string lastid = "";
                        // apptList records every appointment already printed. The outer check and
                        // the inner skip use it so that an appointment reached again through
                        // another appointment's day prints only once.
                        List<Appointment> apptList = new List<Appointment>();

                        foreach (Appointment appt in appointments)
                        {
                            // An unprinted appointment acts as the seed for its calendar day. The
                            // whole day is then printed in one pass, which is why later seeds from
                            // the same day are skipped.
                            if (!apptList.Contains(appt))
                            {
                                // The same collection is queried for the seed's day, from 00:00:00
                                // to 23:59:59. The day's appointments therefore print in the order
                                // this query returns them, not in the outer loop's order.
                                foreach (Appointment sameapptday in appointments.GetAppointments(new TimeInterval(new DateTime(appt.Start.Year, appt.Start.Month, appt.Start.Day, 00, 00, 00), new DateTime(appt.Start.Year, appt.Start.Month, appt.Start.Day, 23, 59, 59))))
                                {
                                    // This skip covers appointments that the day query returns
                                    // again. One example is an appointment spanning two days that
                                    // was already printed under the earlier day.
                                    if (apptList.Contains(sameapptday)) continue;
                                    // A strictly later date clears GroupedbyDay. That triggers a
                                    // new break and header just below and, through the next test,
                                    // a new resource heading.
                                    if (sameapptday.Start.Date > LastApptDay)
                                    {
                                        GroupedbyDay = false;

                                    }
                                    // A resource heading is needed in three cases: nothing is
                                    // printed yet, the resource changes, or the same resource
                                    // continues onto a new day. For example, resources A, A, B on
                                    // one day get headings before the first A and before B. Then A
                                    // on the next day gets a fresh heading even though lastid is
                                    // A. This works because the test reads GroupedbyDay before the
                                    // header block sets it.
                                    if (lastid == "" || lastid != sameapptday.ResourceId.ToString() || (lastid == sameapptday.ResourceId.ToString() && !GroupedbyDay)) DateIndicatorSet = false;
                                    if (!GroupedbyDay)
                                    {



                                        // Each new day starts with a page break placed 5 units
                                        // above its header. This includes the first day, whose
                                        // break sits at 45 because dX starts at 50 in this branch.
                                        XRPageBreak pbBreak = new XRPageBreak();
                                        pbBreak.Location = new Point(0, dX - 5);
                                        band.Controls.Add(pbBreak);



                                        XRLabel dateLabel = new XRLabel();
                                        dateLabel.Text = sameapptday.Start.Date.ToLongDateString();
                                        // The header spans the printable width, which is the page
                                        // width minus both margins. A page 850 wide with margins
                                        // of 100 gives a header 650 wide.
                                        dateLabel.Size = new Size(rpt.PageSize.Width - rpt.Margins.Left - rpt.Margins.Right, dateLabel.Height);
                                        dateLabel.Location = new Point(0, dX);
                                        dateLabel.TextAlignment = TextAlignment.TopLeft;
                                        dateLabel.CanGrow = true;
                                        dateLabel.Font = ApptFontBold;
                                        dateLabel.CanShrink = false;
                                        dateLabel.WordWrap = false;
                                        band.Controls.Add(dateLabel);
                                        GroupedbyDay = true;
                                        // A header row takes 50 units; the resource heading and
                                        // the appointment rows go below it.
                                        dX += 50;
                                    }

                                    if (!DateIndicatorSet)
                                    {
                                        // The indicator sits 10 units below the top of the heading
                                        // row. The Width of the label it returns decides where the
                                        // resource name starts. A new underlined bold font is
                                        // created for each heading.
                                        XRLabel apptindicator = AddResourceIndicator(band, dX + 10, sameapptday.ResourceId.ToString(), new Font(FONTAPPT_DETAIL.Text, (int)SIZEAPPT_DETAIL.Value, FontStyle.Underline | FontStyle.Bold));
                                        XRLabel apptlabel = new XRLabel();
                                        // GetResourceName receives the ResourceId as text. This is
                                        // the same text that lastid compares, so the heading names
                                        // the resource that triggered it.
                                        apptlabel.Text = GetResourceName(sameapptday.ResourceId.ToString());
                                        // The name fills the rest of the printable width, starting
                                        // 5 units to the right of the indicator. For a 650-wide
                                        // area and an indicator 20 wide, the name is 650 - 20 - 5
                                        // = 625 wide.
                                        apptlabel.Size = new Size(rpt.PageSize.Width - rpt.Margins.Left - rpt.Margins.Right - apptindicator.Width - 5, apptlabel.Height);
                                        apptlabel.Location = new Point(apptindicator.Width + 5, dX);
                                        apptlabel.TextAlignment = TextAlignment.MiddleLeft;
                                        apptlabel.CanGrow = true;
                                        apptlabel.Font = new Font(FONTAPPT_DETAIL.Text, (int)SIZEAPPT_DETAIL.Value, FontStyle.Underline | FontStyle.Bold);
                                        apptlabel.CanShrink = true;
                                        apptlabel.WordWrap = false;
                                        band.Controls.Add(apptlabel);
                                        DateIndicatorSet = true;
                                        // A resource heading takes 30 units. A new day with a new
                                        // resource therefore moves dX by 50 + 30 = 80 before the
                                        // first appointment row.
                                        dX += 30;
                                    }

                                    XRLabel timeLabel = new XRLabel();
                                    // All-day appointments show the localized all-day text instead
                                    // of times. Otherwise both TimeSpan values print in their
                                    // default form, for example 09:30:00 - 10:15:00. Only the time
                                    // of day is shown, so an appointment ending on a later day
                                    // shows just its end clock time.
                                    if (sameapptday.AllDay) timeLabel.Text = Strings.ALL_DAY;
                                    else timeLabel.Text = sameapptday.Start.TimeOfDay + " - " + sameapptday.End.TimeOfDay;
                                    // Rows are placed 10 units above dX, so they slightly overlap
                                    // the bottom of the heading above them. In grouped mode the
                                    // time starts at the left edge of the band because the
                                    // resource heading has its own row.
                                    timeLabel.Location = new Point(0, dX - 10);
                                    timeLabel.CanGrow = true;
                                    timeLabel.Font = new Font(FONTAPPT_DETAIL.Text, (int)SIZEAPPT_DETAIL.Value, FontStyle.Bold);
                                    timeLabel.CanShrink = false;
                                    timeLabel.WordWrap = false;
                                    timeLabel.TextAlignment = TextAlignment.MiddleLeft;
                                    // AutoWidth sizes the label to its text. The label's Width is
                                    // then read right away to position and size the body label.
                                    timeLabel.AutoWidth = true;
                                    band.Controls.Add(timeLabel);


                                    XRLabel bodyLabel = new XRLabel();

                                    // The location is appended after a dash only when it is not
                                    // the empty string. This gives "Subject - Location" or just
                                    // "Subject".
                                    if (sameapptday.Location != "")
                                    {
                                        bodyLabel.Text = sameapptday.Subject + " - " + sameapptday.Location;
                                    }
                                    else
                                    {
                                        bodyLabel.Text = sameapptday.Subject;
                                    }
                                    bodyLabel.CanShrink = false;
                                    bodyLabel.Font = ApptFont;
                                    bodyLabel.CanGrow = true;
                                    bodyLabel.WordWrap = true;
                                    bodyLabel.TextAlignment = TextAlignment.MiddleLeft;
                                    bodyLabel.AutoWidth = true;
                                    // The body starts to the right of the time label and stops 100
                                    // units short of the right margin. With left and right margins
                                    // of 100, a time label 100 wide and PageWidth 850, x is 100 +
                                    // 100 + 50 = 250 and the width is 850 - (100 + 100 + 100 +
                                    // 150) = 400.
                                    bodyLabel.Location = new Point(rpt.Margins.Left + timeLabel.Width + 50, dX - 10);
                                    bodyLabel.Width = rpt.PageWidth - (rpt.Margins.Right + rpt.Margins.Left + timeLabel.Width + 150);
                                    band.Controls.Add(bodyLabel);
                                    // dX moves by the label's height as it is set now. CanGrow
                                    // lets a wrapped subject grow taller when printed, but dX
                                    // counts only the current height.
                                    dX += bodyLabel.Height;

                                    // A description gets its own label under the body, with the
                                    // same x and width, and only when the text is non-empty.
                                    // Multiline keeps any line breaks in the text.
                                    if (sameapptday.Description != "")
                                    {
                                        XRLabel descLabel = new XRLabel();
                                        descLabel.Text = sameapptday.Description;
                                        descLabel.CanShrink = false;
                                        descLabel.Multiline = true;
                                        descLabel.CanGrow = true;
                                        descLabel.Multiline = true;
                                        descLabel.Font = ApptFont;
                                        descLabel.WordWrap = true;
                                        descLabel.AutoWidth = true;
                                        descLabel.Width = rpt.PageWidth - (rpt.Margins.Right + rpt.Margins.Left + timeLabel.Width + 150);
                                        descLabel.Location = new Point(rpt.Margins.Left + timeLabel.Width + 50, dX - 10);
                                        band.Controls.Add(descLabel);
                                        dX += descLabel.Height;
                                    }
                                    // This bookkeeping feeds the next iteration. The date drives
                                    // the new-day test, lastid drives the resource heading test,
                                    // and apptList stops this appointment from printing again.
                                    LastApptDay = sameapptday.Start.Date;
                                    lastid = sameapptday.ResourceId.ToString();
                                    apptList.Add(sameapptday);
                                }


                            }
                        }
                    }
                    else
                    {
                        // Without grouping, appointments print in the collection's own order. Each
                        // one has its resource indicator, but there is no heading with the
                        // resource name.
                        foreach (Appointment appt in appointments)
                        {
                            // Only a later date starts a new day. An appointment dated earlier
                            // than the one before it stays under the current header instead of
                            // getting its own.
                            if (appt.Start.Date > LastApptDay) GroupedbyDay = false;
                            if (!GroupedbyDay)
                            {

                                XRPageBreak pbBreak = new XRPageBreak();
                                pbBreak.Location = new Point(0, dX - 5);
                                band.Controls.Add(pbBreak);


                                XRLabel dateLabel = new XRLabel();
                                dateLabel.Text = appt.Start.Date.ToLongDateString();
                                dateLabel.Size = new Size(rpt.PageSize.Width - rpt.Margins.Left - rpt.Margins.Right, dateLabel.Height);
                                dateLabel.Location = new Point(0, dX);
                                dateLabel.TextAlignment = TextAlignment.TopLeft;
                                dateLabel.CanGrow = true;
                                dateLabel.Font = ApptFontBold;
                                dateLabel.CanShrink = false;
                                dateLabel.WordWrap = false;
                                band.Controls.Add(dateLabel);
                                GroupedbyDay = true;
                                dX += 50;
                            }
                            // Here the indicator sits on the appointment's own row at dX, with no
                            // 10-unit offset. The time label is shifted right by the indicator's
                            // width plus 5, so each row shows the indicator, the time and the text
                            // side by side.
                            XRLabel apptindicator = AddResourceIndicator(band, dX, appt.ResourceId.ToString(), new Font(FONTAPPT_DETAIL.Text, (int)SIZEAPPT_DETAIL.Value, FontStyle.Underline | FontStyle.Bold));
                            XRLabel timeLabel = new XRLabel();
                            if (appt.AllDay) timeLabel.Text = Strings.ALL_DAY;
                            else timeLabel.Text = appt.Start.TimeOfDay + " - " + appt.End.TimeOfDay;
                            timeLabel.Location = new Point(apptindicator.Width + 5, dX - 10);
                            timeLabel.CanGrow = true;
                            timeLabel.Font = new Font(FONTAPPT_DETAIL.Text, (int)SIZEAPPT_DETAIL.Value, FontStyle.Bold);
                            timeLabel.CanShrink = false;
                            timeLabel.AutoWidth = true;
                            timeLabel.TextAlignment = TextAlignment.MiddleLeft;
                            timeLabel.WordWrap = false;
                            band.Controls.Add(timeLabel);


                            XRLabel bodyLabel = new XRLabel();

                            if (appt.Location != "")
                            {
                                bodyLabel.Text = appt.Subject + " - " + appt.Location;
                            }
                            else
                            {
                                bodyLabel.Text = appt.Subject;
                            }
                            bodyLabel.Font = ApptFont;
                            bodyLabel.WordWrap = true;
                            bodyLabel.AutoWidth = true;
                            bodyLabel.TextAlignment = TextAlignment.MiddleLeft;
                            bodyLabel.Location = new Point(rpt.Margins.Left + timeLabel.Width + 50, dX - 10);
                            bodyLabel.CanGrow = true;
                            bodyLabel.Width = rpt.PageWidth - (rpt.Margins.Right + rpt.Margins.Left + timeLabel.Width + 150);
                            bodyLabel.CanShrink = false;
                            band.Controls.Add(bodyLabel);
                            dX += bodyLabel.Height;
                            // In this path the description label has no AutoWidth, but it is
                            // otherwise placed and sized like the grouped one.
                            if (appt.Description != "")
                            {
                                XRLabel descLabel = new XRLabel();
                                descLabel.Text = appt.Description;
                                descLabel.CanShrink = false;
                                descLabel.Multiline = true;
                                descLabel.CanGrow = true;
                                descLabel.Font = ApptFont;
                                descLabel.Width = rpt.PageWidth - (rpt.Margins.Right + rpt.Margins.Left + timeLabel.Width + 150);
                                descLabel.WordWrap = true;
                                descLabel.Location = new Point(rpt.Margins.Left + timeLabel.Width + 50, dX - 10);
                                band.Controls.Add(descLabel);
                                dX += descLabel.Height;
                            }

                            // Only the date is tracked here. This path keeps no record of the
                            // resource and no list of printed appointments.
                            LastApptDay = appt.Start.Date;

                        }
                    }
                }
                else if (DD_STARTEACH.Text == Strings.SCR_DETAIL_WEEK)
                {
                    // Week mode cuts the range into calendar weeks that end on Sunday. It adds a
                    // page break after each week slice rather than before each day.
                    bool GroupedbyDay = false;
                    AppointmentBaseCollection appointmentsforweek = null;
                    appointments = GetAppointmentsFromResource(rpt);

                    int firstdaysperweek = 7;
                    // DayOfWeek counts from Sunday = 0 to Saturday = 6, so weekstart is the number
                    // of days from the start date to the next Sunday. A Wednesday start (3) gives
                    // 4 and a Saturday start (6) gives 1. A Sunday start (0) gives 7, which is the
                    // Sunday a week later.
                    int weekstart = firstdaysperweek - (int)rpt.SchedulerAdapter.TimeInterval.Start.Date.DayOfWeek;
                    // totadays counts the days, from the start date, already covered by earlier
                    // slices. lastday keeps the last loop index so the code after the loop can
                    // tell whether days are left over.
                    int totadays = 0;
                    int lastday = 0;
                    // This is the number of whole days between the start and end dates, raised to
                    // at least 7. The loop therefore always runs at least for i = 0 and i = 7.
                    double totaldays = (int)rpt.SchedulerAdapter.TimeInterval.End.Date.Subtract(rpt.SchedulerAdapter.TimeInterval.Start.Date).TotalDays;
                    if (totaldays < 7) totaldays = 7;
                    DateTime LastApptDay = rpt.SchedulerAdapter.TimeInterval.Start.Date;

                    // Week pages start at the top of the band. The first new-day test adds 50
                    // before the first header only if that appointment falls after the start date.
                    dX = 0;

                    if (CHECK_DETAIL_GROUP.Checked)
                    {
                        bool DateIndicatorSet = false;
                        string lastid = "";

                        List<Appointment> apptList = new List<Appointment>();
                        // i only counts passes in steps of 7; the slice bounds come from totadays
                        // and weekstart. For example, a 10-day range runs i = 0 and i = 7, lastday
                        // ends at 7, and the code after the loop handles the remaining days.
                        for (int i = 0; i <= totaldays; i += firstdaysperweek)
                        {
                            if (i == 0)
                            {
                                // The first slice runs from midnight of the start date through
                                // 23:59:59 of the following Sunday. For a Wednesday start,
                                // weekstart is 4, so the slice covers Wednesday to Sunday, which
                                // is days 0 to 4.
                                appointmentsforweek = appointments.GetAppointments(new TimeInterval(rpt.SchedulerAdapter.TimeInterval.Start.Date, new TimeSpan(weekstart, 23, 59, 59)));
                            }
                            else
                            {
                                // Later slices start the day after the previous slice ended and
                                // run weekstart days on. In the Wednesday example, the second pass
                                // has totadays 4 and weekstart 7, giving days 5 to 11, Monday to
                                // Sunday.
                                appointmentsforweek = appointments.GetAppointments(new TimeInterval(rpt.SchedulerAdapter.TimeInterval.Start.Date.AddDays(totadays + 1), rpt.SchedulerAdapter.TimeInterval.Start.Date.Add(new TimeSpan((totadays + weekstart), 23, 59, 59))));
                            }
                            foreach (Appointment appt in appointmentsforweek)
                            {
                                // This uses the same seed-per-day scheme as the day layout,
                                // limited to this week's slice. Unlike that layout, the inner loop
                                // does not skip appointments already in apptList; only this outer
                                // check uses the list.
                                if (!apptList.Contains(appt))
                                {
                                    foreach (Appointment sameapptday in appointmentsforweek.GetAppointments(new TimeInterval(new DateTime(appt.Start.Year, appt.Start.Month, appt.Start.Day, 00, 00, 00), new DateTime(appt.Start.Year, appt.Start.Month, appt.Start.Day, 23, 59, 59))))
                                    {
                                        // A new day adds 50 units of space before its header. Days
                                        // get no page break of their own here, so this gap is what
                                        // separates them on a page.
                                        if (sameapptday.Start.Date > LastApptDay.Date)
                                        {
                                            GroupedbyDay = false;
                                            dX += 50;
                                        }
                                        if (lastid == "" || lastid != sameapptday.ResourceId.ToString() || (lastid == sameapptday.ResourceId.ToString() && !GroupedbyDay)) DateIndicatorSet = false;
                                        if (!GroupedbyDay)
                                        {
                                            XRLabel dateLabel = new XRLabel();
                                            dateLabel.Text = sameapptday.Start.Date.ToLongDateString();
                                            dateLabel.Size = new Size(rpt.PageSize.Width - rpt.Margins.Left - rpt.Margins.Right, dateLabel.Height);
                                            dateLabel.Location = new Point(0, dX);
                                            dateLabel.TextAlignment = TextAlignment.TopLeft;
                                            dateLabel.CanGrow = true;
                                            dateLabel.Font = ApptFontBold;
                                            dateLabel.CanShrink = false;
                                            dateLabel.WordWrap = false;
                                            band.Controls.Add(dateLabel);
                                            GroupedbyDay = true;
                                            dX += 50;
                                        }
                                        if (!DateIndicatorSet)
                                        {
                                            XRLabel apptindicator = AddResourceIndicator(band, dX + 10, sameapptday.ResourceId.ToString(), new Font(FONTAPPT_DETAIL.Text, (int)SIZEAPPT_DETAIL.Value, FontStyle.Underline | FontStyle.Bold));
                                            XRLabel apptlabel = new XRLabel();
                                            apptlabel.Text = GetResourceName(sameapptday.ResourceId.ToString());
                                            // The name label takes the indicator's height rather
                                            // than its own, so both parts of the heading line up.
                                            apptlabel.Size = new Size(rpt.PageSize.Width - rpt.Margins.Left - rpt.Margins.Right - apptindicator.Width - 5, apptindicator.Height);
                                            apptlabel.Location = new Point(apptindicator.Width + 5, dX);
                                            apptlabel.TextAlignment = TextAlignment.MiddleLeft;
                                            apptlabel.CanGrow = true;
                                            apptlabel.Font = new Font(FONTAPPT_DETAIL.Text, (int)SIZEAPPT_DETAIL.Value, FontStyle.Underline | FontStyle.Bold);
                                            apptlabel.CanShrink = true;
                                            apptlabel.WordWrap = false;
                                            band.Controls.Add(apptlabel);
                                            DateIndicatorSet = true;
                                            dX += 30;
                                        }
                                        XRLabel timeLabel = new XRLabel();
                                        if (sameapptday.AllDay) timeLabel.Text = Strings.ALL_DAY;
                                        else timeLabel.Text = sameapptday.Start.TimeOfDay + " - " + sameapptday.End.TimeOfDay;
                                        timeLabel.Location = new Point(0, dX - 10);
                                        timeLabel.CanGrow = true;
                                        timeLabel.Font = new Font(FONTAPPT_DETAIL.Text, (int)SIZEAPPT_DETAIL.Value, FontStyle.Bold);
                                        timeLabel.CanShrink = false;
                                        timeLabel.WordWrap = false;
                                        timeLabel.TextAlignment = TextAlignment.MiddleLeft;
                                        timeLabel.AutoWidth = true;
                                        band.Controls.Add(timeLabel);


                                        XRLabel bodyLabel = new XRLabel();

                                        if (sameapptday.Location != "")
                                        {
                                            bodyLabel.Text = sameapptday.Subject + " - " + sameapptday.Location;
                                        }
                                        else
                                        {
                                            bodyLabel.Text = sameapptday.Subject;
                                        }
                                        bodyLabel.CanShrink = false;
                                        bodyLabel.Font = ApptFont;
                                        bodyLabel.CanGrow = true;
                                        bodyLabel.WordWrap = true;
                                        bodyLabel.TextAlignment = TextAlignment.MiddleLeft;
                                        bodyLabel.AutoWidth = true;
                                        bodyLabel.Location = new Point(rpt.Margins.Left + timeLabel.Width + 50, dX - 10);
                                        bodyLabel.Width = rpt.PageWidth - (rpt.Margins.Right + rpt.Margins.Left + timeLabel.Width + 150);
                                        band.Controls.Add(bodyLabel);
                                        dX += bodyLabel.Height;

                                        if (sameapptday.Description != "")
                                        {
                                            XRLabel descLabel = new XRLabel();
                                            descLabel.Text = sameapptday.Description;
                                            descLabel.CanShrink = false;
                                            descLabel.CanGrow = true;
                                            descLabel.Multiline = true;
                                            descLabel.Font = ApptFont;
                                            descLabel.AutoWidth = true;
                                            descLabel.WordWrap = true;
                                            descLabel.Location = new Point(rpt.Margins.Left + timeLabel.Width + 50, dX - 10);
                                            descLabel.Width = rpt.PageWidth - (rpt.Margins.Right + rpt.Margins.Left + timeLabel.Width + 150);
                                            band.Controls.Add(descLabel);
                                            dX += descLabel.Height;
                                        }

                                        LastApptDay = sameapptday.Start.Date;
                                        // LastApptDay is moved to the last second of the day.
                                        // Every test in this branch compares .Date, so the effect
                                        // is the same as storing the date alone.
                                        LastApptDay = LastApptDay.Date.Add(new TimeSpan(23, 59, 59));
                                        lastid = sameapptday.ResourceId.ToString();
                                        apptList.Add(sameapptday);

                                    }
                                }
                            }
                            // A break follows every slice except the one where i equals totaldays.
                            // With totaldays 14, the passes at i = 0 and 7 end in a break and the
                            // pass at 14 does not. With totaldays 10, both passes end in a break
                            // and the remaining days print on a new page.
                            if ((double)totaldays > (double)i)
                            {
                                XRPageBreak weekBreak = new XRPageBreak();
                                weekBreak.Location = new Point(0, dX);
                                band.Controls.Add(weekBreak);
                            }


                            // After the first pass, totadays equals the number of days to the
                            // first Sunday. Each later pass adds 7, so totadays + 1 is always the
                            // offset of the next Monday.
                            totadays += weekstart;
                            weekstart = firstdaysperweek;
                            lastday = i;
                        }
                        // If the loop stopped short of totaldays, one more slice is printed. With
                        // totaldays 10 and lastday 7, the difference of 3 triggers it. With
                        // totaldays 7 or 14, the difference is 0 and nothing more is printed. No
                        // page break follows this extra slice.
                        if (totaldays - lastday != 0)
                        {
                            // The extra slice uses the same bounds formula with the totadays and
                            // weekstart the loop left behind. It is therefore the next
                            // Monday-to-Sunday week after the last one printed.
                            appointmentsforweek = appointments.GetAppointments(new TimeInterval(rpt.SchedulerAdapter.TimeInterval.Start.Date.AddDays(totadays + 1), rpt.SchedulerAdapter.TimeInterval.Start.Date.Add(new TimeSpan((totadays + weekstart), 23, 59, 59))));
                            foreach (Appointment appt in appointmentsforweek)
                            {
                                if (!apptList.Contains(appt))
                                {
                                    foreach (Appointment sameapptday in appointmentsforweek.GetAppointments(new TimeInterval(new DateTime(appt.Start.Year, appt.Start.Month, appt.Start.Day, 00, 00, 00), new DateTime(appt.Start.Year, appt.Start.Month, appt.Start.Day, 23, 59, 59))))
                                    {
                                        if (sameapptday.Start.Date > LastApptDay.Date)
                                        {
                                            GroupedbyDay = false;
                                            dX += 50;
                                        }
                                        if (lastid == "" || lastid != sameapptday.ResourceId.ToString() || (lastid == sameapptday.ResourceId.ToString() && !GroupedbyDay)) DateIndicatorSet = false;
                                        if (!GroupedbyDay)
                                        {
                                            XRLabel dateLabel = new XRLabel();
                                            dateLabel.Text = sameapptday.Start.Date.ToLongDateString();
                                            dateLabel.Size = new Size(rpt.PageSize.Width - rpt.Margins.Left - rpt.Margins.Right, dateLabel.Height);
                                            dateLabel.Location = new Point(0, dX);
                                            dateLabel.TextAlignment = TextAlignment.TopLeft;
                                            dateLabel.CanGrow = true;
                                            dateLabel.Font = ApptFontBold;
                                            dateLabel.CanShrink = false;
                                            dateLabel.WordWrap = false;
                                            band.Controls.Add(dateLabel);
                                            GroupedbyDay = true;
                                            dX += 50;
                                        }
                                        // The heading here uses the same reset rule as above, but
                                        // the indicator sits 11 units below the row instead of 10.
                                        if (!DateIndicatorSet)
                                        {
                                            XRLabel apptindicator = AddResourceIndicator(band, dX + 11, sameapptday.ResourceId.ToString(), new Font(FONTAPPT_DETAIL.Text, (int)SIZEAPPT_DETAIL.Value, FontStyle.Underline | FontStyle.Bold));
                                            XRLabel apptlabel = new XRLabel();
                                            apptlabel.Text = GetResourceName(sameapptday.ResourceId.ToString());
                                            apptlabel.Size = new Size(rpt.PageSize.Width - rpt.Margins.Left - rpt.Margins.Right - apptindicator.Width - 5, apptindicator.Height);
                                            apptlabel.Location = new Point(apptindicator.Width + 5, dX);
                                            apptlabel.TextAlignment = TextAlignment.MiddleLeft;
                                            apptlabel.CanGrow = true;
                                            apptlabel.Font = new Font(FONTAPPT_DETAIL.Text, (int)SIZEAPPT_DETAIL.Value, FontStyle.Underline | FontStyle.Bold);
                                            apptlabel.CanShrink = true;
                                            apptlabel.WordWrap = false;
                                            band.Controls.Add(apptlabel);
                                            DateIndicatorSet = true;
                                            dX += 30;
                                        }
                                        XRLabel timeLabel = new XRLabel();
                                        if (sameapptday.AllDay) timeLabel.Text = Strings.ALL_DAY;
                                        else timeLabel.Text = sameapptday.Start.TimeOfDay + " - " + sameapptday.End.TimeOfDay;
                                        timeLabel.Location = new Point(0, dX - 10);
                                        timeLabel.CanGrow = true;
                                        timeLabel.Font = new Font(FONTAPPT_DETAIL.Text, (int)SIZEAPPT_DETAIL.Value, FontStyle.Bold);
                                        timeLabel.CanShrink = false;
                                        timeLabel.WordWrap = false;
                                        timeLabel.TextAlignment = TextAlignment.MiddleLeft;
                                        timeLabel.AutoWidth = true;
                                        band.Controls.Add(timeLabel);


                                        XRLabel bodyLabel = new XRLabel();

                                        if (sameapptday.Location != "")
                                        {
                                            bodyLabel.Text = sameapptday.Subject + " - " + sameapptday.Location;
                                        }
                                        else
                                        {
                                            bodyLabel.Text = sameapptday.Subject;
                                        }
                                        bodyLabel.CanShrink = false;
                                        bodyLabel.Font = ApptFont;
                                        bodyLabel.CanGrow = true;
                                        bodyLabel.WordWrap = true;
                                        bodyLabel.TextAlignment = TextAlignment.MiddleLeft;
                                        bodyLabel.AutoWidth = true;
                                        bodyLabel.Location = new Point(rpt.Margins.Left + timeLabel.Width + 50, dX - 10);
                                        bodyLabel.Width = rpt.PageWidth - (rpt.Margins.Right + rpt.Margins.Left + timeLabel.Width + 150);
                                        band.Controls.Add(bodyLabel);
                                        dX += bodyLabel.Height;

                                        if (sameapptday.Description != "")
                                        {
                                            XRLabel descLabel = new XRLabel();
                                            descLabel.Text = sameapptday.Description;
                                            descLabel.CanShrink = false;
                                            descLabel.CanGrow = true;
                                            descLabel.Multiline = true;
                                            descLabel.Font = ApptFont;
                                            descLabel.AutoWidth = true;
                                            descLabel.WordWrap = true;
                                            descLabel.Location = new Point(rpt.Margins.Left + timeLabel.Width + 50, dX - 10);
                                            descLabel.Width = rpt.PageWidth - (rpt.Margins.Right + rpt.Margins.Left + timeLabel.Width + 150);
                                            band.Controls.Add(descLabel);
                                            dX += descLabel.Height;
                                        }

                                        LastApptDay = sameapptday.Start.Date;
                                        LastApptDay = LastApptDay.Date.Add(new TimeSpan(23, 59, 59));
                                        lastid = sameapptday.ResourceId.ToString();
                                        apptList.Add(sameapptday);


                                    }
                                }
                            }


                        }

                    }
                    else
                    {
                        // Ungrouped weeks use the same slicing. Each appointment of a slice prints
                        // in turn, with the indicator on its own row and no heading for the
                        // resource name.
                        for (int i = 0; i <= totaldays; i += firstdaysperweek)
                        {
                            if (i == 0)
                            {
                                // This calls the static GetAppointmentsFromSortedCollection with
                                // the full list and the slice interval. The grouped path and the
                                // extra slice below use the instance GetAppointments instead.
                                appointmentsforweek = DevExpress.XtraScheduler.AppointmentBaseCollection.GetAppointmentsFromSortedCollection(appointments, new TimeInterval(rpt.SchedulerAdapter.TimeInterval.Start.Date, new TimeSpan(weekstart, 23, 59, 59)));
                            }
                            else
                            {
                                appointmentsforweek = DevExpress.XtraScheduler.AppointmentBaseCollection.GetAppointmentsFromSortedCollection(appointments, new TimeInterval(rpt.SchedulerAdapter.TimeInterval.Start.Date.AddDays(totadays + 1), rpt.SchedulerAdapter.TimeInterval.Start.Date.Add(new TimeSpan((totadays + weekstart), 23, 59, 59))));
                            }
                            foreach (Appointment appt in appointmentsforweek)
                            {

                                // A new day adds 50 units of space, as in grouped weeks, and
                                // clears GroupedbyDay so a header follows.
                                if (appt.Start.Date > LastApptDay.Date)
                                {
                                    GroupedbyDay = false;
                                    dX += 50;
                                }
                                if (!GroupedbyDay)
                                {
                                    XRLabel dateLabel = new XRLabel();
                                    dateLabel.Text = appt.Start.Date.ToLongDateString();
                                    dateLabel.Size = new Size(rpt.PageSize.Width - rpt.Margins.Left - rpt.Margins.Right, dateLabel.Height);
                                    dateLabel.Location = new Point(0, dX);
                                    dateLabel.TextAlignment = TextAlignment.TopLeft;
                                    dateLabel.CanGrow = true;
                                    dateLabel.Font = ApptFontBold;
                                    dateLabel.CanShrink = false;
                                    dateLabel.WordWrap = false;
                                    band.Controls.Add(dateLabel);
                                    GroupedbyDay = true;
                                    dX += 50;
                                }
                                // The indicator sits on the row at dX, and the time label starts
                                // right after it.
                                XRLabel apptindicator = AddResourceIndicator(band, dX, appt.ResourceId.ToString(), new Font(FONTAPPT_DETAIL.Text, (int)SIZEAPPT_DETAIL.Value, FontStyle.Underline | FontStyle.Bold));
                                XRLabel timeLabel = new XRLabel();
                                if (appt.AllDay) timeLabel.Text = Strings.ALL_DAY;
                                else timeLabel.Text = appt.Start.TimeOfDay + " - " + appt.End.TimeOfDay;
                                timeLabel.Location = new Point(apptindicator.Width + 5, dX - 10);
                                timeLabel.CanGrow = true;
                                timeLabel.Font = new Font(FONTAPPT_DETAIL.Text, (int)SIZEAPPT_DETAIL.Value, FontStyle.Bold);
                                timeLabel.CanShrink = false;
                                timeLabel.WordWrap = false;
                                timeLabel.TextAlignment = TextAlignment.MiddleLeft;
                                timeLabel.AutoWidth = true;
                                band.Controls.Add(timeLabel);


                                XRLabel bodyLabel = new XRLabel();

                                if (appt.Location != "")
                                {
                                    bodyLabel.Text = appt.Subject + " - " + appt.Location;
                                }
                                else
                                {
                                    bodyLabel.Text = appt.Subject;
                                }
                                bodyLabel.CanShrink = false;
                                bodyLabel.Font = ApptFont;
                                bodyLabel.CanGrow = true;
                                bodyLabel.WordWrap = true;
                                bodyLabel.TextAlignment = TextAlignment.MiddleLeft;
                                bodyLabel.AutoWidth = true;
                                bodyLabel.Location = new Point(rpt.Margins.Left + timeLabel.Width + 50, dX - 10);
                                bodyLabel.Width = rpt.PageWidth - (rpt.Margins.Right + rpt.Margins.Left + timeLabel.Width + 150);
                                band.Controls.Add(bodyLabel);
                                dX += bodyLabel.Height;

                                if (appt.Description != "")
                                {
                                    XRLabel descLabel = new XRLabel();
                                    descLabel.Text = appt.Description;
                                    descLabel.CanShrink = false;
                                    descLabel.CanGrow = true;
                                    descLabel.Font = ApptFont;
                                    descLabel.Multiline = true;
                                    descLabel.AutoWidth = true;
                                    descLabel.WordWrap = true;
                                    descLabel.Location = new Point(rpt.Margins.Left + timeLabel.Width + 50, dX - 10);
                                    descLabel.Width = rpt.PageWidth - (rpt.Margins.Right + rpt.Margins.Left + timeLabel.Width + 150);
                                    band.Controls.Add(descLabel);
                                    dX += descLabel.Height;
                                }

                                LastApptDay = appt.Start.Date;
                                LastApptDay = LastApptDay.Date.Add(new TimeSpan(23, 59, 59));

                            }
                            // Breaks follow the same rule as in grouped weeks: after every pass
                            // except the one where i equals totaldays.
                            if ((double)totaldays > (double)i)
                            {
                                XRPageBreak weekBreak = new XRPageBreak();
                                weekBreak.Location = new Point(0, dX);
                                band.Controls.Add(weekBreak);
                            }


                            // This loop never assigns lastday, so it stays 0. Since totaldays is
                            // at least 7, the check below is always true, and one extra slice is
                            // always printed after the last pass here, unlike in the grouped path.
                            totadays += weekstart;
                            weekstart = firstdaysperweek;
                        }
                        if (totaldays - lastday != 0)
                        {
                            // The extra slice is fetched with the instance GetAppointments, not
                            // the static helper used inside the loop.
                            appointmentsforweek = appointments.GetAppointments(new TimeInterval(rpt.SchedulerAdapter.TimeInterval.Start.Date.AddDays(totadays + 1), rpt.SchedulerAdapter.TimeInterval.Start.Date.Add(new TimeSpan((totadays + weekstart), 23, 59, 59))));
                            foreach (Appointment appt in appointmentsforweek)
                            {
                                if (appt.Start.Date > LastApptDay.Date)
                                {
                                    GroupedbyDay = false;
                                    dX += 50;
                                }
                                if (!GroupedbyDay)
                                {
                                    XRLabel dateLabel = new XRLabel();
                                    dateLabel.Text = appt.Start.Date.ToLongDateString();
                                    dateLabel.Size = new Size(rpt.PageSize.Width - rpt.Margins.Left - rpt.Margins.Right, dateLabel.Height);
                                    dateLabel.Location = new Point(0, dX);
                                    dateLabel.TextAlignment = TextAlignment.TopLeft;
                                    dateLabel.CanGrow = true;
                                    dateLabel.Font = ApptFontBold;
                                    dateLabel.CanShrink = false;
                                    dateLabel.WordWrap = false;
                                    band.Controls.Add(dateLabel);
                                    GroupedbyDay = true;
                                    dX += 50;
                                }
                                XRLabel apptindicator = AddResourceIndicator(band, dX, appt.ResourceId.ToString(), new Font(FONTAPPT_DETAIL.Text, (int)SIZEAPPT_DETAIL.Value, FontStyle.Underline | FontStyle.Bold));
                                XRLabel timeLabel = new XRLabel();
                                if (appt.AllDay) timeLabel.Text = Strings.ALL_DAY;
                                else timeLabel.Text = appt.Start.TimeOfDay + " - " + appt.End.TimeOfDay;
                                timeLabel.Location = new Point(apptindicator.Width + 5, dX - 10);
                                timeLabel.CanGrow = true;
                                timeLabel.Font = new Font(FONTAPPT_DETAIL.Text, (int)SIZEAPPT_DETAIL.Value, FontStyle.Bold);
                                timeLabel.CanShrink = false;
                                timeLabel.WordWrap = false;
                                timeLabel.TextAlignment = TextAlignment.MiddleLeft;
                                timeLabel.AutoWidth = true;
                                band.Controls.Add(timeLabel);


                                XRLabel bodyLabel = new XRLabel();

                                if (appt.Location != "")
                                {
                                    bodyLabel.Text = appt.Subject + " - " + appt.Location;
                                }
                                else
                                {
                                    bodyLabel.Text = appt.Subject;
                                }
                                bodyLabel.CanShrink = false;
                                bodyLabel.Font = ApptFont;
                                bodyLabel.CanGrow = true;
                                bodyLabel.WordWrap = true;
                                bodyLabel.TextAlignment = TextAlignment.MiddleLeft;
                                bodyLabel.AutoWidth = true;
                                bodyLabel.Location = new Point(rpt.Margins.Left + timeLabel.Width + 50, dX - 10);
                                bodyLabel.Width = rpt.PageWidth - (rpt.Margins.Right + rpt.Margins.Left + timeLabel.Width + 150);
                                band.Controls.Add(bodyLabel);
                                dX += bodyLabel.Height;

                                if (appt.Description != "")
                                {
                                    XRLabel descLabel = new XRLabel();
                                    descLabel.Text = appt.Description;
                                    descLabel.CanShrink = false;
                                    descLabel.CanGrow = true;
                                    descLabel.Font = ApptFont;
                                    descLabel.Multiline = true;
                                    descLabel.AutoWidth = true;
                                    descLabel.WordWrap = true;
                                    descLabel.Location = new Point(rpt.Margins.Left + timeLabel.Width + 50, dX - 10);
                                    descLabel.Width = rpt.PageWidth - (rpt.Margins.Right + rpt.Margins.Left + timeLabel.Width + 150);
                                    band.Controls.Add(descLabel);
                                    dX += descLabel.Height;
                                }
                                LastApptDay = appt.Start.Date;
                                LastApptDay = LastApptDay.Date.Add(new TimeSpan(23, 59, 59));


                            }
                        }
                    }




                }
                else if (DD_STARTEACH.Text == Strings.SCR_DETAIL_MONTH)
                {
                    // Month mode fetches appointments in fixed 30-day slices counted from the
                    // start date. The page break comes from a change in month number between
                    // consecutive appointments, not from the slice edges.
                    bool GroupedbyDay = false;
                    appointments = GetAppointmentsFromResource(rpt);
                    // Whole days in the range, with no 7-day minimum. A single-day range gives 0,
                    // so the slice loops below run once.
                    double totaldays = (int)rpt.SchedulerAdapter.TimeInterval.End.Date.Subtract(rpt.SchedulerAdapter.TimeInterval.Start.Date).TotalDays;
                    DateTime LastApptDay = rpt.SchedulerAdapter.TimeInterval.Start.Date;
                    // Both the cursor and LastApptDay restart, so the first month test compares
                    // against the month of the start date.
                    dX = 0;
                    if (CHECK_DETAIL_GROUP.Checked)
                    {
                        bool DateIndicatorSet = false;
                        string lastid = "";
                        // Slices are 30 days long regardless of calendar months. Counted from the
                        // start date, they cover days 0 to 29, 30 to 59 and so on, each as a
                        // 30-day interval from its first midnight.
                        int subtractMonthDays = 30;


                        // apptList is shared across all slices, so the outer check also holds
                        // across slice boundaries.
                        List<Appointment> apptList = new List<Appointment>();
                        // i runs up to totaldays, so the slice holding the last day is always
                        // included.
                        for (int i = 0; i <= totaldays; i += subtractMonthDays)
                        {
                            // An appointment that crosses a slice edge can be returned by both
                            // slices. The outer apptList check stops it from being used as a seed
                            // a second time.
                            AppointmentBaseCollection appointmentsformonth = appointments.GetAppointments(new TimeInterval(rpt.SchedulerAdapter.TimeInterval.Start.Date.AddDays(i), new TimeSpan(subtractMonthDays, 0, 0, 0)));
                            foreach (Appointment appt in appointmentsformonth)
                            {
                                if (!apptList.Contains(appt))
                                {
                                    foreach (Appointment sameapptday in appointmentsformonth.GetAppointments(new TimeInterval(new DateTime(appt.Start.Year, appt.Start.Month, appt.Start.Day, 00, 00, 00), new DateTime(appt.Start.Year, appt.Start.Month, appt.Start.Day, 23, 59, 59))))
                                    {
                                        if (sameapptday.Start.Date > LastApptDay.Date)
                                        {
                                            GroupedbyDay = false;
                                            dX += 50;
                                        }
                                        // A break is added when this appointment's month number
                                        // differs from LastApptDay's. LastApptDay starts at the
                                        // range start, so a first appointment in a later month
                                        // than the start date gets a break before it. Only Month
                                        // is compared, not Year, so two dates twelve months apart
                                        // count as the same month.
                                        if (sameapptday.Start.Date.Month != LastApptDay.Date.Month)
                                        {
                                            XRPageBreak monthBreak = new XRPageBreak();
                                            monthBreak.Location = new Point(0, dX);
                                            band.Controls.Add(monthBreak);
                                        }
                                        if (lastid == "" || lastid != sameapptday.ResourceId.ToString() || (lastid == sameapptday.ResourceId.ToString() && !GroupedbyDay)) DateIndicatorSet = false;
                                        if (!GroupedbyDay)
                                        {
                                            XRLabel dateLabel = new XRLabel();
                                            dateLabel.Text = sameapptday.Start.Date.ToLongDateString();
                                            dateLabel.Size = new Size(rpt.PageSize.Width - rpt.Margins.Left - rpt.Margins.Right, dateLabel.Height);
                                            dateLabel.Location = new Point(0, dX);
                                            dateLabel.TextAlignment = TextAlignment.TopLeft;
                                            dateLabel.CanGrow = true;
                                            dateLabel.Font = ApptFontBold;
                                            dateLabel.CanShrink = false;
                                            dateLabel.WordWrap = false;
                                            band.Controls.Add(dateLabel);
                                            GroupedbyDay = true;
                                            dX += 50;
                                        }
                                        if (!DateIndicatorSet)
                                        {
                                            XRLabel apptindicator = AddResourceIndicator(band, dX + 10, sameapptday.ResourceId.ToString(), new Font(FONTAPPT_DETAIL.Text, (int)SIZEAPPT_DETAIL.Value, FontStyle.Underline | FontStyle.Bold));
                                            XRLabel apptlabel = new XRLabel();
                                            apptlabel.Text = GetResourceName(sameapptday.ResourceId.ToString());
                                            apptlabel.Size = new Size(rpt.PageSize.Width - rpt.Margins.Left - rpt.Margins.Right - apptindicator.Width - 5, apptindicator.Height);
                                            apptlabel.Location = new Point(apptindicator.Width + 5, dX);
                                            apptlabel.TextAlignment = TextAlignment.MiddleLeft;
                                            apptlabel.CanGrow = true;
                                            apptlabel.Font = new Font(FONTAPPT_DETAIL.Text, (int)SIZEAPPT_DETAIL.Value, FontStyle.Underline | FontStyle.Bold);
                                            apptlabel.CanShrink = true;
                                            apptlabel.WordWrap = false;
                                            band.Controls.Add(apptlabel);
                                            DateIndicatorSet = true;
                                            dX += 30;
                                        }
                                        XRLabel timeLabel = new XRLabel();
                                        if (sameapptday.AllDay) timeLabel.Text = Strings.ALL_DAY;
                                        else timeLabel.Text = sameapptday.Start.TimeOfDay + " - " + sameapptday.End.TimeOfDay;
                                        timeLabel.Location = new Point(0, dX - 10);
                                        timeLabel.CanGrow = true;
                                        timeLabel.Font = new Font(FONTAPPT_DETAIL.Text, (int)SIZEAPPT_DETAIL.Value, FontStyle.Bold);
                                        // Here the time label is allowed to shrink, unlike in the
                                        // day and week layouts.
                                        timeLabel.CanShrink = true;
                                        timeLabel.WordWrap = false;
                                        timeLabel.TextAlignment = TextAlignment.MiddleLeft;
                                        timeLabel.AutoWidth = true;
                                        band.Controls.Add(timeLabel);


                                        XRLabel bodyLabel = new XRLabel();

                                        if (sameapptday.Location != "")
                                        {
                                            bodyLabel.Text = sameapptday.Subject + " - " + sameapptday.Location;
                                        }
                                        else
                                        {
                                            bodyLabel.Text = sameapptday.Subject;
                                        }
                                        bodyLabel.CanShrink = false;
                                        bodyLabel.Font = ApptFont;
                                        bodyLabel.CanGrow = true;
                                        bodyLabel.WordWrap = true;
                                        bodyLabel.TextAlignment = TextAlignment.MiddleLeft;
                                        bodyLabel.AutoWidth = true;
                                        bodyLabel.Location = new Point(rpt.Margins.Left + timeLabel.Width + 50, dX - 10);
                                        bodyLabel.Width = rpt.PageWidth - (rpt.Margins.Right + rpt.Margins.Left + timeLabel.Width + 150);
                                        band.Controls.Add(bodyLabel);
                                        dX += bodyLabel.Height;

                                        if (sameapptday.Description != "")
                                        {
                                            XRLabel descLabel = new XRLabel();
                                            descLabel.Text = sameapptday.Description;
                                            descLabel.CanShrink = false;
                                            descLabel.CanGrow = true;
                                            descLabel.Font = ApptFont;
                                            descLabel.Multiline = true;
                                            descLabel.AutoWidth = true;
                                            descLabel.WordWrap = true;
                                            descLabel.Location = new Point(rpt.Margins.Left + timeLabel.Width + 50, dX - 10);
                                            descLabel.Width = rpt.PageWidth - (rpt.Margins.Right + rpt.Margins.Left + timeLabel.Width + 150);
                                            band.Controls.Add(descLabel);
                                            dX += descLabel.Height;
                                        }

                                        // The full start time is stored here, not just the date.
                                        // The tests above read only .Date and .Month, so the
                                        // result is the same.
                                        LastApptDay = sameapptday.Start;
                                        lastid = sameapptday.ResourceId.ToString();
                                        apptList.Add(sameapptday);

                                    }
                                }
                            }
                        }


                    }
                    else
                    {
                        // Ungrouped months go through each 30-day slice directly and keep no list
                        // of printed appointments.
                        int subtractMonthDays = 30;
                        for (int i = 0; i <= totaldays; i += subtractMonthDays)
                        {
                            // Each pass asks for a 30-day interval starting i days after the start
                            // date, for i = 0, 30, 60 and so on up to totaldays.
                            foreach (Appointment appt in appointments.GetAppointments(new TimeInterval(rpt.SchedulerAdapter.TimeInterval.Start.Date.AddDays(i), new TimeSpan(subtractMonthDays, 0, 0, 0))))
                            {
                                if (appt.Start.Date > LastApptDay.Date)
                                {
                                    GroupedbyDay = false;
                                    dX += 50;
                                }
                                // This uses the same month-number test as the grouped path. The
                                // break lands below the 50-unit new-day gap and above the header.
                                if (appt.Start.Date.Month != LastApptDay.Date.Month)
                                {
                                    XRPageBreak monthBreak = new XRPageBreak();
                                    monthBreak.Location = new Point(0, dX);
                                    band.Controls.Add(monthBreak);
                                }
                                if (!GroupedbyDay)
                                {
                                    XRLabel dateLabel = new XRLabel();
                                    dateLabel.Text = appt.Start.Date.ToLongDateString();
                                    dateLabel.Size = new Size(rpt.PageSize.Width - rpt.Margins.Left - rpt.Margins.Right, dateLabel.Height);
                                    dateLabel.Location = new Point(0, dX);
                                    dateLabel.TextAlignment = TextAlignment.TopLeft;
                                    dateLabel.CanGrow = true;
                                    dateLabel.Font = ApptFontBold;
                                    dateLabel.CanShrink = false;
                                    // The date header may wrap only in this path.
                                    dateLabel.WordWrap = true;
                                    band.Controls.Add(dateLabel);
                                    GroupedbyDay = true;
                                    dX += 50;
                                }
                                // As in the other ungrouped paths, the indicator is placed on the
                                // appointment row and the time label is offset by its width.
                                XRLabel apptindicator = AddResourceIndicator(band, dX, appt.ResourceId.ToString(), new Font(FONTAPPT_DETAIL.Text, (int)SIZEAPPT_DETAIL.Value, FontStyle.Underline | FontStyle.Bold));
                                XRLabel timeLabel = new XRLabel();
                                if (appt.AllDay) timeLabel.Text = Strings.ALL_DAY;
                                else timeLabel.Text = appt.Start.TimeOfDay + " - " + appt.End.TimeOfDay;
                                timeLabel.Location = new Point(apptindicator.Width + 5, dX - 10);
                                timeLabel.CanGrow = true;
                                timeLabel.Font = new Font(FONTAPPT_DETAIL.Text, (int)SIZEAPPT_DETAIL.Value, FontStyle.Bold);
                                timeLabel.CanShrink = true;
                                timeLabel.WordWrap = false;
                                timeLabel.TextAlignment = TextAlignment.MiddleLeft;
                                timeLabel.AutoWidth = true;
                                band.Controls.Add(timeLabel);


                                XRLabel bodyLabel = new XRLabel();

                                if (appt.Location != "")
                                {
                                    bodyLabel.Text = appt.Subject + " - " + appt.Location;
                                }
                                else
                                {
                                    bodyLabel.Text = appt.Subject;
                                }
                                bodyLabel.CanShrink = false;
                                bodyLabel.Font = ApptFont;
                                bodyLabel.CanGrow = true;
                                bodyLabel.WordWrap = true;
                                bodyLabel.TextAlignment = TextAlignment.MiddleLeft;
                                bodyLabel.AutoWidth = true;
                                bodyLabel.Location = new Point(rpt.Margins.Left + timeLabel.Width + 50, dX - 10);
                                bodyLabel.Width = rpt.PageWidth - (rpt.Margins.Right + rpt.Margins.Left + timeLabel.Width + 150);
                                band.Controls.Add(bodyLabel);
                                dX += bodyLabel.Height;

                                if (appt.Description != "")
                                {
                                    XRLabel descLabel = new XRLabel();
                                    descLabel.Text = appt.Description;
                                    descLabel.CanShrink = false;
                                    descLabel.CanGrow = true;
                                    descLabel.Font = ApptFont;
                                    descLabel.Multiline = true;
                                    descLabel.AutoWidth = true;
                                    descLabel.WordWrap = true;
                                    descLabel.Location = new Point(rpt.Margins.Left + timeLabel.Width + 50, dX - 10);
                                    descLabel.Width = rpt.PageWidth - (rpt.Margins.Right + rpt.Margins.Left + timeLabel.Width + 150);
                                    band.Controls.Add(descLabel);
                                    dX += descLabel.Height;
                                }

                                // Only the date is kept, and the next month test compares its
                                // Month.
                                LastApptDay = appt.Start.Date;


                            }
                        }
                    }




                }


            }
            else
            {
                // This is the continuous layout: all appointments in one flow with no page breaks,
                // and days separated by 50 units of extra space.
                bool GroupedbyDay = false;
                appointments = GetAppointmentsFromResource(rpt);
                // dX restarts at 0 instead of the 50 set above.
                dX = 0;

                DateTime LastApptDay = rpt.SchedulerAdapter.TimeInterval.Start.Date;
                if (CHECK_DETAIL_GROUP.Checked)
                {
                    bool DateIndicatorSet = false;
                    string lastid = "";
                    List<Appointment> apptList = new List<Appointment>();

                    foreach (Appointment appt in appointments)
                    {
                        if (!apptList.Contains(appt))
                        {
                            // As in the day layout, the seed's whole day is printed at once, and
                            // the skip below prevents a second print of any appointment.
                            foreach (Appointment sameapptday in appointments.GetAppointments(new TimeInterval(new DateTime(appt.Start.Year, appt.Start.Month, appt.Start.Day, 00, 00, 00), new DateTime(appt.Start.Year, appt.Start.Month, appt.Start.Day, 23, 59, 59))))
                            {
                                if (apptList.Contains(sameapptday)) continue;
                                // A later date adds space and clears GroupedbyDay, but this layout
                                // adds no page break.
                                if (sameapptday.Start.Date > LastApptDay)
                                {
                                    GroupedbyDay = false;
                                    dX += 50;
                                }

                                if (lastid == "" || lastid != sameapptday.ResourceId.ToString() || (lastid == sameapptday.ResourceId.ToString() && !GroupedbyDay)) DateIndicatorSet = false;
                                if (!GroupedbyDay)
                                {
                                    XRLabel dateLabel = new XRLabel();
                                    dateLabel.Text = sameapptday.Start.Date.ToLongDateString();
                                    dateLabel.Size = new Size(rpt.PageSize.Width - rpt.Margins.Left - rpt.Margins.Right, dateLabel.Height);
                                    dateLabel.Location = new Point(0, dX);
                                    dateLabel.TextAlignment = TextAlignment.TopLeft;
                                    dateLabel.CanGrow = true;
                                    dateLabel.Font = ApptFontBold;
                                    dateLabel.CanShrink = false;
                                    dateLabel.WordWrap = false;
                                    band.Controls.Add(dateLabel);
                                    GroupedbyDay = true;
                                    dX += 50;
                                }
                                if (!DateIndicatorSet)
                                {
                                    XRLabel apptindicator = AddResourceIndicator(band, dX + 10, sameapptday.ResourceId.ToString(), new Font(FONTAPPT_DETAIL.Text, (int)SIZEAPPT_DETAIL.Value, FontStyle.Underline | FontStyle.Bold));
                                    XRLabel apptlabel = new XRLabel();
                                    apptlabel.Text = GetResourceName(sameapptday.ResourceId.ToString());
                                    apptlabel.Size = new Size(rpt.PageSize.Width - rpt.Margins.Left - rpt.Margins.Right - apptindicator.Width - 5, apptindicator.Height);
                                    apptlabel.Location = new Point(apptindicator.Width + 5, dX);
                                    apptlabel.TextAlignment = TextAlignment.MiddleLeft;
                                    apptlabel.CanGrow = true;
                                    apptlabel.Font = new Font(FONTAPPT_DETAIL.Text, (int)SIZEAPPT_DETAIL.Value, FontStyle.Underline | FontStyle.Bold);
                                    apptlabel.CanShrink = true;
                                    apptlabel.WordWrap = false;
                                    band.Controls.Add(apptlabel);
                                    DateIndicatorSet = true;
                                    dX += 30;
                                }
                                XRLabel timeLabel = new XRLabel();
                                if (sameapptday.AllDay) timeLabel.Text = Strings.ALL_DAY;
                                else timeLabel.Text = sameapptday.Start.TimeOfDay + " - " + sameapptday.End.TimeOfDay;
                                timeLabel.Location = new Point(0, dX - 10);
                                timeLabel.CanGrow = true;
                                timeLabel.Font = new Font(FONTAPPT_DETAIL.Text, (int)SIZEAPPT_DETAIL.Value, FontStyle.Bold);
                                timeLabel.CanShrink = false;
                                timeLabel.WordWrap = false;
                                timeLabel.TextAlignment = TextAlignment.MiddleLeft;
                                timeLabel.AutoWidth = true;
                                band.Controls.Add(timeLabel);


                                XRLabel bodyLabel = new XRLabel();

                                if (sameapptday.Location != "")
                                {
                                    bodyLabel.Text = sameapptday.Subject + " - " + sameapptday.Location;
                                }
                                else
                                {
                                    bodyLabel.Text = sameapptday.Subject;
                                }
                                bodyLabel.CanShrink = false;
                                bodyLabel.Font = ApptFont;
                                bodyLabel.CanGrow = true;
                                bodyLabel.WordWrap = true;
                                bodyLabel.TextAlignment = TextAlignment.MiddleLeft;
                                bodyLabel.AutoWidth = true;
                                bodyLabel.Location = new Point(rpt.Margins.Left + timeLabel.Width + 50, dX - 10);
                                bodyLabel.Width = rpt.PageWidth - (rpt.Margins.Right + rpt.Margins.Left + timeLabel.Width + 150);
                                band.Controls.Add(bodyLabel);
                                dX += bodyLabel.Height;

                                if (sameapptday.Description != "")
                                {
                                    XRLabel descLabel = new XRLabel();
                                    descLabel.Text = sameapptday.Description;
                                    descLabel.CanShrink = false;
                                    descLabel.Multiline = true;
                                    descLabel.CanGrow = true;
                                    descLabel.Multiline = true;
                                    descLabel.Font = ApptFont;
                                    descLabel.WordWrap = true;
                                    descLabel.AutoWidth = true;
                                    descLabel.Width = rpt.PageWidth - (rpt.Margins.Right + rpt.Margins.Left + timeLabel.Width + 150);
                                    descLabel.Location = new Point(rpt.Margins.Left + timeLabel.Width + 50, dX - 10);
                                    band.Controls.Add(descLabel);
                                    dX += descLabel.Height;
                                }
                                // Bookkeeping for the next iteration matches the grouped day
                                // layout: date, resource text, and the record of printed
                                // appointments.
                                LastApptDay = sameapptday.Start.Date;
                                lastid = sameapptday.ResourceId.ToString();
                                apptList.Add(sameapptday);
                            }


                        }
                    }
                }
                else
                {
                    // Ungrouped continuous mode prints appointments in collection order under date
                    // headers, with each row led by its resource indicator.
                    foreach (Appointment appt in appointments)
                    {
                        if (appt.Start.Date > LastApptDay)
                        {
                            GroupedbyDay = false;
                            dX += 50;
                        }
                        if (!GroupedbyDay)
                        {
                            XRLabel dateLabel = new XRLabel();
                            dateLabel.Text = appt.Start.Date.ToLongDateString();
                            dateLabel.Size = new Size(rpt.PageSize.Width - rpt.Margins.Left - rpt.Margins.Right, dateLabel.Height);
                            dateLabel.Location = new Point(0, dX);
                            // This header is vertically centred (MiddleLeft), while the other date
                            // headers use TopLeft.
                            dateLabel.TextAlignment = TextAlignment.MiddleLeft;
                            dateLabel.CanGrow = true;
                            dateLabel.Font = ApptFontBold;
                            dateLabel.CanShrink = false;
                            dateLabel.WordWrap = false;
                            band.Controls.Add(dateLabel);
                            GroupedbyDay = true;
                            dX += 50;
                        }
                        XRLabel apptindicator = AddResourceIndicator(band, dX, appt.ResourceId.ToString(), new Font(FONTAPPT_DETAIL.Text, (int)SIZEAPPT_DETAIL.Value, FontStyle.Underline | FontStyle.Bold));
                        XRLabel timeLabel = new XRLabel();
                        if (appt.AllDay) timeLabel.Text = Strings.ALL_DAY;
                        else timeLabel.Text = appt.Start.TimeOfDay + " - " + appt.End.TimeOfDay;
                        timeLabel.Location = new Point(apptindicator.Width + 5, dX - 10);
                        timeLabel.CanGrow = true;
                        timeLabel.Font = new Font(FONTAPPT_DETAIL.Text, (int)SIZEAPPT_DETAIL.Value, FontStyle.Bold);
                        timeLabel.CanShrink = false;
                        timeLabel.WordWrap = false;
                        timeLabel.TextAlignment = TextAlignment.MiddleLeft;
                        timeLabel.AutoWidth = true;
                        band.Controls.Add(timeLabel);


                        XRLabel bodyLabel = new XRLabel();

                        if (appt.Location != "")
                        {
                            bodyLabel.Text = appt.Subject + " - " + appt.Location;
                        }
                        else
                        {
                            bodyLabel.Text = appt.Subject;
                        }
                        bodyLabel.CanShrink = false;
                        bodyLabel.Font = ApptFont;
                        bodyLabel.CanGrow = true;
                        bodyLabel.WordWrap = true;
                        bodyLabel.TextAlignment = TextAlignment.MiddleLeft;
                        bodyLabel.AutoWidth = true;
                        bodyLabel.Location = new Point(rpt.Margins.Left + timeLabel.Width + 50, dX - 10);
                        bodyLabel.Width = rpt.PageWidth - (rpt.Margins.Right + rpt.Margins.Left + timeLabel.Width + 150);
                        band.Controls.Add(bodyLabel);
                        dX += bodyLabel.Height;

                        if (appt.Description != "")
                        {
                            XRLabel descLabel = new XRLabel();
                            descLabel.Text = appt.Description;
                            descLabel.CanShrink = false;
                            descLabel.Multiline = true;
                            descLabel.CanGrow = true;
                            descLabel.Multiline = true;
                            descLabel.Font = ApptFont;
                            descLabel.WordWrap = true;
                            descLabel.AutoWidth = true;
                            descLabel.Width = rpt.PageWidth - (rpt.Margins.Right + rpt.Margins.Left + timeLabel.Width + 150);
                            descLabel.Location = new Point(rpt.Margins.Left + timeLabel.Width + 50, dX - 10);
                            band.Controls.Add(descLabel);
                            dX += descLabel.Height;
                        }
                        // Only the date is tracked, so the next appointment gets a header only if
                        // its date is strictly later.
                        LastApptDay = appt.Start.Date;

                    }
                }
            }
        }
    }
}
