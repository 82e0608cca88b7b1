/*
 * Holds one demat-related row with two parts. One part has nullable margin and payment values and
 * old branch and client codes. The upper-case part has client, scrip and hierarchy codes and
 * quantity, rate and value numbers.
 */
using System;

namespace Model
{
    /// <summary>Demat: the values the BLL sets and reads on it.</summary>
    public class Demat
    {
        public string ClientName { get; set; }
        /// <summary>
        /// The nullable decimals and TransactionDate stay null until set, so a caller can tell an
        /// unset margin from a zero one.
        /// </summary>
        public decimal? CreditMargin { get; set; }
        public decimal? DebitMargin { get; set; }
        public string Ourbranchcode { get; set; }
        public string Maincl { get; set; }
        public string Ourclcode { get; set; }
        public decimal? LastPaidAmt { get; set; }
        public DateTime? TransactionDate { get; set; }
        public string lcOldBranchCode { get; set; }
        public string lcOldMainCl { get; set; }
        public string lcOldOurClCode { get; set; }
        public string OOWNCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CISINCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CSUBCODE { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        /// <summary>
        /// These four are plain doubles that start at 0. No relation between them is computed in
        /// this type, so any derived value must be set by the caller.
        /// </summary>
        public double NCOLLQTY { get; set; }
        public double NMARKETRATE { get; set; }
        public double NVALFACTOR { get; set; }
        public double BENVALUE { get; set; }
    }
}
