/*
 * Reads and writes investor group records for the current user's firm through the Enterprise
 * Library `Database` created in the constructor. The read methods build SQL text on top of
 * `DBHelper.QueryCreatorCount`, using the table name and the first four characters of the user's
 * financial year. They add a firm-number filter, attach cursor parameters and fill a `DataSet`.
 * `SetInvestorGroup` first writes an option-history entry, then passes every field to the stored
 * procedure `PRC_INVESTORGROUP`. It returns the exception message on failure, or null on success.
 */
using System;
using System.Data;
using Model;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
namespace DAL
{
    public class dabelbeNexorGroupMaster : DalDispose
    {
        /// <summary>
        /// Built once in the constructor from the current user; every command in this class is
        /// created and run through it.
        /// </summary>
        Database db = null;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        modUser currUserObj;
        /// <summary>
        /// Only created and handed to `DBConnection.Initconnection` in the constructor; no other
        /// member of this class reads it.
        /// </summary>
        ldclasslibrary objldclasslibrary = null;
        public dabelbeNexorGroupMaster(modUser vCurrUserObj)
        {
            // Must be assigned before the next line, because `GetDatabase` reads the `CurrUserObj`
            // property rather than the parameter.
            CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);
            objldclasslibrary = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
        }
        public modUser CurrUserObj
        {
            set
            {
                currUserObj = value;
            }
            get
            {
                return currUserObj;
            }
        }
        /// <summary>
        /// `AllRecords` true returns the firm's rows with no row limit. Otherwise a null
        /// `RecordNum` gives the `ROWNUM`-limited query, and a given `RecordNum` selects that
        /// single `ROW_ID`. `Count` is set to 0 here, and this method assigns it nothing else.
        /// </summary>
        public DataSet GetInvestorGroup(int? RecordNum, Boolean AllRecords, out int Count)
        {
            DataSet dsInvestorGroup = new DataSet();
            DbCommand cmdGetInvestorGroup = null;
            Count = 0;
            string Query = string.Empty;
            try
            {
                // `Substring(0, 4)` needs `FinancialYear` to be at least four characters long; a
                // shorter value throws `ArgumentOutOfRangeException`.
                Query = DBHelper.QueryCreatorCount("INVESTORGROUP", CurrUserObj.FinancialYear.Substring(0, 4), "", CurrUserObj);
                // Appends a closing parenthesis and the alias `INVESTORGROUP` to the text
                // `QueryCreatorCount` returned, so the `WHERE` clauses below can name columns as
                // `INVESTORGROUP.xxx`.
                Query = Query + ")";
                Query = Query + " INVESTORGROUP";
                if (AllRecords)
                {
                    Query = Query + " WHERE INVESTORGROUP.CFIRMNUMBER = " + CurrUserObj.FirmNumber + "";
                    // `QueryCreator` receives the built query plus a second firm-number condition
                    // that begins with `AND`.
                    Query = DBHelper.QueryCreator(Query, " AND INVESTORGROUP.CFIRMNUMBER = " + CurrUserObj.FirmNumber + "");
                }
                else
                {
                    if (RecordNum == null)
                    {
                        Query = Query + " WHERE INVESTORGROUP.CFIRMNUMBER = " + CurrUserObj.FirmNumber + "";
                        // This test is always true, since this is the else branch of `AllRecords`.
                        // `1.ToString()` adds the text "1", giving "`AND ROWNUM < 1`".
                        if (!AllRecords)
                        {
                            Query = Query + " AND ROWNUM < " + 1.ToString();
                        }
                        Query = DBHelper.QueryCreator(Query, " AND INVESTORGROUP.CFIRMNUMBER = " + CurrUserObj.FirmNumber + "");
                    }
                    else
                    {
                        // A record number skips `QueryCreator` and matches exactly one `ROW_ID`
                        // within the firm.
                        Query = Query + " WHERE INVESTORGROUP.CFIRMNUMBER = " + CurrUserObj.FirmNumber + " AND INVESTORGROUP.ROW_ID = " + RecordNum;
                    }
                }
                cmdGetInvestorGroup = db.GetSqlStringCommand(Query);
                // Two cursor parameters are attached: one with the helper's default and one named
                // `PRC_CURSOR_OUT`.
                DBHelper.AddCursor(ref cmdGetInvestorGroup);
                DBHelper.AddCursor(ref cmdGetInvestorGroup, "PRC_CURSOR_OUT");
                dsInvestorGroup = db.ExecuteDataSet(cmdGetInvestorGroup);
            }
            finally
            {
                if (cmdGetInvestorGroup != null) { cmdGetInvestorGroup.Dispose(); }
            }
            return dsInvestorGroup;
        }
        /// <summary>
        /// Same base query and firm filter as `GetInvestorGroup` with `AllRecords` true, but it
        /// applies no `QueryCreator` wrapping and adds only the default cursor parameter.
        /// </summary>
        public DataSet getInvestorDosFile()
        {
            DataSet dsInvestorGroup = new DataSet();
            DbCommand cmdGetInvestorGroup = null;           
            string Query = string.Empty;
            try
            {
                Query = DBHelper.QueryCreatorCount("INVESTORGROUP", CurrUserObj.FinancialYear.Substring(0, 4), "", CurrUserObj);
                Query = Query + ")";
                Query = Query + " INVESTORGROUP";              
                    Query = Query + " WHERE INVESTORGROUP.CFIRMNUMBER = " + CurrUserObj.FirmNumber + "";              
                cmdGetInvestorGroup = db.GetSqlStringCommand(Query);
                DBHelper.AddCursor(ref cmdGetInvestorGroup);                
                dsInvestorGroup = db.ExecuteDataSet(cmdGetInvestorGroup);
            }
            finally
            {
                if (cmdGetInvestorGroup != null) { cmdGetInvestorGroup.Dispose(); }
            }
            return dsInvestorGroup;
        }
        public string SetInvestorGroup(string InvestorGroupID, string InvestorGroupName, string Address, string City, int Pincode, string State, string Country, string Telephone, string Fax, string EmailID, string PanGir, string Mobile, string UserAction)
        {
            string Message1 = null;
            string Query = string.Empty;
            System.Data.Common.DbCommand db_Command = null;
            DataSet dsDPData = new DataSet();
            try
            {
                // The history entry and the command are built only for the actions A, E and D.
                if (UserAction == "A" || UserAction == "E" || UserAction == "D")
                {
                    // For example, ID "G01" with action "E" gives "`Client Code:G01 Mode: E`".
                    string sHistory = "Client Code" + ":" + InvestorGroupID + " " + "Mode:" + " " + UserAction;
                    string cOptType = "F";
                    int nOptCode = 2109;
                    dalLDClassLibrary dalLDClassLibraryObj = new dalLDClassLibrary(CurrUserObj);
                    // The history is written before the stored procedure runs, so it is recorded
                    // even if the procedure call then fails.
                    dalLDClassLibraryObj.OptionHistory(cOptType, sHistory, nOptCode, System.DateTime.Now.ToString("dd/MM/yyyy"), "", "", 0, true);
                    db_Command = db.GetStoredProcCommand("PRC_INVESTORGROUP");
                    // Firm number and financial year come from the current user, not from the
                    // arguments.
                    db.AddInParameter(db_Command, "PRM_CFIRMNUMBER", System.Data.DbType.String, CurrUserObj.FirmNumber);
                    db.AddInParameter(db_Command, "PRM_CFINANCIALYEAR", System.Data.DbType.String, CurrUserObj.FinancialYear.Substring(0, 4));
                    db.AddInParameter(db_Command, "PRM_CCLIENTID", System.Data.DbType.String, InvestorGroupID);
                    db.AddInParameter(db_Command, "PRM_CCLIENTNAME", System.Data.DbType.String, InvestorGroupName);
                    db.AddInParameter(db_Command, "PRM_CADDRESS", System.Data.DbType.String, Address);
                    db.AddInParameter(db_Command, "PRM_CCITY", System.Data.DbType.String, City);
                    db.AddInParameter(db_Command, "PRM_NPINCODE", System.Data.DbType.Int32, Pincode);
                    db.AddInParameter(db_Command, "PRM_CSTATE", System.Data.DbType.String, State);
                    db.AddInParameter(db_Command, "PRM_CCOUNTRY", System.Data.DbType.String, Country);
                    db.AddInParameter(db_Command, "PRM_CTELEPHONE", System.Data.DbType.String, Telephone);
                    db.AddInParameter(db_Command, "PRM_CFAX", System.Data.DbType.String, Fax);
                    db.AddInParameter(db_Command, "PRM_CEMAILID", System.Data.DbType.String, EmailID);
                    db.AddInParameter(db_Command, "PRM_CPANGIRNO", System.Data.DbType.String, PanGir);
                    db.AddInParameter(db_Command, "PRM_NMOBILENO", System.Data.DbType.String, Mobile);
                    // Since `UserAction` here is already one of A, E or D, the first character is
                    // the whole value.
                    db.AddInParameter(db_Command, "PRM_CACTION", System.Data.DbType.String, UserAction.ToString().Substring(0, 1));
                }
                int Result = db.ExecuteNonQuery(db_Command);
            }
            catch (System.Exception ex)
            {
                // Failures come back as the message text; a successful call leaves `Message1`
                // null.
                Message1 = ex.Message;
            }
            finally
            {
                if (db_Command != null) { db_Command.Dispose(); }
            }
            return Message1;
        }
    }
}
