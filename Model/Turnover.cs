/*
 * Holds one row of turnover-related data with no logic. Numeric members use three types: decimal,
 * float and double. C# has no implicit conversion between decimal and float or double, so
 * arithmetic that mixes them, such as netamount with brokerage, needs an explicit cast. Dates such
 * as clitradedate, tradedate and settlmentdate are strings, while DDTOFTRAN is a non-nullable
 * DateTime.
 */
using System;

namespace Model
{
    public class Turnover
    {
        public string sharesegment { get; set; }
        public string securityname { get; set; }
        public string securityshortname { get; set; }
        public string javebccode { get; set; }
        public string securitynsdlcode { get; set; }
        public string securitycdslcode { get; set; }
        public string stocksegment { get; set; }
        public string companyname { get; set; }
        public string client { get; set; }
        public string shortname { get; set; }
        public string pan { get; set; }
        public string clisettno { get; set; }
        public string clitradedate { get; set; }
        public string clibuysell { get; set; }
        public string demattype { get; set; }
        /// <summary>
        /// decimal keeps base-10 fractions exact, e.g. 0.1m + 0.2m == 0.3m holds; the same is not
        /// guaranteed for double.
        /// </summary>
        public decimal shareqty { get; set; }
        /// <summary>
        /// float carries about seven significant digits, so a value like 12345678.9 is stored as
        /// 12345679. Every float member in this class shares this limit.
        /// </summary>
        public float cliclosingrate { get; set; }
        public float peraccrued { get; set; }
        public float closingactual { get; set; }
        public float closingaveable { get; set; }
        public decimal execprice { get; set; }
        public decimal execqty { get; set; }
        public decimal grsamount { get; set; }
        public float tdaamount { get; set; }
        public float premiumdiscount { get; set; }
        public float brokerage { get; set; }
        public float servtax { get; set; }
        public float otherleviesflatamount { get; set; }
        public float otherchag { get; set; }
        public float stt { get; set; }
        public float stax { get; set; }
        public float nettrade { get; set; }
        public float shortageprice { get; set; }
        public float shortageqty { get; set; }
        /// <summary>
        /// Like grsamount and consideration, this is a decimal, while the charge members above are
        /// float. Summing them needs a (decimal) cast on each float, and the converted value keeps
        /// only float precision.
        /// </summary>
        public decimal netamount { get; set; }
        public decimal consideration { get; set; }
        public string isin { get; set; }
        public string payoutmarket { get; set; }
        public string payoutsettno { get; set; }
        public string bcbranch { get; set; }
        public string bodid { get; set; }
        public string bannerno { get; set; }
        public string rbccode { get; set; }
        public string bcname { get; set; }
        public string forperiod { get; set; }
        public string payoutmarkettype { get; set; }
        public string payoutborobuyselltype { get; set; }
        public string purtype { get; set; }
        public string custodiantype { get; set; }
        public string dpid { get; set; }
        public string settlementno { get; set; }
        public string tradedate { get; set; }
        public string buysell { get; set; }
        public string settlmentdate { get; set; }
        public decimal securitylotsize { get; set; }
        public string confirmation { get; set; }
        public string nsddpid { get; set; }
        public string nsdclientdpid { get; set; }
        public string isincode { get; set; }
        public string securitycode { get; set; }
        public string cdsldpid { get; set; }
        public string cdsclientid { get; set; }
        public string tmarkettype { get; set; }
        /// <summary>
        /// A plain int that defaults to 0; nothing here limits its values.
        /// </summary>
        public int useraccess { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPE { get; set; }
        /// <summary>
        /// This non-nullable int reads as 0 when never set, and the DateTime on the next line reads
        /// as DateTime.MinValue.
        /// </summary>
        public int NSETTLEMENT { get; set; }
        public DateTime DDTOFTRAN { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        /// <summary>
        /// This is a double, unlike the decimal amounts above, so combining it with them needs a
        /// cast.
        /// </summary>
        public double NTOTALTURNOVER { get; set; }
    }
}
