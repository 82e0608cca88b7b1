/*
 * Carries one row of pledge figures with no logic. DCLOSUREDATE is a non-nullable DateTime, so it
 * reads as DateTime.MinValue when unset. NFUNDINGALLOWED is a long, not a bool.
 */
using System;

namespace Model
{
    public class ClientPledgeRegister
    {
        public string CPLEDGEECODE { get; set; }
        public DateTime DCLOSUREDATE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NPLEDGEQTY { get; set; }
        public double NUNPLEDGEQTY { get; set; }
        public string BRCODE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CPLEDGEENAME { get; set; }
        public long NFUNDINGALLOWED { get; set; }
        public string CAGREENMENTNUMBER { get; set; }
        public string CPLEDGEDPCODE { get; set; }
        public string CPLEDGEDPID { get; set; }
        public string CISINCODE { get; set; }
        public string CBENDPCODE { get; set; }
        public string CBENDPID { get; set; }
        /// <summary>
        /// nPledgeAmount and nUnPledgeAmount are stored values. Nothing here derives them from
        /// nMarketrate and the two quantities, so callers keep them in line.
        /// </summary>
        public double nMarketrate { get; set; }
        public double nPledgeAmount { get; set; }
        public double nUnPledgeAmount { get; set; }
        public string CSYMBOL { get; set; }
    }
}
