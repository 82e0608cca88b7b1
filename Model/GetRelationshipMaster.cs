/*
 * Carries one relationship record between layers as settable properties with no logic. Address,
 * contact, share, salary and date values sit side by side.
 */
using System;

namespace Model
{
    /// <summary>GetRelationshipMaster: the values DAL and BLL set and read on it.</summary>
    public class GetRelationshipMaster
    {
        public string OOWNCODE { get; set; }
        public string CFIRMNUMBER { get; set; }
        public string CFINANCIALYEAR { get; set; }
        public string FIBSACCT { get; set; }
        public string CRELATIONSHIPADDRESS1 { get; set; }
        public string CRELATIONSHIPADDRESS2 { get; set; }
        public string CRELATIONSHIPADDRESS3 { get; set; }
        public string CRELATIONSHIPCITY { get; set; }
        /// <summary>
        /// NRELATIONSHIPPINCODE is held as a double, so any leading zeros in a source string are
        /// not kept.
        /// </summary>
        public double NRELATIONSHIPPINCODE { get; set; }
        public string CRELATIONSHIPCOUNTRY { get; set; }
        public string CRELATIONSHIPSTATE { get; set; }
        public string CTELEPHONE1 { get; set; }
        public string CMOBILENO { get; set; }
        public double NFSHAREPERCENT { get; set; }
        public double NSSHAREPERCENT { get; set; }
        public string CTEAMMANAGERCODE { get; set; }
        public double insalary { get; set; }
        /// <summary>
        /// icdateofjoining and icdateofresignation are non-nullable DateTime values, so an unset
        /// date reads as DateTime.MinValue, not null.
        /// </summary>
        public DateTime icdateofjoining { get; set; }
        public DateTime icdateofresignation { get; set; }
        public string Cincentivetype { get; set; }
        public int NROWNUMBER { get; set; }
        /// <summary>
        /// sameaddressid is a plain int that starts at 0, and nothing in this class copies the
        /// address fields when it is set.
        /// </summary>
        public int sameaddressid { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Extrasikey and Extrascount are independent, and Extrascount is not computed from
        /// anything in this class.
        /// </summary>
        public string Extrasikey { get; set; }
        public int Extrascount { get; set; }
        public string code { get; set; }
    }
}
