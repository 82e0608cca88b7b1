namespace Model
{
    /// <summary>POAStock: the values the BLL sets and reads on it.</summary>
    public class POAStock
    {
        public string Client_Code { get; set; }
        public string Stk_Ntnl1 { get; set; }
        public string Stk_Ntnl2 { get; set; }
        public string Stk_Ntnl3 { get; set; }
        public string Stk_Ntnl4 { get; set; }
        public string Stk_Ntnl5 { get; set; }
        public string Stk_Ntnl6 { get; set; }
        public string TotalMargin { get; set; }
        public string FutMargin { get; set; }
        public string Exposure { get; set; }
        public string Nonexposure { get; set; }
        public string CatNonexpo { get; set; }
        public string PenCat1 { get; set; }
        public string PenCat2 { get; set; }
        public string PenCat2A { get; set; }
        public string PenCat2C { get; set; }
        public string PenCat2D { get; set; }
        public string PenCat2E { get; set; }
        public string PenCat2X { get; set; }
        public string CatNonex { get; set; }
        public string SMstk1 { get; set; }
        public string SMstk2 { get; set; }
        public string SMstk3 { get; set; }
        public string SMstk4 { get; set; }
        public string SMstk5 { get; set; }
        public string SMstk6 { get; set; }
        public string SMstk7 { get; set; }
        public string Mstk1 { get; set; }
        public string cl_code { get; set; }
        public string exch { get; set; }
        public string seccode { get; set; }
        public string qty { get; set; }
        public string margper { get; set; }
        public string margreq { get; set; }
        public string peakreqd { get; set; }
        public string peakretained { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CSUBCODE { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CENABLEEXCHANGEMARGINRULES { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CISINCODE { get; set; }
        public double NPOAQTY { get; set; }
        public double NMARKETRATE { get; set; }
        public double NVALFACTOR { get; set; }
        public double POAVALUE { get; set; }
        public double NFREEPOAQTY { get; set; }
        public double FREEPOAVALUE { get; set; }
        public double NTOTALVALUE { get; set; }
        public double NTMIN1COLL { get; set; }
        public double NTMIN2COLL { get; set; }
        public double NPEAKMARGIN { get; set; }
        public double NMINCREDIT { get; set; }
        public double NSEBIMTFPOSITION { get; set; }
        public double NSEBIMFFINANCE { get; set; }
        public double NSEBIMTFSTOCK { get; set; }
        public double NNETFIG { get; set; }
        public double NPRECREDITQTY { get; set; }
        public double NEPCREDITQTY { get; set; }
        public double NPRESTOCKVALUE { get; set; }
        public double NEARLYDEDUCT { get; set; }
        public double NCREDITQTY { get; set; }
        public double NSTOCKVALUE { get; set; }
    }
}
