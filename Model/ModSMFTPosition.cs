/*
 * Holds one client holding line as plain properties: codes, a haircut, quantity, market rate, cost
 * price and total value.
 */
namespace Model
{
    public class ModSMFTPosition
    {
        public string CCLIENTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CBRCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CSUBCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CISINCODE { get; set; }
        public double NHAIRCUT { get; set; }
        public string CCTCLBRANCHCODE { get; set; }
        public string CCTCLIPADDRESS { get; set; }
        public double NTOTQUANTITY { get; set; }
        public double NMARKETRATE { get; set; }
        public double NCOSTPRICE { get; set; }
        /// <summary>
        /// Stored rather than computed from NTOTQUANTITY, NMARKETRATE or NCOSTPRICE, so it stays 0
        /// until assigned.
        /// </summary>
        public double NTOTVALUE { get; set; }
        /// <summary>
        /// A double, unlike the string codes around it, so it reads 0 when unset rather than null.
        /// </summary>
        public double NEQUATEFRONTENDCODE { get; set; }
        public string CBSECODE { get; set; }
        public string CNSESYMBOL { get; set; }
        public string CNSESERIES { get; set; }
        public string CCTCLDEALERCODE { get; set; }
    }
}
