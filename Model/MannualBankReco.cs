/*
 * Holds one line of a manual bank reconciliation: transaction and realized dates, voucher and
 * cheque numbers, receipt and payment amounts, flag strings, reconciliation values, client
 * hierarchy codes, client bank details and a selection flag.
 */
using System;

namespace Model
{
    /// <summary>MannualBankReco: the values the BLL sets and reads on it.</summary>
    public class MannualBankReco
    {
        public DateTime DTRANSACTIONDATE { get; set; }
        public string CVOUCHERNUMBER { get; set; }
        public string CCHEQUENUMBER { get; set; }
        public double NRECEIPTAMOUNT { get; set; }
        public double NPAYMENTAMOUNT { get; set; }
        public string CDRCR { get; set; }
        public string CCONTRAFLAG { get; set; }
        /// <summary>
        /// NBANKRECO and NOLDBANKRECO are independent doubles. The class never copies one into the
        /// other, so keeping the earlier value is the caller's job.
        /// </summary>
        public double NBANKRECO { get; set; }
        public double NOLDBANKRECO { get; set; }
        public string CFIRMNUMBER { get; set; }
        public string CRECPAY { get; set; }
        public string CACCOUNTNAME { get; set; }
        public string CTERMCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CACCOUNTCODE { get; set; }
        public string CDESC1 { get; set; }
        public double NCASHBANKTYPE { get; set; }
        public string CENTRYPASSED { get; set; }
        public string CMAKERCHEQUER { get; set; }
        /// <summary>
        /// This is a non-nullable DateTime, so an unset date reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime DREALIZEDDATE { get; set; }
        public double NENTRYNUMBER { get; set; }
        public string RowData { get; set; }
        public string cClientbankcode { get; set; }
        public string cClientbankname { get; set; }
        public string cClientbankno { get; set; }
        /// <summary>
        /// This is stored as a string, unlike the DateTime fields above.
        /// </summary>
        public string cbankrecotime { get; set; }
        public bool isSelected { get; set; }
    }
}
