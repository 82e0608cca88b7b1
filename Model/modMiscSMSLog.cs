/*
 * Log row for one SMS with plain status and message fields, with no logic. Its last six members
 * have the same names and types as in modMiscEmailLog, but the two types share no base class.
 */
using System;

namespace Model
{
    public class modMiscSMSLog
    {
        public DateTime dSmsDate { get; set; }
        public string cMobileNo { get; set; }
        public string cSmsStatus { get; set; }
        public string cMessageDesc { get; set; }
        public string cReportName { get; set; }
        public int nMessageType { get; set; }
        public string cSendByUser { get; set; }
        /// <summary>
        /// Both ints default to 0, and nothing here numbers rows.
        /// </summary>
        public int SrNo { get; set; }
        public string MobileSMSDetails { get; set; }
        public string Mobileno { get; set; }
        public string SendDate { get; set; }
        public string DocType { get; set; }
        public int SrNo1 { get; set; }
    }
}
