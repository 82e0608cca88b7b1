/*
 * Holds residence status and lookup codes with their descriptions as strings, plus an optional
 * serial number.
 */
namespace Model
{
    public class getResidenceStatusSC
    {
        public string Cresdstatuscode { get; set; }
        public string Cresdstatusdesc { get; set; }
        public string ResidenceStatusCode { get; set; }
        public string ResidenceStatus { get; set; }
        /// <summary>
        /// SNO is nullable, so null marks it as unset, distinct from a real 0.
        /// </summary>
        public int? SNO { get; set; }
        public string cLookupCode { get; set; }
        public string cLookupDesc { get; set; }
    }
}
