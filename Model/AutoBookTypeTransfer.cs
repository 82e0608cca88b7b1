/*
 * Describes one securities transfer between two clients. It carries the exchange, book type and
 * settlement of the entry, the scrip and ISIN, quantity, and depository and cheque details. It
 * also has a transfer flag and date, plus separate receiving and giving groups of exchange, book
 * type and settlement. Every value is an independent public property with no checks.
 */
using System;

namespace Model
{
    public class AutoBookTypeTransfer
    {
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public double NSETTLEMENT { get; set; }
        public double NTRANSACTION { get; set; }
        public double NSUBTRANSACTNO { get; set; }
        public double NSUBTRANS { get; set; }
        /// <summary>
        /// Both dates hold DateTime.MinValue if never set.
        /// </summary>
        public DateTime DTRANDATE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CTOCLIENTCODE { get; set; }
        public string CTOCLIENTNAME { get; set; }
        public string CFROMCLIENTCODE { get; set; }
        public string CFROMCLIENTNAME { get; set; }
        public string CISINCODE { get; set; }
        /// <summary>
        /// NTRANSFERQTY and NFINALQTY are separate doubles; nothing here derives the final quantity
        /// from the transfer quantity.
        /// </summary>
        public double NTRANSFERQTY { get; set; }
        public string CDPCODE { get; set; }
        public string CDPID { get; set; }
        public double NCHEQUENO { get; set; }
        public double NTRANSACTNO { get; set; }
        public string CTRANSFERFLAG { get; set; }
        public DateTime DTRANSFERDATE { get; set; }
        public string CGIVDEPOSITORY { get; set; }
        public string CRECDEPOSITORY { get; set; }
        public string CALLOCCODE { get; set; }
        public string CDEMAT { get; set; }
        public string CLOCKRECORD { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CRECFROM { get; set; }
        public string CRECEXCHCODE { get; set; }
        public string CRECBOOKTYPE { get; set; }
        public string CRECBOOKTYPECODE { get; set; }
        public double NRECSETTLEMENT { get; set; }
        public string CGIVENTO { get; set; }
        public string CGIVEXCHCODE { get; set; }
        public string CGIVBOOKTYPE { get; set; }
        public string CGIVBOOKTYPECODE { get; set; }
        public double NGIVSETTLEMENT { get; set; }
        public double NFINALQTY { get; set; }
        /// <summary>
        /// The only int here, and cGivbrcode the only lower-case code, next to the upper-case
        /// column style of the rest.
        /// </summary>
        public int nOriginatedfrom { get; set; }
        public string cGivbrcode { get; set; }
    }
}
