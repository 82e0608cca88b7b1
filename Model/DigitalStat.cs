using System;

namespace Model
{
    /// <summary>DigitalStat: the values DAL and BLL set and read on it.</summary>
    public class DigitalStat
    {
        public int Status { get; set; }
        public string ErrorDescription { get; set; }
        public short ErrorCode { get; set; }
        public string CSubject { get; set; }
        public long TransactionID { get; set; }
        public string Email { get; set; }
    }
}
