/*
 * Provides data access for a position-file screen: product descriptions, script codes, and the
 * upload of a generated file followed by an insert or delete stored procedure. SQL text, procedure
 * names, parameter names and the success text all come from APIConstants entries. The constructor
 * sets the user, the database and the library object that the script-code lookup and the upload
 * reuse, so it must run first. All database methods share the dbCMD field and dispose it in
 * finally.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using A;
using ftpservertransfer;

namespace DAL
{


    public class DALSEBIMTFPos : DalDispose
    {
        private Database DB;
        private modUser mObjUsers;
        private System.Data.Common.DbCommand dbCMD = null;
        private Ldcommon.ldclasslibrary objGrp = null;

        public DALSEBIMTFPos(modUser currUser)
        {
            mObjUsers = currUser;
            DB = DBHelper.GetDatabase(mObjUsers);
            // This library object is passed to Initconnection and then lent to getExchangebooktype
            // and to the upload call.
            objGrp = new Ldcommon.ldclasslibrary();
            String tcErrorform = DBConnection.Initconnection(mObjUsers, objGrp, "");
        }

        public System.Data.DataTable getProdDesc()
        {
            string sqlCmd = string.Empty;
            DataSet ds = null;

            try
            {
                // The query is built from constants c10, c11 and c12, then the user's firm number,
                // then c6, all joined into one string with no bound parameters.
                sqlCmd = APIConstants.c10;
                sqlCmd = sqlCmd + APIConstants.c11;
                sqlCmd = sqlCmd + APIConstants.c12 + mObjUsers.FirmNumber + APIConstants.c6;

                dbCMD = DB.GetSqlStringCommand(sqlCmd);
                ds = DB.ExecuteDataSet(dbCMD);

            }
            catch (Exception e)
            {
                string tcErrormsg = e.Message;
                // HasError decides whether to rethrow, using the message from its out argument.
                if (ErrorHelper.HasError(tcErrormsg, out tcErrormsg)) throw new Exception(tcErrormsg);

            }
            finally
            {
                if (dbCMD != null) dbCMD.Dispose();
            }
            return ds.Tables[0];
        }
        public System.Data.DataTable getScriptCode()
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            try
            {
                // A new library object runs the lookup with 0 and "30", while objGrp, set up in
                // the constructor, is passed as the last argument.
                Ldcommon.ldclasslibrary objMaster = new Ldcommon.ldclasslibrary();
                dt = objMaster.getExchangebooktype(0, "30", objGrp);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return dt;
        }


        public string SEBIMTFPos(string Exch, string GrCode, string grName, int Settlement, DateTime SaudaDate, string FileName, int prodCode, string ScriptCode, string tcOperation, GetDirPath tcOutputlocation)
        {
            // Cleared so that finally disposes only a command made in this call.
            dbCMD = null;
            DB = DBHelper.GetDatabase(mObjUsers);
            string tcDirPath = tcOutputlocation.DirPath;
            // The upload source path is the base directory plus a GENERATEDFILES folder and the
            // file name.
            string lcFile = System.AppDomain.CurrentDomain.BaseDirectory.ToString() + "\\GENERATEDFILES\\";
            // The upload and its HasError check run outside the try, so their exceptions leave
            // without rewrapping and before any procedure call.
            WebRequestput.Serverfileupload("", lcFile + FileName, FileName, objGrp);
            string lcErrormsg = objGrp.gcErrormessage;
            if (ErrorHelper.HasError(lcErrormsg)) throw new Exception(lcErrormsg);

            try
            {
                // Only the exact text INSERT chooses procedure c17. Any other value, null
                // included, chooses c23, and both get the same eleven parameters.
                if (tcOperation == "INSERT")
                {
                    dbCMD = DB.GetStoredProcCommand(APIConstants.c17);
                    DB.AddInParameter(dbCMD, APIConstants.c8, System.Data.DbType.String, mObjUsers.FirmNumber);
                    DB.AddInParameter(dbCMD, APIConstants.c9, System.Data.DbType.String, mObjUsers.FinancialYear);
                    DB.AddInParameter(dbCMD, APIConstants.c3, System.Data.DbType.String, Exch);
                    DB.AddInParameter(dbCMD, APIConstants.c18, System.Data.DbType.String, grName);
                    DB.AddInParameter(dbCMD, APIConstants.c4, System.Data.DbType.String, GrCode);
                    DB.AddInParameter(dbCMD, APIConstants.c5, System.Data.DbType.Int32, Settlement);
                    DB.AddInParameter(dbCMD, APIConstants.c6, System.Data.DbType.DateTime, SaudaDate);
                    DB.AddInParameter(dbCMD, APIConstants.c19, System.Data.DbType.String, FileName);
                    DB.AddInParameter(dbCMD, APIConstants.c20, System.Data.DbType.String, tcDirPath);
                    DB.AddInParameter(dbCMD, APIConstants.c21, System.Data.DbType.Int32, prodCode);
                    DB.AddInParameter(dbCMD, APIConstants.c22, System.Data.DbType.String, ScriptCode);

                    int retValue = DB.ExecuteNonQuery(dbCMD);
                }
                else
                {
                    dbCMD = DB.GetStoredProcCommand(APIConstants.c23);
                    DB.AddInParameter(dbCMD, APIConstants.c8, System.Data.DbType.String, mObjUsers.FirmNumber);
                    DB.AddInParameter(dbCMD, APIConstants.c9, System.Data.DbType.String, mObjUsers.FinancialYear);
                    DB.AddInParameter(dbCMD, APIConstants.c3, System.Data.DbType.String, Exch);
                    DB.AddInParameter(dbCMD, APIConstants.c18, System.Data.DbType.String, grName);
                    DB.AddInParameter(dbCMD, APIConstants.c4, System.Data.DbType.String, GrCode);
                    DB.AddInParameter(dbCMD, APIConstants.c5, System.Data.DbType.Int32, Settlement);
                    DB.AddInParameter(dbCMD, APIConstants.c6, System.Data.DbType.DateTime, SaudaDate);
                    DB.AddInParameter(dbCMD, APIConstants.c19, System.Data.DbType.String, FileName);
                    DB.AddInParameter(dbCMD, APIConstants.c20, System.Data.DbType.String, tcDirPath);
                    DB.AddInParameter(dbCMD, APIConstants.c21, System.Data.DbType.Int32, prodCode);
                    DB.AddInParameter(dbCMD, APIConstants.c22, System.Data.DbType.String, ScriptCode);
                    DB.ExecuteNonQuery(dbCMD);
                }
            }
            catch (Exception ex)
            {
                // Rewrapped so callers see only the message.
                throw new Exception(ex.Message);
            }
            finally
            {
                if (dbCMD != null) dbCMD.Dispose();
            }
            // Returned only when the upload and the procedure both finish without an exception.
            return APIConstants.c16;
        }
        private GetDirPath GetDirPath(DataTable dtDirPath)
        {
            // Reads the first cell of the first row; an empty table throws on Rows[0].
            GetDirPath objGetdir = new GetDirPath() { DirPath = dtDirPath.Rows[0][0].ToString() };
            return objGetdir;
        }
        private string ClearTables()
        {
            return APIConstants.c15;
        }
    }
}
