/*
 * Holds a wide row of settable properties with no logic.
 */
namespace Model
{
    /// <summary>SebiMtfSOP: the values the BLL sets and reads on it.</summary>
    public class SebiMtfSOP
    {
        public string CCLIENTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CSUBCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public double nQuantity { get; set; }
        public double nLedgerTotal { get; set; }
        public double nFiropenposition { get; set; }
        public double nSecopenposition { get; set; }
        public double nSqfirquantity { get; set; }
        public double nSqsecquantity { get; set; }
        public double nTdayLedgerTotal { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NSQOFFVALUE { get; set; }
        public double NCLIENTSUMTOTAL { get; set; }
        public double nDematQuantity { get; set; }
        public string CBRANCHCODE { get; set; }
        public double NDIFFERENCE { get; set; }
        public double NUNSETTLEDPOS { get; set; }
        public double NFUNDEDSTOCKS { get; set; }
        public double NMTFLEDGER { get; set; }
        public double NCASHCOLL { get; set; }
        /// <summary>
        /// NVARMARGIN here and nVarmargin and VARMARGIN further down are three separate doubles
        /// with no link between them.
        /// </summary>
        public double NVARMARGIN { get; set; }
        public double NTODAYRECEIPTS { get; set; }
        /// <summary>
        /// NTILLDATEBALANCE is a stored double. Nothing here computes it from other members such as
        /// NTODAYRECEIPTS.
        /// </summary>
        public double NTILLDATEBALANCE { get; set; }
        public double NNEWFUNDEDSTKS { get; set; }
        public double NNEWCASHCOLL { get; set; }
        public double NSTOCKTOREL { get; set; }
        public string CEXCHCODE { get; set; }
        public double NCURRENTPOSITION { get; set; }
        public string cClientmarginaccount { get; set; }
        public double NCURRENTVALUE { get; set; }
        public double NPICKUPQTY { get; set; }
        public string CPLEDGEEDPCODE { get; set; }
        public string CPLEDGEEDPID { get; set; }
        /// <summary>
        /// nLedfutBal through nStockRel mirror NLEDFUTBAL through NSTOCKREL below, with names
        /// differing mainly in letter case. C# keeps each as its own property, so a value written
        /// to one is not seen through the other, and code must read the same member it wrote.
        /// </summary>
        public double nLedfutBal { get; set; }
        public double nLedBal { get; set; }
        public double nMtfLedfutBal { get; set; }
        public double nMtfLedBal { get; set; }
        public double nMargin { get; set; }
        public double nFundedstocks { get; set; }
        public double nVarmargin { get; set; }
        public double nStockRel { get; set; }
        public double NLEDFUTBAL { get; set; }
        public double NLEDBAL { get; set; }
        public double NMTFLEDFUTBAL { get; set; }
        public double NMTFLEDBAL { get; set; }
        public double NMARGIN { get; set; }
        public double VARMARGIN { get; set; }
        public double NSTOCKREL { get; set; }
        public double NMTFVALFACTOR { get; set; }
        public double NNETRATE { get; set; }
        public double NOPENINGAMT { get; set; }
        public double NNETVALUE { get; set; }
        public double NMINVALUE { get; set; }
        /// <summary>
        /// NMINVALUE and NRUNMINVALUE are independent doubles, and this class keeps no relation
        /// between them.
        /// </summary>
        public double NRUNMINVALUE { get; set; }
        public double NSTOCKVALUE { get; set; }
        public string CISINCODE { get; set; }
        /// <summary>
        /// cBsecode, cNsesymbol and cNseseries are strings that start as null until the caller
        /// assigns them.
        /// </summary>
        public string cBsecode { get; set; }
        public string cNsesymbol { get; set; }
        public string cNseseries { get; set; }
        public double nProfitloss { get; set; }
    }
}
