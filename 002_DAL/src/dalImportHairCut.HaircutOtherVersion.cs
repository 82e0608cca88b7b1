/*
 * Wraps several file-generation and payment routines from external libraries and returns their
 * results as DataSet, DataTable or string values; the routines cover PS03 and PS04 position files,
 * the haircut file, banned-scrip exports, and reverse-payment read, export and update. Most public
 * methods first write a history entry through OptionHistory, then call the external routine with
 * the shared ldclasslibrary field, then read that object's gcErrormessage and throw it as an
 * Exception if ErrorHelper.HasError reports one. Each public method kills the ldclasslibrary
 * connection in a finally block, so the shared object is released whether the call succeeds or
 * throws. Any locally created helper is disposed in that same block.
 */
using System;
using System.Data;
using Ldcommon;
using Model;
using System.IO;

namespace DAL
{
    public partial class dalImportHairCut : DalDispose
    {
        /// <summary>
        /// SRS CODE:OP0109:1 PARAMETER DATECHANGE TASK
        /// </summary>
        public DataSet getArbitrageClients(int tnAngleSelection, DateTime tdCloseoutdate, string tcFohavingfilter, string tcExchangecode, string tcBooktypecode, int tnSettlement, int tnOnlyAbitrageclients)
        {
            DataSet loDataSet = new DataSet();
            // Created before the try so the finally block can dispose it once the PS03 data has
            // been produced or the call has failed.
            tranpluspos.tranposplus ltranposplus = new tranpluspos.tranposplus();            

            try
            {
                const string lcPS03 = StringConstants_ALDERIA3.RISKMARGIN_VARIABLE_21 + "PS03" + StringConstants_ALDERIA3.GENERAL_2;
                // The log text is the PS03 prefix, then the closeout date in
                // DATETIME_SECONDS_FORMAT, then the GENERAL_3 suffix.
                string lcLogMessage = lcPS03 + tdCloseoutdate.ToString(StringConstants_ALDERIA3.DATETIME_SECONDS_FORMAT) + StringConstants_ALDERIA3.GENERAL_3;

                // Module code 1614 records the exchange, book type and settlement for this PS03
                // run before any file work starts.
                new dalLDClassLibrary(moduser).OptionHistory("SP25", lcLogMessage, 1614, "", tcExchangecode.ToString(), tcBooktypecode, tnSettlement, true, 1);
                
                string lcErrMsg = string.Empty;
                
                string lcFilepath = bllBase.getDownloadPath();
                
                Model.GetDirPath loDirpath = getIntellectDirPath(new dalLDClassLibrary(moduser).LD_DataTable(DirPath(), true));

                string lcOutputlocation = bllBase.getDownloadPath();
                // The PS03 output goes to the download path, and the shared ldclasslibrary is
                // passed in so that any error the routine records can be read back from
                // gcErrormessage just below.
                loDataSet = ltranposplus.Ps03Filegeneration(tnAngleSelection, tdCloseoutdate, tcFohavingfilter, tcExchangecode, tcBooktypecode, tnSettlement, lcOutputlocation,ldclasslibrary, tnOnlyAbitrageclients);

                lcErrMsg = ldclasslibrary.gcErrormessage;
                
                // A recorded error becomes an Exception, and the finally block releases the
                // connection before the exception reaches the caller.
                if (ErrorHelper.HasError(lcErrMsg))
                {
                    throw new Exception(lcErrMsg);
                }
            }
            finally
            {
                // Runs on success and failure alike; the tranposplus object is disposed after the
                // connection is killed.
                DBConnection.Kill(ldclasslibrary);
                ltranposplus.Dispose();
                ltranposplus = null;
            }
            return loDataSet;
        }

        /// <summary>
        /// OP25:3 SRS PARAMETER DATE Change
        /// Haircut FILE CREATION CHANGE
        /// </summary>
        public DataSet Haircut(string tcFilename, string tcFirmfilter)
        {
            // Starts as an empty table and is replaced by the out argument of the haircut call.
            DataTable ldt_message = new DataTable();
            try
            {
                const string lcPS01 = StringConstants_ALDERIA3.RISKMARGIN_VARIABLE_21 + "Hair CUT" + StringConstants_ALDERIA3.GENERAL_2; 
                // Module code 3045 with blank exchange, book type and settlement, since the
                // haircut run takes none of these.
                new dalLDClassLibrary(moduser).OptionHistory("SP25", lcPS01, 3045, "", "", "", 0, true, 1);

               
                brilarix.brilarix lo_FileGeneration = new brilarix.brilarix();
                // The file name is RISKMARGIN_VARIABLE_10 prefixed to bllBase.getFileName(),
                // written under the download path; tcFirmfilter narrows the firms included.
                lo_FileGeneration.Haircut(bllBase.getDownloadPath(), StringConstants_ALDERIA3.RISKMARGIN_VARIABLE_10 + bllBase.getFileName(), ldclasslibrary,  out ldt_message, tcFirmfilter);


                string lcErrMsg = ldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcErrMsg))
                {
                    throw new Exception(lcErrMsg);
                }

            }
            finally
            {
                DBConnection.Kill(ldclasslibrary);
            }
            // The DataSet is built only after a successful run: table 0 is an empty placeholder
            // and table 1 holds the messages, so callers read the messages at index 1.
            DataSet loDataSet = new DataSet();
            
            loDataSet.Tables.Add(new DataTable()); //added for table name. report tab->hc->manual tables
            loDataSet.Tables.Add(ldt_message);
            return loDataSet;
        }

        /// <summary>
        /// SRS CODE:OP0109:2 PARAMETER DATECHANGE TASK
        /// for FO PS04 Generation
        /// </summary>
        public DataSet getClearingMembers(int tnSimplymergefile, DateTime tdCloseoutdate, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcPs03file, string tcPs04file, Model.GetDirPath tcOutputlocation)
        {
            DataSet loDataSet = new DataSet();
            tranpluspos.tranposplus ltranposplus = new tranpluspos.tranposplus();
            // The two extra ldclasslibrary instances go to Ps04Filegeneration alongside the shared
            // field; both are owned here and disposed in finally.
            Ldcommon.ldclasslibrary loldclasslibrary = new Ldcommon.ldclasslibrary();
            Ldcommon.ldclasslibrary loldclasslibrarylldclasslibrary = new Ldcommon.ldclasslibrary();
            try
            {
                const string lcPS04 = StringConstants_ALDERIA3.RISKMARGIN_VARIABLE_21 + "PS04" + StringConstants_ALDERIA3.GENERAL_2;
                string lcLogMessage = lcPS04 + tdCloseoutdate.ToString(StringConstants_ALDERIA3.DATETIME_SECONDS_FORMAT) + StringConstants_ALDERIA3.GENERAL_3;
                // Module code 1616 separates PS04 history entries from the PS03 entries logged
                // under 1614.
                new dalLDClassLibrary(moduser).OptionHistory("SP25", lcLogMessage, 1616, "", tcExchangecode.ToString(), tcBooktypecode, tnSettlement, true, 1);

                
                string lcErrMsg = string.Empty;



                string lcFilepath = bllBase.getDownloadPath();
                // Unlike the PS03 path, output goes to the caller-supplied directory rather than
                // the download path.
                string lcOutputlocation = tcOutputlocation.DirPath;
                
                // tcPs03file and tcPs04file are passed through, and tnSimplymergefile is handed to
                // the generator unchanged.
                loDataSet = ltranposplus.Ps04Filegeneration(tnSimplymergefile, tdCloseoutdate, loldclasslibrarylldclasslibrary, tcExchangecode, tcBooktypecode, tnSettlement, tcPs03file, tcPs04file, lcOutputlocation, ldclasslibrary, loldclasslibrary);
                
                lcErrMsg = ldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcErrMsg))
                {
                    throw new Exception(lcErrMsg);
                }
            }
            finally
            {
                DBConnection.Kill(ldclasslibrary);
                ltranposplus.Dispose();
                ltranposplus = null;
                loldclasslibrary.Dispose();
                loldclasslibrary = null;
                loldclasslibrarylldclasslibrary.Dispose();
                loldclasslibrarylldclasslibrary = null;
            }
            return loDataSet;
        }

        /// <summary>
        /// NOW F&O Ban Scrip
        /// </summary>
        public DataTable getFOBanScripExport(string tcMarketfile, string tcBannedfile, string tcOperation, DateTime tdTransactiondate, out string tcBannedscrips, out string tcUnbannedscrips)
        {
            DataTable loDataTable = new DataTable();
            Veldevio.clientdetail FTObj = new Veldevio.clientdetail();
        
            try
            {
                // This text matches the flag-true case in Omnenowderivativesbanned, but this
                // method logs it under module code 2563 instead of 2570.
                string lcLogMessage = "NOW " + "Prideren Ban scrip Report" + StringConstants_ALDERIA3.RISKMARGIN_VARIABLE_0 + tdTransactiondate.ToString(StringConstants_ALDERIA3.DATETIME_SECONDS_FORMAT) + StringConstants_ALDERIA3.GENERAL_3;
                new dalLDClassLibrary(moduser).OptionHistory("SP25", lcLogMessage, 2563, "", "", "", 0, true, 1);

                
                //ERROR MsgHndler
                string lcErrMsg = string.Empty;

                string lcFilepath = bllBase.getDownloadPath();
                // Reads the market and banned files from the download path; the banned and
                // unbanned scrip lists come back only through the out parameters set by this call.
                loDataTable = FTObj.Ftderivativesbanned(lcFilepath, tcMarketfile, tcBannedfile, ldclasslibrary, tcOperation, out tcBannedscrips, tdTransactiondate, out tcUnbannedscrips);
                lcErrMsg = ldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcErrMsg))
                {
                    throw new Exception(lcErrMsg);
                }
            }
            finally
            {
                DBConnection.Kill(ldclasslibrary);
            }
                return loDataTable;
            
        }

        // TASK-ID:T30501:1 SRS for Risk Management Report Changes
        public DataTable Omnenowderivativesbanned(string tcFilepath, string tcMarketfile, string tcBannedfile, string tcOperation, out string tcBannedscrips, DateTime tdTransactiondate, out string tcUnbannedscrips, bool tlPriderenfile, string tcExchangecode)
        {
            DataTable ldt_message = new DataTable();
            try
            {
                string lcLogMessage = string.Empty;
                int lnModuleCode = 0;
                // The flag selects both the history text and the module code, so Prideren and NSE
                // ELTALIO runs are logged as separate entries.
                if (tlPriderenfile)
                {
                    lcLogMessage = "NOW " + "Prideren Ban scrip Report" + StringConstants_ALDERIA3.RISKMARGIN_VARIABLE_0 + tdTransactiondate.ToString(StringConstants_ALDERIA3.DATETIME_SECONDS_FORMAT) + StringConstants_ALDERIA3.GENERAL_3;
                    lnModuleCode = 2570;
                }
                else
                {
                    lcLogMessage = "NOW " + "NSE ELTALIO Ban scrip Report" + StringConstants_ALDERIA3.RISKMARGIN_VARIABLE_0 + tdTransactiondate.ToString(StringConstants_ALDERIA3.DATETIME_SECONDS_FORMAT) + StringConstants_ALDERIA3.GENERAL_3;
                    lnModuleCode = 2571;
                }

                new dalLDClassLibrary(moduser).OptionHistory("SP25", lcLogMessage, lnModuleCode, "", "", "", 0, true);
                // Unlike getFOBanScripExport, the folder comes from the caller's tcFilepath and
                // not from bllBase.getDownloadPath.
                nowprideren.now_prideren_ctclexport lo_FileGeneration = new nowprideren.now_prideren_ctclexport();
                // A new Ldcommon.ldclasslibrary is created per call and is not disposed here.
                ldt_message = lo_FileGeneration.Omnenowderivativesbanned(tcFilepath, tcMarketfile, tcBannedfile, ldclasslibrary, tcOperation, out tcBannedscrips, tdTransactiondate, out tcUnbannedscrips, tlPriderenfile, tcExchangecode,new Ldcommon.ldclasslibrary());
                string lcErrMsg = ldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcErrMsg)) throw new Exception(lcErrMsg);
            }
            finally 
            {
                DBConnection.Kill(ldclasslibrary);
            }
            // Returns the message table from the export; an error it recorded surfaces as the
            // exception thrown above instead.
            return ldt_message;
        }

        /// <summary>
        /// Reverse payment: For 203254
        /// </summary>   
        public DataTable getReversePayment(string tcPaymentfile)
        {
            // Module code 2636 is also used by ExportReversepayment, so reading and exporting a
            // reverse payment log under the same history code.
            new dalLDClassLibrary(moduser).OptionHistory("Trace", ec7884f7cca530d3fa4835a13d4b82fb2.e86a63177bad31bc8b26c953a3e55c1b2("416111eea468cd473b6d56b73cecef8c"), 2636, "", "", "", 0, true, 1);
            DataTable ldt_message = new DataTable();
            dalvezo.rel obj = new dalvezo.rel();
            try
            {
                string lcFilepath = bllBase.getDownloadPath();
                // getPathInFolder runs inside the try, so a rejected file name throws
                // ArgumentException and the connection is still killed.
                ldt_message = obj.getReverspaymentdetails(getPathInFolder(lcFilepath, tcPaymentfile), ldclasslibrary);

                string lcErrMsg = ldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcErrMsg))
                {
                    throw new Exception(lcErrMsg);
                }
            }
            finally
            {
                DBConnection.Kill(ldclasslibrary);
                obj.Dispose();
                obj = null;
            }
            return ldt_message;
        }

        /// <summary>
        /// Reverse payment sap post
        /// </summary>
        public DataSet ExportReversepayment(string tcPaymentfile, string tcDebitAc, string tcJvseriescode, string tcReceiptseriescode, DateTime tdTransactiondate, DateTime tdJvdate, string tcJvnarrationcode, string tcJvnarration1, string tcJvnarration2, string tcJvnarration3, string tcJvnarration4, DateTime tdRecdate, string tcRecNarrationcode, string tcRecnarration1, string tcRecnarration2, string tcRecnarration3, string tcRecnarration4)
        {
            DataSet loDataSet = new DataSet();
            dalvezo.rel objExport = new dalvezo.rel();
            try
            {
                new dalLDClassLibrary(moduser).OptionHistory("Trace", ec7884f7cca530d3fa4835a13d4b82fb2.e86a63177bad31bc8b26c953a3e55c1b2("416111eea468cd473b6d56b73cecef8c"), 2636, "", "", "", 0, true, 1);

                string lcFilepath = bllBase.getDownloadPath();
                // The JV and receipt series codes, dates and four narration lines for each are
                // passed straight through; the DataSet is returned as the export produces it.
                loDataSet = objExport.ExportReversepayment(ldclasslibrary, tcPaymentfile, tcDebitAc, tcJvseriescode, tcReceiptseriescode, tdTransactiondate, tdJvdate, tcJvnarrationcode, tcJvnarration1, tcJvnarration2, tcJvnarration3, tcJvnarration4, tdRecdate, tcRecNarrationcode, tcRecnarration1, tcRecnarration2, tcRecnarration3, tcRecnarration4);

                string lcErrMsg = ldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcErrMsg))
                {
                    throw new Exception(lcErrMsg);
                }

            }
            finally
            {
                DBConnection.Kill(ldclasslibrary);
                objExport.Dispose();
                objExport = null;
            }          
            return loDataSet;

        }

        /// <summary>
        /// Reverse payment Sap Post Update
        /// </summary>
        public string UpdateReversalpayrequest(string tcPaymentfile)
        {
            string lcResult = string.Empty;
            dalvezo.rel objExport = new dalvezo.rel();
            try
            {
                // The only public method here that writes no history entry before its work; the
                // result string is returned unchanged.
                lcResult = objExport.UpdateReversalpaymentrequesy(tcPaymentfile, ldclasslibrary);

                string lcErrMsg = ldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcErrMsg))
                {
                    throw new Exception(lcErrMsg);
                }

            }
            finally
            {
                DBConnection.Kill(ldclasslibrary);
                objExport.Dispose();
                objExport = null;
            }
            return lcResult;
        }

        /// <summary>
        /// Rejects a file name that would resolve outside tcFolder; otherwise returns the plain
        /// concatenation tcFolder + tcFilename, not the normalized full path.
        /// </summary>
        private static string getPathInFolder(string tcFolder, string tcFilename)
        {
            // A null or empty folder falls back to the current directory as the base.
            string lcBase = Path.GetFullPath(string.IsNullOrEmpty(tcFolder) ? "." : tcFolder);
            // The trailing separator stops a sibling folder such as C:\dl2 from matching the base
            // C:\dl.
            if (!lcBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                lcBase += Path.DirectorySeparatorChar;
            }
            // The names are joined with no separator, so the folder must end with one. With C:\dl\
            // and a.txt, the full path C:\dl\a.txt passes; ..\a.txt resolves to C:\a.txt and
            // throws; and with C:\dl the join gives C:\dla.txt, which also throws.
            string lcFull = Path.GetFullPath(tcFolder + tcFilename);
            // The check ignores letter case, so paths that differ only in case still count as
            // inside the folder.
            if (!lcFull.StartsWith(lcBase, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("The payment file must be inside the download folder.");
            }
            return tcFolder + tcFilename;
        }

        #region "BACK UP Reverse Payment"
        /// <summary>
        /// upload sap details
        /// </summary>        
        private void ldUploadDataSap(string tcPoaclientinfo)
        {
            // The target file name is decoded at run time and then trimmed before it is appended
            // to the download path.
            string lcTextfile = ec7884f7cca530d3fa4835a13d4b82fb2.e86a63177bad31bc8b26c953a3e55c1b2("3e1f6c898a731e360d7a2837bf829a77");
            string path = bllBase.getDownloadPath() + lcTextfile.ToString().Trim();
            // Opens in append mode, which creates the file if it is absent, and writes the text as
            // one line; the using block flushes and closes the file.
            using (StreamWriter outfile = new StreamWriter(path, true))
            {
                outfile.WriteLine(tcPoaclientinfo);
            }
        }
        #endregion
    }
}
