using DevExpress.XtraEditors;
using Gartarel;
using Gartarel.Views;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace Gartarel.Views
{
    public partial class SchedulerReportCustomizer : XtraForm
    {
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SchedulerReportCustomizer));
            this.printControl1 = new DevExpress.XtraPrinting.Control.PrintControl();
            this.GROUPDAY_RESS = new DevExpress.XtraEditors.GroupControl();
            this.CB_DOWN_DAY = new DevExpress.XtraEditors.SimpleButton();
            this.CB_UP_DAY = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.LIST_AVAILABLE_DAY = new DevExpress.XtraEditors.ListBoxControl();
            this.LIST_USING_DAY = new DevExpress.XtraEditors.ListBoxControl();
            this.CB_RIGHT_DAY = new DevExpress.XtraEditors.SimpleButton();
            this.CB_RIGHTALL_DAY = new DevExpress.XtraEditors.SimpleButton();
            this.GROUPBY_DAY = new DevExpress.XtraEditors.LookUpEdit();
            this.CB_LEFT_DAY = new DevExpress.XtraEditors.SimpleButton();
            this.CB_LEFTALL_DAY = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl36 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl34 = new DevExpress.XtraEditors.LabelControl();
            this.DAYPAPER_AUSRICHTUNG = new DevExpress.XtraEditors.RadioGroup();
            this.labelControl33 = new DevExpress.XtraEditors.LabelControl();
            this.TXT_DAYMARG_BOTTOM = new DevExpress.XtraEditors.TextEdit();
            this.TXT_DAYMARG_TOP = new DevExpress.XtraEditors.TextEdit();
            this.TXT_DAYMARG_RIGHT = new DevExpress.XtraEditors.TextEdit();
            this.TXT_DAYMARG_LEFT = new DevExpress.XtraEditors.TextEdit();
            this.labelControl31 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl32 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl30 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl29 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl28 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl27 = new DevExpress.XtraEditors.LabelControl();
            this.LIST_PAPERFORMAT_DAY = new DevExpress.XtraEditors.ListBoxControl();
            this.SIZEAPPT_DAY = new DevExpress.XtraEditors.SpinEdit();
            this.SIZEDATE_DAY = new DevExpress.XtraEditors.SpinEdit();
            this.FONTAPPT_DAY = new DevExpress.XtraEditors.FontEdit();
            this.FONTDATE_DAY = new DevExpress.XtraEditors.FontEdit();
            this.DATEEND_DAY = new DevExpress.XtraEditors.DateEdit();
            this.DATESTART_DAY = new DevExpress.XtraEditors.DateEdit();
            this.LBL_APPTFONT_DAY = new DevExpress.XtraEditors.LabelControl();
            this.LBL_TIMEFONT_DAY = new DevExpress.XtraEditors.LabelControl();
            this.LBL_ENDHOUR_DAY = new DevExpress.XtraEditors.LabelControl();
            this.LBL_STARTHOUR_DAY = new DevExpress.XtraEditors.LabelControl();
            this.LBL_ENDDATE_DAY = new DevExpress.XtraEditors.LabelControl();
            this.LBL_STARTDATE_DAY = new DevExpress.XtraEditors.LabelControl();
            this.LBL_FONT_DAY = new DevExpress.XtraEditors.LabelControl();
            this.LBL_OPTIONS_DAY = new DevExpress.XtraEditors.LabelControl();
            this.LBL_CAPTION = new DevExpress.XtraEditors.LabelControl();
            this.CB_CLOSE = new DevExpress.XtraEditors.SimpleButton();
            this.TABCONTROL_STYLES = new DevExpress.XtraTab.XtraTabControl();
            this.STYLE_TAB_DETAIL = new DevExpress.XtraTab.XtraTabPage();
            this.GROUP_DETAIL_RESS = new DevExpress.XtraEditors.GroupControl();
            this.CB_DOWN_DETAIL = new DevExpress.XtraEditors.SimpleButton();
            this.CB_UP_DETAIL = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.LIST_AVAILABLE_DETAIL = new DevExpress.XtraEditors.ListBoxControl();
            this.LIST_USING_DETAIL = new DevExpress.XtraEditors.ListBoxControl();
            this.CB_RIGHT_DETAIL = new DevExpress.XtraEditors.SimpleButton();
            this.CB_RIGHTALL_DETAIL = new DevExpress.XtraEditors.SimpleButton();
            this.CB_LEFT_DETAIL = new DevExpress.XtraEditors.SimpleButton();
            this.CB_LEFTALL_DETAIL = new DevExpress.XtraEditors.SimpleButton();
            this.CHECK_DETAIL_GROUP = new DevExpress.XtraEditors.CheckEdit();
            this.labelControl13 = new DevExpress.XtraEditors.LabelControl();
            this.GROUPDETAIL_PAPER = new DevExpress.XtraEditors.GroupControl();
            this.labelControl83 = new DevExpress.XtraEditors.LabelControl();
            this.DETAIL_PAPERAUSRICHTUNG = new DevExpress.XtraEditors.RadioGroup();
            this.LIST_PAPERFORMAT_DETAIL = new DevExpress.XtraEditors.ListBoxControl();
            this.labelControl84 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl85 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl86 = new DevExpress.XtraEditors.LabelControl();
            this.TXT_DETAILMARG_BOTTOM = new DevExpress.XtraEditors.TextEdit();
            this.labelControl87 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl88 = new DevExpress.XtraEditors.LabelControl();
            this.TXT_DETAILMARG_TOP = new DevExpress.XtraEditors.TextEdit();
            this.labelControl89 = new DevExpress.XtraEditors.LabelControl();
            this.TXT_DETAILMARG_RIGHT = new DevExpress.XtraEditors.TextEdit();
            this.TXT_DETAILMARG_LEFT = new DevExpress.XtraEditors.TextEdit();
            this.GROUPDETAIL_FORMAT = new DevExpress.XtraEditors.GroupControl();
            this.DD_STARTEACH = new DevExpress.XtraEditors.LookUpEdit();
            this.CHECK_DETAIL_EACHPAGE = new DevExpress.XtraEditors.CheckEdit();
            this.FONTDATE_DETAIL = new DevExpress.XtraEditors.FontEdit();
            this.LBL_APPTFONT_DETAIL = new DevExpress.XtraEditors.LabelControl();
            this.LBL_OPTIONS_DETAIL = new DevExpress.XtraEditors.LabelControl();
            this.SIZEAPPT_DETAIL = new DevExpress.XtraEditors.SpinEdit();
            this.LBL_STARTDATE_DETAIL = new DevExpress.XtraEditors.LabelControl();
            this.LBL_TIMEFONT_DETAIL = new DevExpress.XtraEditors.LabelControl();
            this.FONTAPPT_DETAIL = new DevExpress.XtraEditors.FontEdit();
            this.LBL_ENDDATE_DETAIL = new DevExpress.XtraEditors.LabelControl();
            this.SIZEDATE_DETAIL = new DevExpress.XtraEditors.SpinEdit();
            this.LBL_FONT_DETAIL = new DevExpress.XtraEditors.LabelControl();
            this.DATESTART_DETAIL = new DevExpress.XtraEditors.DateEdit();
            this.DATEEND_DETAIL = new DevExpress.XtraEditors.DateEdit();
            this.STYLETAB_DAY = new DevExpress.XtraTab.XtraTabPage();
            this.GROUPDAY_FORMAT = new DevExpress.XtraEditors.GroupControl();
            this.CHECK_SHOW_XTRA_CELLS_DAY = new DevExpress.XtraEditors.CheckEdit();
            this.CHECK_SHOW_TIMES_DAY = new DevExpress.XtraEditors.CheckEdit();
            this.TO_DAY = new DevExpress.XtraEditors.TimeEdit();
            this.FROM_DAY = new DevExpress.XtraEditors.TimeEdit();
            this.GROUPDAY_PAPER = new DevExpress.XtraEditors.GroupControl();
            this.STYLETAB_WEEK = new DevExpress.XtraTab.XtraTabPage();
            this.GROUPWEEK_RESS = new DevExpress.XtraEditors.GroupControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.WEEK_RES_PER_PAGE = new DevExpress.XtraEditors.SpinEdit();
            this.CB_DOWN_WEEK = new DevExpress.XtraEditors.SimpleButton();
            this.CB_UP_WEEK = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.LIST_AVAILABLE_WEEK = new DevExpress.XtraEditors.ListBoxControl();
            this.LIST_USING_WEEK = new DevExpress.XtraEditors.ListBoxControl();
            this.CB_RIGHT_WEEK = new DevExpress.XtraEditors.SimpleButton();
            this.CB_RIGHTALL_WEEK = new DevExpress.XtraEditors.SimpleButton();
            this.GROUPBY_WEEK = new DevExpress.XtraEditors.LookUpEdit();
            this.CB_LEFT_WEEK = new DevExpress.XtraEditors.SimpleButton();
            this.CB_LEFTALL_WEEK = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.GROUPWEEK_FORMAT = new DevExpress.XtraEditors.GroupControl();
            this.CHECK_SHOW_XTRA_CELLS_WEEK = new DevExpress.XtraEditors.CheckEdit();
            this.CHECK_SHOW_TIMES_WEEK = new DevExpress.XtraEditors.CheckEdit();
            this.CHECK_WEEK_NO_WEEKEND = new DevExpress.XtraEditors.CheckEdit();
            this.TO_WEEK = new DevExpress.XtraEditors.TimeEdit();
            this.FROM_WEEK = new DevExpress.XtraEditors.TimeEdit();
            this.LBL_STARTHOUR_WEEK = new DevExpress.XtraEditors.LabelControl();
            this.LBL_ENDHOUR_WEEK = new DevExpress.XtraEditors.LabelControl();
            this.LBL_ARRANGEDAYS_WEEK = new DevExpress.XtraEditors.LabelControl();
            this.LAYOUT_WEEK = new DevExpress.XtraEditors.LookUpEdit();
            this.LBL_LAYOUT_WEEK = new DevExpress.XtraEditors.LabelControl();
            this.FONTDATE_WEEK = new DevExpress.XtraEditors.FontEdit();
            this.LBL_APPTFONT_WEEK = new DevExpress.XtraEditors.LabelControl();
            this.LBL_OPTIONS_WEEK = new DevExpress.XtraEditors.LabelControl();
            this.SIZEAPPT_WEEK = new DevExpress.XtraEditors.SpinEdit();
            this.LBL_STARTDATE_WEEK = new DevExpress.XtraEditors.LabelControl();
            this.LBL_TIMEFONT_WEEK = new DevExpress.XtraEditors.LabelControl();
            this.FONTAPPT_WEEK = new DevExpress.XtraEditors.FontEdit();
            this.LBL_ENDDATE_WEEK = new DevExpress.XtraEditors.LabelControl();
            this.SIZEDATE_WEEK = new DevExpress.XtraEditors.SpinEdit();
            this.LBL_FONT_WEEK = new DevExpress.XtraEditors.LabelControl();
            this.DATESTART_WEEK = new DevExpress.XtraEditors.DateEdit();
            this.DATEEND_WEEK = new DevExpress.XtraEditors.DateEdit();
            this.RG_ARRANGEDAYS = new DevExpress.XtraEditors.RadioGroup();
            this.GROUPWEEK_PAPER = new DevExpress.XtraEditors.GroupControl();
            this.labelControl41 = new DevExpress.XtraEditors.LabelControl();
            this.WEEKPAPER_AUSRICHTUNG = new DevExpress.XtraEditors.RadioGroup();
            this.LIST_PAPERFORMAT_WEEK = new DevExpress.XtraEditors.ListBoxControl();
            this.labelControl42 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl43 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl44 = new DevExpress.XtraEditors.LabelControl();
            this.TXT_WEEKMARG_BOTTOM = new DevExpress.XtraEditors.TextEdit();
            this.labelControl45 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl46 = new DevExpress.XtraEditors.LabelControl();
            this.TXT_WEEKMARG_TOP = new DevExpress.XtraEditors.TextEdit();
            this.labelControl47 = new DevExpress.XtraEditors.LabelControl();
            this.TXT_WEEKMARG_RIGHT = new DevExpress.XtraEditors.TextEdit();
            this.TXT_WEEKMARG_LEFT = new DevExpress.XtraEditors.TextEdit();
            this.STYLETAB_MONTH = new DevExpress.XtraTab.XtraTabPage();
            this.GROUPMONTH_FORMAT = new DevExpress.XtraEditors.GroupControl();
            this.CHECK_MONTH_SHORTWEEKEND = new DevExpress.XtraEditors.CheckEdit();
            this.CHECK_MONTH_ONEPAGE = new DevExpress.XtraEditors.CheckEdit();
            this.CHECK_MONTH_NO_WEEKEND = new DevExpress.XtraEditors.CheckEdit();
            this.LAYOUT_MONTH = new DevExpress.XtraEditors.LookUpEdit();
            this.LBL_LAYOUT_MONTH = new DevExpress.XtraEditors.LabelControl();
            this.FONTDATE_MONTH = new DevExpress.XtraEditors.FontEdit();
            this.LBL_APPTFONT_MONTH = new DevExpress.XtraEditors.LabelControl();
            this.LBL_OPTIONS_MONTH = new DevExpress.XtraEditors.LabelControl();
            this.SIZEAPPT_MONTH = new DevExpress.XtraEditors.SpinEdit();
            this.LBL_STARTDATE_MONTH = new DevExpress.XtraEditors.LabelControl();
            this.LBL_TIMEFONT_MONTH = new DevExpress.XtraEditors.LabelControl();
            this.FONTAPPT_MONTH = new DevExpress.XtraEditors.FontEdit();
            this.LBL_ENDDATE_MONTH = new DevExpress.XtraEditors.LabelControl();
            this.SIZEDATE_MONTH = new DevExpress.XtraEditors.SpinEdit();
            this.LBL_FONT_MONTH = new DevExpress.XtraEditors.LabelControl();
            this.DATESTART_MONTH = new DevExpress.XtraEditors.DateEdit();
            this.DATEEND_MONTH = new DevExpress.XtraEditors.DateEdit();
            this.GROUPMONTH_RESS = new DevExpress.XtraEditors.GroupControl();
            this.CB_DOWN_MONTH = new DevExpress.XtraEditors.SimpleButton();
            this.CB_UP_MONTH = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.LIST_AVAILABLE_MONTH = new DevExpress.XtraEditors.ListBoxControl();
            this.LIST_USING_MONTH = new DevExpress.XtraEditors.ListBoxControl();
            this.CB_RIGHT_MONTH = new DevExpress.XtraEditors.SimpleButton();
            this.CB_RIGHTALL_MONTH = new DevExpress.XtraEditors.SimpleButton();
            this.GROUPBY_MONTH = new DevExpress.XtraEditors.LookUpEdit();
            this.CB_LEFT_MONTH = new DevExpress.XtraEditors.SimpleButton();
            this.CB_LEFTALL_MONTH = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl18 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl20 = new DevExpress.XtraEditors.LabelControl();
            this.GROUPMONTH_PAPER = new DevExpress.XtraEditors.GroupControl();
            this.labelControl54 = new DevExpress.XtraEditors.LabelControl();
            this.MONTH_PAPERAUSRICHTUNG = new DevExpress.XtraEditors.RadioGroup();
            this.LIST_PAPERFORMAT_MONTH = new DevExpress.XtraEditors.ListBoxControl();
            this.labelControl55 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl56 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl57 = new DevExpress.XtraEditors.LabelControl();
            this.TXT_MONTHMARG_BOTTOM = new DevExpress.XtraEditors.TextEdit();
            this.labelControl58 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl59 = new DevExpress.XtraEditors.LabelControl();
            this.TXT_MONTHMARG_TOP = new DevExpress.XtraEditors.TextEdit();
            this.labelControl60 = new DevExpress.XtraEditors.LabelControl();
            this.TXT_MONTHMARG_RIGHT = new DevExpress.XtraEditors.TextEdit();
            this.TXT_MONTHMARG_LEFT = new DevExpress.XtraEditors.TextEdit();
            this.STYLETAB_TRIFOLD = new DevExpress.XtraTab.XtraTabPage();
            groupControl7 = new DevExpress.XtraEditors.GroupControl();
            lookUpEdit11 = new DevExpress.XtraEditors.LookUpEdit();
            labelControl76 = new DevExpress.XtraEditors.LabelControl();
            lookUpEdit10 = new DevExpress.XtraEditors.LookUpEdit();
            labelControl75 = new DevExpress.XtraEditors.LabelControl();
            lookUpEdit7 = new DevExpress.XtraEditors.LookUpEdit();
            labelControl6 = new DevExpress.XtraEditors.LabelControl();
            fontEdit5 = new DevExpress.XtraEditors.FontEdit();
            labelControl51 = new DevExpress.XtraEditors.LabelControl();
            labelControl52 = new DevExpress.XtraEditors.LabelControl();
            spinEdit5 = new DevExpress.XtraEditors.SpinEdit();
            labelControl53 = new DevExpress.XtraEditors.LabelControl();
            labelControl61 = new DevExpress.XtraEditors.LabelControl();
            fontEdit6 = new DevExpress.XtraEditors.FontEdit();
            labelControl62 = new DevExpress.XtraEditors.LabelControl();
            spinEdit8 = new DevExpress.XtraEditors.SpinEdit();
            labelControl63 = new DevExpress.XtraEditors.LabelControl();
            dateEdit5 = new DevExpress.XtraEditors.DateEdit();
            dateEdit6 = new DevExpress.XtraEditors.DateEdit();
            groupControl8 = new DevExpress.XtraEditors.GroupControl();
            spinEdit9 = new DevExpress.XtraEditors.SpinEdit();
            checkEdit14 = new DevExpress.XtraEditors.CheckEdit();
            listBoxControl7 = new DevExpress.XtraEditors.ListBoxControl();
            listBoxControl8 = new DevExpress.XtraEditors.ListBoxControl();
            simpleButton10 = new DevExpress.XtraEditors.SimpleButton();
            lookUpEdit8 = new DevExpress.XtraEditors.LookUpEdit();
            simpleButton11 = new DevExpress.XtraEditors.SimpleButton();
            lookUpEdit9 = new DevExpress.XtraEditors.LookUpEdit();
            simpleButton12 = new DevExpress.XtraEditors.SimpleButton();
            labelControl64 = new DevExpress.XtraEditors.LabelControl();
            simpleButton13 = new DevExpress.XtraEditors.SimpleButton();
            labelControl65 = new DevExpress.XtraEditors.LabelControl();
            checkEdit15 = new DevExpress.XtraEditors.CheckEdit();
            labelControl66 = new DevExpress.XtraEditors.LabelControl();
            checkEdit16 = new DevExpress.XtraEditors.CheckEdit();
            labelControl67 = new DevExpress.XtraEditors.LabelControl();
            groupControl9 = new DevExpress.XtraEditors.GroupControl();
            labelControl68 = new DevExpress.XtraEditors.LabelControl();
            radioGroup3 = new DevExpress.XtraEditors.RadioGroup();
            listBoxControl9 = new DevExpress.XtraEditors.ListBoxControl();
            labelControl69 = new DevExpress.XtraEditors.LabelControl();
            labelControl70 = new DevExpress.XtraEditors.LabelControl();
            labelControl71 = new DevExpress.XtraEditors.LabelControl();
            textEdit9 = new DevExpress.XtraEditors.TextEdit();
            labelControl72 = new DevExpress.XtraEditors.LabelControl();
            labelControl73 = new DevExpress.XtraEditors.LabelControl();
            textEdit10 = new DevExpress.XtraEditors.TextEdit();
            labelControl74 = new DevExpress.XtraEditors.LabelControl();
            textEdit11 = new DevExpress.XtraEditors.TextEdit();
            textEdit12 = new DevExpress.XtraEditors.TextEdit();
            this.CB_PRINT = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.GROUPDAY_RESS)).BeginInit();
            this.GROUPDAY_RESS.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LIST_AVAILABLE_DAY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LIST_USING_DAY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GROUPBY_DAY.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DAYPAPER_AUSRICHTUNG.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXT_DAYMARG_BOTTOM.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXT_DAYMARG_TOP.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXT_DAYMARG_RIGHT.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXT_DAYMARG_LEFT.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LIST_PAPERFORMAT_DAY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SIZEAPPT_DAY.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SIZEDATE_DAY.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FONTAPPT_DAY.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FONTDATE_DAY.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DATEEND_DAY.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DATEEND_DAY.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DATESTART_DAY.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DATESTART_DAY.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TABCONTROL_STYLES)).BeginInit();
            this.TABCONTROL_STYLES.SuspendLayout();
            this.STYLE_TAB_DETAIL.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GROUP_DETAIL_RESS)).BeginInit();
            this.GROUP_DETAIL_RESS.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LIST_AVAILABLE_DETAIL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LIST_USING_DETAIL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CHECK_DETAIL_GROUP.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GROUPDETAIL_PAPER)).BeginInit();
            this.GROUPDETAIL_PAPER.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DETAIL_PAPERAUSRICHTUNG.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LIST_PAPERFORMAT_DETAIL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXT_DETAILMARG_BOTTOM.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXT_DETAILMARG_TOP.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXT_DETAILMARG_RIGHT.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXT_DETAILMARG_LEFT.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GROUPDETAIL_FORMAT)).BeginInit();
            this.GROUPDETAIL_FORMAT.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DD_STARTEACH.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CHECK_DETAIL_EACHPAGE.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FONTDATE_DETAIL.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SIZEAPPT_DETAIL.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FONTAPPT_DETAIL.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SIZEDATE_DETAIL.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DATESTART_DETAIL.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DATESTART_DETAIL.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DATEEND_DETAIL.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DATEEND_DETAIL.Properties)).BeginInit();
            this.STYLETAB_DAY.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GROUPDAY_FORMAT)).BeginInit();
            this.GROUPDAY_FORMAT.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CHECK_SHOW_XTRA_CELLS_DAY.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CHECK_SHOW_TIMES_DAY.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TO_DAY.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FROM_DAY.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GROUPDAY_PAPER)).BeginInit();
            this.GROUPDAY_PAPER.SuspendLayout();
            this.STYLETAB_WEEK.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GROUPWEEK_RESS)).BeginInit();
            this.GROUPWEEK_RESS.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.WEEK_RES_PER_PAGE.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LIST_AVAILABLE_WEEK)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LIST_USING_WEEK)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GROUPBY_WEEK.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GROUPWEEK_FORMAT)).BeginInit();
            this.GROUPWEEK_FORMAT.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CHECK_SHOW_XTRA_CELLS_WEEK.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CHECK_SHOW_TIMES_WEEK.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CHECK_WEEK_NO_WEEKEND.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TO_WEEK.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FROM_WEEK.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LAYOUT_WEEK.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FONTDATE_WEEK.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SIZEAPPT_WEEK.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FONTAPPT_WEEK.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SIZEDATE_WEEK.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DATESTART_WEEK.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DATESTART_WEEK.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DATEEND_WEEK.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DATEEND_WEEK.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RG_ARRANGEDAYS.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GROUPWEEK_PAPER)).BeginInit();
            this.GROUPWEEK_PAPER.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.WEEKPAPER_AUSRICHTUNG.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LIST_PAPERFORMAT_WEEK)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXT_WEEKMARG_BOTTOM.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXT_WEEKMARG_TOP.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXT_WEEKMARG_RIGHT.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXT_WEEKMARG_LEFT.Properties)).BeginInit();
            this.STYLETAB_MONTH.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GROUPMONTH_FORMAT)).BeginInit();
            this.GROUPMONTH_FORMAT.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CHECK_MONTH_SHORTWEEKEND.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CHECK_MONTH_ONEPAGE.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CHECK_MONTH_NO_WEEKEND.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LAYOUT_MONTH.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FONTDATE_MONTH.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SIZEAPPT_MONTH.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FONTAPPT_MONTH.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SIZEDATE_MONTH.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DATESTART_MONTH.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DATESTART_MONTH.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DATEEND_MONTH.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DATEEND_MONTH.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GROUPMONTH_RESS)).BeginInit();
            this.GROUPMONTH_RESS.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LIST_AVAILABLE_MONTH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LIST_USING_MONTH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GROUPBY_MONTH.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GROUPMONTH_PAPER)).BeginInit();
            this.GROUPMONTH_PAPER.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MONTH_PAPERAUSRICHTUNG.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LIST_PAPERFORMAT_MONTH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXT_MONTHMARG_BOTTOM.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXT_MONTHMARG_TOP.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXT_MONTHMARG_RIGHT.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXT_MONTHMARG_LEFT.Properties)).BeginInit();
            this.STYLETAB_TRIFOLD.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(groupControl7)).BeginInit();
            groupControl7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(lookUpEdit11.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lookUpEdit10.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lookUpEdit7.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(fontEdit5.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(spinEdit5.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(fontEdit6.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(spinEdit8.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(dateEdit5.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(dateEdit5.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(dateEdit6.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(dateEdit6.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(groupControl8)).BeginInit();
            groupControl8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(spinEdit9.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(checkEdit14.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(listBoxControl7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(listBoxControl8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lookUpEdit8.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lookUpEdit9.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(checkEdit15.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(checkEdit16.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(groupControl9)).BeginInit();
            groupControl9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(radioGroup3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(listBoxControl9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(textEdit9.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(textEdit10.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(textEdit11.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(textEdit12.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // printControl1
            // 
            resources.ApplyResources(this.printControl1, "printControl1");
            this.printControl1.Name = "printControl1";
            // 
            // GROUPDAY_RESS
            // 
            resources.ApplyResources(this.GROUPDAY_RESS, "GROUPDAY_RESS");
            this.GROUPDAY_RESS.AppearanceCaption.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.GROUPDAY_RESS.AppearanceCaption.Options.UseFont = true;
            this.GROUPDAY_RESS.Controls.Add(this.CB_DOWN_DAY);
            this.GROUPDAY_RESS.Controls.Add(this.CB_UP_DAY);
            this.GROUPDAY_RESS.Controls.Add(this.labelControl1);
            this.GROUPDAY_RESS.Controls.Add(this.LIST_AVAILABLE_DAY);
            this.GROUPDAY_RESS.Controls.Add(this.LIST_USING_DAY);
            this.GROUPDAY_RESS.Controls.Add(this.CB_RIGHT_DAY);
            this.GROUPDAY_RESS.Controls.Add(this.CB_RIGHTALL_DAY);
            this.GROUPDAY_RESS.Controls.Add(this.GROUPBY_DAY);
            this.GROUPDAY_RESS.Controls.Add(this.CB_LEFT_DAY);
            this.GROUPDAY_RESS.Controls.Add(this.CB_LEFTALL_DAY);
            this.GROUPDAY_RESS.Controls.Add(this.labelControl36);
            this.GROUPDAY_RESS.Controls.Add(this.labelControl34);
            this.GROUPDAY_RESS.Name = "GROUPDAY_RESS";
            // 
            // CB_DOWN_DAY
            // 
            resources.ApplyResources(this.CB_DOWN_DAY, "CB_DOWN_DAY");
            this.CB_DOWN_DAY.Name = "CB_DOWN_DAY";
            this.CB_DOWN_DAY.Click += new System.EventHandler(this.CB_DOWN_DAY_Click);
            // 
            // CB_UP_DAY
            // 
            resources.ApplyResources(this.CB_UP_DAY, "CB_UP_DAY");
            this.CB_UP_DAY.Name = "CB_UP_DAY";
            this.CB_UP_DAY.Click += new System.EventHandler(this.CB_UP_DAY_Click);
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Name = "labelControl1";
            // 
            // LIST_AVAILABLE_DAY
            // 
            resources.ApplyResources(this.LIST_AVAILABLE_DAY, "LIST_AVAILABLE_DAY");
            this.LIST_AVAILABLE_DAY.Name = "LIST_AVAILABLE_DAY";
            // 
            // LIST_USING_DAY
            // 
            resources.ApplyResources(this.LIST_USING_DAY, "LIST_USING_DAY");
            this.LIST_USING_DAY.Name = "LIST_USING_DAY";
            // 
            // CB_RIGHT_DAY
            // 
            resources.ApplyResources(this.CB_RIGHT_DAY, "CB_RIGHT_DAY");
            this.CB_RIGHT_DAY.Name = "CB_RIGHT_DAY";
            this.CB_RIGHT_DAY.Click += new System.EventHandler(this.CB_RIGHT_DAY_Click);
            // 
            // CB_RIGHTALL_DAY
            // 
            resources.ApplyResources(this.CB_RIGHTALL_DAY, "CB_RIGHTALL_DAY");
            this.CB_RIGHTALL_DAY.Name = "CB_RIGHTALL_DAY";
            this.CB_RIGHTALL_DAY.Click += new System.EventHandler(this.CB_RIGHTALL_DAY_Click);
            // 
            // GROUPBY_DAY
            // 
            resources.ApplyResources(this.GROUPBY_DAY, "GROUPBY_DAY");
            this.GROUPBY_DAY.Name = "GROUPBY_DAY";
            this.GROUPBY_DAY.Properties.AccessibleDescription = resources.GetString("GROUPBY_DAY.Properties.AccessibleDescription");
            this.GROUPBY_DAY.Properties.AccessibleName = resources.GetString("GROUPBY_DAY.Properties.AccessibleName");
            this.GROUPBY_DAY.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.GROUPBY_DAY.Properties.AutoHeight = ((bool)(resources.GetObject("GROUPBY_DAY.Properties.AutoHeight")));
            this.GROUPBY_DAY.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("GROUPBY_DAY.Properties.Buttons"))))}); 
            this.GROUPBY_DAY.Properties.NullText = resources.GetString("GROUPBY_DAY.Properties.NullText");
            this.GROUPBY_DAY.Properties.NullValuePrompt = resources.GetString("GROUPBY_DAY.Properties.NullValuePrompt");
            this.GROUPBY_DAY.TextChanged += new System.EventHandler(this.DAY_DD_TextChanged);
            // 
            // CB_LEFT_DAY
            // 
            resources.ApplyResources(this.CB_LEFT_DAY, "CB_LEFT_DAY");
            this.CB_LEFT_DAY.Name = "CB_LEFT_DAY";
            this.CB_LEFT_DAY.Click += new System.EventHandler(this.CB_LEFT_DAY_Click);
            // 
            // CB_LEFTALL_DAY
            // 
            resources.ApplyResources(this.CB_LEFTALL_DAY, "CB_LEFTALL_DAY");
            this.CB_LEFTALL_DAY.Name = "CB_LEFTALL_DAY";
            this.CB_LEFTALL_DAY.Click += new System.EventHandler(this.CB_LEFTALL_DAY_Click);
            // 
            // labelControl36
            // 
            resources.ApplyResources(this.labelControl36, "labelControl36");
            this.labelControl36.Name = "labelControl36";
            // 
            // labelControl34
            // 
            resources.ApplyResources(this.labelControl34, "labelControl34");
            this.labelControl34.Appearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.labelControl34.Appearance.Options.UseFont = true;
            this.labelControl34.Name = "labelControl34";
            // 
            // DAYPAPER_AUSRICHTUNG
            // 
            resources.ApplyResources(this.DAYPAPER_AUSRICHTUNG, "DAYPAPER_AUSRICHTUNG");
            this.DAYPAPER_AUSRICHTUNG.Name = "DAYPAPER_AUSRICHTUNG";
            this.DAYPAPER_AUSRICHTUNG.Properties.AccessibleDescription = resources.GetString("DAYPAPER_AUSRICHTUNG.Properties.AccessibleDescription");
            this.DAYPAPER_AUSRICHTUNG.Properties.AccessibleName = resources.GetString("DAYPAPER_AUSRICHTUNG.Properties.AccessibleName");
            this.DAYPAPER_AUSRICHTUNG.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.DAYPAPER_AUSRICHTUNG.Properties.Appearance.Options.UseBackColor = true;
            this.DAYPAPER_AUSRICHTUNG.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.DAYPAPER_AUSRICHTUNG.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetObject("DAYPAPER_AUSRICHTUNG.Properties.Items"))), resources.GetString("DAYPAPER_AUSRICHTUNG.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetObject("DAYPAPER_AUSRICHTUNG.Properties.Items2"))), resources.GetString("DAYPAPER_AUSRICHTUNG.Properties.Items3"))});
            this.DAYPAPER_AUSRICHTUNG.SelectedIndexChanged += new System.EventHandler(this.DAYPAPER_AUSRICHTUNG_SelectedIndexChanged);
            // 
            // labelControl33
            // 
            resources.ApplyResources(this.labelControl33, "labelControl33");
            this.labelControl33.Appearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.labelControl33.Appearance.Options.UseFont = true;
            this.labelControl33.Name = "labelControl33";
            // 
            // TXT_DAYMARG_BOTTOM
            // 
            resources.ApplyResources(this.TXT_DAYMARG_BOTTOM, "TXT_DAYMARG_BOTTOM");
            this.TXT_DAYMARG_BOTTOM.Name = "TXT_DAYMARG_BOTTOM";
            this.TXT_DAYMARG_BOTTOM.Properties.AccessibleDescription = resources.GetString("TXT_DAYMARG_BOTTOM.Properties.AccessibleDescription");
            this.TXT_DAYMARG_BOTTOM.Properties.AccessibleName = resources.GetString("TXT_DAYMARG_BOTTOM.Properties.AccessibleName");
            this.TXT_DAYMARG_BOTTOM.Properties.AutoHeight = ((bool)(resources.GetObject("TXT_DAYMARG_BOTTOM.Properties.AutoHeight")));
            this.TXT_DAYMARG_BOTTOM.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.TXT_DAYMARG_BOTTOM.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.TXT_DAYMARG_BOTTOM.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("TXT_DAYMARG_BOTTOM.Properties.Mask.AutoComplete")));
            this.TXT_DAYMARG_BOTTOM.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("TXT_DAYMARG_BOTTOM.Properties.Mask.BeepOnError")));
            this.TXT_DAYMARG_BOTTOM.Properties.Mask.EditMask = resources.GetString("TXT_DAYMARG_BOTTOM.Properties.Mask.EditMask");
            this.TXT_DAYMARG_BOTTOM.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("TXT_DAYMARG_BOTTOM.Properties.Mask.IgnoreMaskBlank")));
            this.TXT_DAYMARG_BOTTOM.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("TXT_DAYMARG_BOTTOM.Properties.Mask.MaskType")));
            this.TXT_DAYMARG_BOTTOM.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("TXT_DAYMARG_BOTTOM.Properties.Mask.PlaceHolder")));
            this.TXT_DAYMARG_BOTTOM.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("TXT_DAYMARG_BOTTOM.Properties.Mask.SaveLiteral")));
            this.TXT_DAYMARG_BOTTOM.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("TXT_DAYMARG_BOTTOM.Properties.Mask.ShowPlaceHolders")));
            this.TXT_DAYMARG_BOTTOM.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("TXT_DAYMARG_BOTTOM.Properties.Mask.UseMaskAsDisplayFormat")));
            this.TXT_DAYMARG_BOTTOM.Properties.NullValuePrompt = resources.GetString("TXT_DAYMARG_BOTTOM.Properties.NullValuePrompt");
            this.TXT_DAYMARG_BOTTOM.Leave += new System.EventHandler(this.TXT_DAYMARG_Leave);
            // 
            // TXT_DAYMARG_TOP
            // 
            resources.ApplyResources(this.TXT_DAYMARG_TOP, "TXT_DAYMARG_TOP");
            this.TXT_DAYMARG_TOP.Name = "TXT_DAYMARG_TOP";
            this.TXT_DAYMARG_TOP.Properties.AccessibleDescription = resources.GetString("TXT_DAYMARG_TOP.Properties.AccessibleDescription");
            this.TXT_DAYMARG_TOP.Properties.AccessibleName = resources.GetString("TXT_DAYMARG_TOP.Properties.AccessibleName");
            this.TXT_DAYMARG_TOP.Properties.AutoHeight = ((bool)(resources.GetObject("TXT_DAYMARG_TOP.Properties.AutoHeight")));
            this.TXT_DAYMARG_TOP.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.TXT_DAYMARG_TOP.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("TXT_DAYMARG_TOP.Properties.Mask.AutoComplete")));
            this.TXT_DAYMARG_TOP.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("TXT_DAYMARG_TOP.Properties.Mask.BeepOnError")));
            this.TXT_DAYMARG_TOP.Properties.Mask.EditMask = resources.GetString("TXT_DAYMARG_TOP.Properties.Mask.EditMask");
            this.TXT_DAYMARG_TOP.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("TXT_DAYMARG_TOP.Properties.Mask.IgnoreMaskBlank")));
            this.TXT_DAYMARG_TOP.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("TXT_DAYMARG_TOP.Properties.Mask.MaskType")));
            this.TXT_DAYMARG_TOP.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("TXT_DAYMARG_TOP.Properties.Mask.PlaceHolder")));
            this.TXT_DAYMARG_TOP.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("TXT_DAYMARG_TOP.Properties.Mask.SaveLiteral")));
            this.TXT_DAYMARG_TOP.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("TXT_DAYMARG_TOP.Properties.Mask.ShowPlaceHolders")));
            this.TXT_DAYMARG_TOP.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("TXT_DAYMARG_TOP.Properties.Mask.UseMaskAsDisplayFormat")));
            this.TXT_DAYMARG_TOP.Properties.NullValuePrompt = resources.GetString("TXT_DAYMARG_TOP.Properties.NullValuePrompt");
            this.TXT_DAYMARG_TOP.Leave += new System.EventHandler(this.TXT_DAYMARG_Leave);
            // 
            // TXT_DAYMARG_RIGHT
            // 
            resources.ApplyResources(this.TXT_DAYMARG_RIGHT, "TXT_DAYMARG_RIGHT");
            this.TXT_DAYMARG_RIGHT.Name = "TXT_DAYMARG_RIGHT";
            this.TXT_DAYMARG_RIGHT.Properties.AccessibleDescription = resources.GetString("TXT_DAYMARG_RIGHT.Properties.AccessibleDescription");
            this.TXT_DAYMARG_RIGHT.Properties.AccessibleName = resources.GetString("TXT_DAYMARG_RIGHT.Properties.AccessibleName");
            this.TXT_DAYMARG_RIGHT.Properties.AutoHeight = ((bool)(resources.GetObject("TXT_DAYMARG_RIGHT.Properties.AutoHeight")));
            this.TXT_DAYMARG_RIGHT.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.TXT_DAYMARG_RIGHT.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.TXT_DAYMARG_RIGHT.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("TXT_DAYMARG_RIGHT.Properties.Mask.AutoComplete")));
            this.TXT_DAYMARG_RIGHT.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("TXT_DAYMARG_RIGHT.Properties.Mask.BeepOnError")));
            this.TXT_DAYMARG_RIGHT.Properties.Mask.EditMask = resources.GetString("TXT_DAYMARG_RIGHT.Properties.Mask.EditMask");
            this.TXT_DAYMARG_RIGHT.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("TXT_DAYMARG_RIGHT.Properties.Mask.IgnoreMaskBlank")));
            this.TXT_DAYMARG_RIGHT.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("TXT_DAYMARG_RIGHT.Properties.Mask.MaskType")));
            this.TXT_DAYMARG_RIGHT.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("TXT_DAYMARG_RIGHT.Properties.Mask.PlaceHolder")));
            this.TXT_DAYMARG_RIGHT.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("TXT_DAYMARG_RIGHT.Properties.Mask.SaveLiteral")));
            this.TXT_DAYMARG_RIGHT.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("TXT_DAYMARG_RIGHT.Properties.Mask.ShowPlaceHolders")));
            this.TXT_DAYMARG_RIGHT.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("TXT_DAYMARG_RIGHT.Properties.Mask.UseMaskAsDisplayFormat")));
            this.TXT_DAYMARG_RIGHT.Properties.NullValuePrompt = resources.GetString("TXT_DAYMARG_RIGHT.Properties.NullValuePrompt");
            this.TXT_DAYMARG_RIGHT.Leave += new System.EventHandler(this.TXT_DAYMARG_Leave);
            // 
            // TXT_DAYMARG_LEFT
            // 
            resources.ApplyResources(this.TXT_DAYMARG_LEFT, "TXT_DAYMARG_LEFT");
            this.TXT_DAYMARG_LEFT.Name = "TXT_DAYMARG_LEFT";
            this.TXT_DAYMARG_LEFT.Properties.AccessibleDescription = resources.GetString("TXT_DAYMARG_LEFT.Properties.AccessibleDescription");
            this.TXT_DAYMARG_LEFT.Properties.AccessibleName = resources.GetString("TXT_DAYMARG_LEFT.Properties.AccessibleName");
            this.TXT_DAYMARG_LEFT.Properties.AutoHeight = ((bool)(resources.GetObject("TXT_DAYMARG_LEFT.Properties.AutoHeight")));
            this.TXT_DAYMARG_LEFT.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.TXT_DAYMARG_LEFT.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.TXT_DAYMARG_LEFT.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("TXT_DAYMARG_LEFT.Properties.Mask.AutoComplete")));
            this.TXT_DAYMARG_LEFT.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("TXT_DAYMARG_LEFT.Properties.Mask.BeepOnError")));
            this.TXT_DAYMARG_LEFT.Properties.Mask.EditMask = resources.GetString("TXT_DAYMARG_LEFT.Properties.Mask.EditMask");
            this.TXT_DAYMARG_LEFT.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("TXT_DAYMARG_LEFT.Properties.Mask.IgnoreMaskBlank")));
            this.TXT_DAYMARG_LEFT.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("TXT_DAYMARG_LEFT.Properties.Mask.MaskType")));
            this.TXT_DAYMARG_LEFT.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("TXT_DAYMARG_LEFT.Properties.Mask.PlaceHolder")));
            this.TXT_DAYMARG_LEFT.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("TXT_DAYMARG_LEFT.Properties.Mask.SaveLiteral")));
            this.TXT_DAYMARG_LEFT.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("TXT_DAYMARG_LEFT.Properties.Mask.ShowPlaceHolders")));
            this.TXT_DAYMARG_LEFT.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("TXT_DAYMARG_LEFT.Properties.Mask.UseMaskAsDisplayFormat")));
            this.TXT_DAYMARG_LEFT.Properties.NullValuePrompt = resources.GetString("TXT_DAYMARG_LEFT.Properties.NullValuePrompt");
            this.TXT_DAYMARG_LEFT.Leave += new System.EventHandler(this.TXT_DAYMARG_Leave);
            // 
            // labelControl31
            // 
            resources.ApplyResources(this.labelControl31, "labelControl31");
            this.labelControl31.Name = "labelControl31";
            // 
            // labelControl32
            // 
            resources.ApplyResources(this.labelControl32, "labelControl32");
            this.labelControl32.Name = "labelControl32";
            // 
            // labelControl30
            // 
            resources.ApplyResources(this.labelControl30, "labelControl30");
            this.labelControl30.Name = "labelControl30";
            // 
            // labelControl29
            // 
            resources.ApplyResources(this.labelControl29, "labelControl29");
            this.labelControl29.Appearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.labelControl29.Appearance.Options.UseFont = true;
            this.labelControl29.Name = "labelControl29";
            // 
            // labelControl28
            // 
            resources.ApplyResources(this.labelControl28, "labelControl28");
            this.labelControl28.Name = "labelControl28";
            // 
            // labelControl27
            // 
            resources.ApplyResources(this.labelControl27, "labelControl27");
            this.labelControl27.Appearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.labelControl27.Appearance.Options.UseFont = true;
            this.labelControl27.Name = "labelControl27";
            // 
            // LIST_PAPERFORMAT_DAY
            // 
            resources.ApplyResources(this.LIST_PAPERFORMAT_DAY, "LIST_PAPERFORMAT_DAY");
            this.LIST_PAPERFORMAT_DAY.Name = "LIST_PAPERFORMAT_DAY";
            this.LIST_PAPERFORMAT_DAY.SelectedIndexChanged += new System.EventHandler(this.LIST_PAPERFORMAT_DAY_SelectedIndexChanged);
            // 
            // SIZEAPPT_DAY
            // 
            resources.ApplyResources(this.SIZEAPPT_DAY, "SIZEAPPT_DAY");
            this.SIZEAPPT_DAY.Name = "SIZEAPPT_DAY";
            this.SIZEAPPT_DAY.Properties.AccessibleDescription = resources.GetString("SIZEAPPT_DAY.Properties.AccessibleDescription");
            this.SIZEAPPT_DAY.Properties.AccessibleName = resources.GetString("SIZEAPPT_DAY.Properties.AccessibleName");
            this.SIZEAPPT_DAY.Properties.AutoHeight = ((bool)(resources.GetObject("SIZEAPPT_DAY.Properties.AutoHeight")));
            this.SIZEAPPT_DAY.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.SIZEAPPT_DAY.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("SIZEAPPT_DAY.Properties.Mask.AutoComplete")));
            this.SIZEAPPT_DAY.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("SIZEAPPT_DAY.Properties.Mask.BeepOnError")));
            this.SIZEAPPT_DAY.Properties.Mask.EditMask = resources.GetString("SIZEAPPT_DAY.Properties.Mask.EditMask");
            this.SIZEAPPT_DAY.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("SIZEAPPT_DAY.Properties.Mask.IgnoreMaskBlank")));
            this.SIZEAPPT_DAY.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("SIZEAPPT_DAY.Properties.Mask.MaskType")));
            this.SIZEAPPT_DAY.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("SIZEAPPT_DAY.Properties.Mask.PlaceHolder")));
            this.SIZEAPPT_DAY.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("SIZEAPPT_DAY.Properties.Mask.SaveLiteral")));
            this.SIZEAPPT_DAY.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("SIZEAPPT_DAY.Properties.Mask.ShowPlaceHolders")));
            this.SIZEAPPT_DAY.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("SIZEAPPT_DAY.Properties.Mask.UseMaskAsDisplayFormat")));
            this.SIZEAPPT_DAY.Properties.NullValuePrompt = resources.GetString("SIZEAPPT_DAY.Properties.NullValuePrompt");
            this.SIZEAPPT_DAY.ValueChanged += new System.EventHandler(this.DAY_SPINNER_ValueChanged);
            // 
            // SIZEDATE_DAY
            // 
            resources.ApplyResources(this.SIZEDATE_DAY, "SIZEDATE_DAY");
            this.InitializeComponentPart2();
            this.InitializeComponentPart3();
            this.InitializeComponentPart4();
            this.InitializeComponentPart5();
            this.InitializeComponentPart6();
            this.InitializeComponentPart7();
        }
    }
}
