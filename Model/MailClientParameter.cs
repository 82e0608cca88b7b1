/*
 * Gathers the settings of one mail job: firm, year, frequency and interval, start and end dates,
 * and a time held both as a DateTime and as a string. It also holds the sender, report date and
 * period, mail subject and body, job type, and file and link values.
 */
using System;

namespace Model
{
    /// <summary>MailClientParameter: the values the BLL sets and reads on it.</summary>
    public class MailClientParameter
    {
        public int FinancialYear { get; set; }
        public string FirmName { get; set; }
        public string Frequency { get; set; }
        public int Interval { get; set; }
        public DateTime JobEndDate { get; set; }
        public string JobName { get; set; }
        public DateTime JobStartDate { get; set; }
        public DateTime JobTime { get; set; }
        public string JobStartTime { get; set; }
        public string SenderAddress { get; set; }
        public DateTime TransReportDate { get; set; }
        public string TransReportPeriod { get; set; }
        public string MailBody { get; set; }
        public string MailSubject { get; set; }
        /// <summary>
        /// When unset, this holds the JobType value numbered zero.
        /// </summary>
        public JobType jobType { get; set; }
        public bool IsSingle { get; set; }
        public string FilePath { get; set; }
        public string MailURL { get; set; }
        public string UserAction { get; set; }
        public string TempUrl { get; set; }
    }
}
