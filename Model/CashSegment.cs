/*
 * Holds one client's contact, bank and demat details as plain string properties, with no logic or
 * validation.
 */
namespace Model
{
    /// <summary>CashSegment: the values the BLL sets and reads on it.</summary>
    public class CashSegment
    {
        /// <summary>
        /// All thirteen fields are strings, including CMOBILE and the account numbers, so leading
        /// zeros are kept and no numeric format is checked.
        /// </summary>
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CMOBILE { get; set; }
        public string CEMAIL { get; set; }
        public string CADDRESS { get; set; }
        public string CBANKNAME { get; set; }
        public string CDPROW { get; set; }
        public string CMAINROW { get; set; }
        public string CBANKACCOUNTNUMBER { get; set; }
        public string CBANKBRANCH { get; set; }
        public string CDPNAME { get; set; }
        public string CDEMATACCOUNT { get; set; }
    }
}
