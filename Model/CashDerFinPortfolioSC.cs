/*
 * Holds one row of values as public auto-properties: amounts and rates as double, counts as int,
 * several dates as DateTime and one bool flag.
 */
using System;

namespace Model
{
    public class CashDerFinPortfolioSC
    {
        public string Narration { get; set; }
        public double DrCrAmt { get; set; }
        public double FinalAmt { get; set; }
        public string CCLIENTCODE { get; set; }
        public int CROWINDICATOR { get; set; }
        public string CSECTORNAME { get; set; }
        public double NNETSTOCKBVALUE { get; set; }
        public double NSECTORPER { get; set; }
        public string cScripcode { get; set; }
        public string cScripname { get; set; }
        /// <summary>
        /// nOpeningstock and nQuantity are int, so they cannot hold fractional quantities, and
        /// unset ones read 0.
        /// </summary>
        public int nOpeningstock { get; set; }
        public double nMarketrate { get; set; }
        public double nSecamount { get; set; }
        public double NAMOUNT { get; set; }
        public DateTime dTransactiondate { get; set; }
        public string cDpid { get; set; }
        public string cDpcode { get; set; }
        public int nQuantity { get; set; }
        public double nRate { get; set; }
        /// <summary>
        /// nAmount is a separate property from NAMOUNT above, since C# names are case-sensitive.
        /// </summary>
        public double nAmount { get; set; }
        public string OOWNCODE { get; set; }
        public string BRCODE { get; set; }
        public DateTime Startdt { get; set; }
        public DateTime Enddt { get; set; }
        public DateTime Poadate { get; set; }
        public DateTime Findate { get; set; }
        /// <summary>
        /// IsDashBoard is a bool that stays false unless set.
        /// </summary>
        public bool IsDashBoard { get; set; }
        public DateTime Mrkdate { get; set; }
    }
}
