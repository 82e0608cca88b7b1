/*
 * Holds one row in two shapes. Upper-case text fields such as QUANTITY, PLEDGE_IN_DATE and
 * BRANCH_CODE keep numbers and dates as strings, while the prefixed fields further down carry
 * typed codes, doubles and one DateTime. There is no logic, so strings start null, numbers start
 * at 0 and dTransactiondate starts at DateTime.MinValue.
 */
using System;

namespace Model
{
    public class PledgeTocCli
    {
        public string PLEDGE_TYPE { get; set; }
        public string ACCTNAME { get; set; }
        public string ISINCODE { get; set; }
        /// <summary>
        /// QUANTITY, QUANTITY1, Quantity2 and PARTY_RELEASE_QTY are strings, so arithmetic needs
        /// parsing first. QUANTITY and Quantity2 differ in case, and C# treats them as separate
        /// names.
        /// </summary>
        public string QUANTITY { get; set; }
        public string REQ_BENEFICIARIES_CODE { get; set; }
        public string BENEFICIARIES_CODE { get; set; }
        public string BENEFICIARIES_NAME { get; set; }
        public string PLEDGE_IN_DATE { get; set; }
        public string PLEDGE_OUT_DATE { get; set; }
        public string PLEDGE_GIVE_FLAG { get; set; }
        public string BRANCH_CODE { get; set; }
        public string REMARKS1 { get; set; }
        public string opr_id { get; set; }
        public string QUANTITY1 { get; set; }
        public string PARTY_RELEASE_QTY { get; set; }
        public string BENEFICIARIES_CODE1 { get; set; }
        public string BENEFICIARIES_NAME1 { get; set; }
        public string SHARETYPE { get; set; }
        public string Quantity2 { get; set; }
        public string canc_flag { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CTERMCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CISINCODE { get; set; }
        public string CDPCODE { get; set; }
        public string CDPID { get; set; }
        public string CPLEDGEEDPCODE { get; set; }
        public string CPLEDGEEDPID { get; set; }
        /// <summary>
        /// CPRFNUMBER is a string here but a long in PledgeAddmodify, so moving it across needs
        /// parsing or ToString.
        /// </summary>
        public string CPRFNUMBER { get; set; }
        public int NSEGMENTID { get; set; }
        public double NPRODUCTCODE { get; set; }
        public double NSTKPICKUP { get; set; }
        /// <summary>
        /// The transaction numbers and counters are doubles here, while PledgeReleVirtual holds
        /// them as ints. Casting from double to int truncates, and in unchecked code a value past
        /// int range gives an unspecified result instead of an error.
        /// </summary>
        public double NTRANSACTIONNO { get; set; }
        public double NMAINDPTRANSACTIONNO { get; set; }
        public double NMASTERTRANSACTIONNO { get; set; }
        public double NMASTERSUBTRANSACTIONNO { get; set; }
        public double NREPLEDGEMAINDPTRANSACTIONNO { get; set; }
        public double nUnpledgecounter { get; set; }
        public double nCuspaDmOrderno { get; set; }
        public DateTime dTransactiondate { get; set; }
        public string cPowerofAttorney { get; set; }
    }
}
