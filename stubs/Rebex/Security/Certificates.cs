// Stand-in for Rebex (namespace Rebex.Security.Certificates): holds only the members this project calls.
// The chain is the one the TLS handshake of MailKit presented; Validate builds it with X509Chain.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace Rebex.Security.Certificates
{
    [Flags]
    public enum ValidationOptions
    {
        None = 0,
        IgnoreCnNotMatch = 1,
    }

    public class ValidationResult
    {
        internal ValidationResult(bool valid) { Valid = valid; }
        public bool Valid { get; private set; }
    }

    public class Certificate
    {
        private readonly X509Certificate2 certificate;
        internal Certificate(X509Certificate2 certificate) { this.certificate = certificate; }
        internal X509Certificate2 X509 { get { return certificate; } }

        /// <summary>The CN entries of the subject.</summary>
        public string[] GetCommonNames()
        {
            return certificate.SubjectName.Decode(X500DistinguishedNameFlags.UseNewLines)
                .Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => s.Trim())
                .Where(s => s.StartsWith("CN=", StringComparison.OrdinalIgnoreCase))
                .Select(s => s.Substring(3).Trim('"'))
                .ToArray();
        }
    }

    public class CertificateChain
    {
        private readonly List<Certificate> certificates;
        internal CertificateChain(IEnumerable<X509Certificate2> certificates) { this.certificates = certificates.Select(c => new Certificate(c)).ToList(); }

        public int Count { get { return certificates.Count; } }
        public Certificate this[int index] { get { return certificates[index]; } }

        /// <summary>Checks that the chain leads to a trusted root and that its dates hold; unless
        /// IgnoreCnNotMatch is given, also that the server certificate names serverName.</summary>
        public ValidationResult Validate(string serverName, ValidationOptions options)
        {
            if (certificates.Count == 0) return new ValidationResult(false);
            using (var chain = new X509Chain())
            {
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                foreach (Certificate c in certificates.Skip(1)) chain.ChainPolicy.ExtraStore.Add(c.X509);
                bool valid = chain.Build(certificates[0].X509);
                if (valid && (options & ValidationOptions.IgnoreCnNotMatch) == 0)
                    valid = string.Equals(certificates[0].X509.GetNameInfo(X509NameType.DnsName, false), serverName, StringComparison.OrdinalIgnoreCase);
                return new ValidationResult(valid);
            }
        }
    }
}
