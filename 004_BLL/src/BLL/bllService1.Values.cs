/*
 * Holds the fixed strings bllService1 works with: error texts, key names, column captions and two
 * markers. Every member is a private const, so none of these values can change at run time and
 * none is visible outside the class.
 */
namespace BLL
{
    // Values not in the source, written for this build: the ageing export's messages, names and default captions (own names; captions followed by the layouts' separator "*"), start status, CSV writer success mark ("00") and exception prefix.
    public partial class bllService1
    {
        /// <summary>
        /// The value repeats its own identifier, as do CR_XML_NAME, CR_XML_NAME_WITHDATE and
        /// FILE_UPLOAD, so renaming the constant and editing its text are separate changes.
        /// </summary>
        private const string CR_COMPANY_CSV_NAME = "CR_COMPANY_CSV_NAME";
        /// <summary>
        /// Each error text ends in a space, so several joined end to end read as separate
        /// sentences, for example "Company not selected. Financial year not selected. ".
        /// </summary>
        private const string CR_COMPANY_SELECTION_ERR = "Company not selected. ";
        private const string CR_FY_SELECTION_ERR = "Financial year not selected. ";
        private const string CR_INVALID_DATASTRING = "Invalid data string. ";
        private const string CR_INVALID_PASSWORD = "Invalid password. ";
        private const string CR_INVALID_USERNAME = "Invalid user name. ";
        private const string CR_XML_NAME = "CR_XML_NAME";
        private const string CR_XML_NAME_WITHDATE = "CR_XML_NAME_WITHDATE";
        /// <summary>
        /// Every caption is its own name followed by the star, and the star is part of the
        /// constant, so any comparison against these values has to include it.
        /// </summary>
        private const string ColAddress1 = "ColAddress1*";
        private const string ColAddress2 = "ColAddress2*";
        private const string ColAddress3 = "ColAddress3*";
        private const string ColAmount = "ColAmount*";
        private const string ColAsondays = "ColAsondays*";
        private const string ColBranchCode = "ColBranchCode*";
        private const string ColBranchName = "ColBranchName*";
        private const string ColCity = "ColCity*";
        private const string ColClientFamilyCode = "ColClientFamilyCode*";
        private const string ColClientName = "ColClientName*";
        private const string ColCompanyFilter = "ColCompanyFilter*";
        private const string ColCreditBal = "ColCreditBal*";
        private const string ColDPAccountNumber = "ColDPAccountNumber*";
        private const string ColDPNumber = "ColDPNumber*";
        private const string ColDebitBal = "ColDebitBal*";
        private const string ColEmail = "ColEmail*";
        private const string ColFamilyName = "ColFamilyName*";
        private const string ColFirmDate = "ColFirmDate*";
        private const string ColFirmNumber = "ColFirmNumber*";
        private const string ColFlags = "ColFlags*";
        private const string ColFundtransferremark = "ColFundtransferremark*";
        private const string ColItFlag = "ColItFlag*";
        private const string ColMfFlag = "ColMfFlag*";
        private const string ColMobile = "ColMobile*";
        private const string ColPANNum = "ColPANNum*";
        private const string ColPin = "ColPin*";
        private const string ColSchemeName = "ColSchemeName*";
        private const string ColSessionId = "ColSessionId*";
        private const string ColState = "ColState*";
        private const string ColSubBrokerCode = "ColSubBrokerCode*";
        private const string ColSubBrokerName = "ColSubBrokerName*";
        private const string ColTermcode = "ColTermcode*";
        private const string Column_Header = "Column_Header*";
        private const string FILE_UPLOAD = "FILE_UPLOAD";
        /// <summary>
        /// Kept as a two-character string rather than a number, so the leading zero is part of the
        /// value.
        /// </summary>
        private const string c_VAILDCHARS = "00";
        /// <summary>
        /// Ends in a colon and a space so the exception text can be appended directly after it.
        /// </summary>
        private const string CUSTOM_EXCPTN_LOGPREFIX = "Exception: ";
    }
}
