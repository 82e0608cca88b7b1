/*
 * Holds one trade row in a second fixed layout. Its client and trade columns resemble
 * ModWealthSpectrun1's, but it is keyed by symbol instead of ISIN and adds filler columns, an
 * expiry date, a strike price, and option and instrument types. The two types share no base type
 * or interface.
 */
using System;

namespace Model
{
    public class ModWealthSpectrun2
    {
        public string CINDICATOR { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CINTERNALCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBCODE { get; set; }
        public string CGROUPCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CSYMBOL { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBUYSELL { get; set; }
        public DateTime DTRANDATE { get; set; }
        public DateTime DSETTLEDATE { get; set; }
        public double NQUANTITY { get; set; }
        public double NMARKETRATE { get; set; }
        public double NBROKPERSHARE { get; set; }
        /// <summary>
        /// The filler members are ordinary typed properties: three doubles and one string.
        /// </summary>
        public double NFILLER1 { get; set; }
        public string CFSTATUS { get; set; }
        public double NFILLER2 { get; set; }
        public string CCASHINDICATOR { get; set; }
        public double NSTT { get; set; }
        public string CFILLER1 { get; set; }
        public double NFILLER3 { get; set; }
        /// <summary>
        /// DEXPIRYDATE is non-nullable, so a row with no assigned expiry reads DateTime.MinValue,
        /// and an unset NSTRIKEPRICE reads 0.
        /// </summary>
        public DateTime DEXPIRYDATE { get; set; }
        public double NSTRIKEPRICE { get; set; }
        public string COPTIONTYPE { get; set; }
        public string CINSTRUMENTTYPE { get; set; }
        public double NSTAX { get; set; }
        public string CDATEFLAG { get; set; }
        public string CCASHINDICATOR2 { get; set; }
        public string CBLOCKID { get; set; }
        public double NCHARGESPERSHARE2 { get; set; }
    }
}
