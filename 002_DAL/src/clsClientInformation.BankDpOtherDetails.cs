/*
 * Fetches a client's bank and depository account rows from DPSEG for the firm held on the shared
 * library object, turning coded columns into display text through scalar subqueries. The caller
 * must supply an open connection on ldclasslibrary. The outcome is reported through
 * gcErrormessage. The method returns null when the connection is closed, when a 32-bit process
 * runs on a 64-bit OS, when no rows match, or when any exception occurs. It closes the connection
 * on some of those paths and leaves its adapter in moDataadapter.
 */
using System;
using System.Data;
using System.Text;
using Ldcommon;
using Oracle.ManagedDataAccess;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
    /**************************************************************
    * Description  : This file contains the 
    * DAL Methods used to fetch the client information
    *                
    * Function     : getBankDpOtherDetails
    * Description  : This file contains the 
    * DAL Methods used to fetch the client information
    *                
    *
    * Function     : getContractInstitution
    * Description  : This function will fetch the client Contract Noe to 
    * apply for the futures
    ****************************************************************/
    public partial class clsClientInformation
    {
        /// <summary>
        /// Returns the filled table only when at least one row matches, and then gcErrormessage
        /// carries the count, for example "Total Records Found: 3" for three rows.
        /// </summary>
        public DataTable getBankDpOtherDetails(String tcClientCode,
            String tcbranchcode, ldclasslibrary loldclasslibrary)
        {
            String lcErrlocn;
            StringBuilder lcsqlstrs;
            DataSet dschk;
            DataTable dttable;
            int i;
            // The connection is never opened here, so the caller must open gcConn first; on this
            // path it is left untouched.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection Already Closed";
                return null;
            }
                // A 32-bit process on a 64-bit OS is rejected before any query runs, and the
                // connection is closed, so the caller must reopen it before calling again.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                loldclasslibrary.gcErrormessage = "Application Run time Problem";
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    return null;
                }
            lcErrlocn = string.Empty; 
            lcsqlstrs = new System.Text.StringBuilder();
            dschk = new DataSet();
            dttable = new DataTable();
            try
            {
                // Each coded column (dp type, bank, account type, authentication method) is
                // replaced by its text through a correlated scalar subquery, and all bank address
                // fields come from IDL_ENTITYLIST keyed on the same BankID. If any subquery
                // returns more than one row, Oracle raises an error and control goes to the catch
                // block.
                lcsqlstrs.Append("SELECT dpid ");
                lcsqlstrs.Append(",(select IDL_DP_TYPE_TEXT from IDL_DP_TYPE where IDL_DP_TYPE = dpseg.dpType) as dpType");
                lcsqlstrs.Append(",(select IDL_TEXT from IDL_BANK where IDL_BANKID = dpseg.BankID) as BankID");
                lcsqlstrs.Append(",(select IDL_PIN from IDL_ENTITYLIST where IDL_ENTITYID = dpseg.BankID) as BankPin");
                lcsqlstrs.Append(",(select IDL_ADDRESS1 from IDL_ENTITYLIST where IDL_ENTITYID = dpseg.BankID) as BankAddress1");
                lcsqlstrs.Append(",(select IDL_ADDRESS2 from IDL_ENTITYLIST where IDL_ENTITYID = dpseg.BankID) as BankAddress2");
                lcsqlstrs.Append(",(select IDL_ADDRESS3 from IDL_ENTITYLIST where IDL_ENTITYID = dpseg.BankID) as BankAddress3");
                lcsqlstrs.Append(",(select IDL_CITY from IDL_ENTITYLIST where IDL_ENTITYID = dpseg.BankID) as BankCity");
                lcsqlstrs.Append(",(select IDL_STATE from IDL_ENTITYLIST where IDL_ENTITYID = dpseg.BankID) as BankState");
                lcsqlstrs.Append(",(select IDL_COUNTRY from IDL_ENTITYLIST where IDL_ENTITYID = dpseg.BankID) as BankCountry");
                lcsqlstrs.Append(",ACCOUNT_NUMBER");
                lcsqlstrs.Append(",BENEFICIARY_CONSTITUTION");
                lcsqlstrs.Append(",OPEN_DATE");
                lcsqlstrs.Append(",CLOSE_DATE");
                lcsqlstrs.Append(",ACCOUNT_STATUS");
                lcsqlstrs.Append(",(select IDL_TEXT from IDL_BANK_ACCOUNT_TYPES where IDL_BANK_ACCOUNT_TYPES = dpseg.BankAType) as BankAType");  
                lcsqlstrs.Append(",ACCOUNT_ID");
                lcsqlstrs.Append(",ONLINE_FLAG");
                lcsqlstrs.Append(",(select IDL_DP_TRANS_AUTHNTCN_MTHD_TEXT from IDL_DP_TRANS_AUTHNTCN_MTHD where IDL_DP_TRANS_AUTHNTCN_MTHD = dpseg.DPTAM) as DPTAM");  
                lcsqlstrs.Append(",IFSC_CODE");
                lcsqlstrs.Append(",MICRNO");
                lcsqlstrs.Append(",MAIL_CODE");
                lcsqlstrs.Append(",NEFT_CODE");
                lcsqlstrs.Append(",RTGS_CODE ");
                lcsqlstrs.Append(",DPSEG_ID FROM DPSEG where client_internal_code = :ClientCode");
                lcsqlstrs.Append(" and company_code = :Firmnumber");
                OracleCommand locommand = new OracleCommand(lcsqlstrs.ToString(), loldclasslibrary.gcConn);
                // BindByName matches the :ClientCode and :Firmnumber placeholders by name rather
                // than by order; a null client code or firm number is sent as DBNull.
                locommand.BindByName = true;
                locommand.Parameters.Add(new OracleParameter("ClientCode", (object)tcClientCode ?? DBNull.Value));
                locommand.Parameters.Add(new OracleParameter("Firmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                loldclasslibrary.moDataadapter = new OracleDataAdapter(locommand);
                // The adapter is stored on the shared library object, replacing any adapter left
                // there by an earlier call.
                i = loldclasslibrary.moDataadapter.Fill(dttable);
                // dschk is never returned, but adding dttable to it ties the returned table to
                // that DataSet, so a caller must remove it from there before adding it to another
                // set.
                dschk.Tables.Add(dttable);


                // An empty result is handled like a failure: null is returned and the connection
                // closed, so callers can tell "no rows" from an error only by reading
                // gcErrormessage.
                if (dttable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                        loldclasslibrary.gcConn.Close();
                    loldclasslibrary.gcErrormessage = "No Records Found";
                    return null;
                }
                loldclasslibrary.gcErrormessage = "Total Records Found: " + dttable.Rows.Count;
                return dttable;
            }
            catch (System.Exception rs)
            {
                int lnlinenumber = 0;
                // The reported line number stays 0 unless "line" appears in the stack trace after
                // its first character; in that case the text following it is converted to the
                // number.
                if (System.Text.RegularExpressions.Regex.IsMatch(rs.StackTrace, "line"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(rs.StackTrace, "line").Index > 0)
                    {
                        lnlinenumber = Convert.ToInt32(rs.StackTrace.Substring(rs.StackTrace.IndexOf("line", 0) + 6));
                    }
                }
                loldclasslibrary.gcErrormessage = "ERROR : " + rs.Message + Environment.NewLine + "in function:" + System.Reflection.MethodBase.GetCurrentMethod().Name + " at Line: " + lnlinenumber;
                // The message, method name, firm, user and full SQL text go to the error log;
                // unlike the other failure paths, this one leaves the connection open.
                loldclasslibrary.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, rs.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, lcsqlstrs.ToString());

                return null;
            }
        }
    }
}
