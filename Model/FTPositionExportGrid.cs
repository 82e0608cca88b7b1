/*
 * Holds one row of position data as mutable auto-properties with no constructor, validation or
 * behaviour, so every member keeps its type default until a caller assigns it: null for strings, 0
 * for int and double, and false for PriceDenominatorVisible.
 */
namespace Model
{
    public class FTPositionExportGrid
    {
        public string ERROR { get; set; }
        public string EXCHANGE { get; set; }
        public string CLIENTCODE { get; set; }
        public string COMPCODE { get; set; }
        /// <summary>
        /// MULTIPLIER, NPRODUCTCODE and NBASEUNIT are int while the other numeric members are
        /// double, so storing a double in them needs an explicit cast that drops the fraction, e.g.
        /// 2.9 becomes 2.
        /// </summary>
        public int MULTIPLIER { get; set; }
        public double NSTRIKEPRICE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CTERMCODE { get; set; }
        public string CEXPIRYDATE { get; set; }
        public string COPTIONTYPE { get; set; }
        public double NEXCHANGEID { get; set; }
        public string CCTCLIPADDRESS { get; set; }
        public int NPRODUCTCODE { get; set; }
        public string CINSTRUTYP { get; set; }
        public int NBASEUNIT { get; set; }
        public string CUNITOFMEASUREMENT { get; set; }
        public string CUNITOFTRADING { get; set; }
        public double NTRADEABLELOT { get; set; }
        public double NPRICENUMERATOR { get; set; }
        public double NPRICDENOMINATOR { get; set; }
        public double NGENERALNUMERATOR { get; set; }
        public double NGENERALDENOMINATOR { get; set; }
        public string CSYMBOL { get; set; }
        public string CSTKCODE { get; set; }
        public double NGLOBPURCHQTY { get; set; }
        public double NGLOBPURCHVALUE { get; set; }
        public double NGLOBSALESQTY { get; set; }
        public double NGLOBSALESVALUE { get; set; }
        public string BRCODE { get; set; }
        public string CTCLBRANCHCODE { get; set; }
        public string CTCLDEALERCODE { get; set; }
        public string DEALERCODE { get; set; }
        public string CFOFRONTCODE { get; set; }
        public string OOWNAC { get; set; }
        public string CEXFOFRONTCODE { get; set; }
        /// <summary>
        /// NNETQTY, NETVALUE and MARKET hold exactly what was assigned; the class never computes
        /// them from the purchase and sales members above.
        /// </summary>
        public double NNETQTY { get; set; }
        public double NETVALUE { get; set; }
        public double MARKET { get; set; }
        public bool PriceDenominatorVisible { get; set; }
    }
}
