using System.Collections.Generic;

namespace Model
{
    /// <summary>GrossRefundBrokerage: one sub-broker's rows of the gross refund print, as DosGrossRefund groups them.</summary>
    public class GrossRefundBrokerage
    {
        public string cSubBrokCode { get; set; }
        public string cSubBrokName { get; set; }
        public List<getClientBrokerage> lstGrossRefundDetails { get; set; }
    }
}
