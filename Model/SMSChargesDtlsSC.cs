using System;

namespace Model
{
    /// <summary>SMSChargesDtlsSC: the values DAL and BLL set and read on it.</summary>
    public class SMSChargesDtlsSC
    {
        public string CVOUCHERNUMBER { get; set; }
        public string CDESCRIPTION { get; set; }
        public string CVOUCHERVALUE { get; set; }
    }
}
