/*
 * Runs nine SQL Server queries against BROKERHEAD and gathers their results as named tables of one
 * DataSet, each table holding the same columns of brokerage, charge and tax figures joined to
 * ledger, scrip and company names. An optional pair of ledger codes is packed into one string and
 * split on "XH". The pair becomes an IN filter applied to every query, rebuilt each time for the A
 * or AR table alias. An optional CONSUMED or PENDING keyword adds a non-zero amount filter to the
 * AR queries only. The queries run in a fixed order over the shared objDBConn, any reported error
 * stops the rest, and the connection is passed to DBConnection.Kill however the method ends.
 */
using System;
using System.Data;


namespace DAL
{
    /// <summary>
    /// Summary description for dalNormalBrokerage.
    /// </summary>
    public partial class dalNormalBrokerage : DalDispose
    {
        /// <summary>
        /// GetSourceNormalDeliveryDeviczalriFenageBrowse
        /// </summary>
        public DataSet GetSourceNormalDeliveryDeviczalriFenageBrowse(int tnAngleSelection, String tcMainstring, String tcSubString, ref String p_Error)
        {
            // Tables are added to this DataSet in query order, so callers can find them by
            // position as well as by name. Each name must differ from the others, because
            // DataSet.Tables.Add rejects a duplicate name with DuplicateNameException.
            DataSet loBroDataSet = new DataSet();
            DataTable loDataTable = null;

            String strSQLQuery = string.Empty;
            // Starts empty so that, when no ledger codes are given, nothing indexes into it. Every
            // later read of its first two elements is guarded by the same non-empty check on
            // tcMainstring.
            string[] splitString_Angle = new string[0];
            // There is no catch block, so errors from the database layer or from the input
            // handling below reach the caller, while the finally block still runs.
            try
            {
                // tcMainstring must not be null, because Trim is called on it before any check. A
                // blank or whitespace-only value means no ledger filter is applied to any of the
                // queries.
                if (tcMainstring.Trim() != string.Empty)  // Splitting the given value(ledgercode+ledgercode) vise as like  '10014017740000000' + '10014068760000000'
                {
                    // StringSplitOptions.None keeps empty parts, so "111XH222" gives ["111",
                    // "222"] while "XH222" gives ["", "222"]. In the second case the empty first
                    // code becomes the literal ''.
                    splitString_Angle = tcMainstring.Split(new string[] { "XH" }, StringSplitOptions.None);
                    // Every single quote is doubled so each code can sit inside a quoted SQL
                    // literal without ending it; for example O'1 becomes O''1. The escaped parts
                    // stay in splitString_Angle and are reused by every later query.
                    for (int lnIndex = 0; lnIndex < splitString_Angle.Length; lnIndex++) splitString_Angle[lnIndex] = splitString_Angle[lnIndex].Replace("'", "''");
                    // Only the first two parts are used: codes after a second XH are ignored.
                    // Input with no XH leaves a single part, so reading index 1 throws
                    // IndexOutOfRangeException. From "111XH222" the clause becomes " AND
                    // A.ldgrcode IN ('111', '222')". It starts with AND because it is appended
                    // after the WHERE join condition.
                    tcMainstring = " AND A.ldgrcode IN ('" + splitString_Angle[0] + "', '" + splitString_Angle[1] + "')";
                }

                // Each batch starts with SQL Server's SET DATEFORMAT dmy, which makes date strings
                // in that batch parse as day-month-year. The statement is sent as part of the same
                // text passed to Ld_Datatable.
                strSQLQuery = " set dateformat dmy ";

                // All nine queries select this same column list in the same order, so their result
                // tables share one layout. Columns such as lcRunningStatus and lcRunningNo are
                // empty strings on every row. DISTINCT drops rows that match in every selected
                // column.
                strSQLQuery = strSQLQuery + " SELECT distinct A.lnuniqueid, A.ltrantype, A.lnar_no, A.lc_seg, tblcompany.clongname as lccmplongname, A.lc_time, tblaccdet.clongname as lclongname, A.ldgrcode, A.lc_compcode, A.lntrancode ";
                strSQLQuery = strSQLQuery + ", A.lndrvlo, A.lnclvlo, '' as lcRunningStatus, '' AS lcRunningNo, A.lndrval, A.lnclval, A.lnScripRate, A.lnSchargeREC, A.lnBrokerage, A.lnNOTBrokerage ";
                strSQLQuery = strSQLQuery + ", A.lnBrokeragePer, A.lnAmtForServtax, A.lnBrokConRate, A.lnBrokConAmt, A.lnNotConsBrokRate, A.lnNotConsBrokAmt, A.lnPendBrokRate, A.lnPendBrokAmt, '' as lcDiffEquity, A.lnDiffBrokAmt ";

                strSQLQuery = strSQLQuery + ", A.lnETCharge, A.lnSTTAmt ";

                strSQLQuery = strSQLQuery + ", tblscrip.cscripdesc as lcscripdesc ";

                strSQLQuery = strSQLQuery + ", A.lnNetRate, A.lnBrokerageAmt, A.lnbroknotamt, A.lnTaxVal, A.lnGST ";
                strSQLQuery = strSQLQuery + ", A.lnTranAmt, A.lnExchCharge, A.lnClearCharge, A.lbrokco, A.ltranmode, A.lnConfirmAmt ";

                // lnCssTax is returned under the name lnCessSTAmt, so readers of the table must
                // use the alias, not the source column name.
                strSQLQuery = strSQLQuery + ", A.lnMarketRate, '' as lnTaxOnSerCharVAT, '' as lnTaxOnSerCharCST, '' as lnTaxOnSerChargSTAmt, A.lnCssTax AS lnCessSTAmt ";

                strSQLQuery = strSQLQuery + ", A.lctradeno, A.lc_sett_no, A.lcscItem, '' as lcLedger ";
                strSQLQuery = strSQLQuery + " FROM BROKERHEAD A ";
                // The accounts table name is built from CurrUserObj.FirmNumber, so each firm reads
                // its own table: a FirmNumber of 3 joins 3acctsauth. Because this is a left join,
                // a trade with no matching ledger still appears, with lclongname null.
                strSQLQuery = strSQLQuery + "  LEFT OUTER JOIN " + CurrUserObj.FirmNumber + "acctsauth tblaccdet  ON tblaccdet.ldgrcode = A.ldgrcode ";
                // Also a left join, so a row whose cscripno has no scrip entry is kept with a null
                // lcscripdesc.
                strSQLQuery = strSQLQuery + "  LEFT OUTER JOIN scrips tblscrip ON tblscrip.cscripno = A.cscripno ";
                // compmast is joined with a comma and a WHERE condition, which acts as an inner
                // join. Rows whose lc_seg has no matching ccompcode are therefore dropped from
                // every query.
                strSQLQuery = strSQLQuery + " , compmast tblcompany WHERE A.lc_seg = tblcompany.ccompcode ";

                strSQLQuery = strSQLQuery + " " + tcMainstring + " ";

                // Rows are sorted by segment, settlement, company code and transaction code, then
                // by ledger and scrip name. Only the A-alias queries carry an ORDER BY, so rows
                // from the AR queries come back in whatever order the server chooses.
                strSQLQuery = strSQLQuery + " ORDER BY A.lc_seg, A.lc_sett_no, A.lc_compcode, A.lntrancode, tblaccdet.clongname, tblscrip.cscripdesc ";

                // Ld_Datatable reports failure through objDBConn.gcErrormessage, which is copied
                // into p_Error after each query. When an exception follows, the caller also sees
                // the message through the ref parameter.
                loDataTable = objDBConn.Ld_Datatable(strSQLQuery);
                p_Error = objDBConn.gcErrormessage;

                // On error the remaining queries are skipped. The DataSet built so far is
                // discarded, since only the exception leaves the method.
                if (ErrorHelper.HasError(p_Error)) throw (new Exception(p_Error));

                // The first table takes its name from the FetchInto_t_Normal constant rather than
                // a literal, so changing that constant changes the name callers must look up.
                loDataTable.TableName = FetchInto_t_Normal.rcloDataTableProperty.lcDataFetchIn;

                // With rows, Copy adds a new table holding both schema and data; with none, Clone
                // adds a new table holding only the schema. Either way each of the nine tables is
                // present with its columns even when empty. The added table is always a fresh one,
                // not owned by another DataSet.
                if (loDataTable != null && loDataTable.Rows.Count > 0)
                {
                    loBroDataSet.Tables.Add(loDataTable.Copy());
                }

                else loBroDataSet.Tables.Add(loDataTable.Clone());

                // The ledger clause is rebuilt for the AR alias from the escaped codes. The
                // emptiness check still reflects the caller's input, because a rebuilt clause is
                // never blank and an empty one stays empty.
                if (tcMainstring.Trim() != string.Empty) tcMainstring = " AND AR.ldgrcode IN ('" + splitString_Angle[0] + "', '" + splitString_Angle[1] + "') ";

                // Only the exact trimmed, case-sensitive keywords CONSUMED and PENDING map to a
                // filter. CONSUMED keeps rows with non-zero lnBrokConAmt, and PENDING keeps rows
                // with non-zero lnPendBrokAmt.
                if (tcSubString.Trim() != string.Empty)
                {
                    if (tcSubString.Trim() == "CONSUMED")
                    {
                        tcSubString = " AND AR.lnBrokConAmt <> 0 ";
                    }
                    else if (tcSubString.Trim() == "PENDING")
                    {
                        tcSubString = " AND AR.lnPendBrokAmt <> 0 ";
                    }
                    else
                    {
                        // Any other non-blank value clears the filter. After this block
                        // tcSubString is either an AR amount clause or empty, and the later
                        // mapping blocks leave it as it is.
                        tcSubString = string.Empty;
                    }
                }

                // Second query: the same columns as the first under the AR alias, with both the
                // ledger clause and the amount clause and no segment restriction.
                strSQLQuery = " set dateformat dmy ";

                strSQLQuery = strSQLQuery + " SELECT distinct AR.lnuniqueid, AR.ltrantype, AR.lnar_no, AR.lc_seg, tblcompany.clongname as lccmplongname, AR.lc_time, tblaccdet.clongname as lclongname, AR.ldgrcode, AR.lc_compcode, AR.lntrancode ";
                strSQLQuery = strSQLQuery + ", AR.lndrvlo, AR.lnclvlo, '' as lcRunningStatus, '' AS lcRunningNo, AR.lndrval, AR.lnclval, AR.lnScripRate, AR.lnSchargeREC, AR.lnBrokerage, AR.lnNOTBrokerage ";
                strSQLQuery = strSQLQuery + ", AR.lnBrokeragePer, AR.lnAmtForServtax, AR.lnBrokConRate, AR.lnBrokConAmt, AR.lnNotConsBrokRate, AR.lnNotConsBrokAmt, AR.lnPendBrokRate, AR.lnPendBrokAmt, '' as lcDiffEquity, AR.lnDiffBrokAmt ";
            
                strSQLQuery = strSQLQuery + ", AR.lnETCharge, AR.lnSTTAmt ";

                strSQLQuery = strSQLQuery + ", tblscrip.cscripdesc as lcscripdesc ";
               
                strSQLQuery = strSQLQuery + ", AR.lnNetRate, AR.lnBrokerageAmt, AR.lnbroknotamt, AR.lnTaxVal, AR.lnGST ";
                strSQLQuery = strSQLQuery + ", AR.lnTranAmt, AR.lnExchCharge, AR.lnClearCharge, AR.lbrokco, AR.ltranmode, AR.lnConfirmAmt ";

                strSQLQuery = strSQLQuery + ", AR.lnMarketRate, '' as lnTaxOnSerCharVAT, '' as lnTaxOnSerCharCST, '' as lnTaxOnSerChargSTAmt, AR.lnCssTax AS lnCessSTAmt ";
            
                strSQLQuery = strSQLQuery + ", AR.lctradeno, AR.lc_sett_no, AR.lcscItem, '' as lcLedger "; 
                strSQLQuery = strSQLQuery + " FROM BROKERHEAD AR ";
                strSQLQuery = strSQLQuery + "  LEFT OUTER JOIN " + CurrUserObj.FirmNumber + "acctsauth tblaccdet  ON tblaccdet.ldgrcode = AR.ldgrcode ";
                strSQLQuery = strSQLQuery + "  LEFT OUTER JOIN scrips tblscrip ON tblscrip.cscripno = AR.cscripno ";
                strSQLQuery = strSQLQuery + " , compmast tblcompany WHERE AR.lc_seg = tblcompany.ccompcode ";

                // The amount clause is applied only to the AR queries. An empty tcMainstring or
                // tcSubString just adds blanks to the statement text.
                strSQLQuery = strSQLQuery + " " + tcMainstring + " ";
                strSQLQuery = strSQLQuery + " " + tcSubString + " ";

                // objDBConn is passed to DBConnection.Initconnection with the current user before
                // this query and before each one that follows; the first query runs without this
                // call.
                string lcconnstring = DBConnection.Initconnection(CurrUserObj, objDBConn, "");

                loDataTable = objDBConn.Ld_Datatable(strSQLQuery);
                p_Error = objDBConn.gcErrormessage;

                if (ErrorHelper.HasError(p_Error)) throw (new Exception(p_Error));

                // Named from the FetchInto_t_Normal_Areas constant, while the seven later tables
                // use fixed literal names.
                loDataTable.TableName = FetchInto_t_Normal_Areas.rcloDataTableProperty.lcDataFetchIn;

                if (loDataTable != null && loDataTable.Rows.Count > 0)
                {
                    loBroDataSet.Tables.Add(loDataTable.Copy());
                }
                else loBroDataSet.Tables.Add(loDataTable.Clone());

                // Switches the ledger clause back to the A alias for the third query. An AR clause
                // would name an alias that does not exist in this statement, and the query would
                // fail.
                if (tcMainstring.Trim() != string.Empty) tcMainstring = " AND A.ldgrcode IN ('" + splitString_Angle[0] + "', '" + splitString_Angle[1] + "') ";

                strSQLQuery = " set dateformat dmy ";

                strSQLQuery = strSQLQuery + " SELECT distinct A.lnuniqueid, A.ltrantype, A.lnar_no, A.lc_seg, tblcompany.clongname as lccmplongname, A.lc_time, tblaccdet.clongname as lclongname, A.ldgrcode, A.lc_compcode, A.lntrancode ";
                strSQLQuery = strSQLQuery + ", A.lndrvlo, A.lnclvlo, '' as lcRunningStatus, '' AS lcRunningNo, A.lndrval, A.lnclval, A.lnScripRate, A.lnSchargeREC, A.lnBrokerage, A.lnNOTBrokerage ";
                strSQLQuery = strSQLQuery + ", A.lnBrokeragePer, A.lnAmtForServtax, A.lnBrokConRate, A.lnBrokConAmt, A.lnNotConsBrokRate, A.lnNotConsBrokAmt, A.lnPendBrokRate, A.lnPendBrokAmt, '' as lcDiffEquity, A.lnDiffBrokAmt ";

                strSQLQuery = strSQLQuery + ", A.lnETCharge, A.lnSTTAmt ";

                strSQLQuery = strSQLQuery + ", tblscrip.cscripdesc as lcscripdesc ";

                strSQLQuery = strSQLQuery + ", A.lnNetRate, A.lnBrokerageAmt, A.lnbroknotamt, A.lnTaxVal, A.lnGST ";
                strSQLQuery = strSQLQuery + ", A.lnTranAmt, A.lnExchCharge, A.lnClearCharge, A.lbrokco, A.ltranmode, A.lnConfirmAmt ";

                strSQLQuery = strSQLQuery + ", A.lnMarketRate, '' as lnTaxOnSerCharVAT, '' as lnTaxOnSerCharCST, '' as lnTaxOnSerChargSTAmt, A.lnCssTax AS lnCessSTAmt ";

                strSQLQuery = strSQLQuery + ", A.lctradeno, A.lc_sett_no, A.lcscItem, '' as lcLedger ";
                strSQLQuery = strSQLQuery + " FROM BROKERHEAD A ";
                strSQLQuery = strSQLQuery + "  LEFT OUTER JOIN " + CurrUserObj.FirmNumber + "acctsauth tblaccdet  ON tblaccdet.ldgrcode = A.ldgrcode ";
                strSQLQuery = strSQLQuery + "  LEFT OUTER JOIN scrips tblscrip ON tblscrip.cscripno = A.cscripno ";
                strSQLQuery = strSQLQuery + " , compmast tblcompany WHERE A.lc_seg = tblcompany.ccompcode ";
                // Limits this query to companies whose ccompcode ends in SB; no amount filter is
                // applied here.
                strSQLQuery = strSQLQuery + " and tblcompany.ccompcode like '%SB'";

                strSQLQuery = strSQLQuery + " " + tcMainstring + " ";

                strSQLQuery = strSQLQuery + " ORDER BY A.lc_seg, A.lc_sett_no, A.lc_compcode, A.lntrancode, tblaccdet.clongname, tblscrip.cscripdesc ";

                lcconnstring = DBConnection.Initconnection(CurrUserObj, objDBConn, "");

                loDataTable = objDBConn.Ld_Datatable(strSQLQuery);
                p_Error = objDBConn.gcErrormessage;

                if (ErrorHelper.HasError(p_Error)) throw (new Exception(p_Error));

                // From here on each table gets a literal name, which callers use to find the
                // result of that particular query.
                loDataTable.TableName = "SBCBrokerage";

                if (loDataTable != null && loDataTable.Rows.Count > 0)
                {
                    loBroDataSet.Tables.Add(loDataTable.Copy());
                }
                else loBroDataSet.Tables.Add(loDataTable.Clone());

                // Rebuilt for AR again before the CM query. Each switch depends on
                // splitString_Angle still holding the escaped codes from the start of the method.
                if (tcMainstring.Trim() != string.Empty) tcMainstring = " AND AR.ldgrcode IN ('" + splitString_Angle[0] + "', '" + splitString_Angle[1] + "') ";

                // This block repeats the earlier mapping, but tcSubString now holds either an AR
                // clause or an empty string. Neither keyword can match, so the value is reused
                // unchanged.
                if (tcSubString.Trim() != string.Empty)
                {
                    if (tcSubString.Trim() == "CONSUMED")
                    {
                        tcSubString = " AND AR.lnBrokConAmt <> 0 ";
                    }
                    else if (tcSubString.Trim() == "PENDING")
                    {
                        tcSubString = " AND AR.lnPendBrokAmt <> 0 ";
                    }
                }

                strSQLQuery = " set dateformat dmy ";

                strSQLQuery = strSQLQuery + " SELECT distinct AR.lnuniqueid, AR.ltrantype, AR.lnar_no, AR.lc_seg, tblcompany.clongname as lccmplongname, AR.lc_time, tblaccdet.clongname as lclongname, AR.ldgrcode, AR.lc_compcode, AR.lntrancode ";
                strSQLQuery = strSQLQuery + ", AR.lndrvlo, AR.lnclvlo, '' as lcRunningStatus, '' AS lcRunningNo, AR.lndrval, AR.lnclval, AR.lnScripRate, AR.lnSchargeREC, AR.lnBrokerage, AR.lnNOTBrokerage ";
                strSQLQuery = strSQLQuery + ", AR.lnBrokeragePer, AR.lnAmtForServtax, AR.lnBrokConRate, AR.lnBrokConAmt, AR.lnNotConsBrokRate, AR.lnNotConsBrokAmt, AR.lnPendBrokRate, AR.lnPendBrokAmt, '' as lcDiffEquity, AR.lnDiffBrokAmt ";

                strSQLQuery = strSQLQuery + ", AR.lnETCharge, AR.lnSTTAmt ";

                strSQLQuery = strSQLQuery + ", tblscrip.cscripdesc as lcscripdesc ";

                strSQLQuery = strSQLQuery + ", AR.lnNetRate, AR.lnBrokerageAmt, AR.lnbroknotamt, AR.lnTaxVal, AR.lnGST ";
                strSQLQuery = strSQLQuery + ", AR.lnTranAmt, AR.lnExchCharge, AR.lnClearCharge, AR.lbrokco, AR.ltranmode, AR.lnConfirmAmt ";

                strSQLQuery = strSQLQuery + ", AR.lnMarketRate, '' as lnTaxOnSerCharVAT, '' as lnTaxOnSerCharCST, '' as lnTaxOnSerChargSTAmt, AR.lnCssTax AS lnCessSTAmt ";

                strSQLQuery = strSQLQuery + ", AR.lctradeno, AR.lc_sett_no, AR.lcscItem, '' as lcLedger ";
                strSQLQuery = strSQLQuery + " FROM BROKERHEAD AR ";
                strSQLQuery = strSQLQuery + "  LEFT OUTER JOIN " + CurrUserObj.FirmNumber + "acctsauth tblaccdet  ON tblaccdet.ldgrcode = AR.ldgrcode ";
                strSQLQuery = strSQLQuery + "  LEFT OUTER JOIN scrips tblscrip ON tblscrip.cscripno = AR.cscripno ";
                strSQLQuery = strSQLQuery + " , compmast tblcompany WHERE AR.lc_seg = tblcompany.ccompcode ";
                // Fourth query: segment CM under AR, with the ledger and amount filters and no
                // ORDER BY.
                strSQLQuery = strSQLQuery + " AND AR.lc_seg = 'CM' ";

                strSQLQuery = strSQLQuery + " " + tcMainstring + " ";
                strSQLQuery = strSQLQuery + " " + tcSubString + " ";

                DBConnection.Initconnection(CurrUserObj, objDBConn, "");

                loDataTable = objDBConn.Ld_Datatable(strSQLQuery);
                p_Error = objDBConn.gcErrormessage;

                if (ErrorHelper.HasError(p_Error)) throw (new Exception(p_Error));

                loDataTable.TableName = "SBYMCMBrokerage";

                if (loDataTable != null && loDataTable.Rows.Count > 0)
                {
                    loBroDataSet.Tables.Add(loDataTable.Copy());
                }
                else loBroDataSet.Tables.Add(loDataTable.Clone());

                // Back to the A alias for the FM query.
                if (tcMainstring.Trim() != string.Empty) tcMainstring = " AND A.ldgrcode IN ('" + splitString_Angle[0] + "', '" + splitString_Angle[1] + "') ";

                strSQLQuery = " set dateformat dmy ";

                strSQLQuery = strSQLQuery + " SELECT distinct A.lnuniqueid, A.ltrantype, A.lnar_no, A.lc_seg, tblcompany.clongname as lccmplongname, A.lc_time, tblaccdet.clongname as lclongname, A.ldgrcode, A.lc_compcode, A.lntrancode ";
                strSQLQuery = strSQLQuery + ", A.lndrvlo, A.lnclvlo, '' as lcRunningStatus, '' AS lcRunningNo, A.lndrval, A.lnclval, A.lnScripRate, A.lnSchargeREC, A.lnBrokerage, A.lnNOTBrokerage ";
                strSQLQuery = strSQLQuery + ", A.lnBrokeragePer, A.lnAmtForServtax, A.lnBrokConRate, A.lnBrokConAmt, A.lnNotConsBrokRate, A.lnNotConsBrokAmt, A.lnPendBrokRate, A.lnPendBrokAmt, '' as lcDiffEquity, A.lnDiffBrokAmt ";

                strSQLQuery = strSQLQuery + ", A.lnETCharge, A.lnSTTAmt ";

                strSQLQuery = strSQLQuery + ", tblscrip.cscripdesc as lcscripdesc ";

                strSQLQuery = strSQLQuery + ", A.lnNetRate, A.lnBrokerageAmt, A.lnbroknotamt, A.lnTaxVal, A.lnGST ";
                strSQLQuery = strSQLQuery + ", A.lnTranAmt, A.lnExchCharge, A.lnClearCharge, A.lbrokco, A.ltranmode, A.lnConfirmAmt ";

                strSQLQuery = strSQLQuery + ", A.lnMarketRate, '' as lnTaxOnSerCharVAT, '' as lnTaxOnSerCharCST, '' as lnTaxOnSerChargSTAmt, A.lnCssTax AS lnCessSTAmt ";

                strSQLQuery = strSQLQuery + ", A.lctradeno, A.lc_sett_no, A.lcscItem, '' as lcLedger ";
                strSQLQuery = strSQLQuery + " FROM BROKERHEAD A ";
                strSQLQuery = strSQLQuery + "  LEFT OUTER JOIN " + CurrUserObj.FirmNumber + "acctsauth tblaccdet  ON tblaccdet.ldgrcode = A.ldgrcode ";
                strSQLQuery = strSQLQuery + "  LEFT OUTER JOIN scrips tblscrip ON tblscrip.cscripno = A.cscripno ";
                strSQLQuery = strSQLQuery + " , compmast tblcompany WHERE A.lc_seg = tblcompany.ccompcode ";
                // Fifth query: segment FM only, sorted like the first, without the amount filter.
                strSQLQuery = strSQLQuery + " AND A.lc_seg = 'FM' ";

                strSQLQuery = strSQLQuery + " " + tcMainstring + " ";

                strSQLQuery = strSQLQuery + " ORDER BY A.lc_seg, A.lc_sett_no, A.lc_compcode, A.lntrancode, tblaccdet.clongname, tblscrip.cscripdesc ";

                DBConnection.Initconnection(CurrUserObj, objDBConn, "");

                loDataTable = objDBConn.Ld_Datatable(strSQLQuery);
                p_Error = objDBConn.gcErrormessage;

                if (ErrorHelper.HasError(p_Error)) throw (new Exception(p_Error));

                loDataTable.TableName = "SBPBBLBrokerage";

                if (loDataTable != null && loDataTable.Rows.Count > 0)
                {
                    loBroDataSet.Tables.Add(loDataTable.Copy());
                }
                else loBroDataSet.Tables.Add(loDataTable.Clone());

                // AR clause for the NCM query.
                if (tcMainstring.Trim() != string.Empty) tcMainstring = " AND AR.ldgrcode IN ('" + splitString_Angle[0] + "', '" + splitString_Angle[1] + "') ";

                // A keyword check cannot match here either, so the NCM query reuses the amount
                // filter chosen for the second query.
                if (tcSubString.Trim() != string.Empty)
                {
                    if (tcSubString.Trim() == "CONSUMED")
                    {
                        tcSubString = " AND AR.lnBrokConAmt <> 0 ";
                    }
                    else if (tcSubString.Trim() == "PENDING")
                    {
                        tcSubString = " AND AR.lnPendBrokAmt <> 0 ";
                    }
                }

                strSQLQuery = " set dateformat dmy ";

                strSQLQuery = strSQLQuery + " SELECT distinct AR.lnuniqueid, AR.ltrantype, AR.lnar_no, AR.lc_seg, tblcompany.clongname as lccmplongname, AR.lc_time, tblaccdet.clongname as lclongname, AR.ldgrcode, AR.lc_compcode, AR.lntrancode ";
                strSQLQuery = strSQLQuery + ", AR.lndrvlo, AR.lnclvlo, '' as lcRunningStatus, '' AS lcRunningNo, AR.lndrval, AR.lnclval, AR.lnScripRate, AR.lnSchargeREC, AR.lnBrokerage, AR.lnNOTBrokerage ";
                strSQLQuery = strSQLQuery + ", AR.lnBrokeragePer, AR.lnAmtForServtax, AR.lnBrokConRate, AR.lnBrokConAmt, AR.lnNotConsBrokRate, AR.lnNotConsBrokAmt, AR.lnPendBrokRate, AR.lnPendBrokAmt, '' as lcDiffEquity, AR.lnDiffBrokAmt ";
            
                strSQLQuery = strSQLQuery + ", AR.lnETCharge, AR.lnSTTAmt ";

                strSQLQuery = strSQLQuery + ", tblscrip.cscripdesc as lcscripdesc ";
               
                strSQLQuery = strSQLQuery + ", AR.lnNetRate, AR.lnBrokerageAmt, AR.lnbroknotamt, AR.lnTaxVal, AR.lnGST ";
                strSQLQuery = strSQLQuery + ", AR.lnTranAmt, AR.lnExchCharge, AR.lnClearCharge, AR.lbrokco, AR.ltranmode, AR.lnConfirmAmt ";

                strSQLQuery = strSQLQuery + ", AR.lnMarketRate, '' as lnTaxOnSerCharVAT, '' as lnTaxOnSerCharCST, '' as lnTaxOnSerChargSTAmt, AR.lnCssTax AS lnCessSTAmt ";
            
                strSQLQuery = strSQLQuery + ", AR.lctradeno, AR.lc_sett_no, AR.lcscItem, '' as lcLedger "; 
                strSQLQuery = strSQLQuery + " FROM BROKERHEAD AR ";
                strSQLQuery = strSQLQuery + "  LEFT OUTER JOIN " + CurrUserObj.FirmNumber + "acctsauth tblaccdet  ON tblaccdet.ldgrcode = AR.ldgrcode ";
                strSQLQuery = strSQLQuery + "  LEFT OUTER JOIN scrips tblscrip ON tblscrip.cscripno = AR.cscripno ";
                strSQLQuery = strSQLQuery + " , compmast tblcompany WHERE AR.lc_seg = tblcompany.ccompcode ";
                // Sixth query: segment NCM under AR, with both filters and no ORDER BY.
                strSQLQuery = strSQLQuery + " AND AR.lc_seg = 'NCM' ";

                strSQLQuery = strSQLQuery + " " + tcMainstring + " ";
                strSQLQuery = strSQLQuery + " " + tcSubString + " ";

                DBConnection.Initconnection(CurrUserObj, objDBConn, "");

                loDataTable = objDBConn.Ld_Datatable(strSQLQuery);
                p_Error = objDBConn.gcErrormessage;

                if (ErrorHelper.HasError(p_Error)) throw (new Exception(p_Error));

                loDataTable.TableName = "SBPBBLNCMBrokerage";

                if (loDataTable != null && loDataTable.Rows.Count > 0)
                {
                    loBroDataSet.Tables.Add(loDataTable.Copy());
                }
                else loBroDataSet.Tables.Add(loDataTable.Clone());

                // The last three queries all use the A alias, so the clause set here is rebuilt as
                // identical text before the next two.
                if (tcMainstring.Trim() != string.Empty) tcMainstring = " AND A.ldgrcode IN ('" + splitString_Angle[0] + "', '" + splitString_Angle[1] + "') ";

                strSQLQuery = " set dateformat dmy ";

                strSQLQuery = strSQLQuery + " SELECT distinct A.lnuniqueid, A.ltrantype, A.lnar_no, A.lc_seg, tblcompany.clongname as lccmplongname, A.lc_time, tblaccdet.clongname as lclongname, A.ldgrcode, A.lc_compcode, A.lntrancode ";
                strSQLQuery = strSQLQuery + ", A.lndrvlo, A.lnclvlo, '' as lcRunningStatus, '' AS lcRunningNo, A.lndrval, A.lnclval, A.lnScripRate, A.lnSchargeREC, A.lnBrokerage, A.lnNOTBrokerage ";
                strSQLQuery = strSQLQuery + ", A.lnBrokeragePer, A.lnAmtForServtax, A.lnBrokConRate, A.lnBrokConAmt, A.lnNotConsBrokRate, A.lnNotConsBrokAmt, A.lnPendBrokRate, A.lnPendBrokAmt, '' as lcDiffEquity, A.lnDiffBrokAmt ";

                strSQLQuery = strSQLQuery + ", A.lnETCharge, A.lnSTTAmt ";

                strSQLQuery = strSQLQuery + ", tblscrip.cscripdesc as lcscripdesc ";

                strSQLQuery = strSQLQuery + ", A.lnNetRate, A.lnBrokerageAmt, A.lnbroknotamt, A.lnTaxVal, A.lnGST ";
                strSQLQuery = strSQLQuery + ", A.lnTranAmt, A.lnExchCharge, A.lnClearCharge, A.lbrokco, A.ltranmode, A.lnConfirmAmt ";

                strSQLQuery = strSQLQuery + ", A.lnMarketRate, '' as lnTaxOnSerCharVAT, '' as lnTaxOnSerCharCST, '' as lnTaxOnSerChargSTAmt, A.lnCssTax AS lnCessSTAmt ";

                strSQLQuery = strSQLQuery + ", A.lctradeno, A.lc_sett_no, A.lcscItem, '' as lcLedger ";
                strSQLQuery = strSQLQuery + " FROM BROKERHEAD A ";
                strSQLQuery = strSQLQuery + "  LEFT OUTER JOIN " + CurrUserObj.FirmNumber + "acctsauth tblaccdet  ON tblaccdet.ldgrcode = A.ldgrcode ";
                strSQLQuery = strSQLQuery + "  LEFT OUTER JOIN scrips tblscrip ON tblscrip.cscripno = A.cscripno ";
                strSQLQuery = strSQLQuery + " , compmast tblcompany WHERE A.lc_seg = tblcompany.ccompcode ";
                // Seventh query: segment ANM, sorted, with no amount filter.
                strSQLQuery = strSQLQuery + " AND A.lc_seg = 'ANM' ";

                strSQLQuery = strSQLQuery + " " + tcMainstring + " ";

                strSQLQuery = strSQLQuery + " ORDER BY A.lc_seg, A.lc_sett_no, A.lc_compcode, A.lntrancode, tblaccdet.clongname, tblscrip.cscripdesc ";

                lcconnstring = DBConnection.Initconnection(CurrUserObj, objDBConn, "");

                loDataTable = objDBConn.Ld_Datatable(strSQLQuery);
                p_Error = objDBConn.gcErrormessage;

                if (ErrorHelper.HasError(p_Error)) throw (new Exception(p_Error));

                loDataTable.TableName = "SBAngelGRPBrokerage";

                if (loDataTable != null && loDataTable.Rows.Count > 0)
                {
                    loBroDataSet.Tables.Add(loDataTable.Copy());
                }
                else loBroDataSet.Tables.Add(loDataTable.Clone());

                if (tcMainstring.Trim() != string.Empty) tcMainstring = " AND A.ldgrcode IN ('" + splitString_Angle[0] + "', '" + splitString_Angle[1] + "') ";

                strSQLQuery = " set dateformat dmy ";

                strSQLQuery = strSQLQuery + " SELECT distinct A.lnuniqueid, A.ltrantype, A.lnar_no, A.lc_seg, tblcompany.clongname as lccmplongname, A.lc_time, tblaccdet.clongname as lclongname, A.ldgrcode, A.lc_compcode, A.lntrancode ";
                strSQLQuery = strSQLQuery + ", A.lndrvlo, A.lnclvlo, '' as lcRunningStatus, '' AS lcRunningNo, A.lndrval, A.lnclval, A.lnScripRate, A.lnSchargeREC, A.lnBrokerage, A.lnNOTBrokerage ";
                strSQLQuery = strSQLQuery + ", A.lnBrokeragePer, A.lnAmtForServtax, A.lnBrokConRate, A.lnBrokConAmt, A.lnNotConsBrokRate, A.lnNotConsBrokAmt, A.lnPendBrokRate, A.lnPendBrokAmt, '' as lcDiffEquity, A.lnDiffBrokAmt ";

                strSQLQuery = strSQLQuery + ", A.lnETCharge, A.lnSTTAmt ";

                strSQLQuery = strSQLQuery + ", tblscrip.cscripdesc as lcscripdesc ";

                strSQLQuery = strSQLQuery + ", A.lnNetRate, A.lnBrokerageAmt, A.lnbroknotamt, A.lnTaxVal, A.lnGST ";
                strSQLQuery = strSQLQuery + ", A.lnTranAmt, A.lnExchCharge, A.lnClearCharge, A.lbrokco, A.ltranmode, A.lnConfirmAmt ";

                strSQLQuery = strSQLQuery + ", A.lnMarketRate, '' as lnTaxOnSerCharVAT, '' as lnTaxOnSerCharCST, '' as lnTaxOnSerChargSTAmt, A.lnCssTax AS lnCessSTAmt ";

                strSQLQuery = strSQLQuery + ", A.lctradeno, A.lc_sett_no, A.lcscItem, '' as lcLedger ";
                strSQLQuery = strSQLQuery + " FROM BROKERHEAD A ";
                strSQLQuery = strSQLQuery + "  LEFT OUTER JOIN " + CurrUserObj.FirmNumber + "acctsauth tblaccdet  ON tblaccdet.ldgrcode = A.ldgrcode ";
                strSQLQuery = strSQLQuery + "  LEFT OUTER JOIN scrips tblscrip ON tblscrip.cscripno = A.cscripno ";
                strSQLQuery = strSQLQuery + " , compmast tblcompany WHERE A.lc_seg = tblcompany.ccompcode ";
                // Eighth query: segment ANF, with the same shape and ordering as the ANM query.
                strSQLQuery = strSQLQuery + " AND A.lc_seg = 'ANF' ";

                strSQLQuery = strSQLQuery + " " + tcMainstring + " ";

                strSQLQuery = strSQLQuery + " ORDER BY A.lc_seg, A.lc_sett_no, A.lc_compcode, A.lntrancode, tblaccdet.clongname, tblscrip.cscripdesc ";

                lcconnstring = DBConnection.Initconnection(CurrUserObj, objDBConn, "");

                loDataTable = objDBConn.Ld_Datatable(strSQLQuery);
                p_Error = objDBConn.gcErrormessage;

                if (ErrorHelper.HasError(p_Error)) throw (new Exception(p_Error));

                loDataTable.TableName = "SBANFBrokerage";

                if (loDataTable != null && loDataTable.Rows.Count > 0)
                {
                    loBroDataSet.Tables.Add(loDataTable.Copy());
                }
                else loBroDataSet.Tables.Add(loDataTable.Clone());

                if (tcMainstring.Trim() != string.Empty) tcMainstring = " AND A.ldgrcode IN ('" + splitString_Angle[0] + "', '" + splitString_Angle[1] + "') ";

                strSQLQuery = " set dateformat dmy ";

                strSQLQuery = strSQLQuery + " SELECT distinct A.lnuniqueid, A.ltrantype, A.lnar_no, A.lc_seg, tblcompany.clongname as lccmplongname, A.lc_time, tblaccdet.clongname as lclongname, A.ldgrcode, A.lc_compcode, A.lntrancode ";
                strSQLQuery = strSQLQuery + ", A.lndrvlo, A.lnclvlo, '' as lcRunningStatus, '' AS lcRunningNo, A.lndrval, A.lnclval, A.lnScripRate, A.lnSchargeREC, A.lnBrokerage, A.lnNOTBrokerage ";
                strSQLQuery = strSQLQuery + ", A.lnBrokeragePer, A.lnAmtForServtax, A.lnBrokConRate, A.lnBrokConAmt, A.lnNotConsBrokRate, A.lnNotConsBrokAmt, A.lnPendBrokRate, A.lnPendBrokAmt, '' as lcDiffEquity, A.lnDiffBrokAmt ";

                strSQLQuery = strSQLQuery + ", A.lnETCharge, A.lnSTTAmt ";

                strSQLQuery = strSQLQuery + ", tblscrip.cscripdesc as lcscripdesc ";

                strSQLQuery = strSQLQuery + ", A.lnNetRate, A.lnBrokerageAmt, A.lnbroknotamt, A.lnTaxVal, A.lnGST ";
                strSQLQuery = strSQLQuery + ", A.lnTranAmt, A.lnExchCharge, A.lnClearCharge, A.lbrokco, A.ltranmode, A.lnConfirmAmt ";

                strSQLQuery = strSQLQuery + ", A.lnMarketRate, '' as lnTaxOnSerCharVAT, '' as lnTaxOnSerCharCST, '' as lnTaxOnSerChargSTAmt, A.lnCssTax AS lnCessSTAmt ";

                strSQLQuery = strSQLQuery + ", A.lctradeno, A.lc_sett_no, A.lcscItem, '' as lcLedger ";
                strSQLQuery = strSQLQuery + " FROM BROKERHEAD A ";
                strSQLQuery = strSQLQuery + "  LEFT OUTER JOIN " + CurrUserObj.FirmNumber + "acctsauth tblaccdet  ON tblaccdet.ldgrcode = A.ldgrcode ";
                strSQLQuery = strSQLQuery + "  LEFT OUTER JOIN scrips tblscrip ON tblscrip.cscripno = A.cscripno ";
                strSQLQuery = strSQLQuery + " , compmast tblcompany WHERE A.lc_seg = tblcompany.ccompcode ";
                // Ninth query: segment ANC, with the same shape and ordering as the ANM and ANF
                // queries.
                strSQLQuery = strSQLQuery + " AND A.lc_seg = 'ANC' ";

                strSQLQuery = strSQLQuery + " " + tcMainstring + " ";

                strSQLQuery = strSQLQuery + " ORDER BY A.lc_seg, A.lc_sett_no, A.lc_compcode, A.lntrancode, tblaccdet.clongname, tblscrip.cscripdesc ";

                lcconnstring = DBConnection.Initconnection(CurrUserObj, objDBConn, "");

                loDataTable = objDBConn.Ld_Datatable(strSQLQuery);
                p_Error = objDBConn.gcErrormessage;

                if (ErrorHelper.HasError(p_Error)) throw (new Exception(p_Error));

                loDataTable.TableName = "SBANCBrokerage";

                if (loDataTable != null && loDataTable.Rows.Count > 0)
                {
                    loBroDataSet.Tables.Add(loDataTable.Copy());
                }
                else loBroDataSet.Tables.Add(loDataTable.Clone());

                // Returns nine tables in query order: the full list, the AR list with the amount
                // filter, the SB companies, then segments CM, FM, NCM, ANM, ANF and ANC. Only the
                // second, fourth and sixth honour tcSubString.
                return loBroDataSet;
            }
            finally
            {
                // Runs on both return and exception, so objDBConn always reaches DBConnection.Kill
                // before the method ends. This includes the case where Trim or the code split
                // throws before any query has run.
                DBConnection.Kill(objDBConn);
            }
        }
    }
}
