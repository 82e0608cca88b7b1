namespace Model
{
    /// <summary>tblFocloseTbl1SC: the values the BLL sets and reads on it.</summary>
    public class tblFocloseTbl1SC
    {
        public string FileType { get; set; }
        public string Remarks { get; set; }
        public string errorflag { get; set; }
        public string EXCHCODE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CTERMCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string NPRODUCTCODE { get; set; }
        public string NMULTIPLIER { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public string NVALLAN { get; set; }
        public string DDTOFTRAN { get; set; }
        public string NSTRIKEPRICE { get; set; }
        public string COPTIONTYPE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CINSTRUTYP { get; set; }
        public string NBASEUNIT { get; set; }
        public string CUNITOFMEASUREMENT { get; set; }
        public string CUNITOFTRADING { get; set; }
        public string NTRADEABLELOT { get; set; }
        public string NPRICENUMERATOR { get; set; }
        public string NPRICEDENOMINATOR { get; set; }
        public string NGENERALNUMERATOR { get; set; }
        public string NGENERALDENOMINATOR { get; set; }
        public string DEXPIRYDATE { get; set; }
        public string COPERATION { get; set; }
        public string NTRADINGMEMBEREXIST { get; set; }
        public string CFUTCLEARING { get; set; }
        public string CMEMBERSHIPCODE { get; set; }
        public string COLDCLIENTID { get; set; }
        public string CTRADINGMEMBERCODE { get; set; }
        public string NPURCHQTY { get; set; }
        public string NPURCHVALUE { get; set; }
        public string NSALESQTY { get; set; }
        public string NSALESVALUE { get; set; }
        public string NNETQTY { get; set; }
        public string NNETVALUE { get; set; }
        public string NDELQUANTITY { get; set; }
        public string CSCRIPDOWNLOADCODE { get; set; }
        public string NTRADINGMEMBERCODE { get; set; }
        public string NHAVALARATE { get; set; }
        public string NMARKETRATE { get; set; }
    }
}
