using System;

namespace Model
{
    /// <summary>CreditDetailsParam: the values DAL and BLL set and read on it.</summary>
    public class CreditDetailsParam
    {
        public string cBankCode { get; set; }
        public string cOptionName { get; set; }
        public DateTime dTransactionDate { get; set; }
        public DateTime dFOPayoutDate { get; set; }
        public DateTime dCashPayoutDate { get; set; }
        public int nProductCode { get; set; }
        public string cFileName { get; set; }
        public string cProductDescription { get; set; }
    }
}
