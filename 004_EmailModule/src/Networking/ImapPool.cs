/*
 * Keeps a shared pool of IMAP connections, grouped by account, and lends them out one caller at a
 * time. GetConnection makes up to 60 passes over the pool. Each pass prefers an idle connection
 * that is already logged in, then an idle closed one it can reconnect, then an idle connected one
 * it can log in. Failing those, it creates a new connection if the account has room. ConnectImap
 * does all connecting and logging in, and reports an error only on the last pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using EmailModule.EmailDB.BLL;

using Rebex.Net;

namespace EmailModule.Networking
{
	public class ImapPool
	{
		/// <summary>
		/// Created lazily on first access to Instance.
		/// </summary>
		private static ImapPool instance;
		public static ImapPool Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new ImapPool();
				}
				return instance;
			}
		}

		/// <summary>
		/// Shared by all accounts and locked during each search pass.
		/// </summary>
		private List<ImapEx> m_Pool = new List<ImapEx>();
		/// <summary>
		/// The cap counts every connection of the account, lent or idle.
		/// </summary>
		private int m_iMaxPerAccount = 10;
		/// <summary>
		/// With the one-second sleep after each failed pass, a caller waits roughly a minute before
		/// getting null.
		/// </summary>
		private int m_iMaxTries = 60;

		private ImapPool()
		{
		}

		public ImapEx GetConnection(MailAccount account)
		{
			for (int i = 0; i < m_iMaxTries; i++)
			{
				lock (m_Pool)
				{
				ImapEx imap = null;
				// a connection that is NOT lend and connected and authenticated is borrowed
				imap =
					m_Pool
						.Where(c => c.Account.AccountId == account.AccountId && !c.IsLend && c.State == ImapState.Connected && c.IsAuthenticated)
						.FirstOrDefault();
				if (imap != null)
				{
					imap.IsLend = true;
					return imap;
				}

				// a connection that is NOT lend and closed is borrowed if the connect succeeds
				imap =
					m_Pool
						.Where(c => c.Account.AccountId == account.AccountId && !c.IsLend && c.State == ImapState.Closed)
						.FirstOrDefault();
				// Only the pass where i is 59 passes logError as true, so earlier failures stay
				// silent.
				if (imap != null && ConnectImap(imap, i == m_iMaxTries - 1))
				{
					imap.IsLend = true;
					return imap;
				}

				// State is Connected here, so ConnectImap skips connecting and only logs in.
				imap =
					m_Pool
						.Where(c => c.Account.AccountId == account.AccountId && !c.IsLend && c.State == ImapState.Connected && !c.IsAuthenticated)
						.FirstOrDefault();
				if (imap != null && ConnectImap(imap, i == m_iMaxTries - 1))
				{
					imap.IsLend = true;
					return imap;
				}


				// no connection found, create one if there is a place in the pool (m_iMaxPerAccount)
				int count =
					m_Pool
						.Where(c => c.Account.AccountId == account.AccountId)
						.Count();
				// For example, with 10 connections for the account and all of them lent, nothing
				// is created and the pass ends without a connection.
				if (count < m_iMaxPerAccount)
				{
					imap = CreateImap(account);
					if (ConnectImap(imap, i == m_iMaxTries - 1))
					{
						imap.IsLend = true;
						m_Pool.Add(imap);
						return imap;
					}
					// A new connection that failed is never added to the pool, and errors from
					// disconnecting it are ignored.
					try { imap.Disconnect(); }
					catch (Exception) { }
				}
				}
				// The sleep happens outside the lock, so other callers can use the pool in the
				// meantime.
				System.Threading.Thread.Sleep(1000);
			}
			return null;
		}
		/// <summary>
		/// Looks up the account by id and defers to the account overload.
		/// </summary>
		internal Imap GetConnection(int accountId)
		{
			MailAccount acc = DataHandling.getAccountById(accountId);
			return GetConnection(acc);
		}


		private ImapEx CreateImap(MailAccount account)
		{
			var imap = new ImapEx(account);
			// Adds header decoding and keeps whatever option flags were already set.
			imap.Options = imap.Options | ImapOptions.AutoDecodeHeaders;
			return imap;
		}

		private bool ConnectImap(ImapEx imap, bool logError)
		{
			try
			{
				// Secure accounts use implicit TLS, with certificates checked by a verifier built
				// for the incoming server name.
				if (imap.Account.InSecure && imap.State != ImapState.Connected)
				{
					var tls = new TlsParameters();
					tls.CertificateVerifier = new EmailDB.Utility.CustomCertificateVerifier(imap.Account.InServer);
					imap.Connect(imap.Account.InServer, imap.Account.InPort, tls, ImapSecurity.Implicit);
				}
				else if (imap.State != ImapState.Connected)
				{
					imap.Connect(imap.Account.InServer, imap.Account.InPort);
				}
				// If the server lists no methods or returns null, the default login is used;
				// otherwise the first listed method is used.
				var authmethods = imap.GetSupportedAuthenticationMethods();
				if (authmethods == null)
				{
					imap.Login(imap.Account.InUser, imap.Account.InPass);
				}
				else if (authmethods.Length > 0)
				{
					imap.Login(imap.Account.InUser, imap.Account.InPass, authmethods[0]);
				}
				else
				{
					imap.Login(imap.Account.InUser, imap.Account.InPass);
				}
				return true;
			}
			catch (Exception ex)
			{
				// The last pass's failure (a wrong password among them) goes to the module's errors.
				if (logError)
				{
					BLL.Trace.Tracer.Instance.WriteLine(ex.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
					Networking.Instance.FireErrorOccurred(imap.Account, Res.Strings.ERR_ACCOUNT + imap.Account.AccountName + ": \r\n" + Res.Strings.ERR_LOGIN + "\r\n" + Res.Strings.ERR_MESSAGE + "\r\n\r\n" + ex.Message);
				}
				return false;
			}
		}
	}
}
