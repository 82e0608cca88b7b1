/*
 * Reads and maintains variable-margin values, one per group code, in the srepclis table for the
 * firm number held by the shared ldclasslibrary instance. The constructor opens that library's
 * connection through DBConnection.Initconnection. OdinMarginData fills a DataSet with margin rows
 * and, optionally, a total count for grid binding. odinMarginSave checks the current user's ERP
 * job link, writes an option-history entry, then runs the INSERT checks or a parameterized DELETE
 * or UPDATE. Both methods report status through loLdClassLibrary.gcErrormessage as well as their
 * return values. odinMarginSave always closes the connection in its finally block, while
 * OdinMarginData returns null when the connection is not open, so the order of calls on one
 * instance matters.
 */
using System;
using System.Linq;
using System.Text;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Text.RegularExpressions;

namespace DAL
{
    /// <summary>
    /// Each instance owns one ldclasslibrary, whose connection, firm number, data adapter and
    /// status message are shared by both public methods.
    /// </summary>
    public class dalOdinVarMargin
    {
        #region private variables

        private Model.modUser _currUserObj;
        /// <summary>
        /// Supplies gcConn, gcFirmnumber, the current moDataadapter and gcErrormessage; it is
        /// created in the constructor and never replaced.
        /// </summary>
        Ldcommon.ldclasslibrary loLdClassLibrary = null;
        DbCommand loProcCmd = null;
        /// <summary>
        /// Receives the error text checked during odinMarginSave before it is raised as an
        /// exception.
        /// </summary>
        string lcerrmsg = string.Empty;
        #endregion
        #region Constructor

        /// <summary>
        /// The library object must exist before Initconnection runs so the connection setup has
        /// something to fill; the returned string is kept only in a local, so callers learn the
        /// connection state from the checks inside each method.
        /// </summary>
        public dalOdinVarMargin(Model.modUser vCurrUserObj)
        {
            loLdClassLibrary = new Ldcommon.ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;
            string lcReturnValue = DAL.DBConnection.Initconnection(this.CurrUserObj, loLdClassLibrary, "");

        }

        #endregion


        #region Private property
        private Model.modUser CurrUserObj
        {
            get
            {
                return _currUserObj;
            }
            set
            {
                _currUserObj = value;
            }
        }
        #endregion

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal, e.g. ab'c
        /// becomes ab''c; null is returned as null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region Grid bind method

        /// <summary>
        /// CurrentRecord limits the rows: null returns every row for the firm, 0 returns the
        /// columns with no rows, and a positive n caps the result with Oracle rownum, e.g. 50
        /// appends "and rownum &lt;= 50". When AllRecords is true, a second table with one
        /// countrecords column holds the firm's total regardless of that cap.
        /// </summary>
        public DataSet OdinMarginData(int? CurrentRecord, bool AllRecords)
        {
            // The connection must already be open from the constructor; otherwise the
            // open-connection message is set and null is returned without querying.
            if (!loLdClassLibrary.gcConn.State.Equals(ConnectionState.Open))
            {
                loLdClassLibrary.gcErrormessage = Resources.LanguageResources.OpenConnection;
                return null;
            }

            // A 32-bit process on a 64-bit machine is refused: the 64-bit server message is set,
            // the connection closed and null returned.
            if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
            {
                loLdClassLibrary.gcErrormessage = Resources.LanguageResources.ErrMsg_64BitServerProcess;
                if (loLdClassLibrary.gcConn.State.Equals(ConnectionState.Open))
                    loLdClassLibrary.gcConn.Close();
                return null;
            }

            string lcSqlStr = string.Empty;
            StringBuilder lcTextToBl = new StringBuilder();
            DataSet ds = new DataSet();
            DataTable dtUserSecurity = new DataTable();

            try
            {
                lcTextToBl.Append("SELECT srepclis.firmnumber, ");
                lcTextToBl.Append("srepclis.icgroupcode codegroup,");
                lcTextToBl.Append("srepclis.increp codes,");
                lcTextToBl.Append("srepclis.company, ");
                lcTextToBl.Append("srepclis.invarmargin ");
                lcTextToBl.Append("FROM srepclis ");
                // The firm filter is always present, and every optional clause below is appended
                // after it with AND.
                lcTextToBl.Append("WHERE srepclis.firmnumber = " + loLdClassLibrary.gcFirmnumber + "");

                // On a Nullable<int>, Equals(null) is true only when it holds no value, so this
                // branch runs for 0 and any number.
                if (!CurrentRecord.Equals(null))
                {
                    // An always-false predicate still lets the adapter return the column schema,
                    // so the caller gets an empty table with the right columns.
                    if (CurrentRecord.Equals(0))
                        lcTextToBl.Append(" AND 1 = 2");
                    else
                        lcTextToBl.Append(" and rownum <= " + CurrentRecord + "");
                }
                else
                    lcTextToBl.Append("");

                loLdClassLibrary.moDataadapter = new OracleDataAdapter(lcTextToBl.ToString(), loLdClassLibrary.gcConn);
                // The first table in the DataSet is always the margin rows.
                int lnSqlResult = loLdClassLibrary.moDataadapter.Fill(dtUserSecurity);
                ds.Tables.Add(dtUserSecurity);
                // dtUserSecurity is reassigned to the count table here, so the empty check and the
                // count message below then refer to that table, not to the margin rows.
                if (AllRecords.Equals(true))
                {
                    lcSqlStr = "SELECT count(*) AS countrecords FROM srepclis WHERE srepclis.firmnumber = " + loLdClassLibrary.gcFirmnumber;
                    loLdClassLibrary.moDataadapter = new OracleDataAdapter(lcSqlStr, loLdClassLibrary.gcConn);
                    dtUserSecurity = new DataTable();
                    int lnSqlResult1 = loLdClassLibrary.moDataadapter.Fill(dtUserSecurity);
                    ds.Tables.Add(dtUserSecurity);
                }

                // Without AllRecords this tests the margin rows: no rows, including the
                // CurrentRecord 0 case, closes the connection, sets the no-data message and
                // returns null. With AllRecords the count query always yields one row, so this
                // branch is skipped.
                if (dtUserSecurity.Rows.Count == 0)
                {
                    if (loLdClassLibrary.gcConn.State.Equals(ConnectionState.Open))
                        loLdClassLibrary.gcConn.Close();
                    loLdClassLibrary.gcErrormessage = Resources.LanguageResources.GetDataServiceTaxInvoiceEntry_Validation2;
                    return null;
                }

                // The status is the record-count label followed by the row count of whichever
                // table dtUserSecurity last held; with AllRecords that count is 1.
                loLdClassLibrary.gcErrormessage = Resources.LanguageResources.RecordCounts + dtUserSecurity.Rows.Count.ToString();
                return ds;
            }
            catch (Exception e)
            {
                // Any exception ends with a null return, and gcErrormessage is left as it was
                // before the failure.
                int LineNum = 0;
                if (Regex.IsMatch(e.StackTrace, @":line \d+"))
                {


                    if (Regex.Match(e.StackTrace, @":line \d+").Index > 0)
                    {
                        LineNum = Convert.ToInt32(e.StackTrace.Substring(e.StackTrace.IndexOf(@":line ", 0) + 6));

                    }
                }
                return null;
            }
        }
        #endregion

        #region Grid Save method
        /// <summary>
        /// cCalledFor selects INSERT, DELETE or UPDATE, compared case-sensitively. The method
        /// returns a reply message, or null on the duplicate path when HasError does not class that
        /// text as an error. With no catch block, exceptions reach the caller, and the finally
        /// block closes the connection.
        /// </summary>
        public string odinMarginSave(Model.modOdionVarMarginParam modOdionVarMarginparam, string cCalledFor)
        {


            string lcSqlStr = string.Empty;
            StringBuilder lcTextToBl = new StringBuilder();
            DataTable dt = new DataTable();
            string lcReplyMessage = string.Empty;
            try
            {
                string lcErpCdName = "";
                string lcErpCdType = "";
                // The current user must be linked to an lderpmin3 row with the job name and code
                // type below; the user name is quote-escaped with SqlText.
                lcTextToBl.Append("SELECT lderpuser.usercode FROM lderpmin3 ");
                lcTextToBl.Append(string.Format(" INNER JOIN lderpuser ON lderpmin3.usercode = lderpuser.usercode  AND lderpmin3.srno = lderpuser.srno WHERE lderpuser.username = '{0}' ", SqlText(CurrUserObj.UserName)));
                lcTextToBl.Append(string.Format(" AND lderpmin3.jobname = '{0}' AND lderpmin3.cdtype = '{1}' "
                    , lcErpCdName, lcErpCdType));
                // The lookup runs through a separate dalLDClassLibrary built for the same user,
                // while the error read next comes from this class's loLdClassLibrary.
                DataTable lodtERPuserBranch = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcTextToBl.ToString(), true);
                string erpGetErrMess = loLdClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(erpGetErrMess)) { throw new Exception(erpGetErrMess); }
                // A null or empty result stops the save with an exception naming the job, before
                // any history entry is written.
                if (lodtERPuserBranch == null || lodtERPuserBranch.Rows.Count == 0)
                {
                    string errUserIds = Resources.LanguageResources.ERPJobDoesntExist + " : " + lcErpCdName + " [" + Resources.LanguageResources.ERPUserWithName + "]";
                    throw new Exception(errUserIds);
                }

                // For a group code A1 this yields A1 whatever the value of cCalledFor.
                string cCdCode = "" + modOdionVarMarginparam.icgroupcode + "" + (cCalledFor == "DELETE" ? "" : cCalledFor == "UPDATE" ? "" : "") + "";


                // The history entry is written before the action runs, so it is logged even if the
                // action then fails.
                int CommandName = 2118;
                new dalLDClassLibrary(CurrUserObj).OptionHistory("", cCdCode, CommandName, "SYSTEM", "", "", 0, true);

                // The INSERT path only queries srepclis and sets messages; it executes no DML.
                if (cCalledFor.Equals("INSERT"))
                {
                    lcTextToBl.Clear();
                    lcTextToBl.Append("SELECT srepclis.firmnumber, ");
                    lcTextToBl.Append("srepclis.icgroupcode codegroup,");
                    lcTextToBl.Append("srepclis.increp codes,");
                    lcTextToBl.Append("srepclis.company ");
                    lcTextToBl.Append("FROM srepclis ");
                    lcTextToBl.Append("WHERE srepclis.firmnumber = " + loLdClassLibrary.gcFirmnumber + "");
                    // The code is bound by name as :icgroupcode and right-padded to at least two
                    // characters, e.g. A is compared as "A ", while longer codes pass unchanged.
                    lcTextToBl.Append(" AND srepclis.icgroupcode = :icgroupcode ");  
                    lcTextToBl.Append(" AND 1 = 2");
                    OracleCommand loDupCmd = new OracleCommand(lcTextToBl.ToString(), loLdClassLibrary.gcConn);
                    loDupCmd.BindByName = true;
                    loDupCmd.Parameters.Add("icgroupcode", modOdionVarMarginparam.icgroupcode.PadRight(2, ' '));
                    loLdClassLibrary.moDataadapter = new OracleDataAdapter(loDupCmd);
                    int lnSqlResultI = loLdClassLibrary.moDataadapter.Fill(dt);
                    if (dt.Rows.Count > 0)
                    {
                        this.lcerrmsg = loLdClassLibrary.gcErrormessage = Resources.LanguageResources.Ord_Can_Delete_CodeDuplicate;
                        lcReplyMessage = Resources.LanguageResources.Ord_Can_Delete_CodeDuplicate;
                        if (ErrorHelper.HasError(this.lcerrmsg))
                            throw new Exception(this.lcerrmsg);
                        return null;
                    }

                    //Condition to check if data is already present or not
                    lcSqlStr = "SELECT srepclis.* FROM srepclis";
                    lcSqlStr = lcSqlStr + " WHERE srepclis.firmnumber='" + loLdClassLibrary.gcFirmnumber + "'";
                    lcSqlStr = lcSqlStr + " AND srepclis.icgroupcode = :icgroupcode";
                   
                    OracleCommand loExistCmd = new OracleCommand(lcSqlStr, loLdClassLibrary.gcConn);
                    loExistCmd.BindByName = true;
                    loExistCmd.Parameters.Add("icgroupcode", modOdionVarMarginparam.icgroupcode.PadRight(2, ' '));
                    loLdClassLibrary.moDataadapter = new OracleDataAdapter(loExistCmd);
                    dt = new DataTable();
                    int lnSqlResult = loLdClassLibrary.moDataadapter.Fill(dt);
                    // If no row matches, the connection is closed and the valid-code text is
                    // raised when HasError flags it; otherwise that text is returned as the reply.
                    if (dt.Rows.Count == 0)
                    {
                        if (loLdClassLibrary.gcConn.State.Equals(ConnectionState.Open))
                            loLdClassLibrary.gcConn.Close();


                        this.lcerrmsg = loLdClassLibrary.gcErrormessage = Resources.LanguageResources.ValidCode;
                        lcReplyMessage = Resources.LanguageResources.ValidCode;
                        if (ErrorHelper.HasError(this.lcerrmsg))
                            throw new Exception(this.lcerrmsg);

                    }
                    else
                    {
                        // If the row already exists, the reply wraps the code between the two
                        // resource texts, e.g. A1 gives the exists text, " A1 ", then the
                        // already-exists text. No exception is raised.
                        loLdClassLibrary.gcErrormessage = Resources.LanguageResources.ValidCodeAlreadExists + " " + modOdionVarMarginparam.icgroupcode + " " + Resources.LanguageResources.IndicatesThisRecordAlreadyExists;
                        lcReplyMessage = Resources.LanguageResources.ValidCodeAlreadExists + " " + modOdionVarMarginparam.icgroupcode + " " + Resources.LanguageResources.IndicatesThisRecordAlreadyExists;

                    }
                }
                else
                {
                    if (cCalledFor.Equals("DELETE"))
                    {
                        // The DELETE removes a row only when both the group code and the supplied
                        // margin value match; a mismatched margin deletes nothing and raises no
                        // error.
                        lcSqlStr = "DELETE FROM srepclis";
                        lcSqlStr = lcSqlStr + " WHERE  firmnumber =" + loLdClassLibrary.gcFirmnumber + " AND icgroupcode = :icgroupcode AND  invarmargin = :invarmargin";
                    }
                    else if (cCalledFor.Equals("UPDATE"))
                    {
                        // The UPDATE sets the margin for that group code within the firm. Any
                        // other cCalledFor value leaves the command text empty when it reaches
                        // ExecuteNonQuery.
                        lcSqlStr = " UPDATE srepclis ";
                        lcSqlStr = lcSqlStr + " SET srepclis.invarmargin= :invarmargin";
                        lcSqlStr = lcSqlStr + " WHERE srepclis.firmnumber='" + loLdClassLibrary.gcFirmnumber + "'";
                        lcSqlStr = lcSqlStr + " AND srepclis.icgroupcode = :icgroupcode";
                    }

                    using (OracleCommand loDmlCmd = new OracleCommand(lcSqlStr, loLdClassLibrary.gcConn))
                    {
                        loDmlCmd.BindByName = true;
                        // Both parameters are always bound by name, and each statement uses both.
                        // A null invarmargin is sent as DBNull, so for DELETE it matches no row,
                        // because equality with NULL is never true.
                        loDmlCmd.Parameters.Add("icgroupcode", modOdionVarMarginparam.icgroupcode.PadRight(2, ' '));
                        loDmlCmd.Parameters.Add("invarmargin", (object)modOdionVarMarginparam.invarmargin ?? DBNull.Value);
                        // Reopens the shared connection when it is closed, e.g. after an earlier
                        // call on this instance has run its finally block.
                        if (!loLdClassLibrary.gcConn.State.Equals(ConnectionState.Open))
                            loLdClassLibrary.gcConn.Open();
                        loDmlCmd.ExecuteNonQuery();
                    }
                    this.lcerrmsg = loLdClassLibrary.gcErrormessage;

                    // The out parameter makes HasError overwrite lcerrmsg, replacing the value set
                    // on the previous line.
                    if (ErrorHelper.HasError(loLdClassLibrary.gcErrormessage, out this.lcerrmsg))
                        throw new Exception(this.lcerrmsg);

                    // On success, gcErrormessage becomes the code joined to the action, e.g. A1
                    // and UPDATE give A1UPDATE; the reply wraps the action name in the operation
                    // resource texts.
                    loLdClassLibrary.gcErrormessage = "" + modOdionVarMarginparam.icgroupcode + "" + cCalledFor + "";
                    lcReplyMessage = Resources.LanguageResources.Operation + cCalledFor + Resources.LanguageResources.OperationSuccessfulMsg;


                }
                return lcReplyMessage;

            }
            finally
            {
                // Runs on every exit, including exceptions and early returns.
                if (loLdClassLibrary.gcConn.State.Equals(ConnectionState.Open))
                    loLdClassLibrary.gcConn.Close();
            }
        }
        #endregion
    }
}
