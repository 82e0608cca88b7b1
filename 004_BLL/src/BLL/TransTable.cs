/*
 * Collects string constants for file names, formats, codes and separators, plus read-only
 * properties that build folder and program paths when they are read. The file-name templates carry
 * {0} and {1} slots for string.Format. The path properties add a fixed name to a base folder on
 * every access rather than storing the result.
 */
namespace BLL
{
    /// <summary>Values not in the source, written for this build: the payment details screen's captions, firm codes, export criteria, file names, formats and folders (files under the download folder, named after the member; dates as the screen's own "ddMMyyyy_hhmmss"; the cheque list's columns, those DALPaymentDetails.getChequeDetails selects).</summary>
    public static class TransTable
    {
        /// <summary>
        /// The value includes its leading dot, so it is appended straight to a name.
        /// </summary>
        public const string FOpen = ".log";
        public const string Cheque_Details_Export_ODBC_Desc = "Cheque_Details_Export_ODBC_Desc";
        public const string Cheque_Details_Export_ODBC_Desc_PARMS = "Cheque_Details_Export_ODBC_Desc_PARMS";
        public const string ChqDetailsArcXml = "ChqDetailsArc.xml";
        public const string LogFile = "LogFile.log";
        public const string ADOLOGFILE = "ADOLOGFILE";
        public const string Heading_Unique_file = "Heading_Unique_file";
        public const string Details = "Details";
        /// <summary>
        /// These two values differ from their member names, and rows are looked up by the value,
        /// not by the name.
        /// </summary>
        public const string CCHEQUE = "CHEQUENUMBER";
        public const string CCHEQUEPRINT = "PARTICULARSHEADING";
        public const string T = "T";
        public const string RTGS_modbank = "RTGS";
        public const string NEFT_modbank = "NEFT";
        public const string SFBLCHQ = "SFBLCHQ";
        public const string RtgsSplitFormat = "Split";
        public const string ICICI = "ICICI";
        public const string HDFSTE = "HDFSTE";
        public const string _8888 = "8888";
        public const string _9999 = "9999";
        public const string YES = "YES";
        public const string HDFCColonHDFCMergePDFExport = "HDFC:HDFCMergePDFExport";
        public const string DdmmyyyyIss = "ddMMyyyy";
        /// <summary>
        /// hh is the 12-hour clock in .NET format strings, so 13:05:09 and 01:05:09 both give
        /// "010509".
        /// </summary>
        public const string HhmmssS = "hhmmss";
        public const string SsFormat = "ss";
        public const string Dot = ".";
        public const string ChequeNoSeparator = ",";
        public const string ChequeNoBlank = "-";
        public const string Zero = "0";
        /// <summary>
        /// string.Format fills the two slots in order: string.Format(PAY_VYAPAR_T_, "x", "y") gives
        /// "PAY_VYAPAR_T_x_y.001".
        /// </summary>
        public const string PAY_VYAPAR_T_ = "PAY_VYAPAR_T_{0}_{1}.001";
        public const string PAY_VYAPAR_HSTE_ = "PAY_VYAPAR_HSTE_{0}_{1}.001";
        public const string PAY_VYAPAR_HTST_ = "PAY_VYAPAR_HTST_{0}_{1}.001";
        public const string ICIC_PAY_VYAPAR_T = "ICIC_PAY_VYAPAR_T_{0}_{1}.001";
        public const string T_ONECANCEL_PAY_VYAPAR_T_9999_RTGS_SS = "T_ONECANCEL_PAY_VYAPAR_T_9999_RTGS_{0}_{1}.001";
        public const string Z_ONECANCEL_PAY_VYAPAR_T_9999_NEFT_SS = "Z_ONECANCEL_PAY_VYAPAR_T_9999_NEFT_{0}_{1}.001";
        public const string Z_ONECANCEL_TEMP_PAY_VYAPAR_9999_CH = "Z_ONECANCEL_TEMP_PAY_VYAPAR_9999_CH_{0}_{1}.001";
        public const string LDCompress = "\"";
        public const string LDCompressArguments = "\"";
        /// <summary>
        /// Built from the application's base folder each time it is read, so it follows wherever
        /// the program runs from.
        /// </summary>
        public static string LDCOMPRESS { get { return System.AppDomain.CurrentDomain.BaseDirectory + "LDCompress.exe"; } }
        public const string Tpath = "";
        /// <summary>
        /// Unlike the three properties below, this path has no trailing backslash, so a file name
        /// appended to it needs its own separator.
        /// </summary>
        public static string FORCONFIGPATH { get { return bllBase.getDownloadPath("") + "FORCONFIGPATH"; } }
        public static string HampiCompressor { get { return bllBase.getDownloadPath("") + "HampiCompressor\\"; } }
        public static string HdlLetterheadCombinepathvalue { get { return bllBase.getDownloadPath("") + "HdlLetterheadCombine\\"; } }
        public static string BtBankfileExportPath { get { return bllBase.getDownloadPath("") + "BtBankfileExport\\"; } }
    }
}
