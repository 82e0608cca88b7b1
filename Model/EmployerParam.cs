/*
 * Carries employer values as plain settable properties; almost all are strings, including
 * insalary, instatus and icfinancialyear, so no number or status is checked or parsed here, and
 * only the two dates and the pincode are typed.
 */
using System;

namespace Model
{
    /// <summary>EmployerParam: the values DAL and BLL set and read on it.</summary>
    public class EmployerParam
    {
        public string tcoptname { get; set; }
        public string icemployercode { get; set; }
        public string icemployername { get; set; }
        public string icemployeraddress1 { get; set; }
        public string icemployeraddress2 { get; set; }
        public string icemployeraddress3 { get; set; }
        public string icmobileno { get; set; }
        public string insalary { get; set; }
        public string icemailadd { get; set; }
        public string icemailaddcc { get; set; }
        public string icemailaddbcc { get; set; }
        public string instatus { get; set; }
        /// <summary>
        /// These dates are non-nullable, so an employee with no resignation date still carries
        /// DateTime.MinValue in icdateofresignation rather than null.
        /// </summary>
        public DateTime icdateofjoining { get; set; }
        public DateTime icdateofresignation { get; set; }
        public string CREMARK { get; set; }
        public string icfirmnumber { get; set; }
        public string icfinancialyear { get; set; }
        public string icemployercity { get; set; }
        /// <summary>
        /// inemployerpincode is a long, while EmployerMasterSC stores NEMPLOYERPINCODE as a double.
        /// </summary>
        public long inemployerpincode { get; set; }
        public string icemployercountry { get; set; }
        public string icemployerstate { get; set; }
        public string ictelephone1 { get; set; }
        public string CPANNUMBER { get; set; }
        public string CTRADEAPPROVAL { get; set; }
    }
}
