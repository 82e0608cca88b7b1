/*
 * Carries a prospect client's code, firm number, financial year, name, three address lines, email,
 * city, pin code, country, state and phone numbers as input values.
 */
using System;

namespace Model
{
    /// <summary>ProspClientMastParam: the values DAL and BLL set and read on it.</summary>
    public class ProspClientMastParam
    {
        public string icprospclientcode { get; set; }
        public string icfirmnumber { get; set; }
        public string icfinancialyear { get; set; }
        public string icprospclientname { get; set; }
        public string icprospclientaddress1 { get; set; }
        public string icprospclientaddress2 { get; set; }
        public string icprospclientaddress3 { get; set; }
        public string icprospclientemailid { get; set; }
        public string icprospclientcity { get; set; }
        /// <summary>
        /// inprospclientpincode is a long, so a value such as 012345 is stored as 12345, and an
        /// unset value reads as 0.
        /// </summary>
        public long inprospclientpincode { get; set; }
        public string icprospclientcountry { get; set; }
        public string icprospclientstate { get; set; }
        public string ictelephone1 { get; set; }
        public string icmobileno { get; set; }
    }
}
