// Stand-in for Rebex (namespaces Rebex.Mime, Rebex.Mime.Headers): holds only the members this project calls.
// Headers live in a MimeKit HeaderList, addresses in MimeKit InternetAddressLists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MimeKit;

namespace Rebex.Mime
{
    [Flags]
    public enum MimeOptions
    {
        None = 0,
        DecodeTnef = 1,
        NoHeaderChecking = 2,
        UseFileIndex = 4,
        TreatUUEncodingAsBinary = 8,
        PreserveMimeStructure = 16,
        NoReadReceipt = 32,
        ConvertHtmlBodyToPlainText = 64,
        AutodetectCharset = 128,
    }

    public class MimeHeader
    {
        internal MimeHeader(Header header) { Name = header.Field; Value = header.Value; }
        public string Name { get; private set; }
        public string Value { get; private set; }
        public override string ToString() { return Name + ": " + Value; }
    }

    /// <summary>The headers of a message, read and written straight through to MimeKit's header list.</summary>
    public class MimeHeaderCollection : IEnumerable<MimeHeader>
    {
        private readonly HeaderList list;
        internal MimeHeaderCollection(HeaderList list) { this.list = list; }

        public void Add(string name, string value) { list.Add(name, value); }
        public void Remove(string name) { list.RemoveAll(name); }
        public IEnumerator<MimeHeader> GetEnumerator() { return list.Select(h => new MimeHeader(h)).ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

namespace Rebex.Mime.Headers
{
    public class MailAddress
    {
        public MailAddress(string address)
        {
            MailboxAddress m;
            if (MailboxAddress.TryParse(address, out m)) { Address = m.Address; DisplayName = m.Name ?? ""; }
            else { Address = address; DisplayName = ""; }
        }
        public MailAddress(string address, string displayName) { Address = address; DisplayName = displayName ?? ""; }
        internal MailAddress(MailboxAddress m) { Address = m.Address; DisplayName = m.Name ?? ""; }

        public string Address { get; set; }
        public string DisplayName { get; set; }
        internal MailboxAddress ToMailbox() { return new MailboxAddress(DisplayName, Address); }
        public override string ToString() { return ToMailbox().ToString(); }
    }

    /// <summary>A list of addresses, kept in the MimeKit address list of a header (From, To, Cc, Bcc).</summary>
    public class MailAddressCollection : IEnumerable<MailAddress>
    {
        private readonly InternetAddressList list;
        internal MailAddressCollection(InternetAddressList list) { this.list = list; }

        private List<MailAddress> Items { get { return list.Mailboxes.Select(m => new MailAddress(m)).ToList(); } }
        public int Count { get { return list.Mailboxes.Count(); } }
        public MailAddress this[int index] { get { return Items[index]; } }
        public void Add(MailAddress address) { list.Add(address.ToMailbox()); }
        public void Add(string addresses)
        {
            if (string.IsNullOrWhiteSpace(addresses)) return;
            InternetAddressList parsed;
            if (InternetAddressList.TryParse(addresses ?? "", out parsed)) list.AddRange(parsed);
            else list.Add(new MailboxAddress("", addresses));
        }
        public void Clear() { list.Clear(); }
        public override string ToString() { return list.ToString(); }
        public IEnumerator<MailAddress> GetEnumerator() { return Items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class MailDateTime
    {
        private readonly DateTimeOffset value;
        public MailDateTime(DateTime dateTime) { value = dateTime.Kind == DateTimeKind.Unspecified ? new DateTimeOffset(DateTime.SpecifyKind(dateTime, DateTimeKind.Local)) : new DateTimeOffset(dateTime); }
        internal MailDateTime(DateTimeOffset value) { this.value = value; }
        public DateTime LocalTime { get { return value.LocalDateTime; } }
        public DateTime UniversalTime { get { return value.UtcDateTime; } }
        internal DateTimeOffset Offset { get { return value; } }
        public override string ToString() { return MimeKit.Utils.DateUtils.FormatDate(value); }
    }

    /// <summary>A Message-ID or Content-ID value (without the angle brackets).</summary>
    public class MessageId
    {
        internal MessageId(string id) { Id = id; }
        public string Id { get; private set; }
        public static explicit operator MessageId(string id) { return id == null ? null : new MessageId(id); }
        public override string ToString() { return "<" + Id + ">"; }
    }

    public class ContentType
    {
        public ContentType(string mediaType) { MediaType = mediaType; }
        public string MediaType { get; private set; }
        public override string ToString() { return MediaType; }
    }
}
