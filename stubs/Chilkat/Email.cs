// Stand-in for Chilkat.Email (Chilkat is not served): one mail as fetched from the mailbox, its
// MIME text, header block and plain-text body, read with MimeKit.
using System.IO;
using System.Text;
using MimeKit;

namespace Chilkat
{
    public class Email
    {
        private readonly string _mime;
        internal readonly MimeMessage Message;

        internal Email(string mime)
        {
            _mime = mime ?? "";
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(_mime)))
                Message = MimeMessage.Load(stream);
        }

        /// <summary>The whole MIME text of the mail.</summary>
        public string GetMime() { return _mime; }

        /// <summary>The header block: the MIME text up to the first empty line.</summary>
        public string Header
        {
            get
            {
                int end = _mime.IndexOf("\r\n\r\n");
                if (end < 0) end = _mime.IndexOf("\n\n");
                return end < 0 ? _mime : _mime.Substring(0, end);
            }
        }

        /// <summary>The plain-text body, else the HTML body, else "".</summary>
        public string Body { get { return Message.TextBody ?? Message.HtmlBody ?? ""; } }
    }
}
