using System;

namespace Model
{
    /// <summary>GetChequeBookMaster: the values DAL and BLL set and read on it.</summary>
    public class GetChequeBookMaster
    {
        public string BankCode { get; set; }
        public double BookNumber { get; set; }
        public double StartNum { get; set; }
        public double EndNum { get; set; }
        public string icuact { get; set; }
        public int NROWNUMBER { get; set; }
        public string BankName { get; set; }
    }
}
