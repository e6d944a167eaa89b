/*
 * Handles the mail list's folder switches, search, printing, header display, categories and
 * background IMAP work for the iPad-style email view, and serves as its IEmailModuleView entry
 * point. The folder check items set localFolderType and currentFolderId and then reload the list.
 * Search edits and arriving mails restart timerEmail, and its tick does a single reload once the
 * edits or arrivals pause. Events from the mail sender, the loaders and MailCentral come in on
 * other threads and are re-invoked on the UI thread. attachEvents and UnloadView subscribe and
 * unsubscribe these handlers as a pair. Mails are read from local files when present, otherwise
 * fetched from the IMAP server; queued IMAP downloads are drained from a stack shared under a
 * lock.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using BLL;
using BLL.Config;
using BLL.Trace;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraReports.UI;
using EmailModule.EmailDB.BLL;
using EmailModule.EmailDB.DAL;
using EmailModule.Networking;
using EmailModule.Reports;
using EmailModule.Res;
using Rebex.Mail;
using Rebex.Net;
using Rebex.Smtp;

#endregion

namespace EmailModule.EmailDB.Views
{
    public partial class IpadView : XtraUserControl, IEmailModuleView
    {
        /// <summary>
        /// An uncheck returns at once, so only the item being checked does work. Unchecking the
        /// other three folder items, as the trash handler also does, keeps one folder item checked
        /// at a time. The sent folder id of the current account becomes currentFolderId, which
        /// reloads and newMailsArrived compare mail folder ids against.
        /// </summary>
        private void barChkSent_CheckedChanged(object sender, ItemClickEventArgs e)
        {
			bool check = ((BarCheckItem)e.Item).Checked;
			if (!check)
			{
				return;
			}

			barChkUnred.Visibility = BarItemVisibility.Never;
			barChkDraft.Checked  = false;
			barChkInbox.Checked = false;
			barChkTrash.Checked = false;
			// MailSender_EmailSent reads localFolderType to decide whether a sent mail reloads the
			// list.
			localFolderType = DataAccess.LocalFolderType.sent;
			// The finally block restores the default cursor, including when the lookup or reload
			// throws.
			Cursor = Cursors.WaitCursor;
			try
			{
				MailAccount account = CurrentAccount;
				bool isImap = account.IsImap;

				int folderId = DataHandling.getSentFolderIdOfAccount(account, isImap);
				currentFolderId = folderId;

				RefreshDataSourceOverloadedOnlyUnread(true, false);
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine("ModuleEmail::IpadView::btInbox_Click: " + ex.ToString(), Tracer.MessageTypes.ERROR);
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
            
        }

        /// <summary>
        /// Works like the sent handler, but shows the unread filter item and reloads through
        /// RefreshDataSource(true).
        /// </summary>
        private void barChkTrash_CheckedChanged(object sender, ItemClickEventArgs e)
        {
			bool check = ((BarCheckItem)e.Item).Checked;
			if (!check)
			{
				return;
			}

			barChkUnred.Visibility = BarItemVisibility.Always;
			barChkDraft.Checked = false;
			barChkSent.Checked = false;
			barChkInbox.Checked = false;
			localFolderType = DataAccess.LocalFolderType.trash;
			Cursor = Cursors.WaitCursor;
			try
			{
				MailAccount account = CurrentAccount;
				bool isImap = account.IsImap;

				// The trash lookup takes only the account, while the sent lookup also takes the
				// IMAP flag.
				int folderId = DataHandling.getTrashIdOfAccount(account);
				currentFolderId = folderId;

				RefreshDataSource(true);
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine("ModuleEmail::IpadView::btInbox_Click: " + ex.ToString(), Tracer.MessageTypes.ERROR);
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
        }

        /// <summary>
        /// timerEmail is stopped first and started again at the end, so each keystroke restarts the
        /// delay and timerEmail_Tick reloads only after typing pauses. If anything throws before
        /// Start, the timer stays stopped until the next edit restarts it.
        /// </summary>
        private void repositoryItemButtonEdit2_EditValueChanged(object sender, EventArgs e)
        {
			timerEmail.Stop();
			Cursor = Cursors.WaitCursor;
			try
			{
				ButtonEdit txtSearch = sender as ButtonEdit;
				// The ?? "" lets null text compare as empty; empty text is then stored as null and
				// shows no options popup.
				string text = txtSearch.Text ?? "";
				if (text == "")
				{
					txtSearch.Text = null;
				}
				else
				{
					//show search options popup
					ShowSearchoptionsPopup(txtSearch);
				}
				// The search text is stored before the timer restarts.
				currentSearchString = txtSearch.Text;
				timerEmail.Start();
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine("EmailModule::IpadView::SearchField_TextChanged: " + ex.ToString(), Tracer.MessageTypes.ERROR);
			}
			finally
			{
				Cursor = Cursors.Default;
			}           
        }

        /// <summary>
        /// A popup that is already visible keeps its place. Otherwise it goes to the right of the
        /// search box with a 14 pixel gap, e.g. a box 200 wide puts it at Left 214, and takes the
        /// width of the right split panel.
        /// </summary>
        private void ShowSearchoptionsPopup(ButtonEdit beSearch)
        {
			if (!popupControlSearchoptions.Visible)
			{
				popupControlSearchoptions.Top = 0;
				popupControlSearchoptions.Left = beSearch.Width + 14;
				popupControlSearchoptions.Width = splitContainerControl1.Panel2.Width;
				popupControlSearchoptions.Show();
			}
        }
        private void HideSearchoptionsPopup()
        {
			if (popupControlSearchoptions.Visible)
			{
				popupControlSearchoptions.Hide();
			}
        }

        /// <summary>
        /// Only the Close button acts: it clears the text and hides the options popup; other
        /// buttons do nothing here.
        /// </summary>
        private void repositoryItemButtonEdit2_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
			ButtonEdit txtSearch = sender as ButtonEdit;
			if (e.Button.Kind == ButtonPredefines.Close)
			{
				txtSearch.Text = null;
				HideSearchoptionsPopup();
			}
        }
	    
		
		/// <summary>
		/// Reloads with false, the same argument MailSender_EmailSent passes, while folder switches
		/// and the options check box pass true.
		/// </summary>
		private void performSearch()
		{
			RefreshDataSource(false);
		}
        
        /// <summary>
        /// Stopping first makes the timer fire once per restart, so it works as a one-shot delay. A
        /// failed reload is logged and leaves the timer stopped.
        /// </summary>
        private void timerEmail_Tick(object sender, EventArgs e)
        {
			try
			{
				timerEmail.Stop();
				performSearch();
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine("EmailModule::IpadView::timerEmail_Tick: " + ex.ToString(), Tracer.MessageTypes.ERROR);
			}
        }
       
        /// <summary>
        /// Runs on the worker thread and hands the worker and its event args on to
        /// ImapHandler.Receive. The same folder list becomes the result, which
        /// ImapWorker_RunWorkerCompleted scans for the folder being shown.
        /// </summary>
        private void ImapWorker_DoWork(object sender, DoWorkEventArgs e)
        {
			BackgroundWorker worker = sender as BackgroundWorker;
			ImapWorkerArgu argu = e.Argument as ImapWorkerArgu;
			ImapHandler.Receive(argu.Folders, argu.Account, worker, e);
			e.Result = argu.Folders;
        }

        /// <summary>
        /// Does nothing without a focused mail. A message with an HTML body prints through
        /// mailView1; any other message goes to the text report preview. Loading the message may
        /// fetch it from the server.
        /// </summary>
        private void print()
        {
			if (FocusedEmail == null) return;
			BLL.Email mail = FocusedEmail;
			MailAccount account = getCurrentAccount(mail.AccountId);
			MailMessage message = this.getMailMessage(mail, account);

			//if has html view, print html
			if (message.HasBodyHtml)
			{
				mailView1.Print(message);
			}
			else
			{
				printAsText();
			}
        }

        /// <summary>
        /// Builds the report first if none exists, then opens its page setup.
        /// </summary>
        private void showPageSetup()
        {
			this.CreateReport();
			this.report.ShowPageSetupDialog();
        }

        private void printAsText()
        {
			this.CreateReport();
			this.report.ShowPreviewDialog();
        }

        /// <summary>
        /// Once this.report is set it is reused as it stands, so it holds the mail that was focused
        /// when it was first built. The EmailMemo report gets a one-item message list as its data
        /// source and the mail's account.
        /// </summary>
        private void CreateReport()
        {
			if (this.report != null) return;
			if (this.FocusedEmail == null) return;

			BLL.Email mail = this.FocusedEmail;
			MailAccount account = getCurrentAccount(mail.AccountId);
			MailMessage message = this.getMailMessage(mail, account);

			List<MailMessage> messages = new List<MailMessage>();
			messages.Add(message);

			this.report = new EmailMemo();
			report.DataSource = messages;
			report.Account = account;
        }

        /// <summary>
        /// For IMAP the saved copy under the account path is loaded when it exists; otherwise the
        /// message is fetched by its server id over a pooled connection, and CurrentFolder is
        /// selected only when the connection stands on a different folder. For other accounts a
        /// file missing from the account path is looked for in the import folder under
        /// MailDataLocalFolders.
        /// </summary>
        private MailMessage getMailMessage(BLL.Email mail, MailAccount account)
        {
			MailMessage message = new MailMessage();
			message.Options |= Rebex.Mime.MimeOptions.TreatUUEncodingAsBinary; //treat uuencoded attachment as binary

			string targetDir = EmailApp.Instance.getAccountPath(account.AccountId);
			string targetFilename = Path.Combine(targetDir, mail.Filename);

			if (account.IsImap)
			{
				if (File.Exists(targetFilename))
				{
					message.Load(targetFilename);
				}
				else
				{
					using (Imap imap = ImapPool.Instance.GetConnection(account))
					{
						if (imap.CurrentFolder == null ||
							imap.CurrentFolder.Name != CurrentFolder.FolderName)
						{
							imap.SelectFolder(CurrentFolder.FolderName);
						}
						// The fetched object replaces the one created above, together with the
						// option set on it.
						message = imap.GetMailMessage(mail.EmailIdServer);
					}
				}
			}
			else
			{
				if (!File.Exists(targetFilename))
				{
					targetFilename = Path.Combine(EmailApp.Instance.MailDataLocalFolders, Strings.IMPORT_FOLDER_NAME, mail.Filename);
				}
				message.Load(targetFilename);
			}
			return message;
        }
		/// <summary>
		/// Same steps as the overload above, but selects the given folder instead of CurrentFolder,
		/// so callers can read mails from a folder other than the one shown.
		/// </summary>
		private MailMessage getMailMessage(BLL.Email mail, MailAccount account, MailFolder folder)
        {
			MailMessage message = new MailMessage();
			message.Options |= Rebex.Mime.MimeOptions.TreatUUEncodingAsBinary; //treat uuencoded attachment as binary

			string targetDir = EmailApp.Instance.getAccountPath(account.AccountId);
			string targetFilename = Path.Combine(targetDir, mail.Filename);

			if (account.IsImap)
			{
				if (File.Exists(targetFilename))
				{
					message.Load(targetFilename);
				}
				else
				{
					using (Imap imap = ImapPool.Instance.GetConnection(account))
					{
						if (imap.CurrentFolder == null ||
							imap.CurrentFolder.Name != folder.FolderName)
						{
							imap.SelectFolder(folder.FolderName);
						}
						message = imap.GetMailMessage(mail.EmailIdServer);
					}
				}
			}
			else
			{
				if (!File.Exists(targetFilename))
				{
					targetFilename = Path.Combine(EmailApp.Instance.MailDataLocalFolders, Strings.IMPORT_FOLDER_NAME, mail.Filename);
				}
				message.Load(targetFilename);
			}
			return message;
        }

        /// <summary>
        /// Lists every header of the focused mail as one "Name : Value" line ending in CRLF, e.g.
        /// "Subject : Hello", in an information message box.
        /// </summary>
        private void showHeader()
        {
			if (this.FocusedEmail == null) return;

			BLL.Email mail = this.FocusedEmail;
			MailAccount account = getCurrentAccount(mail.AccountId);
			MailMessage message = this.getMailMessage(mail, account);

			StringBuilder sb = new StringBuilder();

			foreach (Rebex.Mime.MimeHeader header in message.Headers)
			{
				sb.Append(header.Name + " : " + header.Value + "\r\n");
			}

			XtraMessageBox.Show(sb.ToString(), Strings.CAP_SHOWHEADER, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Applies to all selected rows, while the account is taken from the focused mail, so the
        /// whole selection is treated as belonging to that account. A null tag clears the category
        /// (value 0); a Category stores its color's ARGB integer, e.g. pure red gives -65536. The
        /// database and the grid are updated for every account type; IMAP folders also get the
        /// value as a keyword on the server.
        /// </summary>
        private void categorize(object itemTag)
        {
			if (this.FocusedEmail == null) return;

			BLL.Email mail = this.FocusedEmail;
			MailAccount account = getCurrentAccount(mail.AccountId);
			Category category = itemTag as Category;
			int emailId;

			if (account.IsImap)
			{
				string emailIdServer;
				using (Imap imap = ImapPool.Instance.GetConnection(account))
				{
					// Unlike getMailMessage, the folder is always selected here before the flags
					// are set.
					imap.SelectFolder(CurrentFolder.FolderName);
					ImapMessageSet messageSet = new ImapMessageSet();

					//if no category Selected
					if (category == null)
					{
						foreach (DataRowView dataRow in SelectedEmails)
						{
							emailId = (int)dataRow["EMAILID"];
							emailIdServer = (string)dataRow["EMAILIDSERVER"];

							messageSet.Add(emailIdServer);

							//update info in database
							DataHandling.setCategory(emailId, 0);
							//edit grid value
							dataRow["CATEGORYVAL"] = 0;
						}

						// The keyword is sent only when the folder's permanent flags allow
						// keywords; otherwise only the local database and grid change.
						if ((imap.CurrentFolder.PermanentFlags &
							ImapMessageFlags.Keyword) != 0)
						{
							imap.SetMessageFlags(messageSet,
												 ImapFlagAction.Add,
												 ImapMessageFlags.Keyword,
												 new string[] { "0" });
						}

					}
					else
					{
						//set new category flag
						foreach (DataRowView dataRow in SelectedEmails)
						{
							emailId = (int)dataRow["EMAILID"];
							emailIdServer = (string)dataRow["EMAILIDSERVER"];

							messageSet.Add(emailIdServer);

							//update info in database
							DataHandling.setCategory(emailId, category.Color.ToArgb());
							//edit grid value
							dataRow["CATEGORYVAL"] = category.Color.ToArgb();
						}

                        if ((imap.CurrentFolder.PermanentFlags & ImapMessageFlags.Keyword) != 0)
                            imap.SetMessageFlags(messageSet, ImapFlagAction.Add, ImapMessageFlags.Keyword, new string[] { category.Color.ToArgb().ToString() });
					}
				}
			}
			else
			{
				if (category == null)
				{
					//update info in database
					foreach (DataRowView dataRow in SelectedEmails)
					{
						emailId = (int)dataRow["EMAILID"];

						DataHandling.setCategory(emailId, 0);
						//edit grid value
						dataRow["CATEGORYVAL"] = 0;
					}
				}
				else
				{
					//set new category flag
					foreach (DataRowView dataRow in SelectedEmails)
					{
						emailId = (int)dataRow["EMAILID"];

						//update info in database
						DataHandling.setCategory(emailId, category.Color.ToArgb());
						//edit grid value
						dataRow["CATEGORYVAL"] = category.Color.ToArgb();
					}
				}
			}

			// Repaints the grid from the CATEGORYVAL values just written to its rows.
			RefreshList();
        }

        /// <summary>
        /// Re-invokes itself on the UI thread when needed. The list is reloaded only when the
        /// finished folder list contains the folder currently shown. If the worker threw, reading
        /// e.Result throws; the exception is caught and logged and no reload happens.
        /// </summary>
        private void ImapWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
			try
			{
				if (InvokeRequired)
				{
					Invoke(new EventHandler<RunWorkerCompletedEventArgs>(ImapWorker_RunWorkerCompleted), sender, e);
				}
				else
				{
					int matchedFolderId = -1;
					int folderId = currentFolderId;
					List<MailFolder> folders = (List<MailFolder>)e.Result;
					foreach (MailFolder folder in folders)
					{
						if (folder != null && folder.FolderID == folderId)
						{
							matchedFolderId = folder.FolderID;
							break;
						}
					}
					if (matchedFolderId != -1)
					{
						RefreshDataSource(true);
					}
				}
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine("EmailModule::IpadView::ImapWorker_Completed: " + ex.ToString(), Tracer.MessageTypes.ERROR);
			}
        }
		
        /// <summary>
        /// Saves the splitter position to userLocalConfig.EmailTreeWidth on every move.
        /// </summary>
        private void splitContainerControl1_SplitterPositionChanged(object sender, EventArgs e)
        {
			userLocalConfig.EmailTreeWidth = splitContainerControl1.SplitterPosition;
        }

        private void chkSearchOptions_CheckedChanged(object sender, EventArgs e)
        {
			RefreshDataSource(true);
        }

        #region IEmailModuleView Members

        public void NewMail_Click(bool newMergeMail)
        {
			openMailDetail(newMergeMail);
        }

        /// <summary>
        /// Reply, reply all and forward open the compose window on the focused mail and mark that
        /// mail as read, in the grid at once and in the database.
        /// </summary>
        public void ReplyMail_Click()
        {
			openMailDetail(MailDetail.Actions.Reply);
			markFocusedAsRead();
        }

        public void ReplyAll_Click()
        {
			openMailDetail(MailDetail.Actions.ReplyAll);
			markFocusedAsRead();
        }

        public void ForwardMail_Click()
        {
			openMailDetail(MailDetail.Actions.Forward);
			markFocusedAsRead();
        }

        /// <summary>
        /// The grid row is set to "0" before the database write, so the list shows the mail as read
        /// at once. FocusedRow and FocusedEmail must refer to the same mail.
        /// </summary>
        private void markFocusedAsRead()
        {
			BLL.Email mail = this.FocusedEmail;
			this.FocusedRow["UNREAD"] = "0";
			MailCentral.Instance.SetReadStatus_DB(mail.AccountId, mail.FolderId, mail.EmailId, false);
			RefreshList();
        }

        public void Delete_Click()
        {
			deleteMails();
        }

        /// <summary>
        /// One selected mail is saved through a file dialog, several into a chosen folder.
        /// </summary>
        public void SaveMail_EML_Click()
        {
			if (this.SelectedRows.Count > 1)
				saveMultipleMails_EML();
			else
				saveSingleMail_EML();
        }

        public void SaveMail_HTML_Click()
        {
			if (this.SelectedRows.Count > 1)
				saveMultipleMails_HTML();
			else
				saveSingleMail_HTML();
        }

        public void Restore_Click()
        {
			RestoreDeleted();
        }

        public void ClearTrash_Click()
        {
			clearTrash();
        }

        public void ManageRules_Click()
        {
			openRulesDialog();
        }

        public void OutlookImport_Click()
        {
			importFromOutlook();
        }

        public void EmlImport_Click()
        {
			importFromEml();
        }

        /// <summary>
        /// Repaints the list of the active group from the rows it holds (read state, category),
        /// without asking the database again.
        /// </summary>
        public void RefreshList()
        {
			// Looks only at direct children of the active group's container (no recursive search)
			// for a control named "grdc". Without an active group or container nothing is
			// repainted.
			DevExpress.XtraNavBar.NavBarGroup group = navBarAccounts.ActiveGroup;
			if (group == null || group.ControlContainer == null) return;

			Control[] grids = group.ControlContainer.Controls.Find("grdc", false);
			if (grids.Length > 0)
			{
				((DevExpress.XtraGrid.GridControl)grids[0]).RefreshDataSource();
			}
        }

		/// <summary>
		/// In the SetReadStatus calls the bool is the unread flag: false marks as read.
		/// </summary>
		private void MarkAsRead()
		{
			MailCentral.Instance.SetReadStatus(this.SelectedRows, false);
			RefreshList();
		}

		/// <summary>
		/// The single-mail variants serve the Today methods, which pass a mail loaded by id instead
		/// of the grid selection.
		/// </summary>
		private void MarkAsRead(BLL.Email mail)
		{
			MailCentral.Instance.SetReadStatus(mail, false);
			RefreshList();
		}

		private void MarkAsUnread()
		{
			MailCentral.Instance.SetReadStatus(this.SelectedRows, true);
			RefreshList();
			// Stopped so that the mark-as-read timer does not read the focused mail again.
			timer.Stop();
		}

		private void MarkAsUnRead(BLL.Email mail)
		{
			MailCentral.Instance.SetReadStatus(mail, true);
			RefreshList();
		}

        public void BringItToFront()
        {
			base.BringToFront();
        }

        /// <summary>
        /// InitializeGUI, ChangeLoadingStatus and AfterViewChanged are required by the interface
        /// and do nothing in this view.
        /// </summary>
        public void InitializeGUI()
        {
        }

		public void TodayNewMail()
		{
			this.NewMail_Click(false);
		}
		
		/// <summary>
		/// The Today methods take a database mail id, load the mail through getEmailById and run
		/// the same action the list offers.
		/// </summary>
		public void TodayOpenMail(int id)
		{
			BLL.Email mail = DataHandling.getEmailById(id);
			ShowMailFormReadOnly(mail);
		}
		
		public void TodayReplyMail(int id)
		{
			BLL.Email mail = DataHandling.getEmailById(id);
			openMailDetail(mail, MailDetail.Actions.Reply);
		}
		
		public void TodayForwardMail(int id)
		{
			BLL.Email mail = DataHandling.getEmailById(id);
			openMailDetail(mail, MailDetail.Actions.Forward);
		}
		
		public void TodayMarkAsRead(int id)
		{
			BLL.Email mail = DataHandling.getEmailById(id);
			this.MarkAsRead(mail);
		}
		
		public void TodayMarkAsUnRead(int id)
		{
			BLL.Email mail = DataHandling.getEmailById(id);
			this.MarkAsUnRead(mail);
		}
		
		public void TodayDeleteMail(int id)
		{
			BLL.Email mail = DataHandling.getEmailById(id);
			this.DeleteMail(mail);
		}
		
		/// <summary>
		/// Entry points for callers outside the module: a new mail to the given recipients, a
		/// read-only view of an EML file, or an editor filled from the given fields.
		/// </summary>
		public void ExternalCreateMail(string recipients)
		{
			openMailDetail(recipients);
		}
		
		public void ExternalOpenEmlFile(string emlFilepath)
		{
			ShowMailFormReadOnly(emlFilepath);
		}
		
		public void ExternalOpenEmailEditor(string to, string cc, string bcc, string subject, string body)
		{
			openMailDetail(to, cc, bcc, subject, body, true);
		}

        public void ChangeLoadingStatus(bool isLoading)
        {
        }

        public void AfterViewChanged()
        {
        }

        /// <summary>
        /// Undoes the subscriptions made in attachEvents, plus the mark-as-read timer and
        /// userLocalConfig.PropertyChanged. Removing a newly built delegate works because delegates
        /// compare equal by target and method. Until this runs, the singletons hold references to
        /// this view and keep calling its handlers.
        /// </summary>
        public void UnloadView()
        {
			try
			{
				if (timer != null)
				{
					timer.Stop();
					timer.Tick -= new EventHandler(timer_Tick);
					timer.Dispose();
				}

				EmailApp.Instance.MailSender.EmailSent -= new EventHandler<IntStringDataEventArgs>(MailSender_EmailSent);
				EmailApp.Instance.OnNotifierClicked -= new EventHandler(mainview_onNotifierClicked);
				userLocalConfig.PropertyChanged -= new PropertyChangedEventHandler(userLocalConfig_PropertyChanged);
				Networking.Networking.Instance.NewMailsLoaded -= new EventHandler<BLLEmailListEventArgs>(Instance_NewMailsLoaded);
				Networking.Networking.Instance.NewMailLoaded -= new EventHandler<BLLEmailEventArgs>(Instance_NewMailLoaded);
				MailCentral.Instance.MailReadStatusChanged -= new EventHandler<MCEmailEventArgs>(Instance_MailReadStatusChanged);
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine("EmailModule::IpadView::UnloadView: " + ex.ToString(), Tracer.MessageTypes.ERROR);
			}
        }
        #endregion

        /// <summary>
        /// Any exception is swallowed without a trace, and the subscriptions after the failing one
        /// are skipped.
        /// </summary>
        private void attachEvents()
        {
			try
			{
				EmailApp.Instance.MailSender.EmailSent += new EventHandler<IntStringDataEventArgs>(MailSender_EmailSent);
				EmailApp.Instance.OnNotifierClicked += new EventHandler(mainview_onNotifierClicked);
				Networking.Networking.Instance.NewMailsLoaded += new EventHandler<BLLEmailListEventArgs>(Instance_NewMailsLoaded);
				Networking.Networking.Instance.NewMailLoaded += new EventHandler<BLLEmailEventArgs>(Instance_NewMailLoaded);
				MailCentral.Instance.MailReadStatusChanged += new EventHandler<MCEmailEventArgs>(Instance_MailReadStatusChanged);
			}
			catch
			{
			}
        }

        #region Events of the mail sender, the loaders and MailCentral
        /// <summary>
        /// These events come from background threads; each handler goes on on the UI thread.
        /// A sent mail is filed in the sent folder, so only a list of sent mails changes.
        /// </summary>
        private void MailSender_EmailSent(object sender, IntStringDataEventArgs e)
        {
			try
			{
				if (InvokeRequired)
				{
					Invoke(new EventHandler<IntStringDataEventArgs>(MailSender_EmailSent), sender, e);
					return;
				}
				// Only a list showing the sent folder is reloaded.
				if (localFolderType == DataAccess.LocalFolderType.sent)
				{
					RefreshDataSource(false);
				}
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine("EmailModule::IpadView::EmailSent: " + ex.ToString(), Tracer.MessageTypes.ERROR);
			}
        }

        /// <summary>
        /// Both loader events lead to newMailsArrived, the single-mail event by wrapping its mail
        /// in a one-item array.
        /// </summary>
        private void Instance_NewMailsLoaded(object sender, BLLEmailListEventArgs e)
        {
			newMailsArrived(e.Emails);
        }

        private void Instance_NewMailLoaded(object sender, BLLEmailEventArgs e)
        {
			newMailsArrived(new BLL.Email[] { e.Email });
        }

        /// <summary>
        /// New mail in the folder shown (or in any folder while no single folder is shown)
        /// restarts timerEmail, so that a run of arriving mails reloads the list once, when the
        /// run pauses.
        /// </summary>
        private void newMailsArrived(IEnumerable<BLL.Email> mails)
        {
			try
			{
				if (InvokeRequired)
				{
					Invoke(new Action<IEnumerable<BLL.Email>>(newMailsArrived), mails);
					return;
				}
				// One matching mail is enough to restart the timer, so the loop stops there. A
				// currentFolderId of -1 lets mail from any folder match.
				foreach (BLL.Email mail in mails)
				{
					if (mail != null && (currentFolderId == -1 || mail.FolderId == currentFolderId))
					{
						timerEmail.Stop();
						timerEmail.Start();
						break;
					}
				}
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine("EmailModule::IpadView::NewMailsLoaded: " + ex.ToString(), Tracer.MessageTypes.ERROR);
			}
        }

        /// <summary>
        /// A mail was marked read or unread elsewhere (another window, the start page): its row
        /// in the list takes the new state.
        /// </summary>
        private void Instance_MailReadStatusChanged(object sender, MCEmailEventArgs e)
        {
			try
			{
				if (InvokeRequired)
				{
					Invoke(new EventHandler<MCEmailEventArgs>(Instance_MailReadStatusChanged), sender, e);
					return;
				}
				// Before the list has been loaded there are no rows to update.
				if (dtSource == null) return;

				// UNREAD holds the strings "1" and "0". The row filter is built from the local id,
				// e.g. id 42 gives "EMAILID = 42", and a row is written only when its value
				// differs.
				string unread = e.Email.unread ? "1" : "0";
				foreach (DataRow row in dtSource.Select("EMAILID = " + e.Email.localId))
				{
					if ((string)row["UNREAD"] != unread)
						row["UNREAD"] = unread;
				}
				RefreshList();
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine("EmailModule::IpadView::MailReadStatusChanged: " + ex.ToString(), Tracer.MessageTypes.ERROR);
			}
        }
        #endregion

        /// <summary>
        /// Drains imapMessagesToDownload, saving each message under
        /// MailDataRoot\&lt;MailAddress&gt;\&lt;Filename&gt; and raising AttachmentsLoaded for it. The
        /// first item is only peeked, so its folder is selected and recorded before the loop pops
        /// anything.
        /// </summary>
        private void ImapMessageSaver_DoWork(object sender, DoWorkEventArgs e)
        {
			// imapSaverRunning is cleared under the same lock whenever the stack is found empty or
			// an error ends the run, so code that adds items under that lock can tell whether the
			// saver must be started again. Items are popped, so the newest queued message is saved
			// first.
			int currentAccountId = 0;
			string currentFolderName = "";

			try
			{
				ImapMessageSaverItem first = null;
				lock (imapMessagesToDownload)
				{
					if (imapMessagesToDownload.Count > 0)
						first = imapMessagesToDownload.Peek();
					else
						imapSaverRunning = false;
				}
				if (first != null)
				{
					ImapMessageSaverItem item = first;
					using (Imap imap = ImapPool.Instance.GetConnection(item.Account))
					{
						imap.SelectFolder(item.FolderName);
						currentAccountId = item.Account.AccountId;
						currentFolderName = item.FolderName;
					}
				}
				else
				{
					return;
				}
				while (true)
				{
					ImapMessageSaverItem item;
					lock (imapMessagesToDownload)
					{
						if (imapMessagesToDownload.Count == 0)
						{
							imapSaverRunning = false;
							break;
						}
						item = imapMessagesToDownload.Pop();
					}
					string targetFilename = Path.Combine(EmailApp.Instance.MailDataRoot, item.Account.MailAddress);
					targetFilename = Path.Combine(targetFilename, item.Filename);
                using (Imap imap = ImapPool.Instance.GetConnection(item.Account))
                {
                   // The folder is selected again only when the pooled connection stands on
                   // another folder; the account id and folder name are recorded at the same time.
                   if (imap.CurrentFolder == null || imap.CurrentFolder.Name != item.FolderName)
                   {
                      imap.SelectFolder(item.FolderName);
                      currentAccountId = item.Account.AccountId;
                      currentFolderName = item.FolderName;
                   }

						MailMessage message = imap.GetMailMessage(item.MessageId);
						message.Save(targetFilename);

						//file saved event
						MailMessageEventArgs args = new MailMessageEventArgs(message);

						args.EmailId = item.EmailId;
						args.FolderId = item.FolderId;

						// The event is raised on the worker thread, so its handlers must marshal
						// to the UI thread themselves.
						if (attachmentsLoaded != null)
						{
							attachmentsLoaded(this, args);
						}
						
						// Cancellation is checked after each saved message, and the loop ends with
						// the remaining items still on the stack.
						if (e.Cancel)
						{
							break;
						}
					}
				}
			}
			catch (Exception ex)
			{
				// An error stops the whole run; it is logged and the running flag is cleared under
				// the lock.
				Tracer.Instance.WriteLine("EmailModule::IpadView::ImapMessageSaver_DoWork::EX: " + ex.ToString(), Tracer.MessageTypes.ERROR);
				lock (imapMessagesToDownload)
					imapSaverRunning = false;
			}
        }

        /// <summary>
        /// The components container is disposed only on an explicit dispose, and the base control
        /// is always disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
        }
    }
}
