// Stand-in for the OpenPop.NET POP3 library, which is not served. BLL's MailReading connects to
// a mailbox, counts its messages and reads each one's headers, raw text and top-level parts. A
// POP3 server can't be reached from here, so the client is a plain stand-in: Connect reaches no
// server and leaves Connected false, the mailbox holds no messages, and reading one fails.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net.Mime;

namespace OpenPop.Pop3
{
    public class Pop3Client : IDisposable
    {
        public bool Connected { get; private set; }

        public void Connect(string hostname, int port, bool useSsl) { Connected = false; }

        public void Authenticate(string username, string password) { Ensure(); }

        public int GetMessageCount() { Ensure(); return 0; }

        public OpenPop.Mime.Message GetMessage(int messageNumber)
        {
            Ensure();
            throw new ArgumentOutOfRangeException(nameof(messageNumber), "The mailbox holds no messages.");
        }

        public void Disconnect() { Connected = false; }

        public void Dispose() { Disconnect(); }

        private void Ensure()
        {
            if (!Connected) throw new InvalidOperationException("The POP3 client is not connected.");
        }
    }
}

namespace OpenPop.Mime
{
    public class Message
    {
        public byte[] RawMessage { get; set; } = new byte[0];
        public Header.MessageHeader Headers { get; } = new Header.MessageHeader();
        public MessagePart MessagePart { get; } = new MessagePart();
    }

    public class MessagePart
    {
        public byte[] Body { get; set; } = new byte[0];
        public List<MessagePart> MessageParts { get; } = new List<MessagePart>();
    }
}

namespace OpenPop.Mime.Header
{
    public class MessageHeader
    {
        public string Subject { get; set; } = string.Empty;
        public string ContentId { get; set; }
        public ContentType ContentType { get; set; } = new ContentType();
        public string MessageId { get; set; }
        public RfcMailAddress ReplyTo { get; set; }
        public string ContentDescription { get; set; }
        public NameValueCollection UnknownHeaders { get; } = new NameValueCollection();
    }

    public class RfcMailAddress
    {
    }
}
