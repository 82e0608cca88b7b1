namespace Model
{
    /// <summary>ZonalMasterSC: the values the BLL sets and reads on it.</summary>
    public class ZonalMasterSC
    {
        public string CFIRMNUMBER { get; set; }
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
        public string CADDRESS1 { get; set; }
        public string CADDRESS2 { get; set; }
        public string CADDRESS3 { get; set; }
        public int NROWNUMBER { get; set; }
    }
}
