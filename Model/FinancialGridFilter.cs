using System;

namespace Model
{
    /// <summary>FinancialGridFilter: the values DAL and BLL set and read on it.</summary>
    public class FinancialGridFilter
    {
        public string OptionType { get; set; }
        public string strSub { get; set; }
        public string strMain { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string IgnoreFirmNumber { get; set; }
        public int AngleSelection { get; set; }
        public string DataSessionID { get; set; }
        public string strBackEnd { get; set; }
        public string strDbFalias { get; set; }
        public string IgnoreStartDate { get; set; }
        public string IgnoreExchange { get; set; }
        public string PerticularExchange { get; set; }
        public string ExchangeName { get; set; }
        public string PerticularBranch { get; set; }
        public string BranchCode { get; set; }
        public string FirmCodes { get; set; }
        public string tnEconfirmFlag { get; set; }
        public string PreFinancialYear { get; set; }
        public string ReportOrderBy { get; set; }
        public string tnOnlyactiveclients { get; set; }
        public string OptionName { get; set; }
        public int tnFinanceDematDos { get; set; }
        public string SendOuput { get; set; }
        public string lstpOutPutLst { get; set; }
        public string lstList { get; set; }
    }
}
