/*
 * Holds one row of a Dpc9 file conversion: book, client, exchange, scrip and ISIN text, a
 * DateTime, settlement and transaction numbers, and a _RowState string.
 */
using System;

namespace Model
{
    public class Dpc9fileconvert
    {
        public string cBooktype { get; set; }
        public string cCdslbook { get; set; }
        public string cClientid { get; set; }
        public string cClientname { get; set; }
        public DateTime cDate { get; set; }
        public string cExchange { get; set; }
        public string cIsincode { get; set; }
        public string cScripname { get; set; }
        /// <summary>
        /// nOrigqty is an int while nQuantity is a string, so comparing them needs a parse first.
        /// </summary>
        public int nOrigqty { get; set; }
        public string nQuantity { get; set; }
        public int nSettlement { get; set; }
        public int nTransno { get; set; }
        public string _RowState { get; set; }
    }
}
