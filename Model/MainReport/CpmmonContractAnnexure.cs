namespace Model.MainReport
{
    public class CpmmonContractAnnexure
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NSTRIKEPRICE { get; set; }
        public string COPTIONTYPE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public string CEGROUP { get; set; }
        public double NVALLAN { get; set; }
        public string CORDERNUMBER { get; set; }
        public string CORDERTIME { get; set; }
        public string CTRADENUMBER { get; set; }
        public string TRADE_TIME { get; set; }
        public string CBUYSELL { get; set; }
        public double QUANTITY { get; set; }
        public double MARKET { get; set; }
    }
}
