/*
 * Holds one accounting row of firm, voucher, client, exchange and branch codes with debit and
 * credit amounts, batch and reference numbers, dates and a process flag.
 */
using System;

namespace Model
{
    public class SCDalvezoInterface
    {
        public string cFirmnumber { get; set; }
        public DateTime dAccountingdate { get; set; }
        public string cVouchernumber { get; set; }
        public string cClientcode { get; set; }
        public string cExchangecode { get; set; }
        public int nProductcode { get; set; }
        public string cOraclecode { get; set; }
        public string cBranchcode { get; set; }
        public string cTransactiontype { get; set; }
        public double nDebitamount { get; set; }
        public double nCreditamount { get; set; }
        /// <summary>
        /// nBatchid and nInternalRefNo are doubles while nProductcode is an int.
        /// </summary>
        public double nBatchid { get; set; }
        public double nInternalRefNo { get; set; }
        public string cOldvouchernumber { get; set; }
        public DateTime dDatecreated { get; set; }
        /// <summary>
        /// cProcessFlag is a free string; no state changes are enforced here.
        /// </summary>
        public string cProcessFlag { get; set; }
    }
}
