/*
 * Bundles the parameters passed with a journal action: voucher, main and detail identifiers, firm
 * number, financial year, user action, code and entry flags as strings, and an int Income.
 */
using System;

namespace Model
{
    /// <summary>JournalParam: the values DAL and BLL set and read on it.</summary>
    public class JournalParam
    {
        public string icjournalvoucher { get; set; }
        public string icjournalmain { get; set; }
        public int Income { get; set; }
        public string icfirmnumber { get; set; }
        public string icfinancialyear { get; set; }
        public string icuseraction { get; set; }
        public string icjournaldetail { get; set; }
        public string CHSNSACCODE { get; set; }
        public string icEntryPassed { get; set; }
        /// <summary>
        /// bImage and bPdf are strings, not bools, so they carry whatever text the caller sets.
        /// </summary>
        public string bImage { get; set; }
        public string bPdf { get; set; }
        public string OptionType { get; set; }
    }
}
