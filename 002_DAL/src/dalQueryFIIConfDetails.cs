/*
 * Reads and writes FII confirmation cycle records for the firm of the current user.
 * GetQueryFIIConfMasterView joins the cycle table with financial-year, owner and client tables and
 * filters it one of three ways. It executes the query with two cursor parameters, then appends UDF
 * header, year-date and format tables; the format table is filtered by the first result row.
 * GetQueryFIIConfUpdate writes an option-history entry, then either uploads a file and calls the
 * insert procedure or calls the delete procedure, returning a status string. Queries on the cycle,
 * year and format tables are restricted to the user's firm.
 */
using System;
using System.Data;
using System.Data.Common;

using Model;

using Microsoft.Practices.EnterpriseLibrary.Data;


namespace DAL
{
    public class dalQueryFIIConfDetails : DalDispose
    {
        #region Constructors

        /// <summary>
        /// Database chosen from the current user in the constructor and used for every command.
        /// </summary>
        private Database _db;
        /// <summary>
        /// Library object used by GetQueryFIIConfUpdate for connection setup, the upload and its
        /// error text; the view method declares its own local object of the same name instead.
        /// </summary>
        Ldcommon.ldclasslibrary ldlib = null;

        /// <summary>
        /// The user is stored before GetDatabase because the database is chosen from it.
        /// </summary>
        public dalQueryFIIConfDetails(modUser vCurrUserObj)
        {
            ldlib = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            _db = DBHelper.GetDatabase(CurrUserObj);
        }

        #endregion

        #region Properties

        private Model.modUser CurrUserObj { get; set; }

        #endregion

        #region Methods
        
        /// <summary>
        /// Returns the main result followed by UDF headers, the firm's IOWNDATE and a format table,
        /// in that order, and callers read them by position. Count is always set to zero.
        /// </summary>
        public DataSet GetQueryFIIConfMasterView(int? vRecordnumber, bool AllRecords, out int Count,
                                                  bool SearchRecord, string lcOownCode, string lcSegment, int lnFormatNumber)
        {
            DataSet MasterDataSet = new DataSet();
            DataTable dtUdfHeaders = new DataTable();
            DbCommand _dbCommand = null;
            // Shadows the field: the connection opened here is released in the finally block on
            // this local object, not on the field.
            Ldcommon.ldclasslibrary ldlib = new Ldcommon.ldclasslibrary();
            string Conval = DBConnection.Initconnection(CurrUserObj, ldlib, "");

            string SqlStr = string.Empty;

            try
            {
                Count = 0;

                // Select-list positions matter: the format lookup below reads columns 0, 5 and 6
                // of the first row, which are RECORDNUMBER, ICSEGMENT and ICOWNNAME.
                SqlStr = "SELECT A.RECORDNUMBER RECORDNUMBER, A.INFORMATNUMBER INFORMATNUMBER, A.IFIRMNUMBER IFIRMNUMBER, A.FINANCIALYEAR FINANCIALYEAR, ";
                SqlStr += "A.ICCLIENTCODE ICCLIENTCODE, A.ICSEGMENT ICSEGMENT, C.INOWNNAME ICOWNNAME, A.IEMAILBODY IEMAILBODY, A.REPORTNAME REPORTNAME, ";
                SqlStr += "A.CREATEDBY \"` CREATEDBY \", A.CREATEDATE CREATEDATE, A.actonsent ACTONSENT,  A.ntstatus NTSTATUS, A.CROSSTRYINGCONF \"`CROSSTRYINGCONF\", ";
                SqlStr += "A.CROSSTRYINGPOS \"` CROSSTRYINGPOS \", A.CROSSTRYINGDATE \"` CROSSTRYINGDATE \" , A.CROSSNEXTTRYINGCONF \"` CROSSNEXTTRYINGCONF \", ";
                SqlStr += "A.CROSSNEXTTRYINGPOS \"` CROSSNEXTTRYINGPOS \", A.CROSSNEXTTRYINGDATE \"` CROSSNEXTTRYINGDATE \" , A.CUT* ";
                SqlStr += "FROM QUERYFIIBINFORMATCYCLE A, LD_FINANCIALYEAR B, LD_OWNCODE C, CLIENT1 D ";
                // The owner join is fixed to code 'INDIA', and the client join keys on client
                // code, so cycle rows with no matching CLIENT1 entry are not returned.
                SqlStr += "WHERE A.IFIRMNUMBER = B.IFIRMNUMBER AND A.FINANCIALYEAR = B.INFINYEAR AND C.INOWNCODE = 'INDIA' ";
                SqlStr += "AND A.ICCLIENTCODE = D.CCD1 ";
                // No record number: list the firm's records in years flagged 'U' that pass the
                // operator filter.
                if (vRecordnumber == null)
                {

                    SqlStr = SqlStr + "AND A.IFIRMNUMBER = '" + CurrUserObj.FirmNumber + "' ";
                    SqlStr += "AND B.EXPIREDFLAG = 'U' ";
                    SqlStr += ldlib.Loginoperatorfilter("A", "B", 1, true);
                    SqlStr += "--Symp-Bypass-Filter-List ";
                    if (!AllRecords)
                    {
                        SqlStr = SqlStr + "AND A.TRADETERMFLAG IN ('NSEC','NSCPT','NSECO','NSOPT7','NSOPT6','NSOPT5','NSOPT4','NSOPT3','NSOPT2','NSOPT1','NSOPT','NSPTL', 'NSCAA') ";
                    }
                    // The list query and a second query of record numbers from
                    // QUERYFIICONFHEADERS, under the same firm, year and operator filters, are
                    // handed to QueryCreator, whose result becomes the command text.
                    SqlStr = DBHelper.QueryCreator(new string[] { SqlStr, "SELECT A.RECORDNUMBER FROM QUERYFIICONFHEADERS A,LD_FINANCIALYEAR B "
                                                  + "WHERE A.IFIRMNUMBER = '" + CurrUserObj.FirmNumber + "' "
                                                  + "AND A.IFIRMNUMBER = B.IFIRMNUMBER "
                                                  + "AND A.FINANCIALYEAR = B.INFINYEAR "
                                                  + "AND B.EXPIREDFLAG = 'U' "
                                                  + ldlib.Loginoperatorfilter("A", "B", 1, true) });
                }
                else
                {

                    // SearchRecord finds a record by client code, segment and format number;
                    // otherwise the single record with vRecordnumber is fetched.
                    if (SearchRecord)
                    {
                        SqlStr = SqlStr + "AND A.IFIRMNUMBER = '" + CurrUserObj.FirmNumber + "' ";
                        SqlStr += "AND B.EXPIREDFLAG = 'U' ";
                        SqlStr += ldlib.Loginoperatorfilter("A", "B", 1, true);
                        // Null values become empty strings and single quotes are doubled, so an
                        // apostrophe in a name stays inside the literal.
                        SqlStr = SqlStr + "AND A.ICCLIENTCODE='" + (lcOownCode ?? "").Replace("'", "''") + "' ";
                        SqlStr = SqlStr + "AND A.ICSEGMENT='" + (lcSegment ?? "").Replace("'", "''") + "' "
                        + "AND A.FORMATNUMBER=" + lnFormatNumber.ToString();

                    }
                    else
                    {

                        SqlStr = SqlStr + "AND A.IFIRMNUMBER = '" + CurrUserObj.FirmNumber + "' ";
                        SqlStr += "AND B.EXPIREDFLAG = 'U' ";
                        SqlStr += ldlib.Loginoperatorfilter("A", "B", 1, true);

                        // The int? prints as its number, e.g. 42 gives RECORDNUMBER=42.
                        SqlStr = SqlStr + "AND A.RECORDNUMBER=" + vRecordnumber + "";
                    }
                }

                _dbCommand = _db.GetSqlStringCommand(SqlStr);
                string ALOPHistoryFilterQuery = "";
                // A history entry with an empty detail text is written before execution.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("LoginScreen", ALOPHistoryFilterQuery, 1619, "S", "", "", 0, true, 1);
                // Cursor parameters are added before ExecuteDataSet; _dbCommand is passed by ref,
                // so the command left in the variable is the one executed and disposed.
                DBHelper.AddCursor(ref _dbCommand, "AAC");
                DBHelper.AddCursor(ref _dbCommand, "AAF");

                MasterDataSet = _db.ExecuteDataSet(_dbCommand);

                SqlStr = "";

                // UDF header names for application 458, upper-cased and in UDFORDER order.
                SqlStr += "SELECT upper(UDFNAME) ID ";
                SqlStr += "FROM LD_HEADERS ";
                SqlStr += "WHERE IAPPNO= 458 ";
                SqlStr += "AND EXPIREDFLAG = 'U' ";
                SqlStr += "AND UDFTYPE = 'N' ";
                SqlStr += "ORDER BY UDFORDER ";

                dtUdfHeaders = new dalLDClassLibrary(CurrUserObj).LD_DataTable(SqlStr, true);
                MasterDataSet.Tables.Add(dtUdfHeaders);

                SqlStr = "";
                // IOWNDATE for every financial-year row of the firm, not only the unexpired ones.
                SqlStr += "SELECT IOWNDATE FROM LD_FINANCIALYEAR ";
                SqlStr = SqlStr + "WHERE IFIRMNUMBER = '" + CurrUserObj.FirmNumber + "' ";

                dtUdfHeaders = new dalLDClassLibrary(CurrUserObj).LD_DataTable(SqlStr, true);
                MasterDataSet.Tables.Add(dtUdfHeaders);

                // Format details are looked up from the first main row only, with each value
                // null-safe and quote-doubled; DBNull converts to an empty string.
                if (MasterDataSet.Tables[0].Rows.Count > 0)
                {
                    SqlStr = "";
                    SqlStr += "SELECT A.INFORMATNUMBER, A.INFORMATNAME, A.IEMAILSUBJECT ";
                    SqlStr += "FROM QUERYFIIBINFORMAT A ";
                    SqlStr += "WHERE A.EXPIREDFLAG = 'U' ";
                    SqlStr = SqlStr + "AND A.IFIRMNUMBER = '" + CurrUserObj.FirmNumber + "' ";
                    SqlStr = SqlStr + "AND A.RECORDNUMBER = '" + (MasterDataSet.Tables[0].Rows[0][0]?.ToString() ?? "").Replace("'", "''") + "' AND A.ICSEGMENT = '" + (MasterDataSet.Tables[0].Rows[0][5]?.ToString() ?? "").Replace("'", "''") + "' ";
                    SqlStr = SqlStr + "AND A.ICOWNNAME = '" + (MasterDataSet.Tables[0].Rows[0][6]?.ToString() ?? "").Replace("'", "''") + "' ";

                    dtUdfHeaders = new dalLDClassLibrary(CurrUserObj).LD_DataTable(SqlStr, true);
                    MasterDataSet.Tables.Add(dtUdfHeaders);
                }
                else
                {
                    SqlStr = "";
                    SqlStr += "SELECT A.INFORMATNUMBER, A.INFORMATNAME, A.IEMAILSUBJECT ";
                    SqlStr += "FROM QUERYFIIBINFORMAT A ";
                    SqlStr += "WHERE A.EXPIREDFLAG = 'U' ";
                    SqlStr = SqlStr + "AND A.IFIRMNUMBER = '" + CurrUserObj.FirmNumber + "' ";
                    // 1 = 2 matches nothing, so an empty table with the same columns is still
                    // appended and the table positions match the row-found path.
                    SqlStr += "AND 1 = 2 ";

                    dtUdfHeaders = new dalLDClassLibrary(CurrUserObj).LD_DataTable(SqlStr, true);
                    MasterDataSet.Tables.Add(dtUdfHeaders);
                }
            }
            finally
            {
                // Runs on every path, disposing the command and releasing the local connection
                // context; exceptions still reach the caller.
                if (_dbCommand != null) _dbCommand.Dispose();
                DBConnection.Kill(ldlib);
            }

            return MasterDataSet;
        }

        /// <summary>
        /// Applies New, Edit or Delete to one configuration record and returns a status message;
        /// failures come back as text starting with 'Task failed. ' instead of being thrown.
        /// </summary>
        public string GetQueryFIIConfUpdate(QueryFIIConfDetailsParam vQueryFIIConfDetailsParam,
           string filePath, string fileName, GetDirPath tcOutputlocation, string UserAction)
        {
            string lcCustomErrMsg = null;
            DbCommand vCommand = null;


            try
            {
                // The non-short-circuit | evaluates both comparisons and gives the same result as
                // ||. New and Edit share the insert procedure.
                if ((UserAction == "New") | (UserAction == "Edit"))
                {
                    // The history text joins the client code and the format number with the word
                    // INSERT or UPDATE.
                    string UserActionHistoryQry = "icclientcode = " + vQueryFIIConfDetailsParam.icclientcode + "' AND informatnumber = '" + vQueryFIIConfDetailsParam.informatnumber + "'" + (UserAction == "New" ? "INSERT" : "UPDATE");
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("LoginScreen", UserActionHistoryQry, 1619, "S", "", "", 0, true, 1);
                    // Connection setup uses the field library object, which the upload also uses
                    // and the finally block releases.
                    string Conval = DBConnection.Initconnection(CurrUserObj, ldlib, "");

                    // filePath and fileName are concatenated without a separator, so filePath must
                    // already end with one.
                    ftpservertransfer.WebRequestput.Serverfileupload("", filePath + fileName, fileName, ldlib);
                    string tcErrormsg = ldlib.gcErrormessage;
                    // An upload error is raised as an exception, so the procedure is skipped and
                    // the message is returned by the catch.
                    if (ErrorHelper.HasError(tcErrormsg))
                        throw new Exception(tcErrormsg);


                    vCommand = _db.GetStoredProcCommand("SPX_QUERYFIICONF_INSERT");

                    // String parameters whose names must match those of SPX_QUERYFIICONF_INSERT;
                    // the report name is the uploaded file name and the party path is the output
                    // directory.
                    _db.AddInParameter(vCommand, "ifirmnumber", DbType.String, vQueryFIIConfDetailsParam.icfirmnumber);
                    _db.AddInParameter(vCommand, "financialyear", DbType.String, vQueryFIIConfDetailsParam.icfinancialyear);
                    _db.AddInParameter(vCommand, "iccltcode", DbType.String, vQueryFIIConfDetailsParam.icclientcode);
                    _db.AddInParameter(vCommand, "icsegment", DbType.String, vQueryFIIConfDetailsParam.icsegment);
                    _db.AddInParameter(vCommand, "vinformatnumber", DbType.String, vQueryFIIConfDetailsParam.informatnumber);
                    _db.AddInParameter(vCommand, "icemaiilbody", DbType.String, vQueryFIIConfDetailsParam.icemailbody);

                    _db.AddInParameter(vCommand, "vreportname", DbType.String, fileName);
                    _db.AddInParameter(vCommand, "vpartypath", DbType.String, tcOutputlocation.DirPath);

                }
                else if (UserAction == "Delete")
                {
                    string UserActionHistoryQry = "icclientcode = " + vQueryFIIConfDetailsParam.icclientcode +
                                                  "' AND informatnumber = '" + vQueryFIIConfDetailsParam.informatnumber +
                                                  "', AND DELETE";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("LoginScreen", UserActionHistoryQry, 1619, "S", "", "", 0, true, 1);
                    // Delete skips the upload and passes only the five key values.
                    vCommand = _db.GetStoredProcCommand("SPX_QUERYFIICONF_DELETE");

                    _db.AddInParameter(vCommand, "ifirmnumber", DbType.String, vQueryFIIConfDetailsParam.icfirmnumber);
                    _db.AddInParameter(vCommand, "financialyear", DbType.String, vQueryFIIConfDetailsParam.icfinancialyear);
                    _db.AddInParameter(vCommand, "iccltcode", DbType.String, vQueryFIIConfDetailsParam.icclientcode);
                    _db.AddInParameter(vCommand, "icsegment", DbType.String, vQueryFIIConfDetailsParam.icsegment);
                    _db.AddInParameter(vCommand, "vinformatnumber", DbType.String, vQueryFIIConfDetailsParam.informatnumber);

                }

                int rowsAffected = _db.ExecuteNonQuery(vCommand);

                // Returned whatever row count ExecuteNonQuery reports.
                lcCustomErrMsg = "Record updated successfully.";

                return lcCustomErrMsg;
            }
            catch (Exception e)
            {
                // The exception is not rethrown here; only its message reaches the caller.
                lcCustomErrMsg = "Task failed. " + e.Message;

            }
            finally
            {
                if (vCommand != null) vCommand.Dispose();
                DBConnection.Kill(ldlib);
            }
            return lcCustomErrMsg;
        }
        #endregion
    }
}
