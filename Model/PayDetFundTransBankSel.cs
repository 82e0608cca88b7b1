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
        public string CACCOUNTNUMBER { get; set; }
        public double NTOKENNUMBER { get; set; }
        public double NTRANSFERAMOUNT { get; set; }
        public double NNETMARGIN { get; set; }
        public double NGROSSEXPOSURE { get; set; }
        public double NPERMARGIN { get; set; }
        public double NTODAYDRCR { get; set; }
        public double NFORTHDRCR { get; set; }
        public double NLOWPOSSIBLE { get; set; }
        public double NREMPER { get; set; }
        public string CUSERNOTES { get; set; }
        public string CSTATUS { get; set; }
        public string FILTERED { get; set; }
    }
}
