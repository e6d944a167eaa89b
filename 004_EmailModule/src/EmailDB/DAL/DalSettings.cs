/*
 * Stores a user identifier and builds the email database file path by joining a data directory,
 * either the app's mail root or a given one, with a fixed file name.
 */
using System.IO;
using System.Security;
using FirebirdSql.Data.FirebirdClient;

namespace EmailModule.EmailDB.DAL
{
	internal class DalSettings
	{
		public string UserOID { get; set; }
		public string EmailUserBase { get; set; }

		public string EmailDbPath { get; set; }

		private const string DBNAME = "PIMEROMAILDB.fdb";

		public DalSettings(string userOID)
		{
			UserOID = userOID;
			var dataDir = EmailApp.Instance.MailRoot;
			EmailDbPath = Path.Combine(dataDir, DBNAME);
		}

		/// <summary>
		/// Unlike the other constructor, this one does not read EmailApp.Instance.
		/// </summary>
		public DalSettings(string userOID, string dataDir)
		{
			UserOID = userOID;
			EmailDbPath = Path.Combine(dataDir, DBNAME);
		}
	}
}
