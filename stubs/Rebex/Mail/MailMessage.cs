// Stand-in for Rebex (namespace Rebex.Mail): holds only the members this project calls.
// A MailMessage keeps its headers in a MimeKit MimeMessage and its body as text, HTML, alternate views,
// linked resources and attachments; Load splits a MIME message into these, Save builds the MIME tree again.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;
using MimeKit.Text;
using Rebex.Mime;
using Rebex.Mime.Headers;
using ContentType = Rebex.Mime.Headers.ContentType;

namespace Rebex.Mail
{
    public class MailMessage
    {
        private MimeMessage message = new MimeMessage();
        private MimeEntity loadedBody;

        public MailMessage()
        {
            Attachments = new AttachmentCollection();
            Resources = new LinkedResourceCollection();
            AlternateViews = new AlternateViewCollection();
        }

        /// <summary>
        /// Only DecodeTnef, PreserveMimeStructure and ConvertHtmlBodyToPlainText are read in this
        /// stub, and only by Load and ToMimeMessage. The other MimeOptions flags are kept but
        /// change nothing, unlike Rebex, where they affect how a message is parsed or written.
        /// </summary>
        public MimeOptions Options { get; set; }
        public Encoding DefaultCharset { get; set; }

        public MailAddressCollection From { get { return new MailAddressCollection(message.From); } set { Replace(message.From, value); } }
        public MailAddressCollection To { get { return new MailAddressCollection(message.To); } set { Replace(message.To, value); } }
        public MailAddressCollection CC { get { return new MailAddressCollection(message.Cc); } set { Replace(message.Cc, value); } }
        public MailAddressCollection Bcc { get { return new MailAddressCollection(message.Bcc); } }
        private static void Replace(InternetAddressList list, MailAddressCollection addresses)
        {
            list.Clear();
            if (addresses != null) foreach (MailAddress address in addresses) list.Add(new MailboxAddress(address.DisplayName, address.Address));
        }

        public MimeHeaderCollection Headers { get { return new MimeHeaderCollection(message.Headers); } }

        public string Subject { get { return message.Subject; } set { message.Subject = value; } }
        public MailDateTime Date
        {
            get { return message.Headers.Contains(HeaderId.Date) ? new MailDateTime(message.Date) : null; }
            set { if (value == null) message.Headers.Remove(HeaderId.Date); else message.Date = value.Offset; }
        }
        public MessageId MessageId
        {
            get { return message.MessageId == null ? null : new MessageId(message.MessageId); }
            set { message.MessageId = value == null ? null : value.Id; }
        }

        public string BodyText { get; set; }
        public string BodyHtml { get; set; }
        public bool HasBodyHtml { get { return !string.IsNullOrEmpty(BodyHtml); } }

        public AttachmentCollection Attachments { get; private set; }
        public LinkedResourceCollection Resources { get; private set; }
        public AlternateViewCollection AlternateViews { get; private set; }

        public void Load(string path)
        {
            using (FileStream stream = File.OpenRead(path)) Load(stream);
        }

        internal void Load(Stream stream)
        {
            Load(MimeMessage.Load(stream));
        }

        internal void Load(MimeMessage mime)
        {
            message = mime;
            loadedBody = mime.Body;
            BodyText = null;
            BodyHtml = null;
            Attachments.Clear();
            Resources.Clear();
            AlternateViews.Clear();
            if (message.Body != null) Split(message.Body, null);
            if (BodyText == null && BodyHtml != null && (Options & MimeOptions.ConvertHtmlBodyToPlainText) != 0)
                BodyText = HtmlToText(BodyHtml);
        }

        private void Split(MimeEntity entity, string parentType)
        {
            Multipart multipart = entity as Multipart;
            if (multipart != null)
            {
                foreach (MimeEntity child in multipart) Split(child, multipart.ContentType.MimeType.ToLowerInvariant());
                return;
            }
            MimeKit.Tnef.ITnefPart tnef = entity as MimeKit.Tnef.ITnefPart;
            if (tnef != null && (Options & MimeOptions.DecodeTnef) != 0)
            {
                foreach (MimeEntity part in tnef.ExtractAttachments()) Split(part, "multipart/mixed");
                return;
            }
            TextPart text = entity as TextPart;
            if (text != null && !text.IsAttachment)
            {
                if (text.IsPlain && BodyText == null) { BodyText = text.Text; return; }
                if (text.IsHtml && BodyHtml == null) { BodyHtml = text.Text; return; }
                if (parentType == "multipart/alternative") { AlternateViews.Add(new AlternateView(text)); return; }
            }
            if (parentType == "multipart/related" && entity.ContentId != null && !entity.IsAttachment)
                Resources.Add(new LinkedResource(entity));
            else
                Attachments.Add(new Attachment(entity));
        }

        /// <summary>The MIME message with its body built from the parts of this message.</summary>
        internal MimeMessage ToMimeMessage()
        {
            if (loadedBody != null && (Options & MimeOptions.PreserveMimeStructure) != 0)
            {
                message.Body = loadedBody;
                return message;
            }
            string text = BodyText;
            if (string.IsNullOrEmpty(text) && HasBodyHtml && (Options & MimeOptions.ConvertHtmlBodyToPlainText) != 0)
                text = HtmlToText(BodyHtml);

            var views = new List<MimeEntity>();
            if (text != null) views.Add(NewText("plain", text));
            views.AddRange(AlternateViews.Select(v => v.ToMimePart()));
            if (BodyHtml != null)
            {
                MimeEntity html = NewText("html", BodyHtml);
                if (Resources.Count > 0)
                {
                    var related = new MultipartRelated { html };
                    foreach (LinkedResource resource in Resources) related.Add(resource.ToMimePart());
                    html = related;
                }
                views.Add(html);
            }
            MimeEntity body;
            if (views.Count == 0) body = NewText("plain", "");
            else if (views.Count == 1) body = views[0];
            else { var alternative = new MultipartAlternative(); foreach (MimeEntity v in views) alternative.Add(v); body = alternative; }

            if (Attachments.Count > 0)
            {
                var mixed = new Multipart("mixed") { body };
                foreach (Attachment attachment in Attachments) mixed.Add(attachment.ToMimePart());
                body = mixed;
            }
            message.Body = body;
            return message;
        }

        /// <summary>The text of an HTML body: the data between the tags, a line break for each br, p, div, tr and li.</summary>
        private static string HtmlToText(string html)
        {
            var text = new StringBuilder();
            var tokenizer = new HtmlTokenizer(new StringReader(html));
            HtmlToken token;
            bool skip = false;
            while (tokenizer.ReadNextToken(out token))
            {
                HtmlTagToken tag = token as HtmlTagToken;
                if (tag != null)
                {
                    if (tag.Id == HtmlTagId.Script || tag.Id == HtmlTagId.Style || tag.Id == HtmlTagId.Head) skip = !tag.IsEndTag;
                    else if (tag.Id == HtmlTagId.Br || (tag.IsEndTag && (tag.Id == HtmlTagId.P || tag.Id == HtmlTagId.Div || tag.Id == HtmlTagId.TR || tag.Id == HtmlTagId.LI))) text.Append("\r\n");
                }
                else if (token.Kind == HtmlTokenKind.Data && !skip)
                {
                    text.Append(((HtmlDataToken)token).Data);
                }
            }
            return text.ToString();
        }

        private TextPart NewText(string subtype, string content)
        {
            var part = new TextPart(subtype);
            part.SetText(DefaultCharset ?? Encoding.UTF8, content);
            return part;
        }

        public void Save(string path)
        {
            using (FileStream stream = File.Create(path)) Save(stream);
        }

        internal void Save(Stream stream)
        {
            ToMimeMessage().WriteTo(stream);
        }

        public byte[] ToByteArray()
        {
            using (var stream = new MemoryStream())
            {
                Save(stream);
                return stream.ToArray();
            }
        }
    }

    /// <summary>Content of one MIME leaf part: bytes, media type, file name, content id.</summary>
    public abstract class MimePartContent
    {
        protected byte[] data = new byte[0];

        protected MimePartContent() { }

        protected MimePartContent(string path, string mediaType)
        {
            data = File.ReadAllBytes(path);
            FileName = Path.GetFileName(path);
            ContentType = new ContentType(mediaType ?? MimeTypes.GetMimeType(path));
        }

        internal MimePartContent(MimeEntity entity)
        {
            ContentType = new ContentType(entity.ContentType.MimeType);
            ContentId = entity.ContentId == null ? null : new MessageId(entity.ContentId);
            using (var stream = new MemoryStream())
            {
                MimePart part = entity as MimePart;
                MessagePart rfc822 = entity as MessagePart;
                if (part != null && part.Content != null) part.Content.DecodeTo(stream);
                else if (rfc822 != null && rfc822.Message != null) rfc822.Message.WriteTo(stream);
                data = stream.ToArray();
                FileName = part != null ? part.FileName
                    : entity.ContentDisposition != null && entity.ContentDisposition.FileName != null ? entity.ContentDisposition.FileName
                    : rfc822 != null && rfc822.Message != null ? rfc822.Message.Subject + ".eml" : null;
            }
        }

        public string FileName { get; set; }
        public MessageId ContentId { get; set; }
        public ContentType ContentType { get; set; }

        public long GetContentLength() { return data.LongLength; }
        public void Save(string path) { File.WriteAllBytes(path, data); }

        internal MimeEntity ToMimePart()
        {
            string disposition = this is LinkedResource ? ContentDisposition.Inline : ContentDisposition.Attachment;
            if (ContentType.MediaType.Equals("message/rfc822", StringComparison.OrdinalIgnoreCase))
                return new MessagePart { Message = MimeMessage.Load(new MemoryStream(data, false)), ContentDisposition = new ContentDisposition(disposition) { FileName = FileName } };
            var part = new MimePart(ContentType.MediaType)
            {
                Content = new MimeContent(new MemoryStream(data, false)),
                ContentTransferEncoding = ContentEncoding.Base64,
                ContentDisposition = new ContentDisposition(disposition),
            };
            if (FileName != null) part.FileName = FileName;
            if (ContentId != null) part.ContentId = ContentId.Id;
            return part;
        }
    }

    public class Attachment : MimePartContent
    {
        public Attachment(string path) : this(path, Path.GetFileName(path)) { }
        public Attachment(string path, string fileName) : base(path, null) { FileName = fileName; }
        internal Attachment(MimeEntity entity) : base(entity) { }

        public string DisplayName { get { return FileName; } set { FileName = value; } }
    }

    public class LinkedResource : MimePartContent
    {
        public LinkedResource(string path, string mediaType) : base(path, mediaType) { }
        internal LinkedResource(MimeEntity entity) : base(entity) { }
    }

    public class AlternateView
    {
        internal AlternateView(TextPart part) { MediaType = part.ContentType.MimeType.ToLowerInvariant(); ContentString = part.Text; }
        public string MediaType { get; private set; }
        public string ContentString { get; private set; }

        internal MimePart ToMimePart()
        {
            string[] type = MediaType.Split('/');
            var part = new TextPart(type.Length > 1 ? type[1] : "plain");
            part.SetText(Encoding.UTF8, ContentString);
            return part;
        }
    }

    public class AttachmentCollection : List<Attachment> { }
    public class LinkedResourceCollection : List<LinkedResource> { }
    public class AlternateViewCollection : List<AlternateView> { }
}
