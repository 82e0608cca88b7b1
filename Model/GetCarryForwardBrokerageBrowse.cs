/*
 * Holds a browse row that combines a carry-forward brokerage header with one detail range and
 * rate.
 */
namespace Model
{
    public class GetCarryForwardBrokerageBrowse
    {
        public string BROKCODE { get; set; }
        public string BROKNAME { get; set; }
        public string BROKDEFAULT { get; set; }
        public int NBROKDEFAULT { get; set; }
        public double MINBROK { get; set; }
        /// <summary>
        /// STARTS and ENDRS are not checked against each other here.
        /// </summary>
        public double STARTS { get; set; }
        public double ENDRS { get; set; }
        public double BROKRATE { get; set; }
        public string BROKRS { get; set; }
    }
}
