/*
 * Holds client, trade and rel codes with a document number, two dates and an amount.
 */
using System;

namespace Model
{
    public class Reldate
    {
        public string clientcode { get; set; }
        public string tradecode { get; set; }
        public string relcode { get; set; }
        public long reldocumentno { get; set; }
        public DateTime lastdate { get; set; }
        public DateTime DTRANSACTIONDATE { get; set; }
        public double NAMOUNT { get; set; }
    }
}
