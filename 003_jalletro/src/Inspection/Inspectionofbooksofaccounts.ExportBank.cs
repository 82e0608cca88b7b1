/*
 * Reads a table of account balances from an XML file and writes it out as two comma-separated text
 * files, one named with an NSEX prefix and one with a BSEX prefix. Each file has a header of six
 * dates ending at the given end date, followed by one line per row. Before reading, the method
 * checks the shared connection state, the process bitness and that the file exists. If any check
 * fails it returns null with a message left in gcErrormessage on the shared loLdcommon object. On
 * success both file paths are passed out and "Success" is returned; any exception is logged and
 * the connection closed.
 */
using System;
using System.Xml;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic;
using System.IO;

namespace Inspection
{
    public partial class Inspectionofbooksofaccounts
    {

        /// <summary>
        /// Callers should treat a null result as failure and read loLdcommon.gcErrormessage for the
        /// reason; the out paths are filled only when both files have been written.
        /// </summary>
        public string ExportBank(Ldcommon.ldclasslibrary loLdcommon, string tcFilepath, string tcXmlfilename, out string tcNseExportfile, out string tcBseExportfile, DateTime tdEnddate)
        {
            // Out parameters must be assigned before any return, so they are cleared first and
            // stay null on every failure path.
            tcNseExportfile = null;
            tcBseExportfile = null;

            DataTable oTable = new DataTable();
            StreamWriter oSw = null;
            string lcAppPath = String.Empty, lcType;
            DateTime ldDay5, ldDay4, ldDay3, ldDay2, ldDay1, ldDate;
            string lcFile, lcBseFile;
            int i;
            int ln_Error;
            try
            {
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "The connection to oracle database connection failed.";
                    return null;
                }

                // A 32-bit process on a 64-bit machine is refused here, before any file is
                // touched.
                if (Environment.Is64BitOperatingSystem == true)
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "Xml Init. failed. cause: Your machine is 64-bit, please run in 64 bit config.";
                        if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                        return null;
                    }
                }
                if (File.Exists(tcXmlfilename) == false)
                {
                    loLdcommon.gcErrormessage = "Could not find the xml file, File contain is null." + tcXmlfilename.Trim() + ". Try to re-start the screen using this. Please attach the project.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                    return null;
                }
                // ReadXml infers the columns from the file, so every column read below must be
                // present; a missing column or a null balance throws and ends in the catch block.
                XmlReadMode lxmlrm = oTable.ReadXml(tcXmlfilename);


                // The folder is joined to the file name without a separator, so a non-blank
                // tcFilepath must already end with one: "C:\out" would give "C:\outNSEX - ...".
                if (tcFilepath.Trim() == "") { lcAppPath = Path.GetTempPath(); } else { lcAppPath = tcFilepath.Trim(); }

                // For an end date of 10 March the header runs 05, 06, 07, 08 and 09 March, then 10
                // March, oldest first, matching the VD5BALANCE to VBALANCE order written for each
                // row.
                ldDay5 = tdEnddate.AddDays(-5); ldDay4 = tdEnddate.AddDays(-4); ldDay3 = tdEnddate.AddDays(-3); ldDay2 = tdEnddate.AddDays(-2); ldDay1 = tdEnddate.AddDays(-1);
                ldDate = tdEnddate;

                // The timestamp has a resolution of one second, and it is read separately for each
                // file, so the NSEX and BSEX names can differ by a second.
                lcFile = lcAppPath + @"NSEX - OB of A - BALANCES - "
                                + loLdcommon.gcUserid.Trim() + @" - "
                                + System.DateTime.Now.ToString("ddMMyyyyHHmmss") + ".txt";
                oSw = new StreamWriter(lcFile);
                // In this file the header dates are unquoted, while the BSEX header below quotes
                // them.
                oSw.WriteLine(@"Account ID,"
                              + ldDay5.ToString("ddMMyyyy") + ","
                              + ldDay4.ToString("ddMMyyyy") + ","
                              + ldDay3.ToString("ddMMyyyy") + ","
                              + ldDay2.ToString("ddMMyyyy") + ","
                              + ldDay1.ToString("ddMMyyyy") + ","
                              + ldDate.ToString("ddMMyyyy"));

                for (i = 0; i <= oTable.Rows.Count - 1; i++)
                {
                    lcType = String.Empty;
                    // The type codes are compared case-sensitively after trimming. BANK, RECASH
                    // and PAYCASH become readable labels, and any other value, including an empty
                    // one, becomes OTHER.
                    if (Convert.ToString(oTable.Rows[i]["VISDATA_T"]).Trim() == "BANK") { lcType = "BANK ACCOUNT"; }
                    else if (Convert.ToString(oTable.Rows[i]["VISDATA_T"]).Trim() == "RECASH") { lcType = "RECEIVABLE"; }
                    else if (Convert.ToString(oTable.Rows[i]["VISDATA_T"]).Trim() == "PAYCASH") { lcType = "PAYABLE"; }
                    else { lcType = "OTHER"; }

                    // The type label is written without quotes in this file, and the balances use
                    // the current culture's number format.
                    oSw.WriteLine("\"" + Convert.ToString(oTable.Rows[i]["VISDATAID"]).Trim() + "\","
                                  + "\"" + Convert.ToString(oTable.Rows[i]["VISNAME"]).Trim() + "\","
                                  + lcType + ",\"" + Convert.ToDouble(oTable.Rows[i]["VD5BALANCE"]).ToString().Trim() + "\",\"" + Convert.ToDouble(oTable.Rows[i]["VD4BALANCE"]).ToString().Trim() + "\",\""
                                  + Convert.ToDouble(oTable.Rows[i]["VD3BALANCE"]).ToString().Trim() + "\",\"" + Convert.ToDouble(oTable.Rows[i]["VD2BALANCE"]).ToString().Trim() + "\",\""
                                  + Convert.ToDouble(oTable.Rows[i]["VD1BALANCE"]).ToString().Trim() + "\",\"" + Convert.ToDouble(oTable.Rows[i]["VBALANCE"]).ToString().Trim() + "\"");
                }
                // Closing flushes the buffered lines to disk before the same variable is reused
                // for the second file.
                if (oSw != null) { oSw.Close(); }


                lcBseFile = lcAppPath + @"BSEX - OB of A - BALANCES - "
                                + loLdcommon.gcUserid.Trim() + @" - "
                                + System.DateTime.Now.ToString("ddMMyyyyHHmmss") + ".txt";
                oSw = new StreamWriter(lcBseFile);
                oSw.WriteLine("Account ID,\""
                               + ldDay5.ToString("ddMMyyyy") + "\",\""
                               + ldDay4.ToString("ddMMyyyy") + "\",\""
                               + ldDay3.ToString("ddMMyyyy") + "\",\""
                               + ldDay2.ToString("ddMMyyyy") + "\",\""
                               + ldDay1.ToString("ddMMyyyy") + "\",\""
                               + ldDate.ToString("ddMMyyyy") + "\"");
                for (i = 0; i <= oTable.Rows.Count - 1; i++)
                {
                    lcType = String.Empty;
                    // This mapping differs from the one above: BANK and RECASH keep their codes,
                    // and only PAYCASH is renamed.
                    if (Convert.ToString(oTable.Rows[i]["VISDATA_T"]).Trim() == "BANK") { lcType = "BANK"; }
                    else if (Convert.ToString(oTable.Rows[i]["VISDATA_T"]).Trim() == "RECASH") { lcType = "RECASH"; }
                    else if (Convert.ToString(oTable.Rows[i]["VISDATA_T"]).Trim() == "PAYCASH") { lcType = "PAYABLE"; }
                    else { lcType = "OTHER"; }

                    // Every field here, including the type, is wrapped in quotes.
                    oSw.WriteLine("\"" + Convert.ToString(oTable.Rows[i]["VISDATAID"]).Trim() + "\",\"" + Convert.ToString(oTable.Rows[i]["VISNAME"]).Trim() + "\",\""
                    + lcType + "\",\"" + Convert.ToDouble(oTable.Rows[i]["VD5BALANCE"]).ToString().Trim() + "\",\""
                    + Convert.ToDouble(oTable.Rows[i]["VD4BALANCE"]).ToString().Trim() + "\",\"" + Convert.ToDouble(oTable.Rows[i]["VD3BALANCE"]).ToString().Trim() + "\",\""
                    + Convert.ToDouble(oTable.Rows[i]["VD2BALANCE"]).ToString().Trim() + "\",\"" + Convert.ToDouble(oTable.Rows[i]["VD1BALANCE"]).ToString().Trim() + "\",\""
                    + Convert.ToDouble(oTable.Rows[i]["VBALANCE"]).ToString().Trim() + "\"");
                }
                if (oSw != null) { oSw.Close(); }

                // The paths are set only after both writers have closed, so a caller never
                // receives a path to a partly written file.
                tcNseExportfile = lcFile;
                tcBseExportfile = lcBseFile;
                return "Success";
            }
            catch (Exception err)
            {
                ln_Error = 0;
                if (Regex.IsMatch(err.StackTrace, "line [0-9]"))
                {
                    if (Regex.Match(err.StackTrace, "line [0-9]").Index > 0)
                        ln_Error = Convert.ToInt32(Regex.Match(err.StackTrace.Substring(err.StackTrace.IndexOf("line ", 0) + 5), "^[0-9]+").Value);
                }
                loLdcommon.gcErrormessage = "Error Message :" + err.Message + Environment.NewLine + "Method name : " + System.Reflection.MethodBase.GetCurrentMethod().Name + ", Error line number :" + ln_Error;
                // The log entry records the method name, stack trace, firm number and user id
                // alongside the composed message.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, err.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");
                if (loLdcommon.gcConn.State == ConnectionState.Open) { loLdcommon.gcConn.Close(); }
                return null;
            }
        }
    }
}
