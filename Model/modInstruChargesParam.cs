using System;

namespace Model
{
    /// <summary>modInstruChargesParam: the values DAL and BLL set and read on it.</summary>
    public class modInstruChargesParam
    {
        public string cExchcode { get; set; }
        public string cIntstrumentType { get; set; }
        public string CHARGECODE { get; set; }
        public DateTime dStartDate { get; set; }
        public DateTime dEndDate { get; set; }
        public string nPercentage { get; set; }
    }
}
