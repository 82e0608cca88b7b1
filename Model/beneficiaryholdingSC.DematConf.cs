namespace Model
{
    public class beneficiaryholdingSC
    {
        public string CLIENTOCODE { get; set; }
        public string DPCODE { get; set; }
        public string DPID { get; set; }
        public string COMPCODE { get; set; }
        public string SCRIPNAME { get; set; }
        public string QUANTITY { get; set; }
        public string NMARKETRATE { get; set; }
        public string NMARKETVALUE { get; set; }
        public string NVALFACTOR { get; set; }
        public string NFACTORVALUE { get; set; }
        public double NSTOCKPICKUP { get; set; }
    }
}
