/*
 * Holds the input parameters for a beneficiary master record, with an i prefix on each name.
 */
using System;

namespace Model
{
    /// <summary>BeneficiaryMasterParam: the values DAL and BLL set and read on it.</summary>
    public class BeneficiaryMasterParam
    {
        public string icbendpcode { get; set; }
        public string icbendpid { get; set; }
        public string icfirmnumber { get; set; }
        public string icfinancialyear { get; set; }
        public string icdescription { get; set; }
        public string icmarginaccount { get; set; }
        public string icsegment { get; set; }
        /// <summary>
        /// The product code and the three account indicators are doubles, not ints or bools.
        /// </summary>
        public double inproductcode { get; set; }
        public double innbfcapprovedscrips { get; set; }
        public string icmarginexchangecode { get; set; }
        public double inpledgeaccount { get; set; }
        public double incmaccount { get; set; }
    }
}
