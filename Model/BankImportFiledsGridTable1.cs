/*
 * Holds one row of an imported bank statement for grid display, with a debit and a credit amount
 * as separate doubles.
 */
using System;

namespace Model
{
    public class BankImportFiledsGridTable1
    {
        public string ERROR { get; set; }
        public string BANKCODE { get; set; }
        /// <summary>
        /// This is non-nullable, so an unset row shows DateTime.MinValue.
        /// </summary>
        public DateTime DTRANDATE { get; set; }
        public string CDESCRIPT { get; set; }
        public string CINSTRUNO { get; set; }
        public double NDEBIT { get; set; }
        public double NCREDIT { get; set; }
        public string CIMPORTED { get; set; }
        public string CNARRAT { get; set; }
        public string CUTRNUMBER { get; set; }
    }
}
