/*
 * Holds one row as twenty-eight auto-properties: two DateTime values, eighteen strings and eight
 * doubles, with no logic tying them together.
 */
using System;

namespace Model
{
    public class WeeklyLedger
    {
        public DateTime DTRADEDATE { get; set; }
        public DateTime TRANSFERDATE { get; set; }
        public string EXCHCODE { get; set; }
        public string CSEGMENT { get; set; }
        public string EGROUP { get; set; }
        public string CTERMCODE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string PANGIR { get; set; }
        /// <summary>
        /// CFROMMEMDPIDCODE, CTOMEMDPIDCODE, CFROMCTRDPIDCODE and CTOCTRDPIDCODE are four separate
        /// strings in FROM/TO pairs, and nothing here links one side of a pair to the other.
        /// </summary>
        public string CFROMMEMDPIDCODE { get; set; }
        public string CTOMEMDPIDCODE { get; set; }
        public string CFROMCTRDPIDCODE { get; set; }
        public string CTOCTRDPIDCODE { get; set; }
        public double VALLAN { get; set; }
        public string ISINCODE { get; set; }
        public string COMPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NDELQTY { get; set; }
        public double NRECQTY { get; set; }
        /// <summary>
        /// NBALQTY is stored, not computed from NDELQTY and NRECQTY, so it holds only what the
        /// filler assigned.
        /// </summary>
        public double NBALQTY { get; set; }
        public double NPLEDGEQTY { get; set; }
        public string CREMARK { get; set; }
        /// <summary>
        /// NSORTORD is a double, so sorting on it orders numerically (2 before 10), unlike a string
        /// sort.
        /// </summary>
        public double NSORTORD { get; set; }
        public double NORIGINATEDFROM { get; set; }
        public double TRANSACTION { get; set; }
        public string CPOAFLAG { get; set; }
        public string CTRANTYPE { get; set; }
        public string CPURPOSE { get; set; }
    }
}
