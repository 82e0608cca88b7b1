/*
 * Holds a DP code, a DP id and a client name as three strings.
 */
namespace Model
{
    public class ModADMDircClient
    {
        public string CDPCODE { get; set; }
        public string CDPID { get; set; }
        public string CCLIENTNAME { get; set; }
    }
}
