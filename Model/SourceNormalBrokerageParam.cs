/*
 * Plain auto-properties with no validation. Only inOrdersource and inmintotalbrok are numeric, and
 * every other member is text.
 */
using System;

namespace Model
{
    /// <summary>SourceNormalBrokerageParam: the values DAL and BLL set and read on it.</summary>
    public class SourceNormalBrokerageParam
    {
        public string icbrokcode { get; set; }
        public string icbrokname { get; set; }
        public string icbrokdetail { get; set; }
        /// <summary>
        /// inOrdersource and inmintotalbrok are doubles that read 0 when unset, so 0 cannot be told
        /// apart from an unassigned value.
        /// </summary>
        public double inOrdersource { get; set; }
        public string icuseraction { get; set; }
        public string icfirmnumber { get; set; }
        public string icfinancialyear { get; set; }
        public double inmintotalbrok { get; set; }
        public string icbrokdefault { get; set; }
        /// <summary>
        /// This member and the rest of the in-prefixed ones below are strings. They must be parsed
        /// before numeric use, and a null or non-numeric value fails that parse.
        /// </summary>
        public string incontractbrok { get; set; }
        public string icminbothside { get; set; }
        public string inmaxorderbrok { get; set; }
        public string infarcontractbrok { get; set; }
        public string inminimumorderpercentage { get; set; }
        public string infomaxbrok { get; set; }
        public string inTotalContractbrok { get; set; }
        public string inmaxordseclegbrok { get; set; }
        public string inlotwisesecondleg { get; set; }
        public string inOpenposmaxordbrok { get; set; }
        public string inOpenposLotwise { get; set; }
        public string icdevicename { get; set; }
    }
}
