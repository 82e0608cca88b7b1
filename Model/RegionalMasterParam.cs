/*
 * Carries a region's code, iczocode, firm number, financial year, name, three address lines and a
 * user action as string inputs.
 */
using System;

namespace Model
{
    /// <summary>RegionalMasterParam: the values DAL and BLL set and read on it.</summary>
    public class RegionalMasterParam
    {
        public string icregioncode { get; set; }
        public string iczocode { get; set; }
        public string icfirmnumber { get; set; }
        /// <summary>
        /// infinancialyear is a string despite its in prefix.
        /// </summary>
        public string infinancialyear { get; set; }
        public string icregionname { get; set; }
        public string icregionaddress1 { get; set; }
        public string icregionaddress2 { get; set; }
        public string icregionaddress3 { get; set; }
        public string icuseraction { get; set; }
    }
}
