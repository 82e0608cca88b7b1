/*
 * Uploads a UCC response file from the application's LDOutPut\UCCRESPONCE folder, then runs a
 * stored procedure that processes it. The procedure is chosen by the exchange code, or by the KRA
 * flag, which takes precedence. It gets the firm, the financial year held by moProc, the file name
 * and the directory path. Returns "Successs" when a procedure ran, otherwise an empty string.
 */
using System;
using System.Data.Common;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Ldcommon;
using Model;

namespace DAL
{
    public partial class dalUccRegrestartion : DalDispose
    {
        public string ExecuteUccResponce(string tcFirmnumber, string tcExchOperation,
            string tcResponcefile, bool tlKraucc, GetDirPath tcOutputlocation)
        {
            string lcOut = string.Empty;
            try
            {
                string lcMethodName = string.Empty;
                string lcDirPath = tcOutputlocation.DirPath;
                string sourcepath = AppDomain.CurrentDomain.BaseDirectory.ToString() + "LDOutPut\\UCCRESPONCE";
                ftpservertransfer.WebRequestput.Serverfileupload(string.Empty,
                              sourcepath + tcResponcefile, tcResponcefile, moProc);
                // The upload reports failure through moProc.gcErrormessage rather than by
                // throwing, so it is checked here before any database work starts.
                string lcUploadError = moProc.gcErrormessage;
                if (ErrorHelper.HasError(lcUploadError))
                    throw new Exception(lcUploadError);

                if (!tlKraucc)
                {
                    // Trim lets padded codes match, so "BSE_F " selects the BSE procedure. The
                    // three BSE codes share one procedure. An unmatched code leaves lcMethodName
                    // empty.
                    switch (tcExchOperation.Trim())
                    {
                        case "NSE":
                            lcMethodName = "Usp_exchange_nse_processresponsefile";
                            break;
                        case "MCX":
                            lcMethodName = "Usp_exchange_mcx_processresponsefile";
                            break;
                        case "NCDEX":
                            lcMethodName = "Usp_exchange_ncdex_processresponsefile";
                            break;
                        case "BSE_EQ":
                            lcMethodName = "Usp_exchange_bse_processresponsefile";
                            break;
                        case "BSE":
                            lcMethodName = "Usp_exchange_bse_processresponsefile";
                            break;
                        case "BSE_F":
                            lcMethodName = "Usp_exchange_bse_processresponsefile";
                            break;
                        case "MSE":
                            lcMethodName = "Usp_exchange_mse_processresponsefile";
                            break;
                    }
                }
                else
                {
                    lcMethodName = "Usp_kra_processresponse";
                }

                // With an empty name nothing is executed and the method returns an empty string,
                // not an error.
                if (!string.IsNullOrWhiteSpace(lcMethodName))
                {
                    // The command is stored in the shared moCmd field, so each call replaces the
                    // previous command.
                    moCmd = moDB.GetStoredProcCommand(lcMethodName);
                    moDB.AddInParameter(moCmd, "ParFirmNumber", DbType.String, tcFirmnumber);
                    moDB.AddInParameter(moCmd, "ParFinYear", DbType.String, moProc.gcFinancialyear);
                    moDB.AddInParameter(moCmd, "ParFileName", DbType.String, tcResponcefile);
                    moDB.AddInParameter(moCmd, "ParFilepath", DbType.String, lcDirPath);

                    // The affected-row count is not checked, so the result is set whenever the
                    // procedure returns without throwing.
                    int out_Execute = moDB.ExecuteNonQuery(moCmd);
                    lcOut = "Successs";
                }

            }
            catch(Exception Ex)
            {
                // Only the message is kept; the original stack trace and inner exception do not
                // reach callers.
                throw new Exception(Ex.Message);
            }
            return lcOut;
        }
    }
}
