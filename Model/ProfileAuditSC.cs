/*
 * Records one change to a profile. Each setting appears as an OLD and NEW pair, followed by the
 * modification date, user name and machine IP.
 */
using System;

namespace Model
{
    public class ProfileAuditSC
    {
        public string CPROFILEID { get; set; }
        public string OLDCFAILLOGATTEMPT { get; set; }
        public string NEWCFAILLOGATTEMPT { get; set; }
        public string OLDCPWDLIFETIME { get; set; }
        public string NEWCPWDLIFETIME { get; set; }
        public string OLDCPWDREUSETIME { get; set; }
        public string NEWCPWDREUSETIME { get; set; }
        public string OLDCPWDREUSEMAX { get; set; }
        public string NEWCPWDREUSEMAX { get; set; }
        public string OLDCPWDLOCKTIME { get; set; }
        public string NEWCPWDLOCKTIME { get; set; }
        public string OLDCPWDGRACETIME { get; set; }
        public string NEWCPWDGRACETIME { get; set; }
        public string OLDCAPPROVED { get; set; }
        public string NEWCAPPROVED { get; set; }
        /// <summary>
        /// The minimum-length pair is int while every other pair is string. A missing value
        /// therefore shows as 0 here but as null elsewhere.
        /// </summary>
        public int OLDNMINPSWLENGTH { get; set; }
        public int NEWNMINPSWLENGTH { get; set; }
        public string OLDCCONCURRENTSESSION { get; set; }
        public string NEWCCONCURRENTSESSION { get; set; }
        /// <summary>
        /// DMODDATE is DateTime.MinValue when not set.
        /// </summary>
        public DateTime DMODDATE { get; set; }
        public string CUSERNAME { get; set; }
        public string CMACHINEIP { get; set; }
    }
}
