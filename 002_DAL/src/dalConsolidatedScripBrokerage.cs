/*
 * Reads and writes brokerage rows of the firm's ACCLBMST table, putting the current user's
 * FirmNumber before the table name in every SQL text it builds. The constructor binds a Database
 * for that user and opens a library connection. The view and other-details methods run SQL through
 * that Database with named cursors. The browse method sends a query template through the library
 * object and then kills its connection. The update method records an option-history entry, then
 * calls the SP_CONSOLIDATEDSCRIPBROK stored procedure and returns "Saved" or the exception
 * message.
 */
using System;
using System.Linq;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Model;
using Ldcommon;

namespace DAL
{
    public partial class dalConsolidatedScripBrokerage
    {
        /// <summary>
        /// Database from DBHelper for the current user; the view, other-details and update methods
        /// build and run their commands on it.
        /// </summary>
        private Database cDatabase;
        private Model.modUser cvCurrUserObj;
        /// <summary>
        /// Library object whose connection is opened in the constructor; the browse method queries
        /// through it and kills that connection in its finally block.
        /// </summary>
        private ldclasslibrary objldclasslibrary = null;

        /// <summary>
        /// CurrUserObj must be set first, because both GetDatabase and Initconnection read it
        /// through the property.
        /// </summary>
        public dalConsolidatedScripBrokerage(Model.modUser vCurrUserObj)
        {
            objldclasslibrary = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            cDatabase = DBHelper.GetDatabase(CurrUserObj);

            string tmpdalget = DBConnection.Initconnection(CurrUserObj, objldclasslibrary, "");
        }

        private Model.modUser CurrUserObj
        {
            get { return this.cvCurrUserObj; }
            set { this.cvCurrUserObj = value; }
        }

        /// <summary>
        /// Returns the brokerage rows in the first table, plus a second table when rows were found.
        /// Count is set to zero and not changed afterwards. Each command is disposed in the finally
        /// block.
        /// </summary>
        public DataSet GetConsolidatedScripBrokerageView(int? vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcOownCode)
        {
            DataSet dsRes = new DataSet();
            DataTable lvDt = new DataTable();
            DbCommand cmd = null;
            string Query = string.Empty;
            try
            {
                Count = 0;
                Query = "";
                Query += "When 54";
                Query += "\tThen";

                // A null record number lists brokerage rows flagged 'B'. The query is built from
                // two parts handed to DBHelper.QueryCreator, the second carrying a 500-row
                // ordering tail.
                if (vRecordnumber == null)
                {
                    Query += "\t\tSELECT LBROKCODE,LBROKNAME,LBROKDEFAULT,LBROKDETAIL, LMINTOTALBROK FROM "
                          + CurrUserObj.FirmNumber + ".ACCLBMST WHERE LBROKFLAG IN ('B')";
                    if (!AllRecords)
                    {
                        // When AllRecords is false, rows whose code is a single blank are left
                        // out.
                        Query += " AND LBROKCODE <> ' '";
                    }
                    string[] Querystring = new string[2];
                    Querystring[0] = Query;
                    Querystring[1] = "\t\t\tORDER BY LBROKNAME\n\t\t\tFETCH FIRST 500 ROWS ONLY) a ) WHERE ROWNUMBER <= 500"
                                     + " " + CurrUserObj.FirmNumber + ".ACCLBMST";

                    Query = DBHelper.QueryCreator(Querystring);
                }
                else
                {
                    // With a record number, SearchRecord picks every row whose code sorts at or
                    // below lcOownCode. Otherwise only the row whose code equals the number is
                    // picked.
                    if (SearchRecord)
                    {
                        Query += "SELECT LBROKCODE,LBROKNAME,LBROKDEFAULT,LBROKDETAIL, LMINTOTALBROK FROM " + CurrUserObj.FirmNumber + ".ACCLBMST";
                        // A null lcOownCode becomes empty text, and single quotes are doubled so
                        // the value stays inside the literal; for example A'B is sent as 'A''B'.
                        Query = Query + " WHERE LBROKCODE<= '" + (lcOownCode ?? string.Empty).Replace("'", "''") + "'";
                    }
                    else
                    {
                        Query += "SELECT LBROKCODE,LBROKNAME,LBROKDEFAULT,LBROKDETAIL, LMINTOTALBROK FROM " + CurrUserObj.FirmNumber + ".ACCLBMST";
                        // The int is written as text, so a record number of 7 gives LBROKCODE='7'.
                        Query += " WHERE LBROKCODE='" + vRecordnumber + "'";
                    }
                }
                cmd = cDatabase.GetSqlStringCommand(Query);
                // Both named cursors are attached before execution, then ExecuteDataSet fills
                // dsRes.
                DBHelper.AddCursor(ref cmd, "ListView");
                DBHelper.AddCursor(ref cmd, "OutViewCursor");
                dsRes = cDatabase.ExecuteDataSet(cmd);

                // The first column of the first returned row becomes the upper bound for a second
                // query. That query ranks codes by their integer value with ROW_NUMBER. It runs
                // through dalLDClassLibrary.LD_DataTable and its result is appended as the next
                // table.
                if (dsRes.Tables[0].Rows.Count > 0)
                {

                    Query = "Select R_C + CNT from (";
                    Query += "Select 'Select COUNT(*) As CNT FROM ( ' R_C ,1 CNT FROM Sysibm.Sysdummy1 union all";
                    Query += "WITH t AS (";
                    Query += "SELECT LBROKCODE,LBROKNAME,LBROKDEFAULT,LBROKDETAIL, LMINTOTALBROK FROM " + CurrUserObj.FirmNumber + ".ACCLBMST";
                    Query += " WHERE LBROKCODE<= '" + dsRes.Tables[0].Rows[0][0] + "'" + ")";
                    Query += "SELECT RTRIM(CAST(LBROKCODE AS VARCHAR)) R_C, ROW_NUMBER() OVER(ORDER BY CAST(LBROKCODE AS INT) ASC) CNT FROM t";
                    Query += "UNION ALL ";
                    Query += "Select ' )' R_C ,1 CNT from Sysibm.Sysdummy1 order by 1)";

                    lvDt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(Query, true);
                    dsRes.Tables.Add(lvDt);
                }
            }
            finally
            { if (cmd != null) cmd.Dispose(); }
            return dsRes;
        }

        /// <summary>
        /// Fetches every ACCLBMST row for the firm with no filter, through QueryCreator and a
        /// single OutViewCursor.
        /// </summary>
        public DataSet GetConsolidatedScripBrkOtherDetails()
        {
            DataSet dsOtherDetails = new DataSet();
            DbCommand cmd = null;
            string Query = string.Empty;
            string[] Querystring = new string[1];
            try
            {
                Querystring[0] = "SELECT LBROKCODE,LBROKNAME,LBROKDEFAULT,LBROKDETAIL, LMINTOTALBROK FROM " + CurrUserObj.FirmNumber + ".ACCLBMST";
                Query += DBHelper.QueryCreator(Querystring);
                cmd = cDatabase.GetSqlStringCommand(Query);
                DBHelper.AddCursor(ref cmd, "OutViewCursor");
                dsOtherDetails = cDatabase.ExecuteDataSet(cmd);

            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return dsOtherDetails;
        }

        /// <summary>
        /// tcMainstring has the form column(+)pattern; for example "lbrokname(+)AB%" becomes " and
        /// LBROKNAME like 'AB%' ". tcSubString names the sort column. Any error text left by the
        /// library is thrown as an exception, and the connection is killed on both paths.
        /// </summary>
        public DataTable GetConsolidatedScripBrkBrowse(string tcMainstring, string tcSubString, ref string p_Error)
        {
            DataTable lvDt = null;
            string lcquery = string.Empty;
            try
            {
                string lcFilter = string.Empty;
                if (tcMainstring.Trim() != string.Empty)
                {
                    string[] parsestr = tcMainstring.Split(new string[] { "(+)" }, StringSplitOptions.None);

                    // A filter is built only when both sides of the separator are non-blank and
                    // the column is one of the five allowed names; otherwise no filter is applied.
                    if (parsestr.Length > 1 && parsestr[0].Trim() != "" && parsestr[1].Trim() != "")
                    {
                        string lcColumn = GetBrowseColumn(parsestr[0]);
                        if (lcColumn != null)
                        {
                            lcFilter = " and " + lcColumn + " like '" + parsestr[1].Replace("'", "''") + "' ";
                        }
                    }
                }
                // tcMainstring is reused to hold the filter clause, which is empty when no valid
                // filter was built.
                tcMainstring = lcFilter;

                if (tcSubString.Trim() != string.Empty)
                {

                    // Matching is exact after trimming: LBROKNAME sorts case-insensitively through
                    // UPPER, LBROKCODE sorts as stored, and any other value gives no ORDER BY.
                    if (tcSubString.Trim() == "LBROKNAME")
                    {
                        tcSubString = " ORDER BY UPPER( LBROKNAME)";
                    }
                    else
                    {
                        if (tcSubString.Trim() == "LBROKCODE")
                        {
                            tcSubString = " ORDER BY LBROKCODE ";
                        }
                        else
                        {
                            tcSubString = string.Empty;
                        }
                    }
                }

                // The text is a template with <MAINSTR_>, </SORTSTR_>, <STARTROWNO_> and
                // <ENDROWNO_> placeholders, built as a string expression selected from
                // Sysibm.Sysdummy1.
                lcquery = "Select 'SELECT LBROKCODE,LBROKNAME,LBROKDEFAULT,LBROKDETAIL,LMINTOTALBROK ,ROWNUMBER FROM (' ";
                lcquery += "+ '  SELECT ROW_NUMBER() OVER('+ ";
                lcquery += "' </SORTSTR_>+') AS ROWNUMBER, '+";
                lcquery += "'LBROKCODE,LBROKNAME,LBROKDEFAULT,LBROKDETAIL,LMINTOTALBROK FROM '+";
                lcquery += CurrUserObj.FirmNumber + ".ACCLBMST as ldmbrmst where 1=1 '";
                lcquery += "<MAINSTR_> ) ) A where ROWnumber between <STARTROWNO_> and <ENDROWNO_>'";
                lcquery += "</FirmFilter_>";
                lcquery += "AS QRY FROM Sysibm.Sysdummy1";
                // The filter and the sort clause are appended after the template, each wrapped in
                // single quotes.
                lcquery = lcquery + "'" + tcMainstring + "'";
                lcquery = lcquery + "'" + tcSubString + "'";

                lvDt = objldclasslibrary.Ld_Datatable(lcquery);
                // Errors are read from the library's gcErrormessage after the call, not caught as
                // exceptions.
                p_Error = objldclasslibrary.gcErrormessage;

                if (ErrorHelper.HasError(p_Error))
                {
                    throw new Exception(p_Error);
                }

                return lvDt;
            }
            finally
            {
                DBConnection.Kill(objldclasslibrary);
            }
        }

        /// <summary>
        /// Returns the matching column name in upper case, or null when the input matches none of
        /// the five columns, ignoring case and surrounding spaces.
        /// </summary>
        private static string GetBrowseColumn(string tcColumn)
        {
            string lcColumn = tcColumn.Trim();
            string[] lcColumns = { "LBROKCODE", "LBROKNAME", "LBROKDEFAULT", "LBROKDETAIL", "LMINTOTALBROK" };
            return lcColumns.FirstOrDefault(c => string.Equals(c, lcColumn, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Only Add, Edit and Del build the stored-procedure command. Any exception is caught and
        /// its message is returned in place of "Saved", so callers should compare the result with
        /// "Saved".
        /// </summary>
        public string GetConsolidatedScripBrkUpdate(ConsolidatedScripBrkParam vConsolidatedScripBrkParam, string UserAction)
        {
            string lcResult = null;
            DbCommand cmd = null;
            try
            {
                if (UserAction == "Add" || UserAction == "Edit" || UserAction == "Del")
                {
                    // Audit text is the code plus a marker; for example code B1 with Edit gives
                    // "B1;Old Value".
                    string lcString = vConsolidatedScripBrkParam.icbrokcode + ";"
                    + (UserAction == "Add" ? "New Rec" : (UserAction == "Edit" ? "Old Value" : "Deleted")) + "";
                    string liOptionName = "CONSOLIDATED BROKERAGE SCRIPWISE";
                    int liAuditSeqNo = 19;
                    // The history entry is written before the procedure runs, so it is recorded
                    // even if the procedure call then fails.
                    new dalLDClassLibrary(CurrUserObj).OptionHistory(liOptionName, lcString, liAuditSeqNo, "", "", "", 0, true);
                    cmd = cDatabase.GetStoredProcCommand("SP_CONSOLIDATEDSCRIPBROK");
                    cDatabase.AddInParameter(cmd, "firmnumber", DbType.String, vConsolidatedScripBrkParam.icfirmnumber);
                    cDatabase.AddInParameter(cmd, "financialyear", DbType.String, vConsolidatedScripBrkParam.icfinancialyear);
                    // The procedure's useraction value comes from the parameter object, not from
                    // the UserAction argument.
                    cDatabase.AddInParameter(cmd, "useraction", DbType.String, vConsolidatedScripBrkParam.icuseraction);
                    cDatabase.AddInParameter(cmd, "lbrokcode", DbType.String, vConsolidatedScripBrkParam.icbrokcode);
                    cDatabase.AddInParameter(cmd, "lbrokname", DbType.String, vConsolidatedScripBrkParam.icbrokname);
                    // The minimum total brokerage is passed as a string parameter named
                    // lminbrokerage.
                    cDatabase.AddInParameter(cmd, "lminbrokerage", DbType.String, vConsolidatedScripBrkParam.inmintotalbrok);
                    cDatabase.AddInParameter(cmd, "lbrokdefault", DbType.String, vConsolidatedScripBrkParam.icbrokdefault);
                    cDatabase.AddInParameter(cmd, "lbrokdetail", DbType.String, vConsolidatedScripBrkParam.icbrokdetail);
                }

                cDatabase.ExecuteNonQuery(cmd);
                lcResult = "Saved";
                return lcResult;
            }
            catch (Exception ex)
            {
                lcResult = ex.Message;
            }
            finally
            {
                if (cmd != null)
                { cmd.Dispose(); }
            }
            return lcResult;
        }
    }
}
