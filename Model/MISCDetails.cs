/*
 * Holds one row of client, product and amount values. Amounts are doubles, the product code and
 * batch number are ints, several fields are DateTimes, and the billing, parameter and fee values
 * are strings.
 */
using System;

namespace Model
{
    public class MISCDetails
    {
        public string cClientCode { get; set; }
        public string cDescription { get; set; }
        public double NAMOUNT { get; set; }
        public double NDEMAMOUNT { get; set; }
        public int nProductCode { get; set; }
        public string cExchange { get; set; }
        public string cProductDesc { get; set; }
        public double nUnRealizedAmt { get; set; }
        public double nTillFinamt { get; set; }
        public DateTime dLastRectpDate { get; set; }
        public DateTime dLastPayDate { get; set; }
        public DateTime DFINSETTLEDATE { get; set; }
        public int nBatchnumber { get; set; }
        /// <summary>
        /// The full System.DateTime name is the same type as the other date fields, and when unset
        /// it reads as DateTime.MinValue.
        /// </summary>
        public System.DateTime DFinStdate { get; set; }
        public System.DateTime DFinEnddate { get; set; }
        public string tcFirmFilter { get; set; }
        public string BillingStatus { get; set; }
        public string BillingDate { get; set; }
        public string BillingPeriod { get; set; }
        public string Parameter { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// This is a string, so the amount must be parsed before any arithmetic.
        /// </summary>
        public string FlatFeeAmount { get; set; }
    }
}
