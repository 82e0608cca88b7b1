/*
 * This code builds a comma-separated stock holding file per client from Oracle holding, balance
 * and scrip master tables. Brilarix_Stockfile first checks the session connection and process
 * bitness, then validates the firm filter and turns it into SQL fragments. It runs a profit and
 * loss total probe, then one large holdings query whose rows are written out as lines of trading
 * code, scrip code and quantity. Every file it writes is recorded in tblFilename. Status is
 * reported only through the session's gcErrormessage, and the method closes the session's gcConn
 * before returning, so the connection must be open on entry and reopened by the caller for later
 * work.
 */
namespace brilarix
{
    using Ldcommon;
    using Oracle.ManagedDataAccess.Client;
    using System;
    using System.Data;
    using System.IO;
    using System.Reflection;
    using System.Text.RegularExpressions;

    public partial class brilarix
    {
        /// <summary>
        /// The method returns nothing. Callers read gcErrormessage for the outcome and
        /// tblStockdetails and tblFilename for the data. On the early failure exits, tblErrorlog
        /// and tblFilename come back null rather than empty.
        /// </summary>
        public void Brilarix_Stockfile(string tcFirmfilter, DateTime tdPoadate, string tcFilepath, int tnVarmargin, string tcVersioncontrol, out DataTable tblFilename, out DataTable tblErrorlog, int tnDeducttodayqty, int tnIpaddress, out DataTable tblStockdetails, int tnLoginFirm, int tnActiveclients, ldclasslibrary loLdcommon, string tcFirstoperation, int tnProductcontrol, out DataTable tblFinance, string tcIsinHoldfile, int tnEntireStockbenefit)
        {
            // All out parameters are assigned at once so every return path, including the early
            // ones, leaves them defined as the compiler requires.
            tblErrorlog = new DataTable();
            tblFilename = new DataTable();
            tblStockdetails = new DataTable();
            tblFinance = new DataTable();
            // The method does not open the connection itself, so a closed or broken connection
            // ends the run here with only a message set.
            if (loLdcommon.gcConn.State != ConnectionState.Open)
            {
                loLdcommon.gcErrormessage = "Database connectivity lost ";
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                tblErrorlog = null;
                tblFilename = null;
                return;
            }
            // A 32-bit process on a 64-bit system is refused with a message. On a 32-bit system
            // the check is skipped entirely.
            if (Environment.Is64BitOperatingSystem)
            {
                if (!Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "The process has to run as a 64-bit process on a 64-bit operating system";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    tblErrorlog = null;
                    tblFilename = null;
                    return;
                }
            }
            // Both writers are declared outside the try block so the catch block can close
            // whichever files were already opened.
            DataTable loProfitTable = new DataTable();
            StreamWriter loClientWriter = null;
            StreamWriter loIsinWriter = null;
            string lcSql = string.Empty;
            try
            {
                // An empty hold-file name ends the run, because every output file name is built
                // from tcIsinHoldfile.
                if (string.IsNullOrEmpty(tcIsinHoldfile))
                {
                    loLdcommon.gcErrormessage = "File variable has not been passed";
                    tblErrorlog = null;
                    tblFilename = null;
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return;
                }
                string lcAddonName = "SEED STOCK ADDON HOLDING";
                string lcAccountFirm = string.Empty;
                string lcBalanceFirm = string.Empty;
                string lcBalanceHisFirm = string.Empty;
                string lcHoldingFirm = string.Empty;
                string lcAccountHisFirm = string.Empty;
                string lcContractFirm = string.Empty;
                string lcHoldingFilter = string.Empty;
                string lcPledgeFilter = string.Empty;
                string lcMarginFilter = string.Empty;
                string lcLedgerFilter = string.Empty;
                string lcFinanceFilter = string.Empty;
                string lcCollateralFilter = string.Empty;
                string lcProfitSql;
                // With a blank filter, every firm fragment stays empty and the queries cover all
                // firms, apart from the ledger restriction set further down.
                if (tcFirmfilter.Trim() != string.Empty)
                {
                    // The filter must be a list of single-quoted items without inner quotes, or
                    // word-character tokens, separated by semicolons or commas. For example,
                    // "'01';'02'" passes and is later rewritten to "'01','02'" for the IN lists.
                    // Text outside that shape is rejected before it is joined into any SQL.
                    if (!Regex.IsMatch(tcFirmfilter, @"^\s*(?:'[^']*'|\w+)\s*(?:[;,]\s*(?:'[^']*'|\w+)\s*)*$"))
                    {
                        loLdcommon.gcErrormessage = "Invalid firm filter";
                        tblErrorlog = null;
                        tblFilename = null;
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return;
                    }
                    // The same list, with semicolons turned into commas, restricts each table to
                    // the chosen firms. Every fragment starts with AND so it can be appended to an
                    // existing WHERE clause.
                    lcAccountFirm = lcAccountFirm + " AND CLIENT_ACCOUNTINFO.FIRM_NUMBER IN (" + tcFirmfilter.Replace(";", ",") + ")";
                    lcAccountHisFirm = lcAccountHisFirm + " AND client_accountinfo_his.firm_number IN (" + tcFirmfilter.Replace(";", ",") + ")";
                    lcBalanceFirm = lcBalanceFirm + " AND CLIENT_BALANCE.FIRM_NUMBER IN (" + tcFirmfilter.Replace(";", ",") + ")";
                    lcBalanceHisFirm = lcBalanceHisFirm + " AND client_balance_his.firm_number IN (" + tcFirmfilter.Replace(";", ",") + ")";
                    lcHoldingFirm = lcHoldingFirm + " AND HOLDING_APPROVAL.FIRM_NUMBER IN (" + tcFirmfilter.Replace(";", ",") + ")";
                    lcContractFirm = lcContractFirm + " AND CONTRACTS_SEGMENT.FIRM_NUMBER IN (" + tcFirmfilter.Replace(";", ",") + ")";
                    // When tnLoginFirm is 1, holdings, ledger, margin, pledge and collateral are
                    // limited to the session's gcFirmnumber. Account, balance, approval, contract
                    // and finance tables still use the filter list.
                    if (tnLoginFirm == 1)
                    {
                        lcHoldingFilter = lcHoldingFilter + " AND DP_HOLDING.FIRM_NUMBER = '" + loLdcommon.gcFirmnumber + "'";
                        lcLedgerFilter = lcLedgerFilter + " AND client_balance_his.FIRM_NUMBER = '" + loLdcommon.gcFirmnumber + "'";
                        lcMarginFilter = lcMarginFilter + " AND CLIENT_MARGIN.FIRM_NUMBER = '" + loLdcommon.gcFirmnumber + "'";
                        lcPledgeFilter = lcPledgeFilter + " AND CLIENT_PLEDGE.FIRM_NUMBER = '" + loLdcommon.gcFirmnumber + "'";
                        lcCollateralFilter = lcCollateralFilter + " AND CLIENT_COLLATERAL.FIRM_NUMBER = '" + loLdcommon.gcFirmnumber + "'";
                    }
                    else
                    {
                        lcHoldingFilter = lcHoldingFilter + " AND DP_HOLDING.FIRM_NUMBER IN (" + tcFirmfilter.Replace(";", ",") + ")";
                        lcLedgerFilter = lcLedgerFilter + " AND client_balance_his.FIRM_NUMBER IN (" + tcFirmfilter.Replace(";", ",") + ")";
                        lcMarginFilter = lcMarginFilter + " AND CLIENT_MARGIN.FIRM_NUMBER IN (" + tcFirmfilter.Replace(";", ",") + ")";
                        lcPledgeFilter = lcPledgeFilter + " AND CLIENT_PLEDGE.FIRM_NUMBER IN (" + tcFirmfilter.Replace(";", ",") + ")";
                        lcCollateralFilter = lcCollateralFilter + " AND CLIENT_COLLATERAL.FIRM_NUMBER IN (" + tcFirmfilter.Replace(";", ",") + ")";
                    }
                    lcFinanceFilter = lcFinanceFilter + " AND CLIENT_BALANCE.FIRM_NUMBER IN (" + tcFirmfilter.Replace(";", ",") + ")";
                }
                // A non-empty ledger filter always means a firm filter was given. Without one,
                // ledger rows are limited to company codes present in FIRM instead. Both cases
                // keep only trans_cat 'BE'.
                if (lcLedgerFilter != string.Empty)
                {
                    lcLedgerFilter += " AND client_balance_his.trans_cat = 'BE'";
                }
                else
                {
                    lcLedgerFilter += " AND client_balance_his.trans_cat = 'BE' AND client_balance_his.company_code IN (SELECT COMPANY_CODE FROM FIRM)";
                }
                lcSql = string.Empty;
                lcProfitSql = string.Empty;
                // An aggregate with no GROUP BY always yields one row, and NVL turns an empty sum
                // into 0. That guarantees Rows[0] exists at the profit check.
                lcSql += "SELECT NVL(SUM(CLIENT_BALANCE.P_AND_L), 0) P_AND_L";
                lcSql += " FROM CLIENT_BALANCE";
                lcSql += " WHERE CLIENT_BALANCE.TRANS_CAT = 'BE'";
                lcSql = lcSql + lcFinanceFilter;
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loProfitTable);
                // WHERE 1 = 2 returns no rows but gives tblFilename its SZFILENAME and
                // IS_ADDONFILE columns, which NewRow needs later.
                lcSql = "SELECT ' ' SZFILENAME, 0 IS_ADDONFILE";
                lcSql += " FROM DUAL";
                lcSql += " WHERE 1 = 2";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(tblFilename);
                // The profit and loss branch joins the balance union only when the firm-filtered
                // total is nonzero. The fragment begins with UNION ALL and ends with a space so it
                // splices in after the account limit branch.
                if (Convert.ToDouble(loProfitTable.Rows[0]["P_AND_L"]) != 0.0)
                {
                    lcProfitSql += "UNION ALL SELECT CLIENT_BALANCE.CLIENT_CODE || CLIENT_BALANCE.FIRM_NUMBER ACCOUNT_CODE, CLIENT_BALANCE.P_AND_L AMOUNT";
                    lcProfitSql += " FROM CLIENT_BALANCE";
                    lcProfitSql = lcProfitSql + " WHERE CLIENT_BALANCE.TRANS_CAT = 'BE' AND CLIENT_BALANCE.P_AND_L <> 0" + lcBalanceFirm + " ";
                }
                lcSql = string.Empty;
                lcSql += "SELECT HOLDING.CLIENT_CODE, HOLDING.ACCOUNT_CODE, HOLDING.TRADING_CODE, HOLDING.SCRIP_CODE, HOLDING.ISIN, HOLDING.FREE_QTY, HOLDING.PLEDGE_QTY, HOLDING.QUANTITY, HOLDING.RATE, NVL(BALANCE.AVAILABLE_BALANCE, 0) AVAILABLE_BALANCE";
                // The account code is the client code joined to the firm number. For example,
                // client C1 in firm 02 gives C102, which is the key used to match holdings to
                // balances.
                lcSql += " FROM (SELECT DP_HOLDING.CLIENT_CODE, DP_HOLDING.FIRM_NUMBER, DP_HOLDING.CLIENT_CODE || DP_HOLDING.FIRM_NUMBER ACCOUNT_CODE, DP_HOLDING.TRADING_CODE, DP_HOLDING.SCRIP_CODE, DP_HOLDING.ISIN, DP_HOLDING.FREE_QTY, DP_HOLDING.PLEDGE_QTY, DP_HOLDING.QUANTITY, DP_HOLDING.RATE FROM DP_HOLDING";
                lcSql = lcSql + " WHERE DP_HOLDING.QUANTITY > 0" + lcHoldingFilter;
                // Any holding whose ISIN has a pledge row for the same client and firm is dropped.
                lcSql += " AND NOT EXISTS (SELECT 1 FROM CLIENT_PLEDGE WHERE CLIENT_PLEDGE.CLIENT_CODE = DP_HOLDING.CLIENT_CODE AND CLIENT_PLEDGE.FIRM_NUMBER = DP_HOLDING.FIRM_NUMBER AND CLIENT_PLEDGE.ISIN = DP_HOLDING.ISIN";
                lcSql = lcSql + lcPledgeFilter;
                // BALANCE adds up, per account code, every signed amount from the union branches
                // that follow. Approved ledger DRCR, collateral, the latest opening balance, limit
                // amount and optional profit and loss count positive; margin required, same-day
                // transactions and uncleared amounts count negative.
                lcSql += ")) HOLDING, (SELECT ACCOUNT_CODE, SUM(AMOUNT) AVAILABLE_BALANCE FROM (";
                lcSql = lcSql + "SELECT client_balance_his.CLIENT_CODE || client_balance_his.FIRM_NUMBER ACCOUNT_CODE, client_balance_his.DRCR AMOUNT FROM client_balance_his WHERE client_balance_his.APPROVE = 'Y'" + lcLedgerFilter + " ";
                lcSql += "UNION ALL SELECT CLIENT_MARGIN.CLIENT_CODE || CLIENT_MARGIN.FIRM_NUMBER ACCOUNT_CODE, -1 * CLIENT_MARGIN.MARGIN_REQUIRED AMOUNT FROM CLIENT_MARGIN";
                lcSql = lcSql + " WHERE CLIENT_MARGIN.MARGIN_REQUIRED <> 0" + lcMarginFilter + " ";
                lcSql += "UNION ALL SELECT CLIENT_COLLATERAL.CLIENT_CODE || CLIENT_COLLATERAL.FIRM_NUMBER ACCOUNT_CODE, CLIENT_COLLATERAL.COLLATERAL_VALUE AMOUNT FROM CLIENT_COLLATERAL";
                lcSql = lcSql + " WHERE CLIENT_COLLATERAL.COLLATERAL_VALUE <> 0" + lcCollateralFilter;
                // Only approved transactions dated tdPoadate are deducted. ToString("dd-MMM-yyyy")
                // takes its month abbreviation from the current thread culture.
                lcSql += " UNION ALL SELECT CLIENT_ACCOUNTINFO.CLIENT_CODE || CLIENT_ACCOUNTINFO.FIRM_NUMBER ACCOUNT_CODE, -1 * CLIENT_BALANCE_TRANS.AMOUNT AMOUNT FROM CLIENT_ACCOUNTINFO, CLIENT_BALANCE_TRANS";
                lcSql = lcSql + " WHERE CLIENT_BALANCE_TRANS.CLIENT_CODE = CLIENT_ACCOUNTINFO.CLIENT_CODE AND CLIENT_BALANCE_TRANS.FIRM_NUMBER = CLIENT_ACCOUNTINFO.FIRM_NUMBER" + lcAccountFirm;
                lcSql += " AND CLIENT_BALANCE_TRANS.APPROVE = 'Y'";
                lcSql = lcSql + " AND CLIENT_BALANCE_TRANS.TRANS_DATE = '" + tdPoadate.ToString("dd-MMM-yyyy") + "'";
                // When tnDeducttodayqty is 0, transactions whose segment is the addon name are not
                // deducted. Any other value deducts them too.
                if (tnDeducttodayqty == 0)
                {
                    lcSql = lcSql + " AND CLIENT_BALANCE_TRANS.SEGMENT <> '" + lcAddonName + "'";
                }
                // Opening balance comes from each account's newest history row, meaning one with
                // no later TRANS_DATE for the same client and firm, and deleted accounts are
                // skipped.
                lcSql += " UNION ALL SELECT ACC_HIS.CLIENT_CODE || ACC_HIS.FIRM_NUMBER ACCOUNT_CODE, ACC_HIS.OPENING_BALANCE AMOUNT FROM CLIENT_ACCOUNTINFO_HIS ACC_HIS";
                // The firm filter is renamed to the ACC_HIS alias here, while the unrenamed copy
                // below applies to the inner subquery's client_accountinfo_his alias.
                lcSql = lcSql + " WHERE ACC_HIS.CLIENT_STATUS <> 'DEL'" + lcAccountHisFirm.Replace("client_accountinfo_his.", "ACC_HIS.") + " ";
                lcSql += "AND NOT EXISTS (SELECT 1 FROM CLIENT_ACCOUNTINFO_HIS client_accountinfo_his WHERE client_accountinfo_his.CLIENT_CODE = ACC_HIS.CLIENT_CODE AND client_accountinfo_his.FIRM_NUMBER = ACC_HIS.FIRM_NUMBER AND client_accountinfo_his.TRANS_DATE > ACC_HIS.TRANS_DATE";
                lcSql = lcSql + lcAccountHisFirm + " ";
                lcSql += ") UNION ALL SELECT CLIENT_ACCOUNTINFO.CLIENT_CODE || CLIENT_ACCOUNTINFO.FIRM_NUMBER ACCOUNT_CODE, CLIENT_ACCOUNTINFO.LIMIT_AMOUNT AMOUNT FROM CLIENT_ACCOUNTINFO";
                lcSql = lcSql + " WHERE CLIENT_ACCOUNTINFO.client_status <> 'DEL'" + lcAccountFirm + " ";
                lcSql += lcProfitSql;
                lcSql += "UNION ALL SELECT client_balance_his.CLIENT_CODE || client_balance_his.FIRM_NUMBER ACCOUNT_CODE, -1 * client_balance_his.UNCLEARED_AMOUNT AMOUNT FROM client_balance_his WHERE client_balance_his.UNCLEARED_AMOUNT <> 0";
                lcSql = lcSql + lcBalanceHisFirm;
                // The (+) outer join keeps holdings of accounts that have no balance rows, and NVL
                // in the select list turns their balance into 0.
                lcSql += ") GROUP BY ACCOUNT_CODE) BALANCE, SCRIPMASTER WHERE HOLDING.ACCOUNT_CODE = BALANCE.ACCOUNT_CODE(+) AND SCRIPMASTER.ISIN = HOLDING.ISIN";
                lcSql = lcSql + " AND SCRIPMASTER.VALID_FROM <= '" + tdPoadate.ToString("dd-MMM-yyyy") + "'";
                // WHERE 1 = 1 lets the contract firm fragment, which begins with AND, be appended
                // whether it is empty or not.
                lcSql = lcSql + " AND SCRIPMASTER.SEGMENT_VALUE IN (SELECT SEGMENT_VALUE FROM CONTRACTS_SEGMENT WHERE 1 = 1" + lcContractFirm + ")";
                // Only ISINs approved in HOLDING_APPROVAL are kept, and the firm restriction
                // applies to that approval check.
                lcSql += " AND EXISTS (SELECT 1 FROM HOLDING_APPROVAL WHERE HOLDING_APPROVAL.ISIN = HOLDING.ISIN AND HOLDING_APPROVAL.APPROVED = 'Y'";
                lcSql = lcSql + lcHoldingFirm;
                lcSql += ")";
                // With tnIpaddress at 1, scrips must be online-enabled. Any other value requires
                // offline-enabled scrips.
                if (tnIpaddress == 1)
                {
                    lcSql += " AND SCRIPMASTER.ONLINE_ENABLED = 'Y'";
                }
                else
                {
                    lcSql += " AND SCRIPMASTER.OFFLINE_ENABLED = 'Y'";
                }
                lcSql += " AND HOLDING.TRADING_CODE IS NOT NULL";
                // Both branches require a positive rate. With tnVarmargin at 1 the cap is
                // VAR_MARGIN below 100; otherwise it is HAIRCUT below 100.
                if (tnVarmargin == 1)
                {
                    lcSql += " AND HOLDING.RATE > 0";
                    lcSql += " AND SCRIPMASTER.VAR_MARGIN < 100";
                }
                else
                {
                    lcSql += " AND HOLDING.RATE > 0";
                    lcSql += " AND SCRIPMASTER.HAIRCUT < 100";
                }
                // Scrip master rows count if they are shared, marked by a blank firm number, or
                // belong to the session firm.
                lcSql = lcSql + " AND SCRIPMASTER.FIRM_NUMBER IN (' ', '" + loLdcommon.gcFirmnumber + "')";
                // In the per-client mode, rows without a client code are dropped and the results
                // are sorted by client first. That keeps each client's rows together for the file
                // split in the loop.
                if (tnIpaddress == 1)
                {
                    lcSql += " AND HOLDING.CLIENT_CODE IS NOT NULL";
                }
                lcSql += " ORDER BY";
                if (tnIpaddress == 1)
                {
                    lcSql += " HOLDING.CLIENT_CODE,";
                }
                // Within an account, the highest-rate holdings come first.
                lcSql += " HOLDING.ACCOUNT_CODE, HOLDING.RATE DESC";
                loLdcommon.moDataadapter = new OracleDataAdapter(lcSql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(tblStockdetails);
                // An empty result sets a message, closes the connection and returns without
                // creating any file.
                if (tblStockdetails.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "No holding found for the selected criteria";
                    tblErrorlog = null;
                    tblFilename = null;
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return;
                }
                string lcOutputPath;
                // A blank path sends the files to the system temp folder.
                if (tcFilepath.Trim() == "")
                {
                    lcOutputPath = Path.GetTempPath();
                }
                else
                {
                    lcOutputPath = tcFilepath.Trim();
                }
                if (!Directory.Exists(lcOutputPath))
                {
                    // If the folder cannot be created, the run returns here with no file written
                    // and no row in tblFilename.
                    bool llCreated = loLdcommon.Createdirectory(lcOutputPath);
                    if (!llCreated)
                    {
                        return;
                    }
                }
                string lcCurrentCode = Convert.ToString(tblStockdetails.Rows[0]["CLIENT_CODE"]);
                // The file name is built as path, backslash, client code, underscore, hold-file
                // name. For example, D:\out, C1 and hold.csv give D:\out\C1_hold.csv. Only this
                // first file is flagged IS_ADDONFILE 1.
                string lcFileName = lcOutputPath + "\\" + Convert.ToString(tblStockdetails.Rows[0]["CLIENT_CODE"]) + "_" + tcIsinHoldfile;
                DataRow loRow = tblFilename.NewRow();
                loRow["SZFILENAME"] = lcFileName;
                loRow["IS_ADDONFILE"] = 1;
                tblFilename.Rows.Add(loRow);
                string lcIsinFile = string.Empty;
                // In the per-client mode, a file named by tcIsinHoldfile alone is also opened in
                // the output folder. StreamWriter creates it or overwrites an existing one.
                if (tnIpaddress == 1)
                {
                    lcIsinFile = lcOutputPath + "\\" + tcIsinHoldfile;
                    loIsinWriter = new StreamWriter(lcIsinFile);
                }
                loClientWriter = new StreamWriter(lcFileName);
                string lcBalanceCode = string.Empty;
                double lnBalance = 0.0;
                for (int lnRow = 0; lnRow <= tblStockdetails.Rows.Count - 1; lnRow++)
                {
                    DataRow row = tblStockdetails.Rows[lnRow];
                    // A new client code closes the current file and opens CLIENT_CODE_hold-file,
                    // flagged IS_ADDONFILE 0. This happens only when tnIpaddress is 1; otherwise
                    // every row goes into the first client's file. Because rows are sorted by
                    // client, each file is opened once.
                    if (lcCurrentCode != Convert.ToString(row["CLIENT_CODE"]) && tnIpaddress == 1)
                    {
                        if (loClientWriter != null)
                        {
                            loClientWriter.Close();
                        }
                        lcCurrentCode = Convert.ToString(row["CLIENT_CODE"]);
                        lcFileName = lcOutputPath + "\\" + Convert.ToString(row["CLIENT_CODE"]) + "_" + tcIsinHoldfile;
                        loClientWriter = new StreamWriter(lcFileName);
                        loRow = tblFilename.NewRow();
                        loRow["SZFILENAME"] = lcFileName;
                        loRow["IS_ADDONFILE"] = 0;
                        tblFilename.Rows.Add(loRow);
                    }
                    if (lcBalanceCode != Convert.ToString(row["ACCOUNT_CODE"]))
                    {
                        lcBalanceCode = Convert.ToString(row["ACCOUNT_CODE"]);
                        lnBalance = Convert.ToDouble(row["AVAILABLE_BALANCE"]);
                    }
                    if (!string.IsNullOrEmpty(Convert.ToString(row["ISIN"])))
                    {
                        if (Convert.ToDouble(row["AVAILABLE_BALANCE"]) != 0.0)
                        {
                            if (Convert.ToDouble(row["QUANTITY"]) * Convert.ToDouble(row["RATE"]) <= lnBalance)
                            {
                                lnBalance -= Convert.ToDouble(row["QUANTITY"]) * Convert.ToDouble(row["RATE"]);
                            }
                            else
                            {
                                lnBalance = 0.0;
                            }
                        }
                    }
                    // Each row becomes TRADING_CODE,SCRIP_CODE,quantity, where quantity is the
                    // free quantity rounded down plus the pledged quantity. For example, FREE_QTY
                    // 10.6 and PLEDGE_QTY 2 give 12. The number is formatted with the current
                    // culture.
                    loClientWriter.WriteLine(Convert.ToString(row["TRADING_CODE"]).Trim() + "," + Convert.ToString(row["SCRIP_CODE"]).Trim() + "," + Convert.ToString(Math.Floor(Convert.ToDouble(row["FREE_QTY"])) + Convert.ToDouble(row["PLEDGE_QTY"])).Trim());
                }
                // Writers are closed before the success message so the files are flushed and
                // released for the caller.
                if (loClientWriter != null)
                {
                    loClientWriter.Close();
                }
                if (loIsinWriter != null)
                {
                    loIsinWriter.Close();
                }
                // gcErrormessage carries the success text as well as errors, so callers compare
                // its content rather than test for emptiness.
                loLdcommon.gcErrormessage = "SEED STOCK ADDON HOLDING Successfully Completed";
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
            }
            catch (Exception ex)
            {
                // The line number is taken from the first ":line N" in the stack trace. It stays 0
                // when the trace carries no line information.
                int lnLine = 0;
                if (Regex.IsMatch(ex.StackTrace, ":line"))
                {
                    if (Regex.Match(ex.StackTrace, ":line").Index > 0)
                    {
                        int.TryParse(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value, out lnLine);
                    }
                }
                // Open files are closed before logging so they are not left locked after a
                // failure.
                if (loClientWriter != null)
                {
                    loClientWriter.Close();
                }
                if (loIsinWriter != null)
                {
                    loIsinWriter.Close();
                }
                // GetCurrentMethod here names Brilarix_Stockfile itself, and that name goes into
                // the message alongside the exception text.
                loLdcommon.gcErrormessage = "Error : " + ex.Message + Environment.NewLine + "Method : " + MethodBase.GetCurrentMethod().Name + " Line No : " + lnLine;
                // lcSql holds the last query text built before the failure, so the log records the
                // statement that was running or being assembled.
                loLdcommon.WriteToErrorLog("Brilarix_Stockfile", ex.StackTrace, loLdcommon.gcErrormessage, tcFirmfilter, " ", lcSql);
                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
            }
        }
    }
}
