using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using static brokerage.bllBrokerageBill;
using Ldcommon;

namespace DAL
{
    /// <summary>
    /// Exports bank credit files through stored procedures, then fetches the produced file into the
    /// download path.
    /// </summary>
    public partial class dalCreditDetails:DalDispose
    {
        private Model.modUser _currUser = null;
        Database gcDB = null;
        DbCommand  oraCmd = null;
        private ldclasslibrary gcldclasslibrary = null;

        public dalCreditDetails(modUser currUser)
        {
            _currUser = currUser;
            gcldclasslibrary = new ldclasslibrary();
        }
        public string Dirpath()
        {
            string loOutputlocation =  Caption.LD068;
            loOutputlocation += Caption.LD383;
            return loOutputlocation;
        }
        /// <summary>
        /// Reads the first cell of the first row. A table with no rows throws here.
        /// </summary>
        private GetDirPath GetDirPathResult(DataTable outputfiledetails)
        {
            GetDirPath dirClass = new GetDirPath { DirPath = outputfiledetails.Rows[0][0].ToString() };
            return dirClass;
        }
        /// <summary>
        /// Accepts a bare file name only. It rejects empty, "." or "..", invalid characters, and
        /// any directory part: "a\b.txt" fails because GetFileName yields "b.txt".
        /// </summary>
        private static bool IsPlainFileName(string name)
        {
            return !string.IsNullOrEmpty(name)
                && name != "." && name != ".."
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && string.Equals(Path.GetFileName(name), name, StringComparison.Ordinal);
        }
        public string ExportCreditDetails(CreditDetailsParam mMappingParamSC, GetDirPath tcOutputlocation)
        {
            string loStrError = string.Empty;
            string Filepath = bllBase. getDownloadPath();
            string procname = string.Empty;

            gcDB = DBHelper.GetDatabase(_currUser);
            string conStr = DBConnection.Initconnection(_currUser, gcldclasslibrary, "");

            try
            {
                // The name is checked first because it is joined onto Filepath and passed to the
                // procedure.
                if (!IsPlainFileName(mMappingParamSC.cFileName))
                {
                    throw new Exception("Invalid file name.");
                }
                // Single quotes are doubled because these values are spliced into SQL text. This
                // keeps each value inside its quoted literal.
                oraCmd = gcDB.GetSqlStringCommand(Caption.LD072 + Convert.ToString(_currUser.FirmNumber)?.Replace("'", "''") + Caption.LD112 + Convert.ToString(mMappingParamSC.cBankCode)?.Replace("'", "''") + Caption.LD257);
                string lcOutputlocation  = Convert.ToString( gcDB.ExecuteScalar(oraCmd));
                // A null or DBNull scalar converts to an empty string, so a missing location also
                // stops here.
                if (lcOutputlocation.Trim()== string.Empty)
                {
                    throw new Exception(Caption.LD385);
                } 
                // Only these four options select a procedure.
                switch (mMappingParamSC.cOptionName)
                {
                    case enmOptionNames.DividendCredits:
                        procname = Caption.LD262;
                        break;
                    case enmOptionNames.IPOCredits:
                        procname = Caption.LD263;
                        break;
                    case enmOptionNames.NFOCredits:
                        procname = Caption.LD264;
						break;

					case enmOptionNames.DLFCredits:
						procname = Caption.LD265;
						break;
				}
                oraCmd = gcDB.GetStoredProcCommand(procname);
                gcDB.AddInParameter(oraCmd, Caption.LD026, DbType.String, _currUser.FirmNumber);
                gcDB.AddInParameter(oraCmd, Caption.LD028, DbType.String, _currUser.FinancialYear);
                gcDB.AddInParameter(oraCmd, Caption.LD115, DbType.Date, Convert.ToDateTime(mMappingParamSC.dTransactionDate.ToString(Caption.LD190)));
                // Only NFO and DLF procedures take the two payout dates, so parameter order
                // differs by option.
                if (mMappingParamSC.cOptionName == enmOptionNames.NFOCredits || mMappingParamSC.cOptionName == enmOptionNames.DLFCredits)
                {
                    gcDB.AddInParameter(oraCmd, Caption.LD122, DbType.Date, Convert.ToDateTime(mMappingParamSC.dFOPayoutDate.ToString(Caption.LD190)));
                    gcDB.AddInParameter(oraCmd, Caption.LD123, DbType.Date, Convert.ToDateTime(mMappingParamSC.dCashPayoutDate.ToString(Caption.LD190)));
                }
                gcDB.AddInParameter(oraCmd, Caption.LD032, DbType.Int32, mMappingParamSC.nProductCode);
                gcDB.AddInParameter(oraCmd, Caption.LD162, DbType.String, mMappingParamSC.cFileName);
                gcDB.AddInParameter(oraCmd, Caption.LD033, DbType.String, tcOutputlocation.DirPath);
                gcDB.AddInParameter(oraCmd, Caption.LD124, DbType.String, lcOutputlocation);
                int vRecRet = gcDB.ExecuteNonQuery(oraCmd);
                // Errors from the fetch are reported through gcErrormessage, not thrown.
                ftpservertransfer.WebRequestput.Serverfiledownload("", mMappingParamSC.cFileName, "", Filepath + mMappingParamSC.cFileName,gcldclasslibrary);
                loStrError = gcldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(loStrError))
                {
                    throw new Exception(loStrError);
                }
                // Success returns LD253, and every failure returns the exception message. Callers
                // must compare the returned text rather than catch.
                loStrError = Caption.LD253;
                return loStrError;
            }
            catch (Exception exc)
            {
                return exc.Message;
            }
            finally
            {
                // This runs on every return path, so the command and connection are released even
                // after an error.
                DBHelper.Kill(oraCmd, gcDB);
                DBConnection.Kill(gcldclasslibrary);
            }
        }
    }
}
