/*
 * Carries one client's payout figures as settable properties with no logic. Identifying codes and
 * account fields are strings, and balances, margins and interest are doubles. Nothing here
 * computes one value from another, so callers fill each property themselves.
 */
namespace Model
{
    /// <summary>getPayoutRequestdata: the values the BLL sets and reads on it.</summary>
    public class getPayoutRequestdata
    {
        public string dpid { get; set; }
        public string clientid { get; set; }
        public string accountno { get; set; }
        public string branchcode { get; set; }
        /// <summary>
        /// entdt is a string, so its date format and any parsing are left to the code that sets and
        /// reads it.
        /// </summary>
        public string entdt { get; set; }
        public string convisin { get; set; }
        public string drcr { get; set; }
        public string accountType { get; set; }
        public string cClientcode { get; set; }
        public string cClientname { get; set; }
        public string cFamily { get; set; }
        public string cBranchcode { get; set; }
        public string cSubFamily { get; set; }
        public string cDealercode { get; set; }
        public string cTeamleader { get; set; }
        public string cIntroducercode { get; set; }
        public string cRelationshipcode { get; set; }
        public string cTermcode { get; set; }
        /// <summary>
        /// nProvider is an int and defaults to 0 when not set.
        /// </summary>
        public int nProvider { get; set; }
        public string cBankaccountnumber { get; set; }
        public string cBankname { get; set; }
        public double nClientOverall { get; set; }
        public double nCashMarginOverall { get; set; }
        public double nFoMarginOverall { get; set; }
        /// <summary>
        /// nTotalOverallbalance is not derived from nClientOverall, nCashMarginOverall and
        /// nFoMarginOverall here. Setting those three to 100, 20 and 30 leaves it at 0 until it is
        /// assigned.
        /// </summary>
        public double nTotalOverallbalance { get; set; }
        public double nAdhocamount { get; set; }
        public double nUnRecoamount { get; set; }
        public double nMTfbalance { get; set; }
        public double nTilldatebalance { get; set; }
        public double nTdaybalance { get; set; }
        public double nTodayreceipt { get; set; }
        public double nMarginamount { get; set; }
        public double nTotalsumInterest { get; set; }
        public double nTotalMtfInterest { get; set; }
        public double nOverallInterest { get; set; }
        public string cClientpaycategory { get; set; }
        public double nCashBillfigure { get; set; }
        public double nCashNonmtfBillfigure { get; set; }
        /// <summary>
        /// Like every double here, nFinalbalance starts at 0, so an unset value cannot be told
        /// apart from a real zero.
        /// </summary>
        public double nFinalbalance { get; set; }
    }
}
