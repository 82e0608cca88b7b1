/*
 * Looks up a client's name and the values aliased OLD_BSDACNO and NEW_BSDACNO in dpost_stock_mstr
 * for one client code and the firm number held on the passed ldclasslibrary object. Both methods
 * follow one pattern: they use that object's connection, firm and user fields, refuse to run
 * unless the connection is already open and, on a 64-bit OS, the process is 64-bit, and fill a
 * DataTable through an OracleDataAdapter stored back on that object. The outcome is reported
 * through gcErrormessage as well as the return value. On success that field holds a row count. On
 * failure it holds an error text, the details go to WriteToErrorLog, the connection is closed and
 * null is returned.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;


namespace DAL
{
    public class clsClientInformation : DalDispose
    {
        /// <summary>
        /// Returns a client's rows only where a beneficiary master row exists for the same party,
        /// client and firm and was not created by AUTO_UPD. A client with no such row yields an
        /// empty table, and several matching rows repeat the stock row. Returns null, with
        /// gcErrormessage set, when the connection is not open, the bitness check fails or the
        /// query throws.
        /// </summary>
        public DataTable getClientCode(string tcClientcode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = ("Unable to connect with database");
                return null;
            }
            // A 32-bit process on a 64-bit OS is rejected, while on a 32-bit OS this check always
            // passes.
            if(Environment.Is64BitOperatingSystem && Environment.Is64BitProcess ==false)
            {
                loldclasslibrary.gcErrormessage = "Application is not compiled for 64-bit(x64) platform. Compile for x64 and try again";

                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            string lcScriptresult = string.Empty;
            StringBuilder loSqlQuery = new StringBuilder();
            DataSet loDs = new DataSet();
            DataTable loDatatable = new DataTable();
            try
            {
                loSqlQuery.Append("Select dpmst_bnfclientcode CLIENT,dpmst_bnfclientname CLIENTNAME,dpmst_bsdacno OLD_BSDACNO, ");
                loSqlQuery.Append("dpmst_bnfntrid3 AS NEW_BSDACNO    From dpost_stock_mstr ");
                loSqlQuery.Append("inner join dpost_bnfclient_mstr on dpmst_partycode =dpbnf_partycode ");
                loSqlQuery.Append("and dpmst_bnfclientcode =dpbnf_bnfclientcode and dpmst_firmno =dpbnf_firmno and dpost_bnfclient_mstr.createby<>'AUTO_UPD' ");
                loSqlQuery.Append("Where dpost_stock_mstr.cMR_CD = :firmnumber ");
                // The returned filter text sits between the firm clause and the next "and" clause,
                // which has no leading space. So the text must be empty or end in whitespace for
                // the SQL to parse.
                loSqlQuery.Append(loldclasslibrary.Loginoperatorfilter("dpost_stock_mstr", "dpmst_partycode", 1, true));
                loSqlQuery.Append("and dpost_stock_mstr.dpmst_bnfclientcode = :clientcode ");
                OracleCommand loCommand = new OracleCommand(loSqlQuery.ToString(), loldclasslibrary.gcConn);
                // With BindByName, :firmnumber and :clientcode are matched by name, so the order
                // in which parameters are added need not follow the SQL.
                loCommand.BindByName = true;
                loCommand.Parameters.Add(new OracleParameter("firmnumber", loldclasslibrary.gcFirmnumber));
                loCommand.Parameters.Add(new OracleParameter("clientcode", tcClientcode));
                // The adapter is kept on the shared library object and replaces whichever adapter
                // an earlier call left there.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);
                int i = loldclasslibrary.moDataadapter.Fill(loDatatable);

                // gcErrormessage holds the row count even on success, so callers must test the
                // return value, not this field, to detect failure.
                loldclasslibrary.gcErrormessage = "Total Recrods: " + loDatatable.Rows.Count.ToString();
                return loDatatable;
            }
            catch (Exception ex)
            {
                int nLine = 0;
                if (Regex.IsMatch(ex.StackTrace, @":line "))
                {
                    if (Regex.Match(ex.StackTrace, @":line ").Index > 0)
                    {
                        int.TryParse(Regex.Match(ex.StackTrace.Substring(ex.StackTrace.IndexOf(@":line ") + 6), @"^\d+").Value, out nLine);
                    }
                }
                // Builds text such as the message, a newline, then "LDB_ERROR_NO:
                // getClientCode(50". This is passed to WriteToErrorLog with the stack trace, firm,
                // user joined to IP address, and the SQL built so far.
                loldclasslibrary.gcErrormessage = "Error(1) :" + ex.Message + Environment.NewLine + "LDB_ERROR_NO: " + MethodBase.GetCurrentMethod().Name + "(" + nLine.ToString();
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                loldclasslibrary.WriteToErrorLog("LD.DAL", ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, loSqlQuery.ToString());
                return null;
            }
        }

        /// <summary>
        /// Queries only dpost_stock_mstr, so unlike getClientCode it returns stock rows for the
        /// client with no beneficiary-master join and no AUTO_UPD exclusion. Its null returns and
        /// error handling match getClientCode.
        /// </summary>
        public DataTable getBranchCode(string Clientcode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = ("Unable to connect with database");
                return null;
            }
            if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess == false)
            {
                loldclasslibrary.gcErrormessage = "Application is not compiled for 64-bit(x64) platform. Compile for x64 and try again";

                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            string lcScriptresult = string.Empty;
            StringBuilder loSqlQuery = new StringBuilder();
            DataSet loDs = new DataSet();
            DataTable loDatatable = new DataTable();
            try
            {

                loSqlQuery.Append("Select dpmst_bnfclientname CLIENTNAME,dpmst_bsdacno OLD_BSDACNO,dpmst_bnfntrid3 AS NEW_BSDACNO From dpost_stock_mstr ");
                loSqlQuery.Append("Where dpmst_bnfclientcode = :clientcode ");
                loSqlQuery.Append("and dpost_stock_mstr.cMR_CD = :firmnumber ");
                // Here the filter is the last fragment, so nothing is appended after it.
                loSqlQuery.Append(loldclasslibrary.Loginoperatorfilter("dpost_stock_mstr", "dpmst_partycode", 1, true));
                OracleCommand loCommand = new OracleCommand(loSqlQuery.ToString(), loldclasslibrary.gcConn);
                loCommand.BindByName = true;
                loCommand.Parameters.Add(new OracleParameter("clientcode", Clientcode));
                loCommand.Parameters.Add(new OracleParameter("firmnumber", loldclasslibrary.gcFirmnumber));
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);
                int i = loldclasslibrary.moDataadapter.Fill(loDatatable);

                loldclasslibrary.gcErrormessage = "Total Recrods: " + loDatatable.Rows.Count.ToString();
                return loDatatable;
            }
            catch (Exception ex)
            {
                int nLine = 0;
                if (Regex.IsMatch(ex.StackTrace, @":line "))
                {
                    if (Regex.Match(ex.StackTrace, @":line ").Index > 0)
                    {
                        int.TryParse(Regex.Match(ex.StackTrace.Substring(ex.StackTrace.IndexOf(@":line ") + 6), @"^\d+").Value, out nLine);
                    }
                }
                // The method name comes from reflection, so this text names getBranchCode.
                loldclasslibrary.gcErrormessage = "Error(1) :" + ex.Message + Environment.NewLine + "LDB_ERROR_NO: " + MethodBase.GetCurrentMethod().Name + "(" + nLine.ToString();
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                loldclasslibrary.WriteToErrorLog("LD.DAL", ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, loSqlQuery.ToString());
                return null;
            }
        }
    }
}
