using System;

namespace Model
{
    /// <summary>A mail to send and log: addresses, subject, body, attachment, and the report it belongs to.</summary>
    public class EmailParameter
    {
        public string ToAddress { get; set; }
        public string CcAddress { get; set; }
        public string BccAddress { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
        public string AttachmentPath { get; set; }
        public string ClientCode { get; set; }
        public string ReportCode { get; set; }
        public string Category { get; set; }
        public string SendStatus { get; set; }
        public DateTime TransactionDate { get; set; }
    }
}
