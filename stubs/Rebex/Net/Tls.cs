// Stand-in for Rebex (namespace Rebex.Net, TLS part): holds only the members this project calls.
// The verifier is asked from MailKit's ServerCertificateValidationCallback.
using System.Linq;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Rebex.Security.Certificates;

namespace Rebex.Net
{
    public enum TlsCertificateAcceptance
    {
        Accept,
        Reject,
        Other,
    }

    /// <summary>The TLS connection a certificate is checked for.</summary>
    public class TlsSocket
    {
        internal TlsSocket() { }
    }

    public interface ICertificateVerifier
    {
        TlsCertificateAcceptance Verify(TlsSocket socket, string commonName, CertificateChain certificateChain);
    }

    public class TlsParameters
    {
        public ICertificateVerifier CertificateVerifier { get; set; }

        /// <summary>Accept answers yes, Reject no; Other (or no verifier) leaves it to the system's check.</summary>
        internal RemoteCertificateValidationCallback Callback(string serverName)
        {
            return (sender, certificate, chain, errors) =>
            {
                if (CertificateVerifier != null)
                {
                    var certificates = chain != null && chain.ChainElements.Count > 0
                        ? chain.ChainElements.Cast<X509ChainElement>().Select(e => e.Certificate)
                        : new[] { new X509Certificate2(certificate) };
                    TlsCertificateAcceptance answer = CertificateVerifier.Verify(new TlsSocket(), serverName, new CertificateChain(certificates));
                    if (answer != TlsCertificateAcceptance.Other) return answer == TlsCertificateAcceptance.Accept;
                }
                return errors == SslPolicyErrors.None;
            };
        }
    }
}
