/*
 * Holds one row of dates, codes and amounts as plain auto-properties with no logic or checks.
 */
using System;

namespace Model
{
    public class ReversalStatusSC
    {
        public DateTime DREVERSALDATE { get; set; }
        public string CBANKCODE { get; set; }
        public string CREVERSALCHEQUENUMBER { get; set; }
        /// <summary>
        /// The amounts and NAUTOVOUCHERFLAG are double, so what the flag means rests on the numeric
        /// value callers assign; unset dates read as DateTime.MinValue.
        /// </summary>
        public double NREVERSALAMOUNT { get; set; }
        public string CREVERSALVOUCHER { get; set; }
        public string CREVERSALACCOUNT { get; set; }
        public string CRECCHEQUENUMBER { get; set; }
        public double NRECEIPTAMOUNT { get; set; }
        public DateTime DRECEIPTDATE { get; set; }
        public string CACCOUNTCODE { get; set; }
        public string CRECEIPTVOUCHER { get; set; }
        public double NAUTOVOUCHERFLAG { get; set; }
    }
}
