/*
 * Holds one delivery line as plain properties: exchange and settlement keys, a scrip, a client, a
 * quantity and several pairs of depository codes.
 */
using System;

namespace Model
{
    /// <summary>ModPoaTrfSC: the values the BLL sets and reads on it.</summary>
    public class ModPoaTrfSC
    {
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CBOOKTYPE { get; set; }
        /// <summary>
        /// NSETTLEMENT, NTRANSACTION and NSUBTRANS are ints and default to 0.
        /// </summary>
        public int NSETTLEMENT { get; set; }
        public int NTRANSACTION { get; set; }
        public int NSUBTRANS { get; set; }
        public DateTime DTRANSACTIONDATE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        /// <summary>
        /// An int quantity, so it has no fractional part and no value beyond the int range.
        /// </summary>
        public int NGIVQTY { get; set; }
        public string CDPCODE { get; set; }
        public string CDPID { get; set; }
        public string CGIVDEPOSITORY { get; set; }
        public int NPRODUCTCODE { get; set; }
        public string CPRODUCTDESCRIPTION { get; set; }
        public string CPAYOUTSTATUSQUO { get; set; }
        public string CCLIENTGIVDEPOSITORY { get; set; }
        /// <summary>
        /// The normal and POA code pairs sit beside CDPCODE and CDPID. All are independent, so
        /// choosing which pair applies is left to the reader.
        /// </summary>
        public string CNORMALDPCODE { get; set; }
        public string CNORMALDPID { get; set; }
        public string CPOADPCODE { get; set; }
        public string CPOADPID { get; set; }
    }
}
