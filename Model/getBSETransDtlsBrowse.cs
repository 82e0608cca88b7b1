namespace Model
{
    /// <summary>getBSETransDtlsBrowse: the values the BLL sets and reads on it.</summary>
    public class getBSETransDtlsBrowse
    {

        public string CEXCHANGECODE { get; set; }
        public string FLDCEXCHANGECODE { get; set; }
        public string FLDNCHARGEINRS { get; set; }
        public string FLDNENDTRADES { get; set; }
        public string FLDNSTARTTRADES { get; set; }
        public double NCHARGEINRS { get; set; }
        public double NENDTRADES { get; set; }
        public double NSTARTTRADES { get; set; }
        public string OOWNCODE { get; set; }
    }
}
