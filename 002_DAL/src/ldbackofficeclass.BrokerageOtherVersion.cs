/*
 * Reads one client's brokerage rows for the current firm from Oracle into a DataTable, using four
 * queries over different source tables. Every method follows the same sequence. It checks that the
 * shared connection is open and that the process is not 32-bit on a 64-bit OS. It then builds the
 * SELECT, binds the firm number and client code by name, fills through an adapter stored on the
 * library object, and reports the outcome in gcErrormessage. The methods share state only through
 * the ldclasslibrary argument: gcConn, gcFirmnumber, moDataadapter and gcErrormessage. Callers
 * must open gcConn first, test the result for null and then read gcErrormessage.
 */
using System;
using System.Data;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class ldbackofficeclass: DalDispose
    {
        /// <summary>
        /// Returns the trade rows for one client of the current firm, or null. Null comes back when
        /// the connection is not open, when the process is 32-bit on a 64-bit OS, when no rows
        /// match, or when the query throws. Each case sets gcErrormessage. The
        /// connection is closed on the bitness and empty-result paths, but left open when rows are
        /// returned.
        /// </summary>
        public System.Data.DataTable getBackOfficeIII(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            // This guard runs before anything else touches the connection. A closed connection is
            // not reopened here; the method returns null and leaves the connection as it was.
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = ErrorMessage.getLDErrormsg(1315);
                return null;
            }
            // Only a 32-bit process on a 64-bit OS is rejected. A 32-bit process on a 32-bit OS
            // passes. This guard closes the connection, so later calls on the same library object
            // fail the open-state check until the caller reopens gcConn.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = ErrorMessage.getLDErrormsg(1519);
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }

            string gcSQL = string.Empty;
            // The adapter fills this table in place, and its column names come from the aliases in
            // the query.
            DataTable dt = new DataTable();

            try
            {
                gcSQL = "SELECT GEN_MST.COMP_MST.COMP_CD as P_BRANCH_CD,COMP_MST.COMP_SHORT_NAME as P_SBU,";
                // Left-pads the trimmed SETTM with zeros to six characters. The pad length is
                // GREATEST(6 - length, 0). For '915' (length 3) that is three zeros, giving
                // '000915'. A value of six or more characters gets no padding and is not cut
                // short.
                gcSQL = gcSQL + "MID ('000000',1,GREATEST(6-LENGTH(RTRIM(SETTM)),0)) ||RTRIM(SETTM) as P_TRDATE,";
                // The same padding scheme applied to a width of 12. For example, 'A12345' (length
                // 6) gets six zeros and becomes '000000A12345'.
                gcSQL = gcSQL + "MID ('000000000000',1,GREATEST(12-LENGTH(RTRIM(ORDERNO)),0)) || RTRIM(ORDERNO) as P_ORDERNO,";
                // TRADENO is floored before padding, so a fractional part is dropped first. For
                // example, 4521.7 becomes 4521 and then '004521'.
                gcSQL = gcSQL + "MID ('000000',1,GREATEST(6-LENGTH(RTRIM(FLOOR(TRADENO))),0)) || RTRIM(FLOOR(TRADENO)) as P_TRADENO,";
                gcSQL = gcSQL + "TRADETM as P_TRADETIME,";
                // Every row from this query carries the constant 'B' as its buy/sell flag.
                gcSQL = gcSQL + "'B' as P_BUYSELL,";
                gcSQL = gcSQL + "CAST(LTRIM(RTRIM(GEN_MST.CLIENT_MASTER_COAMS.SCRIP_CODE)) as varchar2(10)) as P_SCRIP_CD,";
                gcSQL = gcSQL + "CAST(LTRIM(RTRIM(GEN_MST.CLIENT_MASTER_COAMS.INSTRUMENT)) as varchar2(6)) as P_TYPE,";
                // P_PARTY_CODE and P_SETT_NO on the next line are both built from the same client
                // code column, so the two always hold the same value.
                gcSQL = gcSQL + "CAST(LTRIM(RTRIM(GEN_MST.CLIENT_MASTER_COAMS.CLIENT_CODE)) as varchar2(10)) as P_PARTY_CODE,";
                gcSQL = gcSQL + "CAST(LTRIM(RTRIM(GEN_MST.CLIENT_MASTER_COAMS.CLIENT_CODE)) as varchar2(10)) as P_SETT_NO,";
                gcSQL = gcSQL + "'N' as P_SETT_TYPE,";
                gcSQL = gcSQL + "CAST(LTRIM(RTRIM(seriesBO)) as varchar2(2)) as P_SERIESBO,";
                gcSQL = gcSQL + "'1' as P_AUCTIONPART,";
                gcSQL = gcSQL + "SECURITY_MST.ISIN_CODE as P_ISIN,";
                // Oracle treats an empty string literal as NULL, so columns selected as '' arrive
                // in the DataTable as nulls.
                gcSQL = gcSQL + "'' as P_MORDERNO,";
                gcSQL = gcSQL + "'' as P_MTRADENO,";
                gcSQL = gcSQL + "CAST(LTRIM(RTRIM(GEN_MST.CLIENT_MASTER_COAMS.BROKER_CODE)) as varchar2(15)) as P_SUBBROKERID,";
                gcSQL = gcSQL + "TRADEQTY as P_TRADEQTY,";
                gcSQL = gcSQL + "MARKETRATE as P_MARKETRATE,";
                // P_STAX is taken from the STT column, P_LEVIES from CL_LVIES, and P_SERTAX from
                // STAMP_DUTY. The tax and amount columns given as '0.000' literals arrive as text,
                // not numbers.
                gcSQL = gcSQL + "STT as P_STAX,";
                gcSQL = gcSQL + "GEN_MST.CL_LVIES as P_LEVIES,";
                gcSQL = gcSQL + "'0.000' as P_EXTRA_SER_TAX,";
                gcSQL = gcSQL + "GEN_MST.STAMP_DUTY as P_SERTAX,";
                gcSQL = gcSQL + "'0.000' as P_S_TAX,";
                gcSQL = gcSQL + "'0.000' as P_SHARESBAL,";
                gcSQL = gcSQL + "'0.000' as P_BROKATE,";
                gcSQL = gcSQL + "'0.000' as P_NETRATE,";
                gcSQL = gcSQL + "GEN_MST.TOT_BROK as P_BROKAMT,";
                gcSQL = gcSQL + "'0.000' as P_NETAMOUNT,";
                gcSQL = gcSQL + "'0.000' as P_AMTPAIDFLAG,";
                gcSQL = gcSQL + "CAST(LTRIM(RTRIM(GEN_MST.CLIENT_MASTER_COAMS.BROKER_CODE)) as varchar2(15)) as P_BROKERID,";
                gcSQL = gcSQL + "'' as P_PAYIN_BILLNO,";
                gcSQL = gcSQL + "'' as P_PRO_CLI,";
                gcSQL = gcSQL + "'' as P_OFFMKT_FLAG,";
                gcSQL = gcSQL + "'' as P_RECO_CODE,";
                gcSQL = gcSQL + "'' as P_RESERVED1,";
                gcSQL = gcSQL + "'' as P_RESERVED2";
                gcSQL = gcSQL + " FROM GEN_DB1.COAMS_GEN_MST GEN_MST";
                gcSQL = gcSQL + " INNER JOIN GEN_DB1.Coams_Client_Master_Coams CLIENT_MASTER_COAMS ";
                gcSQL = gcSQL + " ON GEN_MST.Client_Code = CLIENT_MASTER_COAMS.CLIENT_CODE";
                gcSQL = gcSQL + " INNER JOIN CNT_DB1.SECURITY_DBF SECURITY_MST ";
                gcSQL = gcSQL + " ON SECURITY_MST.SECURITY_CD = CLIENT_MASTER_COAMS.SCRIP_CODE";
                // The firm filter works only through this join. Only company rows whose COMP_CD
                // equals the bound firm number take part, so a firm number with no such row makes
                // the result empty.
                gcSQL = gcSQL + " INNER JOIN GEN_DB1.COMP_MST_DBF ON GEN_DB1.COMP_MST_DBF.COMP_CD= :pFirmnumber";
                // The client filter compares against the stored CLIENT_CODE as it is, while the
                // selected client columns are trimmed. A stored value with padding needs the same
                // padding in tcClientCode to match.
                gcSQL = gcSQL + " WHERE GEN_MST.CLIENT_CODE= :pClientCode";

                OracleDataAdapter loDataadapter = new OracleDataAdapter(gcSQL, loldclasslibrary.gcConn);
                // ODP.NET binds parameters by position unless BindByName is set. Binding by name
                // ties each value to :pFirmnumber or :pClientCode whatever order the placeholders
                // appear in the text.
                loDataadapter.SelectCommand.BindByName = true;
                // A null firm number or client code is sent as DBNull. An equality comparison with
                // NULL is never true, so the query then returns no rows and the method takes the
                // empty-result path.
                loDataadapter.SelectCommand.Parameters.Add("pFirmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value);
                loDataadapter.SelectCommand.Parameters.Add("pClientCode", (object)tcClientCode ?? DBNull.Value);
                // The adapter is kept on the shared library object. Each call replaces it, so
                // moDataadapter always refers to the most recent query run through this class.
                loldclasslibrary.moDataadapter = loDataadapter;
                // Fill leaves an already open connection open, and the guards above make sure
                // gcConn is open here, so a successful call leaves it open.
                loldclasslibrary.moDataadapter.Fill(dt);

                // An empty result closes the connection and returns null with message 37352.
                // Unlike the success path, the caller must reopen gcConn before the next query.
                if (dt.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = ErrorMessage.getLDErrormsg(37352);
                    return null;
                }

                // The success message is the text of message 10371 with the row count appended and
                // no separator added. For 25 rows it ends in "25".
                loldclasslibrary.gcErrormessage = ErrorMessage.getLDErrormsg(10371) + dt.Rows.Count.ToString();
                return dt;

            }
            catch (Exception loexc)
            {
                // gcErrormessage carries the exception message. The connection is left in whatever
                // state the failure left it.
                loldclasslibrary.gcErrormessage = loexc.Message;
                // The line number is derived only when the pattern in message 10378 matches the
                // stack trace at an index above zero. The value is then read from six characters
                // past the first occurrence of message 10389's text, converted with
                // Convert.ToInt32.
                int lnLineNumber = 0;
                if(System.Text.RegularExpressions.Regex.IsMatch(loexc.StackTrace, ErrorMessage.getLDErrormsg(10378)) ==true)
                {
                    if (System.Text.RegularExpressions.Regex.Match(loexc.StackTrace, ErrorMessage.getLDErrormsg(10378)).Index > 0)
                    {                       
                        lnLineNumber = Convert.ToInt32(loexc.StackTrace.Substring(loexc.StackTrace.IndexOf(ErrorMessage.getLDErrormsg(10389), 0) + 6));
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Reads jobbing brokerage rows for the current firm and client, using the same guards,
        /// binding, fill and gcErrormessage reporting as getBackOfficeIII. It returns null on the
        /// same four conditions and leaves the connection open only when rows come back.
        /// </summary>
        public System.Data.DataTable getJobbingBrokerage(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            // Same open-connection precondition as the other methods. Nothing is opened here.
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = ErrorMessage.getLDErrormsg(1315);
                return null;
            }
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = ErrorMessage.getLDErrormsg(1519);
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }

            string gcSQL = string.Empty;
            DataTable dt = new DataTable();

            try
            {
                // The source table already uses the P_ column names. The 38 columns match
                // getBackOfficeIII's aliases in both name and order, so callers can read either
                // result by the same column names.
                gcSQL = "SELECT JOBBING_BROKERAGE.P_BRANCH_CD,JOBBING_BROKERAGE.P_SBU,";
                gcSQL = gcSQL + "JOBBING_BROKERAGE.P_TRDATE,JOBBING_BROKERAGE.P_ORDERNO,";
                gcSQL = gcSQL + "JOBBING_BROKERAGE.P_TRADENO,JOBBING_BROKERAGE.P_TRADETIME,";
                gcSQL = gcSQL + "JOBBING_BROKERAGE.P_BUYSELL,JOBBING_BROKERAGE.P_SCRIP_CD,";
                gcSQL = gcSQL + "JOBBING_BROKERAGE.P_TYPE,JOBBING_BROKERAGE.P_PARTY_CODE,";
                gcSQL = gcSQL + "JOBBING_BROKERAGE.P_SETT_NO,JOBBING_BROKERAGE.P_SETT_TYPE,";
                gcSQL = gcSQL + "JOBBING_BROKERAGE.P_SERIESBO,JOBBING_BROKERAGE.P_AUCTIONPART,";
                gcSQL = gcSQL + "JOBBING_BROKERAGE.P_ISIN,JOBBING_BROKERAGE.P_MORDERNO,";
                gcSQL = gcSQL + "JOBBING_BROKERAGE.P_MTRADENO,JOBBING_BROKERAGE.P_SUBBROKERID,";
                gcSQL = gcSQL + "JOBBING_BROKERAGE.P_TRADEQTY,JOBBING_BROKERAGE.P_MARKETRATE,";
                gcSQL = gcSQL + "JOBBING_BROKERAGE.P_STAX,JOBBING_BROKERAGE.P_LEVIES,";
                gcSQL = gcSQL + "JOBBING_BROKERAGE.P_EXTRA_SER_TAX,JOBBING_BROKERAGE.P_SERTAX,";
                gcSQL = gcSQL + "JOBBING_BROKERAGE.P_S_TAX,JOBBING_BROKERAGE.P_SHARESBAL,";
                gcSQL = gcSQL + "JOBBING_BROKERAGE.P_BROKATE,JOBBING_BROKERAGE.P_NETRATE,";
                gcSQL = gcSQL + "JOBBING_BROKERAGE.P_BROKAMT,JOBBING_BROKERAGE.P_NETAMOUNT,";
                gcSQL = gcSQL + "JOBBING_BROKERAGE.P_AMTPAIDFLAG,JOBBING_BROKERAGE.P_BROKERID,";
                gcSQL = gcSQL + "JOBBING_BROKERAGE.P_PAYIN_BILLNO,JOBBING_BROKERAGE.P_PRO_CLI,";
                gcSQL = gcSQL + "JOBBING_BROKERAGE.P_OFFMKT_FLAG,JOBBING_BROKERAGE.P_RECO_CODE,";
                gcSQL = gcSQL + "JOBBING_BROKERAGE.P_RESERVED1,JOBBING_BROKERAGE.P_RESERVED2" ;
                gcSQL = gcSQL + " FROM GEN_DB1.JOBBING_BROKERAGE_DBF JOBBING_BROKERAGE";
                // The firm is filtered directly on P_BRANCH_CD and the client on P_PARTY_CODE. No
                // join is involved, unlike getBackOfficeIII.
                gcSQL = gcSQL + " WHERE JOBBING_BROKERAGE.P_BRANCH_CD = :pFirmnumber";
                gcSQL = gcSQL + " AND JOBBING_BROKERAGE.P_PARTY_CODE= :pClientCode";

                OracleDataAdapter loDataadapter = new OracleDataAdapter(gcSQL, loldclasslibrary.gcConn);
                loDataadapter.SelectCommand.BindByName = true;
                loDataadapter.SelectCommand.Parameters.Add("pFirmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value);
                loDataadapter.SelectCommand.Parameters.Add("pClientCode", (object)tcClientCode ?? DBNull.Value);
                loldclasslibrary.moDataadapter = loDataadapter;
                loldclasslibrary.moDataadapter.Fill(dt);

                // Zero matching rows closes the connection before returning null, just as the
                // other methods do.
                if (dt.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = ErrorMessage.getLDErrormsg(37352);
                    return null;
                }

                loldclasslibrary.gcErrormessage = ErrorMessage.getLDErrormsg(10371) + dt.Rows.Count.ToString();
                return dt;

            }
            catch (Exception loexc)
            {
                // Any exception from building, binding or filling ends here. The method returns
                // null with the exception text, and the connection is not closed on this path.
                loldclasslibrary.gcErrormessage = loexc.Message;
                int lnLineNumber = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(loexc.StackTrace, ErrorMessage.getLDErrormsg(10378)) == true)
                {
                    if (System.Text.RegularExpressions.Regex.Match(loexc.StackTrace, ErrorMessage.getLDErrormsg(10378)).Index > 0)
                    {
                        lnLineNumber = Convert.ToInt32(loexc.StackTrace.Substring(loexc.StackTrace.IndexOf(ErrorMessage.getLDErrormsg(10389), 0) + 6));
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Reads delivery brokerage rows for the current firm and client, following the same guard,
        /// bind, fill and reporting sequence as the other methods. Its columns keep the source
        /// table's own names rather than the P_ set, so its result has a different schema.
        /// </summary>
        public System.Data.DataTable getDeliveryBrokerage(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = ErrorMessage.getLDErrormsg(1315);
                return null;
            }
            // The bitness check comes after the open-state check, so a closed connection reports
            // message 1315 even in a 32-bit process on a 64-bit OS.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = ErrorMessage.getLDErrormsg(1519);
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }

            string gcSQL = string.Empty;
            DataTable dt = new DataTable();

            try
            {
                gcSQL = "SELECT DELIVERY_BROKERAGE.ORDER_NO,DELIVERY_BROKERAGE.TRADE_NO,";
                // SETT_TM is the only column renamed, to SETT_DATE. All other columns keep their
                // table names.
                gcSQL = gcSQL + "DELIVERY_BROKERAGE.SETT_TM as SETT_DATE,DELIVERY_BROKERAGE.ISIN_CODE,";
                gcSQL = gcSQL + "DELIVERY_BROKERAGE.SCRIP_CD,DELIVERY_BROKERAGE.TRADE_TM,";
                gcSQL = gcSQL + "DELIVERY_BROKERAGE.CLIENT_CODE,DELIVERY_BROKERAGE.SUB_BROKER,";
                gcSQL = gcSQL + "DELIVERY_BROKERAGE.AVG_BROKERAGE_RATE,DELIVERY_BROKERAGE.MARKET_RATE,";
                gcSQL = gcSQL + "DELIVERY_BROKERAGE.TRADE_QTY,DELIVERY_BROKERAGE.STT_TOTAL,";
                gcSQL = gcSQL + "DELIVERY_BROKERAGE.NSE_TRFEE,DELIVERY_BROKERAGE.STAMP_DUTY,";
                gcSQL = gcSQL + "DELIVERY_BROKERAGE.SGST,DELIVERY_BROKERAGE.CGST,";
                gcSQL = gcSQL + "DELIVERY_BROKERAGE.IGST,DELIVERY_BROKERAGE.TOT_BROK,DELIVERY_BROKERAGE.SETT_NO";
                gcSQL = gcSQL + " FROM GEN_DB1.DELIVERY_BROKERAGE DELIVERY_BROKERAGE";
                // The firm is matched on BRANCH_CD and the client on CLIENT_CODE.
                gcSQL = gcSQL + " WHERE DELIVERY_BROKERAGE.BRANCH_CD = :pFirmnumber";
                gcSQL = gcSQL + " AND DELIVERY_BROKERAGE.CLIENT_CODE= :pClientCode";

                OracleDataAdapter loDataadapter = new OracleDataAdapter(gcSQL, loldclasslibrary.gcConn);
                loDataadapter.SelectCommand.BindByName = true;
                loDataadapter.SelectCommand.Parameters.Add("pFirmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value);
                loDataadapter.SelectCommand.Parameters.Add("pClientCode", (object)tcClientCode ?? DBNull.Value);
                loldclasslibrary.moDataadapter = loDataadapter;
                var lnTotalRows = loldclasslibrary.moDataadapter.Fill(dt);

                // The empty test uses the table's row count after Fill.
                if (dt.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = ErrorMessage.getLDErrormsg(37352);
                    return null;
                }

                // On success the connection stays open and gcErrormessage holds the message 10371
                // text followed by the row count.
                loldclasslibrary.gcErrormessage = ErrorMessage.getLDErrormsg(10371) + dt.Rows.Count.ToString();
                return dt;

            }
            catch (Exception loexc)
            {
                // The exception message replaces whatever gcErrormessage held from an earlier call
                // on the same library object.
                loldclasslibrary.gcErrormessage = loexc.Message;
                int lnLineNumber = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(loexc.StackTrace, ErrorMessage.getLDErrormsg(10378)) == true)
                {
                    if (System.Text.RegularExpressions.Regex.Match(loexc.StackTrace, ErrorMessage.getLDErrormsg(10378)).Index > 0)
                    {
                        lnLineNumber = Convert.ToInt32(loexc.StackTrace.Substring(loexc.StackTrace.IndexOf(ErrorMessage.getLDErrormsg(10389), 0) + 6));
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Reads rows from the telephone billing table for the current firm and client, with the
        /// same guards, binding and reporting as the other methods. The column set differs from
        /// both the jobbing and the delivery results.
        /// </summary>
        public DataTable getExtraLeviesBrokerage(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = ErrorMessage.getLDErrormsg(1315);
                return null;
            }
            // Closing the connection here affects every later call that shares this library
            // object, not just this method.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = ErrorMessage.getLDErrormsg(1519);
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }

            string gcSQL = string.Empty;
            DataTable dt = new DataTable();

            try
            {
                gcSQL = "SELECT TELEPHONE_BILLING.P_BRANCH_CD,TELEPHONE_BILLING.P_SBU,";
                // This table uses P_RUNDATE where the jobbing result has P_TRDATE, and P_BROKRATE
                // where it has P_BROKATE. It also adds columns such as P_OPCODE, P_SERCODE and
                // P_NCA, so code reading both results cannot share column names.
                gcSQL = gcSQL + "TELEPHONE_BILLING.P_RUNDATE,TELEPHONE_BILLING.P_ORDERNO,";
                gcSQL = gcSQL + "TELEPHONE_BILLING.P_TRADENO,TELEPHONE_BILLING.P_TRADETIME,";
                gcSQL = gcSQL + "TELEPHONE_BILLING.P_BUYSELL,TELEPHONE_BILLING.P_SCRIP_CD,";
                // The party column here is P_PARTY_CD, not P_PARTY_CODE, and the client filter
                // below uses it.
                gcSQL = gcSQL + "TELEPHONE_BILLING.P_TYPE,TELEPHONE_BILLING.P_PARTY_CD,";
                gcSQL = gcSQL + "TELEPHONE_BILLING.P_OPCODE,TELEPHONE_BILLING.P_SETT_TYPE,";
                gcSQL = gcSQL + "TELEPHONE_BILLING.P_SETT_NO,TELEPHONE_BILLING.P_SERCODE,";
                gcSQL = gcSQL + "TELEPHONE_BILLING.P_SERIESBO,TELEPHONE_BILLING.P_AUCTIONPART,";
                gcSQL = gcSQL + "TELEPHONE_BILLING.P_ISIN,TELEPHONE_BILLING.P_NCA,";
                gcSQL = gcSQL + "TELEPHONE_BILLING.P_MORDERNO,TELEPHONE_BILLING.P_MTRADENO,";
                gcSQL = gcSQL + "TELEPHONE_BILLING.P_SUBBROKER,TELEPHONE_BILLING.P_RESERVED1,";
                gcSQL = gcSQL + "TELEPHONE_BILLING.P_RESERVED2,TELEPHONE_BILLING.P_TRADEQTY,";
                gcSQL = gcSQL + "TELEPHONE_BILLING.P_MARKETRATE,TELEPHONE_BILLING.P_STAX,";
                gcSQL = gcSQL + "TELEPHONE_BILLING.P_EXTRA_SER_TAX,TELEPHONE_BILLING.P_LEVIES,";
                gcSQL = gcSQL + "TELEPHONE_BILLING.P_SHARESBAL,TELEPHONE_BILLING.P_BROKRATE,";
                gcSQL = gcSQL + "TELEPHONE_BILLING.P_NETRATE,TELEPHONE_BILLING.P_BROKAMT,";
                gcSQL = gcSQL + "TELEPHONE_BILLING.P_NETAMOUNT,TELEPHONE_BILLING.P_AMTPAIDFLAG";
                gcSQL = gcSQL + " FROM GEN_DB1.TELEPHONE_BILLING_DBF TELEPHONE_BILLING";
                // The firm filter uses P_BRANCH_CD, and both values are bound by name as in the
                // other methods.
                gcSQL = gcSQL + " WHERE TELEPHONE_BILLING.P_BRANCH_CD = :pFirmnumber";
                gcSQL = gcSQL + " AND TELEPHONE_BILLING.P_PARTY_CD= :pClientCode";

                OracleDataAdapter loDataadapter = new OracleDataAdapter(gcSQL, loldclasslibrary.gcConn);
                loDataadapter.SelectCommand.BindByName = true;
                loDataadapter.SelectCommand.Parameters.Add("pFirmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value);
                loDataadapter.SelectCommand.Parameters.Add("pClientCode", (object)tcClientCode ?? DBNull.Value);
                loldclasslibrary.moDataadapter = loDataadapter;
                var lnTotalRows = loldclasslibrary.moDataadapter.Fill(dt);

                // No rows closes the connection and returns null with message 37352, the same
                // message the other methods use for an empty result.
                if (dt.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = ErrorMessage.getLDErrormsg(37352);
                    return null;
                }

                loldclasslibrary.gcErrormessage = ErrorMessage.getLDErrormsg(10371) + dt.Rows.Count.ToString();
                return dt;

            }
            catch (Exception loexc)
            {
                // Errors are reported only through gcErrormessage and the null return. Nothing is
                // rethrown to the caller.
                loldclasslibrary.gcErrormessage = loexc.Message;
                int lnLineNumber = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(loexc.StackTrace, ErrorMessage.getLDErrormsg(10378)) == true)
                {
                    if (System.Text.RegularExpressions.Regex.Match(loexc.StackTrace, ErrorMessage.getLDErrormsg(10378)).Index > 0)
                    {
                        lnLineNumber = Convert.ToInt32(loexc.StackTrace.Substring(loexc.StackTrace.IndexOf(ErrorMessage.getLDErrormsg(10389), 0) + 6));
                    }
                }
                return null;
            }
        }        
    }
}
