/*
 * Plain data holder with no logic; SETTLEMENT and all the quantity values are doubles, and
 * TRANSACTIONDATE reads as DateTime.MinValue if never set.
 */
using System;

namespace Model
{
    public class ExchCombObligation
    {
        public string TABLENAME { get; set; }
        public string EXCHOPERATION { get; set; }
        public string SEGMENTPERMITTED { get; set; }
        public string EXCHCODE { get; set; }
        public string BOOKTYPE { get; set; }
        public double SETTLEMENT { get; set; }
        public DateTime TRANSACTIONDATE { get; set; }
        public string CLIENTCODE { get; set; }
        public string CLIENTNAME { get; set; }
        public string SCRIPCODE { get; set; }
        public string SCRIPNAME { get; set; }
        /// <summary>
        /// ASSIGNEDQTY and EX_ASSIGNEDQTY are separate properties of the same type; nothing here
        /// keeps them equal or derives one from the other.
        /// </summary>
        public double ASSIGNEDQTY { get; set; }
        public double EX_ASSIGNEDQTY { get; set; }
        public double ERRORRECORD { get; set; }
        public double EXOBLIGATION { get; set; }
        public double ERROR { get; set; }
    }
}
