/*
 * Lets the user import Outlook calendar appointments and Outlook contacts, each from its own tab.
 * The appointment tab uses the scheduler storage's Outlook import synchronizer, whose per-item
 * event advances the first progress bar and assigns each item to the chosen folder. The contact
 * tab hands the chosen folders to a DataImport instance, whose status callback drives the second
 * progress bar. On load, each source combo is filled from Outlook, and each destination combo is
 * filled with application folders that have create and write rights. The SelectedIndexChanged
 * handlers keep each import button disabled until both of its combos hold something other than the
 * placeholder text set in the constructor.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using BLL;
using DevExpress.XtraScheduler.Outlook;
using DevExpress.XtraScheduler.Exchange;
using System.Collections.Generic;
using BLL.Trace;
using Gartarel.Resources;


namespace Gartarel.Views
{
    public partial class OutlookImportView : XtraForm
    {
        #region Properties
        /// <summary>
        /// Returns the combo's visible text, not its selected item, and this text is passed as the
        /// Outlook calendar folder name.
        /// </summary>
        protected string CalendarName
        {
            get { return comboBoxEditApptSource.Text; }
        }

        /// <summary>
        /// The `as` cast yields null when the selected item is not an ApptFolder, for example while
        /// the placeholder text is still showing.
        /// </summary>
        protected ApptFolder ApptDestinationFolder
        {
            get
            {
                ApptFolder folder = comboBoxEditApptDestination.SelectedItem as ApptFolder;

                return folder;
            }
        }

        protected ContactFolder ContactDestinationFolder
        {
            get
            {
                ContactFolder folder = comboBoxEditContactDest.SelectedItem as ContactFolder;

                return folder;
            }
        }

        protected OutlookFolder ContactSourceFolder
        {
            get
            {
                OutlookFolder fold = comboBoxEditContactSource.SelectedItem as OutlookFolder;

                return fold;
            }
        }
        #endregion

        public OutlookImportView(DevExpress.XtraScheduler.SchedulerStorage schedulerStorage, MainView mainView)
        {
            this.schedulerStorage = schedulerStorage;
            this.mainView = mainView;

            InitializeComponent();

            // Set after InitializeComponent so the placeholders replace the designer's resource
            // text. The SelectedIndexChanged handlers compare against these same strings to tell
            // whether a real choice has been made.
            comboBoxEditApptDestination.Text = Strings.OUTLOOK_IMPORT_DESTINATION;
            comboBoxEditApptSource.Text = Strings.OUTLOOK_IMPORT_SOURCE;
            comboBoxEditContactDest.Text = Strings.OUTLOOK_IMPORT_DESTINATION;
            comboBoxEditContactSource.Text = Strings.OUTLOOK_IMPORT_SOURCE;

            simpleButtonImportAppts.Enabled = false;
            simpleButtonImportContacts.Enabled = false;
        }

        private void OutlookImportView_Load(object sender, EventArgs e)
        {
            try
            {
                // Check if Outlook is installed
                if (!DataImport.CheckForInstalledOutlook())
                {
                    // A missing Outlook only shows a message and loading continues. If an Outlook
                    // query below throws, the catch writes a trace entry, and the combos after
                    // that point stay empty.
                    XtraMessageBox.Show(BLL.Resources.Strings.NO_OUTLOOK);
                }

                comboBoxEditApptSource.Properties.Items.Clear();
                comboBoxEditApptSource.Properties.Items.AddRange(OutlookExchangeHelper.GetOutlookCalendarPaths());

                comboBoxEditApptDestination.Properties.Items.Clear();
                // Items are stored as folder objects rather than names, so the destination
                // properties can cast SelectedItem back to ApptFolder or ContactFolder.
                foreach (ApptFolder folder in App.Instance.GetApptFoldersWithCreateAndWriteRights())
                {
                    comboBoxEditApptDestination.Properties.Items.Add(folder);
                }

                comboBoxEditContactSource.Properties.Items.Clear();
                comboBoxEditContactSource.Properties.Items.AddRange(DataImport.GetOutlookContactFolders());

                comboBoxEditContactDest.Properties.Items.Clear();
                foreach (ContactFolder folder in App.Instance.GetContactFoldersWithCreateAndWriteRight())
                {
                    comboBoxEditContactDest.Properties.Items.Add(folder);
                }

            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error,
                    "Outlook import: Error while getting Outlook calender paths. Probably Outlook not installed.");
            }
        }

        private void simpleButtonImportAppts_Click(object sender, EventArgs e)
        {
            // The cursor is saved before the try so the finally block restores it even when
            // synchronization throws.
            Cursor oldCursor = Cursor.Current;

            try
            {
                AppointmentImportSynchronizer synchronizer = schedulerStorage.CreateOutlookImportSynchronizer() as AppointmentImportSynchronizer;

                ((ISupportCalendarFolders)synchronizer).CalendarFolderName = CalendarName;
                // Names the appointment custom field that holds the Outlook entry id, which the
                // synchronizer uses to match items imported earlier.
                synchronizer.ForeignIdFieldName = "LocalOutlookEntryId";
                synchronizer.AppointmentSynchronizing += synchronizer_AppointmentSynchronizing;


                // Processes pending UI messages before the long synchronous call below blocks the
                // UI thread.
                Application.DoEvents();

                progressBarControl1.Position = 0;
                // The maximum is the Outlook item count. For example, with 40 source items, each
                // synchronizing event moves the bar by 1 of 40.
                progressBarControl1.Properties.Maximum = synchronizer.SourceObjectCount;

                Cursor.Current = Cursors.WaitCursor;

                // Runs on the UI thread and raises AppointmentSynchronizing once per source item
                // before returning.
                synchronizer.Synchronize();

            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        void synchronizer_AppointmentSynchronizing(object sender, AppointmentSynchronizingEventArgs e)
        {
            OutlookAppointmentSynchronizingEventArgs ea = e as OutlookAppointmentSynchronizingEventArgs;

            progressBarControl1.Position++;
            // Forces a repaint, because the UI thread stays busy inside Synchronize and would not
            // otherwise redraw the bar.
            progressBarControl1.Update();

            switch (e.Operation)
            {
                // Create and Replace both add the destination folder's OID to the appointment's
                // resource ids, which places the appointment in that folder.
                case SynchronizeOperation.Create:

                    e.Appointment.ResourceIds.Add(ApptDestinationFolder.OID);
                    break;

                case SynchronizeOperation.Replace:
                    e.Appointment.ResourceIds.Add(ApptDestinationFolder.OID);
                    break;

                case SynchronizeOperation.Delete:

                    // When the checkbox is ticked, the local appointment is deleted explicitly.
                    // Otherwise the delete operation is cancelled and the appointment stays.
                    if (checkEditDelete.Checked)
                    {
                        e.Appointment.Delete();
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Configures a new DataImport for the given folders and calls LoadFromOutlook within this
        /// same call. Every exception is caught and traced, so callers never see a failure.
        /// </summary>
        public void StartImportThread(DataImport.ImportDataTypes importType, OutlookFolder sourceFolder, Folder destinationFolder,
          bool importTasks, bool importNotices, bool importContacts)
        {
            try
            {

                DataImport.ImportDataTypes _importType = importType;
                OutlookFolder _sourceFolder = sourceFolder;
                Folder _destinationFolder = destinationFolder;

                // Ensure destinationFolder is loaded
                App.Instance.EnsureContactFolderLoaded(destinationFolder.OID);

                dataImport = new DataImport();
                // The status callback is attached before loading, so every progress report from
                // LoadFromOutlook reaches the form.
                dataImport.statusUpdateDelegate += new DataImport.StatusUpdateDelegate(dataImport_statusUpdateDelegate);

                dataImport.importType = _importType;
                dataImport.sourceFolder = _sourceFolder;
                dataImport.destinationFolder = _destinationFolder;

                if (dataImport.importType == DataImport.ImportDataTypes.Outlook)
                {
                    // Appointments are always excluded, because they are handled by the
                    // synchronizer on the other tab.
                    dataImport.importAppos = false;
                    dataImport.importTodos = importTasks;
                    dataImport.importNotices = importNotices;
                    dataImport.importContacts = importContacts;
                    dataImport.LoadFromOutlook();
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error,
                    "Error while importing data.");
            }
        }

        /// <summary>
        /// Receives DataImport progress. If it is called off the UI thread, it re-invokes itself
        /// through Invoke, which blocks until the UI thread runs it, and then returns, so the
        /// progress bar is only touched on the UI thread.
        /// </summary>
        void dataImport_statusUpdateDelegate(DataImport.ImportStates newState, int percentage)
        {
            if (this.InvokeRequired)
            {
                DataImport.StatusUpdateDelegate updateDelegate = new DataImport.StatusUpdateDelegate(dataImport_statusUpdateDelegate);
                this.Invoke(updateDelegate, new object[] { newState, percentage });
                return;
            }

            // The percentage is written straight to Position, so a report of 50 puts the bar at 50
            // of its maximum.
            progressBarControl2.Position = percentage;
        }

        private void simpleButtonImportContacts_Click(object sender, EventArgs e)
        {
            Cursor oldCursor = Cursor.Current;

            // No try/finally is needed here, because StartImportThread swallows its own exceptions
            // and the cursor restore below is always reached.
            Cursor.Current = Cursors.WaitCursor;

            // The three flags request contacts only, with no tasks or notices.
            StartImportThread(DataImport.ImportDataTypes.Outlook,
                this.ContactSourceFolder, this.ContactDestinationFolder, false, false, true);

            Cursor.Current = oldCursor;

        }

        #region Internal data
        /// <summary>
        /// Provides the Outlook import synchronizer that is created on each appointment import.
        /// </summary>
        private DevExpress.XtraScheduler.SchedulerStorage schedulerStorage;
        private MainView mainView;
        /// <summary>
        /// Replaced by a new instance on every contact import, and each instance gets its own
        /// status handler.
        /// </summary>
        private DataImport dataImport = null;
        #endregion

        private void simpleButtonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void comboBoxEditApptSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The same test appears in the destination handler, so the button is enabled only once
            // both combos hold real choices, whichever combo is picked last.
            if (comboBoxEditApptSource.Text != Strings.OUTLOOK_IMPORT_SOURCE && comboBoxEditApptDestination.Text != Strings.OUTLOOK_IMPORT_DESTINATION)
            {
                simpleButtonImportAppts.Enabled = true;
            }
            else
            {
                simpleButtonImportAppts.Enabled = false;
            }

        }

        private void comboBoxEditApptDestination_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxEditApptSource.Text != Strings.OUTLOOK_IMPORT_SOURCE && comboBoxEditApptDestination.Text != Strings.OUTLOOK_IMPORT_DESTINATION)
            {
                simpleButtonImportAppts.Enabled = true;
            }
            else
            {
                simpleButtonImportAppts.Enabled = false;
            }
        }

        private void comboBoxEditContactDest_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same rule as the appointment tab: both contact combos must differ from their
            // placeholders before import is allowed.
            if (comboBoxEditContactSource.Text != Strings.OUTLOOK_IMPORT_SOURCE && comboBoxEditContactDest.Text != Strings.OUTLOOK_IMPORT_DESTINATION)
            {
                simpleButtonImportContacts.Enabled = true;
            }
            else
            {
                simpleButtonImportContacts.Enabled = false;
            }
        }

        private void comboBoxEditContactSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxEditContactSource.Text != Strings.OUTLOOK_IMPORT_SOURCE && comboBoxEditContactDest.Text != Strings.OUTLOOK_IMPORT_DESTINATION)
            {
                simpleButtonImportContacts.Enabled = true;
            }
            else
            {
                simpleButtonImportContacts.Enabled = false;
            }
        }

    }
}
