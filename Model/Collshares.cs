/*
 * Holds a wide trade and collateral record: client, instrument, settlement and demat values, rate
 * and charge amounts, accrual and per-account figures, company and branch details, market buy and
 * sell lots and rates, and a trailing upper-case block of client, scrip, quantity, rate and
 * collateral values. Every member is a plain auto-property, so totals such as netamount or
 * netbrokerage are never derived here and must be set by the caller. Value-typed members read 0
 * until set.
 */
using System;

namespace Model
{
    public class Collshares
    {
        public string clinameformat { get; set; }
        public string instname { get; set; }
        public string boid { get; set; }
        public string banticp { get; set; }
        public string bansett { get; set; }
        public string settno { get; set; }
        /// <summary>
        /// qty is an int while NQUANTITY further down is a double; the two are separate, and
        /// neither is copied into the other.
        /// </summary>
        public int qty { get; set; }
        public decimal rate { get; set; }
        public decimal brokerage { get; set; }
        public decimal servtax { get; set; }
        public decimal charges { get; set; }
        public decimal stt { get; set; }
        public decimal nettracte { get; set; }
        public decimal shortageprice { get; set; }
        public decimal shortageqty { get; set; }
        public decimal netamount { get; set; }
        public decimal netlndamt { get; set; }
        public string clibuysell { get; set; }
        public decimal consideration { get; set; }
        public decimal tdaamount { get; set; }
        public string scripcode { get; set; }
        public string mainborosett { get; set; }
        public string mainborocash { get; set; }
        public string isinnsdl { get; set; }
        public string sttcode { get; set; }
        public decimal netbrokerage { get; set; }
        public decimal nettstt { get; set; }
        public decimal netcharges { get; set; }
        public int docno { get; set; }
        public string flag { get; set; }
        public int secitemno { get; set; }
        public decimal cliammount { get; set; }
        public string isattached { get; set; }
        public string isincdsl { get; set; }
        public string demattype { get; set; }
        /// <summary>
        /// The debit, credit, abd, peracc, accrual and abdamt members come in brokerage and stt
        /// pairs, each a decimal defaulting to 0.
        /// </summary>
        public decimal debitbrokerage { get; set; }
        public decimal debitstt { get; set; }
        public decimal creditbrokerage { get; set; }
        public decimal creditstt { get; set; }
        public decimal abdrate { get; set; }
        public decimal peraccbrokerage { get; set; }
        public decimal peraccstt { get; set; }
        public decimal accrualamtbrokerage { get; set; }
        public decimal abdamtbrokerage { get; set; }
        public decimal accrualamtstt { get; set; }
        public decimal abdamtstt { get; set; }
        public string accdrccr { get; set; }
        public string compcode { get; set; }
        public string companyname { get; set; }
        public string settempcode { get; set; }
        public string biddate { get; set; }
        /// <summary>
        /// refno is a long and biddate is a string, so neither is parsed or range-checked here.
        /// </summary>
        public long refno { get; set; }
        public string vaddress { get; set; }
        public string branchcode { get; set; }
        public string sourcebranchcode { get; set; }
        public string vbroperatorcode { get; set; }
        public DateTime transactiondate { get; set; }
        public decimal marketselllot { get; set; }
        public decimal marketbuylot { get; set; }
        public decimal marketbuyrate { get; set; }
        public decimal marketsellrate { get; set; }
        public decimal netmarbuyvalue { get; set; }
        public decimal netmarsellvalue { get; set; }
        public string markettype { get; set; }
        /// <summary>
        /// From CCLIENTCODE on, the amounts are doubles rather than decimals. Combining them with
        /// the decimal members above needs an explicit cast, since C# converts neither way
        /// implicitly.
        /// </summary>
        public string CCLIENTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NQUANTITY { get; set; }
        public double NMARKETRATE { get; set; }
        public double NHAIRCUT { get; set; }
        public double NCOLLATERALBEFORE { get; set; }
        public double NESTCOLLVAL { get; set; }
    }
}
