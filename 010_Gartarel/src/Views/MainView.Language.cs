/*
 * Sets the display text of the main window's ribbon and panels from resource data, in one method
 * called with a culture. It runs in two phases. First it builds a rich tooltip for each of most
 * ribbon buttons, menus and navigator items, taking the title, body, optional footer and optional
 * icon from the Resources.Strings and Resources.Images properties; this happens for every culture.
 * Then it branches on the culture name: German cultures get captions, page texts, alert hints and
 * a few literal German strings, and every other culture gets only two dock panel titles reset to
 * English.
 */
using DevExpress.XtraEditors;
using System;
using System.Drawing;

namespace Gartarel.Views
{
    public partial class MainView : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        /// <summary>
        /// Only the Name of currentCulture is read, and only after every tooltip has been built, so
        /// the tooltips do not depend on the argument. Controls the method does not touch keep
        /// whatever text they already have. For a non-German culture that means the designer-time
        /// captions stay, because that branch assigns no captions. Because each tooltip is created
        /// anew on every call, calling the method again replaces the tooltips rather than adding to
        /// them. A null currentCulture throws at the Name lookup and is caught below.
        /// </summary>
        private void SetMainViewLanguage(System.Globalization.CultureInfo currentCulture)
        {
            // A single try covers both phases, so an exception at any step skips every assignment
            // after it. For example, a failure while building the print tooltip leaves the
            // clipboard tooltips, all captions and the dock panel titles unchanged.
            try
            {
                #region SETUP APPTS SUPER TOOLTIPS
                // Every tooltip block follows the same four steps: fill a fresh
                // SuperToolTipSetupArgs, create a new SuperToolTip on the item, then call Setup to
                // copy the args into it. Title.Image, Title.Text and Contents.Text form the basic
                // layout, and some blocks also add a footer.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs1 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs1.Title.Image = Resources.Images.clockadd_16;
                superTooltipArgs1.Title.Text = Resources.Strings.SUPERTIP_APPTS_1_1;
                superTooltipArgs1.Contents.Text = Resources.Strings.SUPERTIP_APPTS_1_2;
                // The SuperTip must exist before Setup is called on it. Assigning a new instance
                // each time drops any tooltip the item had before, so a second call of this method
                // leaves exactly one set of tooltips per item.
                barButtonItemNewCalItem.SuperTip = new DevExpress.Utils.SuperToolTip();
                barButtonItemNewCalItem.SuperTip.Setup(superTooltipArgs1);

                // The edit item gets the second APPTS pair of strings and the clockprev icon,
                // which the appointment-categories tooltip further down uses as well.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs2 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs2.Title.Image = Resources.Images.clockprev_16;
                superTooltipArgs2.Title.Text = Resources.Strings.SUPERTIP_APPTS_2_1;
                superTooltipArgs2.Contents.Text = Resources.Strings.SUPERTIP_APPTS_2_2;
                barButtonItemCalItemEdit.SuperTip = new DevExpress.Utils.SuperToolTip();
                barButtonItemCalItemEdit.SuperTip.Setup(superTooltipArgs2);

                // The delete tooltip is built the same way, with its own icon and the third APPTS
                // pair.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs3 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs3.Title.Image = Resources.Images.clockdel_16;
                superTooltipArgs3.Title.Text = Resources.Strings.SUPERTIP_APPTS_3_1;
                superTooltipArgs3.Contents.Text = Resources.Strings.SUPERTIP_APPTS_3_2;
                barButtonItemDeleteAppt.SuperTip = new DevExpress.Utils.SuperToolTip();
                barButtonItemDeleteAppt.SuperTip.Setup(superTooltipArgs3);

                // These args are built once and applied only to the day-view item below, with the
                // fourth APPTS pair and no footer.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs4_5_6_7_8 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs4_5_6_7_8.Title.Image = Resources.Images.CALENDAR1_16;
                superTooltipArgs4_5_6_7_8.Title.Text = Resources.Strings.SUPERTIP_APPTS_4_1;
                superTooltipArgs4_5_6_7_8.Contents.Text = Resources.Strings.SUPERTIP_APPTS_4_2;

                // The day view is the only item set up with these args, so a change to the args
                // affects its tooltip alone.
                barButtonItemDayView.SuperTip = new DevExpress.Utils.SuperToolTip();
                barButtonItemDayView.SuperTip.Setup(superTooltipArgs4_5_6_7_8);

                // The working-week, week and month tooltips add a third string, the _3 key, shown
                // as a footer under the body.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs5 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs5.Title.Image = Resources.Images.CALENDAR5_16;
                superTooltipArgs5.Title.Text = Resources.Strings.SUPERTIP_APPTS_5_1;
                superTooltipArgs5.Contents.Text = Resources.Strings.SUPERTIP_APPTS_5_2;
                // ShowFooterSeparator draws a dividing line between the body and the footer. It is
                // only set in blocks that also fill Footer.Text, so no separator appears without a
                // footer.
                superTooltipArgs5.ShowFooterSeparator = true;
                superTooltipArgs5.Footer.Text = Resources.Strings.SUPERTIP_APPTS_5_3;
                barButtonItemWorkingWeek.SuperTip = new DevExpress.Utils.SuperToolTip();
                barButtonItemWorkingWeek.SuperTip.Setup(superTooltipArgs5);

                // The week-view tooltip has the same three-part layout as the working-week one,
                // with the CALENDAR7 icon.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs6 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs6.Title.Image = Resources.Images.CALENDAR7_16;
                superTooltipArgs6.Title.Text = Resources.Strings.SUPERTIP_APPTS_6_1;
                superTooltipArgs6.Contents.Text = Resources.Strings.SUPERTIP_APPTS_6_2;
                superTooltipArgs6.ShowFooterSeparator = true;
                superTooltipArgs6.Footer.Text = Resources.Strings.SUPERTIP_APPTS_6_3;
                barButtonItemWeek.SuperTip = new DevExpress.Utils.SuperToolTip();
                barButtonItemWeek.SuperTip.Setup(superTooltipArgs6);

                // The month-view tooltip has the same three-part layout, with the CALENDAR31 icon.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs7 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs7.Title.Image = Resources.Images.CALENDAR31_16;
                superTooltipArgs7.Title.Text = Resources.Strings.SUPERTIP_APPTS_7_1;
                superTooltipArgs7.Contents.Text = Resources.Strings.SUPERTIP_APPTS_7_2;
                superTooltipArgs7.ShowFooterSeparator = true;
                superTooltipArgs7.Footer.Text = Resources.Strings.SUPERTIP_APPTS_7_3;
                barButtonItemMonth.SuperTip = new DevExpress.Utils.SuperToolTip();
                barButtonItemMonth.SuperTip.Setup(superTooltipArgs7);

                // No Title.Image is set here, so the timeline tooltip shows a title without an
                // icon. The same holds for the three grouping tooltips that follow.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs8 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs8.Title.Text = Resources.Strings.SUPERTIP_APPTS_8_1;
                superTooltipArgs8.Contents.Text = Resources.Strings.SUPERTIP_APPTS_8_2;
                barButtonItemTimeLine.SuperTip = new DevExpress.Utils.SuperToolTip();
                barButtonItemTimeLine.SuperTip.Setup(superTooltipArgs8);

                // This grouping tooltip has no icon, but it does have a footer, and the two
                // grouping tooltips after it do not.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs9 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs9.Title.Text = Resources.Strings.SUPERTIP_APPTS_9_1;
                superTooltipArgs9.Contents.Text = Resources.Strings.SUPERTIP_APPTS_9_2;
                superTooltipArgs9.ShowFooterSeparator = true;
                superTooltipArgs9.Footer.Text = Resources.Strings.SUPERTIP_APPTS_9_3;
                barButtonItemGroup_no.SuperTip = new DevExpress.Utils.SuperToolTip();
                barButtonItemGroup_no.SuperTip.Setup(superTooltipArgs9);

                // The folder-grouping tooltip has only a title and a body.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs10 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs10.Title.Text = Resources.Strings.SUPERTIP_APPTS_10_1;
                superTooltipArgs10.Contents.Text = Resources.Strings.SUPERTIP_APPTS_10_2;
                barButtonItemGroupFolder.SuperTip = new DevExpress.Utils.SuperToolTip();
                barButtonItemGroupFolder.SuperTip.Setup(superTooltipArgs10);

                // The date-grouping tooltip has only a title and a body.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs11 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs11.Title.Text = Resources.Strings.SUPERTIP_APPTS_11_1;
                superTooltipArgs11.Contents.Text = Resources.Strings.SUPERTIP_APPTS_11_2;
                barButtonItemGroupDate.SuperTip = new DevExpress.Utils.SuperToolTip();
                barButtonItemGroupDate.SuperTip.Setup(superTooltipArgs11);

                // The search item takes its title and body from the SUPERTIP_CONTACT_9 keys rather
                // than an APPTS pair, so editing those two strings also changes this tooltip.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs12 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs12.Title.Image = Resources.Images.zoom_16;
                superTooltipArgs12.Title.Text = Resources.Strings.SUPERTIP_CONTACT_9_1;
                superTooltipArgs12.Contents.Text = Resources.Strings.SUPERTIP_CONTACT_9_2;
                barButtonItemSearch.SuperTip = new DevExpress.Utils.SuperToolTip();
                barButtonItemSearch.SuperTip.Setup(superTooltipArgs12);

                // The zoom-in and zoom-out tooltips belong to navigator items, not bar buttons,
                // but they follow the same Setup pattern. Their args names and resource key
                // numbers do not match; the key numbers are what choose the text.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs17 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs17.Title.Text = Resources.Strings.SUPERTIP_APPTS_16_1;
                superTooltipArgs17.Contents.Text = Resources.Strings.SUPERTIP_APPTS_16_2;
                viewNavigatorZoomInItem1.SuperTip = new DevExpress.Utils.SuperToolTip();
                viewNavigatorZoomInItem1.SuperTip.Setup(superTooltipArgs17);

                // The zoom-out tooltip takes the APPTS_17 pair of strings.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs18 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs18.Title.Text = Resources.Strings.SUPERTIP_APPTS_17_1;
                superTooltipArgs18.Contents.Text = Resources.Strings.SUPERTIP_APPTS_17_2;
                viewNavigatorZoomOutItem1.SuperTip = new DevExpress.Utils.SuperToolTip();
                viewNavigatorZoomOutItem1.SuperTip.Setup(superTooltipArgs18);
                
                // The filter tooltip includes a footer. The clear-filter tooltip below does not,
                // though both use copy-style icons.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs13 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs13.Title.Image = Resources.Images.copyprev_16;
                superTooltipArgs13.Title.Text = Resources.Strings.SUPERTIP_APPTS_12_1;
                superTooltipArgs13.Contents.Text = Resources.Strings.SUPERTIP_APPTS_12_2;
                superTooltipArgs13.ShowFooterSeparator = true;
                superTooltipArgs13.Footer.Text = Resources.Strings.SUPERTIP_APPTS_12_3;
                iAppFilter.SuperTip = new DevExpress.Utils.SuperToolTip();
                iAppFilter.SuperTip.Setup(superTooltipArgs13);

                // The clear-filter tooltip takes the APPTS_13 pair and the copyclose icon.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs14 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs14.Title.Image = Resources.Images.copyclose_16;
                superTooltipArgs14.Title.Text = Resources.Strings.SUPERTIP_APPTS_13_1;
                superTooltipArgs14.Contents.Text = Resources.Strings.SUPERTIP_APPTS_13_2;
                iAppFilterClear.SuperTip = new DevExpress.Utils.SuperToolTip();
                iAppFilterClear.SuperTip.Setup(superTooltipArgs14);
                
                // The two print tooltips take the APPTS_14 and APPTS_15 pairs, each with its own
                // icon.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs19 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs19.Title.Image = Resources.Images.printok_16;
                superTooltipArgs19.Title.Text = Resources.Strings.SUPERTIP_APPTS_14_1;
                superTooltipArgs19.Contents.Text = Resources.Strings.SUPERTIP_APPTS_14_2;
                barButtonItemPrintPageSettings.SuperTip = new DevExpress.Utils.SuperToolTip();
                barButtonItemPrintPageSettings.SuperTip.Setup(superTooltipArgs19);

                // The print item gets the PRINTER icon and the APPTS_15 strings.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs20 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs20.Title.Image = Resources.Images.PRINTER_16;
                superTooltipArgs20.Title.Text = Resources.Strings.SUPERTIP_APPTS_15_1;
                superTooltipArgs20.Contents.Text = Resources.Strings.SUPERTIP_APPTS_15_2;
                barButtonItemPrint.SuperTip = new DevExpress.Utils.SuperToolTip();
                barButtonItemPrint.SuperTip.Setup(superTooltipArgs20);

                // The cut, copy and paste tooltips use the generic SUPERTIP_CUT, SUPERTIP_COPY and
                // SUPERTIP_PASTE keys rather than an APPTS pair, so other views that read the same
                // keys show the same text.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs15 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs15.Title.Image = Resources.Images.scissors_16;
                superTooltipArgs15.Title.Text = Resources.Strings.SUPERTIP_CUT_1;
                superTooltipArgs15.Contents.Text = Resources.Strings.SUPERTIP_CUT_2;
                iButtonCalCut.SuperTip = new DevExpress.Utils.SuperToolTip();
                iButtonCalCut.SuperTip.Setup(superTooltipArgs15);

                // The copy tooltip takes the NOTEPAD icon and the SUPERTIP_COPY pair.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs16 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs16.Title.Image = Resources.Images.NOTEPAD_16;
                superTooltipArgs16.Title.Text = Resources.Strings.SUPERTIP_COPY_1;
                superTooltipArgs16.Contents.Text = Resources.Strings.SUPERTIP_COPY_2;
                iButtonCalCopy.SuperTip = new DevExpress.Utils.SuperToolTip();
                iButtonCalCopy.SuperTip.Setup(superTooltipArgs16);

                // The args name ends in _Paste because superTooltipArgs17 is already declared
                // above for zoom-in; both are locals in the same method scope.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs17_Paste = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs17_Paste.Title.Image = Resources.Images.PASTE_16;
                superTooltipArgs17_Paste.Title.Text = Resources.Strings.SUPERTIP_PASTE_1;
                superTooltipArgs17_Paste.Contents.Text = Resources.Strings.SUPERTIP_PASTE_2;
                iButtonCalPaste.SuperTip = new DevExpress.Utils.SuperToolTip();
                iButtonCalPaste.SuperTip.Setup(superTooltipArgs17_Paste);

                // The two sub-menu items get tooltips with only a title and a body, from the first
                // two EXTRAS pairs.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs19_1 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs19_1.Title.Text = Resources.Strings.SUPERTIP_EXTRAS_1_1;
                superTooltipArgs19_1.Contents.Text = Resources.Strings.SUPERTIP_EXTRAS_1_2;
                barSubItem3.SuperTip = new DevExpress.Utils.SuperToolTip();
                barSubItem3.SuperTip.Setup(superTooltipArgs19_1);

                // The second sub-menu tooltip takes the EXTRAS_2 pair.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs20_2 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs20_2.Title.Text = Resources.Strings.SUPERTIP_EXTRAS_2_1;
                superTooltipArgs20_2.Contents.Text = Resources.Strings.SUPERTIP_EXTRAS_2_2;
                barSubItem4.SuperTip = new DevExpress.Utils.SuperToolTip();
                barSubItem4.SuperTip.Setup(superTooltipArgs20_2);

                // From here the EXTRAS keys run in order, 3 to 14, across the categories, options,
                // help, report and feed items.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs21 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs21.Title.Image = Resources.Images.clockprev_16;
                superTooltipArgs21.Title.Text = Resources.Strings.SUPERTIP_EXTRAS_3_1;
                superTooltipArgs21.Contents.Text = Resources.Strings.SUPERTIP_EXTRAS_3_2;
                iApptCategories.SuperTip = new DevExpress.Utils.SuperToolTip();
                iApptCategories.SuperTip.Setup(superTooltipArgs21);
                
                // The contact-categories tooltip takes the EXTRAS_4 pair and the copyprev icon.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs22 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs22.Title.Image = Resources.Images.copyprev_16;
                superTooltipArgs22.Title.Text = Resources.Strings.SUPERTIP_EXTRAS_4_1;
                superTooltipArgs22.Contents.Text = Resources.Strings.SUPERTIP_EXTRAS_4_2;
                iContactCategories.SuperTip = new DevExpress.Utils.SuperToolTip();
                iContactCategories.SuperTip.Setup(superTooltipArgs22);
                
                // There are three options tooltips, each with its own icon, taking the EXTRAS_5,
                // EXTRAS_6 and EXTRAS_7 pairs in turn.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs23 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs23.Title.Image = Resources.Images.config_16;
                superTooltipArgs23.Title.Text = Resources.Strings.SUPERTIP_EXTRAS_5_1;
                superTooltipArgs23.Contents.Text = Resources.Strings.SUPERTIP_EXTRAS_5_2;
                iOptions.SuperTip = new DevExpress.Utils.SuperToolTip();
                iOptions.SuperTip.Setup(superTooltipArgs23);

                // The admin options item gets the LOCK icon and the EXTRAS_6 pair.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs24 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs24.Title.Image = Resources.Images.LOCK_16;
                superTooltipArgs24.Title.Text = Resources.Strings.SUPERTIP_EXTRAS_6_1;
                superTooltipArgs24.Contents.Text = Resources.Strings.SUPERTIP_EXTRAS_6_2;
                iOptionsAdmin.SuperTip = new DevExpress.Utils.SuperToolTip();
                iOptionsAdmin.SuperTip.Setup(superTooltipArgs24);

                // The user options item gets the userprev icon and the EXTRAS_7 pair.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs25 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs25.Title.Image = Resources.Images.userprev_16;
                superTooltipArgs25.Title.Text = Resources.Strings.SUPERTIP_EXTRAS_7_1;
                superTooltipArgs25.Contents.Text = Resources.Strings.SUPERTIP_EXTRAS_7_2;
                iOptionsUser.SuperTip = new DevExpress.Utils.SuperToolTip();
                iOptionsUser.SuperTip.Setup(superTooltipArgs25);

                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs26 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs26.Title.Image = Resources.Images.CHAT_16;
                superTooltipArgs26.Title.Text = Resources.Strings.SUPERTIP_EXTRAS_8_1;
                superTooltipArgs26.Contents.Text = Resources.Strings.SUPERTIP_EXTRAS_8_2;

                // This tooltip has a title, body and footer but no icon, and it is the only one
                // set on iSkypeManger.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs27 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs27.Title.Text = Resources.Strings.SUPERTIP_EXTRAS_9_1;
                superTooltipArgs27.Contents.Text = Resources.Strings.SUPERTIP_EXTRAS_9_2;
                superTooltipArgs27.ShowFooterSeparator = true;
                superTooltipArgs27.Footer.Text = Resources.Strings.SUPERTIP_EXTRAS_9_3;
                iSkypeManger.SuperTip = new DevExpress.Utils.SuperToolTip();
                iSkypeManger.SuperTip.Setup(superTooltipArgs27);

                // The help tooltip takes the EXTRAS_11 pair and the HELP icon.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs30 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs30.Title.Image = Resources.Images.HELP_16;
                superTooltipArgs30.Title.Text = Resources.Strings.SUPERTIP_EXTRAS_11_1;
                superTooltipArgs30.Contents.Text = Resources.Strings.SUPERTIP_EXTRAS_11_2;
                iHelp.SuperTip = new DevExpress.Utils.SuperToolTip();
                iHelp.SuperTip.Setup(superTooltipArgs30);

                // The live-help tooltip is the last one in the method with a footer, from the
                // EXTRAS_12_3 key.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs31 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs31.Title.Image = Resources.Images.TEXT_BUBBLE_16;
                superTooltipArgs31.Title.Text = Resources.Strings.SUPERTIP_EXTRAS_12_1;
                superTooltipArgs31.Contents.Text = Resources.Strings.SUPERTIP_EXTRAS_12_2;
                superTooltipArgs31.ShowFooterSeparator = true;
                superTooltipArgs31.Footer.Text = Resources.Strings.SUPERTIP_EXTRAS_12_3;
                iLiveHelp.SuperTip = new DevExpress.Utils.SuperToolTip();
                iLiveHelp.SuperTip.Setup(superTooltipArgs31);

                // The system-report tooltip takes the EXTRAS_13 pair.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs32 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs32.Title.Image = Resources.Images.stadisticsprev_16;
                superTooltipArgs32.Title.Text = Resources.Strings.SUPERTIP_EXTRAS_13_1;
                superTooltipArgs32.Contents.Text = Resources.Strings.SUPERTIP_EXTRAS_13_2;
                iSystemReport.SuperTip = new DevExpress.Utils.SuperToolTip();
                iSystemReport.SuperTip.Setup(superTooltipArgs32);

                // The feed tooltip is the last tooltip set. Everything after this point depends on
                // the culture.
                DevExpress.Utils.SuperToolTipSetupArgs superTooltipArgs33 = new DevExpress.Utils.SuperToolTipSetupArgs();
                superTooltipArgs33.Title.Image = Resources.Images.rss_16;
                superTooltipArgs33.Title.Text = Resources.Strings.SUPERTIP_EXTRAS_14_1;
                superTooltipArgs33.Contents.Text = Resources.Strings.SUPERTIP_EXTRAS_14_2;
                barButtonItemRssFeed.SuperTip = new DevExpress.Utils.SuperToolTip();
                barButtonItemRssFeed.SuperTip.Setup(superTooltipArgs33);
                #endregion

                // The check is a prefix match on the culture name. "de-DE", "de-AT", "de-CH" and
                // the neutral "de" all take the German branch, while "en-US" or "fr-FR" fall
                // through to the else branch. The single-argument StartsWith compares using the
                // current culture's rules.
                if (currentCulture.Name.StartsWith("de"))
                {
                    #region REGION GERMAN
                    // Ribbon pages and page groups expose their label as Text, while bar items use
                    // Caption. The two kinds of assignment below are therefore not
                    // interchangeable.
                    ribbonPageCalendar.Text = Gartarel.Resources.Strings.ribbonPageCalendar_Text;
                    ribbonPageNotes.Text = Gartarel.Resources.Strings.ribbonPageNotes_Text;

                    ribbonPageExtras.Text = Gartarel.Resources.Strings.ribbonPageExtras_Text;

                    // Each caption comes from the resource property named after the control with a
                    // _Text suffix. A new ribbon item needs both a matching resource entry and a
                    // line here, or it keeps its designer caption.
                    barButtonItemApptNew.Caption = Gartarel.Resources.Strings.barButtonItemApptNew_Text;
                    barButtonItemDayView.Caption = Gartarel.Resources.Strings.barButtonItemDayView_Text;
                    barButtonItemWorkingWeek.Caption = Gartarel.Resources.Strings.barButtonItemWorkingWeek_Text;
                    barButtonItemWeek.Caption = Gartarel.Resources.Strings.barButtonItemWeek_Text;
                    barButtonItemMonth.Caption = Gartarel.Resources.Strings.barButtonItemMonth_Text;
                    barButtonItemEventNew.Caption = Gartarel.Resources.Strings.barButtonItemEventNew_Text;
                    barButtonItemNewCalItem.Caption = Gartarel.Resources.Strings.barButtonItemNewCalItem_Text;
                    barButtonItemEditAppt.Caption = Gartarel.Resources.Strings.barButtonItemEditAppt_Text;
                    barButtonItemDeleteAppt.Caption = Gartarel.Resources.Strings.barButtonItemDeleteAppt_Text;
                    barButtonItemCalItemEdit.Caption = Gartarel.Resources.Strings.barButtonItemCalItemEdit_Text;
                    barButtonItemEditApptSeries.Caption = Gartarel.Resources.Strings.barButtonItemEditApptSeries_Text;
                    // The bg names are bar items with Caption, not ribbon groups, even though they
                    // sit next to the grouping item captions.
                    bgSchedulerViewType.Caption = Gartarel.Resources.Strings.bgSchedulerViewType_Text;
                    bgSchedulerGrouping.Caption = Gartarel.Resources.Strings.bgSchedulerGrouping_Text;
                    iGroupNone.Caption = Gartarel.Resources.Strings.iGroupNone_Text;
                    iGroupResource.Caption = Gartarel.Resources.Strings.iGroupResource_Text;
                    iGroupDate.Caption = Gartarel.Resources.Strings.iGroupDate_Text;
                    // The timeline caption is set here, next to the other view items, apart from
                    // its tooltip above.
                    barButtonItemTimeLine.Caption = Gartarel.Resources.Strings.barButtonItemTimeLine_Text;

                    // The import and export captions follow the same control-name-plus-_Text key
                    // pattern as the view captions.
                    barButtonExportToCSV.Caption = Gartarel.Resources.Strings.barButtonExportToCSV_Text;
                    barButtonImportFromICalendar.Caption = Gartarel.Resources.Strings.barButtonImportFromICalendar_Text;
                    barButtonImportFromOutlook.Caption = Gartarel.Resources.Strings.barButtonImportFromOutlook_Text;
                    barButtonImportFromVCF.Caption = Gartarel.Resources.Strings.barButtonImportFromVCF_Text;
                    // The numbered items below are assigned by name only. Their keys follow the
                    // same pattern, so renaming a control means renaming its key too.
                    barButtonItem10.Caption = Gartarel.Resources.Strings.barButtonItem10_Text;
                    barButtonItem11.Caption = Gartarel.Resources.Strings.barButtonItem11_Text;
                    barButtonItem12.Caption = Gartarel.Resources.Strings.barButtonItem12_Text;
                    barButtonItem13.Caption = Gartarel.Resources.Strings.barButtonItem13_Text;
                    barButtonItem14.Caption = Gartarel.Resources.Strings.barButtonItem14_Text;
                    barButtonItem15.Caption = Gartarel.Resources.Strings.barButtonItem15_Text;
                    barButtonItem16.Caption = Gartarel.Resources.Strings.barButtonItem16_Text;
                    barButtonItem17.Caption = Gartarel.Resources.Strings.barButtonItem17_Text;
                    barButtonItem18.Caption = Gartarel.Resources.Strings.barButtonItem18_Text;
                    barButtonItem19.Caption = Gartarel.Resources.Strings.barButtonItem19_Text;
                    barButtonItem21.Caption = Gartarel.Resources.Strings.barButtonItem21_Text;
                    barButtonItemImportStandAlone.Caption = Gartarel.Resources.Strings.barButtonItemImportStandAlone_Text;
                    barButtonItem22.Caption = Gartarel.Resources.Strings.barButtonItem22_Text;
                    barButtonItem24.Caption = Gartarel.Resources.Strings.barButtonItem24_Text;
                    barButtonItem8.Caption = Gartarel.Resources.Strings.barButtonItem8_Text;
                    barButtonItem9.Caption = Gartarel.Resources.Strings.barButtonItem9_Text;
                    barButtonItemExportToOutlook.Caption = Gartarel.Resources.Strings.barButtonItemExportToOutlook_Text;
                    // These three grouping captions belong to the same items whose tooltips were
                    // built in the first phase, so both their caption and tooltip come from this
                    // method.
                    barButtonItemGroup_no.Caption = Gartarel.Resources.Strings.barButtonItemGroup_no_Text;
                    barButtonItemGroupDate.Caption = Gartarel.Resources.Strings.barButtonItemGroupDate_Text;
                    barButtonItemGroupFolder.Caption = Gartarel.Resources.Strings.barButtonItemGroupFolder_Text;
                    // The notify items' captions come from resources like the rest, and none of
                    // them has a tooltip in this method.
                    barButtonItemNotifyMaximize.Caption = Gartarel.Resources.Strings.barButtonItemNotifyMaximize_Text;
                    barButtonItemNotifyMinimize.Caption = Gartarel.Resources.Strings.barButtonItemNotifyMinimize_Text;
                    barButtonItemNotifyQuit.Caption = Gartarel.Resources.Strings.barButtonItemNotifyQuit_Text;
                    barButtonItemPrint.Caption = Gartarel.Resources.Strings.barButtonItemPrint_Text;
                    barButtonItemPrintPageSettings.Caption = Gartarel.Resources.Strings.barButtonItemPrintPageSettings_Text;
                    barButtonItemRssFeed.Caption = Gartarel.Resources.Strings.barButtonItemRssFeed_Text;
                    barButtonItemSearch.Caption = Gartarel.Resources.Strings.barButtonItemSearch_Text;
                    // The numbered check items get captions from keys that match their generic
                    // names.
                    barCheckItem1.Caption = Gartarel.Resources.Strings.barCheckItem1_Text;
                    barCheckItem2.Caption = Gartarel.Resources.Strings.barCheckItem2_Text;
                    barCheckItem3.Caption = Gartarel.Resources.Strings.barCheckItem3_Text;
                    barCheckItem4.Caption = Gartarel.Resources.Strings.barCheckItem4_Text;
                    barCheckItem5.Caption = Gartarel.Resources.Strings.barCheckItem5_Text;
                    barCheckItem6.Caption = Gartarel.Resources.Strings.barCheckItem6_Text;
                    barCheckItem7.Caption = Gartarel.Resources.Strings.barCheckItem7_Text;
                    // The seven weekday check items are assigned in alphabetical order, not
                    // calendar order. Each needs its own key, such as
                    // barCheckItemCalendarWMonday_Text.
                    barCheckItemCalendarWFriday.Caption = Gartarel.Resources.Strings.barCheckItemCalendarWFriday_Text;
                    barCheckItemCalendarWMonday.Caption = Gartarel.Resources.Strings.barCheckItemCalendarWMonday_Text;
                    barCheckItemCalendarWSaturday.Caption = Gartarel.Resources.Strings.barCheckItemCalendarWSaturday_Text;
                    barCheckItemCalendarWSunday.Caption = Gartarel.Resources.Strings.barCheckItemCalendarWSunday_Text;
                    barCheckItemCalendarWThursday.Caption = Gartarel.Resources.Strings.barCheckItemCalendarWThursday_Text;
                    barCheckItemCalendarWTuesday.Caption = Gartarel.Resources.Strings.barCheckItemCalendarWTuesday_Text;
                    barCheckItemCalendarWWednesday.Caption = Gartarel.Resources.Strings.barCheckItemCalendarWWednesday_Text;
                    // The month and week display-option check items take the same
                    // control-name-plus-_Text keys.
                    barCheckItemMonthCompressWeekend.Caption = Gartarel.Resources.Strings.barCheckItemMonthCompressWeekend_Text;
                    barCheckItemMonthShowWeekend.Caption = Gartarel.Resources.Strings.barCheckItemMonthShowWeekend_Text;
                    barCheckItemWeek5Days.Caption = Gartarel.Resources.Strings.barCheckItemWeek5Days_Text;
                    barCheckItemWeek6Days.Caption = Gartarel.Resources.Strings.barCheckItemWeek6Days_Text;
                    barCheckItemWeek7Days.Caption = Gartarel.Resources.Strings.barCheckItemWeek7Days_Text;
                    barCheckItemWeekCompressed.Caption = Gartarel.Resources.Strings.barCheckItemWeekCompressed_Text;
                    barCheckItemWeekShowAllDay.Caption = Gartarel.Resources.Strings.barCheckItemWeekShowAllDay_Text;
                    barCheckItemWeekShowDayHeaders.Caption = Gartarel.Resources.Strings.barCheckItemWeekShowDayHeaders_Text;
                    barCheckItemWeekShowTimeOnly.Caption = Gartarel.Resources.Strings.barCheckItemWeekShowTimeOnly_Text;
                    // The sub-menu captions are set here, and the tooltips of two of them were set
                    // in the first phase.
                    barSubItem1.Caption = Gartarel.Resources.Strings.barSubItem1_Text;
                    barSubItem2.Caption = Gartarel.Resources.Strings.barSubItem2_Text;
                    barSubItem3.Caption = Gartarel.Resources.Strings.barSubItem3_Text;
                    barSubItem4.Caption = Gartarel.Resources.Strings.barSubItem4_Text;
                    barSubItem5.Caption = Gartarel.Resources.Strings.barSubItem5_Text;
                    // The filter, clipboard, category, help and options items get captions here,
                    // matching the tooltips built for them in the first phase.
                    iAppFilter.Caption = Gartarel.Resources.Strings.iAppFilter_Text;
                    iAppFilterClear.Caption = Gartarel.Resources.Strings.iAppFilterClear_Text;
                    iApptCategories.Caption = Gartarel.Resources.Strings.iApptCategories_Text;
                    iButtonCalCopy.Caption = Gartarel.Resources.Strings.iButtonCalCopy_Text;
                    iButtonCalCut.Caption = Gartarel.Resources.Strings.iButtonCalCut_Text;
                    iButtonCalPaste.Caption = Gartarel.Resources.Strings.iButtonCalPaste_Text;
                    iContactCategories.Caption = Gartarel.Resources.Strings.iContactCategories_Text;
                    iHelp.Caption = Gartarel.Resources.Strings.iHelp_Text;
                    iHelpItemAbout.Caption = Gartarel.Resources.Strings.iHelpItemAbout_Text;
                    iLiveHelp.Caption = Gartarel.Resources.Strings.iLiveHelp_Text;
                    iOptions.Caption = Gartarel.Resources.Strings.iOptions_Text;
                    iOptionsAdmin.Caption = Gartarel.Resources.Strings.iOptionsAdmin_Text;
                    iOptionsUser.Caption = Gartarel.Resources.Strings.iOptionsUser_Text;
                    iSkypeManger.Caption = Gartarel.Resources.Strings.iSkypeManger_Text;
                    // The navigator and view-selector items get captions from resources. Zoom in
                    // and zoom out also got tooltips above.
                    viewNavigatorBackwardItem1.Caption = Gartarel.Resources.Strings.viewNavigatorBackwardItem1_Text;
                    viewNavigatorForwardItem1.Caption = Gartarel.Resources.Strings.viewNavigatorForwardItem1_Text;
                    viewNavigatorTodayItem1.Caption = Gartarel.Resources.Strings.viewNavigatorTodayItem1_Text;
                    viewNavigatorZoomInItem1.Caption = Gartarel.Resources.Strings.viewNavigatorZoomInItem1_Text;
                    viewNavigatorZoomOutItem1.Caption = Gartarel.Resources.Strings.viewNavigatorZoomOutItem1_Text;
                    viewSelectorItem1.Caption = Gartarel.Resources.Strings.viewSelectorItem1_Text;
                    viewSelectorItem2.Caption = Gartarel.Resources.Strings.viewSelectorItem2_Text;
                    viewSelectorItem3.Caption = Gartarel.Resources.Strings.viewSelectorItem3_Text;
                    viewSelectorItem4.Caption = Gartarel.Resources.Strings.viewSelectorItem4_Text;
                    viewSelectorItem5.Caption = Gartarel.Resources.Strings.viewSelectorItem5_Text;
                    // The page group labels are assigned through Text. ribbonPageGroupGrouping is
                    // assigned twice in this list, from the same key.
                    ribbonPageGroupGrouping.Text = Gartarel.Resources.Strings.ribbonPageGroupGrouping_Text;
                    ribbonPageCalClipboard.Text = Gartarel.Resources.Strings.ribbonPageCalClipboard_Text;
                    ribbonPageGroup3.Text = Gartarel.Resources.Strings.ribbonPageGroup3_Text;
                    ribbonPageGroup4.Text = Gartarel.Resources.Strings.ribbonPageGroup4_Text;
                    ribbonPageGroupAppointment.Text = Gartarel.Resources.Strings.ribbonPageGroupAppointment_Text;
                    ribbonPageGroupCalFilter.Text = Gartarel.Resources.Strings.ribbonPageGroupCalFilter_Text;
                    ribbonPageGroupCalPrinting.Text = Gartarel.Resources.Strings.ribbonPageGroupCalPrinting_Text;
                    ribbonPageGroupData.Text = Gartarel.Resources.Strings.ribbonPageGroupData_Text;
                    ribbonPageGroupGrouping.Text = Gartarel.Resources.Strings.ribbonPageGroupGrouping_Text;
                    ribbonPageGroupHelp.Text = Gartarel.Resources.Strings.ribbonPageGroupHelp_Text;
                    ribbonPageGroupNews.Text = Gartarel.Resources.Strings.ribbonPageGroupNews_Text;
                    ribbonPageGroupView.Text = Gartarel.Resources.Strings.ribbonPageGroupView_Text;
                    viewNavigatorRibbonPageGroup1.Text = Gartarel.Resources.Strings.viewNavigatorRibbonPageGroup1_Text;
                    viewSelectorRibbonPageGroup1.Text = Gartarel.Resources.Strings.viewSelectorRibbonPageGroup1_Text;
                    // The calendar tab page's Text comes from its own key, like the ribbon labels.
                    xtraTabPageCalendar.Text = Gartarel.Resources.Strings.xtraTabPageCalendar_Text;
                    // The seven check editors do not use the control-name keys. They read
                    // SHOW_YEAR through SHOW_15, so their text is tied to those names instead.
                    checkEdit1.Text = Gartarel.Resources.Strings.SHOW_YEAR;
                    checkEdit2.Text = Gartarel.Resources.Strings.SHOW_QUARTER;
                    checkEdit3.Text = Gartarel.Resources.Strings.SHOW_MONTH;
                    checkEdit4.Text = Gartarel.Resources.Strings.SHOW_WEEK;
                    checkEdit5.Text = Gartarel.Resources.Strings.SHOW_DAY;
                    checkEdit6.Text = Gartarel.Resources.Strings.SHOW_HOUR;
                    checkEdit7.Text = Gartarel.Resources.Strings.SHOW_15;

                    // The alert buttons are found by name in the alert control's Buttons
                    // collection. The strings "alertButtonDiscard" and "alertButtonInfo" must
                    // match the names given to those buttons, and only their Hint is set.
                    alertControlSyncMsg.Buttons["alertButtonDiscard"].Hint = Gartarel.Resources.Strings.ALERT_DISCARD;
                    alertControlSyncMsg.Buttons["alertButtonInfo"].Hint = Gartarel.Resources.Strings.ALERT_SHOW;
                    // These four values are literal German strings, not resource lookups, so they
                    // stay the same whatever the resource data holds. The else branch resets the
                    // two dock panel titles to English.
                    dockPanelDateNavigator.Text = "Kalender";
                    dockPanelFolders.Text = "Ansicht";
                    // This label text is hard-coded, and the English branch does not reset it, so
                    // another culture keeps the designer text.
                    labelControlNoCalendar.Text = "Keine Kalender geöffnet.";
                    // NullValuePrompt is the placeholder the find editor shows while it has no
                    // value. This prompt is hard-coded and is not reset in the English branch.
                    buttonEditFind.Properties.NullValuePrompt = "Schnellsuche";

                    // These three captions read named keys rather than control-name keys, so
                    // renaming the controls does not affect which text they show.
                    bbi_google_sync.Caption = Gartarel.Resources.Strings.DO_GOOGLE_SYNC;
                    iError.Caption = Gartarel.Resources.Strings.MAIL_ERROR;
                    barButton_EmailProgress.Caption = Gartarel.Resources.Strings.MAIL_TRANSMISSION;
                    #endregion
                }
                else
                {
                    #region REGION ENGLISH=DEFAULT
                    // For every culture not starting with "de", only the two dock panel titles are
                    // set. All captions and the German-only texts keep their current values, so
                    // switching from German back to another culture at runtime does not restore
                    // English captions.
                    dockPanelDateNavigator.Text = "Calendar";
                    dockPanelFolders.Text = "View";                    
                    #endregion
                }
            }
            catch (Exception e)
            {
                // The exception is not rethrown. Its full text, including the stack trace from
                // ToString, goes to the shared Tracer instance, and the form stays open with
                // whatever was assigned before the failure.
                BLL.Trace.Tracer.Instance.WriteLine(e.ToString(), BLL.Trace.Tracer.MessageTypes.Default);
            }
        }
    }
}
