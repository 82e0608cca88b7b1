namespace Model
{
    /// <summary>GetZonalMaster: the values the BLL sets and reads on it.</summary>
    public class GetZonalMaster
    {
        public string CADDRESS1 { get; set; }
        public string CADDRESS2 { get; set; }
        public string CADDRESS3 { get; set; }
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
        public string ZoneCode { get; set; }
        public string ZoneDesc { get; set; }
    }
}
