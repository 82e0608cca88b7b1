/*
 * Bundles grid filter settings as settable properties, including a DateTime range, int switches,
 * strings and two string lists; no member is computed from another.
 */
using System;

namespace Model
{
    /// <summary>FinancialGridFilter: the values DAL and BLL set and read on it.</summary>
    public class FinancialGridFilter
    {
        public string OptionType { get; set; }
        public string OOWNCODE { get; set; }
        /// <summary>
        /// IsDashBoad is a bool, so it defaults to false.
        /// </summary>
        public bool IsDashBoad { get; set; }
        public string acczoomoption { get; set; }
        public string strSub { get; set; }
        public string strMain { get; set; }
        /// <summary>
        /// StartDate and EndDate are non-nullable and unchecked, so an unset pair reads as
        /// DateTime.MinValue for both.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int IgnoreFirmNumber { get; set; }
        public int AngleSelection { get; set; }
        public int DataSessionID { get; set; }
        public string strBackEnd { get; set; }
        public string strDbFalias { get; set; }
        public int IgnoreStartDate { get; set; }
        public int IgnoreExchange { get; set; }
        public int PerticularExchange { get; set; }
        public string ExchangeName { get; set; }
        public int PerticularBranch { get; set; }
        public string BranchCode { get; set; }
        public string FirmCodes { get; set; }
        public int tnEconfirmFlag { get; set; }
        public string PreFinancialYear { get; set; }
        public string ReportOrderBy { get; set; }
        public int tnOnlyactiveclients { get; set; }
        public string OptionName { get; set; }
        public int tnFinanceDematDos { get; set; }
        public string SendOuput { get; set; }
        /// <summary>
        /// Both lists start as null because there is no initializer or constructor, so calling Add
        /// on them before assigning a List throws NullReferenceException.
        /// </summary>
        public System.Collections.Generic.List<string> lstpOutPutLst { get; set; }
        public System.Collections.Generic.List<string> lstList { get; set; }
    }
}
