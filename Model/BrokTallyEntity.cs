/*
 * Holds one line of a tally with exchange, book type, settlement, description, debit and credit
 * amounts and a sort key, plus further double amounts and an expiry date. All numeric members are
 * double and default to 0.
 */
using System;

namespace Model
{
    public class BrokTallyEntity
    {
        public string ExchangeName { get; set; }
        public string BookType { get; set; }
        public string BookTypeCode { get; set; }
        public int Settlement { get; set; }
        public string Description { get; set; }
        public double DrAmt { get; set; }
        public double CrAmt { get; set; }
        /// <summary>
        /// SortOrder is an int key; the class itself imposes no ordering and duplicate values are
        /// allowed.
        /// </summary>
        public int SortOrder { get; set; }
        public double NREALIZEDAMOUNT { get; set; }
        public double NACCRUEDBROKERAGE { get; set; }
        /// <summary>
        /// NDIFFERENCE and NINSTDIFFERENCE are stored values, not computed from the other amounts
        /// in this class.
        /// </summary>
        public double NDIFFERENCE { get; set; }
        public double NEXCHOBLIGATION { get; set; }
        public double NLEDGERPOSTAMOUNT { get; set; }
        public double NINCLCHARGE { get; set; }
        public double NINSTDIFFERENCE { get; set; }
        /// <summary>
        /// DEXPIRYDATE is non-nullable and reads as DateTime.MinValue when unset.
        /// </summary>
        public DateTime DEXPIRYDATE { get; set; }
        public double NEXASTOTAL { get; set; }
        public double NEX_EXASTOTAL { get; set; }
        public double nassignedvalue { get; set; }
        public double nex_assignedqty { get; set; }
        public double nexcercisevalue { get; set; }
        public double nex_excercisevalue { get; set; }
    }
}
