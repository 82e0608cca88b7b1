/*
 * Turns rows of a margin DataTable into comma-separated text lines on caller-supplied
 * StreamWriters, with one routine for a Hawkeye feed and one for a set of Neo files. Each routine
 * walks the rows in order, filters on moduleid and sharemarkettypeid, picks a margin figure per
 * row from flag columns, and writes it beside the rounded available balance. The caller opens the
 * writers, and these methods close them when the loop ends without error, then clear
 * gcErrormessage on loLdcommon. On an exception they put the message in gcErrormessage, log it
 * under the DALGlobalUpload tag and close the shared gcConn connection if it is open.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;
using System.IO;
namespace DAL
{
    public partial class DALFtOdinMarginUpload : DalDispose
    {
        /// <summary>
        /// Nothing is returned or rethrown, so success shows only as loLdcommon.gcErrormessage
        /// being empty afterwards.
        /// </summary>
        public void Hawkeyefilewrite(Ldcommon.ldclasslibrary loLdcommon, DataTable tblHawkeye, StreamWriter tnFilepointer)
        {
            try
            {
                for (int i = 0; i <= tblHawkeye.Rows.Count - 1; i++)
                {
                    // Only module 17 rows whose share market type is anything but 16 are written.
                    // A value that cannot convert ends the loop and goes to the catch block,
                    // leaving later rows unwritten.
                    if ((Convert.ToInt32(tblHawkeye.Rows[i]["moduleid"]) == 17 && (Convert.ToInt16(tblHawkeye.Rows[i]["sharemarkettypeid"]) != 16)))
                    {
                        // Rows flagged "R" write the amount, for example ClientCode " AB12 ",
                        // amount 1500.456 and availablebalance 200.1 give "AB12,1500.46,0,200.1".
                        if ((Convert.ToString(tblHawkeye.Rows[i]["requirementorreleasereq"]) == "R"))
                            tnFilepointer.WriteLine(Convert.ToString(tblHawkeye.Rows[i]["ClientCode"]).Trim() + "," + Convert.ToString(Math.Round(Convert.ToDouble(tblHawkeye.Rows[i]["amount"]), 2)) + ",0," + Convert.ToString(Math.Round(Convert.ToDouble(tblHawkeye.Rows[i]["availablebalance"]), 2)));

                        else
                        {
                            // Other rows pick the figure by precedence: amount when cashmaintain
                            // is 1, else spanmargin when Spanmaintain is 1, else
                            // Exchangemargintype, which only the outer Math.Round brings to two
                            // places. With cashmaintain 0, Spanmaintain 1 and spanmargin 80.5, the
                            // line reads "AB12,80.5,0,...".
                            tnFilepointer.WriteLine(Convert.ToString(tblHawkeye.Rows[i]["ClientCode"]).Trim() + "," + Convert.ToString(Math.Round(Convert.ToInt16(tblHawkeye.Rows[i]["cashmaintain"]) == 1 ? Math.Round(Convert.ToDouble(tblHawkeye.Rows[i]["amount"]), 2) : Convert.ToInt16(tblHawkeye.Rows[i]["Spanmaintain"]) == 1 ? Math.Round(Convert.ToDouble(tblHawkeye.Rows[i]["spanmargin"]), 2) : Convert.ToDouble(tblHawkeye.Rows[i]["Exchangemargintype"]), 2)) + ",0," + Convert.ToString(Math.Round(Convert.ToDouble(tblHawkeye.Rows[i]["availablebalance"]), 2)));

                        }
                    }
                }
                // Closing flushes buffered text to the file and disposes the writer, so the caller
                // cannot write to it afterwards.
                tnFilepointer.Close();
                loLdcommon.gcErrormessage = "";
            }
            catch (Exception ex)
            {
                string filename = string.Empty;
                // filename gets the stack-trace text starting six characters past the first "D:"
                // only when both regex checks pass; otherwise the message ends with an empty
                // location.
                if (Regex.IsMatch(ex.StackTrace, @"^D:.*"))
                {
                    if ((Regex.Match(ex.StackTrace, @"^D:.*")).Index > 0)
                    {
                        filename = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf("D:", 0) + 6));
                    }
                }
                loLdcommon.gcErrormessage = "Error :" + ex.Message + Environment.NewLine + "Function :" + MethodBase.GetCurrentMethod().Name + " IN LINE NO : " + filename;
                loLdcommon.WriteToErrorLog("DALGlobalUpload", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "EXCEPTION", "");
                // gcConn belongs to loLdcommon and is shared, so a failure here also leaves that
                // connection closed for later callers.
                if ((loLdcommon.gcConn.State == ConnectionState.Open))
                {
                    loLdcommon.gcConn.Close();
                }
            }
        }

        /// <summary>
        /// Writes to up to eight writers: four fed by module 17, market type 5 rows, and four
        /// global ones fed when tnIpaddressfile is 1. All eight are closed after the loop, so each
        /// must be a usable writer even when tnIpaddressfile is not 1, or the close throws into the
        /// catch block.
        /// </summary>
        public void Neofilewrite(Ldcommon.ldclasslibrary loLdcommon, DataTable tblNeo, StreamWriter tnFilepointer, StreamWriter tnNonMtfFilepointer, StreamWriter tnNeoBlockFilepointer, StreamWriter tnNeoturnoverFilepointer, double tnAgeingamount, StreamWriter tnNeoGlobalfilepointer, StreamWriter tnGlobalNonMtfFilepointer, StreamWriter tnGlobalBlockFilepointer, StreamWriter tnGlobalturnoverFilepointer, int tnIpaddressfile)
        {
            try
            {
                for (int i = 0; i <= tblNeo.Rows.Count - 1; i++)
                {
                    // Only rows of module 17 with share market type 5 reach the four Neo writers.
                    if ((Convert.ToInt16(tblNeo.Rows[i]["moduleid"]) == 17 && (Convert.ToInt16(tblNeo.Rows[i]["sharemarkettypeid"]) == 5)))
                    {
                        // "R" rows go to tnFilepointer with amount. Others go to
                        // tnNonMtfFilepointer with cashmargin when cashmaintain is 1, else
                        // Spanmargin when Spanmaintain is 1, else amount, which is a different
                        // column set from Hawkeyefilewrite.
                        if ((Convert.ToString(tblNeo.Rows[i]["requirementorreleasereq"]) == "R"))
                            tnFilepointer.WriteLine(Convert.ToString(tblNeo.Rows[i]["ClientCode"]).Trim() + "," + Convert.ToString(Math.Round(Convert.ToDouble(tblNeo.Rows[i]["amount"]), 2)) + ",0," + Convert.ToString(Math.Round(Convert.ToDouble(tblNeo.Rows[i]["availablebalance"]), 2)));

                        else
                            tnNonMtfFilepointer.WriteLine(Convert.ToString(tblNeo.Rows[i]["ClientCode"]).Trim() + "," + Convert.ToString(Convert.ToInt16(tblNeo.Rows[i]["cashmaintain"]) == 1 ? Math.Round(Convert.ToDouble(tblNeo.Rows[i]["cashmargin"]), 2) : Convert.ToInt16(tblNeo.Rows[i]["Spanmaintain"]) == 1 ? Math.Round(Convert.ToDouble(tblNeo.Rows[i]["Spanmargin"]), 2) : Math.Round(Convert.ToDouble(tblNeo.Rows[i]["amount"]), 2)) + ",0," + Convert.ToString(Math.Round(Convert.ToDouble(tblNeo.Rows[i]["availablebalance"]), 2)));

                        // Convert.ToInt32 rounds a fractional totalamt to the nearest integer
                        // before comparing with tnAgeingamount. With a limit of 1000, a total of
                        // 1000.4 becomes 1000 and is not written, while 1000.6 becomes 1001 and
                        // is.
                        if ((Convert.ToInt32(tblNeo.Rows[i]["totalamt"]) > tnAgeingamount))
                        {
                            // Each qualifying row produces seven identical lines with a leading
                            // empty field and the unrounded total, so AB12 with 2500 writes
                            // ",AB12,2500" seven times.
                            tnNeoBlockFilepointer.WriteLine("," + Convert.ToString(tblNeo.Rows[i]["ClientCode"]).Trim() + "," + Convert.ToString(tblNeo.Rows[i]["totalamt"]));
                            tnNeoBlockFilepointer.WriteLine("," + Convert.ToString(tblNeo.Rows[i]["ClientCode"]).Trim() + "," + Convert.ToString(tblNeo.Rows[i]["totalamt"]));
                            tnNeoBlockFilepointer.WriteLine("," + Convert.ToString(tblNeo.Rows[i]["ClientCode"]).Trim() + "," + Convert.ToString(tblNeo.Rows[i]["totalamt"]));
                            tnNeoBlockFilepointer.WriteLine("," + Convert.ToString(tblNeo.Rows[i]["ClientCode"]).Trim() + "," + Convert.ToString(tblNeo.Rows[i]["totalamt"]));
                            tnNeoBlockFilepointer.WriteLine("," + Convert.ToString(tblNeo.Rows[i]["ClientCode"]).Trim() + "," + Convert.ToString(tblNeo.Rows[i]["totalamt"]));
                            tnNeoBlockFilepointer.WriteLine("," + Convert.ToString(tblNeo.Rows[i]["ClientCode"]).Trim() + "," + Convert.ToString(tblNeo.Rows[i]["totalamt"]));
                            tnNeoBlockFilepointer.WriteLine("," + Convert.ToString(tblNeo.Rows[i]["ClientCode"]).Trim() + "," + Convert.ToString(tblNeo.Rows[i]["totalamt"]));
                        }
                        // Clients whose turnoverreleasestatus is 1 get one "ClientCode,1" line.
                        if (Convert.ToInt16(tblNeo.Rows[i]["turnoverreleasestatus"]) == 1)
                        {
                            tnNeoturnoverFilepointer.WriteLine(Convert.ToString(tblNeo.Rows[i]["ClientCode"]).Trim() + ",1");
                        }
                    }
                    // This block sits outside the module and market filter, so when
                    // tnIpaddressfile is 1 every row of tblNeo reaches the global writers,
                    // including rows already written above.
                    if ((tnIpaddressfile == 1))
                    {
                        // Both global margin files carry the plain rounded amount, and the cash
                        // and span precedence used for tnNonMtfFilepointer is not applied here.
                        if ((Convert.ToString(tblNeo.Rows[i]["requirementorreleasereq"]) == "R"))
                            tnNeoGlobalfilepointer.WriteLine(Convert.ToString(tblNeo.Rows[i]["ClientCode"]).Trim() + "," + Convert.ToString(Math.Round(Convert.ToDouble(tblNeo.Rows[i]["amount"]), 2)) + ",0," + Convert.ToString(Math.Round(Convert.ToDouble(tblNeo.Rows[i]["availablebalance"]), 2)));
                        else
                            tnGlobalNonMtfFilepointer.WriteLine(Convert.ToString(tblNeo.Rows[i]["ClientCode"]).Trim() + "," + Convert.ToString(Math.Round(Convert.ToDouble(tblNeo.Rows[i]["amount"]), 2)) + ",0," + Convert.ToString(Math.Round(Convert.ToDouble(tblNeo.Rows[i]["availablebalance"]), 2)));

                        // The same integer-rounded threshold and seven-line pattern as the Neo
                        // block file apply to the global block file.
                        if ((Convert.ToInt32(tblNeo.Rows[i]["totalamt"]) > tnAgeingamount))
                        {
                            tnGlobalBlockFilepointer.WriteLine("," + Convert.ToString(tblNeo.Rows[i]["ClientCode"]).Trim() + "," + Convert.ToString(tblNeo.Rows[i]["totalamt"]));
                            tnGlobalBlockFilepointer.WriteLine("," + Convert.ToString(tblNeo.Rows[i]["ClientCode"]).Trim() + "," + Convert.ToString(tblNeo.Rows[i]["totalamt"]));
                            tnGlobalBlockFilepointer.WriteLine("," + Convert.ToString(tblNeo.Rows[i]["ClientCode"]).Trim() + "," + Convert.ToString(tblNeo.Rows[i]["totalamt"]));
                            tnGlobalBlockFilepointer.WriteLine("," + Convert.ToString(tblNeo.Rows[i]["ClientCode"]).Trim() + "," + Convert.ToString(tblNeo.Rows[i]["totalamt"]));
                            tnGlobalBlockFilepointer.WriteLine("," + Convert.ToString(tblNeo.Rows[i]["ClientCode"]).Trim() + "," + Convert.ToString(tblNeo.Rows[i]["totalamt"]));
                            tnGlobalBlockFilepointer.WriteLine("," + Convert.ToString(tblNeo.Rows[i]["ClientCode"]).Trim() + "," + Convert.ToString(tblNeo.Rows[i]["totalamt"]));
                            tnGlobalBlockFilepointer.WriteLine("," + Convert.ToString(tblNeo.Rows[i]["ClientCode"]).Trim() + "," + Convert.ToString(tblNeo.Rows[i]["totalamt"]));
                        }
                        if (Convert.ToInt16(tblNeo.Rows[i]["turnoverreleasestatus"]) == 1)
                        {
                            tnGlobalturnoverFilepointer.WriteLine(Convert.ToString(tblNeo.Rows[i]["ClientCode"]).Trim() + ",1");
                        }
                    }
                }
                // The writers are closed here only after every row is written, and closing flushes
                // their buffers to disk.
                tnFilepointer.Close();
                tnNonMtfFilepointer.Close();
                tnNeoBlockFilepointer.Close();
                tnNeoturnoverFilepointer.Close();
                tnNeoGlobalfilepointer.Close();
                tnGlobalNonMtfFilepointer.Close();
                tnGlobalBlockFilepointer.Close();
                tnGlobalturnoverFilepointer.Close();
                loLdcommon.gcErrormessage = "";
            }
            catch (Exception ex)
            {
                // Error handling matches Hawkeyefilewrite, including the DALGlobalUpload log tag
                // and the close of an open gcConn.
                string filename = string.Empty;
                if (Regex.IsMatch(ex.StackTrace, @"^D:.*"))
                {
                    if ((Regex.Match(ex.StackTrace, @"^D:.*")).Index > 0)
                    {
                        filename = Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf("D:", 0) + 6));
                    }
                }
                loLdcommon.gcErrormessage = "Error :" + ex.Message + Environment.NewLine + "Function :" + MethodBase.GetCurrentMethod().Name + " IN LINE NO : " + filename;
                loLdcommon.WriteToErrorLog("DALGlobalUpload", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "EXCEPTION", "");
                if ((loLdcommon.gcConn.State == ConnectionState.Open))
                {
                    loLdcommon.gcConn.Close();
                }
            }
        }
    }
}
