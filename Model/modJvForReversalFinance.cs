/*
 * Voucher row with narration lines and several int codes, with no logic. Every numeric member,
 * including the amount, is an int.
 */
using System;

namespace Model
{
    /// <summary>modJvForReversalFinance: the values the BLL sets and reads on it.</summary>
    public class modJvForReversalFinance
    {
        public string cVoucherno { get; set; }
        public DateTime dRequestdate { get; set; }
        public string cExchange { get; set; }
        public int nVallan { get; set; }
        public string cBooktype { get; set; }
        public string cBranchcode { get; set; }
        public string cSpecial { get; set; }
        public string cAccountcode { get; set; }
        /// <summary>
        /// Int, so it holds whole amounts only. Converting from double with an explicit cast
        /// truncates toward zero, so 12.75 becomes 12, and values above 2,147,483,647 do not fit.
        /// </summary>
        public int nVoucheramount { get; set; }
        public string cVoucherDrcr { get; set; }
        public string cNarration1 { get; set; }
        public string cNarration2 { get; set; }
        public string cNarration3 { get; set; }
        public string cNarration4 { get; set; }
        public int nEntrytype { get; set; }
        public int nProductcode { get; set; }
        public int nSubproductcode { get; set; }
        public int nInvoicenumber { get; set; }
        public int nIncomeFlag { get; set; }
        public int nRevInvoicenumber { get; set; }
    }
}
