/*
 * Collects many string inputs plus a few numeric ones as plain auto-properties that a caller fills
 * before passing the object on. No member validates or derives any other.
 */
using System;

namespace Model
{
    /// <summary>SetupAccountsParam: the values DAL and BLL set and read on it.</summary>
    public class SetupAccountsParam
    {
        public string icinternalclientcode { get; set; }
        public string icmainclientcode { get; set; }
        public string icaccountname { get; set; }
        public string icfirmnumber { get; set; }
        public string icfinancialyear { get; set; }
        public string icchequeprintname { get; set; }
        public string icaccounttype { get; set; }
        public string icaccountgroupcode { get; set; }
        public string icbranchcode { get; set; }
        public string icrestrictbranchaccess { get; set; }
        public string icaccountprefix { get; set; }
        public string icaddressline1 { get; set; }
        public string icaddressline2 { get; set; }
        public string icaddressline3 { get; set; }
        public string iccity { get; set; }
        /// <summary>
        /// A double, so a value stored here cannot keep leading zeros, and it reads 0 when unset.
        /// </summary>
        public double inpincode { get; set; }
        public string icstate { get; set; }
        public string iccountry { get; set; }
        public string icisdstdnumber { get; set; }
        public string ictelephone1 { get; set; }
        public string ictelephone2 { get; set; }
        public string ictelephone3 { get; set; }
        public string icfax { get; set; }
        public string icmobile { get; set; }
        public string icpager { get; set; }
        public string icemailaddress { get; set; }
        public string icpangir { get; set; }
        public string icreferredby { get; set; }
        public string icbankcode { get; set; }
        public string icbankname { get; set; }
        public string icaccountnumber { get; set; }
        public string icbankaccounttype { get; set; }
        public string icbankbranchcode { get; set; }
        public string iccmsbank { get; set; }
        public string icmicrbankcode { get; set; }
        public string icbankdetails { get; set; }
        public string icoperationtype { get; set; }
        public string icoraefincode { get; set; }
        public string icfirmbankaccounttype { get; set; }
        public string icgstnumber { get; set; }
        /// <summary>
        /// inaccounttype (int) and icaccounttype (string) are independent. Setting one does not set
        /// the other, so callers that read both must keep them in step.
        /// </summary>
        public int inaccounttype { get; set; }
        public string icsourcebankcode { get; set; }
        /// <summary>
        /// icclientcode and icclientname are separate from icinternalclientcode, icmainclientcode
        /// and icaccountname, and nothing here copies values among them.
        /// </summary>
        public string icclientcode { get; set; }
        public string icclientname { get; set; }
    }
}
