/*
 * Carries one holding row for a client and scrip: identifiers are strings, the two quantities are
 * doubles and the period is a pair of DateTime values.
 */
using System;

namespace Model
{
    /// <summary>modClextraholdings: the values DAL and BLL set and read on it.</summary>
    public class modClextraholdings
    {
        public string NTRANSACTION { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CISINCODE { get; set; }
        public string CDPID { get; set; }
        public string CDPCODE { get; set; }
        public string CACCOUNTTYPE { get; set; }
        public double NPLEDGEQUANTITY { get; set; }
        public double NQUANTITY { get; set; }
        /// <summary>
        /// An unset date reads as DateTime.MinValue, not null, and nothing checks that DFROMDATE
        /// comes before DTODATE.
        /// </summary>
        public System.DateTime DFROMDATE { get; set; }
        public System.DateTime DTODATE { get; set; }
    }
}
