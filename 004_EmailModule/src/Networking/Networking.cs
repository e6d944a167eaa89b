/*
 * Keeps one mail loader per account id and relays their activity to subscribers as events. It
 * follows account creation and deletion through MailCentral events to add and remove loaders. It
 * turns loader status changes into LoaderStatusChanged and into the IsAnyAccountLoading flag. The
 * Fire methods are called from other networking code, such as ImapPool, to raise mail, body and
 * error events. PauseAll and ResumeAll stop and restart every loader without removing it. ShutDown
 * removes all loaders and stops listening to MailCentral, and runs only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using EmailModule.EmailDB.BLL;
using EmailModule.Res;
using BLL.Trace;

namespace EmailModule.Networking
{
	public class Networking
	{
		#region event
		public event EventHandler AnyAccountBusyChanged;
		public event EventHandler<AccountLoaderStatusEventArgs> LoaderStatusChanged;
		public event EventHandler<BLLEmailEventArgs> NewMailLoaded;
		public event EventHandler<BLLEmailListEventArgs> NewMailsLoaded;
		public event EventHandler<MCEmailEventArgs> MailBodyLoaded;
		public event EventHandler<IntStringDataEventArgs> ErrorOccurred;
		#endregion

		/// <summary>
		/// Gets an entry for every error passed to FireErrorOccurred.
		/// </summary>
		private List<NetError> networkErrors = new List<NetError>();
		/// <summary>
		/// Keyed by AccountId, so each account has at most one loader.
		/// </summary>
		private Dictionary<int, AccountLoader> accountLoaders = new Dictionary<int, AccountLoader>();

		private Networking()
		{
			MailCentral.Instance.AccountCreated +=
				Instance_AccountCreated;
			MailCentral.Instance.AccountDeleted +=
				Instance_AccountDeleted;
		}

		private static Networking instance;
		public static Networking Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new Networking();
				}
				return instance;
			}
		}

		private bool isAnyAccountLoading;
		public bool IsAnyAccountLoading
		{
			get { return isAnyAccountLoading; }
			set
			{
				// AnyAccountBusyChanged is raised only when the value actually changes.
				if (isAnyAccountLoading == value) return;
				isAnyAccountLoading = value;
				if (AnyAccountBusyChanged != null) AnyAccountBusyChanged(this, new EventArgs());
			}
		}

		internal void FireNewMailLoaded(MailAccount Account, EmailDB.BLL.Email mail)
		{
			if (NewMailLoaded != null)
			{
				NewMailLoaded(
					this,
					new BLLEmailEventArgs(mail));
			}
		}

		internal void FireNewMailsLoaded(MailAccount Account, IEnumerable<EmailDB.BLL.Email> mails)
		{
			if (NewMailsLoaded != null)
			{
				NewMailsLoaded(
					this,
					new EmailModule.BLLEmailListEventArgs(Account, mails));
			}
		}

		internal void FireMailBodyLoaded(MailAccount Account, MCEmail mail)
		{
			if (MailBodyLoaded != null)
			{
				MailBodyLoaded(this, new MCEmailEventArgs(mail));
			}
		}

		internal void FireErrorOccurred(MailAccount Account, string userMsg)
		{
			var err = new NetError(Account.AccountId, Account.AccountName, userMsg);
			// The error is recorded even when no handler is subscribed.
			networkErrors.Add(err);
			if (ErrorOccurred != null) ErrorOccurred(this, new IntStringDataEventArgs(Account.AccountId, userMsg));
		}

		public void AddAccount(MailAccount account)
		{
			// An account named like the import folder gets no loader.
			if (account.AccountName == Strings.IMPORT_FOLDER_NAME)
			{
				return;
			}
			// Adding an account that already has a loader does nothing. IMAP accounts get the IMAP
			// loader and all others get the POP loader.
			if (!accountLoaders.ContainsKey(account.AccountId))
			{
				AccountLoader accountLoader = null;
				if (account.IsImap)
				{
					accountLoader = new AccountLoader_IMAP(account);
				}
				else
				{
					accountLoader = new AccountLoader_POP(account);
				}
				this.accountLoaders.Add(account.AccountId, accountLoader);
				// The handler is subscribed before the timer starts, so the loader's first status
				// changes are relayed.
				accountLoader.Status.PropertyChanged +=
					LoaderStatus_PropertyChanged;
				accountLoader.StartTimer();
			}
		}

		private void RemoveAccount(int accountId)
		{
			if (!accountLoaders.ContainsKey(accountId))
			{
				return;
			}
			var accountLoader = accountLoaders[accountId];
			// Removal passes true to ShutDown, while pausing passes false and keeps the loader in
			// the dictionary.
			accountLoader.ShutDown(true);
			accountLoader.Status.PropertyChanged -=
				LoaderStatus_PropertyChanged;
			accountLoaders.Remove(accountId);
		}

		private bool m_bIsShuttingDown = false;
		public void ShutDown()
		{
			if (m_bIsShuttingDown) return;
			m_bIsShuttingDown = true;
			// Iterates over a copy because RemoveAccount removes entries from the dictionary.
			foreach (var loader in new List<AccountLoader>(accountLoaders.Values))
			{
				RemoveAccount(loader.Account.AccountId);
			}
			MailCentral.Instance.AccountCreated -=
				Instance_AccountCreated;
			MailCentral.Instance.AccountDeleted -=
				Instance_AccountDeleted;
		}

		private bool m_Paused = false;
		/// <summary>
		/// Unsubscribes first, so accounts created or deleted while paused are not added or
		/// removed.
		/// </summary>
		internal void PauseAll()
		{
			if (m_Paused) return;
			MailCentral.Instance.AccountCreated -=
				Instance_AccountCreated;
			MailCentral.Instance.AccountDeleted -=
				Instance_AccountDeleted;
			foreach (var loader in new List<AccountLoader>(accountLoaders.Values))
			{
				loader.ShutDown(false);
			}
			m_Paused = true;
		}

		internal void ResumeAll()
		{
			if (!m_Paused) return;
			MailCentral.Instance.AccountCreated +=
				Instance_AccountCreated;
			MailCentral.Instance.AccountDeleted +=
				Instance_AccountDeleted;
			// Only loaders that were already in the dictionary when the pause began are restarted.
			foreach (var loader in new List<AccountLoader>(accountLoaders.Values))
			{
				loader.StartTimer();
			}
			m_Paused = false;
		}


		/// <summary>
		/// The exception is traced and not rethrown, so it does not reach the code that raised the
		/// MailCentral event.
		/// </summary>
		void Instance_AccountCreated(object sender, MCAccountEventArgs e)
		{
			try
			{
				AddAccount(e.Account);
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.FatalError);
			}
		}

		void Instance_AccountDeleted(object sender, MCAccountEventArgs e)
		{
			try
			{
				RemoveAccount(e.AccountId);
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.FatalError);
			}
		}

		private void LoaderStatus_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				if (LoaderStatusChanged != null)
				{
					// status is null if the sender is not an AccountLoaderStatus.
					var status = sender as AccountLoaderStatus;
					LoaderStatusChanged(sender, new AccountLoaderStatusEventArgs(status, e.PropertyName));
				}
				// The flag is recomputed from every loader on each change, so it turns false only
				// when no loader is still loading headers.
				IsAnyAccountLoading = accountLoaders.Values.Where(l => l.Status.IsLoadingHeaders).Any();
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.FatalError);
			}
		}

		public void CheckFullServerList(MailAccount mailAccount)
		{
			try
			{
				if (!accountLoaders.ContainsKey(mailAccount.AccountId))
				{
					return;
				}
				var loader = accountLoaders[mailAccount.AccountId];
				loader.CheckFullServer();
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.FatalError);
			}
		}

		public void CheckFullServerListAllAccounts()
		{
			try
			{
				// An exception from one loader ends the loop, so the loaders after it are not
				// checked.
				foreach (var loader in accountLoaders.Values)
				{
					loader.CheckFullServer();
				}
			}
			catch (Exception ex)
			{
				Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.FatalError);
			}
		}

		/// <summary>
		/// Returns null for an account id that has no loader.
		/// </summary>
		internal AccountLoaderStatus GetLoaderStatus(int accountId)
		{
			if (accountLoaders.ContainsKey(accountId))
			{
				return accountLoaders[accountId].Status;
			}
			return null;
		}
	}
}
