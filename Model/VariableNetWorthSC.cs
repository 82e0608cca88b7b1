/*
 * Holds one row of a date, a segment and an NFUNDRETAINED amount stored as a double.
 */
using System;

namespace Model
{
    public class VariableNetWorthSC
    {
        public DateTime DTRANSACTIONDATE { get; set; }
        public string CSEGMENT { get; set; }
        public double NFUNDRETAINED { get; set; }
    }
}
