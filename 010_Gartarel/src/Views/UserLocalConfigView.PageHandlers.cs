/*
 * Settings-form event handlers connect a user's calendar and contact sync to a Google account
 * through the sync service, keep the dependent controls enabled or disabled, and manage reminder
 * and chat sounds and the HTML font preview. Connecting validates the account, checks consent and
 * then loads appointment folders and then contact folders. Each load queries the service over HTTP
 * and binds the returned XML to a lookup editor. The Google settings are packed into one delimited
 * string on the user, and disconnecting writes an empty one. The m_bXCGoogleLoaded flag decides
 * whether later control changes set m_bXCGoogleChanged.
 */
namespace Gartarel.Views
{
    using BLL;
    using BLL.Trace;
    using BLL.Utilities;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using EmailModule.EmailDB.Views;
    using Gartarel.Resources;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Media;
    using System.Net;
    using System.Text;
    using System.Threading;
    using System.Web;
    using System.Windows.Forms;
    using System.Xml;

    public partial class UserLocalConfigView : XtraForm
    {
        /// <summary>
        /// Queries the sync service for the Google folders of one kind ("APPT" or "CONTACT") and
        /// binds them to the matching lookup editor. On success it switches the Google controls
        /// into the connected state and returns true. On any failure it shows a message and returns
        /// false, leaving the controls as they were.
        /// </summary>
        private bool LoadGoogleFolders(User p_user, string p_strTYPE)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                DataTable dt = null;
                // The table is named after the folder kind, so appointment and contact tables stay
                // apart.
                dt = new DataTable("XG" + p_strTYPE + "Folders");
                dt.Columns.Add("GOOGLE_FOLDER_ID", typeof(string));
                dt.Columns.Add("GOOGLE_FOLDER_NAME", typeof(string));
                // Load the available folders: 
                string strRequest;
                // The login, password and account are URL-encoded so that characters such as '&'
                // or '@' stay inside their query values; the other arguments are passed literally,
                // and the folder kind is inserted into the command name.
                strRequest
                    = string.Format("http://{0}:{1}/GoogleSyncService/Service.aspx?pimerouser={2}&pimeropass={3}&googleuser={4}&googlepass={5}&remoteHost={6}&command=GET_GOOGLE_{7}_FOLDERS&scopeStart={8}&scopeEnd={9}",
                    App.Instance.CurrentLocalConfig.ServerAddress,
                    App.Instance.CurrentLocalConfig.ServerGoogleSyncServicePort,
                    HttpUtility.UrlEncode(p_user.Login), HttpUtility.UrlEncode(p_user.Password),
                    HttpUtility.UrlEncode(textEditXGAccount.Text),
                    "unused", "TEST", p_strTYPE, -1, 1);
                WebClient web = new WebClient();
                byte[] res = web.DownloadData(strRequest);
                // The response bytes are decoded as UTF-16 (Encoding.Unicode) before parsing, so
                // the service must answer in that encoding or LoadXml will fail.
                string strRes = Encoding.Unicode.GetString(res);
                XmlDocument xmlRes = new XmlDocument();
                // With no resolver, external entities or DTDs referenced by the response are not
                // fetched while parsing.
                xmlRes.XmlResolver = null;
                xmlRes.LoadXml(strRes);
                // A MESSAGE element under a GARTAREL_RESPONSE root means the service reported an
                // error instead of a folder list; its text is shown to the user through the catch
                // block below.
                XmlNode xmlErr = xmlRes.SelectSingleNode("/GARTAREL_RESPONSE/MESSAGE");
                if (xmlErr != null)
                    throw new Exception("Unable to load folders from google:\r\n\r\n" + xmlErr.InnerText);
                // The first row has a null ID, so a Gartarel folder can be mapped to "no Google
                // folder"; SaveConfigValues then writes only a separator for such rows.
                DataRow dr = dt.NewRow();
                dr["GOOGLE_FOLDER_ID"] = DBNull.Value;
                dr["GOOGLE_FOLDER_NAME"] = "[Don't sync with Google]";
                dt.Rows.Add(dr);
                // Each GOOGLE_FOLDER element must contain both child nodes; if one is missing,
                // InnerText throws on null and the whole load fails into the catch block.
                foreach( XmlNode xmlFolder in xmlRes.SelectNodes("/GOOGLE_FOLDERS/GOOGLE_FOLDER"))
                {
                    XmlNode xmlFolderID = xmlFolder.SelectSingleNode("GOOGLE_FOLDER_ID");
                    XmlNode xmlFolderName = xmlFolder.SelectSingleNode("GOOGLE_FOLDER_NAME");
                    dr = dt.NewRow();
                    dr["GOOGLE_FOLDER_ID"] = xmlFolderID.InnerText;
                    dr["GOOGLE_FOLDER_NAME"] = xmlFolderName.InnerText;
                    dt.Rows.Add(dr);
                }
                RepositoryItemGridLookUpEdit riGLUE = null;
                // Only these two kinds select an editor; for any other kind riGLUE stays null and
                // the next line throws, which the catch block turns into the connect error
                // message.
                if (p_strTYPE == "APPT")
                    riGLUE = this.repositoryItemGridLookUpEditXGCals;
                else if (p_strTYPE == "CONTACT")
                    riGLUE = this.repositoryItemGridLookUpEditXGContacts;
                riGLUE.DisplayMember = "GOOGLE_FOLDER_NAME";
                riGLUE.ValueMember = "GOOGLE_FOLDER_ID";
                riGLUE.DataSource = dt.DefaultView;
                riGLUE.PopulateViewColumns();
                // The ID column is populated along with the name but hidden, so the dropdown shows
                // only folder names while the editor still stores the ID.
                riGLUE.View.Columns[riGLUE.ValueMember].Visible = false;
                simpleButtonXGConnect.Visible = false;
                simpleButtonXGDisconnect.Visible = true;
                labelControlXGoogleOk.Visible = true;
                textEditXGAccount.ReadOnly = true;
                groupControlXGoogleCals.Enabled = true;
                groupControlXGoogleContacts.Enabled = true;
                groupControlXGoogleSyncNow.Enabled = true;
                checkEditGoogleBackgroundSync.Enabled = true;
                labelControlGoogleBackgroundInterval.Enabled = true;
                // The interval spinner follows the background-sync checkbox instead of being
                // switched on outright, so an unchecked box keeps it disabled after connecting.
                spinEditGoogleBackgroundSync.Enabled = checkEditGoogleBackgroundSync.Checked;
                // From here on, checkbox and spinner handlers mark the Google configuration as
                // changed.
                m_bXCGoogleLoaded = true;
                return true;
            }
            catch (Exception ex)
            {
                // HTTP status failures are found by a case-insensitive search of the full
                // exception text, including inner exceptions and stack trace, rather than by
                // exception type.
                if (ex.ToString().ToLower().Contains("httpstatuscode"))
                {
                    // Yes opens a help page; the German page is chosen when the UI culture name
                    // starts with "de".
                    if (XtraMessageBox.Show(this, Strings.ERROR_GOOGLE_NETPATCH, "Gartarel",
                         MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.Yes)
                    {
                        try
                        {
                            if (Thread.CurrentThread.CurrentUICulture.ToString().StartsWith("de"))
                                System.Diagnostics.Process.Start("http://www.vendor.example/faq/index.php?option=com_content&view=article&id=40:no-google-sync&catid=11:basics&Itemid=132&lang=de#http_status_code");
                            else
                                System.Diagnostics.Process.Start("http://www.vendor.example/faq/index.php?option=com_content&view=article&id=40:no-google-sync&catid=11:basics&Itemid=132#http_status_code");
                        }
                        catch (Exception exProcess)
                        {
                            // Failure to start the browser is only traced, so the user sees
                            // nothing more after the prompt.
                            Tracer.Instance.WriteLine(exProcess.ToString());
                        }
                    }
                }
                else
                    XtraMessageBox.Show(this, string.Format(Strings.ERROR_GARTAREL_GOOGLE_CONNECT, App.Instance.CurrentLocalConfig.ServerAddress, App.Instance.CurrentLocalConfig.ServerGoogleSyncServicePort), "Gartarel");
                // Any failure ends here, which lets the caller skip loading the contact folders.
                return false;
            }
            finally
            {
                // Runs on both the success and failure paths, so the wait cursor never outlives
                // the request.
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Puts the Google controls back into the disconnected state, reversing what a successful
        /// LoadGoogleFolders set. It also unbinds both folder editors and clears the account box,
        /// leaving it editable.
        /// </summary>
        private void UnloadGoogleFolders(User actingUser)
        {
            simpleButtonXGConnect.Visible = true;
            simpleButtonXGDisconnect.Visible = false;
            labelControlXGoogleOk.Visible = false;
            groupControlXGoogleCals.Enabled = false;
            groupControlXGoogleContacts.Enabled = false;
            groupControlXGoogleSyncNow.Enabled = false;
            checkEditGoogleBackgroundSync.Enabled = false;
            labelControlGoogleBackgroundInterval.Enabled = false;
            spinEditGoogleBackgroundSync.Enabled = false; 
            repositoryItemGridLookUpEditXGCals.DataSource = null;
            repositoryItemGridLookUpEditXGContacts.DataSource = null;
            textEditXGAccount.Text = "";
            textEditXGAccount.ReadOnly = false;
        }

        private void SaveConfigValues(User p_User)
        {
            StringBuilder sb = new StringBuilder();
            if( textEditXGAccount.Text != "")
            {
                sb.Append(textEditXGAccount.Text).Append("---");
                sb.Append("unused").Append("---");
                sb.Append(checkEditGoogleDoAppts.Checked ? "1" : "0").Append("---");
                sb.Append(comboBoxEditXGStart.SelectedIndex).Append("---");
                sb.Append(comboBoxEditXGEnd.SelectedIndex ).Append("---");
                foreach (DataRow dr in m_dtCalPim2Folders.Rows)
                {
                    // A DBNull ID concatenates to "", so unmapped rows add only the "$$$"
                    // terminator; this keeps one terminator per row, and mapped rows are written
                    // as GartarelFolderId%%%GoogleId.
                    if (dr["GOOGLE_FOLDER_ID"] + "" != "")
                        sb.Append(dr["GartarelFolderId"] + "").Append("%%%").Append(dr["GOOGLE_FOLDER_ID"]);
                    sb.Append("$$$");
                }
                sb.Append("---");
                sb.Append(checkEditGoogleDoContacts.Checked ? "1" : "0").Append("---");
                foreach (DataRow dr in m_dtConPim2Folders.Rows)
                {
                    if (dr["GOOGLE_FOLDER_ID"] + "" != "")
                        sb.Append(dr["GartarelFolderId"] + "").Append("%%%").Append(dr["GOOGLE_FOLDER_ID"]);
                    sb.Append("$$$");
                }
                sb.Append("---");
                sb.Append(checkEditGoogleBackgroundSync.Checked ? "1" : "0").Append("---");
                // The cast drops any fractional part of the spinner value, so 7.9 is stored as 7.
                sb.Append((int)spinEditGoogleBackgroundSync.Value);
            }
            p_User.XConfigGoogle = sb.ToString();
        }

        /// <summary>
        /// Shows the tab page for the chosen device type: index 0, 1 or 2 picks a page, and no
        /// selection hides the tab control. Any other index shows the control on whatever page it
        /// already had.
        /// </summary>
        private void comboBoxEditXConfigType_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.comboBoxEditXConfigType.SelectedItem == null)
                    this.xtraTabControlXConfig.Visible = false;
                else
                {
                    if (this.comboBoxEditXConfigType.SelectedIndex == 0)
                        this.xtraTabControlXConfig.SelectedTabPage = this.xtraTabPagePhoneI;
                    else if (this.comboBoxEditXConfigType.SelectedIndex == 1)
                        this.xtraTabControlXConfig.SelectedTabPage = this.xtraTabPagePhoneGoogle;
                    else if (this.comboBoxEditXConfigType.SelectedIndex == 2)
                        this.xtraTabControlXConfig.SelectedTabPage = this.xtraTabPageBB;
                    this.xtraTabControlXConfig.Visible = true;
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Changes made before the folders are loaded do not mark the configuration as changed. The
        /// appointment folder grid and the range combos are enabled only while appointment sync is
        /// checked.
        /// </summary>
        private void checkEditGoogleDoAppts_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_bXCGoogleLoaded)
                    m_bXCGoogleChanged = true;
                this.gridControlGoogleApptFolders.Enabled = checkEditGoogleDoAppts.Checked;
                this.comboBoxEditXGStart.Enabled = checkEditGoogleDoAppts.Checked;
                this.comboBoxEditXGEnd.Enabled = checkEditGoogleDoAppts.Checked;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Requires a valid e-mail address before any network call. Folders load only if consent is
        /// already recorded for this user and account or is obtained now. Contact folders are
        /// requested only after the appointment folders have loaded successfully.
        /// </summary>
        private void simpleButtonXGConnect_Click(object sender, EventArgs e)
        {
            try
            {
                if(!EmailModule.Utility.IsValidEmail( textEditXGAccount.Text))
                {
                    XtraMessageBox.Show(this, Strings.ENTER_VALID_GACC, "Gartarel");
                    return;    
                }
                User actingUser = App.Instance.GetActingUser();
                if (TestUserConsent(actingUser, textEditXGAccount.Text))
                {
                    if (LoadGoogleFolders(actingUser, "APPT") == true)
                        LoadGoogleFolders(actingUser, "CONTACT");                 
                }
                else if (GetUserConsent(actingUser, textEditXGAccount.Text))
                {
                    if (LoadGoogleFolders(actingUser, "APPT") == true)
                        LoadGoogleFolders(actingUser, "CONTACT");
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
                XtraMessageBox.Show(this, ex.Message, "Gartarel");
            }
        }

        /// <summary>
        /// The account text is read before UnloadGoogleFolders clears the box, because
        /// DiscardUserConsent needs it. After the unload, SaveConfigValues sees an empty account
        /// and stores an empty Google configuration.
        /// </summary>
        private void simpleButtonXGDisconnect_Click(object sender, EventArgs e)
        {
            try
            {
                string googleUser = this.textEditXGAccount.Text;
                User actingUser = App.Instance.GetActingUser();
                UnloadGoogleFolders(actingUser);
                DiscardUserConsent(actingUser, googleUser);
                m_bXCGoogleChanged = true;
                SaveConfigValues(actingUser);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
                XtraMessageBox.Show(this, ex.Message, "Gartarel");
            }
        }

        private void textEditXGAccount_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Same pattern as the appointment checkbox: it marks a change only after loading, and the
        /// contact folder grid follows the checkbox.
        /// </summary>
        private void checkEditGoogleDoContacts_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_bXCGoogleLoaded)
                    m_bXCGoogleChanged = true;
                this.gridControlGoogleContFolders.Enabled = checkEditGoogleDoContacts.Checked;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Opens the help index, adding the German language parameter when the current culture name
        /// starts with "de".
        /// </summary>
        private void linkLabel1_LinkClicked_1(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string url = "http://www.vendor.example/faq/index.php";
                if (Thread.CurrentThread.CurrentCulture.ToString().StartsWith("de"))
                    url = "http://www.vendor.example/faq/index.php?lang=de";
                Networking.OpenWebsiteAsync(url);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        private void repositoryItemGridLookUpEditXGCals_BeforeShowMenu(object sender, BeforeShowMenuEventArgs e)
        {
        }

        /// <summary>
        /// Chooses the German or English start page from the current culture name.
        /// </summary>
        private void linkLabelNotInFree_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (Thread.CurrentThread.CurrentCulture.ToString().StartsWith("de"))
                    Networking.OpenWebsiteAsync("http://www.vendor.example");
                else
                    Networking.OpenWebsiteAsync("http://www.vendor.example/en");
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Applies the settings through the Apply button's own handler, then starts a Google sync
        /// on the owner form and closes this one. The owner must be a MainView; otherwise the cast
        /// throws and the failure is only traced.
        /// </summary>
        private void simpleButton2_Click(object sender, EventArgs e)
        {
            try
            {
                this.simpleButtonApply.PerformClick();
                ((MainView)Owner).showGoogleSyncLiveView = false;
                ((MainView)Owner).bbi_google_sync.PerformClick();
                this.Close();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Same culture-based choice between the German and default FAQ article.
        /// </summary>
        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string url = "http://www.vendor.example/faq/index.php?option=com_content&view=article&id=13&Itemid=112";
                if (Thread.CurrentThread.CurrentCulture.ToString().StartsWith("de"))
                    url = "http://www.vendor.example/faq/index.php?option=com_content&view=article&id=13&Itemid=112&lang=de";
                Networking.OpenWebsiteAsync(url);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Opens the German knowledge-base page for cultures starting with "de", otherwise the
        /// English one.
        /// </summary>
        private void linkLabelBB_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string url = "http://www.vendor.example/en/knowledgebase/files/BlackBerry.html";
                if (Thread.CurrentThread.CurrentCulture.ToString().StartsWith("de"))
                    url = "http://www.vendor.example/knowledgebase/files/BlackBerry.html";
                Networking.OpenWebsiteAsync(url);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Launches the helper executable from the application's startup folder and reports success
        /// as soon as the process starts, without waiting for it to finish. A failure to start is
        /// only traced.
        /// </summary>
        private void simpleButtonDefaultClient_Click(object sender, EventArgs e)
        {
            try
            {
                string strPimService = Path.Combine(Application.StartupPath, "GartarelHelper.exe");
                System.Diagnostics.Process.Start(strPimService);
                XtraMessageBox.Show(Strings.DEFAULT_SUCCESS);
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Opens the signature manager as a modal dialog; errors are traced with a prefix naming
        /// the form and handler.
        /// </summary>
        private void btManageSigs_Click(object sender, EventArgs e)
        {
            try
            {
                ManageSignaturesView signatures = new ManageSignaturesView();
                signatures.ShowDialog();
            }
            catch (Exception exc)
            {
                Tracer.Instance.WriteLine("Gartarel::UserLocalConfigView::ManageSignatures_Click::EX: " + exc.ToString());
            }
        }

        /// <summary>
        /// Ignored until the folders are loaded; LoadGoogleFolders sets the spinner's enabled state
        /// itself at that point.
        /// </summary>
        private void checkEditGoogleBackgroundSync_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_bXCGoogleLoaded == false)
                    return;
                m_bXCGoogleChanged = true;
                this.spinEditGoogleBackgroundSync.Enabled = checkEditGoogleBackgroundSync.Checked;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Any edit to the interval after loading marks the Google configuration as changed.
        /// </summary>
        private void spinEditGoogleBackgroundSync_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_bXCGoogleLoaded == false)
                    return;
                m_bXCGoogleChanged = true;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// The sound picker, file chooser and play button are usable only while reminder sounds are
        /// switched on.
        /// </summary>
        private void checkEditPlayReminder_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this.comboBoxEditReminderSound.Enabled = checkEditPlayReminder.Checked;
                this.simpleButtonChosseSoundFile.Enabled = checkEditPlayReminder.Checked;
                this.simpleButtonPlay.Enabled = checkEditPlayReminder.Checked;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        private void comboBoxEditReminderSound_SelectedValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The file dialog is created once and shared with the chat sound chooser, so both keep the
        /// last folder and filter. It starts in the Windows media folder when that folder exists,
        /// otherwise in the user's documents folder.
        /// </summary>
        private void simpleButtonChosseSoundFile_Click(object sender, EventArgs e)
        {
            try
            {
                if (dlgSoundFile == null)
                {
                    dlgSoundFile = new OpenFileDialog();
                    if (Directory.Exists(@"C:\Windows\Media\"))
                        dlgSoundFile.InitialDirectory = @"C:\Windows\Media\";
                    else
                        dlgSoundFile.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    dlgSoundFile.Filter = "Wave files (*.wav)|*.wav|All files (*.*)|*.*";
                }
                if (dlgSoundFile.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    // Adds the chosen path only if it isn't already listed, so choosing the same
                    // file twice leaves no duplicate entries.
                    if (this.comboBoxEditReminderSound.Properties.Items.Contains(dlgSoundFile.FileName) == false)
                        this.comboBoxEditReminderSound.Properties.Items.Add(dlgSoundFile.FileName);
                    this.comboBoxEditReminderSound.SelectedItem = dlgSoundFile.FileName;
                }

            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Plays a test sound only when the stored reminder-sound setting is on; the checkbox state
        /// is not consulted. Index 0, or a selected path that no longer exists, falls back to the
        /// built-in reminder sound.
        /// </summary>
        private void simpleButtonPlay_Click(object sender, EventArgs e)
        {
            try
            {
                if (userLocalConfig.PlayReminderSound)
                {
                    System.Media.SoundPlayer player = null;
                    if( comboBoxEditReminderSound.SelectedIndex != 0 && File.Exists(comboBoxEditReminderSound.SelectedItem+""))
                        player = new System.Media.SoundPlayer(comboBoxEditReminderSound.SelectedItem + "");
                    else
                        player = new System.Media.SoundPlayer(Resources.Sounds.reminder_new);
                    try
                    {
                        player.Play();
                    }
                    catch (Exception exc)
                    {
                        // A file that cannot be played is reported, and the selection goes back to
                        // index 0, the built-in sound.
                        XtraMessageBox.Show(exc.Message);
                        comboBoxEditReminderSound.SelectedIndex = 0;
                    }
                    finally
                    {
                        // Runs whether or not Play succeeded.
                        player.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Disabling instant messaging disables every chat option, and clearing it enables them all
        /// again. The sound controls are set here regardless of the incoming-message sound
        /// checkbox.
        /// </summary>
        private void checkEditDisableInstantMessaging_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this.checkEditChatOpenPrivate.Enabled = !checkEditDisableInstantMessaging.Checked;
                this.checkEditChatOpenPublic.Enabled = !checkEditDisableInstantMessaging.Checked;
                this.comboBoxEditChatSkin.Enabled = !checkEditDisableInstantMessaging.Checked;
                this.comboBoxEditChatSendMsgSC.Enabled = !checkEditDisableInstantMessaging.Checked;
                this.comboBoxEditIncMsgSound.Enabled = !checkEditDisableInstantMessaging.Checked;
                this.checkEditPlayIncMsg.Enabled = !checkEditDisableInstantMessaging.Checked;
                this.simpleButtonPlayIncMsgSound.Enabled = !checkEditDisableInstantMessaging.Checked;
                this.simpleButtonChooseSoundFileChat.Enabled = !checkEditDisableInstantMessaging.Checked;                
                this.checkedListBoxControlBlockMsg.Enabled = !checkEditDisableInstantMessaging.Checked;
                this.checkEditLoadOlderMessages.Enabled = !checkEditDisableInstantMessaging.Checked;
                this.comboBoxEditLoadOlderMessages.Enabled = !checkEditDisableInstantMessaging.Checked;
                this.colorEditSpeechBubble.Enabled = !checkEditDisableInstantMessaging.Checked;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// The incoming-message sound picker, chooser and play button follow the checkbox.
        /// </summary>
        private void checkEditPlayIncMsg_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this.comboBoxEditIncMsgSound.Enabled = checkEditPlayIncMsg.Checked;
                this.simpleButtonChooseSoundFileChat.Enabled = checkEditPlayIncMsg.Checked;
                this.simpleButtonPlayIncMsgSound.Enabled = checkEditPlayIncMsg.Checked;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Same as the reminder chooser but fills the incoming-message combo; both share the single
        /// dlgSoundFile instance.
        /// </summary>
        private void simpleButtonChooseSoundFileChat_Click(object sender, EventArgs e)
        {
            try
            {
                if (dlgSoundFile == null)
                {
                    dlgSoundFile = new OpenFileDialog();
                    if (Directory.Exists(@"C:\Windows\Media\"))
                        dlgSoundFile.InitialDirectory = @"C:\Windows\Media\";
                    else
                        dlgSoundFile.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    dlgSoundFile.Filter = "Wave files (*.wav)|*.wav|All files (*.*)|*.*";
                }
                if (dlgSoundFile.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    if (this.comboBoxEditIncMsgSound.Properties.Items.Contains(dlgSoundFile.FileName) == false)
                        this.comboBoxEditIncMsgSound.Properties.Items.Add(dlgSoundFile.FileName);
                    this.comboBoxEditIncMsgSound.SelectedItem = dlgSoundFile.FileName;
                }

            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Uses the same fallback rules as the reminder test, including the built-in reminder
        /// sound, but is gated by the stored incoming-message setting.
        /// </summary>
        private void simpleButtonPlayIncMsgSound_Click(object sender, EventArgs e)
        {
            try
            {
                if (userLocalConfig.PlayIncomingMsgSound)
                {
                    System.Media.SoundPlayer player = null;
                    if (comboBoxEditIncMsgSound.SelectedIndex != 0 && File.Exists(comboBoxEditIncMsgSound.SelectedItem + ""))
                        player = new System.Media.SoundPlayer(comboBoxEditIncMsgSound.SelectedItem + "");
                    else
                        player = new System.Media.SoundPlayer(Resources.Sounds.reminder_new);
                    try
                    {
                        player.Play();
                    }
                    catch (Exception exc)
                    {
                        XtraMessageBox.Show(exc.Message);
                        comboBoxEditIncMsgSound.SelectedIndex = 0;
                    }
                    finally
                    {
                        player.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Any check or uncheck in the block list flags it as changed; the entries themselves are
        /// not inspected here.
        /// </summary>
        private void checkedListBoxControlBlockMsg_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            try
            {
                userLocalConfig.BlockListChanged = true;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// The count of older messages to load is editable only while loading them is switched on.
        /// </summary>
        private void checkEditLoadOlderMessages_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this.comboBoxEditLoadOlderMessages.Enabled = checkEditLoadOlderMessages.Checked;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }


        /// <summary>
        /// Font name and size changes both refresh the preview.
        /// </summary>
        private void fontEditHtmlFontName_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateExampleText();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        private void spinEditHtmlFontSize_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateExampleText();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Builds the preview font from the chosen name and size. If construction fails, for
        /// example when the size is zero or negative, the preview is disabled instead of raising an
        /// error.
        /// </summary>
        private void UpdateExampleText()
        {
            try
            {
                Font f = new Font("" + fontEditHtmlFontName.EditValue, (float)(float)spinEditHtmlFontSize.Value);

                this.richEditControlHtmlFontExample.Appearance.Text.Font = f;
                this.richEditControlHtmlFontExample.Enabled = true;
            }
            catch (Exception)
            {
                this.richEditControlHtmlFontExample.Enabled = false;
            }
        }


        /// <summary>
        /// Disposes the designer's component container only on explicit disposal, then lets the
        /// base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
