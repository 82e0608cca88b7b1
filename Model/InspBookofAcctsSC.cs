/*
 * Carries one book-of-accounts row with bank, account, client and voucher fields, and double
 * DEBIT, CREDIT and RUNNING amounts.
 */
using System;

namespace Model
{
    /// <summary>InspBookofAcctsSC: the values the BLL sets and reads on it.</summary>
    public class InspBookofAcctsSC
    {
        public string CBANKCODE { get; set; }
        public string CBANKNAME { get; set; }
        public string CBANKTYPE { get; set; }
        /// <summary>
        /// Both dates are nullable, so an unset date here reads null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? DTRANSACTIONDATE { get; set; }
        public DateTime? DVALUEDATE { get; set; }
        public string CACCOUNTNAME { get; set; }
        public string CBANKACCTNO { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CPANNUMBER { get; set; }
        public string CBDESC1 { get; set; }
        public double NCASHBANKTYPE { get; set; }
        public string CVOUCHERNUMBER { get; set; }
        public string CSETTLEMENTNO { get; set; }
        public string CCHEQUENO { get; set; }
        public string CPURPOSE { get; set; }
        public double DEBIT { get; set; }
        public double CREDIT { get; set; }
        /// <summary>
        /// RUNNING is stored rather than computed from DEBIT and CREDIT, so it keeps whatever value
        /// it was given.
        /// </summary>
        public double RUNNING { get; set; }
    }
}
