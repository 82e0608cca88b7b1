namespace Model
{
    /// <summary>MCXContract: the values the BLL sets and reads on it.</summary>
    public class MCXContract
    {
        public string INAME { get; set; }
        public string CSCRIP_CD { get; set; }
        public string CSERIES { get; set; }
        public string CSYMBOL { get; set; }
        public string CNAME { get; set; }
        public string DEXPIRYDATE { get; set; }
        public decimal NSTRIKEPRICE { get; set; }
        public string COPTIONTYPE { get; set; }
        public int NLOT_QUANTITY { get; set; }
        public decimal NTICK_SIZE { get; set; }
        public string CBASEVALUE { get; set; }
        public string NPLOT_PRICE { get; set; }
        public string NBASEVALUE { get; set; }
        public string NDELTA { get; set; }
        public string NPRICE_FACTOR { get; set; }
        public string CTREATEON { get; set; }
        public string CDELETEflag { get; set; }
        public string Productcode { get; set; }
        public string dclosedate { get; set; }
        public string CHABEVENT { get; set; }
        public bool LEVENT { get; set; }
        public string ILOT1 { get; set; }
        public string ILOT2 { get; set; }
        public bool IISFIRSTLOT { get; set; }
        public string WARNINGLIMIT { get; set; }
        public string MARGIN1 { get; set; }
        public string MARGIN2 { get; set; }
        public string MARGIN3 { get; set; }
        public int VALLAN { get; set; }
        public string GROUPCODE { get; set; }
        public string EXCHCODE { get; set; }
        public string NSPAN_SPRD_CHRG_LEG { get; set; }
        public string IBSEPROCESS { get; set; }
        public string DTM { get; set; }
        public string COPERATION { get; set; }
        public string NHIGHPRICE { get; set; }
        public string NLOWPRICE { get; set; }
        public decimal NFREEZLIMIT { get; set; }
        public string NPRICE_UNIT { get; set; }
        public string NPRICE_QUOTE_UNIT { get; set; }
        public string NFREEZEQTY { get; set; }
        public string NOPENINTERESTQTY { get; set; }
        public string NMINLOTQTY { get; set; }
        public string NMAXLOTQTY { get; set; }
    }
}
