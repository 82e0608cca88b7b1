/*
 * Holds one book-side entry for bank reconciliation: voucher, cheque, amounts, account hierarchy
 * codes, reconciliation and realization values, maker-checker and status text, optional images,
 * and the entry's previous reconciliation values. It has no behavior; the caller decides which
 * fields matter for a given screen or request.
 */
using System;

namespace Model
{
    public class AutoBankReconcilation
    {
        public string cStatus { get; set; }
        public int DefaultMark { get; set; }
        public string narration1 { get; set; }
        public string narration2 { get; set; }
        public string narration3 { get; set; }
        public string narration4 { get; set; }
        /// <summary>
        /// Defaults to false, so rows stay unselected until a caller marks them.
        /// </summary>
        public bool isSelected { get; set; }
        public string receiptNo { get; set; }
        public string OptionType { get; set; }
        /// <summary>
        /// Nullable, unlike nOldentrynumber and the statement model's entry number, so an entry
        /// with no number can be told apart from entry 0.
        /// </summary>
        public double? nEntrynumber { get; set; }
        public string bankCode { get; set; }
        public DateTime transactionDate { get; set; }
        public string cVouchernumber { get; set; }
        public string chequeNumber { get; set; }
        /// <summary>
        /// Credit and debit are separate doubles that each default to 0. drCr is a string beside
        /// them, and nothing here keeps it consistent with which amount is filled.
        /// </summary>
        public double nCreditamt { get; set; }
        public double nDebitamt { get; set; }
        public string drCr { get; set; }
        public string contraFlag { get; set; }
        /// <summary>
        /// The current and previous reconciliation values live in separate properties, so a caller
        /// can keep nOldBankreco while setting a new nBankreco.
        /// </summary>
        public double nBankreco { get; set; }
        public string firmNumber { get; set; }
        public string cRecpay { get; set; }
        public string accountName { get; set; }
        public string termCode { get; set; }
        public string family { get; set; }
        public string subCode { get; set; }
        public string branchCode { get; set; }
        public string subFamily { get; set; }
        public string dealerCode { get; set; }
        public string teamLeader { get; set; }
        public string introducerCode { get; set; }
        public string relationShip { get; set; }
        public string accountCode { get; set; }
        public string Requesttype { get; set; }
        public string desc1 { get; set; }
        public double cashBankType { get; set; }
        public string makerChecker { get; set; }
        public string entryPassed { get; set; }
        /// <summary>
        /// The type is not nullable, so this holds DateTime.MinValue when no realization was
        /// recorded.
        /// </summary>
        public DateTime realizeDate { get; set; }
        public string rowData { get; set; }
        public string rowStatus { get; set; }
        public string bankAccountNumber { get; set; }
        public string bankName { get; set; }
        /// <summary>
        /// Image arrays are null until assigned and can hold any length; nothing here bounds them.
        /// </summary>
        public byte[] chequeImage { get; set; }
        public byte[] confirmLaterImage { get; set; }
        public byte[] documentImage { get; set; }
        public string remark { get; set; }
        public string status { get; set; }
        public string cRejectReason { get; set; }
        public string clientCode { get; set; }
        public string pifNo { get; set; }
        public double nTokenNumber { get; set; }
        public string clientBankCode { get; set; }
        public string cVoucher { get; set; }
        public double nOldBankreco { get; set; }
        public double nOldentrynumber { get; set; }
        /// <summary>
        /// A long, so it holds whole numbers well beyond the int range used by DefaultMark.
        /// </summary>
        public long NAUTOVOUCHERNUMBER { get; set; }
        public string cUtrNumber { get; set; }
        public string cBankRecotime { get; set; }
        public string cReferenceNo { get; set; }
        public string CMSMode { get; set; }
        public string bankDesc { get; set; }
    }
}
