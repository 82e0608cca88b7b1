using System.Data;
using System;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Oracle.ManagedDataAccess.Client;

namespace DAL
    {
    /// <summary>
    /// Uploads a bank MICR code file to the server and loads its codes through a database
    /// procedure.
    /// </summary>
    public partial class dalImportBankMICR : DalDispose
        {
        #region Variable Declaration ...
        private Database _db = null;
        private Ldcommon.ldclasslibrary _ldcommon = null;
        private Model.modUser _globalParameters = null;
        #endregion
        #region Constructor

        public dalImportBankMICR(modUser currUser)
            {
            _ldcommon = new Ldcommon.ldclasslibrary();
            this._globalParameters = currUser;
            this._db = DBHelper.GetDatabase(this._globalParameters);
            // Opens the shared connection held in _ldcommon. CopytoServer opens it again and
            // closes it when it finishes.
            string lcsErrormsg = DBConnection.Initconnection(this._globalParameters, this._ldcommon, "");
            }
        public string DirPath()
            {
            string query = "DBADMIN.sp_GetDirPath2";
            return query;
            }
        private Model.GetDirPath GetGetDirPath(DataTable dt)
            {
            // Takes the first column of the first row, so an empty table throws here.
            var getDirPath = new Model.GetDirPath { DirPath = dt.Rows[0][0].ToString() };
            return getDirPath;
            }
        public string CopytoServer(string tcFilename, Model.GetDirPath tcOutputlocation)
            {
            try
                {
                string query = string.Empty;
                string myfile = string.Empty;
                string pDirectory = string.Empty;

                // The download path is joined directly to the file name, so it must end with a
                // folder separator.
                string tcDirectory = bllBase.getDownloadPath();
                string lcsErrorMessage = DBConnection.Initconnection(this._globalParameters, this._ldcommon, "");
                ftpservertransfer.WebRequestput.Serverfileupload("", tcDirectory + tcFilename, tcFilename, this._ldcommon);
                // The upload reports failure only through gcErrormessage, so it is checked before
                // any history or load step runs.
                lcsErrorMessage = this._ldcommon.gcErrormessage;
                if (ErrorHelper.HasError(lcsErrorMessage))
                    {
                    throw new Exception(lcsErrorMessage);
                    }
                pDirectory = tcOutputlocation.DirPath;
                string tcProcessCode = "Update CM Transfer";

                dalLDClassLibrary ldcommon = new dalLDClassLibrary(this._globalParameters);
                ldcommon.OptionHistory("Update", tcProcessCode, 2091, "Success", ""
                    , "", 0, true, 1);
                query = "DBADMIN.sp_InsertMICRDATA";
                var cmd = this._ldcommon.gcConn.CreateCommand();
                cmd.CommandText = query;
                cmd.CommandType = CommandType.StoredProcedure;
                // Without BindByName, ODP.NET binds these parameters by position, so their order
                // must match the procedure.
                cmd.Parameters.Add(new OracleParameter("FileName", OracleDbType.Char)).Value = tcFilename;
                cmd.Parameters.Add(new OracleParameter("pDirectory", OracleDbType.Char)).Value = tcOutputlocation.DirPath;

                int MICR = cmd.ExecuteNonQuery();                
                // "0" is returned whatever the procedure's row count.
                myfile = "0";
                return myfile;
                }
            catch (Exception ex)
                {
                throw new Exception(ex.Message);
                }
            finally
                {
                // Closes the connection whether the load succeeded or threw.
                DBConnection.Kill(this._ldcommon);
                }
            }
       
        #endregion     
        }

    }
