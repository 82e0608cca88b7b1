namespace Model
{
    /// <summary>One SMS to send (table ASP.SMSSEND): the client, the mobile number, the message and its status.</summary>
    public class SMSSEND
    {
        public string CMOBILE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CMESSAGE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSTATUS { get; set; }
        public bool NSelect { get; set; }
        public string CVOUCHERNUMBER { get; set; }
        public string CMESSAGE1 { get; set; }
        public string MOBILENO { get; set; }
        public string CONTENT { get; set; }
        public string PARTY { get; set; }
        public string DpPmsCode { get; set; }
        public bool sent { get; set; }
    }
}
