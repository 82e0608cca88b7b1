/*
 * Carries one row of turnover, close-out, stamp and difference figures with client, branch and
 * state codes, all as public auto-properties. Every total and difference is stored as given and
 * none is derived here; for example, NTOTALTURNOVER is not recomputed from its parts and stays 0
 * unless set.
 */
using System;

namespace Model
{
    public class modCashSegment
    {
        /// <summary>
        /// StatusSelect is a separate string from CSTATUS further down, and nothing links them.
        /// </summary>
        public string StatusSelect { get; set; }
        public string CSTATE { get; set; }
        public string CExchCode { get; set; }
        public DateTime TRDATE { get; set; }
        public string COWNACCOUNT { get; set; }
        public double NFUTURNOVER { get; set; }
        public double NPREMTURNOVER { get; set; }
        public double NEXVALUE { get; set; }
        public double NSTAMPCHARGES { get; set; }
        public double NTOTALTURNOVER { get; set; }
        public double NFUTURESCLOSEOUT { get; set; }
        public double NOPTPREMIUMCLOSEOUT { get; set; }
        public double NTOTALCLOSEOUT { get; set; }
        public double NASVALUE { get; set; }
        public double NAGRIFUTURESCLOSEOUT { get; set; }
        public double NAGRIFUTURESTURNOVER { get; set; }
        public double NAGRISTAMPCHARGES { get; set; }
        public double NSTAMPCHARGED { get; set; }
        public double NDIFFERENCE { get; set; }
        /// <summary>
        /// nGststatecode is an int here, whereas modCashSegmentSummary keeps NGSTSTATECODE as a
        /// double.
        /// </summary>
        public int nGststatecode { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CBookType { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public int NSETTLEMENT { get; set; }
        public double NJOBSTAMPCHARGES { get; set; }
        public double NDELIVERYSTAMPCHARGES { get; set; }
        /// <summary>
        /// NJOBSTAMPOCHARGES and NDELIVERYSTAMPOCHARGES are distinct properties from
        /// NJOBSTAMPCHARGES and NDELIVERYSTAMPCHARGES, differing by one letter, so mapping to the
        /// wrong one raises no error.
        /// </summary>
        public double NJOBSTAMPOCHARGES { get; set; }
        public double NDELIVERYSTAMPOCHARGES { get; set; }
        /// <summary>
        /// NMINIMUMAMOUNT and NMAXIMUMAMOUNT are not checked against each other or applied to any
        /// stamp figure in this class.
        /// </summary>
        public double NMINIMUMAMOUNT { get; set; }
        public double NMAXIMUMAMOUNT { get; set; }
        public string CSTAMPON { get; set; }
        public string CSTATUS { get; set; }
        public double NDELTURNOVER { get; set; }
        /// <summary>
        /// NDELROUNDOFF and NROUNDEDJOBBINGVALUE are longs beside double values; assigning a double
        /// needs a cast that truncates toward zero, so 1234.9 becomes 1234, and no rounding is done
        /// here.
        /// </summary>
        public long NDELROUNDOFF { get; set; }
        public int NTOTALCLIENTS { get; set; }
        public double NPURCHASEVALUE { get; set; }
        public double NSALESVALUE { get; set; }
        public double NTOTALVALUE { get; set; }
        public double NJOBTOTALVALUE { get; set; }
        public long NROUNDEDJOBBINGVALUE { get; set; }
        public double NDELSTAMP { get; set; }
        public double NJOBSTAMP { get; set; }
        public double NTOTSTAMP { get; set; }
        public string CBRANCHNAME { get; set; }
        public double NSTAMPDIFF { get; set; }
        public double NDERTOTALTURNOVER { get; set; }
        public double NDERSTAMPCHARGES { get; set; }
        public double NDERSTAMPCHARGED { get; set; }
        public double NDERSTAMPDIFF { get; set; }
        public double NTOTSTAMPCHARGED { get; set; }
        public double NTOTDIFF { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        /// <summary>
        /// DTRANSACTIONDATE is separate from TRDATE, and both are DateTimes that read
        /// DateTime.MinValue until set.
        /// </summary>
        public DateTime DTRANSACTIONDATE { get; set; }
        public string CFII { get; set; }
        public string CINSTITUTE { get; set; }
        public string CWAREHOUSING { get; set; }
        public string CCITY { get; set; }
        public string CCLIENTSTATE { get; set; }
        /// <summary>
        /// Serial is an int that reads 0 unless the caller numbers the rows.
        /// </summary>
        public int Serial { get; set; }
    }
}
