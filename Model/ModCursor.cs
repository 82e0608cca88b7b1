/*
 * Gathers columns from several kinds of rows into one flat object: instrument details, margin
 * figures, collateral figures, client and depository details, and a TC_CURSORCODE with TC_MESSAGE.
 * No property is derived from another. Totals such as NTOTALMARGIN stay at whatever was assigned,
 * even when NVARMARGIN or NMTMLOSS change.
 */
using System;

namespace Model
{
    /// <summary>ModCursor: the values the BLL sets and reads on it.</summary>
    public class ModCursor
    {
        public string cSymbol { get; set; }
        public string cSeries { get; set; }
        /// <summary>
        /// nTokennumber is a double, and a double holds whole numbers exactly only up to 2^53
        /// (9,007,199,254,740,992); above that, neighbouring integers collapse to the same value.
        /// </summary>
        public double nTokennumber { get; set; }
        public string cInstrument { get; set; }
        public double nStrikeprice { get; set; }
        public string cOptiontype { get; set; }
        /// <summary>
        /// dExpirydate, DTRANSACTIONDATE, DFILEDATE and DOPENINGDATE are non-nullable, so an unset
        /// date reads as DateTime.MinValue.
        /// </summary>
        public DateTime dExpirydate { get; set; }
        public DateTime DTRANSACTIONDATE { get; set; }
        public string CTERMINALCODE { get; set; }
        public double NVARMARGIN { get; set; }
        public double NMINIMUMMARGIN { get; set; }
        public double NADDITIONALMARGIN { get; set; }
        public double NMTMLOSS { get; set; }
        public double NTOTALMARGIN { get; set; }
        public double NTOTALMINMARGIN { get; set; }
        public double NPEAKMARGIN { get; set; }
        public string CACCOUNTTYPE { get; set; }
        public string CCLIENTCODE { get; set; }
        public DateTime DFILEDATE { get; set; }
        public string CSNAPSHOTNUMBER { get; set; }
        public double NMARGIN { get; set; }
        public double NCASHCOMPONENT { get; set; }
        public double NNONCASHCOMPONENT { get; set; }
        public double NEXCESSCOLLATERALS { get; set; }
        public double NTOTALCOLLATERALS { get; set; }
        public double NSHORTALLOCATION { get; set; }
        public string CDESCRIPTION { get; set; }
        public string CISINCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public double NQUANTITY { get; set; }
        public string CCLIENTDPID { get; set; }
        public string CCLIENTDPCODE { get; set; }
        public double NPSNNUMBER { get; set; }
        public string CPLEDGEACCOUNT { get; set; }
        public DateTime DOPENINGDATE { get; set; }
        public string TC_CURSORCODE { get; set; }
        public string TC_MESSAGE { get; set; }
    }
}
