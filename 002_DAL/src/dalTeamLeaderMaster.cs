/*
 * Reads and writes team leader master records for the current user's firm through the Enterprise
 * Library data layer. The constructor keeps the user object and gets a Database from DBHelper for
 * it; both are then used by every query. GetTeamLeaderMaster builds a paged SQL text, numbering
 * the firm's rows by code, and returns the result as a DataSet. SetTeamLeaderMaster first writes a
 * history entry, then calls an insert/update or delete stored procedure and reports the outcome as
 * a message string.
 */
using System;
using Model;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.ServiceModel;
namespace DAL
{
    public class dalTeamLeaderMaster : DalDispose
    {
        private Database objdat;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private modUser _CurrUserObj;
         string _FormName;
        public dalTeamLeaderMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            // The Database is resolved once from the user and reused by both methods, so the user
            // must be set before this line.
            objdat = DBHelper.GetDatabase(CurrUserObj);
            
        }
        private modUser CurrUserObj
        {
            get { return (_CurrUserObj); }
            set { _CurrUserObj = value; }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null stays null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region Get Entity Master
        public DataSet GetTeamLeaderMaster(Nullable<int> vRecordnumber, Boolean AllRecords, out int Count)
        {
            DataSet ds = new DataSet();
            DbCommand objCmd = null;
            string CommandString = string.Empty;
            try
            {
                // Count is only ever set to 0; the total row count reaches callers in the TOTCOUNT
                // column of each row instead.
                Count = 0;

                if (AllRecords == true)
                {

                    // Only the first four characters of the user's FinancialYear are returned as
                    // CFINANCIALYEAR; a value shorter than four characters makes Substring throw.
                    CommandString = "select COUNT(*) OVER () AS TOTCOUNT,RowNumber,CFIRMNUMBER,'" + SqlText(CurrUserObj.FinancialYear.Substring(0, 4)) + "' AS CFINANCIALYEAR,CCODE,CNAME,CADDRESS1,CADDRESS2,CADDRESS3,CCITY,NPINCODE,CSTATE,CCOUNTRY, DU_CREATE As CRTD_DT ";
                    // ROW_NUMBER orders the firm's rows by ccode, so RowNumber is a 1-based
                    // position in code order that later filters and paging rely on.
                    CommandString += "from (select ROW_NUMBER() OVER (ORDER BY ccode) AS RowNumber, ";
                    CommandString += " * from TEAMLEADERMA";
                    CommandString += " Where CFIRMNUMBER = '" + SqlText(CurrUserObj.FirmNumber) + "'" + ") AS TBL";
                    CommandString = DBHelper.QueryCreator(CommandString, " where CFIRMNUMBER ='" + SqlText(CurrUserObj.FirmNumber) + "'");

                }
                else
                {
                    CommandString = " select COUNT(*) OVER () AS TOTCOUNT,RowNumber,CFIRMNUMBER,'" + SqlText(CurrUserObj.FinancialYear.Substring(0, 4)) + "' AS CFINANCIALYEAR,CCODE,CNAME,CADDRESS1,CADDRESS2,CADDRESS3,CCITY,NPINCODE,CSTATE,CCOUNTRY, DU_CREATE As CRTD_DT" +
                                    " from (select ROW_NUMBER() OVER (ORDER BY ccode) AS RowNumber,* from TEAMLEADERMA";
                    // With no record number, all firm rows whose cchange is among the values found
                    // on rows with a non-empty DD_CHNG are returned.
                    if (vRecordnumber == null)
                    {
                        CommandString += string.Format(" where CFIRMNUMBER = '{0}' and cchange in(Select distinct(cchange) From TEAMLEADERMA where [DD_CHNG] is Not Null and [DD_CHNG] <> '' and CFIRMNUMBER='{0}')", SqlText(CurrUserObj.FirmNumber));
                        // In this branch AllRecords is false, so the cchange = 'A' filter is added
                        // every time.
                        if (AllRecords == false)
                        {
                            CommandString += " AND cchange = 'A'";
                        }
                        CommandString += ") AS TBL";
                        CommandString = DBHelper.QueryCreator(CommandString, " where CFIRMNUMBER ='" + SqlText(CurrUserObj.FirmNumber) + "'");
                    }
                    else
                    {
                        CommandString += string.Format(" where CFIRMNUMBER = '{0}' and cchange in(Select distinct(cchange) From TEAMLEADERMA where [DD_CHNG] is Not Null and [DD_CHNG] <> '' and CFIRMNUMBER='{0}')", SqlText(CurrUserObj.FirmNumber));
                        // The RowNumber filter is applied outside the numbered subquery, so
                        // vRecordnumber 3 returns the third firm row by ccode and TOTCOUNT becomes
                        // 1.
                        CommandString += string.Format(") AS TBL where RowNumber = '{0}' ", vRecordnumber);
                    }
                }
                objCmd = objdat.GetSqlStringCommand(CommandString);
                // Two named cursor parameters are added to the command before it runs.
                DBHelper.AddCursor(ref objCmd, "ws_Cursor");
                DBHelper.AddCursor(ref objCmd, "ws_Cursor1");
                ds = objdat.ExecuteDataSet(objCmd);
            }
            finally
            {
                // The command is disposed even when building or running the query throws;
                // exceptions here are not caught and reach the caller.
                if (objCmd != null)
                    objCmd.Dispose();
            }

            return ds;
        }
        #endregion
        #region Update Entity Master
        public string SetTeamLeaderMaster(FullTeamLederMaster vTeamLeaderMasterParam, string UserAction)
        {
            string Result = null;
            DbCommand objCmd = null;
            try
            {
                string X = " CCODE : " + vTeamLeaderMasterParam.CCODE + ", CNAME :" + vTeamLeaderMasterParam.CNAME + " User Action :" + UserAction;
                // The history entry is written before the procedure runs, so it is recorded even
                // when the action later fails.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("Team Leader Master", X, 1540, "", "", "", 0, true, 1);
                
                // Any action other than Add, Edit or Delete leaves objCmd null when it reaches
                // ExecuteNonQuery.
                if (UserAction == "Add" || UserAction == "Edit")
                {
                    objCmd = objdat.GetStoredProcCommand("Prc_TeamLeaderMaster");
                    objdat.AddInParameter(objCmd, "@CFIRMNUMBER", DbType.String, vTeamLeaderMasterParam.CFIRMNUMBER);
                    objdat.AddInParameter(objCmd, "@CFINANCIALYEAR", DbType.String, vTeamLeaderMasterParam.CFINANCIALYEAR);
                    objdat.AddInParameter(objCmd, "@CCODE", DbType.String, vTeamLeaderMasterParam.CCODE);
                    objdat.AddInParameter(objCmd, "@CNAME", DbType.String, vTeamLeaderMasterParam.CNAME);
                    objdat.AddInParameter(objCmd, "@CADDRESS1", DbType.String, vTeamLeaderMasterParam.CADDRESS1);
                    objdat.AddInParameter(objCmd, "@CADDRESS2", DbType.String, vTeamLeaderMasterParam.CADDRESS2);
                    objdat.AddInParameter(objCmd, "@CADDRESS3", DbType.String, vTeamLeaderMasterParam.CADDRESS3);
                    objdat.AddInParameter(objCmd, "@CCITY", DbType.String, vTeamLeaderMasterParam.CCITY);
                    objdat.AddInParameter(objCmd, "@NPINCODE", DbType.String, vTeamLeaderMasterParam.NPINCODE);
                    objdat.AddInParameter(objCmd, "@CSTATE", DbType.String, vTeamLeaderMasterParam.CSTATE);
                    objdat.AddInParameter(objCmd, "@CCOUNTRY", DbType.String, vTeamLeaderMasterParam.CCOUNTRY);
                    // CCHANGE gets the first letter of the action, so Add stores A, matching the
                    // cchange = 'A' read filter, and Edit stores E.
                    objdat.AddInParameter(objCmd, "@CCHANGE", DbType.String, UserAction.Substring(0, 1));
                }
                else if (UserAction == "Delete")
                {
                    objCmd = objdat.GetStoredProcCommand("Prc_DeleteTeamLeaderMaster");
                    objdat.AddInParameter(objCmd, "@CFIRMNUMBER", DbType.String, vTeamLeaderMasterParam.CFIRMNUMBER);
                    objdat.AddInParameter(objCmd, "@CFINANCIALYEAR", DbType.String, vTeamLeaderMasterParam.CFINANCIALYEAR);
                    objdat.AddInParameter(objCmd, "@CCODE", DbType.String, vTeamLeaderMasterParam.CCODE);
                }

                objdat.ExecuteNonQuery(objCmd);
                // The message appends "ed" to the action name, e.g. Add gives "Added".
                Result = "Team Leader Master Record Has Been " + UserAction + "ed Successfully";
            }
            catch (Exception ex)
            {
                // Failures are not rethrown; the exception text is returned, so callers must
                // inspect the string to tell success from error.
                Result = ex.Message;
            }
            finally
            {
                if (objCmd != null)
                    objCmd.Dispose();

            }
            return Result;
        }
        #endregion
    }
}
