/*
 * Holds one stock movement row with exchange, book type, settlement, transaction, scrip, client,
 * hierarchy, ISIN and depository fields, plus quantities and transfer data. The class has no
 * behaviour, so every field keeps exactly what the caller assigns.
 */
using System;

namespace Model
{
    /// <summary>InsertStockDetails: the values the BLL sets and reads on it.</summary>
    public class InsertStockDetails
    {
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public int NSETTLEMENT { get; set; }
        /// <summary>
        /// NTRANSACTION and NSUBTRANSACTION are doubles, and NNEWTRANSACTION and NNEWSUBTRANS hold
        /// a second pair. Nothing here copies one pair into the other.
        /// </summary>
        public double NTRANSACTION { get; set; }
        public double NSUBTRANSACTION { get; set; }
        public DateTime DTRANSACTIONDATE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CTERMCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CDIRECTCLIENT { get; set; }
        public string CISINCODE { get; set; }
        public double NGIVQTY { get; set; }
        public string CDPCODE { get; set; }
        public string CDPID { get; set; }
        public double NSERIALNO { get; set; }
        public double NDEMATTRANSACT { get; set; }
        public string CTRANSFERFLAG { get; set; }
        /// <summary>
        /// DTRANSACTIONDATE and DTRANSFERDATE read DateTime.MinValue until set.
        /// </summary>
        public DateTime DTRANSFERDATE { get; set; }
        public string CRECDEPOSITORY { get; set; }
        public string CGIVDEPOSITORY { get; set; }
        public string CALLOCCODE { get; set; }
        /// <summary>
        /// The CTRF-prefixed fields and NTRFVALLAN are a separate set from CEXCHCODE, CBOOKTYPECODE
        /// and NSETTLEMENT. NTRFVALLAN is a double, while NSETTLEMENT is an int.
        /// </summary>
        public string CTRFEXCHANGE { get; set; }
        public string CTRFBOOKTYPECODE { get; set; }
        public double NTRFVALLAN { get; set; }
        public string CDEMAT { get; set; }
        public double NNEWTRANSACTION { get; set; }
        public double NNEWSUBTRANS { get; set; }
        public double NRECQTY { get; set; }
        public int NORIGINATEDFROM { get; set; }
        public string CLOCKRECORD { get; set; }
        /// <summary>
        /// NPRODUCTCODE is a string here despite its N prefix, and CBRANCHCODE1 is a second branch
        /// string beside CBRANCHCODE.
        /// </summary>
        public string NPRODUCTCODE { get; set; }
        public string CBRANCHCODE1 { get; set; }
    }
}
