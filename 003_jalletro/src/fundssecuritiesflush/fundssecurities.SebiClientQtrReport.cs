/*
 * Builds an Oracle query that lists settlement trade rows for a date range, runs it, and returns
 * the rows as a DataTable. The query is limited by the caller's branch settings and, optionally,
 * by one client. The method reads the connection, branch codes, filter flags and firm number from
 * the shared loLdcommon object, and writes its status text back to loLdcommon.gcErrormessage.
 * Callers read that field whenever null comes back. The connection must be open before the call,
 * and every return after that first check closes it, so it must be reopened before the next query.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;

namespace fundssecuritiesflush
{
    public partial class fundssecurities
    {
        /// <summary>
        /// Returns null when the connection is not open, when a 32-bit process runs on a 64-bit OS,
        /// when no rows match, or when anything throws; gcErrormessage then holds the reason. A
        /// null or empty tcClientcode means all clients. tnBatchnumber of -1 means no batch
        /// condition, and it is only used on the all-clients path.
        /// </summary>
        public DataTable SebiClientqtrReport(Ldcommon.ldclasslibrary loLdcommon, DateTime tdStartdate, int tnBatchnumber, string tcClientcode, DateTime tdEnddate)
        {
            // Declared outside the try so the catch block can hand the SQL text built so far to
            // the error log.
            string tcsql = string.Empty;

            try
            {
                // The method never opens the connection itself; it stops here before any query is
                // attempted.
                if (loLdcommon.gcConn.State != ConnectionState.Open)
                {
                    // The connection must already be open
                    loLdcommon.gcErrormessage = " Connection Not Open ";
                    return null;
                }


                // Safeguard for 32 Bit process running in 64 Bit OS
                if (Environment.Is64BitOperatingSystem == true)
                {
                    // On this path the connection is closed before returning, like every later
                    // exit.
                    if (Environment.Is64BitProcess == false)
                    {
                        loLdcommon.gcErrormessage = " Please change Process to run as 64 Bit in Project Properties";
                        if (loLdcommon.gcConn.State == ConnectionState.Open)
                        {
                            loLdcommon.gcConn.Close();
                        }
                        return null;

                    }
                }

                // Both filters start empty, so the inner query's trade rows are not restricted by
                // branch when gcBranchid does not start with "1", or equals "1C". An empty
                // gcBranchid makes the Substring call below throw, which ends in the catch block.
                string fcTradeFilter = string.Empty;
                string fcFirmClientfilter = string.Empty;

                // For HO Code Filter
                if (loLdcommon.gcBranchid.Substring(0, 1) == "1")
                {
                    if (loLdcommon.gcBranchid != "1C") // Data of the 1A and 1B branches is fetched as well; only the 1C branch is excluded
                    {
                        // When gnSubho is 1, trades are matched against a list of codes from
                        // gaSubbranchho; otherwise against the single gcBranchcode.
                        if (loLdcommon.gnSubho == 1)
                        {
                            int lnI;
                            fcTradeFilter = " and T.REMISIERAC in ( ";

                            // The closing ")" follows the last code, or the code before the first
                            // blank entry. For example, {"A","B",""} and {"A","B"} both give
                            // " and T.REMISIERAC in (  'A' , 'B' )".
                            for (lnI = 0; lnI <= loLdcommon.gaSubbranchho.Length - 1; lnI++)
                            {
                                // Each code is quoted after EscapeSql doubles any single quote, so
                                // O'K is added as 'O''K'.
                                fcTradeFilter = fcTradeFilter + " '" + EscapeSql(loLdcommon.gaSubbranchho[lnI]) + "' ";
                                if (lnI + 1 <= loLdcommon.gaSubbranchho.Length - 1)
                                {
                                    // A whitespace-only entry counts as blank, because of Trim,
                                    // and ends the list.
                                    if (loLdcommon.gaSubbranchho[lnI + 1].Trim() != string.Empty)
                                    {
                                        fcTradeFilter = fcTradeFilter + ",";
                                    }
                                    else
                                    {
                                        fcTradeFilter = fcTradeFilter + ")";
                                        break;  // Quit the loop if next branch code is blank
                                    }
                                }
                                else
                                {
                                    fcTradeFilter = fcTradeFilter + ")";
                                }
                            }
                            // gnRelationshipfilter has no branch of its own below and falls to the
                            // final else. Every branch appends the same text, so which flag is set
                            // does not change the result. This second list is also on T.REMISIERAC
                            // and is ANDed with fcTradeFilter, so a trade must match a code in
                            // both lists.
                            if (loLdcommon.gnFamilyfilter == 1 || loLdcommon.gnSubFamilyfilter == 1 || loLdcommon.gnDealerfilter == 1 || loLdcommon.gnTeamleaderfilter == 1 || loLdcommon.gnIntroducerfilter == 1 || loLdcommon.gnRelationshipfilter == 1 || loLdcommon.gnCurDealerfilter == 1) // Check Family or subfamiy
                            {
                                fcFirmClientfilter = " and T.REMISIERAC in ( ";

                                // Uses the same closing and early-stop rules as the gaSubbranchho
                                // loop, applied to gaSubbranchcode.
                                for (lnI = 0; lnI <= loLdcommon.gaSubbranchcode.Length - 1; lnI++)
                                {
                                    if (loLdcommon.gnFamilyfilter == 1)
                                    {
                                        fcFirmClientfilter = fcFirmClientfilter + " '" + EscapeSql(loLdcommon.gaSubbranchcode[lnI]) + "' ";
                                    }
                                    else if (loLdcommon.gnSubFamilyfilter == 1)
                                    {
                                        fcFirmClientfilter = fcFirmClientfilter + " '" + EscapeSql(loLdcommon.gaSubbranchcode[lnI]) + "' ";
                                    }
                                    else if (loLdcommon.gnDealerfilter == 1)
                                    {
                                        fcFirmClientfilter = fcFirmClientfilter + " '" + EscapeSql(loLdcommon.gaSubbranchcode[lnI]) + "' ";
                                    }
                                    else if (loLdcommon.gnCurDealerfilter == 1)
                                    {
                                        fcFirmClientfilter = fcFirmClientfilter + " '" + EscapeSql(loLdcommon.gaSubbranchcode[lnI]) + "' ";
                                    }
                                    else if (loLdcommon.gnTeamleaderfilter == 1)
                                    {
                                        fcFirmClientfilter = fcFirmClientfilter + " '" + EscapeSql(loLdcommon.gaSubbranchcode[lnI]) + "' ";
                                    }
                                    else if (loLdcommon.gnIntroducerfilter == 1)
                                    {
                                        fcFirmClientfilter = fcFirmClientfilter + " '" + EscapeSql(loLdcommon.gaSubbranchcode[lnI]) + "' ";
                                    }
                                    else
                                    {
                                        fcFirmClientfilter = fcFirmClientfilter + " '" + EscapeSql(loLdcommon.gaSubbranchcode[lnI]) + "' ";
                                    }
                                    if (lnI + 1 <= loLdcommon.gaSubbranchcode.Length - 1)
                                    {
                                        if (loLdcommon.gaSubbranchcode[lnI + 1].Trim() != string.Empty)
                                        {
                                            fcFirmClientfilter = fcFirmClientfilter + ",";
                                        }
                                        else
                                        {
                                            fcFirmClientfilter = fcFirmClientfilter + ")";
                                            break;  // Quit the loop if next branch code is blank
                                        }
                                    }
                                    else
                                    {
                                        fcFirmClientfilter = fcFirmClientfilter + ")";
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Single-code case, used when gnSubho is not 1: only trades whose
                            // REMISIERAC equals gcBranchcode are kept.
                            fcTradeFilter = " and T.REMISIERAC = '" + EscapeSql(loLdcommon.gcBranchcode) + "' ";
                        }
                    }
                }

                DataTable loDatatable = new DataTable();
                string lcFilter = "";

                // TRUNC drops the time part of Process_Date, so rows from any hour of the end date
                // fall inside BETWEEN. MMM gives the current culture's month abbreviation, which
                // TO_DATE reads back with the MON format element.
                lcFilter = " AND TRUNC(b.Process_Date,'DD') BETWEEN TO_DATE('" + tdStartdate.ToString("dd/MMM/yyyy") + "','DD/MON/YYYY') ";
                lcFilter = lcFilter + " AND TO_DATE('" + tdEnddate.ToString("dd/MMM/yyyy") + "','DD/MON/YYYY') ";
                // All-clients path. The SQL matches the client path below except for the batch
                // condition here and the client condition there.
                if (string.IsNullOrEmpty(tcClientcode)) // Only if client code is not supplied
                {
                    // Every output column is renamed with an m prefix; four columns are returned
                    // as empty strings.
                    tcsql += " Select Rowid, 'Y' mSelect, m.client_cd mClient_cd, m.fmclient_cd mFmclient_cd, ";
                    tcsql += " m.notselecteddp mNotselecteddp, m.notselecteddptype mNotselecteddptype, ";
                    tcsql += " m.process_date mProcess_date, m.trtype mTrtype, m.isin1 mIsin1, m.isin2 mIsin2 , ";
                    tcsql += " m.actlseccode mActlseccode, m.blockqty mBlockqty, m.markprice mMarkprice, m.secmargin mSecmargin, ";
                    tcsql += " m.sectype mSectype, m.rate mRate, m.closingprice mClosingprice, m.secpledgeind mSecpledgeind, ";
                    tcsql += " m.suspensestate mSuspensestate, m.suspensereason mSuspensereason, m.cltinhedge mCltinhedge, ";
                    tcsql += " m.missingsecurities mMissingsecurities, m.narration mNarration, m.fromcltcode mFromcltcode, ";
                    tcsql += " m.tocltcode mTocltcode, m.dp_cust_type, '' cltdpno, '' dpid, '' depository, '' clientname, ";
                  
                    tcsql += " m.stampduty mstampduty, m.serviceprovider_ccd mserviceprovider_ccd ";
                    tcsql += " from ";
                    // DISTINCT collapses identical trade rows. The two inner joins drop trades
                    // whose client has no Client_Characteristics row, or whose family client has
                    // no Fmc_Cli_Rel row. stampduty turns negative or null Broker_Charges into 0:
                    // -5 gives 0, null gives 0, 12 gives 12.
                    tcsql = tcsql + " (Select Distinct '' mSelect,T.Client_Cd ,T.FMclient_Cd, '' NotSelectedDp, '' NotSelectedDpType, ";
                    tcsql = tcsql + " T.Sett_No, T.Sett_Type, T.trtype, T.isin1, T.isin2, nvl(T.cltinhedge,'N') cltinhedge, T.missingsecurities, T.narration, ";
                    tcsql = tcsql + " T.fromcltcode, T.tocltcode, T.serviceprovider_ccd, (CASE WHEN Broker_Charges < 0 THEN 0 ELSE nvl(Broker_Charges,0) end) stampduty, cc.dp_cust_type";
                    tcsql = tcsql + " From Isett_Trades T ";
                    tcsql = tcsql + " Inner Join Client_Characteristics Cc On Cc.Client_Cd = t.Client_Cd ";
                    tcsql = tcsql + " Inner Join Fmc_Cli_Rel Fc On Fc.Fmclient_Cd = Cc.Fmclient_Cd ";
                    // "1=1" lets each filter string begin with " and " whether it is empty or not.
                    tcsql = tcsql + " where 1=1 " + fcTradeFilter + fcFirmClientfilter + " ) m , ";
                    // Only brinfo rows for the firm's EOD 'Funds Obligation Process' with the same
                    // settlement number and type are kept. lcFilter goes last, so the date range
                    // applies to b.Process_Date.
                    tcsql = tcsql + " brinfo b where  m.sett_no = b.sett_no and m.sett_type =b.sett_type  and b.process_group = 'EOD' ";
                    tcsql = tcsql + " and b.process_desc = 'Funds Obligation Process' ";
                    tcsql = tcsql + " and b.firmnumber = '" + EscapeSql(loLdcommon.gcFirmnumber) + "' " + lcFilter;
                    if (tnBatchnumber != -1) //calling from ldscreens (End Of Day)
                    {
                        // The batch number is appended unquoted, since it is an int.
                        tcsql = tcsql + " and Flgbatchno = " + tnBatchnumber;
                    }

                }

                else
                {
                    // The client condition refers to m.client_cd, so it filters the joined result.
                    // This path adds no batch condition, so tnBatchnumber is ignored whenever a
                    // client code is given.
                    lcFilter = lcFilter + " AND m.client_cd = '" + EscapeSql(tcClientcode) + "' ";

                    tcsql += " Select Rowid, 'Y' mSelect, m.client_cd mClient_cd, m.fmclient_cd mFmclient_cd, ";
                    tcsql += " m.notselecteddp mNotselecteddp, m.notselecteddptype mNotselecteddptype, ";
                    tcsql += " m.process_date mProcess_date, m.trtype mTrtype, m.isin1 mIsin1, m.isin2 mIsin2 , ";
                    tcsql += " m.actlseccode mActlseccode, m.blockqty mBlockqty, m.markprice mMarkprice, m.secmargin mSecmargin, ";
                    tcsql += " m.sectype mSectype, m.rate mRate, m.closingprice mClosingprice, m.secpledgeind mSecpledgeind, ";
                    tcsql += " m.suspensestate mSuspensestate, m.suspensereason mSuspensereason, m.cltinhedge mCltinhedge, ";
                    tcsql += " m.missingsecurities mMissingsecurities, m.narration mNarration, m.fromcltcode mFromcltcode, ";
                    tcsql += " m.tocltcode mTocltcode, m.dp_cust_type, '' cltdpno, '' dpid, '' depository, '' clientname, ";
                    tcsql = tcsql + " m.stampduty mstampduty, m.serviceprovider_ccd mserviceprovider_ccd";
                    tcsql += " from ";
                    tcsql = tcsql + " (Select Distinct '' mSelect,T.Client_Cd ,T.FMclient_Cd, '' NotSelectedDp, '' NotSelectedDpType, ";
                    tcsql = tcsql + " T.Sett_No, T.Sett_Type, T.trtype, T.isin1, T.isin2, nvl(T.cltinhedge,'N') cltinhedge, T.missingsecurities, T.narration, ";
                    tcsql = tcsql + " T.fromcltcode, T.tocltcode, T.serviceprovider_ccd, (CASE WHEN Broker_Charges < 0 THEN 0 ELSE nvl(Broker_Charges,0) end) stampduty, cc.dp_cust_type";
                    tcsql = tcsql + " From Isett_Trades T ";
                    tcsql = tcsql + " Inner Join Client_Characteristics Cc On Cc.Client_Cd = t.Client_Cd ";
                    tcsql = tcsql + " Inner Join Fmc_Cli_Rel Fc On Fc.Fmclient_Cd = Cc.Fmclient_Cd ";
                    tcsql = tcsql + " where 1=1 " + fcTradeFilter + fcFirmClientfilter + " ) m , ";
                    tcsql = tcsql + " brinfo b where  m.sett_no = b.sett_no and m.sett_type =b.sett_type  and b.process_group = 'EOD' ";
                    tcsql = tcsql + " and b.process_desc = 'Funds Obligation Process' ";
                    tcsql = tcsql + " and b.firmnumber = '" + EscapeSql(loLdcommon.gcFirmnumber) + "' " + lcFilter;
                }





                // The adapter is stored on loLdcommon, replacing any earlier one. Fill runs the
                // query and loads the rows into loDatatable.
                loLdcommon.moDataadapter = new OracleDataAdapter(tcsql, loLdcommon.gcConn);
                loLdcommon.moDataadapter.Fill(loDatatable);

                // An empty result returns null rather than an empty table. Callers tell "no rows"
                // apart from an error only through gcErrormessage.
                if (loDatatable.Rows.Count == 0)
                {
                    loLdcommon.gcErrormessage = "No Data Found";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                else // Some Records Found
                {
                    // Even on success gcErrormessage is overwritten, here with the row count.
                    loLdcommon.gcErrormessage = " Rows Returned " + loDatatable.Rows.Count.ToString();
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return loDatatable;
                }


            }
            catch (Exception ex)
            {
                // Error handler


                int lnLine = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line\s\s*[0-9]+"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line\s\s*[0-9]+").Index > 0)
                    {
                        Int32.TryParse(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line\s\s*([0-9]+)").Groups[1].Value, out lnLine);
                    }
                }

                // The method name comes from reflection at run time, so it follows the method if
                // it is renamed.
                loLdcommon.gcErrormessage = "Error : " + ex.Message + Environment.NewLine + "Method : " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Line : " + lnLine;

                if (loLdcommon.gcConn.State == ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }

                // The log entry gets a fixed location label, the stack trace, the composed
                // message, the firm number, an empty argument and the SQL text, which may be only
                // partly built if the exception came during construction.
                loLdcommon.WriteToErrorLog("FUNDS/ fundsecuritiesflush/ fundssecurities/ SebiClientqtrReport", ex.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "", tcsql);

                return null;
            }
        }

        /// <summary>
        /// Doubles each single quote so a value with an apostrophe stays inside its SQL literal.
        /// Null passes through, and string concatenation then turns it into nothing, giving ''.
        /// </summary>
        private static string EscapeSql(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }
    }
}
