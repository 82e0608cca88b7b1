/*
 * Reads the active contract institution rows for one internal code within the caller's firm,
 * joining the institution, institution setup and institution description tables, and adds branch
 * name, address lines, pincode, phones and city from the branch table. getContractInstitution
 * reports its outcome through gcErrormessage on the shared library object: "001-" plus the row
 * count on success, 002 for no rows, 003 for a closed connection or a 32-bit process, and 004 for
 * an exception. In every case except success it returns null. ToDbValue turns null or empty inputs
 * into database nulls before they are bound.
 */
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Ldcommon;
using Microsoft.VisualBasic;
using System.Text.RegularExpressions;

namespace DAL
{
    public partial class clsClientInformation : DalDispose
    {
        /// <summary>
        /// Get Contract Institution
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <param name="tcbranchcode">Branch Code</param>
        /// <param name="cInternalCode">Internal Code</param>
        /// <param name="loldclasslibrary">Project Library</param>
        /// <returns>Return Data Table </returns>
        public DataTable getContractInstitution(string tcClientCode, string tcbranchcode, string cInternalCode, ldclasslibrary loldclasslibrary)
        {
            //Check Connection State
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                // The connection must already be open; this path returns without closing or
                // reopening it.
                loldclasslibrary.gcErrormessage = "003-Error !! Connection Not Found !!<Flow-Desk>";
                return null;
            }
            else if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                // On a 64-bit operating system a 32-bit process is rejected, and the open
                // connection is closed before returning.
                loldclasslibrary.gcErrormessage = "003-Error !! Only 64 Bit Process Allowed<Flow-Desk>"; //Error Message
                if (loldclasslibrary.gcConn.State == ConnectionState.Open) loldclasslibrary.gcConn.Close();//Close Connection
                return null;
            }
            string cStatementName = string.Empty;
            StringBuilder lcSqlstr = new StringBuilder();
            DataSet dsData = new DataSet();
            DataTable dt = new DataTable();
            try
            {
                //Select Data
                lcSqlstr.Append("SELECT b.institution_setup_id AS code,");
                lcSqlstr.Append("c.description as description,");
                // Each branch column uses its own correlated subquery limited by rownum < 2, so
                // each column takes at most one branch value and duplicate branch rows cannot
                // multiply the result rows.
                lcSqlstr.Append("( SELECT g.description FROM form_branch g  WHERE a.branch_code = g.branch_code  AND rownum < 2) AS branch_name,");
                lcSqlstr.Append("(SELECT g.regd_office_address_1 FROM form_branch g  WHERE a.branch_code = g.branch_code  AND rownum < 2) AS branch_address,");
                lcSqlstr.Append("( SELECT g.regd_office_address_2 FROM form_branch g  WHERE a.branch_code = g.branch_code  AND rownum < 2) AS branch_email,");
                lcSqlstr.Append("(SELECT g.regd_office_pincode FROM form_branch g  WHERE a.branch_code = g.branch_code  AND rownum < 2) AS branch_pincode,");
                lcSqlstr.Append("(SELECT g.phone_off_1 FROM form_branch g  WHERE a.branch_code = g.branch_code  AND rownum < 2) AS branch_phone1,");
                lcSqlstr.Append("( SELECT g.phone_off_2 FROM form_branch g  WHERE a.branch_code = g.branch_code  AND rownum < 2) AS branch_phone2,");
                lcSqlstr.Append("(SELECT g.regd_office_city FROM form_branch g  WHERE a.branch_code = g.branch_code  AND rownum < 2) AS regd_office_city ");
                lcSqlstr.Append("FROM TRX_Institution A, form_institution_setup B, Tab_Institution C ");
                lcSqlstr.Append("WHERE a.ref_institution_setup_id = b.institution_setup_id ");
                lcSqlstr.Append("AND a.branch_code = b.branch_code ");
                lcSqlstr.Append("AND a.default_code = C.default_code ");
                lcSqlstr.Append("AND A.internal_code =:internal_code ");
                lcSqlstr.Append("AND a.firm_number=:firm_number ");
                lcSqlstr.Append("AND  a.active = 1 ");
                OracleDataAdapter loDataadapter = new OracleDataAdapter(lcSqlstr.ToString(), loldclasslibrary.gcConn);
                // ODP.NET binds by position by default, so this makes :internal_code and
                // :firm_number match the parameters by name.
                loDataadapter.SelectCommand.BindByName = true;
                // An empty internal code is bound as a database null, and "= NULL" never matches
                // in SQL, so such a call ends in the 002 no-records path.
                loDataadapter.SelectCommand.Parameters.Add(new OracleParameter("internal_code", ToDbValue(cInternalCode)));
                loDataadapter.SelectCommand.Parameters.Add(new OracleParameter("firm_number", ToDbValue(loldclasslibrary.gcFirmnumber)));
                // The adapter is kept on the shared library object, so it stays reachable after
                // this method returns.
                loldclasslibrary.moDataadapter = loDataadapter;
                int lnRowCount = loldclasslibrary.moDataadapter.Fill(dt);
                dsData.Tables.Add(dt);
                // An empty result closes the connection, so a caller needs to reopen it before the
                // next query.
                if (dt.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open) loldclasslibrary.gcConn.Close();
                    loldclasslibrary.gcErrormessage = "002-Error !! No Records Found !!<Flow-Desk>";
                    return null;
                }
                // For example, three matching rows give the message "001-3".
                loldclasslibrary.gcErrormessage = "001-" + dt.Rows.Count.ToString();
                return dt;
            }
            catch (Exception exc)
            {
                int lnErrline = 0;
                if (Regex.IsMatch(exc.StackTrace, @":line (\d+)$"))
                {
                    if (Regex.Match(exc.StackTrace, @":line (\d+)$").Index > 0)
                    {
                        lnErrline = Convert.ToInt32(exc.StackTrace.Substring(exc.StackTrace.IndexOf(@":line", 0) + 6));
                    }
                }
                loldclasslibrary.gcErrormessage = "004-Error !! " + exc.Message + "" + Environment.NewLine + "Method :" + MethodBase.GetCurrentMethod().Name + " Line :" + lnErrline.ToString(); //Error Message
                // The SQL text is passed to the error log along with the firm and user, so the
                // failing query can be seen there.
                loldclasslibrary.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, exc.StackTrace, loldclasslibrary.gcErrormessage, loldclasslibrary.gcFirmnumber, loldclasslibrary.gcUserid, lcSqlstr.ToString()); // Updating Error Log
                return null;
            }
        }


        /// <summary>
        /// Convert a value to a bind value, empty text is bound as null
        /// </summary>
        private static object ToDbValue(object tvValue)
        {
            // Convert.ToString turns a null object into an empty string. So null and "" both
            // become DBNull, while any other value, such as the number 5, is bound as its text,
            // "5".
            string lcValue = Convert.ToString(tvValue);
            return string.IsNullOrEmpty(lcValue) ? (object)DBNull.Value : lcValue;
        }

    }
}
