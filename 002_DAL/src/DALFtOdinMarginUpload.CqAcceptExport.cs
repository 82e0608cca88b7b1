/*
 * Builds a header-plus-detail export of client-level margin rows from Oracle and returns it as a
 * DataTable. It first checks the shared connection and the process bitness. A parameterised query
 * then looks up rows for the logged-in firm. If that finds rows, the first row's firm number is
 * written into a second, concatenated query that returns one 'FIS4UPLOAD' header row followed by
 * 'DTL' rows. Failures return null with the reason in gcErrormessage, and the connection is closed
 * on the no-data, success and exception paths.
 */
using System;

using System.Data;
using System.Data.OleDb;
using System.Diagnostics.Eventing;
using Oracle.ManagedDataAccess.Client;
using Microsoft.VisualBasic;
using Oracle.ManagedDataAccess.Types;
using System.Text.RegularExpressions;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;

namespace DAL
{
    public partial class DALFtOdinMarginUpload:DalDispose
    {
        public DataTable CqAcceptexport(string tcFirmFilter, ldclasslibrary loldclasslibrary)
        {
            try
            {
                // Callers must read gcErrormessage whenever null comes back, since every failure
                // path sets it.
                if (loldclasslibrary.gcConn.State != ConnectionState.Open)
                {
                    loldclasslibrary.gcErrormessage = "Data Base Connection Lost<br />Please logout and login again";
                    return null;
                }

                // A 32-bit process on a 64-bit OS stops here before any query runs. The inner
                // connection check only swaps the message, and both branches return null.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loldclasslibrary.gcErrormessage = "This Utility is taking more time due to version mismatch please contact Domain Help";
                    if (loldclasslibrary.gcConn.State != ConnectionState.Open)
                    {
                        loldclasslibrary.gcErrormessage = "Data Base Connection Lost<br />Please logout and login again";
                        return null;
                    }

                    return null;
                }

                string lcFirmFilter = string.Empty;
                // A null tcFirmFilter throws on Trim and lands in the catch block.
                if (tcFirmFilter.Trim() != string.Empty)
                {
                    // Quotes are stripped, and only non-empty all-digit ids survive. For example,
                    // "12, 'a7', 034,," keeps "12" and "034" and drops "a7" and the empty entries,
                    // giving "12,034".
                    string lcFirmList = string.Join(",", tcFirmFilter.Replace("'", string.Empty).Split(',').Select(lcId => lcId.Trim()).Where(lcId => lcId.Length > 0 && lcId.All(char.IsDigit)));
                    // The clause uses iff_in_firm_id, an alias that exists only inside the second
                    // query's subselects. It stays empty when tcFirmFilter is blank.
                    lcFirmFilter = lcFirmFilter + " AND iff_in_firm_id||'' IN (" + lcFirmList + ")";
                }

                DataTable loTableUpload = new DataTable();
                string lcSqlstr = string.Empty;
                lcSqlstr = lcSqlstr + "SELECT a.ORG_FIRM_NO, A.CLIENT_ID, A.FUT_EXPIRY_DATE, A.CLIENT_MAX_OUTSTAND_RIGHTS, A.SEGMENT,";
                lcSqlstr = lcSqlstr + " A.TRD_ADHOC_MRG_AMT BUY_OPEN, A.UPDATED_BY, a.WITHDRAWABLE_AMT SELL_OPEN FROM";
                lcSqlstr = lcSqlstr + " mrg_client_level_margin a where left(a.exp_date||'', 10)<>'01-JAN-55'";
                lcSqlstr = lcSqlstr + "   and a.org_firm_No Is Not null and a.org_firm_No >0 ";
                lcSqlstr = lcSqlstr + "    AND a.ORG_FIRM_no = :firmno ";
                OracleDataAdapter loAdapterUpload = new OracleDataAdapter(lcSqlstr, loldclasslibrary.gcConn);
                // The firm number is bound as :firmno here, unlike the values concatenated into
                // the second query.
                loAdapterUpload.SelectCommand.Parameters.Add(new OracleParameter("firmno", loldclasslibrary.gcFirmnumber));
                // The adapter is kept on the shared library object and is replaced by the second
                // query's adapter further down.
                loldclasslibrary.moDataadapter = loAdapterUpload;
                int ij = loldclasslibrary.moDataadapter.Fill(loTableUpload);

                // With no rows there is no firm number to build the export from, so the method
                // closes and returns null.
                if (loTableUpload.Rows.Count == 0)
                {
                    loldclasslibrary.gcErrormessage = "Clear data Not Found for This Combination";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }

                    return null;
                }

                DataTable loTableWrite = new DataTable();
                lcSqlstr = string.Empty;
                lcSqlstr = lcSqlstr + "SELECT RECTYPE, MEMBER_CODE, EXHCHNG_SEGMENT, SEGMENT, FINANCIAL_YR, TRANSFER_ECH, ";
                lcSqlstr = lcSqlstr + "CLIENT_ID, EXP_DATE, TOTAL_PREMIUM, TRADE_SELL_VALUE, TRADE_BUY_VALUE, BUY_RATE, ";
                lcSqlstr = lcSqlstr + "CUSTODIAL_PARTICIPANT, COLLECTION_REF_NO FROM ( ";
                // Every branch writes this same firm-number literal as MEMBER_CODE, and the outer
                // WHERE compares against it too, so that filter keeps every row produced.
                lcSqlstr = lcSqlstr + "SELECT '" + Convert.ToDouble(loTableUpload.Rows[0]["ORG_FIRM_NO"]).ToString() + "' MEMBER_CODE, ";
                lcSqlstr = lcSqlstr + "'DERIVATIVES-M2M' EXHCHNG_SEGMENT, 'FUTURES' SEGMENT, 'ECH' TRANSFER_ECH, ";
                // SNO is 0 for the single header row and 1 for details, so ORDER BY SNO, CLIENT_ID
                // always puts the header first.
                lcSqlstr = lcSqlstr + "0 SNO, 'FIS4UPLOAD' RECTYPE, NULL FINANCIAL_YR, NULL CLIENT_ID, NULL EXP_DATE, ";
                lcSqlstr = lcSqlstr + "NULL TOTAL_PREMIUM, NULL TRADE_SELL_VALUE, NULL TRADE_BUY_VALUE, NULL BUY_RATE, ";
                lcSqlstr = lcSqlstr + "NULL CUSTODIAL_PARTICIPANT, NULL COLLECTION_REF_NO FROM DUAL ";
                lcSqlstr = lcSqlstr + "  UNION ALL ";
                lcSqlstr = lcSqlstr + "SELECT '" + Convert.ToDouble(loTableUpload.Rows[0]["ORG_FIRM_NO"]).ToString() + "' MEMBER_CODE, ";
                lcSqlstr = lcSqlstr + "'DERIVATIVES-M2M' EXHCHNG_SEGMENT, 'FUTURES' SEGMENT, 'ECH' TRANSFER_ECH, ";
                // Detail columns are renamed for the export. WITHDRAWABLE_AMT becomes
                // TRADE_SELL_VALUE, TRD_ADHOC_MRG_AMT becomes TRADE_BUY_VALUE and UPDATED_BY
                // becomes BUY_RATE. Amounts are rounded to two places and the expiry date is
                // formatted as DD/MM/YYYY.
                lcSqlstr = lcSqlstr + "1 SNO, 'DTL' RECTYPE, d.FINANCIAL_YR, d.CLIENT_ID, TO_CHAR(d.FUT_EXPIRY_DATE, 'DD/MM/YYYY') EXP_DATE, ";
                lcSqlstr = lcSqlstr + "round(d.CLIENT_MAX_OUTSTAND_RIGHTS,2) TOTAL_PREMIUM, round(d.WITHDRAWABLE_AMT,2) TRADE_SELL_VALUE, ";
                lcSqlstr = lcSqlstr + "round(d.TRD_ADHOC_MRG_AMT,2) TRADE_BUY_VALUE, d.UPDATED_BY BUY_RATE, ";
                lcSqlstr = lcSqlstr + "'' CUSTODIAL_PARTICIPANT, '' COLLECTION_REF_NO FROM ( ";
                lcSqlstr = lcSqlstr + "SELECT m.*, y.FINANCIAL_YR FROM (SELECT f.* FROM ";
                lcSqlstr = lcSqlstr + "(SELECT a.*, a.ORG_FIRM_NO iff_in_firm_id FROM mrg_client_level_margin a) f ";
                // Detail rows are limited only by ORG_FIRM_NO > 0 and the optional firm list, not
                // by :firmno.
                lcSqlstr = lcSqlstr + "WHERE f.ORG_FIRM_NO > 0 " + lcFirmFilter + " ";
                lcSqlstr = lcSqlstr + ") m, ";
                // The financial year comes from gnFinancialyear and is inlined as a constant
                // column on each detail row.
                lcSqlstr = lcSqlstr + "(SELECT " + loldclasslibrary.gnFinancialyear.ToString() + " FINANCIAL_YR FROM DUAL) y ";
                lcSqlstr = lcSqlstr + "WHERE m.SEGMENT = 'FUT' ";
                lcSqlstr = lcSqlstr + "  UNION ALL ";
                lcSqlstr = lcSqlstr + "SELECT m.*, y.FINANCIAL_YR FROM (SELECT f.* FROM ";
                lcSqlstr = lcSqlstr + "(SELECT a.*, a.ORG_FIRM_NO iff_in_firm_id FROM mrg_client_level_margin a) f ";
                lcSqlstr = lcSqlstr + "WHERE f.ORG_FIRM_NO > 0 " + lcFirmFilter + " ";
                lcSqlstr = lcSqlstr + ") m, ";
                lcSqlstr = lcSqlstr + "(SELECT " + loldclasslibrary.gnFinancialyear.ToString() + " FINANCIAL_YR FROM DUAL) y ";
                // The two branches split on SEGMENT: 'FUT', and everything else including null
                // through NVL. Together they return each filtered row once.
                lcSqlstr = lcSqlstr + "WHERE NVL(m.SEGMENT, ' ') <> 'FUT' ";
                lcSqlstr = lcSqlstr + "  ) d ";
                lcSqlstr = lcSqlstr + "  ) WHERE MEMBER_CODE = '" + Convert.ToDouble(loTableUpload.Rows[0]["ORG_FIRM_NO"]).ToString() + "'";
                lcSqlstr = lcSqlstr + " ORDER BY SNO, CLIENT_ID ";

                loldclasslibrary.moDataadapter = new OracleDataAdapter(lcSqlstr, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(loTableWrite);

                // The connection is closed before returning, so the next call on this library
                // object needs it reopened.
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }

                return loTableWrite;
            }
            catch (Exception lex)
            {
                int ercode = 0;
                // A line number is pulled from the stack trace only when a match of two spaces and
                // digits appears after its start. The text from six characters past the first
                // "line " is then parsed as an int.
                if(Regex.IsMatch(lex.StackTrace.ToString(), "  [0-9]+"))
                {
                    if(Conversion.Val(Regex.Match(lex.StackTrace.ToString(), "  [0-9]+").Index) > 0)
                    {
                        ercode = Convert.ToInt32(lex.StackTrace.Substring(lex.StackTrace.IndexOf("line ", 0) + 6));
                    }

                }

                // ercode stays 0 when no line number was found.
                loldclasslibrary.gcErrormessage = "An error occurred while processing your request. Pls try again. Error- " + lex.Message + Environment.NewLine + " (LOCATION: " + System.Reflection.MethodBase.GetCurrentMethod().Name + ", LINE " + ercode.ToString();
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }

                // The log entry records the class name, stack trace, message and firm number, plus
                // the user id joined directly to the login IP address.
                loldclasslibrary.WriteToErrorLog("DALFtOdinMarginUpload", lex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, "");
                return null;
            }
        }
     }
}
