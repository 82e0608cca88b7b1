/*
 * Reads and writes FII confirmation setup records for the firm of the user given at construction.
 * GetQueryFIIConfMasterView builds one of three SQL filters and runs the query through the shared
 * Database with two cursor parameters. It then appends lookup tables and a report and email
 * settings table, whose filter comes from the first result row. GetQueryFIIConfUpdate either
 * uploads the chosen file and calls an insert/update stored procedure, or calls a delete
 * procedure. It reports the outcome as a string instead of throwing. Both methods write an
 * option-history entry before running their main command.
 */
using Model;
using System;
using System.Data;
using Ldcommon;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public class dalQueryFIIConfDetails
    {
        /// <summary>
        /// Resolved once from the current user in the constructor; every command in both methods is
        /// created and executed through it.
        /// </summary>
        Database gcDatabase;


        /// <summary>
        /// Shared by every call of GetQueryFIIConfUpdate: the connection setup and the upload both
        /// go through it, and the upload's error text is read back from its gcErrormessage
        /// afterwards.
        /// </summary>
        ldclasslibrary objclass = new ldclasslibrary();


        /// <summary>
        /// The user must be stored before GetDatabase, because the database is chosen from that
        /// user; the firm number used in the query filters also comes from it.
        /// </summary>
        public dalQueryFIIConfDetails(modUser vCurrUserObj)
        {


            CurrUserObj = vCurrUserObj;
            gcDatabase = DBHelper.GetDatabase(CurrUserObj);
        }
        private modUser CurrUserObj { get; set; }

        /// <summary>
        /// Turns any value into a quoted SQL text literal by doubling embedded single quotes, so
        /// O'Neil becomes 'O''Neil'. A null object converts to an empty string, giving ''.
        /// </summary>
        private static string ToSqlLiteral(object value)
        {
            return "'" + Convert.ToString(value).Replace("'", "''") + "'";
        }


        /// <summary>
        /// Builds the main query with one of three filters, executes it, then appends lookup
        /// tables. Callers read tables by position, so the order of the Tables.Add calls below must
        /// be kept. Count is only ever set to zero here.
        /// </summary>
        public DataSet GetQueryFIIConfMasterView(Nullable<int> vRecordnumber, bool AllRecords, out int Count, bool SearchRecord, string lcOownCode, string lcSegment, int lnFormatNumber)
        {


            DataSet gcDataSet = new DataSet();
            DataTable objDT = new DataTable();
            DbCommand gcDBCommand = null;
            ldclasslibrary objClass = new ldclasslibrary();
            // Opens the connection context on the local library object; the finally block passes
            // the same object to DBConnection.Kill, so the two stay paired.
            String lcConnectionString = DBConnection.Initconnection(CurrUserObj, objClass, "");
            string gcQueryCommand = string.Empty;


            try
            {


                Count = 0;


                gcQueryCommand = ("   ");
                gcQueryCommand = gcQueryCommand + ("   ");
                gcQueryCommand = gcQueryCommand + ("   ");
                gcQueryCommand = gcQueryCommand + ("   ");
                gcQueryCommand = gcQueryCommand + ("  ");
                gcQueryCommand = gcQueryCommand + ("   ");
                gcQueryCommand = gcQueryCommand + ("  ");
                gcQueryCommand = gcQueryCommand + ("  ");
                gcQueryCommand = gcQueryCommand + ("  ");


                gcQueryCommand = gcQueryCommand + ("    ");
                gcQueryCommand = gcQueryCommand + ("   ");
                gcQueryCommand = gcQueryCommand + ("  ");
                gcQueryCommand = gcQueryCommand + ("  ");
                gcQueryCommand = gcQueryCommand + ("  ");
                gcQueryCommand = gcQueryCommand + ("  ");


                gcQueryCommand = gcQueryCommand + ("  ");
                gcQueryCommand = gcQueryCommand + ("  ");
                gcQueryCommand = gcQueryCommand + (" 0 as recordnumber, ");
                gcQueryCommand = gcQueryCommand + ("  ");


                // No record number means a list request: records for the firm that pass the login
                // operator filter, combined with a second query for the highest record number (0
                // when there are none, through nvl).
                if (!vRecordnumber.HasValue)
                {
                    gcQueryCommand = gcQueryCommand + ("  where  firmnumber = '" + CurrUserObj.FirmNumber + "'  ");
                    gcQueryCommand = gcQueryCommand + ("  ");
                    gcQueryCommand = gcQueryCommand + (objClass.Loginoperatorfilter("icaltername", "ic", 1, true));
                    gcQueryCommand = gcQueryCommand + ("    ");
                    if (!AllRecords) { gcQueryCommand = gcQueryCommand + ("    "); }
                    string[] querysqlstring = new string[2];
                    querysqlstring[0] = gcQueryCommand;
                    querysqlstring[1] = " union  select nvl(max(recordnumber),0) as cnt from icfiiconfmast where firmnumber = '" + CurrUserObj.FirmNumber + "' and " + objClass.Loginoperatorfilter("icaltername", "ic", 1, true);
                    // QueryCreator receives both parts in order, and its result becomes the single
                    // command text.
                    gcQueryCommand = DBHelper.QueryCreator(querysqlstring);


                }
                else
                {
                    // With a record number, SearchRecord chooses between finding a record by
                    // client, segment and format number, or fetching one record by its number.
                    if (SearchRecord)
                    {

                        gcQueryCommand = gcQueryCommand + ("  where  firmnumber = '" + CurrUserObj.FirmNumber + "'  ");
                        gcQueryCommand = gcQueryCommand + ("  ");
                        gcQueryCommand = gcQueryCommand + (objClass.Loginoperatorfilter("icaltername", "ic", 1, true));
                        // A null client code or segment becomes an empty string, and single quotes
                        // are doubled, so names containing an apostrophe stay inside the literal.
                        gcQueryCommand = gcQueryCommand + ("   and icclientcode = '" + (lcOownCode ?? "").Replace("'", "''") + "'   ");
                        gcQueryCommand = gcQueryCommand + (" and icsegment = '" + (lcSegment ?? "").Replace("'", "''") + "' and informatnumber = " + lnFormatNumber);

                    }
                    else
                    {
                        gcQueryCommand = gcQueryCommand + ("  where  firmnumber = '" + CurrUserObj.FirmNumber + "'  ");
                        gcQueryCommand = gcQueryCommand + ("  ");
                        gcQueryCommand = gcQueryCommand + (objClass.Loginoperatorfilter("icaltername", "ic", 1, true));
                        // vRecordnumber is concatenated directly; an int? with a value prints its
                        // number, e.g. 42 gives recordnumber = 42.
                        gcQueryCommand = gcQueryCommand + ("   and recordnumber = " + vRecordnumber + "  ");
                    }
                }
                gcDBCommand = gcDatabase.GetSqlStringCommand(gcQueryCommand);


                string str = "GetQueryFIIConfMasterView";
                // The history entry is written before execution, with the method name as its
                // detail text and the fixed codes 424 and 1619.
                new dalLDClassLibrary(CurrUserObj).OptionHistory("424", str, 1619, "-", "", "", 0, true);


                // The command is passed by ref, so whatever command DBHelper leaves in the
                // variable is the one executed and later disposed; both cursors are added before
                // ExecuteDataSet.
                DBHelper.AddCursor(ref gcDBCommand, "refcur");
                DBHelper.AddCursor(ref gcDBCommand, "refcurtag");
                gcDataSet = gcDatabase.ExecuteDataSet(gcDBCommand);


                //Lookup data


                gcQueryCommand = "";


                // Lookup list of fianame codes, with an extra 'ALL' row added by the union; both
                // columns carry the same value, cast to varchar2(21).
                gcQueryCommand += ("Select cast(fianame_code as varchar2(21)) fi , cast(fianame_code as varchar2(21)) ");
                gcQueryCommand += (" fi_1 from fianame union select 'ALL'fi , 'ALL' fi_1 from dual ");
                gcQueryCommand += ("   ");


                objDT = new dalLDClassLibrary(CurrUserObj).LD_DataTable(gcQueryCommand, true);
                gcDataSet.Tables.Add(objDT);


                gcQueryCommand = "";
                // Format lookup limited to three application names and type 'I'; unlike the main
                // query, the firm number is not quoted here.
                gcQueryCommand += ("Select informat_code,informat_description from informat where informat_application in ('INVESTMENTS','ENTERPRISEHEDGING','RISKMANAGEMENT')    ");
                gcQueryCommand = gcQueryCommand + ("   and informat_type='I' and firmnumber = " + CurrUserObj.FirmNumber + "  ");


                objDT = new dalLDClassLibrary(CurrUserObj).LD_DataTable(gcQueryCommand, true);


                gcDataSet.Tables.Add(objDT);




                //Get Report and Email filename
                if (gcDataSet.Tables[0].Rows.Count > 0)
                {
                    // When the main query returned rows, the report and email settings are looked
                    // up using the first row's columns 0, 5 and 6 as client, gcode and intipno,
                    // each quoted by ToSqlLiteral. Only the first row is used, even when the list
                    // has many rows.
                    gcQueryCommand = ("");
                    gcQueryCommand += ("select icreportname,icemailbody,drive,directory,inpath,outpath from saparam ");
                    gcQueryCommand = gcQueryCommand + ("   where firmnumber = " + CurrUserObj.FirmNumber + "  ");
                    gcQueryCommand = gcQueryCommand + ("   and client = " + ToSqlLiteral(gcDataSet.Tables[0].Rows[0][0]) + " and appcode = 'HED' and gcode = " + ToSqlLiteral(gcDataSet.Tables[0].Rows[0][5]) + "  ");
                    gcQueryCommand = gcQueryCommand + (" and intipno  = " + ToSqlLiteral(gcDataSet.Tables[0].Rows[0][6]) + "    ");


                    objDT = new dalLDClassLibrary(CurrUserObj).LD_DataTable(gcQueryCommand, true);
                    gcDataSet.Tables.Add(objDT);
                }


                else
                {
                    // With no main rows, settings are fetched for gcode '0' instead, so exactly
                    // one settings table is appended on either path and its position stays the
                    // same.
                    gcQueryCommand = ("");
                    gcQueryCommand += ("select icreportname,icemailbody,drive,directory,inpath,outpath from saparam ");
                    gcQueryCommand = gcQueryCommand + ("   where firmnumber = " + CurrUserObj.FirmNumber + "  ");
                    gcQueryCommand = gcQueryCommand + ("  and appcode = 'HED' and gcode = '0'   ");



                    objDT = new dalLDClassLibrary(CurrUserObj).LD_DataTable(gcQueryCommand, true);
                    gcDataSet.Tables.Add(objDT);
                }
            }
            finally
            {
                // Runs even when a query throws, so the command is disposed and the connection
                // context released on every path; exceptions still propagate to the caller.
                if (gcDBCommand != null) gcDBCommand.Dispose();
                DBConnection.Kill(objClass);
            }


            return gcDataSet;


        }






        /// <summary>
        /// Applies a user action to one configuration record. INSERTRECORD and UPDATERECORD upload
        /// the file and call usp_uploadfii; DELETERECORD calls usp_DelModTab. Failures, including
        /// an upload error, are returned as text beginning with 'ERROR : ' rather than thrown.
        /// </summary>
        public string GetQueryFIIConfUpdate(QueryFIIConfDetailsParam vQueryFIIConfDetailsParam, string filePath, string fileName, GetDirPath tcOutputlocation, string UserAction)
        {


            string acReturn = null;


            DbCommand gcDBCommand = null;


            try
            {


                if (UserAction == "INSERTRECORD" || UserAction == "UPDATERECORD")
                {


                    // History detail text built from the client code, the format number and the
                    // word INSERT or EDIT, chosen by the action.
                    string lcDetailint = "firmnumber=" + vQueryFIIConfDetailsParam.icclientcode + " and Clientcode=" + vQueryFIIConfDetailsParam.informatnumber + " and recordnumber=" + (UserAction == "INSERTRECORD" ? "INSERT" : "EDIT");
                    int RecordNumber = 1619;


                    new dalLDClassLibrary(CurrUserObj).OptionHistory("424", lcDetailint, RecordNumber, "-", "", "", 0, true);


                    string lcStr = DBConnection.Initconnection(CurrUserObj, objclass, "");
                    // filePath and fileName are joined with no separator, so filePath must already
                    // end with one, e.g. dir/ plus a.pdf gives dir/a.pdf.
                    ftpservertransfer.WebRequestput.Serverfileupload("", (filePath + fileName), fileName, objclass);
                    // The upload reports failure through the shared library object's error text;
                    // throwing here skips the stored procedure and lands in the catch.
                    String strerror = objclass.gcErrormessage;
                    if (ErrorHelper.HasError(strerror))
                        throw new Exception(strerror);


                    // All parameters are passed as strings, and their names must match those of
                    // usp_uploadfii; the saved file name and the output directory are passed
                    // alongside the record keys.
                    gcDBCommand = gcDatabase.GetStoredProcCommand("usp_uploadfii");
                    gcDatabase.AddInParameter(gcDBCommand, "firmnumber", System.Data.DbType.String, vQueryFIIConfDetailsParam.icfirmnumber);
                    gcDatabase.AddInParameter(gcDBCommand, "finYear", System.Data.DbType.String, vQueryFIIConfDetailsParam.icfinancialyear);
                    gcDatabase.AddInParameter(gcDBCommand, "clientcode", System.Data.DbType.String, vQueryFIIConfDetailsParam.icclientcode);
                    gcDatabase.AddInParameter(gcDBCommand, "segment", System.Data.DbType.String, vQueryFIIConfDetailsParam.icsegment);
                    gcDatabase.AddInParameter(gcDBCommand, "informatnumber", System.Data.DbType.String, vQueryFIIConfDetailsParam.informatnumber);
                    gcDatabase.AddInParameter(gcDBCommand, "emailbody", System.Data.DbType.String, vQueryFIIConfDetailsParam.icemailbody);
                    gcDatabase.AddInParameter(gcDBCommand, "filename", System.Data.DbType.String, fileName);
                    gcDatabase.AddInParameter(gcDBCommand, "path", System.Data.DbType.String, tcOutputlocation.DirPath);


                }
                else if (UserAction == "DELETERECORD")
                {
                    // Delete performs no upload and passes only the five key parameters.
                    string lcDetailint = "firmnumber=" + vQueryFIIConfDetailsParam.icclientcode + " and Clientcode=" + vQueryFIIConfDetailsParam.informatnumber + " and recordnumber=";
                    int RecordNumber = 1619;


                    new dalLDClassLibrary(CurrUserObj).OptionHistory("424", lcDetailint, RecordNumber, "-", "", "", 0, true);


                    gcDBCommand = gcDatabase.GetStoredProcCommand("usp_DelModTab");


                    gcDatabase.AddInParameter(gcDBCommand, "firmnumber", System.Data.DbType.String, vQueryFIIConfDetailsParam.icfirmnumber);
                    gcDatabase.AddInParameter(gcDBCommand, "finYear", System.Data.DbType.String, vQueryFIIConfDetailsParam.icfinancialyear);
                    gcDatabase.AddInParameter(gcDBCommand, "clientcode", System.Data.DbType.String, vQueryFIIConfDetailsParam.icclientcode);
                    gcDatabase.AddInParameter(gcDBCommand, "segment", System.Data.DbType.String, vQueryFIIConfDetailsParam.icsegment);
                    gcDatabase.AddInParameter(gcDBCommand, "informatnumber", System.Data.DbType.String, vQueryFIIConfDetailsParam.informatnumber);


                }


                // The success text is returned whatever row count the procedure reports.
                int liValue = gcDatabase.ExecuteNonQuery(gcDBCommand);
                acReturn = "Records Successfully Updated";
                return acReturn;


            }
            catch (Exception e)
            {


                // Only the message is kept and the exception is not rethrown, so callers must
                // check for the 'ERROR : ' prefix.
                acReturn = "ERROR : " + e.Message;


            }
            finally
            {
                if (gcDBCommand != null) gcDBCommand.Dispose();
            }
            return acReturn;


        }
    }
}
