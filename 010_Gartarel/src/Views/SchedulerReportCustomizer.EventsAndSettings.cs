/*
 * Handles the option controls of the scheduler print customizer form, shuttles and reorders
 * resource captions between each view's available and using lists, and saves or loads the settings
 * as per-user XML. Changes to month, detail, day or week options call InitMonthView,
 * InitDetailView, InitDayView or InitWeekView to rebuild that style's preview. Most change
 * handlers skip the rebuild while the shared m_bStartUp flag is true; the list buttons always
 * rebuild. SaveSettings names each XML element after a control, and LoadSettings uses those names
 * to find the controls again and set their values by control type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.LookAndFeel;
using Gartarel.Resources;
using DevExpress.XtraScheduler;
using System.Linq;
using System.Xml;
using System.IO;
using System.Xml.Schema;
using DevExpress.XtraScheduler.Printing;
using DevExpress.XtraReports.UI;

namespace Gartarel.Views
{
    public partial class SchedulerReportCustomizer : DevExpress.XtraEditors.XtraForm
    {

        #region Event Handlers

        /// <summary>
        /// Rebuilds the month preview when the spin value changes. It does nothing while m_bStartUp
        /// is true, so controls set while that flag is up do not each trigger a rebuild.
        /// </summary>
        private void SPIN_MONTH_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_bStartUp == true)
                    return;

                InitMonthView();
            }
            catch (Exception exc)
            {
                // The failure is rethrown as a plain Exception whose message is the original's
                // full ToString text, including its type and stack trace; the handlers below
                // follow the same pattern.
                throw new Exception(exc.ToString());
            }
        }

        /// <summary>
        /// Uses the same m_bStartUp gate as SPIN_MONTH and rebuilds the month preview after the
        /// selection changes.
        /// </summary>
        private void MONTH_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_bStartUp == true)
                    return;

                InitMonthView();
            }
            catch (Exception exc)
            {
                throw new Exception(exc.ToString());
            }
        }


        /// <summary>
        /// Appends the selected available month resource to the end of the using list, removes it
        /// from the available list and rebuilds the preview. There is no m_bStartUp check here.
        /// </summary>
        private void CB_RIGHT_MONTH_Click(object sender, EventArgs e)
    {
        try
        {
            if (LIST_AVAILABLE_MONTH.SelectedItem != null)
            {
                // Add runs before Remove, so SelectedItem still points at the source entry when
                // Remove reads it a second time.
                this.LIST_USING_MONTH.Items.Add(LIST_AVAILABLE_MONTH.SelectedItem);
                this.LIST_AVAILABLE_MONTH.Items.Remove(LIST_AVAILABLE_MONTH.SelectedItem);
                InitMonthView();
            }
        }
        catch (Exception exc)
        {
            throw new Exception(exc.ToString());
        }
    }

    /// <summary>
    /// Appends every available entry, in its current order, after any entries already in use. The
    /// preview is rebuilt once for the whole batch, and an empty list does nothing.
    /// </summary>
    private void CB_RIGHTALL_MONTH_Click(object sender, EventArgs e)
    {
        try
        {
            if (LIST_AVAILABLE_MONTH.Items.Count != 0)
            {
                foreach (object o in LIST_AVAILABLE_MONTH.Items)
                {
                    LIST_USING_MONTH.Items.Add(o);
                }
                // The list is cleared only after the loop, so the collection being enumerated is
                // not changed during iteration.
                LIST_AVAILABLE_MONTH.Items.Clear();
                InitMonthView();
            }
        }
        catch (Exception exc)
        {
            throw new Exception(exc.ToString());
        }
    }

    /// <summary>
    /// The reverse of CB_RIGHT_MONTH: the selected used resource goes back to the end of the
    /// available list.
    /// </summary>
    private void CB_LEFT_MONTH_Click(object sender, EventArgs e)
    {
        try
        {
            if (LIST_USING_MONTH.SelectedItem != null)
            {
                this.LIST_AVAILABLE_MONTH.Items.Add(LIST_USING_MONTH.SelectedItem);
                this.LIST_USING_MONTH.Items.Remove(LIST_USING_MONTH.SelectedItem);
                InitMonthView();
            }
        }
        catch (Exception exc)
        {
            throw new Exception(exc.ToString());
        }
    }

    /// <summary>
    /// The reverse of CB_RIGHTALL_MONTH: all used entries are appended to the available list, then
    /// the using list is emptied.
    /// </summary>
    private void CB_LEFTALL_MONTH_Click(object sender, EventArgs e)
    {
        try
        {
            if (LIST_USING_MONTH.Items.Count != 0)
            {
                foreach (object o in LIST_USING_MONTH.Items)
                {
                    LIST_AVAILABLE_MONTH.Items.Add(o);
                }
                LIST_USING_MONTH.Items.Clear();
                InitMonthView();
            }
        }
        catch (Exception exc)
        {
            throw new Exception(exc.ToString());
        }
    }


    /// <summary>
    /// Shared by the detail date editors. When the edited date falls before DATESTART_DETAIL, the
    /// start is pulled back to it. For example, an end of 3 March with a start of 10 March sets the
    /// start to 3 March, so the start never lies after the end.
    /// </summary>
    private void DETAIL_TextChanged(object sender, EventArgs e)
    {
        try
        {
            // The comparison is on the exact runtime type, so a control derived from DateEdit does
            // not take this branch.
            if ((sender.GetType()) == typeof(DevExpress.XtraEditors.DateEdit))
            {
                DevExpress.XtraEditors.DateEdit DD_DETAILTO = (DevExpress.XtraEditors.DateEdit)sender;
                if (DD_DETAILTO.EditValue is DateTime && DATESTART_DETAIL.EditValue is DateTime && (DateTime)DD_DETAILTO.EditValue < (DateTime)DATESTART_DETAIL.EditValue)
                {
                    DATESTART_DETAIL.EditValue = DD_DETAILTO.EditValue;
                }
            }

            // The start-date clamp above runs even while m_bStartUp is true. Only the preview
            // rebuild is skipped.
            if (m_bStartUp == true)
                return;



            InitDetailView();
        }
        catch (Exception exc)
        {
            throw new Exception(exc.ToString());
        }
    }
    /// <summary>
    /// Margins are applied when focus leaves the field, not on every keystroke.
    /// </summary>
    private void TXT_DETAILMARG_Leave(object sender, EventArgs e)
    {
        try
        {
            if (m_bStartUp == true)
                return;

            InitDetailView();
        }
        catch (Exception exc)
        {
            throw new Exception(exc.ToString());
        }
    }

    /// <summary>
    /// Enables DD_STARTEACH only while the each-page option is checked.
    /// </summary>
    private void CHECK_DETAIL_EACHPAGE_CheckedChanged(object sender, EventArgs e)
    {
        try
        {
            if (this.CHECK_DETAIL_EACHPAGE.Checked == true)
            {
                DD_STARTEACH.Enabled = true;
            }
            else
            {
                DD_STARTEACH.Enabled = false;
            }

            // The enablement above runs before this check, so DD_STARTEACH matches the checkbox
            // even while m_bStartUp is true.
            if (m_bStartUp == true)
                return;

            InitDetailView();
        }
        catch (Exception exc)
        {
            throw new Exception(exc.ToString());
        }
    }

    /// <summary>
    /// Rebuilds the detail preview after the orientation selection changes, unless m_bStartUp is
    /// true.
    /// </summary>
    private void DETAIL_PAPERAUSRICHTUNG_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            if (m_bStartUp == true)
                return;

            InitDetailView();
        }
        catch (Exception exc)
        {
            throw new Exception(exc.ToString());
        }
    }

    /// <summary>
    /// Rebuilds the detail preview when a detail editor's value changes, unless m_bStartUp is true.
    /// </summary>
    private void DETAIL_EditValueChanged(object sender, EventArgs e)
    {
        try
        {
            if (m_bStartUp == true)
                return;

            InitDetailView();
        }
        catch (Exception exc)
        {
            throw new Exception(exc.ToString());
        }
    }

    /// <summary>
    /// Rebuilds the detail preview after another paper format is chosen, unless m_bStartUp is true.
    /// </summary>
    private void LIST_PAPERFORMAT_DETAIL_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            if (m_bStartUp == true)
                return;

            InitDetailView();
        }
        catch (Exception exc)
        {
            throw new Exception(exc.ToString());
        }
    }

        #endregion       

        #region Methods


        /// <summary>
        /// Writes the root PRINTSTYLES element with DAILY, WEEKLY, MONTH and DETAIL sections, each
        /// holding FORMAT, PAPER and RESOURCES groups. Each value element is named after the
        /// control it comes from, because LoadSettings looks the control up by that name. Renaming
        /// a control or an element without the other makes the value silently unmatched on load.
        /// </summary>
        private void SaveSettings()
    {
        // With a null encoding the writer produces UTF-8 and leaves the encoding out of the
        // declaration. An existing file at the path is overwritten.
        XmlTextWriter xmlTWCustomizer = new XmlTextWriter(GetSettingsPath(), null);
        xmlTWCustomizer.Formatting = Formatting.Indented;
        // Writes the XML declaration with standalone set to no.
        xmlTWCustomizer.WriteStartDocument(false); 
        xmlTWCustomizer.WriteStartElement("PRINTSTYLES");
        #region print day
        xmlTWCustomizer.WriteStartElement("DAILY");
        xmlTWCustomizer.WriteStartElement("FORMAT");
        xmlTWCustomizer.WriteElementString("FONTDATE_DAY", null, this.FONTDATE_DAY.Text);
        xmlTWCustomizer.WriteElementString("FONTAPPT_DAY", null, this.FONTAPPT_DAY.Text);
        xmlTWCustomizer.WriteElementString("SIZEDATE_DAY", null, this.SIZEDATE_DAY.Text);
        xmlTWCustomizer.WriteElementString("SIZEAPPT_DAY", null, this.SIZEAPPT_DAY.Text);
        // Times are written with the current culture's formatting and read back with
        // DateTime.Parse, so the round trip holds only under a compatible culture.
        xmlTWCustomizer.WriteElementString("FROM_DAY", null, this.FROM_DAY.Time.ToString());
        xmlTWCustomizer.WriteElementString("TO_DAY", null, this.TO_DAY.Time.ToString());
        // The two-argument overload writes the same unqualified element as the three-argument
        // calls that pass a null namespace.
        xmlTWCustomizer.WriteElementString("CHECK_SHOW_XTRA_CELLS_DAY", this.CHECK_SHOW_XTRA_CELLS_DAY.Checked.ToString());
        xmlTWCustomizer.WriteEndElement();
        xmlTWCustomizer.WriteStartElement("PAPER");
        xmlTWCustomizer.WriteElementString("TXT_DAYMARG_BOTTOM", null, this.TXT_DAYMARG_BOTTOM.Text);
        xmlTWCustomizer.WriteElementString("TXT_DAYMARG_TOP", null, this.TXT_DAYMARG_TOP.Text);
        xmlTWCustomizer.WriteElementString("TXT_DAYMARG_RIGHT", null, this.TXT_DAYMARG_RIGHT.Text);
        xmlTWCustomizer.WriteElementString("TXT_DAYMARG_LEFT", null, this.TXT_DAYMARG_LEFT.Text);
        // Paper format and orientation are stored as indexes. Reordering those lists changes what
        // a saved file selects.
        xmlTWCustomizer.WriteElementString("LIST_PAPERFORMAT_DAY", null, this.LIST_PAPERFORMAT_DAY.SelectedIndex.ToString());
        xmlTWCustomizer.WriteElementString("DAYPAPER_AUSRICHTUNG", null, this.DAYPAPER_AUSRICHTUNG.SelectedIndex.ToString());
        xmlTWCustomizer.WriteEndElement();
        xmlTWCustomizer.WriteStartElement("RESOURCES");
        // Convert.ToString turns a null EditValue into an empty string, and LoadSettings assigns
        // that text back to the lookup.
        xmlTWCustomizer.WriteElementString("GROUPBY_DAY", null, Convert.ToString(this.GROUPBY_DAY.EditValue));
        xmlTWCustomizer.WriteElementString("CHECK_SHOW_TIMES_DAY", this.CHECK_SHOW_TIMES_DAY.Checked.ToString());
        xmlTWCustomizer.WriteEndElement();
        xmlTWCustomizer.WriteEndElement();
        #endregion
        #region print week
        xmlTWCustomizer.WriteStartElement("WEEKLY");
        xmlTWCustomizer.WriteStartElement("FORMAT");
        xmlTWCustomizer.WriteElementString("FONTDATE_WEEK", null, this.FONTDATE_WEEK.Text);
        xmlTWCustomizer.WriteElementString("FONTAPPT_WEEK", null, this.FONTAPPT_WEEK.Text);
        xmlTWCustomizer.WriteElementString("SIZEDATE_WEEK", null, this.SIZEDATE_WEEK.Text);
        xmlTWCustomizer.WriteElementString("SIZEAPPT_WEEK", null, this.SIZEAPPT_WEEK.Text);
        xmlTWCustomizer.WriteElementString("FROM_WEEK", null, this.FROM_WEEK.Time.ToString());
        xmlTWCustomizer.WriteElementString("TO_WEEK", null, this.TO_WEEK.Time.ToString());
        xmlTWCustomizer.WriteElementString("RG_ARRANGEDAYS", null, this.RG_ARRANGEDAYS.SelectedIndex.ToString());
        xmlTWCustomizer.WriteElementString("LAYOUT_WEEK", null, Convert.ToString(this.LAYOUT_WEEK.EditValue));
        xmlTWCustomizer.WriteElementString("CHECK_SHOW_XTRA_CELLS_WEEK", this.CHECK_SHOW_XTRA_CELLS_WEEK.Checked.ToString());

        xmlTWCustomizer.WriteEndElement();
        xmlTWCustomizer.WriteStartElement("PAPER");
        xmlTWCustomizer.WriteElementString("TXT_WEEKMARG_BOTTOM", null, this.TXT_WEEKMARG_BOTTOM.Text);
        xmlTWCustomizer.WriteElementString("TXT_WEEKMARG_TOP", null, this.TXT_WEEKMARG_TOP.Text);
        xmlTWCustomizer.WriteElementString("TXT_WEEKMARG_RIGHT", null, this.TXT_WEEKMARG_RIGHT.Text);
        xmlTWCustomizer.WriteElementString("TXT_WEEKMARG_LEFT", null, this.TXT_WEEKMARG_LEFT.Text);
        xmlTWCustomizer.WriteElementString("LIST_PAPERFORMAT_WEEK", null, this.LIST_PAPERFORMAT_WEEK.SelectedIndex.ToString());
        xmlTWCustomizer.WriteElementString("WEEKPAPER_AUSRICHTUNG", null, this.WEEKPAPER_AUSRICHTUNG.SelectedIndex.ToString());
        xmlTWCustomizer.WriteEndElement();
        xmlTWCustomizer.WriteStartElement("RESOURCES");
        xmlTWCustomizer.WriteElementString("GROUPBY_WEEK", null, Convert.ToString(this.GROUPBY_WEEK.EditValue));
        // Resources per page are stored as text of the editor's EditValue, not as a parsed number.
        xmlTWCustomizer.WriteElementString("WEEK_RES_PER_PAGE", null, Convert.ToString(this.WEEK_RES_PER_PAGE.EditValue));
        xmlTWCustomizer.WriteElementString("CHECK_SHOW_TIMES_WEEK", this.CHECK_SHOW_TIMES_WEEK.Checked.ToString());
        xmlTWCustomizer.WriteEndElement();
        xmlTWCustomizer.WriteEndElement();
        #endregion
        #region print month
        xmlTWCustomizer.WriteStartElement("MONTH");
        xmlTWCustomizer.WriteStartElement("FORMAT");
        xmlTWCustomizer.WriteElementString("FONTDATE_MONTH", null, this.FONTDATE_MONTH.Text);
        xmlTWCustomizer.WriteElementString("FONTAPPT_MONTH", null, this.FONTAPPT_MONTH.Text);
        xmlTWCustomizer.WriteElementString("SIZEDATE_MONTH", null, this.SIZEDATE_MONTH.Text);
        xmlTWCustomizer.WriteElementString("SIZEAPPT_MONTH", null, this.SIZEAPPT_MONTH.Text);
        xmlTWCustomizer.WriteElementString("LAYOUT_MONTH", null, Convert.ToString(this.LAYOUT_MONTH.EditValue));
        xmlTWCustomizer.WriteElementString("CHECK_MONTH_SHORTWEEKEND", this.CHECK_MONTH_NO_WEEKEND.Checked.ToString());
        xmlTWCustomizer.WriteElementString("CHECK_MONTH_ONEPAGE", this.CHECK_MONTH_ONEPAGE.Checked.ToString());
        xmlTWCustomizer.WriteElementString("CHECK_MONTH_NO_WEEKEND", this.CHECK_MONTH_NO_WEEKEND.Checked.ToString());
        xmlTWCustomizer.WriteEndElement();
        xmlTWCustomizer.WriteStartElement("PAPER");
        xmlTWCustomizer.WriteElementString("TXT_MONTHMARG_BOTTOM", null, this.TXT_MONTHMARG_BOTTOM.Text);
        xmlTWCustomizer.WriteElementString("TXT_MONTHMARG_TOP", null, this.TXT_MONTHMARG_TOP.Text);
        xmlTWCustomizer.WriteElementString("TXT_MONTHMARG_RIGHT", null, this.TXT_MONTHMARG_RIGHT.Text);
        xmlTWCustomizer.WriteElementString("TXT_MONTHMARG_LEFT", null, this.TXT_MONTHMARG_LEFT.Text);
        xmlTWCustomizer.WriteElementString("LIST_PAPERFORMAT_MONTH", null, this.LIST_PAPERFORMAT_MONTH.SelectedIndex.ToString());
        xmlTWCustomizer.WriteElementString("MONTH_PAPERAUSRICHTUNG", null, this.MONTH_PAPERAUSRICHTUNG.SelectedIndex.ToString());
        xmlTWCustomizer.WriteEndElement();
        xmlTWCustomizer.WriteStartElement("RESOURCES");
        xmlTWCustomizer.WriteElementString("GROUPBY_MONTH", null, Convert.ToString(this.GROUPBY_MONTH.EditValue));
        xmlTWCustomizer.WriteEndElement();
        xmlTWCustomizer.WriteEndElement();
        #endregion
        #region print detail
        xmlTWCustomizer.WriteStartElement("DETAIL");
        xmlTWCustomizer.WriteStartElement("FORMAT");
        xmlTWCustomizer.WriteElementString("FONTDATE_DETAIL", null, this.FONTDATE_DETAIL.Text);
        xmlTWCustomizer.WriteElementString("FONTAPPT_DETAIL", null, this.FONTAPPT_DETAIL.Text);
        xmlTWCustomizer.WriteElementString("SIZEDATE_DETAIL", null, this.SIZEDATE_DETAIL.Text);
        xmlTWCustomizer.WriteElementString("SIZEAPPT_DETAIL", null, this.SIZEAPPT_DETAIL.Text);
        xmlTWCustomizer.WriteElementString("CHECK_DETAIL_EACHPAGE", CHECK_DETAIL_EACHPAGE.Checked.ToString());
        // Saved whether or not DD_STARTEACH is currently enabled.
        xmlTWCustomizer.WriteElementString("DD_STARTEACH", null, Convert.ToString(this.DD_STARTEACH.EditValue));

        xmlTWCustomizer.WriteEndElement();
        xmlTWCustomizer.WriteStartElement("PAPER");
        xmlTWCustomizer.WriteElementString("TXT_DETAILMARG_BOTTOM", null, this.TXT_DETAILMARG_BOTTOM.Text);
        xmlTWCustomizer.WriteElementString("TXT_DETAILMARG_TOP", null, this.TXT_DETAILMARG_TOP.Text);
        xmlTWCustomizer.WriteElementString("TXT_DETAILMARG_RIGHT", null, this.TXT_DETAILMARG_RIGHT.Text);
        xmlTWCustomizer.WriteElementString("TXT_DETAILMARG_LEFT", null, this.TXT_DETAILMARG_LEFT.Text);
        xmlTWCustomizer.WriteElementString("LIST_PAPERFORMAT_DETAIL", null, this.LIST_PAPERFORMAT_DETAIL.SelectedIndex.ToString());
        xmlTWCustomizer.WriteElementString("DETAIL_PAPERAUSRICHTUNG", null, this.DETAIL_PAPERAUSRICHTUNG.SelectedIndex.ToString());
        xmlTWCustomizer.WriteEndElement();
        xmlTWCustomizer.WriteStartElement("RESOURCES");
        xmlTWCustomizer.WriteElementString("CHECK_DETAIL_GROUP", this.CHECK_DETAIL_GROUP.Checked.ToString());
        xmlTWCustomizer.WriteEndElement();
        // Nested in the DETAIL section, but LoadSettings matches elements by name regardless of
        // parent, so its position does not affect loading.
        xmlTWCustomizer.WriteElementString("TABCONTROL_STYLES", null, this.TABCONTROL_STYLES.SelectedTabPageIndex.ToString());
        xmlTWCustomizer.WriteEndElement();
        #endregion        
        xmlTWCustomizer.WriteEndElement();
        // Flush writes any buffered output before Close releases the file.
        xmlTWCustomizer.Flush();
        xmlTWCustomizer.Close();
    }

    /// <summary>
    /// Streams through the file node by node. Section elements are skipped, and each other element
    /// is matched to a control of the same name and consumed with ReadElementString. Elements with
    /// no matching control are left unread, and their text and end nodes pass through the loop as
    /// non-element nodes.
    /// </summary>
    private void LoadSettings()
    {
        XmlTextReader xmlTReader = new XmlTextReader(GetSettingsPath());
        // With no resolver, external resources such as DTDs are not fetched while reading.
        xmlTReader.XmlResolver = null;
        #region Fill objects
        while (xmlTReader.Read())
        {
            #region Get all nodes
            if (xmlTReader.NodeType == XmlNodeType.Element)
            {
                // Reset per element to hold that element's text when a branch needs it after
                // reading.
                string strHelp = "";
                switch (xmlTReader.Name)
                {
                    #region IGNORE
                    // Container elements carry no value. The next Read simply moves into their
                    // children.
                    case "PRINTSTYLES":
                        break;
                    case "DAILY":
                        break;
                    case "WEEKLY":
                        break;
                    case "MONTH":
                        break;
                    case "DETAIL":
                        break;
                    case "FORMAT":
                        break;
                    case "PAPER":
                        break;
                    case "RESOURCES":
                        break;
                    #endregion
                    #region Fill objects
                    default:
                        // Searches child containers recursively. Only an exact single match is
                        // used, so a missing name or a name shared by several controls leaves the
                        // element unapplied.
                        Control[] c = this.Controls.Find(xmlTReader.Name, true);
                        if (c.Length == 1)
                        {
                            // Exact type equality is used, so a control whose class derives from
                            // one of these types matches no branch and is ignored.
                            Type t = c[0].GetType();
                            if (t == typeof(FontEdit))
                            {
                                ((DevExpress.XtraEditors.FontEdit)c[0]).Text = xmlTReader.ReadElementString(xmlTReader.Name);
                            }
                            else if (t == typeof(TextEdit))
                            {
                                ((DevExpress.XtraEditors.TextEdit)c[0]).Text = xmlTReader.ReadElementString(xmlTReader.Name);
                            }
                            else if (t == typeof(SpinEdit))
                            {
                                ((DevExpress.XtraEditors.SpinEdit)c[0]).Value = Convert.ToDecimal(xmlTReader.ReadElementString(xmlTReader.Name));
                            }
                            else if (t == typeof(DevExpress.XtraEditors.TimeEdit))
                            {
                                ((DevExpress.XtraEditors.TimeEdit)c[0]).Time = DateTime.Parse(xmlTReader.ReadElementString(xmlTReader.Name));
                            }
                            else if (t == typeof(DevExpress.XtraEditors.DateEdit))
                            {
                                ((DevExpress.XtraEditors.DateEdit)c[0]).DateTime = DateTime.Parse(xmlTReader.ReadElementString(xmlTReader.Name));

                            }
                            else if (t == typeof(ListBoxControl))
                            {
                                // Lists whose names start with LIST_PAPER get a saved index. Every
                                // other list element carries one resource caption for a using
                                // list.
                                ListBoxControl lb = (ListBoxControl)c[0];
                                if (lb.Name.StartsWith("LIST_PAPER"))
                                {
                                    lb.SelectedIndex = Convert.ToInt32(xmlTReader.ReadElementString(xmlTReader.Name));
                                }
                                else
                                {
                                    strHelp = xmlTReader.ReadElementString(xmlTReader.Name);
                                    // For the daily style, each custom resource whose caption
                                    // equals the saved text adds one entry. A caption shared by
                                    // two resources is therefore added twice, and a caption with
                                    // no resource adds nothing. The entry is removed from the
                                    // available list only if it is there. pStyle is reassigned as
                                    // a side effect.
                                    if (lb.Name.EndsWith("USING_DAY") == true)
                                    {
                                        pStyle = m_Scheduler.PrintStyles[SchedulerPrintStyleKind.Daily];
                                        foreach (Resource res in ((PrintStyleWithResourceOptions)pStyle).ResourceOptions.CustomResourcesCollection)
                                        {
                                            if (res.Caption == strHelp)
                                            {
                                                this.LIST_USING_DAY.Items.Add(strHelp);
                                                if (LIST_AVAILABLE_DAY.Items.Contains(strHelp))
                                                    LIST_AVAILABLE_DAY.Items.Remove(strHelp);
                                            }
                                        }

                                    }
                                    else
                                    {
                                        // Same matching against the weekly print style's custom
                                        // resources.
                                        if (lb.Name.EndsWith("USING_WEEK") == true)
                                        {
                                            pStyle = m_Scheduler.PrintStyles[SchedulerPrintStyleKind.Weekly];
                                            foreach (Resource res in ((PrintStyleWithResourceOptions)pStyle).ResourceOptions.CustomResourcesCollection)
                                            {
                                                if (res.Caption == strHelp)
                                                {
                                                    this.LIST_USING_WEEK.Items.Add(res.Caption);
                                                    if (LIST_AVAILABLE_WEEK.Items.Contains(res.Caption))
                                                        LIST_AVAILABLE_WEEK.Items.Remove(res.Caption);
                                                }
                                            }

                                        }
                                        else
                                        {
                                            // Same matching against the monthly print style's
                                            // custom resources.
                                            if (lb.Name.EndsWith("USING_MONTH") == true)
                                            {
                                                pStyle = m_Scheduler.PrintStyles[SchedulerPrintStyleKind.Monthly];
                                                foreach (Resource res in ((PrintStyleWithResourceOptions)pStyle).ResourceOptions.CustomResourcesCollection)
                                                {
                                                    if (res.Caption == strHelp)
                                                    {
                                                        this.LIST_USING_MONTH.Items.Add(res.Caption);
                                                        if (LIST_AVAILABLE_MONTH.Items.Contains(res.Caption))
                                                            LIST_AVAILABLE_MONTH.Items.Remove(res.Caption);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // The detail list is not checked against a print
                                                // style. A caption moves only if the available list
                                                // holds it, so an unknown caption is dropped and a
                                                // repeated element moves once.
                                                if (lb.Name.EndsWith("USING_DETAIL") == true)
                                                {
                                                    if (LIST_AVAILABLE_DETAIL.Items.Contains(strHelp))
                                                    {
                                                        LIST_USING_DETAIL.Items.Add(strHelp);
                                                        LIST_AVAILABLE_DETAIL.Items.Remove(strHelp);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (t == typeof(RadioGroup))
                            {
                                // Convert.ToInt32 throws on non-numeric text, and nothing in this
                                // method catches it.
                                RadioGroup rg = (RadioGroup)c[0];
                                strHelp = xmlTReader.ReadElementString(xmlTReader.Name);
                                rg.SelectedIndex = Convert.ToInt32(strHelp);
                            }
                            else if (t == typeof(LookUpEdit))
                            {
                                LookUpEdit rc = (LookUpEdit)c[0];
                                strHelp = xmlTReader.ReadElementString(xmlTReader.Name);
                                // For GROUPBY_DAY, a saved "Date" is replaced by
                                // Strings.SCR_GROUPTYPE_RESOURCE when the data source is a
                                // DataTable with fewer than 3 rows. A table of 2 rows swaps it,
                                // while 3 or more rows keep "Date". Any other text is assigned
                                // unchanged.
                                if (rc == GROUPBY_DAY && rc.Properties.DataSource is System.Data.DataTable && ((System.Data.DataTable)(rc.Properties.DataSource)).Rows.Count < 3 && strHelp == "Date")
                                    rc.EditValue = Strings.SCR_GROUPTYPE_RESOURCE;
                                else
                                    rc.EditValue = strHelp;
                            }
                            else if (t == typeof(CheckEdit))
                            {
                                CheckEdit ch = (CheckEdit)c[0];
                                // Convert.ToBoolean accepts the "True" and "False" text that
                                // SaveSettings writes with bool.ToString.
                                ch.Checked = Convert.ToBoolean(xmlTReader.ReadElementString(xmlTReader.Name));
                            }
                            else if (t == typeof(DevExpress.XtraTab.XtraTabControl))
                            {
                                // The saved tab index is only stored in m_iTabIndex here, not
                                // applied to the tab control.
                                m_iTabIndex = Convert.ToInt32(xmlTReader.ReadElementString(xmlTReader.Name));
                            }
                        }
                        break;
                    #endregion
                }
            }
            #endregion
        }
        // Called only after the whole file has been read, so the file stays open for the entire
        // pass.
        xmlTReader.Close();
        #endregion
    }

    /// <summary>
    /// Combines the acting user's local settings folder with a fixed file name. If resolving the
    /// user or the folder throws, an empty string is returned instead.
    /// </summary>
    private string GetSettingsPath()
    {
        try
        {
            BLL.User user = BLL.App.Instance.GetActingUser();
            return System.IO.Path.Combine(BLL.App.Instance.GetLocalUserSettingsPath(user), "schedulerPrintStyles.xml");
        }
        catch
        {
            return "";
        }
    }

    /// <summary>
    /// Unlike the other handlers, a printing error is written to the tracer and not rethrown.
    /// </summary>
    private void CB_PRINT_Click(object sender, EventArgs e)
    {
        try
        {
            rpt.PrintDialog();
        }
        catch(Exception ex)
        {
            BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error, "Error while printing!");
        }
    }


    /// <summary>
    /// Moves the selected day resource one place down. For example, with [A, B, C] and B selected
    /// at index 1, RemoveAt gives [A, C], Insert at 2 gives [A, C, B], and the selection moves to
    /// index 2.
    /// </summary>
    private void CB_DOWN_DAY_Click(object sender, EventArgs e)
    {
        try
        {
            string strName;
            if (LIST_USING_DAY.SelectedItem == null)
                return;

            strName = LIST_USING_DAY.SelectedItem.ToString();
            int intInd = LIST_USING_DAY.SelectedIndex;
            DevExpress.XtraEditors.Controls.ListBoxItemCollection ic = LIST_USING_DAY.Items;

            //Letztes Element - return wenn letzter
            if (((ic.Count) - 1) == intInd)
                return;

            // The item is reinserted as its ToString text, not as the original item object.
            ic.RemoveAt(intInd);
            ic.Insert((intInd + 1), strName);


            // The selection follows the moved entry, so repeated clicks keep moving the same
            // resource.
            LIST_USING_DAY.SelectedIndex = (intInd + 1);
            InitDayView();

        }
        catch (Exception exc)
        {
            throw new Exception(exc.ToString());
        }
    }

    /// <summary>
    /// Moves the selected day resource one place up. At index 0 nothing happens. Otherwise, with
    /// [A, B, C] and B selected, the result is [B, A, C] with index 0 selected.
    /// </summary>
    private void CB_UP_DAY_Click(object sender, EventArgs e)
    {
        try
        {
            string strName;
            if (LIST_USING_DAY.SelectedItem == null)
                return;

            strName = LIST_USING_DAY.SelectedItem.ToString();
            int intInd = LIST_USING_DAY.SelectedIndex;
            DevExpress.XtraEditors.Controls.ListBoxItemCollection ic = LIST_USING_DAY.Items;

            if (0 == intInd)
                return;

            ic.RemoveAt(intInd);
            ic.Insert((intInd - 1), strName);


            LIST_USING_DAY.SelectedIndex = (intInd - 1);
            InitDayView();
        }
        catch (Exception exc)
        {
            throw new Exception(exc.ToString());
        }
    }

    /// <summary>
    /// Moves the selected week resource one place up, the same way as CB_UP_DAY, then rebuilds the
    /// week preview.
    /// </summary>
    private void CB_UP_WEEK_Click(object sender, EventArgs e)
    {
        try
        {
            string strName;
            if (LIST_USING_WEEK.SelectedItem == null)
                return;

            strName = LIST_USING_WEEK.SelectedItem.ToString();
            int intInd = LIST_USING_WEEK.SelectedIndex;
            DevExpress.XtraEditors.Controls.ListBoxItemCollection ic = LIST_USING_WEEK.Items;

            if (0 == intInd)
                return;

            ic.RemoveAt(intInd);
            ic.Insert((intInd - 1), strName);

            LIST_USING_WEEK.SelectedIndex = (intInd - 1);
            InitWeekView();
        }
        catch (Exception exc)
        {
            throw new Exception(exc.ToString());
        }
    }

    /// <summary>
    /// Moves the selected week resource one place down. When the last entry is selected, nothing
    /// happens.
    /// </summary>
    private void CB_DOWN_WEEK_Click(object sender, EventArgs e)
    {
        try
        {
            string strName;
            if (LIST_USING_WEEK.SelectedItem == null)
                return;

            strName = LIST_USING_WEEK.SelectedItem.ToString();
            int intInd = LIST_USING_WEEK.SelectedIndex;
            DevExpress.XtraEditors.Controls.ListBoxItemCollection ic = LIST_USING_WEEK.Items;

            //Letztes Element - return wenn letzter
            if (((ic.Count) - 1) == intInd)
                return;

            ic.RemoveAt(intInd);
            ic.Insert((intInd + 1), strName);

            LIST_USING_WEEK.SelectedIndex = (intInd + 1);
            InitWeekView();
        }
        catch (Exception exc)
        {
            throw new Exception(exc.ToString());
        }
    }

    /// <summary>
    /// Moves the selected month resource one place up, then rebuilds the month preview.
    /// </summary>
    private void CB_UP_MONTH_Click(object sender, EventArgs e)
    {
        try
        {
            string strName;
            if (LIST_USING_MONTH.SelectedItem == null)
                return;

            strName = LIST_USING_MONTH.SelectedItem.ToString();
            int intInd = LIST_USING_MONTH.SelectedIndex;
            DevExpress.XtraEditors.Controls.ListBoxItemCollection ic = LIST_USING_MONTH.Items;

            //Erstes Element - return wenn erster bzw null
            if (0 == intInd)
                return;

            ic.RemoveAt(intInd);
            ic.Insert((intInd - 1), strName);

            LIST_USING_MONTH.SelectedIndex = (intInd - 1);
            InitMonthView();
        }
        catch (Exception exc)
        {
            throw new Exception(exc.ToString());
        }
    }

    /// <summary>
    /// Moves the selected month resource one place down. When the last entry is selected, nothing
    /// happens.
    /// </summary>
    private void CB_DOWN_MONTH_Click(object sender, EventArgs e)
    {
        try
        {
            string strName;
            if (LIST_USING_MONTH.SelectedItem == null)
                return;

            strName = LIST_USING_MONTH.SelectedItem.ToString();
            int intInd = LIST_USING_MONTH.SelectedIndex;
            DevExpress.XtraEditors.Controls.ListBoxItemCollection ic = LIST_USING_MONTH.Items;

            //Letztes Element - return wenn letzter
            if (((ic.Count) - 1) == intInd)
                return;

            ic.RemoveAt(intInd);
            ic.Insert((intInd + 1), strName);

            LIST_USING_MONTH.SelectedIndex = (intInd + 1);
            InitMonthView();
        }
        catch (Exception exc)
        {
            throw new Exception(exc.ToString());
        }
    }

    /// <summary>
    /// Rebuilds the day preview when the show-times option changes, unless m_bStartUp is true.
    /// </summary>
    private void CHECK_SHOW_TIMES_DAY_CheckedChanged(object sender, EventArgs e)
    {
        try
        {

            if (m_bStartUp == true)
                return;

            InitDayView();
        }
        catch (Exception exc)
        {
            throw new Exception(exc.ToString());
        }
    }

    /// <summary>
    /// Rebuilds the week preview when the show-times option changes, unless m_bStartUp is true.
    /// </summary>
    private void CHECK_SHOW_TIMES_WEEK_CheckedChanged(object sender, EventArgs e)
    {
        try
        {

            if (m_bStartUp == true)
                return;

            InitWeekView();
        }
        catch (Exception exc)
        {
            throw new Exception(exc.ToString());
        }
    }


    /// <summary>
    /// Rebuilds the week preview when the extra-cells option changes, unless m_bStartUp is true.
    /// </summary>
    private void CHECK_SHOW_XTRA_CELLS_WEEK_CheckedChanged(object sender, EventArgs e)
    {
        try
        {

            if (m_bStartUp == true)
                return;

            InitWeekView();
        }
        catch (Exception exc)
        {
            throw new Exception(exc.ToString());
        }
    }

        #endregion

    }
}
