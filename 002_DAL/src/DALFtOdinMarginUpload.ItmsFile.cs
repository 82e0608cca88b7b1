/*
 * Writes per-account margin rows from a DataTable into CSV streams: a direct file, a multi file
 * and an ageing file, plus matching global copies when tnIpaddressfile is 1. Only rows with debit
 * 17 and credit 16 are written, each as account code, value(s) and the transaction date formatted
 * dd-MMM-yyyy. After the loop all six writers are closed and gcErrormessage is set to "ok". On any
 * exception it builds an error message, logs it and closes the shared connection if it is open, so
 * callers read gcErrormessage for the outcome.
 */
using DAL;
using System;
using System.Data;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Linq;
using System.Web;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using System.IO;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Net.Mail;

namespace DAL
{
    public partial class DALFtOdinMarginUpload : DalDispose
    {
        /// <summary>
        /// The caller passes open writers, and this method closes them once every row is written.
        /// Any column that is DBNull or won't convert makes Convert throw and sends control to the
        /// catch block.
        /// </summary>
        public void Itmsfilewrite(Ldcommon.ldclasslibrary loLdcommon, DataTable tblItms, StreamWriter tnDirectFilepointer, StreamWriter tnMultiFilepointer, StreamWriter tnItmsAgeingFilepointer, StreamWriter tnGlobalDirectFilepointer, StreamWriter tnGlobalMultiFilepointer, StreamWriter tnGlobalItmsAgeingFilepointer, double tnAgeingamount, int tnIpaddressfile, DateTime tdTransactiondate)
        {
            try
            {
                for (int i = 0; i <= tblItms.Rows.Count - 1; i++)
                {
                    // Rows with any other debit/credit pair are skipped entirely and appear in no
                    // file.
                    if (Convert.ToInt16(tblItms.Rows[i]["debit"]) == 17 && Convert.ToInt16(tblItms.Rows[i]["credit"]) == 16)
                    {
                        // The amount comes from a chain: withouthaircut 1 uses avghigh3to7,
                        // otherwise yesterdayclosecall 1 uses valuegreaterthan200, otherwise
                        // tenthousandmargin, and the result is rounded to 2 places. For example,
                        // flags 0 and 1 with valuegreaterthan200 = 215.456 give 215.46. The same
                        // amount is written in two columns.
                        tnDirectFilepointer.WriteLine(Convert.ToString(tblItms.Rows[i]["acctcode"]).Trim() + "," + Convert.ToString(Math.Round((Convert.ToInt16(tblItms.Rows[i]["withouthaircut"]) == 1 ? Math.Round(Convert.ToDouble(tblItms.Rows[i]["avghigh3to7"]), 2) : Convert.ToInt16(tblItms.Rows[i]["yesterdayclosecall"]) == 1 ? Math.Round(Convert.ToDouble(tblItms.Rows[i]["valuegreaterthan200"]), 2) : Convert.ToDouble(tblItms.Rows[i]["tenthousandmargin"])), 2)) + "," + Convert.ToString(Math.Round((Convert.ToInt16(tblItms.Rows[i]["withouthaircut"]) == 1 ? Math.Round(Convert.ToDouble(tblItms.Rows[i]["avghigh3to7"]), 2) : Convert.ToInt16(tblItms.Rows[i]["yesterdayclosecall"]) == 1 ? Math.Round(Convert.ToDouble(tblItms.Rows[i]["valuegreaterthan200"]), 2) : Convert.ToDouble(tblItms.Rows[i]["tenthousandmargin"])), 2)) + "," + tdTransactiondate.ToString("dd-MMM-yyyy"));
                        // hundredmargin is written without rounding.
                        tnMultiFilepointer.WriteLine(Convert.ToString(tblItms.Rows[i]["acctcode"]).Trim() + "," + Convert.ToString(Convert.ToDouble(tblItms.Rows[i]["hundredmargin"])) + "," + tdTransactiondate.ToString("dd-MMM-yyyy"));
                        // The comparison is strict, so agedays 30 against an ageing amount of 30
                        // writes no ageing line.
                        if (Convert.ToInt32(tblItms.Rows[i]["agedays"]) > tnAgeingamount)
                        {
                            tnItmsAgeingFilepointer.WriteLine(Convert.ToString(tblItms.Rows[i]["acctcode"]).Trim() + "," + Convert.ToString(tblItms.Rows[i]["ecmfinalprice"]) + "," + tdTransactiondate.ToString("dd-MMM-yyyy"));
                        }
                        // Global copies repeat the three lines above and are written only when the
                        // flag is exactly 1.
                        if (tnIpaddressfile == 1)
                        {
                            tnGlobalDirectFilepointer.WriteLine(Convert.ToString(tblItms.Rows[i]["acctcode"]).Trim() + "," + Convert.ToString(Math.Round((Convert.ToInt16(tblItms.Rows[i]["withouthaircut"]) == 1 ? Math.Round(Convert.ToDouble(tblItms.Rows[i]["avghigh3to7"]), 2) : Convert.ToInt16(tblItms.Rows[i]["yesterdayclosecall"]) == 1 ? Math.Round(Convert.ToDouble(tblItms.Rows[i]["valuegreaterthan200"]), 2) : Convert.ToDouble(tblItms.Rows[i]["tenthousandmargin"])), 2)) + "," + Convert.ToString(Math.Round((Convert.ToInt16(tblItms.Rows[i]["withouthaircut"]) == 1 ? Math.Round(Convert.ToDouble(tblItms.Rows[i]["avghigh3to7"]), 2) : Convert.ToInt16(tblItms.Rows[i]["yesterdayclosecall"]) == 1 ? Math.Round(Convert.ToDouble(tblItms.Rows[i]["valuegreaterthan200"]), 2) : Convert.ToDouble(tblItms.Rows[i]["tenthousandmargin"])), 2)) + "," + tdTransactiondate.ToString("dd-MMM-yyyy"));
                            tnGlobalMultiFilepointer.WriteLine(Convert.ToString(tblItms.Rows[i]["acctcode"]).Trim() + "," + Convert.ToString(Convert.ToDouble(tblItms.Rows[i]["hundredmargin"])) + "," + tdTransactiondate.ToString("dd-MMM-yyyy"));
                            if (Convert.ToInt32(tblItms.Rows[i]["agedays"]) > tnAgeingamount)
                            {
                                tnGlobalItmsAgeingFilepointer.WriteLine(Convert.ToString(tblItms.Rows[i]["acctcode"]).Trim() + "," + Convert.ToString(tblItms.Rows[i]["ecmfinalprice"]) + "," + tdTransactiondate.ToString("dd-MMM-yyyy"));
                            }
                        }
                    }
                }
                // Closing flushes the buffered lines to disk, and the writers can't be used again
                // afterwards.
                tnDirectFilepointer.Close();
                tnMultiFilepointer.Close();
                tnItmsAgeingFilepointer.Close();
                tnGlobalDirectFilepointer.Close();
                tnGlobalItmsAgeingFilepointer.Close();
                tnGlobalMultiFilepointer.Close();
                loLdcommon.gcErrormessage = "ok";
            }
            catch (Exception ex)
            {
                string stack = string.Empty;
                // When the trace has "line N" after its start, the text from six characters past
                // the first "line" is appended to the message.
                if (Regex.IsMatch(ex.StackTrace, @"\bline (\d+)\b"))
                {
                    if ((Regex.Match(ex.StackTrace, @"\bline (\d+)\b").Index) > 0)
                    {
                        stack = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf("line", 0) + 6));
                    }
                }
                loLdcommon.gcErrormessage = "Error : " + ex.Message + Environment.NewLine + "MethodName :" + MethodBase.GetCurrentMethod().Name + " " + stack;
                // The log call takes the full stack trace and the composed message under a fixed
                // error ID, along with the firm number.
                loLdcommon.WriteToErrorLog("MarginFileDALErrorID", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "", "");
                // The shared connection is closed only if it is open, so a closed connection is
                // left as it is.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
            }
        }
    }
}
