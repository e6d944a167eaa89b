// Stand-in for Rebex (namespace Rebex.Net, POP3 part): holds only the members this project calls.
// Pop3 hands each call on to a MailKit Pop3Client. Sequence numbers count from 1 as in POP3.
using System;
using System.Collections.Generic;
using System.Linq;
using MailKit.Net.Pop3;
using MailKit.Security;
using Rebex.Mail;

namespace Rebex.Net
{
    public enum Pop3State { Disconnected, Ready }

    public enum Pop3Security { Implicit, Explicit }

    public enum Pop3Authentication { ClearText, Plain, Login, CramMD5, DigestMD5, Ntlm }

    [Flags]
    public enum Pop3ListFields
    {
        SequenceNumber = 0,
        Fast = 0,
        UniqueId = 1,
        Length = 2,
        Envelope = 4,
        FullHeaders = 8,
    }

    public class Pop3Exception : Exception
    {
        public Pop3Exception(string message, Exception inner) : base(message, inner) { }
    }

    public class Pop3MessageInfo
    {
        internal Pop3MessageInfo(int sequenceNumber) { SequenceNumber = sequenceNumber; }
        public int SequenceNumber { get; private set; }
        public string UniqueId { get; internal set; }
        public long Length { get; internal set; }
    }

    public class Pop3MessageCollection : List<Pop3MessageInfo> { }

    public class Pop3 : IDisposable
    {
        private readonly Pop3Client client = new Pop3Client();

        public Pop3State State { get { return client.IsConnected ? Pop3State.Ready : Pop3State.Disconnected; } }
        public bool IsAuthenticated { get { return client.IsAuthenticated; } }

        private static Exception Wrap(string message, Exception inner) { return new Pop3Exception(message, inner); }

        public void Connect(string serverName, int serverPort)
        {
            Session.Run(() => Session.Connect(client, serverName, serverPort, null, SecureSocketOptions.None), Wrap);
        }

        public void Connect(string serverName, int serverPort, TlsParameters parameters, Pop3Security security)
        {
            Session.Run(() => Session.Connect(client, serverName, serverPort, parameters,
                security == Pop3Security.Implicit ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.StartTls), Wrap);
        }

        public Pop3Authentication[] GetSupportedAuthenticationMethods()
        {
            return Session.Methods<Pop3Authentication>(client, (client.Capabilities & Pop3Capabilities.User) != 0);
        }

        public void Login(string userName, string password) { Session.Run(() => Session.Login(client, userName, password, null), Wrap); }

        public void Login(string userName, string password, Pop3Authentication method) { Session.Run(() => Session.Login(client, userName, password, method), Wrap); }

        public int GetMessageCount() { return Session.Run(() => client.Count, Wrap); }

        public Pop3MessageCollection GetMessageList(Pop3ListFields fields)
        {
            return Session.Run(() =>
            {
                var result = new Pop3MessageCollection();
                int count = client.Count;
                IList<string> uids = (fields & Pop3ListFields.UniqueId) != 0 && count > 0 ? client.GetMessageUids() : null;
                IList<int> sizes = (fields & Pop3ListFields.Length) != 0 && count > 0 ? client.GetMessageSizes() : null;
                for (int i = 0; i < count; i++)
                    result.Add(new Pop3MessageInfo(i + 1) { UniqueId = uids == null ? null : uids[i], Length = sizes == null ? 0 : sizes[i] });
                return result;
            }, Wrap);
        }

        /// <summary>
        /// The fields argument is ignored here. The size, and the unique ID when the server offers
        /// UIDL, are always read. Envelope and FullHeaders fetch nothing, while Rebex reads the
        /// message headers for them.
        /// </summary>
        public Pop3MessageInfo GetMessageInfo(int sequenceNumber, Pop3ListFields fields)
        {
            return Session.Run(() => new Pop3MessageInfo(sequenceNumber)
            {
                UniqueId = (client.Capabilities & Pop3Capabilities.UIDL) != 0 ? client.GetMessageUid(sequenceNumber - 1) : null,
                Length = client.GetMessageSize(sequenceNumber - 1),
            }, Wrap);
        }

        /// <summary>The sequence number of the message with this unique ID, or null when there is none.</summary>
        public int? GetMessageSequenceNumber(string uniqueId)
        {
            return Session.Run(() =>
            {
                int index = client.Count == 0 ? -1 : client.GetMessageUids().IndexOf(uniqueId);
                return index < 0 ? (int?)null : index + 1;
            }, Wrap);
        }

        public MailMessage GetMailMessage(int sequenceNumber)
        {
            return Session.Run(() =>
            {
                var message = new MailMessage();
                message.Load(client.GetMessage(sequenceNumber - 1));
                return message;
            }, Wrap);
        }

        /// <summary>Marks the message for deletion; the server removes it when Disconnect ends the session.</summary>
        public void Delete(int sequenceNumber) { Session.Run(() => client.DeleteMessage(sequenceNumber - 1), Wrap); }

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
