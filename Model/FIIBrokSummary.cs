namespace Model
{
    /// <summary>FIIBrokSummary: the brokerage and charges summary line of the intraday reporting's brokerage file, as the BLL sets it.</summary>
    public class FIIBrokSummary
    {
        public string DTOFTRAN { get; set; }
        public string FIBSACCT { get; set; }
        public string OOWNCODE { get; set; }
        public string EXCHANGE { get; set; }
        public double BROKERAGE { get; set; }
        public double IGST { get; set; }
        public double TURNOVERTAX { get; set; }
        public double STTCHARGES { get; set; }
        public double OTHERCHARGES { get; set; }
        public double STAMPCHARGES { get; set; }
        public double BROKPLUSCHARGES { get; set; }
        public double SEBIFEES { get; set; }
    }
}
