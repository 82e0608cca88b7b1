/*
 * Holds one client depository row as string properties, in two naming styles.
 */
namespace Model
{
    public class modDashclDp
    {
        public string CDPCODE { get; set; }
        public string CDPID { get; set; }
        public string CPOWEROFATTORNEY { get; set; }
        public string CLDDEFAULT { get; set; }
        public string CFIRMBENIFICIARY { get; set; }
        public string CRESTRICTOUTGOING { get; set; }
        /// <summary>
        /// The mixed-case properties are separate from CDPCODE, CDPID and the others, and nothing
        /// here keeps the two sets in step.
        /// </summary>
        public string UCCCode { get; set; }
        public string DpName { get; set; }
        public string DpType { get; set; }
        public string DpCode { get; set; }
        public string DpClientId { get; set; }
        public string StatementFrequency { get; set; }
    }
}
