/*
 * Holds one client's margin row: an error flag and codes as strings, a non-nullable date, and
 * margin figures as doubles.
 */
using System;

namespace Model
{
    public class tblExspanmarginSC
    {
        public string ErrorFlag { get; set; }
        public string EXCHCODE { get; set; }
        public string cClientcode { get; set; }
        /// <summary>
        /// EXCHCODE and cExchcode are separate properties, even though their names differ only in
        /// case.
        /// </summary>
        public string cExchcode { get; set; }
        public DateTime dDtoftran { get; set; }
        public double nActualmvmmargin { get; set; }
        public double nActualspanmargin { get; set; }
        public double nMvmmargin { get; set; }
        public double nPremiummargin { get; set; }
        /// <summary>
        /// nProductcode is a double in this class.
        /// </summary>
        public double nProductcode { get; set; }
        public double nSpanmargin { get; set; }
        public double NMTMLOSS { get; set; }
        public double NDELIVERYMARGIN { get; set; }
        public string CFIRMNUMBER { get; set; }
    }
}
