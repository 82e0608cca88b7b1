/*
 * Holds one trade row: date, order, trade number and time, terminal, company, client, quantities
 * and rates, buy or sell flag, delete flag, exchange and book codes, and a parallel set of cClear
 * and nClear fields.
 */
using System;

namespace Model
{
    public class MarkUnmarkDetails
    {
        public DateTime DTOFTRAN { get; set; }
        public string SORDER { get; set; }
        public string TRADE_NO { get; set; }
        public string TRADE_TIME { get; set; }
        public string STERMINAL { get; set; }
        public string COMPCODE { get; set; }
        public string COMPANYNAME { get; set; }
        public string OOWNCODE { get; set; }
        public string CLIENTNAME { get; set; }
        public double QUANTITY { get; set; }
        /// <summary>
        /// QUANTITY and AQUANTITY are separate doubles, and nothing here keeps them equal or
        /// ordered.
        /// </summary>
        public double AQUANTITY { get; set; }
        public double MARKET { get; set; }
        public double FINAL_RAT1 { get; set; }
        public double TRANSACTION { get; set; }
        public string BUYSELL { get; set; }
        public string DELETEFLAG { get; set; }
        public string EXCHCODE { get; set; }
        public string EGROUP { get; set; }
        public string CBOOKTYPE { get; set; }
        /// <summary>
        /// VALLAN is an int, like nClearvallan below, and the two are independent.
        /// </summary>
        public int VALLAN { get; set; }
        public double SUBTRANS { get; set; }
        public double ORIGNALNO { get; set; }
        public string BRCODE { get; set; }
        public double BROKPERCONTRACT { get; set; }
        public double NINSTITUTIONALMARKER { get; set; }
        public string SPECIALIND { get; set; }
        public string CORDERTIME { get; set; }
        public string CEXCHOPERATION { get; set; }
        public string cClearexchcode { get; set; }
        public string cClearbooktypecode { get; set; }
        /// <summary>
        /// The cClear and nClear fields sit beside EXCHCODE, CBOOKTYPE, VALLAN and CEXCHOPERATION,
        /// with no syncing between the two sets.
        /// </summary>
        public int nClearvallan { get; set; }
        public string cClearExchOperation { get; set; }
        public double nLotquantity { get; set; }
    }
}
