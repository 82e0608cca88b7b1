/*
 * Carries a set of string and date values from one caller to another as a plain mutable object;
 * every member is independent and unchecked.
 */
namespace Model
{
    /// <summary>ReplaceParams: the values the BLL sets and reads on it.</summary>
    public class ReplaceParams
    {
        public string ClientCode { get; set; }
        public string ClientName { get; set; }
        public string FileFormat { get; set; }
        /// <summary>
        /// TransactionDate is a string while NextDate and TradeDate are DateTime, so any parsing or
        /// formatting of it falls to the caller; unset DateTime members read as DateTime.MinValue.
        /// </summary>
        public string TransactionDate { get; set; }
        public string Segment { get; set; }
        public string Exchange { get; set; }
        public string BookType { get; set; }
        public string FamilyCode { get; set; }
        public string FamilyName { get; set; }
        public string UnderScore { get; set; }
        public System.DateTime NextDate { get; set; }
        public string Telephone { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string Settlement { get; set; }
        public System.DateTime TradeDate { get; set; }
    }
}
