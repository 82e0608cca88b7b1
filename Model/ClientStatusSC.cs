/*
 * Holds, for one CEXCH value, four numbered slots of the same nine string fields as plain
 * auto-properties. Each slot is a CSUBCD code followed by JOB, DEL, FUT and OPT rate and type
 * pairs.
 */
namespace Model
{
    public class ClientStatusSC
    {
        public string CEXCH { get; set; }
        public string CSUBCD1 { get; set; }
        /// <summary>
        /// Rates are stored as strings, so they read null rather than 0 when unset, and a caller
        /// must parse them before doing any arithmetic.
        /// </summary>
        public string NJOBRATE1 { get; set; }
        public string CJOBTYPE1 { get; set; }
        public string NDELRATE1 { get; set; }
        public string CDELTYPE1 { get; set; }
        public string NFUTRATE1 { get; set; }
        public string CFUTTYPE1 { get; set; }
        public string NOPTRATE1 { get; set; }
        public string COPTTYPE1 { get; set; }
        /// <summary>
        /// Slots 2, 3 and 4 repeat slot 1's layout field for field. There is no collection, so code
        /// that walks the slots must name each numeric suffix explicitly.
        /// </summary>
        public string CSUBCD2 { get; set; }
        public string NJOBRATE2 { get; set; }
        public string CJOBTYPE2 { get; set; }
        public string NDELRATE2 { get; set; }
        public string CDELTYPE2 { get; set; }
        public string NFUTRATE2 { get; set; }
        public string CFUTTYPE2 { get; set; }
        public string NOPTRATE2 { get; set; }
        public string COPTTYPE2 { get; set; }
        public string CSUBCD3 { get; set; }
        public string NJOBRATE3 { get; set; }
        public string CJOBTYPE3 { get; set; }
        public string NDELRATE3 { get; set; }
        public string CDELTYPE3 { get; set; }
        public string NFUTRATE3 { get; set; }
        public string CFUTTYPE3 { get; set; }
        public string NOPTRATE3 { get; set; }
        public string COPTTYPE3 { get; set; }
        public string CSUBCD4 { get; set; }
        public string NJOBRATE4 { get; set; }
        public string CJOBTYPE4 { get; set; }
        public string NDELRATE4 { get; set; }
        public string CDELTYPE4 { get; set; }
        public string NFUTRATE4 { get; set; }
        public string CFUTTYPE4 { get; set; }
        public string NOPTRATE4 { get; set; }
        public string COPTTYPE4 { get; set; }
    }
}
