/*
 * One journal line with client hierarchy codes, CDRCR and separate debit and credit amounts, with
 * no logic. Nothing checks that only one amount is non-zero or that it agrees with CDRCR.
 */
using System;

namespace Model
{
    /// <summary>modJVJournaldetails: the values the BLL sets and reads on it.</summary>
    public class modJVJournaldetails
    {
        public string CJVNUMBER { get; set; }
        public DateTime DJVDATE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CSUBCODE { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CDRCR { get; set; }
        public double NDRAMOUNT { get; set; }
        public double NCRAMOUNT { get; set; }
        public string CJVDESC1 { get; set; }
        public string CJVDESC2 { get; set; }
        public string CJVDESC3 { get; set; }
        public string CJVDESC4 { get; set; }
        public string CEXCHANGE { get; set; }
        public string CBOOKTYPE { get; set; }
        /// <summary>
        /// Int here, while NSETTLEMENT in modNBFCtoPOAdetails is double, so copying that value in
        /// needs an explicit cast.
        /// </summary>
        public int NSETTLEMENT { get; set; }
        public int NJOURNALTYPE { get; set; }
        public string COPERATOR { get; set; }
    }
}
