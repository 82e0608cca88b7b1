/*
 * Gathers one session's values as independent settable properties: connection and machine details,
 * several spellings of user and login identity, branch scope, firm details, and a block of strings
 * that start out with fixed texts. ModuleCode_SoftwareBehaviour is the only static member, so it
 * is shared by every instance, while everything else belongs to one object. No property is
 * computed from another, so whoever builds the object must fill each related property separately.
 */
namespace Model
{
    /// <summary>
    /// The signed-in user and his connection details, handed to every DAL and BLL object:
    /// the firm and financial year the data is read for, the database login, and the firm's
    /// and user's settings that reports and screens read.
    /// </summary>
    public class modUser
    {
        /// <summary>Module code the role check of the software behaviour screen asks for.</summary>
        public static string ModuleCode_SoftwareBehaviour { get; set; }

        // Connection and session
        public string FirmNumber { get; set; }
        /// <summary>
        /// FinancialYear is text, not a number, so any arithmetic on it needs parsing first.
        /// </summary>
        public string FinancialYear { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string DataString { get; set; }
        public string BranchID { get; set; }
        public string cLoginComputer { get; set; }
        public string lcLicVal { get; set; }
        /// <summary>
        /// OleClass and myCondition are bools that start false.
        /// </summary>
        public bool OleClass { get; set; }
        public bool myCondition { get; set; }
        /// <summary>
        /// dLicencedt and Accessdate are strings, so no date handling happens here.
        /// </summary>
        public string dLicencedt { get; set; }
        public string DirectoryPath { get; set; }
        /// <summary>
        /// LocalMacIp, IpAddress and MachineName are separate strings, and this class looks none of
        /// them up.
        /// </summary>
        public string LocalMacIp { get; set; }
        public string IpAddress { get; set; }
        public string MachineName { get; set; }
        public string GuiSessionId { get; set; }
        public string ProcessID { get; set; }
        public string Accessdate { get; set; }
        public string accyus5Name { get; set; }
        public string COMDBNAME { get; set; }
        public string COMDBSCHEMA { get; set; }
        public AppSchema appSchema { get; set; }

        // The user
        public int Userid { get; set; }
        /// <summary>
        /// Userid, an int, and the strings UserId and UserID are three separate properties because
        /// C# names are case-sensitive, so assigning one leaves the other two at their defaults.
        /// </summary>
        public string UserId { get; set; }
        public string UserID { get; set; }
        /// <summary>
        /// LoginId and LoginID are likewise distinct, as are LoginName, LogId and LogName, so code
        /// that reads one spelling sees nothing written to another.
        /// </summary>
        public string LoginId { get; set; }
        public string LoginID { get; set; }
        public string LoginName { get; set; }
        public string LogId { get; set; }
        public string LogName { get; set; }
        public string UserCode { get; set; }
        public string cUserName { get; set; }
        public string uid { get; set; }
        public string UserGroup { get; set; }
        public string UserRole { get; set; }
        public string UserType { get; set; }
        public string Level { get; set; }
        public string COPERATOR { get; set; }
        public string SCompanyCode { get; set; }
        public string ClientCode { get; set; }
        /// <summary>
        /// Commodity is an int and reads 0 when unset.
        /// </summary>
        public int Commodity { get; set; }
        /// <summary>
        /// IsNsdlAuthoriseUser and IgnoreDecimal start false.
        /// </summary>
        public bool IsNsdlAuthoriseUser { get; set; }
        public bool IgnoreDecimal { get; set; }

        // Branches the user may see
        public string branch_code { get; set; }
        public string LoginBranchCode { get; set; }
        public string TradeAllow { get; set; }
        /// <summary>
        /// BranchCodeList and BranchFilter are plain strings, and the class builds neither from the
        /// other; gcBranch_filter below is yet another separate one.
        /// </summary>
        public string BranchCodeList { get; set; }
        public string BranchFilter { get; set; }

        // The firm
        public string FirmNo { get; set; }
        public string BrkNumber { get; set; }
        public string CompanyName { get; set; }
        public string CompanyShortName { get; set; }
        public string ActiveFirmName { get; set; }
        public string CompanyAddress1 { get; set; }
        public string CompanyAddress2 { get; set; }
        public string CorrAddres1 { get; set; }
        public string CompanyWebsite { get; set; }
        public string Country { get; set; }
        public string PANNumber { get; set; }
        public string CINNumber { get; set; }
        public string ComplianceOfficer { get; set; }
        public string ComplianceEmail { get; set; }
        public string CompliancePhone { get; set; }
        /// <summary>
        /// FromEmailAddress and FromEmailDisplayName are stored apart, and nothing here pairs or
        /// validates them.
        /// </summary>
        public string FromEmailAddress { get; set; }
        public string FromEmailDisplayName { get; set; }
        public string gcClient_filter { get; set; }
        public string gcBranch_filter { get; set; }
        /// <summary>The address the application is reached at; download links are built on it.</summary>
        public string MyUri { get; set; }
        /// <summary>The segment the user works in; the exchange parameter setup logs its history under it.</summary>
        public string VSEGMENTNAME { get; set; }

        // Values not in the source, written for this build: the derivatives market screen's user actions
        // (as its older copy compares them: "0" add, "1" delete, "2" edit), its blank and space texts, and the
        // procedure, parameter, cursor and table names it reads off the user, each holding its own name.
        public string ActionAdd { get; set; } = "0";
        /// <summary>
        /// The initializers run for every new instance, so each modUser starts with "0", "1" and
        /// "2". Reassigning one changes comparisons only for that object.
        /// </summary>
        public string ActionDelete { get; set; } = "1";
        public string ActionEdit { get; set; } = "2";
        public string span { get; set; } = "";
        public string spaceLiteral { get; set; } = " ";
        /// <summary>
        /// Each of these starts equal to its own property name; for example, Table holds "Table".
        /// The value is a literal, so renaming a property leaves its value unchanged, and the name
        /// and value then differ.
        /// </summary>
        public string AgriCommodity { get; set; } = "AgriCommodity";
        public string BSEFTRADINGCODE { get; set; } = "BSEFTRADINGCODE";
        public string Baseunit { get; set; } = "Baseunit";
        public string BillContractAddSP { get; set; } = "BillContractAddSP";
        public string Bloombergcode { get; set; } = "Bloombergcode";
        public string BookFik { get; set; } = "BookFik";
        public string CUSTODIANCODE { get; set; } = "CUSTODIANCODE";
        public string Cashsearchcode { get; set; } = "Cashsearchcode";
        public string ClBalValue { get; set; } = "ClBalValue";
        public string CommodityT2T { get; set; } = "CommodityT2T";
        public string Cusipcode { get; set; } = "Cusipcode";
        /// <summary>
        /// These names are settable, so any of them can be overridden on one instance, and a reader
        /// then gets the new text instead of the property's name.
        /// </summary>
        public string DataBaseCursor { get; set; } = "DataBaseCursor";
        public string Demat { get; set; } = "Demat";
        public string Exchstockdetail { get; set; } = "Exchstockdetail";
        public string ExcludeSTT { get; set; } = "ExcludeSTT";
        public string GENERALDENOMINATOR { get; set; } = "GENERALDENOMINATOR";
        public string GENERALNUMERATOR { get; set; } = "GENERALNUMERATOR";
        public string Infoperiod { get; set; } = "Infoperiod";
        public string Instrutype { get; set; } = "Instrutype";
        public string Internalcode { get; set; } = "Internalcode";
        public string Multiplier { get; set; } = "Multiplier";
        public string NetSaudaPurchaseValue { get; set; } = "NetSaudaPurchaseValue";
        public string NetSaudaSellValue { get; set; } = "NetSaudaSellValue";
        public string NowCommodityGrp { get; set; } = "NowCommodityGrp";
        public string OpBalValue { get; set; } = "OpBalValue";
        public string Option { get; set; } = "Option";
        public string Phyexpirydate { get; set; } = "Phyexpirydate";
        public string Pricedenominator { get; set; } = "Pricedenominator";
        public string Pricenumerator { get; set; } = "Pricenumerator";
        public string Purssaleamt { get; set; } = "Purssaleamt";
        public string Purssaleamtcd { get; set; } = "Purssaleamtcd";
        public string Purssaleamtsl { get; set; } = "Purssaleamtsl";
        public string RMSFEE { get; set; } = "RMSFEE";
        public string Reuterscode { get; set; } = "Reuterscode";
        public string Seedolcode { get; set; } = "Seedolcode";
        public string Subinstrutype { get; set; } = "Subinstrutype";
        /// <summary>
        /// Table and Option share their names with common identifiers, but here they are ordinary
        /// string properties preset to "Table" and "Option".
        /// </summary>
        public string Table { get; set; } = "Table";
        public string Tradeablelot { get; set; } = "Tradeablelot";
        public string Unitofmeasurement { get; set; } = "Unitofmeasurement";
        public string Unitoftrading { get; set; } = "Unitoftrading";
        public string clearingcode { get; set; } = "clearingcode";
        public string exchangetoken { get; set; } = "exchangetoken";
        public string exemptjournal { get; set; } = "exemptjournal";
        public string physical { get; set; } = "physical";
        public string scripcode { get; set; } = "scripcode";
        public string scripexpirydate { get; set; } = "scripexpirydate";
        public string scripname { get; set; } = "scripname";
        public string shortscripname { get; set; } = "shortscripname";
    }
}
