/*
 * Supports a position-file screen. It lists product descriptions and script codes for selection,
 * then uploads a generated file and inserts or deletes the matching entry through a stored
 * procedure. The constructor stores the user, the database and a library object, and that object
 * is later handed to the script-code lookup and the upload, so the constructor must run before any
 * other member. Every database method reuses the single cmd field and disposes it in its finally
 * block. getScriptCode and SEBIMTFPos rethrow errors as new exceptions that carry only the
 * original message text.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.IO;
using System.Data.SqlClient;
using Model;
using Ldmasters;
using Ldcommon;

namespace DAL
{
    //* File Name  ; DALSEBIMTFPos.OtherVersion.cs
    //* Create Date; 12/07/2019
    //* Description; Contain methods of Database call for SEBIMTFPos
    public class DALSEBIMTFPos
    {
        #region Variable Declaration
        private Database genDB; // Variable for Generic Database
        modUser currUser; //Variable for Current User Information
        DbCommand cmd = null;//Variable for Database Command Object
        Ldcommon.ldclasslibrary objldClassLibrary = null;
        #endregion Variable Declaration

        #region Constructor
        /// <summary>
        /// Constructor with current user information        
        /// </summary>
        /// <param name="currUser">CurrentUserObject</param>
        public DALSEBIMTFPos(modUser currUser)
        {
            this.currUser = currUser;
            genDB = DBHelper.GetDatabase(currUser);
            // The library object made here goes to Initconnection and is later passed to
            // getExchangebooktype and to the upload call, so both of those calls depend on this
            // set-up.
            objldClassLibrary = new Ldcommon.ldclasslibrary();
            DBConnection.Initconnection(currUser, objldClassLibrary, "");
        }
        #endregion Constructor 

        public DataTable getProdDesc()
        {
            string strsql = string.Empty;
            DataSet ds = null;
            try
            {
                // The query picks distinct product rows for the firm and keeps class G9. It then
                // groups by description and takes the highest code, so each description appears
                // once. For example, description X with codes 5 and 7 yields one row, X and 7.
                // ORDER BY 1 sorts by that code.
                strsql = "SELECT MAX(PRODCODE) PRODCODE,PRODDESC";
                strsql += " FROM(SELECT DISTINCT PRODCODE, PRODDESC, POLCLASS";
                strsql += " FROM VW_PRODMASTER WHERE firmnumber = " + genDB.BuildParameterName("firmnumber");
                strsql += " ) WHERE POLCLASS='G9' GROUP BY PRODDESC ORDER BY 1";
                cmd = genDB.GetSqlStringCommand(strsql);
                // The firm number is bound as a parameter whose name matches the placeholder built
                // with BuildParameterName above.
                genDB.AddInParameter(cmd, "firmnumber", System.Data.DbType.String, this.currUser.FirmNumber);
                ds = genDB.ExecuteDataSet(cmd);
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                // ErrorHelper.HasError decides whether to rethrow, and the new exception uses the
                // message it returns through its out argument in place of the raw one.
                if (ErrorHelper.HasError(strException, out strException))
                {
                    throw new Exception(strException);
                }
            }
            finally { if (cmd != null) cmd.Dispose(); }
            return ds.Tables[0];
        }

        public DataTable getScriptCode()
        {
            DataTable dtTemp = new DataTable();
            try
            {

                // A fresh library object performs the lookup, but the instance set up in the
                // constructor is passed in as the last argument; 0 and "SMTCD" are sent as given.
                Ldcommon.ldclasslibrary objldmasters = new Ldcommon.ldclasslibrary();
                dtTemp = objldmasters.getExchangebooktype(0, "SMTCD", objldClassLibrary);

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return dtTemp;
        }

        public string SEBIMTFPos(string Exch, string GrCode, string grName, int Settlement, DateTime SaudaDate, string FileName, int prodCode, string ScriptCode,
          string tcOperation, Model.GetDirPath tcOutputlocation)
        {
       
            // Cleared first so the finally block disposes only a command created in this call.
            cmd = null;
            try
            {
                // The database handle is fetched again for the current user before each run.
                genDB = DBHelper.GetDatabase(currUser);
                string DirPath = tcOutputlocation.DirPath;
                // The upload source is a SEBIFileGenerate folder below the application base
                // directory with the file name appended as given, for example base +
                // "SEBIFileGenerate\\" + "pos.txt".
                string FilePath = System.AppDomain.CurrentDomain.BaseDirectory.ToString() + "SEBIFileGenerate\\";
                ftpservertransfer.WebRequestput.Serverfileupload("", FilePath + FileName + "", FileName + "", objldClassLibrary);
                // The upload reports failure through gcErrormessage rather than an exception; when
                // HasError flags that text, the method stops before any database call.
                string strErrmsg = objldClassLibrary.gcErrormessage;
                if (ErrorHelper.HasError(strErrmsg)) throw new Exception(strErrmsg);
                try
                {
                    // Only the exact, case-sensitive text INSERT runs the insert procedure. Any
                    // other value, null included, runs the delete procedure with the same eleven
                    // parameters.
                    if (tcOperation == "INSERT")
                    {
                        cmd = genDB.GetStoredProcCommand("PROC_SEBIMTFPOSINS");
                        genDB.AddInParameter(cmd, "pcFirmnumber", System.Data.DbType.String, this.currUser.FirmNumber);
                        genDB.AddInParameter(cmd, "pcYear", System.Data.DbType.String, this.currUser.FinancialYear);
                        genDB.AddInParameter(cmd, "pcExch", System.Data.DbType.String, Exch);
                        genDB.AddInParameter(cmd, "pcgroupname", System.Data.DbType.String, grName);
                        genDB.AddInParameter(cmd, "pcvalAccCd", System.Data.DbType.String, GrCode);
                        genDB.AddInParameter(cmd, "pnSettlement", System.Data.DbType.Int32, Settlement);
                        genDB.AddInParameter(cmd, "pdSaudaDate", System.Data.DbType.DateTime, SaudaDate);
                        genDB.AddInParameter(cmd, "pcFileNameFull", System.Data.DbType.String, FileName);
                        genDB.AddInParameter(cmd, "pcFilePath", System.Data.DbType.String, DirPath);
                        genDB.AddInParameter(cmd, "pnProdCode", System.Data.DbType.Int32, prodCode);
                        genDB.AddInParameter(cmd, "pcScriptCode", System.Data.DbType.String, ScriptCode);
                        int iTemp = genDB.ExecuteNonQuery(cmd);
                    }
                    else
                    {
                        cmd = genDB.GetStoredProcCommand("PROC_SEBIMTFPOSDEL");
                        genDB.AddInParameter(cmd, "pcFirmnumber", System.Data.DbType.String, this.currUser.FirmNumber);
                        genDB.AddInParameter(cmd, "pcYear", System.Data.DbType.String, this.currUser.FinancialYear);
                        genDB.AddInParameter(cmd, "pcExch", System.Data.DbType.String, Exch);
                        genDB.AddInParameter(cmd, "pcgroupname", System.Data.DbType.String, grName);
                        genDB.AddInParameter(cmd, "pcvalAccCd", System.Data.DbType.String, GrCode);
                        genDB.AddInParameter(cmd, "pnSettlement", System.Data.DbType.Int32, Settlement);
                        genDB.AddInParameter(cmd, "pdSaudaDate", System.Data.DbType.DateTime, SaudaDate);
                        genDB.AddInParameter(cmd, "pcFileNameFull", System.Data.DbType.String, FileName);
                        genDB.AddInParameter(cmd, "pcFilePath", System.Data.DbType.String, DirPath);
                        genDB.AddInParameter(cmd, "pnProdCode", System.Data.DbType.Int32, prodCode);
                        genDB.AddInParameter(cmd, "pcScriptCode", System.Data.DbType.String, ScriptCode);
                        genDB.ExecuteNonQuery(cmd);
                    }
                }
                catch (Exception ex)
                {
                    // Rewrapped so callers get only the message text.
                    throw new Exception(ex.Message);
                }
            }
            finally { if (cmd != null) cmd.Dispose(); }
            // Reached only when the upload and the procedure both complete without an exception.
            return "SUCCESS";
        }

        private Model.GetDirPath GetDownloadpath(DataTable dt)
        {
            Model.GetDirPath objDirPath;
            Model.GetDirPath objDirtemp = new Model.GetDirPath();
            // Takes the first column of the first row; an empty table makes Rows[0] throw.
            objDirtemp.DirPath = dt.Rows[0][0].ToString();
            objDirPath = objDirtemp;
            return objDirPath;
        }

        private string Serverput()
        {
            return "SUCCESS";
        }

    }
}
