/*
 * Turns a payout XML file into a pipe-delimited text file and passes that file to
 * CopyFiletoServer. It first checks the process bitness and that the shared Oracle connection in
 * loLdcommon is open. It then picks a write-mode number and a location label from the upload
 * source, confirms through loAldeRia that a settlement master row exists, and reads the XML into a
 * DataTable sorted by Trxseq. Rows sharing a nonzero Trxseq form a group: the first row of each
 * group writes a summary line carrying the group's total quantity, and every row not skipped
 * writes its own detail line. Status and errors come back in loLdcommon.gcErrormessage. The method
 * returns the sorted table on success and null otherwise, and closes the connection on most exit
 * paths, so callers must reopen it before further use.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Data;
using System.Reflection;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;

namespace DematInsertion
{
    public partial class DematInsert
    {
        /// <summary>
        /// Returns the payout rows read from tcPayoutxmlfile, sorted by Trxseq, or null on any
        /// failure. tlDirectupload switches between two sources: the caller's tdPayoutdate and
        /// tcDepository, or the per-row P_TRANSDATE and the tcSource mapping. tnHoldalwaysclear
        /// only matters when tlDirectupload is false.
        /// </summary>
        public DataTable SavePayoutupload(int tnDatasessionid, string tcSource, ldclasslibrary loLdcommon,
        string tcFileDirectory, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcDepository, DateTime tdTransactiondate,
        string tcPayoutxmlfile, string tcFilepath, int tnHoldalwaysclear, Ldcommon.ldclasslibrary loAldeRia, DateTime tdPayoutdate, bool tlDirectupload)
        {
            //Check If Operating Sytem is 64 Bit
            if (Environment.Is64BitOperatingSystem == true)
            {
                // If Operating System Is 64 Bit then Check If Process is also 64 bits, if 64 Bits only then execute other processes
                if (Environment.Is64BitProcess != true)
                {
                    // A 32-bit process on a 64-bit OS stops here. On a 32-bit OS the check is
                    // skipped and execution continues.
                    loLdcommon.gcErrormessage = "Use 64 Bit Mode To Execute Functions.";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
            }

            //----------------------------------
            //Connection checking
            //----------------------------------
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                // The method depends on the caller having opened gcConn. Nothing is closed here
                // because the connection is not open.
                loLdcommon.gcErrormessage = "system configuration problem. Kindly contact product support";
                return null;
            }
            StreamWriter loStreamwriter = null;
            DataTable loDataTable = new DataTable();
            DataTable loDatatable1 = new DataTable();
            // Reused for each demattrn query; it is cleared before every Fill so that Rows[0]
            // always reflects the latest query.
            DataTable oDatatableHolddetail = new DataTable();
            string lcSqlstring = String.Empty;
            int lnWritemode, lnSettlementno;
            string lcTextFilePath;
            Int64 lnSno, lnDprefnoFile;
            double lnTotalqty;
            bool llWritetotal;
            int lnI;
            int lnPass;
            DateTime ldPayoutdate;
            string lcFileloc;
            string lcDpid, lcClientid, lcDepository, lcAccounttype;
            bool llFtpresult;

            //let's find out what is the source e-mail, web-api
            try
            {
                // lnWritemode and lcFileloc are written into every output line. Direct upload uses
                // mode 1 and takes the location from tcDepository instead of a folder label.
                lnWritemode = 0;
                lcFileloc = "";
                if (tlDirectupload == true)
                {
                    lnWritemode = 1;
                    lcFileloc = tcDepository.Trim();
                }
                else
                {
                    // The match is case-sensitive except for the two NSDL spellings. Any other
                    // value returns null here without closing the connection.
                    switch (tcSource.Trim())
                    {
                        case "CDSLweb":
                            lnWritemode = 11;
                            lcFileloc = "web\\";
                            break;
                        case "NSDLweb":
                        case "nsdlweb":
                            lnWritemode = 2;
                            lcFileloc = "web\\";
                            break;
                        case "email":
                            lnWritemode = 4;
                            lcFileloc = "email\\";
                            break;
                        case "emailupload":
                            lnWritemode = 9;
                            lcFileloc = "email\\";
                            break;
                        case "webapi":
                            lnWritemode = 3;
                            lcFileloc = "email\\";
                            break;
                        default:
                            loLdcommon.gcErrormessage = "Invalid source, contact product support";
                            return null;
                    }
                }

                lnSettlementno = 10;
                loDatatable1 = loAldeRia.getSettlementmaster(tnDatasessionid, lnSettlementno, tcExchangecode, tcBooktypecode,
                    tnSettlement, DateTime.Now, loLdcommon);
                // getSettlementmaster reports success by setting gcErrormessage to text starting
                // with "OK". A message shorter than two characters makes Substring throw, which
                // sends control to the catch block.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                if (loDatatable1.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "Settlement master does not exist";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                if (File.Exists(tcPayoutxmlfile) == false)
                {
                    loLdcommon.gcErrormessage = "File does not exist ( " + tcPayoutxmlfile + " )";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // Sorting and rebuilding the table makes rows with equal Trxseq adjacent. The
                // grouping below needs only that adjacency, not any particular order between
                // different Trxseq values.
                loDataTable.ReadXml(tcPayoutxmlfile);
                loDataTable.DefaultView.Sort = "Trxseq";
                loDataTable = loDataTable.DefaultView.ToTable();

                lcTextFilePath = string.Empty;
                // The file name is appended directly to the folder, so a caller-supplied path must
                // end with a directory separator for the file to land inside it. GetTempPath
                // already returns one.
                if (tcFilepath.Trim() == "")
                {
                    lcTextFilePath = System.IO.Path.GetTempPath();
                }
                else
                {
                    lcTextFilePath = tcFilepath.Trim();
                }

                // Example: exchange "NSE", book "NR", user "U1" at 2024-01-02 03:04:05 gives
                // PAYOUTNSE_NR_U1_20240102030405.TXT. The timestamp changes each second.
                lcTextFilePath = lcTextFilePath + "PAYOUT" + tcExchangecode.Trim() + "_" +
                    tcBooktypecode.Trim() + "_" + loLdcommon.gcUserid.Trim() + "_" +
                                    (DateTime.Now.ToString("yyyyMMddHHmmss")) + ".TXT";

                loStreamwriter = new StreamWriter(lcTextFilePath);
                lnSno = 0;
                lnDprefnoFile = 0;
                // lnSno holds the Trxseq of the group currently being written and lnDprefnoFile
                // holds its dprefno. Both persist across iterations, so the rows must stay in
                // sorted order.
                for (lnI = 0; lnI <= loDataTable.Rows.Count - 1; lnI++)
                {
                    // Rows with a nonzero demattrn are skipped entirely: they get no line and add
                    // nothing to group totals. They are still counted in the final success
                    // message.
                    if (Convert.ToInt32(loDataTable.Rows[lnI]["demattrn"]) != 0)
                        continue;

                    oDatatableHolddetail.Clear();
                    lnTotalqty = 0;
                    llWritetotal = false;
                    // A row continues the current group only when its Trxseq matches lnSno and is
                    // nonzero. Rows with Trxseq 0 therefore always start a group of their own.
                    if (lnSno == Convert.ToInt64(loDataTable.Rows[lnI]["Trxseq"]) &&
                        Convert.ToInt64(loDataTable.Rows[lnI]["Trxseq"]) != 0)
                    {
                        lcSqlstring = "SELECT dprefno FROM demattrn";
                        loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstring, loLdcommon.gcConn);
                        loLdcommon.moDataadapter.Fill(oDatatableHolddetail);
                    }
                    else
                    {
                        // The first row of the credit query supplies the dprefno kept for the
                        // whole group and the sno for the summary line. If the query returns no
                        // rows, Rows[0] throws and the catch block returns null.
                        lcSqlstring = "SELECT dprefno, sno FROM demattrn WHERE drcr = 'C'";
                        loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstring, loLdcommon.gcConn);
                        loLdcommon.moDataadapter.Fill(oDatatableHolddetail);
                        lnDprefnoFile = Convert.ToInt64(oDatatableHolddetail.Rows[0]["dprefno"]);
                        lnSno = Convert.ToInt64(loDataTable.Rows[lnI]["Trxseq"]);
                        if (lnSno != 0)
                        {
                            // The scan starts at the group's first row and stops at the first
                            // different Trxseq; only demattrn = 0 rows are added. Example:
                            // quantities 100 and 50 under Trxseq 5, then 30 under Trxseq 7, give a
                            // total of 150 for group 5. Group 7 gets a total of 30 when its row is
                            // reached.
                            for (lnPass = lnI; lnPass <= loDataTable.Rows.Count - 1; lnPass++)
                            {
                                if (lnSno == Convert.ToInt64(loDataTable.Rows[lnPass]["Trxseq"]))
                                {
                                    if (Convert.ToInt32(loDataTable.Rows[lnPass]["demattrn"]) == 0)
                                        lnTotalqty = lnTotalqty + Convert.ToDouble(loDataTable.Rows[lnPass]["dpquantity"]);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // A Trxseq-0 row is a group of one, so its own quantity is the total.
                            lnTotalqty = Convert.ToDouble(loDataTable.Rows[lnI]["dpquantity"]);
                        }
                        llWritetotal = true;
                    }
                    // lnI is the group's first row, so the summary line below uses this row's
                    // date. Each later row recomputes the date for its own detail line.
                    if (tlDirectupload == false)
                    {
                        ldPayoutdate = Convert.ToDateTime(loDataTable.Rows[lnI]["P_TRANSDATE"].ToString());
                    }
                    else
                    {
                        ldPayoutdate = tdPayoutdate;
                    }
                    // The summary line is written once per group, before the group's detail lines.
                    // It carries the pool account, the summed quantity, the D marker and the S
                    // flag.
                    if (llWritetotal == true)
                    {
                        loStreamwriter.WriteLine(Convert.ToString(loDataTable.Rows[lnI]["Settlor"]) + "|" +
                            Convert.ToString(loDataTable.Rows[lnI]["sh_scripcode"]) + "|" +
                            Convert.ToInt32(loDataTable.Rows[lnI]["exchangecode"]) + "|" +
                            Convert.ToString(Convert.ToInt32(oDatatableHolddetail.Rows[0]["dprefno"])) + "|" +
                            Convert.ToString(Convert.ToInt32(oDatatableHolddetail.Rows[0]["sno"])) + "|" +
                            ldPayoutdate.ToString("dd/MM/yyyy") + "|" + (tlDirectupload ? "Y" : "N") + "|" +
                            Convert.ToString(loDataTable.Rows[lnI]["isin"]) + "|" +
                            Convert.ToString(loDataTable.Rows[lnI]["poolaccount"]) + "||" +
                            Convert.ToString(loDataTable.Rows[lnI]["series"]) + "|" +
                            Convert.ToString(lnTotalqty) + "|D|" +
                            Convert.ToString(loDataTable.Rows[lnI]["Trxseq"]) + "|||" +
                            ldPayoutdate.ToString("dd/MM/yyyy") + "|" + lcFileloc + "|" + lcFileloc +
                            "|S|" + Convert.ToString(lnWritemode) + "|W|" +
                            Convert.ToString(loDataTable.Rows[lnI]["bono"]) + "|N");
                    }

                    // This re-query fetches a fresh sno for the detail line. The dprefno written
                    // on the detail line stays lnDprefnoFile from the group's first row.
                    oDatatableHolddetail.Clear();
                    lcSqlstring = "SELECT dprefno, sno FROM demattrn WHERE drcr = 'C'";
                    loLdcommon.moDataadapter = new OracleDataAdapter(lcSqlstring, loLdcommon.gcConn);
                    loLdcommon.moDataadapter.Fill(oDatatableHolddetail);

                    lcDpid = string.Empty;
                    lcClientid = string.Empty;
                    lcDepository = string.Empty;
                    // Convert.ToString turns null and DBNull into an empty string, so the
                    // emptiness tests below also catch missing values.
                    if (tlDirectupload == false)
                    {
                        // With tnHoldalwaysclear = 1, or a hold status of H or B, and a zero
                        // holdqty, the client's own account is used. Otherwise the pool account is
                        // used when both pool ids are present, with the client account as the last
                        // fallback.
                        if ((tnHoldalwaysclear == 1 ||
                            Convert.ToString(loDataTable.Rows[lnI]["holdstatus"]) == "H" ||
                            Convert.ToString(loDataTable.Rows[lnI]["holdstatus"]) == "B") &&
                            Convert.ToDouble(loDataTable.Rows[lnI]["holdqty"]) == 0)
                        {
                            lcDpid = Convert.ToString(loDataTable.Rows[lnI]["dpid"]);
                            lcClientid = Convert.ToString(loDataTable.Rows[lnI]["clientid"]);
                            lcDepository = Convert.ToString(loDataTable.Rows[lnI]["depository"]);
                        }
                        else if (!string.IsNullOrEmpty(Convert.ToString(loDataTable.Rows[lnI]["pooldpid"])) &&
                            !string.IsNullOrEmpty(Convert.ToString(loDataTable.Rows[lnI]["poolclientid"])))
                        {
                            lcDpid = Convert.ToString(loDataTable.Rows[lnI]["pooldpid"]);
                            lcClientid = Convert.ToString(loDataTable.Rows[lnI]["poolclientid"]);
                            lcDepository = Convert.ToString(loDataTable.Rows[lnI]["pooldepository"]);
                        }
                        else
                        {
                            lcDpid = Convert.ToString(loDataTable.Rows[lnI]["dpid"]);
                            lcClientid = Convert.ToString(loDataTable.Rows[lnI]["clientid"]);
                            lcDepository = Convert.ToString(loDataTable.Rows[lnI]["depository"]);
                        }
                    }
                    else
                    {
                        // Direct upload prefers the client account and falls back to the pool
                        // account only when the client dpid or clientid is empty. No hold rules
                        // apply here.
                        if (!string.IsNullOrEmpty(Convert.ToString(loDataTable.Rows[lnI]["dpid"])) &&
                            !string.IsNullOrEmpty(Convert.ToString(loDataTable.Rows[lnI]["clientid"])))
                        {
                            lcDpid = Convert.ToString(loDataTable.Rows[lnI]["dpid"]);
                            lcClientid = Convert.ToString(loDataTable.Rows[lnI]["clientid"]);
                            lcDepository = Convert.ToString(loDataTable.Rows[lnI]["depository"]);
                        }
                        else
                        {
                            lcDpid = Convert.ToString(loDataTable.Rows[lnI]["pooldpid"]);
                            lcClientid = Convert.ToString(loDataTable.Rows[lnI]["poolclientid"]);
                            lcDepository = Convert.ToString(loDataTable.Rows[lnI]["pooldepository"]);
                        }
                    }

                    // An empty dpid after selection marks the line as a pool-type entry, and the
                    // depository field is replaced by the location label.
                    lcAccounttype = "C";
                    if (string.IsNullOrEmpty(lcDpid))
                    {
                        lcAccounttype = "P";
                        lcDepository = lcFileloc;
                    }

                    // Every row that passes the demattrn filter writes this detail line with its
                    // own quantity and the Q marker. Unlike the summary line, one date field here
                    // always comes from tdPayoutdate, even when the row's own date is used
                    // elsewhere.
                    loStreamwriter.WriteLine(Convert.ToString(loDataTable.Rows[lnI]["Settlor"]) + "|" +
                        Convert.ToString(loDataTable.Rows[lnI]["sh_scripcode"]) + "|" +
                        Convert.ToInt32(loDataTable.Rows[lnI]["exchangecode"]) + "|" +
                        Convert.ToString(lnDprefnoFile) + "|" +
                        Convert.ToString(Convert.ToInt32(oDatatableHolddetail.Rows[0]["sno"])) + "|" +
                        ldPayoutdate.ToString("dd/MM/yyyy") + "|" + (tlDirectupload ? "Y" : "N") + "|" +
                        Convert.ToString(loDataTable.Rows[lnI]["isin"]) + "|" +
                        Convert.ToString(loDataTable.Rows[lnI]["clientcode"]) + "||" +
                        Convert.ToString(loDataTable.Rows[lnI]["series"]) + "|Q|" +
                        Convert.ToString(loDataTable.Rows[lnI]["dpquantity"]) + "|" +
                        lcClientid + "|" + lcDpid + "|C|" + lcAccounttype + "|" +
                        tdPayoutdate.ToString("dd/MM/yyyy") + "|" + lcFileloc + "|" + lcDepository + "|" +
                        Convert.ToString(loDataTable.Rows[lnI]["remarks"]) + "|P|" +
                        Convert.ToString(lnWritemode) + "|W|" +
                        Convert.ToString(loDataTable.Rows[lnI]["trxno"]) + "|Q|" +
                        Convert.ToString(loDataTable.Rows[lnI]["settno"]) + "|Y");
                }
                // The writer must be closed before CopyFiletoServer so that the file is flushed
                // and no longer held open.
                if (loStreamwriter != null)
                {
                    loStreamwriter.Close();
                }

                // On failure only the connection is closed and null returned; gcErrormessage is
                // not overwritten here.
                llFtpresult = CopyFiletoServer(lcTextFilePath, loLdcommon, 0, "");
                if (llFtpresult == false)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // The count includes rows skipped for a nonzero demattrn, so it can exceed the
                // number of rows actually written.
                loLdcommon.gcErrormessage = "Payout details generated successfully for no of entries : " + loDataTable.Rows.Count.ToString();
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return loDataTable;
            }
            catch (Exception loException)
            {
                // lnError stays 0 when the trace has no "line " text, for example when no debug
                // symbols are available.
                int lnError;
                lnError = 0;
                // This takes the number following "line " in the stack trace text. The conversion
                // reads only the digits that follow the first "line " in the trace.
                if (Regex.IsMatch(loException.StackTrace, "line "))
                {
                    // An Index of 0, meaning "line " at the very start of the trace, also leaves
                    // lnError at 0.
                    if (Regex.Match(loException.StackTrace, "line ").Index > 0)
                    {
                        string s = loException.StackTrace;
                        string findString = loException.StackTrace;
                        int pos = findString.IndexOf("line ", 0);
                        int.TryParse(Regex.Match(s.Substring(pos + 5), "^\\d+").Value, out lnError);
                    }
                }
                loLdcommon.gcErrormessage = "Catch exception- " + loException.Message + Environment.NewLine + "in Function: " + System.Reflection.MethodBase.GetCurrentMethod().Name + ", line no " + lnError;
                // lcSqlstring holds the last query built before the failure, or an empty string if
                // none ran, which helps tie the error to a database step.
                loLdcommon.WriteToErrorLog(Convert.ToString(System.Reflection.MethodBase.GetCurrentMethod().Name), loException.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, Convert.ToString(lcSqlstring));
                // The writer is closed on failure too, leaving any partly written payout file on
                // disk without copying it.
                if (loStreamwriter != null)
                {
                    loStreamwriter.Close();
                }
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
        }
    }
}
