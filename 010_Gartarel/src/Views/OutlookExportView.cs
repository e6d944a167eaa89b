/*
 * Exports appointments from a chosen source folder into a chosen Outlook calendar. On load, the
 * source combo is filled with the folders the user can read, and the destination combo with
 * Outlook calendar paths. The export button starts disabled, and the two selection handlers enable
 * it once both combos show something other than their prompt texts. Export first has mainView load
 * every appointment into the shared storage, then runs a scheduler export synchronizer. The
 * synchronizer's per-appointment event advances the progress bar and cancels appointments that are
 * missing, hidden from the user, outside the source folder, or deletions while the delete box is
 * unchecked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Exchange;
using BLL.Trace;
using DevExpress.XtraScheduler.Outlook;
using BLL;

namespace Gartarel.Views
{
    public partial class OutlookExportView : XtraForm
    {
        /// <summary>
        /// Storage shared with the main view; the export reads whatever mainView has loaded into
        /// it.
        /// </summary>
        DevExpress.XtraScheduler.SchedulerStorage storage;
        MainView mainView;

        public OutlookExportView(DevExpress.XtraScheduler.SchedulerStorage storage, MainView mainView)
        {
            this.mainView = mainView;
            this.storage = storage;

            InitializeComponent();
            // The selection handlers compare the combo texts against these same prompt strings to
            // tell whether a real choice has been made.
            this.comboBoxApptDest.Text = Gartarel.Resources.Strings.OUTLOOK_IMPORT_DESTINATION;
            this.comboBoxApptSource.Text = Gartarel.Resources.Strings.OUTLOOK_IMPORT_SOURCE;

            this.simpleButtonStartExport.Enabled = false;
        }


        protected string CalendarName
        {
            get
            {
                // Reads Text rather than SelectedItem, so the calendar name is the path string
                // shown in the destination combo.
                return this.comboBoxApptDest.Text;
            }
        }

        protected BLL.ApptFolder ApptSourceFolder
        {
            get
            {
                // Yields null when the selected item is not an ApptFolder.
                return this.comboBoxApptSource.SelectedItem as BLL.ApptFolder;
            }
        }

        private void simpleButtonStartExport_Click(object sender, EventArgs e)
        {
            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // Fills the storage before the synchronizer is created, so the source count and
                // the exported set cover all appointments.
                mainView.LoadAllApptsIntoStorage();


                // create an appointment export synchronizer for the current storage
                AppointmentExportSynchronizer synchronizer =  storage.CreateOutlookExportSynchronizer();

                // specify the name of the Calendar folder to display the exported appointments
                ((ISupportCalendarFolders)synchronizer).CalendarFolderName = this.CalendarName;

                // Custom appointment field in which the synchronizer keeps the Outlook entry id
                // that links each exported appointment to its Outlook item.
                synchronizer.ForeignIdFieldName = "LocalOutlookEntryId";

                // handle the AppointmentSynchronizing event
                synchronizer.AppointmentSynchronizing += synchronizer_AppointmentSynchronizing;
                Application.DoEvents();

                progressBarControl1.Position = 0;
                // Each synchronizing event adds one, so the bar reaches its end once every source
                // object has been processed.
                progressBarControl1.Properties.Maximum = synchronizer.SourceObjectCount;
                Application.DoEvents();

                // perform export for the current storage
                synchronizer.Synchronize();
            }
            catch (Exception ex)
            {
                // Errors are only traced; the user sees no message, and the finally block still
                // restores the cursor.
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                // restore the cursor
                Cursor.Current = oldCursor;
            }
        }

        private void OutlookExportView_Load(object sender, EventArgs e)
        {

            try
            {
                this.comboBoxApptSource.Properties.Items.Clear();
                foreach (ApptFolder af in App.Instance.GetApptFoldersWithReadRights())
                {
                    this.comboBoxApptSource.Properties.Items.Add(af);
                }

                this.comboBoxApptDest.Properties.Items.Clear();
                this.comboBoxApptDest.Properties.Items.AddRange(DevExpress.XtraScheduler.Outlook.OutlookExchangeHelper.GetOutlookCalendarPaths());

            }
            catch (Exception ex)
            {
                // Any failure, including one while reading folders, is logged with this message,
                // which can leave the combos partly filled.
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error, "Outlook export: Error while getting Outlook calender paths. Probably Outlook not installed.");
            }

        }

        void synchronizer_AppointmentSynchronizing(object sender, AppointmentSynchronizingEventArgs e)
        {
            try
            {
                // Advanced before any filtering, so skipped appointments still count towards the
                // maximum taken from SourceObjectCount.
                progressBarControl1.Position++;
                progressBarControl1.Update();

                // skip missing appointments and those whose details the user may not see
                if ((e.Appointment == null) || (!mainView.UserCanSeeDetails(e.Appointment)))
                {
                    e.Cancel = true;
                    return;
                }

                // Keeps only appointments whose resource ids include the source folder's OID; for
                // example, with folder OID 5 and resource ids [3], the appointment is cancelled.
                if (e.Appointment != null && !e.Appointment.ResourceIds.Contains(ApptSourceFolder.OID))
                {
                    e.Cancel = true; return;
                }


                // handle synchronization operations
                switch (e.Operation)
                {
                    // handle the deletion operation depending...
                    case SynchronizeOperation.Delete:
                        // Deletions in the calendar happen only when the user ticked the delete
                        // box.
                        if (!this.checkEditDelete.Checked)
                        {
                            e.Cancel = true;
                        }
                        break;

                    // handle the creation operation
                    case SynchronizeOperation.Create:
                        // Create and update operations go through unchanged, with Cancel left
                        // false.
                        break;

                    // handle the update operation
                    case SynchronizeOperation.Update:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Cancels only the appointment that failed, so the synchronization carries on with
                // the rest.
                e.Cancel = true;
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }


        private void simpleButtonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void comboBoxApptSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both handlers apply the same test, so the order in which the two combos are chosen
            // does not matter.
            if (this.comboBoxApptSource.Text != Gartarel.Resources.Strings.OUTLOOK_IMPORT_SOURCE &&
                this.comboBoxApptDest.Text != Gartarel.Resources.Strings.OUTLOOK_IMPORT_DESTINATION)
            {
                this.simpleButtonStartExport.Enabled = true;
            }
            else
            {
                this.simpleButtonStartExport.Enabled = false;
            }
        }

        private void comboBoxApptDest_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.comboBoxApptSource.Text != Gartarel.Resources.Strings.OUTLOOK_IMPORT_SOURCE &&
                this.comboBoxApptDest.Text != Gartarel.Resources.Strings.OUTLOOK_IMPORT_DESTINATION)
            {
                this.simpleButtonStartExport.Enabled = true;
            }
            else
            {
                this.simpleButtonStartExport.Enabled = false;
            }
        }




    }
}
