/*
 * A team leader master record with the same shape as FullIntroducerMaster minus CMOBILE and
 * CEMAILADD. The two are separate classes, so a change to one is not carried over to the other.
 */
using System;

namespace Model
{
    /// <summary>FullTeamLederMaster: the values DAL and BLL set and read on it.</summary>
    public class FullTeamLederMaster
    {
        public string CCODE { get; set; }
        public string CNAME { get; set; }
        public string CFIRMNUMBER { get; set; }
        public string CFINANCIALYEAR { get; set; }
        public string CADDRESS1 { get; set; }
        public string CADDRESS2 { get; set; }
        public string CADDRESS3 { get; set; }
        public string CCITY { get; set; }
        /// <summary>
        /// NPINCODE is an int: leading zeros are lost and an unset value reads 0.
        /// </summary>
        public int NPINCODE { get; set; }
        public string CSTATE { get; set; }
        public string CCOUNTRY { get; set; }
        public int NROWNUMBER { get; set; }
    }
}
