/*
 * Collects export options as string properties only, including startDate, endDate and
 * transactionDate. Every value, whether a date or a choice, travels as text and is interpreted by
 * whoever reads it. Nothing here sets defaults, validates the options or links them to one
 * another.
 */
using System;

namespace Model
{
    /// <summary>ClientExportParam: the values DAL and BLL set and read on it.</summary>
    public class ClientExportParam
    {
        /// <summary>
        /// startDate and endDate are plain strings, so nothing here checks that either parses as a
        /// date or that the start comes before the end.
        /// </summary>
        public string startDate { get; set; }
        public string endDate { get; set; }
        public string tcOptionType { get; set; }
        public string entireClient { get; set; }
        public string ClientCode { get; set; }
        public string exportDataFor { get; set; }
        public string IgnoreFirmNumber { get; set; }
        public string timeSelection { get; set; }
        public string exportCriteria { get; set; }
        public string firmSelection { get; set; }
        public string activeClient { get; set; }
        public string versionControl { get; set; }
        public string optionSelected { get; set; }
        public string internetClient { get; set; }
        public string autoSurveillance { get; set; }
        public string spanMargin { get; set; }
        public string BranchCode { get; set; }
        public string surveillance { get; set; }
        public string uccConfirmation { get; set; }
        public string transactionDate { get; set; }
        public string globalOnlineClient { get; set; }
        public string globalOfflineClient { get; set; }
        /// <summary>
        /// The tn-prefixed options are strings like the rest and stay null when a caller leaves
        /// them unset.
        /// </summary>
        public string tnConverttoonline { get; set; }
        public string tnClientvalidation { get; set; }
        public string tnMarginexportindicator { get; set; }
        public string tnUserDefined { get; set; }
        public string tnUserdefined1 { get; set; }
        public string tnSecurityPOA { get; set; }
        public string tnCheckKRAstaus { get; set; }
        public string tnIgnorepanstatusforMCX { get; set; }
        public string tnIncludeslbm { get; set; }
    }
}
