using System;

namespace Ldcommon
{
    /// <summary>
    /// Their values are not in the source and were written for this build: the codes, marks, formats
    /// and SQL text pieces the financial position export (boltonweb) reads from the session's class.
    /// BRANCH_HO and BRANCH_CENTRALLE are the branch id marks the cheque print tests ("B", "BRHO");
    /// SUCCESS is the mark getsetupparameters leaves and its other callers test ("OK").
    /// </summary>
    public partial class ldclasslibrary
    {
        public const string BRANCH_HO = "B";
        public const string BRANCH_CENTRALLE = "BRHO";
        public const string SUCCESS = "OK";
        public const string NOCONTAIN = "Scrip master holds no scrips for firm ";
        public const string NODATAFOUND = ": no data found";
        public const string REPORT_PATH = "yyyyMMddHHmmss";
        public const string TEXT_FILE = ".txt";
        public const string DATE_FORMAT_DDMMMYYYY = "dd-MMM-yyyy";
        public const string TRADING = "T";
        public const string CSP_DPHOLDING = "DPHOLDING";
        public const string YES = "Y";
        public const string STRINGY = "Y";
        public const string STRINGONE = "1";
        public const string STRINGZERO = "0";

        /// <summary>A date as the SQL text reads it inside to_date(..., 'dd-mm-yyyy').</summary>
        public static string SQLDateFormat(DateTime tdDate)
        {
            return tdDate.ToString("dd-MM-yyyy");
        }

        /// <summary>The session's value set against the column the caller writes after it: 'value'=column.</summary>
        public static string TableJoinString(string tcValue, string tcColumn)
        {
            return "'" + (tcValue ?? string.Empty).Replace("'", "''") + "'=";
        }
    }
}
