/*
 * Holds one billing row as public auto-properties: settlement and item ids, client and scrip codes
 * as text, quantity, rate and charge amounts as double, and trade, expiry and time values as
 * DateTime.
 */
using System;

namespace Model
{
    public class CashBillingSummary
    {
        /// <summary>
        /// NSETTLEMENTNO and NITEMID are int, so they read 0 when unset and go no higher than
        /// 2,147,483,647.
        /// </summary>
        public int NSETTLEMENTNO { get; set; }
        public string CEXCHCODE { get; set; }
        public int NITEMID { get; set; }
        public string CPARTY_CODE { get; set; }
        public string CNAME1 { get; set; }
        public string CPRODUCT { get; set; }
        public string CBRANCH { get; set; }
        public string BRANCH { get; set; }
        public string FAMILY { get; set; }
        public string SUBCODE { get; set; }
        public string SUBFAMILY { get; set; }
        public string DEALERCODE { get; set; }
        public string TEAMLEADER { get; set; }
        public string INTRODUCERCODE { get; set; }
        public string RELATIONSHIPCODE { get; set; }
        public string CASHSEARCHCODE { get; set; }
        public string BOOKTYPE { get; set; }
        public string POSITIONTYPECODE { get; set; }
        public string POSITIONTYPE { get; set; }
        public string cScripID { get; set; }
        public string SCRIPTCODE { get; set; }
        public string SCRIPTNAME { get; set; }
        public string cISIN { get; set; }
        public string cSymbol { get; set; }
        public string cSeries { get; set; }
        public string OPERATION { get; set; }
        public double QUANTITY { get; set; }
        /// <summary>
        /// SAUDA_DATE, EXPIRYDATE and TRADETIME are non-nullable DateTime, so a row without an
        /// expiry still holds DateTime.MinValue in EXPIRYDATE.
        /// </summary>
        public DateTime SAUDA_DATE { get; set; }
        /// <summary>
        /// The doubles from NBROKAPPLIED to NTOTAL are independent; nothing here computes NTOTAL
        /// from the others, so it holds whatever was set.
        /// </summary>
        public double NBROKAPPLIED { get; set; }
        public double NEXCHSTT { get; set; }
        public double NBROKTAX { get; set; }
        public double NEXCHTRAN { get; set; }
        public double NSEBISEBITURN { get; set; }
        public double NSTAMPDUTY { get; set; }
        public double NIGST { get; set; }
        public double NCGST { get; set; }
        public double NSGST { get; set; }
        public double NOCHRG { get; set; }
        public double NTOTAL { get; set; }
        public double RATE { get; set; }
        public string CBUSSINESSTYPE { get; set; }
        /// <summary>
        /// nEasyId is a long, wider than the int ids above.
        /// </summary>
        public long nEasyId { get; set; }
        /// <summary>
        /// cProduct is a separate property from CPRODUCT above, since C# names are case-sensitive.
        /// </summary>
        public string cProduct { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CBRCODE { get; set; }
        public string TRADERID { get; set; }
        public string PANGIR { get; set; }
        public double STRIKEPRICE { get; set; }
        public DateTime EXPIRYDATE { get; set; }
        public string OPTIONTYPE { get; set; }
        public DateTime TRADETIME { get; set; }
        public string CCTCLID { get; set; }
        public string CSETT_TYPE { get; set; }
        /// <summary>
        /// These trailing doubles also read 0 when unset and have no links to each other here.
        /// </summary>
        public double NBROKTAXONNETPER { get; set; }
        public double NBROKAPPLIEDONNETPER { get; set; }
        public double NBROK { get; set; }
        public double ADDAMT { get; set; }
        public double OTHER { get; set; }
    }
}
