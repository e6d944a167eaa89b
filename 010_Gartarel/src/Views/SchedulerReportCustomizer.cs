/*
 * A dialog for adjusting how a scheduler is printed, holding one tab each of page, font, resource
 * and date settings for day, week, month, trifold and detail print styles. The constructor reads
 * the user's local config and acting user from App.Instance, builds the designer controls, and
 * then builds a separate storage and SchedulerControl filled with copies of the passed scheduler's
 * resources, so printing works on this copy while the passed control is kept in OriginalScheduler.
 * On Load the controls are initialised, the remembered tab is selected, and that tab's
 * page-changed handler is run by hand. On close the current settings are saved, and any failure
 * there is only traced. The Init*ViewControls methods put the fixed default values into each tab's
 * margin, grouping, layout and paper-format controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using BLL;
using Gartarel.Resources;
using DevExpress.XtraScheduler.Reporting;
using BLL.Trace;
using System.Drawing.Printing;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraPrinting;
using DevExpress.XtraScheduler.Printing;
using DevExpress.XtraTab;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System.Resources;
using System.Xml.XPath;
using BLL.Config;
using Gartarel;


namespace Gartarel.Views
{
    public partial class SchedulerReportCustomizer : XtraForm
    {
        XtraSchedulerReport rpt;        
        #region Fields
        /// <summary>
        /// Scheduler built in InitScheduler over m_storage; it is a separate control from the one
        /// passed to the constructor.
        /// </summary>
        SchedulerControl m_Scheduler;
        bool m_bDayLandscape;
        SchedulerPrintStyle pStyle;
        int m_iTabIndex;
        /// <summary>
        /// Print bar manager; it is declared but not assigned anywhere in the code here.
        /// </summary>
        PrintBarManager m_PrintBarManager;
        /// <summary>
        /// Storage for the copied resources; its field mappings are set in LoadResources and its
        /// custom appointment fields in InitScheduler.
        /// </summary>
        SchedulerStorage m_storage;
        /// <summary>
        /// Stays true until the Load handler has run all its steps; if any step throws, the catch
        /// leaves it true.
        /// </summary>
        bool m_bStartUp = true;
        /// <summary>
        /// The scheduler passed to the constructor, kept as it was; the copy in m_Scheduler is
        /// built from its resources.
        /// </summary>
        SchedulerControl OriginalScheduler;
        UserLocalConfig userLocalConfig;
        User actingUser;
        PaperKind paperkind;

        #endregion
        #region Controls
        /// <summary>
        /// Designer-created controls. The day, week, month and detail tabs each follow the same
        /// pattern: date range, fonts and sizes, a group-by or layout lookup, paired
        /// available/using resource lists with move and reorder buttons, and paper format,
        /// orientation and four margin boxes.
        /// </summary>
        System.ComponentModel.IContainer components;
        DevExpress.XtraPrinting.Control.PrintControl printControl1;
        LabelControl LBL_CAPTION;
        SimpleButton CB_CLOSE;
        LabelControl LBL_APPTFONT_DAY;
        LabelControl LBL_TIMEFONT_DAY;
        LabelControl LBL_ENDHOUR_DAY;
        LabelControl LBL_STARTHOUR_DAY;
        LabelControl LBL_ENDDATE_DAY;
        LabelControl LBL_STARTDATE_DAY;
        LabelControl LBL_FONT_DAY;
        LabelControl LBL_OPTIONS_DAY;
        DateEdit DATEEND_DAY;
        DateEdit DATESTART_DAY;
        XtraTabControl TABCONTROL_STYLES;
        XtraTabPage STYLETAB_DAY;
        XtraTabPage STYLETAB_WEEK;
        XtraTabPage STYLETAB_MONTH;
        FontEdit FONTAPPT_DAY;
        FontEdit FONTDATE_DAY;
        ListBoxControl LIST_AVAILABLE_DAY;
        SimpleButton CB_LEFTALL_DAY;
        SimpleButton CB_LEFT_DAY;
        SimpleButton CB_RIGHTALL_DAY;
        SimpleButton CB_RIGHT_DAY;
        LabelControl labelControl36;
        LabelControl labelControl34;
        ListBoxControl LIST_USING_DAY;
        LookUpEdit GROUPBY_DAY;
        SpinEdit SIZEAPPT_DAY;
        SpinEdit SIZEDATE_DAY;
        RadioGroup DAYPAPER_AUSRICHTUNG;
        LabelControl labelControl33;
        TextEdit TXT_DAYMARG_BOTTOM;
        TextEdit TXT_DAYMARG_TOP;
        TextEdit TXT_DAYMARG_RIGHT;
        TextEdit TXT_DAYMARG_LEFT;
        LabelControl labelControl31;
        LabelControl labelControl32;
        LabelControl labelControl30;
        LabelControl labelControl29;
        LabelControl labelControl28;
        LabelControl labelControl27;
        ListBoxControl LIST_PAPERFORMAT_DAY;
        GroupControl GROUPDAY_PAPER;
        SimpleButton CB_PRINT;
        GroupControl GROUPDAY_RESS;
        GroupControl GROUPDAY_FORMAT;
        TimeEdit TO_DAY;
        TimeEdit FROM_DAY;
        GroupControl GROUPWEEK_RESS;
        ListBoxControl LIST_AVAILABLE_WEEK;
        ListBoxControl LIST_USING_WEEK;
        SimpleButton CB_RIGHT_WEEK;
        SimpleButton CB_RIGHTALL_WEEK;
        LookUpEdit GROUPBY_WEEK;
        SimpleButton CB_LEFT_WEEK;
        SimpleButton CB_LEFTALL_WEEK;
        LabelControl labelControl9;
        LabelControl labelControl11;
        GroupControl GROUPWEEK_FORMAT;
        FontEdit FONTDATE_WEEK;
        LabelControl LBL_APPTFONT_WEEK;
        LabelControl LBL_OPTIONS_WEEK;
        SpinEdit SIZEAPPT_WEEK;
        LabelControl LBL_STARTDATE_WEEK;
        LabelControl LBL_TIMEFONT_WEEK;
        FontEdit FONTAPPT_WEEK;
        LabelControl LBL_ENDDATE_WEEK;
        SpinEdit SIZEDATE_WEEK;
        LabelControl LBL_FONT_WEEK;
        DateEdit DATESTART_WEEK;
        DateEdit DATEEND_WEEK;
        GroupControl GROUPWEEK_PAPER;
        LabelControl labelControl41;
        RadioGroup WEEKPAPER_AUSRICHTUNG;
        ListBoxControl LIST_PAPERFORMAT_WEEK;
        LabelControl labelControl42;
        LabelControl labelControl43;
        LabelControl labelControl44;
        TextEdit TXT_WEEKMARG_BOTTOM;
        LabelControl labelControl45;
        LabelControl labelControl46;
        TextEdit TXT_WEEKMARG_TOP;
        LabelControl labelControl47;
        TextEdit TXT_WEEKMARG_RIGHT;
        TextEdit TXT_WEEKMARG_LEFT;
        LabelControl LBL_ARRANGEDAYS_WEEK;
        RadioGroup RG_ARRANGEDAYS;
        LookUpEdit LAYOUT_WEEK;
        LabelControl LBL_LAYOUT_WEEK;
        TimeEdit TO_WEEK;
        TimeEdit FROM_WEEK;
        LabelControl LBL_STARTHOUR_WEEK;
        LabelControl LBL_ENDHOUR_WEEK;
        CheckEdit CHECK_WEEK_NO_WEEKEND;
        GroupControl GROUPMONTH_FORMAT;
        CheckEdit CHECK_MONTH_SHORTWEEKEND;
        CheckEdit CHECK_MONTH_ONEPAGE;
        CheckEdit CHECK_MONTH_NO_WEEKEND;
        LookUpEdit LAYOUT_MONTH;
        LabelControl LBL_LAYOUT_MONTH;
        FontEdit FONTDATE_MONTH;
        LabelControl LBL_APPTFONT_MONTH;
        LabelControl LBL_OPTIONS_MONTH;
        SpinEdit SIZEAPPT_MONTH;
        LabelControl LBL_STARTDATE_MONTH;
        LabelControl LBL_TIMEFONT_MONTH;
        FontEdit FONTAPPT_MONTH;
        LabelControl LBL_ENDDATE_MONTH;
        SpinEdit SIZEDATE_MONTH;
        LabelControl LBL_FONT_MONTH;
        DateEdit DATESTART_MONTH;
        DateEdit DATEEND_MONTH;
        GroupControl GROUPMONTH_RESS;
        ListBoxControl LIST_AVAILABLE_MONTH;
        ListBoxControl LIST_USING_MONTH;
        SimpleButton CB_RIGHT_MONTH;
        SimpleButton CB_RIGHTALL_MONTH;
        LookUpEdit GROUPBY_MONTH;
        SimpleButton CB_LEFT_MONTH;
        SimpleButton CB_LEFTALL_MONTH;
        LabelControl labelControl18;
        LabelControl labelControl20;
        GroupControl GROUPMONTH_PAPER;
        LabelControl labelControl54;
        RadioGroup MONTH_PAPERAUSRICHTUNG;
        ListBoxControl LIST_PAPERFORMAT_MONTH;
        LabelControl labelControl55;
        LabelControl labelControl56;
        LabelControl labelControl57;
        TextEdit TXT_MONTHMARG_BOTTOM;
        LabelControl labelControl58;
        LabelControl labelControl59;
        TextEdit TXT_MONTHMARG_TOP;
        LabelControl labelControl60;
        TextEdit TXT_MONTHMARG_RIGHT;
        TextEdit TXT_MONTHMARG_LEFT;
        /// <summary>
        /// The trifold tab's controls keep their designer default names and get no defaults in the
        /// init methods.
        /// </summary>
        XtraTabPage STYLETAB_TRIFOLD;
        GroupControl groupControl7;
        LookUpEdit lookUpEdit11;
        LabelControl labelControl76;
        LookUpEdit lookUpEdit10;
        LabelControl labelControl75;
        LookUpEdit lookUpEdit7;
        LabelControl labelControl6;
        FontEdit fontEdit5;
        LabelControl labelControl51;
        LabelControl labelControl52;
        SpinEdit spinEdit5;
        LabelControl labelControl53;
        LabelControl labelControl61;
        FontEdit fontEdit6;
        LabelControl labelControl62;
        SpinEdit spinEdit8;
        LabelControl labelControl63;
        DateEdit dateEdit5;
        DateEdit dateEdit6;
        GroupControl groupControl8;
        SpinEdit spinEdit9;
        CheckEdit checkEdit14;
        ListBoxControl listBoxControl7;
        ListBoxControl listBoxControl8;
        SimpleButton simpleButton10;
        LookUpEdit lookUpEdit8;
        SimpleButton simpleButton11;
        LookUpEdit lookUpEdit9;
        SimpleButton simpleButton12;
        LabelControl labelControl64;
        SimpleButton simpleButton13;
        LabelControl labelControl65;
        CheckEdit checkEdit15;
        LabelControl labelControl66;
        CheckEdit checkEdit16;
        LabelControl labelControl67;
        GroupControl groupControl9;
        LabelControl labelControl68;
        RadioGroup radioGroup3;
        ListBoxControl listBoxControl9;
        LabelControl labelControl69;
        LabelControl labelControl70;
        LabelControl labelControl71;
        TextEdit textEdit9;
        LabelControl labelControl72;
        LabelControl labelControl73;
        TextEdit textEdit10;
        LabelControl labelControl74;
        TextEdit textEdit11;
        TextEdit textEdit12;
        XtraTabPage STYLE_TAB_DETAIL;
        GroupControl GROUPDETAIL_FORMAT;
        CheckEdit CHECK_DETAIL_EACHPAGE;
        FontEdit FONTDATE_DETAIL;
        LabelControl LBL_APPTFONT_DETAIL;
        LabelControl LBL_OPTIONS_DETAIL;
        SpinEdit SIZEAPPT_DETAIL;
        LabelControl LBL_STARTDATE_DETAIL;
        LabelControl LBL_TIMEFONT_DETAIL;
        FontEdit FONTAPPT_DETAIL;
        LabelControl LBL_ENDDATE_DETAIL;
        SpinEdit SIZEDATE_DETAIL;
        LabelControl LBL_FONT_DETAIL;
        DateEdit DATESTART_DETAIL;
        DateEdit DATEEND_DETAIL;
        GroupControl GROUPDETAIL_PAPER;
        LabelControl labelControl83;
        RadioGroup DETAIL_PAPERAUSRICHTUNG;
        ListBoxControl LIST_PAPERFORMAT_DETAIL;
        LabelControl labelControl84;
        LabelControl labelControl85;
        LabelControl labelControl86;
        TextEdit TXT_DETAILMARG_BOTTOM;
        LabelControl labelControl87;
        LabelControl labelControl88;
        TextEdit TXT_DETAILMARG_TOP;
        LabelControl labelControl89;
        TextEdit TXT_DETAILMARG_RIGHT;
        TextEdit TXT_DETAILMARG_LEFT;
        LookUpEdit DD_STARTEACH;
        LabelControl labelControl1;
        LabelControl labelControl2;
        LabelControl labelControl3;
        SimpleButton CB_DOWN_DAY;
        SimpleButton CB_UP_DAY;
        SimpleButton CB_DOWN_WEEK;
        SimpleButton CB_UP_WEEK;
        SimpleButton CB_DOWN_MONTH;
        SimpleButton CB_UP_MONTH;
        CheckEdit CHECK_SHOW_TIMES_DAY;
        CheckEdit CHECK_SHOW_TIMES_WEEK;
        CheckEdit CHECK_SHOW_XTRA_CELLS_WEEK;
        CheckEdit CHECK_SHOW_XTRA_CELLS_DAY;
        GroupControl GROUP_DETAIL_RESS;
        SimpleButton CB_DOWN_DETAIL;
        SimpleButton CB_UP_DETAIL;
        LabelControl labelControl4;
        ListBoxControl LIST_AVAILABLE_DETAIL;
        ListBoxControl LIST_USING_DETAIL;
        SimpleButton CB_RIGHT_DETAIL;
        SimpleButton CB_RIGHTALL_DETAIL;
        SimpleButton CB_LEFT_DETAIL;
        SimpleButton CB_LEFTALL_DETAIL;
        CheckEdit CHECK_DETAIL_GROUP;
        LabelControl labelControl13;
        LabelControl labelControl5;
        SpinEdit WEEK_RES_PER_PAGE;
        #endregion
        #region Properties
        /// <summary>
        /// Midnight and 23:00 on the earliest day DateTime can represent, so the two differ only in
        /// the hour.
        /// </summary>
        DateTime minTime = new DateTime(1, 1, 1, 0, 0, 0);
        DateTime maxTime = new DateTime(1, 1, 1, 23, 0, 0);
        #endregion
        /// <summary>
        /// The config and acting user are read before InitializeComponent runs; the scheduler copy
        /// is built only after the controls exist.
        /// </summary>
        public SchedulerReportCustomizer(SchedulerControl p_Scheduler)
        {
            userLocalConfig = App.Instance.UserLocalConfig;
            actingUser = App.Instance.GetActingUser();
            InitializeComponent();
            OriginalScheduler = p_Scheduler;
            InitScheduler(p_Scheduler);
        }
        #region Methods
        /// <summary>
        /// Builds the print storage and control. The four appointment custom field mappings are
        /// added to the storage after the SchedulerControl is created on it.
        /// </summary>
        void InitScheduler(SchedulerControl p_Scheduler)
        {
            // copy the scheduler and its resources
            m_storage = new DevExpress.XtraScheduler.SchedulerStorage();
            // BeginInit/EndInit wrap the mapping setup and resource adds so the storage treats
            // them as one batch.
            m_storage.BeginInit();
            LoadResources(p_Scheduler);
            m_storage.EndInit();
            m_Scheduler = new SchedulerControl(m_storage);


            // Each mapping pairs a custom field name with a data member; the first two use the
            // same text for both.
            AppointmentCustomFieldMapping AppCFM = new AppointmentCustomFieldMapping("CategoryIDsCSV", "CategoryIDsCSV");
            m_storage.Appointments.CustomFieldMappings.Add(AppCFM);
            AppointmentCustomFieldMapping AppCFM2 = new AppointmentCustomFieldMapping("ContactIDsCSV", "ContactIDsCSV");
            m_storage.Appointments.CustomFieldMappings.Add(AppCFM2);
            // Here the custom field Apptid is filled from the data member OidString, so the two
            // names differ.
            AppointmentCustomFieldMapping AppCFM3 = new AppointmentCustomFieldMapping("Apptid", "OidString");
            m_storage.Appointments.CustomFieldMappings.Add(AppCFM3);
            AppointmentCustomFieldMapping AppCFM4 = new AppointmentCustomFieldMapping("IsPrivate", "IsPrivate");
            m_storage.Appointments.CustomFieldMappings.Add(AppCFM4);
        }
        /// <summary>
        /// Copy resrouces of customizer scheduler to report scheduler storage.
        /// </summary>
        /// <param name="p_Scheduler"></param>
        void LoadResources(SchedulerControl p_Scheduler)
        {
            // Resource sharing lets one appointment belong to several resources, which fits the
            // ResourceIds member mapped to ResourceId below.
            m_storage.Appointments.ResourceSharing = true;

            // Resource mappings name the data members that supply caption, colour, id and image.
            m_storage.Resources.Mappings.Caption = "ResourceDisplayName";
            m_storage.Resources.Mappings.Color = "ColorOle";
            m_storage.Resources.Mappings.Id = "OID";
            m_storage.Resources.Mappings.Image = "Picture";
            // Set the storage's mappings.
            m_storage.Appointments.Mappings.AllDay = "AllDay";
            // Appointment mappings tie each standard appointment property to a data member of the
            // same or a similar name; recurrence comes from RecurPattern and reminders from
            // CurrentUserReminder.
            m_storage.Appointments.Mappings.Description = "Description";
            m_storage.Appointments.Mappings.End = "End";
            m_storage.Appointments.Mappings.Label = "Label";
            m_storage.Appointments.Mappings.Location = "Location";
            m_storage.Appointments.Mappings.RecurrenceInfo = "RecurPattern";
            m_storage.Appointments.Mappings.ReminderInfo = "CurrentUserReminder";
            m_storage.Appointments.Mappings.ResourceId = "ResourceIds";
            m_storage.Appointments.Mappings.Start = "Start";
            m_storage.Appointments.Mappings.Status = "Status";
            m_storage.Appointments.Mappings.Subject = "Subject";
            m_storage.Appointments.Mappings.Type = "AppointmentType";


            // Walks every resource of the passed scheduler's storage. Each resource is copied with
            // its Id, Caption, colour and four custom field values, in the order CreateResource
            // expects them. No resource is skipped or filtered out.
            foreach (Resource res in p_Scheduler.Storage.Resources.Items)
            {
                m_storage.Resources.Add(
                    CreateResource(res.Id,
                        res.Caption,
                        res.GetColor(),
                        res.CustomFields["CategoryIDsCSV"],
                        res.CustomFields["ContactIDsCSV"],
                        res.CustomFields["Apptid"],
                         res.CustomFields["IsPrivate"])
                        );
            }
        }

        /// <summary>
        /// Creates the resource through m_storage so it belongs to the report storage. The copy's
        /// colour is set to white, and p_3 to p_6 are written back under the same four custom field
        /// keys they were read from in LoadResources.
        /// </summary>
        Resource CreateResource(object res_id, string caption, Color ResColor, object p_3, object p_4, object p_5, object p_6)
        {
            Resource res = m_storage.CreateResource(res_id, caption);
            res.SetColor(Color.White);
            res.CustomFields["CategoryIDsCSV"] = p_3;
            res.CustomFields["ContactIDsCSV"] = p_4;
            res.CustomFields["Apptid"] = p_5;
            res.CustomFields["IsPrivate"] = p_6;
            return res;
        }
        #endregion
        #region Events
        /// <summary>
        /// Saves the settings on close with a wait cursor. An exception is written to the tracer
        /// and not rethrown, so closing goes on even if saving fails, and finally always puts the
        /// default cursor back.
        /// </summary>
        private void SchedulerReportCustomizer_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                SaveSettings();
            }
            catch (Exception ex)
            {		
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.ERROR, "Error during saving the current the print-settings");
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Initialises the controls, selects the stored tab, and sets up that tab's page. Errors
        /// are only traced, so the form still opens.
        /// </summary>
        private void SchedulerReportCustomizer_Load(object sender, EventArgs e)
        {
            try
            {
                this.InitControls();
                // m_iTabIndex is used both as the selected index and as an index into TabPages, so
                // it must be smaller than the page count; a larger value throws and lands in the
                // catch below.
                this.TABCONTROL_STYLES.SelectedTabPageIndex = m_iTabIndex;
                // The page-changed handler is called directly, with the first page as the previous
                // one, so the selected page's setup runs on this path whether or not setting the
                // index raised the event.
                TABCONTROL_STYLES_SelectedPageChanged(TABCONTROL_STYLES, new TabPageChangedEventArgs(TABCONTROL_STYLES.TabPages[0], TABCONTROL_STYLES.TabPages[m_iTabIndex]));
                // The print preview takes the form's background colour so it blends in with the
                // dialog.
                this.printControl1.BackColor = this.BackColor;
                // Cleared only as the last step, after the controls and the first page have been
                // set up.
                m_bStartUp = false;

            }
            catch (Exception ex)
            {
               BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.ERROR, "Error while loading Schedulerreportcustomizer!");
            }
        }
        #endregion Events
        /// <summary>
        /// Day-tab defaults: all four margin boxes hold the text 100, grouping is by resource, and
        /// SetPaperSize fills the paper-format list.
        /// </summary>
        void InitDayViewControls()
        {
            // The margins are written as text, so whatever later reads these boxes has to parse
            // them back into numbers.
            this.TXT_DAYMARG_BOTTOM.Text = (100).ToString();
            this.TXT_DAYMARG_TOP.Text = (100).ToString();
            this.TXT_DAYMARG_RIGHT.Text = (100).ToString();
            this.TXT_DAYMARG_LEFT.Text = (100).ToString();
            // The lookup's value is the localised resource string itself, not an index, so it must
            // match an item exactly.
            this.GROUPBY_DAY.EditValue = Strings.SCR_GROUPTYPE_RESOURCE;
            SetPaperSize(this.LIST_PAPERFORMAT_DAY);
        }
        /// <summary>
        /// Week-tab defaults: margins 100, grouping by resource, the first week layout string, and
        /// the first option of the day-arrangement radio group.
        /// </summary>
        void InitWeekViewControls()
        {
            this.TXT_WEEKMARG_BOTTOM.Text = (100).ToString();
            this.TXT_WEEKMARG_LEFT.Text = (100).ToString();
            this.TXT_WEEKMARG_RIGHT.Text = (100).ToString();
            this.TXT_WEEKMARG_TOP.Text = (100).ToString();
            this.GROUPBY_WEEK.EditValue = Strings.SCR_GROUPTYPE_RESOURCE;
            this.LAYOUT_WEEK.EditValue = Strings.SCR_LAYOUT_WEEK_1;
            // Index 0 picks the first radio item, whatever text that item has.
            this.RG_ARRANGEDAYS.SelectedIndex = 0;
            SetPaperSize(this.LIST_PAPERFORMAT_WEEK);
        }
        /// <summary>
        /// Month-tab defaults: margins 100, grouping by resource, the first month layout string,
        /// and a paper list filled by SetPaperSize.
        /// </summary>
        void InitMonthViewControls()
        {
            this.TXT_MONTHMARG_BOTTOM.Text = (100).ToString();
            this.TXT_MONTHMARG_TOP.Text = (100).ToString();
            this.TXT_MONTHMARG_RIGHT.Text = (100).ToString();
            this.TXT_MONTHMARG_LEFT.Text = (100).ToString();
            this.GROUPBY_MONTH.EditValue = Strings.SCR_GROUPTYPE_RESOURCE;
            this.LAYOUT_MONTH.EditValue = Strings.SCR_LAYOUT_MONTH_1;
            SetPaperSize(this.LIST_PAPERFORMAT_MONTH);
        }
        /// <summary>
        /// Detail-tab defaults: margins 100, the page-start lookup set to the day option, and a
        /// paper list filled by SetPaperSize. This tab has no group-by lookup to set.
        /// </summary>
        void InitDetailViewControls()
        {
            this.TXT_DETAILMARG_BOTTOM.Text = (100).ToString();
            this.TXT_DETAILMARG_LEFT.Text = (100).ToString();
            this.TXT_DETAILMARG_RIGHT.Text = (100).ToString();
            this.TXT_DETAILMARG_TOP.Text = (100).ToString();
            this.DD_STARTEACH.EditValue = Strings.SCR_DETAIL_DAY;
            SetPaperSize(this.LIST_PAPERFORMAT_DETAIL);
        }

    }
}
