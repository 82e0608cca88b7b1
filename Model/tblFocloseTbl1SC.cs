/*
 * Carries one closing row: file and error fields, client grouping codes, scrip and contract
 * details, trading member fields, and purchase, sales and net quantities and values. All are
 * auto-properties, so nets such as NNETQTY are stored as given rather than computed from NPURCHQTY
 * and NSALESQTY.
 */
using System;
namespace Model
{
    /// <summary>tblFocloseTbl1SC: the values the BLL sets and reads on it.</summary>
    public class tblFocloseTbl1SC
    {
        public string FileType { get; set; }
        public string Remarks { get; set; }
        public string errorflag { get; set; }
        /// <summary>
        /// EXCHCODE and CEXCHCODE are two independent members.
        /// </summary>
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
        public int NPRODUCTCODE { get; set; }
        public long NMULTIPLIER { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public long NVALLAN { get; set; }
        /// <summary>
        /// DDTOFTRAN and DEXPIRYDATE are both non-nullable and read DateTime.MinValue when unset.
        /// </summary>
        public DateTime DDTOFTRAN { get; set; }
        public double NSTRIKEPRICE { get; set; }
        public string COPTIONTYPE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CINSTRUTYP { get; set; }
        public int NBASEUNIT { get; set; }
        public string CUNITOFMEASUREMENT { get; set; }
        public string CUNITOFTRADING { get; set; }
        public long NTRADEABLELOT { get; set; }
        /// <summary>
        /// Numerator and denominator members are longs that default to 0. Dividing two longs
        /// truncates, so 1 / 100 gives 0, and dividing a long by an unset denominator throws
        /// DivideByZeroException.
        /// </summary>
        public long NPRICENUMERATOR { get; set; }
        public long NPRICEDENOMINATOR { get; set; }
        public long NGENERALNUMERATOR { get; set; }
        public long NGENERALDENOMINATOR { get; set; }
        public DateTime DEXPIRYDATE { get; set; }
        public string COPERATION { get; set; }
        public long NTRADINGMEMBEREXIST { get; set; }
        public string CFUTCLEARING { get; set; }
        public string CMEMBERSHIPCODE { get; set; }
        public string COLDCLIENTID { get; set; }
        /// <summary>
        /// CTRADINGMEMBERCODE is a string and NTRADINGMEMBERCODE is a long, and the two are
        /// unrelated members.
        /// </summary>
        public string CTRADINGMEMBERCODE { get; set; }
        /// <summary>
        /// Quantities are longs while values and rates are doubles, so mixing them in arithmetic
        /// promotes the long to double.
        /// </summary>
        public long NPURCHQTY { get; set; }
        public double NPURCHVALUE { get; set; }
        public long NSALESQTY { get; set; }
        public double NSALESVALUE { get; set; }
        public long NNETQTY { get; set; }
        public double NNETVALUE { get; set; }
        public long NDELQUANTITY { get; set; }
        public string CSCRIPDOWNLOADCODE { get; set; }
        public long NTRADINGMEMBERCODE { get; set; }
        public double NHAVALARATE { get; set; }
        public double NMARKETRATE { get; set; }
    }
}
