/*
 * Holds one row in two naming styles. Lower-case fields use nullable decimals and a nullable date,
 * and upper-case client, scrip and settlement fields use doubles.
 */
using System;

namespace Model
{
    /// <summary>MarEarlyPayIn: the values the BLL sets and reads on it.</summary>
    public class MarEarlyPayIn
    {
        public string Code { get; set; }
        public string scrip { get; set; }
        public string group { get; set; }
        public string instrument { get; set; }
        public decimal? totqty { get; set; }
        public decimal? Credit { get; set; }
        public decimal? Debit { get; set; }
        /// <summary>
        /// sett_no is a string, while NSETTLEMENTNO is a separate double, and nothing converts
        /// between them.
        /// </summary>
        public string sett_no { get; set; }
        public string sett_type { get; set; }
        /// <summary>
        /// net is its own nullable property, and the class never derives it from Credit and Debit.
        /// </summary>
        public decimal? net { get; set; }
        public DateTime? Transactiondate { get; set; }
        public string CEXCHCODE { get; set; }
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
        public string CISINCODE { get; set; }
        public double NSETTLEMENTNO { get; set; }
        public double NQUANTITY { get; set; }
        public double NAVGRATE { get; set; }
        /// <summary>
        /// These are non-nullable doubles, so unset values read as 0, unlike the nullable decimals
        /// above, which read as null.
        /// </summary>
        public double NAMOUNT { get; set; }
    }
}
