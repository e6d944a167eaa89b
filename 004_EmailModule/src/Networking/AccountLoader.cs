/*
 * Runs a mail account's background download cycle on a one-second timer that starts work on
 * thread-pool tasks. Each tick restarts the header-check task if it is idle, and alternates header
 * loading and body loading when neither is running. The overridable Do* methods do the real work,
 * and the Add* helpers queue mails without duplicates for them to fetch. Counts are copied into
 * the shared Status object. StartTimer must come before work runs, and ShutDown unsubscribes and
 * optionally waits for running tasks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using EmailModule.EmailDB.BLL;
using StandardModules;

namespace EmailModule.Networking
{
    public class AccountLoader
    {
        /// <summary>
        /// Raised by ShutDown and cleared by StartTimer; it is protected so derived loaders can
        /// read it while they work.
        /// </summary>
        protected bool m_ShuttingDown;
        /// <summary>
        /// Totals count the mails queued since the last StartTimer: each Add* call that queues a
        /// new entry raises its total by one and copies it into Status.
        /// </summary>
        protected int m_TotalHeaderCount;
        protected int m_TotalHedaerIndex;
        protected int m_TotalBodyCount;
        protected int m_TotalBodyIndex;

        /// <summary>
        /// MinValue is written back by StartTimer and CheckFullServer; only derived loaders read
        /// it.
        /// </summary>
        protected DateTime m_lastFullListDownload = DateTime.MinValue;
        protected List<MCEmail> m_NewMails = new List<MCEmail>();
        protected List<Email> m_NewMailsLoaded = new List<Email>();
        protected List<MCEmail> m_BodylessMails = new List<MCEmail>();

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a pool thread every 1000 ms once StartTimer
        /// subscribes the handler.
        /// </summary>
        private Timer m_workCheckTimer;
        /// <summary>
        /// Each task field holds the ContinueWith continuation, not the work task itself, and that
        /// continuation sets the field back to null, so either null or IsCompleted means idle.
        /// </summary>
        private Task m_HeaderChecker;
        private Task m_HeaderLoader;
        private Task m_BodyLoader;

        public MailAccount Account { get; set; }
        public AccountLoaderStatus Status { get; set; }

        public AccountLoader(MailAccount account)
        {
            this.Account = account;
            this.Status = new AccountLoaderStatus(account.AccountId);
            m_workCheckTimer = new Timer();
            m_workCheckTimer.Interval = 1000;
        }

        System.Text.StringBuilder bob = new StringBuilder();
        protected void Log(string account, string action, string folder = "", string mailId = "", string date="")
        {
        }

        /// <summary>
        /// Starts true, so the first free tick loads headers. StartTimer does not reset it.
        /// </summary>
        private bool m_nextLoadHeader = true;
        void m_workCheckTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // The header checker runs beside the loaders and is restarted on any tick where it
                // is idle.
                if (m_HeaderChecker == null || m_HeaderChecker.IsCompleted)
                {
                    StartTaskHeaderChecker();
                }
                
                // Header and body loading share this gate, so the timer starts one only when
                // neither is running.
                if ((m_HeaderLoader == null || m_HeaderLoader.IsCompleted)
                    && (m_BodyLoader == null || m_BodyLoader.IsCompleted))
                {                    
                    if (m_nextLoadHeader == true)
                    {
                        m_nextLoadHeader = false;                        
                        // The continuation runs whether the work finishes or throws, so a failed
                        // load still frees the slot for the next tick.
                        m_HeaderLoader = Task.Factory.StartNew(() => DoLoadMailHeaders()).ContinueWith(t =>
                        {
                            m_HeaderLoader = null;
                        });
                    }
                    else
                    {
                        // Trace: an AccountLoader_IMAP gets true back and alternates headers,
                        // bodies, headers; any other loader keeps false, so after its first header
                        // load every later free tick loads bodies.
                        m_nextLoadHeader = (this is AccountLoader_IMAP);
                        m_BodyLoader = Task.Factory.StartNew(() => DoLoadMailBodies()).ContinueWith(t =>
                        {
                            m_BodyLoader = null;
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions raised inside the tasks never reach here; this catches only failures
                // while starting them.
                BLL.Trace.Tracer.Instance.WriteLine(ex.ToString());
            }
        }

        private void StartTaskHeaderChecker()
        {
            m_HeaderChecker = Task.Factory.StartNew(() =>
            {
                DoCheckMailHeaders();
            }).ContinueWith(t =>
            {
                m_HeaderChecker = null;
            });
        }

        protected void AddNewMailDownload(MailFolder folder, MCEmail emailInfo)
        {
            // The list itself is the lock, and the duplicate test and the add happen inside it, so
            // two threads cannot queue the same folderId and serverId pair.
            lock (m_NewMails)
            {
                if (m_NewMails.Where(m => m.folderId == emailInfo.folderId && m.serverId == emailInfo.serverId).Any() == false)
                {
                    // The folder's download priority is stored on the mail only when it is first
                    // queued; a duplicate keeps its earlier value.
                    emailInfo.folderPrioriry = folder.GetDownloadPriority();
                    m_NewMails.Add(emailInfo);
                    m_TotalHeaderCount++;
                    Status.LoadingHeaderMailCount = m_TotalHeaderCount;
                }
            }
        }

        protected void AddBodylessMailDownload(MailFolder folder, MCEmail emailInfo)
        {
            lock (m_BodylessMails)
            {
                if (m_BodylessMails.Where(m => m.folderId == emailInfo.folderId && m.serverId == emailInfo.serverId).Any() == false)
                {
                    emailInfo.folderPrioriry = folder.GetDownloadPriority();
                    m_BodylessMails.Add(emailInfo);
                    m_TotalBodyCount++;
                    Status.LoadingBodyMailCount = m_TotalBodyCount;
                }
            }
        }

        public void StartTimer()
        {
            // An early return keeps a running loader from clearing its queues or subscribing the
            // handler twice.
            if (m_workCheckTimer.Enabled == true)
            {
                return;
            }

            // Fresh lists and zeroed counters make each start begin with empty queues.
            m_lastFullListDownload = DateTime.MinValue;
            m_NewMails = new List<MCEmail>();
            m_NewMailsLoaded = new List<Email>();
            m_BodylessMails = new List<MCEmail>();
            m_TotalHeaderCount = 0;
            m_TotalHedaerIndex = 0;
            m_TotalBodyCount = 0;
            m_TotalBodyIndex = 0;
            m_ShuttingDown = false;

            m_workCheckTimer.Elapsed += m_workCheckTimer_Elapsed;
            m_workCheckTimer.Start();
        }

        public virtual void ShutDown(bool immediately = false)
        {
            if (m_workCheckTimer.Enabled == false)
            {
                return;
            }
                        
            // The flag is raised before the timer stops, so work already running can see it while
            // ShutDown waits.
            m_ShuttingDown = true;
            m_workCheckTimer.Stop();
            // Unsubscribing here pairs with the subscription in StartTimer, so a later restart
            // adds exactly one handler.
            m_workCheckTimer.Elapsed -= m_workCheckTimer_Elapsed;

            // When immediately is true, the method returns at once and any running task goes on by
            // itself.
            if (immediately == false)
            {
                if (m_HeaderChecker != null)
                {
                    m_HeaderChecker.Wait();
                }

                if (m_HeaderLoader != null)
                {
                    m_HeaderLoader.Wait();
                }

                if (m_BodyLoader != null)
                {
                    m_BodyLoader.Wait();
                }
            }
        }

        internal void CheckFullServer()
        {
            m_lastFullListDownload = DateTime.MinValue;
            // The check starts at once instead of waiting up to a second for the next tick; a
            // checker that is already running is left alone.
            if (m_HeaderChecker == null || m_HeaderChecker.IsCompleted)
            {
                StartTaskHeaderChecker();
            }
            CheckManuallyNow = true;
            Status.IsCheckingFullServerLists = true;
        }

        #region Virtuals
        /// <summary>
        /// The base versions do nothing; derived loaders override them, and they are called only on
        /// the timer's tasks or through CheckFullServer.
        /// </summary>
        protected virtual void DoCheckMailHeaders() { }
        protected virtual void DoLoadMailHeaders() { }
        protected virtual void DoLoadMailBodies() { }
        #endregion

        public bool CheckManuallyNow { get; set; }
    }
}
