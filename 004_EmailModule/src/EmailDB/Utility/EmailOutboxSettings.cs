/*
 * Holds the outgoing-mail server settings for a mail domain: host, port, whether the connection is
 * secured, and whether the server requires authentication.
 */
namespace EmailModule.EmailDB.Utility
{
    class EmailOutboxSettings
    {
        public string Domain { get; set; }
        public string Server { get; set; }
        public int Port { get; set; }
        public bool Secure { get; set; }
        public bool NeedsAuth { get; set; }

        public EmailOutboxSettings(string domain, string server, int port, bool secure, bool needsAuth)
        {
            this.Domain = domain;
            this.Server = server;
            this.Port = port;
            this.Secure = secure;
            this.NeedsAuth = needsAuth;
        }
    }
}
