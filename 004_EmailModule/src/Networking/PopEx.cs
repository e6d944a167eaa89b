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
        /// Disposing (the end of a using block) only marks the connection as returned to the pool,
        /// so the session can be reused.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            IsLend = false;
        }
    }
}
