/*
 * Holds one row of transaction data as settable properties with no logic. Amounts, balances and
 * numeric codes are doubles, and the two dates are non-nullable DateTime.
 */
using System;

namespace Model
{
    public class TitanFin
    {
        /// <summary>
        /// This is non-nullable, so an unset value reads as DateTime.MinValue (0001-01-01) rather
        /// than null; DTRANSACTIONDATE behaves the same way.
        /// </summary>
        public DateTime DDTOFTRAN { get; set; }
        public string CVOUCHER { get; set; }
        public double NDAMOUNT { get; set; }
        public double NCAMOUNT { get; set; }
        /// <summary>
        /// This is only a stored value; nothing here recomputes it from NDAMOUNT, NCAMOUNT,
        /// NDRRUNNING or NCRRUNNING.
        /// </summary>
        public double NRUNNINGBALANCE { get; set; }
        public double NDRRUNNING { get; set; }
        public double NCRRUNNING { get; set; }
        public string CDESCRIPT { get; set; }
        public string CEXCHANGE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public double NVALLAN { get; set; }
        public string CBOOKTYPE { get; set; }
        public DateTime DTRANSACTIONDATE { get; set; }
        public string CSPECIAL { get; set; }
        public string CCHEQUE { get; set; }
        public string CBANKCODE { get; set; }
        public double NBANKRECO { get; set; }
        public string CCLIENTCODE { get; set; }
        /// <summary>
        /// If NPRODUCTCODE, NENTRYCODE and NVCNUMBER are set from whole numbers, they stay exact up
        /// to 2^53, so comparing them for equality with an integer is reliable.
        /// </summary>
        public double NPRODUCTCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public double NENTRYCODE { get; set; }
        public string CDRCR { get; set; }
        public double NVCNUMBER { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CDESCRIPT1 { get; set; }
        public string CDESCRIPT2 { get; set; }
        public string CDESCRIPT3 { get; set; }
        public string CDESCRIPT4 { get; set; }
        public double NDESCRIPTTYPE { get; set; }
    }
}
