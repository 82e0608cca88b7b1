/*
 * Describes one trade export row with client, scrip, exchange and order identifiers, settlement
 * dates and charge allocations. It is a plain carrier with no logic: quantities, rates and charges
 * are doubles, dates are DateTime, and order and trade times are strings. Nothing here computes
 * NBILLAMOUNT or ties it to the charge fields.
 */
using System;

namespace Model
{
    /// <summary>getMilesSoftwareExport: the values the BLL sets and reads on it.</summary>
    public class getMilesSoftwareExport
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CBSECODE { get; set; }
        public string CNSESYMBOL { get; set; }
        public string CNSESERIES { get; set; }
        public string CISINCODE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CSEGMENT { get; set; }
        public string COPERATION { get; set; }
        public string CSEBIREGISTRATIONNUMBER { get; set; }
        /// <summary>
        /// All the dates in this row are non-nullable, so any left unset read DateTime.MinValue.
        /// </summary>
        public DateTime DTRANSACTIONDATE { get; set; }
        public DateTime DPAYINDATEFINANCE { get; set; }
        public DateTime DPAYOUTDATEFINANCE { get; set; }
        public DateTime DPAYINDATESECURITIES { get; set; }
        public DateTime DPAYOUTDATESECURITIES { get; set; }
        public string CORDERNUMBER { get; set; }
        /// <summary>
        /// CORDERTIME and CTRADETIME are strings, so their format is not checked; comparing them as
        /// strings sorts correctly only when every value shares one fixed-width format.
        /// </summary>
        public string CORDERTIME { get; set; }
        public string CTRADENUMBER { get; set; }
        public string CTRADETIME { get; set; }
        public double NQUANTITY { get; set; }
        public string CBUYSELL { get; set; }
        public double NMARKET { get; set; }
        public double NNETRATE { get; set; }
        public string CCONTRACT { get; set; }
        public double NFINALCHARGE { get; set; }
        public double NOTHERCHGALLOC { get; set; }
        public double NSTTCHGALLOC { get; set; }
        public double NSTAXCHGALLOC { get; set; }
        public double NRUNNINGTURNOVER { get; set; }
        public double NRUNNINGBROKERAGE { get; set; }
        public double NSTRIKEPRICE { get; set; }
        public string COPTIONTYPE { get; set; }
        public DateTime DEXPIRYDATE { get; set; }
        public string CBOOKTYPE { get; set; }
        public double NSETTLEMENT { get; set; }
        /// <summary>
        /// NUNIQUENO is a double, which holds whole numbers exactly only up to 2^53, about 9.0e15.
        /// </summary>
        public double NUNIQUENO { get; set; }
        public string CMEMBERSHIPCODE { get; set; }
        public double NSAUBROK { get; set; }
        public double NTURNCHGALLOC { get; set; }
        public double NCESSCHGALLOC { get; set; }
        public double NMULTIPLIER { get; set; }
        public double NSTAMPCHGALLOC { get; set; }
        public double NOTHERTAXCHGALLOC { get; set; }
        public double NBILLAMOUNT { get; set; }
        public string CTRANSACTIONTYPE { get; set; }
    }
}
