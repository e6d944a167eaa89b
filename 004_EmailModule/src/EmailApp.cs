/*
 * Holds the per-user state of the e-mail module as a lazily created singleton. The Instance getter
 * loads the account list, derives each account's colour and progress row, registers the accounts
 * with the networking layer and hooks the mail sender's events. Sender and networking events go
 * back out through ErrorOccurred and AccountFinished. The progress rows in progressList are
 * updated in place so a host can show send/receive status. Every storage path is derived from
 * MailRoot, which depends on userId, and userId is assigned only while Instance builds the object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EmailModule.EmailDB.BLL;
using EmailModule.EmailDB.DAL;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using BLL;
using Rebex.Net;
using EmailModule.Res;
using EmailModule.Networking;
using BLL.Trace;
using System.Drawing;
using EmailModule.Progress;
using System.Linq;
using UIControls;
using Constants = EmailModule.EmailDB.BLL.Constants;


namespace EmailModule
{
	public class EmailApp
	{
		/// <summary>
		/// Raised with host-facing error text; both mail sender errors and networking errors end
		/// here, the networking ones without their integer part.
		/// </summary>
		public event EventHandler<BLL.ModuleBase.StringDataEventArgs> ErrorOccurred;
		public event EventHandler ShowProgressRequested;

		/// <summary>
		/// While set, MailReceiver starts no new POP3 download.
		/// </summary>
		public bool ReceiverLocked { get; set; }

		/// <summary>
		/// Asks the host (who subscribed to ShowProgressRequested) to show the send/receive progress.
		/// </summary>
		internal void RequestShowProgress(object sender)
		{
			if (ShowProgressRequested != null)
				ShowProgressRequested(sender, new EventArgs());
		}
		/// <summary>
		/// Raised with a null sender and null arguments after a progress row changes, so
		/// subscribers must re-read ProgressList rather than inspect the arguments.
		/// </summary>
		public event EventHandler AccountFinished;
        public event EventHandler OnNotifierClicked;
		
		/// <summary>
		/// The single shared instance; it is set only inside the Instance getter under initLock and
		/// reset to null if its setup throws.
		/// </summary>
		private static EmailApp instance;
		private static object initLock = new object();
		private static int waitCounter = 0;

		private EmailDB.DAL.DataAccess dataAccess;
		internal Stack<DataRowView> rowStack;
		private string userId;
		private MailSender mailSender;
		private List<Color> defaultColors;
		/// <summary>
		/// Progress rows keyed by account id, plus the reserved key -1 for the outbox row; the
		/// finish handler updates entries in place, and nothing here removes them.
		/// </summary>
		private Dictionary<int, ProgressItem> progressList;
		private ContactFolder proposedContactsFolder = null;

		/// <summary>
		/// Colour per account id, including black for the all-accounts and imported
		/// pseudo-accounts; fillAccountList rebuilds it.
		/// </summary>
		private Dictionary<int, Color> accountColors;
		private List<MailAccount> accountList;
		private Dictionary<int, Imap> imapList;
		private EmailContactList emailContacts; 


		private EmailApp()
		{
		}


		public EmailDB.DAL.DataAccess DataAccess
		{
			get { return dataAccess; }
		}


		public string UserId
		{
			get { return userId; }
		}


        public static bool InstanceIsInitialized
        {
            get
            {
                return instance != null;
            }
        }


		public static EmailApp Instance
		{
			get
			{
				// Creation runs under the lock so concurrent first callers build one instance. If
				// any step throws, the getter logs and returns null, and the half-built object
				// is discarded from the static field, so the next call retries the setup.
				lock (initLock)
                {
                    try
                    {
                        if (instance == null)
                        {
                            instance = new EmailApp();
                            // userId must be set first, because MailRoot, every path below it and
                            // the DataAccess constructor are all built from it.
                            instance.userId = getUserId();
                            instance.rowStack = new Stack<DataRowView>();
                            // initialisiere die Speicherstruktur im %appdata%-Ordner:
                            Utility.CheckDefaultDirectories(instance);
                            instance.dataAccess = new DataAccess(instance.userId);
                            // Temp - Ordner

                            Utility.ClearTempFolder(instance);
                            // Accounts must be loaded before UpdateProgressList, which iterates
                            // accountList to create one progress row per account.
                            instance.fillAccountList();
                            instance.fillImapList();
                            instance.UpdateProgressList();

                            instance.mailSender = new MailSender();
                            Networking.Networking.Instance.ErrorOccurred += new EventHandler<IntStringDataEventArgs>(instance.Instance_ErrorOccurred);
                            // The accounts loaded here get their loaders, as an account created later does.
                            foreach (MailAccount account in instance.accountList)
                                Networking.Networking.Instance.AddAccount(account);
                            // The sender's completion is routed through the same handler as
                            // receiving, so a finished send updates that account's progress row.
                            instance.mailSender.SendingComplete += new EventHandler<AccountFinishedEventArgs>(instance.mailReceiver_AccountFinished);
                            instance.mailSender.ErrorOccurred += new EventHandler<BLL.ModuleBase.StringDataEventArgs>(instance.mailSender_ErrorOccurred);
                        }
                        return instance;
                    }
                    catch (Exception e)
                    {
                        Tracer.Instance.WriteLine("Failed to initialize EmailApp Instance: " + e, Tracer.MessageTypes.Error);
                        instance = null;
                        return null;
                    }
                }
			}
		}

		/// <summary>
		/// Forwards a sender error unchanged, keeping the original sender; an exception thrown by a
		/// subscriber is caught and traced so it does not reach the sender.
		/// </summary>
		void mailSender_ErrorOccurred(object sender, BLL.ModuleBase.StringDataEventArgs e)
		{
			try
			{
				
				if (instance.ErrorOccurred != null)
				{
					instance.ErrorOccurred(sender, e);
				}
			}
			catch (Exception ex)
			{
				BLL.Trace.Tracer.Instance.WriteLine("ModuleEmail::EmailApp:ErrorOccurredEvent::EX: " + ex, BLL.Trace.Tracer.MessageTypes.Error);
			}
		}

		/// <summary>
		/// Marks the account's progress row. A full finish shows 1 of 1 with the done text, and a
		/// partial finish shows 0 of 1 with the headers-finished text. An accountId with no
		/// progress row makes the indexer throw; that exception is caught and traced, and
		/// AccountFinished is then not raised.
		/// </summary>
		void mailReceiver_AccountFinished(object sender, AccountFinishedEventArgs e)
		{
			try
			{
				if (e.reallyFinished)
				{
					instance.progressList[e.accountId].StatusText = Strings.SENDRECEIVE_STATUS_DONE;
					instance.progressList[e.accountId].MaxValue = 1;
					instance.progressList[e.accountId].CurrentValue = 1;
				}
				else
				{
					instance.progressList[e.accountId].StatusText = Strings.SENDRECEIVE_STATUS_HEADERFINISHED;
					instance.progressList[e.accountId].MaxValue = 1;
					instance.progressList[e.accountId].CurrentValue = 0;
				}
				if (AccountFinished != null)
				{
					AccountFinished(null, null);
				}
			}
			catch (Exception ex)
			{
				BLL.Trace.Tracer.Instance.WriteLine("ModuleEmail::EmailApp:AccountFinishedEvent::EX: " + ex, BLL.Trace.Tracer.MessageTypes.Error);
			}
		}


		/// <summary>
		/// Re-raises a networking error with this object as sender, passing on only the string part
		/// of the event data.
		/// </summary>
		private void Instance_ErrorOccurred(object sender, IntStringDataEventArgs e)
		{
			if (ErrorOccurred != null)
			{
                ErrorOccurred(this, new BLL.ModuleBase.StringDataEventArgs(e.StringData));
			}
		}

        public void NotifierClicked()
        {
            if (OnNotifierClicked != null)
            {
                OnNotifierClicked(this, new EventArgs());
            }
        }

		#region MailSender MailReceiver
		public MailSender MailSender
		{
			get { return mailSender; }
		}
		#endregion

		public List<Color> DefaultColors
		{
			get
			{
				if (defaultColors == null)
				{
					defaultColors = new List<Color>();
					defaultColors.Add(Color.FromArgb(3, 71, 253));
					defaultColors.Add(Color.FromArgb(103, 176, 52));
					defaultColors.Add(Color.FromArgb(254, 254, 53));
					defaultColors.Add(Color.FromArgb(250, 153, 2));
					defaultColors.Add(Color.FromArgb(253, 39, 18));
					defaultColors.Add(Color.FromArgb(133, 1, 176));
					defaultColors.Add(Color.FromArgb(4, 146, 205));
					defaultColors.Add(Color.FromArgb(209, 234, 44));
					defaultColors.Add(Color.FromArgb(249, 188, 3));
					defaultColors.Add(Color.FromArgb(252, 83, 9));
					defaultColors.Add(Color.FromArgb(166, 25, 74));
					defaultColors.Add(Color.FromArgb(61, 1, 163));
				}
				return defaultColors;
			}
		}

		/// <summary>
		/// Picks the colour for a newly added account by the current account count, clamped to the
		/// last of the twelve defaults. With 3 accounts it returns index 3; with 20 accounts it
		/// returns index 11.
		/// </summary>
		public Color getDefaultColor()
		{
			int id = accountList.Count;
			if (id >= DefaultColors.Count)
				id = (DefaultColors.Count - 1);
			return DefaultColors[id];
		}

		public Dictionary<int, ProgressItem> ProgressList
		{
			get
			{
				if (progressList == null)
				{
					progressList = new Dictionary<int, ProgressItem>();
				}
				return progressList;
			}
		}

		/// <summary>
		/// Returns the cached proposed-contacts folder. On first use it looks the folder up by the
		/// acting user and the localized name, and creates it under the user's root folder if it is
		/// absent, blocking on AddFolder's task. If no root folder is found it returns null without
		/// caching anything, so the next call searches again.
		/// </summary>
		public ContactFolder GetProposedContactsFolder()
		{
			if (this.proposedContactsFolder == null)
			{
				// find the contacts folder
				var user = App.Instance.GetActingUser();
				var contactFolder = (ContactFolder)App.Instance.GetFolders().Where(f => f.Owner == user && f.Name == Strings.PROPOSEDCONTACTS_FOLDERNAME).FirstOrDefault();
				if (contactFolder != null)
				{
					proposedContactsFolder = contactFolder;
				}
				else
				{
					// find the root
					var rootFolder = App.Instance.GetFoldersWithTypeAndRight(typeof(Folder), App.AccessRightTypes.Delete).Where(f => f.Owner == user && f.IsRoot).FirstOrDefault();
					if (rootFolder == null)
					{
						// this should _never_ happen
						return null;
					}
					// no contacts folder found, so create one
					proposedContactsFolder = (ContactFolder)ObjectFactory.CreateFolder(FolderTypes.Contacts, Strings.PROPOSEDCONTACTS_FOLDERNAME, user);
					proposedContactsFolder.Owner = user;
					proposedContactsFolder.Parent = rootFolder;
					App.Instance.AddFolder(proposedContactsFolder).Wait();
				}
			}
			return proposedContactsFolder;
		}

		/// <summary>
		/// Adds missing progress rows and never removes or resets existing ones, so it can be
		/// called again after accounts change. The import pseudo-account, matched by name, gets no
		/// row. New rows start as done, at 1 of 1.
		/// </summary>
		internal void UpdateProgressList()
		{
			if (progressList == null)
			{
				progressList = new Dictionary<int, ProgressItem>();
			}
			if (!progressList.ContainsKey(-1))
			{
				// the -1 account is the "send all emails in the outbox" row, which is always displayed
				progressList.Add(-1, new ProgressItem(-1, Strings.SENDRECEIVE_SENDINGLINE, 1, 1, Strings.SENDRECEIVE_STATUS_DONE));
			}
			foreach (var item in accountList)
			{
				if (item.AccountName == Strings.IMPORT_FOLDER_NAME)
				{
					continue;
				}
				if (!progressList.ContainsKey(item.AccountId))
				{
					progressList.Add(item.AccountId, new ProgressItem(item.AccountId, item.AccountName, 1, 1, Strings.SENDRECEIVE_STATUS_DONE));
				}
			}
		}

		/// <summary>
		/// Replaces accountList from the database and rebuilds accountColors from each account's
		/// stored ARGB value. Dictionary.Add throws on a repeated key, so account ids must be
		/// unique and must differ from AllAccountsId and ImportedAccountId.
		/// </summary>
		internal void fillAccountList()
		{
			accountList = EmailDB.BLL.DataHandling.getAccountList();

			accountColors = new Dictionary<int, Color>();
			accountColors.Add(Constants.AllAccountsId, Color.Black);
			accountColors.Add(Constants.ImportedAccountId, Color.Black);
			foreach (MailAccount account in accountList)
			{
				accountColors.Add(account.AccountId, Color.FromArgb(account.ColorValue));
			}

		}

		/// <summary>
		/// Creates imapList on the first call and otherwise just empties it.
		/// </summary>
		internal void fillImapList()
		{
			if (imapList == null)
			{
				imapList = new Dictionary<int, Imap>();
			}
			imapList.Clear();
		}

		/// <summary>
		/// Maps an account id to its data folder, which is MailDataRoot joined with the account's
		/// mail address; the imported pseudo-account maps to MailDataImport. An unknown id yields
		/// an empty string, and because the loop does not stop early, the last matching account
		/// wins.
		/// </summary>
		internal string getAccountPath(int accountId)
		{
			if (accountId == Constants.ImportedAccountId)
				return instance.MailDataImport;


			string accountPath = "";
			foreach (MailAccount mailAccount in accountList)
			{
				if (mailAccount.AccountId == accountId)
				{
					accountPath = Path.Combine(MailDataRoot, mailAccount.MailAddress);
				}
			}
			return accountPath;
		}

		#region emailSaveLocation
		/// <summary>
		/// Same mapping as getAccountPath, but it stops at the first matching account.
		/// </summary>
		internal string getEmailSaveLocation(int accountId, int folderId)
		{
			string path = "";
			if (accountId == Constants.ImportedAccountId)
				return instance.MailDataImport;

			foreach (MailAccount mailAccount in accountList)
			{
				if (mailAccount.AccountId == accountId)
				{
					path = Path.Combine(MailDataRoot, mailAccount.MailAddress);
					break;
				}
			}
			return path;
		}
		#endregion

		public Dictionary<int, Color> AccountColors
		{
			get
			{
				if (accountColors == null)
				{
					accountColors = new Dictionary<int, Color>();
				}
				return accountColors;
			}
		}

		public List<MailAccount> AccountList
		{
			get
			{
				if (accountList == null)
				{
					accountList = new List<MailAccount>();
				}
				return accountList;
			}
		}

		/// <summary>
		/// Builds a new list on each call holding every account that is not IMAP.
		/// </summary>
		public List<MailAccount> PopAccounts
		{
			get
			{
				return accountList.FindAll(o => (!o.IsImap));
			}
		}

		public EmailContactList EmailContacts
		{
			get
			{
				if (emailContacts == null)
				{
					emailContacts = EmailContactList.Load();
				}
				return emailContacts;
			}
		}

		public bool HasAccount
		{
			get
			{
				return accountList.Count > 0;
			}
		}

		/// <summary>
		/// Static so it can be queried before setup; it returns false while there is no instance or
		/// no account list.
		/// </summary>
		public static bool HasImapAccount
		{
			get
			{
				if (instance != null && instance.accountList != null)
				{
					return instance.accountList.FindIndex(o => o.IsImap) >= 0 ;
				}

				return false;
			}
		}

		public static bool HasPopAccount
		{
			get
			{
				if (instance != null && instance.accountList != null)
				{
					return instance.accountList.FindIndex(o => !o.IsImap) >= 0;
				}

				return false;
			}
		}

		#region pathsAndFiles
		/// <summary>
		/// Root of all per-user storage: a fixed subfolder of the roaming application-data folder,
		/// then Email, then userId. userId is the acting user's OidString, or default when no user
		/// is acting.
		/// </summary>
		public string MailRoot
		{
			get
			{
				string path = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
				path = Path.Combine(path, "talbelio", "Gartarel");
				return Path.Combine(path, "Email", userId);
			}
		}

		static private string getUserId()
		{
			User user = BLL.App.Instance.GetActingUser();
			if (user != null)
			{
				return user.OidString;
			}
			return "default";
		}

		public string MailDataRoot
		{
			get
			{
				return Path.Combine(MailRoot, "data");
			}
		}

		/// <summary>
		/// The local folders (archive, inbox, outbox, sent, trash, concept) sit under
		/// data/localFolders, beside the per-account folders in data that are named by mail
		/// address.
		/// </summary>
		public string MailDataLocalFolders
		{
			get
			{
				return Path.Combine(MailDataRoot, "localFolders");
			}
		}

		public string MailDataImport
		{
			get
			{
				return Path.Combine(MailDataRoot, "import");
			}
		}

		public string MailDataArchive
		{
			get
			{
				return Path.Combine(MailDataLocalFolders, "archive");
			}
		}

		public string MailDataInbox
		{
			get
			{
				return Path.Combine(MailDataLocalFolders, "inbox");
			}
		}

		public string MailDataOutbox
		{
			get
			{
				return Path.Combine(MailDataLocalFolders, "outbox");
			}
		}

		public string MailDataSent
		{
			get
			{
				return Path.Combine(MailDataLocalFolders, "sent");
			}
		}

		public string MailDataTrash
		{
			get
			{
				return Path.Combine(MailDataLocalFolders, "trash");
			}
		}
		
		public string MailDataConcept
		{
			get
			{
				return Path.Combine(MailDataLocalFolders, "concept");
			}
		}

		public string MailTemp
		{
			get
			{
				return Path.Combine(MailRoot, "temp");
			}
		}

		public string Backup
		{
			get
			{
				return Path.Combine(MailRoot, "backup");
			}
		}

		public string BackupDeletedAccounts
		{
			get
			{
				return Path.Combine(Backup, "deletedaccounts");
			}
		}

		public string Config
		{
			get
			{
				return Path.Combine(MailRoot, "config");
			}
		}

		public string ConfigAdrList
		{
			get
			{
				return Path.Combine(Config, "adrl");
			}
		}

		public string ConfigLayout
		{
			get
			{
				return Path.Combine(Config, "layout");
			}
		}

		#endregion

		/// <summary>
		/// Returns null for POP accounts; IMAP accounts get a connection from the shared ImapPool,
		/// not from imapList.
		/// </summary>
		public static ImapEx GetImap(MailAccount account)
		{
			if (!account.IsImap)
				return null;
			return ImapPool.Instance.GetConnection(account);
		}
	}
}
