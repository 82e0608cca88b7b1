/*
 * Builds and runs one of two Oracle queries over trdbook, joined to scrips in the second case,
 * that return buy-side holdings of five stock-derivative instrument types that have not passed
 * their maturity window, for the firm and financial year held on the shared ldclasslibrary object.
 * Selection 1 yields one aggregated total value, and selection 2 a per-scrip breakdown with a
 * closing value. The caller's connection must already be open. Every failure returns null with the
 * reason in gcErrormessage, and the adapter used is left on the shared object. An empty
 * selection-1 result is saved to an XML file and then replaced by one placeholder row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
    public partial class dalMarginMoney
    {
        /// <summary>
        /// Returns the filled DataTable, or null on any failure. Both early-exit failures and the
        /// success path write messages beginning with "Save Message :", while exceptions produce
        /// "Error Message :", so a caller has to test the return for null rather than rely on the
        /// prefix alone.
        /// </summary>
        public System.Data.DataTable getExchangeparameter(int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring, string tcBackend, string tcDbfalias, string tcExchangecode, string tcOperation, Ldcommon.ldclasslibrary loLdcommon)
        {
            string sqlStr = string.Empty;
            DataTable dt;
            DataRow dr;
            // Bind parameters are collected next to the SQL text, and each placeholder appended to
            // sqlStr gets its OracleParameter added at the same point. ODP.NET commands bind by
            // position unless BindByName is set, so the order of Add calls must match the order of
            // the placeholders in the text.
            List<OracleParameter> loParams = new List<OracleParameter>();
            try
            {
                // Refuses to run unless the caller has already opened the shared connection. The
                // connection is never opened here, and on this path there is nothing to close.
                if (loLdcommon.gcConn.State!=ConnectionState.Open)
                {
                    loLdcommon.gcErrormessage = "Save Message : API call not available";
                    return null;
                }

                // A 32-bit process on a 64-bit OS is rejected before any query runs. Unlike the
                // previous check, the connection is open at this point, so it is closed before
                // null is returned.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loLdcommon.gcErrormessage = "Save Message :  32Bit not supported for this operation";
                    if (loLdcommon.gcConn.State == ConnectionState.Open)
                    {
                        loLdcommon.gcConn.Close();
                    }
                    return null;
                }
                // Created before the switch so that either selection fills the same empty table;
                // its columns come entirely from the query's select list.
                dt = new DataTable();
                // Any selection other than 1 or 2 leaves both sqlStr and loParams empty, so no
                // query text reaches the adapter.
                switch (tnAngleselection)
                {
                    case 1:
                        // Totalvalue is the rounded sum of quantity times pborate. For example,
                        // rows of 10 × 12.345 and 5 × 2 give round(123.45 + 10, 2) = 133.45.
                        sqlStr += "select 'Scrip-Wise Opening Stock Value' Selectiontitle, ";
                        sqlStr += "round(sum(quantity*pborate),2) ";
                        sqlStr += "Totalvalue,'' approveuser,'' srno, ";
                        sqlStr += "'Individual stock opening stock value' LIST_NAME,'' SQL_KEY,'' for_combo,'' desc_combo, ";
                        sqlStr += "1 pbokeno, 1 svcmat, ";
                        sqlStr += "1 sales_val,1 Stkreceiptqty, ";
                        sqlStr += "1 pboexnotrf,1 phybalqty, ";
                        sqlStr += "2 open_stk_qty, 0 obmarginallocation, ";
                        sqlStr += "'' approvedby,'' lastapprovaldatetime, ";
                        sqlStr += "1 comm_val,1 othcharges,0 marginallocation, ";
                        sqlStr += "'' lastmodifyby,'' lastmodifydatetime,'' apply_reason,";
                        sqlStr += "tds_val,etax, 1 ledval, ";
                        sqlStr += "0 stampduty,0 othtax,0 Premium, ";
                        sqlStr += "'' Pbostrgcd,'' qcstr,'' LIVECALL,'' CNLECODE,'' DESCSTR, ";
                        sqlStr += "1 STOCKVAL,1 BILLVAL,1 VAT, ";
                        sqlStr += "tot_mtm_val, ";
                        sqlStr += "1 closingval,1 fromexbook,1 toexbook,";
                        // Purchase rows only: tran_cat 'PRG' is excluded and bs_flag must be 'B'.
                        sqlStr += "unrealised_pl,realisedpl,totalpl,ledexpnsval,fndexpnsval,0 fromclosing,'' row_key from trdbook where tran_cat <> 'PRG' ";
                        sqlStr += "and trdbook.bs_flag ='B' and trim(trdbook.scripcode) not in ";
                        // Excludes any scrip whose maturity date plus five days is already behind
                        // sysdate. When maturedt is null or not after the fixed baseline date, an
                        // expression built from today's day-of-month is used in its place.
                        sqlStr += "(select scrips.scripcode from scrips where (case when nvl(scrips.maturedt,TO_DATE('1970/01/01','yyyy/mm/dd'))> ";
                        sqlStr += "TO_DATE('1970/01/01','yyyy/mm/dd') then scrips.maturedt else to_date(LPAD(EXTRACT(DAY FROM sysdate) ";
                        sqlStr += ",2,'20'),'yyyy/mm/dd') end + interval '5' day  < sysdate))";
                        // Restricts rows to the five df_instname values listed. Adding an
                        // instrument type means extending this OR group in both selections.
                        sqlStr += " and (df_instname='OPTSTK' or df_instname='FUTSTK' or df_instname='OPTBSX' or df_instname='FUTBSX' or df_instname='STO')";
                        // A past maturedt yields its own dd-MM-yyyy text, which differs from the
                        // baseline string, so only future or null maturity dates pass this test.
                        sqlStr += " and (case when (scrips.maturedt< sysdate)";
                        sqlStr += " then to_char(scrips.maturedt,'dd-MM-yyyy') else '01-01-1970' end)='01-01-1970'";
                        // Firm number and financial year always come from the shared library
                        // object, never from the method arguments.
                        sqlStr += " and trdbook.firmnumber=:firmnumber";
                        loParams.Add(new OracleParameter("firmnumber", loLdcommon.gcFirmnumber));
                        sqlStr += " and trdbook.finyear=:finyear";
                        loParams.Add(new OracleParameter("finyear", loLdcommon.gcFinancialyear));
                        // The exchange filter is optional. A blank or whitespace code skips both
                        // the clause and its parameter, which keeps the text and the bind list
                        // aligned.
                        if (tcExchangecode.Trim() != string.Empty)
                        {
                            sqlStr += " and trim(exchange)=:exchangecode";
                            loParams.Add(new OracleParameter("exchangecode", tcExchangecode));
                        }
                        // tcMainstring is appended verbatim after every built filter and is not
                        // bound. It must therefore be SQL that validly continues the statement
                        // from this point.
                        sqlStr += tcMainstring;
                        break;
                    case 2:
                        // Selection 2 puts the trimmed scrip code in approveuser and adds
                        // scripname from the join with scrips.
                        sqlStr += "select trim(trdbook.scripcode) approveuser,'Scrip-Wise Opening Stock Value' srno,";
                        sqlStr += "'Individual stock opening stock value' LIST_NAME,'' SQL_KEY,'' for_combo,'' desc_combo,";
                        sqlStr += "1 pbokeno,1 svcmat,1 sales_val,1 Stkreceiptqty,1 pboexnotrf,1 phybalqty,";
                        sqlStr += "2 open_stk_qty,0 obmarginallocation,'' approvedby,";
                        sqlStr += "'' lastapprovaldatetime,1 comm_val,1 othcharges,0 marginallocation,'' lastmodifyby,'' lastmodifydatetime,";
                        sqlStr += "'' apply_reason,tds_val,etax,1 ledval,0 stampduty,0 othtax,0 Premium,'' Pbostrgcd,'' qcstr,'' LIVECALL,";
                        sqlStr += "'' CNLECODE,'' DESCSTR,1 STOCKVAL,1 BILLVAL,1 VAT,round(sum(quantity * pborate), 2) Totalvalue,";
                        // closingval adds stock value, MTM and every charge column, treating nulls
                        // as zero. For example, quantity 10, pborate 100, tot_mtm_val 50, comm_val
                        // 5 and all other charges null give round(1000 + 50 + 5, 2) = 1055.
                        sqlStr += "round(sum((nvl(quantity,0) * nvl(pborate,0)) + (nvl(tot_mtm_val,0)) + (nvl(othcharges,0) + nvl(comm_val,0) + nvl(ledval,0) ";
                        sqlStr += "+ nvl(othtax,0) + nvl(Premium,0) + nvl(stampduty,0) + nvl(tds_val,0) + nvl(vat,0)+nvl(etax,0))),2) closingval,";
                        sqlStr += "scrips.scripname scripname,'' row_key,1 fromexbook,1 toexbook ";
                        sqlStr += "from trdbook, scrips where tran_cat <> 'PRG' and trdbook.bs_flag ='B' and trim(trdbook.scripcode) not in ";
                        sqlStr += "(select scrips.scripcode from scrips where (case when nvl(scrips.maturedt,TO_DATE('1970/01/01','yyyy/mm/dd')) ";
                        sqlStr += "> TO_DATE('1970/01/01','yyyy/mm/dd') then scrips.maturedt else to_date(LPAD(EXTRACT(DAY FROM sysdate),2,'20'), ";
                        sqlStr += "'yyyy/mm/dd') end + interval '5' day  < sysdate )) ";
                        sqlStr += "and (df_instname='OPTSTK' or df_instname='FUTSTK' or df_instname='OPTBSX' or df_instname='FUTBSX' or df_instname='STO') ";
                        sqlStr += " and trdbook.firmnumber=:firmnumber";
                        loParams.Add(new OracleParameter("firmnumber", loLdcommon.gcFirmnumber));
                        sqlStr += " and trdbook.finyear=:finyear";
                        loParams.Add(new OracleParameter("finyear", loLdcommon.gcFinancialyear));
                        sqlStr += " and (case when (scrips.maturedt< sysdate) then to_char(scrips.maturedt,'dd-MM-yyyy') ";
                        // The join between trdbook and scrips sits here, after the maturity test,
                        // and compares trimmed codes on both sides.
                        sqlStr += "else '01-01-1970' end)='01-01-1970' and trim(trdbook.scripcode)=trim(scrips.scripcode) ";
                        if (tcExchangecode.Trim() != string.Empty)
                        {
                            sqlStr += " and trim(exchange)=:exchangecode";
                            loParams.Add(new OracleParameter("exchangecode", tcExchangecode));
                        }
                        sqlStr += tcMainstring;
                        break;
                }
                // Because the connection is already open, Fill leaves it open afterwards. This
                // method closes it only on its failure paths.
                OracleDataAdapter loAdapter = new OracleDataAdapter(sqlStr, loLdcommon.gcConn);
                loAdapter.SelectCommand.Parameters.AddRange(loParams.ToArray());
                // The adapter is stored on the shared object before Fill, so it stays reachable
                // there after this method returns, including when Fill throws.
                loLdcommon.moDataadapter = loAdapter;
                loLdcommon.moDataadapter.Fill(dt);
                // Only selection 1 gets the empty-result fallback. An empty selection-2 result is
                // returned as an empty table, with a count of 0 in the message.
                if (dt.Rows.Count == 0 && tnAngleselection == 1)
                {
                    dt.TableName = "DynamicData";
                    // Writes the still-empty table and its schema to the application base
                    // directory, under a file name made of a new GUID plus ".xml". This happens
                    // before the placeholder row is added, and each empty call leaves one new file
                    // behind.
                    dt.WriteXml(string.Format("{0}" + Guid.NewGuid().ToString() + ".xml", AppDomain.CurrentDomain.BaseDirectory), XmlWriteMode.WriteSchema);
                    // The placeholder row sets columns by name to the text "null" or to 0. Every
                    // name must exist in the filled table's schema, because the DataRow indexer
                    // throws on an unknown column and the catch block then turns the call into a
                    // null return.
                    dr = dt.NewRow();
                    dr["SELECTIONTITLE"] = "null";
                    // EXCHANGECODE, APPROVEUSER and FOR_COMBO receive the caller's exchange code,
                    // the tcOperation text and the financial year. These are the only non-constant
                    // values in the row.
                    dr["EXCHANGECODE"] = tcExchangecode;
                    dr["APPROVEUSER"] = tcOperation;
                    dr["SRNO"] = "2";
                    dr["LIST_NAME"] = "detailed ledger balance";
                    dr["FOR_COMBO"] = loLdcommon.gcFinancialyear;
                    dr["DESC_COMBO"] = "null";
                    dr["PBOKENO"] = "null";
                    dr["CNCTRGCD"] = "null";
                    dr["CFSTRGCD"] = "null";
                    dr["JVSTRGCD"] = "null";
                    dr["LEVSTRGCD"] = "null";
                    dr["MARGINALLOCATION"] = 0;
                    dr["OBMARGINALLOCATION"] = 0;
                    dr["BILLSTRG"] = 0;
                    dr["STAMPDUTY"] = 0;
                    // This second LIST_NAME assignment overwrites the earlier one, so the row ends
                    // up with "null" in that column.
                    dr["LIST_NAME"] = "null";
                    dr["SRV_TAX"] = 0;
                    dr["OTHTAX"] = 0;
                    dr["APPROVEDBY"] = "null";
                    dr["LASTAPPROVALDATETIME"] = "null";
                    dr["LASTMODIFYBY"] = "null";
                    dr["LASTMODIFYDATETIME"] = "null";
                    dr["APPLY_REASON"] = "null";
                    dr["ORIGTDS_TAX"] = "null";
                    dr["PREMIUM"] = 0;
                    dr["METHOD"] = "null";
                    dr["DF_TRDCAT"] = "null";
                    dr["DF_IACSETT"] = "null";
                    dr["DF_GROUPNAME"] = "null";
                    dr["GROUPNAME"] = "null";
                    dr["TDS_TAX"] = 0;
                    dr["VAT"] = 0;
                    dr["PBOSTRGCD"] = "null";
                    dr["ORSTAMPDUTY"] = 0;
                    dr["ORIGSRV_TAX"] = 0;
                    dr["ORIGOTHTAX"] = 0;
                    dr["ORIGPREMIUM"] = 0;
                    dr["LEDSTAMPDUTY"] = 0;
                    dr["LEDSRV_TAX"] = 0;
                    dr["LEDOTHTAX"] = 0;
                    dr["LEDPREMIUM"] = 0;
                    dr["QCSTR"] = "null";
                    dr["FNSTAMPDUTY"] = 0;
                    dr["FNSRV_TAX"] = 0;
                    dr["FNOTHTAX"] = 0;
                    dr["FNPREMIUM"] = 0;
                    dr["FNREL_PL"] = 0;
                    dr["FNTOT_PL"] = 0;
                    dr["FREE"] = 0;
                    dr["LIVECALL"] = "null";
                    dr["CNLECODE"] = "null";
                    dr["DESCSTR"] = "null";
                    dr["CGT"] = 0;
                    dr["ORIG_TDS_TAX"] = 0;
                    dr["ROW_KEY"] = "null";
                    dr["SQL_KEY"] = "null";
                    dr["SCRIPCODE"] = "null";
                    dr["STTAX"] = 0;
                    dr["LEDSTTAX"] = 0;
                    dr["SCRIPNAME"] = "null";
                    dr["FNSTTAX"] = 0;
                    dr["BILLSTT"] = 0;
                    dr["CGST"] = 0;
                    dr["BS_FLAG"] = "null";
                    dr["TRAN_CAT"] = "null";
                    dr["DF_INSTNAME"] = "null";
                    dr["SGST"] = 0;
                    dr["ORIGCGST"] = 0;
                    dr["ORIGSGST"] = 0;
                    dr["MATUREDT"] = "null";
                    dr["SETTNO"] = "null";
                    dr["SETTTYPE"] = "null";
                    dr["CLIENTCODE"] = "null";
                    dr["BRANCHCODE"] = "null";
                    dr["SEGMENT"] = "null";
                    dr["SERIES"] = "null";
                    dr["ISIN"] = "null";
                    dr["LEDCGST"] = 0;
                    dr["LEDSGST"] = 0;
                    dr["FNCGST"] = 0;
                    dr["FNSGST"] = 0;
                    dr["ETAX"] = 0;
                    dr["ORIGETAX"] = 0;
                    dr["OPTTYPE"] = "null";
                    dr["LEDETAX"] = 0;
                    dr["FNETAX"] = 0;
                    dr["GSALES_PL"] = 0;
                    dr["SALES_PL"] = 0;
                    dr["EXPIRYDT"] = "null";
                    dr["TRADEDATE"] = "null";
                    dr["ORDERNO"] = "null";
                    dr["TRADENO"] = "null";
                    dr["REPLACEMENT_PL"] = 0;
                    dr["REMARKS"] = "null";
                    dr["NARRATION"] = "null";
                    dr["REL_PL"] = 0;
                    dr["BOOKTYPE"] = "null";
                    dr["APPLYBACK"] = 0;
                    dr["VOUCHERNO"] = "null";
                    dr["TOT_PL"] = 0;
                    dr["LEDEXPNSVAL"] = 0;
                    dr["FNDEXPNSVAL"] = 0;
                    dr["STOCKVAL"] = 0;
                    dr["BILLVAL"] = 0;
                    dr["TOTALVALUE"] = 0;
                    dr["CONTRACTNO"] = "null";
                    dr["SUBBROKER"] = "null";
                    dr["DEALERCODE"] = "null";
                    dr["CLOSINGVAL"] = 0;
                    // The row is added after the XML write, so it appears in the returned table
                    // and in the count message but not in the file.
                    dt.Rows.Add(dr);
                }
                // The success message carries the final row count, which includes the placeholder,
                // so an empty selection-1 result reports 1.
                loLdcommon.gcErrormessage = "Save Message :Result count :" + dt.Rows.Count.ToString() ;
                return dt;
            }
            catch (Exception e)
            {
                // The line number stays 0 unless a ">> :line n " pattern is found in the stack
                // trace at a position after its start.
                int lnLineNumber = 0;
                if (Regex.IsMatch(e.StackTrace, @">> :line (\d+) "))
                {
                    if (Regex.Match(e.StackTrace, @">> :line (\d+) ").Index > 0)
                    {
                        lnLineNumber = Convert.ToInt32(e.StackTrace.Substring(e.StackTrace.IndexOf(">> :line", 0) + 6));
                    }
                }
                // Combines the exception text, this method's name and the parsed line number into
                // one message.
                loLdcommon.gcErrormessage = "Error Message :" + e.Message + Environment.NewLine + "Subroutine Name :" + System.Reflection.MethodBase.GetCurrentMethod().Name + "Line NUmber :" + lnLineNumber;
                // Logs the message, the stack trace, the firm number and the SQL text built so
                // far, so the failing statement can be inspected.
                loLdcommon.WriteToErrorLog("Value of tcSubstring", e.StackTrace, loLdcommon.gcErrormessage, loLdcommon.gcFirmnumber, "1", sqlStr);
                // The connection is closed on this path but not on success, so a caller must
                // reopen it before the next call.
                if (loLdcommon.gcConn.State==ConnectionState.Open)
                {
                    loLdcommon.gcConn.Close();
                }
                return null;
            }
        }
    }
}
