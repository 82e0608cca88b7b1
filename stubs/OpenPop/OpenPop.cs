// Stand-in for the OpenPop.NET POP3 library, which is not served. BLL's MailReading connects to
// a mailbox, counts its messages and reads each one's headers, raw text and top-level parts: the
// members it calls, handed on to MailKit's POP3 client and MimeKit's message (message numbers
// count from 1, as OpenPop's do).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net.Mime;

namespace OpenPop.Pop3
{
    public class Pop3Client : IDisposable
    {
        private readonly MailKit.Net.Pop3.Pop3Client client = new MailKit.Net.Pop3.Pop3Client();

        public bool Connected { get { return client.IsConnected; } }

        public void Connect(string hostname, int port, bool useSsl) { client.Connect(hostname, port, useSsl); }

        public void Authenticate(string username, string password) { client.Authenticate(username, password); }

        public int GetMessageCount() { return client.GetMessageCount(); }

        public OpenPop.Mime.Message GetMessage(int messageNumber)
        {
            using (var raw = new MemoryStream())
            {
                client.GetStream(messageNumber - 1).CopyTo(raw);
                raw.Position = 0;
                return new OpenPop.Mime.Message(raw.ToArray(), MimeKit.MimeMessage.Load(raw));
            }
        }

        public void Disconnect() { if (client.IsConnected) client.Disconnect(true); }

        public void Dispose() { Disconnect(); client.Dispose(); }
    }
}

namespace OpenPop.Mime
{
    public class Message
    {
        public Message(byte[] rawMessage, MimeKit.MimeMessage message)
        {
            RawMessage = rawMessage;
            Headers = new Header.MessageHeader(message);
            MessagePart = new MessagePart(message.Body);
        }

        public byte[] RawMessage { get; }
        public Header.MessageHeader Headers { get; }
        public MessagePart MessagePart { get; }
    }

    public class MessagePart
    {
        public MessagePart(MimeKit.MimeEntity entity)
        {
            if (entity is MimeKit.Multipart multipart)
                foreach (var part in multipart) MessageParts.Add(new MessagePart(part));
            else if (entity is MimeKit.MimePart mimePart && mimePart.Content != null)
                using (var body = new MemoryStream())
                {
                    mimePart.Content.DecodeTo(body);
                    Body = body.ToArray();
                }
        }

        /// <summary>
        /// Body stays an empty array for a multipart part, and MessageParts stays an empty list for
        /// a single part. OpenPop leaves Body or MessageParts null in those cases.
        /// </summary>
        public byte[] Body { get; } = new byte[0];
        public List<MessagePart> MessageParts { get; } = new List<MessagePart>();
    }
}

namespace OpenPop.Mime.Header
{
    public class MessageHeader
    {
        public MessageHeader(MimeKit.MimeMessage message)
        {
            Subject = message.Subject ?? string.Empty;
            MessageId = message.MessageId;
            if (message.Body != null)
            {
                ContentId = message.Body.ContentId;
                ContentType = new ContentType(message.Body.ContentType.MimeType);
            }
            ContentDescription = message.Headers[MimeKit.HeaderId.ContentDescription];
            if (message.ReplyTo.Count > 0) ReplyTo = new RfcMailAddress(message.ReplyTo[0].ToString());
            foreach (var header in message.Headers)
                if (header.Id == MimeKit.HeaderId.Unknown) UnknownHeaders.Add(header.Field, header.Value);
        }

        public string Subject { get; }
        public string ContentId { get; }
        public ContentType ContentType { get; } = new ContentType();
        public string MessageId { get; }
        public RfcMailAddress ReplyTo { get; }
        public string ContentDescription { get; }
        public NameValueCollection UnknownHeaders { get; } = new NameValueCollection();
    }

    public class RfcMailAddress
    {
        public RfcMailAddress(string address) { Raw = address; }

        public string Raw { get; }

        public override string ToString() { return Raw; }
    }
}
