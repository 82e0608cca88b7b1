/*
 * Carries one row of cheque and voucher data as plain auto-properties with no logic, so every
 * field keeps its type default until set: null for strings, 0 for the double amounts and
 * DateTime.MinValue for DVOUCHERDATE.
 */
using System;

namespace Model
{
    public class getHighLowChequeDtls
    {
        public string Vouchertype { get; set; }
        public string Grpamt { get; set; }
        public double CrPmt { get; set; }
        public string cChequeno { get; set; }
        /// <summary>
        /// Stored as a string, unlike DVOUCHERDATE, so no date parsing or validation happens here
        /// and any text, including an empty one, is kept as given.
        /// </summary>
        public string dChequedate { get; set; }
        public string cClientcode { get; set; }
        public string cClientname { get; set; }
        public string cVouchernumber { get; set; }
        public string cCashbankCode { get; set; }
        public string cCrdrcode { get; set; }
        public DateTime DVOUCHERDATE { get; set; }
        public string CVOUCHERNUMBER { get; set; }
        public string CACCOUNTCODE { get; set; }
        public string CACCOUNTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CBANKNAME { get; set; }
        public string CDESCRIPT1 { get; set; }
        public string CDESCRIPT2 { get; set; }
        public string CDESCRIPT3 { get; set; }
        public string CDESCRIPT4 { get; set; }
        public double NCREDIT { get; set; }
        public string CBANKCODE { get; set; }
        public string CCHEQUE { get; set; }
        public string CBANKACCOUNTNUMBER { get; set; }
        public double NCASHBANKTYPE { get; set; }
        public string CDEPOSITBANKCODE { get; set; }
        public string CCLIENTBANK { get; set; }
        public string CTERMINALCODE { get; set; }
    }
}
