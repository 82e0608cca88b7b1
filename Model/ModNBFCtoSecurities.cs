/*
 * Holds one set of run options as plain properties: two dates, several text codes, and switches
 * kept partly as int and partly as string.
 */
using System;

namespace Model
{
    /// <summary>ModNBFCtoSecurities: the values DAL and BLL set and read on it.</summary>
    public class ModNBFCtoSecurities
    {
        public string NBFCFundTrasnferCashBank { get; set; }
        public string NBFCFundTrasnferChequeDD { get; set; }
        public DateTime TransactionDate { get; set; }
        public DateTime FinancialUpto { get; set; }
        public string SecurityFirmNumber { get; set; }
        public string NBFCNetworth { get; set; }
        public string CLLimit { get; set; }
        /// <summary>
        /// An int rather than a bool, so values other than 0 and 1 are accepted.
        /// IncludeMarginAccount below is a string, so the two switches are read differently.
        /// </summary>
        public int IncludeFutureAndOption { get; set; }
        public string NBFCFundTrasnferFundTranfer { get; set; }
        public string NBFCFundTrasnferPOABankCode { get; set; }
        public int NBFCFundTrasnferExchangeBalance { get; set; }
        public string NBFCFundTrasnferExchange { get; set; }
        public string IncludeMarginAccount { get; set; }
        /// <summary>
        /// Also an int switch, with no range check.
        /// </summary>
        public int IgnorePaisa { get; set; }
    }
}
