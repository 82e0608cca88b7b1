/*
 * Holds one auction row for a client and scrip: codes and names, settlement and expiry values,
 * market price, quantities and client id details, with no logic.
 */
using System;

namespace Model
{
    /// <summary>modSLBMAuction: the values the BLL sets and reads on it.</summary>
    public class modSLBMAuction
    {
        public string cClientcode { get; set; }
        public string cClientname { get; set; }
        public string cScripcode { get; set; }
        public string cScripname { get; set; }
        public string cBranchcode { get; set; }
        public string cTerminalcode { get; set; }
        public string cExchcode { get; set; }
        public string cBooktypecode { get; set; }
        /// <summary>
        /// nVallan, Mktsellshort and nSettlementnumber are longs and the quantities and prices are
        /// doubles, so every unset one reads 0.
        /// </summary>
        public long nVallan { get; set; }
        public long Mktsellshort { get; set; }
        /// <summary>
        /// nRunningtotal is stored, not computed: the class never adds trade quantities into it.
        /// </summary>
        public double nRunningtotal { get; set; }
        /// <summary>
        /// cBooktype and cBooktypecode are two separate strings, so setting one leaves the other
        /// unchanged.
        /// </summary>
        public string cBooktype { get; set; }
        public string cSeries { get; set; }
        public double nTradeQuantity { get; set; }
        public double nRollover { get; set; }
        public DateTime dExpirydate { get; set; }
        public long nSettlementnumber { get; set; }
        public double nMarketprice { get; set; }
        public double nAuctionquantity { get; set; }
        public string cOurclientid { get; set; }
        public string cOurclientdpcode { get; set; }
        public string cExchclientid { get; set; }
        public string cExchclientdpcode { get; set; }
        public string cRemark { get; set; }
        public string CACTIVE { get; set; }
        public string CSTATUS { get; set; }
        public string cSegmentindicator { get; set; }
        public string CTRADED { get; set; }
        public string CEXCHANGESTATUS { get; set; }
        public string CLIENTID { get; set; }
        public string CLIENTTYPE { get; set; }
        public string TERMINALCODE { get; set; }
        public string ISIN { get; set; }
        public string INSTRUMENTNAME { get; set; }
        public string CLIENTPOSSTATUS { get; set; }
        /// <summary>
        /// CLIENTQTY and AUCTIONSOLDQTY are strings, unlike the double nTradeQuantity and
        /// nAuctionquantity, so they must be parsed before any arithmetic.
        /// </summary>
        public string CLIENTQTY { get; set; }
        public string CLIENTPOSTCODE { get; set; }
        public string AUCTIONSOLDQTY { get; set; }
    }
}
