/*
 * Carries the settings of one scheduled job as plain properties with no logic or checks. Start and
 * end moments are split across JobStartDate, JobStartTime, JobEndDate, JobEndTime and
 * mcJobEndDateTime, all DateTime, and nothing here combines them or keeps the end after the start.
 * The jobParam byte array holds whatever bytes the caller gives alongside JobParamFileName; the
 * class neither reads nor copies them.
 */
using System;

namespace Model
{
    /// <summary>ModelIequateScheduler: the values DAL and BLL set and read on it.</summary>
    public class ModelIequateScheduler
    {
        public string PLANT_ID { get; set; }
        public string FIRMNO { get; set; }
        public string CLIENT_CODE { get; set; }
        public string DELETE_FLAG { get; set; }
        public int ITYPE { get; set; }
        public string NSEODIN { get; set; }
        public string NCDXFut { get; set; }
        public string MCX { get; set; }
        public string MCXCDS { get; set; }
        public string NSECUR { get; set; }
        public string BSEODIN { get; set; }
        public string IDOWNLOAD_PATH_NSE { get; set; }
        public string IDOWNLOAD_PATH_BSE { get; set; }
        public string IDOWNLOAD_PATH_NCDX { get; set; }
        public string IDOWNLOAD_PATH_MCX { get; set; }
        public string JobName { get; set; }
        public string url { get; set; }
        public string jobtype { get; set; }
        public DateTime JobStartTime { get; set; }
        /// <summary>
        /// JobInterval is an int with no bound set here, so zero and negative values are accepted.
        /// </summary>
        public int JobInterval { get; set; }
        public DateTime JobStartDate { get; set; }
        public DateTime mcJobEndDateTime { get; set; }
        public string JobParamFileName { get; set; }
        public byte[] jobParam { get; set; }
        /// <summary>
        /// IsRunJob is an int, not a bool, so any number can be stored.
        /// </summary>
        public int IsRunJob { get; set; }
        public string FTPLocation { get; set; }
        public string FTPUserName { get; set; }
        public string FTPPassword { get; set; }
        public string OptionName { get; set; }
        public string csmtpid { get; set; }
        public string cfromemailid { get; set; }
        public string ctoemailid { get; set; }
        public string cmobileno { get; set; }
        public string cemailsmssendon { get; set; }
        public DateTime JobEndDate { get; set; }
        public DateTime JobEndTime { get; set; }
        public int jobFor { get; set; }
        public string Status { get; set; }
        public string queryString { get; set; }
    }
}
