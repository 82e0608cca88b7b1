/*
 * Holds one logon session row: user, session, host, machine, last program activity, logon and
 * logoff moments and elapsed minutes, all kept as strings.
 */
using System;
namespace Model
{
    public class AuditUserLogonSC
    {
        public string CUSERNAME { get; set; }
        public string CUSERCODE { get; set; }
        public string NSESSIONID { get; set; }
        public string CHOST { get; set; }
        public string CMACHINEIP { get; set; }
        public string CLASTPROGRAM { get; set; }
        public string CLASTACTION { get; set; }
        public string CLASTMODULE { get; set; }
        public string DLOGONDAY { get; set; }
        public string CLOGONTIME { get; set; }
        public string DLOGOFFDAY { get; set; }
        public string CLOGOFFTIME { get; set; }
        public string NELAPSEDMINUTES { get; set; }
        /// <summary>
        /// These four are separate from the upper-case columns. Datetime is the only typed date and
        /// holds DateTime.MinValue when unset.
        /// </summary>
        public string Username { get; set; }
        public DateTime Datetime { get; set; }
        public string Activity { get; set; }
        public string Ip { get; set; }
    }
}
