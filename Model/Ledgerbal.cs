/*
 * Holds one ledger balance row in two groups: a decimal markamt with from and to values and dates,
 * and double debit, credit and running balance figures per transaction date.
 */
using System;

namespace Model
{
    public class Ledgerbal
    {
        public string branchcode { get; set; }
        public string clientcode { get; set; }
        public string branchname { get; set; }
        public string pan { get; set; }
        public decimal markamt { get; set; }
        public string marbalfrm { get; set; }
        public DateTime mbalfromdated { get; set; }
        public string marbaltoo { get; set; }
        public DateTime mbaltoodated { get; set; }
        public string typedesc { get; set; }
        public string CCLIENTCODE { get; set; }
        public DateTime DDTOFTRAN { get; set; }
        public double NDEBITAMOUNT { get; set; }
        public double NCREDITAMOUNT { get; set; }
        public double NCLEARCREDIT { get; set; }
        /// <summary>
        /// NRUNNINGBALANCE and NCLEARRUNNINGBALANCE are stored as given; the class computes neither
        /// from the debit and credit amounts.
        /// </summary>
        public double NRUNNINGBALANCE { get; set; }
        public double NCLEARRUNNINGBALANCE { get; set; }
    }
}
