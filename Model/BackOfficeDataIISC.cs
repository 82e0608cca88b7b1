/*
 * Holds one client's identity documents (passport, voter, ration card, driving licence) with place
 * and issue or expiry dates. It also has email copies, a trade-routing group, and registration and
 * authorization details; every date is a string.
 */
namespace Model
{
    public class BackOfficeDataIISC
    {
        public string cpassportno { get; set; }
        public string cplaceofIssue { get; set; }
        public string dtofissue { get; set; }
        public string dtofexp { get; set; }
        public string cvoterid { get; set; }
        public string cplaceofvoter { get; set; }
        public string dtofvoter { get; set; }
        public string crationcardno { get; set; }
        public string cplaceofrationcard { get; set; }
        public string dtofration { get; set; }
        public string cdrvlicno { get; set; }
        public string cplaceofdriving { get; set; }
        public string dtofdriving { get; set; }
        public string dtofexpdrv { get; set; }
        /// <summary>
        /// The only int; the string properties default to null.
        /// </summary>
        public int perverify { get; set; }
        public string uccclientcat { get; set; }
        public string cemailcc { get; set; }
        public string cemailbcc { get; set; }
        public string stptrade { get; set; }
        public string cstpprovider { get; set; }
        public string cfundsmangercd { get; set; }
        public string ccustodiansebi { get; set; }
        public string cclientexch { get; set; }
        public string cregno { get; set; }
        public string cregplace { get; set; }
        public string dtplaceiss { get; set; }
        public string cregauth { get; set; }
        /// <summary>
        /// The authorization type, date and status sit together, and nothing here checks the date
        /// against the status.
        /// </summary>
        public string cauthtype { get; set; }
        public string dtauth { get; set; }
        public string cauthstatus { get; set; }
    }
}
