/*
 * Saves selected mails to disk as .eml or HTML files, restores deleted mails, empties a trash
 * folder, opens the rules and import dialogs, drives the search box, and handles the view's setup,
 * event wiring and teardown. Mail content comes from the account's local file when one exists.
 * Otherwise IMAP accounts fetch it from the server over a pooled connection, and POP3 accounts
 * look in the shared import folder. Events from the mail sender, the networking layer and the
 * read-status hub are moved onto the UI thread and end in RefreshGridDataSource and RefreshList.
 * InitializeView must run before LoadData, AfterViewChanged or UnloadView, because it sets the
 * config, the mark-as-read timer and the outside subscriptions that those methods use or remove.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using System.IO;

using BLL.Config;
using BLL.Trace;

using Res = EmailModule.Res.Strings;
using EmailModule.EmailDB.Utility;
using EmailModule.EmailDB.BLL;
using EmailModule.Networking;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using UIControls;
using Rebex.Net;

using DevExpress.XtraPrinting;


namespace EmailModule.EmailDB.Views
{
    public partial class StyledTreeView : UserControl, IEmailModuleView
    {
        #region SaveMail
        /// <summary>
        /// Save mail as .eml file
        /// </summary>
        private void saveSingleMail_EML()
        {
            // With no focused mail there is nothing to save, so no dialog is shown.
            if (FocusedEmail == null)
                return;


            BLL.Email selectedEmail = FocusedEmail;
            Rebex.Mail.MailMessage mail = new Rebex.Mail.MailMessage();
            // Asks Rebex to keep the MIME structure of a loaded message, so Save writes the parts
            // back in the form they were read.
            mail.Options |= Rebex.Mime.MimeOptions.PreserveMimeStructure;

            MailAccount account = CommonViewFunctions.GetCurrentAccount(selectedEmail.AccountId);
            MailFolder mailfolder = DataHandling.getFolderById(selectedEmail.FolderId);

            // The local copy of a mail is the Filename of the mail joined to the account's data
            // path.
            string accPath = EmailApp.Instance.getAccountPath(account.AccountId);
            string emailFile = Path.Combine(accPath, selectedEmail.Filename);
            if (account.IsImap)
            {
                // For IMAP the cached file is preferred. A server connection is opened only when
                // that file is missing.
                if (File.Exists(emailFile))
                    mail.Load(emailFile);
                else
                    using (Rebex.Net.Imap imap = Networking.ImapPool.Instance.GetConnection(account))
                    {
                        // IMAP server ids refer to messages in the selected folder, so the folder
                        // must be selected before GetMailMessage.
                        imap.SelectFolder(mailfolder.FolderName);
                        mail = imap.GetMailMessage(selectedEmail.EmailIdServer);
                    }
            }
            else  //pop3
            {
                // POP3 mails have no server copy to fall back on. When the file is not in the
                // account folder, it is looked for under the same name in the import folder below
                // MailDataLocalFolders.
                if (!File.Exists(emailFile))
                    emailFile = Path.Combine(EmailApp.Instance.MailDataLocalFolders, Res.Strings.IMPORT_FOLDER_NAME, selectedEmail.Filename);

                mail.Load(emailFile);
            }

            {
                // The file name suggested in the dialog is the subject passed through
                // makeSafeFileName, with ".eml" appended.
                string filename = EmailModule.Utility.makeSafeFileName(mail.Subject) + ".eml";
                this.sfdSaveMail.FileName = filename;
                this.sfdSaveMail.Filter = Res.Strings.SAVEFILEDIALOG_FILTER;
                DialogResult dr = sfdSaveMail.ShowDialog();

                // The message is written only on OK. Cancelling drops the loaded message without
                // saving anything.
                if (dr == DialogResult.OK)
                {
                    mail.Save(this.sfdSaveMail.FileName);
                }
            }
        }

        /// <summary>
        /// Save multiple mails to separate .eml files
        /// </summary>
        private void saveMultipleMails_EML()
        {
            // The target folder is chosen first. Cancelling returns before the cursor changes or
            // any mail is read.
            DialogResult dr = this.fbdSaveMails.ShowDialog();
            if (dr != DialogResult.OK)
                return;

            // The wait cursor is kept until all accounts have been processed.
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;


            //Organize by account (lower network traffic) , then by folder.
            var SortedSelectedRows = CommonViewFunctions.SortSelectedMailsByAccountRow(SelectedRows);

            // SortSelectedMailsByAccountRow groups SelectedRows into lists keyed by account id, so
            // each account's path, account object and connection are fetched once.
            foreach (int accID in SortedSelectedRows.Keys)
            {
                MailAccount account = CommonViewFunctions.GetCurrentAccount(accID);
                List<DataRowView> SelectedEmails = SortedSelectedRows[accID];
                string accFolder = EmailApp.Instance.getAccountPath(accID);

                // One MailMessage serves all local loads of this account. A message fetched from
                // the server replaces it for the rest of the loop.
                Rebex.Mail.MailMessage mail = new Rebex.Mail.MailMessage();

                if (account.IsImap)
                {
                    // Rows of an IMAP account are grouped again by folder. One pooled connection
                    // then serves the whole account, and each folder is selected once.
                    Dictionary<int, List<DataRowView>> SortedSelectedByFolderRow = CommonViewFunctions.SortSelectedMailsByFolderRow(SelectedEmails);

                    using (Imap imap = ImapPool.Instance.GetConnection(account))
                    {
                        foreach (int folderId in SortedSelectedByFolderRow.Keys)
                        {
                            MailFolder folder = DataHandling.getFolderById(folderId);
                            // Selecting the folder must come before any fetch by EMAILIDSERVER
                            // below, because those ids refer to this folder.
                            imap.SelectFolder(folder.FolderName);

                            List<DataRowView> emailsInFolder = SortedSelectedByFolderRow[folderId];
                            foreach (var dr1 in emailsInFolder)
                            {
                                // FILENAME and EMAILIDSERVER are columns of the grid's data rows,
                                // and both are cast to string.
                                string filename = (string)dr1["FILENAME"];
                                string emailFile = System.IO.Path.Combine(accFolder, filename);

                                if (File.Exists(emailFile))
                                    mail.Load(emailFile);
                                else
                                    mail = imap.GetMailMessage((string)dr1["EMAILIDSERVER"]);

                                // Each mail becomes its own file in the chosen folder. File naming
                                // is left to SaveMailMessage_EML.
                                CommonViewFunctions.SaveMailMessage_EML(mail, fbdSaveMails.SelectedPath);
                            }
                        }//foreach folderId
                    }//using imap

                }
                else //pop3
                {
                    // POP3 needs no connection, so the folder grouping only sets the order in
                    // which files are written.
                    Dictionary<int, List<DataRowView>> SortedSelectedByFolderRow = CommonViewFunctions.SortSelectedMailsByFolderRow(SelectedEmails);

                    foreach (int folderId in SortedSelectedByFolderRow.Keys)
                    {
                        var emailsInFolder = SortedSelectedByFolderRow[folderId];
                        foreach (var dr1 in emailsInFolder)
                        {
                            string filename = (string)dr1["FILENAME"];
                            string emailFile = System.IO.Path.Combine(accFolder, filename);
                            // Same fallback as for a single mail: a missing account file is looked
                            // for in the import folder.
                            if (!File.Exists(emailFile))
                                emailFile = Path.Combine(EmailApp.Instance.MailDataLocalFolders, Res.Strings.IMPORT_FOLDER_NAME, filename);

                            mail.Load(emailFile);

                            CommonViewFunctions.SaveMailMessage_EML(mail, fbdSaveMails.SelectedPath);
                        }

                    }//foreach folderId


                }//else pop3
            }//foreach accountId

            // The cursor is restored only after every account and folder has been written.
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }// method
        #endregion

        #region SaveMailHTML
        /// <summary>
        /// Goes through accounts and folders exactly like saveMultipleMails_EML. The only
        /// difference is the writer, SaveMailMessage_HTML, which takes the target path first and
        /// the message second.
        /// </summary>
        private void saveMultipleMails_HTML()
        {
            DialogResult dr = fbdSaveMails.ShowDialog();
            if (dr != DialogResult.OK)
                return;

            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

            //Organize by account (lower network traffic) , then by folder.
            var SortedSelectedRows = CommonViewFunctions.SortSelectedMailsByAccountRow(SelectedRows);

            // Each account is handled once with its own account path and message instance.
            foreach (int accID in SortedSelectedRows.Keys)
            {
                MailAccount account = CommonViewFunctions.GetCurrentAccount(accID);
                List<DataRowView> SelectedEmails = SortedSelectedRows[accID];
                string accFolder = EmailApp.Instance.getAccountPath(accID);

                Rebex.Mail.MailMessage mail = new Rebex.Mail.MailMessage();

                // IMAP mails missing locally are fetched over one pooled connection per account.
                if (account.IsImap)
                {
                    Dictionary<int, List<DataRowView>> SortedSelectedByFolderRow = CommonViewFunctions.SortSelectedMailsByFolderRow(SelectedEmails);

                    using (Imap imap = ImapPool.Instance.GetConnection(account))
                    {
                        foreach (int folderId in SortedSelectedByFolderRow.Keys)
                        {
                            MailFolder folder = DataHandling.getFolderById(folderId);
                            // The folder is selected before its mails are fetched by server id.
                            imap.SelectFolder(folder.FolderName);

                            List<DataRowView> emailsInFolder = SortedSelectedByFolderRow[folderId];
                            foreach (var dr1 in emailsInFolder)
                            {
                                string filename = (string)dr1["FILENAME"];
                                string emailFile = System.IO.Path.Combine(accFolder, filename);

                                if (File.Exists(emailFile))
                                    mail.Load(emailFile);
                                else
                                    mail = imap.GetMailMessage((string)dr1["EMAILIDSERVER"]);

                                // Each mail is written as HTML into the folder chosen in the
                                // dialog.
                                CommonViewFunctions.SaveMailMessage_HTML(fbdSaveMails.SelectedPath, mail);
                            }
                        }//foreach folderId
                    }//using imap

                }
                else //pop3
                {
                    Dictionary<int, List<DataRowView>> SortedSelectedByFolderRow = CommonViewFunctions.SortSelectedMailsByFolderRow(SelectedEmails);

                    foreach (int folderId in SortedSelectedByFolderRow.Keys)
                    {
                        var emailsInFolder = SortedSelectedByFolderRow[folderId];
                        foreach (var dr1 in emailsInFolder)
                        {
                            string filename = (string)dr1["FILENAME"];
                            string emailFile = System.IO.Path.Combine(accFolder, filename);
                            // A POP3 mail missing from the account folder is loaded from the
                            // import folder.
                            if (!File.Exists(emailFile))
                                emailFile = Path.Combine(EmailApp.Instance.MailDataLocalFolders, Res.Strings.IMPORT_FOLDER_NAME, filename);

                            mail.Load(emailFile);

                            CommonViewFunctions.SaveMailMessage_HTML(fbdSaveMails.SelectedPath, mail);
                        }

                    }//foreach folderId


                }//else pop3
            }//foreach accountId

            // The default cursor is restored after the last account.
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }


        #endregion

        

        #region MISC
        /// <summary>
        /// BeginDataUpdate and EndDataUpdate wrap the change, so the grid redraws once instead of
        /// once for each row removed.
        /// </summary>
        private void RestoreDeleted()
        {
            gridViewMails.BeginDataUpdate();
            // The data layer must restore the mails before DeleteSelectedRows. Both steps work on
            // the current selection, and removing the rows first would empty it.
            CommonViewFunctions.RestoreDeleted(SelectedRows, CurrentFolderId);
            gridViewMails.DeleteSelectedRows();
            gridViewMails.EndDataUpdate();

            // Restored mails change the counts of other folders, so the unread dictionary is read
            // again and the tree repainted.
            RefreshList();
        }
        
        /// <summary>
        /// Empties the trash of the current account. IMAP deletes on the server through
        /// deleteImapTrash. Local accounts delete from the store for the current folder and reload
        /// the grid.
        /// </summary>
        private void clearTrash()
        {
            MailAccount account = CurrentAccount;

            if (account.IsImap)
            {
                deleteImapTrash(account);
            }
            else
            {
                CommonViewFunctions.DeleteLocalTrash(account, CurrentFolderId);
                RefreshGridDataSource(true);
            }

            // Runs on both paths so that listeners reread the unread counts.
            FireUnreadRefreshNeeded();
        }

        /// <summary>
        /// Does anything only when the folder shown is the account's trash. It deletes the trash
        /// mails on the server, starts a background resync of that folder if the worker is idle,
        /// and then deletes the local copies.
        /// </summary>
        private void deleteImapTrash(MailAccount account)
        {
            try
            {
                int CurrentFolder = this.CurrentFolderId;
                int trashId = DataHandling.getTrashIdOfAccount(account);

                // For example, with trash id 12 and folder 7 shown, the method returns and nothing
                // is deleted.
                if (trashId != CurrentFolder)
                  {
                      return;
                  }

                  // The mail list is read before any deletion, so the server and local deletions
                  // act on the same set of mails.
                  List<BLL.Email> mails = DataHandling.getMailsOfFolder(trashId);
                  MailFolder trashFolder = DataHandling.getFolderById(trashId);                  
                  ImapHandler.DeleteMails(trashFolder, mails, account);                    

                List<MailFolder> trashFolderList = new List<MailFolder>();
                trashFolderList.Add(trashFolder);
                ImapWorkerArgu workerArgu = new ImapWorkerArgu(account, trashFolderList);

                // If the worker is already running, no resync is queued by this call.
                if (!ImapWorker.IsBusy)
                {
                    ImapWorker.RunWorkerAsync(workerArgu);
                }
                // The local files of the same mails are removed after the server delete has been
                // issued.
                IOMaster.deleteMails(mails);
            }
            catch (Exception exp)
            {
                // Errors are only traced and not rethrown, so clearTrash still goes on to fire the
                // unread refresh.
                Tracer.Instance.WriteLine("ModuleEmail_DeleteImapTrash(): " + exp.Message,
                    Tracer.MessageTypes.ERROR);
            }
        }
        #endregion

        #region RULES
        /// <summary>
        /// Opens the rules dialog modally. Subscribing to ruleExecuted lets rules run from the
        /// dialog refresh the tree and counts while it is still open.
        /// </summary>
        private void openRulesDialog()
        {
            var popup = new EmailModule.Rules.Rules();
            popup.ruleExecuted += new System.EventHandler(rules_ruleExecuted);
            popup.ShowDialog();

        }
        /// <summary>
        /// Rules can move mails or change their state. The folder tree's data is therefore reread
        /// and the unread refresh is fired.
        /// </summary>
        private void rules_ruleExecuted(object sender, EventArgs e)
        {
            try
            {
                // The tree may only be touched on the UI thread, so a call from another thread is
                // sent through Invoke first.
                if (this.InvokeRequired)
                {
                    this.Invoke(new EventHandler(rules_ruleExecuted));
                    return;
                }

                treeListFolders.RefreshDataSource();
                FireUnreadRefreshNeeded();
            }

            catch (Exception exp)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::RuleExecuted: " + exp.ToString(), Tracer.MessageTypes.ERROR);
            }
        }
        #endregion
        #region MAIL IMPORT
        /// <summary>
        /// Opened modeless with Show, so the main view stays usable during the import. Its refresh
        /// requests still reach this control.
        /// </summary>
        private void importFromOutlook()
        {
            var popup = new OutlookEmailImport.OutlookImportView();
            popup.UnreadRefreshNeded += new EventHandler(Childview_UnreadRefreshNeded);
            popup.Show();
        }


        /// <summary>
        /// The EML import dialog is modal, but it uses the same unread-refresh forwarding as the
        /// Outlook import.
        /// </summary>
        private void importFromEml()
        {
            var popup = new EmailModule.EmailDB.Views.ImportMailsView();
            popup.UnreadRefreshNeded += new EventHandler(Childview_UnreadRefreshNeded);
            popup.ShowDialog();
        }


        /// <summary>
        /// Forwards a child view's request with a null sender, and only when the delegate has
        /// subscribers.
        /// </summary>
        void Childview_UnreadRefreshNeded(object sender, EventArgs e)
        {
            if (unreadDictionaryRefreshNeeded != null)
                unreadDictionaryRefreshNeeded.Invoke(null, EventArgs.Empty);
        }
        #endregion
        #region SEARCH FIELD
        /// <summary>
        /// Stopped first so that the tick fires once per pause in typing, then the grid reloads
        /// with the stored search string.
        /// </summary>
        private void timerSearch_Tick(object sender, EventArgs e)
        {
            try
            {
                timerSearch.Stop();
                RefreshGridDataSource(false);
            }
            catch (Exception exp)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::timerEmail_Tick: " + exp.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        /// <summary>
        /// Every edit stops and restarts timerSearch, so the grid reloads only once the text has
        /// stayed unchanged for the timer's interval.
        /// </summary>
        private void buttonEditSearch_EditValueChanged(object sender, EventArgs e)
        {
            timerSearch.Stop();
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
              var s = sender as DevExpress.XtraEditors.ButtonEdit;
              // Empty text is stored as null, not "", so currentSearchString is null both before
              // any search and after the box is cleared.
              string searchStr = s.Text ?? "";
              if ( searchStr== "")
              {
                s.Text = null;
              }
              else
              {
                // Any non-empty text shows the options popup. ShowSearchoptionsPopup leaves it
                // alone when it is already visible.
                ShowSearchoptionsPopup(s);
              }
              // Read later by the grid reload that the timer starts.
              this.currentSearchString = s.Text;

              timerSearch.Start();

          }
          catch (Exception exp)
          {
              Tracer.Instance.WriteLine("EmailModule::StyledTreeView::SearchField_TextChanged: " + exp.ToString(), Tracer.MessageTypes.ERROR);
          }
			finally
			{
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}
        }

        private void buttonEditSearch_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
          var s = sender as DevExpress.XtraEditors.ButtonEdit;
          // Only the predefined Delete button clears the box and closes the options popup. Other
          // buttons do nothing here.
          if( e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
          {
            s.Text = null;           
            HideSearchoptionsPopup();
          }
      }

        /// <summary>
        /// Position and width are set only when the popup opens: 20 down, 0 across, and as wide as
        /// the search box.
        /// </summary>
        private void ShowSearchoptionsPopup(DevExpress.XtraEditors.ButtonEdit beSearch)
        {
            if (!popupControlSearchoptions.Visible)
            {
                popupControlSearchoptions.Top = 20;
                popupControlSearchoptions.Left = 0;
                popupControlSearchoptions.Width = buttonEditSearch.Width;
                popupControlSearchoptions.Show();
            }
        }

        private void HideSearchoptionsPopup()
        {
            if (popupControlSearchoptions.Visible)
                popupControlSearchoptions.Hide();
        }

        /// <summary>
        /// A change of search option reloads the grid at once, without the typing delay, passing
        /// true where the timer passes false.
        /// </summary>
        private void chkSearchOptions_CheckedChanged(object sender, EventArgs e)
        {
          try
          {
            RefreshGridDataSource(true);
          }
          catch (Exception exp)
          {
            Tracer.Instance.WriteLine("EmailModule::StyledTreeView::SearchOption_CheckedChanged: " + exp.ToString(), Tracer.MessageTypes.ERROR);
          }
        }

      #endregion

        #region IEmailModuleView Members

        /// <summary>
        /// Subscribes to the control's own events and to the embedded mail view's contact, address,
        /// print and save requests, and creates the download stack.
        /// </summary>
        public StyledTreeView()
        {
            InitializeComponent();
            // The control subscribes to its own events, so raising them from the workers runs the
            // handlers in this class.
            this.ShowMessageRequested += new EventHandler<MailMessageEventArgs>(StyledTreeView_ShowMessageRequested);
            this.AttachmentsLoaded += new EventHandler<MailMessageEventArgs>(StyledTreeView_AttachmentsLoaded);
            this.UnreadDictionaryRefreshNeeded += new EventHandler(StyledTreeView_UnreadDictionaryRefreshNeeded);

            mailView.CreateContact += new EventHandler<global::BLL.ModuleBase.StringDataEventArgs>(mailView_CreateContact);
            mailView.EmailAddressClicked += new EventHandler<global::BLL.ModuleBase.StringDataEventArgs>(EmailAddressClicked);
            mailView.PrintAsTextRequested += new EventHandler(mailView_PrintAsTextRequested);
            mailView.SaveAsEmlRequested += new EventHandler(mailView_SaveAsEmlRequested);
            mailView.SaveAsHtmlRequested += new EventHandler(mailView_SaveAsHtmlRequested);

            // A stack, so the item pushed last is the first one taken off.
            imapMessagesToDownload = new Stack<ImapMessageSaverItem>();
        }

        /// <summary>
        /// Stores the ribbon and config, listens for config changes, builds the menus, restores the
        /// splitter, creates the mark-as-read timer and attaches the outside events, in that order.
        /// </summary>
        public void InitializeView(DevExpress.XtraBars.Ribbon.RibbonBarManager ribbon, UserLocalConfig config)
        {
            theRibbon = ribbon;
            userLocalConfig = config;
            userLocalConfig.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(userLocalConfig_PropertyChanged);
            initializeMenues();

            // A saved width of zero or less keeps the splitter where the designer put it.
            if (userLocalConfig.EmailTreeWidth > 0)
            {
                splitContainerTreeAndList.SplitterPosition = userLocalConfig.EmailTreeWidth;
            }

            // The mark-as-read timer; a negative EmailMarkAsReadTime means never.
            timer = new Timer();
            // A WinForms Timer rejects intervals below 1, hence Math.Max. For example, 0 becomes 1
            // ms, 1500 stays 1500 ms, and -1 becomes int.MaxValue, about 24.8 days.
            timer.Interval = userLocalConfig.EmailMarkAsReadTime < 0 ? int.MaxValue : Math.Max(userLocalConfig.EmailMarkAsReadTime, 1);
            timer.Tick += new EventHandler(timer_Tick);

            // Outside events are attached last, after the config and timer exist.
            attachEvents();
        }

        /// <summary>
        /// Shows the folder tree and the mails of the local inbox.
        /// </summary>
        public void LoadData()
        {
            // Clearing the search string makes the first list shown unfiltered.
            currentSearchString = null;
            LoadTreeDataSource();

            // If there is no local inbox or no tree node for it, the tree keeps its current focus.
            MailFolder inbox = DataHandling.getLocalPopFolder("inbox");
            TreeListNode node = inbox == null ? null : treeListFolders.FindNodeByKeyID(inbox.FolderID);
            if (node != null)
            {
                treeListFolders.SetFocusedNode(node);
            }
        }

        /// <summary>
        /// Reads the unread counts again and redraws the tree and the list.
        /// </summary>
        public void RefreshList()
        {
            // Refresh and Invalidate only repaint. The dictionary is swapped first so that the
            // repaint shows the new counts without reloading any data source.
            unreadMailsPerFolder = DataHandling.GetUnreadFolderDict();
            treeListFolders.Refresh();
            gridViewMails.Invalidate();
        }

        /// <summary>
        /// Loads all folders (with the virtual ones) into the tree, with their types and unread
        /// counts.
        /// </summary>
        private void LoadTreeDataSource()
        {
            // folderTypedict is filled through the out parameter. MailSender_EmailSent later uses
            // it to recognise outgoing and sent folders.
            List<MailFolder> folders = CommonViewFunctions.GetTreeFolders(out folderTypedict);
            unreadMailsPerFolder = DataHandling.GetUnreadFolderDict();

            // Unread counts are read before the data source is set, so the first paint of the tree
            // already has them.
            treeListFolders.DataSource = folders;
            treeListFolders.ExpandAll();
        }

        /// <summary>
        /// Raises the refresh with this control as sender, and only if the delegate has
        /// subscribers.
        /// </summary>
        private void FireUnreadRefreshNeeded()
        {
            if (unreadDictionaryRefreshNeeded != null)
                unreadDictionaryRefreshNeeded(this, EventArgs.Empty);
        }

        private void StyledTreeView_UnreadDictionaryRefreshNeeded(object sender, EventArgs e)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    // Re-entered on the UI thread with the same sender and arguments before
                    // RefreshList touches the controls.
                    this.Invoke(new EventHandler(StyledTreeView_UnreadDictionaryRefreshNeeded), sender, e);
                    return;
                }
                RefreshList();
            }
            catch (Exception exp)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::UnreadRefreshNeeded: " + exp.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void userLocalConfig_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Config changes take effect while running. The interval follows the same rule as in
            // InitializeView, and the splitter moves only when its position differs.
            if (e.PropertyName == "EmailMarkAsReadTime" && timer != null)
            {
                timer.Interval = userLocalConfig.EmailMarkAsReadTime < 0 ? int.MaxValue : Math.Max(userLocalConfig.EmailMarkAsReadTime, 1);
            }
            else if (e.PropertyName == "EmailTreeWidth" && splitContainerTreeAndList.SplitterPosition != userLocalConfig.EmailTreeWidth)
            {
                splitContainerTreeAndList.SplitterPosition = userLocalConfig.EmailTreeWidth;
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // One tick per focused mail: the focused row is marked read once it has been shown
                // for EmailMarkAsReadTime.
                timer.Stop();
                // The row focused when the timer fires is read, and it is marked only while its
                // UNREAD column is still "1".
                DataRowView row = FocusedRow;
                if (row != null && (string)row["UNREAD"] == "1")
                {
                    MarkAsRead(row);
                }
            }
            catch (Exception ex)
            {
                // Failures here are traced at Debug level, unlike the other handlers, which trace
                // at ERROR.
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::Timer_Tick: " + ex.ToString(), Tracer.MessageTypes.Debug);
            }
        }

        private void MailSender_EmailSent(object sender, IntStringDataEventArgs e)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new EventHandler<IntStringDataEventArgs>(MailSender_EmailSent), sender, e);
                    return;
                }
                // A sent mail leaves the outbox and lands in the sent folder; only those lists
                // change.
                MailFolder.MailFolderType type;
                // If folderTypedict is still null, or the folder shown is neither outgoing nor
                // sent, only the counts are refreshed. The list is reloaded only for an outgoing
                // or sent folder.
                if (folderTypedict != null && folderTypedict.TryGetValue(CurrentFolderId, out type)
                    && (type == MailFolder.MailFolderType.outgoing || type == MailFolder.MailFolderType.sent))
                {
                    RefreshGridDataSource(true);
                }
                RefreshList();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::EmailSent: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void mainview_onNotifierClicked(object sender, EventArgs e)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new EventHandler(mainview_onNotifierClicked), sender, e);
                    return;
                }
                // The notifier reports new mail, so the virtual inbox of all accounts is shown.
                TreeListNode node = treeListFolders.FindNodeByKeyID(Constants.vInboxFolderId);
                if (node != null)
                {
                    treeListFolders.SetFocusedNode(node);
                }
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::OnNotifierClicked: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void Instance_NewMailsLoaded(object sender, BLLEmailListEventArgs e)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new EventHandler<BLLEmailListEventArgs>(Instance_NewMailsLoaded), sender, e);
                    return;
                }
                // Virtual inbox and unread folders always reload. Otherwise, with folder 5 shown
                // and new mails in folders 3 and 5, shown becomes true and the list reloads; with
                // mails only in folder 3 only the counts refresh.
                bool shown = CurrentFolderId == Constants.vInboxFolderId || CurrentFolderId == Constants.vUnreadFolderId;
                foreach (Email mail in e.Emails)
                {
                    shown |= mail.FolderId == CurrentFolderId;
                }
                if (shown)
                {
                    RefreshGridDataSource(true);
                }
                RefreshList();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::NewMailsLoaded: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        private void Instance_NewMailLoaded(object sender, BLLEmailEventArgs e)
        {
            // A single new mail is wrapped into a one-item list, with null as the first argument,
            // and takes the same path as a batch.
            Instance_NewMailsLoaded(sender, new BLLEmailListEventArgs(null, new Email[] { e.Email }));
        }

        private void Instance_MailReadStatusChanged(object sender, MCEmailEventArgs e)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new EventHandler<MCEmailEventArgs>(Instance_MailReadStatusChanged), sender, e);
                    return;
                }
                // The shown row of the mail takes the new state, whoever changed it.
                if (dtSource != null && dtSource.Columns.Contains("EMAILID"))
                {
                    // The row is updated in place, so the list keeps its position without a
                    // reload. The filter is built from the mail's localId, and nothing changes
                    // when no row matches or there is no EMAILID column.
                    foreach (DataRow row in dtSource.Select("EMAILID = " + e.Email.localId))
                    {
                        row["UNREAD"] = e.Email.unread ? "1" : "0";
                    }
                }
                RefreshList();
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::MailReadStatusChanged: " + ex.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        /// <summary>
        /// Expands the tree, binds a new folder state to it, focuses the local inbox and saves that
        /// state. InitializeView must have set userLocalConfig first.
        /// </summary>
        public void AfterViewChanged()
        {
            treeListFolders.ExpandAll();

            userLocalConfig.MailFolderState = new EmailTreeListViewState(treeListFolders);
            userLocalConfig.MailFolderState.TreeList = treeListFolders;

            MailFolder mailfolder = DataHandling.getLocalPopFolder("inbox");

            TreeListNode node = treeListFolders.FindNodeByKeyID(mailfolder.FolderID);
            treeListFolders.SetFocusedNode(node);

            // Saved after expanding and focusing, so the stored state holds the fully expanded
            // tree with the inbox focused.
            userLocalConfig.MailFolderState.SaveState();
        }

        /// <summary>
        /// Removes what InitializeView and attachEvents attached and disposes the timer. Any
        /// failure is traced, and the steps after it are skipped.
        /// </summary>
        public void UnloadView()
        {
            try
            {
                if (timer != null)
                {
                    timer.Stop();
                    // Removing a new delegate for the same method on the same instance removes the
                    // earlier subscription, because delegates compare by target and method.
                    timer.Tick -= new EventHandler(timer_Tick);
                    timer.Dispose();
                }

                EmailApp.Instance.MailSender.EmailSent -= MailSender_EmailSent;

                EmailApp.Instance.OnNotifierClicked -= mainview_onNotifierClicked;

                userLocalConfig.PropertyChanged -= userLocalConfig_PropertyChanged;
                Networking.Networking.Instance.NewMailsLoaded -= Instance_NewMailsLoaded;
                Networking.Networking.Instance.NewMailLoaded -= Instance_NewMailLoaded;
                MailCentral.Instance.MailReadStatusChanged -= Instance_MailReadStatusChanged;
            }
            catch (Exception exp)
            {
                Tracer.Instance.WriteLine("EmailModule::StyledTreeView::UnloadView: " + exp.ToString(), Tracer.MessageTypes.ERROR);
            }
        }

        /// <summary>
        /// Subscribes to the outside sources that UnloadView later detaches. An exception is
        /// swallowed, leaving the subscriptions after the failing one unattached.
        /// </summary>
        private void attachEvents()
        {
            try
            {
                EmailApp.Instance.MailSender.EmailSent += MailSender_EmailSent;

                EmailApp.Instance.OnNotifierClicked += new EventHandler(mainview_onNotifierClicked);

                Networking.Networking.Instance.NewMailsLoaded += Instance_NewMailsLoaded;
                Networking.Networking.Instance.NewMailLoaded += Instance_NewMailLoaded;
                MailCentral.Instance.MailReadStatusChanged += Instance_MailReadStatusChanged;
            }
            catch
            {
            }


        }

        #endregion

        #region Disposing 

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container before the base control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
