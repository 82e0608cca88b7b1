using System;
using System.Data;
using System.IO;
using Oracle.ManagedDataAccess.Client;

namespace exportdemat
{
    public partial class expodem
    {
        /// <summary>
        /// Writes fixed-width upload files for the pending delivery instructions of one settlement.
        /// Returns the instruction tables plus a table of written file paths, or null with
        /// gcErrormessage set. Every early return except the first closes the shared connection, so
        /// callers must reopen it before reuse.
        /// </summary>
        public DataSet utiexport(int tnEntireseries, long tnStartserialno, long tnEndserialno, int tnTransnet, DateTime tdExecutiondate, string tcExchangecode, string tcExchangeoperation, int tnClubisin, string tcBooktypecode, int tnVallan, string tcDepository, DateTime tdTodaydate, string tcSortorder, string tcBackend, string tcDpid, int tnClubbentransfer, string tcFilepath, Ldcommon.ldclasslibrary loLdcommon, Ldcommon.ldclasslibrary loAldeRia, int tnDirectexport, int tnNsdledpm, Int32 tnSettlementPocket)
        {

            DataSet loDataset = new DataSet();
            DataTable loSmst = null;
            DataTable loTrnp = null;
            DataTable loBenp = null;
            DataTable loIscp = null;
            DataTable loExcp = null;
            DataTable loMstm = null;
            DataTable loDetm = null;
            DataTable loBenm = null;

            string lcSelwhere, lcExtention, lcExtraTxt;
            DataRow drRow;
            int lnExportingrecords;
            string lcRetval;
            int lnStartserialno, lnEndserialno;
            string lcMessage, lcCondition, lcFilter, lcExecutiondate, lcStatus;
            StreamWriter loStreamwriter = null;
            string lcFilepath, lcOthersettlementno;
            double ctqty;
            string lcFiletemp;
            string lcClubBomemberid, lcClubIsin, lcClubBenaccno, lcClubBenname, lcClubDpid, lcClubClientid;
            int lnLinecount, lnSettlementtype, lnSlipno, lnSlipline, lnCategory, lnOthersettlementtype, lnRecordcount;
            bool llCounterpart, llNewfile;
            DataRow drnew;
            double lnClubqty;
            string lcStockexchangecode, lcProcessedflag;
            OracleCommand loDataCommand;
            OracleTransaction loTransaction;
            OracleCommand loSelectCommand;
            int lnRow, lnDetrow, lnBenrow;
            string lcErrormessage;

            try
            {
                if (Environment.Is64BitOperatingSystem == true)
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = "E0000329He20c";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                            loLdcommon.gcConn.Close();
                        return null;
                    }
                }

                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "E0000012b";
                    return null;
                }

                lcExtention = string.Empty;
                lcExtraTxt = string.Empty;
                lnExportingrecords = 1;
                lcRetval = string.Empty;
                lnStartserialno = 1;
                lnEndserialno = 1;
                lcMessage = "";
                lcCondition = string.Empty;
                lcFilter = string.Empty;
                lcExecutiondate = string.Empty;
                lcStatus = string.Empty;
                lcOthersettlementno = string.Empty;
                ctqty = 0;
                lcFiletemp = string.Empty;
                lcClubBomemberid = string.Empty;
                lcClubIsin = string.Empty;
                lcClubBenaccno = string.Empty;
                lcClubBenname = string.Empty;
                lcClubDpid = string.Empty;
                lcClubClientid = string.Empty;
                lnLinecount = 0;
                lnSettlementtype = 0;
                lnSlipno = 0;
                lnSlipline = 0;
                lnOthersettlementtype = 0;
                lnRecordcount = 0;
                llCounterpart = false;
                llNewfile = false;
                lnClubqty = 0;

                if (tcFilepath.Trim() == "")
                    lcFilepath = Path.GetTempPath();
                else
                    lcFilepath = tcFilepath.Trim();

                #region "record layout tables"
                loDetm = new DataTable();
                loBenm = new DataTable();
                lcRetval = "select 0 as recordtype, 0 as slipno, 0 as lineno, ' ' as settlementno, 0 as settlementtype,";
                lcRetval = lcRetval + " ' ' as othersettlementno, 0 as othersettlementtype, 0 as clientid, ' ' as dpid, ' ' as isin,";
                lcRetval = lcRetval + " 0 as quantity, ' ' as executiondate, ' ' as status, ' ' as bomemberid, ' ' as remarks";
                lcRetval = lcRetval + " from dual where 1 = 2";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcRetval, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loDetm);

                lcRetval = "select * from benmaster";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcRetval, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loBenm);
                #endregion

                loAldeRia.getBenmaster(lnStartserialno, lnEndserialno, lcMessage, lcCondition, lcFilter, tcBackend, loLdcommon);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }

                lcCondition = " exchangecode='" + tcExchangecode.Replace("'", "''") + "' and finyear='" + loLdcommon.gcFinancialyear.Replace("'", "''") + "'";
                loExcp = loAldeRia.getExchangeparameter(lnStartserialno, lnEndserialno, lcCondition, lcFilter, tcBackend, lcMessage, tcExchangecode, tcExchangeoperation, loLdcommon);

                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }

                lnExportingrecords = 1;

                loSmst = loAldeRia.getslipbook(1, 1, "", "yearend where exchangecode='" + tcExchangecode.Replace("'", "''") + "' ", "", loLdcommon);
                if (loLdcommon.gcErrormessage.Substring(0, 2) != "OK")
                {
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }

                if (loSmst.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "E0000329d7f0";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }

                loMstm = new DataTable();
                lcRetval = "";
                lcRetval = "select cast(null as varchar2(500)) as filename from dual where 1 = 2";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcRetval, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loMstm);

                lcStockexchangecode = loLdcommon.getStockexchangecode(tcExchangeoperation.Trim());
                lcProcessedflag = "N";
                lcSelwhere = "";
                if (tnEntireseries == 0)
                {
                    lcSelwhere = " and a.serialno >= " + tnStartserialno + " and a.serialno <= " + tnEndserialno + " ";
                }

                if (loSmst.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "E0000329d7f0";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }

                #region "slip book serial number"
                // Reserves one slip-book serial for this run and commits it at once in its own
                // transaction. A later failure does not roll it back, so serials can have gaps.
                loSmst.Rows[0]["serialno"] = Convert.ToDouble(loSmst.Rows[0]["serialno"]) + 1;

                loDataCommand = loLdcommon.gcConn.CreateCommand();
                loDataCommand.CommandType = CommandType.Text;
                loTransaction = loLdcommon.gcConn.BeginTransaction();
                loDataCommand.Transaction = loTransaction;
                loDataCommand.CommandText = "update slipbook set serialno = :serialno";
                loDataCommand.CommandText = loDataCommand.CommandText + " where firmnumber = :firmnumber and exchangecode = :exchangecode";
                loDataCommand.CommandText = loDataCommand.CommandText + " and finyear = :finyear and booktypecode = :booktypecode and bookcode = :bookcode";
                // The names given here do not match the :placeholders in the text. BindByName is
                // not set, so ODP.NET binds these by position, and their order must follow the
                // placeholders in the statement.
                loDataCommand.Parameters.Add("Ser0001", Convert.ToInt32(loSmst.Rows[0]["serialno"]));
                loDataCommand.Parameters.Add("Fir0004", loLdcommon.gcFirmnumber);
                loDataCommand.Parameters.Add("Exc0001", loSmst.Rows[0]["exchangecode"]);
                loDataCommand.Parameters.Add("Fin0001", loSmst.Rows[0]["finyear"]);
                loDataCommand.Parameters.Add("Boo0001", loSmst.Rows[0]["booktypecode"]);
                loDataCommand.Parameters.Add("Boo0002", loSmst.Rows[0]["bookcode"]);
                loDataCommand.ExecuteNonQuery();
                loTransaction.Commit();
                #endregion

                #region "pending instructions"
                loTrnp = new DataTable();
                if (tnClubisin == 0)
                {
                    lcRetval = "select a.instructionno, a.transactiontype, a.fromdpid, a.todpid, a.targetvallan, a.offmarketaccno, a.targetexchangecode,";
                    lcRetval = lcRetval + " a.clientid, a.dpid, a.isin, a.quantity, a.bomemberid, a.remarks";
                    lcRetval = lcRetval + " from demattransaction a";
                    lcRetval = lcRetval + " where a.firmnumber = :firmnumber and a.exchangecode = :exchangecode and a.booktypecode = :booktypecode";
                    lcRetval = lcRetval + " and a.vallan = :vallan and a.executiondate = :executiondate" + lcSelwhere;
                    lcRetval = lcRetval + " and a.processed_flag = :processedflag and a.depository = :depository";
                    if (tcSortorder == "ISIN")
                        lcRetval = lcRetval + " order by a.isin, a.instructionno";
                    else
                        lcRetval = lcRetval + " order by a.instructionno, a.isin";
                }
                else
                {
                    lcRetval = "select a.instructionno, a.transactiontype, a.fromdpid, a.todpid, a.targetvallan, a.offmarketaccno, a.targetexchangecode,";
                    lcRetval = lcRetval + " a.clientid, a.dpid, a.isin, a.quantity, a.bomemberid, a.remarks";
                    lcRetval = lcRetval + " from demattransaction a";
                    lcRetval = lcRetval + " where a.firmnumber = :firmnumber and a.exchangecode = :exchangecode and a.booktypecode = :booktypecode";
                    lcRetval = lcRetval + " and a.vallan = :vallan and a.executiondate = :executiondate" + lcSelwhere;
                    lcRetval = lcRetval + " and a.processed_flag = :processedflag and a.depository = :depository";
                    lcRetval = lcRetval + " union all";
                    lcRetval = lcRetval + " select a.instructionno, a.transactiontype, a.fromdpid, a.todpid, a.targetvallan, a.offmarketaccno, a.targetexchangecode,";
                    lcRetval = lcRetval + " a.clientid, a.dpid, a.isin, a.quantity, a.bomemberid, a.remarks";
                    lcRetval = lcRetval + " from dematpooltransaction a";
                    lcRetval = lcRetval + " where a.firmnumber = :firmnumber and a.exchangecode = :exchangecode and a.booktypecode = :booktypecode";
                    lcRetval = lcRetval + " and a.vallan = :vallan and a.executiondate = :executiondate" + lcSelwhere;
                    lcRetval = lcRetval + " and a.processed_flag = :processedflag and a.depository = :depository";
                    if (tcSortorder == "ISIN")
                        lcRetval = lcRetval + " order by isin, instructionno";
                    else
                        lcRetval = lcRetval + " order by instructionno, isin";
                }
                loSelectCommand = loLdcommon.gcConn.CreateCommand();
                loSelectCommand.BindByName = true;
                loSelectCommand.CommandText = lcRetval;
                loSelectCommand.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                loSelectCommand.Parameters.Add("exchangecode", tcExchangecode);
                loSelectCommand.Parameters.Add("booktypecode", tcBooktypecode);
                loSelectCommand.Parameters.Add("vallan", tnVallan);
                loSelectCommand.Parameters.Add("executiondate", tdExecutiondate.Date);
                loSelectCommand.Parameters.Add("processedflag", lcProcessedflag);
                loSelectCommand.Parameters.Add("depository", tcDepository);
                loLdcommon.moDataadapter = new OracleDataAdapter(loSelectCommand);
                loLdcommon.moDataadapter.Fill(loTrnp);

                if (loTrnp.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "E0000329N";
                }
                #endregion

                if (tcExchangeoperation.Trim() == "transfer")
                {
                    if (tnVallan.ToString().Trim().Length >= 3)
                    {
                        lcExtention = tnVallan.ToString().Trim();
                        lcExtention = lcExtention.Substring(lcExtention.Length - 3, 3);
                        // Builds a seven-character settlement number for transfers from the
                        // financial year string. It takes characters 2–3 and 7–8 plus the last
                        // three digits of the vallan, padded to three. For example, a year string
                        // "2023-2024" with vallan 1234567 gives "2324" + "567" = "2324567". The
                        // financial year must be at least 9 characters, or Substring throws.
                        lcExtraTxt = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcExtention.Trim().PadLeft(3, '0');
                    }
                    else
                        lcExtraTxt = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + tnVallan.ToString().Trim().PadLeft(3, '0');
                }
                else
                    lcExtraTxt = tnVallan.ToString().Trim();

                // The settlement type depends on the book type. It differs from the later
                // beneficiary mapping only for RL (22 here, 1 later) and for TF under "transfer"
                // (4 here, 14 later). Unknown book types leave it 0.
                lnSettlementtype = 0;
                switch (tcBooktypecode)
                {
                    case "RL":
                        lnSettlementtype = 22;
                        break;
                    case "ND":
                        lnSettlementtype = 2;
                        break;
                    case "AU":
                    case "AD":
                        lnSettlementtype = 3;
                        break;
                    case "AB":
                        lnSettlementtype = 4;
                        break;
                    case "TT":
                    case "T2":
                        lnSettlementtype = 5;
                        break;
                    case "TF":
                        if (tcExchangeoperation.Trim() == "transfer")
                            lnSettlementtype = 4;
                        else
                            lnSettlementtype = 14;
                        break;
                    case "OS":
                    case "OT":
                        lnSettlementtype = 13;
                        break;
                }

                #region "classify instructions"
                lcExecutiondate = tdExecutiondate.ToString("ddMMyyyy");
                for (lnRow = 0; lnRow <= loTrnp.Rows.Count - 1; lnRow++)
                {
                    lnSlipno = Convert.ToInt32(loTrnp.Rows[lnRow]["instructionno"]);
                    lnSlipline = 1;
                    // Groups consecutive rows that share an instruction number into one slip,
                    // numbering their lines from 1. The grouping only works when rows with the
                    // same instruction number are adjacent, which holds under the
                    // instruction-number sort but not under the ISIN sort.
                    while (lnRow < loTrnp.Rows.Count && Convert.ToInt32(loTrnp.Rows[lnRow]["instructionno"]) == lnSlipno)
                    {
                        lnOthersettlementtype = 0;
                        lcOthersettlementno = "";
                        llCounterpart = false;
                        lcStatus = "";

                        // Classification order matters: a row that qualifies as INTER is never
                        // tested for off-market, exchange or cross-depository. Off-market is
                        // tested before the exchange code, so a row with an off-market account
                        // always goes to OFFMARKET even if its target exchange matches.
                        if (Convert.ToString(loTrnp.Rows[lnRow]["transactiontype"]) == "INTER" && Convert.ToString(loTrnp.Rows[lnRow]["fromdpid"]) == Convert.ToString(loTrnp.Rows[lnRow]["todpid"]))
                        {
                            string lcTargetvallan = loTrnp.Rows[lnRow]["targetvallan"].ToString().Trim();
                            if (tcExchangeoperation.Trim() == "transfer")
                            {
                                if (lcTargetvallan.Length >= 3)
                                {
                                    lcExtention = lcTargetvallan.Substring(lcTargetvallan.Length - 3, 3);
                                    // Same settlement-number rule as the file header, applied to
                                    // the target vallan of an inter-settlement row.
                                    lcOthersettlementno = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcExtention.Trim().PadLeft(3, '0');
                                }
                                else
                                    lcOthersettlementno = loLdcommon.gcFinancialyear.Substring(2, 2) + loLdcommon.gcFinancialyear.Substring(7, 2) + lcTargetvallan.PadLeft(3, '0');
                            }
                            else
                                lcOthersettlementno = lcTargetvallan;

                            // Other-settlement type for inter-settlement rows. It differs from the
                            // main mapping only in RL (1) and in TF, which is always 14 here.
                            switch (tcBooktypecode)
                            {
                                case "RL":
                                    lnOthersettlementtype = 1;
                                    break;
                                case "ND":
                                    lnOthersettlementtype = 2;
                                    break;
                                case "AU":
                                case "AD":
                                    lnOthersettlementtype = 3;
                                    break;
                                case "AB":
                                    lnOthersettlementtype = 4;
                                    break;
                                case "TT":
                                case "T2":
                                    lnOthersettlementtype = 5;
                                    break;
                                case "TF":
                                    lnOthersettlementtype = 14;
                                    break;
                                case "OS":
                                case "OT":
                                    lnOthersettlementtype = 13;
                                    break;
                            }
                            llCounterpart = true;
                            lcStatus = "INTER";
                        }
                        else if (!string.IsNullOrWhiteSpace(Convert.ToString(loTrnp.Rows[lnRow]["offmarketaccno"])))
                        {
                            llCounterpart = false;
                            lcStatus = "OFFMARKET";
                        }
                        else if (Convert.ToString(loTrnp.Rows[lnRow]["targetexchangecode"]) == lcStockexchangecode)
                        {
                            llCounterpart = false;
                            lcStatus = "EXCHANGE";
                        }
                        else if (Convert.ToString(loTrnp.Rows[lnRow]["fromdpid"]) != Convert.ToString(loTrnp.Rows[lnRow]["todpid"]))
                        {
                            llCounterpart = true;
                            lcStatus = "CDSL";
                        }
                        else
                        {
                            llCounterpart = true;
                            lcStatus = "NSDL";
                        }

                        drnew = loDetm.NewRow();
                        drnew["recordtype"] = 1;
                        drnew["slipno"] = Convert.ToInt32(loTrnp.Rows[lnRow]["instructionno"]);
                        drnew["lineno"] = lnSlipline;
                        drnew["settlementno"] = lcExtraTxt;
                        drnew["settlementtype"] = lnSettlementtype;
                        drnew["othersettlementno"] = lcOthersettlementno;
                        drnew["othersettlementtype"] = lnOthersettlementtype;
                        // Counterpart client id and DP id are filled only for INTER, CDSL and NSDL
                        // rows. Exchange and off-market rows get 0 and a single space.
                        // Convert.ToInt32 throws on a non-numeric client id, which sends control
                        // to the catch block.
                        if (llCounterpart && !string.IsNullOrWhiteSpace(Convert.ToString(loTrnp.Rows[lnRow]["clientid"])))
                            drnew["clientid"] = Convert.ToInt32(loTrnp.Rows[lnRow]["clientid"].ToString().Trim());
                        else
                            drnew["clientid"] = 0;
                        if (llCounterpart && !string.IsNullOrWhiteSpace(Convert.ToString(loTrnp.Rows[lnRow]["dpid"])))
                            drnew["dpid"] = Convert.ToString(loTrnp.Rows[lnRow]["dpid"]).Trim();
                        else
                            drnew["dpid"] = " ";
                        drnew["isin"] = Convert.ToString(loTrnp.Rows[lnRow]["isin"]);
                        drnew["quantity"] = Convert.ToDouble(loTrnp.Rows[lnRow]["quantity"]);
                        drnew["executiondate"] = lcExecutiondate;
                        drnew["status"] = lcStatus;
                        drnew["bomemberid"] = Convert.ToString(loTrnp.Rows[lnRow]["bomemberid"]);
                        drnew["remarks"] = Convert.ToString(loTrnp.Rows[lnRow]["remarks"]);
                        loDetm.Rows.Add(drnew);

                        lnSlipline = lnSlipline + 1;
                        // A slip may hold at most 99 lines. A 100th line aborts the whole export
                        // with no file written, even though the slip book serial number has
                        // already been committed.
                        if (lnSlipline > 99)
                        {
                            loLdcommon.gcErrormessage = "E0000329L";
                            if (loLdcommon.gcConn.State == ConnectionState.Open)
                                loLdcommon.gcConn.Close();
                            return null;
                        }
                        lnRow = lnRow + 1;
                    }
                    // The inner loop leaves lnRow one past the last row of the slip, so it is
                    // stepped back here before the for loop advances it again. Without this, the
                    // first row of every following slip would be skipped.
                    lnRow = lnRow - 1;
                }
                #endregion

                // The batch number in each file header is startserialno plus the current serial.
                // Each category then adds 1 on top. For example, start 1000 and serial 5 give
                // 1005, so the first category file uses 1006.
                lnExportingrecords = Convert.ToInt32(loSmst.Rows[0]["startserialno"]) + Convert.ToInt32(loSmst.Rows[0]["serialno"]);

                #region "one file per category"
                // Always makes five passes and advances and commits the serial on each pass, even
                // when a category has no rows. Serials are therefore consumed for empty
                // categories.
                for (lnCategory = 1; lnCategory <= 5; lnCategory++)
                {
                    lnRecordcount = 0;
                    ctqty = 0;
                    llNewfile = false;

                    loSmst.Rows[0]["serialno"] = Convert.ToInt32(loSmst.Rows[0]["serialno"]) + 1;
                    loDataCommand = loLdcommon.gcConn.CreateCommand();
                    loDataCommand.CommandType = CommandType.Text;
                    loTransaction = loLdcommon.gcConn.BeginTransaction();
                    loDataCommand.Transaction = loTransaction;
                    loDataCommand.CommandText = "update slipbook set serialno = :serialno";
                    loDataCommand.CommandText = loDataCommand.CommandText + " where firmnumber = :firmnumber and exchangecode = :exchangecode";
                    loDataCommand.CommandText = loDataCommand.CommandText + " and finyear = :finyear and booktypecode = :booktypecode and bookcode = :bookcode";
                    loDataCommand.Parameters.Add("Ser0001", Convert.ToInt32(loSmst.Rows[0]["serialno"]));
                    loDataCommand.Parameters.Add("Fir0004", loLdcommon.gcFirmnumber);
                    loDataCommand.Parameters.Add("Exc0001", loSmst.Rows[0]["exchangecode"]);
                    loDataCommand.Parameters.Add("Fin0001", loSmst.Rows[0]["finyear"]);
                    loDataCommand.Parameters.Add("Boo0001", loSmst.Rows[0]["booktypecode"]);
                    loDataCommand.Parameters.Add("Boo0002", loSmst.Rows[0]["bookcode"]);
                    loDataCommand.ExecuteNonQuery();
                    loTransaction.Commit();
                    lnExportingrecords = lnExportingrecords + 1;

                    switch (lnCategory)
                    {
                        case 1:
                            lcStatus = "EXCHANGE";
                            // Category 1 reorders the detail table by ISIN and slip, and category
                            // 2 reorders it by DP, client and ISIN. Categories 3–5 reuse whatever
                            // order category 2 left behind, so their line order does not follow
                            // slip order.
                            loDetm.DefaultView.Sort = "isin, slipno";
                            loDetm = loDetm.DefaultView.ToTable();
                            break;
                        case 2:
                            lcStatus = "NSDL";
                            loDetm.DefaultView.Sort = "dpid, clientid, isin";
                            loDetm = loDetm.DefaultView.ToTable();
                            break;
                        case 3:
                            lcStatus = "INTER";
                            break;
                        case 4:
                            lcStatus = "CDSL";
                            break;
                        case 5:
                            lcStatus = "OFFMARKET";
                            break;
                    }
                    // First pass over the rows only counts records and sums the quantity, because
                    // the header written before the first record must already carry the record
                    // count.
                    for (lnDetrow = 0; lnDetrow <= loDetm.Rows.Count - 1; lnDetrow++)
                    {
                        if (Convert.ToString(loDetm.Rows[lnDetrow]["status"]) == lcStatus)
                        {
                            lnRecordcount = lnRecordcount + 1;
                            ctqty = ctqty + Convert.ToDouble(loDetm.Rows[lnDetrow]["quantity"]);
                        }
                    }
                    llNewfile = true;

                    lnLinecount = 1;
                    for (lnDetrow = 0; lnDetrow <= loDetm.Rows.Count - 1; lnDetrow++)
                    {
                        DataRow drDet = loDetm.Rows[lnDetrow];
                        if (Convert.ToString(drDet["status"]) == lcStatus)
                        {
                            if (llNewfile)
                            {
                                // Each category gets a randomly named .txt file in the chosen
                                // folder, or in the temp folder when no path is given. The path is
                                // recorded in loMstm so the caller can find it. No file is created
                                // for a category with no rows.
                                lcFiletemp = lcFilepath + "\\" + Path.GetRandomFileName() + ".txt";
                                loStreamwriter = new StreamWriter(lcFiletemp);
                                drRow = loMstm.NewRow();
                                drRow["filename"] = lcFiletemp;
                                loMstm.Rows.Add(drRow);
                                lnLinecount = 1;
                                // Header layout: DP id, a 7-digit batch number, 6 characters of
                                // dpcode, 8 of exchange dpid, a 5-digit record count, the
                                // execution date and time, and the current HHmm. dpcode must be at
                                // least 6 characters and dpid at least 8, or Substring throws.
                                loStreamwriter.WriteLine(tcDpid.Trim().ToUpper() +
                                              lnExportingrecords.ToString().Trim().PadLeft(7, '0') +
                                              Convert.ToString(loExcp.Rows[0]["dpcode"]).Substring(0, 6) +
                                              Convert.ToString(loExcp.Rows[0]["dpid"]).Substring(0, 8).ToUpper() +
                                              lnRecordcount.ToString().Trim().PadLeft(5, '0') +
                                              tdExecutiondate.ToString("ddMMyyyy@hhmmss") +
                                              DateTime.Now.ToString("HHmm"));
                                llNewfile = false;
                            }

                            // Category 5 (off-market) opens its file and writes a header, but
                            // writes no detail lines. Its line counter still advances, so the file
                            // is closed and reported.
                            if (lnCategory <= 4)
                            {
                                string lcRecord = new string(' ', 3) +
                                                  Convert.ToString(drDet["slipno"]).Trim().PadLeft(8, '0') +
                                                  Convert.ToString(loExcp.Rows[0]["dpid"]).Substring(0, 8).ToUpper() +
                                                  Convert.ToString(drDet["isin"]).Trim().PadRight(12, ' ') +
                                                  Convert.ToString(drDet["quantity"]).Trim().PadLeft(12, '0') +
                                                  "000" + new string(' ', 1) + new string(' ', 2) + new string(' ', 8) +
                                                  tdExecutiondate.ToString("ddMMyyyy@hhmmss") +
                                                  lnLinecount.ToString().Trim().PadRight(20, ' ');
                                // The settlement field is "2" when the exchange operation is
                                // "CDSL" and "1" otherwise. It is followed by the 2-digit
                                // settlement type and the settlement number, which has no fixed
                                // width.
                                string lcSettlement = (tcExchangeoperation.Trim() == "CDSL" ? "2" : "1") +
                                                      Convert.ToString(drDet["settlementtype"]).Trim().PadLeft(2, '0') +
                                                      Convert.ToString(drDet["settlementno"]).Trim();
                                string lcLineno = lnLinecount.ToString().Trim().PadLeft(5, '0');

                                // Record types 21–24 differ only in the counterpart block. 21
                                // leaves it blank, 22 carries DP and client, 23 carries the other
                                // settlement, and 24 puts a fixed prefix first and the DP and
                                // client near the end.
                                switch (lnCategory)
                                {
                                    case 1:
                                        loStreamwriter.WriteLine(lcLineno + "21" + lcRecord +
                                                      new string(' ', 8) + new string(' ', 8) + new string(' ', 8) +
                                                      lcSettlement +
                                                      new string(' ', 8) + new string(' ', 2) + new string(' ', 7) + new string('0', 5) +
                                                      new string(' ', 7) + new string(' ', 8) + new string(' ', 20) + new string(' ', 16) +
                                                      new string('0', 18) + new string(' ', 25));
                                        break;
                                    case 2:
                                        loStreamwriter.WriteLine(lcLineno + "22" + lcRecord +
                                                      Convert.ToString(drDet["dpid"]) +
                                                      Convert.ToString(drDet["clientid"]).Trim().PadLeft(8, '0') +
                                                      new string(' ', 8) +
                                                      lcSettlement +
                                                      new string(' ', 8) + new string(' ', 2) + new string(' ', 7) + new string('0', 5) +
                                                      new string(' ', 7) + new string(' ', 8) + new string(' ', 20) + new string(' ', 16) +
                                                      new string('0', 18) + new string(' ', 25));
                                        break;
                                    case 3:
                                        loStreamwriter.WriteLine(lcLineno + "23" + lcRecord +
                                                      new string(' ', 8) + new string(' ', 8) + new string(' ', 8) +
                                                      lcSettlement +
                                                      new string(' ', 8) +
                                                      Convert.ToString(drDet["othersettlementtype"]).Trim().PadLeft(2, '0') +
                                                      Convert.ToString(drDet["othersettlementno"]).Trim() +
                                                      new string('0', 5) +
                                                      new string(' ', 7) + new string(' ', 8) + new string(' ', 20) + new string(' ', 16) +
                                                      new string('0', 18) + new string(' ', 25));
                                        break;
                                    case 4:
                                        loStreamwriter.WriteLine(lcLineno + "24" + lcRecord +
                                                      "IN000000" + new string(' ', 8) + new string(' ', 8) +
                                                      lcSettlement +
                                                      new string(' ', 8) + new string(' ', 2) + new string(' ', 7) + new string('0', 5) +
                                                      new string(' ', 7) + new string(' ', 8) + new string(' ', 20) +
                                                      Convert.ToString(drDet["dpid"]) +
                                                      Convert.ToString(drDet["clientid"]).Trim().PadLeft(8, '0') +
                                                      new string('0', 18) + new string(' ', 25));
                                        break;
                                }
                            }
                            lnLinecount = lnLinecount + 1;
                        }
                    }
                    // The line counter starts at 1, so a value other than 1 means at least one row
                    // matched and a file is open and must be closed. Success is signalled by the
                    // "SL" prefix in gcErrormessage.
                    if (lnLinecount != 1)
                    {
                        loStreamwriter.Close();
                        loLdcommon.gcErrormessage = "SL0000329S";
                    }
                }
                #endregion

                // A separate serial is consumed between the category files and the beneficiary
                // batch.
                loSmst.Rows[0]["serialno"] = Convert.ToInt32(loSmst.Rows[0]["serialno"]) + 1;
                loDataCommand = loLdcommon.gcConn.CreateCommand();
                loDataCommand.CommandType = CommandType.Text;
                loTransaction = loLdcommon.gcConn.BeginTransaction();
                loDataCommand.Transaction = loTransaction;
                loDataCommand.CommandText = "update slipbook set serialno = :serialno";
                loDataCommand.CommandText = loDataCommand.CommandText + " where firmnumber = :firmnumber and exchangecode = :exchangecode";
                loDataCommand.CommandText = loDataCommand.CommandText + " and finyear = :finyear and booktypecode = :booktypecode and bookcode = :bookcode";
                loDataCommand.Parameters.Add("Ser0001", Convert.ToInt32(loSmst.Rows[0]["serialno"]));
                loDataCommand.Parameters.Add("Fir0004", loLdcommon.gcFirmnumber);
                loDataCommand.Parameters.Add("Exc0001", loSmst.Rows[0]["exchangecode"]);
                loDataCommand.Parameters.Add("Fin0001", loSmst.Rows[0]["finyear"]);
                loDataCommand.Parameters.Add("Boo0001", loSmst.Rows[0]["booktypecode"]);
                loDataCommand.Parameters.Add("Boo0002", loSmst.Rows[0]["bookcode"]);
                loDataCommand.ExecuteNonQuery();
                loTransaction.Commit();

                #region "beneficiary delivery instructions"
                loBenp = new DataTable();
                lcRetval = "select a.instructionno, a.bomemberid, a.isin, a.benaccno, a.benname, a.dpid, a.clientid, a.quantity";
                lcRetval = lcRetval + " from demattransaction a";
                lcRetval = lcRetval + " where a.firmnumber = :firmnumber and a.exchangecode = :exchangecode and a.booktypecode = :booktypecode";
                lcRetval = lcRetval + " and a.vallan = :vallan and a.executiondate = :executiondate" + lcSelwhere;
                lcRetval = lcRetval + " and a.processed_flag = :processedflag and a.depository = :depository";
                if (tcSortorder == "ISIN")
                    lcRetval = lcRetval + " order by a.isin, a.instructionno, a.bomemberid, a.benaccno, a.benname, a.dpid, a.clientid";
                else
                    lcRetval = lcRetval + " order by a.instructionno, a.bomemberid, a.isin, a.benaccno, a.benname, a.dpid, a.clientid";
                loSelectCommand = loLdcommon.gcConn.CreateCommand();
                loSelectCommand.BindByName = true;
                loSelectCommand.CommandText = lcRetval;
                loSelectCommand.Parameters.Add("firmnumber", loLdcommon.gcFirmnumber);
                loSelectCommand.Parameters.Add("exchangecode", tcExchangecode);
                loSelectCommand.Parameters.Add("booktypecode", tcBooktypecode);
                loSelectCommand.Parameters.Add("vallan", tnVallan);
                loSelectCommand.Parameters.Add("executiondate", tdExecutiondate.Date);
                loSelectCommand.Parameters.Add("processedflag", lcProcessedflag);
                loSelectCommand.Parameters.Add("depository", tcDepository);
                loLdcommon.moDataadapter = new OracleDataAdapter(loSelectCommand);
                loLdcommon.moDataadapter.Fill(loBenp);

                // An empty beneficiary result aborts after all category files have been written
                // and serials committed. The written files remain on disk, but their names are not
                // returned.
                if (loBenp.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "E0000329D";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                        loLdcommon.gcConn.Close();
                    return null;
                }
                #endregion

                lnRecordcount = 0;
                ctqty = 0;
                // The trailer total sums every pending instruction row, including pool rows when
                // clubbing is on. It is not limited to rows of the beneficiary file.
                for (lnRow = 0; lnRow <= loTrnp.Rows.Count - 1; lnRow++)
                {
                    lnRecordcount = lnRecordcount + 1;
                    ctqty = ctqty + Convert.ToDouble(loTrnp.Rows[lnRow]["quantity"]);
                }

                lnSettlementtype = 0;
                switch (tcBooktypecode)
                {
                    case "RL":
                        lnSettlementtype = 1;
                        break;
                    case "ND":
                        lnSettlementtype = 2;
                        break;
                    case "AU":
                    case "AD":
                        lnSettlementtype = 3;
                        break;
                    case "AB":
                        lnSettlementtype = 4;
                        break;
                    case "TT":
                    case "T2":
                        lnSettlementtype = 5;
                        break;
                    case "TF":
                        lnSettlementtype = 14;
                        break;
                    case "OS":
                    case "OT":
                        lnSettlementtype = 13;
                        break;
                }

                // The beneficiary batch number is taken before the final increment, so it equals
                // startserialno plus the serial committed just before it.
                lnExportingrecords = Convert.ToInt32(loSmst.Rows[0]["startserialno"]) + Convert.ToInt32(loSmst.Rows[0]["serialno"]);

                loSmst.Rows[0]["serialno"] = Convert.ToInt32(loSmst.Rows[0]["serialno"]) + 1;
                loDataCommand = loLdcommon.gcConn.CreateCommand();
                loDataCommand.CommandType = CommandType.Text;
                loTransaction = loLdcommon.gcConn.BeginTransaction();
                loDataCommand.Transaction = loTransaction;
                loDataCommand.CommandText = "update slipbook set serialno = :serialno";
                loDataCommand.CommandText = loDataCommand.CommandText + " where firmnumber = :firmnumber and exchangecode = :exchangecode";
                loDataCommand.CommandText = loDataCommand.CommandText + " and finyear = :finyear and booktypecode = :booktypecode and bookcode = :bookcode";
                loDataCommand.Parameters.Add("Ser0001", Convert.ToInt32(loSmst.Rows[0]["serialno"]));
                loDataCommand.Parameters.Add("Fir0004", loLdcommon.gcFirmnumber);
                loDataCommand.Parameters.Add("Exc0001", loSmst.Rows[0]["exchangecode"]);
                loDataCommand.Parameters.Add("Fin0001", loSmst.Rows[0]["finyear"]);
                loDataCommand.Parameters.Add("Boo0001", loSmst.Rows[0]["booktypecode"]);
                loDataCommand.Parameters.Add("Boo0002", loSmst.Rows[0]["bookcode"]);
                loDataCommand.ExecuteNonQuery();
                loTransaction.Commit();

                lnRecordcount = 0;
                // Counts distinct consecutive combinations of instruction, member, ISIN, account,
                // name, DP and client, to give the header record count when quantities are
                // clubbed. Without clubbing the count is the number of beneficiary rows. The key variables start from the
                // slip number of the last classified instruction and empty strings.
                if (tnClubisin == 1)
                {
                    for (lnBenrow = 0; lnBenrow <= loBenp.Rows.Count - 1; lnBenrow++)
                    {
                        DataRow drBen = loBenp.Rows[lnBenrow];
                        if (lnSlipno == Convert.ToInt32(drBen["instructionno"]) &&
                            lcClubBomemberid == drBen["bomemberid"].ToString() &&
                            lcClubIsin == drBen["isin"].ToString() &&
                            lcClubBenaccno == drBen["benaccno"].ToString() &&
                            lcClubBenname == drBen["benname"].ToString() &&
                            lcClubDpid == drBen["dpid"].ToString() &&
                            lcClubClientid == drBen["clientid"].ToString())
                            continue;

                        lnSlipno = Convert.ToInt32(drBen["instructionno"]);
                        lcClubBomemberid = drBen["bomemberid"].ToString();
                        lcClubIsin = drBen["isin"].ToString();
                        lcClubBenaccno = drBen["benaccno"].ToString();
                        lcClubBenname = drBen["benname"].ToString();
                        lcClubDpid = drBen["dpid"].ToString();
                        lcClubClientid = drBen["clientid"].ToString();
                        lnRecordcount = lnRecordcount + 1;
                    }
                }
                else
                    lnRecordcount = loBenp.Rows.Count;

                #region "beneficiary file"
                lcFiletemp = lcFilepath + "\\" + Path.GetRandomFileName() + ".txt";
                loStreamwriter = new StreamWriter(lcFiletemp);
                drRow = loMstm.NewRow();
                drRow["filename"] = lcFiletemp;
                loMstm.Rows.Add(drRow);
                lnLinecount = 1;
                // Beneficiary header: a 7-digit batch number, record type 11, dpcode, the trimmed
                // exchange dpid, a fixed marker, the record count and the execution timestamp.
                loStreamwriter.WriteLine(lnExportingrecords.ToString().Trim().PadLeft(7, '0') +
                              "11" +
                              Convert.ToString(loExcp.Rows[0]["dpcode"]).Substring(0, 6) +
                              Convert.ToString(loExcp.Rows[0]["dpid"]).Trim().ToUpper() +
                              "DPM" +
                              lnRecordcount.ToString().Trim().PadLeft(5, '0') +
                              tdExecutiondate.ToString("ddMMyyyy@hhmmss") +
                              new string(' ', 10));

                lnLinecount = 1;
                for (lnBenrow = 0; lnBenrow <= loBenp.Rows.Count - 1; lnBenrow++)
                {
                    if (tnClubisin == 1)
                    {
                        lnClubqty = 0;
                        lnSlipno = Convert.ToInt32(loBenp.Rows[lnBenrow]["instructionno"]);
                        lcClubBomemberid = loBenp.Rows[lnBenrow]["bomemberid"].ToString();
                        lcClubIsin = loBenp.Rows[lnBenrow]["isin"].ToString();
                        lcClubBenaccno = loBenp.Rows[lnBenrow]["benaccno"].ToString();
                        lcClubBenname = loBenp.Rows[lnBenrow]["benname"].ToString();
                        lcClubDpid = loBenp.Rows[lnBenrow]["dpid"].ToString();
                        lcClubClientid = loBenp.Rows[lnBenrow]["clientid"].ToString();

                        // Sums the quantity of consecutive rows with the same key into one line.
                        // The loop leaves lnBenrow one past the group, so it is stepped back so
                        // the record fields come from the group's last row and the outer for loop
                        // moves to the next group.
                        while (lnBenrow <= loBenp.Rows.Count - 1 &&
                               lnSlipno == Convert.ToInt32(loBenp.Rows[lnBenrow]["instructionno"]) &&
                               lcClubBomemberid == loBenp.Rows[lnBenrow]["bomemberid"].ToString() &&
                               lcClubIsin == loBenp.Rows[lnBenrow]["isin"].ToString() &&
                               lcClubBenaccno == loBenp.Rows[lnBenrow]["benaccno"].ToString() &&
                               lcClubBenname == loBenp.Rows[lnBenrow]["benname"].ToString() &&
                               lcClubDpid == loBenp.Rows[lnBenrow]["dpid"].ToString() &&
                               lcClubClientid == loBenp.Rows[lnBenrow]["clientid"].ToString())
                        {
                            lnClubqty = lnClubqty + Convert.ToDouble(loBenp.Rows[lnBenrow]["quantity"]);
                            lnBenrow = lnBenrow + 1;
                        }
                        lnBenrow = lnBenrow - 1;
                    }
                    else
                        lnClubqty = Convert.ToDouble(loBenp.Rows[lnBenrow]["quantity"]);

                    loStreamwriter.WriteLine(lnExportingrecords.ToString().Trim().PadLeft(7, '0') +
                                  "12" +
                                  lnLinecount.ToString().Trim().PadLeft(5, '0') +
                                  "904" +
                                  new string(' ', 7) +
                                  Convert.ToString(loBenp.Rows[lnBenrow]["benaccno"]).Trim().PadLeft(8, '0') +
                                  Convert.ToString(loBenp.Rows[lnBenrow]["isin"]).Trim().PadRight(12, ' ') +
                                  lnClubqty.ToString().Trim().PadLeft(12, '0') +
                                  "000" +
                                  new string(' ', 10) +
                                  lnSettlementtype.ToString().Trim().PadLeft(2, '0') +
                                  tnVallan.ToString().Trim() +
                                  tdExecutiondate.ToString("ddMMyyyy@hhmmss") +
                                  new string(' ', 6) +
                                  Convert.ToString(loBenp.Rows[lnBenrow]["dpid"]).Trim().ToUpper() +
                                  Convert.ToString(loBenp.Rows[lnBenrow]["clientid"]).Trim().ToUpper() +
                                  "A" +
                                  new string(' ', 8) +
                                  new string(' ', 9) +
                                  loBenp.Rows[lnBenrow]["instructionno"].ToString().Trim().PadRight(20, ' ') +
                                  new string('0', 35) +
                                  new string(' ', 73));
                    lnLinecount = lnLinecount + 1;
                }

                if (lnLinecount != 1)
                {
                    // The trailer filler for this one DP id is split into different chunks. Both
                    // trailers carry the total quantity twice, formatted as in the detail lines.
                    if (tcDpid == "P00087")
                    {
                        loStreamwriter.WriteLine(lnExportingrecords.ToString().Trim().PadLeft(7, '0') +
                                      "13" +
                                      new string('0', 15) + new string('0', 15) + new string('0', 15) +
                                      ctqty.ToString().Trim().PadLeft(12, '0') + "000" +
                                      new string('0', 15) + new string('0', 15) + new string('0', 15) +
                                      new string('0', 75) + new string('0', 15) + new string('0', 15) +
                                      new string('0', 90) + new string('0', 100) + new string('0', 100) + new string('0', 100) +
                                      new string(' ', 30) +
                                      ctqty.ToString().Trim().PadLeft(12, '0') + "000");
                    }
                    else
                    {
                        loStreamwriter.WriteLine(lnExportingrecords.ToString().Trim().PadLeft(7, '0') +
                                      "13" +
                                      new string('0', 15) + new string('0', 15) + new string('0', 15) +
                                      ctqty.ToString().Trim().PadLeft(12, '0') + "000" +
                                      new string('0', 15) + new string('0', 15) + new string('0', 15) +
                                      new string('0', 75) + new string('0', 15) + new string('0', 15) +
                                      new string('0', 120) + new string('0', 270) +
                                      new string(' ', 30) +
                                      ctqty.ToString().Trim().PadLeft(12, '0') + "000");
                    }
                    loStreamwriter.Close();
                    loLdcommon.gcErrormessage = "SL0000329S";
                }
                #endregion

                // The pool-inclusive instruction table, the beneficiary table and the list of file
                // names are returned. loIscp is only added when it has been set.
                loDataset.Tables.Add(loTrnp);
                loDataset.Tables.Add(loBenp);
                if (loIscp != null)
                    loDataset.Tables.Add(loIscp);
                loDataset.Tables.Add(loMstm);
                return loDataset;
            }
            catch (System.Exception loError)
            {
                lcErrormessage = string.Empty;
                // Takes the tail of the stack trace after the match position, plus 6 characters,
                // for the log. If there is no match, or the match is at position 0, this part is
                // empty.
                if (System.Text.RegularExpressions.Regex.IsMatch(loError.StackTrace,
                    "(?=\\() | (?=\\))"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(loError.StackTrace,
                        "(?=\\() | (?=\\))").Index > 0)
                    {
                        lcErrormessage =
                            loError.StackTrace.Substring(System.Text.RegularExpressions.Regex.Match(
                                loError.StackTrace, "(?=\\() | (?=\\))").Index + 6);
                    }
                }
                loLdcommon.gcErrormessage = "Error in export slip - Utiexportslip/Slip.vb [" +
                                               loError.Message + Environment.NewLine + "]|" +
                                               System.Reflection.MethodBase.GetCurrentMethod().Name +
                                               "|" + lcErrormessage;

                // Closes the connection before logging. The error log call therefore must not
                // depend on this connection still being open.
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                    loLdcommon.gcConn.Close();
                loLdcommon.WriteToErrorLog("ExportProc", loError.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, loLdcommon.gcUserid + loLdcommon.gcLoginipaddress, "");

                return null;
            }
        }
    }
}
