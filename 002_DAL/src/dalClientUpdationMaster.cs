/*
 * Uploads a client data file to the server, records the action in option history, then runs one
 * Oracle stored procedure, picked by the bulk-update option, inside a transaction on the shared
 * connection. After the commit it reads the output-file rows from VU_GETTABLEVALUE5 and returns
 * them. Success is shown by a non-null table; on failure the transaction is rolled back, the
 * message goes to cResult and to a log file, and null is returned. The order of steps is upload,
 * error check, procedure choice, execute, commit, then read, with the connection closed through
 * DBConnection.Kill in every case.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Oracle.ManagedDataAccess.Client;
using System.IO;
using Model;
namespace DAL
{
    public partial class dalClientUpdationMaster
    {
        #region Declarations
        DbCommand db1singlefile = null;
        #endregion Declarations

        /// <summary>
        /// Only the first column of the first row is used, so a table with no rows makes Rows[0]
        /// throw instead of yielding an empty path.
        /// </summary>
        private GetDirPath ConvertToModel(DataTable dtResult)
        {
            GetDirPath obj = new GetDirPath();
            obj.DirPath = dtResult.Rows[0][0].ToString();
            return obj;

        }
        #region UpdateHRTflag
        #endregion
        #region CopyToServer


        /// <summary>
        /// cResult starts as "X" and is replaced only when an exception is caught, so callers
        /// should test the returned table for null and read cResult for the reason. A blank
        /// tcSourcefile falls back to the download path, and the file name is joined to it without
        /// a separator.
        /// </summary>
        public DataTable CopyToServer(string tcFileName, string tcBulkUpdateOption, GetDirPath tcOutputlocation, out string cResult, string tcSourcefile = "")
        {
            string lcHostSystem = string.Empty;
            cResult = "X";

            DataTable dtTable = new DataTable();
            string lcErrormessage = string.Empty;
            string lcStoreProcedure = string.Empty;


            Oracle.ManagedDataAccess.Client.OracleTransaction odbTran = null;
            try
            {

                dalLDClassLibrary _DataAccessInstance = new dalLDClassLibrary(muser);
                // The option text is appended straight after "CUSTOMER UPLOAD", for example
                // "CUSTOMER UPLOADBank Details Updation".
                _DataAccessInstance.OptionHistory(tcFileName, "CUSTOMER UPLOAD" + tcBulkUpdateOption + "", 1690, "X", "", "", 0, true);
                odbTran = ld.gcConn.BeginTransaction();
                if (string.IsNullOrWhiteSpace(tcSourcefile))
                    tcSourcefile = bllBase.getDownloadPath();

                // The upload reports problems through the shared gcErrormessage field rather than
                // by throwing. A non-empty message aborts here, before any procedure runs.
                ftpservertransfer.WebRequestput.Serverfileupload("", tcSourcefile + tcFileName, tcFileName, ld);


                lcErrormessage = ld.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                {
                    throw new Exception(lcErrormessage);
                }
                lcHostSystem = tcOutputlocation.DirPath;

                // Maps the display text to a procedure name. "Update Financial Information" and
                // "Row Update Details" share usp_update_financialinfo, and an option not listed
                // leaves lcStoreProcedure empty.
                switch (tcBulkUpdateOption)
                {
                    case "New Client Creation":
                        lcStoreProcedure = "usp_update_newclientmaster";
                        break;
                    case "HRT Customer Creation":
                        lcStoreProcedure = "usp_update_newclienthrtmaster";
                        break;
                    case "Bank Details Updation":
                        lcStoreProcedure = "usp_update_clientbankdetails";
                        break;
                    case "Nominee Details Updation":
                        lcStoreProcedure = "usp_update_clientnomineedetails";
                        break;
                    case "Client Master Updation":
                        lcStoreProcedure = "usp_update_clientmaster";
                        break;
                    case "CSC-CDSL ActivityAutomation":
                        lcStoreProcedure = "usp_update_cscautomation";
                        break;
                    case "CSC MFSS Email Triggering":
                        lcStoreProcedure = "usp_update_cscmfsstrigger";
                        break;
                    case "CSC MFSS Email Resend":
                        lcStoreProcedure = "usp_update_cscmfssresend";
                        break;
                    case "MFSS Resend email":
                        lcStoreProcedure = "usp_update_mfssresend";
                        break;
                    case "MFSS Trigger":
                        lcStoreProcedure = "usp_update_mfsstrigger";
                        break;
                    case "Verify PRI Account On CDSL HOST":
                        lcStoreProcedure = "usp_update_verifypriaccconhost";
                        break;
                    case "CSC Verification":
                        lcStoreProcedure = "usp_update_cscverification";
                        break;
                    case "New Registration":
                        lcStoreProcedure = "usp_update_newregistration";
                        break;
                    case "HRT/ODIN Update CDSL":
                        lcStoreProcedure = "usp_update_hrt_odincdsl";
                        break;
                    case "HRT/ODIN Update SLBSE":
                        lcStoreProcedure = "usp_update_hrt_odinslbse";
                        break;
                    case "eMail/Mobile/PANDetails":
                        lcStoreProcedure = "upd_update_padddetails_slbse";
                        break;
                    case "Update Financial Information":
                        lcStoreProcedure = "usp_update_financialinfo";
                        break;
                    case "Row Update Details":
                        lcStoreProcedure = "usp_update_financialinfo";
                        break;
                    case "CSC Verification Update":
                        lcStoreProcedure = "usp_update_cscverificationtrigger";
                        break;
                }




                OracleCommand lODbCommand = ld.gcConn.CreateCommand();
                lODbCommand.CommandText = lcStoreProcedure;
                lODbCommand.CommandType = CommandType.StoredProcedure;
                lODbCommand.Transaction = odbTran;
                lODbCommand.Connection = ld.gcConn;

                // "Update Financial Information" gives 0, while "Row Update Details" and every
                // other option give 1. nParam is bound only for the financialinfo procedure, so it
                // is what tells the two financial options apart.
                int nParam = tcBulkUpdateOption == "Update Financial Information" ? 0 : 1;


                //Variable Declaration For Storeprocedure
                OracleParameter parameter = new OracleParameter("p_franchsied_code", OracleDbType.Char, 10);
                // The four leading parameters are added for every procedure in this fixed order:
                // the user's firm number and financial year, then the file name and the output
                // folder.
                lODbCommand.Parameters.Add(parameter).Value = muser.FirmNumber;

                OracleParameter parameter1 = new OracleParameter("p_financial_year", OracleDbType.Char, 9);
                lODbCommand.Parameters.Add(parameter1).Value = muser.FinancialYear;

                OracleParameter parameter2 = new OracleParameter("p_filename", OracleDbType.Char, 100);
                lODbCommand.Parameters.Add(parameter2).Value = tcFileName;

                OracleParameter parameter3 = new OracleParameter("p_outputlocation", OracleDbType.Char, 100);
                lODbCommand.Parameters.Add(parameter3).Value = tcOutputlocation.DirPath;

                OracleParameter parameter4 = new OracleParameter("p_mess_out", OracleDbType.NChar);
                OracleParameter parameter5 = new OracleParameter("p_rolltype", OracleDbType.Char);

                // Only two procedures get a fifth argument. The bank-details procedure receives an
                // empty p_rolltype, and financialinfo receives nParam as p_mess_out; all others
                // are called with the four above.
                if (lcStoreProcedure == "usp_update_clientbankdetails")
                {
                    lODbCommand.Parameters.Add(parameter5).Value = string.Empty;
                }
                else if (lcStoreProcedure == "usp_update_financialinfo")
                {
                    lODbCommand.Parameters.Add(parameter4).Value = nParam;
                }
                lODbCommand.ExecuteNonQuery();
                // The commit comes before the result view is read, so the procedure's changes stay
                // even if the query below fails.
                odbTran.Commit();

                lcErrormessage = string.Empty;
                StringBuilder lcsql = new StringBuilder();
                // Only TV_FRAN and txt_outputfile come from the view, with a null TV_FRAN shown as
                // '0'. The other three columns are the constant 'X', keeping a fixed five-column
                // shape.
                lcsql.Append("SELECT 'X' AS tv_name,");
                lcsql.Append(" NVL (TV_FRAN, '0')  AS tn_fran_id,");
                lcsql.Append(" txt_outputfile AS tv_tv_name,");
                lcsql.Append(" 'X' AS tv_term,");
                lcsql.Append(" 'X' AS tv_acco");
                lcsql.Append(" FROM VU_GETTABLEVALUE5");
                ld.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcsql.ToString(), ld.gcConn);
                ld.moDataadapter.Fill(dtTable);
                lcErrormessage = ld.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage))
                    throw new Exception(lcErrormessage);

                return dtTable;
            }
            catch (Exception e1)
            {
                // Rollback is tried only when a transaction exists and still has a connection, so
                // an error raised before BeginTransaction skips it.
                if (odbTran != null && odbTran.Connection != null)
                    odbTran.Rollback();

                // The message is prefixed with dots, and the same text is appended to
                // BACKGROUND_FILE_UPLOADING.txt in the download folder.
                cResult = ".........." + e1.Message;
                File.AppendAllText(bllBase.getDownloadPath() + "/BACKGROUND_FILE_UPLOADING.txt", e1.Message);


                return null;

            }

            finally
            {
                // Runs after both the successful return and the null return.
                DBConnection.Kill(ld);

            }
        #endregion


        }
    }

}
