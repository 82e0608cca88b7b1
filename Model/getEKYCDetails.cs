/*
 * Auto-property holder for one imported record, with no logic.
 */
using System;

namespace Model
{
    /// <summary>getEKYCDetails: the values the BLL sets and reads on it.</summary>
    public class getEKYCDetails
    {
        /// <summary>
        /// NTRANSACTIONID is a double, so an identifier above 2^53 cannot be held exactly.
        /// </summary>
        public double NTRANSACTIONID { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CFIRMNUMBER { get; set; }
        public int NHOLDER { get; set; }
        public string CUSER { get; set; }
        /// <summary>
        /// When unset, DDATE reads DateTime.MinValue rather than null.
        /// </summary>
        public DateTime DDATE { get; set; }
        public string CIMPORTSTATUS { get; set; }
        public string CFILENAME { get; set; }
        public string CINFO { get; set; }
        public string UCC_CODE { get; set; }
        public string TERMINAL_ID { get; set; }
        public string PAN { get; set; }
    }
}
