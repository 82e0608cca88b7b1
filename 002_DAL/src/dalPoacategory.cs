/*
 * Reads and writes category settings for the current user's firm. The constructor gets a database
 * handle from DBHelper and opens a session through objLDClassLibrary. getContentdetails and
 * SaveContainPrint both pass that session to DBConnection.Kill in their finally blocks.
 * getContentdetails builds a firm-filtered SELECT and PoacategoryQuiry only returns lookup text.
 * SaveContainPrint runs one MERGE with two image BLOBs inside a transaction on the session
 * connection, and ExProcPoacatMast calls an insert, edit or delete procedure. The write methods
 * report success as the "000:" prefix and failure as exception text, and record option-history
 * entries through dalLDClassLibrary.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System.Linq;
using System.Text;
using System.Diagnostics;

using Ldcommon;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    /// <summary>
    /// Category data access: reads, adds, edits and deletes category rows, builds the category
    /// lookup query and saves report print settings. Each write path records an option-history
    /// entry.
    /// </summary>
    public class dalPoacategory : DalDispose
    {
        /// <summary>
        /// Database handle from DBHelper for the current user. getContentdetails runs its command
        /// through it, and ExProcPoacatMast replaces it with a fresh handle on every call.
        /// </summary>
        Database objDB_DFC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private modUser pobjUser;

        /// <summary>
        /// Holds the last error text copied from objLDClassLibrary. It is read right after each
        /// statement so that a library-reported failure can be turned into an exception.
        /// </summary>
        private string gcErrormessage;

        /// <summary>
        /// Session object created in the constructor. Its gcConn carries SaveContainPrint's command
        /// and transaction, and its gcErrormessage is checked after statements run.
        /// </summary>
        ldclasslibrary objLDClassLibrary = null;


        /// <summary>
        /// The constructor opens the session connection on objLDClassLibrary. SaveContainPrint uses
        /// its gcConn, so an instance must be built before that method is called.
        /// </summary>
        public dalPoacategory(modUser vCurrUserObj)
        {

                 // The user is stored first because both the database lookup and the connection
                 // setup below read it through CurrUserObj.
                 CurrUserObj = vCurrUserObj;

                #region " Variable Initialisation"
                objLDClassLibrary = new ldclasslibrary();
                objDB_DFC = DBHelper.GetDatabase(CurrUserObj);
                string IsconnError = DBConnection.Initconnection(CurrUserObj, objLDClassLibrary, "");
                #endregion

        }

        #region "Private Vairables"

        /// <summary>
        /// Wraps pobjUser. The field is hidden from debugger variable windows, so the user is
        /// inspected through this property instead.
        /// </summary>
        private modUser CurrUserObj
		{
            get { return pobjUser; }
            set { pobjUser = value; }
        }

        #endregion

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, so a'b becomes
        /// a''b. Null becomes an empty string instead of throwing.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Only builds and returns the lookup text; the caller runs it. Each call also logs an
        /// option-history entry.
        /// </summary>
        public string PoacategoryQuiry()
        {
            string Cquery = string.Empty;

            // The display column joins id and name with '-', while VALUEMEMBER keeps the bare id
            // for binding.
            Cquery = "SELECT CONTAINERID+'-'+CONTAINERNAME AS CONTAINERID , CONTAINERID AS VALUEMEMBER  ";
            // The table name comes from the user's schema map, so the query targets whichever
            // ICONTAINERMAST that map names.
            Cquery += " FROM " + CurrUserObj.appSchema.ICONTAINERMAST + " ";
            // Rows are limited to the current firm. CONTAINERID is the first sort key, so the
            // CASE-based second key only orders rows that share the same CONTAINERID.
            Cquery = Cquery + " WHERE FIRMNUMBER='" + CurrUserObj.FirmNumber + "' ORDER BY CONTAINERID ,(CASE WHEN CONTAINERID LIKE '[a-zA-Z]%' THEN 'ZZZ' ELSE '' END) + CAST((CASE WHEN CONTAINERID LIKE '[a-zA-Z]%' THEN CONTAINERID ELSE REPLICATE('0', ROUND(FLOOR(DATALENGTH(PATINDEX('%[a-zA-Z]%', CONTAINERID)) / 2), 0, 0.5)) + CONTAINERID END) AS VARCHAR(100)) ";

            // The source id matches the one ExProcPoacatMast logs with, but the module name here
            // is "OPTION".
            new dalLDClassLibrary(CurrUserObj).OptionHistory("OPTION", "POA CATEGORY", 1859, "", "", "", 0, true, 1);
            return Cquery;
        }

        /// <summary>
        /// With no record number, lists all categories of the firm; with one, that category alone.
        /// Errors are rethrown to the caller after cleanup.
        /// </summary>
        public DataSet getContentdetails(int? vRecordnumber, bool AllRecords, out int Count)
        {
            Count = 0;
            DataSet dsContainerMast = new DataSet();
            DbCommand dbCmd = null;
            StringBuilder sbContainerMast = new StringBuilder();
            string strQuery = string.Empty;
            try
            {

                sbContainerMast.Append("select CATEGORYID,");
                sbContainerMast.Append("INMAXPOABENEFIT ");
                sbContainerMast.Append("from ");
                sbContainerMast.Append(CurrUserObj.appSchema.ICATEGORYMAST + "   ");


                // Without a record number the filter covers the whole firm; with one it narrows to
                // a single category id.
                if (!vRecordnumber.HasValue)
                {
                    sbContainerMast.Append(" where firmnumber='" + CurrUserObj.FirmNumber + "' ");
                    if (!AllRecords)
                    {
                        sbContainerMast.Append(" and rownum<=");
                    }
                }
                else
                {
                    // The record number is an int, so it is placed unquoted and cannot carry a
                    // quote.
                    sbContainerMast.Append(" where firmnumber='" + CurrUserObj.FirmNumber + "' and categoryid=" + vRecordnumber + "");
                    strQuery = sbContainerMast.ToString();
                }
                // QueryCreator receives both the built text and a fixed firm-wide query ordered by
                // categoryid. Its result, not the StringBuilder text, is what the command runs.
                strQuery = DBHelper.QueryCreator(sbContainerMast.ToString(), " select CATEGORYID,INMAXPOABENEFIT from " + CurrUserObj.appSchema.ICATEGORYMAST + " where firmnumber='" + CurrUserObj.FirmNumber + "' order by categoryid");
                dbCmd = objDB_DFC.GetSqlStringCommand(strQuery);
                DBHelper.AddCursor(ref dbCmd, "");
                DBHelper.AddCursor(ref dbCmd, "");
                dsContainerMast = objDB_DFC.ExecuteDataSet(dbCmd);
                // The library reports errors through gcErrormessage rather than an exception, so
                // it is checked after execution.
                gcErrormessage = objLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);
            }
            finally
            {
                // Disposal and Kill run whether the query succeeds or throws, so the connection
                // session ends with every call.
                if (dbCmd != null) dbCmd.Dispose();
                DBConnection.Kill(objLDClassLibrary);
            }
            return dsContainerMast;
        }
        /// <summary>
        /// Saves report print settings for one report type and start date through a single MERGE on
        /// the session connection inside a transaction. A UserAction of D adds a delete clause to
        /// the matched branch; any other value updates or inserts. It returns "000:" on success or
        /// the exception message on failure, and always passes the session to DBConnection.Kill
        /// before returning.
        /// </summary>
        public string SaveContainPrint(Model.PoacategoryParam Vparam, string UserAction)
        {
            string strResult = "";

            // The command and transaction are created before the try, so they need the connection
            // opened by the constructor. A failure at this point throws to the caller instead of
            // being returned as text.
            OracleCommand objOraCmd = objLDClassLibrary.gcConn.CreateCommand();
            OracleParameter objOrapara = null;
            OracleTransaction oratran = null;
            oratran = objLDClassLibrary.gcConn.BeginTransaction();
            string strquery;
            try
            {
                // Rows are keyed by firm, report type and start date. A match updates the row;
                // otherwise a new row is inserted.
                strquery = " MERGE INTO " + CurrUserObj.appSchema.ICATEGORYMAST + " USING DUAL ";
                strquery = strquery + " ON (FIRMNUMBER='" + CurrUserObj.FirmNumber + "'";
                strquery = strquery + " AND REPORTTYPE='" + SqlText(Vparam.CREPORTTYPE) + "'";
                // Dates are written as dd/MM/yyyy text and parsed back with the same mask. The
                // time of day in DSTARTDATE is dropped, so the key compares calendar dates only.
                strquery = strquery + " AND STARTDATE=To_Date('" + Vparam.DSTARTDATE.ToString("dd/MM/yyyy") + "','dd/MM/yyyy'))";
                strquery += " WHEN MATCHED ";
                strquery += " THEN ";
                strquery += " UPDATE ";
                strquery += " SET ";
                strquery = strquery + " ENDDATE=To_Date('" + Vparam.DENDDATE.ToString("dd/MM/yyyy") + "','dd/MM/yyyy')";
                // Each optional code becomes a quoted literal with its quotes doubled by SqlText.
                // A null or empty code yields '' in the text.
                strquery = strquery + ",STARTCLIENTCODE='" + (string.IsNullOrEmpty(Vparam.CSTARTCLIENTCODE) ? "" : SqlText(Vparam.CSTARTCLIENTCODE)) + "'";
                strquery = strquery + ",ENDCLIENTCODE='" + (string.IsNullOrEmpty(Vparam.CENDCLIENTCODE) ? "" : SqlText(Vparam.CENDCLIENTCODE)) + "'";
                // NNRICLIENT is written as its ToString text inside quotes, unlike the two flags
                // below, which are mapped to Y or N.
                strquery = strquery + ",NNRICLIENTS='" + Vparam.NNRICLIENT.ToString() + "'";
                // Only 1 maps to Y; every other value, including 0, is stored as N.
                strquery = strquery + ",CLOCALCLIENTS='" + (Vparam.CLASCLIENT == 1 ? "Y" : "N") + "'";
                strquery = strquery + ",CEBIMTFCLIENTS='" + (Vparam.CSEBIMTF == 1 ? "Y" : "N") + "'";
                strquery = strquery + ",CSTARTBRANCHCODE='" + (string.IsNullOrEmpty(Vparam.CSTARTBRANCHCODE) ? "" : SqlText(Vparam.CSTARTBRANCHCODE)) + "'";
                strquery = strquery + ",CENDBRANCHCODE='" + (string.IsNullOrEmpty(Vparam.CENDBRANCHCODE) ? "" : SqlText(Vparam.CENDBRANCHCODE)) + "'";
                // The family codes from the parameter object fill the PERSON columns, both here
                // and in the insert list.
                strquery = strquery + ",CSTARTPERSONCODE='" + (string.IsNullOrEmpty(Vparam.CSTARTFAMILYCODE) ? "" : SqlText(Vparam.CSTARTFAMILYCODE)) + "'";
                strquery = strquery + ",CENDPERSONCODE='" + (string.IsNullOrEmpty(Vparam.CENDFAMILYCODE) ? "" : SqlText(Vparam.CENDFAMILYCODE)) + "'";
                // Oracle stores '' as NULL, so these messages, and any code passed empty, end up
                // NULL.
                strquery += ",CENTRYMESSAGE='',CINSTRUCTIONMESSAGE=''";
                strquery = strquery + ",CSPECIALMESSAGE='" + (string.IsNullOrEmpty(Vparam.CSPECIALMESSAGE) ? "" : SqlText(Vparam.CSPECIALMESSAGE)) + "'";
                // On update, DENDDATE is set to the server date without time rather than taken
                // from Vparam. The insert sets DSTARTDATE and DENDDATE the same way.
                strquery += ",DENDDATE=TRUNC(SYSDATE)";
                // For a delete, Oracle's MERGE DELETE WHERE runs on matched rows after the update.
                // The row is updated first and then removed. When nothing matches, the insert
                // branch still runs.
                if (UserAction == "D")
                {
                    // The delete condition repeats the ON key, so only the row just matched and
                    // updated is removed.
                    strquery = strquery + " DELETE WHERE FIRMNUMBER='" + CurrUserObj.FirmNumber + "'  AND REPORTTYPE='" + SqlText(Vparam.CREPORTTYPE) + "'  AND STARTDATE=To_Date('" + Vparam.DSTARTDATE.ToString("dd/MM/yyyy") + "','dd/MM/yyyy') ";
                }
                strquery += " WHEN NOT MATCHED THEN ";
                strquery += " INSERT ";
                strquery += " ( ";
                strquery += " FIRMNUMBER,";
                strquery += " REPORTTYPE,";
                strquery += " STARTDATE,";
                strquery += " ENDDATE,";
                strquery += " STARTCLIENTCODE,";
                strquery += " ENDCLIENTCODE,";
                strquery += " NNRICLIENTS,";
                strquery += " CLOCALCLIENTS,";
                strquery += " CEBIMTFCLIENTS,";
                strquery += " CSTARTBRANCHCODE,";
                strquery += " CENDBRANCHCODE,";
                strquery += " CSTARTPERSONCODE,";
                strquery += " CENDPERSONCODE,";
                strquery += " CENTRYMESSAGE,CINSTRUCTIONMESSAGE,CSPECIALMESSAGE,";
                // The images are written only on insert. The update branch does not set them, so a
                // matched row keeps its stored images.
                strquery += " PREPORTIMAGE,CMOBILEIMAGE,";
                strquery += " DSTARTDATE,DENDDATE";
                // The values follow the column list one for one. A new column needs a value at the
                // matching position, or the insert shifts every later value.
                strquery = strquery + " )VALUES('" + CurrUserObj.FirmNumber + "'";
                strquery = strquery + ",'" + SqlText(Vparam.CREPORTTYPE) + "'";
                strquery = strquery + ",To_Date('" + Vparam.DSTARTDATE.ToString("dd/MM/yyyy") + "','dd/MM/yyyy')";
                strquery = strquery + ",To_Date('" + Vparam.DENDDATE.ToString("dd/MM/yyyy") + "','dd/MM/yyyy')";
                strquery = strquery + ",'" + (string.IsNullOrEmpty(Vparam.CSTARTCLIENTCODE) ? "" : SqlText(Vparam.CSTARTCLIENTCODE)) + "'";
                strquery = strquery + ",'" + (string.IsNullOrEmpty(Vparam.CENDCLIENTCODE) ? "" : SqlText(Vparam.CENDCLIENTCODE)) + "'";
                strquery = strquery + ",'" + Vparam.NNRICLIENT.ToString() + "'";
                strquery = strquery + ",'" + (Vparam.CLASCLIENT == 1 ? "Y" : "N") + "'";
                strquery = strquery + ",'" + (Vparam.CSEBIMTF == 1 ? "Y" : "N") + "'";
                strquery = strquery + ",'" + (string.IsNullOrEmpty(Vparam.CSTARTBRANCHCODE) ? "" : SqlText(Vparam.CSTARTBRANCHCODE)) + "'";
                strquery = strquery + ",'" + (string.IsNullOrEmpty(Vparam.CENDBRANCHCODE) ? "" : SqlText(Vparam.CENDBRANCHCODE)) + "'";
                strquery = strquery + ",'" + (string.IsNullOrEmpty(Vparam.CSTARTFAMILYCODE) ? "" : SqlText(Vparam.CSTARTFAMILYCODE)) + "'";
                strquery = strquery + ",'" + (string.IsNullOrEmpty(Vparam.CENDFAMILYCODE) ? "" : SqlText(Vparam.CENDFAMILYCODE)) + "'";
                // These two empty literals fill CENTRYMESSAGE and CINSTRUCTIONMESSAGE, matching
                // what the update branch writes.
                strquery += ",'',''";
                strquery = strquery + ",'" + (string.IsNullOrEmpty(Vparam.CSPECIALMESSAGE) ? "" : SqlText(Vparam.CSPECIALMESSAGE)) + "'";
                // The two BLOB placeholders come before the two SYSDATE values, which fill
                // DSTARTDATE and DENDDATE.
                strquery += ",:PREPORTIMAGE,:CMOBILEIMAGE,TRUNC(SYSDATE),TRUNC(SYSDATE))";

                // This replaces the command created from gcConn before the try; the statement runs
                // on the same session connection.
                objOraCmd = new OracleCommand(strquery, objLDClassLibrary.gcConn);

                // The images are bound as BLOB parameters rather than placed in the text. Their
                // names must match :PREPORTIMAGE and :CMOBILEIMAGE in the VALUES list.
                objOrapara = new OracleParameter();
                objOrapara.OracleDbType = OracleDbType.Blob;
                objOrapara.ParameterName = "PREPORTIMAGE";
                objOrapara.Value = Vparam.PREPORTIMAGE;
                objOraCmd.Parameters.Add(objOrapara);
                objOrapara = new OracleParameter();
                objOrapara.OracleDbType = OracleDbType.Blob;
                objOrapara.ParameterName = "CMOBILEIMAGE";
                objOrapara.Value = Vparam.CMOBILEIMAGE;
                objOraCmd.Parameters.Add(objOrapara);
                // Success is judged by the call not throwing and by the library error check below,
                // not by the affected-row count.
                var objret = objOraCmd.ExecuteNonQuery();
                objOraCmd.Dispose();
                objOrapara.Dispose();

                // "000:" is the success marker callers look for. If the library reports an error
                // right after this, the catch replaces it with that message.
                strResult = "000:";

                gcErrormessage = objLDClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage)) throw new Exception(gcErrormessage);



                // The commit comes after the error check, so a reported error jumps to the catch
                // before anything is committed.
                oratran.Commit();

                // History is logged only after the statement and the error check succeed. A failed
                // save leaves no history entry.
                string strOpdesc = "Action:" + UserAction + ",Container:";
                string strModuleName = "SETTING-CATEGORY";
                int intSourceID = 2739;
                new dalLDClassLibrary(CurrUserObj).OptionHistory(strModuleName, strOpdesc, intSourceID, "", "", "", 0, true, 1);
                // Returning here still runs the finally block, so the session is passed to Kill on
                // success too.
                return strResult;

            }

            catch (Exception Ex)
            {
                // Failures are returned as the exception text rather than rethrown. Callers must
                // test for the "000:" prefix.
                strResult = Ex.Message;
            }
            finally
            {
                objOrapara.Dispose();
                if (objOraCmd != null) objOraCmd.Dispose();
                DBConnection.Kill(objLDClassLibrary);
            }

            // This return is reached only from the catch path and carries the exception text.
            return strResult;
        }
        /// <summary>
        /// Runs the insert, edit or delete procedure for a category. Returns "000:" on success or
        /// the exception message on failure.
        /// </summary>
        public string ExProcPoacatMast(Model.PoacategoryParam vGetProcPoacatParam, string UserAction)
        {
            string strResult = null;
            // A fresh database handle is fetched each call. This method does not use
            // objLDClassLibrary and does not call DBConnection.Kill.
            objDB_DFC = DBHelper.GetDatabase(CurrUserObj);
            DbCommand dbCmd = null;
            try
            {
                // Code and action are joined with no separator, so category 12 with action E is
                // logged as "Cat Id:12E".
                string strOpdesc = "Cat Id:" + vGetProcPoacatParam.iccategorycode + "" + UserAction;
                string strModuleName = "SETTING-CATEGORY";
                int intSourceID = 1859;
                // History is written before the procedure runs, so it is recorded even when the
                // procedure fails.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(strModuleName, strOpdesc, intSourceID, "", "", "", 0, true, 1);
                // Only I, E and D build a command. Any other action reaches ExecuteNonQuery
                // without one, and the resulting error text is returned.
                if (UserAction == "I")
                {
                    // The procedure name is the schema's ICATEGORYMAST value plus a fixed suffix,
                    // so the schema map decides which object is called.
                    dbCmd = objDB_DFC.GetStoredProcCommand(CurrUserObj.appSchema.ICATEGORYMAST + ".SUPINSERTCATEGORY");
                    // All values go in as named input parameters, so quotes in names or ids reach
                    // the procedure as they are, without the doubling SqlText does.
                    objDB_DFC.AddInParameter(dbCmd, "INFIRMNUMBER", DbType.String, vGetProcPoacatParam.icfirmnumber);
                    objDB_DFC.AddInParameter(dbCmd, "INCATEGORYID", DbType.String, vGetProcPoacatParam.iccategorycode);
                    objDB_DFC.AddInParameter(dbCmd, "ICNAME", DbType.String, vGetProcPoacatParam.iccategoryname);
                    // The benefit limit is passed as a string; conversion is left to the
                    // procedure.
                    objDB_DFC.AddInParameter(dbCmd, "INMAXPOABENEFIT", DbType.String, vGetProcPoacatParam.inmaxpoabenefit);
                }
                else if (UserAction == "E")//Edit
                {
                    // Edit passes the same four parameters as insert; only the procedure called
                    // differs.
                    dbCmd = objDB_DFC.GetStoredProcCommand(CurrUserObj.appSchema.ICATEGORYMAST + ".SUPEDITCATEGORY");
                    objDB_DFC.AddInParameter(dbCmd, "INFIRMNUMBER", DbType.String, vGetProcPoacatParam.icfirmnumber);

                    objDB_DFC.AddInParameter(dbCmd, "INCATEGORYID", DbType.String, vGetProcPoacatParam.iccategorycode);
                    objDB_DFC.AddInParameter(dbCmd, "ICNAME", DbType.String, vGetProcPoacatParam.iccategoryname);
                    objDB_DFC.AddInParameter(dbCmd, "INMAXPOABENEFIT", DbType.String, vGetProcPoacatParam.inmaxpoabenefit);

                }
                else if (UserAction == "D")//DELETE
                {
                    dbCmd = objDB_DFC.GetStoredProcCommand(CurrUserObj.appSchema.ICATEGORYMAST + ".SUPDELETECATEGORY");
                    objDB_DFC.AddInParameter(dbCmd, "INFIRMNUMBER", DbType.String, vGetProcPoacatParam.icfirmnumber);
                    // Only the delete procedure takes the firm year, which is the first four
                    // characters of FinancialYear. A shorter value makes Substring throw, and that
                    // message is returned.
                    objDB_DFC.AddInParameter(dbCmd, "INFIRMYEAR", DbType.String, CurrUserObj.FinancialYear.Substring(0, 4));
                    objDB_DFC.AddInParameter(dbCmd, "INCATEGORYID", DbType.String, vGetProcPoacatParam.iccategorycode);
                    // Delete still passes the name and benefit limit along with the id, in the
                    // same order as the other two actions.
                    objDB_DFC.AddInParameter(dbCmd, "ICNAME", DbType.String, vGetProcPoacatParam.iccategoryname);
                    objDB_DFC.AddInParameter(dbCmd, "INMAXPOABENEFIT", DbType.String, vGetProcPoacatParam.inmaxpoabenefit);
                }
                // The affected-row count is not checked, so "000:" follows any procedure call that
                // does not throw.
                int iRow = objDB_DFC.ExecuteNonQuery(dbCmd);
                strResult = "000:";


            }
            catch (Exception Ex)
            {

                strResult = Ex.Message;

            }
            finally
            {
                // Only the command is disposed here; the library session opened in the constructor
                // is left as it is.
                if (dbCmd != null) dbCmd.Dispose();
            }

            return strResult;
        }

    }

}
