/*
 * Holds one client's turnover amount for a transaction date, exchange and book type.
 */
using System;

namespace Model
{
    public class getTurnoverBreakup
    {
        public DateTime DTRANSACTONDATE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CMAINBOOKTYPECODE { get; set; }
        public string CBOOKTYPE { get; set; }
        /// <summary>
        /// NMAINVALLAN is a string, while NAMOUNT is a double.
        /// </summary>
        public string NMAINVALLAN { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public double NAMOUNT { get; set; }
    }
}
