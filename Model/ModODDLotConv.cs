/*
 * Holds one trade line with a date, CBUYSELL, scrip details, quantity and rate, plus an ErrorFlag
 * string stored alongside the row.
 */
using System;

namespace Model
{
    public class ModODDLotConv
    {
        public string ErrorFlag { get; set; }
        public DateTime CDATE { get; set; }
        public string CBUYSELL { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CSHORTNAME { get; set; }
        public double NQUANTITY { get; set; }
        public double NRATE { get; set; }
    }
}
