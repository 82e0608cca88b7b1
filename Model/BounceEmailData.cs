/*
 * Holds seven strings and two DateTime values for one record, with no behaviour of its own.
 */
using System;

namespace Model
{
    /// <summary>BounceEmailData: the values the BLL sets and reads on it.</summary>
    public class BounceEmailData
    {
        public string Transectionid { get; set; }
        public string Bouncereason { get; set; }
        public string Failedto { get; set; }
        public string Mailsubject { get; set; }
        public string Jobtype { get; set; }
        public string Jobname { get; set; }
        /// <summary>
        /// Emaildate and Tradedate are non-nullable and read as DateTime.MinValue when never
        /// assigned.
        /// </summary>
        public DateTime Emaildate { get; set; }
        public string Recipient { get; set; }
        public DateTime Tradedate { get; set; }
    }
}
