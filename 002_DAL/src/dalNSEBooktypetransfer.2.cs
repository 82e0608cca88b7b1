using System;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
namespace DAL
{
    using Model;

    public partial class dalNSEBooktypetransfer : DalDispose
    {

        /// <summary>
        /// Runs one back-office step chosen by OptionName and returns a status string: either
        /// "Updated Successfully" or a '@'-joined summary of output file, row count and error file.
        /// All three out tables start empty, so callers always get non-null tables even when a
        /// branch never fills them.
        /// </summary>
        public string updateNsebooktype(string tcFilename, string tcExch, string tcExchOperation, int tnCorporateaction, string OptionName, string tcBooktype, DateTime dtTrans, out DataTable tbltempExscrip, GetDirPath tcOutputlocation, string tcSegment, out DataTable loResponse, out DataTable loResponse1, int tnCommonEpi,int tnslbmfile)
        {
            tbltempExscrip = new System.Data.DataTable();
            loResponse = new System.Data.DataTable();
            loResponse1 = new System.Data.DataTable();
            string lcErrorMessage = string.Empty;
            DataTable odt_tbltemp_Ex_Scrip = new DataTable();
            try
            {
                string lcOutputFileName = string.Empty;
                int lnOutputRowCount = 0;
                string lcOutputError = string.Empty;
                string lcTableName = string.Empty;
                string lcOutputZipName1 = string.Empty;


                loResponse = new DataTable();
                string lsFilePath = string.Empty;
                DbCommand loCommand = null;
                string lcDBfilepath = bllBase.getDownloadPath();

                string lcErrmsg = DBConnection.Initconnection(goUser, gcConn, "");
                // XERINITFILE skips both the upload and the output path. Every other option first
                // uploads tcFilename to the server, provided it is non-blank.
                if (OptionName != "XERINITFILE")
                {
                    if (!string.IsNullOrWhiteSpace(tcFilename))
                    {
                        // The upload reports its result only through gcConn.gcErrormessage, so
                        // that value has to be checked right after each transfer.
                        ftpservertransfer.WebRequestput.Serverfileupload("", lcDBfilepath + tcFilename, tcFilename, gcConn);

                        lcErrmsg = gcConn.gcErrormessage;

                        if (ErrorHelper.HasError(lcErrmsg))
                            throw new Exception(lcErrmsg);
                    }



                    lsFilePath = tcOutputlocation.DirPath;

                }

                if (OptionName == "BOOKTYPEFEEDBACK")
                {

                    new dalLDClassLibrary(goUser).OptionHistory("NSE Booktype Activation*" + lcDBfilepath, "Book Type Deactivation Feedback generate", 1135, "addon", tcExch, "", 0, true);




                    // The incoming operation is replaced with the one looked up from the exchange.
                    tcExchOperation = getExchOperation(tcExch);

                    scripbookactivation.scripbookactive lmfsontime = new scripbookactivation.scripbookactive();
                    lcErrorMessage = lmfsontime.exbooktypeforscrips(@lcDBfilepath + tcFilename, tcExch, tcExchOperation, tnCorporateaction, gcConn, ref odt_tbltemp_Ex_Scrip);
                    lmfsontime.Dispose();
                    lmfsontime = null;

                    lcErrmsg = gcConn.gcErrormessage;

                    if (ErrorHelper.HasError(lcErrmsg))
                    {


                        throw new Exception(lcErrmsg);
                    }

                    // In this branch success is signalled by throwing. The catch block turns this
                    // message into the return value, so the shared output-parameter block further
                    // down is never reached for BOOKTYPEFEEDBACK when lcErrorMessage is empty.
                    if (string.IsNullOrWhiteSpace(lcErrorMessage))
                        throw new Exception("Updated Successfully");


                }
                else if (OptionName == "BinaryFilegenerate")
                {

                    new dalLDClassLibrary(goUser).OptionHistory("Update Binary Data Process", "Scrip Management to LD Tables", 2935, "addon", "", "", 0, true);


                    genericfunctions.genfunction laObjGen = new genericfunctions.genfunction();
                    // The exchange operation picks the generating procedure. Any value not listed
                    // here goes to the status update that reads the uploaded files.
                    if (tcExchOperation == "NSEFO")
                    {
                        loCommand = gfn_Database.GetStoredProcCommand("USP_NSE_FO_BinaryData_JSON");
                        gfn_Database.AddInParameter(loCommand, "tcFilename", System.Data.DbType.String, tcFilename);
                        gfn_Database.AddInParameter(loCommand, "tcOutputlocation", System.Data.DbType.String, tcOutputlocation.DirPath);
                        gfn_Database.AddInParameter(loCommand, "tcErrorMessage", System.Data.DbType.String, string.Empty);
                        int lnrowseffected = gfn_Database.ExecuteNonQuery(loCommand);
                        // This status is set after the call without checking the procedure's
                        // tcErrorMessage input or gcConn.
                        lcErrorMessage = "Updated Successfully";

                    }
                    else if (tcExchOperation == "NSEFOINTEREST")
                    {
                        loCommand = gfn_Database.GetStoredProcCommand("USP_NSFOLdGen");
                        gfn_Database.AddInParameter(loCommand, "tcFilename", System.Data.DbType.String, tcFilename);
                        gfn_Database.AddInParameter(loCommand, "tcOutputlocation", System.Data.DbType.String, tcOutputlocation.DirPath);
                        gfn_Database.AddInParameter(loCommand, "tcErrorMessage", System.Data.DbType.String, string.Empty);
                        gfn_Database.ExecuteNonQuery(loCommand);
                        lcErrorMessage = "Updated Successfully";
                    }
                    else if (tcExchOperation == "NSEFOINTERESTMIS")
                    {
                        loCommand = gfn_Database.GetStoredProcCommand("USP_NSFO_LD_MIS_Generator");
                        gfn_Database.AddInParameter(loCommand, "tcFilename", System.Data.DbType.String, tcFilename);
                        gfn_Database.AddInParameter(loCommand, "tcOutputlocation", System.Data.DbType.String, tcOutputlocation.DirPath);
                        gfn_Database.AddInParameter(loCommand, "tcErrorMessage", System.Data.DbType.String, string.Empty);
                        int lnrowseffected = gfn_Database.ExecuteNonQuery(loCommand);
                        lcErrorMessage = "Updated Successfully";

                    }
                    else if (tcExchOperation == "NSECD")
                    {
                        loCommand = gfn_Database.GetStoredProcCommand("USP_NSECD_BinaryData_JSON");
                        gfn_Database.AddInParameter(loCommand, "tcFilename", System.Data.DbType.String, tcFilename);
                        gfn_Database.AddInParameter(loCommand, "tcOutputlocation", System.Data.DbType.String, tcOutputlocation.DirPath);
                        gfn_Database.AddInParameter(loCommand, "tcErrorMessage", System.Data.DbType.String, string.Empty);
                        int lnrowseffected = gfn_Database.ExecuteNonQuery(loCommand);
                        lcErrorMessage = "Updated Successfully";

                    }
                    else
                    {
                        lcErrorMessage = laObjGen.CkycStatusUpdate(gcConn, lcDBfilepath + tcFilename, lcDBfilepath + tcExch, tnCorporateaction, out odt_tbltemp_Ex_Scrip);
                    }
                    lcErrmsg = gcConn.gcErrormessage;

                    if (ErrorHelper.HasError(lcErrmsg)) throw new Exception(lcErrmsg);



                }
                else if (OptionName == "BOOKTYPEFEEDBACKNSBM")
                {
                    new dalLDClassLibrary(goUser).OptionHistory("NSE Booktype Activation*" + lcDBfilepath, "Book Type Deactivation Feedback generate", 1135, "addon", tcExch, "", 0, true);




                    loCommand = gfn_Database.GetStoredProcCommand("UspNSEB_Mar_feedbackgeneration");

                    gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcOutputfileName, DbType.String, tcFilename);

                    gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcOutputLocation, DbType.String, tcOutputlocation.DirPath);

                    gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcErrorMessage, System.Data.DbType.String, string.Empty);


                    int lnrowseffected = gfn_Database.ExecuteNonQuery(loCommand);
                    lcErrorMessage = "Updated Successfully";


                }
                else if (OptionName == "1468")
                {
                    new dalLDClassLibrary(goUser).OptionHistory("NSE Booktype Activation*" + lcDBfilepath, "Book Type Deactivation Feedback generate", 2778, "addon", "", "", 0, true);
                    loCommand = gfn_Database.GetStoredProcCommand("CKYC_FEEDBACK_GENERATION");
                    gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcfirmnumber, DbType.String, goUser.FirmNumber);
                    gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcFinancialYear, DbType.String, goUser.FinancialYear);
                    gfn_Database.AddInParameter(loCommand, DataAccessConstants.pctcFilename, DbType.String, tcFilename);
                    gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcOutputlocation, DbType.String, tcOutputlocation.DirPath);
                    int lnrowseffected = gfn_Database.ExecuteNonQuery(loCommand);

                    lcErrorMessage = "Updated Successfully";
                }


                else if (OptionName == DataAccessConstants.BinaryData)
                {

                    if (!string.IsNullOrWhiteSpace(tcFilename))
                    {



                        lcTableName = DataAccessConstants.pcOutputZipName1;



                        new dalLDClassLibrary(goUser).OptionHistory("Update Demat Binary Data*" + lcDBfilepath, "scripbookactivation to LD tables", 3000, "addon", "", "", 0, true);
                        lsFilePath = tcOutputlocation.DirPath;
                        // Booktype "1" selects the 500 procedure and "3" selects DI. Either one
                        // needs tcExch to start with "ND" or to equal "D". Exchanges "DQ", "DUG"
                        // and "DDF" are routed by exchange alone, and booktype is ignored for
                        // them.
                        if (tcBooktype == "1" && (tcExch.StartsWith("ND") || tcExch == "D"))
                        {

                            loCommand = gfn_Database.GetStoredProcCommand(DataAccessConstants.uspNseDemat_LDBinaryData_500);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.FirmNumber, DbType.String, goUser.FirmNumber);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.FinancialYear, DbType.String, goUser.FinancialYear);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pctcExch, DbType.String, tcExch);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcexchOper, DbType.String, tcExchOperation);

                            // The date is sent as text in dd-MMM-yyyy form, for example
                            // 05-Jan-2024. The procedure must parse it in that format, so the
                            // format and the database's date language have to agree.
                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pdtransactiondate, DbType.String, dtTrans.Date.ToString("dd-MMM-yyyy"));

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pctcFilename, DbType.String, tcFilename);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcOutputZipName, DbType.String, tcFilename);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcOutputlocation, DbType.String, tcOutputlocation.DirPath);


                            lcErrorMessage = "Updated Successfully";
                        }
                        else if (tcBooktype == "3" && (tcExch.StartsWith("ND") || tcExch == "D"))
                        {
                            loCommand = gfn_Database.GetStoredProcCommand(DataAccessConstants.uspNseDemat_LDBinaryData_DI);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.FirmNumber, DbType.String, goUser.FirmNumber);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.FinancialYear, DbType.String, goUser.FinancialYear);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pctcExch, DbType.String, tcExch);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcexchOper, DbType.String, tcExchOperation);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pdtransactiondate, DbType.String, dtTrans.Date.ToString("dd-MMM-yyyy"));

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pctcFilename, DbType.String, tcFilename);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcOutputZipName, DbType.String, tcFilename);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcOutputlocation, DbType.String, tcOutputlocation.DirPath);

                            lcErrorMessage = "Updated Successfully";
                        }
                        else if (tcExch == "DQ")
                        {
                            loCommand = gfn_Database.GetStoredProcCommand(DataAccessConstants.uspNseDematMF_LDBinaryData_500);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.FirmNumber, DbType.String, goUser.FirmNumber);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.FinancialYear, DbType.String, goUser.FinancialYear);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pctcExch, DbType.String, tcExch);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcexchOper, DbType.String, tcExchOperation);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pdtransactiondate, DbType.String, dtTrans.Date.ToString("dd-MMM-yyyy"));

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pctcFilename, DbType.String, tcFilename);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcOutputZipName, DbType.String, tcFilename);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcOutputlocation, DbType.String, tcOutputlocation.DirPath);

                            lcErrorMessage = "Updated Successfully";
                        }
                        else if (tcExch == "DUG")
                        {
                            loCommand = gfn_Database.GetStoredProcCommand(DataAccessConstants.uspNseDematMF_LDBinaryData_UG);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.FirmNumber, DbType.String, goUser.FirmNumber);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.FinancialYear, DbType.String, goUser.FinancialYear);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pctcExch, DbType.String, tcExch);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcexchOper, DbType.String, tcExchOperation);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pdtransactiondate, DbType.String, dtTrans.Date.ToString("dd-MMM-yyyy"));

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pctcFilename, DbType.String, tcFilename);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcOutputZipName, DbType.String, tcFilename);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcOutputlocation, DbType.String, tcOutputlocation.DirPath);

                            lcErrorMessage = "Updated Successfully";
                        }
                        else if (tcExch == "DDF")
                        {
                            loCommand = gfn_Database.GetStoredProcCommand(DataAccessConstants.uspNseDematMF_LDBinaryData_DF);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.FirmNumber, DbType.String, goUser.FirmNumber);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.FinancialYear, DbType.String, goUser.FinancialYear);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pctcExch, DbType.String, tcExch);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcexchOper, DbType.String, tcExchOperation);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pdtransactiondate, DbType.String, dtTrans.Date.ToString("dd-MMM-yyyy"));

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pctcFilename, DbType.String, tcFilename);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcOutputZipName, DbType.String, tcFilename);

                            gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcOutputlocation, DbType.String, tcOutputlocation.DirPath);

                            lcErrorMessage = "Updated Successfully";
                        }

                        // Executes whichever procedure the booktype/exchange branch above
                        // prepared. If no branch matched, loCommand is still null and this call
                        // fails. If no branch matched but tcExch passed the earlier check,
                        // loCommand still holds whatever this method last assigned to it.
                        int lnrowseffected = gfn_Database.ExecuteNonQuery(loCommand);

                        lcErrmsg = gcConn.gcErrormessage;
                        if (ErrorHelper.HasError(lcErrmsg))
                            throw new Exception(lcErrmsg);

                    }




                    // The second pass runs whenever tcExch is non-blank, even with no tcFilename.
                    // It uploads the file named by tcExch and reads its generated output through a
                    // ref cursor.
                    if (!string.IsNullOrWhiteSpace(tcExch))
                    {
                        DataSet loDataSet = new DataSet();
                        loResponse = new DataTable();

                        lcTableName = DataAccessConstants.pcOutputZipName2;                                               
                        // Initialises the connection again before the second upload, because the
                        // first procedure call may have used or changed gcConn.
                        lcErrmsg = DBConnection.Initconnection(goUser, gcConn, "");
                        ftpservertransfer.WebRequestput.Serverfileupload("", lcDBfilepath + tcExch, tcExch, gcConn);
                        lcErrmsg = gcConn.gcErrormessage;
                        if (ErrorHelper.HasError(lcErrmsg))
                            throw new Exception(lcErrmsg);

                        loCommand = gfn_Database.GetStoredProcCommand(DataAccessConstants.uspNseDemat_LDBinaryData_11096);

                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.pctcExch, DbType.String, tcExch);

                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcOutputlocation, DbType.String, tcOutputlocation.DirPath);

                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.FirmNumber, DbType.String, goUser.FirmNumber);

                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.FinancialYear, DbType.String, goUser.FinancialYear);

                        gfn_Database.AddOutParameter(loCommand, DataAccessConstants.pcOutputFileName, System.Data.DbType.AnsiString, 2000);

                        gfn_Database.AddOutParameter(loCommand, DataAccessConstants.pnOutputRowCount, System.Data.DbType.Int32, 500);

                        gfn_Database.AddOutParameter(loCommand, DataAccessConstants.pcOutputError, System.Data.DbType.AnsiString, 2000);

                        // The ref cursor is added straight to the Oracle command because the
                        // generic Database API has no cursor type. Its name comes from
                        // lcTableName, so it has to match the procedure's cursor parameter.
                        OracleParameter lOutPara = ((OracleCommand)loCommand).Parameters.Add(lcTableName, OracleDbType.RefCursor, ParameterDirection.Output);


                        loDataSet = gfn_Database.ExecuteDataSet(loCommand);







                        if (loDataSet != null && loDataSet.Tables.Count > 0)
                            if (loDataSet.Tables[0] != null)
                                loResponse = loDataSet.Tables[0];

                        // Calling ToString() before Convert throws if GetParameterValue returns
                        // null. The later blocks pass the value to Convert directly instead.
                        lcOutputFileName = Convert.ToString(gfn_Database.GetParameterValue(loCommand, DataAccessConstants.pcOutputFileName).ToString());
                        lnOutputRowCount = Convert.ToInt32(gfn_Database.GetParameterValue(loCommand, DataAccessConstants.pnOutputRowCount).ToString());
                        lcOutputError = Convert.ToString(gfn_Database.GetParameterValue(loCommand, DataAccessConstants.pcOutputError).ToString());
                        if (!string.IsNullOrWhiteSpace(lcOutputFileName))
                        {
                            ftpservertransfer.WebRequestput.Serverfiledownload("", lcOutputFileName, "", lcDBfilepath + lcOutputFileName, gcConn);

                            lcErrmsg = gcConn.gcErrormessage;
                            if (!string.IsNullOrWhiteSpace(lcErrmsg) && lcErrmsg.Substring(0, 2) == DataAccessConstants.cnerrormsg)
                            {

                                ftpservertransfer.WebRequestput.Serverfiledownload("", lcOutputError, "", lcDBfilepath + lcOutputError, gcConn);
                                lcErrmsg = gcConn.gcErrormessage;
                                if (ErrorHelper.HasError(lcErrmsg))
                                    throw new Exception(lcErrmsg);
                            }
                            else
                                lcOutputFileName = "";
                            gcConn.gcErrormessage = "OK";
                        }
                        lcErrorMessage = DataAccessConstants.pcOutputZipName + lcTableName + "@" + lcOutputFileName + "@" + DataAccessConstants.pcOutputZipName + lcTableName + "@" + lnOutputRowCount.ToString() + "@" + DataAccessConstants.pcOutputZipName + lcTableName + "@" + lcOutputError;

                    }




                }

                else if (OptionName == DataAccessConstants.BinaryData1)
                {
                    new dalLDClassLibrary(goUser).OptionHistory("Update Demat Binary Data*" + lcDBfilepath, "scripbookactivation to LD tables", 3000, "addon", "", "", 0, true);
                    // For BinaryData1, booktypes "2" and "4" are handled. Any other combination
                    // does nothing, and the return value stays empty.
                    if (tcBooktype == "2" && (tcExch.StartsWith("ND") || tcExch == "D"))
                    {

                        loCommand = gfn_Database.GetStoredProcCommand(DataAccessConstants.uspNseDemat_LDBinaryData1_500);

                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.FirmNumber, DbType.String, goUser.FirmNumber);

                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.FinancialYear, DbType.String, goUser.FinancialYear);

                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.pctcExch, DbType.String, tcExch);

                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcexchOper, DbType.String, tcExchOperation);

                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.pdtransactiondate, DbType.String, dtTrans.Date.ToString("dd-MMM-yyyy"));

                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.pctcFilename, DbType.String, tcFilename);

                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcOutputZipName, DbType.String, tcFilename);

                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcOutputlocation, DbType.String, tcOutputlocation.DirPath);

                        int lnrowseffected = gfn_Database.ExecuteNonQuery(loCommand);

                        lcErrorMessage = "Updated Successfully";
                    }
                    else if (tcBooktype == "4" && (tcExch.StartsWith("ND") || tcExch == "D"))
                    {
                        loCommand = gfn_Database.GetStoredProcCommand(DataAccessConstants.uspNseDemat_LDBinaryData1_DI);

                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.FirmNumber, DbType.String, goUser.FirmNumber);

                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.FinancialYear, DbType.String, goUser.FinancialYear);

                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.pctcExch, DbType.String, tcExch);

                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcexchOper, DbType.String, tcExchOperation);

                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.pdtransactiondate, DbType.String, dtTrans.Date.ToString("dd-MMM-yyyy"));

                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.pctcFilename, DbType.String, tcFilename);

                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcOutputZipName, DbType.String, tcFilename);

                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcOutputlocation, DbType.String, tcOutputlocation.DirPath);

                        int lnrowseffected = gfn_Database.ExecuteNonQuery(loCommand);

                        lcErrorMessage = "Updated Successfully";
                    }
                }
                else if (OptionName == DataAccessConstants.OptionWiseFileUpdate)
                {

                    // The option-wise upload runs only for exchanges starting with "ND" or equal
                    // to "D" or "Q", with a file name present and the ExchigeCD operation. Any
                    // other input returns an empty status.
                    if ((tcExch.StartsWith("ND") || tcExch == "D" || tcExch == "Q") && !string.IsNullOrWhiteSpace(tcFilename) && tcExchOperation == DataAccessConstants.ExchigeCD)
                    {
                        new dalLDClassLibrary(goUser).OptionHistory("Ld Option Wise File Upload*" + lcDBfilepath, "scripbookactivation to LD tables", 3035, "addon", "", "", 0, true);


                        loCommand = gfn_Database.GetStoredProcCommand(DataAccessConstants.uspNseDemat_LDOptionWiseUpload);

                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcFirmNumber, DbType.String, goUser.FirmNumber);

                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcFinancialYear, DbType.String, goUser.FinancialYear);

                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.pctcFilename, DbType.String, tcFilename);

                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.pctcExch, DbType.String, tcExch);

                        // Unlike the other branches, this one passes the DateTime itself, not a
                        // formatted date string.
                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.pdtransactiondate, DbType.String, dtTrans);

                        gfn_Database.AddOutParameter(loCommand, DataAccessConstants.pcOutputFileName, System.Data.DbType.AnsiString, 2000);

                        gfn_Database.AddOutParameter(loCommand, DataAccessConstants.pnOutputRowCount, System.Data.DbType.Int32, 500);

                        gfn_Database.AddOutParameter(loCommand, DataAccessConstants.pcOutputError, System.Data.DbType.AnsiString, 2000);

                        DataSet loDataSet = new DataSet();
                        lcTableName = DataAccessConstants.pcOutputZipName3;

                        if (!string.IsNullOrWhiteSpace(lcTableName))
                        {
                            OracleParameter lOutPara = ((OracleCommand)loCommand).Parameters.Add(lcTableName, OracleDbType.RefCursor, ParameterDirection.Output);
                            loDataSet = gfn_Database.ExecuteDataSet(loCommand);
                            if (loDataSet != null && loDataSet.Tables.Count > 0)
                                if (loDataSet.Tables[0] != null)
                                    loResponse = loDataSet.Tables[0];


                        }



                        lcOutputFileName = Convert.ToString(gfn_Database.GetParameterValue(loCommand, DataAccessConstants.pcOutputFileName));
                        lnOutputRowCount = Convert.ToInt32(gfn_Database.GetParameterValue(loCommand, DataAccessConstants.pnOutputRowCount));
                        lcOutputError = Convert.ToString(gfn_Database.GetParameterValue(loCommand, DataAccessConstants.pcOutputError));
                        if (!string.IsNullOrWhiteSpace(lcOutputFileName))
                        {
                            ftpservertransfer.WebRequestput.Serverfiledownload("", lcOutputFileName, "", lcDBfilepath + lcOutputFileName, gcConn);

                            lcErrmsg = gcConn.gcErrormessage;
                            if (!string.IsNullOrWhiteSpace(lcErrmsg) && lcErrmsg.Substring(0, 2) == DataAccessConstants.cnerrormsg)
                            {

                                ftpservertransfer.WebRequestput.Serverfiledownload("", lcOutputError, "", lcDBfilepath + lcOutputError, gcConn);
                                lcErrmsg = gcConn.gcErrormessage;
                                if (ErrorHelper.HasError(lcErrmsg))
                                    throw new Exception(lcErrmsg);
                            }
                            else
                                lcOutputFileName = "";
                            gcConn.gcErrormessage = "OK";
                        }

                        lcErrorMessage = DataAccessConstants.pcOutputZipName + lcTableName + "@" + lcOutputFileName + "@" + DataAccessConstants.pcOutputZipName + lcTableName + "@" + lnOutputRowCount.ToString() + "@" + DataAccessConstants.pcOutputZipName + lcTableName + "@" + lcOutputError;

                    }

                }
                else if (OptionName == DataAccessConstants.LDTableUpload)
                {

                    // The segment file is uploaded only for the ExchDFEQ operation, but the table
                    // import below runs for every exchange and operation.
                    if ((tcExch.StartsWith("ND") || tcExch == "D" || tcExch == "Q")
                              && !string.IsNullOrWhiteSpace(tcSegment)
                              && tcExchOperation == DataAccessConstants.ExchDFEQ)
                    {
                        if (!string.IsNullOrWhiteSpace(tcSegment))
                        {
                            ftpservertransfer.WebRequestput.Serverfileupload("", lcDBfilepath + tcSegment, tcSegment, gcConn);

                            lcErrmsg = gcConn.gcErrormessage;

                            if (ErrorHelper.HasError(lcErrmsg))
                                throw new Exception(lcErrmsg);
                        }



                    }

                    loCommand = gfn_Database.GetStoredProcCommand(DataAccessConstants.ukspLDTableImport);

                    gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcFirmNumber, DbType.String, goUser.FirmNumber);

                    gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcFinancialYear, DbType.String, goUser.FinancialYear);

                    gfn_Database.AddInParameter(loCommand, DataAccessConstants.pcInputFileName, DbType.String, tcFilename);

                    gfn_Database.AddInParameter(loCommand, DataAccessConstants.tcExch, DbType.String, tcExch);

                    gfn_Database.AddInParameter(loCommand, DataAccessConstants.pctransactiondate, DbType.Date, dtTrans.Date);

                    // The operation string goes into an Int32 parameter, so tcExchOperation must
                    // hold a numeric value here or the call fails.
                    gfn_Database.AddInParameter(loCommand, DataAccessConstants.pctcEquorMF, DbType.Int32, tcExchOperation);


                    gfn_Database.ExecuteNonQuery(loCommand);

                    lcErrorMessage = "Updated Successfully";


                }
                // This block completes a command prepared by an earlier branch. Only
                // BOOKTYPEFEEDBACKNSBM and "1468" set loCommand before this point, and both have
                // already executed it. BOOKTYPEFEEDBACK leaves loCommand null here, so the null
                // check skips it. Parameters added here are appended after the first execution and
                // the command is run a second time.
                if ((OptionName == "BOOKTYPEFEEDBACK" || OptionName == "BOOKTYPEFEEDBACKNSBM" || OptionName == "1468") && loCommand != null)
                {
                    if (OptionName == "BOOKTYPEFEEDBACK" && tnCorporateaction == 1)
                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.pctcEquorMF, DbType.Int32, tnCorporateaction);
                    gfn_Database.AddOutParameter(loCommand, DataAccessConstants.pcOutputFileName, System.Data.DbType.AnsiString, 2000);

                    gfn_Database.AddOutParameter(loCommand, DataAccessConstants.pnOutputRowCount, System.Data.DbType.Int32, 500);

                    gfn_Database.AddOutParameter(loCommand, DataAccessConstants.pcOutputError, System.Data.DbType.AnsiString, 2000);
                    DataSet loResultSet = new DataSet();
                    // This double-cursor path needs lcOutputZipName1 and lcTableName to be
                    // non-empty. This method never assigns either of them on a path that reaches
                    // here, so as written execution falls through to the ExecuteNonQuery branch.
                    if (
                        OptionName == "BOOKTYPEFEEDBACK" &&
                            !string.IsNullOrWhiteSpace(lcOutputZipName1) &&
                            !string.IsNullOrWhiteSpace(lcTableName) &&
                            (tcExchOperation == DataAccessConstants.ExchigeCD &&
                                tnCommonEpi != 1) &&
                                (tnCorporateaction != 1))
                    {

                        OracleParameter lOutPara = ((OracleCommand)loCommand).Parameters.Add(lcTableName, OracleDbType.RefCursor, ParameterDirection.Output);
                        OracleParameter lOutPara1 = ((OracleCommand)loCommand).Parameters.Add(lcOutputZipName1, OracleDbType.RefCursor, ParameterDirection.Output);

                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.pctcExch, DbType.String, tcSegment);
                        gfn_Database.AddInParameter(loCommand, DataAccessConstants.pnctcEquorMF, DbType.Int32, tnslbmfile);

                        loResultSet = gfn_Database.ExecuteDataSet(loCommand);
                        if (loResultSet != null && loResultSet.Tables.Count > 0
                            && loResultSet.Tables[0] != null && loResultSet.Tables[0].Rows.Count > 0)
                            loResponse = loResultSet.Tables[0];

                        if (loResultSet != null && loResultSet.Tables.Count > 1
                            && loResultSet.Tables[1] != null && loResultSet.Tables[1].Rows.Count > 0)
                            loResponse1 = loResultSet.Tables[1];
                    }
                    else if (!string.IsNullOrWhiteSpace(lcTableName))
                    {
                        OracleParameter lOutPara = ((OracleCommand)loCommand).Parameters.Add(lcTableName, OracleDbType.RefCursor, ParameterDirection.Output);
                        loResultSet = gfn_Database.ExecuteDataSet(loCommand);
                        if (loResultSet != null && loResultSet.Tables.Count > 0)
                            if (loResultSet.Tables[0] != null)
                                loResponse = loResultSet.Tables[0];


                    }
                    else
                    {

                        int lnrowseffected = gfn_Database.ExecuteNonQuery(loCommand);


                    }




                    // The out parameters are read only after execution. ToInt32 throws if the
                    // procedure leaves the row count null, because DBNull cannot be converted.
                    lcOutputFileName = Convert.ToString(gfn_Database.GetParameterValue(loCommand, DataAccessConstants.pcOutputFileName));
                    lnOutputRowCount = Convert.ToInt32(gfn_Database.GetParameterValue(loCommand, DataAccessConstants.pnOutputRowCount));
                    lcOutputError = Convert.ToString(gfn_Database.GetParameterValue(loCommand, DataAccessConstants.pcOutputError));
                    if (!string.IsNullOrWhiteSpace(lcOutputFileName))
                    {
                        ftpservertransfer.WebRequestput.Serverfiledownload("", lcOutputFileName, "", lcDBfilepath + lcOutputFileName, gcConn);

                        lcErrmsg = gcConn.gcErrormessage;
                        // When the download reply starts with the cnerrormsg prefix, the error
                        // file is fetched as well and the output file name is kept. Any other
                        // reply blanks lcOutputFileName, so the summary reports no output file.
                        // Substring(0, 2) needs a reply of at least two characters; a shorter
                        // non-blank reply throws.
                        if (!string.IsNullOrWhiteSpace(lcErrmsg) && lcErrmsg.Substring(0, 2) == DataAccessConstants.cnerrormsg)
                        {

                            ftpservertransfer.WebRequestput.Serverfiledownload("", lcOutputError, "", lcDBfilepath + lcOutputError, gcConn);
                            lcErrmsg = gcConn.gcErrormessage;
                            if (ErrorHelper.HasError(lcErrmsg))
                                throw new Exception(lcErrmsg);
                        }
                        else
                            lcOutputFileName = "";
                        // Resetting the shared connection status stops a leftover download reply
                        // from being read as a failure by later checks on gcConn.
                        gcConn.gcErrormessage = "OK";
                    }
                    lcErrorMessage = DataAccessConstants.pcOutputZipName + lcTableName + "@" + lcOutputFileName + "@" + DataAccessConstants.pcOutputZipName + lcTableName + "@" + lnOutputRowCount.ToString() + "@" + DataAccessConstants.pcOutputZipName + lcTableName + "@" + lcOutputError;

                }


            }


            catch (Exception error)
            {


                // A thrown exception is rethrown only when ErrorHelper.HasError recognises its
                // message as an error. Otherwise the message it hands back in lcErrorMessage
                // becomes the return value. That is how the "Updated Successfully" throw in the
                // BOOKTYPEFEEDBACK branch reaches the caller as a normal result.
                if (ErrorHelper.HasError(error.Message, out lcErrorMessage))
                {
                    throw new Exception(lcErrorMessage);
                }
            }



            finally
            {
                // The connection is always released, including after an error is rethrown.
                DBConnection.Kill(gcConn);
            }
            // Only reached when no exception escaped. The scrip table is filled only by the
            // BOOKTYPEFEEDBACK and fallback BinaryFilegenerate paths.
            tbltempExscrip = odt_tbltemp_Ex_Scrip;
            return (lcErrorMessage);





        }
    }

}
