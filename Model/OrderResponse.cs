/*
 * Groups several lists into one object. Each list property starts as null, so a reader must
 * null-check it before enumerating or counting.
 */
using System.Collections.Generic;

namespace Model
{
    public class OrderResponse
    {
        /// <summary>
        /// Named by position rather than by content, unlike the lists below.
        /// </summary>
        public List<ClientSpecificTemplateMasterSC> Table0 { get; set; }
        public List<NomineeauthmodeSC> Table1 { get; set; }
        public List<OtherDetailsSC> OtherDetails { get; set; }
        public List<OtherIncomeDetailsSC> OtherIncomeDetails { get; set; }
        public List<BrokCarryCodeMasterSC> BrokCarryCodeMaster { get; set; }
        public List<BrokTurnCodeMasterSC> BrokTurnCodeMaster { get; set; }
        public List<BrokExtraCodeMasterSC> BrokExtraCodeMaster { get; set; }
    }
}
