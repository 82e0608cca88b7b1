/*
 * Reads and writes team leader master records for the current user's firm and financial year
 * through the Enterprise Library Database object. The constructor resolves the database from the
 * user once, and both methods take the firm number and year from that same user.
 * GetTeamLeaderMaster builds a count query against a table named for the year and returns the raw
 * DataSet, copying the count out. SetTeamLeaderMaster writes an option-history entry, then runs an
 * insert procedure or an update/delete procedure, and reports the result as text instead of
 * throwing.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;

namespace DAL
{
    /// <summary>
    /// The DAL Class for Team Leader Master Entry.
    /// </summary>
    /// <remarks>Functionality : Performing all the DAL Activity.</remarks>
    public class dalTeamLeaderMaster
    {
        /// <summary>
        /// Resolved once in the constructor from the current user; every command in this class is
        /// built and run against it.
        /// </summary>
        private Database database = null;
        string strQry = string.Empty;
        modUser _modUser = null;
        /// <summary>
        /// The user object must carry FirmNumber and a FinancialYear of at least four characters,
        /// since the queries take its first four characters.
        /// </summary>
        public dalTeamLeaderMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            database = DBHelper.GetDatabase(CurrUserObj);
        }
        private modUser CurrUserObj
        {
            set { _modUser = value; }
            get { return _modUser; }
        }

        /// <summary>
        /// Runs a count query on active 'TL' rows of the firm's year table and copies the first
        /// cell of the first table into Count. AllRecords counts every matching row. Otherwise
        /// ROWNUM caps the count at vRecordnumber, or at 100 when vRecordnumber is null. Database
        /// errors are not caught here; they reach the caller after the command is disposed.
        /// </summary>
        public DataSet GetTeamLeaderMaster(int? vRecordnumber, bool AllRecords, out int Count)
        {
            DataSet dsTeamLeaderMasterDNGM = new DataSet();
            DbCommand dbCommand = null;
            string strQry = string.Empty;
            try
            {
                // Count is set before any work, so it reads 0 when the result has no table or no
                // rows.
                Count = 0;
                if (AllRecords)
                {
                    // The table name carries the first four characters of the financial year, e.g.
                    // FinancialYear "20232024" gives TEAMLEADERMASTER2023; a shorter year string
                    // makes Substring throw ArgumentOutOfRangeException.
                    strQry = "Select Count(1) from TEAMLEADERMASTER" + CurrUserObj.FinancialYear.Substring(0, 4) + " ";
                    strQry = strQry + " WHERE CTYPE = 'TL'";
                    strQry = strQry + " AND CINACTIVE = 'F'";
                    strQry = strQry + " AND CFIRMNUMBER = " + CurrUserObj.FirmNumber;
                    strQry = DBHelper.QueryCreator(strQry, " AND CFIRMNUMBER = " + CurrUserObj.FirmNumber);

                }
                else
                {
                    strQry = "Select Count(1) from TEAMLEADERMASTER" + CurrUserObj.FinancialYear.Substring(0, 4) + "";
                    strQry = strQry + " WHERE CTYPE = 'TL'";
                    strQry = strQry + " AND CINACTIVE = 'F'";
                    if (vRecordnumber == null)
                    {
                        strQry = strQry + string.Format(" AND CFIRMNUMBER = {0} ", CurrUserObj.FirmNumber);
                        if (!AllRecords)
                        {
                            // With a null record number the count stops at 100 rows, so Count is
                            // at most 100 here.
                            strQry = strQry + " AND ROWNUM <= 100";
                        }
                        strQry = DBHelper.QueryCreator(strQry, " AND CFIRMNUMBER = " + CurrUserObj.FirmNumber);

                    }
                    else
                    {
                        strQry = strQry + string.Format(" AND CFIRMNUMBER = {0} ", CurrUserObj.FirmNumber);
                        // The caller's limit becomes the ROWNUM cap, e.g. 50 yields " AND (ROWNUM
                        // <= 50   )" and a Count no higher than 50.
                        strQry = strQry + string.Format(" AND (ROWNUM <= {0}   )", vRecordnumber);
                    }
                }
                dbCommand = database.GetSqlStringCommand(strQry);
                DBHelper.AddCursor(ref dbCommand, "TEAMLEADERMASTERCV");
                DBHelper.AddCursor(ref dbCommand, "TEAMLEADERMASTERCVP");
                dsTeamLeaderMasterDNGM = database.ExecuteDataSet(dbCommand);
                // Only the first cell is read, and it is read only when a table with a row exists;
                // otherwise Count stays 0 instead of the index throwing.
                if (dsTeamLeaderMasterDNGM.Tables.Count > 0 && dsTeamLeaderMasterDNGM.Tables[0].Rows.Count > 0)
                    Count = Convert.ToInt32(dsTeamLeaderMasterDNGM.Tables[0].Rows[0][0]);

            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }

            return dsTeamLeaderMasterDNGM;
        }


        /// <summary>
        /// Applies one change to a team leader master row and returns a status string. The string
        /// is a success message, or the exception's message if any step fails, so callers must read
        /// the text to know the outcome. UserAction is compared against the names of
        /// Modules.Update, Modules.Delete and Modules.Insert.
        /// </summary>
        public string SetTeamLeaderMaster(Model.FullTeamLederMaster vTeamLeaderMasterParam, string UserAction)
        {
            string strOutPut = null;
            DbCommand dbCommand = null;
            try
            {
                // The history text joins the values with no separators, e.g. code T01, name A and
                // action Update give "CCODET01CNAMEAUAUpdate".
                string strTransaDesc = "CCODE" + vTeamLeaderMasterParam.CCODE + "CNAME" + vTeamLeaderMasterParam.CNAME + "UA" + UserAction;
                string struppEconstants = "1540";
                // History is written inside the try, before the stored procedure runs. A failure
                // here returns its message and the change is never sent.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(struppEconstants, strTransaDesc, 1540, "", "", "", 0, true);

                // Update and delete share one procedure that receives the full record; PCACTION
                // tells it which action to take.
                if (UserAction == Modules.Update.ToString() || UserAction == Modules.Delete.ToString())
                {
                    dbCommand = database.GetStoredProcCommand("SP_UPDDELETETEAMLEADERMASTER");
                    database.AddInParameter(dbCommand, "PCFIRMNUMBER", DbType.String, vTeamLeaderMasterParam.CFIRMNUMBER );
                    database.AddInParameter(dbCommand, "PCFINANCIALYEAR", DbType.String, vTeamLeaderMasterParam.CFINANCIALYEAR );
                    database.AddInParameter(dbCommand, "PCCODE", DbType.String, vTeamLeaderMasterParam.CCODE);
                    database.AddInParameter(dbCommand, "PCNAME", DbType.String, vTeamLeaderMasterParam.CNAME);
                    database.AddInParameter(dbCommand, "PCADDRESS1", DbType.String, vTeamLeaderMasterParam.CADDRESS1);
                    database.AddInParameter(dbCommand, "PCADDRESS2", DbType.String, vTeamLeaderMasterParam.CADDRESS2);
                    database.AddInParameter(dbCommand, "PCADDRESS3", DbType.String, vTeamLeaderMasterParam.CADDRESS3);
                    database.AddInParameter(dbCommand, "PCCITY", DbType.String, vTeamLeaderMasterParam.CCITY);
                    database.AddInParameter(dbCommand, "PNPINCODE", DbType.String, vTeamLeaderMasterParam.NPINCODE);
                    database.AddInParameter(dbCommand, "PCSTATE", DbType.String, vTeamLeaderMasterParam.CSTATE);
                    database.AddInParameter(dbCommand, "PCCOUNTRY", DbType.String, vTeamLeaderMasterParam.CCOUNTRY);
                    // PCACTION is the first letter of UserAction, so "Update" sends U and "Delete"
                    // sends D.
                    database.AddInParameter(dbCommand, "PCACTION", DbType.String, UserAction.Substring(0, 1));
             
                }
                else if (UserAction == Modules.Insert.ToString())
                {
                    // Insert sends only firm, financial year and code; the other fields of the
                    // parameter object are not passed.
                    dbCommand = database.GetStoredProcCommand("SP_INSTEAMLEADERMASTER");
                    database.AddInParameter(dbCommand, "PCFIRMNUMBER", DbType.String, vTeamLeaderMasterParam.CFIRMNUMBER );
                    database.AddInParameter(dbCommand, "PCFINANCIALYEAR", DbType.String, vTeamLeaderMasterParam.CFINANCIALYEAR );
                    database.AddInParameter(dbCommand, "PCCODE", DbType.String, vTeamLeaderMasterParam.CCODE);
                }

                database.ExecuteNonQuery(dbCommand);

                // No space surrounds the action, so an update reports "Successfully
                // CompleteUpdateProcess!".
                strOutPut = "Successfully Complete" + UserAction + "Process!";

            }
            catch (Exception ex)
            {
                strOutPut = ex.Message;
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return strOutPut;
        }

    }
}
