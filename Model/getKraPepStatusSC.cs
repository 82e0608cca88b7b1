/*
 * Holds two pairs of PepStatus code and description strings for a lookup.
 */
namespace Model
{
    public class getKraPepStatusSC
    {
        public string Cpepstatuscode { get; set; }
        public string Cpepstatusdesc { get; set; }
        public string PepStatusCode { get; set; }
        public string PepStatus { get; set; }
    }
}
