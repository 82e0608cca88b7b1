/*
 * Reads client master records, a multi-firm flag and work-master rows from an Oracle database into
 * DataTables for callers that hold a shared Ldcommon.ldclasslibrary instance. Every public method
 * takes the same path: it requires gcConn to be open already, refuses a 32-bit process on a 64-bit
 * OS, builds the SQL text, and fills a new DataTable through an OracleDataAdapter that it also
 * stores in moDataadapter. Status goes back through gcErrormessage. Errors raised while querying
 * are caught and turned into a null result, so callers must read gcErrormessage to learn why
 * nothing came back. Several null paths close the shared connection, so later calls on the same
 * instance fail until the caller reopens it.
 */
namespace DAL
{
    using System;
    using System.Data;
    using System.Data.OleDb;
    using System.Text.RegularExpressions;
    using Oracle.ManagedDataAccess.Client;

    /// <summary>
    /// Holds no fields. Everything a call needs or leaves behind lives on the ldclasslibrary
    /// argument, so two calls against the same library object overwrite each other's moDataadapter
    /// and gcErrormessage.
    /// </summary>
    public class MasterCreation
    {
        /// <summary>
        /// Nothing to initialise, since the class keeps no state of its own.
        /// </summary>
        public MasterCreation()
        {
        }

        /// <summary>
        /// To get the Client details
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <param name="loldclasslibrary">Instance of AldeRia class library</param>
        /// <returns>Table containing client details</returns>
        public DataTable getMasterData(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            // The caller must open the connection beforehand, because this method never opens it.
            // When it is not open, the method returns null at once and leaves the connection state
            // untouched.
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection Error";
                return null;
            }

            // This check runs after the connection test, so it only sees an open connection. A
            // 32-bit process on a 64-bit OS gets a message, and the connection is closed before
            // null is returned, so the caller must reopen it before any further call.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "Select x64 as target platform in Build tab";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }

                return null;
            }

            string oldcomand = string.Empty;
            // Each call gets a fresh table, so rows never build up across calls. The table is only
            // handed back when it has rows.
            DataTable datatable = new DataTable();

            try
            {
                // Country, staff and branch are joined with Oracle's (+) outer-join marker on the
                // lookup side. A client row whose country, staff or branch code has no match in
                // that table still comes back, with a null in the matching description column.
                oldcomand = " SELECT MGT_COMN_CODE,MGT.MGT_MGTY_CODE,DECODE(MGT.MGT_MGTY_CODE,'CLST','IC +Legal Entity','CLSG','IC -Legal Entity','CLGS','IC -Constitution','CLGT','IC +Constitution','Others') TYPEDESCIPTION ";
                oldcomand = oldcomand + " ,MGT_COMN_HEAD_SORT_CODE,MGT_COMN_HEADOFFICE_NAME,MGT.MGT_IDST_CODE,MGT.MGT_CLNT_CODE,COUNTRY.MGT_COMN_DESC COUNTRY ";
                oldcomand = oldcomand + " ,AREA.MGT_COMN_DESC AREA,MSM.MGT_COMN_DESC STAFFNAME ";
                oldcomand = oldcomand + " ,BRANCH.BRANCH_NAME BRANCHNAME , MGT.MGT_CLNT_CRES_COUNTRY, MGT.MGT_CLNT_CRES_AREA";
                oldcomand = oldcomand + " FROM MAS_COMMON MGT, MAS_COMMON AREA, MAS_COMMON COUNTRY , MAS_STAFF MSM , MAS_BRANCH BRANCH ";
                oldcomand = oldcomand + " WHERE MGT.MGT_MGTY_CODE = 'COMP' AND AREA.MGT_MGTY_CODE='STAT' AND MGT.MGT_CLNT_CRES_COUNTRY = COUNTRY.MGT_COMN_CODE (+)  AND MGT.MGT_CLNT_CRES_AREA = AREA.MGT_COMN_CODE (+) ";
                oldcomand = oldcomand + " AND MGT.MGT_CLNT_ICODE = MSM.MGT_STAF_CODE (+) ";
                oldcomand = oldcomand + "AND MGT.MGT_BRCH_CODE=BRANCH.BRANCH_CODE(+) ";
                // Filters on both the client code and the firm number in gcFirmnumber, so the same
                // client code under a different firm is not returned.
                oldcomand = oldcomand + "AND MGT.MGT_COMN_CODE = :tcClientCode ";
                oldcomand = oldcomand + "AND MGT.MGT_FIRM_NUMBER = :tcFirmnumber ";
                OracleDataAdapter loDataadapter = new OracleDataAdapter(oldcomand, loldclasslibrary.gcConn);
                // BindByName makes the provider match :tcClientCode and :tcFirmnumber by name.
                // Without it, parameters bind by position in the order they are added.
                loDataadapter.SelectCommand.BindByName = true;
                // A null client code or firm number is sent as DBNull. In SQL, an equality test
                // against NULL matches no row, so this ends in the NODATA path rather than an
                // exception.
                loDataadapter.SelectCommand.Parameters.Add(new OracleParameter("tcClientCode", (object)tcClientCode ?? DBNull.Value));
                loDataadapter.SelectCommand.Parameters.Add(new OracleParameter("tcFirmnumber", (object)loldclasslibrary.gcFirmnumber ?? DBNull.Value));
                // The adapter is kept on the shared library object, replacing whatever adapter an
                // earlier call left there, so the caller can reach the command that produced this
                // table.
                loldclasslibrary.moDataadapter = loDataadapter;
                // Fill runs on the already open gcConn and leaves it in the state it found it,
                // which is still open.
                loldclasslibrary.moDataadapter.Fill(datatable);
                // An empty result closes the shared connection and sets gcErrormessage to NODATA.
                // A caller that then calls another method on the same library instance gets
                // 'Connection Error' unless it reopens gcConn first.
                if (datatable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }

                    loldclasslibrary.gcErrormessage = "NODATA";
                    return null;
                }

                // Success is reported as SUCCESS followed by the row count; a two-row result, for
                // example, gives SUCCESS2. Callers should test the prefix rather than compare the
                // whole string.
                loldclasslibrary.gcErrormessage = "SUCCESS" + datatable.Rows.Count.ToString();
                return datatable;
            }
            catch (Exception ex)
            {
                // Any exception ends in null. gcErrormessage is set to the exception message,
                // and the connection is left as it was.
                loldclasslibrary.gcErrormessage = ex.Message;
                int lnFilelineno = 0;
                if (Regex.IsMatch(ex.StackTrace, @":FÝ|:Àýª¥|:Àýª¸|:Àýª»|:Àýª¼|:Àýª·|:Àýª½|:Àýª¾|:Àýª¹|:Àýª«|:Àýª«|:Àýª¬|:Àýª®|:Àýª­|:Àýªµ|:Àýª·|:Àýª»|:Àýª¿|:Àýª¾|:Àýª²|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý©«DÀ°|:Àý«D"))
                {
                    if (Regex.Match(ex.StackTrace, @":FÝ|:Àýª¥|:Àýª¸|:Àýª»|:Àýª¼|:Àýª·|:Àýª½|:Àýª¾|:Àýª¹|:Àýª«|:Àýª«|:Àýª¬|:Àýª®|:Àýª­|:Àýªµ|:Àýª·|:Àýª»|:Àýª¿|:Àýª¾|:Àýª²|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý©«DÀ°|:Àý«D").Index > 0)
                    {
                        lnFilelineno = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(@"£", 0) + 6));
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// To get the Client details
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <param name="loldclasslibrary">Instance of AldeRia class library</param>
        /// <returns>Table containing client details</returns>
        public DataTable getGridMasterData(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection Error";
                return null;
            }

            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "Select x64 as target platform in Build tab";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }

                return null;
            }

            string oldcomand = string.Empty;
            DataTable datatable = new DataTable();
            try
            {
                // Reads the client from FKS_CLNT_MASTER rather than MAS_COMMON. Unlike
                // getMasterData, it does not filter on gcFirmnumber, so a match in any firm
                // qualifies.
                oldcomand = " SELECT FORK_CLNT_CODE AS CLIENTCODE ,FORK_CLNT_PASSWORD,FORK_CLNT_TYPE, FORK_CLNT_TPRO_GROUP,DECODE(MGT.MGT_MGTY_CODE,'CLST','IC -Legal Entity','CLSG','IC +Legal Entity','CLGS','IC -Constitution','CLGT','IC +Constitution','OTHERS') TYPEDESCIPTION ";
                oldcomand = oldcomand + " ,MGT_COMN_HEAD_SORT_CODE,MGT_COMN_HEADOFFICE_NAME,FORK_REMARKS,MGT.MGT_IDST_CODE,MGT.MGT_CLNT_CODE,COUNTRY.MGT_COMN_DESC COUNTRY ";
                oldcomand = oldcomand + " ,AREA.MGT_COMN_DESC AREA,MSM.MGT_COMN_DESC STAFFNAME ,MGT_CLNT_CRES_COUNTRY, TAX_NO,IDENTIFICATION_ID, ";
                // ALLOWC is derived from FORK_CLNT_DISABLE_TO_CLOSE: 1 gives WARNING, 2 gives HARD
                // STOP, and every other value, null included, falls to ELSE and gives ALLOW.
                oldcomand = oldcomand + "( CASE WHEN FORK_CLNT_DISABLE_TO_CLOSE = 1 THEN 'WARNING' WHEN FORK_CLNT_DISABLE_TO_CLOSE = 2 THEN 'HARD STOP' ELSE 'ALLOW' END ) AS ALLOWC,";
                oldcomand = oldcomand + " FORK_CLNT_ALLOW_TO_CLOSE,FORK_CLNT_ICODE,FORK_CLNT_ZCODE,BRANCH.BRANCH_NAME BRANCHNAME,MGT.MGT_CLNT_CRES_AREA ";
                oldcomand = oldcomand + " FROM FKS_CLNT_MASTER MGT, MAS_COMMON AREA, MAS_COMMON COUNTRY ,";
                oldcomand = oldcomand + " MAS_STAFF MSM , MAS_BRANCH BRANCH WHERE MGT.MGT_MGTY_CODE = 'COMP'";
                oldcomand = oldcomand + " AND AREA.MGT_MGTY_CODE = 'STAT' AND MGT.MGT_CLNT_CRES_COUNTRY = COUNTRY.MGT_COMN_CODE (+)";
                oldcomand = oldcomand + " AND MGT.MGT_CLNT_CRES_AREA = AREA.MGT_COMN_CODE (+)";
                oldcomand = oldcomand + " AND MGT.FORK_CLNT_ICODE = MSM.MGT_STAF_CODE (+) ";
                oldcomand = oldcomand + "AND MGT.MGT_BRCH_CODE=BRANCH.BRANCH_CODE(+) ";
                oldcomand = oldcomand + "AND MGT.FORK_CLNT_CODE = :tcClientCode ";
                // ROWNUM < 2 keeps at most one row even when several rows match the client code,
                // so success here is always reported as SUCCESS1. With no ORDER BY, which matching
                // row is kept is not fixed.
                oldcomand = oldcomand + "AND ROWNUM < 2 ";
                OracleDataAdapter loDataadapter = new OracleDataAdapter(oldcomand, loldclasslibrary.gcConn);
                loDataadapter.SelectCommand.BindByName = true;
                // Only the client code is bound here; a null code is sent as DBNull and matches no
                // row.
                loDataadapter.SelectCommand.Parameters.Add(new OracleParameter("tcClientCode", (object)tcClientCode ?? DBNull.Value));
                loldclasslibrary.moDataadapter = loDataadapter;
                loldclasslibrary.moDataadapter.Fill(datatable);
                // An empty result closes the connection but, unlike getMasterData, leaves
                // gcErrormessage as it was, so it may still hold the text from an earlier call.
                // Only the null return shows that nothing was found.
                if (datatable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }

                    return null;
                }

                loldclasslibrary.gcErrormessage = "SUCCESS" + datatable.Rows.Count.ToString();
                return datatable;
            }
            catch (Exception ex)
            {
                // Any exception returns null with the exception text in gcErrormessage. The
                // connection is not closed on this path.
                loldclasslibrary.gcErrormessage = ex.Message;
                int lnFilelineno = 0;
                if (Regex.IsMatch(ex.StackTrace, @":FÝ|:Àýª¥|:Àýª¸|:Àýª»|:Àýª¼|:Àýª·|:Àýª½|:Àýª¾|:Àýª¹|:Àýª«|:Àýª«|:Àýª¬|:Àýª®|:Àýª­|:Àýªµ|:Àýª·|:Àýª»|:Àýª¿|:Àýª¾|:Àýª²|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý©«DÀ°|:Àý«D"))
                {
                    if (Regex.Match(ex.StackTrace, @":FÝ|:Àýª¥|:Àýª¸|:Àýª»|:Àýª¼|:Àýª·|:Àýª½|:Àýª¾|:Àýª¹|:Àýª«|:Àýª«|:Àýª¬|:Àýª®|:Àýª­|:Àýªµ|:Àýª·|:Àýª»|:Àýª¿|:Àýª¾|:Àýª²|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý©«DÀ°|:Àý«D").Index > 0)
                    {
                        lnFilelineno = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(@"£", 0) + 6));
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// To get whether the client exists in more than one firm
        /// </summary>
        /// <param name="tcClientCode">Client Code</param>
        /// <param name="loldclasslibrary">Instance of AldeRia class library</param>
        /// <returns>Table containing the multi-firm flag</returns>
        public DataTable getMultiFirmData(string tcClientCode, Ldcommon.ldclasslibrary loldclasslibrary)
        {
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection Error";
                return null;
            }

            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "Select x64 as target platform in Build tab";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }

                return null;
            }

            string oldcomand = string.Empty;
            DataTable datatable = new DataTable();

            try
            {
                // COUNT without GROUP BY always yields exactly one row. A successful query
                // therefore returns a single MULTIFIRM value: 'TRUE' when at least one qualifying
                // row exists in FKS_CLNT_MASTER_SAVE, and 'FALSE' otherwise, including for a null
                // client code.
                oldcomand = "SELECT CASE WHEN COUNT(CLNT_CODE) > 0 THEN 'TRUE' ELSE 'FALSE' END MULTIFIRM FROM  FKS_CLNT_MASTER_SAVE WHERE CLNT_CODE=:tcClientCode";
                // NVL falls back to PARENT_FIRM_CODE only when CLNT_FIRM_NO is null. Rows whose
                // resulting value is 9999 are not counted, and neither are rows where both columns
                // are null, because NULL <> 9999 is not true. For example, CLNT_FIRM_NO null with
                // PARENT_FIRM_CODE 9999 is excluded, while CLNT_FIRM_NO 5 is counted whatever the
                // parent code.
                oldcomand = oldcomand + " AND NVL(CLNT_FIRM_NO,PARENT_FIRM_CODE) <> 9999";
                OracleDataAdapter loDataadapter = new OracleDataAdapter(oldcomand, loldclasslibrary.gcConn);
                loDataadapter.SelectCommand.BindByName = true;
                // BindByName is set above, so :tcClientCode is matched by name; a null code
                // becomes DBNull.
                loDataadapter.SelectCommand.Parameters.Add(new OracleParameter("tcClientCode", (object)tcClientCode ?? DBNull.Value));
                loldclasslibrary.moDataadapter = loDataadapter;
                int q = loldclasslibrary.moDataadapter.Fill(datatable);
                if (datatable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }

                    loldclasslibrary.gcErrormessage = "NODATA";
                    return null;
                }

                // Because the aggregate always gives one row, this reads SUCCESS1 whenever the
                // query runs.
                loldclasslibrary.gcErrormessage = "SUCCESS" + datatable.Rows.Count.ToString();
                return datatable;
            }
            catch (Exception ex)
            {
                // Any exception returns null with the exception text in gcErrormessage, and the
                // connection stays open.
                loldclasslibrary.gcErrormessage = ex.Message;
                int lnFilelineno = 0;
                if (Regex.IsMatch(ex.StackTrace, @":FÝ|:Àýª¥|:Àýª¸|:Àýª»|:Àýª¼|:Àýª·|:Àýª½|:Àýª¾|:Àýª¹|:Àýª«|:Àýª«|:Àýª¬|:Àýª®|:Àýª­|:Àýªµ|:Àýª·|:Àýª»|:Àýª¿|:Àýª¾|:Àýª²|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý©«DÀ°|:Àý«D"))
                {
                    if (Regex.Match(ex.StackTrace, @":FÝ|:Àýª¥|:Àýª¸|:Àýª»|:Àýª¼|:Àýª·|:Àýª½|:Àýª¾|:Àýª¹|:Àýª«|:Àýª«|:Àýª¬|:Àýª®|:Àýª­|:Àýªµ|:Àýª·|:Àýª»|:Àýª¿|:Àýª¾|:Àýª²|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý©«DÀ°|:Àý«D").Index > 0)
                    {
                        lnFilelineno = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(@"£", 0) + 6));
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Takes no client code. It follows the same guard, fill and status pattern as the client
        /// lookups: null with a message for a closed connection or a 32-bit process, SUCCESS plus
        /// the row count on rows, and null with the exception text on failure.
        /// </summary>
        public DataTable getDummyGrid(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection Error";
                return null;
            }

            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "Select x64 as target platform in Build tab";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }

                return null;
            }

            string oldcomand = string.Empty;
            string TapCode = string.Empty;
            string ClientCode = string.Empty;
            string TAGETTYPE = string.Empty;
            DataTable datatable = new DataTable();
            try
            {
                // The query text is fixed and has no bind parameters; it reads work-master rows
                // filtered on WRKM_WKCL_ID = 1.
                oldcomand = "SELECT WRKM_WTYP_CODE,WRKM_JOB_CODE,WRKM_SHCH_CODE,WRKM_FREQUENCY,WRKM_JC_AREA_NAME,WRKM_TRACK_WIP2";
                oldcomand = oldcomand + " ,WRKM_DEADLINE_DAY, WRKM_DEADLINE_DURN,WRKM_DEADLINE_UNIT ,WRKM_FROM_DATE,WRKM_UPTO_DATE,WRKM_BUDGET_HRS,WRKM_BUDGET_RATE,WRKM_BUDGET_FEE";
                oldcomand = oldcomand + " ,WRKM_BCAT_CODE,WRKM_DISALLOW_FD_CHANGE,WRKM_PDAY_ADD_TYPE ,WRKM_PDAY_REITERATE";
                oldcomand = oldcomand + " ,VIEW_LOCK,EDIT_LOCK ,BILL_LOCK ,DEL_LOCK,SETUP_LOCK";
                oldcomand = oldcomand + " ,WRKM_WTYPPRI,WRKM_UDF1,WRKM_UDF2,WRKM_UDF3,WRKM_UDF4,WRKM_UDF5,WRKM_UDF6,WRKM_DEADLINE_DATE";
                oldcomand = oldcomand + " ,DEADLINE_ESCALATION_DAY,DEADLINE_ESCALATION_TIME,DEADLINE_ESCALUTION_UNIT,WRKM_SCHEDULING FROM FKS_WRKM_MASTER WHERE";
                oldcomand = oldcomand + " WRKM_WKCL_ID = 1 and WRKM_CLNT_CODE = ''";
                // The adapter is assigned straight to moDataadapter, replacing any earlier one,
                // since there are no parameters to set up first.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(oldcomand, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(datatable);
                // An empty result closes the shared connection and returns null without changing
                // gcErrormessage.
                if (datatable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }

                    return null;
                }

                loldclasslibrary.gcErrormessage = "SUCCESS" + datatable.Rows.Count.ToString();
                return datatable;
            }
            catch (Exception ex)
            {
                loldclasslibrary.gcErrormessage = ex.Message;
                int lnFilelineno = 0;
                if (Regex.IsMatch(ex.StackTrace, @":FÝ|:Àýª¥|:Àýª¸|:Àýª»|:Àýª¼|:Àýª·|:Àýª½|:Àýª¾|:Àýª¹|:Àýª«|:Àýª«|:Àýª¬|:Àýª®|:Àýª­|:Àýªµ|:Àýª·|:Àýª»|:Àýª¿|:Àýª¾|:Àýª²|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý©«DÀ°|:Àý«D"))
                {
                    if (Regex.Match(ex.StackTrace, @":FÝ|:Àýª¥|:Àýª¸|:Àýª»|:Àýª¼|:Àýª·|:Àýª½|:Àýª¾|:Àýª¹|:Àýª«|:Àýª«|:Àýª¬|:Àýª®|:Àýª­|:Àýªµ|:Àýª·|:Àýª»|:Àýª¿|:Àýª¾|:Àýª²|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý©«DÀ°|:Àý«D").Index > 0)
                    {
                        lnFilelineno = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(@"£", 0) + 6));
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Shares the guard checks and result contract of the other methods. It returns null with a
        /// message for a closed connection or a 32-bit process, null with the connection closed for
        /// an empty result, SUCCESS plus the row count otherwise, and null with the exception text
        /// on failure.
        /// </summary>
        public DataTable getCountryDetails(Ldcommon.ldclasslibrary loldclasslibrary)
        {
            if (loldclasslibrary.gcConn.State != ConnectionState.Open)
            {
                loldclasslibrary.gcErrormessage = "Connection Error";
                return null;
            }

            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loldclasslibrary.gcErrormessage = "Select x64 as target platform in Build tab";
                if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                {
                    loldclasslibrary.gcConn.Close();
                }

                return null;
            }

            string oldcomand = string.Empty;
            DataTable datatable = new DataTable();

            try
            {
                oldcomand = "";
                // Like getDummyGrid, it assigns the adapter directly to moDataadapter on the
                // shared library object, replacing any earlier adapter.
                loldclasslibrary.moDataadapter = new OracleDataAdapter(oldcomand, loldclasslibrary.gcConn);
                loldclasslibrary.moDataadapter.Fill(datatable);
                // On no rows, the connection is closed and gcErrormessage is left unchanged, so
                // the caller must rely on the null return.
                if (datatable.Rows.Count == 0)
                {
                    if (loldclasslibrary.gcConn.State == ConnectionState.Open)
                    {
                        loldclasslibrary.gcConn.Close();
                    }

                    return null;
                }

                loldclasslibrary.gcErrormessage = "SUCCESS" + datatable.Rows.Count.ToString();
                return datatable;
            }
            catch (Exception ex)
            {
                loldclasslibrary.gcErrormessage = ex.Message;
                int lnFilelineno = 0;
                if (Regex.IsMatch(ex.StackTrace, @":FÝ|:Àýª¥|:Àýª¸|:Àýª»|:Àýª¼|:Àýª·|:Àýª½|:Àýª¾|:Àýª¹|:Àýª«|:Àýª«|:Àýª¬|:Àýª®|:Àýª­|:Àýªµ|:Àýª·|:Àýª»|:Àýª¿|:Àýª¾|:Àýª²|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý©«DÀ°|:Àý«D"))
                {
                    if (Regex.Match(ex.StackTrace, @":FÝ|:Àýª¥|:Àýª¸|:Àýª»|:Àýª¼|:Àýª·|:Àýª½|:Àýª¾|:Àýª¹|:Àýª«|:Àýª«|:Àýª¬|:Àýª®|:Àýª­|:Àýªµ|:Àýª·|:Àýª»|:Àýª¿|:Àýª¾|:Àýª²|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý«|:Àý©«DÀ°|:Àý«D").Index > 0)
                    {
                        lnFilelineno = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf(@"£", 0) + 6));
                    }
                }

                return null;
            }
        }
    }
}
