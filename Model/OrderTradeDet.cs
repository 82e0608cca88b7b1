/*
 * Holds one row of trade or order values as mutable properties with no logic. Some values appear
 * twice under different names and types, such as inContractno (int) beside icContractno (string)
 * and Netrate (double) beside icNetrate (string). These are separate storage, so writing one never
 * updates the other. Several numeric-looking values, including the tax percentages, strike price
 * and turnover value, are strings, so any arithmetic on them needs parsing first.
 */
using System;

namespace Model
{
    /// <summary>OrderTradeDet: the values DAL and BLL set and read on it.</summary>
    public class OrderTradeDet
    {
        public string icBatchno { get; set; }
        public string icNetrate { get; set; }
        public string icCliorderid { get; set; }
        public string icExchange { get; set; }
        /// <summary>
        /// Separate from icContractno below; code that reads both must set both.
        /// </summary>
        public int inContractno { get; set; }
        public string icInstclientname { get; set; }
        public string icSaudadate { get; set; }
        public int inNetQty { get; set; }
        public string icContractno { get; set; }
        public string icScripname { get; set; }
        public string inExpirydate { get; set; }
        /// <summary>
        /// An int, while Transaction and Subtransaction below are long; copying a long into this
        /// property needs an explicit cast, which overflows past int.MaxValue.
        /// </summary>
        public int nBatchnumber { get; set; }
        public double Netrate { get; set; }
        public string cClientname { get; set; }
        public string Ordernumber { get; set; }
        public string cScripname { get; set; }
        public string cScripcode { get; set; }
        public double Quantity { get; set; }
        public double Marketrate { get; set; }
        public int Instlot { get; set; }
        public string cInstcpcode { get; set; }
        public string Terminalcode { get; set; }
        public string sTerminal { get; set; }
        /// <summary>
        /// Stored as text, like the other three percentages; parse them, for example with
        /// double.Parse, before computing tax, and expect null when unset.
        /// </summary>
        public string nCGSTpercent { get; set; }
        public string nSGSTpercent { get; set; }
        public string nIGSTpercent { get; set; }
        public string nUGSTpercent { get; set; }
        public string ctclordernumber { get; set; }
        public string eltalioTerminalid { get; set; }
        public string Tradenumber { get; set; }
        public string Tradedatetime { get; set; }
        public string cTerminalnumber { get; set; }
        public long Transaction { get; set; }
        public long Subtransaction { get; set; }
        public string Specialind { get; set; }
        public double BrokCont { get; set; }
        /// <summary>
        /// A long multiplier next to double rates; multiplying it by Marketrate converts it to
        /// double implicitly.
        /// </summary>
        public long nMultiplier { get; set; }
        public string cClientcode { get; set; }
        public string InstMark { get; set; }
        public string Servicetax { get; set; }
        public string STTExcashdel { get; set; }
        public string inProduct { get; set; }
        public string inSubProduct { get; set; }
        public string Brcode { get; set; }
        public string TurnBrok { get; set; }
        public string cMarketchanged { get; set; }
        public string Productname { get; set; }
        public string nTurnMarketvalue { get; set; }
        public string inStrikeprice { get; set; }
        public string icOptiontype { get; set; }
    }
}
