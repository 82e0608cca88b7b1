using System;

namespace Model
{
    /// <summary>CashBankParam: the values DAL and BLL set and read on it.</summary>
    public class CashBankParam
    {
        public string icuseraction { get; set; }
        public string iccashbankvouchernumber { get; set; }
        public string iccashbankmain { get; set; }
        public string iccashbankdetail { get; set; }
        public bool icAutoVoucher { get; set; }
        public string icfirmnumber { get; set; }
        public string icfinancialyear { get; set; }
        public string bImage { get; set; }
        public string bPdf { get; set; }
    }
}
