using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using EmailModule.EmailDB.BLL;
using BLL.Trace;

namespace EmailModule
{
    /// <summary>
    /// Reprezentuje jedno miesto do ktoreho ma email byt stiahnuty
    /// </summary>
    public class DownloadLocation
    {
        /// <summary>
        /// Je LOCATION vo formate IMAP
        /// </summary>
        public bool IsImap { get; set; }
        /// <summary>
        /// ID emailoveho uctu pre ten location
        /// </summary>
        public int AccountId { get; set; }
        /// <summary>
        /// Ak je LOCATION IMAP, tak cesta k emailu na serveri
        /// </summary>
        public string ImapFolderPath { get; set; }
        
        /// <summary>
        /// Zoznam poziadaviek na stiahnutie emailov
        /// </summary>
        public Queue<DownloadRequest> Requests { get; set; }
        /// <summary>
        /// Runs the polling loop below; it is started once per instance and never stopped or
        /// cancelled.
        /// </summary>
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Guards access to Requests between the caller's thread and the worker.
        /// </summary>
        private readonly object requestsLock = new object();
        public DownloadLocation()
        {
            Requests = new Queue<DownloadRequest>();
            backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
            // The worker starts before any property is set, so AccountId and ImapFolderPath are
            // read only on each later pass, not fixed here.
            backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Adds a request to download a single email from the IMAP folder, unless the same request is already queued.
        /// </summary>
        /// <param name="mailServerId">UID of the email on the mail server</param>
        /// <param name="storagePath">The path where to store the email</param>
        internal void AddRequest(string mailServerId, string storagePath)
        {
            //find duplicate requests
            lock (requestsLock)
            {
            DownloadRequest dr = Requests.Where(r => (r.MailServerId == mailServerId && r.StoragePath == storagePath)).FirstOrDefault();
            // A request equal in both server id and path to one still queued is dropped; once the
            // worker has taken it, the same pair can be queued again.
            if (dr == null) //not yet exist
            {
                dr = new DownloadRequest();
                dr.MailServerId = mailServerId;
                dr.StoragePath = storagePath;
                Requests.Enqueue(dr);
            }
            }


        }
        /// <summary>
        /// Loops forever with a one second pause; each pass takes all queued requests and fetches
        /// them over a single connection.
        /// </summary>
        void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                if (Requests.Count > 0)
                {
                    //Clone the array
                    DownloadRequest[] reqs;
                    // The snapshot and the Clear that follows empty the queue in one step, so
                    // requests are taken once.
                    lock (requestsLock)
                    {
                        reqs = new DownloadRequest[Requests.Count];
                        Requests.CopyTo(reqs, 0);
                        Requests.Clear();
                    }

                    //do the imap stuff
                    MailAccount mailAccount = DataHandling.getAccountById(AccountId);

                    // If the account is not found, the taken requests are discarded, not
                    // re-queued.
                    if (mailAccount != null)
                    {
                        using (Rebex.Net.Imap client = EmailModule.EmailApp.GetImap(mailAccount))
                        {
                            try
                            {
                                client.SelectFolder(ImapFolderPath);

                                // A failing message is traced and skipped, and the rest of this
                                // batch is still fetched; nothing is retried.
                                foreach (DownloadRequest dr in reqs)
                                {
                                    try
                                    {
                                        Rebex.Mail.MailMessage mailM = client.GetMailMessage(dr.MailServerId);
                                        mailM.Save(dr.StoragePath);
                                    }
                                    catch (Exception ex)
                                    {
                                        Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Tracer.Instance.WriteLine(ex.ToString(), Tracer.MessageTypes.Error);
                            }
                        }
                    }
                }
                System.Threading.Thread.Sleep(1000);
            }

        }
    }

    /// <summary>
    /// Represents a single request about downloading an email.
    /// </summary>
    public class DownloadRequest
    {
        /// <summary>
        /// UID of the email on MAIL SERVER
        /// </summary>
        public string MailServerId { get; set; }

        /// <summary>
        /// Local storage path for the email to be downloaded to
        /// </summary>
        public string StoragePath { get; set; }
        public DownloadRequest()
        {
        }
    }
}
