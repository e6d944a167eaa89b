/*
 * Holds one user record in plain fields behind get/set properties, with no checks or logic, so
 * every setter stores exactly what it is given, including null. A new instance has null strings,
 * false flags and DateTime.MinValue as LastModified.
 */
using System;
using EvbeBex.ModelClasses;

namespace EvbeBex.GartarelV1
{
	public class UserV1
	{
		private string id;
		private string login;
		private string password;
		private string realname;
		private DateTime lastModified;
		private bool deleted;
		/// <summary>
		/// Kept as one string. This class never splits or checks it.
		/// </summary>
		private string readEnabledUsersCsv;
		private string writeEnabledUsersCsv;
		/// <summary>
		/// Stored apart from ReadEnabledUsersCsv, and nothing here keeps the flag and the list
		/// consistent.
		/// </summary>
		private bool readEnableAllUsers;
		private bool writeEnableAllUsers;

		public UserV1()
		{
		}

		/// <summary>
		/// Returns Realname unchanged, so a user whose real name was never set yields null.
		/// </summary>
		public override string ToString()
		{
			return realname;
		}

		public string Id
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}

		public string Password
		{
			get
			{
				return password;
			}
			set
			{
				password = value;
			}
		}

		public string Login
		{
			get
			{
				return login;
			}
			set
			{
				login = value;
			}
		}

		public string Realname
		{
			get
			{
				return realname;
			}
			set
			{
				realname = value;
			}
		}

		public DateTime LastModified
		{
			get
			{
				return lastModified;
			}
			set
			{
				lastModified = value;
			}
		}

		public bool Deleted
		{
			get
			{
				return deleted;
			}
			set
			{
				deleted = value;
			}
		}

		public string ReadEnabledUsersCsv
		{
			get
			{
				return readEnabledUsersCsv;
			}
			set
			{
				readEnabledUsersCsv = value;
			}
		}

		public string WriteEnabledUsersCsv
		{
			get
			{
				return writeEnabledUsersCsv;
			}
			set
			{
				writeEnabledUsersCsv = value;
			}
		}

		public bool ReadEnableAllUsers
		{
			get
			{
				return this.readEnableAllUsers;
			}
			set
			{
				this.readEnableAllUsers = value;
			}
		}

		public bool WriteEnableAllUsers
		{
			get
			{
				return this.writeEnableAllUsers;
			}
			set
			{
				this.writeEnableAllUsers = value;
			}
		}
	}
}
