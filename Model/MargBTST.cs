/*
 * Holds one row with a lower-case set of values using nullable decimals and a nullable date. It
 * also has an upper-case set with client and scrip codes and double quantities, day values and
 * profit or loss.
 */
using System;

namespace Model
{
    /// <summary>MargBTST: the values the BLL sets and reads on it.</summary>
    public class MargBTST
    {
        public string cl_code { get; set; }
        public string tr_scripname { get; set; }
        public string tr_group { get; set; }
        public string bep_product { get; set; }
        public decimal? tr_totqty { get; set; }
        public decimal? creditmargin { get; set; }
        public decimal? debitmargin { get; set; }
        public DateTime? TransactionDate { get; set; }
        public string segment { get; set; }
        /// <summary>
        /// tr_addon_margper and tr_add_margin are non-nullable decimals, so they read 0 when unset,
        /// unlike the nullable ones above.
        /// </summary>
        public decimal tr_addon_margper { get; set; }
        public decimal tr_add_margin { get; set; }
        /// <summary>
        /// These are stored as strings rather than bools.
        /// </summary>
        public string tr_ELM_import { get; set; }
        public string tr_sebi_insi_coll { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CSUBCODE { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NBUYQTY { get; set; }
        public double NSELLQTY { get; set; }
        public double NTDAYBUYVALUE { get; set; }
        public double NTDAYSELLVALUE { get; set; }
        /// <summary>
        /// This is stored as given, not computed from the buy and sell values.
        /// </summary>
        public double NPROFITLOSS { get; set; }
    }
}
