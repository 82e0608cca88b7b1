/*
 * Looks up a client's depository-account details in Oracle and returns them as a DataTable. It
 * joins a filtered account subquery with location, master and status views. The caller's
 * ldclasslibrary supplies the open connection, firm number and user id, and receives status text
 * in gcErrormessage. Callers choose the lookup by passing either an internal code alone or a
 * client code, DP code and DP id together. Every failure path returns null and leaves the reason
 * in gcErrormessage.
 */
using System;
using System.Linq;
using System.Text;
using Ldcommon;
using System.Data;
using System.Windows;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
    public partial class clsClientInformation : DalDispose
    {
        public DataTable getDpDetails(string tcClientCode, string tcbranchcode, string cInternalCode, ldclasslibrary loldclasslibrary, string tcDpid = "", string tcDpcode = "")
        {
            // The connection must already be open; this method never opens it, and on this path it
            // leaves the connection as it found it.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection Not Open";
                return null;
            }
            // A 32-bit process on a 64-bit OS is refused before any query runs, and the shared
            // connection is closed first.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "Application is running on 32 bit version.. Build 64 bit version";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            string mcSql = string.Empty;

            StringBuilder loderr = new StringBuilder();

            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            try
            {
                loderr.Append(" SELECT  a.branch_code, a.fin_year, a.sett_no, a.sett_type,  ");
                loderr.Append(" a.boid,a.dpclienttype,a.name1,c.description,a.address1,a.address2,a.address3,a.pincode, ");
                loderr.Append(" a.telno OffPhone, a.telno1 ResiPhone, a.faxno, a.mobileno1, a.cltdpid,  ");
                loderr.Append(" a.dpid, a.cltdpid Clientidno,a.sharetype, to_char(a.activefrom,'DD/MM/YYYY') dpregdate,  ");
                loderr.Append(" a.email1, a.status,a.email2, d.agreementid,  ");
                loderr.Append(" to_char(d.activestatus,'DD/MM/YYYY')activestatus, d.activetime, to_char(d.deactdate,'DD/MM/YYYY') deactdate,d.reason_closure,c.dpname, ");
                loderr.Append(" b.dpstate Cdslstatecode, b.dpcitycode Cdslcontrycode, b.dpcountrycode Cdslcatcode, to_char(a.activefrom,'DD/MM/YYYY') ACTIVEFROM, ");
                loderr.Append(" to_char(a.activeto ,'DD/MM/YYYY') ACTIVETO,a.workinginstruction, a.MYACCOUNT ");
                loderr.Append(" ,a.clicategory,a.CLICATEDESC,a.WAIVEDESC,a.USERID,to_char(a.usersystime,'DD/MM/YYYY') USERSYSTIME  ");
                loderr.Append(" FROM   (SELECT * FROM FSVERTICL  ");
                loderr.Append(" WHERE ((FSVERTICL.SETT_TYPE =  A.SETT_TYPE And FSVERTICL.FIN_YEAR=A.FIN_YEAR)  ");
                loderr.Append(" AND FSVERTICL.SETT_TYPE <> 'T'  ");
                loderr.Append(" AND FSVERTICL.SETT_TYPE Is Not Null) ");
                loderr.Append(" OR ((FSVERTICL.Sett_No = 'T') AND FSVERTICL.SETT_TYPE Is Null)  ");
                loderr.Append(" OR FSVERTICL.Sett_No ='0000')) A, vw_dpmlocations b,dpmdpmast c,vw_clikycdppva d ");
                loderr.Append(" WHERE A.FIRM_ID = :firmid");

                // Both tcDpcode and tcDpid must be non-blank to search by DP identifiers. For
                // example, tcDpcode "X1" with an empty tcDpid falls back to the cInternalCode
                // filter, and tcDpcode is then ignored.
                bool lbByDpCode = !string.IsNullOrWhiteSpace(tcDpcode) && !string.IsNullOrWhiteSpace(tcDpid);
                if (lbByDpCode)
                {
                    // In this branch a row matches if any one of the three identifiers matches;
                    // the firm filter still applies.
                    loderr.Append(" AND (a.cltdpid = :clientcode ");
                    loderr.Append(" OR a.clicode = :dpcode ");
                    loderr.Append(" OR a.boid = :dpid)");
                }
                else
                {
                    loderr.Append(" AND (A.CLICODE = :internalcode) ");
                }
                loderr.Append(" AND (A.DPMITTANCE_FLAG = b.FLAG) AND (B.FLAG = 'A') ");
                loderr.Append(" AND (a.dpid = c.dpid) and (a.dpid = d.dpid) AND (a.Cltdpid = d.Cltdpid)ORDER BY a.TAGFLAG DESC ");

                OracleCommand loCommand = new OracleCommand(loderr.ToString(), loldclasslibrary.gcConn);
                // Oracle binds by position by default. Binding by name ties each value to its
                // placeholder regardless of the order of Add calls.
                loCommand.BindByName = true;
                // A null value is sent as DBNull. In SQL a comparison with NULL is never true, so
                // a null firm number or code matches no rows.
                loCommand.Parameters.Add("firmid", OracleDbType.Char).Value = (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value;
                if (lbByDpCode)
                {
                    loCommand.Parameters.Add("clientcode", OracleDbType.Char).Value = (object)tcClientCode ?? DBNull.Value;
                    loCommand.Parameters.Add("dpcode", OracleDbType.Char).Value = (object)tcDpcode ?? DBNull.Value;
                    loCommand.Parameters.Add("dpid", OracleDbType.Char).Value = (object)tcDpid ?? DBNull.Value;
                }
                else
                {
                    loCommand.Parameters.Add("internalcode", OracleDbType.Char).Value = (object)cInternalCode ?? DBNull.Value;
                }

                // The adapter is kept on the shared library object, so it stays available to the
                // caller after this call.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(loCommand);
                loldclasslibrary.moDataadapter.Fill(dt);
                ds.Tables.Add(dt);

                // Zero rows closes the shared connection and returns null, just as an error does.
                // Callers can tell the two apart only through gcErrormessage, and must reopen the
                // connection before the next query.
                if (dt.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }

                    loldclasslibrary.gcErrormessage = "RecordSet has zero records";
                    
                    return null;
                }
                else
                {
                    // On success gcErrormessage carries the row count, e.g. "NO Of records ->3",
                    // rather than an error text.
                    loldclasslibrary.gcErrormessage = "NO Of records ->" + dt.Rows.Count.ToString();
                }
                return dt;
            }
            catch (Exception ex)
            {
                int error_code = 0;
                // This tries to read a line number from the text after the first "line" in the
                // stack trace; when the trace has no "line", error_code stays 0.
                if ((System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "line")))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line").Index > 0)
                    {
                        error_code = Convert.ToInt32((ex.StackTrace.Substring(ex.StackTrace.IndexOf("line", 0) + 6)));
                    }
                }
                loldclasslibrary.gcErrormessage = "Error Message: " + ex.Message + Environment.NewLine + "Error Occur in Function: " + System.Reflection.MethodBase.GetCurrentMethod().Name + " and Line :" + error_code.ToString();
               
                // The built SQL text goes to the log with the message, so the failing statement
                // can be seen there.
                loldclasslibrary.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loldclasslibrary.gcErrormessage , loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, loderr.ToString());

                // Unlike the zero-row path, this path does not close the connection.
                return null;
            }

        }


    }
}
