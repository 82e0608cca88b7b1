/*
 * Holds one profile's settings as plain properties: failed-login attempts, password lifetime,
 * reuse, lock and grace values, minimum length, concurrent session, approval and creator.
 */
using System;

namespace Model
{
    /// <summary>ProfileMasterSC: the values DAL and BLL set and read on it.</summary>
    public class ProfileMasterSC
    {
        public string CAPPROVED { get; set; }
        public string CPROFILEID { get; set; }
        public string CFAILLOGATTEMPT { get; set; }
        public string CPWDLIFETIME { get; set; }
        public string CPWDREUSETIME { get; set; }
        public string CPWDREUSEMAX { get; set; }
        public string CPWDLOCKTIME { get; set; }
        public string CPWDGRACETIME { get; set; }
        /// <summary>
        /// NMINPSWLENGTH is the only int; the rest are strings and are not checked here.
        /// </summary>
        public int NMINPSWLENGTH { get; set; }
        public string CCONCURRENTSESSION { get; set; }
        public string CCREATEDBY { get; set; }
    }
}
