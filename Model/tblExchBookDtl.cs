/*
 * Holds one book and journal row: group, exchange, series and account codes as strings, four
 * non-nullable dates, a double settlement, numbered sub-broker codes and narrations, and an int
 * counter.
 */
using System;

namespace Model
{
    /// <summary>tblExchBookDtl: the values DAL and BLL set and read on it.</summary>
    public class tblExchBookDtl
    {
        public string CGROUPCODE { get; set; }
        /// <summary>
        /// Every date here is non-nullable, so each reads DateTime.MinValue until set.
        /// </summary>
        public DateTime DTRANDATE { get; set; }
        public DateTime DENDDATE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CGROUPNAME { get; set; }
        /// <summary>
        /// NSETTLEMENT is a double, while tnlevel1deduction is a string, so the deduction is held
        /// as text.
        /// </summary>
        public double NSETTLEMENT { get; set; }
        public string tnlevel1deduction { get; set; }
        public string SERIESCODE { get; set; }
        public string JVNUMBER { get; set; }
        public DateTime DJVDATE { get; set; }
        public string AccountCode { get; set; }
        /// <summary>
        /// The sub-broker codes are numbered 2 to 4, and the narrations 1 to 4.
        /// </summary>
        public string CSUBBROKCODE2 { get; set; }
        public string CSUBBROKCODE3 { get; set; }
        public string CSUBBROKCODE4 { get; set; }
        public string Narration1 { get; set; }
        public string Narration2 { get; set; }
        public string Narration3 { get; set; }
        public string Narration4 { get; set; }
        public int NCOUNTER { get; set; }
        public string CFIRMNUMBER { get; set; }
        public string NarrationCode { get; set; }
        public DateTime DOPENINGDATE { get; set; }
        public string DEFAULTSERIESCODE { get; set; }
        public string CSTATUS { get; set; }
    }
}
