using System;

namespace Model
{
    public class InTaxCrBreakup
    {
        public string EMTRADES_BILLNO { get; set; }
        public DateTime TRDATE { get; set; }
        public DateTime Jvdate { get; set; }
        public string Jvnumber { get; set; }
        public string AccountCode { get; set; }
        public string AccountName { get; set; }
        public string cClientGstno { get; set; }
        public string cClientState { get; set; }
        public string cFirmGstno { get; set; }
        public string cfirmstate { get; set; }
        public string cDebitcode { get; set; }
        public string cDebitname { get; set; }
        public double nVOucheramt { get; set; }
        public double nCgstamt { get; set; }
        public double nSgstamt { get; set; }
        public double nIgstamt { get; set; }
        public double nUgstamt { get; set; }
        public string cBrCode { get; set; }
        public string cBrName { get; set; }
        public string Cinvoicenumber { get; set; }
        public DateTime Dinvoicedate { get; set; }
    }
}
