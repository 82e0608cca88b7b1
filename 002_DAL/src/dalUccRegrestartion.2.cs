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
        /// <summary>
        /// Uploads the response file, then runs the exchange or KYC agency procedure for it.
        /// Returns "Successs" only when a procedure ran, and an empty string when the exchange code
        /// matches no case.
        /// </summary>
        public string ExecuteUccResponce(string tcFirmnumber, string tcExchOperation,
            string tcResponcefile, bool tlKraucc, GetDirPath tcOutputlocation)
        {
            string lcOut = string.Empty;
            try
            {
                string lcMethodName = string.Empty;
                string result = tcOutputlocation.DirPath;
                // No separator is added between this folder and the file name, so tcResponcefile
                // must begin with one for the path to resolve.
                string sourcepath = AppDomain.CurrentDomain.BaseDirectory.ToString() + "LDOutPut\\UCCRESPONCE";
                ftpservertransfer.WebRequestput.Serverfileupload(string.Empty,
                              sourcepath + tcResponcefile, tcResponcefile, _objldClass);
                // The upload reports failure through gcErrormessage rather than by throwing, so it
                // is checked here before any procedure runs.
                string result1 = _objldClass.gcErrormessage;
                if (ErrorHelper.HasError(result1))
                    throw new Exception(result1);

                // tlKraucc overrides the exchange code; the agency procedure runs whatever
                // tcExchOperation holds.
                if (!tlKraucc)
                {
                    // Matching is case-sensitive after trimming, and a null tcExchOperation throws
                    // here.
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
                        // All three BSE segment codes share one procedure.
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

                if (!string.IsNullOrWhiteSpace(lcMethodName))
                {
                    cmd_1 = _db.GetStoredProcCommand(lcMethodName);
                    _db.AddInParameter(cmd_1, "ParFirmNumber", DbType.String, tcFirmnumber);
                    _db.AddInParameter(cmd_1, "ParFinYear", DbType.String, _objldClass.gcFinancialyear);
                    _db.AddInParameter(cmd_1, "ParFileName", DbType.String, tcResponcefile);
                    // The procedure receives the caller's directory path, not the local folder the
                    // file was uploaded from.
                    _db.AddInParameter(cmd_1, "ParFilepath", DbType.String, result);

                    int out_Execute = _db.ExecuteNonQuery(cmd_1);
                    lcOut = "Successs";
                }

            }
            catch(Exception Ex)
            {
                // Only the message is kept; the original exception type and stack trace are lost.
                throw new Exception(Ex.Message);
            }
            return lcOut;
        }
    }
}
