/*
 * Holds a day-level summary in two shapes that have no link inside the class. One is a string date
 * with int columns cola through colqq. The other is a DSAUDADATE-keyed set of double counts,
 * volumes and brokerage figures per segment.
 */
using System;

namespace Model
{
    public class DayBrokSummarySC
    {
        public string date { get; set; }
        /// <summary>
        /// The col fields are int, so they hold only whole numbers, and each defaults to 0.
        /// </summary>
        public int cola { get; set; }
        public int colb { get; set; }
        public int colc { get; set; }
        public int cold { get; set; }
        public int cole { get; set; }
        public int colf { get; set; }
        public int colg { get; set; }
        public int colh { get; set; }
        public int coli { get; set; }
        public int colj { get; set; }
        public int colk { get; set; }
        public int coll { get; set; }
        public int colm { get; set; }
        public int colmm { get; set; }
        public int colnn { get; set; }
        public int coloo { get; set; }
        public int colpp { get; set; }
        public int colqq { get; set; }
        public DateTime DSAUDADATE { get; set; }
        public string CEXCHCODE { get; set; }
        public double NNOOFCLIENTS { get; set; }
        public double NNOOFTRADES { get; set; }
        public double NCASHTOTALVOL { get; set; }
        public double NCASHBROKERAGE { get; set; }
        public double NFUTTURNVOL { get; set; }
        public double NFUTBROKERAGE { get; set; }
        public double NOPTTURNVOL { get; set; }
        public double NOPTEXTURNVOL { get; set; }
        public double NOPTASTURNVOL { get; set; }
        public double NOPTBROKERAGE { get; set; }
        /// <summary>
        /// NTOTALVOL and NTOTALBROKERAGE are stored, not summed from the per-segment fields; the
        /// class does no arithmetic.
        /// </summary>
        public double NTOTALVOL { get; set; }
        public double NTOTALBROKERAGE { get; set; }
    }
}
