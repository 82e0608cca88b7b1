/*
 * Holds one row of client names and codes with nullable CreditMargin, DebitMargin and
 * TransactionDate. Null means not supplied, rather than zero or DateTime.MinValue.
 */
using System;

namespace Model
{
    /// <summary>MarChqBounce: the values the BLL sets and reads on it.</summary>
    public class MarChqBounce
    {
        public string ClientName { get; set; }
        public decimal? CreditMargin { get; set; }
        public decimal? DebitMargin { get; set; }
        public string Ourbranchcode { get; set; }
        public string Maincl { get; set; }
        public string Ourclcode { get; set; }
        public string lcClientCode { get; set; }
        public string lcMainCl { get; set; }
        public DateTime? TransactionDate { get; set; }
    }
}
