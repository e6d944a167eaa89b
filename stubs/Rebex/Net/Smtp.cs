// Stand-in for Rebex (namespace Rebex.Net, SMTP part): holds only the members this project calls.
// Smtp hands each call on to a MailKit SmtpClient; sender and recipients come from the message headers.
using System;
using System.Collections.Generic;
using System.Linq;
using MailKit;
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;
using Rebex.Mail;

namespace Rebex.Net
{
    public enum SmtpSecurity { Implicit, Explicit }

    public enum SmtpAuthentication { Plain, Login, CramMD5, DigestMD5, Ntlm }

    [Flags]
    public enum DeliveryStatusNotificationConditions
    {
        None = 0,
        Success = 1,
        Failure = 2,
        Delay = 4,
    }

    public enum DeliveryStatusNotificationOriginalMessageMethod { HeadersOnly, FullMessage }

    public class SmtpRejectedRecipient
    {
        internal SmtpRejectedRecipient(string address) { Address = address; }
        public string Address { get; private set; }
    }

    public class SmtpException : Exception
    {
        private readonly SmtpRejectedRecipient[] rejected;

        /// <summary>
        /// This holds at most one address: the first recipient the server refused, because MailKit
        /// stops sending at that refusal. Rebex lists every recipient the server rejected.
        /// </summary>
        public SmtpException(string message, Exception inner) : base(message, inner)
        {
            var command = inner as SmtpCommandException;
            rejected = command != null && command.ErrorCode == SmtpErrorCode.RecipientNotAccepted && command.Mailbox != null
                ? new[] { new SmtpRejectedRecipient(command.Mailbox.Address) }
                : new SmtpRejectedRecipient[0];
        }

        public SmtpRejectedRecipient[] GetRejectedRecipients() { return rejected; }
    }

    public class Smtp : IDisposable
    {
        /// <summary>MailKit's client with the delivery status notification (DSN) settings of this session.</summary>
        private class Client : SmtpClient
        {
            internal Smtp Owner;

            protected override DeliveryStatusNotification? GetDeliveryStatusNotifications(MimeMessage message, MailboxAddress mailbox)
            {
                DeliveryStatusNotificationConditions c = Owner.DeliveryStatusNotificationConditions;
                if (c == DeliveryStatusNotificationConditions.None) return null;
                DeliveryStatusNotification n = 0;
                if ((c & DeliveryStatusNotificationConditions.Success) != 0) n |= DeliveryStatusNotification.Success;
                if ((c & DeliveryStatusNotificationConditions.Failure) != 0) n |= DeliveryStatusNotification.Failure;
                if ((c & DeliveryStatusNotificationConditions.Delay) != 0) n |= DeliveryStatusNotification.Delay;
                return n;
            }
        }

        private readonly Client client;

        public Smtp() { client = new Client { Owner = this }; }

        public DeliveryStatusNotificationConditions DeliveryStatusNotificationConditions { get; set; }
        public DeliveryStatusNotificationOriginalMessageMethod DeliveryStatusNotificationOriginalMessageMethod
        {
            get { return client.DeliveryStatusNotificationType == DeliveryStatusNotificationType.Full ? DeliveryStatusNotificationOriginalMessageMethod.FullMessage : DeliveryStatusNotificationOriginalMessageMethod.HeadersOnly; }
            set { client.DeliveryStatusNotificationType = value == DeliveryStatusNotificationOriginalMessageMethod.FullMessage ? DeliveryStatusNotificationType.Full : DeliveryStatusNotificationType.HeadersOnly; }
        }

        /// <summary>The largest message the server takes (its SIZE), 0 when it names none.</summary>
        public long MaxMailSize { get { return client.MaxSize; } }

        private static Exception Wrap(string message, Exception inner) { return new SmtpException(message, inner); }

        public void Connect(string serverName, int serverPort)
        {
            Session.Run(() => Session.Connect(client, serverName, serverPort, null, SecureSocketOptions.None), Wrap);
        }

        public void Connect(string serverName, int serverPort, TlsParameters parameters, SmtpSecurity security)
        {
            Session.Run(() => Session.Connect(client, serverName, serverPort, parameters,
                security == SmtpSecurity.Implicit ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.StartTls), Wrap);
        }

        public SmtpAuthentication[] GetSupportedAuthenticationMethods() { return Session.Methods<SmtpAuthentication>(client, false); }

        public void Login(string userName, string password) { Session.Run(() => Session.Login(client, userName, password, null), Wrap); }

        public void Login(string userName, string password, SmtpAuthentication method) { Session.Run(() => Session.Login(client, userName, password, method), Wrap); }

        public void Send(MailMessage message) { Session.Run(() => { client.Send(message.ToMimeMessage()); }, Wrap); }

        /// <summary>Sends the message stored in an .eml file as it is.</summary>
        public void Send(string path) { Session.Run(() => { client.Send(MimeMessage.Load(path)); }, Wrap); }

        public void Abort() { client.Dispose(); }

        public void Disconnect() { Session.Run(() => { if (client.IsConnected) client.Disconnect(true); }, Wrap); }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing) client.Dispose();
        }
    }
}
