namespace Model
{
    /// <summary>ODIN2FAupload: the values the BLL sets and reads on it.</summary>
    public class ODIN2FAupload
    {
        public string CLIENTCODE { get; set; }
        public string CTCLBRANCHCODE { get; set; }
        public string TOKEN { get; set; }
        public string VENDOR { get; set; }
        public string APPLICATION { get; set; }
        public string LOGINLEVEL { get; set; }
        public string TRANSACTIONLEVEL { get; set; }
        public int Status { get; set; }
    }
}
