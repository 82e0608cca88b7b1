/*
 * Holds one job change as plain public properties: who made it, from which machine, when, and an
 * old and a new value for each job setting. There is no logic or check, and nothing keeps an old
 * value in step with its new one.
 */
using System;

namespace Model
{
    public class AuditUsUkjobdetails
    {
        public string financialyear { get; set; }
        public string jobname { get; set; }
        public string jobtype { get; set; }
        public string machineip { get; set; }
        /// <summary>
        /// The change moment is stored as text, unlike the start and issue dates below, so any
        /// parsing or ordering is up to the caller.
        /// </summary>
        public string moddate { get; set; }
        public string oldfilepath { get; set; }
        public string newfilepath { get; set; }
        public string oldfrequency { get; set; }
        public string newfrequency { get; set; }
        public string oldinterval { get; set; }
        public string newinterval { get; set; }
        public string oldjobendtime { get; set; }
        public string newjobendtime { get; set; }
        /// <summary>
        /// Unset DateTime properties hold DateTime.MinValue, so an untouched old/new pair reads as
        /// equal rather than as missing.
        /// </summary>
        public DateTime oldjobstartdate { get; set; }
        public DateTime newjobstartdate { get; set; }
        public string oldjobstarttime { get; set; }
        public string newjobstarttime { get; set; }
        public string oldmailbody { get; set; }
        public string newmailbody { get; set; }
        public string oldmailsubject { get; set; }
        public string newmailsubject { get; set; }
        public string oldsenderemail { get; set; }
        public string newsenderemail { get; set; }
        public bool oldsingleemail { get; set; }
        public bool newsingleemail { get; set; }
        public string oldstatementfrequency { get; set; }
        public string newstatementfrequency { get; set; }
        public DateTime oldstatementissuedate { get; set; }
        public DateTime newstatementissuedate { get; set; }
        public string username { get; set; }
    }
}
