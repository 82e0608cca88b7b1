/*
 * Holds one row of DPID, DPCode, pledgee name, product, funding and margin values, a closure date
 * and a row number.
 */
using System;

namespace Model
{
    /// <summary>SCGetPledgeeMaster: the values DAL and BLL set and read on it.</summary>
    public class SCGetPledgeeMaster
    {
        public string DPID { get; set; }
        public string DPCode { get; set; }
        public string icuact { get; set; }
        public string PledgeeName { get; set; }
        public int nproductcode { get; set; }
        public double nfundingallowed { get; set; }
        /// <summary>
        /// dclosuredate is a non-nullable DateTime, so an unset value reads as DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime dclosuredate { get; set; }
        public int nexchangemargin { get; set; }
        public int nFundedstock { get; set; }
        public string iCCMCCCODE { get; set; }
        /// <summary>
        /// nexchangemargin, nFundedstock and nCuspaacc are ints, so a fresh instance holds 0 in
        /// each.
        /// </summary>
        public int nCuspaacc { get; set; }
        public int NROWNUMBER { get; set; }
    }
}
