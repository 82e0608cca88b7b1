namespace Model
{
    /// <summary>POP3Setting: the values the BLL sets and reads on it: one mailbox message's
    /// number and headers, as the mail reader lists them.</summary>
    public class POP3Setting
    {
        public int POPMessageNumber { get; set; }
        public string POPMessageSubject { get; set; }
        public string POP3MessageContentID { get; set; }
        public string POP3MessageContentType { get; set; }
        public string POP3MessageID { get; set; }
        public string POP3MessageContentDescription { get; set; }
    }
}
