/*
 * Holds one charge row: a selection flag, codes, a copy count, a print date, JVAMOUNT and four tax
 * amounts, all as plain settable properties.
 */
using System;

namespace Model
{
    /// <summary>Printingchrgjv: the values the BLL sets and reads on it.</summary>
    public class Printingchrgjv
    {
        public bool _NSEL { get; set; }
        public string OOWNCODE { get; set; }
        /// <summary>
        /// NOOFCOPIES is a short, so it cannot store values above 32767.
        /// </summary>
        public short NOOFCOPIES { get; set; }
        public string CBRCODE { get; set; }
        public string REPORTNAME { get; set; }
        public string REPORTCODE { get; set; }
        public DateTime DPRINTDATE { get; set; }
        /// <summary>
        /// JVAMOUNT and the four N*TAX values are separate doubles, and nothing here sums them or
        /// keeps them consistent.
        /// </summary>
        public double JVAMOUNT { get; set; }
        public string BROKCODE { get; set; }
        public double NCGSTTAX { get; set; }
        public double NSGSTTAX { get; set; }
        public double NIGSTTAX { get; set; }
        public double NUGSTTAX { get; set; }
    }
}
