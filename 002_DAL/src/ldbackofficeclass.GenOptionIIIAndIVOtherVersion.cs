/*
 * Three query methods read account and holder data from Oracle over the connection held by the
 * shared Ldcommon.ldclasslibrary object, each returning a DataTable or null. Every method takes
 * the same path: check that gcConn is open, refuse a 32-bit process on a 64-bit OS, build a text
 * SQL statement with named bind variables for the client value and gcFirmnumber, fill a table
 * through an adapter stored in moDataadapter, and report the outcome in gcErrormessage.
 * getGenOptionIII and getGenOptionIV sum account balances, while getGenOptionIVGrid lists holder
 * details. The connection must be open before any call, and some failure paths close it.
 */
using System;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using System.Text.RegularExpressions;

namespace DAL
{
    public class ldbackofficeclass
    {
     
        #region "GenOption IV"

        public DataTable getGenOptionIII(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {

            string strSql;
            DataTable dt;
            int linenumber;

            // Only an open connection passes; any other state returns null with this message, and
            // the connection is neither closed nor reopened here, so the caller must open gcConn
            // first.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection Object was NULL";
                return null;
            }

            // A 32-bit process on a 64-bit OS is rejected; unlike the check above, this path
            // closes the caller's open connection before returning null, so the next call fails
            // the open check until the caller reopens it.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage =
                    "Data Access in a 32-bit Application cannot withstand. Please setup the LDBackOffcce.dll file (32 or 64-bit) with the Oracle.ManagedDataAccess.dll version";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            strSql = string.Empty;
            dt = new DataTable();
            try
            {
                // The (+) marks a as the optional side of Oracle's outer-join syntax against h and
                // t; the later conditions on a.dpm_id and a.client_id then keep only rows where an
                // account matched. With SUM and no GROUP BY the result has one row, whose balance
                // is null when no account matches.
                strSql = strSql + "Select sum(account_previous_balance + account_withdrawal_amount + account_deposit_amount) balance FROM fm$dp_accounts a, fmu$_dp_holder h, fm$_dp_client_types t ";
                strSql = strSql + "Where a.client_profile_id(+) = h.int_ref_no ";
                strSql = strSql + "AND a.dp_client_type(+) = t.dp_client_type ";
                strSql = strSql + "AND holder_status_indi is null ";
                strSql = strSql + "and (trans_status_flag is null or trans_status_flag ='E') ";
                strSql = strSql + "and CLOSURE_DATE is null ";
                strSql = strSql + "and a.dpm_id= :firm_number ";
                strSql = strSql + "and a.client_id = :client_code ";

                // BindByName matches :firm_number and :client_code by name, so the order of the
                // Add calls need not follow their order in the SQL text.
                OracleCommand command = new OracleCommand(strSql, loldclasslibrary.gcConn) { CommandType = CommandType.Text, BindByName = true };
                command.Parameters.Add("firm_number", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value);
                // A null client code binds as DBNull, and a comparison with NULL is never true in
                // SQL, so no account row matches.
                command.Parameters.Add("client_code", (object)tcClientCode ?? DBNull.Value);
                // The adapter is kept on the shared object, replacing any earlier one, so it
                // remains reachable after this method returns.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(command);
                loldclasslibrary.moDataadapter.Fill(dt);

                // An empty result closes the connection, while a successful one leaves it open;
                // callers that run several queries in a row must reopen after this branch.
                if (dt.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "No records to process";
                    return null;
                }
                // On success gcErrormessage carries the count, for example one row gives "Total no
                // of records : 1", so success is told from failure by the null return rather than
                // by the message.
                loldclasslibrary.gcErrormessage = "Total no of records : " + dt.Rows.Count;
                return dt;
            }
            catch (Exception ex)
            {
                // The exception is swallowed: null is returned, gcErrormessage carries its message
                // and the connection stays as it was.
                loldclasslibrary.gcErrormessage = ex.Message;
                linenumber = 0;
                // When the pattern matches past the start of the trace, the text from six
                // characters after the first "in d" is parsed into linenumber; Convert.ToInt32
                // throws on text that is not a whole integer, and that throw leaves the method
                // instead of returning null.
                if (Regex.IsMatch(ex.StackTrace, @"(-(\\d)+)"))
                {
                    if (Regex.Match(ex.StackTrace, @"(-(\\d)+)").Index > 0)
                    {
                        linenumber = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("in d",0) + 6));
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Sums balances the same way as getGenOptionIII, but over accounts of the firm whose
        /// client id differs from the given one, adding sign conditions on the balance parts and a
        /// pan_no condition.
        /// </summary>
        public DataTable getGenOptionIV(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {

            string strSql;
            DataTable dt;
            int linenumber;

            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection Object was NULL";
                return null;
            }

            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage =
                    "Data Access in a 32-bit Application cannot withstand. Please setup the LDBackOffcce.dll file (32 or 64-bit) with the Oracle.ManagedDataAccess.dll version";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            strSql = string.Empty;
            dt = new DataTable();
            try
            {
                strSql = "Select sum(account_previous_balance + account_withdrawal_amount + account_deposit_amount) balance FROM fm$dp_accounts a, fmu$_dp_holder h, fm$_dp_client_types t ";
                strSql = strSql + "Where a.client_profile_id(+) = h.int_ref_no ";
                strSql = strSql + "AND a.dp_client_type(+) = t.dp_client_type ";
                strSql = strSql + "AND holder_status_indi is null ";
                strSql = strSql + "and (trans_status_flag is null or trans_status_flag ='E') ";
                strSql = strSql + "and h.dpm_id ";
                // Worked case: previous 100, deposit -150, withdrawal 20 gives 100 + -150 = -50 <
                // 0, 20 + -150 = -130 < 0 and 100 > 0, so the row passes all three sign tests and
                // adds 100 - 150 + 20 = -30 to the sum.
                strSql = strSql + "and (account_deposit_amount + account_previous_balance) < 0 ";
                strSql = strSql + "and (account_withdrawal_amount + account_deposit_amount) < 0 ";
                strSql = strSql + "and account_previous_balance > 0 ";
                strSql = strSql + "and CLOSURE_DATE is null ";
                strSql = strSql + "and sett_r.pan_no = h.pan_no ";
                // The != comparison excludes the given client; a null tcClientCode binds as DBNull
                // and makes this condition unknown for every row, so no row passes.
                strSql = strSql + "and a.client_id != :client_code ";
                strSql = strSql + "and a.dpm_id= :firm_number ";

                OracleCommand command = new OracleCommand(strSql, loldclasslibrary.gcConn) { CommandType = CommandType.Text, BindByName = true };
                command.Parameters.Add("client_code", (object)tcClientCode ?? DBNull.Value);
                command.Parameters.Add("firm_number", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value);
                loldclasslibrary.moDataadapter = new OracleDataAdapter(command);
                // Fill returns the number of rows added; on this freshly created table i equals
                // dt.Rows.Count.
                int i =loldclasslibrary.moDataadapter.Fill(dt);

                if (dt.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "No records to process";
                    return null;
                }
                loldclasslibrary.gcErrormessage = "Total no of records : " + dt.Rows.Count;
                return dt;
            }
            catch (Exception ex)
            {
                loldclasslibrary.gcErrormessage = ex.Message;
                linenumber = 0;
                if (Regex.IsMatch(ex.StackTrace, @"(-(\\d)+)"))
                {
                    if (Regex.Match(ex.StackTrace, @"(-(\\d)+)").Index > 0)
                    {
                        linenumber = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("in d", 0) + 6));
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Lists pan_no, first holder name, email_id, product_id (as product_type) and client_id
        /// for holders joined to accounts of the firm.
        /// </summary>
        public DataTable getGenOptionIVGrid(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {

            string strSql;
            DataTable dt;
            int linenumber;

            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection Object was NULL";
                return null;
            }

            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage =
                    "Data Access in a 32-bit Application cannot withstand. Please setup the LDBackOffcce.dll file (32 or 64-bit) with the Oracle.ManagedDataAccess.dll version";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }
                return null;
            }
            strSql = string.Empty;
            dt = new DataTable();
            try
            {
                strSql = "Select h.pan_no,h.client_first_holder_name,h.email_id,h.product_id product_type,a.client_id ";
                strSql = strSql + "From fm$dp_accounts a,fmu$_dp_holder h ";
                strSql = strSql + "Where a.client_profile_id (+) = h.int_ref_no ";
                // The value passed as tcClientCode is compared with pln_registered_mobile, not
                // with a client id column.
                strSql = strSql + "And pln_registered_mobile = :client_code ";
                strSql = strSql + "And a.dpm_id = :firm_number ";

                OracleCommand command = new OracleCommand(strSql, loldclasslibrary.gcConn) { CommandType = CommandType.Text, BindByName = true };
                command.Parameters.Add("client_code", (object)tcClientCode ?? DBNull.Value);
                command.Parameters.Add("firm_number", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value);
                loldclasslibrary.moDataadapter = new OracleDataAdapter(command);
                  loldclasslibrary.moDataadapter.Fill(dt);

                // Unlike the sums above, this query has no aggregate, so no matching holder gives
                // zero rows, which closes the connection and returns null.
                if (dt.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }
                    loldclasslibrary.gcErrormessage = "No records to process";
                    return null;
                }
                loldclasslibrary.gcErrormessage = "Total no of records : " + dt.Rows.Count;
                return dt;
            }
            catch (Exception ex)
            {
                // Handled as in the other two methods: the message is stored, a line number is
                // attempted from the stack trace, and null is returned.
                loldclasslibrary.gcErrormessage = ex.Message;
                linenumber = 0;
                if (Regex.IsMatch(ex.StackTrace, @"(-(\\d)+)"))
                {
                    if (Regex.Match(ex.StackTrace, @"(-(\\d)+)").Index > 0)
                    {
                        linenumber = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("in d", 0) + 6));
                    }
                }
                return null;
            }
        }
        #endregion 
    }
}
