/*
 * Holds a flat set of string settings with no behaviour of its own. Every member is a public
 * auto-property, so callers fill it field by field and read it back in any order. No property is
 * initialised, so each stays null until assigned. Nothing here checks or converts a value, so any
 * format rules belong to the code that sets or reads it.
 */
using System;

namespace Model
{
    /// <summary>ClientContractSTPParam: the values DAL and BLL set and read on it.</summary>
    public class ClientContractSTPParam
    {
        public string icowncode { get; set; }
        public string icfirmnumber { get; set; }
        public string icfibsacct { get; set; }
        public string ictermcode { get; set; }
        public string ictradeownac { get; set; }
        public string icinstclient { get; set; }
        public string icfiiclient { get; set; }
        public string icwarehouseclient { get; set; }
        public string icservicetax { get; set; }
        public string icturnovertax { get; set; }
        public string icstampcharges { get; set; }
        public string icothercharges { get; set; }
        /// <summary>
        /// iclien1 to iclien5 are five separate string properties rather than a collection, so code
        /// that handles all of them has to name each one.
        /// </summary>
        public string iclien1 { get; set; }
        public string iclien2 { get; set; }
        public string iclien3 { get; set; }
        public string iclien4 { get; set; }
        public string iclien5 { get; set; }
        public string icprintcontract { get; set; }
        public string icprintbill { get; set; }
        public string icbsecustodian { get; set; }
        public string icnsecustodian { get; set; }
        public string icbsefocustodian { get; set; }
        public string icnsefocustodian { get; set; }
        public string icsttaxes { get; set; }
        public string icinstpagebreak { get; set; }
        public string icbankcode { get; set; }
        public string ictaxincl { get; set; }
        public string icsebregino { get; set; }
        public string icstpprovider { get; set; }
        public string icexchcode { get; set; }
        public string icfundmgrcode { get; set; }
        public string iccustodiansebi { get; set; }
        public string iccontractdel { get; set; }
        public string icmcxcashcustodian { get; set; }
        public string icmcxfocustodian { get; set; }
        public string iccontractgrid { get; set; }
    }
}
