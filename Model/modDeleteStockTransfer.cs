/*
 * Describes one stock transfer row as it is marked for deletion, with settlement, scrip, client
 * hierarchy and transaction numbers. It has only auto-properties.
 */
using System;

namespace Model
{
    public class modDeleteStockTransfer
    {
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPE { get; set; }
        /// <summary>
        /// The quantity, settlement and sub-transaction numbers are ints.
        /// </summary>
        public int NSETTLEMENT { get; set; }
        public DateTime DDTOFTRAN { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CISINCODE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CDEALERCODE { get; set; }
        public string CDIRNAME { get; set; }
        public int NGIVQTY { get; set; }
        public string CTRANSFERFLAG { get; set; }
        public DateTime DTRANSFERDATE { get; set; }
        public int NSUBTRANS { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CDELETEFLAG { get; set; }
        /// <summary>
        /// NTRANSACTION is long while NNEWTRANSACTION is int, and NSUBTRANS is int while
        /// NNEWSUBTRANS is long, so moving a value between a pair needs an explicit cast in one
        /// direction.
        /// </summary>
        public long NTRANSACTION { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDIRCLIENT { get; set; }
        /// <summary>
        /// A long only fits here if it lies within the int range; the cast needs unchecked or
        /// checked handling.
        /// </summary>
        public int NNEWTRANSACTION { get; set; }
        public long NNEWSUBTRANS { get; set; }
        /// <summary>
        /// A free string, so any row-state text is accepted.
        /// </summary>
        public string ROWSTATE { get; set; }
    }
}
