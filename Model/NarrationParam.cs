/*
 * Holds one narration record's values as plain properties: four narration lines, purpose, reason
 * names, an amount and a posting account. indefaultermarking is a short and inchargeamount a
 * double; both start at zero, and every string starts null.
 */
using System;

namespace Model
{
    /// <summary>NarrationParam: the values DAL and BLL set and read on it.</summary>
    public class NarrationParam
    {
        public string icnarratcode { get; set; }
        public string icuact { get; set; }
        public string icfirmnumber { get; set; }
        public string icnarration1 { get; set; }
        public string icnarration2 { get; set; }
        public string icnarration3 { get; set; }
        public string icnarration4 { get; set; }
        public string icpurpose { get; set; }
        public string icreasonname { get; set; }
        public string icfinancialyear { get; set; }
        public string icreasonshortname { get; set; }
        public short indefaultermarking { get; set; }
        public double inchargeamount { get; set; }
        public string icpostingaccount { get; set; }
    }
}
