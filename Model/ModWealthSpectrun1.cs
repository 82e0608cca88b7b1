/*
 * Holds one trade row in a fixed column layout: client and terminal codes, ISIN and exchange,
 * buy/sell, trade and settlement dates, quantity, rates, brokerage, tax, STT, interest, a block
 * id, flags and a run of generic text columns. It carries no summary and no logic; every member is
 * an auto-property.
 */
using System;

namespace Model
{
    public class ModWealthSpectrun1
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
        public string CISINCODE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBUYSELL { get; set; }
        public DateTime DTRANDATE { get; set; }
        public DateTime DSETTLEDATE { get; set; }
        /// <summary>
        /// MARKETRATE and NMARKETRATE are separate doubles, so assigning one leaves the other
        /// unchanged.
        /// </summary>
        public double QUANTITY { get; set; }
        public double MARKETRATE { get; set; }
        public double NBROKPERSHARE { get; set; }
        public double NSERVICETAX { get; set; }
        public string CSETTLEFLAG { get; set; }
        public double NMARKETRATE { get; set; }
        public string CSYMBOLCODE { get; set; }
        public double NSTT { get; set; }
        public double NINTEREST { get; set; }
        /// <summary>
        /// Here NBLOCKID is a double and NSTAX an int, whereas ModWealthSpectrun2 holds a string
        /// CBLOCKID and a double NSTAX.
        /// </summary>
        public double NBLOCKID { get; set; }
        public int NSTAX { get; set; }
        public int NSFLAG { get; set; }
        public string CDATEFLAG { get; set; }
        public int NMRATE { get; set; }
        public string CCASHINDICATOR2 { get; set; }
        public string C1 { get; set; }
        public string C2 { get; set; }
        public string C3 { get; set; }
        public string C4 { get; set; }
        public string C5 { get; set; }
        public string C6 { get; set; }
        public string C7 { get; set; }
        public string C8 { get; set; }
        public string C9 { get; set; }
        public double NCHARGESPERSHARE1 { get; set; }
    }
}
