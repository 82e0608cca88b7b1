/*
 * Uploads a named file to a server, logs option-history entries, then picks one Oracle stored
 * procedure from OptionName, lcOperation, lcGroupCode and NDefaultOrderSource, binds a varying set
 * of parameters and runs it. Cursor-returning options fill loResponse from a ref cursor and read
 * the out values pc_out, pn_count and pc_upd_info, downloading the files those values name. The
 * result is a ";;"-joined string "status;;result;;count;;updinfo", or "NODATA", or whatever error
 * text ErrorHelper writes. The command is disposed in the finally block whatever path runs.
 */
#region

using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using Model;
using System.ServiceModel.Syndication;
using System.Web;
using ftpservertransfer;

#endregion

namespace DAL
{
    public partial class dalImportExchange : DalDispose
    {
        /// <summary>
        /// Returns "Output" or "NODATA" with the procedure's file name, reject count and
        /// update-info file joined by ";;" for cursor options, "NODATA" for options run as a
        /// non-query, or ErrorHelper's text after an exception inside the try; loResponse is left
        /// as an empty table unless a cursor produced rows.
        /// </summary>
        public string prodCodeUpdate(string lcExch, string lcGroupCode, string lcVallan, string lcOperation, string lcNewFile, int lnFileType, string OptionName, string lcmainfilename,
           GetDirPath tcOutputlocation,  string lcGroupName, DateTime tdTranDate,int NDefaultOrderSource, out DataTable loResponse)
        {
            string lccompressDirPath = tcOutputlocation.DirPath;
            // Set only when SP_PROCEDURE_2 is chosen, and later used as a marker to decide where
            // pc_extfolder and pc_mainfilename are bound.
            string lcMainFileName = string.Empty;
            if (OptionName == "GenerateBoFile")
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory("AccessLogDAO", "Client details of CDSL Inward", 3037, "ClientException", "", "", 0, true, 1);

            }

            // Local folder under the application base directory; the upload below reads lcNewFile
            // from here.
            string lcOutputlocation = AppDomain.CurrentDomain.BaseDirectory.ToString() + @"DownLoads\";

            
            if (NDefaultOrderSource != 1)
            {
                // The call reports failure through m_DALInitconnection.gcErrormessage rather than
                // an exception, so that field is read right after it.
                WebRequestput.Serverfileupload("", lcOutputlocation + lcNewFile, lcNewFile, m_DALInitconnection);
                lcErrormessage = m_DALInitconnection.gcErrormessage;
                if (ErrorHelper.HasError(lcErrormessage)) throw new Exception(lcErrormessage);
            }

            if (OptionName == "GenerateBoFile")
            {
                new dalLDClassLibrary(CurrUserObj).OptionHistory("AccessLogDAO", "After Call process file of CDSL Inward", 3037, "ClientException", "", "", 0, true, 1);
            }
            // Assigned before any return so the out parameter is always set; cursor paths replace
            // it with the first table of the result set.
            loResponse = new DataTable();
            Database loDB = DBHelper.GetDatabase(CurrUserObj);
            // Stays null until a branch below chooses a procedure; the finally block disposes it
            // only when set.
            DbCommand loCommand = null;
            string lcResult = string.Empty;
            OracleTransaction loTxn = null;
            OracleParameter output = new OracleParameter();
            OracleParameter output1 = new OracleParameter();
            OracleParameter output2 = new OracleParameter();
            OracleParameter output3 = new OracleParameter();
            DataSet lSet = new DataSet();
            string result = string.Empty;
            int counter = 0;
            string lcUpdInfoFile = string.Empty;
            string lcerrorMsg = string.Empty;
            string lcOutputCur = string.Empty;
            try
            {

                if (OptionName == "UploadAllFile")
                {
                    // lcOutputCur names the ref cursor parameter added later, and this value keeps
                    // its trailing space as written.
                    lcOutputCur = "OutputCursor ";
                    int loRetval = 1786;
                    string lcMessage = "Supply_Data_File";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("GenerateAllFileDAO", lcMessage, loRetval, "ClientException", "", "", 0, true, 1);
                }

                if (OptionName == "UploadBW")
                {
                    lcOutputCur = "OutputCursor ";
                    int loRetval = 3089;
                    string lcMessage = "Supply_Beneficiary_or_Settlement_Bank_Account_Data_File";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("NSDLBackOfficeDAO", lcMessage, loRetval, "ClientException", "", "", 0, true, 1);
                }

                if (OptionName == "UploadNsdlBoCMAFile")
                {
                    int loRetval = 3023;
                    string lcMessage = "Client_Data_File";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("AccessLogDAO", lcMessage, loRetval, "ClientException", "", "", 0, true, 1);
                }

                if (OptionName == "GenerateBoFile")
                {
                    int loRetval = 3037;
                    string lcMessage = "Client_CM_Supply_File";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("AccessLogDAO", lcMessage, loRetval, "ClientException", "", "", 0, true, 1);
                }

                if (OptionName == "UploadNsdlBwFile")
                {
                    int loRetval = 2945;
                    string lcMessage = "Supply_NSDL_Beneficiary_Account_Data_File";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("NSDLBackOfficeDAO", lcMessage, loRetval, "ClientException", "", "", 0, true, 1);
                }

                if (OptionName == "UploadNsdlCMBPFile")
                {
                    int loRetval = 3046;
                    string lcMessage = "Supply_NSDL_Client_Master_Data_File";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("NSDLBackOfficeDAO", lcMessage, loRetval, "ClientException", "", "", 0, true, 1);
                }

                if (OptionName == "GenerateNewFile")
                {
                    string lcMessage = "Genarating all file for Entity";
                    new dalLDClassLibrary(CurrUserObj).OptionHistory("GenerateAllFileDAO", lcMessage, 22018, "ClientManagement", "", "", 0, true, 1);
                    if (lcOperation == "ODIN")
                    {
                        loCommand = loDB.GetStoredProcCommand("SP_FOR_BO_UPLT_REQUISITION");
                    }
                    else
                    {
                        loCommand = loDB.GetStoredProcCommand("SP_FOR_BO_NEW_FILE_UPLT_REQ");
                    }
                }
                else if (OptionName == "UploadNsdlBoCMAFile")
                {
                    // Only three operation and group combinations assign a command here; "WMS"
                    // with group code "500", or any other operation, leaves loCommand unassigned.
                    lcOutputCur = "CURSOR_NAME_1";
                    if (lcOperation == "ODIN" && lcGroupCode !="500")
                        loCommand = loDB.GetStoredProcCommand("SP_FOR_BF_NSDLBW_UPLOAD");
                    else if (lcOperation == "ODIN" && lcGroupCode =="500")
                        loCommand = loDB.GetStoredProcCommand("SP_FOR_BF_NSDLBW_UPLD_HO");
                    else if (lcOperation == "WMS" && lcGroupCode !="500")
                        loCommand = loDB.GetStoredProcCommand("SP_FOR_BF_NSDLBW_UPLD_WMS");

                }
                else if (OptionName == "UploadNsdlCMBPFile")
                {
                    loCommand = loDB.GetStoredProcCommand("SP_FOR_BF_NSDLCMBP_UPLT");
                }
                else if (OptionName == "UploadBW")
                {
                    lcOutputCur = "OutputCursor ";
                    loCommand = loDB.GetStoredProcCommand("SP_FOR_BF_NSDLBOCMA_UPLT");
                }
                else
                {
                    if (OptionName == "GenerateBoFile")
                        lcOutputCur = "CURSOR_NAME_2";

                    // With NDefaultOrderSource 1, "GenerateBoFile" always uses this procedure,
                    // whatever the operation.
                    if (NDefaultOrderSource == 1 && OptionName == "GenerateBoFile")
                        loCommand = loDB.GetStoredProcCommand("SP_NEW_GENERATE_CDSL_BOMASTER");
                    else if (lcOperation == "ODIN")
                    {
                        if (lcGroupCode == "500")
                            loCommand = loDB.GetStoredProcCommand("SP_FOR_BF_TDM_WMS_UPLD_HO");
                        else
                            loCommand = loDB.GetStoredProcCommand("SP_FOR_BF_TDM_WMS_UPLOAD");

                        // The group-based choice just made is replaced for "GenerateBoFile"; for
                        // example "GenerateBoFile" with "ODIN" and group "500" ends with
                        // SP_PROCEDURE_1, not SP_FOR_BF_TDM_WMS_UPLD_HO.
                        if (OptionName == "GenerateBoFile" && lcGroupCode == "500")
                            loCommand = loDB.GetStoredProcCommand("SP_PROCEDURE_1");
                        else if (OptionName == "GenerateBoFile")
                            loCommand = loDB.GetStoredProcCommand("SP_FOR_BO_NEW_FILE_GEN");
                    }
                    else if (lcOperation == "WMS")
                    {
                        if (OptionName == "GenerateBoFile" && lcGroupCode == "500")
                        {
                            // Recorded so the binding code can recognise this procedure, which
                            // expects pc_extfolder before pc_mainfilename.
                            lcMainFileName = "SP_PROCEDURE_2";
                            loCommand = loDB.GetStoredProcCommand("SP_PROCEDURE_2");
                        }
                        else if (OptionName == "GenerateBoFile")
                            loCommand = loDB.GetStoredProcCommand("SP_PROCEDURE_3");
                        else
                            loCommand = loDB.GetStoredProcCommand("SP_PROCEDURE_4");
                    }
                    else if (lcOperation == "ADD")
                    {
                        if (lcGroupCode == "500")
                            loCommand = loDB.GetStoredProcCommand("SP_FOR_BF_TDM_WMS_ADD_HO");
                        else
                            loCommand = loDB.GetStoredProcCommand("SP_FOR_BF_TDM_WMS_ADD");

                        if (OptionName == "GenerateBoFile")
                            loCommand = loDB.GetStoredProcCommand("SP_PROCEDURE_5");
                    }
                    else if (lcOperation == "EDIT")
                    {
                        loCommand = loDB.GetStoredProcCommand("SP_FOR_BF_TDM_WMS_EDIT");
                        if (OptionName == "GenerateBoFile")
                            loCommand = loDB.GetStoredProcCommand("SP_PROCEDURE_6");
                    }
                    else if (lcOperation == "OPERATION_1")
                    {
                        loCommand = loDB.GetStoredProcCommand("SP_PROCEDURE_7");
                        if (OptionName == "GenerateBoFile")
                            loCommand = loDB.GetStoredProcCommand("SP_PROCEDURE_8");
                    }
                    else if (lcOperation == "OPERATION_2")
                    {
                        // For "OPERATION_2" only "GenerateBoFile" assigns a command; other options
                        // leave loCommand as it was.
                        if (OptionName == "GenerateBoFile")
                            loCommand = loDB.GetStoredProcCommand("SP_PROCEDURE_9");
                    }
                }
 

                // Overrides whatever the else branch chose, so "UploadNsdlBwFile" always runs this
                // procedure.
                if (OptionName == "UploadNsdlBwFile")
                    loCommand = loDB.GetStoredProcCommand("SP_BF_NCDEX_UPLOAD");

                // Same override pattern: "UploadAllFile" with NDefaultOrderSource 1 replaces the
                // earlier ODIN/WMS/ADD choice.
                if (OptionName == "UploadAllFile" && NDefaultOrderSource == 1)
                {
                    loCommand = loDB.GetStoredProcCommand("SP_FOR_BF_NEW_FILE_GEN_CSV4");
                }

                // Parameters are appended in the order these calls run; OracleCommand binds by
                // position unless BindByName is set, so moving a call can shift which value each
                // procedure argument receives.
                loDB.AddInParameter(loCommand, "pc_firm_no", DbType.String, CurrUserObj.FirmNumber);
                loDB.AddInParameter(loCommand, "pc_finyear", DbType.String, CurrUserObj.FinancialYear);

                // With NDefaultOrderSource 1 these five values are skipped, except for
                // "UploadAllFile", which still needs them.
                if (NDefaultOrderSource != 1 || (OptionName == "UploadAllFile" && NDefaultOrderSource == 1))
                {
                    loDB.AddInParameter(loCommand, "pc_exch", DbType.String, lcExch);
                    // pc_login goes between pc_exch and pc_grpcode only for these two options.
                    if (OptionName == "UploadNsdlBwFile" || OptionName == "UploadNsdlCMBPFile")
                        loDB.AddInParameter(loCommand, "pc_login", DbType.String, lcGroupName);
                    loDB.AddInParameter(loCommand, "pc_grpcode", DbType.String, lcGroupCode);
                    loDB.AddInParameter(loCommand, "pc_vallan", DbType.String, lcVallan);
                }

                if (OptionName == "UploadNsdlBwFile" || NDefaultOrderSource == 1)
                    loDB.AddInParameter(loCommand, "pc_date", DbType.DateTime, tdTranDate);


                // The file name is bound for every option except "UploadNsdlCMBPFile" and except
                // when NDefaultOrderSource is 1.
                if (OptionName != "UploadNsdlCMBPFile" && !(NDefaultOrderSource == 1))
                    loDB.AddInParameter(loCommand, "pc_filename", DbType.String, lcNewFile);

                // pc_mainfilename placement. Non-"GenerateBoFile" options in this list always get
                // it here, and "GenerateBoFile" gets it here only for some operation and group
                // pairs.
                if ((OptionName == "UploadAllFile" && NDefaultOrderSource == 0) || (OptionName == "UploadNsdlBwFile") || (OptionName == "UploadNsdlBoCMAFile") || (OptionName == "GenerateBoFile") || (OptionName == "UploadBW"))
                {
                    if (OptionName == "GenerateBoFile")
                    {
                        if (!(NDefaultOrderSource == 1))
                        {
                            if (lcMainFileName == "SP_PROCEDURE_2")
                            {
                                loDB.AddInParameter(loCommand, "pc_extfolder", DbType.String, lccompressDirPath);
                                loDB.AddInParameter(loCommand, "pc_mainfilename", DbType.String, lcmainfilename);
                            }
                            else
                            {
                                if ((lcOperation == "ODIN" || lcOperation == "WMS") && lcGroupCode == "500")
                                    loDB.AddInParameter(loCommand, "pc_mainfilename", DbType.String, lcmainfilename);
                                else if (lcOperation == "EDIT" && lcGroupCode == "500")
                                    loDB.AddInParameter(loCommand, "pc_mainfilename", DbType.String, lcmainfilename);
                                else if ((lcOperation != "ADD" && lcGroupCode != "500") || lcOperation == "OPERATION_1" || lcOperation == "OPERATION_2")
                                    loDB.AddInParameter(loCommand, "pc_mainfilename", DbType.String, lcmainfilename);
                            }   

                        }

                    }
                    else
                        loDB.AddInParameter(loCommand, "pc_mainfilename", DbType.String, lcmainfilename);
                }

                // This path returns before any out values are read, so it always yields
                // "Output;;;;0;;" whether or not the cursor has rows, with rows available only
                // through loResponse.
                if (OptionName == "UploadAllFile" && NDefaultOrderSource == 1)
                {
                    // The cursor is added before pc_operator; with positional binding this order
                    // matches the procedure's argument list.
                    OracleParameter p = ((OracleCommand)loCommand).Parameters.Add(lcOutputCur, OracleDbType.RefCursor, System.Data.ParameterDirection.Output);
                    loDB.AddInParameter(loCommand, "pc_operator", DbType.String, "ODIN");
                    lSet = loDB.ExecuteDataSet(loCommand);


                    if (lSet != null && lSet.Tables.Count > 0 && lSet.Tables[0] != null)
                        loResponse = lSet.Tables[0];

                    return "Output;;" + result + ";;" + counter.ToString() + ";;" + lcUpdInfoFile;
                }

                // pc_extfolder follows pc_mainfilename for most options, which is why "ADD"/"500"
                // gets its main file name afterwards.
                if (OptionName != "UploadNsdlCMBPFile" && lcMainFileName != "SP_PROCEDURE_2" && !(NDefaultOrderSource == 1))
                    loDB.AddInParameter(loCommand, "pc_extfolder", DbType.String, lccompressDirPath);

                if (OptionName == "GenerateBoFile")
                {
                    if (NDefaultOrderSource != 1)
                    {
                        if (lcOperation == "ADD" && lcGroupCode == "500")
                            loDB.AddInParameter(loCommand, "pc_mainfilename", DbType.String, lcmainfilename);
                    }
                }

                if (OptionName == "UploadNsdlBwFile")
                {
                    // Fixed format and option values used only for "UploadNsdlBwFile".
                    loDB.AddInParameter(loCommand, "pc_fileformat", DbType.String, "CSV");
                    loDB.AddInParameter(loCommand, "pc_option", DbType.String, "BackOffice");
                }
                else if (OptionName == "GenerateNewFile" || OptionName == "GenerateBoFile")
                {
                    if (NDefaultOrderSource != 1)
                    {
                        // "GenerateBoFile" with "ODIN" and group "500" (SP_PROCEDURE_1) never gets
                        // pn_filetype.
                        if (!(OptionName == "GenerateBoFile" && lcOperation == "ODIN" && lcGroupCode == "500"))
                        {
                            if (lcOperation == "ODIN" || lcOperation == "WMS" || (OptionName == "GenerateBoFile" && lcOperation == "ADD" && lcGroupCode == "500"))
                            {
                                // Example: "GenerateNewFile" with "ODIN" and group "100" binds
                                // pn_filetype; with "WMS" it does not, because the next test also
                                // requires "GenerateBoFile"; group "600" under "ODIN" binds
                                // nothing.
                                if (lcOperation != "WMS" && lcGroupCode != "600")
                                    loDB.AddInParameter(loCommand, "pn_filetype", DbType.Int32, lnFileType);
                                else if (lcOperation == "WMS" && lcGroupCode == "500" && OptionName == "GenerateBoFile")
                                    loDB.AddInParameter(loCommand, "pn_filetype", DbType.Int32, lnFileType);
                            }
                        }
                    }
                }
                else
                {
                    // Among the remaining options only these two combinations send pn_filetype;
                    // "UploadNsdlBwFile" is handled above and "UploadBW" never gets it.
                    if (OptionName == "UploadNsdlBoCMAFile" && lcOperation != "WMS" && lcGroupCode != "500")
                        loDB.AddInParameter(loCommand, "pn_filetype", DbType.Int32, lnFileType);
                    else if (OptionName == "UploadAllFile" && (lcOperation == "ODIN" && lcGroupCode != "500"))
                        loDB.AddInParameter(loCommand, "pn_filetype", DbType.Int32, lnFileType);
                }

                // Cursor-returning options. Other options, and "GenerateBoFile" with
                // NDefaultOrderSource 1, run as a non-query and fall through to "NODATA".
                if (OptionName == "UploadAllFile" || OptionName == "UploadNsdlBoCMAFile" || OptionName == "GenerateBoFile" || OptionName == "UploadBW")
                {
                    if (NDefaultOrderSource == 1 && OptionName == "GenerateBoFile")
                    {
                        loDB.ExecuteNonQuery(loCommand);
                    }
                    else
                    {
                        // Out parameters are added after all inputs and before the ref cursor, so
                        // they follow the input arguments positionally.
                        loDB.AddOutParameter(loCommand, "pc_out", DbType.AnsiString, 2000);
                        loDB.AddOutParameter(loCommand, "pn_count", DbType.Int32, 500);
                        loDB.AddOutParameter(loCommand, "pc_upd_info", DbType.AnsiString, 2000);
                        // The cursor name comes from lcOutputCur: "OutputCursor " for
                        // "UploadAllFile" and "UploadBW", "CURSOR_NAME_1" for
                        // "UploadNsdlBoCMAFile", "CURSOR_NAME_2" for "GenerateBoFile".
                        OracleParameter p = ((OracleCommand)loCommand).Parameters.Add(lcOutputCur, OracleDbType.RefCursor, System.Data.ParameterDirection.Output);
                        lSet = loDB.ExecuteDataSet(loCommand);
                        if (lSet != null && lSet.Tables.Count > 0 && lSet.Tables[0] != null)
                            loResponse = lSet.Tables[0];

                        // Out values are read only after ExecuteDataSet has run; before that they
                        // hold nothing from the procedure.
                        result = Convert.ToString(loDB.GetParameterValue(loCommand, "pc_out"));
                        // A DBNull count would make Convert.ToInt32 throw, which the catch turns
                        // into lcResult.
                        counter = Convert.ToInt32(loDB.GetParameterValue(loCommand, "pn_count"));         // Reject record counter
                        lcUpdInfoFile = Convert.ToString(loDB.GetParameterValue(loCommand, "pc_upd_info"));

                        // pc_out names a file that is fetched into the local download path under
                        // the same name.
                        if (!string.IsNullOrWhiteSpace(result)) //AldeRia file to move from ftp server to Hostsever 
                        {
                            WebRequestput.Serverfiledownload("", result, "", bllBase.getDownloadPath() + result, m_DALInitconnection);
                            lcErrormessage = m_DALInitconnection.gcErrormessage;

                            // The update-info file is fetched only when the first download's
                            // message is non-blank and starts with "BC"; any other outcome clears
                            // result, so the returned file name is empty.
                            if (!string.IsNullOrWhiteSpace(lcErrormessage) && lcErrormessage.Substring(0,2) == "BC")
                            {
                                WebRequestput.Serverfiledownload("", lcUpdInfoFile, "", bllBase.getDownloadPath() + lcUpdInfoFile, m_DALInitconnection);
                                lcErrormessage = m_DALInitconnection.gcErrormessage;
                                // Here an error does go through the catch, because this code is
                                // inside the try.
                                if (ErrorHelper.HasError(lcErrormessage)) throw new Exception(lcErrormessage);
                            }
                            else
                                result = "";
                        }

                        // A second history entry is written after execution; "UploadBW" leaves
                        // retval at 0, so it writes none.
                        int retval = 0;
                        string message = "";
                        string retVal = "";
                        if (OptionName == "UploadAllFile")
                        {
                            retval = 1786;
                            message = "Supply_Data_File";
                            retVal = "GenerateAllFileDAO";
                        }
                        if (OptionName == "GenerateBoFile")
                        {
                            retval = 3037;
                            message = "Client_Data_File";
                            retVal = "AccessLogDAO";
                        }
                        if (OptionName == "UploadNsdlBoCMAFile")
                        {
                            retval = 3023;
                            message = "Client_SSA_File";
                            retVal = "AccessLogDAO";
                        }
                        if (retval != 0)
                            new dalLDClassLibrary(CurrUserObj).OptionHistory(retVal, message, retval, "ClientException", "", "", 0, true, 1);

                        // The status depends only on whether the cursor returned rows; for example
                        // 0 rows with pc_out "a.csv" and a count of 2 returns "NODATA;;a.csv;;2;;"
                        // plus the update-info name.
                        string retMsg = "NODATA";
                        if (loResponse != null && loResponse.Rows.Count > 0)
                            retMsg = "Output";
                        return retMsg + ";;" + result + ";;" + counter.ToString() + ";;" + lcUpdInfoFile;

                    }
                }
                else
                    loDB.ExecuteNonQuery(loCommand);

                // Reached only on the non-query paths, since the cursor paths return earlier.
                lcResult = "NODATA";
            }
            catch (Exception exp)
            {
                string lcErrorMessage = exp.Message;
                // lcResult takes whatever HasError writes to its out parameter, and that becomes
                // the method's return value.
                bool HasError = ErrorHelper.HasError(lcErrorMessage, out lcResult);
            }
            finally
            {
                if (loCommand != null)
                {
                    loCommand.Dispose();
                }
            }
            // Returns "NODATA" after a non-query, or the error text set in the catch.
            return lcResult;

        }
    }
}
