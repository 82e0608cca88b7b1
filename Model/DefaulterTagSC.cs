/*
 * Holds one client's defaulter tracking row: hierarchy codes, debit and receipt amounts, counters,
 * and the tag with its date.
 */
using System;

namespace Model
{
    public class DefaulterTagSC
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CFAMILY { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADCODE { get; set; }
        public string CINTROCODE { get; set; }
        public string CRELATCODE { get; set; }
        public DateTime DTRDATE { get; set; }
        public double NDEBITAMT { get; set; }
        /// <summary>
        /// NTOTTIMES and NAUTOCLEAR are ints that start at 0.
        /// </summary>
        public int NTOTTIMES { get; set; }
        public DateTime DMAXDATE { get; set; }
        public double NRECEIPT { get; set; }
        public int NAUTOCLEAR { get; set; }
        public string CDEFAULTERTAG { get; set; }
        public DateTime DDEFTAGDATE { get; set; }
        /// <summary>
        /// NTOTRECEIPT is stored separately from NRECEIPT, and the class never adds one into the
        /// other.
        /// </summary>
        public double NTOTRECEIPT { get; set; }
    }
}
