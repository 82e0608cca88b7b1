/*
 * A row of one client's identity fields, opening date and current balance, plus DR and CR pairs
 * for the DAY30, DAY60, DAY90 and ABOVE columns, with no logic.
 */
using System;

namespace Model
{
    /// <summary>unutilisedbalance: the values the BLL sets and reads on it.</summary>
    public class unutilisedbalance
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRCODE { get; set; }
        public string CPANGIR { get; set; }
        public string CUCCCLIENTCATEGORY { get; set; }
        /// <summary>
        /// DOPENINGDATE is a DateTime struct, so when unset it is DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime DOPENINGDATE { get; set; }
        public double NCURRBALANCE { get; set; }
        public double NDAY30DR { get; set; }
        public double NDAY30CR { get; set; }
        public double NDAY60DR { get; set; }
        public double NDAY60CR { get; set; }
        public double NDAY90DR { get; set; }
        public double NDAY90CR { get; set; }
        public double NABOVEDR { get; set; }
        public double NABOVECR { get; set; }
    }
}
