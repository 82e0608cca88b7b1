/*
 * Holds one row of figures as plain properties. Codes and names are strings, the date is a
 * DateTime, and all amounts and counts are doubles. No member is computed from another, so any
 * total has to be worked out by the caller.
 */
using System;

namespace Model
{
    /// <summary>OrderAssistChargesSC: the values the BLL sets and reads on it.</summary>
    public class OrderAssistChargesSC
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CBRANCHNAME { get; set; }
        public string CROCODE { get; set; }
        public string CRONAME { get; set; }
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
        public string CDEALER { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CEXCHCODE { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so an unset value is DateTime.MinValue rather than null; check
        /// for it before showing or comparing the date.
        /// </summary>
        public DateTime DTRANSACTIONDATE { get; set; }
        public string CINTRODUCER { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public double NBUYOFFVALUE { get; set; }
        public double NSELLOFFVALUE { get; set; }
        public double NBUYONVALUE { get; set; }
        public double NSELLONVALUE { get; set; }
        public double NOFFBROKERAGE { get; set; }
        public double NONBROKERAGE { get; set; }
        /// <summary>
        /// Order counts are typed as double, not int, so they can be added to the value fields
        /// without a cast.
        /// </summary>
        public double NOFFORDERS { get; set; }
        public double NONORDERS { get; set; }
        public double NORDASSTCHG { get; set; }
    }
}
