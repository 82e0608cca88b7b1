/*
 * Reads and writes introducer master records for the current user's firm through the Enterprise
 * Library `Database` obtained from `DBHelper`. `GetIntroducerMaster` builds SQL text on top of
 * `DBHelper.QueryCreatorCount`, filters by firm number and fills a `DataSet` through cursor
 * parameters. `SetIntroducerMaster` logs an option-history entry, then runs one stored procedure.
 * It calls `PRC_INTRODUCERMASTER` for add or edit and `PRC_INTRODUCERMASTERCLOSE` for delete. It
 * returns a success text or the exception message.
 */
using System;
using System.Data;
using Model;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
namespace DAL
{
    public class dalIntroducerMaster : DalDispose
    {
        Database db = null;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        modUser currUserObj;
        string vQuery;
        /// <summary>
        /// Unlike the investor group class, this constructor does no connection initialisation
        /// through `DBConnection`.
        /// </summary>
        public dalIntroducerMaster(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);
        }
        /// <summary>
        /// Private, so the current user can only be set through the constructor.
        /// </summary>
        modUser CurrUserObj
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
        /// `AllRecords` true returns all of the firm's rows without the class join. Otherwise the
        /// query left-joins `MIS.CLASS` on `CCODE`, and a null `vRecordnumber` gives a
        /// `ROWNUM`-limited list while a value selects one `ROW_ID`. `Count` is set to 0 and not
        /// changed afterwards.
        /// </summary>
        public DataSet GetIntroducerMaster(int? vRecordnumber, Boolean AllRecords, out int Count)
        {
            DataSet dsIntroducerMaster = new DataSet();
            DbCommand cmdGetIntroducerMaster = null;
            string Query = string.Empty;
            try
            {
                Count = 0;
                if (AllRecords)
                {
                    // `Substring(0, 4)` needs `FinancialYear` to be at least four characters long;
                    // a shorter value throws `ArgumentOutOfRangeException`.
                    Query = DBHelper.QueryCreatorCount("INTRODUCERMASTER", CurrUserObj.FinancialYear.Substring(0, 4), "", CurrUserObj);
                    // Appends a closing parenthesis and the alias `INTRODUCERMASTER` so the column
                    // names below can use that prefix.
                    Query = Query + ")";
                    Query = Query + " INTRODUCERMASTER";
                    Query = Query + " WHERE INTRODUCERMASTER.CFIRMNUMBER = " + CurrUserObj.FirmNumber + " ";
                    Query = DBHelper.QueryCreator(Query, " AND INTRODUCERMASTER.CFIRMNUMBER = " + CurrUserObj.FirmNumber+ "");
                }
                else
                {
                    Query = DBHelper.QueryCreatorCount("INTRODUCERMASTER", CurrUserObj.FinancialYear.Substring(0, 4), "", CurrUserObj);
                    Query = Query + ")";
                    Query = Query + " INTRODUCERMASTER";
                    // The left join keeps introducers with no matching `CLASS` row; the `CLASS`
                    // columns come back as null for them.
                    Query = Query + " LEFT JOIN MIS.CLASS ON CLASS.CCODE=INTRODUCERMASTER.CCODE";
                    if (vRecordnumber == null)
                    {
                        Query = Query + string.Format(" WHERE INTRODUCERMASTER.CFIRMNUMBER = {0} ", CurrUserObj.FirmNumber);
                        // Always true in this branch, so the list is limited by "`ROWNUM < 27`".
                        if (!AllRecords)
                        {
                            Query = Query + " AND ROWNUM < 27";
                        }
                        Query = DBHelper.QueryCreator(Query, " AND INTRODUCERMASTER.CFIRMNUMBER = " + CurrUserObj.FirmNumber + "");
                    }
                    else
                    {
                        Query = Query + string.Format(" WHERE INTRODUCERMASTER.CFIRMNUMBER = {0} ", CurrUserObj.FirmNumber);
                        // A record number skips `QueryCreator` and matches a single `ROW_ID`
                        // within the firm.
                        Query = Query + string.Format(" AND INTRODUCERMASTER.ROW_ID = {0} ", vRecordnumber);
                    }
                }
                cmdGetIntroducerMaster = db.GetSqlStringCommand(Query);
                // Two cursor parameters are attached: the helper's default and one named
                // `PRC_CURSOR_OUT`.
                DBHelper.AddCursor(ref cmdGetIntroducerMaster);
                DBHelper.AddCursor(ref cmdGetIntroducerMaster, "PRC_CURSOR_OUT");
                string exc = "A";
                dsIntroducerMaster = db.ExecuteDataSet(cmdGetIntroducerMaster);
            }
            finally
            {
                if (cmdGetIntroducerMaster != null) { cmdGetIntroducerMaster.Dispose(); }
            }
            return dsIntroducerMaster; ;
        }

        /// <summary>
        /// `UserAction` "A" or "E" sends every field to `PRC_INTRODUCERMASTER`, and "D" sends only
        /// the key fields to `PRC_INTRODUCERMASTERCLOSE`. Firm number and financial year are taken
        /// from `vIntroducerParam`, not from the current user.
        /// </summary>
        public string SetIntroducerMaster(FullIntroducerMaster vIntroducerParam, string UserAction)
        {
            string Message1 = null;
            System.Data.Common.DbCommand db_Command = null;
            try
            {
                // For example, `CCODE` "C1", `CNAME` "X" and action "A" give "`Type:C1 Remarks : X
                // Mode: A`".
                string sHistory = "Type" + ":" + vIntroducerParam.CCODE + " " + "Remarks :" + " " + vIntroducerParam.CNAME + " " + "Mode:" + " " + UserAction;
                string cOptType = "F";
                int nOptCode = 1539;
                dalLDClassLibrary dalLDClassLibraryObj = new dalLDClassLibrary(CurrUserObj);
                // The history is logged before the action is checked, so it is written for any
                // `UserAction` value.
                dalLDClassLibraryObj.OptionHistory(cOptType, sHistory, nOptCode, System.DateTime.Now.ToString("dd/MM/yyyy"), "", "", 0, true);
                if (UserAction == "A" || UserAction == "E")
                {
                    db_Command = db.GetStoredProcCommand("PRC_INTRODUCERMASTER");
                    db.AddInParameter(db_Command, "PRM_CFIRMNUMBER", System.Data.DbType.String, vIntroducerParam.CFIRMNUMBER);
                    db.AddInParameter(db_Command, "PRM_CFINANCIALYEAR", System.Data.DbType.String, vIntroducerParam.CFINANCIALYEAR);
                    db.AddInParameter(db_Command, "PRM_CCODE", System.Data.DbType.String, vIntroducerParam.CCODE);
                    db.AddInParameter(db_Command, "PRM_CNAME", System.Data.DbType.String, vIntroducerParam.CNAME);
                    db.AddInParameter(db_Command, "PRM_CADDRESS1", System.Data.DbType.String, vIntroducerParam.CADDRESS1);
                    db.AddInParameter(db_Command, "PRM_CADDRESS2", System.Data.DbType.String, vIntroducerParam.CADDRESS2);
                    db.AddInParameter(db_Command, "PRM_CADDRESS3", System.Data.DbType.String, vIntroducerParam.CADDRESS3);
                    db.AddInParameter(db_Command, "PRM_CCITY", System.Data.DbType.String, vIntroducerParam.CCITY);
                    // The pincode is sent as a string here, whereas the investor group procedure
                    // receives an `Int32`.
                    db.AddInParameter(db_Command, "PRM_NPINCODE", System.Data.DbType.String, vIntroducerParam.NPINCODE);
                    db.AddInParameter(db_Command, "PRM_CSTATE", System.Data.DbType.String, vIntroducerParam.CSTATE);
                    db.AddInParameter(db_Command, "PRM_CCOUNTRY", System.Data.DbType.String, vIntroducerParam.CCOUNTRY);
                    db.AddInParameter(db_Command, "PRM_CACTION", System.Data.DbType.String, UserAction.Substring(0, 1));
                    db.AddInParameter(db_Command, "PRM_CMOBILE", System.Data.DbType.String, vIntroducerParam.CMOBILE);
                    db.AddInParameter(db_Command, "PRM_CEMAILADD", System.Data.DbType.String, vIntroducerParam.CEMAILADD);
                }
                else if (UserAction == "D")
                {
                    // A delete passes only firm number, financial year and code, which identify
                    // the record to close.
                    db_Command = db.GetStoredProcCommand("PRC_INTRODUCERMASTERCLOSE");
                    db.AddInParameter(db_Command, "PRM_CFIRMNUMBER", System.Data.DbType.String, vIntroducerParam.CFIRMNUMBER);
                    db.AddInParameter(db_Command, "PRM_CFINANCIALYEAR", System.Data.DbType.String, vIntroducerParam.CFINANCIALYEAR);
                    db.AddInParameter(db_Command, "PRM_CCODE", System.Data.DbType.String, vIntroducerParam.CCODE);
                }
                int Result = db.ExecuteNonQuery(db_Command);
                // For example, `UserAction` "E" gives "`Filed E Successfully!`"; this is only
                // reached when `ExecuteNonQuery` does not throw.
                Message1 = "Filed " + UserAction + " Successfully!";
            }
            catch (System.Exception ex)
            {
                // On any exception the caller receives the exception message in place of the
                // success text.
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
