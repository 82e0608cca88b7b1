/*
 * Reads and saves scrip charges exception rows for the current user's firm in Oracle. The
 * constructor resolves the Enterprise Library `Database` and runs `DBConnection.Initconnection`
 * with the shared `ldclasslibrary`. Each read builds its SQL by concatenating the firm number from
 * `CurrUserObj`. `tcOption` "FOCUS" picks a grouped query over `T_SCRIPCHARGESEXCEPTION` alone and
 * the procedure `SP_SCRIPCHARGESEXCEPTIONUPDATE`; any other value joins `T_SCRIP` and uses
 * `SP_SCRIPCHARGESEXCEPTIONUPDt`. Search and save first write an option-history entry through
 * `dalLDClassLibrary`, then do their database work. Search reads `gcErrormessage` from the shared
 * `ldclasslibrary` to decide between returning rows and throwing.
 */
#region USING DIRECTIVES
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;

using alderia.Classes.Utility;
using Oracle.ManagedDataAccess.Client;

using Microsoft.Practices.EnterpriseLibrary;
using Microsoft.Practices.EnterpriseLibrary.Data;

using Model;

using Ldcommon;
using DAL;
#endregion

namespace DAL
{
    /// <summary>
    /// Instances are bound to one user: the database and the history writers are all derived from
    /// the `modUser` given to the constructor.
    /// </summary>
    public class dalScripChargesException
    {
        /// <summary>
        /// Database resolved once from the user in the constructor. Listing reads and both update
        /// procedures run through it; search runs through `dalLDClassLibrary.LD_DataTable` instead.
        /// </summary>
        private Database cMyDB;
        private modUser mCurrUserObj;
        /// <summary>
        /// Shared with `DBConnection.Initconnection` in the constructor. `SearchScripChgsException`
        /// later reads its `gcErrormessage` to classify an empty or failed search.
        /// </summary>
        private ldclasslibrary clsLDCommon = null;
        #region CONSTRUCTOR
        /// <summary>
        /// The user must be stored before `DBHelper.GetDatabase` runs, because that call reads it
        /// back through the `CurrUserObj` property.
        /// </summary>
        public dalScripChargesException(modUser vCurrUserObj)
        {
            //The following class "ldclasslibrary" is used for Error Handling
            //where every BL or
            //DAL should have an declaration
            clsLDCommon = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            cMyDB = DBHelper.GetDatabase(CurrUserObj);
            string lcConnectionError = DBConnection.Initconnection(CurrUserObj, clsLDCommon, "");
        }
        #endregion

        #region USER CURRENT INFO
        private modUser CurrUserObj
        {
            get { return mCurrUserObj; }
            set { mCurrUserObj = value; }
        }
        #endregion

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal; for example
        /// AB'C becomes AB''C. A null input stays null, and string concatenation turns null into
        /// empty text.
        /// </summary>
        private static string SqlText(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }

        #region GET Scrip Charges Exception DETAILS
        //Fills the Data Set with Scrip Charges Exception
        public DataSet GetScripChgsException(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcExchCode, string lcScripCode, DateTime ldStart_date, string tcOption)
        {
            // Builds one of six query shapes, chosen by `tcOption`, by whether `vRecordnumber` has
            // a value, and by `SearchRecord`, then runs it as a `DataSet`. `Count` is set to 0
            // before any query is built, and this method assigns it no other value.
            DataSet dsSeriesInterLogicException = new DataSet();
            DbCommand dbCommand = null;
            string lcquery = string.Empty;
            // Falls back to "INDIA" when the user has no country. The value is used only by the
            // non-FOCUS lookups that have a record number.
            string lcCountry = CurrUserObj.Country == null ? "INDIA" : CurrUserObj.Country;

            try
            {
                Count = 0;
                // FOCUS rows are grouped by the charge columns, exchange and scrip. Each group
                // reports its lowest record number and earliest start date. An open end date
                // becomes '*' through NVL before MAX is taken.
                if (tcOption == "FOCUS")
                {
                    lcquery = " SELECT TO_CHAR(MIN(RECORDNUMBER)) RECNO,ICEXCHCODE,ICSCRIPCODE,TO_CHAR(MIN(IDSTARTDATE),'DD/MM/YYYY') IDSTARTDATE";
                    lcquery = lcquery + " ,MAX(NVL(TO_CHAR(IDENDDATE,'DD/MM/YYYY'),'*') )IDENDDATE ";
                    lcquery = lcquery + " ,ICBOOKTYPECODE,ICCHARGECODE,INBALANCEVALUE,TO_CHAR(IDRECORDDATE,'DD/MM/YYYY')IDRECORDDATE ";
                    lcquery = lcquery + " , INPURCHASERATE,INONLYLEDGERCREDIT,INBLOCKPERCENTAGE,INCUTOFFRATE";
                    lcquery = lcquery + " , ICCUTOFFTIME,INONLYPOACLIENTS";
                    lcquery = lcquery + " FROM T_SCRIPCHARGESEXCEPTION ";
                    lcquery = lcquery + " WHERE ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                    // With no record number this is a listing. ROWNUM sits in the WHERE clause, so
                    // the 100-row limit applies to source rows before GROUP BY; 100 rows can
                    // therefore fold into fewer groups.
                    if (!vRecordnumber.HasValue)
                    {
                        lcquery = lcquery + " AND ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                        if (!AllRecords)
                            lcquery = lcquery + " AND ROWNUM <= 100";
                        lcquery = lcquery + " GROUP BY ICBOOKTYPECODE,ICCHARGECODE,INBALANCEVALUE";
                        lcquery = lcquery + " , INPURCHASERATE,INONLYLEDGERCREDIT,INBLOCKPERCENTAGE,INCUTOFFRATE  ";
                        lcquery = lcquery + " , ICCUTOFFTIME,INONLYPOACLIENTS,IDRECORDDATE,ICEXCHCODE,ICSCRIPCODE  ";
                        // The built text and a firm filter are passed to `DBHelper.QueryCreator`,
                        // and its result replaces the query.
                        lcquery = DBHelper.QueryCreator(new string[] { lcquery, " AND ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'" });
                    }
                    else
                    {
                        // Only the presence of a record number matters in this branch. The row is
                        // found by scrip code and start date. The "dd/MMM/yyyy" pattern gives a
                        // two-digit day, the current culture's abbreviated month name and a
                        // four-digit year.
                        if (SearchRecord)
                        {
                            lcquery = lcquery + " AND ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                            lcquery = lcquery + " AND ICSCRIPCODE = '" + SqlText(lcScripCode) + "'";
                            lcquery = lcquery + " AND IDSTARTDATE = '" + ldStart_date.ToString("dd/MMM/yyyy") + "'";
                            lcquery = lcquery + " GROUP BY ICBOOKTYPECODE,ICCHARGECODE,INBALANCEVALUE";
                            lcquery = lcquery + " , INPURCHASERATE,INONLYLEDGERCREDIT,INBLOCKPERCENTAGE,INCUTOFFRATE  ";
                            lcquery = lcquery + " , ICCUTOFFTIME,INONLYPOACLIENTS,IDRECORDDATE,ICEXCHCODE,ICSCRIPCODE  ";
                        }
                        else
                        {
                            lcquery = lcquery + " AND ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                            // The nullable int has a value here, so it is written into the SQL as
                            // its plain number.
                            lcquery = lcquery + " AND RECORDNUMBER = " + vRecordnumber;
                            lcquery = lcquery + " GROUP BY ICBOOKTYPECODE,ICCHARGECODE,INBALANCEVALUE";
                            lcquery = lcquery + " , INPURCHASERATE,INONLYLEDGERCREDIT,INBLOCKPERCENTAGE,INCUTOFFRATE  ";
                            lcquery = lcquery + " , ICCUTOFFTIME,INONLYPOACLIENTS,IDRECORDDATE,ICEXCHCODE,ICSCRIPCODE  ";
                        }
                    }
                }
                else
                {
                    // Non-FOCUS rows are not grouped. Each exception row is joined to `T_SCRIP` on
                    // country, exchange and scrip, so an exception with no matching `T_SCRIP` row
                    // is left out.
                    lcquery = " SELECT TO_CHAR(RECORDNUMBER) RECNO,ICEXCHCODE,ICSCRIPCODE,TO_CHAR(IDSTARTDATE,'DD/MM/YYYY') IDSTARTDATE";
                    lcquery = lcquery + " ,NVL(TO_CHAR(IDENDDATE,'DD/MM/YYYY'),'*') IDENDDATE ";
                    lcquery = lcquery + " ,ICBOOKTYPECODE,ICCHARGECODE,INBALANCEVALUE,TO_CHAR(IDRECORDDATE,'DD/MM/YYYY')IDRECORDDATE ";
                    lcquery = lcquery + " , INPURCHASERATE,INONLYLEDGERCREDIT,INBLOCKPERCENTAGE,INCUTOFFRATE";
                    lcquery = lcquery + " , ICCUTOFFTIME,INONLYPOACLIENTS";
                    lcquery = lcquery + " FROM T_SCRIPCHARGESEXCEPTION a ";
                    lcquery = lcquery + ", T_SCRIP b ";
                    if (!vRecordnumber.HasValue)
                    {
                        lcquery = lcquery + " WHERE a.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                        lcquery = lcquery + " and a.iccountryname = b.iccountryname";
                        lcquery = lcquery + " and a.ICEXCHCODE = b.ICEXCHCODE";
                        lcquery = lcquery + " and a.ICSCRIPCODE = b.ICSCRIPCODE";
                        // In this join query ROWNUM limits the joined rows to the first 100 the
                        // database produces.
                        if (!AllRecords)
                            lcquery = lcquery + " AND ROWNUM <= 100";
                        lcquery = DBHelper.QueryCreator(new string[] { lcquery, " AND a.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'" });
                    }
                    else
                    {
                        if (SearchRecord)
                        {
                            lcquery = lcquery + " WHERE a.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                            lcquery = lcquery + " and a.iccountryname = b.iccountryname";
                            lcquery = lcquery + " and a.ICEXCHCODE = b.ICEXCHCODE";
                            lcquery = lcquery + " and a.ICSCRIPCODE = b.ICSCRIPCODE";
                            // The country filter is added only when a record number is given; the
                            // listing branch returns every country for the firm.
                            lcquery = lcquery + " and a.iccountryname = '" + lcCountry + "'";
                            // Exchange and scrip codes pass through `SqlText` because they are
                            // placed inside quoted literals.
                            lcquery = lcquery + " AND a.ICEXCHCODE = '" + SqlText(lcExchCode) + "'";
                            lcquery = lcquery + " AND a.ICSCRIPCODE = '" + SqlText(lcScripCode) + "'";
                            lcquery = lcquery + " AND a.IDSTARTDATE = '" + ldStart_date.ToString("dd/MMM/yyyy") + "'";
                        }
                        else
                        {
                            lcquery = lcquery + " WHERE a.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                            lcquery = lcquery + " and a.iccountryname = b.iccountryname";
                            lcquery = lcquery + " and a.ICEXCHCODE = b.ICEXCHCODE";
                            lcquery = lcquery + " and a.ICSCRIPCODE = b.ICSCRIPCODE";
                            lcquery = lcquery + " and a.iccountryname = '" + lcCountry + "'";
                            lcquery = lcquery + " AND a.RECORDNUMBER = " + vRecordnumber;
                        }
                    }
                }
                // The command is disposed in `finally` whether or not `ExecuteDataSet` throws.
                // Exceptions are not caught here, so they reach the caller.
                dbCommand = cMyDB.GetSqlStringCommand(lcquery);

                // Two cursor parameters are attached to the text command through
                // `DBHelper.AddCursor` before it runs.
                DBHelper.AddCursor(ref dbCommand, "cur1");
                DBHelper.AddCursor(ref dbCommand, "cur2");
                dsSeriesInterLogicException = cMyDB.ExecuteDataSet(dbCommand);
            }
            finally
            {
                if (dbCommand != null)
                    dbCommand.Dispose();
            }
            return dsSeriesInterLogicException;
        }
        #endregion
        /// <summary>
        /// Looks up rows whose scrip code starts with `tcSubString`, after logging the search in
        /// history. Empty results or flagged errors become an exception with the text "No Record
        /// Found".
        /// </summary>
        public DataTable SearchScripChgsException(string tcMainString, string tcSubString, string tcOption)
        {
            DataTable dgTable = null;
            string lcCountry = CurrUserObj.Country == null ? "INDIA" : CurrUserObj.Country;
            string lcQuery = string.Empty;
            string lcErrormessage = string.Empty;

            try
            {
                // The history menu id is 2712 for FOCUS and 1641 otherwise. The history call is
                // made before the query, so it happens even when the search later throws.
                if (tcOption == "FOCUS")
                {

                    #region LOGS TO HISTORY
                    dalLDClassLibrary dalHistory = new dalLDClassLibrary(CurrUserObj);
                    dalHistory.OptionHistory("Scrip Charges Exception", "Scrip Charges Exception - Online", 2712, "ONLINE", "", "", 0, true);
                    #endregion

                    lcQuery = " SELECT TO_CHAR(MIN(RECORDNUMBER)) RECORDNUMBER,ICEXCHCODE,ICSCRIPCODE,TO_CHAR(MIN(IDSTARTDATE),'DD/MM/YYYY') IDSTARTDATE";
                    lcQuery = lcQuery + " ,MAX(NVL(TO_CHAR(IDENDDATE,'DD/MM/YYYY'),'*') )IDENDDATE ";
                    lcQuery = lcQuery + " ,ICBOOKTYPECODE,ICCHARGECODE,INBALANCEVALUE,TO_CHAR(IDRECORDDATE,'DD/MM/YYYY')IDRECORDDATE ";
                    lcQuery = lcQuery + " , INPURCHASERATE,INONLYLEDGERCREDIT,INBLOCKPERCENTAGE,INCUTOFFRATE";
                    lcQuery = lcQuery + " , ICCUTOFFTIME,INONLYPOACLIENTS";
                    lcQuery = lcQuery + " FROM T_SCRIPCHARGESEXCEPTION ";
                    lcQuery = lcQuery + " WHERE ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                    if (!string.IsNullOrEmpty(tcSubString))
                    {
                        // The LIKE pattern matches by prefix: a `tcSubString` of "AB" gives 'AB%',
                        // which matches every scrip code that begins with AB. Empty or null input
                        // adds no filter.
                        lcQuery = lcQuery + " AND ICSCRIPCODE like '" + SqlText(tcSubString) + "%'";
                    }
                    if (!string.IsNullOrEmpty(tcMainString))
                    {
                        // `tcMainString` is compared with the firm number and combined by AND with
                        // the current user's firm. Any other value therefore returns no rows.
                        lcQuery = lcQuery + " AND ICFIRMNUMBER = '" + SqlText(tcMainString) + "'";
                    }
                    lcQuery = lcQuery + " GROUP BY ICBOOKTYPECODE,ICCHARGECODE,INBALANCEVALUE";
                    lcQuery = lcQuery + " , INPURCHASERATE,INONLYLEDGERCREDIT,INBLOCKPERCENTAGE,INCUTOFFRATE";
                    lcQuery = lcQuery + " , ICCUTOFFTIME,INONLYPOACLIENTS,IDRECORDDATE,ICEXCHCODE,ICSCRIPCODE";
                }
                else
                {

                    #region LOGS TO HISTORY
                    dalLDClassLibrary dalHistory = new dalLDClassLibrary(CurrUserObj);
                    dalHistory.OptionHistory("Scrip Charges Exception", "Scrip Charges Exception - Search", 1641, "ONLINE", "", "", 0, true);
                    #endregion

                    lcQuery = " SELECT TO_CHAR(RECORDNUMBER) RECORDNUMBER,ICEXCHCODE,ICSCRIPCODE,TO_CHAR(IDSTARTDATE,'DD/MM/YYYY') IDSTARTDATE";
                    lcQuery = lcQuery + " ,NVL(TO_CHAR(IDENDDATE,'DD/MM/YYYY'),'*') IDENDDATE ";
                    lcQuery = lcQuery + " ,ICBOOKTYPECODE,ICCHARGECODE,INBALANCEVALUE,TO_CHAR(IDRECORDDATE,'DD/MM/YYYY')IDRECORDDATE ";
                    lcQuery = lcQuery + " , INPURCHASERATE,INONLYLEDGERCREDIT,INBLOCKPERCENTAGE,INCUTOFFRATE";
                    lcQuery = lcQuery + " , ICCUTOFFTIME,INONLYPOACLIENTS";
                    lcQuery = lcQuery + " FROM T_SCRIPCHARGESEXCEPTION a ";
                    lcQuery = lcQuery + ", T_SCRIP b ";
                    lcQuery = lcQuery + " WHERE a.ICFIRMNUMBER = '" + CurrUserObj.FirmNumber + "'";
                    lcQuery = lcQuery + " and a.iccountryname = b.iccountryname";
                    lcQuery = lcQuery + " and a.ICEXCHCODE = b.ICEXCHCODE";
                    lcQuery = lcQuery + " and a.ICSCRIPCODE = b.ICSCRIPCODE";
                    if (!string.IsNullOrEmpty(tcSubString))
                    {
                        lcQuery = lcQuery + " AND a.ICSCRIPCODE like '" + SqlText(tcSubString) + "%'";
                    }
                    if (!string.IsNullOrEmpty(tcMainString))
                    {
                        lcQuery = lcQuery + " AND a.ICFIRMNUMBER = '" + SqlText(tcMainString) + "'";
                    }
                }
                // The query runs through a new `dalLDClassLibrary`, but the error text is then
                // read from this class's own `clsLDCommon`.
                dgTable = (new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcQuery, true));

                lcErrormessage = clsLDCommon.gcErrormessage;
                // Three outcomes. With no error text, an empty table throws "No Record Found".
                // With error text that `ErrorHelper.HasError` flags, the method throws. With error
                // text it does not flag, the table is returned even if it is empty.
                if (dgTable.Rows.Count <= 0 || !string.IsNullOrWhiteSpace(lcErrormessage))
                {
                    if (!(string.IsNullOrWhiteSpace(lcErrormessage)))
                    {
                        if (ErrorHelper.HasError(lcErrormessage))
                        {
                            throw new Exception("No Record Found");
                        }
                        return dgTable;
                    }
                    lcErrormessage = "No Record Found";
                    throw new Exception("No Record Found");
                }
            }
            finally
            {

            }
            return dgTable;
        }

        /// <summary>
        /// Runs an add, edit or delete through a stored procedure chosen by `tcOption`, after
        /// writing a history entry. The result is a status string; exceptions never leave the
        /// method.
        /// </summary>
        public string GetScripChgsExceptionUpdate(ScripChgsExceptionParam vScripChgsExceptionParam, string UserAction, string tcOption)
        {
            string lcReturnMessage = null;

            DbCommand sqlCmd = null;
            try
            {
                // Only "A", "E" and "D" build a command. The history text reads "has Been Added"
                // for A, "has Been Edited" for E and "has Been Deleted" for D.
                if (UserAction == "A" || UserAction == "E" || UserAction == "D")
                {
                    if (tcOption == "FOCUS")
                    {
                        #region LOGS TO HISTORY
                        string lastchange = "Scrip Code :" + vScripChgsExceptionParam.icscripcode + ((UserAction == "A") ? " has Been Added" : ((UserAction == "E") ? " has Been Edited" : " has Been Deleted")) + " ";

                        dalLDClassLibrary dalHistory = new dalLDClassLibrary(CurrUserObj);
                        dalHistory.OptionHistory("Scrip Charges Exception", lastchange, 2712, "ONLINE", "", "", 0, true);
                        #endregion

                        sqlCmd = cMyDB.GetStoredProcCommand("SP_SCRIPCHARGESEXCEPTIONUPDATE");
                        cMyDB.AddInParameter(sqlCmd, "icfirmnumber", DbType.String, vScripChgsExceptionParam.icfirmnumber);
                        cMyDB.AddInParameter(sqlCmd, "icfinancialyear", DbType.String, vScripChgsExceptionParam.icfinancialyear);
                        cMyDB.AddInParameter(sqlCmd, "inoptionselected", DbType.Int32, vScripChgsExceptionParam.inoptionselected);
                        // `PadRight` fills the scrip code to 10 characters; "ABC" is sent as ABC
                        // followed by seven spaces, and longer codes are sent unchanged. A null
                        // code throws `NullReferenceException` here, which the catch turns into a
                        // failure message.
                        cMyDB.AddInParameter(sqlCmd, "icscripcode", DbType.String, vScripChgsExceptionParam.icscripcode.PadRight(10, ' '));
                        cMyDB.AddInParameter(sqlCmd, "idstartdate", DbType.DateTime, vScripChgsExceptionParam.idstartdate);
                        cMyDB.AddInParameter(sqlCmd, "idenddate", DbType.DateTime, vScripChgsExceptionParam.idenddate);
                        // On an add there is no previous row, so the new start date is also sent
                        // as the old start date.
                        cMyDB.AddInParameter(sqlCmd, "idoldstartdate", DbType.DateTime, (UserAction == "A" ? vScripChgsExceptionParam.idstartdate : vScripChgsExceptionParam.idOldstartdate));
                        cMyDB.AddInParameter(sqlCmd, "icbooktypecode", DbType.String, vScripChgsExceptionParam.icBooktypecode);
                        cMyDB.AddInParameter(sqlCmd, "idrecorddate", DbType.DateTime, vScripChgsExceptionParam.idRecorddate);
                        cMyDB.AddInParameter(sqlCmd, "inpurchaserate", DbType.Double, vScripChgsExceptionParam.inpurchaserate);
                        cMyDB.AddInParameter(sqlCmd, "inonlyledgercredit", DbType.Double, vScripChgsExceptionParam.inonlyledgercredit);
                        cMyDB.AddInParameter(sqlCmd, "inblockpercentage", DbType.Double, vScripChgsExceptionParam.inblockpercentage);
                        cMyDB.AddInParameter(sqlCmd, "incutoffrate", DbType.Double, vScripChgsExceptionParam.inCutoffrate);
                        cMyDB.AddInParameter(sqlCmd, "iccutofftime", DbType.String, vScripChgsExceptionParam.iccutofftime);
                        cMyDB.AddInParameter(sqlCmd, "inonlypoaclients", DbType.Double, vScripChgsExceptionParam.inonlypoaclients);
                    }
                    else
                    {
                        #region LOGS TO HISTORY
                        // The non-FOCUS history text includes the exchange code. Its procedure
                        // takes charge codes, both the new and the old, in place of the rate and
                        // cutoff fields.
                        string lastchange = "Scrip Code :" + vScripChgsExceptionParam.icexchcode + " - " + vScripChgsExceptionParam.icscripcode + ((UserAction == "A") ? " has Been Added" : ((UserAction == "E") ? " has Been Edited" : " has Been Deleted")) + " ";

                        dalLDClassLibrary dalHistory = new dalLDClassLibrary(CurrUserObj);
                        dalHistory.OptionHistory("Scrip Charges Exception", lastchange, 1641, "ONLINE", "", "", 0, true);
                        #endregion

                        sqlCmd = cMyDB.GetStoredProcCommand("SP_SCRIPCHARGESEXCEPTIONUPDt");
                        cMyDB.AddInParameter(sqlCmd, "icfirmnumber", DbType.String, vScripChgsExceptionParam.icfirmnumber);
                        cMyDB.AddInParameter(sqlCmd, "icfinancialyear", DbType.String, vScripChgsExceptionParam.icfinancialyear);
                        cMyDB.AddInParameter(sqlCmd, "icexchcode", DbType.String, vScripChgsExceptionParam.icexchcode);
                        cMyDB.AddInParameter(sqlCmd, "icscripcode", DbType.String, vScripChgsExceptionParam.icscripcode);
                        cMyDB.AddInParameter(sqlCmd, "idstartdate", DbType.DateTime, vScripChgsExceptionParam.idstartdate);
                        cMyDB.AddInParameter(sqlCmd, "idenddate", DbType.DateTime, vScripChgsExceptionParam.idenddate);
                        cMyDB.AddInParameter(sqlCmd, "icchargecode", DbType.String, vScripChgsExceptionParam.icchargecode);
                        cMyDB.AddInParameter(sqlCmd, "iccOldchargecode", DbType.String, vScripChgsExceptionParam.icOldChargecode);
                        cMyDB.AddInParameter(sqlCmd, "inoptionselected", DbType.Int32, vScripChgsExceptionParam.inoptionselected);
                    }
                }
                // Success is reported whenever `ExecuteNonQuery` returns, whatever number of rows
                // it reports.
                int lnResult = cMyDB.ExecuteNonQuery(sqlCmd);
                lcReturnMessage = "Save Successful";
                return lcReturnMessage;
            }
            catch (Exception exp)
            {
                // The exception message is joined directly after "Save Failure" with no separator.
                lcReturnMessage = "Save Failure" + exp.Message;
            }
            finally
            {
                // The command is disposed on every path, including the early return on success.
                if (sqlCmd != null)
                    sqlCmd.Dispose();
            }
            return lcReturnMessage;
        }
    }
}
