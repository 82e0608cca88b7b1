/*
 * Holds one summary row of doubles, one long and one DateTime, with no logic. The difference and
 * percentage members are stored values, not computed ones, so they agree with the counts only if
 * whoever fills the object makes them agree.
 */
using System;

namespace Model
{
    /// <summary>OutSourceSummary: the values the BLL sets and reads on it.</summary>
    public class OutSourceSummary
    {
        public string _CEXCHCODE { get; set; }
        public string _CBOOKTYPE { get; set; }
        public double _NOWNCODE { get; set; }
        public double _NMINCOTRACT { get; set; }
        public double _NMAXCOTRACT { get; set; }
        public double _NTOTALCONTRACT { get; set; }
        public double _NCNGENERATED { get; set; }
        public double _NCONTRACTDIFF { get; set; }
        public double _NPHYSICALCONTRACT { get; set; }
        /// <summary>
        /// Percentages here are doubles like the counts; nothing checks that they lie between 0 and
        /// 100.
        /// </summary>
        public double _NPHYPRINTPERC { get; set; }
        public double _NBILLGENERATED { get; set; }
        public double _NBILLPRINTED { get; set; }
        public DateTime _DTRANDATE { get; set; }
        public double _NTOTALMARGSTMT { get; set; }
        public double _NPHYSPRINASPERMARG { get; set; }
        public double nTotalPledge { get; set; }
        public double nPledgePhysical { get; set; }
        public double nPledgePercent { get; set; }
        public double _NPHYSPRINASPERMARGPERC { get; set; }
        /// <summary>
        /// The only long here. Assigning it to a double member converts implicitly, but going back
        /// to long needs a cast that truncates any fraction.
        /// </summary>
        public long _NTOTALTRADEDCL { get; set; }
        public double _nMargingenerated { get; set; }
        public double _nMarginprinted { get; set; }
    }
}
