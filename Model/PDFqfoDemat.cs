/*
 * Holds one row of transfer values plus address fields, with no formatting or validation. RowId
 * and the other ints default to 0, and TRANSFERDATE defaults to DateTime.MinValue.
 */
using System;

namespace Model
{
    public class PDFqfoDemat
    {
        public int RowId { get; set; }
        public string ClientCode { get; set; }
        public DateTime TRANSFERDATE { get; set; }
        public int VALLAN { get; set; }
        public string COMPCODE { get; set; }
        public string CLIENTNAME { get; set; }
        public string SHORTSCRIP { get; set; }
        public string ISINCODE { get; set; }
        public double RECQTY { get; set; }
        public double GIVQTY { get; set; }
        /// <summary>
        /// A long, while RowId is an int; copying SERIAL into an int needs a cast that overflows
        /// above int.MaxValue.
        /// </summary>
        public long SERIAL { get; set; }
        public string GIVDEPOSITORY { get; set; }
        public string RECDEPOSITORY { get; set; }
        public string DPCODE { get; set; }
        public string DPID { get; set; }
        public string TRANSFERFLAG { get; set; }
        public string BOOKTYPE { get; set; }
        public int NDEMATTYPE { get; set; }
        /// <summary>
        /// The same address members appear on PDFqfoFin, so address-handling code can read both
        /// classes by the same names.
        /// </summary>
        public string ADDRESS1 { get; set; }
        public string ADDRESS2 { get; set; }
        public string ADDRESS3 { get; set; }
        public string CSTATE { get; set; }
        public string CITY { get; set; }
        /// <summary>
        /// An int that defaults to 0 when never set.
        /// </summary>
        public int PINCODE { get; set; }
        public string COUNTRY { get; set; }
    }
}
