/*
 * Reads and writes family member records for the current user's firm. The constructor resolves the
 * database and a library instance from the user object. Each read builds SQL text from the firm
 * number and an operator filter from the Ldcommon library. That text runs either on the Enterprise
 * Library Database with two cursor parameters, or through dalLDClassLibrary.LD_DataTable. Each
 * write first logs an option-history entry and then calls a stored procedure chosen by the action
 * string, returning a status text instead of throwing.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    public class dalSubGroupMaster : DalDispose
    {
        /// <summary>
        /// Resolved once per instance from the user object; GetSubGroupMaster and SetSubGroupMaster
        /// both build their commands on it.
        /// </summary>
        private Database currDB;
        private modUser CurrUserObj;
        /// <summary>
        /// Holds the last message seen by getSubfamily: either the library's error text or "Main
        /// Account Not Available", set just before that exception is thrown.
        /// </summary>
        private string lsLogFileMessage;
        /// <summary>
        /// Created in the constructor; getSubfamily reads its gcErrormessage and passes it to
        /// DBConnection.Kill, while the query methods build their filters from a separate local
        /// instance.
        /// </summary>
        Ldcommon.ldclasslibrary cLDCommon = null;
        public dalSubGroupMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            currDB = DBHelper.GetDatabase(CurrUserObj);
            cLDCommon = new Ldcommon.ldclasslibrary();
        }

        /// <summary>
        /// Count is set to 0 before any query runs and is not changed afterwards; the total is
        /// available in the CNTRECORD column, which COUNT(CODE) OVER() repeats on every returned
        /// row.
        /// </summary>
        public DataSet GetSubGroupMaster(int? vRecordnumber, Boolean AllRecords, out int Count)
        {
            DataSet dsData = new DataSet();
            DbCommand dbcmd = null;
            string lsQuery = string.Empty;
            Ldcommon.ldclasslibrary cLDCommon = new Ldcommon.ldclasslibrary();
            // The connection is initialised with the local library instance before that same
            // instance supplies gcSpService, gcPLMaster and the operator filters used below.
            string connectionstring = DBConnection.Initconnection(CurrUserObj, cLDCommon, "");
            try
            {
                Count = 0;
                if (AllRecords)
                {
                    lsQuery = "SELECT ROWNUM ,";
                    lsQuery += cLDCommon.gcSpService  +  " CODE ,";
                    lsQuery += cLDCommon.gcSpService + "FIRMNUMBER FIRM ,";
                    lsQuery += "COUNT(CODE) OVER() AS CNTRECORD FROM " + cLDCommon.gcPLMaster + "WHERE FIRMNUMBER =" + CurrUserObj.FirmNumber;
                    lsQuery += cLDCommon.Loginoperatorfilter("USERID", "OPERATORCODE", 1, true);
                    lsQuery += ")";
                    // QueryCreator receives the inner query and an outer SELECT over C, and the
                    // outer part applies the firm number and operator filter a second time.
                    lsQuery = DBHelper.QueryCreator(new string[] { lsQuery, "SELECT *   FROM C WHERE FIRMNUMBER =" + CurrUserObj.FirmNumber + cLDCommon.Loginoperatorfilter("USERID", "OPERATORCODE", 1, true) });
                }
                else
                {
                    lsQuery = "WITH C AS (SELECT ROWNUM ,";
                    lsQuery += cLDCommon.gcSpService + "CODE ,";
                    lsQuery += cLDCommon.gcSpService + "FIRMNUMBER FIRM ,";

                    // Without a record number, every row of the firm passing the filter is
                    // returned; with one, the outer query keeps only the row whose ROWNUM alias
                    // RNUM matches.
                    if (!vRecordnumber.HasValue)
                    {
                        lsQuery = lsQuery + "COUNT(CODE) OVER() AS CNTRECORD FROM " + cLDCommon.gcPLMaster + "WHERE FIRMNUMBER =" + CurrUserObj.FirmNumber + cLDCommon.Loginoperatorfilter("USERID", "OPERATORCODE", 1, true) + "AND ";
                        if (!AllRecords)
                            lsQuery += cLDCommon.gcSpService + " <=ROWNUM";
                        lsQuery = DBHelper.QueryCreator(new string[] { lsQuery, "SELECT *   FROM C WHERE FIRMNUMBER =" + CurrUserObj.FirmNumber + cLDCommon.Loginoperatorfilter("USERID", "OPERATORCODE", 1, true) });
                    }
                    else
                    {
                        lsQuery = lsQuery + "ROWNUM AS RNUM, COUNT(CODE) OVER() AS CNTRECORD FROM " + cLDCommon.gcPLMaster + "WHERE FIRMNUMBER =" + CurrUserObj.FirmNumber;
                        string lsAccesstFilter = cLDCommon.Loginoperatorfilter("USERID", "OPERATORCODE", 1, true);
                        // With a record number, only the row whose RNUM equals that number is
                        // returned. For example, 5 gives "WHERE RNUM = 5".
                        string lsQueryRownum = "SELECT *   FROM C WHERE RNUM = ";
                        int? lsOrderRecordnumber = vRecordnumber;
                        // The closing parenthesis ends the "WITH C AS (" opened above, and it
                        // comes after the access filter so the filter stays inside C.
                        lsQuery = DBHelper.QueryCreator(new string[] { lsQuery + lsAccesstFilter + ")", lsQueryRownum + lsOrderRecordnumber.ToString() });
                    }
                }
                dbcmd = currDB.GetSqlStringCommand(lsQuery);
                DBHelper.AddCursor(ref dbcmd, "CURSOR_PARAMETER");
                DBHelper.AddCursor(ref dbcmd, "CURSOR_RETURN");
                dsData = currDB.ExecuteDataSet(dbcmd);
            }
            finally
            {
                // Disposal sits in finally so the command is released even when ExecuteDataSet
                // throws; the exception still reaches the caller.
                if (dbcmd != null) dbcmd.Dispose(); dbcmd = null;
            }
            return (dsData);
        }
        /// <summary>
        /// Looks up member rows by first name within the firm and throws when none are found or
        /// when the library reports an error, so callers get a table only on the paths that do not
        /// throw.
        /// </summary>
        public DataTable getSubfamily(string tcMainString,int tnAngleSelection)
        {
            string lsQuery = string.Empty;
            DataTable dt = new DataTable();
            Ldcommon.ldclasslibrary cLDCommon = new Ldcommon.ldclasslibrary();
            string connectionstring = DBConnection.Initconnection(CurrUserObj, cLDCommon, "");
            try
            {
                lsQuery = "SELECT '' AS CHOICE,OWNCODE,CFIBSACCT,FIRMNUMBER FROM TAMINDIV WHERE FIRMNUMBER =" + CurrUserObj.FirmNumber + " AND  FIRSTNAME =";
                // Single quotes are doubled so a name such as O'Neil stays inside the SQL literal;
                // a null name becomes an empty string.
                lsQuery = lsQuery + "'" + (tcMainString ?? string.Empty).Replace("'", "''") + "'";
                lsQuery += cLDCommon.Loginoperatorfilter("USERID", "OPERATORCODE", 1, true);
                dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lsQuery, true);                
                lsLogFileMessage = this.cLDCommon.gcErrormessage;
                // If the library message is non-blank, it is thrown only when ErrorHelper.HasError
                // accepts it; otherwise the table, even an empty one, is returned. With a blank
                // message, an empty result raises "Main Account Not Available".
                if ((dt.Rows.Count <= 0) || (!String.IsNullOrWhiteSpace(lsLogFileMessage)))
                {
                    if (!String.IsNullOrWhiteSpace(lsLogFileMessage))
                    {
                        if (ErrorHelper.HasError(lsLogFileMessage))

                            throw new Exception(lsLogFileMessage);
                    }
                    else
                    {
                        lsLogFileMessage = "Main Account Not Available";
                        throw new Exception("Main Account Not Available");
                    }
                }
            }
            finally
            {
                // Runs whether the lookup succeeds or throws, always on the constructor's library
                // instance rather than the local one.
                DBConnection.Kill(this.cLDCommon);
            }
            return (dt);
        }

        /// <summary>
        /// "Edit" and "Add" share SP_INSERTTAMINDIV and differ only in the log text and
        /// pi_USERACTION, while "Delete" calls SP_DELETETAMINDIV. Any other action does nothing and
        /// returns null. Errors are caught and their message returned in place of the success text,
        /// so callers must inspect the string.
        /// </summary>
        public string SetSubGroupMaster(FullFamilyMaster vFamilyParam, string UserAction)
        {
            string lsRetStatus = null;
            DbCommand cmDBCommand = null;

            try
            {
                if (UserAction == "Edit" || UserAction == "Add")
                {
                    string LogCode = "OWNCODE :" + vFamilyParam.COOWNCODE + ", CFIBSACCT :" + vFamilyParam.CFIBSACCT + ((UserAction == "Edit") ? ", FAMILY MASTER MODIFICATION" : ", FAMILY MASTER ADDITION");
                    string strLogName = "FAMILYMASTER";
                    int iMenuId = 875;
                    // The history entry is written before the procedure runs, so it exists even if
                    // the procedure then fails.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(strLogName, LogCode, iMenuId, "", "", "", 0, true, 1);

                    cmDBCommand = currDB.GetStoredProcCommand("SP_INSERTTAMINDIV");
                    currDB.AddInParameter(cmDBCommand, "pi_Firmnumber", DbType.String, vFamilyParam.CFIRMNUMBER);
                    currDB.AddInParameter(cmDBCommand, "pi_Financialyear", DbType.String, vFamilyParam.CFINANCIALYEAR);
                    currDB.AddInParameter(cmDBCommand, "pi_OWNCODE", DbType.String, vFamilyParam.COOWNCODE);
                    currDB.AddInParameter(cmDBCommand, "pi_CFIBSACCT", DbType.String, vFamilyParam.CFIBSACCT);
                    currDB.AddInParameter(cmDBCommand, "pi_CBRCODE", DbType.String, vFamilyParam.CBRCODE);
                    currDB.AddInParameter(cmDBCommand, "pi_CADDRESS1", DbType.String, vFamilyParam.CADDRESS1);
                    currDB.AddInParameter(cmDBCommand, "pi_CADDRESS2", DbType.String, vFamilyParam.CADDRESS2);
                    currDB.AddInParameter(cmDBCommand, "pi_CADDRESS3", DbType.String, vFamilyParam.CADDRESS3);
                    currDB.AddInParameter(cmDBCommand, "pi_CCITY", DbType.String, vFamilyParam.CCITY);
                    currDB.AddInParameter(cmDBCommand, "pi_CPINCODE", DbType.String, vFamilyParam.CPINCODE);
                    currDB.AddInParameter(cmDBCommand, "pi_CSTATE", DbType.String, vFamilyParam.CSTATE);
                    currDB.AddInParameter(cmDBCommand, "pi_CCOUNTRY", DbType.String, vFamilyParam.CCOUNTRY);
                    currDB.AddInParameter(cmDBCommand, "pi_CINTAC", DbType.String, vFamilyParam.CINTAC);
                    // Only the first letter of the action is sent, so "Edit" gives "E" and "Add"
                    // gives "A".
                    currDB.AddInParameter(cmDBCommand, "pi_USERACTION", DbType.String, UserAction.Substring(0, 1));

                    int Total = currDB.ExecuteNonQuery(cmDBCommand);
                    // The success text is set whatever count Total holds, for example "Record Add
                    // Successfully".
                    lsRetStatus = "Record " + UserAction + " Successfully";
                }
                else if (UserAction == "Delete")
                {
                    string LogCode = "OWNCODE :" + vFamilyParam.COOWNCODE + ", CFIBSACCT :" + vFamilyParam.CFIBSACCT + ", FAMILY MASTER DELETION";
                    string strLogName = "FAMILYMASTER";
                    int iMenuId = 875;
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(strLogName, LogCode, iMenuId, "", "", "", 0, true, 1);
                    // Deletion passes only firm, financial year and owner code; the address fields
                    // in vFamilyParam play no part.
                    cmDBCommand = currDB.GetStoredProcCommand("SP_DELETETAMINDIV");
                    currDB.AddInParameter(cmDBCommand, "pi_Firmnumber", DbType.String, vFamilyParam.CFIRMNUMBER);
                    currDB.AddInParameter(cmDBCommand, "pi_Financialyear", DbType.String, vFamilyParam.CFINANCIALYEAR);
                    currDB.AddInParameter(cmDBCommand, "pi_OWNCODE", DbType.String, vFamilyParam.COOWNCODE);
                    int Total = currDB.ExecuteNonQuery(cmDBCommand);
                    lsRetStatus = "Record " + UserAction + " Successfully";
                }
            }
            catch (Exception e)
            {
                lsRetStatus = e.Message;
            }
            finally
            {
                // The command is disposed on every path, including after an error has been caught
                // and turned into the return message.
                if (cmDBCommand != null) cmDBCommand.Dispose(); cmDBCommand = null;
            }
            return (lsRetStatus);
        }
    }
}
