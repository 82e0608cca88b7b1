/*
 * Interprets result strings from the database, where a leading "00" means success, and turns
 * exceptions into text that includes a line number taken from the stack trace. The two-argument
 * HasError also logs failing results through bllBase.FileWrite and maps them through
 * ODBCError.ErrorList into a message for display.
 */
using System;


using Model;


namespace DAL
{
    public  class ErrorHelper
    {

        /// <summary>
        /// Also treats text containing "UN:DB/Rs returned" as no error; blank input is an error,
        /// and non-blank input shorter than two characters makes Substring(0, 2) throw.
        /// </summary>
        public static bool HasErrorNoDet(string vErrDetails)
        {
            //Check for DB Error
            if (string.IsNullOrWhiteSpace(vErrDetails) || !(vErrDetails.Substring(0, 2) == "00" || vErrDetails.Contains("UN:DB/Rs returned")))
                return true;
            else
                return false;
        
        }


        /// <summary>
        /// Clean the returned result to remove any DB Error or Other Error
        /// and return out to the component
        /// </summary>
        /// <param name="vErrDetails"></param>
        /// <returns></returns>	
        public  static bool HasError(string vErrDetails)
        {
            //Check for DB Error
            if (string.IsNullOrWhiteSpace(vErrDetails) || !(vErrDetails.Substring(0, 2) == "00"))
                return true;
            else
                return false;
        }


        public  static string ExError(System.Exception ex,string MethodName)
        {
            int vLine = 0;
            if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "line [\\d-]"))
            {
                if(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line [\\d-]").Index >0)
                {
                    int.TryParse(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line (-?\\d+)").Groups[1].Value, out vLine);
                }
            }
            return "00 " + ex.Message + System.Environment.NewLine + " In ClassMethod :" + MethodName + " Line No : " + vLine;

        }

        /// <summary>
        /// A "00" prefix returns false with an empty message; otherwise the raw text is logged,
        /// mapped by ODBCError.ErrorList, and when the mapped text contains ":DB" every ":DB" is
        /// removed and the first two characters are dropped, so "01:DB Invalid" becomes " Invalid".
        /// </summary>
        public static bool HasError(string vErrDetails, out string vFormatedError)
        {
            vFormatedError = string.Empty;
            //Check for DB Error
            if (!string.IsNullOrWhiteSpace(vErrDetails) && vErrDetails.Substring(0, 2) == "00")
                return false;
            else
            {
                //writes to LogFile
                bllBase.FileWrite("DBError : " + bllBase.getFileName(), vErrDetails);
                vFormatedError = ODBCError.ErrorList(vErrDetails).Trim();
                if (vFormatedError.Contains(":DB") && (vFormatedError.Length > 2))
                {
                    vFormatedError = vFormatedError.Replace(":DB", "");
                    vFormatedError = vFormatedError.Substring(2);
                }
                return true;
            }
        }
    }
}
