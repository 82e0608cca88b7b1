/*
 * Keeps each client's turnover brokerage start date for the user's firm in TRN_CLTTRNOVERSTART,
 * and lists, adds, changes, removes and validates those entries. The constructor stores the user,
 * opens the ldcls connection and works out today's date. Read methods build SQL text, run it
 * through dalLDClassLibrary.LD_DataTable and then check ldcls.gcErrormessage. Insert, update and
 * delete call stored procedures on ldcls.gcConn inside a transaction. Each public method kills the
 * ldcls connection in its finally block. Results pass through the shared fields lodtbl,
 * lcSqlStatement and lcReturnVal, so a value left by one call can carry into the next call on the
 * same instance.
 */
using System;
using System.Data;
using Model;
using System.ServiceModel;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using MySql.Data.MySqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public class dalTurnOverBrokStartDt : DalDispose
    {
        Database _Database;
        private modUser _CurrUser;
        private DateTime todaysDate;
        private string strLocalError;
        /// <summary>
        /// ldcls supplies the Oracle connection (gcConn) for the write methods and the error text
        /// (gcErrormessage) for every method. lcReturnVal is a field and is not reset between
        /// calls.
        /// </summary>
        ldclasslibrary ldcls = new ldclasslibrary(); private string lcReturnVal = String.Empty;
        string lcSqlStatement = String.Empty;

        /// <summary>
        /// Overwritten by every query method, which then returns this same table object.
        /// </summary>
        DataTable lodtbl = new DataTable();
        private modUser CurrUserObj { get { return _CurrUser; } set { _CurrUser = value; } }

        public dalTurnOverBrokStartDt(modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
            _Database = DBHelper.GetDatabase(CurrUserObj);
            string result = DBConnection.Initconnection(this.CurrUserObj, ldcls, "");
            // Formatting now with the en-IN short date pattern and parsing it back drops the time
            // of day, so a call at 14:30 gives the same date at 00:00.
            todaysDate = DateTime.ParseExact(DateTime.Now.ToString("d", new System.Globalization.CultureInfo("en-IN")), "d", new System.Globalization.CultureInfo("en-IN"));

        }
        /// <summary>
        /// tcMainString is appended directly after the closing quote of the firm filter. It must
        /// therefore begin with a space and continue the WHERE clause or add ordering; an empty
        /// string lists every entry for the firm.
        /// </summary>
        public DataTable GetTurnBrokClilist(String tcMainString)
        {

            try
            {
                string lcFirmNo = CurrUserObj.FirmNumber;
                // nvl falls back to the client code as the group name when the client has no group
                // definition.
                lcSqlStatement = "Select DISTINCT A.cagcode,B.cname,A.dstartdate,C.clocation,nvl(cgrpname,A.cagcode) as cgrpname ";
                lcSqlStatement += " FROM TRN_CLTTRNOVERSTART A ";
                lcSqlStatement += " LEFT JOIN MST_CLIENT B ON A.cAGCODE=B.cCLTCODE  LEFT JOIN  citylocation C ON b.ncity=C.Nlocat ";
                lcSqlStatement += "  left join mst_client_grpdefn D on A.cagcode=D.cclient   left join mst_grpdefn E on D.ccodeno=E.ccodeno  WHERE A.FIRMNO='";
                lcSqlStatement += lcFirmNo + "'" + "";
                lcSqlStatement += tcMainString;

                lodtbl = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlStatement, true);

                // The error is read from ldcls after the query, not from the dalLDClassLibrary
                // instance that ran it.
                strLocalError = ldcls.gcErrormessage;

                if (ErrorHelper.HasError(strLocalError))
                    throw new FaultException(strLocalError);

            }
            finally
            {
                DBConnection.Kill(ldcls);
            }
            return lodtbl;
        }

        /// <summary>
        /// UserAction "INSERT" or "UPDATE" picks the procedure. Any other value runs no procedure,
        /// commits the empty transaction and returns lcReturnVal unchanged. The transaction is
        /// started on ldcls.gcConn before the try block.
        /// </summary>
        public string InsertData(string tcClientcode, System.DateTime dtStartDate, string UserAction)
        {
            OracleTransaction txn = null;
            OracleCommand objCommandInsert = new OracleCommand();
            txn = ldcls.gcConn.BeginTransaction();
            objCommandInsert.Parameters.Clear();
            objCommandInsert.CommandType = CommandType.StoredProcedure;
            objCommandInsert.Connection = ldcls.gcConn;
            string lcCmdText = string.Empty;
            try
            {
                int rtnvalue;
                // Builds the history text from the start date in dd/MM/yyyy form and the action,
                // and records it before any procedure runs.
                string strMessage = "Start Date :" + dtStartDate.ToString("dd/MM/yyyy") + " User Action:" + UserAction;
                new dalLDClassLibrary(CurrUserObj).OptionHistory("SETTLEMENT", strMessage, 1694, "INSERT", "", "", 0, true, 1);
                if (UserAction == "INSERT")
                {
                    lcCmdText = "SP_INS_TURNOVERBROKSTARTDATE";
                    // The client code goes to P_CBRANCHCD and the start date to P_CAGCODE.
                    // OracleCommand binds by position unless BindByName is set, so the order of
                    // the Add calls must match the procedure's parameter order.
                    OracleParameter oraParFIRMNO = new OracleParameter("P_FIRMNO", OracleDbType.Char, 10), oraParBranchCd = new OracleParameter("P_CBRANCHCD", OracleDbType.Char, 10),
                        oraParAgCode = new OracleParameter("P_CAGCODE", OracleDbType.Date, 15);
                    objCommandInsert.Parameters.Add(oraParFIRMNO).Value = CurrUserObj.FirmNumber;
                    objCommandInsert.Parameters.Add(oraParBranchCd).Value = tcClientcode; ;
                    objCommandInsert.Parameters.Add(oraParAgCode).Value = dtStartDate;
                    objCommandInsert.CommandText = lcCmdText;
                    rtnvalue = objCommandInsert.ExecuteNonQuery();
                    string lcerrmsg = ldcls.gcErrormessage;
                    // On insert the result starts as ldcls's error text; a return of -1 replaces
                    // it with a failure message.
                    lcReturnVal = lcerrmsg;
                    if (rtnvalue == -1)
                    {
                        lcReturnVal = "Unable To Register Data";

                    }
                }
                else
                if (UserAction == "UPDATE")
                {
                    // The update path does not copy gcErrormessage, so on success lcReturnVal
                    // keeps whatever value it held before.
                    lcCmdText = "SP_UPD_TURNOVERBROKSTARTDATE";
                    OracleParameter oraParFIRMNO = new OracleParameter("P_FIRMNO", OracleDbType.Char, 10), oraParBranchCd = new OracleParameter("P_CBRANCHCD", OracleDbType.Char, 10),
                        oraParAgCode = new OracleParameter("P_CAGCODE", OracleDbType.Date, 15);
                    objCommandInsert.Parameters.Add(oraParFIRMNO).Value = CurrUserObj.FirmNumber;
                    objCommandInsert.Parameters.Add(oraParBranchCd).Value = tcClientcode; ;
                    objCommandInsert.Parameters.Add(oraParAgCode).Value = dtStartDate;
                    objCommandInsert.CommandText = lcCmdText;
                    rtnvalue = objCommandInsert.ExecuteNonQuery();
                    if (rtnvalue == -1)
                    {
                        lcReturnVal = "Unable To Register Data";

                    }                
                }
                // Reached only when no exception was raised.
                txn.Commit();
              
            }
            catch (Exception ex)
            {
                // The message is appended first, but the out argument then overwrites lcReturnVal.
                // If HasError reports an error, that text is rethrown; otherwise it is returned.
                lcReturnVal += ex.Message;
                if (ErrorHelper.HasError(ex.Message, out lcReturnVal))
                    throw new Exception(lcReturnVal);

            }
            finally
            {
                DBConnection.Kill(ldcls);
            }
            return lcReturnVal;
        }

        /// <summary>
        /// Follows the same transaction, history and error pattern as InsertData, passing only the
        /// firm number and the client code.
        /// </summary>
        public string DeleteData(string tcClientcode)
        {
            OracleTransaction txn = null;
            OracleCommand objCommandInsert = new OracleCommand();
            txn = ldcls.gcConn.BeginTransaction();
            objCommandInsert.Parameters.Clear();
            objCommandInsert.CommandType = CommandType.StoredProcedure;
            objCommandInsert.Connection = ldcls.gcConn;
            string lcCmdText = string.Empty;
            try
            {
                int rtnvalue;
                string strMessage = "Client Code:" + tcClientcode + "";
                new dalLDClassLibrary(CurrUserObj).OptionHistory("SETTLEMENT", strMessage, 1694, "DELETE", "", "", 0, true, 1);
                lcCmdText = "SP_DEL_TURNOVERBROKSTARTDATE";
                OracleParameter oraParFIRMNO = new OracleParameter("P_FIRMNO", OracleDbType.Char, 10), oraParBranchCd = new OracleParameter("P_CBRANCHCD", OracleDbType.Char, 10);
                objCommandInsert.Parameters.Add(oraParFIRMNO).Value = CurrUserObj.FirmNumber;
                objCommandInsert.Parameters.Add(oraParBranchCd).Value = tcClientcode;              
                objCommandInsert.CommandText = lcCmdText;
                rtnvalue = objCommandInsert.ExecuteNonQuery();
                // A return of -1 sets the failure text; any other count leaves lcReturnVal as it
                // was before.
                if (rtnvalue == -1)
                {
                    lcReturnVal = "Unable To Delete Data";

                }
                txn.Commit();
              
            }
            catch (Exception ex)
            {
                lcReturnVal += ex.Message;
                if (ErrorHelper.HasError(ex.Message, out lcReturnVal))
                    throw new Exception(lcReturnVal);

            }
            finally
            {
                DBConnection.Kill(ldcls);
            }
            return lcReturnVal;
        }
        /// <summary>
        /// Returns the same rows as GetTurnBrokClilist without the group name and with no caller
        /// filter, sorted by client name.
        /// </summary>
        public DataTable GetJournalDetail()
        {

            try
            {
                lcSqlStatement = "Select DISTINCT A.cagcode,B.cname,A.dstartdate,C.clocation ";
                lcSqlStatement += " FROM TRN_CLTTRNOVERSTART A ";
                lcSqlStatement += " LEFT JOIN MST_CLIENT B ON A.cAGCODE=B.cCLTCODE  LEFT JOIN  citylocation C ON b.ncity=C.Nlocat ";
                lcSqlStatement += "  WHERE A.FIRMNO='" + CurrUserObj.FirmNumber + "'";
                lcSqlStatement += " ORDER BY B.cname ";
                lodtbl = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlStatement, true);

                strLocalError = ldcls.gcErrormessage;

                if (ErrorHelper.HasError(strLocalError))
                    throw new FaultException(strLocalError);

            }
            finally
            {
                DBConnection.Kill(ldcls);
            }
            return lodtbl;
        }

        /// <summary>
        /// Returns a marker string when the client already has an entry for the firm; otherwise it
        /// echoes cClientname, which must not be null. Single quotes in the code are doubled, so
        /// AB'C is sent as AB''C.
        /// </summary>
        public string CheckClientCode(string tcClientCode, string cClientname)
        {
            try
            {
          
                lcSqlStatement = "Select 'X' FROM trn_Clttrnoverstart ";
                lcSqlStatement = lcSqlStatement + "  WHERE FIRMNO='" + CurrUserObj.FirmNumber + "'"+ "";
                lcSqlStatement = lcSqlStatement + "  AND CAGCODE='" + (tcClientCode ?? string.Empty).Replace("'", "''") + "'" + "";
                lodtbl = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlStatement, true);

                strLocalError = ldcls.gcErrormessage;

                if (ErrorHelper.HasError(strLocalError))
                    throw new FaultException(strLocalError);
                if(lodtbl!=null && lodtbl.Rows.Count>0)
                {
                    lcReturnVal = "*-- Account Already Added --*";
                }
                else
                {
                    lcReturnVal = cClientname.ToString();
                }

            }
            finally
            {
                DBConnection.Kill(ldcls);
            }
            return lcReturnVal;

        }
        /// <summary>
        /// Looks up the client's name from an existing entry. If none is found the result is
        /// "Invalid Client"; otherwise it hands off to CheckClientCode.
        /// </summary>
        public string CheckClientMaster(string tcClientCode)
        {
            try
            {
                string clcName = string.Empty;
                lcSqlStatement = "Select B.cname,A.CCTCGRPCODE FROM trn_Clttrnoverstart A LEFT JOIN MST_CLIENT B ON A.CAGCODE=B.CCLTCODE ";
                lcSqlStatement=lcSqlStatement +"  WHERE A.FIRMNO='" + CurrUserObj.FirmNumber +"'";
                lcSqlStatement=lcSqlStatement + " AND A.CAGCODE='" + (tcClientCode ?? string.Empty).Replace("'", "''") +"'";
                lodtbl = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcSqlStatement, true);
                if (lodtbl != null && lodtbl.Rows.Count > 0)
                {
                    clcName = lodtbl.Rows[0]["cname"].ToString();
                    // Any row found here matches the same firm and code filter that
                    // CheckClientCode uses, so that call also finds a row and returns the
                    // already-added marker. It also kills the ldcls connection in its own finally
                    // block before control returns here.
                    lcReturnVal = CheckClientCode(tcClientCode, clcName);
                }
                else
                {
                    lcReturnVal = "Invalid Client";
                }

                // The error check runs after the branch, so an error reported by the lookup
                // replaces either result with an exception.
                strLocalError = ldcls.gcErrormessage;

                if (ErrorHelper.HasError(strLocalError))
                    throw new FaultException(strLocalError);

            }
            finally
            {
                DBConnection.Kill(ldcls);
            }
            return lcReturnVal;
        }
    }
}
