/*
 * Holds the incoming-mail server settings for a mail domain: host, port, whether the connection is
 * secured, whether the account is POP or IMAP, and how the login user name is formed.
 */
namespace EmailModule.EmailDB.Utility
{
    class EmailInboxServerSettings
    {
        public enum EmailAccountType
        {
            Pop,
            Imap
        }

        public enum UserNameType
        {
            FullAddress,
            AddressWithoutDomain,
            CustomerNumber
        }

        public string Domain { get; set; }
        public string Server { get; set; }
        public int Port { get; set; }
        public bool Secure { get; set; }
        public EmailAccountType AccountType { get; set; }
        public UserNameType UserType { get; set; }

        /// <summary>
        /// The constructor takes the account type second, before the server. Callers must follow
        /// this order, which differs from the order of the properties.
        /// </summary>
        public EmailInboxServerSettings(string domain, EmailAccountType accounttype, string server, int port, bool secure, UserNameType usertype)
        {
            this.Domain = domain;
            this.Server = server;
            this.Port = port;
            this.Secure = secure;
            this.AccountType = accounttype;
            this.UserType = usertype;
        }
    }
}
