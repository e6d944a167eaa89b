/*
 * Carries out the user's mail and folder actions for the mail list and folder tree views, working
 * on two kinds of store. IMAP folders have their changes sent to the server through a connection
 * from EmailApp or the IMAP pool and recorded through DataHandling. Local folders only have their
 * database records and files under the mail data folders changed. Bulk actions group the selected
 * grid rows first by ACCOUNTID and then by FOLDERID, so each group needs one server folder
 * selection. Single mails arrive as Email records and are turned into Rebex MailMessage objects
 * from a cached .eml file, the import folder or the server. Marking a local mail read also runs
 * the read-receipt handling, which may show a dialog and queue a reply in the outbox.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using EmailModule.EmailDB.BLL;
using EmailModule.EmailDB.BLL.Rules;
using EmailModule.EmailDB.Utility;
using EmailModule.EmailDB.Views;
using EmailModule.Reports;
using EmailModule.Res;
using EmailModule.Rules;
using Rebex.Mail;
using Rebex.Mime;
using Rebex.Net;
using Tracer = global::BLL.Trace.Tracer;

 
namespace EmailModule.EmailDB 
{
	public static class CommonViewFunctions
	{
		#region QuickRule
		/// <summary>
		/// Builds a rule from the focused mail through the SimpleRuleCreator dialog and stores it
		/// as active. A null mail or a cancelled dialog does nothing.
		/// </summary>
		internal static void CreateQuickRule(Email FocusedEmail)
		{
			if (FocusedEmail == null)
				return;

			SimpleRuleCreator simpleRuleCreator = new SimpleRuleCreator(FocusedEmail);
			if (simpleRuleCreator.ShowDialog() == DialogResult.OK)
			{
				MailRule rule = simpleRuleCreator.CreateRule();
				rule.IsActive = true;

				// Create for all accounts
				if (FocusedEmail.AccountId == Constants.ImportedAccountId)
				{
					// For an imported mail, the same rule object is stamped with each POP
					// account's id in turn and Create runs once per account. With two POP accounts
					// it runs twice; with none, no rule is stored.
					foreach (MailAccount account in EmailApp.Instance.PopAccounts)
					{
						rule.AccountId = account.AccountId;
						rule.Create(EmailApp.Instance.DataAccess);
					}
				}
				// Create for specific account
				else
				{
					rule.AccountId = FocusedEmail.AccountId;
					rule.Create(EmailApp.Instance.DataAccess);
				}
			}
		}
		#endregion

		#region Folders
		/// <summary>
		/// Opens the new-folder dialog under the folder with the given id and reports whether a
		/// folder was made; an unknown id returns false. The folder's IsImap flag, not the account,
		/// picks the server path or the local path.
		/// </summary>
		internal static bool CreateMailFolder(int CurrentFolderId, MailAccount CurrentAccount)
		{
			MailFolder currentFolder = DataHandling.getFolderById(CurrentFolderId);
			if (currentFolder == null) return false;
			if (currentFolder.IsImap)
			{
				return createImapFolder(currentFolder, CurrentAccount);
			}
			else
			{
				return createLocalFolder(currentFolder, CurrentAccount);
			}
		}

		/// <summary>
		/// The folder is created on the server first and recorded locally only after that call
		/// returns, so a failed server call leaves no local record.
		/// </summary>
		private static bool createImapFolder(MailFolder CurrentFolder, MailAccount CurrentAccount)
		{
			NewFolderView newFolder = new NewFolderView(CurrentAccount, CurrentFolder, CurrentFolder.IsImap);
			newFolder.ShowFolders();
			if (newFolder.ShowDialog() == DialogResult.OK)
			{
				// The connection uses the account looked up from the folder's AccountID, while the
				// new record takes CurrentAccount's id.
				MailAccount account = DataHandling.getAccountById(CurrentFolder.AccountID);
				using (Imap imap = EmailApp.GetImap(account))
				{
					// An existing name returns false without touching the database, the same
					// result as a cancelled dialog, so callers cannot tell the two apart.
					if (imap.FolderExists(newFolder.FolderName))
						return false;
					else
					{
						try
						{
							imap.CreateFolder(newFolder.FolderName);
						}
						catch (ImapException exi)
						{
							// A server refusal is shown with the account's incoming server as
							// caption and then rethrown to the caller, so no local record is
							// written.
							XtraMessageBox.Show(exi.Message, account.InServer, MessageBoxButtons.OK,
							                    MessageBoxIcon.Error);
							throw exi;
						}
					}

					// register the new imap folder locally
					new MailFolder
					{
						FolderName = newFolder.FolderName,
						DisplayName = newFolder.DisplayName,
						IsImap = true,
						ParentFolderID = newFolder.ParentFolderId,
						IsIncoming = newFolder.IsIncoming,
						AccountID = CurrentAccount.AccountId
					}.Create(EmailApp.Instance.DataAccess);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// No server is contacted; the new record gets AccountID -1 rather than the current
		/// account's id.
		/// </summary>
		private static bool createLocalFolder(MailFolder CurrentFolder, MailAccount CurrentAccount)
		{
			NewFolderView newFolder = new NewFolderView(CurrentAccount, CurrentFolder, CurrentFolder.IsImap);
			newFolder.ShowFolders();
			if (newFolder.ShowDialog() == DialogResult.OK)
			{
				new MailFolder
				{
					FolderName = newFolder.FolderName,
					DisplayName = newFolder.DisplayName,
					IsImap = false,
					ParentFolderID = newFolder.ParentFolderId,
					IsIncoming = newFolder.IsIncoming,
					AccountID = -1
				}.Create(EmailApp.Instance.DataAccess, true);
				return true;
			}
			return false;
		}
		#endregion

		#region RenameFolder
		/// <summary>
		/// Shows the rename dialog with the folder's current name and the hierarchy delimiter: "/"
		/// for local folders, the account's ImapDelimiter for IMAP ones. Returns true once the
		/// rename is stored, and false for an unknown id, a cancelled dialog or an IMAP name that
		/// already exists.
		/// </summary>
		internal static bool RenameFolder(int CurrentFolderId)
		{
			MailFolder currentFolder = DataHandling.getFolderById(CurrentFolderId);
			if (currentFolder == null) return false;

			MailAccount currentAccount = null;
			string currentName = currentFolder.FolderName;
			string delimiter = "/";
			if (currentFolder.IsImap)
			{
				currentAccount = DataHandling.getAccountById(currentFolder.AccountID);
				delimiter = currentAccount.ImapDelimiter;
			}

			RenameFolder renameFolder = new RenameFolder(currentName, delimiter);
			if (renameFolder.ShowDialog() == DialogResult.OK)
			{
				// rename on imap server
				if (currentFolder.IsImap)
				{
					// The server rename comes before the local update, so if RenameFolder throws,
					// the record keeps its old names.
					using (Imap imap = EmailApp.GetImap(currentAccount))
					{
						if (imap.FolderExists(renameFolder.NewFolderName))
							return false;
						imap.RenameFolder(currentFolder.FolderName, renameFolder.NewFolderName);
						currentFolder.DisplayName = renameFolder.NewDisplayName;
						currentFolder.FolderName = renameFolder.NewFolderName;
						// The IMAP record is renamed with an empty old name, while the local
						// branch below passes the previous FolderName to Rename.
						currentFolder.Rename(EmailApp.Instance.DataAccess, string.Empty);
					}
				}
				else
				{
					currentFolder.FolderName = renameFolder.NewFolderName;
					currentFolder.DisplayName = renameFolder.NewDisplayName;
					currentFolder.Rename(EmailApp.Instance.DataAccess, currentName);
				}
				return true;
			}
			return false;
		}
		#endregion

		#region deleteTextFolder
		/// <summary>
		/// Deletes a folder only if it has no child folders and the user confirms; either refusal
		/// returns false without changes.
		/// </summary>
		internal static bool DeleteFolder(int CurrentFolderId)
		{
			MailFolder currentFolder = DataHandling.getFolderById(CurrentFolderId);
			if (currentFolder == null) return false;

			string currentName = currentFolder.FolderName;

			if (DataHandling.folderHasChildFolders(CurrentFolderId))
			{
				XtraMessageBox.Show(Strings.MSG_IMAPCHILDS, Strings.MSG_IMAPCHILDS_CAPTION,
									MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}

			if (XtraMessageBox.Show(Strings.DELETE_LOCALFOLDER, Constants.ProgramName,
									MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
				return false;
			
			if (currentFolder.IsImap)
			{
				MailAccount account = DataHandling.getAccountById(currentFolder.AccountID);
				// Stored names use "/" and are turned into the server's form before use; with the
				// delimiter "." the name "INBOX/Old" becomes "INBOX.Old".
				currentName = currentName.Replace("/", account.ImapDelimiter);
				using (Imap im = EmailApp.GetImap(account))
				{
					// The server folder is selected and deleted before the local record goes, so a
					// failing server call throws and leaves the record in place.
					im.SelectFolder(currentName);
					im.DeleteFolder(currentName);
					DataHandling.DeleteFolder(CurrentFolderId);
				}
			}
			else
			{
				// delete the mails, the folder record and the local files
				DataHandling.DeleteMailsOfFolder(CurrentFolderId);
				// Mails go before their folder record, and the folder's files go last, using the
				// name read before any change.
				DataHandling.DeleteFolder(CurrentFolderId);
				IOMaster.deleteLocalFolder(currentName);
			}
			return true;
		}
		#endregion

		#region Trash
		/// <summary>
		/// True when the id matches any trash folder of any account; the whole list is fetched and
		/// searched on every call.
		/// </summary>
		internal static bool IsTrashFolder(int FolderId)
		{
			List<MailFolder> trashFolders = DataHandling.getAllTrashFolders();
			if (trashFolders.Find(o => o.FolderID == FolderId) != null) return true;
			return false;
		}
		#endregion

		#region Folder tree
		/// <summary>
		/// The folders of the tree views, the virtual ones included, and each folder's type by id.
		/// </summary>
		internal static List<MailFolder> GetTreeFolders(out Dictionary<int, MailFolder.MailFolderType> folderTypes)
		{
			// The indexer is used instead of Add, so a repeated folder id keeps the last type
			// rather than throwing.
			List<MailFolder> folders = DataHandling.getAllFolders(true);
			folderTypes = new Dictionary<int, MailFolder.MailFolderType>();
			foreach (MailFolder folder in folders)
				folderTypes[folder.FolderID] = getFolderType(folder);
			return folders;
		}

		/// <summary>
		/// Virtual folders (negative ids) are virt, IMAP folders imap; local folders are typed by
		/// the fixed names DataAccess creates them with; user-made local folders count as incoming.
		/// </summary>
		private static MailFolder.MailFolderType getFolderType(MailFolder folder)
		{
			// Order matters: a negative id is virt even if IsImap is set, and IsImap wins over the
			// fixed names, so an IMAP folder named "trash" is typed imap.
			if (folder.FolderID < 0) return MailFolder.MailFolderType.virt;
			if (folder.IsImap) return MailFolder.MailFolderType.imap;
			switch (folder.FolderName)
			{
				case "data":
				case "localfolders":
					return MailFolder.MailFolderType.none;
				case "outbox":
					return MailFolder.MailFolderType.outgoing;
				case "sent":
					return MailFolder.MailFolderType.sent;
				case "draft":
					return MailFolder.MailFolderType.draft;
				case "trash":
					return MailFolder.MailFolderType.trash;
				// Any other local name, such as one the user created, falls through to incoming.
				default:
					return MailFolder.MailFolderType.incoming;
			}
		}
		#endregion

		#region ForManager
		// methodes are for handling single and multiple mails
		// used by mailview and treeview
		internal static Dictionary<int, List<System.Data.DataRowView>> SortSelectedMailsByAccountRow(List<System.Data.DataRowView> SelectedRows)
		{
			// Groups the selected rows by their ACCOUNTID column, keeping selection order within
			// each group. Rows from accounts 3, 5, 3 give {3: [first, third], 5: [second]}. A
			// DBNull ACCOUNTID makes the cast throw.
			Dictionary<int, List<System.Data.DataRowView>> sortJob = new Dictionary<int, List<System.Data.DataRowView>>();
			int accounId;
			foreach (System.Data.DataRowView row in SelectedRows)
			{
				accounId = (int)row["ACCOUNTID"];
				if (!sortJob.ContainsKey(accounId))
				{
					sortJob.Add(accounId, new List<System.Data.DataRowView>());
				}
				sortJob[accounId].Add(row);
			}
			return sortJob;
		}

		internal static Dictionary<int, List<System.Data.DataRowView>> SortSelectedMailsByFolderRow(List<System.Data.DataRowView> SelectedMails)
		{
			// Same grouping by FOLDERID. Callers run it on one account's rows, so each group can
			// be handled with a single folder selection.
			Dictionary<int, List<System.Data.DataRowView>> folderJob = new Dictionary<int, List<System.Data.DataRowView>>();
			int folderId;
			foreach (System.Data.DataRowView row in SelectedMails)
			{
				folderId = (int)row["FOLDERID"];
				if (!folderJob.ContainsKey(folderId))
				{
					folderJob.Add(folderId, new List<System.Data.DataRowView>());
				}
				folderJob[folderId].Add(row);
			}
			return folderJob;
		}
		#endregion

		#region saveMails
		/// <summary>
		/// Joins a file name taken from a mail onto the target folder and throws ArgumentException
		/// when the resolved path leaves that folder. Both paths are expanded with GetFullPath, and
		/// the base gets exactly one trailing separator. Folder C:\out with name ..\x.png resolves
		/// to C:\x.png, which does not start with C:\out\, and is refused; ..\outer\x.png is
		/// refused too because the separator is part of the prefix. The comparison ignores case,
		/// and an empty folder counts as ".".
		/// </summary>
		private static string combineWithinFolder(string folder, string name)
		{
			string path = System.IO.Path.Combine(folder, name);
			string baseFull = System.IO.Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder)
				.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar)
				+ System.IO.Path.DirectorySeparatorChar;
			string full = System.IO.Path.GetFullPath(path);
			if (!full.StartsWith(baseFull, System.StringComparison.OrdinalIgnoreCase))
				throw new System.ArgumentException("File name points outside the target folder: " + name);
			return path;
		}

		/// <summary>
		/// Saves the message as an .eml named after its cleaned subject without replacing a file.
		/// If "Hello.eml" exists, the loop tries "Hello (1).eml", then "Hello (2).eml", until a
		/// free name turns up. Exceptions from Save reach the caller.
		/// </summary>
		internal static void SaveMailMessage_EML(MailMessage msg, string targetFolder)
		{
			string cleanedFileName = global::EmailModule.Utility.makeSafeFileName(msg.Subject);
			string fileName = cleanedFileName + ".eml";
			string targetPath = System.IO.Path.Combine(targetFolder, fileName);
			int cnt = 1;
			while (System.IO.File.Exists(targetPath))
			{
				fileName = string.Format(cleanedFileName + " ({0})" + ".eml", cnt);
				targetPath = System.IO.Path.Combine(targetFolder, fileName);
				cnt++;
			}
			msg.Save(targetPath);
		}

		/// <summary>
		/// Writes the mail as an HTML file under the given name in targetFolder, with its images
		/// beside it so the page can show them. All exceptions are logged and swallowed, so the
		/// caller gets no sign of failure.
		/// </summary>
		internal static void SaveMailMessage_HTML(string targetFolder, string fileName, MailMessage msg)
		{
			try
			{
				string filePath = System.IO.Path.Combine(targetFolder, fileName);				

				#region save inline attachments beforehand
				
				// Inline resources are written first, each named by its Content-ID when it has
				// one, because the body's "cid:" references are rewritten to "./" below.
				// src="cid:logo1" then points at the file logo1 in the same folder. A resource
				// that fails, including a name that leaves the folder, is logged and skipped.
				if (msg.Resources.Count > 0)
				{
					foreach (LinkedResource resource in msg.Resources)
					{
						try
						{
							string targetName;
							if (resource.ContentId != null)
							{
								targetName = combineWithinFolder(targetFolder, resource.ContentId.Id);
							}
							else
							{
								targetName = combineWithinFolder(targetFolder, resource.FileName);
							}
							resource.Save(targetName);
						}
						catch (System.Exception exi)
						{
							Tracer.Instance.WriteLine("MailView_ViewMail::Unable to save linked ressource: " + exi.Message, Tracer.MessageTypes.Error);
						}
					}
				}

				if(msg.Attachments.Count > 0)
				{
					foreach (Attachment attachment in msg.Attachments)
					{
						// Only attachments ending in lowercase .jpg, .gif or .png are saved; any
						// other attachment, and the same endings in capitals, are left out.
						if (attachment.FileName.EndsWith(".jpg") || attachment.FileName.EndsWith(".gif") || attachment.FileName.EndsWith(".png"))
						{
							try
							{
								string attachmentFilePath = combineWithinFolder(targetFolder, attachment.FileName);
								attachment.Save(attachmentFilePath);
							}
							catch (System.Exception exi)
							{
								Tracer.Instance.WriteLine("MailView_ViewMail::Unable to save attachment: " + exi.Message, Tracer.MessageTypes.Error);
							}
						}
					}
				}
				#endregion


				string content;
				if (msg.HasBodyHtml)
				{
					// Script and iframe blocks and script attributes are removed from an HTML body
					// before it is written; a text-only mail is wrapped in HTML instead.
					content = global::EmailModule.Utility.StripBlock(msg.BodyHtml, "script");
					content = global::EmailModule.Utility.StripBlock(content, "iframe");
					content = global::EmailModule.Utility.StripScriptAttributes(content);
					content = content.Replace("cid:", @"./");
				}
				else
				{
					content = global::EmailModule.Utility.SurroundWithHtml(msg.BodyText);
				}

				// WriteAllText creates or replaces the file and writes UTF-8.
				System.IO.File.WriteAllText(filePath, content, System.Text.Encoding.UTF8);


			}
			catch (System.Exception exi)
			{
				Tracer.Instance.WriteLine("EmailModule::MailView::SaveContentToHtml::EX: " + exi.ToString(),
										  Tracer.MessageTypes.Error);
			}
		}

		/// <summary>
		/// <remarks>
		/// does not perform overwriting if identical file already exists
		/// </remarks>
		/// </summary>
		internal static void SaveMailMessage_HTML(string targetFolder, MailMessage msg)
		{
			try
			{
				// Same output as the overload above, but the file name comes from the subject with
				// the " (n)" counter used for .eml files, so an existing HTML file is kept.
				string cleanedFileName = global::EmailModule.Utility.makeSafeFileName(msg.Subject);
				string fileName = cleanedFileName + ".html";
				string targetPath = System.IO.Path.Combine(targetFolder, fileName);
				int cnt = 1;
				while (System.IO.File.Exists(targetPath))
				{
					fileName = string.Format(cleanedFileName + " ({0})" + ".html", cnt);
					targetPath = System.IO.Path.Combine(targetFolder, fileName);
					cnt++;
				}

				#region save inline attachments beforehand

				if (msg.Resources.Count > 0)
				{
					foreach (LinkedResource resource in msg.Resources)
					{
						try
						{
							string attfilePath;
							if (resource.ContentId != null)
							{
								attfilePath = combineWithinFolder(targetFolder, resource.ContentId.Id);
							}
							else
							{
								attfilePath = combineWithinFolder(targetFolder, resource.FileName);
							}
							resource.Save(attfilePath);
						}
						catch (System.Exception exi)
						{
							Tracer.Instance.WriteLine("MailView_ViewMail::Unable to save linked ressource: " + exi.Message, Tracer.MessageTypes.Error);
						}
					}
				}

				if (msg.Attachments.Count > 0)
				{
					foreach (Attachment attachment in msg.Attachments)
					{
						if (attachment.FileName.EndsWith(".jpg") || attachment.FileName.EndsWith(".gif") || attachment.FileName.EndsWith(".png"))
						{
							try
							{
								string attachmentFilePath = combineWithinFolder(targetFolder, attachment.FileName);
								attachment.Save(attachmentFilePath);
							}
							catch (System.Exception exi)
							{
								Tracer.Instance.WriteLine("MailView_ViewMail::Unable to save attachment: " + exi.Message, Tracer.MessageTypes.Error);
							}
						}
					}
				}
				#endregion


				string content;
				if (msg.HasBodyHtml)
				{
					content = global::EmailModule.Utility.StripBlock(msg.BodyHtml, "script");
					content = global::EmailModule.Utility.StripBlock(content, "iframe");
					content = global::EmailModule.Utility.StripScriptAttributes(content);
					content = content.Replace("cid:", @"./");
				}
				else
				{
					content = global::EmailModule.Utility.SurroundWithHtml(msg.BodyText);
				}

				System.IO.File.WriteAllText(targetPath, content, System.Text.Encoding.UTF8);


			}
			catch (System.Exception exi)
			{
				Tracer.Instance.WriteLine("EmailModule::MailView::SaveContentToHtml::EX: " + exi.ToString(),
										  Tracer.MessageTypes.Error);
			}
		}
		#endregion

		#region DeleteMails
		/// <summary>
		/// The trash here is the fixed local "trash" folder, not the account's own trash. Mails
		/// already in it are removed for good, records and files; mails elsewhere are moved there.
		/// </summary>
		internal static void DeletePopMails(int CurrentFolderId, List<System.Data.DataRowView> SelectedRows)
		{
			// if folder id is in local pop trashfolder
			// then delete finally
			int currentFolderId = CurrentFolderId;
			int popTrashFolderId = DataHandling.getLocalPopFolder("trash").FolderID;
			if (currentFolderId == popTrashFolderId)
			{
				deletePopMailsFinally(SelectedRows);
			}
			else
			{
				movePopMailsToFolder(currentFolderId, popTrashFolderId, SelectedRows);
			}
		}

		/// <summary>
		/// This single-mail form compares against the trash of the mail's own account instead, then
		/// removes for good or moves in the same way.
		/// </summary>
		internal static void DeletePopMails(Email mail)
		{
			MailAccount account = DataHandling.getAccountById(mail.AccountId);
			int currentFolderId = mail.FolderId;
			int accountTrashFolderId = DataHandling.getTrashIdOfAccount(account);
			if (currentFolderId == accountTrashFolderId)
			{
				deletePopMailsFinally(mail);
			}
			else
			{
				movePopMailsToFolder(currentFolderId, accountTrashFolderId, mail);
			}
		}

		private static void deletePopMailsFinally(List<System.Data.DataRowView> SelectedRows)
		{
			// Records are deleted before the files, and both calls take the same row list.
			DataHandling.DeleteMails(SelectedRows);
			IOMaster.deleteMails(SelectedRows);
		}

		private static void deletePopMailsFinally(Email mail)
		{
			// Wraps the mail in a one-item list for the list-based DataHandling and IOMaster
			// calls.
			List<Email> rows = new List<Email>();
			rows.Add(mail);
			DataHandling.DeleteMails(rows);
			IOMaster.deleteMails(rows);
		}

		/// <summary>
		/// Empties an account's trash, and only when the given folder is that trash; any other
		/// folder returns without change.
		/// </summary>
		internal static void DeleteLocalTrash(MailAccount account, int CurrentFolderId)
		{
			// if folder id is in local pop trashfolder
			// then delete finally
			int folderToHandle = CurrentFolderId;
			int trashFolderId = DataHandling.getTrashIdOfAccount(account);
			if (trashFolderId != folderToHandle) return;

			// The mails are read before their records are deleted, because the file deletion needs
			// that list.
			List<Email> rows = DataHandling.getMailsOfFolder(trashFolderId);
			DataHandling.DeleteMailsOfFolder(trashFolderId);
			IOMaster.deleteMails(rows);
		}
		#endregion

		#region MovePopMails
		private static void movePopMailsToFolder(int folderFromId, int folderToId, System.Collections.Generic.List<System.Data.DataRowView> SelectedRows)
		{
			DataHandling.MoveMails(folderFromId, folderToId, SelectedRows);
		}

		private static void movePopMailsToFolder(int sourceFolderId, int targetFolderId, Email mail)
		{
			// One-item list so the single mail goes through the same list-based MoveMails call.
			List<Email> rows = new List<Email>();
			rows.Add(mail);
			DataHandling.MoveMails(sourceFolderId, targetFolderId, rows);
		}

		internal static void MovePopMailsToFolder(int folderFromId, int folderToId, bool resetOriginFolderId, System.Collections.Generic.List<System.Data.DataRowView> SelectedRows)
		{
			// resetOriginFolderId is handed to DataHandling.MoveMails unchanged.
			DataHandling.MoveMails(folderFromId, folderToId, resetOriginFolderId, SelectedRows);
		}

		internal static void MoveVirtualMailsToFolder(int folderToId, System.Collections.Generic.List<System.Data.DataRowView> SelectedRows)
		{
			// Moves rows shown in a virtual folder, which can come from several accounts and
			// folders. They are grouped by account, rows of IMAP accounts are skipped and stay
			// where they are, and each folder group is moved with its own source folder id.
			Dictionary<int, List<System.Data.DataRowView>> sortJob = SortSelectedMailsByAccountRow(SelectedRows);

			MailAccount ma;
			List<System.Data.DataRowView> rows;
			Dictionary<int, List<System.Data.DataRowView>> fsortJob;
			List<System.Data.DataRowView> mailsForFolder;
			foreach (int accountId in sortJob.Keys)
			{
				ma = GetCurrentAccount(accountId);
				if (ma.IsImap) continue;
				rows = sortJob[accountId];
				fsortJob = CommonViewFunctions.SortSelectedMailsByFolderRow(rows);
				foreach (int folderId in fsortJob.Keys)
				{
					mailsForFolder = fsortJob[folderId];
					DataHandling.MoveMails(folderId, folderToId, mailsForFolder);
				}
			}
		}
		#endregion

		#region LoadMailMessages
		internal static MailMessage LoadPopMailMessage(System.Data.DataRowView row, MailAccount account)
		{
			// Loads a local mail file from the account's save location for its folder, then from
			// the import folder, and returns null when neither holds the file.
			string filename = (string)row["FILENAME"];
			int folderId = (int)row["FOLDERID"];

			string directory = EmailApp.Instance.getEmailSaveLocation(account.AccountId, folderId);
			string path = System.IO.Path.Combine(directory, filename);
			if (!System.IO.File.Exists(path))
			{
				directory = System.IO.Path.Combine(EmailApp.Instance.MailDataLocalFolders, Strings.IMPORT_FOLDER_NAME);
				path = System.IO.Path.Combine(directory, filename);
				if (!System.IO.File.Exists(path))
				{
					// mail has been deleted! exit
					return null;
				}
			}

			MailMessage msg = new MailMessage();
			// TNEF decoding is switched on before Load so TNEF parts are decoded while loading.
			msg.Options |= MimeOptions.DecodeTnef;
			msg.Load(path);
			return msg;
		}

		internal static MailMessage LoadImapMailMessage(System.Data.DataRowView row, MailAccount account)
		{
			// IMAP mails are cached as files under MailDataRoot in a folder named after the
			// account's mail address. A cached file is loaded; otherwise the message is fetched by
			// its server id in its folder and written to the cache.
			MailMessage msg = new MailMessage();
			msg.Options |= MimeOptions.DecodeTnef;
			int folderId = (int)row["FOLDERID"];
			string fileName = (string)row["FILENAME"];

			string filePath = System.IO.Path.Combine(EmailApp.Instance.MailDataRoot, account.MailAddress);
			filePath = System.IO.Path.Combine(filePath, fileName);
			if (System.IO.File.Exists(filePath))
			{
				msg.Load(filePath);
			}
			else
			{
				using (Imap imapConnection = Networking.ImapPool.Instance.GetConnection(account))
				{
					MailFolder fold = null;
					bool hadMail = false;
					try
					{
						fold = DataHandling.getFolderById(folderId);
						imapConnection.SelectFolder(fold.FolderName);

						string id = (string)row["EMAILIDSERVER"];
						msg = imapConnection.GetMailMessage(id);
						msg.Save(filePath);
						hadMail = true;
					}
					catch
					{
						// Any failure of the first attempt, including a failed cache save after a
						// successful fetch, disconnects the pooled connection and falls through to
						// one retry.
						if (imapConnection != null) imapConnection.Disconnect();
					}
					// The retry uses a new pooled connection and does not write the cache. An
					// ImapException from it reaches the caller.
					if (!hadMail)
					{
						try
						{
							if (fold == null)
							{
								fold = DataHandling.getFolderById(folderId);
							}
							using (Imap retryConnection = Networking.ImapPool.Instance.GetConnection(account))
							{
								retryConnection.SelectFolder(fold.FolderName);

								string id = (string)row["EMAILIDSERVER"];
								msg = retryConnection.GetMailMessage(id);
							}
						}
						catch (ImapException exImap)
						{
							throw exImap;
						}
					}
				}
			}
			return msg;
		}

		/// <summary>
		/// An IMAP mail with attachments that is not cached yet: the message built from its header
		/// and bodies, shown at once while the whole message is downloaded, and the folder it is
		/// in. Null for any other mail, which LoadImapMailMessage loads whole.
		/// </summary>
		internal static MailMessage LoadImapMailHeader(System.Data.DataRowView row, MailAccount account, out MailFolder folder)
		{
			// folder stays null when the mail is cached and null is returned at once.
			folder = null;
			string filePath = System.IO.Path.Combine(System.IO.Path.Combine(EmailApp.Instance.MailDataRoot, account.MailAddress), (string)row["FILENAME"]);
			if (System.IO.File.Exists(filePath))
				return null;

			folder = DataHandling.getFolderById((int)row["FOLDERID"]);
			ImapMessageInfo info;
			using (Imap imap = Networking.ImapPool.Instance.GetConnection(account))
			{
				imap.SelectFolder(folder.FolderName);
				// Only the standard fields are fetched, not the whole message, and HasAttachment
				// decides whether a partial message is returned.
				info = imap.GetMessageInfo((string)row["EMAILIDSERVER"], ImapListFields.Standard);
			}
			if (!info.HasAttachment)
				return null;

			// Only addresses, date, subject and bodies are copied; attachments and other headers
			// are left out.
			MailMessage partialMessage = new MailMessage();
			partialMessage.From = info.From;
			partialMessage.To = info.To;
			partialMessage.CC = info.CC;
			partialMessage.Date = info.Date;
			partialMessage.Subject = info.Subject;
			partialMessage.BodyText = info.BodyText;
			partialMessage.BodyHtml = info.BodyHtml;
			return partialMessage;
		}

		/// <summary>
		/// An .eml file from outside is copied into the import folder and stored as a mail of the
		/// import account, so that the read-only window's actions work on a stored mail.
		/// </summary>
		internal static Email StoreExternalEml(string emlFilePath, out MailMessage msg, out string copyPath)
		{
			// The copy is named from the import account id and a new GUID, such as "7_<guid>.eml",
			// so repeated imports of one file do not collide. CreateDirectory does nothing when
			// the folder already exists.
			int accountId = DataHandling.getImportedAccountId();
			int folderId = DataHandling.getImportedFolderId();
			string saveFolder = System.IO.Path.Combine(EmailApp.Instance.MailDataLocalFolders, Strings.IMPORT_FOLDER_NAME);
			System.IO.Directory.CreateDirectory(saveFolder);
			string filename = accountId + "_" + System.Guid.NewGuid() + ".eml";
			copyPath = System.IO.Path.Combine(saveFolder, filename);

			msg = new MailMessage();
			msg.Load(emlFilePath);
			// The message is loaded and saved again rather than copied as a file, and the record
			// is read from the copy, so it matches the stored file.
			msg.Save(copyPath);

			Email mail = new Email();
			mail.ReadFromfile(copyPath, filename, accountId, folderId);
			mail.Create(EmailApp.Instance.DataAccess, false);
			return mail;
		}
		#endregion

		#region Delivery notification
		private static void handleDeliveryNotification(int EmailId)
		{
			// Runs when a local mail is marked read. If the message asks for a receipt, the
			// account setting decides: always sends one, ask shows a dialog naming the sender, and
			// any other setting sends none.
			Email em = DataHandling.getEmailById(EmailId);
			MailAccount ma = GetCurrentAccount(em.AccountId);
			MailMessage msg = GetMailMessage(em, ma);
			if (global::EmailModule.Utility.requestsReceipt(msg))
			{
				if (ma.RespondReadReceipt == MailAccount.receiptOptions.always)
				{
					RespondReceiptRequest(msg, ma);
				}
				else if (ma.RespondReadReceipt == MailAccount.receiptOptions.ask)
				{
					// The dialog names the first sender by display name, or by address when the
					// display name is empty.
					string txt = msg.From[0].DisplayName;
					if (string.IsNullOrEmpty(txt)) txt = msg.From[0].Address;
					ReadRequestMessageBox box = new ReadRequestMessageBox();
					box.lblInfo.Text = string.Format(Strings.RECEIPT_TEXT, txt);
					box.StartPosition = FormStartPosition.CenterScreen;
					if (box.ShowDialog() == DialogResult.Yes)
					{
						RespondReceiptRequest(msg, ma);
					}
				}
				
				// save the headerremoved message file to prevent further notification requests for this message
				string msgFilePath = EmailApp.Instance.getAccountPath(ma.AccountId);
				// The rewritten file goes to the account path under the mail's file name,
				// whichever setting applied.
				string msgFileName = System.IO.Path.Combine(msgFilePath, em.Filename);
				msg.Headers.Remove("Return-Receipt-To");
				msg.Headers.Remove("Disposition-Notification-To");
				msg.Save(msgFileName);
				
			}
		}
		#endregion

		internal static MailAccount GetCurrentAccount(int accountId)
		{
			// Never returns null: the all-accounts id and an unknown id both give
			// Constants.DummyAccount, so callers can read IsImap without a null check.
			if (accountId == Constants.AllAccountsId) return Constants.DummyAccount;
			MailAccount ma = DataHandling.getAccountById(accountId);
			if (ma == null) return Constants.DummyAccount;
			return ma;
		}

		#region GetMailMessage
		/// <summary>
		/// Gets the Rebex MailMessage object for this Email from its local file
		/// or, for imap accounts without a local file, from the imap server.
		/// If the local file of a non-imap mail is missing, it is loaded from the import folder.
		/// </summary>
		/// <exception cref="ImapException">if something's wrong with the actual imap connection</exception>
		internal static MailMessage GetMailMessage(Email mail)
		{
			// Resolves the account from the mail itself. For IMAP mails a cached file wins;
			// otherwise the message is downloaded from its folder by EmailIdServer and not cached.
			// A null account takes the local branch. The folder looked up here is used only for
			// the download.
			MailFolder fold = DataHandling.getFolderById(mail.FolderId);
			MailAccount account = DataHandling.getAccountById(mail.AccountId);
			MailMessage Msg = new MailMessage();
			Msg.Options |= MimeOptions.DecodeTnef;

			string loc = EmailApp.Instance.getAccountPath(mail.AccountId);
			string file = System.IO.Path.Combine(loc, mail.Filename);

			if (account != null && account.IsImap)
			{
				if (System.IO.File.Exists(file))
				{
					Msg.Load(file);
				}
				else
				{
					using (Imap imap = Networking.ImapPool.Instance.GetConnection(account))
					{
						imap.SelectFolder(fold.FolderName);
						Msg = imap.GetMailMessage(mail.EmailIdServer);
					}
				}
			}
			else
			{
				// A local mail missing from the account path is loaded from the import folder; if
				// it is missing there too, Load throws.
				if (!System.IO.File.Exists(file))
				{
					file = System.IO.Path.Combine(EmailApp.Instance.MailDataLocalFolders, 
						Strings.IMPORT_FOLDER_NAME, mail.Filename);
				}
				Msg.Load(file);
			}
			return Msg;
		}

		internal static MailMessage GetMailMessage(Email mail, MailAccount account)
		{
			// Same lookup as the overload above, with the account supplied by the caller instead
			// of read from the mail.
			MailFolder fold = DataHandling.getFolderById(mail.FolderId);
			MailMessage Msg = new MailMessage();
			Msg.Options |= MimeOptions.DecodeTnef;
			
			string loc = EmailApp.Instance.getAccountPath(mail.AccountId);
			string file = System.IO.Path.Combine(loc, mail.Filename);

			if (account != null && account.IsImap)
			{
				if (System.IO.File.Exists(file))
				{
					Msg.Load(file);
				}
				else
				{
					using (Imap imap = Networking.ImapPool.Instance.GetConnection(account))
					{
						imap.SelectFolder(fold.FolderName);
						Msg = imap.GetMailMessage(mail.EmailIdServer);
					}
				}
			}
			else
			{
				if (!System.IO.File.Exists(file))
				{
					file = System.IO.Path.Combine(EmailApp.Instance.MailDataLocalFolders,
						Strings.IMPORT_FOLDER_NAME, mail.Filename);
				}
				Msg.Load(file);
			}
			return Msg;
		}
		#endregion

		#region Receipt
		/// <summary>
		/// Builds the read receipt for orgMessage, stores it as a read mail in the outbox and
		/// starts sending. Any failure is logged and swallowed.
		/// </summary>
		private static void RespondReceiptRequest(MailMessage orgMessage, MailAccount account)
		{
			// builds a new message Object
			// save it to file
			// get a new database record
			// put this email directly to Outbox
			try
			{
				// businesslogic per Email to file
				string newName = string.Format("{0}_{1}.eml", account.AccountId, System.Guid.NewGuid());
				string SaveDir = System.IO.Path.Combine(EmailApp.Instance.MailDataRoot, account.MailAddress);
				string fn = System.IO.Path.Combine(SaveDir, newName);
				MailFolder fold = DataHandling.getOutboxFolder();

				// build the new message and save it to file
				MailMessage msg = new MailMessage();
				msg.DefaultCharset = System.Text.Encoding.UTF8;
				// Addresses are swapped: the receipt comes from the original's first To address
				// and goes to its first From address.
				msg.From.Add(orgMessage.To[0]);
				msg.To.Add(orgMessage.From[0]);
				msg.Subject = string.Format(Strings.RESPONSE_SUBJECT, orgMessage.Subject);
				// The text gets four values: the original recipient, the original subject, the
				// original date in UTC and the current local time, both times in the long "f"
				// format.
				msg.BodyHtml = string.Format(Strings.RESPONSE_TEXT,
					new string[] { orgMessage.To[0].ToString(), orgMessage.Subject, orgMessage.Date.UniversalTime.ToString("f"), System.DateTime.Now.ToString("f") });
				msg.Save(fn);

				// save a new record for this new email
				Email mail = new Email();
				// The record is read from the saved file and marked read, and it is created before
				// Send is called, so the sender finds it in the outbox.
				mail.ReadFromfile(fn, newName, account.AccountId, fold.FolderID);
				mail.Unread = false;
				mail.Create(EmailApp.Instance.DataAccess, false);
				EmailApp.Instance.MailSender.Send();
			}

			catch (System.Exception exi)
			{
				Tracer.Instance.WriteLine("EmailModule::TreeView::RespondeReceiptRequest::EX: " + exi.ToString(),
					Tracer.MessageTypes.Error);
			}
		}
		#endregion

		#region ShowHeader
		/// <summary>
		/// Shows every header of the focused mail as "Name : Value" lines in one message box; a
		/// null mail does nothing.
		/// </summary>
		internal static void showHeader(Email FocusedEmail)
		{
			if (FocusedEmail == null)
				return;

			MailMessage m = GetMailMessage(FocusedEmail);

			System.Text.StringBuilder bu = new System.Text.StringBuilder();
			foreach (MimeHeader header in m.Headers)
			{
				bu.Append(header.Name + " : " + header.Value + "\r\n");
			}
			XtraMessageBox.Show(bu.ToString(), Strings.CAP_SHOWHEADER, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		#endregion

		#region Category
		internal static void categorize(object itemTag, List<System.Data.DataRowView> SelectedRows)
		{
			// A tag that is not a Category becomes null, which clears the category. The stored
			// value is the colour's ARGB integer, so Color.Red gives -65536, and 0 means no
			// category.
			global::BLL.Category category = itemTag as global::BLL.Category;

			#region backend
			Dictionary<int, List<System.Data.DataRowView>> sortJob = CommonViewFunctions.SortSelectedMailsByAccountRow(SelectedRows);
			int emailId;
			string imapId;
			MailAccount ma;
			List<System.Data.DataRowView> rows;
			Dictionary<int, List<System.Data.DataRowView>> fsortJob;
			foreach (int accountId in sortJob.Keys)
			{
				ma = GetCurrentAccount(accountId);
				rows = sortJob[accountId];
				fsortJob = CommonViewFunctions.SortSelectedMailsByFolderRow(rows);
				if (ma.IsImap)
				{
					// One pooled connection per IMAP account serves all its folder groups, and
					// each folder is selected before its flags are set.
					using (Imap imap = Networking.ImapPool.Instance.GetConnection(ma))
					{
						foreach (int folderId in fsortJob.Keys)
						{
							MailFolder fold = DataHandling.getFolderById(folderId);
							imap.SelectFolder(fold.FolderName);
							ImapMessageSet contentDownloadUids = new ImapMessageSet();
							List<System.Data.DataRowView> mailsForFolder = fsortJob[folderId];

							// null => clear category
							if (category == null)
							{
								foreach (System.Data.DataRowView row in mailsForFolder)
								{
									emailId = (int)row["EMAILID"];
									imapId = (string)row["EMAILIDSERVER"];
									contentDownloadUids.Add(imapId);
									DataHandling.setCategory(emailId, 0);
									// The grid row is updated along with the database, so the list
									// shows the change without reloading.
									row["CATEGORYVAL"] = 0;
								}

								// clear category if supported by imapserver
								if ((imap.CurrentFolder.PermanentFlags & ImapMessageFlags.Keywords) != ImapMessageFlags.None)
								{
									imap.SetMessageFlags(contentDownloadUids, ImapFlagAction.Add, ImapMessageFlags.Keywords, new string[] { "0" });
								}
							}
							else
							{
								foreach (System.Data.DataRowView row in mailsForFolder)
								{
									emailId = (int)row["EMAILID"];
									imapId = (string)row["EMAILIDSERVER"];
									contentDownloadUids.Add(imapId);
									DataHandling.setCategory(emailId, category.Color.ToArgb());
									row["CATEGORYVAL"] = category.Color.ToArgb();
								}
								// store category if supported by imapserver
								if ((imap.CurrentFolder.PermanentFlags & ImapMessageFlags.Keywords) != ImapMessageFlags.None)
								{
									// The keyword is the ARGB integer as text, such as "-65536"
									// for red.
									imap.SetMessageFlags(contentDownloadUids, ImapFlagAction.Add, ImapMessageFlags.Keywords, new string[] { category.Color.ToArgb().ToString() });
								}
							}
						}
					}
				}
				else
				{
					// Local accounts only get the database and grid-row update.
					foreach (int folderId in fsortJob.Keys)
					{
						List<System.Data.DataRowView> mailsForFolder = fsortJob[folderId];
						if (category == null)
						{
							foreach (System.Data.DataRowView row in mailsForFolder)
							{
								emailId = (int)row["EMAILID"];
								DataHandling.setCategory(emailId, 0);
								row["CATEGORYVAL"] = 0;
							}
						}
						else
						{
							foreach (System.Data.DataRowView row in mailsForFolder)
							{
								emailId = (int)row["EMAILID"];
								DataHandling.setCategory(emailId, category.Color.ToArgb());
								row["CATEGORYVAL"] = category.Color.ToArgb();
							}
						}
					}
				}
			}
			#endregion

		}
		#endregion

		#region MarkAsRead
		internal static void MarkAsRead(List<System.Data.DataRowView> SelectedRows)
		{
			// Groups the selection by account and then by folder, so the IMAP helper gets rows of
			// one folder and flags them in a single command. The continue keeps IMAP rows away
			// from the local path.
			Dictionary<int, List<System.Data.DataRowView>> sortJob = CommonViewFunctions.SortSelectedMailsByAccountRow(SelectedRows);
			MailAccount ma;
			List<System.Data.DataRowView> rows;
			Dictionary<int, List<System.Data.DataRowView>> fsortJob;
			foreach (int accountId in sortJob.Keys)
			{
				ma = GetCurrentAccount(accountId);
				rows = sortJob[accountId];
				fsortJob = CommonViewFunctions.SortSelectedMailsByFolderRow(rows);
				if (ma.IsImap)
				{
					foreach (int folderId in fsortJob.Keys)
					{
						List<System.Data.DataRowView> mailsForFolder = fsortJob[folderId];
						markImapMailAsRead(mailsForFolder);
					}
					continue;
				}
				foreach (int folderId in fsortJob.Keys)
				{
					List<System.Data.DataRowView> mailsForFolder = fsortJob[folderId];
					markPopMailAsRead(mailsForFolder);
				}
			}
		}

		internal static void MarkAsRead(System.Data.DataRowView currentRow)
		{
			// Chooses the path from the row's folder IsImap flag rather than from its account.
			int folderId = (int)currentRow["FOLDERID"];
			MailFolder currentFolder = DataHandling.getFolderById(folderId);
			List<System.Data.DataRowView> list = new List<System.Data.DataRowView>();
			list.Add(currentRow);
			if (currentFolder.IsImap)
			{
				markImapMailAsRead(list);
			}
			else
			{
				markPopMailAsRead(list);
			}
		}

		// mark single mail
		internal static void MarkAsRead(Email mail)
		{
			// Same choice for a single Email, by its folder's IsImap flag.
			MailFolder fold = DataHandling.getFolderById(mail.FolderId);
			if (fold.IsImap)
			{
				markImapMailAsRead(mail);
			}
			else
			{
				markPopMailAsRead(mail);
			}
		}

		// mark single mail
		internal static void MarkAsUnRead(Email mail)
		{
			MailFolder fold = DataHandling.getFolderById(mail.FolderId);
			if (fold.IsImap)
			{
				markImapMailAsUnRead(mail);
			}
			else
			{
				markPopMailAsUnRead(mail);
			}
		}

		private static void markImapMailAsRead(List<System.Data.DataRowView> SelectedRows)
		{
			// Expects rows of one account and one folder, as MarkAsRead's grouping gives, because
			// the connection and the folder come from the first row. An empty list returns before
			// any connection is taken.
			if (SelectedRows.Count < 1) return;

			ImapMessageSet contentDownloadUids = new ImapMessageSet();
			
			// loop through the Gridrows and sort unread Mails into the uidList
			// change data when server operation succeed
			string id;
			bool yes, isSet;
			MCEmail msg;
			foreach (System.Data.DataRowView row in SelectedRows)
			{
				// Only unread rows are handled. The database is changed first, and only rows whose
				// update succeeded get UNREAD "0" and are collected for one Seen flag command on
				// the server.
				isSet = global::EmailModule.Utility.getBoolFromChar((string)row["UNREAD"]);
				if (isSet)
				{
					int localId = (int)row["EMAILID"];
					msg = MCEmail.FromDataRowView(row);
					yes = MailCentral.Instance.SetReadStatus_DB(msg.accountId, msg.folderId, msg.localId, false);
					if (yes)
					{
						row["UNREAD"] = "0";
						id = (string)row["EMAILIDSERVER"];
						contentDownloadUids.Add(id);
					}
				}
			}

			int accountId = (int)SelectedRows[0]["ACCOUNTID"];
			using (Imap imap = Networking.ImapPool.Instance.GetConnection(accountId))
			{
				MailFolder fold = DataHandling.getFolderById((int)SelectedRows[0]["FOLDERID"]);
				imap.SelectFolder(fold.FolderName);
				imap.SetMessageFlags(contentDownloadUids, ImapFlagAction.Add, ImapMessageFlags.Seen);
			}
		}

		private static void markImapMailAsRead(Email mail)
		{
			// Does nothing for a mail already read, or when the database update fails; otherwise
			// adds the Seen flag on the server.
			if (!mail.Unread) return;
			bool yes = MailCentral.Instance.SetReadStatus_DB(mail.AccountId, mail.FolderId, mail.EmailId, false);
			if (!yes) return;

			ImapMessageSet contentDownloadUids = new ImapMessageSet(new string[] { mail.EmailIdServer });
			using (Imap imap = Networking.ImapPool.Instance.GetConnection(mail.AccountId))
			{
				MailFolder fold = DataHandling.getFolderById(mail.FolderId);
				imap.SelectFolder(fold.FolderName);
				imap.SetMessageFlags(contentDownloadUids, ImapFlagAction.Add, ImapMessageFlags.Seen);
			}
		}

		private static void markImapMailAsUnRead(Email mail)
		{
			// Mirror of the read case: does nothing for an unread mail or a failed update, and
			// otherwise removes Seen on the server.
			if (mail.Unread) return;
			bool yes = MailCentral.Instance.SetReadStatus_DB(mail.AccountId, mail.FolderId, mail.EmailId, true);
			if (!yes) return;

			ImapMessageSet contentDownloadUids = new ImapMessageSet(new string[] { mail.EmailIdServer });
			using (Imap imap = Networking.ImapPool.Instance.GetConnection(mail.AccountId))
			{
				MailFolder fold = DataHandling.getFolderById(mail.FolderId);
				imap.SelectFolder(fold.FolderName);
				imap.SetMessageFlags(contentDownloadUids, ImapFlagAction.Remove, ImapMessageFlags.Seen);
			}
		}

		private static void markPopMailAsRead(Email mail)
		{
			// The receipt handling runs before the status change and only on the unread-to-read
			// step, so this method does not prompt for a mail already read.
			if (!mail.Unread) return;
			handleDeliveryNotification(mail.EmailId);
			MailCentral.Instance.SetReadStatus_DB(mail.AccountId, mail.FolderId, mail.EmailId, false);
		}

		private static void markPopMailAsUnRead(Email mail)
		{
			// Unlike marking read, no receipt handling runs here.
			if (mail.Unread) return;
			MailCentral.Instance.SetReadStatus_DB(mail.AccountId, mail.FolderId, mail.EmailId, true);
		}

		private static void markPopMailAsRead(System.Collections.Generic.List<System.Data.DataRowView> rowsToHandle)
		{
			bool isSet;
			// Each unread row gets the receipt handling and then the database update; the grid
			// row's UNREAD becomes "0" only when the update succeeds.
			foreach (System.Data.DataRowView row in rowsToHandle)
			{
				isSet = global::EmailModule.Utility.getBoolFromChar((string)row["UNREAD"]);
				if (isSet)
				{
					int localId = (int)row["EMAILID"];
					int accId = (int)row["ACCOUNTID"];
					int folderOfMail = (int)row["FOLDERID"];
					handleDeliveryNotification(localId);
					bool yes = MailCentral.Instance.SetReadStatus_DB(accId, folderOfMail, localId, false);
					if (yes)
					{
						row["UNREAD"] = "0";
					}
				}
			}
		}
		#endregion

		#region MarkAsUnRead
		internal static void MarkAsUnread(System.Collections.Generic.List<System.Data.DataRowView> SelectedRows)
		{
			// Same account-then-folder grouping as MarkAsRead, with the unread helpers.
			Dictionary<int, List<System.Data.DataRowView>> sortJob = CommonViewFunctions.SortSelectedMailsByAccountRow(SelectedRows);
			MailAccount ma;
			List<System.Data.DataRowView> rows;
			Dictionary<int, List<System.Data.DataRowView>> fsortJob;
			foreach (int accountId in sortJob.Keys)
			{
				ma = GetCurrentAccount(accountId);
				rows = sortJob[accountId];
				fsortJob = CommonViewFunctions.SortSelectedMailsByFolderRow(rows);
				if (ma.IsImap)
				{
					foreach (int folderId in fsortJob.Keys)
					{
						List<System.Data.DataRowView> mailsForFolder = fsortJob[folderId];
						markImapMailAsUnread(mailsForFolder);
					}
					continue;
				}
				foreach (int folderId in fsortJob.Keys)
				{
					List<System.Data.DataRowView> mailsForFolder = fsortJob[folderId];
					markPopMailAsUnRead(mailsForFolder);
				}
			}
		}

		private static void markImapMailAsUnread(List<System.Data.DataRowView> SelectedRows)
		{
			// Same rules as markImapMailAsRead with the flags reversed: only read rows, database
			// first, UNREAD "1" and Seen removed only for rows whose update succeeded.
			if (SelectedRows.Count < 1) return;

			ImapMessageSet contentDownloadUids = new ImapMessageSet();
			
			// loop through the Gridrows and sort read Mails into the uidList
			// change data when server operation succeed
			string id;
			bool yes, isSet;
			MCEmail msg;
			foreach (System.Data.DataRowView row in SelectedRows)
			{
				isSet = global::EmailModule.Utility.getBoolFromChar((string)row["UNREAD"]);
				if (!isSet)
				{
					int localId = (int)row["EMAILID"];
					msg = MCEmail.FromDataRowView(row);
					yes = MailCentral.Instance.SetReadStatus_DB(msg.accountId, msg.folderId, msg.localId, true);
					if (yes)
					{
						row["UNREAD"] = "1";
						id = (string)row["EMAILIDSERVER"];
						contentDownloadUids.Add(id);
					}
				}
			}
			int accountId = (int)SelectedRows[0]["ACCOUNTID"];
			using (Imap imap = Networking.ImapPool.Instance.GetConnection(accountId))
			{
				MailFolder fold = DataHandling.getFolderById((int)SelectedRows[0]["FOLDERID"]);
				imap.SelectFolder(fold.FolderName);
				imap.SetMessageFlags(contentDownloadUids, ImapFlagAction.Remove, ImapMessageFlags.Seen);
			}
		}

		private static void markPopMailAsUnRead(System.Collections.Generic.List<System.Data.DataRowView> rowsToHandle)
		{
			bool isSet;
			foreach (System.Data.DataRowView row in rowsToHandle)
			{
				// Rows are turned into MCEmail for their ids, and UNREAD becomes "1" only after a
				// successful update.
				isSet = global::EmailModule.Utility.getBoolFromChar((string)row["UNREAD"]);
				if (!isSet)
				{
					int localId = (int)row["EMAILID"];
					MCEmail inn = MCEmail.FromDataRowView(row);
					bool yes = MailCentral.Instance.SetReadStatus_DB(inn.accountId, inn.folderId, inn.localId, true);
					if (yes)
					{
						row["UNREAD"] = "1";
					}
				}
			}
		}
		#endregion
		#region RestoreDeleted
		internal static void RestoreDeleted(List<System.Data.DataRowView> SelectedRows, int CurrentFolderId)
		{
			// Restores only the rows of accounts whose trash is the current folder; rows of other
			// accounts are ignored. Each mail is restored by its EMAILID.
			Dictionary<int, List<System.Data.DataRowView>> sortJob = CommonViewFunctions.SortSelectedMailsByAccountRow(SelectedRows);
			MailAccount ma;
			int trashFolderId;
			List<System.Data.DataRowView> rows;
			int emailId;
			foreach (int accountId in sortJob.Keys)
			{
				ma = GetCurrentAccount(accountId);
				trashFolderId = DataHandling.getTrashIdOfAccount(ma);
				if (trashFolderId == CurrentFolderId)
				{
					rows = sortJob[accountId];
					foreach (System.Data.DataRowView row in rows)
					{
						emailId = (int)row["EMAILID"];
						DataHandling.RestoreDeleted(emailId);
					}
					
				}
			}
		}
		#endregion

		#region Report
		internal static EmailMemo CreateReport(Email FocusedEmail)
		{
			// Builds a one-message EmailMemo report for the focused mail with its account, which
			// may be the dummy account; a null mail returns null.
			if (FocusedEmail == null)
				return null;

			// build report for single email
			MailAccount ma = GetCurrentAccount(FocusedEmail.AccountId);
			MailMessage msg = GetMailMessage(FocusedEmail, ma);
			List<MailMessage> emList = new List<MailMessage>();

			emList.Add(msg);
			return new EmailMemo() { DataSource = emList, Account = ma };
		}
		#endregion

	}

}
