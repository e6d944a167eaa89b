/*
 * Runs the main window's calendar side: it loads an RSS feed into a temporary HTML page for the
 * embedded browser, turns ribbon and check-box choices into user settings or timeline scale
 * states, builds the folder and category submenus of the calendar's default right-click menu, and
 * colours appointments by folder or category. Every appointment is traced back to its stored
 * FolderApptItem through GetFolderApptItem, which the menu, the check handlers and the colouring
 * all rely on. The handlers share several form fields: userLocalConfig, actingUser,
 * initializingScheduler, timelinecheck and itemUpdateViewIsActive. A menu check change writes
 * through App.Instance and waits for each task to finish before raising a property change on the
 * item.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using System.Linq;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraPrinting;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.UI;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Alerter;
using DevExpress.LookAndFeel;
using BLL;
using BLL.Config;
using BLL.RSSFeedReader;
using Gartarel.Resources;
using DevExpress.XtraScheduler.Drawing;
using BLL.Resources;
using System.Drawing.Drawing2D;


namespace Gartarel.Views
{
    public partial class MainView : RibbonForm
    {
        #region RSS

        /// <summary>
        /// Does nothing when no local config is loaded or RSS reading is turned off. Otherwise it
        /// fetches the feed, renders at most RssItemCount items into HTML with the two resource
        /// templates, saves that HTML to a temp file and points the browser at it once the form is
        /// visible.
        /// </summary>
        private void readRss()
        {
            try
            {
                if (userLocalConfig == null)
                    return;

                if (!App.Instance.CurrentLocalConfig.AllowRssRead)
                    return;

                string feedTemplateText = HTML.RssFeedTemplateSimple;
                string feedItemTemplateText = HTML.RssFeedPrefixSimple;

                GartarelRss pr = new GartarelRss();
                pr.RdfMode = false;
                // The handlers are attached before Retrieve is called, so they are already in
                // place while the feed is fetched.
                pr.FeedLoaded += new EventHandler(rssReader_FeedLoaded);
                pr.Error += new RssReaderErrorEventHandler(rssReader_Error);

                RssFeed gartarelTestFeed = pr.Retrieve(userLocalConfig.RssUrl);

                // Only a null or empty ErrorMessage counts as success; on any other value nothing
                // is written and the browser keeps the page it already shows.
                if (gartarelTestFeed.ErrorMessage == null || gartarelTestFeed.ErrorMessage == "")
                {
                    string feedHtml = GartarelRss.CreateHtml(gartarelTestFeed, feedTemplateText,
                            feedItemTemplateText, "", userLocalConfig.RssItemCount);

                    // The file name is fixed, so each load overwrites the page written by the
                    // previous one.
                    string tmpHtmlFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "gartarelRss.html");
                    System.IO.File.WriteAllText(tmpHtmlFile, feedHtml);

                    // Polls once a second until the form is shown. Thread.Sleep holds whichever
                    // thread runs this method for that whole time.
                    while (!this.Visible)
                    {
                        Thread.Sleep(1000);
                    }
                    UpdateRssDisplay(tmpHtmlFile);
                }
            }
            catch (ObjectDisposedException)
            {
                // the rss window was closed meanwhile
            }
            catch (Exception ex)
            {
                BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
            }
        }
        /// <summary>
        /// Lets UpdateRssDisplay pass itself to Control.Invoke, so that the browser is only touched
        /// from the thread that owns the form.
        /// </summary>
        delegate void UpdateRssDisplayDelegate(string path);
        private void UpdateRssDisplay(string path)
        {
            // When called from another thread, Invoke reruns this method on the UI thread and
            // waits for it to finish. On that second pass InvokeRequired is false, so the branch
            // is skipped.
            if (InvokeRequired)
            {
                this.Invoke(new UpdateRssDisplayDelegate(UpdateRssDisplay), new object[] { path });
                return;
            }
            rssWebBrowser.Url = new Uri("file://" + path);
        }

        #endregion RSS

        /// <summary>
        /// The seven weekday handlers share one pattern: store the item's new check state as that
        /// day's working-week flag, then apply the settings to the calendar at once.
        /// </summary>
        void barCheckItemCalendarWSunday_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            userLocalConfig.WorkingWeekSunday = ((BarCheckItem)sender).Checked;
            ApplyCalendarSettings();
        }
        void barCheckItemCalendarWSaturday_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            userLocalConfig.WorkingWeekSaturday = ((BarCheckItem)sender).Checked;
            ApplyCalendarSettings();
        }
        void barCheckItemCalendarWFriday_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            userLocalConfig.WorkingWeekFriday = ((BarCheckItem)sender).Checked;
            ApplyCalendarSettings();
        }
        void barCheckItemCalendarWThursday_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            userLocalConfig.WorkingWeekThursday = ((BarCheckItem)sender).Checked;
            ApplyCalendarSettings();
        }
        void barCheckItemCalendarWWednesday_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            userLocalConfig.WorkingWeekWednesday = ((BarCheckItem)sender).Checked;
            ApplyCalendarSettings();
        }
        void barCheckItemCalendarWTuesday_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            userLocalConfig.WorkingWeekTuesday = ((BarCheckItem)sender).Checked;
            ApplyCalendarSettings();
        }
        void barCheckItemCalendarWMonday_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            userLocalConfig.WorkingWeekMonday = ((BarCheckItem)sender).Checked;
            ApplyCalendarSettings();
        }
        /// <summary>
        /// The four view-type handlers return early while initializingScheduler is set, so checking
        /// items during setup does not overwrite the stored choice. They act only on the item that
        /// became checked, ignore the one being unchecked, and store the choice without calling
        /// ApplyCalendarSettings.
        /// </summary>
        void barCheckItemWeekCompressed_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            if (initializingScheduler) return;
            if (((BarCheckItem)sender).Checked)
            {
                userLocalConfig.SchedActiveViewType = UserLocalConfig.SchedViewTypes.Timeline;
            }
        }
        /// <summary>
        /// Stores the day view with the WorkDays multi-day type.
        /// </summary>
        void barCheckItemWeek7Days_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            if (initializingScheduler) return;
            if (((BarCheckItem)sender).Checked)
            {
                userLocalConfig.SchedActiveViewType = UserLocalConfig.SchedViewTypes.Day;
                userLocalConfig.SchedMultiDayType = UserLocalConfig.SchedMultiDayTypes.WorkDays;
            }
        }
        void barCheckItemWeek6Days_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            if (initializingScheduler) return;
            if (((BarCheckItem)sender).Checked)
            {
                userLocalConfig.SchedActiveViewType = UserLocalConfig.SchedViewTypes.Day;
                userLocalConfig.SchedMultiDayType = UserLocalConfig.SchedMultiDayTypes.Working6Days;
            }
        }
        void barCheckItemWeek5Days_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            if (initializingScheduler) return;
            if (((BarCheckItem)sender).Checked)
            {
                userLocalConfig.SchedActiveViewType = UserLocalConfig.SchedViewTypes.Day;
                userLocalConfig.SchedMultiDayType = UserLocalConfig.SchedMultiDayTypes.Working5Days;
            }
        }
        /// <summary>
        /// The display toggles below follow the weekday pattern: store the flag, then reapply the
        /// settings.
        /// </summary>
        void barCheckItemWeekShowAllDay_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            userLocalConfig.ShowAllDayArea = ((BarCheckItem)sender).Checked;
            ApplyCalendarSettings();
        }
        void barCheckItemWeekShowDayHeaders_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            userLocalConfig.ShowDayHeaders = ((BarCheckItem)sender).Checked;
            ApplyCalendarSettings();
        }
        void barCheckItemWeekShowTimeOnly_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            userLocalConfig.ShowWorkTimeOnly = ((BarCheckItem)sender).Checked;
            ApplyCalendarSettings();
        }
        void barCheckItemMonthShowWeekend_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            userLocalConfig.SchedMonthShowWE = ((BarCheckItem)sender).Checked;
            ApplyCalendarSettings();
        }
        void barCheckItemMonthCompressWeekend_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            userLocalConfig.SchedMonthCompressedWE = ((BarCheckItem)sender).Checked;
            ApplyCalendarSettings();
        }
        /// <summary>
        /// Opens the CSV export window modally and disposes it once the window is closed.
        /// </summary>
        void barButtonExportToCSV_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (CSVExportView view = new CSVExportView())
            {
                view.ShowDialog();
            }
        }
        #region Scheduler        

        /// <summary>
        /// With true, copies the enabled state of timeline scales 0 to 6 into checkEdit1 to
        /// checkEdit7 and makes panel6 reach 6 pixels below the last box. With false, panel6 ends 7
        /// pixels below the interval label. The timeline needs at least seven scales, or the
        /// indexer throws. Setting Checked may fire the checkEdit handlers, but they only write the
        /// same value back to the scale.
        /// </summary>
        private void SetTimelineChecker(bool timeline)
        {
            if(timeline)
            {
                checkEdit1.Checked = schedulerControl1.TimelineView.Scales[0].Enabled;
                checkEdit2.Checked = schedulerControl1.TimelineView.Scales[1].Enabled;
                checkEdit3.Checked = schedulerControl1.TimelineView.Scales[2].Enabled;
                checkEdit4.Checked = schedulerControl1.TimelineView.Scales[3].Enabled;
                checkEdit5.Checked = schedulerControl1.TimelineView.Scales[4].Enabled;
                checkEdit6.Checked = schedulerControl1.TimelineView.Scales[5].Enabled;
                checkEdit7.Checked = schedulerControl1.TimelineView.Scales[6].Enabled;                
                panel6.Height = checkEdit7.Bottom + 6;
            }
            else 
            {
                panel6.Height = labelControlSelectedTimeIntervall.Bottom + 7;                
            }
            
            // The boxes are shown only together with the timeline, after the panel height has been
            // set to fit them or to hide them.
            checkEdit1.Visible = timeline;
            checkEdit2.Visible = timeline;
            checkEdit3.Visible = timeline;
            checkEdit4.Visible = timeline;
            checkEdit5.Visible = timeline;
            checkEdit6.Visible = timeline;
            checkEdit7.Visible = timeline;
        }

        /// <summary>
        /// Opens the calendar's print window on this window's scheduler, so it prints the
        /// appointments of the folders shown here.
        /// </summary>
        private void barButtonItemPrint_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (SchedulerReportCustomizer customizer = new SchedulerReportCustomizer(schedulerControl1))
            {
                customizer.ShowDialog(this);
            }
        }

        private void barButtonItemPrintPageSettings_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Opens the page setup of printableComponentLinkAppts' printing system. This is
            // separate from the print window opened above.
            printableComponentLinkAppts.PrintingSystem.PageSetup();
        }

        /// <summary>
        /// Opens the system report window modally and disposes it once it is closed.
        /// </summary>
        private void iSystemReport_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (SystemReportView view = new SystemReportView())
            {
                view.ShowDialog(this);
            }
        }

        /// <summary>
        /// Switches the calendar to its timeline. The stored view type goes first, since the visible
        /// interval handler maps it back onto the control.
        /// </summary>
        private void barButtonItemTimeLine_ItemClick(object sender, ItemClickEventArgs e)
        {
            userLocalConfig.SchedActiveViewType = UserLocalConfig.SchedViewTypes.Timeline;
            schedulerControl1.ActiveViewType = SchedulerViewType.Timeline;
            // Shows the scale check boxes and loads them from the timeline's current scales.
            SetTimelineChecker(true);
        }

        /// <summary>
        /// Each checkEdit N switches timeline scale N-1 on or off, matching the order
        /// SetTimelineChecker reads them in.
        /// </summary>
        private void checkEdit1_CheckedChanged(object sender, EventArgs e)
        {
            schedulerControl1.TimelineView.Scales[0].Enabled = ((CheckEdit)sender).Checked;
        }

        private void checkEdit2_CheckedChanged(object sender, EventArgs e)
        {
            schedulerControl1.TimelineView.Scales[1].Enabled = ((CheckEdit)sender).Checked;
        }

        private void checkEdit3_CheckedChanged(object sender, EventArgs e)
        {
            schedulerControl1.TimelineView.Scales[2].Enabled = ((CheckEdit)sender).Checked;
        }

        private void checkEdit4_CheckedChanged(object sender, EventArgs e)
        {
            schedulerControl1.TimelineView.Scales[3].Enabled = ((CheckEdit)sender).Checked;
        }

        private void checkEdit5_CheckedChanged(object sender, EventArgs e)
        {
            schedulerControl1.TimelineView.Scales[4].Enabled = ((CheckEdit)sender).Checked;
        }

        private void checkEdit6_CheckedChanged(object sender, EventArgs e)
        {
            schedulerControl1.TimelineView.Scales[5].Enabled = ((CheckEdit)sender).Checked;
        }

        private void checkEdit7_CheckedChanged(object sender, EventArgs e)
        {
            schedulerControl1.TimelineView.Scales[6].Enabled = ((CheckEdit)sender).Checked;
        }

        /// <summary>
        /// Changes only the menu whose id is DefaultMenu; any other menu is left untouched. The
        /// folder and category submenus get their check states from the current selection, and
        /// their handlers are attached only after those states are set.
        /// </summary>
        void schedulerControl1_PreparePopupMenu(object sender, PreparePopupMenuEventArgs e)
        {
            // Leaves a flag for the next mouse down on the calendar, which reloads the scale check
            // boxes once and clears it.
            if (schedulerControl1.ActiveView == schedulerControl1.TimelineView)
                timelinecheck = true;

            if (e.Menu.Id == DevExpress.XtraScheduler.SchedulerMenuItemId.DefaultMenu)
            {

                // Drops the built-in status submenu from this menu.
                e.Menu.RemoveMenuItem(SchedulerMenuItemId.StatusSubMenu);

                // create folders submenu
                DXSubMenuItem submenuFolders = new DXSubMenuItem(Resources.Strings.FOLDERS);
                submenuFolders.Image = BLL.Resources.Images.foldersave_16;

                // Only folders the user may write or create items in are offered.
                IEnumerable<Folder> popupFolders = App.Instance.GetPopupFolders(typeof(BLL.ApptFolder), App.AccessRightTypes.Write, App.AccessRightTypes.Create);
                // First pass: only folders owned by the acting user, so they are listed first.
                // Folders with no owner fall into the second pass below.
                foreach (BLL.ApptFolder apptFolder in popupFolders)
                {
                    if (apptFolder.Owner != null && apptFolder.Owner.OID == actingUser.OID)
                    {
                        DXMenuCheckItem folItem = new DXMenuCheckItem(apptFolder.ResourceDisplayName);
                        folItem.Tag = apptFolder;
                        folItem.Image = apptFolder.GetColorThumb(16);
                        submenuFolders.Items.Add(folItem);
                    }
                }

                // add group separator
                bool groupSeparatorAdded = true;
                // The flag starts true and is cleared after the first folder of this pass gets
                // BeginGroup. Exactly one separator therefore sits between own and other folders,
                // and there is none when every folder is the user's own.
                foreach (BLL.ApptFolder apptFolder in popupFolders)
                {
                    if (apptFolder.Owner == null || apptFolder.Owner.OID != actingUser.OID)
                    {
                        DXMenuCheckItem folItem = new DXMenuCheckItem(apptFolder.ResourceDisplayName);
                        folItem.Tag = apptFolder;
                        folItem.Image = apptFolder.GetColorThumb(16);
                        if (groupSeparatorAdded)
                        {
                            folItem.BeginGroup = true;
                            groupSeparatorAdded = false;
                        }
                        submenuFolders.Items.Add(folItem);
                    }
                }

                // A folder is checked only when every selected appointment maps to an item that is
                // in it. For example, with three appointments selected and two of them in folder
                // A, A shows unchecked. With nothing selected the inner loop does not run, so
                // every folder shows checked.
                foreach (DXMenuCheckItem folItem in submenuFolders.Items)
                {
                    bool anyAppointmentIsNotInFolder = false;

                    foreach (Appointment appointment in schedulerControl1.SelectedAppointments)
                    {
                        BLL.FolderApptItem fai = GetFolderApptItem(appointment);
                        BLL.Folder currentFolder = folItem.Tag as BLL.Folder;
                        if (fai == null || fai.GetFolders().Where(f => f == currentFolder).Any() == false)
                        {
                            anyAppointmentIsNotInFolder = true;
                            break;
                        }
                    }

                    folItem.Checked = anyAppointmentIsNotInFolder == false;
                    // The handler is attached after the initial Checked value is set, so setting
                    // up the menu writes nothing to the store.
                    folItem.CheckedChanged += new EventHandler(folItem_CheckedChanged);
                }

                submenuFolders.BeginGroup = true;
                // Inserting at Count - 3 puts the submenu ahead of the last three existing items;
                // with 10 items it goes to index 7. The menu needs at least three items, or Insert
                // throws.
                e.Menu.Items.Insert(e.Menu.Items.Count - 3, submenuFolders);




                // create categories submenu
                DXSubMenuItem submenu = new DXSubMenuItem(Resources.Strings.CATEGORY);
                submenu.Image = BLL.Resources.Images.email_categorize_16;
                foreach (BLL.Category cat in App.Instance.GetCategories(false))
                {
                    DXMenuCheckItem item = new DXMenuCheckItem(cat.Name);
                    item.Image = cat.PictureOrColor;

                    // check if every appointment contains the category
                    bool anyAppointmentIsNotInCategory = false;

                    // Same rule as for folders: one selected appointment that lacks the category,
                    // or that maps to no item, leaves the category unchecked. Here the category is
                    // matched by OID.
                    foreach (Appointment appointment in schedulerControl1.SelectedAppointments)
                    {
                        var fai = GetFolderApptItem(appointment);
                        if (fai == null) { anyAppointmentIsNotInCategory = true; break; }
                        if (fai.GetCategories().Where(c => c.OID == cat.OID).Any() == false)
                        {
                            anyAppointmentIsNotInCategory = true;
                            break;
                        }
                    }



                    item.Checked = anyAppointmentIsNotInCategory == false;
                    item.Tag = cat;
                    item.CheckedChanged += new EventHandler(catItem_CheckedChanged);
                    submenu.Items.Add(item);
                }

                // The edit entry comes last in the category submenu, behind a separator.
                DXMenuItem editCatItem = new DXMenuItem(Resources.Strings.EDIT_CATS);
                editCatItem.Click += new EventHandler(catEdit_Click);
                submenu.Items.Add(editCatItem);

                editCatItem.BeginGroup = true;
                // Count now includes the folders submenu, so the categories submenu lands right
                // after it and still ahead of the same three final items.
                e.Menu.Items.Insert(e.Menu.Items.Count - 3, submenu);

                // disable folders and categories if a selected appointment may not be changed
                bool appContainsFolderWithNoWriteAccess = false;
                foreach (Appointment appt in schedulerControl1.SelectedAppointments)
                {
                    if (UserCanSeeDetails(appt) == false)
                    {
                        appContainsFolderWithNoWriteAccess = true;
                        break;
                    }
                    foreach (Guid resId in appt.ResourceIds)
                    {
                        if (App.Instance.GetFolderById(resId).CanWriteContent == false)
                        {
                            appContainsFolderWithNoWriteAccess = true;
                            break;

                        }
                    }
                }


                submenu.Enabled = appContainsFolderWithNoWriteAccess == false;
                submenuFolders.Enabled = appContainsFolderWithNoWriteAccess == false;

                // An item looked up by id may be absent from this menu, so each one is checked for
                // null before use.
                DXMenuItem openItem = e.Menu.GetMenuItemById(SchedulerMenuItemId.OpenAppointment);
                if (openItem != null)
                    openItem.Enabled = appContainsFolderWithNoWriteAccess == false;

                // Reads the first selection only when one exists; the menu over an empty cell
                // has no selected appointment.
                if (schedulerControl1.SelectedAppointments.Count > 0)
                {
                    Appointment appointment0 = schedulerControl1.SelectedAppointments[0];
                    // Only the first selected appointment decides whether Edit Series can be
                    // enabled; other selected appointments are not looked at here.
                    if (appointment0.IsRecurring || appointment0.IsOccurrence)
                    {
                        DXMenuItem editSeriesItem = e.Menu.GetMenuItemById(DevExpress.XtraScheduler.SchedulerMenuItemId.EditSeries);
                        if (editSeriesItem != null)
                            editSeriesItem.Enabled = appContainsFolderWithNoWriteAccess == false;
                    }
                }
            }
        }

        /// <summary>
        /// Brings every mapped selected appointment into line with the item's new check state. It
        /// adds the folder where it is missing or removes it where present, and skips items that
        /// already match. Each store call is waited on in turn, which blocks the UI thread. An
        /// exception is logged and stops the loop, so items handled before it stay changed.
        /// </summary>
        void folItem_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                DXMenuCheckItem menuItem = sender as DXMenuCheckItem;
                if (sender == null) return;

                List<FolderApptItem> selectedFolderAppointments = new List<FolderApptItem>(schedulerControl1.SelectedAppointments.Count);
                foreach (Appointment appointment in schedulerControl1.SelectedAppointments)
                {
                    FolderApptItem fai = GetFolderApptItem(appointment);
                    if (fai != null)
                        selectedFolderAppointments.Add(fai);
                }
                foreach (FolderApptItem fai in selectedFolderAppointments)
                {
                    BLL.ApptFolder af = (BLL.ApptFolder)menuItem.Tag;
                    bool containsFolder = fai.GetFolders().Where(f => f == af).Any();
                    if (menuItem.Checked && !containsFolder)
                    {
                        App.Instance.AddAppointmentToFolder(fai, af).Wait();
                        // Raises a change of ResourceIds so that anything bound to the item reads
                        // its folders again.
                        fai.OnPropertyChanged("ResourceIds");
                    }
                    else if (!menuItem.Checked && containsFolder)
                    {
                        App.Instance.RemoveAppointmentFromFolder(fai, af).Wait();
                        fai.OnPropertyChanged("ResourceIds");
                    }
                }
            }
            catch (Exception ex)
            {
                BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
            }
        }

        void catEdit_Click(object sender, EventArgs e)
        {
            // Opens the category editor modally and disposes it when it closes.
            using (CategoryView view = new CategoryView(false))
            {
                view.ShowDialog(this);
            }
        }

        /// <summary>
        /// Does for categories what folItem_CheckedChanged does for folders, comparing each
        /// category with ==. Unlike that handler it has no try/catch, so an exception from the
        /// store reaches the menu's caller.
        /// </summary>
        void catItem_CheckedChanged(object sender, EventArgs e)
        {
            DXMenuCheckItem menuItem = sender as DXMenuCheckItem;
            if (sender == null) return;
            // save Categories
            List<FolderApptItem> selectedFolderAppointments = new List<FolderApptItem>(schedulerControl1.SelectedAppointments.Count);
            foreach (Appointment appointment in schedulerControl1.SelectedAppointments)
            {
                FolderApptItem fai = GetFolderApptItem(appointment);
                if (fai != null)
                    selectedFolderAppointments.Add(fai);
            }
            foreach (FolderApptItem fai in selectedFolderAppointments)
            {
                BLL.Category cat = (BLL.Category)menuItem.Tag;
                bool containsCat = fai.GetCategories().Where(c => c == cat).Any();
                if (menuItem.Checked && !containsCat)
                {
                    App.Instance.AddCategoryToItem(fai, cat).Wait();
                    // Raises a change of CategoryIDsCSV so that bindings read the item's
                    // categories again.
                    fai.OnPropertyChanged("CategoryIDsCSV");
                }
                else if (!menuItem.Checked && containsCat)
                {
                    App.Instance.RemoveCategoryFromItem(fai, cat).Wait();
                    fai.OnPropertyChanged("CategoryIDsCSV");
                }
            }
            // The calendar draws its appointments anew, in their categories' colours: a category given to an item
            // tells no change of the store, which would fill the calendar again (FillStorage).
            schedulerControl1.RefreshData();
        }

        #region AppointmentColor
        /// <summary>
        /// Runs only once after a popup menu was prepared in timeline view: it reloads the scale
        /// check boxes from the timeline and clears the flag.
        /// </summary>
        void schedulerControl1_MouseDown(object sender, MouseEventArgs e)
        {
            if (timelinecheck)
            {
                SetTimelineChecker(true);
                timelinecheck = false;
            }
        }

        /// <summary>
        /// In folder mode, which needs ApptBGIsFolder and no grouping, an item with a single folder
        /// takes that folder's colour. With several folders, the colour is used only if exactly one
        /// of them belongs to the acting user. For example, own red A with someone else's B gives
        /// red, while two own folders leave the default. Otherwise a single category gives its
        /// colour. Setting both back colours to one value gives a flat fill.
        /// </summary>
        private void schedulerControl1_AppointmentViewInfoCustomizing(object sender, AppointmentViewInfoCustomizingEventArgs e)
        {
            try
            {
                if (userLocalConfig == null) return;

                FolderApptItem fai = GetFolderApptItem(e.ViewInfo.Appointment);
                if (fai != null)
                {
                    if (userLocalConfig.ApptBGIsFolder && schedulerControl1.GroupType == SchedulerGroupType.None)
                    {
                        Color folderColor = Color.Empty;
                        int count = 0;
                        // A single folder counts even when the acting user does not own it; only
                        // the several-folder case filters by owner.
                        if (fai.GetFolders().Count() == 1)
                        {
                            count = 1;
                            folderColor = fai.GetFolders().First().Color;
                        }
                        else
                        {
                            foreach (ApptFolder folder in fai.GetFolders())
                            {
                                if (folder.Owner != null && folder.Owner.OID == actingUser.OID)
                                {
                                    folderColor = folder.Color;
                                    count++;
                                }
                            }
                        }

                        // A colour of Color.Empty, even on the only folder, leaves the default
                        // background.
                        if (count == 1 && folderColor != Color.Empty)
                        {
                            e.ViewInfo.Appearance.BackColor = folderColor;
                            e.ViewInfo.Appearance.BackColor2 = folderColor;
                        }
                    }
                    else
                    {
                        if (fai.GetCategories().Count() == 1)
                        {
                            e.ViewInfo.Appearance.BackColor = fai.GetCategories().First().Color;
                            e.ViewInfo.Appearance.BackColor2 = fai.GetCategories().First().Color;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Returns null for a null appointment or when the stored row is not a FolderApptItem. A
        /// recurring appointment that is not an exception and has a pattern reads the pattern's
        /// row, so its plain occurrences share the series' item. Exceptions and single appointments
        /// read their own row.
        /// </summary>
        private FolderApptItem GetFolderApptItem(Appointment appointment)
        {
            if (appointment == null) return null;
            if (appointment.IsRecurring && !appointment.IsException && appointment.RecurrencePattern != null)
            {
                return appointment.RecurrencePattern.GetRow(schedulerStorage1) as FolderApptItem;
            }
            else
            {
                return appointment.GetRow(schedulerStorage1) as FolderApptItem;
            }
        }

        /// <summary>
        /// Works only when the calendar is not grouped. It draws the default background first, then
        /// a column of folder colour strips 10 pixels left of the inner bounds, each 8 pixels wide.
        /// In folder mode strips appear only for two or more folders, because a single folder's
        /// colour is already the background. In category mode every folder gets a strip, even a
        /// single one.
        /// </summary>
        private void schedulerControl1_CustomDrawAppointmentBackground(object sender, CustomDrawObjectEventArgs e)
        {
            if (userLocalConfig == null) return;
            if (schedulerControl1.GroupType == SchedulerGroupType.None)
            {
                e.DrawDefault();
                AppointmentViewInfo vi = e.ObjectInfo as AppointmentViewInfo;
                Appointment app = vi.Appointment;
                FolderApptItem fai = null;
                // Here an occurrence reads its series' row by IsOccurrence rather than through
                // GetFolderApptItem.
                if (app.IsOccurrence && app.RecurrencePattern != null)
                {
                    fai = app.RecurrencePattern.GetRow(schedulerStorage1) as FolderApptItem;
                }
                else
                {
                    fai = app.GetRow(schedulerStorage1) as FolderApptItem;
                }
                if (fai != null)
                {
                    if (userLocalConfig.ApptBGIsFolder)
                    {
                        if (fai.GetFolders().Count() > 1)
                        {
                            int i = 0;
                            foreach (ApptFolder apptFolder in fai.GetFolders())
                            {
                                SolidBrush sb = new SolidBrush(apptFolder.Color);
                                Pen p = new Pen(vi.Appearance.BorderColor, 1);
                                Rectangle r = vi.InnerBounds;
                                // The strips split the height equally. For example, a height of 40
                                // with 3 folders gives 13 per strip, at offsets 0, 13 and 26, each
                                // drawn 12 high, and the remaining pixel stays empty.
                                int rectHeigth = r.Height / fai.GetFolders().Count();
                                Rectangle colorRect = new Rectangle(r.Left - 10, r.Top + rectHeigth * i, 8, rectHeigth - 1);
                                e.Graphics.FillRectangle(sb, colorRect);
                                e.Graphics.DrawRectangle(p, colorRect);
                                // The brush and pen are made and disposed once per strip.
                                sb.Dispose(); p.Dispose();
                                i++;
                            }
                        }
                    }
                    else
                    {
                        int i = 0;
                        foreach (ApptFolder apptFolder in fai.GetFolders())
                        {
                            SolidBrush sb = new SolidBrush(apptFolder.Color);
                            Pen p = new Pen(vi.Appearance.BorderColor, 1);
                            Rectangle r = vi.InnerBounds;
                            int rectHeigth = r.Height / fai.GetFolders().Count();
                            Rectangle colorRect = new Rectangle(r.Left - 10, r.Top + rectHeigth * i, 8, rectHeigth - 1);
                            e.Graphics.FillRectangle(sb, colorRect);
                            e.Graphics.DrawRectangle(p, colorRect);
                            sb.Dispose(); p.Dispose();
                            i++;
                        }

                    }
                    // Handled is set only when a mapped item was found and the strips were drawn.
                    e.Handled = true;
                }
            }
            else
            {
                // With grouping, the control draws the background itself.
                e.Handled = false;
            }
        }
        #endregion AppointmentColor

        #endregion Scheduler


        #region CSV

        void barButtonItem24_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Opens the CSV import window modally and disposes it once the window is closed.
            using (CSVImportView3 view = new CSVImportView3())
            {
                view.ShowDialog();
            }
        }

        #endregion CSV

        #region Sync

        /// <summary>
        /// Does nothing without a sync client. Info opens the update statistics in a window that is
        /// not modal and closes the alert. While itemUpdateViewIsActive is set, Info does nothing
        /// and the alert stays open. Discard resets the statistics and closes the alert.
        /// </summary>
        private void alertControlSyncMsg_ButtonClick(object sender, AlertButtonClickEventArgs e)
        {
            if (sfClient != null)
            {
                if (e.ButtonName == "alertButtonInfo" && !itemUpdateViewIsActive)
                {
                    Form updateView = new ItemUpdateView(sfClient.GetCompleteStats(), this);
                    updateView.Show(this);
                    // The flag blocks a second update window until it is cleared; the window's
                    // FormClosed event goes to ItemUpdateView_FormClosed.
                    itemUpdateViewIsActive = true;
                    updateView.FormClosed += new FormClosedEventHandler(ItemUpdateView_FormClosed);
                    e.AlertForm.Close();
                }
                else if (e.ButtonName == "alertButtonDiscard")
                {
                    sfClient.GetCompleteStats().Reset();
                    e.AlertForm.Close();

                }
            }
        }
        #endregion
    }
}
