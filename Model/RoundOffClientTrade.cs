/*
 * Holds one trade row with identifiers, rates, quantity and brokerage figures as plain settable
 * properties with no calculation or validation.
 */
using System;

namespace Model
{
    /// <summary>RoundOffClientTrade: the values the BLL sets and reads on it.</summary>
    public class RoundOffClientTrade
    {
        public string CCLIENTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CORDERNUMBER { get; set; }
        public string CTRADENUMBER { get; set; }
        /// <summary>
        /// CTRADTIME is kept as a string while DTRANSACTIONDATE is a DateTime, so combining them is
        /// left to callers.
        /// </summary>
        public string CTRADTIME { get; set; }
        public string CCTCLORDERNUMBER { get; set; }
        public string CCTCLTERMINALID { get; set; }
        public string CTERMINALID { get; set; }
        /// <summary>
        /// Indicator and code values such as NINSTITUTIONALMARKER, NPRODUCTCODE and TERMMINALNUMBER
        /// are typed double here, so they default to 0.
        /// </summary>
        public double NINSTITUTIONALMARKER { get; set; }
        public double NSTRIKEPRICE { get; set; }
        public double NPRODUCTCODE { get; set; }
        public DateTime DTRANSACTIONDATE { get; set; }
        public string COPTIONTYPE { get; set; }
        public double TERMMINALNUMBER { get; set; }
        public double BROKPERCONTRACT { get; set; }
        public double NQUANTITY { get; set; }
        public double NMARKETRATE { get; set; }
        public double NNETRATE { get; set; }
        public double NTRANSACTION { get; set; }
        public double NSUBTRANSACTION { get; set; }
        public double NBROKERAGE { get; set; }
        /// <summary>
        /// NBROKERAGE and NROUNDBROKERAGE sit side by side with no rule in the class tying one to
        /// the other; each holds whatever the caller assigns.
        /// </summary>
        public double NROUNDBROKERAGE { get; set; }
        public string cBuysell { get; set; }
        public double NRANK { get; set; }
    }
}
