/*
 * Carries one beneficiary holding or transaction row: client, exchange, book type, DP, scrip,
 * hierarchy codes, deposits, withdrawals, balances and quantities. Totals are stored as assigned,
 * not calculated.
 */
using System;

namespace Model
{
    public class BeneficiaryDetailsSC
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public string CBENDPCODE { get; set; }
        public string CBENDPID { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CISINCODE { get; set; }
        /// <summary>
        /// This is an int that defaults to 0.
        /// </summary>
        public int NVALLAN { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CDEALER { get; set; }
        public string CFAMILY { get; set; }
        public string CINTRODUCER { get; set; }
        public string CRELATIONSHIP { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CTEAMLEADER { get; set; }
        /// <summary>
        /// NBALANCE is set on its own, so it need not equal NDEPOSIT minus NWITHDRAW.
        /// </summary>
        public double NDEPOSIT { get; set; }
        public double NWITHDRAW { get; set; }
        public double NBALANCE { get; set; }
        /// <summary>
        /// The transaction number is a long.
        /// </summary>
        public long NTRANSACTION { get; set; }
        public string CDESCRIPTION { get; set; }
        /// <summary>
        /// This is non-nullable, so an unset row reads DateTime.MinValue.
        /// </summary>
        public DateTime DTRANSACTIONDATE { get; set; }
        public string CPERSONALDPID { get; set; }
        public string CPERSONALDPCODE { get; set; }
        /// <summary>
        /// The debit, credit and balance quantities are separate doubles, and nothing here
        /// reconciles them.
        /// </summary>
        public double NDRQUANTITY { get; set; }
        public double NCRQUANTITY { get; set; }
        public double NBALANCEQTY { get; set; }
        public double nBalancevalue { get; set; }
    }
}
