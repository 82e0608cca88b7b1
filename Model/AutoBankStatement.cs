/*
 * Holds one bank-statement line: entry number, bank, credit and debit, transaction date, cheque,
 * particulars, voucher, reconciliation values and client details. It also has a selection flag and
 * row text.
 */
using System;

namespace Model
{
    public class AutoBankStatement
    {
        public double nEntrynumber { get; set; }
        public string bankCode { get; set; }
        public double nCreditamount { get; set; }
        public double nDebitamount { get; set; }
        public DateTime transactionDate { get; set; }
        public string cChequeno { get; set; }
        public string particulars { get; set; }
        public string cVouchernumber { get; set; }
        public string depositBranch { get; set; }
        public double nBankreco { get; set; }
        public string coldCheque { get; set; }
        public string rowData { get; set; }
        public bool isSelected { get; set; }
        public string rowStatus { get; set; }
        /// <summary>
        /// bankName and BankName are two distinct properties because C# names are case-sensitive,
        /// so setting one leaves the other null.
        /// </summary>
        public string bankName { get; set; }
        public string clientCode { get; set; }
        public string location { get; set; }
        public string pifNo { get; set; }
        public string remark1 { get; set; }
        public string remark2 { get; set; }
        public double nOldBankreco { get; set; }
        public string cUtrNumber { get; set; }
        public string cReferenceNo { get; set; }
        public string cBankRecotime { get; set; }
        public string BankName { get; set; }
    }
}
