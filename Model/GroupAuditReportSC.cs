/*
 * Holds one audit entry for a group's menu role change: old and new descriptions and approval
 * values, operators, change time, machine IP and action text.
 */
using System;

namespace Model
{
    public class GroupAuditReportSC
    {
        public string CGROUPID { get; set; }
        public string MENUROLE { get; set; }
        public string OLDMENUROLEDESC { get; set; }
        public string NEWMENUROLEDESC { get; set; }
        public string OPERATORS { get; set; }
        /// <summary>
        /// DMODDATE reads DateTime.MinValue when unset.
        /// </summary>
        public DateTime DMODDATE { get; set; }
        public string CMACHINEIP { get; set; }
        public string OLDCAPPROVED { get; set; }
        public string NEWCAPPROVED { get; set; }
        public string CACTION { get; set; }
    }
}
