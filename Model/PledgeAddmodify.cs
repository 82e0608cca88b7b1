/*
 * A plain carrier for one row of quantities, DP identifiers, transaction numbers and three boolean
 * flags. There is no logic, so strings start null, numbers start at 0, bools start false and dates
 * start at DateTime.MinValue.
 */
using System;

namespace Model
{
    /// <summary>PledgeAddmodify: the values the BLL sets and reads on it.</summary>
    public class PledgeAddmodify
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CISINCODE { get; set; }
        public string CPOADPCODE { get; set; }
        public string CPOADPID { get; set; }
        public DateTime DTRANSACTIONDATE { get; set; }
        public string CPLEDGEDPCODE { get; set; }
        public string CPLEDGEDPID { get; set; }
        public double NREQUESTEDQUANTITY { get; set; }
        public double NACCEPTEDQUANTITY { get; set; }
        public double NRETURNEDQUANTITY { get; set; }
        /// <summary>
        /// CPRFNUMBER is a long here but a string in PoaMarginPledgeRequestSC and PledgeTocCli.
        /// Converting between them needs parsing, which fails on text that is not digits.
        /// </summary>
        public long CPRFNUMBER { get; set; }
        public DateTime DRETURNEDDATE { get; set; }
        public long NSEGMENTID { get; set; }
        public string CSEGMENTID { get; set; }
        public string CSTATUS { get; set; }
        public long NUNPLEDGECOUNTER { get; set; }
        public long NDPTRANSACTIONNO { get; set; }
        public long NMAINDPTRANSACTIONNO { get; set; }
        public long NTRANSACTIONNO { get; set; }
        public long NSUBTRANSACTIONNO { get; set; }
        public long NMASTERTRANSACTIONNO { get; set; }
        public long NMASTERSUBTRANSACTIONNO { get; set; }
        public long NREPLEDGEMAINDPTRANSACTIONNO { get; set; }
        /// <summary>
        /// IsAcceptedqtyenable, IsReturnedqtyenabled and IsReturneddtenable default to false unless
        /// a caller sets them. Their spellings differ slightly and must be used exactly.
        /// </summary>
        public bool IsAcceptedqtyenable { get; set; }
        public bool IsReturnedqtyenabled { get; set; }
        public bool IsReturneddtenable { get; set; }
        public double NGROSSQTY { get; set; }
        public double NAVAILABLEQTY { get; set; }
        public string CAGREEMENTNO { get; set; }
        public string CCLIENTMATCHED { get; set; }
        public string CISINMATCHED { get; set; }
        public DateTime DREQUESTDATE { get; set; }
    }
}
