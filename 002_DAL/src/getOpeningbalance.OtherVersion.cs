/*
 * Reads margin summary rows from the firm's own Tranxn_summary_ table joined to exchange_codes,
 * building the SQL text by concatenation with the branch, exchange and product codes quoted as
 * literals. When tcMainstring is exactly "@lnMain", the query runs inside an anonymous PL/SQL
 * block that returns a ref cursor; otherwise a plain distinct select is run. The caller must open
 * gcConn beforehand, and this method closes it after a successful fill or an error. On any failure
 * it sets gcErrormessage and returns null.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.Reflection;
using System.Data.Common;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic;
using System.Web;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Net.Mail;
using System.Diagnostics;
using System.IO.MemoryMappedFiles;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Serialization;
using System.ServiceModel;
using System.Net.NetworkInformation;
using Oracle.ManagedDataAccess.Types;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public class getOpeningbalance
    {
        public getOpeningbalance()
        { }

        /// <summary>
        /// Doubles each single quote, so a value such as O'Neil sits inside a quoted literal as
        /// O''Neil. A null comes back as null, which string concatenation turns into nothing.
        /// </summary>
        private static string EscapeSqlLiteral(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }

        public DataTable getOpeningBalances(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend,
            string tcBranchcode, string tcExchangecode, string tcProductCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            string lcSqlstring = string.Empty;
            string lcSqlStringorg = string.Empty;
            try
            {
            DataTable dt1 = new DataTable();
            // A closed connection is refused without being opened, so callers must reopen it after
            // any earlier call that closed it.
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "General Connection is close";
                return null;
            }
            if (Environment.Is64BitOperatingSystem == true && Environment.Is64BitProcess == false)
            {
                loldclasslibrary.gcErrormessage = "Installed version not matching with user credentials";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                return null;
            }
            if (tcMainstring == "@lnMain")
            {
                lcSqlstring = "BEGIN";
                lcSqlstring += Environment.NewLine;
                lcSqlstring += "    OPEN :tlmain FOR";
                lcSqlstring += Environment.NewLine;
                lcSqlstring += " SELECT a.group_code ,a.branch_cd,a.segment,category as deal_category,a.total_margin ";
                // In this form the branch and exchange are always filtered, even when empty. An
                // empty code gives the literal '', which Oracle treats as NULL, so no row matches.
                lcSqlstring = lcSqlstring + " from (select * from exchange_codes c where trim(c.exchange_code)='" + EscapeSqlLiteral(tcExchangecode) + "' and trim(c.branch_code)='" + EscapeSqlLiteral(tcBranchcode) + "') c";
                lcSqlstring += Environment.NewLine;
                // The table name carries the firm number, so firm 3 reads Tranxn_summary_3.
                lcSqlstring = lcSqlstring + " inner join Tranxn_summary_" + loldclasslibrary.gcFirmnumber + " A on trim(a.group_code)=trim(c.group_code)";
                lcSqlstring += Environment.NewLine;
                lcSqlstring = lcSqlstring + "  where a.firm_no='" + loldclasslibrary.gcFirmnumber + "'";
                // Only the first four characters of gcFinancialyear are compared. A shorter value
                // makes Substring throw, which the catch below turns into a null result.
                lcSqlstring = lcSqlstring + " AND a.financialyear='" + loldclasslibrary.gcFinancialyear.Substring(0, 4) + "'";
                lcSqlstring += Environment.NewLine;
                lcSqlstring = lcSqlstring + "  and trim(a.category)='" + EscapeSqlLiteral(tcProductCode) + "'";
                lcSqlstring += Environment.NewLine;
                lcSqlstring += " order by a.group_code ,a.exch_code ";
                lcSqlstring += Environment.NewLine;
                lcSqlstring += "; END;";
            }
            else
            {
                lcSqlstring = "select distinct a.group_code ,a.branch_cd ,a.segment ,a.category deal_category,a.open_margin, a.total_margin,a.effective_margin ";
                lcSqlstring += Environment.NewLine;
                // This form has no firm_no or category filter. Its conditions, the year and the
                // optional codes below, all sit in the join's ON clause.
                lcSqlstring = lcSqlstring + " from Tranxn_summary_" + loldclasslibrary.gcFirmnumber + " a inner join exchange_codes b on trim(a.group_code)=trim(b.group_code) and financialyear='" + loldclasslibrary.gcFinancialyear.Substring(0, 4) + "'";

                // At most one of the three branches applies; with both codes empty, no branch or
                // exchange condition is added at all.
                if (tcBranchcode != string.Empty && tcExchangecode != string.Empty)
                {
                    lcSqlstring = lcSqlstring + "   and trim(b.branch_code)='" + EscapeSqlLiteral(tcBranchcode) + "' and trim(b.exchange_code)='" + EscapeSqlLiteral(tcExchangecode) + "'";
                }
                if (tcBranchcode != string.Empty && tcExchangecode == string.Empty)
                {
                    lcSqlstring = lcSqlstring + "   and trim(b.branch_code)='" + EscapeSqlLiteral(tcBranchcode) + "'";
                }
                if (tcBranchcode == string.Empty && tcExchangecode != string.Empty)
                {
                    lcSqlstring = lcSqlstring + "   and trim(b.exchange_code)='" + EscapeSqlLiteral(tcExchangecode) + "'";
                }
                lcSqlstring += Environment.NewLine;
            }
            OracleDataAdapter loAdapter = new OracleDataAdapter(lcSqlstring, loldclasslibrary.gcConn);
            // The cursor form needs an output RefCursor bound to :tlmain, and the adapter fills
            // the table from that cursor.
            if (tcMainstring == "@lnMain")
                loAdapter.SelectCommand.Parameters.Add("tlmain", OracleDbType.RefCursor, ParameterDirection.Output);
            // The adapter is left on the session object, so moDataadapter afterwards refers to
            // this query.
            loldclasslibrary.moDataadapter = loAdapter;
            int lnCount = loldclasslibrary.moDataadapter.Fill(dt1);
            loldclasslibrary.gcErrormessage = "Rows Count:" + dt1.Rows.Count;//Assign Last Error Message here.
            if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                loldclasslibrary.gcConn.Close();
            return dt1;
            }
            catch (Exception ex)
            {
                int lnLineno = 0;
                if (Regex.IsMatch(ex.StackTrace, @":line (\d+)$"))
                {
                    if (Conversion.Val(Regex.Match(ex.StackTrace, @":line (\d+)$").Index) > 0.0)
                    {
                        lnLineno = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line", 0) + 6));
                    }
                }
                loldclasslibrary.gcErrormessage = "Error:" + ex.Message + Environment.NewLine + "Line no:" + MethodBase.GetCurrentMethod().Name + ":" + lnLineno;
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                // The log entry passes gcUserid and gcLoginipaddress joined into one string.
                loldclasslibrary.WriteToErrorLog("SESSION_CODE", ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, "");
                return null;
            }
        }
    }
}
