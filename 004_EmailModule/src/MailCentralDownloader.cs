/*
 * Collects mail download requests grouped by download location. There is one DownloadLocation per
 * combination of protocol, account and IMAP folder path, and each request records a server mail id
 * with its storage path.
 */
using System.Collections.Generic;
using System.Linq;
using Rebex.Mail;
using Rebex.Net;
using EmailModule.EmailDB.BLL;

namespace EmailModule {
    public class MailCentralDownloader {
        private static MailCentralDownloader instance = null;
        private MailCentralDownloader() {
            Locations = new List<DownloadLocation>();
        }

        /// <summary>
        /// Created on first access, with an empty Locations list.
        /// </summary>
        public static MailCentralDownloader Instance {
            get {
                if (instance == null) {
                    instance = new MailCentralDownloader();
                }
                return instance;
            }
        }

        public List<DownloadLocation> Locations { get; set; }

        /// <summary>
        /// The parameterless overload has an empty body and does nothing.
        /// </summary>
        public void RequestDownload() {
        }

        // use the given parameters instead
        internal void RequestDownload(bool isImap, int accountId, string imapFolderPath, string mailServerId, string storagePath) {
            // find location

            var location = Locations.Where(l => l.IsImap == isImap && l.AccountId == accountId && l.ImapFolderPath == imapFolderPath).FirstOrDefault();
            // A location is created on the first request for its key, and later requests with the
            // same key reuse it.
            if (location == null) {
                location = new DownloadLocation() { IsImap = isImap, AccountId = accountId, ImapFolderPath = imapFolderPath };
                Locations.Add(location);
            }
            location.AddRequest(mailServerId, storagePath);
        }

    }
}
