using EmailModule.EmailDB.BLL;
using Rebex.Net;

namespace EmailModule.Networking
{
    /// <summary>
    /// POP3 connection that remembers its account and whether it is currently lent out from a pool.
    /// </summary>
    public class PopEx : Pop3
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

        public PopEx(MailAccount account)
        {
            Account = account;
        }

        /// <summary>
        /// Disposing (the end of a using block) ends the POP3 session and returns the connection to
        /// the pool: the server applies the deletions, and the pool logs in again for the next lend,
        /// which then sees the mail that arrived meanwhile (a session shows the mailbox as at login).
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                Disconnect();
            }
            finally
            {
                IsLend = false;
            }
        }
    }
}
