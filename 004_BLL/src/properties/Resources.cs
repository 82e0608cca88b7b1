// Values of the reconciliation summary export: not in the source, written for this build.
// Names that serve only as names (columns, commands, zip paths, captions) hold their own name; the file
// kinds and setup codes hold what their names say; GLB_CSVFILENAME_BACKSLASH is the folder separator.
namespace properties
{
    /// <summary>
    /// Holds the fixed strings that the reconciliation summary export uses for file kinds,
    /// separators, date formats and setup codes. Every member except the separator is a const, so
    /// another assembly that reads one keeps the value it was built with until that assembly is
    /// rebuilt.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Takes Path.DirectorySeparatorChar when the class is first used. The value is therefore a
        /// backslash on Windows and a forward slash elsewhere. Because it is static readonly rather
        /// than const, it cannot appear in a switch case label or an attribute argument.
        /// </summary>
        public static readonly string GLB_CSVFILENAME_BACKSLASH = System.IO.Path.DirectorySeparatorChar.ToString();
        /// <summary>
        /// Carries its leading dot, so a base name is joined to it directly: a base name "recon"
        /// plus this gives "recon.csv".
        /// </summary>
        public const string GLB_CSVFILE_EXTENSION = ".csv";
        public const string GLB_CSV_STR = "CSV";
        public const string GLB_CURRENCY_STR = "GLB_CURRENCY_STR";
        /// <summary>
        /// A custom .NET date format of a two-digit day, the full month name in the current culture
        /// and a four-digit year, with no separators, so the length of the text varies with the
        /// month name.
        /// </summary>
        public const string GLB_DDMMMMYYYY_STR = "ddMMMMyyyy";
        public const string GLB_DOUBLEQUOTES_STR = "\"";
        public const string GLB_EXAD_ARG_STR = "GLB_EXAD_ARG_STR";
        public const string GLB_FILE_NUM_COL = "GLB_FILE_NUM_COL";
        public const string GLB_INC_ARG_STR = "GLB_INC_ARG_STR";
        public const string GLB_MIDLAND_BANK_CODE = "GLB_MIDLAND_BANK_CODE";
        public const string GLB_MT940_STR = "MT940";
        public const string GLB_MUTUAL_BANK_CODE = "GLB_MUTUAL_BANK_CODE";
        public const string GLB_ON_RECONSILE_BALANCE = "GLB_ON_RECONSILE_BALANCE";
        public const string GLB_OTHERMIDLAND_BANK_CODE = "GLB_OTHERMIDLAND_BANK_CODE";
        public const string GLB_OTHER_BANK_CODE = "GLB_OTHER_BANK_CODE";
        public const string GLB_RECONCILE_BALANCECONVERTED_FILENAME = "GLB_RECONCILE_BALANCECONVERTED_FILENAME";
        public const string GLB_RECONCILE_BALANCECONVERTED_ZIPPATH = "GLB_RECONCILE_BALANCECONVERTED_ZIPPATH";
        public const string GLB_RECONCILE_BALANCECONVERTED_ZIPREPOPATH = "GLB_RECONCILE_BALANCECONVERTED_ZIPREPOPATH";
        public const string GLB_RECONCILE_BALANCE_COMMAND = "GLB_RECONCILE_BALANCE_COMMAND";
        public const string GLB_RECONCILE_BALANCE_CONVERTED_COMMAND = "GLB_RECONCILE_BALANCE_CONVERTED_COMMAND";
        public const string GLB_RECONCILE_BALANCE_STR = "GLB_RECONCILE_BALANCE_STR";
        public const string GLB_RECONCILE_BALANCE_ZIPPATH = "GLB_RECONCILE_BALANCE_ZIPPATH";
        public const string GLB_RECONCILE_CHEQUE_COMMAND = "GLB_RECONCILE_CHEQUE_COMMAND";
        public const string GLB_RECONCILE_ZIP_PATH = "GLB_RECONCILE_ZIP_PATH";
        public const string GLB_RECON_AS_FILENAME = "GLB_RECON_AS_FILENAME";
        public const string GLB_SUBSET_COL = "GLB_SUBSET_COL";
        public const string GLB_SWIFT_MESSAGE_STR = "GLB_SWIFT_MESSAGE_STR";
        public const string GLB_SWIFT_RECONSILE_BALANCE_ZIPPATH = "GLB_SWIFT_RECONSILE_BALANCE_ZIPPATH";
        public const string GLB_TAB_STR = "\t";
        public const string GLB_TOFILE_CREDIT_COL = "GLB_TOFILE_CREDIT_COL";
        public const string GLB_TOFILE_DEBIT_COL = "GLB_TOFILE_DEBIT_COL";
        public const string GLB_TRANSSET_STR = "GLB_TRANSSET_STR";
        public const string GLB_TXT_STR = "TXT";
        public const string GLB_VALUE_DATE_CNT = "GLB_VALUE_DATE_CNT";
        /// <summary>
        /// Eight digits, year then month then day, so strings in this format sort as text in date
        /// order.
        /// </summary>
        public const string GLB_YYYYMMDD_STR = "yyyyMMdd";
        public const string GLB_ZALVADEX_BANK_CODE = "GLB_ZALVADEX_BANK_CODE";
        /// <summary>
        /// Each setup code value is the final part of its own name.
        /// </summary>
        public const string KBN_SETUP_GLCODE_KBNITHB = "KBNITHB";
        public const string KBN_SETUP_GLCODE_KBNITHK = "KBNITHK";
        public const string KBN_SETUP_GLCODE_KBNMCB = "KBNMCB";
        public const string KBN_SETUP_GLCODE_KBNOTHB = "KBNOTHB";
        public const string KBN_SETUP_GLCODE_KBNOTHM = "KBNOTHM";
    }
}
