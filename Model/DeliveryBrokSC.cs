/*
 * Holds delivery brokerage data in two shapes on one object. One is a short set of setup fields:
 * exchange, book type, brokerage code, validity date, and transaction and product numbers. The
 * other is a longer set of display fields describing a transaction line.
 */
using System;

namespace Model
{
    /// <summary>DeliveryBrokSC: the values DAL and BLL set and read on it.</summary>
    public class DeliveryBrokSC
    {
        public string Cexchange { get; set; }
        public string Cbooktypecode { get; set; }
        public string BrokCode { get; set; }
        /// <summary>
        /// Dtdelvalidupto is a non-nullable DateTime and reads DateTime.MinValue when unset, while
        /// the line's Date below is a plain string.
        /// </summary>
        public DateTime Dtdelvalidupto { get; set; }
        public int NBroktransno { get; set; }
        public int NProductcode { get; set; }
        public string Clientcode { get; set; }
        public string Date { get; set; }
        public string Symbol { get; set; }
        public string Exchange { get; set; }
        public string DocumentNo { get; set; }
        public string Isin { get; set; }
        public string Series { get; set; }
        public string InstrumentName { get; set; }
        /// <summary>
        /// Quantity, Rate and every charge field are strings. Amounts keep whatever formatting they
        /// were given and must be parsed before any arithmetic.
        /// </summary>
        public string Quantity { get; set; }
        public string Rate { get; set; }
        public string Trancharges { get; set; }
        public string Otherchgs { get; set; }
        public string Brokernote { get; set; }
        public string Securitytransactiontax { get; set; }
        public string Cgstsgstigst { get; set; }
        public string Sebitax { get; set; }
        public string Stampduty { get; set; }
        public string Tds { get; set; }
        public string Interest { get; set; }
        public string Debit { get; set; }
        public string Buy { get; set; }
        public string Segment { get; set; }
        public string Settno { get; set; }
        public string Rowid { get; set; }
        public string Cbooktype { get; set; }
        public string Cproddesc { get; set; }
        /// <summary>
        /// Id is an int that starts at 0, and it is separate from the string Rowid.
        /// </summary>
        public int Id { get; set; }
    }
}
