/*
 * Handles the tray icon and several pages of the main form: backup settings, license key entry,
 * the sync log, restoring a database from a backup, and importing another database into the server
 * database. Tab changes drive the loading: xtraTabControl1_SelectedPageChanging offers to save
 * edited backup settings before the Settings page is left, and xtraTabControl1_SelectedPageChanged
 * reloads the data of whichever page is entered. The Enabled state of the backup Update button
 * serves as the unsaved-changes flag. Restore and import read form fields set earlier: the session
 * loaded by LoadBackupRestore or by focusing a backup row, newDirectory where the restored session
 * file is written, and two flags that gate the import.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Principal;
using System.Windows.Forms;


using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Ionic.Zip;
using System.IO;
using System.Data;
using DevExpress.XtraGrid;
using BLL.Trace;
using ServerAdmin.IPC;

namespace ServerAdmin
{
    public partial class MainView : DevExpress.XtraEditors.XtraForm
    {
        #region Tray

        /// <summary>
        /// Only left clicks toggle the window; other buttons do nothing. Any exception is traced so
        /// it does not escape the event handler.
        /// </summary>
        private void notifyIcon1_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    CheckToggleWindow();
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }
        #endregion

        #region Settings

        #region Backup
        /// <summary>
        /// Enables the four backup inputs only while backups are on. The settings count as changed
        /// either way, so turning backups off still has to be saved with Update.
        /// </summary>
        private void checkEditBackup_CheckedChanged(object sender, EventArgs e)
        {
            textEditBackupDir.Enabled = checkEditBackup.Checked;
            simpleButtonBackupDir.Enabled = checkEditBackup.Checked;
            spinEditBackupGens.Enabled = checkEditBackup.Checked;
            spinEditBackupInterval.Enabled = checkEditBackup.Checked;
            // Set to true rather than to Checked, because this button's Enabled state is the
            // unsaved-changes flag that the tab-changing handler reads.
            simpleButtonBackupUpdate.Enabled = true;
        }

        /// <summary>
        /// Lets the user pick the backup folder and stores it as a path that does not depend on the
        /// user's drive mappings: a mapped drive letter is swapped for its remote share name.
        /// </summary>
        private void simpleButtonBackupDir_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog fDialog = new FolderBrowserDialog();
                // Opens the dialog at the folder currently entered.
                fDialog.SelectedPath = textEditBackupDir.Text;

                if (fDialog.ShowDialog() == DialogResult.OK)
                {
                    // A colon marks a drive-letter path; UNC paths such as \\server\share have
                    // none and are taken as they are.
                    if (fDialog.SelectedPath.Contains(":"))
                    {
                        // Map network drive if user selected network path
                        string drive = Path.GetPathRoot(fDialog.SelectedPath);
                        // Example: for Z:\Backups\Daily the root is Z:\ and subpath is
                        // Backups\Daily.
                        string subpath = fDialog.SelectedPath.Substring(drive.Length);

                        // A backslash is appended to each key before comparing, so a key of Z:
                        // matches the root Z:\.
                        foreach (KeyValuePair<string, BLL.Utilities.Win32Tools.NetResource> pair in BLL.Utilities.Win32Tools.WNetResource())
                        {
                            if (pair.Key + "\\" == drive)
                            {
                                // With Z: mapped to \\srv\share the root becomes \\srv\share\, so
                                // the stored path is \\srv\share\Backups\Daily. A local drive
                                // finds no match and keeps its letter.
                                drive = pair.Value.lpRemoteName + "\\";
                                break;
                            }
                        }

                        textEditBackupDir.Text = Path.Combine(drive, subpath);
                    }
                    else //UNC path, no mapping needed
                    {
                        textEditBackupDir.Text = fDialog.SelectedPath;
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Runs before the switch. Leaving Settings with Update enabled means the backup settings
        /// were edited but not saved; Yes saves them through the button's own handler, which does
        /// not read its null arguments. No drops the edits, as the page reloads the config on the
        /// next visit.
        /// </summary>
        private void xtraTabControl1_SelectedPageChanging(object sender, TabPageChangingEventArgs e)
        {
            try
            {
                if (e.PrevPage == xtraTabPageSettings && simpleButtonBackupUpdate.Enabled)
                {
                    if (DevExpress.XtraEditors.XtraMessageBox.Show(Strings.SAVE_SERVER_SETTINGS, "Gartarel", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        simpleButtonBackupUpdate_Click(null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Reloads the data of the page just shown, so each visit reads fresh values rather than
        /// relying on what was read at startup.
        /// </summary>
        private void xtraTabControl1_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            try
            {
                if (e.Page == xtraTabPageSettings)
                {
                    // Switches DataDir to the common-user location before it is read below, so the
                    // settings folder and config come from there.
                    BLL.App.DataDirMode = BLL.App.DataDirModes.CommonUser;

                    string serverSettingsPath = Path.Combine(BLL.App.DataDir, "Server settings");
                    // Creates the folder on first use so that Load here and Save in the Update
                    // handler use an existing directory.
                    if (!Directory.Exists(serverSettingsPath))
                        Directory.CreateDirectory(serverSettingsPath);

                    config = BLL.Config.ServerConfig.Load(Path.Combine(serverSettingsPath, "serverConfig"));

                    // Filling the editors can fire their change handlers, which enable Update; the
                    // button is disabled only after all values are set, so a freshly loaded page
                    // counts as unchanged.
                    checkEditBackup.Checked = config.DoBackups;
                    textEditBackupDir.Text = config.BackupDir;
                    spinEditBackupGens.Value = config.BackupGenerations;
                    spinEditBackupInterval.Value = config.BackupInterval;
                    simpleButtonBackupUpdate.Enabled = false;

                    // Refreshes the server status and each connector panel by calling the refresh
                    // button handlers directly.
                    simpleButtonServerRefresh_Click(null, null);
                    simpleButtonRefreshiPhone_Click(null, null);
                    simpleButtonGoogleRefresh_Click(null, null);
                    simpleButtonRefreshBBPhone_Click(null, null);
                    simpleButtonRefreshiGartarel3_Click(null, null);
                    
                }

                else if (e.Page == xtraTabPageSync)
                {
                    // The Sync page shows the same status panels, so it runs the same refreshes.
                    simpleButtonServerRefresh_Click(null, null);
                    simpleButtonRefreshiPhone_Click(null, null);
                    simpleButtonGoogleRefresh_Click(null, null);
                    simpleButtonRefreshBBPhone_Click(null, null);
                    simpleButtonRefreshiGartarel3_Click(null, null);
                }

                else if (e.Page == xtraTabPageLogging) // update log
                {
                    // Reads the logging switch first, then the log rows.
                    UpdateServerLoggingCheckbox();
                    LoadLogTable();
                }
                else if (e.Page == xtraTabPageBackupRestore)
                {
                    LoadBackupRestore();
                }
                else if (e.Page == xtraTabPageIntegrate)
                {
                    LoadIntegrate();
                }
                else if ((e.Page == tabUndelete) && (dateEditUndelStart.DateTime == DateTime.MinValue))
                {
                    // Runs only while the start date still holds DateTime.MinValue, so the range
                    // defaults to today on the first visit and later visits keep whatever range
                    // the user chose.
                    dateEditUndelStart.DateTime = DateTime.Today;
                    dateEditUndelEnd.DateTime = DateTime.Today;
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Copies the editor values into the config loaded by the Settings page, saves it to the
        /// same serverConfig path it was loaded from, and sends a SettingsChanged message to the
        /// local server. config must already have been loaded; this method does not load it.
        /// </summary>
        private void simpleButtonBackupUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                config.DoBackups = checkEditBackup.Checked;
                config.BackupDir = textEditBackupDir.Text;
                // The spin editors hold decimals; the casts drop any fraction.
                config.BackupGenerations = (int)spinEditBackupGens.Value;
                config.BackupInterval = (int)spinEditBackupInterval.Value;

                string serverSettingsPath = Path.Combine(BLL.App.DataDir, "Server settings");
                if (!Directory.Exists(serverSettingsPath))
                    Directory.CreateDirectory(serverSettingsPath);
                config.Save(Path.Combine(serverSettingsPath, "serverConfig"));

                // Update backup settings in server
                Client.SendMessage(BLL.Shared.MessageTypes.SettingsChanged, "localhost");
                // Disabled only after the save and the message succeed; if either throws, the
                // button stays enabled and the edits still count as unsaved.
                simpleButtonBackupUpdate.Enabled = false;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        private void textEditBackupDir_EditValueChanged(object sender, EventArgs e)
        {
            // Each of these three editors marks the backup settings as changed.
            simpleButtonBackupUpdate.Enabled = true;
        }

        private void spinEditBackupInterval_EditValueChanged(object sender, EventArgs e)
        {
            simpleButtonBackupUpdate.Enabled = true;
        }

        private void spinEditBackupGens_EditValueChanged(object sender, EventArgs e)
        {
            simpleButtonBackupUpdate.Enabled = true;
        }
        #endregion
        #endregion

        #region License
        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Asks for a license key and writes it to key.txt beside the executable. If the file
        /// already exists, the user must first confirm replacing it. A cancelled or empty entry
        /// leaves the file alone, but the license info is reloaded and shown whenever the dialog
        /// closes without error.
        /// </summary>
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            try
            {
                string licenseFile = Path.Combine(Application.StartupPath, "key.txt");

                // The && short-circuits, so the confirmation is shown only when a key file exists;
                // declining it returns before the key dialog opens.
                if ((System.IO.File.Exists(licenseFile)) && (MessageBox.Show(Strings.KEY_FILE_PRESENT_MSG, Strings.KEY_FILE_PRESENT_HEAD, MessageBoxButtons.YesNo) != DialogResult.Yes))
                {
                    return;
                }
                try
                {
                    KeyForm dialog = new KeyForm();
                    if ((dialog.ShowDialog() == DialogResult.OK) && (dialog.textEdit1.Text != null) && (dialog.textEdit1.Text != ""))
                    {
                        // Deleting before AppendAllText makes the append create a fresh file that
                        // holds only the new key instead of adding it to the old text.
                        if (System.IO.File.Exists(licenseFile))
                        {
                            System.IO.File.Delete(licenseFile);
                        }
                        System.IO.File.AppendAllText(licenseFile, dialog.textEdit1.Text);
                    }
                    BLL.Management.Info.Instance.reload_info();
                    UpdateLicenseInfo();
                }
                catch (Exception eee)
                {
                    // Key-handling errors are shown to the user; the outer catch only traces
                    // failures outside this block.
                    MessageBox.Show(Strings.KEY_ERROR_MSG + " " + eee.Message, Strings.KEY_ERROR_HEAD);
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
            }
        }
        #endregion
        

        #region Logging
        /// <summary>
        /// Checks to see if the current user is a member of the local administrators group.
        /// </summary>
        /// <returns>
        /// <see langword="true" /> if the current user is a member of the local 
        /// administrators group; otherwise, <see langword="false" />.
        /// </returns>
        public static bool is_admin()
        {
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// Reads the log table, renames item types for display and binds the result to the grid. If
        /// reading fails, the error is traced and the grid keeps its previous data source.
        /// </summary>
        private void LoadLogTable()
        {
            DAL.DataLayer dataLayer = BLL.App.Instance.DataLayer;
            try
            {
                logTable = dataLayer.GetLogtable();
                // Must run before binding, since it rewrites the rows the grid will show.
                ConvertBLLStrings();
                gridControlLogTable.DataSource = logTable;
                gridControlLogTable.Refresh();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("Error loading logtable. \r\n" + ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Replaces the four known FOLDERTYPE class names with short labels, e.g.
        /// BLL.FolderApptItem becomes Appointment. Any other value stays as it is, including
        /// DBNull, whose ToString gives an empty string.
        /// </summary>
        private void ConvertBLLStrings()
        {
            foreach (DataRow row in logTable.Rows)
            {
                if (row["FOLDERTYPE"].ToString() == "BLL.FolderApptItem")
                    row["FOLDERTYPE"] = "Appointment";
                if (row["FOLDERTYPE"].ToString() == "BLL.FolderContactItem")
                    row["FOLDERTYPE"] = "Contact";
                if (row["FOLDERTYPE"].ToString() == "BLL.FolderTaskItem")
                    row["FOLDERTYPE"] = "Task";
                if (row["FOLDERTYPE"].ToString() == "BLL.FolderNoteItem")
                    row["FOLDERTYPE"] = "Note";
            }
        }

        /// <summary>
        /// Deletes the log rows after a warning prompt, then reloads the grid from the database.
        /// Answering No changes nothing.
        /// </summary>
        private void simpleButtonClearLog_Click(object sender, EventArgs e)
        {

            DAL.DataLayer dataLayer = BLL.App.Instance.DataLayer;
            if (MessageBox.Show(Strings.MSG_DELETE_LOG, Strings.MSG_CAPTION_WARIN, MessageBoxButtons.YesNo,
                                         MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                try
                {
                    dataLayer.DeleteLogtable();
                    LoadLogTable();
                }
                catch (Exception ex)
                {
                    Tracer.Instance.WriteLine("Error deleting logtable. \r\n" + ex.ToString(), Tracer.MessageTypes.Error);
                }
            }
        }


        /// <summary>
        /// Switches server logging when the user toggles the box. The flag check skips the call
        /// while UpdateServerLoggingCheckbox is setting the box, so reading the state back does not
        /// write it again.
        /// </summary>
        private void checkEditLogging_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bSelfUpdateServerLogging)
                return;

            DAL.FirebirdServerDataLayer dataLayer = BLL.App.Instance.DataLayer as DAL.FirebirdServerDataLayer;
            
            try
            {
                dataLayer.SwitchLogging(checkEditLogging.Checked);
                // Reads the state back so the box shows what the data layer reports, not only what
                // was clicked.
                UpdateServerLoggingCheckbox();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("Error change logging on/off. \r\n" + ex.ToString(), Tracer.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Sets the checkbox from the logging state the data layer reports. The flag is raised
        /// around the assignment so the CheckedChanged handler ignores it, and finally clears it
        /// even when the read throws; otherwise every later click would be ignored.
        /// </summary>
        private void UpdateServerLoggingCheckbox()
        {
            DAL.FirebirdServerDataLayer dataLayer = BLL.App.Instance.DataLayer as DAL.FirebirdServerDataLayer;

            try
            {
                m_bSelfUpdateServerLogging = true;

                checkEditLogging.Checked = dataLayer.GetLogIsLoggingEnabled();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("Error change logging on/off. \r\n" + ex.ToString(), Tracer.MessageTypes.Error);
            }
            finally
            {
                m_bSelfUpdateServerLogging = false;
            }
        }

        private void simpleButtonRefresh_Click(object sender, EventArgs e)
        {
            LoadLogTable();
        }

        #endregion

        #region BackupRestore


        /// <summary>
        /// The file in the focused grid row, or null when no row is focused. Negative handles, such
        /// as for group rows, are not data rows and also give null.
        /// </summary>
        System.IO.FileInfo FocusedBackup
        {
            get
            {
                if (gridView2.FocusedRowHandle >= 0) return gridView2.GetRow(gridView2.FocusedRowHandle) as System.IO.FileInfo;
                return null;
            }
        }

        /// <summary>
        /// Prepares the restore page: lists backups from the folder set in the server config and
        /// proposes the database named in the server's session file as the restore target.
        /// newDirectory starts as the data directory, which is where the restored session is
        /// written unless another target is chosen.
        /// </summary>
        private void LoadBackupRestore()
        {
            //check ob's im backup verzeichnis was gibt
            sconfig = BLL.Config.ServerConfig.Load(System.IO.Path.Combine(configPath, "serverConfig"));
            textEditBackupFolder.Text = sconfig.BackupDir;
            folderBrowserDialogBackup.SelectedPath = textEditBackupFolder.Text;


            session = BLL.Config.LoginSession.ReadSessionFromFile(System.IO.Path.Combine(BLL.App.DataDir, "session"));
            textEditDestinationDatabase.Text = session.DbName;
            saveFileDialogDestinationBackup.InitialDirectory = BLL.App.DataDir;
            saveFileDialogDestinationBackup.FileName = textEditDestinationDatabase.Text;
            newDirectory = BLL.App.DataDir;
            ListBackups();

        }

        /// <summary>
        /// Rebuilds backupFiles from the backup folder and its direct child folders only; deeper
        /// folders are not searched. If the folder does not exist, the list is left cleared and the
        /// method returns early.
        /// </summary>
        private void ListBackups()
        {
            try
            {
                // Cleared first so repeated calls do not list files twice.
                backupFiles.Clear();

                if (!System.IO.Directory.Exists(textEditBackupFolder.Text)) return;
                string[] directoryPaths;

                    // Child folders are read up front, but their files are added after the
                    // top-level ones. Example: a folder holding a.fbk, b.fdb and sub\c.fbk lists
                    // a.fbk, b.fdb, c.fbk, with .fbk files before .fdb files at each level.
                    directoryPaths = System.IO.Directory.GetDirectories(textEditBackupFolder.Text);


                foreach (string file in System.IO.Directory.GetFiles(textEditBackupFolder.Text, "*.fbk"))
                {
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(file);
                    backupFiles.Add(fileInfo);
                }
                foreach (string file in System.IO.Directory.GetFiles(textEditBackupFolder.Text, "*.fdb"))
                {
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(file);
                    backupFiles.Add(fileInfo);
                }
                foreach (string subDirectoryPath in directoryPaths)
                {
                    foreach (String file in System.IO.Directory.GetFiles(subDirectoryPath, "*.fbk"))
                    {
                        System.IO.FileInfo fileInfo = new System.IO.FileInfo(file);
                        backupFiles.Add(fileInfo);
                    }
                    foreach (String file in System.IO.Directory.GetFiles(subDirectoryPath, "*.fdb"))
                    {
                        System.IO.FileInfo fileInfo = new System.IO.FileInfo(file);
                        backupFiles.Add(fileInfo);
                    }
                }

                gridControlRestoreBackup.DataSource = backupFiles;


            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Keeps the Restore button and the info label in step with the focused row. Focusing a
        /// backup also reads the session file in that backup's folder and proposes its database as
        /// the target, replacing the session loaded before.
        /// </summary>
        private void gridView2_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            simpleButtonRestore.Enabled = FocusedBackup != null;

            if (FocusedBackup != null)
            {
                labelControlInfo.Text = FocusedBackup.LastWriteTime.ToString();
                //lade die session der selektierten backup datenbank
                session = BLL.Config.LoginSession.ReadSessionFromFile(System.IO.Path.Combine(FocusedBackup.DirectoryName, "session"));
                textEditDestinationDatabase.Text = session.DbName;
                
            }
            else labelControlInfo.Text = Strings.PLEASE_SELECT;


        }

        /// <summary>
        /// After a new backup folder is chosen, points the target dialog at it and relists the
        /// backups. newDirectory is taken from the folder of the current target, so the session
        /// file later lands beside the target database.
        /// </summary>
        private void simpleButtonBrowse_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialogBackup.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    textEditBackupFolder.Text = folderBrowserDialogBackup.SelectedPath;
                    saveFileDialogDestinationBackup.InitialDirectory = textEditBackupFolder.Text;
                    saveFileDialogDestinationBackup.FileName = textEditDestinationDatabase.Text;
                    newDirectory = System.IO.Path.GetDirectoryName(textEditDestinationDatabase.Text);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
                // Runs even if updating the dialogs threw, so the list always matches the chosen
                // folder.
                ListBackups();
            }
        }


        /// <summary>
        /// A new target updates the shown path and the session's DbName, and moves newDirectory to
        /// the target's folder; e.g. D:\Data\main.fdb gives D:\Data. Cancelling keeps all three.
        /// </summary>
        private void simpleButtonChange_Click(object sender, EventArgs e)
        {
            if (saveFileDialogDestinationBackup.ShowDialog() == DialogResult.OK)
            {
                textEditDestinationDatabase.Text = saveFileDialogDestinationBackup.FileName;
                session.DbName = saveFileDialogDestinationBackup.FileName;
                System.IO.FileInfo fileIn = new System.IO.FileInfo(saveFileDialogDestinationBackup.FileName);
                newDirectory = fileIn.DirectoryName;
            }
        }


        System.Data.DataTable dataTable;

        /// <summary>
        /// Restores the focused backup over the target database. Both file kinds go in the same
        /// order: refuse if source and target match, require the client closed and the service
        /// stopped, show a summary where the user picks options, replace the target file, register
        /// users, optionally change the GUID and convert to server mode, write the session,
        /// optionally update anchors, then restart the service.
        /// </summary>
        private void simpleButtonRestore_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // Full paths are compared because the delete step below would otherwise remove the
                // source before it is copied onto itself.
                if (FocusedBackup.FullName == textEditDestinationDatabase.Text)
                {
                    MessageBox.Show(Strings.SOURCE_TARGET_ID);
                    return;
                }

                //fbk.. restore

                if (FocusedBackup.Extension == ".fbk")
                {
                    Exception exception = null;

                    // Restore needs the database unused: it stops if the client program is running
                    // or the service cannot be stopped, and on these early returns the service is
                    // not restarted.
                    if (BLL.Utilities.Install.GartarelProgramRunning(ref exception))
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show(Strings.CLOSE_BEFORE_RESTORE);
                        return;
                    }

                    if (!BLL.Utilities.Install.StopAlvaNix(ref exception))
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show(Strings.CLOSE_SERVICE_BEFORE_RESTORE);
                        return;
                    }

                    // The summary shown in the dialog lists source, target and user, then the
                    // details read from the database.
                    string informationstring = "";
                    informationstring += Strings.SOURCE + FocusedBackup.FullName + "\r\n\r\n";
                    informationstring += Strings.DEST + textEditDestinationDatabase.Text + "\r\n\r\n";
                    informationstring += Strings.USER + session.DbUserLogin + "\r\n";

                    // The .fbk is first restored into a fixed temporary .fdb; the details come
                    // from that copy, and the copy below reads the same file.
                    layer.RestoreUserDatabase(FocusedBackup.FullName, System.IO.Path.GetTempPath() + "pimerotmp.fdb");
                    informationstring += GetDatabaseInfos(System.IO.Path.GetTempPath() + "pimerotmp.fdb");

                    informationstring += "\r\n\r\n" + Strings.OVERWRITTEN + "\r\n";

                   //string preferences to show in dialog
                    bool[] preferences = new bool[] { true, false, false };

                    // Options, in order: update anchors (on by default), change the database GUID,
                    // convert stand-alone to server. ShowInfoDialog receives the array itself, so
                    // the choices it stores there, like the password passed by ref, are read after
                    // it returns.
                    string password = "";

                    // Cancelling skips every change but still restarts the service stopped above.
                    if (InfoDialogRestore.ShowInfoDialog(preferences, informationstring, ref password) == DialogResult.OK)
                    {

                        // The delete has its own try so a locked target is reported and the
                        // restore goes on; Copy is called with overwrite set, so it also replaces
                        // an existing target.
                        if (System.IO.File.Exists(textEditDestinationDatabase.Text))
                        {
                            try
                            {
                                System.IO.File.Delete(textEditDestinationDatabase.Text);
                            }
                            catch (Exception)
                            {
                                DevExpress.XtraEditors.XtraMessageBox.Show(Strings.CANT_OVERWRITE);
                            }
                        }

                        // Combine with the temp path gives the same name RestoreUserDatabase
                        // wrote, since GetTempPath ends with a separator.
                        System.IO.File.Copy(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "pimerotmp.fdb"), textEditDestinationDatabase.Text, true);
                        // Comes after the copy, because the newly copied file is the one the
                        // server has to open.
                        OpenToDatabaseServer(textEditDestinationDatabase.Text);

                        //user hinzufüge, wenn nicht hinzugefügt wird, wird auch keine ou id gefunden
                        layer.CreateDatabaseUser(textEditDestinationDatabase.Text, session.DbUserLogin, session.DbUserPassword);

                        if (preferences[1])
                        {
                            ChangeDatabaseGuid(textEditDestinationDatabase.Text);
                        }

                        if (preferences[2])
                        {
                            ConvertStandAloneToServer(textEditDestinationDatabase.Text);
                            //password neu setzten

                            session.NetworkPassword = BLL.LowLevelTools.EncryptionUtils.EncryptAdminPassword(password, false);

                            // Converting switches the login to a fixed admin user whose database
                            // password is the encrypted form of the password entered in the
                            // dialog; that user is created, the role gets all rights in the
                            // database, and the user is added to the role.
                            session.DbUserLogin = "pimeroadmin";
                            session.DbUserPassword = session.NetworkPassword;

                            layer.CreateDatabaseUser(session.DbName, session.DbUserLogin, session.DbUserPassword);
                            layer.GrantAllTo("PIMEROROLE", session.DbName);
                            layer.AddUserToGartarelRole(session.DbName, session.DbUserLogin);
                        }

                        // Sets the sync account stored in the session and adds it to the role in
                        // the database the session names.
                        session.Sf_User = "SF_SERVER";
                        session.Sf_Password = "<SF_SERVER_PASSWORD>";
                        session.Sf_DbName = textEditDestinationDatabase.Text;
                        layer.AddUserToGartarelRole(session.DbName, session.Sf_User);

                        // A non-empty password from the dialog replaces the stored network
                        // password even without conversion; an empty one keeps the earlier value.
                        if(!string.IsNullOrEmpty(password))
                        {
                            session.NetworkPassword = BLL.LowLevelTools.EncryptionUtils.EncryptAdminPassword(password, false);
                        }

                        // With newDirectory at its default this is the session file that
                        // LoadBackupRestore and LoadIntegrate read.
                        session.WriteSessionNew(System.IO.Path.Combine(newDirectory, "session"));

                        if (preferences[0]) //anker updaten
                        {
                            // Runs after the session is written and uses the target path in the
                            // text box.
                            PushAnchorsInServerDB();
                        }

                        //service starten
                        BLL.Utilities.Install.RestartAlvaNix();

                        DevExpress.XtraEditors.XtraMessageBox.Show(Strings.RESTORE_SUCC);
                    }
                    else
                    {
                        BLL.Utilities.Install.RestartAlvaNix();
                    }
                }

                //fdb restore

                if (FocusedBackup.Extension == ".fdb" || FocusedBackup.Extension == ".FDB")
                {
                    Exception exception = null;

                    if (BLL.Utilities.Install.GartarelProgramRunning(ref exception))
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show(Strings.CLOSE_BEFORE_RESTORE);
                        return;
                    }

                    if (!BLL.Utilities.Install.StopAlvaNix(ref exception))
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show(Strings.CLOSE_SERVICE_BEFORE_RESTORE);
                        return;
                    }

                    string informationstring = "";
                    informationstring += Strings.SOURCE + FocusedBackup.FullName + "\r\n\r\n";
                    informationstring += Strings.DEST + textEditDestinationDatabase.Text + "\r\n\r\n";
                    informationstring += Strings.USER + session.DbUserLogin + "\r\n";

                    // Details are read straight from the source file, since no temporary copy
                    // exists here.
                    informationstring += GetDatabaseInfos(FocusedBackup.FullName);

                    informationstring += "\r\n" + Strings.OVERWRITTEN + "\r\n";

                    //preferences
                    bool[] preferences = new bool[] { true, false, false };
                    string password = "";

                    if (InfoDialogRestore.ShowInfoDialog(preferences, informationstring, ref password) == DialogResult.OK)
                    {
                        if (System.IO.File.Exists(textEditDestinationDatabase.Text))
                        {
                            try
                            {
                                System.IO.File.Delete(textEditDestinationDatabase.Text);
                            }
                            catch (Exception)
                            {
                                DevExpress.XtraEditors.XtraMessageBox.Show(Strings.CANT_OVERWRITE);
                            }
                        }


                        System.IO.File.Copy(FocusedBackup.FullName, textEditDestinationDatabase.Text, true);
                        OpenToDatabaseServer(textEditDestinationDatabase.Text);

                        //user hinzufüge, wenn nicht hinzugefügt wird, wird auch keine ou id gefunden
                        layer.CreateDatabaseUser(textEditDestinationDatabase.Text, session.DbUserLogin, session.DbUserPassword);

                        if (preferences[1])
                        {
                            ChangeDatabaseGuid(textEditDestinationDatabase.Text);
                        }

                        if (preferences[2])
                        {
                            ConvertStandAloneToServer(textEditDestinationDatabase.Text);

                            //username und password neu setzten
                            session.NetworkPassword = BLL.LowLevelTools.EncryptionUtils.EncryptAdminPassword(password, false);

                            session.DbUserLogin = "pimeroadmin";
                            session.DbUserPassword = session.NetworkPassword;

                            layer.CreateDatabaseUser(session.DbName, session.DbUserLogin, session.DbUserPassword);
                            layer.GrantAllTo("PIMEROROLE", session.DbName);
                            layer.AddUserToGartarelRole(session.DbName, session.DbUserLogin);
                        }

                        // Here the password is applied before the sync account is set, unlike the
                        // .fbk branch; in both branches it is set before the session is written.
                        if (!string.IsNullOrEmpty(password))
                        {
                            session.NetworkPassword = BLL.LowLevelTools.EncryptionUtils.EncryptAdminPassword(password, false);
                        }

                        session.Sf_User = "SF_SERVER";
                        session.Sf_Password = "<SF_SERVER_PASSWORD>";
                        session.Sf_DbName = textEditDestinationDatabase.Text;
                        layer.AddUserToGartarelRole(session.DbName, session.Sf_User);

                        session.WriteSessionNew(System.IO.Path.Combine(newDirectory, "session"));

                        if (preferences[0])
                        {
                            PushAnchorsInServerDB();
                        }

                        DevExpress.XtraEditors.XtraMessageBox.Show(Strings.RESTORE_SUCC);
                    }

                    //service starten
                    BLL.Utilities.Install.RestartAlvaNix();
                }
            }
            catch (Exception exception)
            {
                // The full exception text becomes the message, and the failure caption with the
                // short message becomes the title.
                MessageBox.Show(exception.ToString(), Strings.RESTORE_FAIL + ":\r\n\r\n" + exception.Message);
            }
            finally
            {
                // Restores the cursor on every exit, including the early returns inside the try.
                this.Cursor = Cursors.Default;
            }
        }


        /// <summary>
        /// On Unix the Firebird server runs under its own user, so a database file this program
        /// copied is opened to it (read and write), as the server on Windows opens any file.
        /// </summary>
        private static void OpenToDatabaseServer(string database)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                System.Diagnostics.Process.Start("chmod", "666 \"" + database + "\"").WaitForExit();
        }

        private bool PushAnchorsInServerDB()
        {
            // Works on the database named in the target box; the restore handler does not use the
            // returned result.
            return layer.UpdateAnchorsInServerDB(textEditDestinationDatabase.Text);
        }

        private string GetDatabaseInfos(string database)
        {
            // Returns the text appended to the restore summary.
            return layer.GetDatabaseInfosForRestore(database);
        }

        private void ChangeDatabaseGuid(string database)
        {
            layer.ChangeDatabaseGuid(database);
        }

        private void ConvertStandAloneToServer(string database)
        {
            layer.ConvertStandAloneToServer(database);
        }

        #endregion

        #region Integrate

        /// <summary>
        /// Prepares the import page: shows the server database's item count and last change, and
        /// sets moduleIntegrateServerOk only when those can be read. Start needs that flag and the
        /// import-file flag. The current database is disconnected and the common-user directory and
        /// server mode are selected before the data layer is created.
        /// </summary>
        private void LoadIntegrate()
        {
            try
            {
                // Clears earlier results and hides the progress controls so that a failed read
                // shows no stale values.
                this.labelControlServerItemCount.Text = "";
                this.labelControlServerLastMod.Text = "";
                this.labelControlServerError.Visible = false;
                this.progressBarControlImport.Visible = false;
                this.labelControlImportProgress.Visible = false;


                // The server session is read from the server data directory, like the restore
                // writes it.
                BLL.Config.LoginSession serverSession = BLL.Config.LoginSession.ReadSessionFromFile(System.IO.Path.Combine(BLL.App.DataDir, "session"));
                textEditServerLocation.Text = serverSession.DbName;

                BLL.App.DisconnectDatabase();
                BLL.App.DataDirMode = BLL.App.DataDirModes.CommonUser;
                BLL.App.DatabaseMode = BLL.App.DatabaseModes.FirebirdServerDB;

                DAL.FirebirdServerDataLayer loadLayer = new DAL.FirebirdServerDataLayer();
                int itemCount;
                DateTime lastModified;
                // On failure only the error label appears; the group stays as it was and the
                // server flag is not changed.
                if (!loadLayer.GetDatabaseInfos(serverSession.DbName, out itemCount, out lastModified))
                {
                    labelControlServerError.Text = Strings.CANT_READ_SERVERDB;
                    labelControlServerError.Visible = true;
                    return;
                }

                this.labelControlServerItemCount.Text = itemCount.ToString();
                this.labelControlServerLastMod.Text = lastModified.ToString();

                // Enabled only here, after a successful read.
                this.groupControlIntegrate.Enabled = true;
                this.labelControlServerError.Visible = false;
                moduleIntegrateServerOk = true;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                return;
            }
        }

        /// <summary>
        /// Lets the user pick the database to import, with .FDB, .FBK and .MDB offered by the
        /// filter, then reads its details. Cancelling keeps the previous choice and the details
        /// shown for it.
        /// </summary>
        private void simpleButtonChooseImport_Click(object sender, EventArgs e)
        {
            try
            {
                openFileDialogIntegrateDb.Filter = "Gartarel (*.FDB;*.FBK;*.MDB)|*.FDB;*.FBK;*.MDB";
                DialogResult result = openFileDialogIntegrateDb.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    this.textEditImportLocation.Text = openFileDialogIntegrateDb.FileName;
                    this.progressBarControlImport.Visible = false;
                    this.labelControlImportProgress.Visible = false;
                }
                else
                {
                    return;
                }

                ShowFDBInfos();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                return;
            }
        }

        /// <summary>
        /// Shows the item count and last change of the chosen import file. On success it sets
        /// moduleIntegrateImportOk and enables Start only if the server database was read too; on
        /// failure only the error label changes.
        /// </summary>
        private void ShowFDBInfos()
        {
            this.labelControlImportItemCount.Text = "";
            this.labelControlImportLastMod.Text = "";
            this.labelControlImportError.Visible = false;

            int itemCount;
            DateTime lastModified;
            if (!new DAL.FirebirdServerDataLayer().GetDatabaseInfos(textEditImportLocation.Text, out itemCount, out lastModified))
            {
                labelControlImportError.Text = Strings.CANT_READ_IMPORTDB;
                labelControlImportError.Visible = true;
                return;
            }

            this.labelControlImportItemCount.Text = itemCount.ToString();
            this.labelControlImportLastMod.Text = lastModified.ToString();

            this.labelControlImportError.Visible = false;
            moduleIntegrateImportOk = true;
            this.simpleButtonStartImport.Enabled = moduleIntegrateServerOk && moduleIntegrateImportOk;
        }

        /// <summary>
        /// Imports the chosen file into the server database and shows the text the layer returns.
        /// Both flags must be set, so the handler does nothing before both databases were read. The
        /// call runs on the UI thread; the choose and start buttons stay disabled during it, and
        /// finally re-enables them and hides the progress controls whether the import succeeds or
        /// throws.
        /// </summary>
        private void simpleButtonStartImport_Click(object sender, EventArgs e)
        {
            try
            {
                if ((!moduleIntegrateServerOk) || (!moduleIntegrateImportOk))
                {
                    return;
                }

                this.Cursor = Cursors.WaitCursor;
                progressBarControlImport.Visible = true;
                labelControlImportProgress.Visible = true;
                simpleButtonChooseImport.Enabled = false;
                simpleButtonStartImport.Enabled = false;

                // A new layer for each import, so the progress handler is attached once to a fresh
                // instance instead of being added again to a shared one.
                DAL.FirebirdServerDataLayer importLayer = new DAL.FirebirdServerDataLayer();

                importLayer.ImportProgressChanged += new EventHandler<BLL.ProgressEventArgs>(serverLayer_ImportProgressChanged);

                // The result string from ImportDatabase is shown as is in the message box.
                XtraMessageBox.Show(importLayer.ImportDatabase(textEditServerLocation.Text, textEditImportLocation.Text));

            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                return;
            }
            finally
            {
                this.Cursor = Cursors.Default;
                progressBarControlImport.Visible = false;
                labelControlImportProgress.Visible = false;
                simpleButtonChooseImport.Enabled = true;
                simpleButtonStartImport.Enabled = true;
            }

        }
        #endregion
    }
}
