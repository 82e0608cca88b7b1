/*
 * Holds employer details as plain auto-properties with no logic; the types differ from the
 * matching-looking values in EmployerParam, so mapping between the two classes needs conversions.
 */
using System;

namespace Model
{
    public class EmployerMasterSC
    {
        public string CEMPLOYERCODE { get; set; }
        public string CEMPLOYERNAME { get; set; }
        public string CEMPLOYERADDRESS1 { get; set; }
        public string CEMPLOYERADDRESS2 { get; set; }
        public string CEMPLOYERADDRESS3 { get; set; }
        public string CEMPLOYERCITY { get; set; }
        /// <summary>
        /// NEMPLOYERPINCODE is a double here, but EmployerParam holds inemployerpincode as a long,
        /// so copying it across needs an explicit cast.
        /// </summary>
        public double NEMPLOYERPINCODE { get; set; }
        public string CEMPLOYERSTATE { get; set; }
        public string CEMPLOYERCOUNTRY { get; set; }
        public string CMOBILENO { get; set; }
        public string CTELEPHONE1 { get; set; }
        public string CEMAILADD { get; set; }
        public string CPANNUMBER { get; set; }
        public string CTRADEAPPROVAL { get; set; }
        public string CEMAILADDCC { get; set; }
        /// <summary>
        /// NSALARY is a string while NOLDSALARY is a double, so comparing or subtracting them first
        /// needs a parse.
        /// </summary>
        public string NSALARY { get; set; }
        public double NOLDSALARY { get; set; }
        public int NSTATUS { get; set; }
        /// <summary>
        /// Both dates are nullable and may stay null, unlike EmployerParam, where the joining and
        /// resignation dates are non-nullable and default to DateTime.MinValue.
        /// </summary>
        public DateTime? DDATEOFJOINING { get; set; }
        public DateTime? DDATEOFRESIGNATION { get; set; }
        public string CREMARK { get; set; }
    }
}
