/*
 * Holds one code record with company, turn and client codes, then a set of Cmpg, Tmpg and Rmpg
 * string triplets for several attributes, and audit fields. Apart from the int Compcode, every
 * member is a string, CreatedOn included.
 */
namespace Model
{
    public class BrokTurnCodeMasterSC
    {
        public string Sr_No { get; set; }
        public int Compcode { get; set; }
        public string CompName { get; set; }
        public string TurnCode { get; set; }
        public string UcCode { get; set; }
        public string EffDate { get; set; }
        public string CmpgCode { get; set; }
        public string TmpgCode { get; set; }
        public string RmpgCode { get; set; }
        /// <summary>
        /// Each attribute appears once per Cmpg, Tmpg and Rmpg prefix; the three are independent
        /// strings.
        /// </summary>
        public string CmpgUltimateClient { get; set; }
        public string TmpgUltimateClient { get; set; }
        public string RmpgUltimateClient { get; set; }
        public string CmpgInternalAc { get; set; }
        public string TmpgInternalAc { get; set; }
        public string RmpgInternalAc { get; set; }
        public string CmpgRelatedParty { get; set; }
        public string TmpgRelatedParty { get; set; }
        public string RmpgRelatedParty { get; set; }
        public string CmpgSourceOfBussiness { get; set; }
        public string TmpgSourceOfBussiness { get; set; }
        public string RmpgSourceOfBussiness { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// CreatedOn is text, not a DateTime, so it must be parsed before comparing or sorting by
        /// date.
        /// </summary>
        public string CreatedOn { get; set; }
        public string IPAddress { get; set; }
        public string TurnbrokCode { get; set; }
        public string TurnbrokName { get; set; }
    }
}
