using System;

namespace Model
{
    /// <summary>PaymentBatchReInit: the values the BLL sets and reads on it.</summary>
    public class PaymentBatchReInit
    {
        public string CVOUCHERNUMBER { get; set; }
        public long NBATCHNUMBER { get; set; }
        public string CEXPORTFILENAME { get; set; }
        public string CPAYMENTEXPORTEDBY { get; set; }
        public DateTime DEXPOREDON { get; set; }
    }
}
