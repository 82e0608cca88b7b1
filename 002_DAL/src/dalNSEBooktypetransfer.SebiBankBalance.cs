/*
 * Uploads a file to a server, has an Oracle stored procedure process it and, for some cases,
 * downloads the resulting files back, reporting the outcome as a string. ExcSebibankbal logs an
 * option-history entry, opens the connection and uploads tcFile from the download folder. It then
 * picks a procedure and parameter set from tcOption and tcFileType. Results come back through a
 * ref cursor, whose first table fills loResponse, and through output parameters that name files to
 * fetch. The shared loLdCommon object carries each transfer's message, so it is read right after
 * each call, before the next call overwrites it.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using System.Data.SqlClient;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalNSEBooktypetransfer : DalDispose
    {
        /// <summary>
        /// Builds and runs every stored-procedure command here; commands are cast to OracleCommand,
        /// so it must be backed by the Oracle provider.
        /// </summary>
        Microsoft.Practices.EnterpriseLibrary.Data.Database database;
        /// <summary>
        /// Its gcErrormessage field is read after each upload or download call to detect errors,
        /// and this method also overwrites it with "Download Completed".
        /// </summary>
        Ldcommon.ldclasslibrary loLdCommon;
        /// <summary>
        /// Supplies FirmNumber and FinancialYear to every procedure call and is handed to the
        /// option-history logger and the connection setup.
        /// </summary>
        Model.modUser loModUser;
        


        /// <summary>
        /// Returns "Option~" + v_count + "^" + FileName_Path + "^" + p_file_flag where output
        /// parameters are read, "Download Completed" on other successful paths, or the exception
        /// message on failure. loResponse holds the first cursor table, or an empty table when no
        /// cursor result comes back. An empty tcFileType under NSE falls into the generic copy-file
        /// branch.
        /// </summary>
        public string ExcSebibankbal(string tcFile, Model.GetDirPath tcOutputlocation, string tcOption, out DataTable loResponse, string tcFileType = "")
        {
            string returnValue = null;
            System.Data.Common.DbCommand cmd = null;
            DataSet loDS = new DataSet();
            // An out parameter must be assigned on every path, including the catch, so an empty
            // table is the fallback.
            loResponse = new DataTable();
            try
            {
                // Any option other than "NSE", including "BSE" and unknown values, is logged with
                // source "97".
                string tcSource = tcOption == "NSE" ? "98" : "97";
                new DAL.dalLDClassLibrary(loModUser).OptionHistory("NSE Book Type Transfer", tcSource, 2641, "", "", "", 0, true, 1);
                Oracle.ManagedDataAccess.Client.OracleParameter lcOutput = new Oracle.ManagedDataAccess.Client.OracleParameter();
                string cursorName = string.Empty;
                    Oracle.ManagedDataAccess.Client.OracleParameter loParam = new Oracle.ManagedDataAccess.Client.OracleParameter();                
                    Oracle.ManagedDataAccess.Client.OracleParameter lcOutputfiles = new Oracle.ManagedDataAccess.Client.OracleParameter();
                    Oracle.ManagedDataAccess.Client.OracleParameter lcOutputCount = new Oracle.ManagedDataAccess.Client.OracleParameter();
                string lcFilename = string.Empty;
                string lcFilename1 = string.Empty;
                string lcFilename2 = string.Empty;
                string lcFilename3 = string.Empty;
                string lcFilename4 = string.Empty;
                string lcOutputFile = string.Empty;
                string lcOutputCount1 = string.Empty;
                string lcPath = bllBase.getDownloadPath();
                string lcerrormsg = DBConnection.Initconnection(loModUser, loLdCommon, "");
               // Uploads the local copy under the same name; the procedures below receive only
               // that bare name, not the local path.
               ftpservertransfer.WebRequestput.Serverfileupload("", lcPath  + tcFile, tcFile, loLdCommon);
                lcerrormsg = loLdCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcerrormsg))
                    throw new Exception(lcerrormsg);
                // Passed as outputfolder or p_Target_Path in the NSE and fallback branches; the
                // BSE branch does not send it.
                lcOutputFile = tcOutputlocation.DirPath; 
                if (tcOption == "NSE")
                {
                    // N14 and N15 build identical commands against the book-type procedure,
                    // differing only in the type string tested.
                    if (tcFileType  == "N14")
                    {
                        cursorName = "pi_fi_Exch_154_i";
                        cmd = database.GetStoredProcCommand("ALDERIA_IN_BOOKTYPETRANSFER.PR_IN_NSE_BOOKTYPE");
                        database.AddInParameter(cmd, "pi_firmnumber", System.Data.DbType.String, loModUser.FirmNumber);
                        database.AddInParameter(cmd, "pi_uploadedfile", System.Data.DbType.String, tcFile);
                        database.AddInParameter(cmd, "outputfolder", System.Data.DbType.String, lcOutputFile);               
                        database.AddInParameter(cmd, "pi_Source", System.Data.DbType.String, loModUser.FinancialYear);
                
                    }
                    else if (tcFileType  == "N15")
                    {
                        cursorName = "pi_fi_Exch_154_i";
                        cmd = database.GetStoredProcCommand("ALDERIA_IN_BOOKTYPETRANSFER.PR_IN_NSE_BOOKTYPE");
                        database.AddInParameter(cmd, "pi_firmnumber", System.Data.DbType.String, loModUser.FirmNumber);
                        database.AddInParameter(cmd, "pi_uploadedfile", System.Data.DbType.String, tcFile);
                        database.AddInParameter(cmd, "outputfolder", System.Data.DbType.String, lcOutputFile);                
                        database.AddInParameter(cmd, "pi_Source", System.Data.DbType.String, loModUser.FinancialYear);
                    }
                    else if (tcFileType  == "*.xml")
                    {
                        // The *.xml and default branches build the same command; the *.txt branch
                        // differs only by leaving out pi_Source.
                        cursorName = "PO_Ldddon_copy_file_W";
                        cmd = database.GetStoredProcCommand("Pkg_Ldddon_copy_file.PR_LDDDON_COPY_FILE_PROCESS");
                        database.AddInParameter(cmd, "p_FirmNumber", System.Data.DbType.String, loModUser.FirmNumber);
                        database.AddInParameter(cmd, "p_sourceFile", System.Data.DbType.String, tcFile);
                        database.AddInParameter(cmd, "p_Target_Path", System.Data.DbType.String, lcOutputFile);
                        database.AddOutParameter(cmd, "p_file_flag", System.Data.DbType.AnsiString, 2000);
                        database.AddOutParameter(cmd, "v_count", System.Data.DbType.AnsiString, 2000);
                        database.AddOutParameter(cmd, "FileName_Path", System.Data.DbType.AnsiString, 500);                        
                        // pi_Source is bound to the user's financial year, not to the source code
                        // logged above.
                        database.AddInParameter(cmd, "pi_Source", System.Data.DbType.String, loModUser.FinancialYear);
                    }
                    else if (tcFileType  == "*.txt")
                    {
                        cursorName = "PO_Ldddon_copy_file_W";
                        cmd = database.GetStoredProcCommand("Pkg_Ldddon_copy_file.PR_LDDDON_COPY_FILE_PROCESS");
                        database.AddInParameter(cmd, "p_FirmNumber", System.Data.DbType.String, loModUser.FirmNumber);
                        database.AddInParameter(cmd, "p_sourceFile", System.Data.DbType.String, tcFile);
                        database.AddInParameter(cmd, "p_Target_Path", System.Data.DbType.String, lcOutputFile);
                        database.AddOutParameter(cmd, "p_file_flag", System.Data.DbType.AnsiString, 2000);
                        database.AddOutParameter(cmd, "v_count", System.Data.DbType.AnsiString, 2000);
                        database.AddOutParameter(cmd, "FileName_Path", System.Data.DbType.AnsiString, 500);
                    }
                    else
                    {
                        cursorName = "PO_Ldddon_copy_file_W";
                        cmd = database.GetStoredProcCommand("Pkg_Ldddon_copy_file.PR_LDDDON_COPY_FILE_PROCESS");
                        database.AddInParameter(cmd, "p_FirmNumber", System.Data.DbType.String, loModUser.FirmNumber);
                        database.AddInParameter(cmd, "p_sourceFile", System.Data.DbType.String, tcFile);
                        database.AddInParameter(cmd, "p_Target_Path", System.Data.DbType.String, lcOutputFile);
                        database.AddOutParameter(cmd, "p_file_flag", System.Data.DbType.AnsiString, 2000);
                        database.AddOutParameter(cmd, "v_count", System.Data.DbType.AnsiString, 2000);
                        database.AddOutParameter(cmd, "FileName_Path", System.Data.DbType.AnsiString, 500);
                        database.AddInParameter(cmd, "pi_Source", System.Data.DbType.String, loModUser.FinancialYear);
                    }
                    // Every NSE branch sets a cursor name, so the command runs through
                    // ExecuteDataSet.
                    if (!string.IsNullOrWhiteSpace(cursorName))
                    {
                         // The cursor is added last, after the Enterprise Library parameters, as
                         // an output RefCursor; the cast needs the command to be an OracleCommand.
                         lcOutput = ((OracleCommand)cmd).Parameters.Add(cursorName, OracleDbType.RefCursor, ParameterDirection.Output);
                        loDS = database.ExecuteDataSet(cmd);
                        if (loDS != null && loDS.Tables.Count > 0 && loDS.Tables[0] != null)
                            loResponse = loDS.Tables[0];
                    }
                    else
                    {
                        int result = database.ExecuteNonQuery(cmd);
                    }
                    // Only *.txt and unrecognised types reach here. N14 and N15 declare no such
                    // outputs, and *.xml declares them but they are not read. Those paths leave
                    // returnValue null and end with "Download Completed".
                    if (tcFileType != "N14" && tcFileType != "N15" && tcFileType != "*.xml")
                    {

                        // The value of v_count is used below as a file name to download, and
                        // p_file_flag as a second file name.
                        lcFilename2 = Convert.ToString(database.GetParameterValue(cmd, "p_file_flag"));
                        lcFilename = Convert.ToString(database.GetParameterValue(cmd, "v_count"));
                        lcFilename1 = Convert.ToString(database.GetParameterValue(cmd, "FileName_Path"));

                        if (!string.IsNullOrWhiteSpace(lcFilename))
                        {
                            ftpservertransfer.WebRequestput.Serverfiledownload("", lcFilename, "", bllBase.getDownloadPath()  + lcFilename, loLdCommon);
                            lcerrormsg = loLdCommon.gcErrormessage;
                            // If the first download leaves a message starting with "No", the
                            // p_file_flag file is fetched and any error from it is thrown;
                            // otherwise lcFilename is cleared. Example: v_count "a.txt",
                            // FileName_Path "p", p_file_flag "b.txt" with a "No" message gives
                            // "Option~a.txt^p^b.txt"; without it, "Option~^p^b.txt".
                            if (!string.IsNullOrWhiteSpace(lcerrormsg) && lcerrormsg.Substring(0, 2) == "No")
                            {
                                ftpservertransfer.WebRequestput.Serverfiledownload("", lcFilename2, "", bllBase.getDownloadPath() + lcFilename2, loLdCommon);

                                lcerrormsg = loLdCommon.gcErrormessage;
                                if (ErrorHelper.HasError(lcerrormsg))
                                    throw new Exception(lcerrormsg);
                            }
                            else
                            {

                                lcFilename = "";
                            }

                            // Set after either outcome, so the helper's message no longer shows
                            // the download result.
                            loLdCommon.gcErrormessage = "Download Completed";
                        }

                        // Built even when v_count was blank; the three fields always appear in
                        // this order, separated by "^".
                        returnValue = "Option~" + lcFilename + "^" + lcFilename1 + "^" + lcFilename2;


                    }

                }
               
                else if (tcOption == "BSE")
                {
                    // The BSE branch sends p_FinancialYear instead of pi_Source and no target
                    // path. Its output sizes also differ: v_count and FileName_Path are 2000, and
                    // p_file_flag is 500.
                    cursorName = "PO_Ldddon_copy_file_W";
                    cmd = database.GetStoredProcCommand("Pkg_Ldddon_copy_file.PR_LDDDON_COPY_FILE_PROCESS");
                    database.AddInParameter(cmd, "p_FirmNumber", System.Data.DbType.String, loModUser.FirmNumber);
                    database.AddInParameter(cmd, "p_FinancialYear", System.Data.DbType.String, loModUser.FinancialYear);
                    database.AddInParameter(cmd, "p_sourceFile", System.Data.DbType.String, tcFile);
                    database.AddOutParameter(cmd, "v_count", System.Data.DbType.AnsiString, 2000);
                    database.AddOutParameter(cmd, "FileName_Path", System.Data.DbType.AnsiString, 2000);
                    database.AddOutParameter(cmd, "p_file_flag", System.Data.DbType.AnsiString, 500);
                    // cursorName was just set, so this branch also runs through ExecuteDataSet and
                    // fills loResponse from the first table.
                    if (!string.IsNullOrWhiteSpace(cursorName))
                    {
                        lcOutput = ((OracleCommand)cmd).Parameters.Add(cursorName, OracleDbType.RefCursor, ParameterDirection.Output);
                        loDS = database.ExecuteDataSet(cmd);
                        if (loDS != null && loDS.Tables.Count > 0 && loDS.Tables[0] != null)
                            loResponse = loDS.Tables[0];
                    }
                    else
                    {
                        int result = database.ExecuteNonQuery(cmd);
                    }
                    // BSE always reads the outputs and builds an "Option~" value, with no
                    // file-type filter as in NSE.
                    lcFilename2 = Convert.ToString(database.GetParameterValue(cmd, "p_file_flag"));
                    lcFilename = Convert.ToString(database.GetParameterValue(cmd, "v_count"));
                    lcFilename1 = Convert.ToString(database.GetParameterValue(cmd, "FileName_Path"));

                    if (!string.IsNullOrWhiteSpace(lcFilename))
                    {
                        ftpservertransfer.WebRequestput.Serverfiledownload("", lcFilename, "", bllBase.getDownloadPath() + lcFilename, loLdCommon);
                        lcerrormsg = loLdCommon.gcErrormessage;
                        // This follows the same "No"-prefix rule as the NSE branch: a second
                        // download with its error thrown, or else v_count is cleared.
                        if (!string.IsNullOrWhiteSpace(lcerrormsg) && lcerrormsg.Substring(0, 2) == "No")
                        {
                            ftpservertransfer.WebRequestput.Serverfiledownload("", lcFilename2, "", bllBase.getDownloadPath() + lcFilename2, loLdCommon);
                            lcerrormsg = loLdCommon.gcErrormessage;
                            if (ErrorHelper.HasError(lcerrormsg))
                                throw new Exception(lcerrormsg);
                        }
                        else
                        {
                            lcFilename = "";
                        }
                        loLdCommon.gcErrormessage = "Download Completed";
                    }

                    returnValue = "Option~" + lcFilename + "^" + lcFilename1 + "^" + lcFilename2;

                }
                else
                {
                    // Any other option calls the book-type procedure with pi_financialyear and no
                    // cursor, so loResponse stays empty and the result is "Download Completed".
                    cmd = database.GetStoredProcCommand("ALDERIA_IN_BOOKTYPETRANSFER.PR_IN_NSE_BOOKTYPE");
                    database.AddInParameter(cmd, "pi_firmnumber", System.Data.DbType.String, loModUser.FirmNumber);                    
                    database.AddInParameter(cmd, "pi_financialyear", System.Data.DbType.String, loModUser.FinancialYear);
                    database.AddInParameter(cmd, "pi_uploadedfile", System.Data.DbType.String, tcFile);
                    database.AddInParameter(cmd, "outputfolder", System.Data.DbType.String, lcOutputFile);
                    int result = database.ExecuteNonQuery(cmd);

                }



                // Every path that finishes without an exception and has not built an "Option~"
                // value returns this text. Otherwise the "Option~" value is returned, and the
                // catch block returns the exception message.
                if (returnValue == null)
                    returnValue = "Download Completed";
            
            }
            catch (Exception ex)
            {
                // Upload errors, errors from the second download and database errors all come back
                // as this message rather than propagating.
                returnValue = ex.Message;
            }
            finally
            {
                if (cmd != null)
                {
                    // Disposes the one command that was built; cmd stays null if the failure came
                    // before any branch created it.
                    cmd.Dispose();
                }
            }

            return returnValue;
        }
        
    }
}
