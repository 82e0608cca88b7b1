/*
 * Holds one call record for a client. The class has two naming styles of properties that coexist,
 * and nothing converts between them.
 */
using System;

namespace Model
{
    public class modDashIvr
    {
        public string ClientCode { get; set; }
        public string ClientName { get; set; }
        public string Cbackoffice { get; set; }
        /// <summary>
        /// The DateTime properties default to DateTime.MinValue, while the time-of-day values are
        /// kept as strings.
        /// </summary>
        public DateTime callreceivedon { get; set; }
        public DateTime reportdate { get; set; }
        public string optionselected { get; set; }
        public string telephoneno { get; set; }
        public string starttime { get; set; }
        public string endtime { get; set; }
        public string status { get; set; }
        public DateTime CallDate { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// StartTime is a different property from starttime because C# names are case-sensitive;
        /// setting one leaves the other unchanged.
        /// </summary>
        public string StartTime { get; set; }
        public string CallingNumber { get; set; }
        public string ClientId { get; set; }
        public string SourceName { get; set; }
        public string TypeName { get; set; }
        public string MobileNo { get; set; }
        public string ReqDateTime { get; set; }
        public string StatusName { get; set; }
        public string InputBy { get; set; }
        public string Parameter { get; set; }
        /// <summary>
        /// Count is an int and starts at zero.
        /// </summary>
        public int Count { get; set; }
    }
}
