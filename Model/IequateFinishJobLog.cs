/*
 * Describes one finished job: its name, email and mobile strings, remarks, status, exchange, file
 * name and start values.
 */
using System;

namespace Model
{
    /// <summary>IequateFinishJobLog: the values DAL and BLL set and read on it.</summary>
    public class IequateFinishJobLog
    {
        public string JobName { get; set; }
        public string cfromemailid { get; set; }
        public string ctoemailid { get; set; }
        public string cmobileno { get; set; }
        public string OptionNamenew { get; set; }
        public string cemailsmssendon { get; set; }
        public string JobRemarks { get; set; }
        public string Status { get; set; }
        public string Exchange { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// StartDate is a DateTime and StartTime is a separate string, so the two are never
        /// combined and either can be set without the other.
        /// </summary>
        public DateTime StartDate { get; set; }
        public string StartTime { get; set; }
        public string jobFor { get; set; }
    }
}
