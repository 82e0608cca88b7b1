/*
 * Holds one security's identifiers, exchange, book type and flags as twenty string properties.
 * Values such as NFACEVALUE, NMARKLOT, NBOOKEXIST and NBREAKUP are text here rather than numbers.
 */
using System;

namespace Model
{
    /// <summary>BookTypeTransfer: the values DAL and BLL set and read on it.</summary>
    public class BookTypeTransfer
    {
        public string cSecISIN { get; set; }
        public string cSecAppliSymbol { get; set; }
        public string cPanno { get; set; }
        public string cRemark { get; set; }
        public string CINTERNALCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        /// <summary>
        /// Although named with N, these are strings, so parse them before numeric use and expect
        /// null when never set.
        /// </summary>
        public string NFACEVALUE { get; set; }
        public string NMARKLOT { get; set; }
        public string CMARKETTYPE { get; set; }
        public string CSTKCODE { get; set; }
        public string CSYMBOL { get; set; }
        public string CSERIES { get; set; }
        public string CEXCHANGE { get; set; }
        public string CBOOKTYPE { get; set; }
        public string CBOOKSHORT { get; set; }
        public string CACTIVE { get; set; }
        /// <summary>
        /// NBOOKEXIST and NBREAKUP are stored as text, so comparisons against them are string
        /// comparisons unless parsed first.
        /// </summary>
        public string NBOOKEXIST { get; set; }
        public string NBREAKUP { get; set; }
        public string CBROKSHORT { get; set; }
    }
}
