// Stand-in for Chilkat.Bounce (Chilkat is not served): tells a returned mail from others and
// says why it came back, with the bounce types DAL's caller names (1 host not found, 2 mailbox
// full, 3 delayed, 4 policy, 5 domain doesn't exist, 6 too big, 7 address not found, 8 content
// forbidden, 9 report unreadable, 11 anti-virus, 12 timeout, 13 other report, 14 auto-reply).
// It reads the delivery status report (RFC 3464) and its status codes (RFC 3463) with MimeKit.
// Chilkat's licence unlock can't be had here, so UnlockComponent always refuses, as an
// unlicensed component does; ExamineEmail does the real work.
using System;
using System.Linq;
using MimeKit;

namespace Chilkat
{
    public class Bounce
    {
        public int BounceType { get; private set; }
        public string BounceAddress { get; private set; } = "";

        /// <summary>Refuses every code: no Chilkat licence is held.</summary>
        public bool UnlockComponent(string unlockCode)
        {
            return false;
        }

        /// <summary>Sets BounceType and BounceAddress; true when the mail is a bounce or an auto-reply.</summary>
        public bool ExamineEmail(Email email)
        {
            BounceType = 0;
            BounceAddress = "";
            if (email == null) return false;
            MimeMessage message = email.Message;

            string autoSubmitted = message.Headers["Auto-Submitted"] ?? "";
            if (autoSubmitted.StartsWith("auto-replied", StringComparison.OrdinalIgnoreCase)
                || message.Headers.Contains("X-Autoreply") || message.Headers.Contains("X-Autorespond"))
            {
                BounceType = 14;
                BounceAddress = message.From.Mailboxes.Select(m => m.Address).FirstOrDefault() ?? "";
                return true;
            }

            MessageDeliveryStatus report = message.BodyParts.OfType<MessageDeliveryStatus>().FirstOrDefault();
            if (report == null) return false;
            HeaderList recipient = report.StatusGroups.Count > 1 ? report.StatusGroups[1] : null;
            if (recipient == null)
            {
                BounceType = 9;
                return true;
            }

            string finalRecipient = recipient["Final-Recipient"] ?? recipient["Original-Recipient"] ?? "";
            BounceAddress = finalRecipient.Substring(finalRecipient.IndexOf(';') + 1).Trim();
            string action = (recipient["Action"] ?? "").Trim().ToLowerInvariant();
            string diagnostic = recipient["Diagnostic-Code"] ?? "";
            string[] status = (recipient["Status"] ?? "").Trim().Split(' ')[0].Split('.');
            string subject = status.Length == 3 ? status[1] + "." + status[2] : "";

            if (diagnostic.IndexOf("virus", StringComparison.OrdinalIgnoreCase) >= 0) BounceType = 11;
            else if (action == "delayed") BounceType = 3;
            else if (subject == "4.7") BounceType = 12;
            else if (subject == "4.4" || subject == "4.1") BounceType = 1;
            else if (subject == "1.2") BounceType = 5;
            else if (subject == "2.2" || subject == "3.1") BounceType = 2;
            else if (subject == "2.3" || subject == "3.4") BounceType = 6;
            else if (subject.StartsWith("1.") || subject == "2.1") BounceType = 7;
            else if (subject.StartsWith("6.")) BounceType = 8;
            else if (subject.StartsWith("7.")) BounceType = 4;
            else BounceType = 13;
            return true;
        }
    }
}
