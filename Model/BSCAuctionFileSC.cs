/*
 * Holds one auction record in two shapes. The first is typed numeric and date fields for the
 * notice, scrip, quantities, rates, commission and debit/credit. The second is a long run of
 * string fields for a trade-style row: record type, dates, client, trade number, ISIN, quantity,
 * option details, stamp duty and charges. Nothing links the two shapes, so a value set in one is
 * not visible through the other.
 */
using System;

namespace Model
{
    /// <summary>BSCAuctionFileSC: the values the BLL sets and reads on it.</summary>
    public class BSCAuctionFileSC
    {
        /// <summary>
        /// The only typed date here. It holds DateTime.MinValue when unset, while the trade and
        /// expiry dates further down stay as strings.
        /// </summary>
        public DateTime DAUCTIONDT { get; set; }
        public string CNOTICENO { get; set; }
        /// <summary>
        /// The scrip code is a string despite the N prefix of its numeric neighbours, so leading
        /// zeros are kept.
        /// </summary>
        public string NSCRIPCODE { get; set; }
        /// <summary>
        /// cScripname, CSCRIPNAME and Scripname are three distinct properties; C# case-sensitivity
        /// keeps the first two apart.
        /// </summary>
        public string cScripname { get; set; }
        public double NAUCTIONNO { get; set; }
        public double NMEMBERCD { get; set; }
        public double NFILLER1 { get; set; }
        public string CAUCTIONTP { get; set; }
        public string CSCRIPNAME { get; set; }
        public double NAUCQTY { get; set; }
        public double NCLOSEQTY { get; set; }
        public double NAUCTIONRT { get; set; }
        public double NFILLER2 { get; set; }
        public string Recordtype { get; set; }
        /// <summary>
        /// Every value from here to OriginalTradedate is a string, including quantities, rates and
        /// dates. Numeric work on them requires parsing, and the caller must handle a blank or null
        /// entry.
        /// </summary>
        public string Transactiondate { get; set; }
        public string Settlementperiod { get; set; }
        public string Clientcodeallocated { get; set; }
        public string Clienttypeallocated { get; set; }
        public string proprietaryclientcode { get; set; }
        public string Tradedate { get; set; }
        public string Tradeno { get; set; }
        public string Auctionnumber { get; set; }
        public string Scripname { get; set; }
        public string ImporterorExport { get; set; }
        public string ISINCODE { get; set; }
        public string TradeQty { get; set; }
        public string Transactioncategory { get; set; }
        public string SlbmForaccountof { get; set; }
        public string Posttype { get; set; }
        public string Putcallflag { get; set; }
        public string Strikeprice { get; set; }
        public string Expirydate { get; set; }
        public string Marketoroffmarket { get; set; }
        public string Stampduty { get; set; }
        public string SttRemarks { get; set; }
        public string demataccount { get; set; }
        public string Manualbroker { get; set; }
        public string User { get; set; }
        public string Place { get; set; }
        public string Commissiontype { get; set; }
        public string openbuyqty { get; set; }
        public string opensellqty { get; set; }
        public string openposn { get; set; }
        public string Rate { get; set; }
        public string Cmpan { get; set; }
        public string Cmcode { get; set; }
        public string Schemetype { get; set; }
        public string Cashcollectedgas { get; set; }
        public string GradeDiscount { get; set; }
        public string branchid { get; set; }
        public string Contractremarks { get; set; }
        public string AuctionpricefCW { get; set; }
        public string ProcessLevel { get; set; }
        public string OriginalTradedate { get; set; }
        /// <summary>
        /// Typed doubles again: the STT number, quantity, standard and closing rates, commission
        /// and debit/credit amounts all start at 0.
        /// </summary>
        public double NAUCSTTNO { get; set; }
        public double NQUANTITY { get; set; }
        public double NSTDRATE { get; set; }
        public double NCLOSERT { get; set; }
        public double NAUCCOMM { get; set; }
        public double NDEBIT { get; set; }
        public double NCREDIT { get; set; }
        public string CFLAG { get; set; }
        public double NFILLER3 { get; set; }
        public double NFILLER4 { get; set; }
        public string CCLIENTID { get; set; }
    }
}
