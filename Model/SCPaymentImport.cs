using System;

namespace Model
{
    /// <summary>SCPaymentImport: the values DAL and BLL set and read on it.</summary>
    public class SCPaymentImport
    {
        public string inSelected { get; set; }
        public string icvoucherno { get; set; }
        public string idvoucherdate { get; set; }
        public string icbankcode { get; set; }
        public string ModeofTransfer { get; set; }
        public string icexchange { get; set; }
        public string icbranchcode { get; set; }
        public string icchequeno { get; set; }
        public string inamount { get; set; }
        public string iccontraentry { get; set; }
        public string icclientcode { get; set; }
        public string infundamount { get; set; }
        public string icdrcrindicator { get; set; }
        public string iccrdrindicator { get; set; }
        public string icnarration1 { get; set; }
        public string icnarration2 { get; set; }
        public string icnarration3 { get; set; }
        public string icnarration4 { get; set; }
        public string icbankreco { get; set; }
        public string icbounce { get; set; }
        public string icproductindicator { get; set; }
        public string lnSubProductcode { get; set; }
        public string icentryindicator { get; set; }
        public string nPurposecode { get; set; }
        public string icstatus { get; set; }
        public string Charges { get; set; }
        public string iccFiller4 { get; set; }
        public int incFiller6 { get; set; }
        public string BankDesc { get; set; }
        public string iccFiller { get; set; }
        public string iccFiller1 { get; set; }
        public string iccFiller2 { get; set; }
        public string iccFiller3 { get; set; }
        public string BankName { get; set; }
        public string BankAcNo { get; set; }
        public string TokenNo { get; set; }
    }
}
