/*
 * Holds one imported bank-statement row for a grid, with separate debit and credit columns. It
 * uses NDRAMOUNT, NCRAMOUNT and CCHEQUENO rather than Table1's NDEBIT, NCREDIT and CINSTRUNO.
 */
using System;

namespace Model
{
    public class BankImportFiledsGridTable2
    {
        public string ERROR { get; set; }
        public string BANKCODE { get; set; }
        public DateTime DTRANDATE { get; set; }
        public string CDESCRIPT { get; set; }
        public string CNARRAT { get; set; }
        public string CCHEQUENO { get; set; }
        public string CIMPORTED { get; set; }
        public double NDRAMOUNT { get; set; }
        public double NCRAMOUNT { get; set; }
        public string CUTRNUMBER { get; set; }
    }
}
