/*
 * Carries one interest-related record as plain auto-properties with no behaviour. It combines an
 * upper-case group typed double with a lower-case ledger group typed decimal, so callers mixing
 * values from both groups must convert explicitly; C# does not convert implicitly between double
 * and decimal.
 */
using System;

namespace Model
{
    public class Interest
    {
        public string CCLIENTCODE { get; set; }
        public DateTime DTRANDATE { get; set; }
        public double NLEDBALANCE { get; set; }
        public double NNOOFDAYS { get; set; }
        public double NDEBITINTEREST { get; set; }
        public double NCREDITINTEREST { get; set; }
        public double NINTEREST { get; set; }
        public string pan { get; set; }
        public string branchcode { get; set; }
        /// <summary>
        /// clientcode is a separate property from CCLIENTCODE, so setting one leaves the other at
        /// its own value, which is null by default.
        /// </summary>
        public string clientcode { get; set; }
        public string tblname { get; set; }
        public string voudate { get; set; }
        public decimal dramt { get; set; }
        public decimal cramt { get; set; }
        public decimal operatoramt { get; set; }
        public string finyear { get; set; }
        public decimal amtbalance { get; set; }
        public string voucherno { get; set; }
        public string narrationremarks { get; set; }
        public long uniqueno { get; set; }
    }
}
