/*
 * Runs the write-off and pledgee-charge stored procedures for the current user and moves files to
 * and from a remote server around them. The constructor sets up connection state and creates the
 * shared clsObj helper. Every upload and download writes its result text into
 * clsObj.gcErrormessage, and the code reads it back straight after each transfer. The two public
 * procedure methods fetch a fresh Database on each call and build one command per call. They
 * dispose the command in finally, and they return either a success constant or the exception
 * message rather than throwing.
 */
using System;
using System.Data;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Diagnostics;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using Model;
using System.IO;

namespace DAL
{
    public class dalWriteOffBal : DalDispose
    {
        /// <summary>
        /// Reassigned from DBHelper.GetDatabase at the start of each public procedure method, so it
        /// always reflects the current user's connection settings.
        /// </summary>
        private Database database;
        /// <summary>
        /// Shared by every transfer and by Initconnection; after each call the transfer's outcome
        /// is read from its gcErrormessage field, so reads must follow the call they belong to.
        /// </summary>
        private ldclasslibrary clsObj = null;

        public dalWriteOffBal(modUser vCurrUserObj)
        {
            // Created before Initconnection because the connection setup is handed this same
            // helper.
            clsObj = new ldclasslibrary();
            CurrUserObj = vCurrUserObj;

            // Runs once per instance before any method can be called, tying connection state to
            // CurrUserObj and clsObj.
            string pcErrormessage = DBConnection.Initconnection(CurrUserObj, clsObj, "");
        }

        private modUser CurrUserObj { get; set; }

        /// <summary>
        /// Builds the source path by plain concatenation, so vcFolderPath must already end with a
        /// separator. For example, "C:\in\" and "a.csv" give "C:\in\a.csv".
        /// </summary>
        private void FileUpload(string vcFolderPath, string vcFilename) 
        {
            ftpservertransfer.WebRequestput.Serverfileupload("", (vcFolderPath + vcFilename), vcFilename, clsObj);
            string pcErrormessage = (clsObj).gcErrormessage;

            // Turns a transfer error reported through clsObj into an exception, so callers see
            // upload failures as thrown errors.
            if (ErrorHelper.HasError(pcErrormessage))
            {
                throw new System.Exception(pcErrormessage);
            }
        }

        /// <summary>
        /// The "Fenvovo" option uploads the import file, runs its own procedure and may fetch
        /// error files; it returns the composite string built below. Every other option runs the
        /// general procedure and returns Return_Success. Any failure returns the exception message.
        /// </summary>
        public string ExProcWriteOff(WriteOffExProcParam vGetWriteOffExProcExeParm)
        {
            string vcerror = null;
            database = DBHelper.GetDatabase(CurrUserObj);
            DbCommand dbCommandWrapper = null;
            try
            {
                if (vGetWriteOffExProcExeParm.tcOptionName == "Fenvovo")
                {
                    // GetDirectoryName drops the trailing separator, so a backslash is appended
                    // before FileUpload concatenates. For example, "C:\in\a.csv" splits into
                    // "C:\in\" and "a.csv".
                    string incsvDirectory = Path.GetDirectoryName(vGetWriteOffExProcExeParm.icimportfile) + @"\";
                    string incsvFileName = Path.GetFileName(vGetWriteOffExProcExeParm.icimportfile);
                    // A blank or null import file name skips the upload entirely; the procedure
                    // below still runs, with that empty name.
                    if (!string.IsNullOrWhiteSpace(incsvFileName))
                    {
                        // The upload happens only when the local file exists; a missing file is
                        // skipped without error and the procedure still receives the file name.
                        if (System.IO.File.Exists(incsvDirectory + incsvFileName))
                        {
                            FileUpload(incsvDirectory, incsvFileName);
                        }
                    }
                    // Re-initialises the connection after the upload; its returned message is
                    // overwritten before it is read.
                    string errormessage = DBConnection.Initconnection(CurrUserObj, clsObj, "");
                    string pcSPName = string.Empty;
                    pcSPName = "prc_coa_write_off_trade_fenvovo";
                    dbCommandWrapper = database.GetStoredProcCommand(pcSPName);
                    database.AddInParameter(dbCommandWrapper, "icFirmNumber", DbType.String, vGetWriteOffExProcExeParm.icfirmnumber);
                    database.AddInParameter(dbCommandWrapper, "icFinancialYear", DbType.String, vGetWriteOffExProcExeParm.icfinancialyear);
                    // Dates are passed as DbType.String, so their text format is decided by the
                    // caller that fills the parameter object.
                    database.AddInParameter(dbCommandWrapper, "icJvDate", DbType.String, vGetWriteOffExProcExeParm.idjvdate);
                    // Only the bare file name is sent, not the local directory, because the
                    // uploaded copy is addressed by name.
                    database.AddInParameter(dbCommandWrapper, "icFilename", DbType.String, incsvFileName);
                    database.AddInParameter(dbCommandWrapper, "icSeriesCode", DbType.String, vGetWriteOffExProcExeParm.icseriescode);
                    database.AddInParameter(dbCommandWrapper, "icAccountCode", DbType.String, vGetWriteOffExProcExeParm.icaccountcode);
                    database.AddInParameter(dbCommandWrapper, "icExchangeCode", DbType.String, vGetWriteOffExProcExeParm.icexchangecode);
                    database.AddInParameter(dbCommandWrapper, "icFiledirectory", DbType.String, vGetWriteOffExProcExeParm.icfiledirectory);
                    database.AddInParameter(dbCommandWrapper, "icWriteOffFile", DbType.String, vGetWriteOffExProcExeParm.icwriteofffile);
                    database.AddInParameter(dbCommandWrapper, "icNarration1", DbType.String, vGetWriteOffExProcExeParm.icnarrationline1);
                    database.AddInParameter(dbCommandWrapper, "icNarration2", DbType.String, vGetWriteOffExProcExeParm.icnarrationline2);
                    database.AddInParameter(dbCommandWrapper, "icNarration3", DbType.String, vGetWriteOffExProcExeParm.icnarrationline3);
                    database.AddInParameter(dbCommandWrapper, "icNarration4", DbType.String, vGetWriteOffExProcExeParm.icnarrationline4);
                    // Sent as String here, while the general branch sends the same field as Int32.
                    database.AddInParameter(dbCommandWrapper, "inFileGeneration", DbType.String, vGetWriteOffExProcExeParm.infilegeneration);
                    // Both outputs are sized at 2000 characters; longer values from the procedure
                    // would not fit.
                    database.AddOutParameter(dbCommandWrapper, "tcErrorFilePath", DbType.AnsiString, 2000);
                    database.AddOutParameter(dbCommandWrapper, "tcErrorMessage", DbType.AnsiString, 2000);
                    int tnResult = database.ExecuteNonQuery(dbCommandWrapper);
                    // Convert.ToString turns a DBNull or null output into an empty string, which
                    // the blank check below treats as "no error file".
                    string pcOutParameters1 = Convert.ToString(database.GetParameterValue(dbCommandWrapper, "tcErrorFilePath"));
                    string pcOutParameters2 = Convert.ToString(database.GetParameterValue(dbCommandWrapper, "tcErrorMessage"));
                    // An error file is fetched only when the procedure returned a path. It is
                    // saved locally under bllBase.getDownloadPath() with the returned path
                    // appended.
                    if (!string.IsNullOrWhiteSpace(pcOutParameters1))
                    {
                        ftpservertransfer.WebRequestput.Serverfiledownload("", pcOutParameters1, "", bllBase.getDownloadPath() + pcOutParameters1, clsObj);
                        errormessage = (clsObj).gcErrormessage;
                        // When the download message begins with ConstantsList.Error_Number, a
                        // second download is tried using the tcErrorMessage output as the remote
                        // name. If that also reports an error, it is thrown and caught below.
                        if (!string.IsNullOrWhiteSpace(errormessage) && errormessage.Substring(0, 2) == ConstantsList.Error_Number)
                        { 
                            ftpservertransfer.WebRequestput.Serverfiledownload("", pcOutParameters2, "", bllBase.getDownloadPath() + pcOutParameters2, clsObj);
                            errormessage = (clsObj).gcErrormessage;
                            if (ErrorHelper.HasError(errormessage))
                            {
                                throw new System.Exception(errormessage);
                            }
                        }
                        else
                        {
                            // In every other case the error-file path is blanked, so the returned
                            // string carries an empty ErrorFilePath part.
                            pcOutParameters1 = "";
                        }
                    }

                    // For example, a path "E1.csv" and message "bad rows" give
                    // "ErrorFilePath:E1.csv~ErrormessageWithFilename:bad rows". If both are empty,
                    // the result is "ErrorFilePath:~ErrormessageWithFilename:".
                    vcerror = "ErrorFilePath:" + pcOutParameters1 + "~" + "ErrormessageWithFilename:" + pcOutParameters2;
                    // Returning inside try still runs finally, so the command is disposed on this
                    // path too.
                    return vcerror;
                }
                else
                {
                    // Unlike the special option, this branch uploads no file and declares no
                    // output parameters; success means only that ExecuteNonQuery did not throw.
                    dbCommandWrapper = database.GetStoredProcCommand("prc_coa_write_off_trade_general");
                    database.AddInParameter(dbCommandWrapper, "icFirmNumber", DbType.String, vGetWriteOffExProcExeParm.icfirmnumber);
                    database.AddInParameter(dbCommandWrapper, "icFinancialYear", DbType.String, vGetWriteOffExProcExeParm.icfinancialyear);
                    database.AddInParameter(dbCommandWrapper, "icJvDate", DbType.String, vGetWriteOffExProcExeParm.idjvdate);
                    database.AddInParameter(dbCommandWrapper, "icLedgerdate", DbType.String, vGetWriteOffExProcExeParm.idendledgerdate);
                    // The amount is passed as Double, so the value reaches the procedure as a
                    // binary floating-point number.
                    database.AddInParameter(dbCommandWrapper, "icWriteOffAmount", DbType.Double, vGetWriteOffExProcExeParm.inwriteoffamount);
                    database.AddInParameter(dbCommandWrapper, "icSeriesCode", DbType.String, vGetWriteOffExProcExeParm.icseriescode);
                    database.AddInParameter(dbCommandWrapper, "icAccountCode", DbType.String, vGetWriteOffExProcExeParm.icaccountcode);
                    // Flag-style selectors (entire branch, single company, entire product) go as
                    // Int32 alongside the matching code parameters.
                    database.AddInParameter(dbCommandWrapper, "inEntireBranch", DbType.Int32, vGetWriteOffExProcExeParm.inentirebranch);
                    database.AddInParameter(dbCommandWrapper, "icBranchCode", DbType.String, vGetWriteOffExProcExeParm.icbranchcode);
                    database.AddInParameter(dbCommandWrapper, "icExchangeCode", DbType.String, vGetWriteOffExProcExeParm.icexchangecode);
                    database.AddInParameter(dbCommandWrapper, "inSingleCompany", DbType.Int32, vGetWriteOffExProcExeParm.insinglecompany);
                    database.AddInParameter(dbCommandWrapper, "icCompanySelected", DbType.String, vGetWriteOffExProcExeParm.iccompanyselected);
                    database.AddInParameter(dbCommandWrapper, "inEntireProduct", DbType.Int32, vGetWriteOffExProcExeParm.inentireproduct);
                    database.AddInParameter(dbCommandWrapper, "inProductCode", DbType.Int32, vGetWriteOffExProcExeParm.inproductcode);
                    database.AddInParameter(dbCommandWrapper, "icFiledirectory", DbType.String, vGetWriteOffExProcExeParm.icfiledirectory);
                    database.AddInParameter(dbCommandWrapper, "icWriteOffFile", DbType.String, vGetWriteOffExProcExeParm.icwriteofffile);
                    database.AddInParameter(dbCommandWrapper, "icNarration1", DbType.String, vGetWriteOffExProcExeParm.icnarrationline1);
                    database.AddInParameter(dbCommandWrapper, "icNarration2", DbType.String, vGetWriteOffExProcExeParm.icnarrationline2);
                    database.AddInParameter(dbCommandWrapper, "icNarration3", DbType.String, vGetWriteOffExProcExeParm.icnarrationline3);
                    database.AddInParameter(dbCommandWrapper, "icNarration4", DbType.String, vGetWriteOffExProcExeParm.icnarrationline4);
                    database.AddInParameter(dbCommandWrapper, "inFileGeneration", DbType.Int32, vGetWriteOffExProcExeParm.infilegeneration);
                    database.ExecuteNonQuery(dbCommandWrapper);
                    // Success is reported only by this constant; callers compare the returned
                    // string against it to tell success from an error message.
                    vcerror = ConstantsList.Return_Success;
                }
            }
            catch (Exception ex)
            {
                // Errors are returned as text instead of thrown, so a failed call and a successful
                // one differ only in the string value.
                vcerror = ex.Message;
                // Logs the message and stack trace under the method name before the text is
                // returned.
                bllBase.FileWrite("ExProcWriteOff", ex.Message + " Value " + ex.StackTrace);
            }
            finally
            {
                // The command stays null if GetStoredProcCommand itself failed, hence the check
                // before disposing.
                if (dbCommandWrapper != null)
                    dbCommandWrapper.Dispose();
            }


            // Reached by the general branch and by the catch path; the special option has already
            // returned inside try.
            return vcerror;
        }

        /// <summary>
        /// Runs the pledgee-charges procedure with date ranges, rates, a pledge account and GST
        /// settings. It returns Return_Success, or the exception message on failure, and moves no
        /// files.
        /// </summary>
        public string ExProcPldgeeCharges(WriteOffExProcParam vGetWriteOffExProcExeParm)
        {
            string vcerror = null;
            database = DBHelper.GetDatabase(CurrUserObj);
            DbCommand dbCommandWrapper = null;
            try
            {
                dbCommandWrapper = database.GetStoredProcCommand("prc_coa_write_off_pledgee_charges");
                database.AddInParameter(dbCommandWrapper, "icFirmNumber", DbType.String, vGetWriteOffExProcExeParm.icfirmnumber);
                database.AddInParameter(dbCommandWrapper, "icFinancialYear", DbType.String, vGetWriteOffExProcExeParm.icfinancialyear);
                database.AddInParameter(dbCommandWrapper, "icFiledirectory", DbType.String, vGetWriteOffExProcExeParm.icfiledirectory);
                database.AddInParameter(dbCommandWrapper, "icWriteOffFile", DbType.String, vGetWriteOffExProcExeParm.icwriteofffile);
                // Journal, market-rate and pledge-range dates are all passed as DbType.String.
                database.AddInParameter(dbCommandWrapper, "idJournaldate", DbType.String, vGetWriteOffExProcExeParm.idjournaldate);
                database.AddInParameter(dbCommandWrapper, "idmarketratedate", DbType.String, vGetWriteOffExProcExeParm.idmarketratedate);
                database.AddInParameter(dbCommandWrapper, "idstartpledgedate", DbType.String, vGetWriteOffExProcExeParm.idstartpledgedate);
                database.AddInParameter(dbCommandWrapper, "idendpledgedate", DbType.String, vGetWriteOffExProcExeParm.idendpledgedate);
                database.AddInParameter(dbCommandWrapper, "idexchangecode", DbType.String, vGetWriteOffExProcExeParm.icexchangecode);
                database.AddInParameter(dbCommandWrapper, "icSeriesCode", DbType.String, vGetWriteOffExProcExeParm.icseriescode);
                // Per-entry rates and percentages for pledge and unpledge are passed as Double.
                database.AddInParameter(dbCommandWrapper, "idpledgerateperentry", DbType.Double, vGetWriteOffExProcExeParm.inpledgerateperentry);
                database.AddInParameter(dbCommandWrapper, "idpledgepercentage", DbType.Double, vGetWriteOffExProcExeParm.inpledgepercentage);
                database.AddInParameter(dbCommandWrapper, "idunpledgerateperentry", DbType.Double, vGetWriteOffExProcExeParm.inunpledgerateperentry);
                database.AddInParameter(dbCommandWrapper, "idunpledgepercentage", DbType.Double, vGetWriteOffExProcExeParm.inunpledgepercentage);
                // The account code goes under the name idAccountCode here, while the write-off
                // procedures receive it as icAccountCode.
                database.AddInParameter(dbCommandWrapper, "idAccountCode", DbType.String, vGetWriteOffExProcExeParm.icaccountcode);
                database.AddInParameter(dbCommandWrapper, "icNarration1", DbType.String, vGetWriteOffExProcExeParm.icnarrationline1);
                database.AddInParameter(dbCommandWrapper, "icNarration2", DbType.String, vGetWriteOffExProcExeParm.icnarrationline2);
                database.AddInParameter(dbCommandWrapper, "icNarration3", DbType.String, vGetWriteOffExProcExeParm.icnarrationline3);
                database.AddInParameter(dbCommandWrapper, "icNarration4", DbType.String, vGetWriteOffExProcExeParm.icnarrationline4);
                database.AddInParameter(dbCommandWrapper, "icPledgedpCode", DbType.String, vGetWriteOffExProcExeParm.icpledgedpcode);
                database.AddInParameter(dbCommandWrapper, "icPledgedpid", DbType.String, vGetWriteOffExProcExeParm.icpledgedpid);
                database.AddInParameter(dbCommandWrapper, "inFileGeneration", DbType.String, vGetWriteOffExProcExeParm.infilegeneration);

                // The four GST values go as strings, and inApplyGST as Int32 tells the procedure
                // whether to apply them.
                database.AddInParameter(dbCommandWrapper, "icCGST", DbType.String, vGetWriteOffExProcExeParm.icCGST);
                database.AddInParameter(dbCommandWrapper, "icSGST", DbType.String, vGetWriteOffExProcExeParm.icSGST);
                database.AddInParameter(dbCommandWrapper, "icIGST", DbType.String, vGetWriteOffExProcExeParm.icIGST);
                database.AddInParameter(dbCommandWrapper, "icUGST", DbType.String, vGetWriteOffExProcExeParm.icUGST);
                database.AddInParameter(dbCommandWrapper, "inApplyGST", DbType.Int32, vGetWriteOffExProcExeParm.inApplyGST);

                // Only the absence of an exception counts as success; the row count is not
                // checked.
                int tnResult = database.ExecuteNonQuery(dbCommandWrapper);
                vcerror = ConstantsList.Return_Success;
            }
            catch (Exception ex)
            {
                vcerror = ex.Message;
                bllBase.FileWrite("ExProcPldgeeCharges", ex.Message + " Value " + ex.StackTrace);
            }
            finally
            {
                if (dbCommandWrapper != null)
                {
                    dbCommandWrapper.Dispose();
                }
            }
            return vcerror;
        }

        /// <summary>
        /// Downloads the remote file tcFilename to the local path tcWritefilename through the
        /// shared clsObj, throwing when the transfer reports an error.
        /// </summary>
        public void DowenloadDataServer(string tcSourcefile, string tcFilename, string tcFilepath, string tcWritefilename)
        {
            try
            {
                ftpservertransfer.WebRequestput.Serverfiledownload("", tcFilename, "", tcWritefilename, clsObj);
                string pcErrormessage = (clsObj).gcErrormessage;

                if (ErrorHelper.HasError(pcErrormessage))
                {
                    // Turns a reported transfer error into an exception so it reaches the catch
                    // below.
                    throw new Exception(pcErrormessage);
                }
            }
            catch (Exception ex)
            {
                // Callers receive a fresh exception that carries only the transfer's error text.
                throw new Exception(ex.Message); 
            }

        }

    }
}
