/*
 * Holds one payment row matched against bank entries, with voucher, client and hierarchy codes. It
 * has only auto-properties and shares its members with the receipt class, with nothing converting
 * between the two.
 */
using System;

namespace Model
{
    public class modFastmethodpayment
    {
        public DateTime dTransactiondate { get; set; }
        public string cVouchernumber { get; set; }
        public string cClientcode { get; set; }
        public string cClientname { get; set; }
        public double nReceiptAmount { get; set; }
        public double nPaymentamount { get; set; }
        public string cChequenumber { get; set; }
        public string cUtrnumber { get; set; }
        /// <summary>
        /// nBankEntrynumber is a double, so whole entry numbers are stored as floating point.
        /// </summary>
        public double nBankEntrynumber { get; set; }
        public DateTime dBanktransactiondate { get; set; }
        /// <summary>
        /// cBankRecotime and cBankrecotim are two separate string properties; setting one leaves
        /// the other unchanged.
        /// </summary>
        public string cBankRecotime { get; set; }
        public string cDesc1 { get; set; }
        public string cTermcode { get; set; }
        public string cFamily { get; set; }
        public string cSubcode { get; set; }
        public string cBranchcode { get; set; }
        public string cSubfamily { get; set; }
        public string cDealercode { get; set; }
        public string cTeamleader { get; set; }
        public string cIntroducercode { get; set; }
        public string cRelationshipcode { get; set; }
        /// <summary>
        /// nCashbanktype is a short and starts at zero when unset.
        /// </summary>
        public short nCashbanktype { get; set; }
        public double nBankreco { get; set; }
        public string cBankrecotim { get; set; }
        /// <summary>
        /// The bank debit and credit amounts are stored apart from nReceiptAmount and
        /// nPaymentamount, and no consistency between them is kept here.
        /// </summary>
        public double nBankdebitamount { get; set; }
        public double nBankcreditamount { get; set; }
    }
}
