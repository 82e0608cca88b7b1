/*
 * Classifies database result strings, treating text that starts with "00" as success, and formats
 * exceptions with the method name and a line number from the stack trace. The two-argument
 * HasError logs failures through bllBase, maps them via ODBCError.ErrorList, and adds the log file
 * name and support instructions when the mapping changed the text.
 */
using System;
using Model;
namespace DAL
{
    public partial class ErrorHelper : DalDispose
    {
        public ErrorHelper()
        {
        }

        /// <summary>
        /// Also treats text containing "Successfully" anywhere in it as success; blank input is
        /// always an error.
        /// </summary>
        public static bool HasErrorNoDet(string vErrDetails)
        {
            if (!string.IsNullOrWhiteSpace(vErrDetails) && (vErrDetails.Substring(0, 2) == "00" || vErrDetails.Contains("Successfully")))
                return false;
            else
                return true;
        }

        public static bool HasError(string vErrDetails)
        {
            if (!string.IsNullOrWhiteSpace(vErrDetails) && vErrDetails.Substring(0, 2) == "00")
                return false;
            else
                return true;
        }

        public static string ExError(Exception ex, string MethodName)
        {
            int intMsgRef = 0;
            if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "line (\\d+)"))
            {
                if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line (\\d+)").Index > 0)
                {
                    intMsgRef = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line (\\d+)").Groups[1].Value);
                }
            }

            return "Error : " + ex.Message + Environment.NewLine + "Method : " + MethodName + " : " + intMsgRef.ToString();
        }

        public static bool HasError(string vErrDetails, out string vFormatedError)
        {
            vFormatedError = string.Empty;
            if (!string.IsNullOrWhiteSpace(vErrDetails) && vErrDetails.Substring(0, 2) == "00")
                return false;
            else
            {
                bllBase.FileWrite("ErrorHelper" + bllBase.getFileName(), vErrDetails);
                // vListedError keeps the mapped text before the ": " stripping, so the check below
                // asks whether ErrorList changed the input, not whether the stripping did.
                string vListedError = vFormatedError = ODBCError.ErrorList(vErrDetails).Trim();

                // Removes every ": " and then the first two characters, so "02: Timeout" becomes
                // "02Timeout" and then "Timeout".
                if (vFormatedError.Contains(": ") && vFormatedError.Length > 2)
                {
                    vFormatedError = vFormatedError.Replace(": ", "");
                    vFormatedError = vFormatedError.Substring(2);
                }

                // The file name and instructions are added only when the formatted text is not
                // blank and the mapped text differs from the trimmed input.
                if (!string.IsNullOrWhiteSpace(vFormatedError) && vErrDetails.Trim() != vListedError)
                    vFormatedError = vFormatedError + Environment.NewLine + "Error File Name =" + bllBase.getFileName() + "\nCopy the automatically generated Trace File from Session Log & E-mail(grievance@support.example) to complete the exception handling process";
                return true;
            }
        }

    }
}
