/*
 * Holds one summary line as auto-properties with no logic. It has opening, movement and net
 * figures, day-wise totals, gross and net totals, and a long list of branch and hierarchy codes
 * with names.
 */
namespace Model
{
    /// <summary>getFinancialSummary: the values the BLL sets and reads on it.</summary>
    public class getFinancialSummary
    {
        public string cgroupname { get; set; }
        public string cParentgroupname { get; set; }
        public string cTerminalcode { get; set; }
        public string CODE { get; set; }
        public string ACCTNAME { get; set; }
        /// <summary>
        /// OPENDR to CRNETFIG are decimals, while the DAY and n-prefixed totals are doubles. C#
        /// needs an explicit cast to mix the two in arithmetic, and the double members carry binary
        /// rounding.
        /// </summary>
        public decimal OPENDR { get; set; }
        public decimal OPENCR { get; set; }
        public decimal DRAMOUNT { get; set; }
        public decimal CRAMOUNT { get; set; }
        public decimal DRNETFIG { get; set; }
        public decimal CRNETFIG { get; set; }
        /// <summary>
        /// The DAY1, DAY2 and DAY3 totals are six separate members, with DAY2 and DAY3 declared
        /// further down. Code that sums across days must name each one.
        /// </summary>
        public double DAY1TOTALDR { get; set; }
        public double DAY1TOTALCR { get; set; }
        public double nGrossopencredit { get; set; }
        public double nGrossopendebit { get; set; }
        public double nNetFinalcredit { get; set; }
        public double nNetfinaldebit { get; set; }
        public double nSubgroupdrtotal { get; set; }
        public double nSubgroupcrtotal { get; set; }
        /// <summary>
        /// NBASE is an int and reads 0 until set.
        /// </summary>
        public int NBASE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CBRANCHNAME { get; set; }
        public string CROCODE { get; set; }
        public string CRONAME { get; set; }
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
        public string cLocationcode { get; set; }
        public string CFAMILYCODE { get; set; }
        /// <summary>
        /// CTERMCODE and cTerminalcode are two separate members; nothing here keeps them equal.
        /// </summary>
        public string CTERMCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public double DAY2TOTALDR { get; set; }
        public double DAY2TOTALCR { get; set; }
        public double DAY3TOTALDR { get; set; }
        public double DAY3TOTALCR { get; set; }
        /// <summary>
        /// DrCrCombine is a plain string, not computed from the DR and CR members. It holds
        /// whatever the filler writes.
        /// </summary>
        public string DrCrCombine { get; set; }
        public string Cfamilyname { get; set; }
        public string Csubfamilyname { get; set; }
        public string Cdealername { get; set; }
        public string Cteamleadername { get; set; }
        public string Cintroducername { get; set; }
        public string Crelationshipname { get; set; }
        public string Cnationalheadcode { get; set; }
        public string Cnationalheadname { get; set; }
        public string Cregionalheadcode { get; set; }
        public string Cregionalheadname { get; set; }
        public string Cregionalmanagercode { get; set; }
        public string Cregionalmanagername { get; set; }
        public string Careamanagercode { get; set; }
        public string Careamanagername { get; set; }
        public string Cbranchmanagercode { get; set; }
        public string Cbranchmanagername { get; set; }
        public string Cclusterheadcode { get; set; }
        public string Cclusterheadname { get; set; }
        public string Cteammanagercode { get; set; }
        public string Cteammanagername { get; set; }
        /// <summary>
        /// CMobileNo, CSTATE and cStatus close the list as plain strings, null until set.
        /// </summary>
        public string CMobileNo { get; set; }
        public string CSTATE { get; set; }
        public string cStatus { get; set; }
    }
}
