using System;

namespace Model
{
    /// <summary>PayDetFundTransBankSel: the values DAL and BLL set and read on it.</summary>
    public class PayDetFundTransBankSel
    {
        public string CVOUCHERSERIES { get; set; }
        public string CVOUCHERNUMBER { get; set; }
        public string icnarration4 { get; set; }
        public string CTRANSFERMODE { get; set; }
        public string CACCEPTEDMODE { get; set; }
        public string CTRANSFERBANK { get; set; }
        public string CTRANSFERTOBANK { get; set; }
        public string NPRODUCTCODE { get; set; }
        public string CCLIENTCODE { get; set; }
    }
}
