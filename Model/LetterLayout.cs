/*
 * Holds one letter layout record as plain settable properties: a name and code, layout bytes, two
 * default markers kept as strings, a sequence number, ten numbered text lines, and bank and
 * control values.
 */
using System;

namespace Model
{
    /// <summary>LetterLayout: the values DAL and BLL set and read on it.</summary>
    public class LetterLayout
    {
        public string LayoutName { get; set; }
        public string NReportCode { get; set; }
        /// <summary>
        /// Null until set; the auto-property keeps the given array reference rather than a copy.
        /// </summary>
        public byte[] LayoutStream { get; set; }
        public string LCDefault { get; set; }
        public string IsDefault { get; set; }
        public int sequenceno { get; set; }
        public string code { get; set; }
        public string line1 { get; set; }
        public string line2 { get; set; }
        public string line3 { get; set; }
        public string line4 { get; set; }
        public string line5 { get; set; }
        public string line6 { get; set; }
        public string line7 { get; set; }
        public string line8 { get; set; }
        public string line9 { get; set; }
        public string line10 { get; set; }
        public string bank { get; set; }
        public string control { get; set; }
    }
}
