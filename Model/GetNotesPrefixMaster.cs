/*
 * Holds exchange, book type and prefix strings, two DateTime values, and ints for Vallan,
 * NLastBillNo and NROWNUMBER.
 */
using System;

namespace Model
{
    /// <summary>GetNotesPrefixMaster: the values the BLL sets and reads on it.</summary>
    public class GetNotesPrefixMaster
    {
        public string Exchange { get; set; }
        public string BookType { get; set; }
        public string GroupCode { get; set; }
        public int Vallan { get; set; }
        public string BillPrefix { get; set; }
        public string DeliPrefix { get; set; }
        public string ContPrefix { get; set; }
        /// <summary>
        /// LastBDate and LastExasDate are value types that hold DateTime.MinValue until set, never
        /// null.
        /// </summary>
        public DateTime LastBDate { get; set; }
        public DateTime LastExasDate { get; set; }
        public int NLastBillNo { get; set; }
        public int NROWNUMBER { get; set; }
    }
}
