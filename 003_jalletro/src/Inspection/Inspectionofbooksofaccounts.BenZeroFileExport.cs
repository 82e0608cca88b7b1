/*
 * Writes pipe-delimited text exports from rows held in an XML-serialized DataTable, using the
 * connection, error field and data adapter carried by the ldclasslibrary object passed in. Both
 * methods run the same guards in order: the database connection must already be open, a 64-bit OS
 * needs a 64-bit process, and the XML file must exist. benzerofileexport also reads the firm's CAE
 * code from Oracle and asks a second ldclasslibrary object for an exchange parameter before it
 * writes. Each method returns "Success" with the written path in the out parameter, or null with
 * the reason left in gcErrormessage.
 */
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Linq;
using Oracle.ManagedDataAccess.Client;

namespace Inspection
{
    public partial class Inspectionofbooksofaccounts
    {
        /// <summary>
        /// Callers must open gcConn and set gcFirmnumber and gcFinancialyear on loLdcommon first.
        /// The connection is closed on every failure after the first guard but left open on
        /// success.
        /// </summary>
        public string benzerofileexport(Ldcommon.ldclasslibrary loLdcommon, string tcFilepath, string tcXmlfilename, DateTime tdTransactiondate, out string tcExportfile, string tcOperation, string tcExchangecode, Ldcommon.ldclasslibrary loAldeRia)
        {
            // Set before anything else so that every early return and the catch block hand back a
            // null path.
            tcExportfile = null;
            DataTable loXmldatatable = new DataTable();
            StreamWriter loStreamWriter = null;
            try
            {
                string lcLocaldirectory = string.Empty;

                // Returns without touching the connection, since there is nothing open to close.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection could not be established with main database.";
                    return null;
                }

                // Only a 32-bit process on a 64-bit OS is rejected; on a 32-bit OS the check is
                // skipped.
                if (Environment.Is64BitOperatingSystem == true)
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "Please Check Your Installation";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }

                if (File.Exists(tcXmlfilename) == false)
                {
                    loLdcommon.gcErrormessage = "Xml file " + tcXmlfilename.Trim() + " not found, Please contact software support.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // DataTable.ReadXml needs the file to carry a schema for the table. Columns read
                // below, such as TRAN_DATE, AMAIN and ANAME, must exist in it, or the row loop
                // throws into the catch block.
                loXmldatatable.ReadXml(tcXmlfilename);

                // A blank or whitespace-only tcFilepath falls back to the user's temp folder. A
                // null tcFilepath throws on Trim and ends in the catch block.
                if (tcFilepath.Trim() == "")
                {
                    lcLocaldirectory = Path.GetTempPath();
                }
                else
                {
                    lcLocaldirectory = tcFilepath.Trim();
                }

                DataTable loFirmdataTable = new DataTable();
                string lcSqlCommandcae = string.Empty;
                lcSqlCommandcae = "Select Caecode from Firm";
                lcSqlCommandcae = lcSqlCommandcae + " Where Firm=:firm";
                lcSqlCommandcae = lcSqlCommandcae + " and Finyear=:finyear";
                // The query is bound through Oracle parameters, and the adapter is stored on
                // loLdcommon.moDataadapter, replacing whatever adapter it held before.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlCommandcae, loLdcommon.gcConn);
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("firm", loLdcommon.gcFirmnumber));
                loLdcommon.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("finyear", loLdcommon.gcFinancialyear));
                loLdcommon.moDataadapter.Fill(loFirmdataTable);

                if (loFirmdataTable.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Firm information not found in database";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // If the firm and year match more than one row, only the first is used. A DBNull
                // code becomes an empty string, so file names then start with the underscore.
                string lcCae = Convert.ToString(loFirmdataTable.Rows[0]["CAECODE"]);

                // The SQL text is built here with single quotes doubled and null inputs replaced
                // by empty strings. It is handed to getExchangeparameter rather than run in this
                // method.
                string lcSqlcommandexchange = "Select defaultvalue from exchangemaster where parameter='" + (tcExchangecode ?? string.Empty).Replace("'", "''") + "' and finyear='" + (loLdcommon.gcFinancialyear ?? string.Empty).Replace("'", "''") + "'";

                int lnSlno = 1;
                string lcEdt = string.Empty;
                DataTable loEdt = new DataTable();
                loAldeRia.getExchangeparameter(lnSlno, 1,
                                                    lcSqlcommandexchange,
                                                    lcEdt,
                                                    "create/modify",
                                                    "Edt",
                                                    tcExchangecode,
                                                    "", loLdcommon);

                // The method goes on only when gcErrormessage starts with "11" after the call; any
                // other prefix returns null with the message as the call left it. A null message,
                // or one shorter than two characters, makes Substring throw and ends in the catch
                // block.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "11")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                string lcTextFilePath = string.Empty;
                // The name is the trimmed CAE code, an underscore, and the transaction month as a
                // two-digit month plus a four-digit year. Exports for the same CAE and month
                // therefore share a name, and StreamWriter overwrites the existing file. GSTR1
                // gets .txt and any other operation .dat.
                if (tcOperation.Trim() == "GSTR1")
                {
                    lcTextFilePath = lcLocaldirectory + @"\" + lcCae.Trim() + "_" + tdTransactiondate.ToString("MMyyyy") + ".txt";
                }
                else
                {
                    lcTextFilePath = lcLocaldirectory + @"\" + lcCae.Trim() + "_" + tdTransactiondate.ToString("MMyyyy") + ".dat";
                }

                loStreamWriter = new StreamWriter(lcTextFilePath);
                loStreamWriter.WriteLine("CAE_ID|DATE_TRANSACTION|CODE_ACCT|NAME_ACCT|C_D");

                // Each XML row becomes one line of CAE code, TRAN_DATE, AMAIN and ANAME, each
                // trimmed and joined by '|'. An empty table still yields a file holding just the
                // header.
                for (int i = 0; i <= loXmldatatable.Rows.Count - 1; i++)
                {
                    loStreamWriter.WriteLine(lcCae.Trim() + @"|"
                                                + Convert.ToString(loXmldatatable.Rows[i]["TRAN_DATE"]).Trim() + @"|"
                                                + Convert.ToString(loXmldatatable.Rows[i]["AMAIN"]).Trim() + @"|"
                                                + Convert.ToString(loXmldatatable.Rows[i]["ANAME"]).Trim());
                }

                if (loStreamWriter != null)
                {
                    loStreamWriter.Close();
                }

                // The path is assigned only after the writer is closed, so callers receive it only
                // for a finished file.
                tcExportfile = lcTextFilePath;

                return "Success";
            }
            catch (Exception ex)
            {
                // On any exception, the message records ex.Message, the method name from
                // reflection and the line number taken from the stack trace. It is then written to
                // the error log with the firm and user ids, and the connection is closed before
                // null is returned.
                int lnErrorline = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "line"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line").Index > 0)
                    {
                        // Takes the digits after the first "line " as the line number. If no
                        // digits follow, the line number stays 0.
                        int.TryParse(Regex.Match(ex.StackTrace, @"line (\d+)").Groups[1].Value, out lnErrorline);
                    }
                }
                loLdcommon.gcErrormessage = "Error-" + ex.Message + Environment.NewLine + "Clientside-" + MethodBase.GetCurrentMethod().Name + "-Linenumber " + lnErrorline;
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
        }

        /// <summary>
        /// Takes the same guards as benzerofileexport but runs no database query; the open
        /// connection is only checked, then closed on failure.
        /// </summary>
        public string ExportInspBookofAccounts(Ldcommon.ldclasslibrary loLdcommon, string tcFilepath, string tcXmlfilename, out string tcExportfile)
        {
            tcExportfile = null;
            DataTable loXmldatatable = new DataTable();
            StreamWriter loStreamWriter = null;
            try
            {
                string lcLocaldirectory = string.Empty;

                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Connection could not be established with main database.";
                    return null;
                }

                if (Environment.Is64BitOperatingSystem == true)
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "Please Check Your Installation";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }
                }

                if (File.Exists(tcXmlfilename) == false)
                {
                    loLdcommon.gcErrormessage = "Xml file " + tcXmlfilename.Trim() + " not found, Please contact software support.";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                loXmldatatable.ReadXml(tcXmlfilename);

                if (tcFilepath.Trim() == "")
                {
                    lcLocaldirectory = Path.GetTempPath();
                }
                else
                {
                    lcLocaldirectory = tcFilepath.Trim();
                }

                // The name joins the trimmed user id with the current time to the minute. Two
                // exports by the same user within one minute therefore write the same file, and
                // the later one replaces the earlier.
                string lcFile_name = lcLocaldirectory + @"\" + "Inspection_" + loLdcommon.gcUserid.Trim() + "_" + DateTime.Now.ToString("dd_MM_yyyy_HH_mm") + ".txt";

                loStreamWriter = new StreamWriter(lcFile_name);

                // Each row yields fifteen '|'-separated fields, with no header line. TRAN_DATE
                // must convert to a date, and DAMT, CAMT and CUM_BAL to numbers, or the exception
                // ends in the catch block. A null or empty BILL_DATE leaves its field blank. Dates
                // (dd-MMM-yyyy) and amounts are formatted with the current culture, and REF_NO is
                // the only field not trimmed.
                for (int i = 0; i <= loXmldatatable.Rows.Count - 1; i++)
                {
                    loStreamWriter.WriteLine(
                        Convert.ToDateTime(loXmldatatable.Rows[i]["TRAN_DATE"]).ToString("dd-MMM-yyyy").Trim() + @"|"
                        + (string.IsNullOrEmpty(Convert.ToString(loXmldatatable.Rows[i]["BILL_DATE"])) ? string.Empty : Convert.ToDateTime(loXmldatatable.Rows[i]["BILL_DATE"]).ToString("dd-MMM-yyyy").Trim()) + @"|"
                        + Convert.ToString(loXmldatatable.Rows[i]["AMAIN"]).Trim() + @"|"
                        + Convert.ToString(loXmldatatable.Rows[i]["BILL_REF_NO"]).Trim() + @"|"
                        + Convert.ToString(loXmldatatable.Rows[i]["VNAME"]).Trim() + @"|"
                        + Convert.ToString(loXmldatatable.Rows[i]["REMARK1"]).Trim() + @"|"
                        + Convert.ToString(loXmldatatable.Rows[i]["ANAME"]).Trim() + @"|"
                        + Convert.ToString(loXmldatatable.Rows[i]["CHEQUE_NO"]).Trim() + @"|"
                        + Convert.ToString(loXmldatatable.Rows[i]["COVERNOTE_NO"]).Trim() + @"|"
                        + Convert.ToString(loXmldatatable.Rows[i]["AITEM"]).Trim() + @"|"
                        + Convert.ToString(loXmldatatable.Rows[i]["ATYPE"]).Trim() + @"|"
                        + Convert.ToDouble(loXmldatatable.Rows[i]["DAMT"]) + @"|"
                        + Convert.ToDouble(loXmldatatable.Rows[i]["CAMT"]) + @"|"
                        + Convert.ToDouble(loXmldatatable.Rows[i]["CUM_BAL"]) + @"|"
                        + Convert.ToString(loXmldatatable.Rows[i]["REF_NO"]));
                }

                if (loStreamWriter != null)
                {
                    loStreamWriter.Close();
                }

                tcExportfile = lcFile_name;
                return "Success";
            }
            catch (Exception ex)
            {
                int lnErrorline = 0;
                // Line-number recovery works as in benzerofileexport and gives 0 when the trace
                // has no "line" followed by digits.
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "line"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line").Index > 0)
                    {
                        int.TryParse(Regex.Match(ex.StackTrace, @"line (\d+)").Groups[1].Value, out lnErrorline);
                    }
                }
                loLdcommon.gcErrormessage = "Error-" + ex.Message + Environment.NewLine + "Clientside-" + MethodBase.GetCurrentMethod().Name + "-Linenumber " + lnErrorline;
                loLdcommon.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
        }
    }
}
