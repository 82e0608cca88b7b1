/*
 * Plain auto-properties with no validation. All members are text except inordersource.
 */
using System;

namespace Model
{
    /// <summary>SourceDeliveryBrokerageParam: the values DAL and BLL set and read on it.</summary>
    public class SourceDeliveryBrokerageParam
    {
        public string icbrokcode { get; set; }
        public string icbrokname { get; set; }
        public string icbrokdetail { get; set; }
        public string icuseraction { get; set; }
        public string icfirmnumber { get; set; }
        public string icfinancialyear { get; set; }
        /// <summary>
        /// A double that reads 0 when unset. incontractbrok and inMaxOrderbrok are strings despite
        /// their prefix and need parsing before arithmetic.
        /// </summary>
        public double inordersource { get; set; }
        public string icbrokdefault { get; set; }
        public string incontractbrok { get; set; }
        public string inMaxOrderbrok { get; set; }
        public string icdevice { get; set; }
    }
}
