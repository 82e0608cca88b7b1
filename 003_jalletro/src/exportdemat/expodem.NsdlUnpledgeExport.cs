/*
 * Writes pledge export files from approved balance rows and marks the exported instruction rows as
 * sent. It checks the open connection and the process bitness, resolves the export folder and
 * loads exchange parameters. It then runs a union query for instruction rows and writes one
 * fixed-width file per source reference group, taking each file's message number from a slip-book
 * counter that is committed at once. Two more balance queries produce comma-separated ST and UP
 * files, one per depository. Every file is recorded through setUserImportFilesstat, and the final
 * transaction array-binds flag updates onto locaslinst and caslbalids. Failures set
 * gcErrormessage, close the shared connection and return null; success returns the table of file
 * names.
 */
using System;
using System.Web;
using System.Data;
using System.Web.UI;
using System.Web.SessionState;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Collections.Generic;
using System.IO;

using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;


namespace exportdemat
{
    public partial class expodem
    {
        /// <summary>
        /// To Export the confirmation of Pledge done by the Client.
        /// 
        /// parameters
        /// tnEntireseries      : 1- for all the instruction series and from the serial number ,
        ///                       2- for specific range of instruction serial numbers
        /// tnStartserialno     : starting instruction series number for export
        /// tnEndserialno       : ending instruction series number for export
        /// loLdcommon          : ldcommon object for connection information.
        /// tcFilePath          : file path in absolute path referring to the local Computer. 
        ///                       The file will be generated at the specified path.
        /// tcExchangecode      : exchange code for which the file will be generated
        ///                       
        /// tcExchangeoperation : export for the operation defined like Subscriber or Non-Subscriber
        /// tcPledgordpid       : P-ID of Pldgor.
        /// out tblOutExportpledge table with instruction detail
        /// tdExecutiondate     : date for which query will be executed
        /// </summary>
        public DataTable NsdlUnPledgeExport(int tnEntireseries, long tnStartserialno, long tnEndserialno,
            int tnTransnet, Ldcommon.ldclasslibrary loLdcommon, string tcFilePath, DateTime tdExecutiondate,
            int tnDirectexport, string tcExchangecode, string tcExchangeoperation, string tcBackend, Ldcommon.ldclasslibrary loAldeRia, string tcPledgordpid,
            out DataTable tblOutExportpledge)
        {

            // Holds each SQL text in turn and is also reused to receive the string returned by
            // setUserImportFilesstat, so its contents are only meaningful right after the
            // assignment being read.
            string lcConnection = string.Empty;
            // Nothing later assigns lcline, so both WriteToErrorLog calls receive an empty string
            // for this argument.
            string lcline = string.Empty;
            // One writer variable serves every file in all three phases. Each new file replaces
            // the reference, and the catch block closes whichever writer is current.
            StreamWriter loSw = null;

            // The command is created once on the shared connection and reused for both slip-book
            // updates and the two flag updates. Its CommandText, Transaction and Parameters carry
            // over between uses unless they are reset.
            OracleCommand oraCmd = loLdcommon.gcConn.CreateCommand();
            // Only the most recently begun transaction is kept. Each BeginTransaction overwrites
            // it, and both the final Commit and the catch-block Rollback act on whatever it holds
            // at that moment.
            OracleTransaction concheck = null;

            // An out parameter must be set before any return. Null stays the result on every
            // failure path; only the success path replaces it.
            tblOutExportpledge = null;

            try
            {
                // The connection is never opened here, so the caller must open gcConn first. A
                // closed or broken connection returns null with E702 and leaves the connection as
                // it is.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "E702: Connection Not Open";
                    return null;
                }

                //information if the executable is running as 64 bit
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    // The check only fails for a 32-bit process on a 64-bit operating system. A
                    // 32-bit process on a 32-bit system passes. On failure the connection is
                    // closed before returning null.
                    loLdcommon.gcErrormessage = "E1001:Could not Initiate Chilkat Objects ,Executables should be compiled for x64 Platform";

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }


                String lcExportPath;
                // An empty or blank path falls back to the user's temp folder. A null path throws
                // on Trim and is reported by the outer catch.
                if (tcFilePath.Trim() == "")
                {
                    lcExportPath = Path.GetTempPath();
                }
                else
                {
                    lcExportPath = tcFilePath.Trim();
                }


                //create the directory path if it does not exist
                try
                {
                    // CreateDirectory returns without error when the folder already exists, and it
                    // also creates any missing parent folders. A path it cannot create, for
                    // example one with invalid characters or without write access, lands in the
                    // catch below.
                    DirectoryInfo lods = Directory.CreateDirectory(lcExportPath);
                }
                catch (Exception ex)
                {
                    string lcErrline = string.Empty;
                    if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "line"))
                    {
                        if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line").Index > 0)
                            lcErrline = System.Convert.ToString(ex.StackTrace.Substring(ex.StackTrace.IndexOf("line", 0) + 6));
                    }

                    // The failing path is placed inside angle brackets in the message so that
                    // blank or trailing characters in it stay visible in the log.
                    loLdcommon.gcErrormessage = "E4002:Invalid Directory <" + lcExportPath + ">";
                    loLdcommon.WriteToErrorLog("E4002:Directory Creation", ex.StackTrace, loLdcommon.gcErrormessage, "", "", lcline);

                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }

                // Adds a trailing separator so that file names can be appended directly.
                if (!lcExportPath.EndsWith(Path.DirectorySeparatorChar.ToString()) && !lcExportPath.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                {
                    // For example, on Windows "C:\exports" becomes "C:\exports\", while
                    // "C:\exports\" or "C:\exports/" is kept as it is.
                    lcExportPath = lcExportPath + Path.DirectorySeparatorChar;
                }


                DataTable lods_mastexcODTab = new DataTable();

                // The filter text is built by concatenation, so each text value passes through
                // NsdlUnPledgeSqlText first. Later steps read calculation_method, fileextansion,
                // exch_reference, cm_bpid and depository_flag from row 0 of this table only; if no
                // row comes back, those reads throw and the outer catch reports the error.
                lods_mastexcODTab = loAldeRia.getExchangeparameter(1, 1, "and exchange_type = '" + NsdlUnPledgeSqlText(tcExchangecode) + "' and soft_delete = 0 and financial_year = '" + NsdlUnPledgeSqlText(loLdcommon.gcFinancialyear) + "'", "", tcBackend, "", tcExchangecode, tcExchangeoperation, loLdcommon);
                // The callee signals success with a message starting "OK". Anything else aborts
                // the run, and the connection is closed before returning.
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;

                }

                DataTable lods_filedetailsTab = new DataTable();

                lcConnection = "";
                // This query is never meant to return rows. It only builds an empty table with a
                // FILENAME column, which collects every file produced and is returned to the
                // caller.
                lcConnection = "select ' ' as FILENAME from dual where 1 = 0";

                // The adapter is stored on the shared loLdcommon object and replaced for each
                // query, so any other user of moDataadapter sees the last query run here.
                loLdcommon.moDataadapter = new OracleDataAdapter(lcConnection, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(lods_filedetailsTab);




                // Holds the instruction rows that drive the fixed-width files and the final flag
                // updates; on success it is handed back through tblOutExportpledge.
                DataTable lodscliInstTab = new DataTable();

                lcConnection = string.Empty;
                // Both halves of the union must list the same twenty columns in the same order,
                // because UNION matches columns by position, not by alias. Adding a column to one
                // half needs the same change in the other.
                lcConnection += "select ";

                lcConnection += " clientfirm.ben_acct_type as beneficiary_firm ";
                lcConnection += " , clientfirm.ben_client_id as beneficiary_client_id ";
                lcConnection += " , exchangebalances.creation_credit as no_of_securities ";
                lcConnection += " , mastisin.isin as isin_code ";
                lcConnection += " , cliendetail.depository_id as beneficiary_depositoryid ";
                lcConnection += " , cliendetail.cm_bpid as beneficiary_cm_bpid ";
                lcConnection += " , clientfirm.ben_dp_id as beneficiary_dpid ";
                lcConnection += " , cliendetail.depository_id as pledgor_depositoryid ";
                lcConnection += " , cliendetail.cm_bpid as pledgor_cm_bpid ";
                lcConnection += " , clientfirm.client_account_type as pledgor_firm ";
                lcConnection += " , clientfirm.dp_id as pledgor_dpid ";
                lcConnection += " , clientfirm.client_id as pledgor_client_id ";
                lcConnection += " , cliendetail.client_reg_withdp as conf_enab_tag ";
                lcConnection += " , dppledge.creation_dppledgids as dppledgid ";
                lcConnection += " , cliendetail.depository_id as depository_id ";
                lcConnection += " , loInstruc.local_txn_id as local_txn_id ";
                lcConnection += " , loInstruc.deposit_serial_number as max_deposit_serialno ";
                lcConnection += " , exchangebalances.source_reference as source_reference ";
                lcConnection += " , exchangebalances.st_stm_indicator as st_stm_indicator ";
                lcConnection += " , exchangebalances.settlement_bank as settlement_bank ";
                lcConnection += " from cliendetail ";
                // Although these are left joins, the WHERE clause below tests columns of
                // clientfirm and exchangebalances, so rows without a match in those tables are
                // filtered out just as with an inner join.
                lcConnection += " left join clientfirms clientfirm ON cliendetail.depository_id = clientfirm.depository_id ";
                lcConnection += " and cliendetail.client_id = clientfirm.client_id ";
                lcConnection += " and clientfirm.depository_operation = cliendetail.transaction_type ";
                lcConnection += " left join caslbalids exchangebalances on clientfirm.depository_id = exchangebalances.depository_id ";
                lcConnection += " and clientfirm.client_id = exchangebalances.client_id ";
                // The last join condition compares two columns of locaslinst itself, so only the
                // instruction row whose txn_deposit_serialno equals its deposit_serial_number can
                // join. When none qualifies, local_txn_id and max_deposit_serialno come back null
                // for that balance row.
                lcConnection += " left join locaslinst loInstruc on exchangebalances.depository_id = loInstruc.transaction_depository ";
                lcConnection += " and exchangebalances.client_id = loInstruc.client_id ";
                lcConnection += " and exchangebalances.depository_id = loInstruc.depository_id ";
                lcConnection += " and exchangebalances.firm_id = loInstruc.firm_id ";
                lcConnection += " and exchangebalances.block_no = loInstruc.block_no ";
                lcConnection += " and exchangebalances.counter_firmid = loInstruc.counter_firmid ";
                lcConnection += " and exchangebalances.open_close_indicator = loInstruc.open_close_indicator ";
                lcConnection += " and exchangebalances.source_reference = loInstruc.source_reference ";
                lcConnection += " and exchangebalances.security_class = loInstruc.security_class ";
                lcConnection += " and loInstruc.txn_deposit_serialno = loInstruc.deposit_serial_number ";

                lcConnection += " left join master_isins mastisin ON exchangebalances.isin_code = mastisin.isin_code ";
                lcConnection += " left join dppledgedetails dppledge on dppledge.depository_id = exchangebalances.depository_id ";
                lcConnection += " and dppledge.client_id = exchangebalances.client_id ";
                lcConnection += " and dppledge.reference = exchangebalances.source_reference ";

                // A row reaches the export only with approval_status 1, ext_transfer_flag 3 and
                // int_transfer_flag 0, 2 or 3, for the current firm, the execution date and the
                // given pledgor participant.
                lcConnection += " where exchangebalances.approval_status = 1 ";
                lcConnection += " and cliendetail.transaction_type = '" + NsdlUnPledgeSqlText(tcExchangeoperation) + "'";
                lcConnection += " and cliendetail.soft_delete =0";
                lcConnection += " and exchangebalances.ext_transfer_flag = 3";
                lcConnection += " and ( exchangebalances.int_transfer_flag= 0 ";
                lcConnection += " or  exchangebalances.int_transfer_flag= 2 ";
                lcConnection += " or  exchangebalances.int_transfer_flag= 3 ) ";
                lcConnection += " and clientfirm.firm_id = '" + NsdlUnPledgeSqlText(loLdcommon.gcFirmnumber) + "'";
                // The date is sent as text in "MMM d yyyy" form, for example "Jan 5 2024".
                // Matching it depends on the session's date conversion.
                lcConnection += " and exchangebalances.approval_date = '" + tdExecutiondate.ToString("MMM d yyyy") + "'";
                // In Oracle, an empty string is NULL, so a comparison with '' is never true. This
                // condition shapes which rows reach the export.
                lcConnection += " and nvl(dppledge.creation_dppledgids,' ') <>'' " ;
                // nvl turns a null depository_participant_child into a single space, so a
                // tcPledgordpid of exactly " " matches those rows, while an empty tcPledgordpid
                // matches nothing because Oracle treats '' as null.
                lcConnection = lcConnection + "and nvl(cliendetail.depository_participant_child,' ') ='" + NsdlUnPledgeSqlText(tcPledgordpid) + "'";

                // Serial numbers are numeric, so they are concatenated directly. Only text values
                // go through NsdlUnPledgeSqlText.
                if (tnEntireseries != 1)
                {
                    // With tnEntireseries 2, a start of 100 and an end of 150, rows with serial
                    // numbers 100 through 150 are kept; BETWEEN includes both ends.
                    lcConnection = lcConnection + " and loInstruc.txn_deposit_serialno between " + tnStartserialno + " and " + tnEndserialno;
                }

                // UNION, unlike UNION ALL, drops identical rows across and within both halves, so
                // a duplicate row yields only one detail record and one update entry.
                lcConnection += " union ";
                lcConnection += "select ";
                lcConnection += " clients.ben_acct_type as beneficiary_firm ";
                lcConnection += " , clients.ben_client_id as beneficiary_client_id ";
                lcConnection += " , exchangebalances.creation_credit as no_of_securities ";
                lcConnection += " , mastisin.isin as isin_code ";
                lcConnection += " , details.depository_id as beneficiary_depositoryid ";
                lcConnection += " , details.cm_bpid as beneficiary_cm_bpid ";
                lcConnection += " , clients.ben_dp_id as beneficiary_dpid ";
                lcConnection += " , details.depository_id as pledgor_depositoryid ";
                lcConnection += " , details.cm_bpid as pledgor_cm_bpid ";
                lcConnection += " , clients.client_account_type as pledgor_firm ";
                lcConnection += " , clients.dp_id as pledgor_dpid ";
                lcConnection += " , clients.client_id as pledgor_client_id ";
                lcConnection += " , details.client_reg_withdp as conf_enab_tag ";
                lcConnection += " , dppledge.creation_dppledgids as dppledgid ";
                lcConnection += " , details.depository_id as depository_id ";
                lcConnection += " , loInstruc.local_txn_id as local_txn_id ";
                lcConnection += " , loInstruc.deposit_serial_number as max_deposit_serialno ";
                lcConnection += " , exchangebalances.source_reference as source_reference ";
                lcConnection += " , exchangebalances.st_stm_indicator as st_stm_indicator ";
                lcConnection += " , exchangebalances.settlement_bank as settlement_bank ";
                // The second half starts from caslbalis_cdsl and joins locaslinst on only
                // depository, client and source reference, so one balance row can produce several
                // rows here if several instruction rows share those keys.
                lcConnection += " from caslbalis_cdsl exchangebalances ";
                lcConnection += " left join clientfirms clients on exchangebalances.client_id = clients.client_id ";
                lcConnection += " and exchangebalances.depository_id = clients.depository_id";
                lcConnection += " left join cliendetail details on exchangebalances.client_id = details.client_id";
                lcConnection += " and exchangebalances.depository_id= details.depository_id ";
                lcConnection += " left join locaslinst loInstruc on exchangebalances.depository_id = loInstruc.depository_id ";
                lcConnection += " and exchangebalances.client_id = loInstruc.client_id ";
                lcConnection += " and exchangebalances.source_reference = loInstruc.source_reference ";
                lcConnection += " left join master_isins mastisin on exchangebalances.isin_code =mastisin.isin_code";
                lcConnection += " left join dppledgedetails dppledge on dppledge.depository_id = exchangebalances.depository_id ";
                lcConnection += " and dppledge.client_id = exchangebalances.client_id ";
                lcConnection += " and dppledge.reference = exchangebalances.source_reference ";
                lcConnection += " where exchangebalances.approval_status =1";
                lcConnection += " and details.soft_delete =0";
                lcConnection += " and exchangebalances.ext_transfer_flag = 3";
                lcConnection += " and ( exchangebalances.int_transfer_flag= 0 ";
                lcConnection += "  or  exchangebalances.int_transfer_flag= 2 ";
                lcConnection += "  or  exchangebalances.int_transfer_flag= 3 ) ";
                lcConnection = lcConnection + " and clients.firm_id = '" + NsdlUnPledgeSqlText(loLdcommon.gcFirmnumber) + "'";
                lcConnection = lcConnection + " and exchangebalances.approval_date = '" + tdExecutiondate.ToString("MMM d yyyy") + "'";
                lcConnection = lcConnection + " and nvl(dppledge.creation_dppledgids,' ') <>'' ";
                lcConnection = lcConnection + " and nvl(details.depository_participant_child,' ') ='" + NsdlUnPledgeSqlText(tcPledgordpid) + "'";

                if (tnEntireseries != 1)
                {
                    // In this half the serial range is tested on
                    // exchangebalances.deposit_serial_number, whereas the first half tests
                    // loInstruc.txn_deposit_serialno.
                    lcConnection = lcConnection + " and exchangebalances.deposit_serial_number between " + tnStartserialno + " and " + tnEndserialno;
                }

                // ORDER BY on a union uses the output column aliases. The grouping in the file
                // loop depends on rows with the same source_reference being adjacent within each
                // depository.
                lcConnection += " order by depository_id, source_reference";


                loLdcommon.moDataadapter = new OracleDataAdapter(lcConnection, loLdcommon.gcConn);
                // Fill returns the number of rows added; the code decides emptiness from
                // Rows.Count instead.
                int lnResult = loLdcommon.moDataadapter.Fill(lodscliInstTab);


                // An empty result is an error, not a silent success: no files are created, no
                // counter is consumed and the connection is closed.
                if (lodscliInstTab.Rows.Count == 0)
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    loLdcommon.gcErrormessage = "E15480:Was not able to find series with the specified criteria";
                    return null;
                }

                // These three lists are parallel: entry n of each belongs to row n of the
                // instruction table. The first two are filled in the loop below and the third
                // while the detail records are written, and all three feed the array-bound updates
                // at the end.
                List<long> llsLocaltxnid2bupdate = new List<long>();
                List<long> llsStrmax_deposit_serialno2bupdated = new List<long>();
                List<long> llsInt2bupdat = new List<long>();

                string lcSourceref2bupdated = string.Empty;
                int lnrcord = 0, pnCount;

                DataRow loRowTab;
                pnCount = 0;
                lnrcord = 0;

                // Walks every instruction row once, from index 0 to Count - 1, collecting the
                // update keys before any file work begins.
                while (lnrcord <= lodscliInstTab.Rows.Count - 1)
                {

                    // Convert.ToInt64 throws on DBNull. A row whose left-joined instruction record
                    // is missing aborts the whole export here, before any file is written.
                    llsLocaltxnid2bupdate.Add(System.Convert.ToInt64(lodscliInstTab.Rows[lnrcord]["local_txn_id"]));
                    // max_deposit_serialno carries loInstruc.deposit_serial_number, which the
                    // final UPDATE statements match against their max_deposit_serialno column.
                    llsStrmax_deposit_serialno2bupdated.Add(System.Convert.ToInt64(lodscliInstTab.Rows[lnrcord]["max_deposit_serialno"]));
                    pnCount++;
                    // Only the last row's source reference survives the loop, and every header
                    // record written below uses this value. A header for an earlier source
                    // reference group therefore still carries the final row's reference.
                    lcSourceref2bupdated = System.Convert.ToString(lodscliInstTab.Rows[lnrcord]["source_reference"]);

                    lnrcord++;
                }




                //final result
                loRowTab = null;


                // lnCountRecords is the total row count of the instruction query and is reported
                // unchanged for each fixed-width file.
                int lnCountRecords = lodscliInstTab.Rows.Count;
                // Counts detail records written; it is reset only when the later ST phase begins.
                int lnFilerecord_count = 0;

                //DTC File Generation
                string lcFileprefix = string.Empty;
                // pnCount equals the row count once the loop finishes, and an empty result has
                // already returned, so this block runs whenever execution reaches it.
                if (pnCount != 0)
                {
                    //getting sequence from slip book
                    int lnn_MsgNo = 1;
                    // Only row 0 of the slip book is used, so the filter is expected to single out
                    // one book for the exchange.
                    DataTable lods_sliptab = loAldeRia.getslipbook(1, 1, ""
                                                                , "and exchange_type = '" + NsdlUnPledgeSqlText(tcExchangecode) + "'", "", loLdcommon);
                    if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                    {
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;

                    }

                    // A successful call can still return no book; that case is reported separately
                    // as E15823 before any counter is read.
                    if (lods_sliptab.Rows.Count == 0)
                    {
                        loLdcommon.gcErrormessage = "E15823:Exchange Reference Nos not Setup";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;
                    }

                    // The message number is the book's start number plus its running count. With
                    // ref_start_no 50000 and ref_number 7, this file is numbered 50007 and the
                    // book is saved as 8.
                    lnn_MsgNo = Convert.ToInt32(lods_sliptab.Rows[0]["ref_start_no"]) + Convert.ToInt32(lods_sliptab.Rows[0]["ref_number"]);
                    // The updated row is never written back through the adapter. The UPDATE below
                    // is the only thing that persists the advanced counter.
                    lods_sliptab.Rows[0]["ref_number"] = Convert.ToInt32(lods_sliptab.Rows[0]["ref_number"]) + 1;

                    oraCmd.CommandType = CommandType.Text;
                    // This transaction is committed straight away, so the reference number stays
                    // consumed even if writing the file later fails and the final transaction
                    // rolls back.
                    concheck = loLdcommon.gcConn.BeginTransaction();
                    oraCmd.Transaction = concheck;
                    // The WHERE clause takes firm, exchange type, serial number, financial year
                    // and slip type so that only the slip-book row just read is advanced.
                    oraCmd.CommandText = "Update mastslipbooks";
                    oraCmd.CommandText += " set ref_number =:tnref_number";
                    oraCmd.CommandText += " where firm_id =:tnFirm_ID and exchange_type = :tcExchange_code and serial_no =:tnserial_no and financial_year =:tcFinancial_year and slip_type =:tcSlip_type";

                    // The placeholders are added in the order they appear in the text. ODP.NET
                    // binds by position unless BindByName is set, so that order must stay matched
                    // to the SQL.
                    OracleParameter oreExch = oraCmd.Parameters.Add("tnref_number", Convert.ToInt32(lods_sliptab.Rows[0]["ref_number"]));
                    oraCmd.Parameters.Add("tnFirm_ID", loLdcommon.gcFirmnumber);
                    oraCmd.Parameters.Add("tcExchange_code", lods_sliptab.Rows[0]["exchange_type"]);
                    OracleParameter lnDPEXECIDParam = oraCmd.Parameters.Add("tnserial_no", lods_sliptab.Rows[0]["serial_no"]);
                    oraCmd.Parameters.Add("tcFinancial_year", lods_sliptab.Rows[0]["financial_year"]);
                    oraCmd.Parameters.Add("tcSlip_type", lods_sliptab.Rows[0]["slip_type"]);
                    // The affected row count is stored but not checked; if no slip-book row
                    // matches, the file still gets the computed message number.
                    int lnResults = oraCmd.ExecuteNonQuery();
                    concheck.Commit();

                    // GetRandomFileName makes the name unique on each run. The Exists and Delete
                    // check that follows only matters for the date-named files further down.
                    lcFileprefix = lcExportPath + "ST" + tcExchangecode.Trim() + (System.Convert.ToInt16(lodscliInstTab.Rows[0]["st_stm_indicator"]) == 0 ? "N" : "R") + "0100" + Path.GetRandomFileName() + ".NSD";
                    try
                    {
                        if (File.Exists(lcFileprefix))
                            File.Delete(lcFileprefix);
                    }
                    catch (Exception e)
                    {
                        loLdcommon.gcWarningmessage = "E14902: Can not delete file " + lcFileprefix;
                    }

                    // This StreamWriter constructor creates the file or overwrites an existing one
                    // and writes UTF-8 text.
                    loSw = new StreamWriter(lcFileprefix);

                    // Each file name is added as soon as the file is opened, so the returned table
                    // lists files in the order they were created.
                    loRowTab = lods_filedetailsTab.NewRow();
                    loRowTab["FILENAME"] = lcFileprefix;
                    lods_filedetailsTab.Rows.Add(loRowTab);


                    // Header record layout: the 8-digit message number, then "BA1", the source
                    // reference, T or N by calculation method, the settlement bank padded to 6
                    // digits, the creation time, the user id cut or padded to exactly 8
                    // characters, and the file extension padded to 8.
                    loSw.WriteLine(lnn_MsgNo.ToString().Trim().PadLeft(8, '0') + "BA1" +
                        lcSourceref2bupdated.Trim().ToUpper() +
                        (Convert.ToInt16(lods_mastexcODTab.Rows[0]["calculation_method"]) == 1 ? "T" : "N") +
                        Convert.ToInt32(lodscliInstTab.Rows[0]["settlement_bank"]).ToString().Trim().PadLeft(6, '0') +
                        System.DateTime.Now.ToString("ddMMyyyyHHmmss") +
                        loLdcommon.gcUserid.Trim().PadRight(8, ' ').Substring(0, 8) +
                        Convert.ToString(lods_mastexcODTab.Rows[0]["fileextansion"]).Trim().PadRight(8, ' ') +
                        "".PadLeft(2, ' '));

                    // Seeding the group key with the first row's reference stops the first row
                    // from triggering a new file, since the header for that group is already
                    // written.
                    string lcGroupsourceref = System.Convert.ToString(lodscliInstTab.Rows[0]["source_reference"]);
                    String lcDepositoryid = string.Empty;
                    // The group total is kept in units and scaled by 1000 only when the trailer is
                    // formatted.
                    double lnTotalQty = 0;
                    // The folio counter starts at 1 for the first detail record of each file.
                    int lnFilecount = 1;
                    string lcfilestruct = string.Empty;

                    int lnCount = 0;

                    while (lnCount <= lodscliInstTab.Rows.Count - 1)
                    {
                        // The query orders rows by depository_id and then source_reference. Each
                        // change in source_reference closes the current file with a trailer and
                        // opens a new file with its own message number, so one file holds one
                        // source reference group.
                        if (lcGroupsourceref != System.Convert.ToString(lodscliInstTab.Rows[lnCount]["source_reference"]))
                        {
                            // Quantities are written as thousandths padded to 18 digits. For
                            // example, 12.5 becomes 12500 and is written as 000000000000012500. A
                            // value with more decimals than that prints as a fraction and breaks
                            // the fixed width.
                            double dproptozero = lnTotalQty * 1000;
                            string lctotalqty = dproptozero.ToString().Trim();
                            lctotalqty = lctotalqty.PadLeft(18, '0');

                            // The trailer has a fixed width of 488 characters while the 18-digit
                            // total fits: 8 + 3 + 36 + 15 + 126 + 18 + 144 + 90 + 30 + 18. The
                            // same total appears twice in it.
                            loSw.WriteLine(lnn_MsgNo.ToString().Trim().PadLeft(8, '0') +
                                "ES8" +
                                "0".PadLeft(36, '0') +
                                "".PadLeft(15, ' ') +
                                "0".PadLeft(126, '0') +
                                lctotalqty +
                                "0".PadLeft(144, '0') +
                                "0".PadRight(90, '0') +
                                "".PadLeft(30, ' ') + lctotalqty);

                            // loSw was set when the first file was opened, so this branch is taken
                            // on every group change.
                            if (loSw != null)
                            {

                                loSw.Close();

                                // The record count passed here is the total for the whole query,
                                // while lnFilerecord_count keeps running across files rather than
                                // being reset per file.
                                lcConnection = loLdcommon.setUserImportFilesstat(tdExecutiondate, "OUT", lcFileprefix, tcExchangecode, "", 0
                                                        , lnCountRecords, lnFilerecord_count, new FileInfo(lcFileprefix).Length, File.GetLastWriteTime(lcFileprefix));
                            }



                            //getting sequence from slip book
                            lods_sliptab = new DataTable();
                            // Each new group consumes its own slip-book number. A failure here
                            // returns null after earlier files are already on disk and earlier
                            // counters are already committed.
                            lods_sliptab = loAldeRia.getslipbook(1, 1, ""
                                                                        , "and exchange_type = '" + NsdlUnPledgeSqlText(tcExchangecode) + "'", "", loLdcommon);
                            if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                            {
                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                {
                                    loLdcommon.gcConn.Close();
                                }
                                return null;

                            }

                            if (lods_sliptab.Rows.Count == 0)
                            {
                                loLdcommon.gcErrormessage = "E15823:Exchange Reference Nos not Setup";
                                if (loLdcommon.gcConn.State == ConnectionState.Open)
                                {
                                    loLdcommon.gcConn.Close();
                                }
                                return null;
                            }

                            // Same derivation as for the first file: start number plus running
                            // count, and the stored count is raised by one.
                            lnn_MsgNo = Convert.ToInt32(lods_sliptab.Rows[0]["ref_start_no"]) + Convert.ToInt32(lods_sliptab.Rows[0]["ref_number"]);
                            lods_sliptab.Rows[0]["ref_number"] = Convert.ToInt32(lods_sliptab.Rows[0]["ref_number"]) + 1;

                            oraCmd.CommandType = CommandType.Text;
                            // A new transaction replaces the one committed for the previous file,
                            // and it is committed right after the update.
                            concheck = loLdcommon.gcConn.BeginTransaction();
                            oraCmd.Transaction = concheck;
                            oraCmd.CommandText = "Update mastslipbooks";
                            oraCmd.CommandText += " set ref_number =:tnref_number";
                            oraCmd.CommandText += " where firm_id =:tnFirm_ID and exchange_type = :tcExchange_code and serial_no =:tnserial_no and financial_year =:tcFinancial_year and slip_type =:tcSlip_type";

                            // Unlike the first slip-book update, this command still holds the
                            // previous parameters, so they are cleared before the same names are
                            // added again.
                            oraCmd.Parameters.Clear();


                            oreExch = oraCmd.Parameters.Add("tnref_number", Convert.ToInt32(lods_sliptab.Rows[0]["ref_number"]));
                            oraCmd.Parameters.Add("tnFirm_ID", loLdcommon.gcFirmnumber);
                            oraCmd.Parameters.Add("tcExchange_code", lods_sliptab.Rows[0]["exchange_type"]);
                            lnDPEXECIDParam = oraCmd.Parameters.Add("tnserial_no", lods_sliptab.Rows[0]["serial_no"]);
                            oraCmd.Parameters.Add("tcFinancial_year", lods_sliptab.Rows[0]["financial_year"]);
                            oraCmd.Parameters.Add("tcSlip_type", lods_sliptab.Rows[0]["slip_type"]);
                            lnResults = oraCmd.ExecuteNonQuery();
                            concheck.Commit();

                            // The N or R in this name comes from the current row, the first row of
                            // the new group, not from row 0.
                            lcFileprefix = lcExportPath + "ST" + tcExchangecode.Trim() + (System.Convert.ToInt16(lodscliInstTab.Rows[lnCount]["st_stm_indicator"]) == 0 ? "N" : "R") + "0100" + Path.GetRandomFileName() + ".NSD";
                            try
                            {
                                if (File.Exists(lcFileprefix))
                                    File.Delete(lcFileprefix);
                            }
                            catch (Exception e)
                            {
                                loLdcommon.gcWarningmessage = "E14902: Can not delete file " + lcFileprefix;
                            }

                            loSw = new StreamWriter(lcFileprefix);

                            loRowTab = lods_filedetailsTab.NewRow();
                            loRowTab["FILENAME"] = lcFileprefix;
                            lods_filedetailsTab.Rows.Add(loRowTab);

                            // The new reference becomes the group key, so the following rows of
                            // the same group are written to this file.
                            lcGroupsourceref = System.Convert.ToString(lodscliInstTab.Rows[lnCount]["source_reference"]);

                            // The settlement bank comes from the first row of the new group, while
                            // the source reference text in the header is the one taken earlier
                            // from the last row.
                            loSw.WriteLine(lnn_MsgNo.ToString().Trim().PadLeft(8, '0') + "BA1" +
                            lcSourceref2bupdated.Trim().ToUpper() +
                            (Convert.ToInt16(lods_mastexcODTab.Rows[0]["calculation_method"]) == 1 ? "T" : "N") +
                            Convert.ToInt32(lodscliInstTab.Rows[lnCount]["settlement_bank"]).ToString().Trim().PadLeft(6, '0') +
                            System.DateTime.Now.ToString("ddMMyyyyHHmmss") +
                            loLdcommon.gcUserid.Trim().PadRight(8, ' ').Substring(0, 8) +
                            Convert.ToString(lods_mastexcODTab.Rows[0]["fileextansion"]).Trim().PadRight(8, ' ') +
                            "".PadLeft(2, ' '));

                            // Resets the total and the folio counter for the new file. The trailer
                            // above has already used the previous group's total.
                            lnTotalQty = 0;
                            lnFilecount = 1;

                        }

                        // Converts the depository id, padded to 14 digits, into the 35-character
                        // field of the detail record.
                        lcDepositoryid = lodscliInstTab.Rows[lnCount]["depository_id"].ToString().Trim().PadLeft(14, '0');

                        // Records the message reference number of the file this row is written to.
                        // This keeps one entry per row, in the same order as the transaction id
                        // and serial number lists filled earlier, so the array bind further down
                        // stays aligned.
                        llsInt2bupdat.Add(lnn_MsgNo);

                        // For 100 securities the product is 100000, padded to
                        // "000000000000100000".
                        double dprop = System.Convert.ToDouble(lodscliInstTab.Rows[lnCount]["no_of_securities"]) * 1000;
                        lcfilestruct = dprop.ToString().Trim();
                        lcfilestruct = lcfilestruct.PadLeft(18, '0');

                        // Detail record layout: the fields that are not padded (client ids, ISIN,
                        // beneficiary dpid) are written at their stored length. The record's total
                        // width therefore depends on the data.
                        loSw.WriteLine(lnn_MsgNo.ToString().Trim().PadLeft(8, '0') + //Reference number
                            "ES0" +              //Message Type
                            lnFilecount.ToString().Trim().PadLeft(6, '0') +      //Group Folio Number
                            "REDD" +     //Sponsoring Participant Type
                            System.Convert.ToString(lodscliInstTab.Rows[lnCount]["pledgor_dpid"]).PadLeft(14, '0') +      //Sponsoring Participant Number
                            System.Convert.ToString(lodscliInstTab.Rows[lnCount]["pledgor_client_id"]).Trim() +      //Sponsoring Beneficiary Number
                            System.Convert.ToString(lodscliInstTab.Rows[lnCount]["isin_code"]) +
                            lcfilestruct +
                            "CF" +
                            "".PadRight(25, ' ') +
                            tdExecutiondate.ToString("ddMMyyyyHHmmss") +
                            "".PadRight(6, ' ') +
                            System.Convert.ToString(lodscliInstTab.Rows[lnCount]["beneficiary_dpid"]).Trim() +
                            System.Convert.ToString(lodscliInstTab.Rows[lnCount]["beneficiary_client_id"]).Trim() +
                            "".PadRight(27, ' ') +
                            lcDepositoryid.PadRight(35, ' ') +
                            "".PadLeft(50, ' ') +
                            "".PadLeft(50, ' ') +
                            "".PadLeft(35, ' ') +
                            "SIPL" +
                            "".PadRight(14, ' ') +
                            System.Convert.ToString(lodscliInstTab.Rows[lnCount]["beneficiary_dpid"]).Trim() +
                            "N" +
                            "".PadRight(398, ' '));




                        // lnFilerecord_count is not reset when a new file starts, so each status
                        // call receives the running total up to that file.
                        lnFilerecord_count++;
                        // The folio number starts at 1 in each file and counts detail records
                        // within that file.
                        lnFilecount++;
                        // The group total adds the raw quantity; the trailer multiplies by 1000
                        // itself.
                        lnTotalQty = lnTotalQty + System.Convert.ToDouble(lodscliInstTab.Rows[lnCount]["no_of_securities"]);

                        lnCount++;

                    }


                    // Writes the trailer for the final group. The loop only writes trailers when
                    // the source reference changes, so the last open file would otherwise have
                    // none.
                    double dproptozeroa = lnTotalQty * 1000;
                    string lctotalqtya = dproptozeroa.ToString().Trim();
                    lctotalqtya = lctotalqtya.PadLeft(18, '0');

                    // This trailer is written to the file that is still open, the last group's,
                    // and uses the last message number taken from the slip book.
                    loSw.WriteLine(lnn_MsgNo.ToString().Trim().PadLeft(8, '0') +
                                "ES8" +
                                "0".PadLeft(36, '0') +
                                "".PadLeft(15, ' ') +
                                "0".PadLeft(126, '0') +
                                lctotalqtya +
                                "0".PadLeft(144, '0') +
                                "0".PadRight(90, '0') +
                                "".PadLeft(30, ' ') + lctotalqtya);


                    // loSw always holds the last fixed-width writer here, because the block above
                    // opened at least one file.
                    if (loSw != null)
                    {

                        loSw.Close();

                        // The return value of this status call is discarded; the other calls
                        // assign it to lcConnection, which is overwritten before it is read.
                        loLdcommon.setUserImportFilesstat(tdExecutiondate, "OUT", lcFileprefix, tcExchangecode, "", 0
                                                , lnCountRecords, lnFilerecord_count, new FileInfo(lcFileprefix).Length, File.GetLastWriteTime(lcFileprefix));
                    }

                    // The catch block treats any message not starting with "E0" as an error.
                    // Status texts set here are overwritten by the final message on success.
                    loLdcommon.gcErrormessage = "DTC File Generated";
                }


                // Second phase: a separate balance query, independent of the instruction rows,
                // which reads security_balance instead of creation_credit and does not join
                // locaslinst.
                DataTable lods_exportbalanceTab = new DataTable();


                lcConnection = string.Empty;
                lcConnection += "select ";
                // The depository id is aliased depository_code, and the file loop below splits
                // files on that alias.
                lcConnection += " details.depository_id as depository_code";
                lcConnection += " , clients.ben_client_id as beneficiary_client_id";
                lcConnection += " , clients.ben_dp_id as beneficiary_dpid";
                lcConnection += " , clients.client_id as pledgor_client_id";
                lcConnection += " , clients.dp_id as pledgor_dpid";
                lcConnection += " , exchangebalances.security_balance as no_of_securities";
                lcConnection += " , mastisin.isin as isin_code";
                lcConnection += " , dppledge.creation_dppledgids as dppledgid ";
                lcConnection += " from caslbalids exchangebalances ";
                lcConnection += " left join clientfirms clients on exchangebalances.client_id = clients.client_id ";
                lcConnection += " and exchangebalances.depository_id = clients.depository_id";
                lcConnection += " left join cliendetail details on exchangebalances.client_id = details.client_id";
                lcConnection += " and exchangebalances.depository_id= details.depository_id ";
                lcConnection += " left join master_isins mastisin on exchangebalances.isin_code =mastisin.isin_code";
                lcConnection += " left join dppledgedetails dppledge on dppledge.depository_id = exchangebalances.depository_id ";
                lcConnection += " and dppledge.client_id = exchangebalances.client_id ";
                lcConnection += " and dppledge.reference = exchangebalances.source_reference ";
                // The first half repeats the approval, transfer flag, firm, date, pledge and
                // pledgor filters used in the instruction query.
                lcConnection = lcConnection + " where exchangebalances.approval_status =1";
                lcConnection = lcConnection + " and details.soft_delete =0";
                lcConnection = lcConnection + " and exchangebalances.ext_transfer_flag = 3";
                lcConnection = lcConnection + " and ( exchangebalances.int_transfer_flag= 0 ";
                lcConnection = lcConnection + "  or  exchangebalances.int_transfer_flag= 2 ";
                lcConnection = lcConnection + "  or  exchangebalances.int_transfer_flag= 3 ) ";
                lcConnection = lcConnection + " and clients.firm_id = '" + NsdlUnPledgeSqlText(loLdcommon.gcFirmnumber) + "'";
                lcConnection = lcConnection + " and exchangebalances.approval_date = '" + tdExecutiondate.ToString("MMM d yyyy") + "'";
                lcConnection = lcConnection + " and nvl(dppledge.creation_dppledgids,' ') <>'' " ;
                lcConnection = lcConnection + "and nvl(details.depository_participant_child,' ') ='" + NsdlUnPledgeSqlText(tcPledgordpid) + "'";

                if (tnEntireseries != 1)
                {
                    lcConnection = lcConnection + " and exchangebalances.deposit_serial_number between " + tnStartserialno + " and " + tnEndserialno;
                }
                lcConnection = lcConnection + " union ";
                lcConnection = lcConnection + " select ";
                lcConnection = lcConnection + " details.depository_id as depository_code";
                lcConnection = lcConnection + " , clients.ben_client_id as beneficiary_client_id";
                lcConnection = lcConnection + " , clients.ben_dp_id as beneficiary_dpid";
                lcConnection = lcConnection + " , clients.client_id as pledgor_client_id";
                lcConnection = lcConnection + " , clients.dp_id as pledgor_dpid";
                lcConnection = lcConnection + " , exchangebalances.security_balance as no_of_securities";
                lcConnection = lcConnection + " , mastisin.isin as isin_code";
                lcConnection = lcConnection + " , dppledge.creation_dppledgids as dppledgid ";
                lcConnection = lcConnection + " from caslbalis_cdsl exchangebalances ";
                lcConnection = lcConnection + " left join clientfirms clients on exchangebalances.client_id = clients.client_id ";
                lcConnection = lcConnection + " and exchangebalances.depository_id = clients.depository_id";
                lcConnection = lcConnection + " left join cliendetail details on exchangebalances.client_id = details.client_id";
                lcConnection = lcConnection + " and exchangebalances.depository_id= details.depository_id ";
                lcConnection = lcConnection + " left join master_isins mastisin on exchangebalances.isin_code =mastisin.isin_code";
                lcConnection = lcConnection + " left join dppledgedetails dppledge on dppledge.depository_id = exchangebalances.depository_id ";
                lcConnection = lcConnection + " and dppledge.client_id = exchangebalances.client_id ";
                lcConnection = lcConnection + " and dppledge.reference = exchangebalances.source_reference ";
                lcConnection = lcConnection + " where exchangebalances.approval_status =1";

                // The rows are sorted by depository so that each depository's rows run together.
                // One file per depository_code relies on that ordering.
                lcConnection = lcConnection + " order by depository_code,beneficiary_dpid,beneficiary_client_id";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcConnection, loLdcommon.gcConn);
                lnResult = loLdcommon.moDataadapter.Fill(lods_exportbalanceTab);

                // The total and record counter are reset so the status calls for ST files report
                // this query's counts.
                lnCountRecords = lods_exportbalanceTab.Rows.Count;
                lnFilerecord_count = 0;
                string lcExportdepository = string.Empty;

                for (int i = 0; i <= lods_exportbalanceTab.Rows.Count - 1; i++)
                {
                    // A row's depository differs from the running key on the first row and at each
                    // depository change, and either case opens a new file.
                    if (lcExportdepository != System.Convert.ToString(lods_exportbalanceTab.Rows[i]["depository_code"]))
                    {
                        // On the first row no file is open yet. After that, the previous
                        // depository's file is closed and recorded before the next one is opened.
                        if (!string.IsNullOrEmpty(lcExportdepository))
                        {
                            // This closes the previous depository's writer; its status call
                            // reports the record count reached so far, which keeps growing across
                            // depositories.
                            loSw.Close();

                            loLdcommon.setUserImportFilesstat(tdExecutiondate, "OUT", lcFileprefix, tcExchangecode, "", 0
                                                    , lnCountRecords, lnFilerecord_count, new FileInfo(lcFileprefix).Length, File.GetLastWriteTime(lcFileprefix));
                        }
                        // A null depository_code converts to an empty string, so the IsNullOrEmpty
                        // check above treats it like the first row.
                        lcExportdepository = System.Convert.ToString(lods_exportbalanceTab.Rows[i]["depository_code"]);

                        // These names are fixed by depository and date, so a rerun on the same
                        // date replaces the earlier file. That is why any existing file is deleted
                        // first.
                        lcFileprefix = lcExportPath + "ST" + lcExportdepository + "_" + tdExecutiondate.ToString("yyyyMMdd") + ".NSD";
                        try
                        {
                            if (File.Exists(lcFileprefix))
                                File.Delete(lcFileprefix);
                        }
                        catch (Exception e)
                        {

                            loLdcommon.gcWarningmessage = "E14902: Can not delete file " + lcFileprefix;
                        }

                        // Opening a new writer here also replaces the reference to the last
                        // fixed-width writer, which was closed before this phase.
                        loSw = new StreamWriter(lcFileprefix);

                        loRowTab = lods_filedetailsTab.NewRow();
                        loRowTab["FILENAME"] = lcFileprefix;
                        lods_filedetailsTab.Rows.Add(loRowTab);
                    }

                    // CSV line: depository, then exch_reference when the depository is "NSDL" and
                    // cm_bpid otherwise, then pledgor dpid and quantity, an empty column, a
                    // reference chosen by depository_flag, and the pledge id.
                    loSw.WriteLine(System.Convert.ToString(lods_exportbalanceTab.Rows[i]["depository_code"]) + "," +
                        (System.Convert.ToString(lods_exportbalanceTab.Rows[i]["depository_code"]) == "NSDL" ?
                        System.Convert.ToString(lods_mastexcODTab.Rows[0]["exch_reference"]) : System.Convert.ToString(lods_mastexcODTab.Rows[0]["cm_bpid"]).Trim())
                        + "," + Convert.ToString(lods_exportbalanceTab.Rows[i]["pledgor_dpid"]).Trim() + "," +
                        Convert.ToString(lods_exportbalanceTab.Rows[i]["no_of_securities"]).Trim()
                        + ",," + (Convert.ToString(lods_mastexcODTab.Rows[0]["depository_flag"]) == "1" ?
                        Convert.ToString(lods_mastexcODTab.Rows[0]["exch_reference"]) : Convert.ToString(lods_mastexcODTab.Rows[0]["cm_bpid"]).Trim())
                        + "," + Convert.ToString(lods_exportbalanceTab.Rows[i]["dppledgid"]).Trim() + ",");

                    // Counts CSV lines across all ST files of this phase.
                    lnFilerecord_count++;
                }

                // If this query returned no rows, loSw still points to the already closed stream
                // from the fixed-width section. Closing it again is harmless, but the last .NSD
                // file is then recorded a second time.
                if (loSw != null)
                {
                    loSw.Close();

                    loLdcommon.setUserImportFilesstat(tdExecutiondate, "OUT", lcFileprefix, tcExchangecode, "", 0
                                            , lnCountRecords, lnFilerecord_count, new FileInfo(lcFileprefix).Length, File.GetLastWriteTime(lcFileprefix));
                }


                // Third phase: the same balance query text with only the ORDER BY changed, run
                // into a fresh table for the UP files.
                lods_exportbalanceTab = new DataTable();

                lcConnection = string.Empty;
                lcConnection += "select ";
                lcConnection += " details.depository_id as depository_code";
                lcConnection += " , clients.ben_client_id as beneficiary_client_id";
                lcConnection += " , clients.ben_dp_id as beneficiary_dpid";
                lcConnection += " , clients.client_id as pledgor_client_id";
                lcConnection += " , clients.dp_id as pledgor_dpid";
                lcConnection += " , exchangebalances.security_balance as no_of_securities";
                lcConnection += " , mastisin.isin as isin_code";
                lcConnection += " , dppledge.creation_dppledgids as dppledgid ";
                lcConnection += " from caslbalids exchangebalances ";
                lcConnection += " left join clientfirms clients on exchangebalances.client_id = clients.client_id ";
                lcConnection += " and exchangebalances.depository_id = clients.depository_id";
                lcConnection += " left join cliendetail details on exchangebalances.client_id = details.client_id";
                lcConnection += " and exchangebalances.depository_id= details.depository_id ";
                lcConnection += " left join master_isins mastisin on exchangebalances.isin_code =mastisin.isin_code";
                lcConnection += " left join dppledgedetails dppledge on dppledge.depository_id = exchangebalances.depository_id ";
                lcConnection += " and dppledge.client_id = exchangebalances.client_id ";
                lcConnection += " and dppledge.reference = exchangebalances.source_reference ";
                lcConnection = lcConnection + " where exchangebalances.approval_status =1";
                lcConnection = lcConnection + " and details.soft_delete =0";
                lcConnection = lcConnection + " and exchangebalances.ext_transfer_flag = 3";
                lcConnection = lcConnection + " and ( exchangebalances.int_transfer_flag= 0 ";
                lcConnection = lcConnection + "  or  exchangebalances.int_transfer_flag= 2 ";
                lcConnection = lcConnection + "  or  exchangebalances.int_transfer_flag= 3 ) ";
                lcConnection = lcConnection + " and clients.firm_id = '" + NsdlUnPledgeSqlText(loLdcommon.gcFirmnumber) + "'";
                lcConnection = lcConnection + " and exchangebalances.approval_date = '" + tdExecutiondate.ToString("MMM d yyyy") + "'";
                lcConnection = lcConnection + " and nvl(dppledge.creation_dppledgids,' ') <>'' ";
                lcConnection = lcConnection + " and nvl(details.depository_participant_child,' ') ='" + NsdlUnPledgeSqlText(tcPledgordpid) + "'";

                if (tnEntireseries != 1)
                {
                    lcConnection = lcConnection + " and exchangebalances.deposit_serial_number between " + tnStartserialno + " and " + tnEndserialno;
                }
                lcConnection = lcConnection + " union ";
                lcConnection = lcConnection + " select ";
                lcConnection = lcConnection + " details.depository_id as depository_code";
                lcConnection = lcConnection + " , clients.ben_client_id as beneficiary_client_id";
                lcConnection = lcConnection + " , clients.ben_dp_id as beneficiary_dpid";
                lcConnection = lcConnection + " , clients.client_id as pledgor_client_id";
                lcConnection = lcConnection + " , clients.dp_id as pledgor_dpid";
                lcConnection = lcConnection + " , exchangebalances.security_balance as no_of_securities";
                lcConnection = lcConnection + " , mastisin.isin as isin_code";
                lcConnection = lcConnection + " , dppledge.creation_dppledgids as dppledgid ";
                lcConnection = lcConnection + " from caslbalis_cdsl exchangebalances ";
                lcConnection = lcConnection + " left join clientfirms clients on exchangebalances.client_id = clients.client_id ";
                lcConnection = lcConnection + " and exchangebalances.depository_id = clients.depository_id";
                lcConnection = lcConnection + " left join cliendetail details on exchangebalances.client_id = details.client_id";
                lcConnection = lcConnection + " and exchangebalances.depository_id= details.depository_id ";
                lcConnection = lcConnection + " left join master_isins mastisin on exchangebalances.isin_code =mastisin.isin_code";
                lcConnection = lcConnection + " left join dppledgedetails dppledge on dppledge.depository_id = exchangebalances.depository_id ";
                lcConnection = lcConnection + " and dppledge.client_id = exchangebalances.client_id ";
                lcConnection = lcConnection + " and dppledge.reference = exchangebalances.source_reference ";
                lcConnection = lcConnection + " where exchangebalances.approval_status =1";

                // Sorting by depository_code first keeps each depository's rows together;
                // pledgor_dpid orders the lines inside a file.
                lcConnection = lcConnection + " order by depository_code, pledgor_dpid";

                loLdcommon.moDataadapter = new OracleDataAdapter(lcConnection, loLdcommon.gcConn);
                lnResult = loLdcommon.moDataadapter.Fill(lods_exportbalanceTab);

                // The counters and the depository key are reset again so the UP files report their
                // own totals.
                lnCountRecords = lods_exportbalanceTab.Rows.Count;
                lnFilerecord_count = 0;
                lcExportdepository = string.Empty;
                int lnExportcount = 0;

                while (lnExportcount <= lods_exportbalanceTab.Rows.Count - 1)
                {
                    // Same split as the ST phase: a changed depository_code closes the previous UP
                    // file and opens a new one.
                    if (lcExportdepository != System.Convert.ToString(lods_exportbalanceTab.Rows[lnExportcount]["depository_code"]))
                    {
                        if (!string.IsNullOrEmpty(lcExportdepository))
                        {
                            loSw.Close();

                            lcConnection = loLdcommon.setUserImportFilesstat(tdExecutiondate, "OUT", lcFileprefix, tcExchangecode, "", 0
                                                    , lnCountRecords, lnFilerecord_count, new FileInfo(lcFileprefix).Length, File.GetLastWriteTime(lcFileprefix));
                        }
                        lcExportdepository = System.Convert.ToString(lods_exportbalanceTab.Rows[lnExportcount]["depository_code"]);

                        // The UP file name also carries exch_reference, so it does not collide
                        // with the ST file of the same depository and date.
                        lcFileprefix = lcExportPath + "UP" + lcExportdepository + "_" + System.Convert.ToString(lods_mastexcODTab.Rows[0]["exch_reference"]) + "_" + tdExecutiondate.ToString("yyyyMMdd") + ".NSD";
                        try
                        {
                            if (File.Exists(lcFileprefix))
                                File.Delete(lcFileprefix);
                        }
                        catch (Exception e)
                        {

                            loLdcommon.gcWarningmessage = "E14902: Can not delete file " + lcFileprefix;
                        }

                        // Replaces the writer reference; the previous UP file or, on the first
                        // row, the last ST file is already closed.
                        loSw = new StreamWriter(lcFileprefix);

                        loRowTab = lods_filedetailsTab.NewRow();
                        loRowTab["FILENAME"] = lcFileprefix;
                        lods_filedetailsTab.Rows.Add(loRowTab);
                    }

                    // UP line: exch_reference twice, the pledge id as stored, the trimmed ISIN,
                    // the trimmed quantity and a trailing comma. For example
                    // "R1,R1,P9,IN0000000001,50,".
                    loSw.WriteLine(System.Convert.ToString(lods_mastexcODTab.Rows[0]["exch_reference"]) + "," +
                        System.Convert.ToString(lods_mastexcODTab.Rows[0]["exch_reference"]) + "," +
                        System.Convert.ToString(lods_exportbalanceTab.Rows[lnExportcount]["dppledgid"]) + "," +
                        System.Convert.ToString(lods_exportbalanceTab.Rows[lnExportcount]["isin_code"]).Trim() + "," +
                        System.Convert.ToString(lods_exportbalanceTab.Rows[lnExportcount]["no_of_securities"]).Trim() + ",");

                    // Counts UP lines across all depositories of this phase.
                    lnFilerecord_count++;
                    lnExportcount++;
                }

                // Closes and records the last UP file. With no UP rows, loSw still refers to the
                // last writer of an earlier phase, which has already been closed.
                if (loSw != null)
                {
                    loSw.Close();

                    lcConnection = loLdcommon.setUserImportFilesstat(tdExecutiondate, "OUT", lcFileprefix, tcExchangecode, "", 0
                                            , lnCountRecords, lnFilerecord_count, new FileInfo(lcFileprefix).Length, File.GetLastWriteTime(lcFileprefix));
                }

                // Marking rows as sent happens only after every file is written. An exception
                // before this point leaves the flags unchanged, so the same rows are picked up
                // again on the next run.
                if (llsLocaltxnid2bupdate.Count > 0)
                {

                    concheck = loLdcommon.gcConn.BeginTransaction();
                    oraCmd.Transaction = concheck;

                    // The three parameter objects are created once and reused for both updates;
                    // only their values are assigned before each run.
                    OracleParameter lnLocal_txn_id = new OracleParameter("tnLocaltxnid", OracleDbType.NChar);
                    OracleParameter lnMaxind_ser_nums = new OracleParameter("tnMaxind_ser_numuppd", OracleDbType.NChar);

                    OracleParameter lnIntidparam = new OracleParameter("tnIntid", OracleDbType.NChar);

                    // Each array element updates the rows of its firm whose local_txn_id and
                    // max_deposit_serialno match, setting int_transfer_flag to the message number
                    // and stamping the user and SYSDATE.
                    lcConnection = "UPDATE locaslinst";
                    lcConnection = lcConnection + " set int_transfer_flag =:tnIntid ";
                    lcConnection = lcConnection + " ,creation_user = '" + NsdlUnPledgeSqlText(loLdcommon.gcUserid) + "'";
                    lcConnection = lcConnection + " ,creation_datetime = SYSDATE ";
                    lcConnection = lcConnection + " where firm_id = '" + NsdlUnPledgeSqlText(loLdcommon.gcFirmnumber) + "'";
                    lcConnection = lcConnection + "  and local_txn_id =:tnLocaltxnid";
                    lcConnection = lcConnection + " and max_deposit_serialno =:tnMaxind_ser_numuppd";


                    oraCmd.CommandText = lcConnection;
                    // ArrayBindCount tells the provider how many times to run the statement; it
                    // must equal the length of every bound array.
                    oraCmd.ArrayBindCount = Convert.ToInt32(llsLocaltxnid2bupdate.Count);
                    // Clearing removes the slip-book parameters still attached to the command
                    // before the array parameters are added.
                    oraCmd.Parameters.Clear();

                    lnIntidparam.Value = llsInt2bupdat.ToArray();
                    lnLocal_txn_id.Value = llsLocaltxnid2bupdate.ToArray();
                    lnMaxind_ser_nums.Value = llsStrmax_deposit_serialno2bupdated.ToArray();

                    // The three arrays are bound positionally and each holds one entry per row of
                    // the instruction query, so ArrayBindCount equals the count of every list.
                    // Each array element runs the update once, stamping the row with the reference
                    // number that was current when it was written.
                    oraCmd.Parameters.Add(lnIntidparam);
                    oraCmd.Parameters.Add(lnLocal_txn_id);
                    oraCmd.Parameters.Add(lnMaxind_ser_nums);
                    lnResult = oraCmd.ExecuteNonQuery();
                    // The same array of keys and message numbers is applied to caslbalids with a
                    // WHERE clause of the same shape.
                    lcConnection = "UPDATE caslbalids";
                    lcConnection = lcConnection + " set int_transfer_flag =:tnIntid ";
                    lcConnection = lcConnection + " ,creation_user = '" + NsdlUnPledgeSqlText(loLdcommon.gcUserid) + "'";
                    lcConnection = lcConnection + " ,creation_datetime = SYSDATE ";
                    lcConnection = lcConnection + " where firm_id = '" + NsdlUnPledgeSqlText(loLdcommon.gcFirmnumber) + "'";
                    lcConnection = lcConnection + "  and local_txn_id =:tnLocaltxnid";
                    lcConnection = lcConnection + " and max_deposit_serialno =:tnMaxind_ser_numuppd";


                    oraCmd.CommandText = lcConnection;
                    oraCmd.ArrayBindCount = Convert.ToInt32(llsLocaltxnid2bupdate.Count);
                    // Clearing detaches the parameter objects from the previous run so they can be
                    // added again.
                    oraCmd.Parameters.Clear();

                    lnIntidparam.Value = llsInt2bupdat.ToArray();
                    lnLocal_txn_id.Value = llsLocaltxnid2bupdate.ToArray();
                    lnMaxind_ser_nums.Value = llsStrmax_deposit_serialno2bupdated.ToArray();

                    oraCmd.Parameters.Add(lnIntidparam);
                    oraCmd.Parameters.Add(lnLocal_txn_id);
                    oraCmd.Parameters.Add(lnMaxind_ser_nums);
                    // Both updates run in the transaction begun above, so they are committed or
                    // rolled back together.
                    lnResult = oraCmd.ExecuteNonQuery();
                }

                // This commits the flag updates. Earlier slip-book transactions were committed
                // already, and committing them twice is not reached because concheck is reassigned
                // before this point.
                if (concheck != null)
                {
                    concheck.Commit();
                }

                // On success the status texts set during the run are replaced by this final
                // message.
                loLdcommon.gcErrormessage = "DTC Exporting completed";
                // The caller receives the instruction rows that were written and flagged.
                tblOutExportpledge = lodscliInstTab;

                // Returns one FILENAME row per file opened across all three phases.
                return lods_filedetailsTab;

            }
            catch (Exception loErr)
            {
                int lnline = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(loErr.StackTrace, "line"))
                {
                    // Only the digits after the first "line " are parsed, so further frames do not
                    // make the parse throw inside the catch block.
                    if (System.Text.RegularExpressions.Regex.Match(loErr.StackTrace, "line").Index > 0)
                        int.TryParse(System.Text.RegularExpressions.Regex.Match(loErr.StackTrace, @"line (\d+)").Groups[1].Value, out lnline);
                }
                // The message starts with "E0: ", followed by the exception text and, on a new
                // line, the method name and the parsed line number.
                loLdcommon.gcErrormessage = "E0: " + loErr.Message + Environment.NewLine +
                           "in " + System.Reflection.MethodBase.GetCurrentMethod().Name + "' at line " + lnline;

                // Both the firm number and the user id go to the log, unlike the directory error
                // above, which passes empty strings.
                loLdcommon.WriteToErrorLog("E5001:NSDL File Export", loErr.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid, lcline);
                // The rollback can throw InvalidOperationException when the transaction has
                // already been committed, so that exception is swallowed.
                if (concheck != null)
                {
                    try
                    {
                        concheck.Rollback();
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
                // The shared connection is closed on error, so the caller must reopen it before
                // calling again.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // Only the current writer is closed; files written before the failure remain on
                // disk and stay listed nowhere, since null is returned.
                if (loSw != null)
                {
                    loSw.Close();
                }
                // Null signals failure; gcErrormessage carries the reason, and tblOutExportpledge
                // is still null.
                return null;
            }
        }

        /// <summary>
        /// Used for every text value that is concatenated into SQL in this method; numbers and
        /// dates are formatted in directly instead.
        /// </summary>
        private static string NsdlUnPledgeSqlText(string tcValue)
        {
            // Doubles single quotes so the value stays one SQL string literal. A null input is
            // returned as null.
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }


    }
}
