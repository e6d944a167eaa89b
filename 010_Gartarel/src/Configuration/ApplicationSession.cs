using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using EvbeBex.ModelClasses;

namespace Gartarel.Configuration
{
	/// <summary>
	/// The session of the older screens: the acting user, the data for an automatic login and the
	/// network password. Written to the file "session" in the same encrypted form as BLL's
	/// LoginSession.
	/// </summary>
	public class ApplicationSession
	{
		private const string Header = "--------------------Gartarel-Session--------------------";
		private const string Trailer = "----------------------------------------------------------";
		private static readonly byte[] key = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 };
		private static readonly byte[] iv = { 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 0, 0, 1, 0 };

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
			try
			{
				string content;
				using (FileStream file = File.Open(path, FileMode.Open, FileAccess.Read))
				using (CryptoStream crypt = new CryptoStream(file, CreateAlgorithm().CreateDecryptor(), CryptoStreamMode.Read))
				using (StreamReader reader = new StreamReader(crypt, Encoding.UTF8))
					content = reader.ReadToEnd();

				string[] data = content.Split('§');
				if (data.Length < 6 || data[0] != Header)
					return session;
				session.userId = data[1];
				session.userPassword = data[2];
				session.autoUserLogin = bool.Parse(data[3]);
				session.networkPassword = data[5];
			}
			catch (Exception e)
			{
				EvbeBex.Debug.WriteLogLine(e);
			}
			return session;
		}

		public void WriteSessionFile(string path)
		{
			try
			{
				string data = string.Join("§", Header, userId, userPassword, autoUserLogin ? "true" : "false", "true",
				                          networkPassword, Trailer);
				byte[] bytes = Encoding.UTF8.GetBytes(data);
				using (FileStream file = File.Open(path, FileMode.Create, FileAccess.Write))
				using (CryptoStream crypt = new CryptoStream(file, CreateAlgorithm().CreateEncryptor(), CryptoStreamMode.Write))
					crypt.Write(bytes, 0, bytes.Length);
			}
			catch (Exception e)
			{
				EvbeBex.Debug.WriteLogLine(e);
			}
		}

		private static SymmetricAlgorithm CreateAlgorithm()
		{
			SymmetricAlgorithm alg = new RijndaelManaged();
			alg.Key = key;
			alg.IV = iv;
			return alg;
		}
	}
}
