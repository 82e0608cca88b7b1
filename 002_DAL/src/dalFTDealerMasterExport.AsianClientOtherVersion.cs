/*
 * Exports dealer and client master data for a chosen option and copies each generated file into a
 * local download folder. The single method switches on the option code in the parameter object.
 * Each branch records an option-history entry, builds a stored procedure command with firm, output
 * directory and file name parameters, runs it, and then calls the server file download for the
 * file it produced. After every download the logger's error text is checked, and a detected error
 * is thrown so that the catch turns it into the returned message. The database and command fields
 * are shared by all branches and are released in the finally block.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using Model;
namespace DAL
{
    /// <summary>
    /// Data-access class for the Asian client export; oDB, dCmd, Logger, mbaseProp and mobjError
    /// are not declared here but come from its base class, and the finally block of the method
    /// releases them.
    /// </summary>
    public class dalFTDealerMasterExport : DalDispose
    {

        #region ASIAN CLIENT


        /// <summary>
        /// Returns mobjError.gcSuccess when the selected branch completes, or the message of the
        /// first exception thrown by the history call, the database or a failed download check. A
        /// COPTION that matches no case runs no procedure and still returns the success value.
        /// tcOutputlocation.DirPath is the location given to the procedure, while the local copy is
        /// written under the download path.
        /// </summary>
        public string opAsianClient(ClientDealerMappingParamSC mMappingParamSC, GetDirPath tcOutputlocation)
        {
            // result is reused in turn as the procedure name in the first branch, then as the
            // logger's error text after each download, and finally as the returned status.
            string result = string.Empty;
            // Passed as the last OptionHistory argument in every branch. It is also the
            // include-self value in the MESEG, BSE, MCX, MCX client modii and MCX client master
            // branches, so changing it alters both uses.
            int IntDirection = 1;   ///Export files
            // Local targets are built by plain string concatenation with the file name, with no
            // separator inserted, so this path must already end in one for the copy to land inside
            // the folder.
            string DownloadPath = bllBase.getDownloadPath();
            string Proc = string.Empty;
            // This runs before the try, so a failure here escapes as an exception instead of
            // becoming a returned message, and the finally cleanup does not run.
            oDB = DBHelper.GetDatabase(mbaseProp);
            try
            {
                string script = string.Empty;
                // Every branch follows the same order: history entry, command build, execute,
                // download, error check. An error check must follow each download because a throw
                // is the only way a download failure stops the method.
                switch (mMappingParamSC.COPTION)
                {
                    case ConstEnum.gcDealerMaster:
                    // The two options share one body. They differ only in the history number, the
                    // procedure chosen and the extra NCL parameters added below.
                    case ConstEnum.gcDealerPartyMapping:

                        if (mMappingParamSC.COPTION == ConstEnum.gcDealerMaster)
                        {
                            // The history call comes before the command is built, so it runs even
                            // when the procedure or download later fails. Each branch passes its
                            // own number here.
                            new dalLDClassLibrary(mbaseProp).OptionHistory(ConstEnum.strMenuAccounts, ConstEnum.gcbtnFT, 1279, ConstEnum.gcinsertMode, mMappingParamSC.cExchange, "", 0, true, IntDirection);
                            // result holds a procedure name at this point, not a status, until the
                            // error text replaces it after the download.
                            result = ConstEnum.gcasiandealerMasterexportnew;
                        }

                        if (mMappingParamSC.COPTION == ConstEnum.gcDealerPartyMapping)
                        {
                            new dalLDClassLibrary(mbaseProp).OptionHistory(ConstEnum.strMenuAccounts, ConstEnum.gcbtnFT, 2003, ConstEnum.gcinsertMode, mMappingParamSC.cExchange, "", 0, true, IntDirection);
                            result = ConstEnum.gcrbidealerMasterexport;
                        }

                        // The case labels admit only these two options, so one of the two blocks
                        // above has always set result to a procedure name by this point.
                        dCmd = oDB.GetStoredProcCommand(result);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaFirmNumber, System.Data.DbType.String, mbaseProp.FirmNumber);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaFinancial_Year, System.Data.DbType.String, mbaseProp.FinancialYear);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaIn_Location, System.Data.DbType.String, tcOutputlocation.DirPath);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaOut_File, System.Data.DbType.String, mMappingParamSC.FileName1);

                        oDB.AddInParameter(dCmd, ConstEnum.gcparacClientCode, System.Data.DbType.String, mMappingParamSC.CCLIENTCODE);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparanEntireFirm, System.Data.DbType.Int32, mMappingParamSC.NENTIREFIRM);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparanExportClearBalance, System.Data.DbType.Int32, mMappingParamSC.nExportClearBalance);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparacVersionNumber, System.Data.DbType.String, mMappingParamSC.CVERSIONNUMBER);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparacMainFilter, System.Data.DbType.String, mMappingParamSC.cMainFilter);
                        // Include-self is the literal 1 here rather than IntDirection, although
                        // the two values are currently equal.
                        oDB.AddInParameter(dCmd, ConstEnum.gcparacIncludeSelf, System.Data.DbType.Int32, 1);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparacProductClassification, System.Data.DbType.String, mMappingParamSC.cProductClassification);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparacIncludeMarginAc, System.Data.DbType.Int32, mMappingParamSC.nIncludeMarginAc);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparacSegment, System.Data.DbType.String, mMappingParamSC.cSegment);

                        // Only the dealer master procedure receives the NCL and transaction-date
                        // parameters; the party mapping procedure gets none of them.
                        if (mMappingParamSC.COPTION == ConstEnum.gcDealerMaster)
                        {
                            // The flag is derived from the NCL file name alone. For example, a
                            // null or whitespace-only name sends 0, and any other name sends 1.
                            oDB.AddInParameter(dCmd, ConstEnum.gcparacExportEndClientChangesOnly, System.Data.DbType.Int32, string.IsNullOrWhiteSpace(mMappingParamSC.cNCLFile) ? 0 : 1);
                            oDB.AddInParameter(dCmd, ConstEnum.gcparadNSETDate, System.Data.DbType.Date, mMappingParamSC.dTransactionDate);

                            oDB.AddInParameter(dCmd, ConstEnum.gcparacNCLFile, System.Data.DbType.String, mMappingParamSC.cNCLFile);
                            oDB.AddInParameter(dCmd, ConstEnum.gcparadNCLTransactionDate, System.Data.DbType.Date, mMappingParamSC.dNCLTransactionDate);
                        }

                        // The file is fetched only after execution returns, and it is fetched by
                        // the same name that was passed as the output-file parameter.
                        int value = oDB.ExecuteNonQuery(dCmd);
                        // The first and third arguments are empty strings. The download writes to
                        // DownloadPath plus the file name and reports problems through Logger
                        // rather than by its return value.
                        ftpservertransfer.WebRequestput.Serverfiledownload(string.Empty, mMappingParamSC.FileName1, string.Empty, DownloadPath + mMappingParamSC.FileName1, Logger);
                        result = Logger.gcErrormessage;
                        // A throw here leaves the switch at once, so the NCL file download below
                        // is skipped when the main file fails.
                        if (ErrorHelper.HasError(result))
                        {
                            throw new Exception(result);
                        }

                        // This check sits outside the dealer-master-only block, so a non-blank
                        // cNCLFile is also downloaded under the party mapping option, even though
                        // that procedure never received the name.
                        if (!string.IsNullOrWhiteSpace(mMappingParamSC.cNCLFile))
                        {
                            ftpservertransfer.WebRequestput.Serverfiledownload(string.Empty, mMappingParamSC.cNCLFile, string.Empty, DownloadPath + mMappingParamSC.cNCLFile, Logger);
                            result = Logger.gcErrormessage;
                            if (ErrorHelper.HasError(result))
                            {
                                throw new Exception(result);
                            }
                        }
                        break;

                    // This option runs two procedures in sequence and produces two files: the
                    // dealer master goes to FileName1 and the party mapping goes to FileName2.
                    case ConstEnum.gcDealerMasterMESEG:

                        new dalLDClassLibrary(mbaseProp).OptionHistory(ConstEnum.strMenuAccounts, ConstEnum.gcbtnFT, 1277, ConstEnum.gcinsertMode, mMappingParamSC.cExchange, "", 0, true, IntDirection);
                        script = ConstEnum.gcrbidealerMasterMessegExport;
                        dCmd = oDB.GetStoredProcCommand(script);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaFirmNumber, System.Data.DbType.String, mbaseProp.FirmNumber);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaFinancial_Year, System.Data.DbType.String, mbaseProp.FinancialYear);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaIn_Location, System.Data.DbType.String, tcOutputlocation.DirPath);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparacVersionNumber, System.Data.DbType.String, mMappingParamSC.CVERSIONNUMBER);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaOut_File, System.Data.DbType.String, mMappingParamSC.FileName1);

                        oDB.AddInParameter(dCmd, ConstEnum.gcparanClientCategory, System.Data.DbType.Int32, mMappingParamSC.nClientCategory);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparanClientProfile, System.Data.DbType.Int32, mMappingParamSC.nClientProfile);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparanClientPrefix, System.Data.DbType.Int32, mMappingParamSC.nClientPrefix);
                        // NENTIREDATE is sent together with the start and end dates; the procedure
                        // decides whether the date range applies.
                        oDB.AddInParameter(dCmd, ConstEnum.gcparanEntireDate, System.Data.DbType.Int32, mMappingParamSC.NENTIREDATE);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparadStartDate, System.Data.DbType.Date, mMappingParamSC.DSTARTDATE);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparadEndDate, System.Data.DbType.Date, mMappingParamSC.DENDDATE);

                        oDB.AddInParameter(dCmd, ConstEnum.gcparacIncludeSelf, System.Data.DbType.Int32, IntDirection);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparanModifiedData, System.Data.DbType.Int32, mMappingParamSC.NMODIFIEDDATA);


                        // The first procedure writes FileName1, and its download is checked before
                        // the second procedure is built.
                        int iRowCnt = oDB.ExecuteNonQuery(dCmd);

                        ftpservertransfer.WebRequestput.Serverfiledownload(string.Empty, mMappingParamSC.FileName1, string.Empty, DownloadPath + mMappingParamSC.FileName1, Logger);
                        result = Logger.gcErrormessage;
                        if (ErrorHelper.HasError(result))
                        {
                            throw new Exception(result);
                        }

                        // This is reached only if the first download raised no error, so a failure
                        // there leaves the second file unproduced. dCmd is reassigned here,
                        // replacing the first command.
                        script = ConstEnum.gcrbidealerMessegPartyMappingExport;
                        dCmd = oDB.GetStoredProcCommand(script);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaFirmNumber, System.Data.DbType.String, mbaseProp.FirmNumber);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaFinancial_Year, System.Data.DbType.String, mbaseProp.FinancialYear);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaIn_Location, System.Data.DbType.String, tcOutputlocation.DirPath);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparacVersionNumber, System.Data.DbType.String, mMappingParamSC.CVERSIONNUMBER);
                        // The second procedure writes to FileName2, and the download below uses
                        // that same name.
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaOut_File, System.Data.DbType.String, mMappingParamSC.FileName2);

                        oDB.AddInParameter(dCmd, ConstEnum.gcparacIncludeSelf, System.Data.DbType.Int32, IntDirection);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparanEntireDate, System.Data.DbType.Int32, mMappingParamSC.NENTIREDATE);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparadStartDate, System.Data.DbType.Date, mMappingParamSC.DSTARTDATE);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparadEndDate, System.Data.DbType.Date, mMappingParamSC.DENDDATE);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparanModifiedData, System.Data.DbType.Int32, mMappingParamSC.NMODIFIEDDATA);

                        int rows = oDB.ExecuteNonQuery(dCmd);
                        // Same download and check as the first file, but for FileName2.
                        ftpservertransfer.WebRequestput.Serverfiledownload(string.Empty, mMappingParamSC.FileName2, string.Empty, DownloadPath + mMappingParamSC.FileName2, Logger);
                        result = Logger.gcErrormessage;
                        if (ErrorHelper.HasError(result))
                        {
                            throw new Exception(result);
                        }
                        break;

                    // The NCL export has the smallest parameter set: no version, include-self or
                    // date-range parameters.
                    case ConstEnum.gcDealerMasterNCL:

                        new dalLDClassLibrary(mbaseProp).OptionHistory(ConstEnum.strMenuAccounts, ConstEnum.gcbtnFT, 1423, ConstEnum.gcinsertMode, mMappingParamSC.cExchange, "", 0, true, IntDirection);
                        script = ConstEnum.gcrbidealerMasterNCLExport;
                        dCmd = oDB.GetStoredProcCommand(script);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaFirmNumber, DbType.String, mbaseProp.FirmNumber);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaFinancial_Year, DbType.String, mbaseProp.FinancialYear);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaIn_Location, DbType.String, tcOutputlocation.DirPath);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaOut_File, DbType.String, mMappingParamSC.FileName1);
                        // The NCL date parameter takes dTransactionDate, the same field the dealer
                        // master branch sends as its NSE date.
                        oDB.AddInParameter(dCmd, ConstEnum.gcparadNCLDate, DbType.Date, mMappingParamSC.dTransactionDate);
                        oDB.ExecuteNonQuery(dCmd);
                        ftpservertransfer.WebRequestput.Serverfiledownload(string.Empty, mMappingParamSC.FileName1, string.Empty, DownloadPath + mMappingParamSC.FileName1, Logger);
                        result = Logger.gcErrormessage;
                        if (ErrorHelper.HasError(result))
                        {
                            throw new Exception(result);
                        }
                        break;
                    // The BSE export filters by client customer id in addition to the date range
                    // and modified-data flag.
                    case ConstEnum.gcDealerMasterBSENEW:

                        new dalLDClassLibrary(mbaseProp).OptionHistory(ConstEnum.strMenuAccounts, ConstEnum.gcbtnFT, 1475, ConstEnum.gcinsertMode, mMappingParamSC.cExchange, "", 0, true, IntDirection);
                        script = ConstEnum.gcrbidealerMasterBSEExport;
                        dCmd = oDB.GetStoredProcCommand(script);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaFirmNumber, DbType.String, mbaseProp.FirmNumber);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaFinancial_Year, DbType.String, mbaseProp.FinancialYear);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaIn_Location, DbType.String, tcOutputlocation.DirPath);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparacVersionNumber, DbType.String, mMappingParamSC.CVERSIONNUMBER);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaOut_File, DbType.String, mMappingParamSC.FileName1);

                        // nClientCustId comes from the caller here, whereas the MCX branch below
                        // always sends 0.
                        oDB.AddInParameter(dCmd, ConstEnum.gcparanClientCustId, DbType.Int32, mMappingParamSC.nClientCustId);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparanEntireDate, DbType.Int32, mMappingParamSC.NENTIREDATE);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparadStartDate, DbType.Date, mMappingParamSC.DSTARTDATE);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparadEndDate, DbType.Date, mMappingParamSC.DENDDATE);

                        oDB.AddInParameter(dCmd, ConstEnum.gcparacIncludeSelf, DbType.Int32, IntDirection);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparanModifiedData, DbType.Int32, mMappingParamSC.NMODIFIEDDATA);

                        oDB.ExecuteNonQuery(dCmd);
                        ftpservertransfer.WebRequestput.Serverfiledownload(string.Empty, mMappingParamSC.FileName1, string.Empty, DownloadPath + mMappingParamSC.FileName1, Logger);
                        result = Logger.gcErrormessage;
                        if (ErrorHelper.HasError(result))
                        {
                            throw new Exception(result);
                        }
                        break;

                    // In this branch the version number is always an empty string and the client
                    // customer id is always 0, whatever the caller supplied.
                    case ConstEnum.gcDealerMasterMCX:
                        new dalLDClassLibrary(mbaseProp).OptionHistory(ConstEnum.strMenuAccounts, ConstEnum.gcbtnFT, 1537, ConstEnum.gcinsertMode, mMappingParamSC.cExchange, "", 0, true, IntDirection);
                        script = ConstEnum.gcrbidealerMasterMCXExport;
                        dCmd = oDB.GetStoredProcCommand(script);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaFirmNumber, System.Data.DbType.String, mbaseProp.FirmNumber);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaFinancial_Year, System.Data.DbType.String, mbaseProp.FinancialYear);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaIn_Location, System.Data.DbType.String, tcOutputlocation.DirPath);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparacVersionNumber, System.Data.DbType.String, string.Empty);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaOut_File, System.Data.DbType.String, mMappingParamSC.FileName1);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparanClientCustId, System.Data.DbType.Int32, 0);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparanEntireDate, System.Data.DbType.Int32, mMappingParamSC.NENTIREDATE);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparadStartDate, System.Data.DbType.Date, mMappingParamSC.DSTARTDATE);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparadEndDate, System.Data.DbType.Date, mMappingParamSC.DENDDATE);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparacIncludeSelf, System.Data.DbType.Int32, IntDirection);
                        // Both the entire-dealer flag and NACTIVECLIENT come from the parameter
                        // object.
                        oDB.AddInParameter(dCmd, ConstEnum.gcparanEntireDealer, System.Data.DbType.Int32, mMappingParamSC.NENTIREDEALER);
                        // NACTIVECLIENT is sent under gcparanArginClients; the parameter and field
                        // names differ, so keep them paired if either changes.
                        oDB.AddInParameter(dCmd, ConstEnum.gcparanArginClients, System.Data.DbType.Int32, mMappingParamSC.NACTIVECLIENT);

                        int instRows = oDB.ExecuteNonQuery(dCmd);
                        ftpservertransfer.WebRequestput.Serverfiledownload(string.Empty, mMappingParamSC.FileName1, string.Empty, DownloadPath + mMappingParamSC.FileName1, Logger);
                        result = Logger.gcErrormessage;

                        if (ErrorHelper.HasError(result))
                        {
                            throw new Exception(result);
                        }
                        break;

                    // The client modii export sends no financial year, only the firm, location,
                    // file, an empty version and include-self.
                    case ConstEnum.gcMCXClientModii:
                        new dalLDClassLibrary(mbaseProp).OptionHistory(ConstEnum.strMenuAccounts, ConstEnum.gcbtnFT, 1579, ConstEnum.gcinsertMode, mMappingParamSC.cExchange, "", 0, true, IntDirection);

                        script = ConstEnum.gcrbiMCXModiiExport;
                        dCmd = oDB.GetStoredProcCommand(script);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaFirmNumber, System.Data.DbType.String, mbaseProp.FirmNumber);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaIn_Location, System.Data.DbType.String, tcOutputlocation.DirPath);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaOut_File, System.Data.DbType.String, mMappingParamSC.FileName1);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparacVersionNumber, System.Data.DbType.String, string.Empty);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparacIncludeSelf, System.Data.DbType.Int32, IntDirection);
                        oDB.ExecuteNonQuery(dCmd);

                        ftpservertransfer.WebRequestput.Serverfiledownload(string.Empty, mMappingParamSC.FileName1, string.Empty, DownloadPath + mMappingParamSC.FileName1, Logger);
                        result = Logger.gcErrormessage;

                        if (ErrorHelper.HasError(result))
                        {
                            throw new Exception(result);
                        }
                        break;

                    // MCX client master sends an empty version, with include-self and the
                    // date-range parameters.
                    case ConstEnum.gcMCXClientMaster:
                        new dalLDClassLibrary(mbaseProp).OptionHistory(ConstEnum.strMenuAccounts, ConstEnum.gcbtnFT, 1771, ConstEnum.gcinsertMode, mMappingParamSC.cExchange, "", 0, true, IntDirection);

                        script = ConstEnum.gcrbiMCXClientMasterExport;
                        dCmd = oDB.GetStoredProcCommand(script);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaFirmNumber, System.Data.DbType.String, mbaseProp.FirmNumber);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaFinancial_Year, System.Data.DbType.String, mbaseProp.FinancialYear);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaIn_Location, System.Data.DbType.String, tcOutputlocation.DirPath);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparacVersionNumber, System.Data.DbType.String, string.Empty);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaOut_File, System.Data.DbType.String, mMappingParamSC.FileName1);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparacIncludeSelf, System.Data.DbType.Int32, IntDirection);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparanEntireDate, System.Data.DbType.Int32, mMappingParamSC.NENTIREDATE);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparadStartDate, System.Data.DbType.Date, mMappingParamSC.DSTARTDATE);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparadEndDate, System.Data.DbType.Date, mMappingParamSC.DENDDATE);
                        oDB.ExecuteNonQuery(dCmd);

                        ftpservertransfer.WebRequestput.Serverfiledownload(string.Empty, mMappingParamSC.FileName1, string.Empty, DownloadPath + mMappingParamSC.FileName1, Logger);
                        result = Logger.gcErrormessage;

                        if (ErrorHelper.HasError(result))
                        {
                            throw new Exception(result);
                        }
                        break;

                    // Unlike the older client modii branch, this one sends the caller's version
                    // number and the exchange code, and no include-self value.
                    case ConstEnum.gcMCXModii:
                        new dalLDClassLibrary(mbaseProp).OptionHistory(ConstEnum.strMenuAccounts, ConstEnum.gcbtnFT, 1684, ConstEnum.gcinsertMode, mMappingParamSC.cExchange, "", 0, true, IntDirection);
                        //Event 1684
                        script = ConstEnum.gcrbiMCXModiiExportNew;
                        dCmd = oDB.GetStoredProcCommand(script);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaFirmNumber, System.Data.DbType.String, mbaseProp.FirmNumber);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaFinancial_Year, System.Data.DbType.String, mbaseProp.FinancialYear);

                        oDB.AddInParameter(dCmd, ConstEnum.gcparaIn_Location, System.Data.DbType.String, tcOutputlocation.DirPath);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaOut_File, System.Data.DbType.String, mMappingParamSC.FileName1);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparacVersionNumber, System.Data.DbType.String, mMappingParamSC.CVERSIONNUMBER);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparacExchange, System.Data.DbType.String, mMappingParamSC.cExchange);
                        oDB.ExecuteNonQuery(dCmd);

                        ftpservertransfer.WebRequestput.Serverfiledownload(string.Empty, mMappingParamSC.FileName1, string.Empty, DownloadPath + mMappingParamSC.FileName1, Logger);
                        result = Logger.gcErrormessage;

                        if (ErrorHelper.HasError(result))
                        {
                            throw new Exception(result);
                        }
                        break;

                    // The UCC code export has no out-file parameter; the file name reaches the
                    // procedure only as the cMigCode value.
                    case ConstEnum.gcMCXUccCode:
                        new dalLDClassLibrary(mbaseProp).OptionHistory(ConstEnum.strMenuAccounts, ConstEnum.gcbtnFT, 1697, ConstEnum.gcinsertMode, mMappingParamSC.cExchange, "", 0, true, IntDirection);

                        script = ConstEnum.gcrbiMCXUCCCodeExport;
                        dCmd = oDB.GetStoredProcCommand(script);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaFirmNumber, System.Data.DbType.String, mbaseProp.FirmNumber);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaFinancial_Year, System.Data.DbType.String, mbaseProp.FinancialYear);

                        // FileName1 is sent as cMigCode, and the download below still fetches a
                        // file named FileName1.
                        oDB.AddInParameter(dCmd, ConstEnum.gcparacMigCode, System.Data.DbType.String, mMappingParamSC.FileName1);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparacBranchcode, System.Data.DbType.String, mMappingParamSC.cBranchCode);
                        oDB.AddInParameter(dCmd, ConstEnum.gcparaIn_Location, System.Data.DbType.String, tcOutputlocation.DirPath);
                        // The branch also takes cBranchCode, which no other branch uses.
                        int intRes = oDB.ExecuteNonQuery(dCmd);

                        ftpservertransfer.WebRequestput.Serverfiledownload(string.Empty, mMappingParamSC.FileName1, string.Empty, DownloadPath + mMappingParamSC.FileName1, Logger);
                        result = Logger.gcErrormessage;

                        if (ErrorHelper.HasError(result))
                        {
                            throw new Exception(result);
                        }
                        break;
                }

                // Reached only when no branch threw. It overwrites any error text left in result
                // with the success value.
                result = mobjError.gcSuccess;




            }
            catch (Exception ex)
            {
                // The message becomes the return value; the finally block still runs before the
                // method actually returns.
                return ex.Message;
            }
            finally
            {
                // Releases the shared command and database on every path through the try,
                // including early returns from the catch.
                DBHelper.Kill(dCmd, oDB);
                // The logger is released here as well, after every download has already read its
                // error text.
                DBConnection.Kill(Logger);
            }
            // Reached only on success, so this returns the value set just after the switch.
            return result;
        }




        #endregion

    }
}
