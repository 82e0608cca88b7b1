namespace Model
{
    /// <summary>GetSpecialTermsSubBrokers: the values the BLL sets and reads on it.</summary>
    public class GetSpecialTermsSubBrokers
    {
        public string SCODE { get; set; }
        public string SNAME { get; set; }
        public string SCODE1 { get; set; }
        public string SNAME1 { get; set; }
        public string SCODE2 { get; set; }
        public string SNAME2 { get; set; }
        public string SCODE3 { get; set; }
        public string SNAME3 { get; set; }
        public double SRATE { get; set; }
        public string RATETYPE { get; set; }
        public double DSRATE { get; set; }
        public string DSTYPE { get; set; }
        public double FURATE { get; set; }
        public string FUTYPE { get; set; }
        public double OPRATE { get; set; }
        public string OPTYPE { get; set; }
        public double SRATE1 { get; set; }
        public string RATETYPE1 { get; set; }
        public double DSRATE1 { get; set; }
        public string DSTYPE1 { get; set; }
        public double FURATE1 { get; set; }
        public string FUTYPE1 { get; set; }
        public double OPRATE1 { get; set; }
        public string OPTYPE1 { get; set; }
        public double SRATE2 { get; set; }
        public string RATETYPE2 { get; set; }
        public double DSRATE2 { get; set; }
        public string DSTYPE2 { get; set; }
        public double FURATE2 { get; set; }
        public string FUTYPE2 { get; set; }
        public double OPRATE2 { get; set; }
        public string OPTYPE2 { get; set; }
        public double SRATE3 { get; set; }
        public string RATETYPE3 { get; set; }
        public double DSRATE3 { get; set; }
        public string DSTYPE3 { get; set; }
        public double FURATE3 { get; set; }
        public string FUTYPE3 { get; set; }
        public double OPRATE3 { get; set; }
        public string OPTYPE3 { get; set; }
    }
}
