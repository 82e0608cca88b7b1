/*
 * Carries an OTP number together with user and session details, order and transaction identifiers,
 * client, scrip and depository codes, quantities, dates and the client's hierarchy codes, all with
 * no logic. Many quantity-like members are strings, while qty, quantity and duration are longs.
 * Arithmetic on the string members therefore needs parsing first.
 */
using System;

namespace Model
{
    /// <summary>getSebiMTFOtp: the values the BLL sets and reads on it.</summary>
    public class getSebiMTFOtp
    {
        /// <summary>
        /// OtpNumber is a decimal, so it holds only a numeric value: 0123 parsed into it reads back
        /// as 123.
        /// </summary>
        public decimal OtpNumber { get; set; }
        public string UserID { get; set; }
        public string UserName { get; set; }
        public string mailid { get; set; }
        public string mobileno { get; set; }
        public string SessionID { get; set; }
        public string horizontaltype { get; set; }
        /// <summary>
        /// itemvalue1 to itemvalue5 are five fixed generic slots, with no collection behind them.
        /// </summary>
        public string itemvalue1 { get; set; }
        public string itemvalue2 { get; set; }
        public string itemvalue3 { get; set; }
        public string itemvalue4 { get; set; }
        public string itemvalue5 { get; set; }
        public string compsrno { get; set; }
        public string locsrno { get; set; }
        public string consentsrno { get; set; }
        public string ldgid { get; set; }
        public string buyorsell { get; set; }
        public string trxid { get; set; }
        public string isin { get; set; }
        public string orderid { get; set; }
        public string accno { get; set; }
        public string tradercode { get; set; }
        /// <summary>
        /// qty and quantity are two separate longs; setting one leaves the other at 0.
        /// </summary>
        public long qty { get; set; }
        public long quantity { get; set; }
        public string depository { get; set; }
        public string dpid { get; set; }
        public string RMSID { get; set; }
        public long duration { get; set; }
        public string machineid { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CCLEAREXCHCODE { get; set; }
        public string CCLEARBOOKTYPECODE { get; set; }
        public string CCLEARBOOKTYPE { get; set; }
        public string NPRODUCTCODE { get; set; }
        /// <summary>
        /// DTRANSACTIONDATE and DPAYOUTDATE are non-nullable and read as DateTime.MinValue when
        /// unset.
        /// </summary>
        public DateTime DTRANSACTIONDATE { get; set; }
        public DateTime DPAYOUTDATE { get; set; }
        public string NCLEARVALLAN { get; set; }
        /// <summary>
        /// NNETQUANTITY, nInterquantity, NPENDINGREQ, NACCEPTEDQTY and NBALANCEQTY are strings.
        /// Nothing here checks that they hold numbers or that the balance equals any difference of
        /// the others.
        /// </summary>
        public string NNETQUANTITY { get; set; }
        public string nInterquantity { get; set; }
        public string CISINCODE { get; set; }
        public string NPENDINGREQ { get; set; }
        public string NACCEPTEDQTY { get; set; }
        public string NBALANCEQTY { get; set; }
        public string CCLIENTDPID { get; set; }
        public string CCLIENTDPCODE { get; set; }
        public string CPLEDGEEDPID { get; set; }
        public string CPLEDGEEDPCODE { get; set; }
        public string nFundedstock { get; set; }
        public string cBrcode { get; set; }
        public string cFamily { get; set; }
        public string cSubfamily { get; set; }
        public string cSubcode { get; set; }
        public string ctermcode { get; set; }
        public string cDealercode { get; set; }
        public string cIntroducercode { get; set; }
        public string cTeamleader { get; set; }
        public string cRelationshipcode { get; set; }
    }
}
