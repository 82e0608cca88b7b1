using System;

namespace Model.SystemSupport
{
    /// <summary>modCreateNewFinancialYear: the values DAL and BLL set and read on it.</summary>
    public class modCreateNewFinancialYear
    {
        public string CFAYEAR { get; set; }
        public string CUSERNAME { get; set; }
        public string CPASSWORD { get; set; }
        public string CSERVICENAME { get; set; }
        public string firm_name { get; set; }
        public bool EXITINGRECROD { get; set; }
        public string CMESSAGE { get; set; }
    }
}
