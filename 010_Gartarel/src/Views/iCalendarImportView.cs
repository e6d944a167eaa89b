/*
 * Imports an iCalendar (.ics) file into the scheduler storage it is given, assigning every
 * imported appointment to a folder the user picks. On load, the combo is filled with folders the
 * user may create in and write to. Editing the path or changing the combo calls
 * SetImportButtonEnabled, which gates the Import button. Import locks the form, shows the marquee
 * bar, copies the path and folder into fields, and starts the background worker. The worker opens
 * the file and runs the import on the UI thread. Completion either reports the error and unlocks
 * the form, or reports success and closes it.
 */
using BLL;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Exchange;
using DevExpress.XtraScheduler.iCalendar;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace Gartarel.Views {
    public partial class iCalendarImportView : XtraForm {

        SchedulerStorage schedulerStorage;
        MainView mainView;
        /// <summary>
        /// The path and folder are read from the controls on the UI thread before the worker
        /// starts, so DoWork and the importing handler use these fields instead of the controls.
        /// </summary>
        string importFilePath;
        ApptFolder importFolder;

        public iCalendarImportView(SchedulerStorage schedulerStorage, MainView mainView) {
            this.schedulerStorage = schedulerStorage;
            this.mainView = mainView;
            InitializeComponent();
        }

        /// <summary>
        /// Setting Text raises TextChanged, but the combo has no selection yet, so Import stays
        /// disabled until a folder is chosen.
        /// </summary>
        public iCalendarImportView(string importFile, SchedulerStorage schedulerStorage, MainView mainView) {
            this.schedulerStorage = schedulerStorage;
            this.mainView = mainView;
            InitializeComponent();
            textEditICalFile.Text = importFile;
        }

        private void iCalendarImportView_Load(object sender, EventArgs e) {
            comboBoxEdit1.Properties.Items.Clear();
            // The combo holds the ApptFolder objects themselves, so SelectedItem can be cast back
            // to ApptFolder on import.
            foreach (ApptFolder folder in App.Instance.GetApptFoldersWithCreateAndWriteRights()) {
                comboBoxEdit1.Properties.Items.Add(folder);
            }
        }

        private void simpleButtonOpenFile_Click(object sender, EventArgs e) {
            // A new dialog replaces the designer's instance on each click, and its only filter is
            // for .ics files.
            openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "iCalendar files (*.ics)|*.ics";
            openFileDialog1.FilterIndex = 1;

            //Display open dialog
            if (openFileDialog1.ShowDialog() == DialogResult.OK) {
                //Set edit box to selected file
                textEditICalFile.Text = openFileDialog1.FileName;
            }
        }

        /// <summary>
        /// Restores the idle layout. It runs after a failed import, before closing, and on every
        /// path or folder change.
        /// </summary>
        private void SetImportButtonEnabled() {
            progressBar1.Visible = false;
            progressBar1.Enabled = false;
            simpleButtonClose.Visible = true;
            simpleButtonImport.Visible = true;
            simpleButtonOpenFile.Enabled = true;
            comboBoxEdit1.Enabled = true;
            textEditICalFile.Enabled = true;

            // Import is enabled only when the path box is non-empty and a folder is selected in
            // the combo.
            if (!String.IsNullOrEmpty(textEditICalFile.Text) && comboBoxEdit1.SelectedItem != null) {
                simpleButtonImport.Enabled = true;
            } else {
                simpleButtonImport.Enabled = false;
            }
        }

        private void simpleButtonImport_Click(object sender, EventArgs e) {
            try {
                progressBar1.Visible = true;
                progressBar1.Enabled = true;
                simpleButtonClose.Visible = false;
                simpleButtonImport.Visible = false;
                simpleButtonImport.Enabled = false;
                simpleButtonOpenFile.Enabled = false;
                comboBoxEdit1.Enabled = false;
                textEditICalFile.Enabled = false;
                // Lets the progress bar and hidden buttons repaint before the worker starts.
                Application.DoEvents();
                importFilePath = textEditICalFile.Text;
                importFolder = (ApptFolder)comboBoxEdit1.SelectedItem;
                // RunWorkerAsync returns at once, and exceptions thrown by the import reach
                // RunWorkerCompleted as e.Error.
                backgroundWorker1.RunWorkerAsync();
                
            } catch (iCalendarInvalidFileFormatException) {
                XtraMessageBox.Show(String.Format("The file \"{0}\" is not a valid Internet Calendar file", Path.GetFileName(openFileDialog1.FileName)), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            } catch (iCalendarEventImportException ex) {
                // Builds one line per event the importer rejected, showing its summary, its start
                // date in long form and its time of day.
                int Count = ex.Events.Count;
                String Text = string.Empty;
                for (int i = 0; i < Count; i++)
                    Text += string.Format("Cannot import event '{0}' started on {1:D} at {2}\n", ex.Events[i].Summary.Value, ex.Events[i].Start.Value.Date, ex.Events[i].Start.Value.TimeOfDay);
                XtraMessageBox.Show(Text, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void simpleButtonClose_Click(object sender, EventArgs e) {
            Close();
        }

        private void comboBoxEdit1_SelectedIndexChanged(object sender, EventArgs e) {
            SetImportButtonEnabled();
        }

        private void textEditICalFile_TextChanged(object sender, EventArgs e) {
            SetImportButtonEnabled();
        }
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e) {
            // FileShare.ReadWrite lets the file be read while another process has it open for
            // writing. Invoke blocks until Import finishes, so the stream stays open for the whole
            // import.
            using (Stream fs = File.Open(importFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
                iCalendarImporter iCalImporter = new iCalendarImporter(schedulerStorage);
                iCalImporter.AppointmentImporting += new AppointmentImportingEventHandler(importer_AppointmentImporting);
                iCalImporter.AppointmentImported += new AppointmentImportedEventHandler(importer_AppointmentImported);
                // The storage belongs to the main window's scheduler, so the appointments are
                // added on the UI thread.
                this.Invoke((MethodInvoker)delegate { iCalImporter.Import(fs); });
            }
        }

        void importer_AppointmentImported(object sender, AppointmentImportedEventArgs e) {
        }

        void importer_AppointmentImporting(object sender, AppointmentImportingEventArgs e) {
            // Each appointment's resource is set to the chosen folder's OID, and its IsPrivate
            // custom field is set to false.
            e.Appointment.ResourceId = importFolder.OID;
            e.Appointment.CustomFields["IsPrivate"] = false;
        }

        /// <summary>
        /// Controls are reset before the form closes.
        /// </summary>
        private void AfterImportActions() {
            SetImportButtonEnabled();
            Close();
        }
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e) {
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            // On failure the form stays open with its controls unlocked, so the user can change
            // the file or folder and retry.
            if (e.Error != null) {
                XtraMessageBox.Show(e.Error.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                SetImportButtonEnabled();
                return;
            }
            XtraMessageBox.Show("Your appointments have successfully been imported.");
            AfterImportActions();
        }
    
    }
}
