/*
 * Holds one voucher line for a finance report: transaction date, batch, the client's hierarchy
 * codes, the account, bank and cheque, the voucher amount with its debit and credit parts, four
 * description texts and the resolved hierarchy names. All members are plain auto-properties, so
 * nothing ties the amount to the debit and credit figures.
 */
using System;

namespace Model
{
    /// <summary>ModSebliFinanceReport: the values the BLL sets and reads on it.</summary>
    public class ModSebliFinanceReport
    {
        public DateTime dTransactiondate { get; set; }
        /// <summary>
        /// nBatchNumber is a short, holding at most 32767, while the batch number on
        /// ModSebiFlushOut is an int. Assigning an int here needs an explicit cast, which in an
        /// unchecked context wraps without error: (short)40000 gives -25536.
        /// </summary>
        public short nBatchNumber { get; set; }
        public string cBranchcode { get; set; }
        public string cFamilycode { get; set; }
        public string cDealercode { get; set; }
        public string cIntroducercode { get; set; }
        public string cTermcode { get; set; }
        public string cSubfamily { get; set; }
        public string cRelationshipcode { get; set; }
        public string cAccountcode { get; set; }
        public string cVouchernumber { get; set; }
        public string cBankcode { get; set; }
        public string cBankname { get; set; }
        public string cAccountname { get; set; }
        public string cExchange { get; set; }
        public string cChequeno { get; set; }
        public double nVoucheramount { get; set; }
        /// <summary>
        /// cVoucherindicator is free text; nothing here limits it to particular values.
        /// </summary>
        public string cVoucherindicator { get; set; }
        public double nVoucherdr { get; set; }
        public double nVouchercr { get; set; }
        public string cDescript1 { get; set; }
        public string cDescript2 { get; set; }
        public string cDescript3 { get; set; }
        public string cDescript4 { get; set; }
        /// <summary>
        /// nCashbanktype is a double, although the code-like members around it are strings, so a
        /// whole-number code such as 1 is stored as 1.0.
        /// </summary>
        public double nCashbanktype { get; set; }
        public string Crocode { get; set; }
        public string Croname { get; set; }
        public string Czocode { get; set; }
        public string Czoname { get; set; }
        public string Cbranchname { get; set; }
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
    }
}
