/*
 * Holds twelve text values as public auto-properties with no checks, so each starts as null and
 * takes any string.
 */
using System;

namespace Model
{
    /// <summary>BuyInReversalparam: the values DAL and BLL set and read on it.</summary>
    public class BuyInReversalparam
    {
        public string tcBuyincode { get; set; }
        public string tnDratleastavg { get; set; }
        public string tnMarkuppercentage { get; set; }
        /// <summary>
        /// The two dates and the three time values below are plain strings; nothing here parses
        /// them, so their format rests on whoever sets them.
        /// </summary>
        public string tdTransactiondate { get; set; }
        public string tdReversaldate { get; set; }
        public string tcTerminalnumber { get; set; }
        public string tnReversalTime { get; set; }
        public string tcStartTime { get; set; }
        public string tcEndTime { get; set; }
        public string tcNSETerminalnumber { get; set; }
        public string tnInterexchangebuy { get; set; }
        public string tcBuyBooktypecode { get; set; }
    }
}
