/*
 * Loads contact rows for a firm from Oracle into a DataTable by running an anonymous PL/SQL block
 * that opens a ref cursor over dallratecontact joined to glbalmast, ATOM, user, employee and
 * USER_INFO data. The query text is built as one string, and the caller's tcMainstring is appended
 * to it as extra WHERE text. The cursor comes back through the :tlmain output parameter, which the
 * adapter reads. The ldclasslibrary object holds all shared state: it must supply an open gcConn,
 * it receives the adapter in moDataadapter, and it carries the outcome text in gcErrormessage. A
 * null return means failure, and every failure path after the first check closes the connection.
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
    public class GetEmailfaxatomates
    {
        public GetEmailfaxatomates()
        { }
        /// <summary>
        /// Returns the filled table, or null when gcConn is not open, when a 32-bit process runs on
        /// a 64-bit OS, or when any step throws. A successful call leaves the connection open.
        /// </summary>
        public DataTable GetEmailfaxatomatesdetails(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            string lcSqlstring = string.Empty;
            string lcSqlStringorg = string.Empty;
            try
            {
            DataTable dt1 = new DataTable();
            // The connection is never opened here, so the caller must open it first; this early
            // return leaves its state unchanged.
            if (loldclasslibrary.gcConn.State != System.Data.ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "General Connection is close";
                return null;
            }
            // This refusal comes after the connection check, so the connection is known to be open
            // and is closed here before null is returned.
            if (Environment.Is64BitOperatingSystem == true && Environment.Is64BitProcess == false)
            {
                loldclasslibrary.gcErrormessage = "Installed version not matching with user credentials";
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                return null;
            }
            // The SELECT is wrapped in BEGIN ... END so that OPEN :tlmain FOR can hand its rows
            // back as a ref cursor.
            lcSqlstring = "BEGIN";
            lcSqlstring += Environment.NewLine;
            lcSqlstring += "    OPEN :tlmain FOR";
            lcSqlstring += " SELECT gemm.*,i.uname AS UserName,hrms.employee_code AS SenderCode,hrms.employee_name SenderName,book.emailid AS SenderEMailid,";
            lcSqlstring += Environment.NewLine;
            // orgofto is the constant 'TO:' on every row, and ATOMID comes from ATOM.ATOMID_REUPD,
            // so it is null when no ATOM row matches.
            lcSqlstring += " Trim(c.EMAIL) emailtoid,trim(c.EMAIL1) emailccid,'TO:' as orgofto,ATOM.ATOMID_REUPD ATOMID ,";
            lcSqlstring += "  ATOM.PRODCODE PRODUCT_CODE,";
            lcSqlstring += Environment.NewLine;
            lcSqlstring += " ATOM.BRANCHCODE BRANCH_CODE,ATOM.EXCCODE EXCHANGE_CODE,ATOM.TRADETYPE,ATOM.CONTACTNO OrgContactNo";
            lcSqlstring += Environment.NewLine;
            // dallratecontact drives the query: every contact row is kept even when the glbalmast,
            // ATOM, user, employee or USER_INFO lookups find nothing, and those columns are then
            // null.
            lcSqlstring += " FROM dallratecontact c left join glbalmast gemm  on  c.replyemailid=gemm.REPLYEMAILID ";
            lcSqlstring += Environment.NewLine;
            // ATOM must match the contact's ATOMID_REUPD and the trimmed group, exchange, exchange
            // type and settlement type of glbalmast, so a contact without a glbalmast row gets no
            // ATOM data.
            lcSqlstring += " LEFT JOIN ATOM ATOM ON c.ATOMID_REUPD=ATOM.ATOMID_REUPD and trim(gemm.group_code)=trim(ATOM.group_code) and trim(gemm.exch_code) = trim(ATOM.exch_code) and trim(gemm.exch_type)=trim(ATOM.exch_type) and trim(gemm.sett_type)=trim(ATOM.sett_type)";
            lcSqlstring += Environment.NewLine;
            // The DISTINCT subqueries collapse exact duplicate user and employee rows before the
            // join; keys repeated with different other columns still multiply the contact row.
            lcSqlstring += " LEFT JOIN (select distinct user_code,user_password,uname,username from userdl ) i on trim(gemm.cltcode)=trim(i.user_code)";
            lcSqlstring += "  LEFT JOIN (SELECT distinct employee_code,employee_name FROM empmst ) hrms ON i.username=hrms.employee_code ";
            lcSqlstring += Environment.NewLine;
            lcSqlstring += " left join  (select SEC_SCAN_EMAILID as emailid,USER_CODE from USER_INFO) book on trim(gemm.cltcode)=trim(book.user_code)";
            lcSqlstring += Environment.NewLine;
            lcSqlstring = lcSqlstring + " WHERE c.firm_no='" + loldclasslibrary.gcFirmnumber + "'";
            lcSqlstring += Environment.NewLine;
            // tcMainstring is added verbatim after the firm condition, so it must begin with a
            // connector such as AND to keep the SQL valid. A null value also passes this test and
            // appends nothing.
            if (tcMainstring != string.Empty)
            {
                lcSqlstring += tcMainstring; 
            }
            // The semicolon ends the cursor's SELECT inside the block, and END; closes the block.
            lcSqlstring += ";" + Environment.NewLine + "END;";
            OracleDataAdapter loAdapter = new OracleDataAdapter(lcSqlstring, loldclasslibrary.gcConn);
            // The RefCursor output parameter named tlmain receives the cursor that the block
            // opens, and Fill reads its rows into dt1.
            loAdapter.SelectCommand.Parameters.Add("tlmain", OracleDbType.RefCursor, ParameterDirection.Output);
            loldclasslibrary.moDataadapter = loAdapter;
            int lnCount = loldclasslibrary.moDataadapter.Fill(dt1);
            // On success gcErrormessage holds a count such as "Rows Count:12", so callers must
            // tell success by the non-null return, not by this field.
            loldclasslibrary.gcErrormessage = "Rows Count:" + dt1.Rows.Count;//Assign Last Error Message here.
            return dt1;
            }
            catch (Exception ex)
            {
                // lnLineno stays 0 unless the stack trace ends in ":line N".
                int lnLineno = 0;
                if (Regex.IsMatch(ex.StackTrace, @":line (\d+)$"))
                {
                    if (Conversion.Val(Regex.Match(ex.StackTrace, @":line (\d+)$").Index) > 0.0)
                    {
                        lnLineno = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(":line", 0) + 6));
                    }
                }
                loldclasslibrary.gcErrormessage = "Error:" + ex.Message + Environment.NewLine + "Line no:" + MethodBase.GetCurrentMethod().Name + ":" + lnLineno;
                // The connection is closed before logging, so the caller has to reopen it before
                // the next call.
                if (loldclasslibrary.gcConn.State == System.Data.ConnectionState.Open)
                    loldclasslibrary.gcConn.Close();
                // The log entry is tagged "SESSION_CODE" and stores the user id and login IP
                // address joined as one string.
                loldclasslibrary.WriteToErrorLog("SESSION_CODE", ex.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid + loldclasslibrary.gcLoginipaddress, "");
                return null;
            }
        }
    }
}
