/*
 * A carry-forward brokerage header with code, name, default, minimum and row number.
 */
namespace Model
{
    public class GetCarryForwardBrokerage
    {
        public string BROKCODE { get; set; }
        public string BROKNAME { get; set; }
        /// <summary>
        /// BROKDEFAULT (string) and NBROKDEFAULT (int) are separate values that must be set
        /// independently.
        /// </summary>
        public string BROKDEFAULT { get; set; }
        public int NBROKDEFAULT { get; set; }
        public double MINBROK { get; set; }
        public int NROWNUMBER { get; set; }
    }
}
