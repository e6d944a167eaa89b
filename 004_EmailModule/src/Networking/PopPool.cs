/*
 * Lends logged-in POP3 connections for mail accounts out of one shared list. GetConnection makes
 * up to 60 passes, one second apart. Each pass prefers, in order: an idle connection that is ready
 * and authenticated; an idle disconnected one it reconnects; an idle ready but unauthenticated one
 * it logs in; or a new connection, if the account has fewer than ten. Every connection handed out
 * is marked IsLend. Connection and login errors are reported only on the last pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rebex.Net;
using EmailModule.EmailDB.BLL;
using EmailModule.EmailDB.Utility;

namespace EmailModule.Networking
{
    public class PopPool
    {
        /// <summary>
        /// Created on the first read of Instance and then reused by every caller.
        /// </summary>
        static PopPool instance = null;

        /// <summary>
        /// Counts every connection for the account, whether it is lent or idle and whatever its
        /// state.
        /// </summary>
        int m_iMaxPerAccount = 10;

        /// <summary>
        /// With the one-second sleep after each failed pass, a caller can wait about a minute, plus
        /// connect time, before getting null.
        /// </summary>
        int m_iMaxTries = 60;

        /// <summary>
        /// Holds connections for all accounts; a new connection is added only after it connects and
        /// logs in.
        /// </summary>
        List<PopEx> m_Pool = new List<PopEx>();        
        
        private PopPool()
        {            
        }

        public static PopPool Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PopPool();
                }
                return instance;
            }
        }

        public PopEx GetConnection(MailAccount account)
        {
            for (int i = 0; i < m_iMaxTries; i++)
            {
                PopEx pop = null;

                pop = (from c in m_Pool
                       where c.Account.AccountId == account.AccountId && c.IsLend == false && c.State == Pop3State.Ready && c.IsAuthenticated
                       select c).FirstOrDefault();
                if (pop != null)
                {
                    pop.IsLend = true;
                    return pop;
                }

                pop = (from c in m_Pool
                       where c.Account.AccountId == account.AccountId && c.IsLend == false && c.State == Pop3State.Disconnected                       
                       select c).FirstOrDefault();
                // The flag is true only on pass 59 of 0..59, so failures on earlier passes are
                // retried without being reported.
                if (pop != null && ConnectPop3(pop, i == m_iMaxTries - 1))
                {
                    pop.IsLend = true;
                    return pop;
                }

                // A ready connection that is not authenticated goes through the same connect and
                // login path as a disconnected one.
                pop = (from c in m_Pool
                       where c.Account.AccountId == account.AccountId && c.IsLend == false && c.State == Pop3State.Ready && c.IsAuthenticated == false
                       select c).FirstOrDefault();
                if (pop != null && ConnectPop3(pop, i == m_iMaxTries - 1))
                {
                    pop.IsLend = true;
                    return pop;
                }

                // Lent connections count too, so once ten are lent for an account, each pass
                // sleeps and waits for one to become idle.
                int count = (from c in m_Pool
                             where c.Account.AccountId == account.AccountId
                             select c).Count();

                if (count < m_iMaxPerAccount)
                {
                    // If a new connection fails, it is not added, so failed attempts never use up
                    // the per-account cap.
                    pop = CreatePop3(account);
                    if (ConnectPop3(pop, i == m_iMaxTries - 1))
                    {
                        pop.IsLend = true;
                        m_Pool.Add(pop);
                        return pop;
                    }
                }

                // sleep after failed attempt
                System.Threading.Thread.Sleep(1000);
            }

            return null;

        }

        /// <summary>
        /// Loads the account by id and then uses the same pooling path.
        /// </summary>
        internal PopEx GetConnection(int accountId)
        {
            MailAccount account = DataHandling.getAccountById(accountId);
            return GetConnection(account);
        }
        
        private PopEx CreatePop3(MailAccount account)
        {
            PopEx pop = new PopEx(account);
            return pop;
        }

        /// <summary>
        /// Returns true only when both connect and login succeed; any exception becomes false.
        /// </summary>
        private bool ConnectPop3(PopEx pop, bool logError)
        {
            try
            {
                // Secure accounts use explicit TLS, and the certificate is checked against the
                // InServer host.
                if (pop.Account.InSecure)
                {                    
                    TlsParameters tlsParameters = new TlsParameters();
                    tlsParameters.CertificateVerifier = new CustomCertificateVerifier(pop.Account.InServer);                    
                    pop.Connect(pop.Account.InServer, pop.Account.InPort, tlsParameters, Pop3Security.Explicit);                                         
                }
                else
                {
                    pop.Connect(pop.Account.InServer, pop.Account.InPort);
                }
                // A null or empty method list falls back to the plain login; otherwise the first
                // method the server lists is used.
                Pop3Authentication[] authenicationMetods = pop.GetSupportedAuthenticationMethods();
                if (authenicationMetods == null)
                {
                    pop.Login(pop.Account.InUser, pop.Account.InPass);
                }
                else if (authenicationMetods.Length > 0)
                {
                    pop.Login(pop.Account.InUser, pop.Account.InPass, authenicationMetods[0]);
                }
                else
                {
                    pop.Login(pop.Account.InUser, pop.Account.InPass);
                }
                return true;
            }
            catch (Exception e)
            {
                // The last pass's failure (a wrong password among them) goes to the module's errors.
                if (logError)
                {
                    BLL.Trace.Tracer.Instance.WriteLine(e.ToString(), BLL.Trace.Tracer.MessageTypes.Error);
                    Networking.Instance.FireErrorOccurred(pop.Account, Res.Strings.ERR_ACCOUNT + pop.Account.AccountName + ": \r\n" + Res.Strings.ERR_LOGIN + "\r\n" + Res.Strings.ERR_MESSAGE + "\r\n\r\n" + e.Message);
                }
                return false;
            }
        }
    }
}
