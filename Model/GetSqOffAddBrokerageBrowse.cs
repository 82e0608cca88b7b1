/*
 * Holds one square-off brokerage browse row. Csegment through COPTION hold typed values, while the
 * brokerage fields from OOWNCODE onward are all strings.
 */
namespace Model
{
    /// <summary>GetSqOffAddBrokerageBrowse: the values the BLL sets and reads on it.</summary>
    public class GetSqOffAddBrokerageBrowse
    {
        public string Csegment { get; set; }
        public string Cvariation { get; set; }
        /// <summary>
        /// Nfrom and Nto are doubles with no order enforced, and both are 0 when unset.
        /// </summary>
        public double Nfrom { get; set; }
        public double Nto { get; set; }
        public int Sqoffnorm { get; set; }
        public int Sqoffdlv { get; set; }
        public int COPTION { get; set; }
        public string OOWNCODE { get; set; }
        public string CBROKCODE { get; set; }
        public string CBROKNAME { get; set; }
        public string CEXCHCODE { get; set; }
        public string NMAXORDERBROK { get; set; }
        /// <summary>
        /// NSTARTRS, NENDRS and NBROKRATE are strings, unlike the double STARTS, ENDRS and BROKRATE
        /// in the other browse classes.
        /// </summary>
        public string NSTARTRS { get; set; }
        public string NENDRS { get; set; }
        public string NBROKRATE { get; set; }
        public string CBROKRS { get; set; }
    }
}
