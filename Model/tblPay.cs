/*
 * A flat record with no logic and no checks. It holds a set of codes, each with a matching name
 * field, bank and account strings, three amount fields, and mode and status strings, all as public
 * settable properties.
 */
namespace Model
{
    /// <summary>tblPay: the values the BLL sets and reads on it.</summary>
    public class tblPay
    {
        public string Oowncode { get; set; }
        public string Fibsacct { get; set; }
        public string Brcode { get; set; }
        public string Dealercode { get; set; }
        public string Familycode { get; set; }
        public string Subcode { get; set; }
        public string Teamleadercode { get; set; }
        public string Introducercode { get; set; }
        /// <summary>
        /// PayReq and the Finamt fields are doubles, so they start at 0 and carry binary
        /// floating-point rounding; for example, 0.1 + 0.2 gives 0.30000000000000004 rather than
        /// 0.3.
        /// </summary>
        public double PayReq { get; set; }
        public string Token { get; set; }
        public string cLocationcode { get; set; }
        public string LasClient { get; set; }
        public string ITClient { get; set; }
        public string PayStatus { get; set; }
        public double Finamt { get; set; }
        public double Finamt1 { get; set; }
        public double Finamt2 { get; set; }
        public string PayMode { get; set; }
        public string FirmBank { get; set; }
        public string ClientBank { get; set; }
        public string ClientAcNo { get; set; }
        public string ClientCode { get; set; }
        /// <summary>
        /// IntraDay is an int rather than a bool, so any value can be stored here, not only 0 or 1.
        /// </summary>
        public int IntraDay { get; set; }
        public string Cregioncode { get; set; }
        public string Czonalcode { get; set; }
        public string Cregionname { get; set; }
        public string Czonalname { get; set; }
        public string Cbranchname { get; set; }
        public string Cfamilyname { get; set; }
        public string Csubfamilyname { get; set; }
        public string Cteamleadername { get; set; }
        public string Cintroducername { get; set; }
        public string Crelationshipname { get; set; }
        public string Cdealername { get; set; }
        public string Cnationalheadcode { get; set; }
        public string Cnationalheadname { get; set; }
        public string Cregionalheadcode { get; set; }
        public string Cregionalheadname { get; set; }
        public string Cregionalmanagercode { get; set; }
        public string Cregionalmanagername { get; set; }
        public string Careamanagercode { get; set; }
        public string Careamanagername { get; set; }
        public string Cbranchmanagercode { get; set; }
        public string Cbranchmanagername { get; set; }
        public string Cclusterheadcode { get; set; }
        public string Cclusterheadname { get; set; }
        public string Cteammanagercode { get; set; }
        public string Cteammanagername { get; set; }
        public string Cterminalcode { get; set; }
        public string Crelationshipcode { get; set; }
        public string Csubgroupcode { get; set; }
        /// <summary>
        /// cIfsccode and IFSCCode are separate properties, so setting one leaves the other
        /// unchanged.
        /// </summary>
        public string cIfsccode { get; set; }
        public string Cbankmodeoftransfer { get; set; }
        public string Crequestprocessed { get; set; }
        public string Csubfamily { get; set; }
        public string IFSCCode { get; set; }
        public string CSTATUS { get; set; }
        public string CAADHARNO { get; set; }
        public string CSOURCE { get; set; }
        /// <summary>
        /// DREQUESTDATE is text, so its format is whatever the setter wrote, and sorting on it
        /// compares characters rather than dates.
        /// </summary>
        public string DREQUESTDATE { get; set; }
        /// <summary>
        /// RowState is a free string, and nothing here restricts it to a set of values.
        /// </summary>
        public string RowState { get; set; }
    }
}
