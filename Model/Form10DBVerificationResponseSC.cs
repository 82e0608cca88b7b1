/*
 * Carries one verification result row: contact and SMS strings, grouping codes, a DateTime and
 * many double amounts; the class only stores them, so values such as nDifference are never
 * computed from the other amounts here.
 */
using System;

namespace Model
{
    public class Form10DBVerificationResponseSC
    {
        public string cMobile { get; set; }
        public string cSendSms { get; set; }
        public string cSmsMessage { get; set; }
        public string cClientCode { get; set; }
        public string cClientName { get; set; }
        public string cExchcode { get; set; }
        public string cBookTypeCode { get; set; }
        public string cBookType { get; set; }
        /// <summary>
        /// nSettlement is a double and can hold fractions, so reading it as a whole number needs an
        /// explicit cast.
        /// </summary>
        public double nSettlement { get; set; }
        /// <summary>
        /// dTransactionDate is non-nullable and defaults to DateTime.MinValue when unset.
        /// </summary>
        public DateTime dTransactionDate { get; set; }
        public string cTermCode { get; set; }
        public string cFamily { get; set; }
        public string cSubCode { get; set; }
        public string cBranchCode { get; set; }
        public string cSubFamily { get; set; }
        public string cDealerCode { get; set; }
        public string cTeamLeader { get; set; }
        public string cIntroducerCode { get; set; }
        public string cRelationshipCode { get; set; }
        /// <summary>
        /// All the amount members are double, so totals built from them can carry binary rounding
        /// error, e.g. 0.1 + 0.2 is not exactly 0.3; comparisons are safer with a tolerance than
        /// with ==.
        /// </summary>
        public double nSttpDelValue { get; set; }
        public double nSttsDelValue { get; set; }
        public double nSttJobValue { get; set; }
        public double nSttpOnDel { get; set; }
        public double nSttsOnDel { get; set; }
        public double nSttOnJob { get; set; }
        public double nDerCurSttAmount { get; set; }
        public double nOptCurSttAmount { get; set; }
        public double nExAmount { get; set; }
        public double nFutSttAmount { get; set; }
        public double nOptSttAmount { get; set; }
        public double nSttOnEx { get; set; }
        public double nJobSttTotal { get; set; }
        public double nDelSttTotal { get; set; }
        public double nFutSttTotal { get; set; }
        public double nOptSttTotal { get; set; }
        public double nCashDifference { get; set; }
        public double nFuturesDifference { get; set; }
        public double nDifference { get; set; }
        public string cPrefix { get; set; }
        public string cIndicator { get; set; }
        public double nValue { get; set; }
        public double nSubPassed { get; set; }
        public double nLedgerTotal { get; set; }
        public double nTranSubBrok { get; set; }
    }
}
