/*
 * Reads and maintains carry-forward brokerage records for the current user's firm through an
 * Enterprise Library database and an Ldcommon helper connection, both set up in the constructor.
 * The view method picks a list, search or single-record query, runs it through cursor parameters,
 * and then adds a detail table keyed on the first returned row. The browse method turns an
 * optional "column|value" filter into a WHERE fragment and runs it on the helper connection, which
 * it always kills afterwards. The update method writes an option-history entry and then calls a
 * stored procedure, returning either a success string or the exception message.
 */
using System;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Model;

namespace DAL
{
    public partial class dalCarryForwardBrokerage
    {
        #region "Constructor"

        /// <summary>
        /// Database chosen by DBHelper for the user given to the constructor; used by the view,
        /// other-details and update methods.
        /// </summary>
        Database db;
        private Model.modUser currUserObj;
        /// <summary>
        /// Helper connection used only by GetCarryForwardBrokerageBrowse, which reads its
        /// gcErrormessage after each query and passes it to DBConnection.Kill when done.
        /// </summary>
        Ldcommon.ldclasslibrary ldobj = null;
        public dalCarryForwardBrokerage(Model.modUser vCurrUserObj)
        {
            ldobj = new Ldcommon.ldclasslibrary();
            // The user must be stored before the next two calls, because both read CurrUserObj to
            // pick the database and start the helper connection.
            CurrUserObj = vCurrUserObj;
            db = DBHelper.GetDatabase(CurrUserObj);
            DBConnection.Initconnection(CurrUserObj, ldobj, "");
        }
        #endregion //Constructor "

        #region Property(s)

        private Model.modUser CurrUserObj
        {
            get { return currUserObj; }
            set { currUserObj = value; }
        }
        #endregion

        #region Methods(s)


        /// <summary>
        /// GetCarryForwardBrokerageView
        /// </summary>
        /// <param name=vRecordnumber >vRecordnumber</param>
        /// <param name=AllRecords >AllRecords</param>
        /// <param name=Count >Count</param>
        /// <param name=SearchRecord >SearchRecord</param>
        /// <param name=lcOownCode >lcOownCode</param>
        /// <returns>DataSet</returns>
        /// 

        public DataSet GetCarryForwardBrokerageView(Nullable<int> vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcOownCode)
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            DbCommand dbCommand = null;

            string sqlCommand = string.Empty;

            try {
                // An out parameter must be assigned before any exit, so it is set first; nothing
                // later in this method changes it.
                Count = 0;

                sqlCommand += Resources.LDResource.GetCarryForwardBrokerageView1;
                sqlCommand += Resources.LDResource.GetCarryForwardBrokerageView2;
                sqlCommand += Resources.LDResource.GetCarryForwardBrokerageView3;
                sqlCommand += Resources.LDResource.GetCarryForwardBrokerageView4;

                // Three modes: a null record number lists the firm's records, SearchRecord filters
                // by lcOownCode, and otherwise the single record number is placed in the text.
                if (vRecordnumber == null) {
                    sqlCommand += Resources.LDResource.GetCarryForwardBrokerageView5 + CurrUserObj.FirmNumber + Resources.LDResource.GetCarryForwardBrokerageView6;
                    sqlCommand += Resources.LDResource.GetCarryForwardBrokerageView7;

                    // Leaving AllRecords true skips fragment 8 and keeps the wider list.
                    if ((AllRecords == false)) {
                        sqlCommand += Resources.LDResource.GetCarryForwardBrokerageView8;
                    }

                    string[] tmpquery = new string[2];
                    tmpquery[0] = sqlCommand;
                    tmpquery[1] = Resources.LDResource.GetCarryForwardBrokerageView9 + CurrUserObj.FirmNumber + Resources.LDResource.GetCarryForwardBrokerageView6;

                    // QueryCreator joins the main query with the second firm-filtered query so
                    // both run in one command text.
                    sqlCommand = DBHelper.QueryCreator(tmpquery);

                } else if ((SearchRecord == true)) {
                    sqlCommand += Resources.LDResource.GetCarryForwardBrokerageView5 + CurrUserObj.FirmNumber + Resources.LDResource.GetCarryForwardBrokerageView6;

                    // Single quotes are doubled so the code stays inside its quoted literal, e.g.
                    // O'Brien becomes O''Brien; a null code adds nothing to the text.
                    sqlCommand += Resources.LDResource.GetCarryForwardBrokerageView10 + (lcOownCode == null ? null : lcOownCode.Replace("'", "''")) + Resources.LDResource.GetCarryForwardBrokerageView11;

                } else {
                    sqlCommand += Resources.LDResource.GetCarryForwardBrokerageView5 + CurrUserObj.FirmNumber + Resources.LDResource.GetCarryForwardBrokerageView6;
                    sqlCommand += Resources.LDResource.GetCarryForwardBrokerageView12 + vRecordnumber + Resources.LDResource.GetCarryForwardBrokerageView13;
                }

                dbCommand = db.GetSqlStringCommand(sqlCommand);

                // Two cursor parameters are registered, and the command returns its results
                // through them into the DataSet.
                DBHelper.AddCursor(ref dbCommand, Resources.LDResource.GetCarryForwardBrokerageView20);
                DBHelper.AddCursor(ref dbCommand, Resources.LDResource.GetCarryForwardBrokerageView21);

                ds = db.ExecuteDataSet(dbCommand);

                // The detail query runs only when the first table has rows; it is keyed on the
                // first column of the first row, so an empty result returns just the cursor
                // tables.
                if ((ds.Tables[0].Rows.Count > 0)) {
                    sqlCommand = "";

                    sqlCommand += Resources.LDResource.GetCarryForwardBrokerageView14;
                    sqlCommand += Resources.LDResource.GetCarryForwardBrokerageView15;
                    sqlCommand += Resources.LDResource.GetCarryForwardBrokerageView16;
                    sqlCommand += Resources.LDResource.GetCarryForwardBrokerageView17 + CurrUserObj.FirmNumber + Resources.LDResource.GetCarryForwardBrokerageView11;
                    sqlCommand += Resources.LDResource.GetCarryForwardBrokerageView18 + ds.Tables[0].Rows[0][0] + Resources.LDResource.GetCarryForwardBrokerageView11;
                    sqlCommand += Resources.LDResource.GetCarryForwardBrokerageView19;

                    // The detail table comes from a separate dalLDClassLibrary for the same user
                    // and is appended after the cursor tables.
                    dt =(new dalLDClassLibrary(CurrUserObj)).LD_DataTable(sqlCommand, true);
                    ds.Tables.Add(dt);
                }
            } finally {
                // The command is disposed on both the success and exception paths; exceptions are
                // not caught here and reach the caller.
                if ((dbCommand != null))
                    dbCommand.Dispose();
            }
            return ds;
        }


        /// <summary>
        /// GetCarryForwardBrokerageOtherDetails
        /// </summary>
        /// <returns>DataSet</returns>
        /// 
        public DataSet GetCarryForwardBrokerageOtherDetails()
        {
            DataSet ds = new DataSet();
            DbCommand dbCommand = null;
            string sqlCommand = string.Empty;
            string[] tmpquery = new string[1];

            try {
                // One firm-filtered query is passed through QueryCreator and read back through a
                // single cursor.
                tmpquery[0] = Resources.LDResource.GetCarryForwardBrokerageOtherDetails1 + CurrUserObj.FirmNumber + Resources.LDResource.GetCarryForwardBrokerageView6;
                sqlCommand += DBHelper.QueryCreator(tmpquery);

                dbCommand = db.GetSqlStringCommand(sqlCommand);

                DBHelper.AddCursor(ref dbCommand, Resources.LDResource.GetCarryForwardBrokerageOtherDetails2);

                ds = db.ExecuteDataSet(dbCommand);
            } finally {
                if ((dbCommand != null))
                    dbCommand.Dispose();
            }
            return ds;
        }


        /// <summary>
        /// GetCarryForwardBrokerageBrowse
        /// </summary>
        /// <param name=tcMainstring >tcMainstring</param>
        /// <param name=tcSubString >tcSubString</param>
        /// <param name=p_Error >p_Error</param>
        /// <returns>DataTable</returns>
        /// 
        public DataTable GetCarryForwardBrokerageBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable dtable = null;
            string sqlCommand = string.Empty;

            try {

                string[] tmpArray;
                // A null tcMainstring throws here; an empty or whitespace-only one is left
                // unchanged and adds no filter.
                if ((tcMainstring.Trim() != string.Empty)) {
                    tmpArray = tcMainstring.Split(new string[] { "|" }, StringSplitOptions.None);
                    // A filter is built only when there is a "|", both sides are non-blank, and
                    // the left side looks like a column name: a letter or underscore followed by
                    // letters, digits, _, ., $ or #, with optional spaces around it.
                    if ((tmpArray.Length > 1 && tmpArray[0].Trim() != string.Empty & tmpArray[1].Trim() != string.Empty && Regex.IsMatch(tmpArray[0], @"^\s*[A-Za-z_][A-Za-z0-9_.$#]*\s*$"))) {
                        // For "brokcode|O'Neil" the column brokcode is used as given and the value
                        // becomes O''Neil inside the quoted literal.
                        tcMainstring = Resources.LDResource.GetCarryForwardBrokerageBrowse1 + tmpArray[0] + Resources.LDResource.GetCarryForwardBrokerageBrowse2 + tmpArray[1].Replace("'", "''") + Resources.LDResource.GetCarryForwardBrokerageView6;
                    } else {
                        // Any input that fails the checks, e.g. "brokcode" with no "|", drops the
                        // filter instead of raising an error.
                        tcMainstring = string.Empty;
                    }
                }

                sqlCommand = Resources.LDResource.GetCarryForwardBrokerageBrowse3;
                sqlCommand += Resources.LDResource.GetCarryForwardBrokerageBrowse4;
                sqlCommand += Resources.LDResource.GetCarryForwardBrokerageBrowse5;
                sqlCommand += Resources.LDResource.GetCarryForwardBrokerageBrowse6;
                sqlCommand += Resources.LDResource.GetCarryForwardBrokerageBrowse7;
                sqlCommand += Resources.LDResource.GetCarryForwardBrokerageBrowse8;
                sqlCommand += Resources.LDResource.GetCarryForwardBrokerageBrowse9;
                sqlCommand += Resources.LDResource.GetCarryForwardBrokerageBrowse10;
                sqlCommand += Resources.LDResource.GetCarryForwardBrokerageBrowse11;
                sqlCommand += Resources.LDResource.GetCarryForwardBrokerageBrowse12;
                sqlCommand += Resources.LDResource.GetCarryForwardBrokerageView5 + CurrUserObj.FirmNumber + Resources.LDResource.GetCarryForwardBrokerageView6;
                sqlCommand += Resources.LDResource.GetCarryForwardBrokerageBrowse13;
                sqlCommand += Resources.LDResource.GetCarryForwardBrokerageBrowse14;
                // The filter fragment, or an empty string, is wrapped between two copies of
                // fragment View13.
                sqlCommand += Resources.LDResource.GetCarryForwardBrokerageView13 + tcMainstring + Resources.LDResource.GetCarryForwardBrokerageView13;
                sqlCommand += Resources.LDResource.GetCarryForwardBrokerageBrowse15;

                dtable = ldobj.Ld_Datatable(sqlCommand);
                // Errors come back through gcErrormessage rather than as exceptions, so the
                // message is copied to p_Error and then raised when ErrorHelper reports it as an
                // error.
                p_Error = ldobj.gcErrormessage;

                if ((ErrorHelper.HasError(p_Error))) {
                    throw new Exception(p_Error);
                }
                return dtable;

            } finally {
                // Runs on both success and failure, so the helper connection created in the
                // constructor is passed to Kill after every browse.
                DBConnection.Kill(ldobj);
            }
        }
        #endregion

        /// <summary>
        /// GetCarryForwardBrokerageUpdate
        /// </summary>
        /// <param name=vCarryForwardBrokerageParam >vCarryForwardBrokerageParam</param>
        /// <param name=UserAction >UserAction</param>
        /// <returns>string</returns>

        public string GetCarryForwardBrokerageUpdate(Model.CarryForwardBrokerageParam vCarryForwardBrokerageParam, string UserAction)
        {

            string lc_error = null;
            DbCommand dbCommand = null;

            try {

                // Only VIEW, UPDATE and DEL build a command; for any other action dbCommand stays
                // null when execution is reached.
                if (((UserAction == DbAction.VIEW) || ((UserAction == DbAction.UPDATE) || (UserAction == DbAction.DEL)))) {

                    // The activity text holds the brokerage code and an action fragment: DEL picks
                    // fragment 3, UPDATE fragment 4, and VIEW fragment 5.
                    string lc_Activity = Resources.LDResource.GetCarryForwardBrokerageUpdate1 + vCarryForwardBrokerageParam.icbrokcode + Resources.LDResource.GetCarryForwardBrokerageView13 + ((UserAction == DbAction.DEL) ? Resources.LDResource.GetCarryForwardBrokerageUpdate3 : (UserAction == DbAction.UPDATE) ? Resources.LDResource.GetCarryForwardBrokerageUpdate4 : Resources.LDResource.GetCarryForwardBrokerageUpdate5) + Resources.LDResource.GetCarryForwardBrokerageUpdate6;

                    string lcControlfile = Resources.LDResource.GetCarryForwardBrokerageUpdate7;
                    int lcSerial = 23;

                    // The history entry is written before the stored procedure runs, so it is
                    // recorded even if the procedure then fails.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(lcControlfile, lc_Activity, lcSerial, Resources.LDResource.GetCarryForwardBrokerageUpdate17, "", "", 0, true);
                    dbCommand = db.GetStoredProcCommand(Resources.LDResource.GetCarryForwardBrokerageBrowse17);

                    // All eight inputs are passed as strings, in the order the procedure's
                    // parameter names are listed in the resources.
                    db.AddInParameter(dbCommand, Resources.LDResource.GetCarryForwardBrokerageUpdate9, DbType.String, vCarryForwardBrokerageParam.icfirmnumber);

                    db.AddInParameter(dbCommand, Resources.LDResource.GetCarryForwardBrokerageUpdate10, DbType.String, vCarryForwardBrokerageParam.icfinancialyear);

                    db.AddInParameter(dbCommand, Resources.LDResource.GetCarryForwardBrokerageUpdate11, DbType.String, vCarryForwardBrokerageParam.icuseraction);

                    db.AddInParameter(dbCommand, Resources.LDResource.GetCarryForwardBrokerageUpdate12, DbType.String, vCarryForwardBrokerageParam.icbrokcode);

                    db.AddInParameter(dbCommand, Resources.LDResource.GetCarryForwardBrokerageUpdate13, DbType.String, vCarryForwardBrokerageParam.icbrokname);

                    db.AddInParameter(dbCommand, Resources.LDResource.GetCarryForwardBrokerageUpdate14, DbType.String, vCarryForwardBrokerageParam.icbrokdefault);

                    db.AddInParameter(dbCommand, Resources.LDResource.GetCarryForwardBrokerageUpdate15, DbType.String, vCarryForwardBrokerageParam.incontractbrok);

                    db.AddInParameter(dbCommand, Resources.LDResource.GetCarryForwardBrokerageUpdate16, DbType.String, vCarryForwardBrokerageParam.icbrokdetail);
                }

                int recCount = db.ExecuteNonQuery(dbCommand);

                // The caller tells success from failure by comparing the result with
                // GetCurrentMethodSuccess, because any exception is turned into its message.
                lc_error = Resources.LDResource.GetCurrentMethodSuccess;

                return lc_error;

            } catch (Exception exp) {
                // The exception is not rethrown; its message becomes the return value and the
                // command is still disposed in finally.
                lc_error = exp.Message;

            }
            finally {
                if ((dbCommand != null))
                    dbCommand.Dispose();
            }
            return lc_error;
        }

    }
}
