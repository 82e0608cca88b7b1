/*
 * Runs one back-office job, chosen by OptionName, against an Oracle database through the
 * Enterprise Library Dataprovider. First the connection state in objcommon is initialised. Then
 * the input files are uploaded from the local download folder to the server, a stored procedure
 * picked by option, booktype, exchange and operation is run, and for some options the output and
 * error files it names are downloaded back. Every upload and download reports only through
 * objcommon.gcErrormessage, so each transfer is followed by an ErrorHelper check that throws. The
 * catch block decides whether that exception escapes or becomes the returned status. The firm
 * number and financial year always come from objuser, and the finally block always releases the
 * connection through DBConnection.Kill.
 */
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
            // This is the return value. A branch that never sets it, or an OptionName that matches
            // no branch, makes the method return an empty string.
            string lcErrorMessage = string.Empty;
            // Filled only by the helper calls that hand back a scrip table through an out
            // argument. It is copied to tbltempExscrip after the finally block, so it reaches the
            // caller only on a normal return.
            DataTable odt_tbltemp_Ex_Scrip = new DataTable();
            try
            {
                // The procedure's output file name, output row count and error file name end up
                // here. Together with lcTableName they build the '@'-joined summary string.
                string lcOutputFileName = string.Empty;
                int lnOutputRowCount = 0;
                string lcOutputError = string.Empty;
                string lcTableName = string.Empty;
                string lcOutputZipName1 = string.Empty;


                loResponse = new DataTable();
                string lsFilePath = string.Empty;
                // Shared by every branch. The completion block after the if-chain uses a non-null
                // value to tell that a branch prepared a command without running it.
                DbCommand loCommand = null;
                // The local folder is joined to file names by plain string concatenation, for
                // example folder + "in.txt". The returned path therefore has to end with its own
                // separator for uploads and downloads to find the file.
                string lcDBfilepath = bllBase.getDownloadPath();

                // Must run before any upload, because the transfer helpers and DBConnection.Kill
                // all work on the objcommon it prepares. The message it returns is replaced by the
                // next status read before anything tests it.
                string lcErrmsg = DBConnection.Initconnection(objuser, objcommon, "");
                // XERINITFILE skips both the upload and the output path. Every other option first
                // uploads tcFilename to the server, provided it is non-blank.
                if (OptionName != "XERINITFILE")
                {
                    // Blank or whitespace-only names skip the upload. The branches below still
                    // pass the same tcFilename on to their procedures.
                    if (!string.IsNullOrWhiteSpace(tcFilename))
                    {
                        // The upload reports its result only through objcommon.gcErrormessage, so
                        // that value has to be checked right after each transfer.
                        ftpservertransfer.WebRequestput.Serverfileupload("", lcDBfilepath + tcFilename, tcFilename, objcommon);

                        lcErrmsg = objcommon.gcErrormessage;

                        // HasError decides what counts as a failure. A thrown message reaches the
                        // catch block, which rethrows it only if HasError flags it again there.
                        if (ErrorHelper.HasError(lcErrmsg))
                            throw new Exception(lcErrmsg);
                    }



                    lsFilePath = tcOutputlocation.DirPath;

                }

                if (OptionName == "BOOKTYPEFEEDBACK")
                {

                    // Called before the scrip update, so it runs even when the update later
                    // throws. The local folder path is appended to the first argument after the
                    // '*'.
                    new dalLDClassLibrary(objuser).OptionHistory("NSE Booktype Activation*" + lcDBfilepath, "Book Type Deactivation Feedback generate", 1135, "addon", tcExch, "", 0, true);




                    // The incoming operation is replaced with the one looked up from the exchange.
                    tcExchOperation = getExchOperation(tcExch);

                    scripbookactivation.scripbookactive lmfsontime = new scripbookactivation.scripbookactive();
                    // The helper reads the uploaded file from the local folder, using the
                    // operation just looked up. It returns its own message and hands the scrip
                    // table back through odt_tbltemp_Ex_Scrip.
                    lcErrorMessage = lmfsontime.exbooktypeforscrips(@lcDBfilepath + tcFilename, tcExch, tcExchOperation, tnCorporateaction, objcommon, out odt_tbltemp_Ex_Scrip);
                    lmfsontime.Dispose();
                    lmfsontime = null;

                    // Two separate failure channels are checked: objcommon first, then the
                    // returned message. When the returned message is non-empty and objcommon has
                    // no error, no exception is thrown here. The completion block skips because
                    // loCommand is null, and that message is returned as it is.
                    lcErrmsg = objcommon.gcErrormessage;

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

                    // This branch writes its history entry before any procedure runs, whatever the
                    // exchange operation.
                    new dalLDClassLibrary(objuser).OptionHistory("Update Binary Data Process", "Scrip Management to LD Tables", 2935, "addon", "", "", 0, true);


                    // Only the fallback path below uses this object.
                    genericfunctions.genfunction laObjGen = new genericfunctions.genfunction();
                    // The exchange operation picks the generating procedure. Any value not listed
                    // here goes to the status update that reads the uploaded files.
                    if (tcExchOperation == "NSEFO")
                    {
                        // The four named procedures all take the same three inputs: the file name,
                        // the output directory and an empty error message. No output parameters
                        // are declared or read, so each path reports the fixed success text.
                        loCommand = Dataprovider.GetStoredProcCommand("USP_NSE_FO_BinaryData_JSON");
                        Dataprovider.AddInParameter(loCommand, "tcFilename", System.Data.DbType.String, tcFilename);
                        Dataprovider.AddInParameter(loCommand, "tcOutputlocation", System.Data.DbType.String, tcOutputlocation.DirPath);
                        Dataprovider.AddInParameter(loCommand, "tcErrorMessage", System.Data.DbType.String, string.Empty);
                        int lnrowseffected = Dataprovider.ExecuteNonQuery(loCommand);
                        // This status is set after the call without checking the procedure's
                        // tcErrorMessage input or objcommon.
                        lcErrorMessage = "Updated Successfully";

                    }
                    else if (tcExchOperation == "NSEFOINTEREST")
                    {
                        loCommand = Dataprovider.GetStoredProcCommand("USP_NSFOLdGen");
                        Dataprovider.AddInParameter(loCommand, "tcFilename", System.Data.DbType.String, tcFilename);
                        Dataprovider.AddInParameter(loCommand, "tcOutputlocation", System.Data.DbType.String, tcOutputlocation.DirPath);
                        Dataprovider.AddInParameter(loCommand, "tcErrorMessage", System.Data.DbType.String, string.Empty);
                        // Same parameter set as the NSEFO call; only the procedure name differs.
                        Dataprovider.ExecuteNonQuery(loCommand);
                        lcErrorMessage = "Updated Successfully";
                    }
                    else if (tcExchOperation == "NSEFOINTERESTMIS")
                    {
                        loCommand = Dataprovider.GetStoredProcCommand("USP_NSFO_LD_MIS_Generator");
                        Dataprovider.AddInParameter(loCommand, "tcFilename", System.Data.DbType.String, tcFilename);
                        Dataprovider.AddInParameter(loCommand, "tcOutputlocation", System.Data.DbType.String, tcOutputlocation.DirPath);
                        Dataprovider.AddInParameter(loCommand, "tcErrorMessage", System.Data.DbType.String, string.Empty);
                        int lnrowseffected = Dataprovider.ExecuteNonQuery(loCommand);
                        lcErrorMessage = "Updated Successfully";

                    }
                    else if (tcExchOperation == "NSECD")
                    {
                        loCommand = Dataprovider.GetStoredProcCommand("USP_NSECD_BinaryData_JSON");
                        Dataprovider.AddInParameter(loCommand, "tcFilename", System.Data.DbType.String, tcFilename);
                        Dataprovider.AddInParameter(loCommand, "tcOutputlocation", System.Data.DbType.String, tcOutputlocation.DirPath);
                        Dataprovider.AddInParameter(loCommand, "tcErrorMessage", System.Data.DbType.String, string.Empty);
                        int lnrowseffected = Dataprovider.ExecuteNonQuery(loCommand);
                        lcErrorMessage = "Updated Successfully";

                    }
                    else
                    {
                        // In this fallback tcExch is joined to the local folder and passed as a
                        // second file path, not as an exchange code. The returned text becomes the
                        // status, and the scrip table comes back through odt_tbltemp_Ex_Scrip.
                        lcErrorMessage = laObjGen.CkycStatusUpdate(objcommon, lcDBfilepath + tcFilename, lcDBfilepath + tcExch, tnCorporateaction, out odt_tbltemp_Ex_Scrip);
                    }
                    // Checked after every one of the five paths, so a failure recorded in
                    // objcommon replaces the success text by throwing.
                    lcErrmsg = objcommon.gcErrormessage;

                    if (ErrorHelper.HasError(lcErrmsg)) throw new Exception(lcErrmsg);



                }
                else if (OptionName == "BOOKTYPEFEEDBACKNSBM")
                {
                    // Uses the same history arguments as BOOKTYPEFEEDBACK.
                    new dalLDClassLibrary(objuser).OptionHistory("NSE Booktype Activation*" + lcDBfilepath, "Book Type Deactivation Feedback generate", 1135, "addon", tcExch, "", 0, true);




                    // The command is only prepared here. The completion block after the if-chain
                    // adds the three output parameters, runs it and reads the results back.
                    loCommand = Dataprovider.GetStoredProcCommand("UspNSEB_Mar_feedbackgeneration");

                    Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcOutputfileName, DbType.String, tcFilename);

                    Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcOutputLocation, DbType.String, tcOutputlocation.DirPath);

                    Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcErrorMessage, System.Data.DbType.String, string.Empty);


                    // This status holds only until the completion block runs. That block
                    // overwrites it with the '@' summary.
                    lcErrorMessage = "Updated Successfully";


                }
                else if (OptionName == "1468")
                {
                    new dalLDClassLibrary(objuser).OptionHistory("NSE Booktype Activation*" + lcDBfilepath, "Book Type Deactivation Feedback generate", 2778, "addon", "", "", 0, true);
                    // Like BOOKTYPEFEEDBACKNSBM, this command is run later by the completion
                    // block, which adds the output parameters. Here it gets the firm number and
                    // financial year from objuser along with the file name and output directory.
                    loCommand = Dataprovider.GetStoredProcCommand("CKYC_FEEDBACK_GENERATION");
                    Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcfirmnumber, DbType.String, objuser.FirmNumber);
                    Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcFinancialYear, DbType.String, objuser.FinancialYear);
                    Dataprovider.AddInParameter(loCommand, DataAccessConstants.pctcFilename, DbType.String, tcFilename);
                    Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcOutputlocation, DbType.String, tcOutputlocation.DirPath);

                    lcErrorMessage = "Updated Successfully";
                }


                else if (OptionName == DataAccessConstants.BinaryData)
                {

                    // The first pass runs only with a file name. Without one, BinaryData goes
                    // straight to the tcExch-driven second pass below.
                    if (!string.IsNullOrWhiteSpace(tcFilename))
                    {



                        lcTableName = DataAccessConstants.pcOutputZipName1;



                        // Written only when tcFilename is non-blank, before the procedure is
                        // chosen.
                        new dalLDClassLibrary(objuser).OptionHistory("Update Demat Binary Data*" + lcDBfilepath, "scripbookactivation to LD tables", 3000, "addon", "", "", 0, true);
                        lsFilePath = tcOutputlocation.DirPath;
                        // Booktype "1" selects the 500 procedure and "3" selects DI. Either one
                        // needs tcExch to start with "ND" or to equal "D". Exchanges "DQ", "DUG"
                        // and "DDF" are routed by exchange alone, and booktype is ignored for
                        // them.
                        if (tcBooktype == "1" && (tcExch.StartsWith("ND") || tcExch == "D"))
                        {

                            // All five first-pass procedures receive the same list: firm, year,
                            // exchange, operation, date text, file name twice and output
                            // directory. Only the procedure constant changes.
                            loCommand = Dataprovider.GetStoredProcCommand(DataAccessConstants.uspNseDemat_LDBinaryData_500);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.FirmNumber, DbType.String, objuser.FirmNumber);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.FinancialYear, DbType.String, objuser.FinancialYear);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pctcExch, DbType.String, tcExch);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcexchOper, DbType.String, tcExchOperation);

                            // The date is sent as text in dd-MMM-yyyy form, for example
                            // 05-Jan-2024. The procedure must parse it in that format, so the
                            // format and the database's date language have to agree.
                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pdtransactiondate, DbType.String, dtTrans.Date.ToString("dd-MMM-yyyy"));

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pctcFilename, DbType.String, tcFilename);

                            // The same tcFilename is sent both as the input file name and as the
                            // output zip name.
                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcOutputZipName, DbType.String, tcFilename);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcOutputlocation, DbType.String, tcOutputlocation.DirPath);


                            // Every case that can match needs a non-blank tcExch. So after a
                            // successful first pass the second pass always runs, and this text is
                            // replaced by its '@' summary.
                            lcErrorMessage = "Updated Successfully";
                        }
                        else if (tcBooktype == "3" && (tcExch.StartsWith("ND") || tcExch == "D"))
                        {
                            loCommand = Dataprovider.GetStoredProcCommand(DataAccessConstants.uspNseDemat_LDBinaryData_DI);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.FirmNumber, DbType.String, objuser.FirmNumber);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.FinancialYear, DbType.String, objuser.FinancialYear);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pctcExch, DbType.String, tcExch);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcexchOper, DbType.String, tcExchOperation);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pdtransactiondate, DbType.String, dtTrans.Date.ToString("dd-MMM-yyyy"));

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pctcFilename, DbType.String, tcFilename);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcOutputZipName, DbType.String, tcFilename);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcOutputlocation, DbType.String, tcOutputlocation.DirPath);

                            lcErrorMessage = "Updated Successfully";
                        }
                        else if (tcExch == "DQ")
                        {
                            // "DQ", "DUG" and "DDF" each select their own MF procedure but pass
                            // exactly the same parameters as the booktype cases.
                            loCommand = Dataprovider.GetStoredProcCommand(DataAccessConstants.uspNseDematMF_LDBinaryData_500);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.FirmNumber, DbType.String, objuser.FirmNumber);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.FinancialYear, DbType.String, objuser.FinancialYear);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pctcExch, DbType.String, tcExch);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcexchOper, DbType.String, tcExchOperation);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pdtransactiondate, DbType.String, dtTrans.Date.ToString("dd-MMM-yyyy"));

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pctcFilename, DbType.String, tcFilename);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcOutputZipName, DbType.String, tcFilename);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcOutputlocation, DbType.String, tcOutputlocation.DirPath);

                            lcErrorMessage = "Updated Successfully";
                        }
                        else if (tcExch == "DUG")
                        {
                            loCommand = Dataprovider.GetStoredProcCommand(DataAccessConstants.uspNseDematMF_LDBinaryData_UG);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.FirmNumber, DbType.String, objuser.FirmNumber);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.FinancialYear, DbType.String, objuser.FinancialYear);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pctcExch, DbType.String, tcExch);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcexchOper, DbType.String, tcExchOperation);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pdtransactiondate, DbType.String, dtTrans.Date.ToString("dd-MMM-yyyy"));

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pctcFilename, DbType.String, tcFilename);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcOutputZipName, DbType.String, tcFilename);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcOutputlocation, DbType.String, tcOutputlocation.DirPath);

                            lcErrorMessage = "Updated Successfully";
                        }
                        else if (tcExch == "DDF")
                        {
                            loCommand = Dataprovider.GetStoredProcCommand(DataAccessConstants.uspNseDematMF_LDBinaryData_DF);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.FirmNumber, DbType.String, objuser.FirmNumber);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.FinancialYear, DbType.String, objuser.FinancialYear);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pctcExch, DbType.String, tcExch);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcexchOper, DbType.String, tcExchOperation);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pdtransactiondate, DbType.String, dtTrans.Date.ToString("dd-MMM-yyyy"));

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pctcFilename, DbType.String, tcFilename);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcOutputZipName, DbType.String, tcFilename);

                            Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcOutputlocation, DbType.String, tcOutputlocation.DirPath);

                            lcErrorMessage = "Updated Successfully";
                        }

                        // Executes whichever procedure the booktype/exchange branch above
                        // prepared. If no branch matched, loCommand is still null and this call
                        // fails. If no branch matched but tcExch passed the earlier check,
                        // loCommand still holds whatever this method last assigned to it.
                        int lnrowseffected = Dataprovider.ExecuteNonQuery(loCommand);

                        // Checked straight after the first-pass procedure, so a recorded failure
                        // stops the method before the second upload.
                        lcErrmsg = objcommon.gcErrormessage;
                        if (ErrorHelper.HasError(lcErrmsg))
                            throw new Exception(lcErrmsg);

                    }




                    // The second pass runs whenever tcExch is non-blank, even with no tcFilename.
                    // It uploads the file named by tcExch and reads its generated output through a
                    // ref cursor.
                    if (!string.IsNullOrWhiteSpace(tcExch))
                    {
                        DataSet loDataSet = new DataSet();
                        // Replaced again so that, if the procedure returns no table, the caller
                        // gets an empty table rather than an earlier result.
                        loResponse = new DataTable();

                        // This name serves twice: as the ref cursor parameter name and as the
                        // suffix of each label in the returned summary.
                        lcTableName = DataAccessConstants.pcOutputZipName2;                                               
                        // Initialises the connection again before the second upload, because the
                        // first procedure call may have used or changed objcommon.
                        lcErrmsg = DBConnection.Initconnection(objuser, objcommon, "");
                        ftpservertransfer.WebRequestput.Serverfileupload("", lcDBfilepath + tcExch, tcExch, objcommon);
                        lcErrmsg = objcommon.gcErrormessage;
                        if (ErrorHelper.HasError(lcErrmsg))
                            throw new Exception(lcErrmsg);

                        // The second-pass procedure takes the exchange value, output directory,
                        // firm and year. It returns a file name, a row count, an error file name
                        // and one cursor.
                        loCommand = Dataprovider.GetStoredProcCommand(DataAccessConstants.uspNseDemat_LDBinaryData_11096);

                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.pctcExch, DbType.String, tcExch);

                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcOutputlocation, DbType.String, tcOutputlocation.DirPath);

                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.FirmNumber, DbType.String, objuser.FirmNumber);

                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.FinancialYear, DbType.String, objuser.FinancialYear);

                        // The output parameters must be declared before execution so that
                        // GetParameterValue can read them afterwards.
                        Dataprovider.AddOutParameter(loCommand, DataAccessConstants.pcOutputFileName, System.Data.DbType.AnsiString, 2000);

                        Dataprovider.AddOutParameter(loCommand, DataAccessConstants.pnOutputRowCount, System.Data.DbType.Int32, 500);

                        Dataprovider.AddOutParameter(loCommand, DataAccessConstants.pcOutputError, System.Data.DbType.AnsiString, 2000);

                        // The ref cursor is added straight to the Oracle command because the
                        // generic Database API has no cursor type. Its name comes from
                        // lcTableName, so it has to match the procedure's cursor parameter.
                        OracleParameter lOutPara = ((OracleCommand)loCommand).Parameters.Add(lcTableName, OracleDbType.RefCursor, ParameterDirection.Output);


                        // ExecuteDataSet turns each returned ref cursor into a table. With the
                        // single cursor declared here, any rows arrive in Tables[0].
                        loDataSet = Dataprovider.ExecuteDataSet(loCommand);







                        // If no table comes back, loResponse stays the empty table created above.
                        if (loDataSet != null && loDataSet.Tables.Count > 0)
                            if (loDataSet.Tables[0] != null)
                                loResponse = loDataSet.Tables[0];

                        // Calling ToString() before Convert throws if GetParameterValue returns
                        // null. The later blocks pass the value to Convert directly instead.
                        lcOutputFileName = Convert.ToString(Dataprovider.GetParameterValue(loCommand, DataAccessConstants.pcOutputFileName).ToString());
                        // Converting through ToString means a DBNull row count turns into an empty
                        // string, and ToInt32 then throws a FormatException.
                        lnOutputRowCount = Convert.ToInt32(Dataprovider.GetParameterValue(loCommand, DataAccessConstants.pnOutputRowCount).ToString());
                        lcOutputError = Convert.ToString(Dataprovider.GetParameterValue(loCommand, DataAccessConstants.pcOutputError).ToString());
                        // Downloads happen only when the procedure named an output file. The error
                        // file is fetched only when the reply to that first download passes the
                        // cnerrormsg prefix test.
                        if (!string.IsNullOrWhiteSpace(lcOutputFileName))
                        {
                            // Copies the named server file into the local folder under the same
                            // name.
                            ftpservertransfer.WebRequestput.Serverfiledownload("", lcOutputFileName, "", lcDBfilepath + lcOutputFileName, objcommon);

                            lcErrmsg = objcommon.gcErrormessage;
                            if (!string.IsNullOrWhiteSpace(lcErrmsg) && lcErrmsg.Substring(0, 2) == DataAccessConstants.cnerrormsg)
                            {

                                ftpservertransfer.WebRequestput.Serverfiledownload("", lcOutputError, "", lcDBfilepath + lcOutputError, objcommon);
                                lcErrmsg = objcommon.gcErrormessage;
                                if (ErrorHelper.HasError(lcErrmsg))
                                    throw new Exception(lcErrmsg);
                            }
                            else
                                lcOutputFileName = "";
                            objcommon.gcErrormessage = "OK";
                        }
                        lcErrorMessage = DataAccessConstants.pcOutputZipName + lcTableName + "@" + lcOutputFileName + "@" + DataAccessConstants.pcOutputZipName + lcTableName + "@" + lnOutputRowCount.ToString() + "@" + DataAccessConstants.pcOutputZipName + lcTableName + "@" + lcOutputError;

                    }




                }

                else if (OptionName == DataAccessConstants.BinaryData1)
                {
                    // Written before the booktype test, so it runs even when no procedure is run.
                    new dalLDClassLibrary(objuser).OptionHistory("Update Demat Binary Data*" + lcDBfilepath, "scripbookactivation to LD tables", 3000, "addon", "", "", 0, true);
                    // For BinaryData1, booktypes "2" and "4" are handled. Any other combination
                    // does nothing, and the return value stays empty.
                    if (tcBooktype == "2" && (tcExch.StartsWith("ND") || tcExch == "D"))
                    {

                        // Takes the same parameter list as the BinaryData procedures. Here
                        // execution happens inside each case, and no output parameters or second
                        // pass follow.
                        loCommand = Dataprovider.GetStoredProcCommand(DataAccessConstants.uspNseDemat_LDBinaryData1_500);

                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.FirmNumber, DbType.String, objuser.FirmNumber);

                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.FinancialYear, DbType.String, objuser.FinancialYear);

                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.pctcExch, DbType.String, tcExch);

                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcexchOper, DbType.String, tcExchOperation);

                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.pdtransactiondate, DbType.String, dtTrans.Date.ToString("dd-MMM-yyyy"));

                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.pctcFilename, DbType.String, tcFilename);

                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcOutputZipName, DbType.String, tcFilename);

                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcOutputlocation, DbType.String, tcOutputlocation.DirPath);

                        // The affected-row count is not used; the status is the fixed success
                        // text.
                        int lnrowseffected = Dataprovider.ExecuteNonQuery(loCommand);

                        lcErrorMessage = "Updated Successfully";
                    }
                    else if (tcBooktype == "4" && (tcExch.StartsWith("ND") || tcExch == "D"))
                    {
                        loCommand = Dataprovider.GetStoredProcCommand(DataAccessConstants.uspNseDemat_LDBinaryData1_DI);

                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.FirmNumber, DbType.String, objuser.FirmNumber);

                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.FinancialYear, DbType.String, objuser.FinancialYear);

                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.pctcExch, DbType.String, tcExch);

                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcexchOper, DbType.String, tcExchOperation);

                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.pdtransactiondate, DbType.String, dtTrans.Date.ToString("dd-MMM-yyyy"));

                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.pctcFilename, DbType.String, tcFilename);

                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcOutputZipName, DbType.String, tcFilename);

                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcOutputlocation, DbType.String, tcOutputlocation.DirPath);

                        int lnrowseffected = Dataprovider.ExecuteNonQuery(loCommand);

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
                        // Written only when the full condition holds, unlike the unconditional
                        // entries in the other demat branches.
                        new dalLDClassLibrary(objuser).OptionHistory("Ld Option Wise File Upload*" + lcDBfilepath, "scripbookactivation to LD tables", 3035, "addon", "", "", 0, true);


                        loCommand = Dataprovider.GetStoredProcCommand(DataAccessConstants.uspNseDemat_LDOptionWiseUpload);

                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcFirmNumber, DbType.String, objuser.FirmNumber);

                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcFinancialYear, DbType.String, objuser.FinancialYear);

                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.pctcFilename, DbType.String, tcFilename);

                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.pctcExch, DbType.String, tcExch);

                        // Unlike the other branches, this one passes the DateTime itself, not a
                        // formatted date string.
                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.pdtransactiondate, DbType.String, dtTrans);

                        // Unlike the BinaryData first pass, this procedure returns the file name,
                        // row count and error file directly, alongside a cursor.
                        Dataprovider.AddOutParameter(loCommand, DataAccessConstants.pcOutputFileName, System.Data.DbType.AnsiString, 2000);

                        Dataprovider.AddOutParameter(loCommand, DataAccessConstants.pnOutputRowCount, System.Data.DbType.Int32, 500);

                        Dataprovider.AddOutParameter(loCommand, DataAccessConstants.pcOutputError, System.Data.DbType.AnsiString, 2000);

                        DataSet loDataSet = new DataSet();
                        // A third cursor name. It is used both for the cursor parameter and for
                        // the labels in this branch's summary.
                        lcTableName = DataAccessConstants.pcOutputZipName3;

                        if (!string.IsNullOrWhiteSpace(lcTableName))
                        {
                            // The cursor parameter is named from lcTableName, so it has to match
                            // the procedure's cursor argument.
                            OracleParameter lOutPara = ((OracleCommand)loCommand).Parameters.Add(lcTableName, OracleDbType.RefCursor, ParameterDirection.Output);
                            loDataSet = Dataprovider.ExecuteDataSet(loCommand);
                            if (loDataSet != null && loDataSet.Tables.Count > 0)
                                if (loDataSet.Tables[0] != null)
                                    loResponse = loDataSet.Tables[0];


                        }



                        // Here the values go straight to Convert. A null file name becomes an
                        // empty string, which skips the download below.
                        lcOutputFileName = Convert.ToString(Dataprovider.GetParameterValue(loCommand, DataAccessConstants.pcOutputFileName));
                        lnOutputRowCount = Convert.ToInt32(Dataprovider.GetParameterValue(loCommand, DataAccessConstants.pnOutputRowCount));
                        lcOutputError = Convert.ToString(Dataprovider.GetParameterValue(loCommand, DataAccessConstants.pcOutputError));
                        if (!string.IsNullOrWhiteSpace(lcOutputFileName))
                        {
                            ftpservertransfer.WebRequestput.Serverfiledownload("", lcOutputFileName, "", lcDBfilepath + lcOutputFileName, objcommon);

                            lcErrmsg = objcommon.gcErrormessage;
                            if (!string.IsNullOrWhiteSpace(lcErrmsg) && lcErrmsg.Substring(0, 2) == DataAccessConstants.cnerrormsg)
                            {

                                ftpservertransfer.WebRequestput.Serverfiledownload("", lcOutputError, "", lcDBfilepath + lcOutputError, objcommon);
                                lcErrmsg = objcommon.gcErrormessage;
                                if (ErrorHelper.HasError(lcErrmsg))
                                    throw new Exception(lcErrmsg);
                            }
                            else
                                lcOutputFileName = "";
                            objcommon.gcErrormessage = "OK";
                        }

                        // Same six-field layout as the BinaryData summary, labelled with
                        // pcOutputZipName3.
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
                        // Always true at this point, because the outer condition already requires
                        // a non-blank tcSegment.
                        if (!string.IsNullOrWhiteSpace(tcSegment))
                        {
                            // The segment file is taken from the local folder and stored on the
                            // server under its own name.
                            ftpservertransfer.WebRequestput.Serverfileupload("", lcDBfilepath + tcSegment, tcSegment, objcommon);

                            lcErrmsg = objcommon.gcErrormessage;

                            if (ErrorHelper.HasError(lcErrmsg))
                                throw new Exception(lcErrmsg);
                        }



                    }

                    // The import procedure always runs for this option, after the optional segment
                    // upload, and reads no output parameters.
                    loCommand = Dataprovider.GetStoredProcCommand(DataAccessConstants.ukspLDTableImport);

                    Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcFirmNumber, DbType.String, objuser.FirmNumber);

                    Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcFinancialYear, DbType.String, objuser.FinancialYear);

                    Dataprovider.AddInParameter(loCommand, DataAccessConstants.pcInputFileName, DbType.String, tcFilename);

                    Dataprovider.AddInParameter(loCommand, DataAccessConstants.tcExch, DbType.String, tcExch);

                    // Unlike the demat procedures, the date goes as a real Date value with the
                    // time part removed by .Date, so no text format is involved.
                    Dataprovider.AddInParameter(loCommand, DataAccessConstants.pctransactiondate, DbType.Date, dtTrans.Date);

                    // The operation string goes into an Int32 parameter, so tcExchOperation must
                    // hold a numeric value here or the call fails.
                    Dataprovider.AddInParameter(loCommand, DataAccessConstants.pctcEquorMF, DbType.Int32, tcExchOperation);


                    // Nothing is read back, so the status is always the fixed success text unless
                    // the call throws.
                    Dataprovider.ExecuteNonQuery(loCommand);

                    lcErrorMessage = "Updated Successfully";


                }
                // This block completes and runs a command prepared by an earlier branch. Only
                // BOOKTYPEFEEDBACKNSBM and "1468" set loCommand before this point, without running
                // it. BOOKTYPEFEEDBACK leaves loCommand null here, so the null check skips it.
                if ((OptionName == "BOOKTYPEFEEDBACK" || OptionName == "BOOKTYPEFEEDBACKNSBM" || OptionName == "1468") && loCommand != null)
                {
                    if (OptionName == "BOOKTYPEFEEDBACK" && tnCorporateaction == 1)
                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.pctcEquorMF, DbType.Int32, tnCorporateaction);
                    // The output parameters are added only here. A branch that hands its command
                    // to this block must not have added them already.
                    Dataprovider.AddOutParameter(loCommand, DataAccessConstants.pcOutputFileName, System.Data.DbType.AnsiString, 2000);

                    Dataprovider.AddOutParameter(loCommand, DataAccessConstants.pnOutputRowCount, System.Data.DbType.Int32, 500);

                    Dataprovider.AddOutParameter(loCommand, DataAccessConstants.pcOutputError, System.Data.DbType.AnsiString, 2000);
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

                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.pctcExch, DbType.String, tcSegment);
                        Dataprovider.AddInParameter(loCommand, DataAccessConstants.pnctcEquorMF, DbType.Int32, tnslbmfile);

                        loResultSet = Dataprovider.ExecuteDataSet(loCommand);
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
                        loResultSet = Dataprovider.ExecuteDataSet(loCommand);
                        if (loResultSet != null && loResultSet.Tables.Count > 0)
                            if (loResultSet.Tables[0] != null)
                                loResponse = loResultSet.Tables[0];


                    }
                    else
                    {

                        // For BOOKTYPEFEEDBACKNSBM and "1468" lcTableName is still empty. So this
                        // plain execution is how their procedures run, and only the output
                        // parameters carry results.
                        int lnrowseffected = Dataprovider.ExecuteNonQuery(loCommand);


                    }




                    // The out parameters are read only after execution. ToInt32 throws if the
                    // procedure leaves the row count null, because DBNull cannot be converted.
                    lcOutputFileName = Convert.ToString(Dataprovider.GetParameterValue(loCommand, DataAccessConstants.pcOutputFileName));
                    lnOutputRowCount = Convert.ToInt32(Dataprovider.GetParameterValue(loCommand, DataAccessConstants.pnOutputRowCount));
                    lcOutputError = Convert.ToString(Dataprovider.GetParameterValue(loCommand, DataAccessConstants.pcOutputError));
                    if (!string.IsNullOrWhiteSpace(lcOutputFileName))
                    {
                        // Fetches the procedure's output file into the local folder under the same
                        // name.
                        ftpservertransfer.WebRequestput.Serverfiledownload("", lcOutputFileName, "", lcDBfilepath + lcOutputFileName, objcommon);

                        lcErrmsg = objcommon.gcErrormessage;
                        // When the download reply starts with the cnerrormsg prefix, the error
                        // file is fetched as well and the output file name is kept. Any other
                        // reply blanks lcOutputFileName, so the summary reports no output file.
                        // Substring(0, 2) needs a reply of at least two characters; a shorter
                        // non-blank reply throws.
                        if (!string.IsNullOrWhiteSpace(lcErrmsg) && lcErrmsg.Substring(0, 2) == DataAccessConstants.cnerrormsg)
                        {

                            ftpservertransfer.WebRequestput.Serverfiledownload("", lcOutputError, "", lcDBfilepath + lcOutputError, objcommon);
                            lcErrmsg = objcommon.gcErrormessage;
                            if (ErrorHelper.HasError(lcErrmsg))
                                throw new Exception(lcErrmsg);
                        }
                        else
                            lcOutputFileName = "";
                        // Resetting the shared connection status stops a leftover download reply
                        // from being read as a failure by later checks on objcommon.
                        objcommon.gcErrormessage = "OK";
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
                    // The new exception carries the message that HasError handed back, not the
                    // original exception object.
                    throw new Exception(lcErrorMessage);
                }
            }



            finally
            {
                // The connection is always released, including after an error is rethrown.
                DBConnection.Kill(objcommon);
            }
            // Only reached when no exception escaped. The scrip table is filled only by the
            // BOOKTYPEFEEDBACK and fallback BinaryFilegenerate paths.
            tbltempExscrip = odt_tbltemp_Ex_Scrip;
            // An OptionName that matches no branch, including XERINITFILE, returns an empty string
            // after only the connection setup and any upload.
            return (lcErrorMessage);





        }
    }

}
