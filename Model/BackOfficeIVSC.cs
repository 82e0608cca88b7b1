/*
 * Holds one nominee or related-party record: name, relation, PAN, birth date, address, phones,
 * state, gender, occupation and marital fields. It also carries int flags for minor status,
 * political exposure and several brokerage options, and string settings for SPAN interest and
 * benefit.
 */
namespace Model
{
    public class BackOfficeIVSC
    {
        public string CNAMEOFNOMINEE { get; set; }
        public string CRELATION { get; set; }
        public string CPANNO { get; set; }
        public string DDATEOFBIRTH { get; set; }
        public string CPREFIX { get; set; }
        public string CADD1 { get; set; }
        public string CADD2 { get; set; }
        public string CADD3 { get; set; }
        public string CCITY { get; set; }
        /// <summary>
        /// An int, so a pin code loses any leading zeros and a non-numeric code cannot be stored.
        /// The phone and mobile fields stay strings.
        /// </summary>
        public int NPINCODE { get; set; }
        public string CCOUNTRY { get; set; }
        public string CTELE1 { get; set; }
        public string CTELE2 { get; set; }
        public string CTELE3 { get; set; }
        public string CFAXNO { get; set; }
        public string CMOBILE { get; set; }
        public string CPAGER { get; set; }
        public string CSTATE { get; set; }
        /// <summary>
        /// Int flags are 0 when unset, and nothing here limits them to 0 or 1.
        /// </summary>
        public int NMINORFLAG { get; set; }
        public string CSTATEOFORIGIN { get; set; }
        public string CGENDER { get; set; }
        public string COCCUPATION { get; set; }
        public string CPOSITIONHELD { get; set; }
        public string CUNIQUEID { get; set; }
        public string CMARIATALSTATUS { get; set; }
        public int NPOLITICALLYEXPOSED { get; set; }
        public int NPOLITICALREL { get; set; }
        public int NORDERBROKERAGE { get; set; }
        public int NCONSOLIDATE { get; set; }
        public int NPASSONLOTWISE { get; set; }
        public string CCORPORATECINFLAG { get; set; }
        public string CCINNUMBER { get; set; }
        public string CMCXCASHPARTICIPANT { get; set; }
        public string CMCXFOPARTICIPANT { get; set; }
        public string CRELATIONSHIPNAME { get; set; }
        /// <summary>
        /// These SPAN settings are strings even though two look like amounts or percentages, so
        /// arithmetic on them needs parsing.
        /// </summary>
        public string NSPANINTEREST { get; set; }
        public string CSPANSTKBEN { get; set; }
        public string NNIFTYSPANBENPERCENT { get; set; }
    }
}
