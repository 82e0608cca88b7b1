/*
 * Exports one kind of credit transaction data for the current user's firm to a file and then
 * downloads that file into the local download folder. ExportCreditDetails first checks that the
 * requested bank is set up for the firm, then runs a stored procedure chosen by the export option.
 * It then checks that the file name stays inside the download folder and copies the file across
 * through WebRequestput. Every outcome, success or failure, comes back as a message string rather
 * than an exception.
 */
using ftpservertransfer;
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;
using System.IO;

namespace DAL
{
    public partial class dalCreditDetails
    {
        /// <summary>
        /// Supplies the firm number and financial year sent to every query, and picks the database
        /// used.
        /// </summary>
        private Model.modUser cUserInfo_SC = null;
        private Database gvAldeRia = null;
        /// <summary>
        /// Shared by both commands in ExportCreditDetails; the finally block releases whichever
        /// command was assigned last.
        /// </summary>
        private DbCommand gvsqlcmd = null;
        private ldclasslibrary gvUtils = null;
        #region Constructor
        public dalCreditDetails(Model.modUser currUser)
        {
            cUserInfo_SC = currUser;
            gvUtils = new ldclasslibrary();
        }
        #endregion

        /// <summary>
        /// Returns a fixed relative folder name and does not read any configuration.
        /// </summary>
        public string Dirpath()
        {
           return "dldfiles";
        }
        /// <summary>
        /// Guards against names such as "..\a.txt" that would resolve to a path outside tcFolder; a
        /// null or empty name is rejected outright.
        /// </summary>
        private static bool IsInDownloadFolder(string tcFolder, string tcFileName)
        {
            if (string.IsNullOrEmpty(tcFileName)) return false;
            // Appending "x" and taking the directory of the full path turns tcFolder into its
            // normalised absolute form, with any trailing separator kept as a folder boundary.
            string lcBase = Path.GetDirectoryName(Path.GetFullPath((tcFolder ?? string.Empty) + "x"));
            if (!lcBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                lcBase += Path.DirectorySeparatorChar;
            }
            string lcTarget = Path.GetFullPath((tcFolder ?? string.Empty) + tcFileName);
            // The comparison ignores case, and the length test rejects a name that resolves to the
            // folder itself. For example, with folder "C:\dl\" the name "..\a.txt" resolves to
            // "C:\a.txt", which fails the prefix test.
            return lcTarget.StartsWith(lcBase, StringComparison.OrdinalIgnoreCase) && lcTarget.Length > lcBase.Length;
        }
        private GetDirPath getLocationInfo(DataTable ldtbl)
        {
            GetDirPath tcLocationInfo2 = default(GetDirPath);
            GetDirPath tcLocationInfo = new GetDirPath();
            tcLocationInfo.DirPath =ldtbl.Rows[0][0].ToString();
            tcLocationInfo2 = tcLocationInfo;
            return tcLocationInfo2;
        }
        public string ExportCreditDetails(Model.CreditDetailsParam mMappingParamSC, Model.GetDirPath tcOutputlocation)
        {
            string gcErrormessage = string.Empty;
            string tcPath = bllBase.getDownloadPath();
            string lcSpName = string.Empty;
            gvAldeRia = DBHelper.GetDatabase(cUserInfo_SC);
            DBConnection.Initconnection(cUserInfo_SC, gvUtils, string.Empty);
            try
            {
                // ExecuteScalar returns the bank code only when a matching setup row exists. A
                // missing row gives an empty string after Convert.ToString.
                gvsqlcmd = gvAldeRia.GetSqlStringCommand("select userbankcode from alderia.tsetupuser where userfirmcode=:cfirmcode and userbankcode=:cbankcode");
                gvAldeRia.AddInParameter(gvsqlcmd, "cfirmcode", DbType.String, cUserInfo_SC.FirmNumber);
                gvAldeRia.AddInParameter(gvsqlcmd, "cbankcode", DbType.String, mMappingParamSC.cBankCode);
                string ExceInvData = Convert.ToString(gvAldeRia.ExecuteScalar(gvsqlcmd));

                // The exception is caught below, so the caller receives this text as the return
                // value.
                if (ExceInvData.Trim() == string.Empty)
                {
                    throw new Exception("This Bank has not been setup for this Firm");
                }

                // Each option maps to its own stored procedure. All of them take the same core
                // parameters.
                switch (mMappingParamSC.cOptionName)
                {
                    case enmOptionNames.CreditDetailsExports: lcSpName = "uspExportsCreditTransactions"; break;
                    case enmOptionNames.CreditDetailsLC: lcSpName = "uspLCCreditTransactions"; break;
                    case enmOptionNames.CreditDetailsFX: lcSpName = "uspFXCreditTransactions"; break;
                    case enmOptionNames.CreditDetailsLDR: lcSpName = "uspLDRCreditTransactions"; break;
                }

                gvsqlcmd = gvAldeRia.GetStoredProcCommand(lcSpName);
                gvAldeRia.AddInParameter(gvsqlcmd, "cfirmcode", DbType.String, cUserInfo_SC.FirmNumber);
                gvAldeRia.AddInParameter(gvsqlcmd, "cYear", DbType.String, cUserInfo_SC.FinancialYear);
                // Formatting to "dd-MMM-yy" and parsing back drops the time of day, so a value at
                // 14:30 is sent as midnight of the same day.
                gvAldeRia.AddInParameter(gvsqlcmd, "dDate", DbType.Date, Convert.ToDateTime(mMappingParamSC.dTransactionDate.ToString("dd-MMM-yy")));

                // Only the FX and LDR procedures take the two payout dates.
                if (mMappingParamSC.cOptionName == enmOptionNames.CreditDetailsFX || mMappingParamSC.cOptionName == enmOptionNames.CreditDetailsLDR)
                {
                    gvAldeRia.AddInParameter(gvsqlcmd, "dFOPayoutdate", DbType.Date, Convert.ToDateTime(mMappingParamSC.dFOPayoutDate.ToString("dd-MMM-yy")));
                    gvAldeRia.AddInParameter(gvsqlcmd, "dCashpayoutdate", DbType.Date, Convert.ToDateTime(mMappingParamSC.dCashPayoutDate.ToString("dd-MMM-yy")));
                }
                gvAldeRia.AddInParameter(gvsqlcmd, "nProductcode", DbType.Int32, mMappingParamSC.nProductCode);

                gvAldeRia.AddInParameter(gvsqlcmd, "FileName", DbType.String, mMappingParamSC.cFileName);
                gvAldeRia.AddInParameter(gvsqlcmd, "pSubpath", DbType.String, tcOutputlocation.DirPath );
                // The LogPath parameter receives the bank code returned by the setup lookup.
                gvAldeRia.AddInParameter(gvsqlcmd, "LogPath", DbType.String, ExceInvData);
                gvAldeRia.ExecuteNonQuery(gvsqlcmd);

                // The check runs after the procedure has executed, so a rejected name still leaves
                // the procedure's work done.
                if (!IsInDownloadFolder(tcPath, mMappingParamSC.cFileName))
                {
                    throw new Exception("Invalid file name");
                }

                // The local target is tcPath followed directly by the file name, the same
                // concatenation the folder check resolved.
                WebRequestput.Serverfiledownload("", mMappingParamSC.cFileName, "", tcPath+ mMappingParamSC.cFileName, gvUtils);

                // The download reports failure through gvUtils.gcErrormessage rather than by
                // throwing, so the text is checked explicitly here.
                gcErrormessage = gvUtils.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage))
                {
                    throw new Exception(gcErrormessage);
                }
                gcErrormessage = "File Downloaded Successfully!";
                return gcErrormessage;
            }
            catch (Exception ex)
            {
               // Any failure becomes the returned message, so callers must compare the text to
               // detect success.
               return ex.Message;

            }
            finally
            {
                DBHelper.Kill(gvsqlcmd, gvAldeRia);
            }
        }

    }
}
