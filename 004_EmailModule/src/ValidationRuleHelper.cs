/*
 * Holds the validation rules for account-settings input fields and the helper code they share.
 * Each rule overrides DevExpress's ValidationRule.Validate and returns false for null or empty
 * text. Folder-name checks reject path separators and the characters Path.GetInvalidPathChars
 * returns. IMAP folder checks contact the server through
 * ValidationRuleHelper.CheckImapFolderAllowed, and a root-level name may be created on the server
 * as a side effect. Email rules compare the address against EmailApp.Instance.AccountList before
 * checking its format.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;

using DevExpress.XtraEditors.DXErrorProvider;

using Rebex.Net;


using EmailModule.Networking;
using BLL.Trace;
using EmailModule.EmailDB.BLL;
namespace EmailModule
{
	public class ValidationRuleHelper
	{
		#region Public Variables

		static internal char[] InvalidFolderNameChars
		{
			get
			{
				char[] c1 = Path.GetInvalidPathChars();
				
				// The two extra slots at the front hold both slash characters, and the platform's
				// invalid characters are copied in after them.
				char[] c2 = new char[c1.Length + 2];

				c2[0] = '/';
				c2[1] = '\\';

				c1.CopyTo(c2, 2);

				return c2;
			}
		}

		static internal string InvalidCharMessage
		{
			get
			{
				return "/ \\ \" < > | ; , +";
			}
		}


		#endregion

		#region Public Functions

		static internal bool CheckImapFolderAllowed(string folderName, MailAccount account)
		{
			bool returnValue = false;
			// Backslashes become the account's delimiter, so "Inbox\Archive" with "/" is read as
			// "Inbox/Archive", whose parent is "Inbox".
			folderName = folderName.Replace("\\", account.ImapDelimiter);

			// A name containing the delimiter is nested, and it is allowed only if its parent
			// exists and can hold subfolders. Parent names are compared with exact case here.
			if (folderName.Contains(account.ImapDelimiter))
			{
				int pos = folderName.LastIndexOf(account.ImapDelimiter);
				string posFolder = folderName.Substring(0, pos);

                using (var imap = EmailApp.GetImap(account))
                {
                    try
                    {
                        ImapFolderCollection iC = Utility.safeGetImapFolderColliction(imap);
                        foreach (ImapFolder iF in iC)
                        {
                            if (iF.Name == posFolder)
                            {
                                if (iF.CanContainInferiors == true)
                                {
                                    returnValue = true;
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Tracer.Instance.WriteLine("AccountInfo_checkImapFolderAllowed; Non Root; Foldername: " + folderName + "; Fehler: " + ex.Message);
                        returnValue = false;
                    }
                }
			}
			else
			{
				// A root-level name is created on the server if it does not exist yet. So
				// validating a root name can add a folder to the mailbox.
				var iC = EmailApp.GetImap(account);

				try
				{
                    if (!iC.FolderExistsSafe(folderName))
                    {
                        iC.CreateFolder(folderName);
                    }
                    returnValue = true;
				}
				catch (Exception ex)
				{
					Tracer.Instance.WriteLine("AccountInfo_checkImapFolderAllowed; Root; Foldername: " + folderName + "; Fehler: " + ex.Message);
					returnValue = false;
				}
                finally
                {
                    // This connection is opened here, so it is disposed whether the check succeeds
                    // or fails.
                    if (iC != null) iC.Dispose();
                }
			}


			return returnValue;
		}



		/// <summary>
		/// Works like the account overload but uses the caller's open connection and leaves it
		/// open. The parent-name comparison here ignores case.
		/// </summary>
		static internal bool CheckImapFolderAllowed(string folderName, string delimiter, ImapEx imap)
		{
			bool returnValue = false;
			folderName = folderName.Replace("\\", delimiter);


			if (folderName.Contains(delimiter))
			{
				int pos = folderName.LastIndexOf(delimiter);
                string posFolder = folderName.Substring(0, pos);

				try
				{
					// Any exception while listing the folders is traced and makes the result
					// false.
					ImapFolderCollection iC = Utility.safeGetImapFolderColliction(imap);
					foreach (ImapFolder iF in iC)
					{
                        if (iF.Name.ToLower() == posFolder.ToLower())
						{
							if (iF.CanContainInferiors == true)
							{
								returnValue = true;
								break;
							}
						}
					}
				}
				catch (Exception ex)
				{
					Tracer.Instance.WriteLine("AccountInfo_checkImapFolderAllowed; Non Root; Foldername: " + folderName + "; Fehler: " + ex.Message);
					returnValue = false;
				}
				

			}
			else
			{
				try
				{
                    if (!imap.FolderExistsSafe(folderName))
                    {
                        imap.CreateFolder(folderName);
                    }
                    returnValue = true;
				}
				catch (Exception ex)
				{
					Tracer.Instance.WriteLine("AccountInfo_checkImapFolderAllowed; Root; Foldername: " + folderName + "; Fehler: " + ex.Message);
					returnValue = false;
				}
			}


			return returnValue;
		}

		#endregion
	}


	public class FolderNameValidationRule : ValidationRule
	{
		
		public override bool Validate(Control control, object value)
		{
			string s = (string)value;

			if (string.IsNullOrEmpty(s))
			{
				return false;
			}

			try
			{
                // The check rejects '/', '\\' and the platform's invalid path characters.
                if (s.IndexOfAny(ValidationRuleHelper.InvalidFolderNameChars) >= 0)
				{
					return false;
				}

				return true;
			}
			catch
			{
				return false;
			}
		}
	}


	public class DownloadIntervalValidationRule : ValidationRule
	{
		public override bool Validate(Control control, object value)
		{
			string s = (string)value;

			if (string.IsNullOrEmpty(s))
			{
				return false;
			}
		
			try
			{
				// Int32.Parse throws on text that is not a number or is outside the Int32 range,
				// and the catch turns that into false. So "0" and "abc" fail, and "5" passes.
				Int32 i = Int32.Parse(s);

				if (i > 0)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			catch
			{
				return false;
			}
		}
	}

	public class EmailValidationRule : ValidationRule
	{
		private MailAccount account;

		public EmailValidationRule(MailAccount account)
		{
			this.account = account;
		}
		
		public override bool Validate(Control control, object value)
		{
			string s = (string)value;

			if (string.IsNullOrEmpty(s))
			{
				return false;
			}
			// Accounts with the same AccountId are skipped, so the account being edited may keep
			// its own address. The comparison is case-sensitive.
			foreach (MailAccount ma in EmailApp.Instance.AccountList)
			{
				if (ma.AccountId != this.account.AccountId)
				{
					if (s == ma.MailAddress)
						{
							return false;
						}
				}
			}
			return Utility.IsValidEmail(s);
		}
	}

	public class ImapFolderNameValidationRule : ValidationRule
	{
		private MailAccount account;

		public ImapFolderNameValidationRule(MailAccount account)
		{
			this.account = account;
		}
		
		public override bool Validate(Control control, object value)
		{
			string s = (string)value;

			if (string.IsNullOrEmpty(s))
			{
				return false;
			}

			// Validation contacts the IMAP server and may create the folder there.
			if (!ValidationRuleHelper.CheckImapFolderAllowed(s, account))
			{
				return false;
			}

			return true;
		}
	}

	public class EmailValidationRuleWithoutAccount : ValidationRule
	{
		public override bool Validate(Control control, object value)
		{
			string s = (string)value;

			if (string.IsNullOrEmpty(s))
			{
				return false;
			}
			// No account is excluded here, so any address already used by any account fails.
			foreach (MailAccount ma in EmailApp.Instance.AccountList)
			{
				if (s == ma.MailAddress)
				{
					return false;
				}
			}
			return Utility.IsValidEmail(s);
		}
	}

	public class PortValidationRule : ValidationRule
	{
		public override bool Validate(Control control, object value)
		{
			string s = (string)value;

			if (string.IsNullOrEmpty(s))
			{
				return false;
			}

			try
			{
				// Any value Int32.Parse accepts passes, including zero and negative numbers. Only
				// text that is not a number or is outside the Int32 range fails.
				Int32 i = Int32.Parse(s);

				return true;
			}
			catch
			{
				return false;
			}
		}
	}

}
