/*
 * Holds one reconciliation detail row as plain properties. It carries the same NTODELIVER,
 * NBENSTOCKS and NDIFFERENCE columns as StockRecoBenToDelSC.
 */
using System;

namespace Model
{
    /// <summary>StockRecoZoom: the values the BLL sets and reads on it.</summary>
    public class StockRecoZoom
    {
        public string CCLIENTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        /// <summary>
        /// NSETTLEMENT is int here but double in SpecialTermsCursor, so copying from there needs an
        /// explicit cast that drops any fraction.
        /// </summary>
        public int NSETTLEMENT { get; set; }
        public DateTime DTRANSACTIONDATE { get; set; }
        public double NTODELIVER { get; set; }
        public double NBENSTOCKS { get; set; }
        public double NDIFFERENCE { get; set; }
    }
}
