/*
 * Holds one demat share in or out row in typed form. Transaction, sub-transaction and demat
 * transaction numbers are long, settlement, origin and product are int, and NCUSPARECORD is short.
 * It also has two DateTime values, a RowState string and an int row handle.
 */
using System;

namespace Model
{
    public class DematshareInOutEditDetZoom
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CDCCODE { get; set; }
        public string CDCNAME { get; set; }
        public string CDPCode { get; set; }
        /// <summary>
        /// NGIVQTY and NRECQTY are doubles that start at 0, so a row can carry fractional
        /// quantities and an unset quantity reads as 0.
        /// </summary>
        public double NGIVQTY { get; set; }
        public double NRECQTY { get; set; }
        public string CDPID { get; set; }
        public string CFLAG { get; set; }
        public string CDESC { get; set; }
        public DateTime DEXECDATE { get; set; }
        public DateTime DTOFTRAN { get; set; }
        public string CRECDEPOSITORY { get; set; }
        public string CGIVDEPOSITORY { get; set; }
        public long NTRANSACTION { get; set; }
        public long NSUBTRANS { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public int NSETTLEMENT { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CISINCODE { get; set; }
        public long NDEMATTRANSACT { get; set; }
        public string CALLOCCODE { get; set; }
        public int NORIGINATEDFROM { get; set; }
        public string CBRANCHCODE { get; set; }
        public int NPRODUCTCODE { get; set; }
        public string CDEMAT { get; set; }
        public short NCUSPARECORD { get; set; }
        public string CODE { get; set; }
        public int NRowhandle { get; set; }
        public string RowState { get; set; }
    }
}
