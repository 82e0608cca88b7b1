/*
 * Holds one collateral row, with client grouping codes as strings and quantity and rate figures as
 * doubles. No member is computed from another.
 */
using System;

namespace Model
{
    /// <summary>sebiCollateral: the values the BLL sets and reads on it.</summary>
    public class sebiCollateral
    {
        public string CCLIENTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string cIsincode { get; set; }
        public string CBRCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CSUBCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CPANNUMBER { get; set; }
        public string CSCRIPNAME { get; set; }
        /// <summary>
        /// Quantities are doubles, so a fractional quantity such as 2.5 is stored as given, and an
        /// unset quantity reads 0.
        /// </summary>
        public double NQUANTITY { get; set; }
        public double NCOLLATERAL { get; set; }
        public double nMarketrate { get; set; }
        public double nValfactor { get; set; }
        public double nElmrate { get; set; }
        public int Ttimes { get; set; }
        /// <summary>
        /// This date is non-nullable, so an unassigned value reads DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime DOPENINGDATE { get; set; }
    }
}
