// Stand-in for Rebex (namespace Rebex.Net): the connect and login steps shared by Imap, Pop3 and Smtp,
// handed on to a MailKit MailService. Holds no Rebex member of its own.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using MailKit;
using MailKit.Security;

namespace Rebex.Net
{
    internal static class Session
    {
        // SASL names of the login methods the enums ImapAuthentication, Pop3Authentication and SmtpAuthentication name.
        private static readonly Dictionary<string, string> Sasl = new Dictionary<string, string>
        {
            { "Plain", "PLAIN" }, { "Login", "LOGIN" }, { "CramMD5", "CRAM-MD5" }, { "DigestMD5", "DIGEST-MD5" }, { "Ntlm", "NTLM" },
        };

        internal static void Connect(MailService client, string host, int port, TlsParameters tls, SecureSocketOptions options)
        {
            client.ServerCertificateValidationCallback = (tls ?? new TlsParameters()).Callback(host);
            client.Connect(host, port, options);
        }

        /// <summary>The methods the server offers, in its order; ClearText (the protocol's own
        /// user/password command) last where the protocol has one.</summary>
        internal static T[] Methods<T>(MailService client, bool clearText) where T : struct
        {
            var list = new List<T>();
            foreach (string mechanism in client.AuthenticationMechanisms)
            {
                string name = Sasl.Where(p => p.Value.Equals(mechanism, StringComparison.OrdinalIgnoreCase)).Select(p => p.Key).FirstOrDefault();
                if (name != null) list.Add((T)Enum.Parse(typeof(T), name));
            }
            if (clearText) list.Add((T)Enum.Parse(typeof(T), "ClearText"));
            return list.ToArray();
        }

        internal static void Login(MailService client, string user, string password, object method)
        {
            var credentials = new NetworkCredential(user, password);
            string sasl;
            if (method != null && Sasl.TryGetValue(method.ToString(), out sasl))
                client.Authenticate(SaslMechanism.Create(sasl, credentials));
            else
                client.Authenticate(credentials);
        }

        /// <summary>Runs a call, handing any failure of the server or the connection on as the
        /// exception type of the protocol.</summary>
        internal static T Run<T>(Func<T> call, Func<string, Exception, Exception> wrap)
        {
            try
            {
                return call();
            }
            catch (Exception ex) when (!(ex is ImapException || ex is Pop3Exception || ex is SmtpException || ex is ArgumentException))
            {
                throw wrap(ex.Message, ex);
            }
        }

        internal static void Run(Action call, Func<string, Exception, Exception> wrap)
        {
            Run<object>(() => { call(); return null; }, wrap);
        }
    }
}
