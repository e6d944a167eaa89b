/*
 * Decides whether a TLS server certificate is accepted for a mail connection. The constructor
 * records whether the server name is one of three fixed Live mail hosts, and the certificate rules
 * are chosen from that flag. Verify first validates the chain, ignoring name mismatches. It then
 * checks each common name on the server certificate with CommonNameAccepted, and the first Accept
 * wins.
 */
using System;
using System.Linq;
using Rebex.Net;
using Rebex.Security.Certificates;
using BLL.Trace;

namespace EmailModule.EmailDB.Utility
{
    public class CustomCertificateVerifier : ICertificateVerifier
    {
        private static string hotmailPopServer = "pop3.live.com";
        private static string hotmailSmtpServer = "smtp.live.com";
        private static string hotmailImapServer = "imap.live.com";
        private static string certHotmail = "*.hotmail.com";
        private static string certOutlook = "*.outlook.com";

        /// <summary>
        /// Set once from the server name, compared case-insensitively. When it is true, only the
        /// two wildcard certificate names below are accepted.
        /// </summary>
        private bool isHotmailAddress;

        public CustomCertificateVerifier(string server)
        {
            this.isHotmailAddress = server.Equals(CustomCertificateVerifier.hotmailPopServer, StringComparison.InvariantCultureIgnoreCase)
                                    || server.Equals(CustomCertificateVerifier.hotmailImapServer, StringComparison.InvariantCultureIgnoreCase)
                                    || server.Equals(CustomCertificateVerifier.hotmailSmtpServer, StringComparison.InvariantCultureIgnoreCase);
        }

        public TlsCertificateAcceptance Verify(TlsSocket socket, string commonName, CertificateChain certificateChain)
        {
            // Other is returned when the chain is empty, when its first certificate is null, or
            // when no common name gives a definite answer.
            TlsCertificateAcceptance accepted = TlsCertificateAcceptance.Other;

            if (certificateChain.Count < 1)
                return accepted;

            if (certificateChain[0] == null)
                return accepted;

            // Common-name mismatch is ignored here because names are compared by the rules in
            // CommonNameAccepted instead.
            ValidationResult chainResult = certificateChain.Validate(commonName, ValidationOptions.IgnoreCnNotMatch);
            if (!chainResult.Valid)
                return TlsCertificateAcceptance.Reject;

            string serverCommonName = commonName;
            foreach (string certificateCommonName in certificateChain[0].GetCommonNames())
            {
                // A Reject for one name does not stop the loop. If no name is accepted, the result
                // for the last name checked is returned.
                accepted = CommonNameAccepted(serverCommonName, certificateCommonName);
                if (accepted == TlsCertificateAcceptance.Accept)
                    return accepted;
            }

            return accepted;
        }

        /// <summary>
        /// Gives a three-way answer: Accept, Reject, or Other. Other means no rule below matched.
        /// </summary>
        private TlsCertificateAcceptance CommonNameAccepted(string serverCommonName, string certificateCommonName)
        {
            TlsCertificateAcceptance accepted = TlsCertificateAcceptance.Other;

            if (isHotmailAddress)
            {
                if (certificateCommonName.Equals(certHotmail, StringComparison.InvariantCultureIgnoreCase)
                    || certificateCommonName.Equals(certOutlook, StringComparison.InvariantCultureIgnoreCase))
                {
                    return TlsCertificateAcceptance.Accept;
                }
                else
                {
                    return TlsCertificateAcceptance.Reject;
                }
            }

            string matchRule;
            if (certificateCommonName.StartsWith("*."))
            {
                // For "*.example.com" the rule becomes ".example.com". That accepts
                // "mail.example.com" and "a.b.example.com", but not "example.com" itself.
                matchRule = certificateCommonName.Substring(1);
                if (serverCommonName.EndsWith(matchRule, StringComparison.InvariantCultureIgnoreCase))
                {
                    return TlsCertificateAcceptance.Accept;
                }
                else
                {
                    return TlsCertificateAcceptance.Reject;
                }
            }
            else
            {
                if (serverCommonName.Equals(certificateCommonName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return TlsCertificateAcceptance.Accept;
                }

                // Both names are cut to their last two labels. If these are equal but the full
                // names differ, the result is Reject; otherwise the result stays Other.
                string domain1 = this.getDomainFromServerName(serverCommonName);
                string domain2 = this.getDomainFromServerName(certificateCommonName);

                if (domain1.Equals(domain2, StringComparison.InvariantCultureIgnoreCase))
                {
                    return TlsCertificateAcceptance.Reject;
                }
            }

            return accepted;
        }

        /// <summary>
        /// Keeps the last two dot-separated labels. For "mail.example.com", tld is "com", domain is
        /// "mail.example", rest is "example", and the result is "example.com".
        /// </summary>
        private string getDomainFromServerName(string servername)
        {
            try
            {
                int indexOfLastDot = servername.LastIndexOf('.');
                string tld = servername.Substring(indexOfLastDot + 1);
                string domain = servername.Substring(0, indexOfLastDot);

                indexOfLastDot = domain.LastIndexOf('.');
                string rest = domain.Substring(indexOfLastDot + 1);
                string cn = String.Format("{0}.{1}", rest, tld);

                return cn;
            }
            catch (Exception ex)
            {
                Tracer.Instance.WriteLine("EmailModule::CertificateVeryfier::getDomainFromServerName::EX: " + ex, Tracer.MessageTypes.Error);
                // A name with no dot makes Substring(0, -1) throw, so the whole name is returned
                // unchanged. For example, "localhost" gives "localhost".
                return servername;
            }
        }
    }
}
