/*
 * Maps one client to a bank account: owner and branch codes, client name, bank name, city, account
 * number, customer id, IFSC, and int settings for account type, default and preserve.
 */
namespace Model
{
    /// <summary>ModBankMapDetail: the values the BLL sets and reads on it.</summary>
    public class ModBankMapDetail
    {
        public string OOWNCODE { get; set; }
        public string CTCLBRANCHCODE { get; set; }
        public string CCTCLIPADDRESS { get; set; }
        public string CCLIENTNAME { get; set; }
        /// <summary>
        /// CODINBANKCODE and BANKCODE further down are two separate bank-code strings.
        /// </summary>
        public string CODINBANKCODE { get; set; }
        public string BANKNAME { get; set; }
        public string CITY { get; set; }
        public string BANKACCOUNTNUMBER { get; set; }
        public string CUSTOMERID { get; set; }
        /// <summary>
        /// The three int settings read 0 when unset, so 0 cannot be told apart from an unset value.
        /// </summary>
        public int BANKACCOUNTTYPE { get; set; }
        public int NDEFAULT { get; set; }
        public string CPGPRODUCT { get; set; }
        public int NPRESERVE { get; set; }
        public string BRCODE { get; set; }
        public string IFSCCODE { get; set; }
        public string BANKCODE { get; set; }
    }
}
