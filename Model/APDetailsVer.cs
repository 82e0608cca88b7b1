namespace Model
{
    /// <summary>APDetailsVer: the values the BLL sets and reads on it.</summary>
    public class APDetailsVer
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CEXCHANGE { get; set; }
        public string CSEGMENT { get; set; }
        public string CCLIENTACTIVESTATUS { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CBRANCHACTIVESTATUS { get; set; }
        public string CAPREGISTRATIONNO { get; set; }
    }
}
