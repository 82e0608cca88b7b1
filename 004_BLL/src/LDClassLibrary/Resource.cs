// The values of this class are not in the source: they were written for this build, in their plainest working form.
namespace LDClassLibrary.Classes
{
    /// <summary>
    /// The service's resource values (bllService1): separators, file and column names, setting
    /// names, SQL pieces and message texts. Names that serve only as names hold their own name;
    /// files are named after the member; messages say what their name says.
    /// </summary>
    public static class Resource
    {
        // separators, quotes and extensions
        public const string strcolonDelimiter = ":";
        public const string strcomma = ",";
        public const string strunderscore = "_";
        public const string strpdfExt = ".pdf";
        public const string strQquote = "'";
        public const string strQquotee = "'";
        public const string strWithQuote = "', '";
        public const string strStringReplace = "'";
        public const string strDelimitter = "----------------------------------------";
        public const string stburl = " | ";

        // names in the liquidation letter's table and its row filter
        public const string strClientCode = "strClientCode";
        public const string strClientEmailId = "strClientEmailId";
        public const string strEmailIDsToSendEmailInLoop = "strEmailIDsToSendEmailInLoop";
        public const string strApprovedChannel = "strApprovedChannel";
        public const string strConnectedEmail = "strConnectedEmail";
        public const string strResult = "strResult";
        public const string strRRegMark = "strRRegMark";
        public const string strclientcode = strClientCode + " = '";
        public const string strHashSix = "strHashSix";
        public const string strqSIX = "strqSIX";
        public const string strMappingPoints = "strMappingPoints";
        public const string strColonTrueQuotes = "strColonTrueQuotes";
        public const string strClientIdPrefix = "strClientIdPrefix";
        public const string strApplicationNumber = "strApplicationNumber";
        public const string strTypeString = "strTypeString";

        // the service's own assembly, whose version GetVersion reads; it and the error log's
        // folder stand beside the application's base directory, which may end without a separator
        public const string strDllNameToCopyf = @"\BLL.dll";

        // settings, read under their own name
        public const string strAppSettingstblMailBeeBccId = "strAppSettingstblMailBeeBccId";
        public const string strPDSConnector = "strPDSConnector";
        public const string strAppSettingstblLDAuth = "strAppSettingstblLDAuth";
        public const string strAppSettingstblMailBeeSearchField = "strAppSettingstblMailBeeSearchField";
        public const string strAppSettingstblMailBeeLDAPServicePath = "strAppSettingstblMailBeeLDAPServicePath";
        public const string strSMSSendMsg = "strSMSSendMsg";
        public const string strmailSettings = "system.net/mailSettings";
        public const string strT1 = "T1";
        public const string strT2 = "T2";
        public const string strT3 = "T3";

        // the directory look-up's connections, table, SQL and names
        public const string m_ConnectionString = "m_ConnectionString";
        public const string str_PDSApplicationLDAccess = "str_PDSApplicationLDAccess";
        public const string strPDSBranch = "strPDSBranch";
        public const string strExec = "EXEC strExec '";
        public const string strEMPLOYEE_ID = "SELECT PASSWORD FROM modUser WITH (NOLOCK) WHERE EMPLOYEE_ID = '";
        public const string strNoLock = "'";
        public const string strSerchform = "{0}={1}";
        public const string strSAMACCOUNTNAME = "(sAMAccountName={0})";
        public const string strEmployeename = "strEmployeename";
        public const string strSizeLimit = "strSizeLimit";
        public const string strmemberOUequalstSA = "strmemberOUequalstSA";
        public const string stCNcommaOUequalsLBFS = "stCNcommaOUequalsLBFS";

        // files
        public const string strPath = "{0}" + strPDSBranch + ".xml";
        public const string strFileLogCAS = "strFileLogCAS.txt";
        public const string strZalraNixMailLogTxt = "strZalraNixMailLogTxt.txt";
        public const string strUserSettings = @"\strUserSettings";
        public const string strErrorLoglf = strUserSettings + @"\strErrorLoglf.txt";

        // the error log's lines
        public const string strRClientCode = "Client code: ";
        public const string strApplication = "Application: ";
        public const string strErrorMessage = "Error message: ";
        public const string strStackTrace = "Stack trace: ";
        public const string strMachineName = "Machine name: ";
        public const string strProcessorsCount = "Processors count: ";
        public const string strOSVersion = "OS version: ";
        public const string strWorkingSet = "Working set: ";
        public const string strShutdownStarted = "Shutdown started: ";
        public const string strStatusTrue = "True";
        public const string strStatusFalse = "False";
        public const string strUserName = "User name: ";
        public const string strTime = "Time: ";
        public const string strErrorOccurringatLine = ":line ";

        // messages and log texts
        public const string strSuccessfullyMailSent = "Successfully mail sent";
        public const string strErrorOccurredWhileProcessing = "Error occurred while processing: ";
        public const string strError = "Error";
        public const string strErrorOccurredWhileSendingMail = "Error occurred while sending mail: ";
        public const string strErrorFileName = " File name: ";
        public const string strMailCancelTo = " Mail cancelled to ";
        public const string strMailSentTo = " Mail sent to ";
        public const string strErrorOccurredWhileReadingDllVersion = "Error occurred while reading dll version: ";
        public const string strFaultExeption = " Fault exception in ";
        public const string strTestLdBll = "strTestLdBll";
        public const string strDllNotFoundToRead = " Dll not found to read";
        public const string strLDAPLoginUSERSearchPASSWORDPATH = "LDAP login USER {0} PASSWORD {1} PATH {2} SEARCH {3}";
        public const string strLDAPLogsIfelese = "LDAP logs if else";
        public const string strLDAPLogsIf = "LDAP logs if";
        public const string stwithre0 = " with record 0";
        public const string strerrorlogin = " error login ";
        public const string strNoSuchUser = "No such user";
        public const string strUserAthunticatedbutimpropermappinginDS = "User authenticated but improper mapping in DS";
        public const string stUserAthunticatedbutimpropermappinginDS = "User authenticated but improper mapping in DS";
    }
}
