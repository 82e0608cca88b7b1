/*
 * Holds debit, credit and net totals; NNETTOTAL is stored as given, not computed from the other
 * two.
 */
namespace Model
{
    public class getTotals
    {
        public double NDEBITTOTAL { get; set; }
        public double NCREDITTOTAL { get; set; }
        public double NNETTOTAL { get; set; }
    }
}
