/*
 * Log row for one mailed report with recipient fields, numbering and mobile details, with no
 * logic. SendDate is a string while the other dates are DateTime.
 */
using System;

namespace Model
{
    public class modMiscEmailLog
    {
        public DateTime dMailerDate { get; set; }
        public string cClientCode { get; set; }
        public string cReportCode { get; set; }
        public string cReportName { get; set; }
        public string cSender { get; set; }
        public DateTime dTransactionDate { get; set; }
        public string cFileName { get; set; }
        public string cCategory { get; set; }
        public string cEmail { get; set; }
        public string cEmailCc { get; set; }
        public string cEmailBcc { get; set; }
        /// <summary>
        /// SrNo and SrNo1 are separate ints and nothing here assigns or links them.
        /// </summary>
        public int SrNo { get; set; }
        public string MobileSMSDetails { get; set; }
        public string Mobileno { get; set; }
        public string SendDate { get; set; }
        public string DocType { get; set; }
        public int SrNo1 { get; set; }
    }
}
