using System;

namespace Model
{
    /// <summary>BankRecoVoucherDateRequestSC: the values DAL and BLL set and read on it.</summary>
    public class BankRecoVoucherDateRequestSC
    {
        public DateTime TransDateFrom { get; set; }
        public DateTime TransDateTo { get; set; }
    }
}
