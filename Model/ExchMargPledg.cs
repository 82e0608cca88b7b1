/*
 * Holds one row of values as plain auto-properties with no logic. Text values default to null and
 * numbers to zero; DTRANSACTIONDATE is non-nullable and reads as DateTime.MinValue when unset.
 * Nearly every number, including the transaction numbers, is a double, and Indexvalue is the only
 * int.
 */
using System;

namespace Model
{
    /// <summary>ExchMargPledg: the values the BLL sets and reads on it.</summary>
    public class ExchMargPledg
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CAGREEMENTNUMBER { get; set; }
        public DateTime DTRANSACTIONDATE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALER { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CISINCODE { get; set; }
        /// <summary>
        /// The quantity values are independent doubles; nothing here keeps running totals such as
        /// NRUNPLEDGEBLEQTY consistent with the per-row quantities.
        /// </summary>
        public double nUnpledgecounter { get; set; }
        public double NPLEDGEBLEQTY { get; set; }
        public double NEXCHANGEPLEDGE { get; set; }
        public double NGROSSQTY { get; set; }
        public double NSEBIMTFPLEDGE { get; set; }
        public double NRUNPLEDGEBLEQTY { get; set; }
        public string CPRFNUMBER { get; set; }
        /// <summary>
        /// Transaction numbers are stored as doubles, which hold whole numbers exactly only up to
        /// 2^53; larger numbers lose their low digits.
        /// </summary>
        public double NTRANSACTIONNO { get; set; }
        public double NSUBTRANSACTIONNO { get; set; }
        public double NDPTRANSACTIONNO { get; set; }
        public double NVALFACTOR { get; set; }
        public double NMAXLIMIT { get; set; }
        public double MARKET { get; set; }
        public double NSTKQTY1 { get; set; }
        public double NMARKETVAL { get; set; }
        /// <summary>
        /// NRUNMARKETVAL and NMARKETVAL are both plain stored values, not computed from each other.
        /// </summary>
        public double NRUNMARKETVAL { get; set; }
        public double NENTEREDQTY { get; set; }
        public double NENTEREDVALUE { get; set; }
        public double NPICKUPVALUE { get; set; }
        /// <summary>
        /// The master and main transaction numbers share the same double representation and
        /// precision limit.
        /// </summary>
        public double NMASTERTRANSACTIONNO { get; set; }
        public double NMASTERSUBTRANSACTIONNO { get; set; }
        public double NMAINDPTRANSACTIONNO { get; set; }
        public string CCLIENTDPCODE { get; set; }
        public string CCLIENTDPID { get; set; }
        public string CPLEDGEEDPCODE { get; set; }
        public string CPLEDGEEDPID { get; set; }
        public double nPayinshort { get; set; }
        /// <summary>
        /// Indexvalue is an int and defaults to zero when never set.
        /// </summary>
        public int Indexvalue { get; set; }
    }
}
