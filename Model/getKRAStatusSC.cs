/*
 * Holds KRA status lookup values as three pairs of strings, one code and one description each.
 */
namespace Model
{
    public class getKRAStatusSC
    {
        public string vKYC { get; set; }
        public string vStatus { get; set; }
        public string cKRAstatuscode { get; set; }
        public string cKRAstatusdesc { get; set; }
        public string ckrastatusmodifiedcode { get; set; }
        public string ckrastatusmodifieddesc { get; set; }
    }
}
