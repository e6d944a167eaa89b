/*
 * Serves the main window's clipboard paste of contacts, notes, tasks and appointments, its import
 * and export commands, and its calendar, tray-icon, registration and appointment-tooltip handlers.
 * Each paste reads a list of strings stored on the clipboard under the full type name of
 * List<string>, turns each string into an item, skips it unless every target folder allows
 * creating content, stores a copy under a new OID through BLL.App, and then links it to its
 * folders with SetDesiredReferences. Appointment display text, tooltips and vCalendar export all
 * go through UserCanSeeDetails, which reads actingUser and folder owners. The calendar handlers
 * share schedulerControl1, schedulerStorage1 and userLocalConfig.
 */
namespace Gartarel.Views
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Timers;
    using System.Windows.Forms;
    using System.Xml;
    using BLL;
    using BLL.Config;
    using BLL.LowLevelTools;
    using BLL.Management;
    using BLL.Trace;
    using DevExpress.Utils;
    using DevExpress.XtraBars.Ribbon;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraScheduler;
    using DevExpress.XtraScheduler.Drawing;
    using DevExpress.XtraScheduler.Reporting;
    using DevExpress.XtraScheduler.VCalendar;
    using DevExpress.XtraScheduler.Xml;
    using DevExpress.XtraTreeList.Nodes;
    using Timer = System.Timers.Timer;

    public partial class MainView : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        #region 'Paste'
        private void PasteContacts()
        {
            // Only data placed under this exact format name is read, so the cast yields null when
            // the clipboard holds something else, and nothing is pasted.
            List<string> strings = (System.Collections.Generic.List<string>)System.Windows.Forms.Clipboard.GetDataObject().GetData(typeof(System.Collections.Generic.List<string>).FullName);
            if (strings != null)
            {
                foreach (string s in strings)
                {
                    try
                    {
                        // Each clipboard string holds the contact's XML on its first line,
                        // followed by one line per phone number written as type id, tab, number.
                        string[] lines = s.Split('\n');
                        FolderContactItem copyItem = FolderContactItem.FromMimeString(lines[0], "text/xml");
                        // A contact is skipped as a whole if any one of its target folders denies
                        // creation, so none of its phone numbers are stored either.
                        if (!userHasCreationRightForDesiredFolders(copyItem.DesiredFolderIds))
                            continue;
                        FolderContactItem contact = ObjectFactory.CreateFolderContactItem();
                        contact.CloneData(copyItem);
                        // A fresh OID keeps the pasted copy from colliding with the contact it was
                        // copied from, which may still exist.
                        contact.OID = Guid.NewGuid();
                        // The add is awaited, so the contact is stored before any phone number
                        // refers to its OID.
                        BLL.App.Instance.AddContact(contact).Wait();
                        // Its phone numbers (the lines after its XML), stored as the contact editor stores
                        // them: before the contact is put into its folders, which shows it in the lists.
                        foreach (string[] number in lines.Skip(1).Select(l => l.Split(new[] { '\t' }, 2)))
                        {
                            PhoneNumber stored = ObjectFactory.CreatePhoneNumber();
                            stored.ContactId = contact.OID;
                            // The type id must parse as an int, and each line needs a tab; a
                            // malformed line throws, and the catch below logs it and moves on to
                            // the next clipboard string.
                            stored.PhoneNumberType = BLL.App.Instance.GetPhoneNumberTypeByOID(int.Parse(number[0]));
                            stored.Number = number[1];
                            BLL.App.Instance.AddPhoneNumber(stored).Wait();
                        }
                        contact.SetDesiredReferences();
                    }
                    catch (Exception ex) { Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error); }
                }
            }
        }

        private void PasteNotes()
        {
            // Only the Description, folder ids and category ids are carried over from the copied
            // note; Created is stamped as the time of pasting.
            IDataObject dataObject = Clipboard.GetDataObject();
            dataObject.GetFormats();
            List<string> strings = (System.Collections.Generic.List<string>)dataObject.GetData(typeof(System.Collections.Generic.List<string>).FullName);
            if (strings != null)
            {
                foreach (string s in strings)
                {
                    try
                    {
                        global::StandardModules.ModuleNotes.CopyNoteItem copy = new global::StandardModules.ModuleNotes.CopyNoteItem();
                        copy.fromDataString(s);
                        if (!userHasCreationRightForDesiredFolders(copy.DesiredFolderIds))
                            continue;
                        FolderNoteItem Item = new FolderNoteItem();
                        Item.Created = DateTime.UtcNow;
                        Item.Description = copy.Description;
                        Item.DesiredFolderIds = copy.DesiredFolderIds;
                        Item.OID = Guid.NewGuid();
                        BLL.App.Instance.AddNote(Item).Wait();
                        // Categories are assigned only after the note has been added, and the
                        // folder links come last.
                        Item.CategoryIDsCSV = copy.CategoryIdsCSV;
                        Item.SetDesiredReferences();
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Returns true only when every non-empty, semicolon-separated id names a folder whose
        /// CanCreateContent is set; an empty string yields no ids and so returns true, while "a;b"
        /// needs both a and b to pass.
        /// </summary>
        private bool userHasCreationRightForDesiredFolders(string desiredFolderIds)
        {
            foreach (string folderId in desiredFolderIds.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Each id must parse as a Guid, or the constructor throws and the calling paste
                // loop catches it for that entry.
                if (!BLL.App.Instance.GetFolderById(new Guid(folderId)).CanCreateContent)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Differs from the general check only here: an appointment with no target folder is
        /// refused rather than allowed.
        /// </summary>
        private bool userHasCreationRightForDesiredApptFolders(string desiredFolderIds)
        {
            if (string.IsNullOrEmpty(desiredFolderIds))
                return false;
            foreach (string folderId in desiredFolderIds.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
            {
                if (!BLL.App.Instance.GetFolderById(new Guid(folderId)).CanCreateContent)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Loads specific Schedule dataType Ids for the current user.
        /// </summary>
        /// <param name="xml">Xml description a resource item</param>
        private string LoadResourceId(XmlNode xml)
        {
            // The node must carry a "Value" attribute; its text is returned as is.
            return Convert.ToString(xml.Attributes.GetNamedItem("Value").Value);
        }

        private void PasteTasks()
        {
            IDataObject dataObject = Clipboard.GetDataObject();
            dataObject.GetFormats();
            List<string> strings = (System.Collections.Generic.List<string>)dataObject.GetData(typeof(System.Collections.Generic.List<string>).FullName);
            if (strings != null)
            {
                foreach (string s in strings)
                {
                    try
                    {
                        // Unlike contacts, each task string is taken whole as the XML of one task.
                        FolderTaskItem copyItem = FolderTaskItem.FromMimeString(s, "text/xml");
                        if (!userHasCreationRightForDesiredFolders(copyItem.DesiredFolderIds))
                            continue;
                        FolderTaskItem task = ObjectFactory.CreateFolderTaskItem();
                        task.CloneData(copyItem);
                        task.OID = Guid.NewGuid();
                        BLL.App.Instance.AddTask(task).Wait();
                        task.SetDesiredReferences();
                    }
                    catch { }
                }
            }
        }

        private void PasteAppointments()
        {
            IDataObject dataObject = Clipboard.GetDataObject();
            dataObject.GetFormats();
            // Each appointment is first stored with its copied times and linked to its folders;
            // only then is it moved to the calendar's current selection and saved again.
            List<string> strings = (System.Collections.Generic.List<string>)dataObject.GetData(typeof(System.Collections.Generic.List<string>).FullName);
            if (strings != null)
            {
                foreach (string s in strings)
                {
                    try
                    {
                        FolderApptItem copyItem = FolderApptItem.FromMimeString(s, "text/xml");
                        if (!userHasCreationRightForDesiredApptFolders(copyItem.DesiredFolderIds))
                            continue;
                        FolderApptItem appt = ObjectFactory.CreateFolderApptItem();
                        appt.CloneData(copyItem);
                        appt.OID = Guid.NewGuid();
                        BLL.App.Instance.AddAppointment(appt).Wait();
                        appt.SetDesiredReferences();
                        // Calculate the duration in generel
                        System.Drawing.Point pt = schedulerControl1.PointToClient(new System.Drawing.Point(System.Windows.Forms.Control.MousePosition.X, System.Windows.Forms.Control.MousePosition.Y));
                        this.schedulerControl1.ActiveView.ViewInfo.CalcHitInfo(pt, true);
                        DevExpress.XtraScheduler.TimeInterval selectedInterval = schedulerControl1.ActiveView.SelectedInterval;
                        // With no selection, the appointment stays at its copied times.
                        if (selectedInterval != null)
                        {
                            // The copied length is kept only by the short-selection branch; the
                            // other branches take their end from the selection or the copy's clock
                            // time.
                            TimeSpan plannedDuration = appt.End.Subtract(appt.Start);
                            DateTime targetStart = new DateTime();
                            DateTime targetEnd = new DateTime();

                            // In the Day and WorkWeek views, a selection longer than a day turns
                            // the paste into an all-day appointment spanning exactly that
                            // selection.
                            if (selectedInterval.LongerThanADay && (schedulerControl1.ActiveViewType == SchedulerViewType.Day || schedulerControl1.ActiveViewType == SchedulerViewType.WorkWeek))
                            {
                                targetStart = selectedInterval.Start;
                                targetEnd = selectedInterval.End;
                                appt.AllDay = true;
                            }
                            else if (!(selectedInterval.LongerThanADay) && (schedulerControl1.ActiveViewType == SchedulerViewType.Day || schedulerControl1.ActiveViewType == SchedulerViewType.WorkWeek))
                            {
                                // For example, a copy from 09:00 to 10:30 pasted onto a selection
                                // starting at 14:00 becomes 14:00 to 15:30.
                                targetStart = selectedInterval.Start;
                                targetEnd = targetStart.Add(plannedDuration);
                            }
                            else if (appt.AllDay)
                            {
                                // In the other views, an all-day copy takes its dates from the
                                // selection's start and end and its clock times from the copy, so
                                // a copy running midnight to midnight stays aligned to day
                                // boundaries.
                                targetStart = selectedInterval.Start.Date;
                                targetStart = targetStart.AddHours(appt.Start.Hour);
                                targetStart = targetStart.AddMinutes(appt.Start.Minute);
                                targetEnd = selectedInterval.End.Date;
                                targetEnd = targetEnd.AddHours(appt.End.Hour);
                                targetEnd = targetEnd.AddMinutes(appt.End.Minute);
                            }
                            else {
                                // In the remaining case the start falls on the selection's start
                                // date. A copy that crosses midnight, such as 22:00 to 01:00,
                                // ends on the following day.
                                targetStart = selectedInterval.Start.Date;
                                targetStart = targetStart.AddHours(appt.Start.Hour);
                                targetStart = targetStart.AddMinutes(appt.Start.Minute);
                                targetEnd = selectedInterval.Start.Date;
                                targetEnd = targetEnd.AddHours(appt.End.Hour);
                                targetEnd = targetEnd.AddMinutes(appt.End.Minute);
                                if (targetEnd < targetStart)
                                    targetEnd = targetEnd.AddDays(1);
                            }

                            appt.Start = targetStart;
                            appt.End = targetEnd;

                            // A recurring copy gets a new pattern built from the moved start and
                            // end and serialised with DevExpress's XML helper, replacing the
                            // copied one.
                            if (appt.RecurPattern != null)
                            {
                                RecurrenceInfo info = new RecurrenceInfo(targetStart, 1);
                                info.End = targetEnd;
                                RecurrenceInfoXmlPersistenceHelper xmlHelper = new RecurrenceInfoXmlPersistenceHelper(info);
                                appt.RecurPattern = xmlHelper.ToXml();
                            }
                            // This second save persists the moved times on the object that was
                            // added above.
                            BLL.App.Instance.SaveObject(appt);
                        }
                    }
                    catch { }
                }
            }
        }

        #endregion

        #region 'Import'

        private void barButtonImportFromVCF_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Only .vcf files are offered; the chosen path is handed to the import dialog,
                // which does the reading.
                this.openFileDialog1.Filter = "VCard (*.vcf)|*.vcf;";
                this.openFileDialog1.FilterIndex = 0;

                DialogResult dr;
                dr = this.openFileDialog1.ShowDialog();

                if (dr == DialogResult.OK)
                {
                    VCFImportView v = new VCFImportView();
                    v.m_strFileName = openFileDialog1.FileName;
                    v.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the dialog or the import is logged as a warning and shown to
                // the user as a possible wrong file format.
                Tracer.Instance.WriteLine("Error during VCard Import - Wrong file format?\n\r" + ex.ToString(), Tracer.MessageTypes.Warning,
                    "An error occured during the VCard import. Does the file has the right format?");
            }
        }


        private void barButtonImportFromICalendar_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The dialog gets the scheduler storage and this form, and is disposed once it closes.
            using (iCalendarImportView dlg = new iCalendarImportView(this.schedulerStorage1, this))
            {
                dlg.ShowDialog();
            }
        }
        #endregion

        #region 'Export'

        private void barButtonContactExportToVCard_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            {

                // Nothing happens when no contact has focus.
                if (FocusedContact != null)
                {
                    FolderContactItem fc = FocusedContact;
                    string vcardstring =  fc.ToVCardString();
                    // The suggested file name is "Lastname,Firstname.vcf", built from the focused
                    // contact.
                    saveFileDialog1.FileName = string.Format("{0},{1}.vcf", fc.Lastname, fc.Firstname);
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        // FileMode.Create overwrites an existing file of the chosen name; the text
                        // is written with StreamWriter's default UTF-8 encoding.
                        using (FileStream aFile = new FileStream(saveFileDialog1.FileName, FileMode.Create, FileAccess.Write))
                        {
                            StreamWriter sw = new StreamWriter(aFile);
                            sw.Write(vcardstring);
                            sw.Close();
                            aFile.Close();
                        }
                    }
                }
            }
        }

        private void barButtonImportFromOutlook_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The import dialog works against the same scheduler storage and takes this form as
            // its owner.
            using (OutlookImportView dlg = new OutlookImportView(this.schedulerStorage1, this))
            {
                dlg.ShowDialog(this);
            }
        }

        private void barButtonItemExportToOutlook_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            using (OutlookExportView dlg = new OutlookExportView(this.schedulerStorage1, this))
            {
                dlg.ShowDialog(this);
            }
        }

        private void barButtonItem17_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The dialog is offered only when BLL holds at least one appointment, but the export
            // itself writes whatever schedulerStorage1 currently contains.
            IEnumerable<FolderApptItem> items = BLL.App.Instance.GetAppointments();
            if (items.Count() > 0)
            {
                saveFileDialog1.FileName = "appointments.vcs";
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    VCalendarExporter exporter = new DevExpress.XtraScheduler.VCalendar.VCalendarExporter(this.schedulerStorage1);
                    // A new exporter is created on each click, so the handler is attached once per
                    // export.
                    exporter.AppointmentExporting += new AppointmentExportingEventHandler(exp_AppointmentExporting);
                    exporter.Export(saveFileDialog1.FileName);
                }
            }
        }
        private void exp_AppointmentExporting(object sender, AppointmentExportingEventArgs e) {
            // Appointments whose details the acting user may not see are cancelled, so they are
            // left out of the exported file.
            if (!UserCanSeeDetails(e.Appointment))
                e.Cancel = true;

        }
        #endregion

        private void barButtonItem21_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The import dialog is modal; the refresh steps below run only after it closes.
            using (GartarelImportView pimImportView = new GartarelImportView())
            {
                pimImportView.ShowDialog(this);
            }
            // The calendar loads its visible range of the folders the import opened, and shows what the store then
            // holds: also what a load on another thread (the start's) brought of them meanwhile. The store reloads
            // what it holds already, so the items imported into folders already loaded show too.
            schedulerControl1_VisibleIntervalChanged(schedulerControl1, EventArgs.Empty);
            FillStorage();
            BLL.App.Instance.ReloadDatabaseAsync();
        }

        private void schedulerControl1_VisibleIntervalChanged(object sender, EventArgs e)
        {
            // Applies the view type stored in the user's local configuration, then loads the
            // visible range for the open appointment folders and updates the interval label.
            if (schedulerControl1.Start.Year <= 1753) return;  //GDI+ Errors when calling "DevExpress.XtraScheduler.Native.DayViewHitCalculator.CalcIntervalIndexByPosition"
            if (this.userLocalConfig.SchedActiveViewType == UserLocalConfig.SchedViewTypes.Day)
                this.schedulerControl1.ActiveViewType = SchedulerViewType.Day;
            else if (this.userLocalConfig.SchedActiveViewType == UserLocalConfig.SchedViewTypes.Week)
            {
                this.schedulerControl1.ActiveViewType = SchedulerViewType.Day;
                // In the Week setting, a start that is not on the current culture's first day of
                // the week is moved back to the start of that week.
                DateTime start = this.schedulerControl1.Start;
                if (start.DayOfWeek != System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek)
                    this.schedulerControl1.Start = Tools.GetWeekStartBeforeDate(start);
            }
            else if (this.userLocalConfig.SchedActiveViewType == UserLocalConfig.SchedViewTypes.WorkWeek)
                this.schedulerControl1.ActiveViewType = SchedulerViewType.Week;
            else if (this.userLocalConfig.SchedActiveViewType == UserLocalConfig.SchedViewTypes.Month)
                this.schedulerControl1.ActiveViewType = SchedulerViewType.WorkWeek;
            else if (this.userLocalConfig.SchedActiveViewType == UserLocalConfig.SchedViewTypes.FourWeeks)
            {
                this.schedulerControl1.ActiveViewType = SchedulerViewType.Month;
                // In the FourWeeks setting, a month selection shorter than 28 days is stretched to
                // exactly 28; for example, 21 days becomes start plus 28.
                if ((this.schedulerControl1.MonthView.SelectedInterval.End - this.schedulerControl1.MonthView.SelectedInterval.Start).TotalDays < 28.0)
                    this.schedulerControl1.MonthView.SelectedInterval.End = this.schedulerControl1.MonthView.SelectedInterval.Start.AddDays(28.0);
            }
            //ensure the intervall loaded
            BLL.App.Instance.EnsureApptRangeLoaded(this.schedulerControl1.ActiveView.GetVisibleIntervals().Start, schedulerControl1.ActiveView.GetVisibleIntervals().End, BLL.App.Instance.UserLocalConfig.GetOpenFolderIds(typeof(BLL.ApptFolder).Name));
            //sets the text string in the scheduler-tollbar
            UpdateActiveIntervallLabel();
        }
        public void OpenViewForFolderItem(FolderItem item)
        {
            try
            {
                if (item is FolderApptItem)
                {
                    // Only folders that have an owner are passed to the range load, together with
                    // the appointment's own start and end, before its scheduler appointment is
                    // looked up and opened for editing.
                    List<String> appos = new System.Collections.Generic.List<string>();
                    foreach (ApptFolder f in ((FolderApptItem)item).GetFolders()) { if (f.Owner != null) appos.Add(f.OidString); }
                    BLL.App.Instance.EnsureApptRangeLoaded(((FolderApptItem)item).Start, ((FolderApptItem)item).End, new ReadOnlyCollection<string>(appos));
                    DevExpress.XtraScheduler.Appointment App = FindAppointmentByRow((FolderApptItem)item);
                    schedulerControl1.ShowEditAppointmentForm(App);
                }
                else if (item is FolderContactItem)
                {
                    // Contact and task editors open without blocking, owned by this form; notes
                    // open nothing.
                    ContactView contView = new ContactView((FolderContactItem)item, schedulerControl1, this);
                    contView.Show(this);
                }
                else if (item is FolderNoteItem)
                {
                    //Not supported
                }
                else if (item is FolderTaskItem)
                {
                    TaskView4 taskView = new TaskView4((FolderTaskItem)item);
                    taskView.Show(this);
                }
            }
            catch (Exception ex) { Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error); }
        }

        public void LoadAllApptsIntoStorage()
        {
            // Loads a fixed, very wide date range over every appointment folder, not just the
            // folders marked open in the user's configuration.
            BLL.App.Instance.EnsureApptRangeLoaded(new DateTime(1950, 1, 1), new DateTime(2100, 1, 1),
                BLL.App.Instance.GetApptFolders().Select((f) => f.OidString));
        }

        private void notifyIcon1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // A left click toggles the window; a right click opens the tray menu at the
                // cursor.
                if (Visible)
                {
                    Hide();
                }
                else
                {
                    Show();
                    ShowInTaskbar = true;
                    // The flag makes the window maximise once on its next restore from the tray,
                    // and is cleared right after.
                    if (maxWindowStateAfterTrayClick)
                    {
                        WindowState = FormWindowState.Maximized;
                        maxWindowStateAfterTrayClick = false;
                    }
                    // Setting TopMost on and then off brings the window to the front without
                    // leaving it always on top.
                    TopMost = true;  
                    TopMost = false;
                }
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                popupMenuTray.ShowPopup(new Point(Control.MousePosition.X, Control.MousePosition.Y));
            }
        }

        private void barButtonItemNotifyMinimize_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        private void barButtonItemNotifyMaximize_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            WindowState = FormWindowState.Maximized;
        }

        private void barButtonItemNotifyQuit_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Close();
        }

        private void barButtonItem14_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The success or failure result of the registration is not used here.
            EnterRegistrationCode();
        }

        private void barButtonItem15_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Close();
        }

        private bool EnterRegistrationCode()
        {
            using (EnterRegCodeDialog dlg = new EnterRegCodeDialog())
            {
                // Returns true only when the dialog is confirmed, the code is valid for this
                // product and it has been installed; cancelling or an invalid code returns false.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    BLL.Management.License lic = new BLL.Management.License(dlg.EnteredCode);
                    bool licValid, licOutdated;
                    if (!lic.IsValidFor(Info.Instance.GetProductByDef(ProductDefs.Gartarel), out licValid, out licOutdated))
                    {
                        // An outdated code shows its purchase date and the date it stays updatable
                        // until; any other failure shows the generic invalid-code message.
                        if (licOutdated)
                        {
                            DevExpress.XtraEditors.XtraMessageBox.Show(String.Format(Gartarel.Resources.Strings.ERROR_OUTDATED_REGISTRATION, lic.PurchaseDate, lic.UpdateteableUntil), "Gartarel", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        else
                        {
                            DevExpress.XtraEditors.XtraMessageBox.Show(Gartarel.Resources.Strings.ERROR_INVALID_REGISTRATION, "Gartarel", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                    }

                    // The license is installed before the licenses are reloaded, so the reload
                    // includes the new code.
                    Info.Instance.InstallLicense(dlg.EnteredCode);
                    Info.Instance.ReloadLicenses();
                    DevExpress.XtraEditors.XtraMessageBox.Show(this, Gartarel.Resources.Strings.LIC_SUCCESS_TEXT, Gartarel.Resources.Strings.LIC_SUCCESS_HEAD, MessageBoxButtons.OK, MessageBoxIcon.Information);

                    return true;
                }
            }
            return false;
        }

        private void iSkypeManger_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // The proxy gets focus only when ConectTimeout returns true; otherwise, and on any
                // exception, the same connection error is shown, and the exception is also logged
                // at debug level.
                if (SkypeProxy.Instance.ConectTimeout())
                    SkypeProxy.Instance.GetFocus();
                else
                    XtraMessageBox.Show(BLL.Resources.Strings.ERROR_SKYPE_CONNECT + "Skype not started yet!", "Gartarel - Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Debug);
                XtraMessageBox.Show(BLL.Resources.Strings.ERROR_SKYPE_CONNECT + "Skype not started yet!", "Gartarel - Error",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void iStatusNetClient_ItemDoubleClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // With Ctrl held, a double click syncs sfClient if it exists; with Alt held instead,
            // it reloads the database asynchronously. Ctrl wins when both are held, and a plain
            // double click does nothing.
            if ((ModifierKeys & Keys.Control) == Keys.Control)
            {
                if (sfClient != null)
                {
                    sfClient.Sync();
                }
            }
            else if ((ModifierKeys & Keys.Alt) == Keys.Alt)
            {
                BLL.App.Instance.ReloadDatabaseAsync();
            }
        }

        private void schedulerControl1_InitAppointmentDisplayText(object sender, AppointmentDisplayTextEventArgs e)
        {
            try
            {
                if (UserCanSeeDetails(e.Appointment))
                {
                    // The marker is looked for in the subject but replaced in the display text;
                    // for example, "Lesson [n]" with recurrence index 3 shows as "Lesson 3".
                    if (e.Appointment.IsRecurring && e.Appointment.Subject.Contains("[n]"))
                    {
                        e.Text = e.Text.Replace("[n]", string.Format("{0}", e.Appointment.RecurrenceIndex));
                    }


                    //if no text is given by the user - use the first category description as default display string
                    if (string.IsNullOrEmpty(e.Text))
                    {
                        // An appointment with empty display text shows the name of its first
                        // category, if it has any.
                        FolderApptItem appt = GetFolderApptItem(((IAppointmentView)e.ViewInfo).Appointment);
                        if (appt != null && appt.GetCategories().Any())
                            e.Text = appt.GetCategories().First().Name;
                    }
                }
                else
                {
                    // For private appointments, both the text and the description are replaced by
                    // the privacy placeholder.
                    e.Text = BLL.Resources.Strings.HIDDEN_BY_PRIVACY;
                    e.Description = BLL.Resources.Strings.HIDDEN_BY_PRIVACY;
                }
            }
            catch (Exception ex) { Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error); }
        }

        internal bool UserCanSeeDetails(DevExpress.XtraScheduler.Appointment appointment) {
            try
            {
                // Details are visible when there is no acting user, no custom fields, or no
                // IsPrivate value.
                if (actingUser == null || appointment.CustomFields == null || appointment.CustomFields["IsPrivate"] == null)
                    return true;

                object customValue = appointment.CustomFields["IsPrivate"];
                // An explicit false for IsPrivate shows the details; true, or a value that is not
                // a bool, goes on to the folder check.
                if (customValue != null && customValue is bool && !((bool)customValue))
                    return true;

                if (appointment.ResourceIds == null)
                    return true;

                // A private appointment is visible if any of its folders that can be resolved has
                // no owner or is owned by the acting user; otherwise, and on any exception, it is
                // hidden.
                foreach (Guid folderId in appointment.ResourceIds)
                {
                    BLL.Folder folder = BLL.App.Instance.GetFolderById(folderId);
                    if (folder != null)
                    {
                        if (folder.Owner == null || folder.Owner.OID == actingUser.OID)
                            return true;
                    }
                }
                return false;
            }
            catch (Exception ex) { Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error); return false; }
        }

        private void toolTipController1_BeforeShow(object sender, ToolTipControllerShowEventArgs e)
        {
            try
            {
                ToolTipController ctl = sender as ToolTipController;
                // Only appointment views get the custom super tooltip; any other hovered object
                // keeps the default tip.
                AppointmentViewInfo vi = ctl.ActiveObject as AppointmentViewInfo;
                if (vi == null)
                    return;

                e.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
                e.SuperTip = new SuperToolTip();
                ctl.AutoPopDelay = 7000;

                ToolTipItem item1 = new ToolTipItem();
                // Visibility is decided once and reused for the title, description, location and
                // resource lines.
                bool showDetails = UserCanSeeDetails(vi.Appointment);
                if (showDetails)
                {
                    item1.Text = vi.Appointment.Subject;
                    item1.Text = item1.Text.Replace("[n]", string.Format("{0}", vi.Appointment.RecurrenceIndex));
                }
                else
                {
                    item1.Text = BLL.Resources.Strings.HIDDEN_BY_PRIVACY; ;
                    item1.Text = BLL.Resources.Strings.HIDDEN_BY_PRIVACY;
                }
                item1.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
                e.SuperTip.Items.Add(item1);

                ToolTipItem item2 = new ToolTipItem();
                // Appointments longer than a day show start and end dates; shorter ones show clock
                // times; both are followed by the duration.
                if (vi.Appointment.LongerThanADay)
                    item2.Text = String.Concat(vi.Appointment.Start.ToShortDateString(), " - ", vi.Appointment.End.ToShortDateString(), " (", vi.Appointment.Duration.ToString(), ")");
                else
                    item2.Text = String.Concat(vi.Appointment.Start.ToShortTimeString(), " - ", vi.Appointment.End.ToShortTimeString(), " (", vi.Appointment.Duration.ToString(), ")");

                item2.Image = Gartarel.Resources.Images.CLOCK_16;
                e.SuperTip.Items.Add(item2);

                // The reminder line shows the alert's time of day even for private appointments.
                if (vi.Appointment.HasReminder)
                {
                    ToolTipItem item5 = new ToolTipItem();
                    item5.Image = Gartarel.Resources.Images.clockadd_16;
                    item5.Text = Gartarel.Resources.Strings.APPO_REMINDER_AT + " " + vi.Appointment.Reminder.AlertTime.ToShortTimeString();
                    e.SuperTip.Items.Add(item5);
                }

                if (!String.IsNullOrEmpty(vi.Appointment.Description))
                {
                    ToolTipItem item3 = new DevExpress.Utils.ToolTipItem();
                    item3.Image = Gartarel.Resources.Images.ATTACH_16;
                    if (showDetails)
                        item3.Text = vi.Appointment.Description;
                    else
                        item3.Text = BLL.Resources.Strings.HIDDEN_BY_PRIVACY;
                    e.SuperTip.Items.Add(item3);
                }

                if (!String.IsNullOrEmpty(vi.Appointment.Location))
                {
                    ToolTipItem item4 = new DevExpress.Utils.ToolTipItem();
                    item4.Image = Gartarel.Resources.Images.BRIEFCASE_16;
                    if (showDetails)
                        item4.Text = vi.Appointment.Location;
                    else
                        item4.Text = BLL.Resources.Strings.HIDDEN_BY_PRIVACY;
                    e.SuperTip.Items.Add(item4);
                }

                // The list of resource folder names is added only when details are visible, with
                // one display name per resolved folder, each on its own line.
                if (showDetails)
                {
                    ToolTipItem item6 = new DevExpress.Utils.ToolTipItem();
                    item6.Image = Gartarel.Resources.Images.GROUP_16;
                    foreach (Guid folderId in vi.Appointment.ResourceIds)
                    {
                        BLL.Folder folder = BLL.App.Instance.GetFolderById(folderId);
                        if (folder != null)
                            item6.Text += folder.ResourceDisplayName + "\n";
                    }
                    e.SuperTip.Items.Add(item6);
                }
            }
            catch (Exception ex) { Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error); }
        }
        private void barButtonItem22_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The dialog works on the scheduler storage and is disposed once it closes.
            using (iCalendarExportView dlg = new iCalendarExportView(this.schedulerStorage1))
            {
                dlg.ShowDialog();
            }
        }


        private void rssTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Each tick starts a new thread for readRss, whose culture settings are copied from
            // the timer's thread so that formatting matches it.
            Thread RssThread = new System.Threading.Thread(new System.Threading.ThreadStart(readRss));
            RssThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            RssThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            RssThread.Start();
        }

    }
}
