/*
 * Holds one brokerage row as plain settable properties with no logic: a BROKCODE and BROKNAME
 * header, default values, a minimum, and one STARTS, ENDRS and BROKRATE set.
 */
namespace Model
{
    /// <summary>GetOptionWriterBrokerageBrowse: the values the BLL sets and reads on it.</summary>
    public class GetOptionWriterBrokerageBrowse
    {
        public string BROKCODE { get; set; }
        public string BROKNAME { get; set; }
        public string BROKDEFAULT { get; set; }
        public int NBROKDEFAULT { get; set; }
        public double MINBROK { get; set; }
        /// <summary>
        /// STARTS and ENDRS are separate doubles that both start at 0, and nothing checks that
        /// ENDRS is not below STARTS.
        /// </summary>
        public double STARTS { get; set; }
        public double ENDRS { get; set; }
        public double BROKRATE { get; set; }
        public string BROKRS { get; set; }
    }
}
