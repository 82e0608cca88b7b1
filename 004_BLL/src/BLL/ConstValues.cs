// The values of this class are not in the source: they were written for this build; names that serve only as names hold their own name.
namespace BLL
{
    /// <summary>
    /// The ageing export's names (bllService1.getDebtCredtAnalysis): the columns its CSV layouts
    /// read and the captions they write, the file extension, the CSV writer's options and the
    /// option history's operation. The bank detail groups stand for several fields each, so each
    /// but the last ends in the layouts' field separator ("*").
    /// </summary>
    public static class ConstValues
    {
        /// <summary>
        /// Every member is a const string, so its text is compiled into each assembly that reads
        /// it; a changed value reaches other assemblies only after they are rebuilt.
        /// </summary>
        public const string ACCOUNT_NUM = "ACCOUNT_NUM";
        public const string ADDRESS = "ADDRESS";
        /// <summary>
        /// ADDRESS_COLUMN_HEADER is a separate string from ADDRESS, so an equality test can never
        /// take the caption name for the column name; the same holds for the other _COLUMN_HEADER
        /// pairs.
        /// </summary>
        public const string ADDRESS_COLUMN_HEADER = "ADDRESS_COLUMN_HEADER";
        public const string ADDRESS_COMMON = "ADDRESS_COMMON";
        public const string ADDRESS_COMMON_COLUMN_HEADER = "ADDRESS_COMMON_COLUMN_HEADER";
        public const string AMT_FIL_FOR_CROSSYEAR = "AMT_FIL_FOR_CROSSYEAR";
        public const string ANGLE_SEL = "ANGLE_SEL";
        /// <summary>
        /// ASONDAYS and AS_DAYS are two different strings, so a lookup keyed by one of them will
        /// not match the other.
        /// </summary>
        public const string ASONDAYS = "ASONDAYS";
        public const string AS_DAYS = "AS_DAYS";
        public const string BALANCE = "BALANCE";
        public const string BANK_NAME = "BANK_NAME";
        public const string BCR_AMT = "BCR_AMT";
        public const string BDC_AMT = "BDC_AMT";
        public const string BDR_AMT = "BDR_AMT";
        public const string BRANCH = "BRANCH";
        public const string BRANCH_CODE = "BRANCH_CODE";
        public const string BRANCH_NAME = "BRANCH_NAME";
        public const string BROKER_CODE = "BROKER_CODE";
        /// <summary>
        /// The trailing "*" is part of the value, so a layout that joins this group with the next
        /// one already has the separator: "BSEBANKDETAILS*" followed by "NSEBANKDETAILS*" reads as
        /// two fields split by "*".
        /// </summary>
        public const string BSEBANKDETAILS = "BSEBANKDETAILS*";
        /// <summary>
        /// This is the only bank detail group without the trailing "*", so it is the one that can
        /// end a layout without leaving a separator after it.
        /// </summary>
        public const string CDSLBANKDETAILS = "CDSLBANKDETAILS";
        public const string CHECK_NUM = "CHECK_NUM";
        public const string CITY = "CITY";
        public const string CITY_COLUMN_HEADER = "CITY_COLUMN_HEADER";
        public const string CLEARING_DATE = "CLEARING_DATE";
        public const string CLIENT_BANK_ACCOUNT_NO = "CLIENT_BANK_ACCOUNT_NO";
        public const string CLIENT_BANK_ACCT = "CLIENT_BANK_ACCT";
        public const string CLIENT_BANK_BRANCH = "CLIENT_BANK_BRANCH";
        public const string CLIENT_BANK_IFSC = "CLIENT_BANK_IFSC";
        public const string CLIENT_BANK_NAME = "CLIENT_BANK_NAME";
        public const string CLIENT_BIRTHDATE = "CLIENT_BIRTHDATE";
        public const string CLIENT_NAME = "CLIENT_NAME";
        public const string CLOSE_DATE = "CLOSE_DATE";
        public const string DCR_AMT = "DCR_AMT";
        public const string DC_FLAG = "DC_FLAG";
        public const string DISC_AMT = "DISC_AMT";
        public const string DIV_PENDING = "DIV_PENDING";
        public const string DOC_NUM = "DOC_NUM";
        public const string EMAIL = "EMAIL";
        public const string FAMILY_CODE = "FAMILY_CODE";
        public const string FAMILY_NAME = "FAMILY_NAME";
        public const string FIRM_ACCT_NO = "FIRM_ACCT_NO";
        public const string FIRM_AGEING_DATE_COL_H = "FIRM_AGEING_DATE_COL_H";
        public const string FIRM_BANK_ACCT = "FIRM_BANK_ACCT";
        public const string FIRM_BANK_BRANCH = "FIRM_BANK_BRANCH";
        public const string FIRM_DATE = "FIRM_DATE";
        public const string FIRM_IFSC = "FIRM_IFSC";
        public const string FIRM_NAME = "FIRM_NAME";
        public const string FIRM_NO = "FIRM_NO";
        public const string FLAGS = "FLAGS";
        public const string FUNDTRANSFERREMARK = "FUNDTRANSFERREMARK";
        public const string ID_FLAG = "ID_FLAG";
        public const string IT_FLAG = "IT_FLAG";
        public const string I_FLAG = "I_FLAG";
        /// <summary>
        /// Like BSEBANKDETAILS, this group and the two NSE groups below carry their own trailing
        /// "*".
        /// </summary>
        public const string MFBANKDETAILS = "MFBANKDETAILS*";
        public const string MF_FLAG = "MF_FLAG";
        public const string MK_FROM_DATE = "MK_FROM_DATE";
        public const string MK_TO_DATE = "MK_TO_DATE";
        public const string MOB = "MOB";
        public const string M_FLAG = "M_FLAG";
        public const string NARRATION_COMMON = "NARRATION_COMMON";
        public const string NSEBANKDETAILS = "NSEBANKDETAILS*";
        public const string NSEFNOBANKDETAILS = "NSEFNOBANKDETAILS*";
        public const string OFF = "OFF";
        public const string OPEN_DATE = "OPEN_DATE";
        public const string PAN = "PAN";
        public const string PENDING_DVDND_DAYS = "PENDING_DVDND_DAYS";
        public const string PIN = "PIN";
        public const string PIN_COLUMN_HEADER = "PIN_COLUMN_HEADER";
        public const string PO_FROM_DATE = "PO_FROM_DATE";
        public const string PO_TO_DATE = "PO_TO_DATE";
        public const string RES = "RES";
        public const string SA_FLAG = "SA_FLAG";
        public const string SCHEME_NAME = "SCHEME_NAME";
        public const string SEBI = "SEBI";
        /// <summary>
        /// SEBI1 and SEBI2 both begin with SEBI, so only an equality test, not StartsWith, tells
        /// them apart from SEBI.
        /// </summary>
        public const string SEBI1 = "SEBI1";
        public const string SEBI2 = "SEBI2";
        public const string STATE = "STATE";
        public const string STATE_COLUMN_HEADER = "STATE_COLUMN_HEADER";
        public const string SUBBROKER_CODE = "SUBBROKER_CODE";
        public const string SUBBROKER_NAME = "SUBBROKER_NAME";
        /// <summary>
        /// S_ALIAS_AS_DAYS_DVDND begins with the whole of S_ALIAS_AS_DAYS, so a StartsWith or
        /// Contains test for the shorter value also matches the longer one; only an equality test
        /// separates them.
        /// </summary>
        public const string S_ALIAS_AS_DAYS = "S_ALIAS_AS_DAYS";
        public const string S_ALIAS_AS_DAYS_DVDND = "S_ALIAS_AS_DAYS_DVDND";
        public const string S_ALIAS_DCR_AMNT = "S_ALIAS_DCR_AMNT";
        public const string S_ALIAS_FOR_AS_ON_VIZ_COL_H = "S_ALIAS_FOR_AS_ON_VIZ_COL_H";
        public const string S_ALIAS_PDUP_DVDND = "S_ALIAS_PDUP_DVDND";
        public const string S_ALIAS_PNDNG_DVDND = "S_ALIAS_PNDNG_DVDND";
        public const string TERMINALCODENAME = "TERMINALCODENAME";
        public const string TOTAL_PENDING_DVDND = "TOTAL_PENDING_DVDND";
        public const string TOTAL_PENDING_PAID_DVDND = "TOTAL_PENDING_PAID_DVDND";
        public const string TRANSACTION_DATE = "TRANSACTION_DATE";
        public const string TS_FLAG = "TS_FLAG";
        public const string WEIGHT = "WEIGHT";
        public const string ZIP_FILE_NAME_SUFFIX = "ZIP_FILE_NAME_SUFFIX";
        /// <summary>
        /// These three c_ values hold their own names rather than a file extension, so appending
        /// c_CSV to a file name gives text ending in "c_CSV", not ".csv".
        /// </summary>
        public const string c_CSV = "c_CSV";
        public const string c_DELIMITED = "c_DELIMITED";
        public const string c_WEBSERVICE = "c_WEBSERVICE";
        /// <summary>
        /// The value already includes the dot: "report" + c_XMLEXTENSION gives "report.xml", while
        /// adding another "." first would give "report..xml".
        /// </summary>
        public const string c_XMLEXTENSION = ".xml";
    }
}
