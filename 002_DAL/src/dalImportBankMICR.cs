/*
 * Imports a bank MICR file. The constructor stores the user, gets a database handle and
 * initialises the connection. CopytoServer re-initialises that connection, uploads the file from
 * the download folder, records option history and runs usp_update_bankmicrimporter with the file
 * name and output folder, returning "X". The connection is closed through DBConnection.Kill in the
 * finally block.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using Model;


namespace DAL
{
 public   partial class dalImportBankMICR
    {
        #region Declarations
     Database db;
     Ldcommon.ldclasslibrary LdDAL = null;
     Model.modUser currUser = null;
        #endregion Declarations

     #region Constructor
     public dalImportBankMICR(Model.modUser currUser)
     {

         LdDAL = new Ldcommon.ldclasslibrary();
         this.currUser = currUser;
         this.db = DBHelper.GetDatabase(this.currUser);
         DBConnection.Initconnection(currUser, LdDAL, "");
     }
     #endregion

     #region Dirpath
        /// <summary>
        /// Reads the path from a static member and needs no database call.
        /// </summary>
        public string DirPath()
         {
               return RENVARIX.OutPutPath;
         }
        #endregion

     #region ConvertToModel
     private GetDirPath ConvertToModel(DataTable dtResult)
     {
         GetDirPath obj = new GetDirPath();
         obj.DirPath = dtResult.Rows[0][0].ToString();
         return obj;
     }
     #endregion

     #region CopyToServer
     /// <summary>
     /// Returns "X" on success. Any failure is rethrown as a new Exception that carries only the
     /// original message, so the original exception type is not kept.
     /// </summary>
     public string CopytoServer(string tcFilename, GetDirPath tcOutputlocation)
        {
            try
            {
            string lcResult = string.Empty;
            string lcSql = string.Empty;
            string lcHostSystem = string.Empty;
            string lcErrormessage = string.Empty;

            string upFilename = bllBase.getDownloadPath(); 
            // Initconnection runs again here, so each call sets the connection up afresh, even
            // after an earlier call's finally block.
            lcErrormessage = DBConnection.Initconnection(currUser, LdDAL, ""); 
            ftpservertransfer.WebRequestput.Serverfileupload("", upFilename + tcFilename, tcFilename, LdDAL);  
            lcErrormessage = LdDAL.gcErrormessage;
            if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }

                lcHostSystem = tcOutputlocation.DirPath;

                dalLDClassLibrary _DataAccessInstance = new dalLDClassLibrary(currUser);
                // The history entry uses a fixed name and option number rather than the uploaded
                // file name.
                _DataAccessInstance.OptionHistory("BANKMICR_IMPORTER", "CUSTOMER UPLOAD BANK MICR IMPORTER USING NSDL", 2091, "X", "", "", 0, true);

            //Create procedure
             
                lcSql = "usp_update_bankmicrimporter";

                OracleCommand lODbCommand2 = LdDAL.gcConn.CreateCommand();
                lODbCommand2.CommandText = lcSql;
                lODbCommand2.CommandType = CommandType.StoredProcedure;

                // Only the file name and output location are passed, and the command is given no
                // transaction.
                lODbCommand2.Parameters.Add(new OracleParameter("p_filename", OracleDbType.Char)).Value = tcFilename;
                lODbCommand2.Parameters.Add(new OracleParameter("p_outputlocation", OracleDbType.Char)).Value = tcOutputlocation.DirPath;
                lODbCommand2.ExecuteNonQuery();

                lcResult = "X";
                return lcResult;
            }
            catch (Exception e1)
            {
                throw new Exception(e1.Message);
            }
            finally
            {
                DBConnection.Kill(LdDAL);

            }
         }
     #endregion
   }
}
