/*
 * Writes a fixed-width text file of transfer instructions and returns a table that tells the
 * caller where the file went. It reads the firm's bankmaster rows into the table it will return,
 * then sorts the incoming instruction rows. It writes a header holding the record count and the
 * scaled total quantity, followed by one line per instruction; each line's trade and batch codes
 * depend on the row's dptype and trntype. The connection, firm number, financial year and the
 * error and warning messages all live on the shared loLdcommon object. On any exception it logs
 * the error, closes the writer and connection, and returns null instead of the table.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;

using System.Security.Cryptography.X509Certificates;
using System.Reflection;
using System.Net.Mail;
using System.Diagnostics;
using System.Data.SqlClient;
using System.IO;
using System.Security.Permissions;
using Microsoft.VisualBasic.CompilerServices;
using Oracle.ManagedDataAccess.Client;
namespace dematInstructions
{
    public partial class deminst
    {
        /// <summary>
        /// Returns the bankmaster table plus one added row whose savefilepath column holds the
        /// written file. On success gcErrormessage is cleared; on failure it holds the message and
        /// null is returned.
        /// </summary>
        public DataTable cdslInterinternaldpexport(string tcBackend, DataTable tblPoatonbfcben, DateTime tdExecutiondate, int tnDirectexport, string tcTransfercriteria, string tcFilepath, string tcDpcode, Ldcommon.ldclasslibrary loLdcommon)
        {
            DataTable tblBenimportsummary = new DataTable();
            StreamWriter loWriter = null;
            try
            {
                string lcDmatbranchcode = string.Empty;
                string lcDmatbranchname = string.Empty;
                // The firm's bank rows start the returned table, so callers get bank details and
                // the export path together.
                string lcSql = "SELECT bankmaster.bnkacno, bankmaster.depositoryparticipant, rtgs, bankname FROM bankmaster WHERE firmnumber=:firmnumber";
                var loAdapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loAdapter.SelectCommand.Parameters.Add(new OracleParameter("firmnumber", loLdcommon.gcFirmnumber));
                loLdcommon.moDataadapter = loAdapter;
                loLdcommon.moDataadapter.Fill(tblBenimportsummary);
                // These columns are added after the fill, so the bankmaster rows carry null in
                // them and only the appended row sets them.
                tblBenimportsummary.Columns.Add("savefilepath", typeof(string));
                tblBenimportsummary.Columns.Add("headerstring", typeof(string));
                // Setting the view sort does not reorder Rows; ToTable copies the rows in sorted
                // order so both index loops below follow account, beneficiary and dptype order.
                tblPoatonbfcben.DefaultView.Sort = "dpaccountnumber, tobenefid, dptype";
                tblPoatonbfcben = tblPoatonbfcben.DefaultView.ToTable();
                double lnTotalquantity = 0;
                int lnRecordcount = 0;
                for (int lnIndex = 0; (lnIndex <= (tblPoatonbfcben.Rows.Count - 1)); lnIndex = (lnIndex + 1))
                {
                    lnTotalquantity = (lnTotalquantity + Convert.ToDouble(tblPoatonbfcben.Rows[lnIndex]["trnquantity"]));
                    lnRecordcount = (lnRecordcount + 1);
                }

                string lcSavepath = string.Empty;
                // The directory is created before the blank check, so the blank case still reaches
                // Createdirectory.
                loLdcommon.Createdirectory(tcFilepath);
                if ((tcFilepath.Trim() == ""))
                {
                    lcSavepath = Path.GetTempPath();
                }
                else
                {
                    // The name is concatenated directly onto this path, so a supplied folder must
                    // end with a separator; GetTempPath already returns one.
                    lcSavepath = tcFilepath.Trim();
                }

                string lcFileName = string.Empty;
                // Characters 2 to 7 of the DP code name the file, so tcDpcode needs at least 8
                // characters or Substring throws.
                lcFileName = (lcSavepath + "NEWBA"
                            + (tcDpcode.Substring(2, 6) + ""));
                // A failed delete only sets a warning and the export goes on, because the
                // StreamWriter below overwrites an existing file anyway.
                try
                {
                    if (File.Exists(lcFileName))
                    {
                        File.Delete(lcFileName);
                    }
                }
                catch (Exception)
                {
                    loLdcommon.gcWarningmessage = "Cannot Delete txt Log File : " + lcFileName + "";
                }

                var loNewrow = tblBenimportsummary.NewRow();
                loNewrow["savefilepath"] = lcFileName;
                loNewrow["headerstring"] = "";
                tblBenimportsummary.Rows.Add(loNewrow);
                loWriter = new StreamWriter(lcFileName);
                // Example: 3 rows totalling 12.5 give "000003" and "0000000000012500", so the
                // header is "000003" followed by "0000000000012500".
                string lcRecordcount = Convert.ToString(lnRecordcount).PadLeft(6, '0');
                lcDmatbranchname = (Convert.ToString(lnTotalquantity * 1000)).Trim();
                lcDmatbranchname = lcDmatbranchname.PadLeft(16, '0');
                // When tnDirectexport is 0, WriteLine ends the line with Environment.NewLine; any
                // other value ends it with a bare '\n'.
                if ((tnDirectexport == 0))
                {
                    loWriter.WriteLine((lcRecordcount + lcDmatbranchname));
                }
                else
                {
                    loWriter.Write(((lcRecordcount + lcDmatbranchname)
                                    + '\n'));
                }

                for (int lnIndex = 0; (lnIndex <= (tblPoatonbfcben.Rows.Count - 1)); lnIndex = (lnIndex + 1))
                {
                    // These defaults stay in force for any dptype other than "0", "2" or "S".
                    // lcBranchcode keeps its 13 spaces for every type except "0".
                    string lcTradecode = "XYZMEMBERSTR";
                    string lcBranchcode = "".PadLeft(13, ' ');
                    lcDmatbranchcode = string.Empty;
                    // A DBNull dptype becomes an empty string here, which matches no branch.
                    string lcDptype = Convert.ToString(tblPoatonbfcben.Rows[lnIndex]["dptype"]).Trim();
                    if ((lcDptype != null))
                    {
                        string arg31 = lcDptype;
                        // Only this branch fills both lcDmatbranchcode and lcBranchcode from the
                        // financial year and a batch number.
                        if ((arg31 == "0"))
                        {
                            string lcTrntype = Convert.ToString(tblPoatonbfcben.Rows[lnIndex]["trntype"]);
                            switch (lcTrntype)
                            {
                                case "ID":
                                case "IDC":
                                    lcTradecode = "1001";
                                    break;
                                case "MP":
                                    lcTradecode = "1002";
                                    break;
                                case "MR":
                                    lcTradecode = "1003";
                                    break;
                                case "MU":
                                    lcTradecode = "1004";
                                    break;
                                case "CU":
                                    lcTradecode = "1005";
                                    break;
                                default:
                                    lcTradecode = "1000";
                                    break;
                            }

                            string lcBatchno = string.Empty;
                            // Example: serial 123456 has six digits and keeps its last three,
                            // "456". Serial 42 pads to "042". Serial 1234 is shorter than six, so
                            // PadLeft leaves it as "1234" and it is not cut to three.
                            string lcSerialno = Convert.ToInt32(tblPoatonbfcben.Rows[lnIndex]["serialno"]).ToString().Trim();
                            if ((lcSerialno.Length >= 6))
                            {
                                lcBatchno = lcSerialno.Substring(lcSerialno.Length - 3, 3);
                            }
                            else
                            {
                                lcBatchno = lcSerialno.PadLeft(3, '0');
                            }

                            // gcFinancialyear needs at least 9 characters. For "2023-2024",
                            // characters 2-3 and 7-8 give "2324", so serial 123456 yields
                            // "2324456", and lcBranchcode becomes the trade code followed by
                            // "2324456".
                            lcDmatbranchcode = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcBatchno;
                            lcBranchcode = lcTradecode + loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcBatchno;
                        }
                        else if ((arg31 == "2"))
                        {
                            string lcTrntype = Convert.ToString(tblPoatonbfcben.Rows[lnIndex]["trntype"]);
                            switch (lcTrntype)
                            {
                                case "EP":
                                case "EPC":
                                    lcTradecode = "2001";
                                    break;
                                case "PO":
                                    lcTradecode = "2002";
                                    break;
                                case "MP":
                                    lcTradecode = "1002";
                                    break;
                                case "MR":
                                    lcTradecode = "1003";
                                    break;
                                case "MU":
                                    lcTradecode = "1004";
                                    break;
                                default:
                                    lcTradecode = "2000";
                                    break;
                            }

                            // For this dptype the full serial number is the branch code column,
                            // and lcBranchcode stays blank padding.
                            lcDmatbranchcode = Convert.ToString(Convert.ToInt32(tblPoatonbfcben.Rows[lnIndex]["serialno"])).Trim();
                        }
                        else if ((arg31 == "S"))
                        {
                            string lcTrntype = Convert.ToString(tblPoatonbfcben.Rows[lnIndex]["trntype"]);
                            switch (lcTrntype)
                            {
                                case "EP":
                                case "EPC":
                                    lcTradecode = "3001";
                                    break;
                                case "PO":
                                    lcTradecode = "3002";
                                    break;
                                case "MP":
                                    lcTradecode = "1002";
                                    break;
                                case "MR":
                                    lcTradecode = "1003";
                                    break;
                                case "MU":
                                    lcTradecode = "1004";
                                    break;
                                default:
                                    lcTradecode = "3000";
                                    break;
                            }
                        }
                    }

                    string lcBatchccyn = string.Empty;
                    // Quantity is scaled by 1000 as in the header; 12.5 becomes "12500", padded
                    // below to "000000000012500".
                    lcBatchccyn = Convert.ToString(Convert.ToDouble(tblPoatonbfcben.Rows[lnIndex]["trnquantity"]) * 1000);
                    // ISIN is left-aligned in 16 characters. Other fields are written as stored,
                    // and only dpbenefid is not trimmed.
                    string lcTotalquantity = Convert.ToString(tblPoatonbfcben.Rows[lnIndex]["isin"]).Trim().PadRight(16, ' ');
                    if ((tnDirectexport == 0))
                    {
                        // Field order: execution date, trnno, execno, dpbenefid, quantity, the
                        // literal S, foliono, tobenefid, trade code, lcDmatbranchcode, ISIN,
                        // lcBranchcode.
                        loWriter.WriteLine(tdExecutiondate.ToString("ddMMyyyy")
                                        + Convert.ToString(tblPoatonbfcben.Rows[lnIndex]["trnno"]).Trim()
                                        + Convert.ToString(tblPoatonbfcben.Rows[lnIndex]["execno"]).Trim()
                                        + Convert.ToString(tblPoatonbfcben.Rows[lnIndex]["dpbenefid"])
                                        + lcBatchccyn.PadLeft(15, '0')
                                        + "S"
                                        + Convert.ToString(tblPoatonbfcben.Rows[lnIndex]["foliono"]).Trim()
                                        + Convert.ToString(tblPoatonbfcben.Rows[lnIndex]["tobenefid"]).Trim()
                                        + lcTradecode
                                        + lcDmatbranchcode
                                        + lcTotalquantity
                                        + lcBranchcode);
                    }
                    else
                    {
                        // Same record as above, ended with a bare '\n' for the direct-export
                        // layout.
                        loWriter.Write(tdExecutiondate.ToString("ddMMyyyy")
                                        + Convert.ToString(tblPoatonbfcben.Rows[lnIndex]["trnno"]).Trim()
                                        + Convert.ToString(tblPoatonbfcben.Rows[lnIndex]["execno"]).Trim()
                                        + Convert.ToString(tblPoatonbfcben.Rows[lnIndex]["dpbenefid"])
                                        + lcBatchccyn.PadLeft(15, '0')
                                        + "S"
                                        + Convert.ToString(tblPoatonbfcben.Rows[lnIndex]["foliono"]).Trim()
                                        + Convert.ToString(tblPoatonbfcben.Rows[lnIndex]["tobenefid"]).Trim()
                                        + lcTradecode
                                        + lcDmatbranchcode
                                        + lcTotalquantity
                                        + lcBranchcode
                                        + '\n');
                    }

                }

                if ((loWriter != null))
                {
                    // Closing flushes the buffered lines to disk before the summary table is
                    // returned.
                    loWriter.Close();
                }

                // An empty error message tells callers the export succeeded.
                loLdcommon.gcErrormessage = "";
                return tblBenimportsummary;
            }
            catch (Exception ex)
            {
                int lnLinenumber = 0;
                // A stack trace carries line numbers only when debug symbols are present;
                // otherwise lnLinenumber stays 0.
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "line"))
                {
                    if ((System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line").Index > 0))
                    {
                        // The first "line N" match in the trace is read, and a failed parse also
                        // leaves 0.
                        int.TryParse(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @"line\s+(\d+)").Groups[1].Value, out lnLinenumber);
                    }

                }

                // The message joins the exception text, this method's name and the parsed line
                // number, and is kept on loLdcommon for the caller.
                loLdcommon.gcErrormessage = "Email Address "
                                + ex.Message + System.Environment.NewLine + "Error at :" + MethodBase.GetCurrentMethod().Name + " : "
                                + lnLinenumber;
                loLdcommon.WriteToErrorLog("Issue", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, "");
                // Closing here releases the file handle even if the failure happened halfway
                // through the detail lines, leaving a partial file.
                if ((loWriter != null))
                {
                    loWriter.Close();
                }

                // The shared connection is closed on failure, so later users of gcConn meet it
                // closed.
                if ((loLdcommon.gcConn.State == ConnectionState.Open))
                {
                    loLdcommon.gcConn.Close();
                }

                // Null, rather than a partial table, marks failure for the caller.
                return null;
            }

        }

    }

}
