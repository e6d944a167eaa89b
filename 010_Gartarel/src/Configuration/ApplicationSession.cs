using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using BLL.Config;
using EvbeBex.ModelClasses;

namespace Gartarel.Configuration
{
	/// <summary>
	/// The session of the older screens: the acting user, the data for an automatic login and the
	/// network password. Written to the file "session" in BLL's LoginSession form, and read back
	/// by LoginSession.
	/// </summary>
	public class ApplicationSession
	{
		private User actingUser;
		private string userId;
		private string userPassword;
		private bool autoUserLogin;
		private string networkPassword;

		public User ActingUser
		{
			get { return actingUser; }
			set { actingUser = value; }
		}

		public string UserId
		{
			get { return userId; }
			set { userId = value; }
		}

		public string UserPassword
		{
			get { return userPassword; }
			set { userPassword = value; }
		}

		public bool AutoUserLogin
		{
			get { return autoUserLogin; }
			set { autoUserLogin = value; }
		}

		public string NetworkPassword
		{
			get { return networkPassword; }
			set { networkPassword = value; }
		}

		/// <summary>
		/// Reads the session written by WriteSessionFile. A missing or unreadable file gives an
		/// empty session, as the first start has none.
		/// </summary>
		public static ApplicationSession ReadSessionFromFile(string path)
		{
			ApplicationSession session = new ApplicationSession();
			LoginSession stored = LoginSession.ReadSessionFromFile(path);
			if (stored != null)
			{
				session.userId = stored.UserId;
				session.userPassword = stored.UserPassword;
				session.autoUserLogin = stored.AutoUserLogin;
				session.networkPassword = stored.NetworkPassword;
			}
			return session;
		}

		public void WriteSessionFile(string path)
		{
			try
			{
				string data = string.Join("§", LoginSession.Header, userId, userPassword, autoUserLogin ? "true" : "false", "true",
				                          networkPassword, LoginSession.Trailer);
				byte[] bytes = Encoding.UTF8.GetBytes(data);
				using (FileStream file = File.Open(path, FileMode.Create, FileAccess.Write))
				using (CryptoStream crypt = new CryptoStream(file, LoginSession.CreateAlgorithm().CreateEncryptor(), CryptoStreamMode.Write))
					crypt.Write(bytes, 0, bytes.Length);
			}
			catch (Exception e)
			{
				EvbeBex.Debug.WriteLogLine(e);
			}
		}
	}
}
