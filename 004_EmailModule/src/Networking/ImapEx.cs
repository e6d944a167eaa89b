/*
 * Extends the Rebex Imap client with the account it serves and a lent flag.
 */
using System;
using EmailModule.EmailDB.BLL;
using Rebex.Net;
using BLL.Trace;

namespace EmailModule.Networking
{
    public class ImapEx : Imap
    {
        public MailAccount Account
        {
            get;
            set;
        }

        public bool IsLend
        {
            get;
            set;
        }

        public ImapEx(MailAccount account)
        {
            Account = account;
        }

        /// <summary>
        /// Disposing only clears IsLend, so a using block marks the connection as no longer lent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            IsLend = false;
        }

        /// <summary>
        /// Returns true if either check finds the folder. Any exception is traced as non-critical
        /// and reported as false.
        /// </summary>
        public bool FolderExistsSafe(string folderName)
        {
            try
            {
                if (FolderExists(folderName) || GetFolderInfo(folderName) != null)
                    return true;

                else return false;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.FehlerNichtKritisch);
                return false;
            }
        }
    }
}
