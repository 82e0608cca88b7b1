/*
 * Holds one client's ad hoc charge and margin settings as plain properties.
 */
namespace Model
{
    public class Adhoc
    {
        public string CCLIENTCODE { get; set; }
        public double NCHARGEAMOUNT { get; set; }
        public long AdhocMarCl { get; set; }
        /// <summary>
        /// Nullable, so an unset category stays null, distinct from 0.
        /// </summary>
        public long? AdhocMarCategory { get; set; }
        public string AdhocMarDetails { get; set; }
        public double AdhocMarVariable { get; set; }
        public double AdhocMarFixed { get; set; }
    }
}
