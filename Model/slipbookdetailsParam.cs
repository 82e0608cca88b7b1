/*
 * Bundles the values for one slip book as auto-properties: text codes as strings and every count
 * or number as a 64-bit long.
 */
using System;

namespace Model
{
    /// <summary>slipbookdetailsParam: the values DAL and BLL set and read on it.</summary>
    public class slipbookdetailsParam
    {
        public string icexchcode { get; set; }
        public string icbooktype { get; set; }
        public string icfirmnumber { get; set; }
        public string icslipbook { get; set; }
        /// <summary>
        /// A long runs up to 9,223,372,036,854,775,807, and each of these numbers is 0 until set.
        /// </summary>
        public long inbooknumber { get; set; }
        public long instartslipnumber { get; set; }
        public long inendslipnumber { get; set; }
        public long inentriesallowed { get; set; }
        public long inused { get; set; }
        public long intotalpages { get; set; }
        public string icuact { get; set; }
        public string icprefix { get; set; }
    }
}
