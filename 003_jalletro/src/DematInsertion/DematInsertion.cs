/*
 * Converts a comma-separated payout print file into two demat import text files, one for CDSL and
 * one for NSDL, and returns the combined receipt table. It validates the runtime, the connection,
 * the input file and the exchange operation first. It then loads the settlement master, the
 * pending receipt rows from the database and the ISIN master. Each file line whose exchange field
 * matches the code derived from the book type becomes a receipt row, with any validation message
 * stored in setd_acccode. Rows that qualify and whose ISIN symbol is known are copied into a slip
 * table and written to the file chosen by the depository field. Results and errors come back
 * through loLdcommon.gcErrormessage and the two out file names.
 */
using System;

using System.IO;

using System.Data;



using Ldcommon;


using Oracle.ManagedDataAccess.Client;

using System.Text.RegularExpressions;




namespace DematInsertion
{
    public partial class DematInsert
    {

        /// <summary>
        /// Returns null on any failure, leaving the reason in loLdcommon.gcErrormessage; on success
        /// it returns every database and print-file row and sets gcErrormessage to "Record found "
        /// plus that row count.
        /// </summary>
        public DataTable dematprnconversion(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, Ldcommon.ldclasslibrary loLdcommon, string tcPrnfile, DateTime tdTransactiondate, string tcFilepath, string tcBackend, string tcBooktype, string tcExchangeOperation, out string tcCdslFiletoimport, out string tcNsdlFiletoImport, int tnDirectpayoutallocation, string tcNsdlbooktype, string tcCdslbooktype, string tcFiletype, Ldcommon.ldclasslibrary loAldeRia, Ldcommon.ldclasslibrary loLdmasters, DateTime tdPayoutdate)
        {
            #region beginning

            // The out parameters must be assigned before any return, so both start as null and are
            // set only on the success path.
            tcCdslFiletoimport = null;

            tcNsdlFiletoImport = null;

            // Blocks only a 32-bit process on a 64-bit OS; on a 32-bit OS the first test is false
            // and the method goes on.
            if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess == false)
            {

                loLdcommon.gcErrormessage = "FE12C: This program needs to run in 64bit mode";

                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {

                    loLdcommon.gcConn.Close();

                }

                return null;

            }



            // The connection must already be open; no attempt is made to open it here.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {

                loLdcommon.gcErrormessage = "FE12B: Connection Problem";

                return null;

            }
            #endregion


            #region end

            DataTable loSettlementReceiptDetail = new DataTable();

            DataTable loSettlementMaster = new DataTable();

            StreamWriter CdslFilestream = null;

            StreamWriter NsdlFilestream = null;

            StreamReader foprnfile = null;

            string lcQuery = string.Empty;
            #endregion

            try
            {
                #region file details
                // The null-or-empty path check comes first so that File.Exists below never
                // receives an empty path.
                if (String.IsNullOrEmpty(tcPrnfile))
                {
                    loLdcommon.gcErrormessage = "PN000";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // Only "BSE" and "NSE", after trimming, are accepted; the value is not used again
                // after this check.
                if (tcExchangeOperation.Trim() != "BSE" && tcExchangeOperation.Trim() != "NSE")
                {
                    loLdcommon.gcErrormessage = "PN001";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                if (!File.Exists(tcPrnfile))
                {
                    loLdcommon.gcErrormessage = "PN002 :" + tcPrnfile + "Does not exist";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                #endregion file details

                #region details of settlement
                // Option 5 selects the kind of lookup getSettlementmaster performs, and the
                // current time is passed as its date.
                int lnOption = 5;
                loSettlementMaster = loAldeRia.getSettlementmaster(tnDatasessionid, lnOption, tcExchangecode, tcBooktypecode, tnSettlement, DateTime.Now, loLdcommon);
                // Success from the settlement master lookup is signalled by an error message that
                // starts with "OK"; any other prefix is treated as a failure, and the message set
                // by the lookup is kept.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // A lookup that reports OK but finds no settlement still stops the run, with
                // PN008.
                if (loSettlementMaster.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "PN008 : Enter Correct Settlement Details";
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                #endregion details of settlement

                #region filepath
                string tcFolder = string.Empty;
                // A blank path sends both output files to the user's temporary folder.
                if (tcFilepath.Trim() == "")
                {
                    tcFolder = Path.GetTempPath();
                }
                else
                {
                    tcFolder = tcFilepath.Trim();
                }

                if (!Directory.Exists(tcFolder))
                {
                    // When the folder cannot be created, the method returns null at once, with no
                    // message set here.
                    bool bret = loLdcommon.Createdirectory(tcFolder);
                    if (bret == false)
                    {
                        return null;
                    }
                }

                #endregion filepath

                lcQuery = string.Empty;
                // Loads every receipt detail with status 1 and a slip number other than 'NON
                // DEMAT', joined to the client master, ordered by sequence number; nvl supplies
                // default values for missing DP id, scrip, quantity, amount and order number.
                lcQuery = "Select  trn_settrecdtl.setd_acccode, clientmaster.acc_dpid, clientmaster.acc_benfid, ";
                lcQuery += " nvl(trn_settrecdtl.setd_dpid ,'00000000') as  setd_dpid, trn_settrecdtl.setd_benfid , ";
                lcQuery += " nvl(trn_settrecdtl.setd_scripname,'Select')  setd_scripname, nvl(trn_settrecdtl.setd_netqty,0) as setd_netqty, ";
                lcQuery += " nvl(trn_settrecdtl.setd_amount,0) as setd_amount , nvl(trn_settrecdtl.setd_orderno,0) as setd_orderno, trn_settrecdtl.setd_seqno,trn_settrecdtl.setd_sharetype   ";
                lcQuery += " from trn_settrecdtl , clientmaster Where trn_settrecdtl.setd_acccode = clientmaster.acc_accode and ";
                lcQuery += " trn_settrecdtl.setd_status =1 And trn_settrecdtl.setd_slipnodipp Is Not Null And upper(trn_settrecdtl.setd_slipnodipp) != 'NON DEMAT' ";
                lcQuery += " order by trn_settrecdtl.setd_seqno";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcQuery, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loSettlementReceiptDetail);
                // These columns are not in the query and are filled only for rows read from the
                // print file; sled_slipseqno is typed int so it can hold the computed slip
                // sequence.
                loSettlementReceiptDetail.Columns.Add("sled_sharetype");
                loSettlementReceiptDetail.Columns.Add("sl_company");
                loSettlementReceiptDetail.Columns.Add("sled_slipseqno", typeof(int));

                // Unlike the settlement lookup, success here is signalled by a message starting
                // with "00".
                DataTable loIsinMaster = loLdmasters.getIsinmaster(1, 1, "('NSDL','CDSL')", "Select", "Select", tcBackend, 1, loLdcommon);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "00")
                {
                    if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // This table is filled only for its column layout; valid payout records are
                // appended to it.
                DataTable loSlipdetails = new DataTable();
                lcQuery = string.Empty;

                lcQuery += "select sled_slipno,sled_orderno,sled_sharetype, 0 as sled_slipseqno, sl_invdate,sl_delslipno,  sl_pay_date, ";
                lcQuery += "sled_dpid,sled_benfid,sled_client, sled_scripname,  ";
                lcQuery += "sled_scripseqno,sl_dummy_setno, sled_qty,sl_billtype  ";
                lcQuery += " from sett_delslip,sett_delslipdet where  ";
                lcQuery += "sl_filenmbr = sled_filenmbr and sl_seqno = sled_seqno and  ";
                lcQuery += "sled_slipseqno =  sled_scripseqno ";
                lcQuery += "and sl_boidtype = 'D' and 1 = 2 order by sled_seqnmbr";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcQuery, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loSlipdetails);
                // These extra columns carry the output fields that the slip tables do not hold;
                // every one is added untyped, as a string column.
                foreach (string lcColumn in new string[] { "setd_dpid", "setd_settno", "setd_scripname", "setd_boom", "setd_exhcange", "setd_boseries", "setd_closeoutloss", "setd_closeoutprofit", "setd_seriesdays", "sl_company" })
                {
                    loSlipdetails.Columns.Add(lcColumn);
                }

                #region CDSL dematfile
                // The name combines exchange, book type, settlement, user and a second-level
                // timestamp, so two runs in the same second by the same user would map to the same
                // name; a StreamWriter created on an existing path replaces its contents.
                string tcFilename = tcFolder + @"\CDSL_" + tcExchangecode.Trim() + "_" + tcBooktypecode.Trim() + "_" + tnSettlement + "_" + loLdcommon.gcUserid.Trim() + "_" + DateTime.Now.ToString("ddMMyyyyhhmmss") + ".txt";
                CdslFilestream = new StreamWriter(tcFilename);
                #endregion CDSL dematfile

                #region NSDL dematfile

                // Built the same way as the CDSL name except for the prefix, so the two files
                // always differ in name.
                string tcNsdlfilename = tcFolder + @"\NSDL_" + tcExchangecode.Trim() + "_" + tcBooktypecode.Trim() + "_" + tnSettlement + "_" + loLdcommon.gcUserid.Trim() + "_" + DateTime.Now.ToString("ddMMyyyyhhmmss") + ".txt";
                NsdlFilestream = new StreamWriter(tcNsdlfilename);

                #endregion NSDL dematfile

                #region prn file

                string tnExchangecode = string.Empty;
                // Maps the book type to the code expected in the second field of each print-file
                // line; for example "SD" maps to "BSE", so only lines whose second field is "BSE"
                // are taken.
                switch (tcBooktypecode.Trim())
                {
                    case "SB":
                    case "SD":
                        tnExchangecode = "BSE";
                        break;
                    case "BA":
                        tnExchangecode = "BSA";
                        break;
                    case "BB":
                        tnExchangecode = "BSB";
                        break;
                    case "BZ":
                        tnExchangecode = "BSZ";
                        break;
                    case "IB":
                        tnExchangecode = "IB";
                        break;
                    case "IF":
                        tnExchangecode = "IF";
                        break;
                    case "IG":
                        tnExchangecode = "IG";
                        break;
                    case "SE":
                        tnExchangecode = "SE";
                        break;
                    case "SF":
                        tnExchangecode = "SF";
                        break;
                    case "SG":
                        tnExchangecode = "SG";
                        break;
                    case "BK":
                        tnExchangecode = "BK";
                        break;
                    // An unknown book type gives an empty code, so only lines with a blank second
                    // field would match.
                    default:
                        tnExchangecode = "";
                        break;
                }

                // Counts accepted print lines from 1 and is used to build each row's slip
                // sequence.
                int lnSlipno = 1;

                foprnfile = File.OpenText(tcPrnfile);

                // The first line is read and discarded as a header.
                string lcPrnrecord = foprnfile.ReadLine();

                // Peek returns -1 at end of stream, so the loop stops after the last line; an
                // empty file or one holding only a header adds no rows.
                while (foprnfile.Peek() != -1)
                {
                    lcPrnrecord = foprnfile.ReadLine();
                    // Each line needs at least 9 fields for CD82 files and 11 otherwise; a shorter
                    // line throws an index exception and ends the whole run in the catch block.
                    string[] lacSplitvalues = lcPrnrecord.Split(',');
                    if (Convert.ToString(lacSplitvalues[1]).Trim() == tnExchangecode)
                    {
                        DataRow dr = loSettlementReceiptDetail.NewRow();
                        // "Select" marks a print-file row; any failed check below replaces it with
                        // a message, and the last failed check wins.
                        dr["setd_acccode"] = "Select";
                        dr["setd_benfid"] = lacSplitvalues[0];
                        dr["setd_sharetype"] = lacSplitvalues[1];

                        double lnSettno = 0;
                        if (double.TryParse(lacSplitvalues[2], out lnSettno))
                        {
                            dr["setd_orderno"] = lacSplitvalues[2];
                            // A numeric settlement that differs from tnSettlement keeps its value
                            // in setd_orderno but is flagged in setd_acccode.
                            if (Convert.ToInt32(lacSplitvalues[2]) != tnSettlement)
                            {
                                dr["setd_acccode"] = "Pay Settlement is Wrong";
                            }
                        }
                        else
                        {
                            dr["setd_orderno"] = 0;
                            dr["setd_acccode"] = "Pay Settlement is not in Numeric";
                        }
                        dr["acc_dpid"] = lacSplitvalues[3];
                        dr["acc_benfid"] = lacSplitvalues[4];
                        // Book type BZ forces "BSE" and SG forces "IIF"; any other book type takes
                        // the sixth field as given.
                        dr["sled_sharetype"] = tcBooktypecode.Trim() == "BZ" ? "BSE" : tcBooktypecode.Trim() == "SG" ? "IIF" : lacSplitvalues[5];
                        dr["setd_scripname"] = lacSplitvalues[6];
                        double lnQty = 0;
                        if (double.TryParse(lacSplitvalues[7], out lnQty))
                        {
                            dr["setd_netqty"] = lacSplitvalues[7];
                        }
                        else
                        {
                            dr["setd_netqty"] = 0;
                            dr["setd_acccode"] = "Net Qty is not in Numeric";
                        }
                        // The ninth field names the depository; "CDSL" routes the row to the CDSL
                        // file and any other value to the NSDL file.
                        dr["sl_company"] = lacSplitvalues[8];

                        // CD82 files carry no amount or debit/credit fields, so both are zeroed
                        // and the quantity comes from field 7 instead.
                        if (tcFiletype == "CD82")
                        {
                            dr["setd_amount"] = 0;
                            dr["setd_seqno"] = 0;
                        }
                        else
                        {
                            dr["setd_amount"] = lacSplitvalues[9];
                            if (double.TryParse(lacSplitvalues[10], out lnQty))
                            {
                                // The eleventh field, the debit/credit quantity, is stored in
                                // setd_seqno and later becomes the output quantity for non-CD82
                                // files.
                                dr["setd_seqno"] = lacSplitvalues[10];
                            }
                            else
                            {
                                dr["setd_seqno"] = 0;
                                dr["setd_acccode"] = "Debit Credit is not numeric";
                            }
                        }
                        // For example, with settlement 1200 the third accepted line gets slip
                        // sequence 1203.
                        dr["sled_slipseqno"] = tnSettlement + lnSlipno;
                        loSettlementReceiptDetail.Rows.Add(dr);
                        lnSlipno += 1;
                    }
                }

                // Set when any qualifying row's scrip is missing from the ISIN master; one such
                // row suppresses all output lines.
                bool lnInvalidISIN = false;
                int lnTransIdCounter = 1;
                for (int loRow = 0; loRow <= loSettlementReceiptDetail.Rows.Count - 1; loRow++)
                {
                    // Only rows whose setd_acccode is null or whitespace are considered; rows
                    // holding "Select", a validation message or any other text are skipped and do
                    // not advance lnTransIdCounter.
                    if (string.IsNullOrWhiteSpace(Convert.ToString(loSettlementReceiptDetail.Rows[loRow]["setd_acccode"])))
                    {
                        // Because && binds tighter than ||, this reads as (debit/credit non-zero
                        // and not CD82) or (net quantity non-zero and CD82); rows with a zero
                        // quantity are not written but still use up a transaction id.
                        if (Convert.ToDouble(loSettlementReceiptDetail.Rows[loRow]["setd_seqno"]) != 0 && tcFiletype != "CD82" || Convert.ToDouble(loSettlementReceiptDetail.Rows[loRow]["setd_netqty"]) != 0 && tcFiletype == "CD82")
                        {
                            // The scrip name is placed inside a DataTable filter expression and
                            // matched against isin_symbol.
                            DataRow[] dr = loIsinMaster.Select("isin_symbol='" + loSettlementReceiptDetail.Rows[loRow]["setd_scripname"] + "'");

                            if (dr.Length > 0)
                            {
                                DataRow mydr;

                                mydr = loSlipdetails.NewRow();

                                // The transaction id is the running count of blank-account rows;
                                // for example, if the second of three such rows has zero quantity,
                                // the slips are numbered 1 and 3.
                                mydr["sled_slipno"] = lnTransIdCounter;
                                mydr["setd_dpid"] = "A";
                                // This compares sl_company without trimming, while the file
                                // routing below trims it first.
                                mydr["sled_dpid"] = Convert.ToString(loSettlementReceiptDetail.Rows[loRow]["sl_company"]) == "CDSL" ? tcCdslbooktype : tcNsdlbooktype;
                                mydr["setd_settno"] = tnSettlement;
                                mydr["setd_scripname"] = loSettlementReceiptDetail.Rows[loRow]["setd_scripname"];
                                mydr["sled_orderno"] = loSettlementReceiptDetail.Rows[loRow]["sled_slipseqno"];
                                mydr["sl_pay_date"] = tdPayoutdate;

                                // Uses the same quantity source as the qualifying test above: net
                                // quantity for CD82, the debit/credit field otherwise.
                                mydr["sled_qty"] = tcFiletype == "CD82" ? Convert.ToDouble(loSettlementReceiptDetail.Rows[loRow]["setd_netqty"]) : Convert.ToDouble(loSettlementReceiptDetail.Rows[loRow]["setd_seqno"]);
                                mydr["setd_boom"] = "Select";
                                mydr["setd_exhcange"] = "Select";
                                mydr["setd_boseries"] = "Select";
                                mydr["setd_closeoutloss"] = 0;
                                mydr["setd_closeoutprofit"] = 0;
                                mydr["setd_seriesdays"] = "Select";
                                mydr["sl_company"] = loSettlementReceiptDetail.Rows[loRow]["sl_company"];

                                loSlipdetails.Rows.Add(mydr);
                            }
                            else
                            {
                                // The account code was blank when this row was selected, so the
                                // stored text ends up as "InValid ISIN".
                                loSettlementReceiptDetail.Rows[loRow]["setd_acccode"] = Convert.ToString(loSettlementReceiptDetail.Rows[loRow]["setd_acccode"]).Trim() + "InValid ISIN";
                                lnInvalidISIN = true;
                            }
                        }
                        lnTransIdCounter += 1;
                    }
                }

                // If any ISIN was invalid, both files are still created and returned but stay
                // empty, and the returned table shows which rows failed.
                if (!lnInvalidISIN)
                {
                    for (int loRow = 0; loRow <= loSlipdetails.Rows.Count - 1; loRow++)
                    {
                        // Both branches write the same fourteen fields, each followed by a comma,
                        // with the payout date as yyyyMMdd; only the target file differs.
                        if (Convert.ToString(loSlipdetails.Rows[loRow]["sl_company"]).Trim() == "CDSL")
                        {
                            CdslFilestream.WriteLine(loSlipdetails.Rows[loRow]["sled_slipno"] + "," + loSlipdetails.Rows[loRow]["setd_dpid"] + "," + loSlipdetails.Rows[loRow]["sled_dpid"] + "," + loSlipdetails.Rows[loRow]["setd_settno"] + "," + loSlipdetails.Rows[loRow]["setd_scripname"] + "," + loSlipdetails.Rows[loRow]["sled_orderno"] + "," + tdPayoutdate.ToString("yyyyMMdd") + "," + Convert.ToDouble(loSlipdetails.Rows[loRow]["sled_qty"]) + "," + loSlipdetails.Rows[loRow]["setd_boom"] + "," + loSlipdetails.Rows[loRow]["setd_exhcange"] + "," + loSlipdetails.Rows[loRow]["setd_boseries"] + "," + loSlipdetails.Rows[loRow]["setd_closeoutloss"] + "," + loSlipdetails.Rows[loRow]["setd_closeoutprofit"] + "," + loSlipdetails.Rows[loRow]["setd_seriesdays"] + ",");
                        }
                        else
                        {
                            NsdlFilestream.WriteLine(loSlipdetails.Rows[loRow]["sled_slipno"] + "," + loSlipdetails.Rows[loRow]["setd_dpid"] + "," + loSlipdetails.Rows[loRow]["sled_dpid"] + "," + loSlipdetails.Rows[loRow]["setd_settno"] + "," + loSlipdetails.Rows[loRow]["setd_scripname"] + "," + loSlipdetails.Rows[loRow]["sled_orderno"] + "," + tdPayoutdate.ToString("yyyyMMdd") + "," + Convert.ToDouble(loSlipdetails.Rows[loRow]["sled_qty"]) + "," + loSlipdetails.Rows[loRow]["setd_boom"] + "," + loSlipdetails.Rows[loRow]["setd_exhcange"] + "," + loSlipdetails.Rows[loRow]["setd_boseries"] + "," + loSlipdetails.Rows[loRow]["setd_closeoutloss"] + "," + loSlipdetails.Rows[loRow]["setd_closeoutprofit"] + "," + loSlipdetails.Rows[loRow]["setd_seriesdays"] + ",");
                        }
                    }
                }

                #endregion prn file



                #region closing files

                // Closing the writers flushes buffered lines to disk before the file names are
                // returned.
                if (CdslFilestream != null)
                {
                    CdslFilestream.Close();
                }

                if (NsdlFilestream != null)
                {
                    NsdlFilestream.Close();
                }
                if (foprnfile != null)
                {
                    foprnfile.Close();
                }
                // The file names are returned even when no lines were written.
                tcCdslFiletoimport = tcFilename;
                tcNsdlFiletoImport = tcNsdlfilename;
                // The count covers all rows in the returned table: database rows plus every
                // accepted print-file line, including flagged ones.
                loLdcommon.gcErrormessage = "Record found " + loSettlementReceiptDetail.Rows.Count;
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return loSettlementReceiptDetail;

                #endregion closing files
            }
            catch (Exception loEx)
            {
                #region exception
                // Stays 0 when the stack trace has no line information, for example when no debug
                // symbols are available.
                int lnexceptionLinenumber = 0;
                // Without the Multiline option, $ matches only at the end of the whole trace, so
                // the pattern finds the line number of the last frame in the trace.
                if (Regex.IsMatch(loEx.StackTrace, @"\b:line \d+$"))
                {
                    if (Regex.Match(loEx.StackTrace, @"\b:line \d+$").Index > 0)
                    {
                        lnexceptionLinenumber = Convert.ToInt32(loEx.StackTrace.Substring(loEx.StackTrace.LastIndexOf(":line") + 6));
                    }
                }

                loLdcommon.gcErrormessage = "Project : " + loEx.Message + Environment.NewLine + "Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Linenumber : " + lnexceptionLinenumber;
                // lcQuery holds the last SQL text built before the failure and is logged with the
                // stack trace.
                loLdcommon.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, loEx.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcQuery);

                // Resources are released here too, since the success path's closing code is
                // skipped when an exception occurs.
                if (CdslFilestream != null)
                {
                    CdslFilestream.Close();
                }

                if (NsdlFilestream != null)
                {
                    NsdlFilestream.Close();
                }
                if (foprnfile != null)
                {
                    foprnfile.Close();
                }
                if (loLdcommon.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                // Any file names assigned before the failure are cleared, so callers receive null
                // for both names.
                tcCdslFiletoimport = null;
                tcNsdlFiletoImport = null;
                return null;
                #endregion exception
            }
        }
    }
}
