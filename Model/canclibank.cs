/*
 * Holds one bank-account row as twenty-five plain properties in two naming styles: upper-case C-
 * and N-prefixed fields, and lower-case or underscore ones such as bank_name and AC_NO.
 */
namespace Model
{
    /// <summary>canclibank: the values the BLL sets and reads on it.</summary>
    public class canclibank
    {
        public string CCLIENTCODE { get; set; }
        public string CBANKACCOUNTNUMBER { get; set; }
        public string CIFSCCODE { get; set; }
        /// <summary>
        /// NDEFAULTBANK and NACTIVE are the only ints and default to 0 when unset. Every other
        /// field is a string and defaults to null.
        /// </summary>
        public int NDEFAULTBANK { get; set; }
        public int NACTIVE { get; set; }
        public string CBANKACCOUNTTYPE { get; set; }
        public string REC_CODE { get; set; }
        public string reg_no { get; set; }
        public string sequence { get; set; }
        /// <summary>
        /// AC_NO and accno are separate properties, so setting one leaves the other unchanged.
        /// </summary>
        public string AC_NO { get; set; }
        public string accno { get; set; }
        public string ACB_NOTES { get; set; }
        public string ACCOUNT_DEFAULT { get; set; }
        public string ACCTYPE { get; set; }
        public string bank_name { get; set; }
        public string BRANCH_ADD1 { get; set; }
        public string BRANCH_ADD2 { get; set; }
        public string BRANCH_ADD3 { get; set; }
        public string BRANCH_CODE { get; set; }
        public string BRANCH_CITY { get; set; }
        public string BRANCH_NAME { get; set; }
        public string MICR_CODE { get; set; }
        public string CHQ_ZERO { get; set; }
        public string SH_AC_DEFAULT { get; set; }
        public string SL_NO { get; set; }
    }
}
