/*
 * Carries one wide row of demat delivery data: client and branch identity, depository codes, scrip
 * and exchange details, settlement and transaction numbers, several dates, and many quantity and
 * value columns. Every member is an independent auto-property, so no quantity is derived here. For
 * example, NTOBEGIVEN is not recomputed when NDELQTY or NHOLD change. Unset values read as null,
 * 0, 0.0 or DateTime.MinValue, depending on type.
 */
using System;

namespace Model
{
    public class ModDematDetails
    {
        public string CCLIENTNAME { get; set; }
        /// <summary>
        /// ndeleterecords and nDeleteRecord differ only in letter case, and C# treats them as two
        /// separate ints, so setting one leaves the other at its own value.
        /// </summary>
        public int ndeleterecords { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CDEMATGRADE { get; set; }
        public double FINBALANCE { get; set; }
        public string CPAYOUTSTATUS { get; set; }
        public string CPOAACCOUNT { get; set; }
        public string CBENDPCODE { get; set; }
        public string CBENDPID { get; set; }
        public string CGIVDEPOSITORY { get; set; }
        public string CCLIENTDPCODE { get; set; }
        public string CCLIENTDPID { get; set; }
        public string CCLIENTGIVDEPOSITORY { get; set; }
        public int NPRODUCTCODE { get; set; }
        public int RowId { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CRECFROM { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        /// <summary>
        /// CEXCHCODE and CEXCHANGECODE are likewise two independent strings.
        /// </summary>
        public string CEXCHCODE { get; set; }
        public string CEXCHANGECODE { get; set; }
        public string CEXCHOPERATION { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public double NSETTLEMENT { get; set; }
        public double NTRANSACTIONNO { get; set; }
        public DateTime DTRANSACTIONDATE { get; set; }
        public double NSTKPICKUP { get; set; }
        public string CISINCODE { get; set; }
        public int NEXPRODUCTCODE { get; set; }
        public double NMARKETRATE { get; set; }
        public double NBENTRANSFER { get; set; }
        public DateTime DPAYOUTDATE { get; set; }
        public double NSIPDELQTY { get; set; }
        public string CRECFROMCLIENTNAME { get; set; }
        public string CRECFROMBRANCHCODE { get; set; }
        public string CRECFROMCLIENTDPCODE { get; set; }
        public string CRECFROMCLIENTDPID { get; set; }
        public string CRECDEPOSITORY { get; set; }
        public int nRecfromProductcode { get; set; }
        public int NINDICATOR { get; set; }
        public int nDeleteRecord { get; set; }
        public double nEarlyPayin { get; set; }
        public string CBGCOLOR { get; set; }
        public string Sortorder { get; set; }
        public double nTotalqty { get; set; }
        public double nDemattrannumber { get; set; }
        public double nCuspaRecord { get; set; }
        public double NACTUALQTYREC { get; set; }
        public double NDELQTY { get; set; }
        public double NTOBEGIVEN { get; set; }
        public double NINTERRETENTION { get; set; }
        public double NBENACCT { get; set; }
        public double NFROMEXCHANGE { get; set; }
        /// <summary>
        /// NDEL is a string while the nearby N-prefixed quantities are doubles, so it holds text
        /// and takes part in no numeric arithmetic.
        /// </summary>
        public string NDEL { get; set; }
        public double NDELVALUE { get; set; }
        public double NHOLD { get; set; }
        public double NRUNNINGFROMEXCHANGE { get; set; }
        public double NEXDELIVERY { get; set; }
        public double NPICKUPDED { get; set; }
        public string CBENACCTEXIST { get; set; }
        public string CFIRMNUMBER { get; set; }
        public string CCDSLCLIENTID { get; set; }
        /// <summary>
        /// CDRCR is free text; nothing limits it to particular values.
        /// </summary>
        public string CDRCR { get; set; }
        /// <summary>
        /// NTRANSACTIONTTYPE is an int, ranging from -2,147,483,648 to 2,147,483,647, and defaults
        /// to 0.
        /// </summary>
        public int NTRANSACTIONTTYPE { get; set; }
    }
}
