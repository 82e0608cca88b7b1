namespace DAL
{
    using System;
    using System.Data;
    using Model;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using System.Data.Common;

    /// <summary>
    /// dalExchangeSpanMargin class allows get the details for Exchangespanmargin form
    /// </summary>
    public partial class dalExchangeSpanMargin : DalDispose
    {
        #region Variables Declaration
        /// <summary>
        /// Store the object of class modUser
        /// </summary>
        private modUser mvarCurrUserObj;

        /// <summary>
        /// Holds the object of class Database
        /// </summary>
        private Database mcDatabase;

        /// <summary>
        /// Store the object of class ldclasslibrary
        /// </summary>
        private Ldcommon.ldclasslibrary mclsldclasslibrary = null;

        /// <summary>
        /// Initialize variable used to hold error messages
        /// </summary>
        private string mvarErrormessage = string.Empty;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the  dalExchangeSpanMargin class.
        /// </summary>
        /// <param name="vCurrUserObj">modUser type Object containing the User and connection details.</param>
        public dalExchangeSpanMargin(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            mclsldclasslibrary = new Ldcommon.ldclasslibrary();
            string gRetvalue = DBConnection.Initconnection(CurrUserObj, mclsldclasslibrary, "");
        }
        #endregion

        private modUser CurrUserObj
        {
            get { return this.mvarCurrUserObj; }
            set { this.mvarCurrUserObj = value; }
        }

        /// <summary>
        /// Imports the exchange margin files for one exchange and book type and returns the error
        /// file name, which is always empty here. The span, peak, MG17 and ASM file names and the
        /// many integer switches go straight through to the margin import. The three out tables
        /// come back filled only as far as that import fills them.
        /// </summary>
        public string Importspanexchangemargin(string tcExchangecode, string tcBooktypecode, int tnVallan, string tcExchangeOperation, DateTime tdTransactiondate, string tcExchmarginfile, int tnDatasessionid, double tnExtramargin, int tnApplyreversemargin, int tnScripvarmargin, int tnBenmargincredit, out DataTable tblCollateralused, out DataTable tblSpantobelevied, int tnMcxcurpremium, int tnIncludemtmmargin, string tcExchmarginfile2, string tcSpecialfile, int tnIgnoreSebimtfstock, string tcMainFilename, string tcMainfilename2, string tcMainSpecialfile, int tnNewformat, string tcMg17File, string tcMainMg17Filename, int tnOnlyApprovedScrips, int tnPeakformat, int tnExchangepledgestocks, int tn5050logic, double tnExtramvmmargin, int tnCommonFileformat, string tcoption, out DataTable tblCollateralbreakup, int tnMcxMrgfile, string tcMainASMFilename, string tcASMFile, int tnIncludeownaccount)
        {
            // A new margin object is made for each call and is disposed in the finally block, so
            // no state carries over from one import to the next.
            spanmargin.exchangemargin mvarbllspanmargin = new spanmargin.exchangemargin();
            try
            {
                bool lPeakmargin = false;
                string tcErrorfilename = string.Empty;
                // This is set before the branch because the peak branch never assigns it. Without
                // it the method could not compile, and a peak import would hand back an empty
                // table for collateral used.
                tblCollateralused = new DataTable();
                // The parameter list is logged both before and after the import, so the log shows
                // how far a failed run got.
                bllBase.FileWrite(SearchKeyWord.INTERRORTABLE, "ExchangeOperation : " + tcExchangeOperation);
                bllBase.FileWrite(SearchKeyWord.MARGINTABLE, "Importspanexchangemargin : tcExchangecode : " + tcExchangecode + "," + tcBooktypecode + "," + tnVallan + "," + tcExchangeOperation + "," + tdTransactiondate + "," + tcExchmarginfile + "," + tnDatasessionid + "," + tnExtramargin + "," + tnApplyreversemargin + "," + tnScripvarmargin + "," + tnBenmargincredit + "," + tnMcxcurpremium + "," + tnIncludemtmmargin + "," + tcExchmarginfile2 + "," + tcSpecialfile + "," + tnIgnoreSebimtfstock + "," + tcMainFilename + "," + tcMainfilename2 + "," + tcMainSpecialfile + "," + tnNewformat + "," + tcMg17File + "," + tcMainMg17Filename + "," + tnOnlyApprovedScrips + "," + tnPeakformat + "," + tnExchangepledgestocks + "," + tn5050logic + "," + tcASMFile);

                // Only the exact, case-sensitive text "PEAK" takes the peak path. Any other value,
                // including "peak", runs the span import. A null option throws here, before any
                // import starts.
                if (tcoption.Equals("PEAK"))
                {
                    // The peak import takes no scrip variable margin, benefit credit, pledge,
                    // 50/50, MCX margin file or ASM arguments, so those switches have no effect on
                    // this path.
                    lPeakmargin = mvarbllspanmargin.ImportPeakexchangemargin(mclsldclasslibrary, tcExchangecode, tcBooktypecode, tnVallan, tcExchangeOperation, tdTransactiondate, tcExchmarginfile, tnDatasessionid, tnExtramargin, tnApplyreversemargin, out tblSpantobelevied, tnMcxcurpremium, new AldeRia.ldclasslibrary(), new Ldmasters.ldclasslibrary(), tnIncludemtmmargin, tcExchmarginfile2, tcSpecialfile, tcMainFilename, tcMainfilename2, tcMainSpecialfile, tnNewformat, tcMg17File, tcMainMg17Filename, tnPeakformat, tnExtramvmmargin, tnCommonFileformat, out tblCollateralbreakup);
                }
                else
                {
                    lPeakmargin = mvarbllspanmargin.Importspanexchangemargin(mclsldclasslibrary, tcExchangecode, tcBooktypecode, tnVallan, tcExchangeOperation, tdTransactiondate, tcExchmarginfile, tnDatasessionid, tnExtramargin, tnApplyreversemargin, tnScripvarmargin, tnBenmargincredit, out tblCollateralused, out tblSpantobelevied, tnMcxcurpremium, new AldeRia.ldclasslibrary(), new Ldmasters.ldclasslibrary(), tnIncludemtmmargin, tcExchmarginfile2, tcSpecialfile, tnIgnoreSebimtfstock, tcMainFilename, tcMainfilename2, tcMainSpecialfile, tnNewformat, tcMg17File, tcMainMg17Filename, tnOnlyApprovedScrips, tnPeakformat, tnExchangepledgestocks, tn5050logic, tnExtramvmmargin, tnCommonFileformat, out tblCollateralbreakup, tnMcxMrgfile, tcMainASMFilename, tcASMFile, tnIncludeownaccount);
                }
                // The library reports failure through its error message field rather than by
                // throwing. That field is read here, before the library is killed in the finally
                // block.
                mvarErrormessage = mclsldclasslibrary.gcErrormessage;
                bllBase.FileWrite(SearchKeyWord.MARGINTABLE, "Importspanexchangemargin : tcExchangecode : " + tcExchangecode + "," + tcBooktypecode + "," + tnVallan + "," + tcExchangeOperation + "," + tdTransactiondate + "," + tcExchmarginfile + "," + tnDatasessionid + "," + tnExtramargin + "," + tnApplyreversemargin + "," + tnScripvarmargin + "," + tnBenmargincredit + "," + tnMcxcurpremium + "," + tnIncludemtmmargin + "," + tcExchmarginfile2 + "," + tcSpecialfile + "," + tnIgnoreSebimtfstock + "," + tcMainFilename + "," + tcMainfilename2 + "," + tcMainSpecialfile + "," + tnNewformat + "," + tcMg17File + "," + tcMainMg17Filename + "," + tnOnlyApprovedScrips + "," + tnPeakformat + "," + tnExchangepledgestocks + "," + tn5050logic + "outmsg : " + mvarErrormessage + "out : " + lPeakmargin + "," + tcASMFile);

                if (ErrorHelper.HasError(mvarErrormessage))
                {
                    // An error text is turned into an exception, so a caller never gets a return
                    // value from a failed import.
                    throw (new Exception(mvarErrormessage));
                }
                return tcErrorfilename;
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            finally
            {
                // This runs on success and on failure, so the library connection is always
                // released. The object must therefore not be reused after any call that kills it.
                DBConnection.Kill(mclsldclasslibrary);
                mvarbllspanmargin.Dispose();
                mvarbllspanmargin = null;
            }
        }

        /// <summary>
        /// Imports the MG17 margin file alone and returns the flag given back by the margin import.
        /// </summary>
        public bool ImportMg17spanexchangemargin(string tcExchangecode, string tcBooktypecode, int tnVallan, string tcExchangeOperation, DateTime tdTransactiondate, string tcExchmarginfile, int tnDatasessionid, int tnApplyreversemargin, out DataTable tblSpantobelevied, string tcMainFilename)
        {
            spanmargin.exchangemargin mvarbllspanmargin = new spanmargin.exchangemargin();
            try
            {
                bllBase.FileWrite(SearchKeyWord.MARGINTABLE, tcExchangecode + "," + tcBooktypecode + "," + tnVallan.ToString() + "," + tcExchangeOperation + "," + tdTransactiondate.ToString() + "," + tcExchmarginfile + "," + tnDatasessionid.ToString() + "," + tnApplyreversemargin.ToString() + "," + tcMainFilename);
                // The same library object opened in the constructor is used here. It is killed in
                // the finally block, so a second call on this instance works on a killed library.
                bool lPeakmargin = mvarbllspanmargin.ImportMg17spanexchangemargin(mclsldclasslibrary, tcExchangecode, tcBooktypecode, tnVallan, tcExchangeOperation, tdTransactiondate, tcExchmarginfile, tnDatasessionid, tnApplyreversemargin, out tblSpantobelevied, new AldeRia.ldclasslibrary(), new Ldmasters.ldclasslibrary(), tcMainFilename);
                bllBase.FileWrite(SearchKeyWord.MARGINTABLE, mclsldclasslibrary.gcErrormessage);
                mvarErrormessage = mclsldclasslibrary.gcErrormessage;

                if (ErrorHelper.HasError(mvarErrormessage))
                {
                    throw (new Exception(mvarErrormessage));
                }

                return lPeakmargin;
            }
            catch (Exception ex)
            {
                // The exception is wrapped again here, which keeps only the message and loses the
                // original stack trace and type.
                throw (new Exception(ex.Message));
            }
            finally
            {
                DBConnection.Kill(mclsldclasslibrary);
                mvarbllspanmargin.Dispose();
                mvarbllspanmargin = null;
            }
        }

        public DataTable OddLotconversion(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcOddlotfile, DateTime tdStartdate, DateTime tdEnddate, string tcFilepath, string tcBooktype, string tcCdslbook, string tcExchangeOperation)
        {
            try
            {
                DataTable lblnOddlotconversion = new DataTable();
                DematInsertion.DematInsert mvarbllOddlotconversion = new DematInsertion.DematInsert();
                // The leading zero and the exchange text "NSE" are fixed here whatever the
                // exchange code is. The empty table from the previous line is replaced by the one
                // returned.
                lblnOddlotconversion = mvarbllOddlotconversion.OddLotconversion(0, tcExchangecode, tcBooktypecode, tnSettlement, mclsldclasslibrary, tcOddlotfile, tdStartdate, tdEnddate, tcFilepath, "NSE", tcBooktype, tcCdslbook, new AldeRia.ldclasslibrary(), new Ldmasters.ldclasslibrary(), tcExchangeOperation);
                mvarErrormessage = mclsldclasslibrary.gcErrormessage;

                if (ErrorHelper.HasError(mvarErrormessage))
                    throw (new Exception(mvarErrormessage));

                return lblnOddlotconversion;
            }
            finally
            {
                // dal Clean up
                DBConnection.Kill(mclsldclasslibrary);
            }
        }

        /// <summary>
        /// Saves the odd-lot conversion and returns the save result, with the exported file name
        /// given back through the out parameter.
        /// </summary>
        public string SaveOddlotconversion(string tcOddlotfile, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcFilepath, DateTime tdTransactiondate, out string tcExportOddlotFile)
        {
            try
            {
                string lcSaveOddlotconversion = string.Empty;
                DematInsertion.DematInsert mvarbllOddlotconversion = new DematInsertion.DematInsert();
                lcSaveOddlotconversion = mvarbllOddlotconversion.SaveOddlotconversion(mclsldclasslibrary, tcOddlotfile, tcExchangecode, tcBooktypecode, tnSettlement, tcFilepath, new AldeRia.ldclasslibrary(), out tcExportOddlotFile, tdTransactiondate);
                mvarErrormessage = mclsldclasslibrary.gcErrormessage;

                if (ErrorHelper.HasError(mvarErrormessage))
                {
                    throw (new Exception(mvarErrormessage));
                }
                return lcSaveOddlotconversion;
            }
            finally
            {
                // dal Clean up
                DBConnection.Kill(mclsldclasslibrary);
            }
        }

        /// <summary>
        /// Computes variable margin from the scrip master, the bhavcopy CSV and the GSM files, and
        /// gives back the names of the files used through tblFilename.
        /// </summary>
        public DataTable FrrNowVarmargin(DateTime tdIlliquiddate, string tcScripmasterfile, string tcBsebhavcopycsvfile, string tcExchangegsmfile, out DataTable tblFilename, string DWpath)
        {
            try
            {
                DataTable lblnFRRMargin = new DataTable();
                scripbookactivation.scripbookactive mvarbllFRRMargin = new scripbookactivation.scripbookactive();
                lblnFRRMargin = mvarbllFRRMargin.FrrNowVarmargin(0, tdIlliquiddate, mclsldclasslibrary, tcScripmasterfile, new AldeRia.ldclasslibrary(), new Ldmasters.ldclasslibrary(), tcBsebhavcopycsvfile, tcExchangegsmfile, out tblFilename, DWpath);
                mvarErrormessage = mclsldclasslibrary.gcErrormessage;
                // The margin object is disposed before the error check, but only on the normal
                // path. If the call throws, this line is skipped.
                mvarbllFRRMargin.Dispose();
                mvarbllFRRMargin = null;

                if (ErrorHelper.HasError(mvarErrormessage))
                {
                    throw (new Exception(mvarErrormessage));
                }
                return lblnFRRMargin;
            }
            finally
            {
                // dal Clean up
                DBConnection.Kill(mclsldclasslibrary);
            }
        }

        /// <summary>
        /// Uploads the corporate-action file and then records it through the stored procedure. An
        /// upload error throws before anything is written to the database.
        /// </summary>
        public string SaveCorpappro(DateTime tdTransaction, string tcFileName, GetDirPath tcFiledirectory)
        {
            // The file is read from the download path joined straight to the file name, so that
            // path must already end with a separator.
            ftpservertransfer.WebRequestput.Serverfileupload("", bllBase.getDownloadPath() + tcFileName, tcFileName, mclsldclasslibrary);
            mvarErrormessage = mclsldclasslibrary.gcErrormessage;

            if (ErrorHelper.HasError(mvarErrormessage))
                throw (new Exception(mvarErrormessage));

            string lRetvalue = string.Empty;
            // A fresh database is taken from the current user's details for each call, not from
            // the library connection.
            mcDatabase = DBHelper.GetDatabase(CurrUserObj);
            DbCommand mcCommand = null;
            try
            {
                mcCommand = mcDatabase.GetStoredProcCommand("OMS_Corporatetvforsfoinsert");
                mcDatabase.AddInParameter(mcCommand, "tcFirmno", DbType.String, CurrUserObj.FirmNumber);
                mcDatabase.AddInParameter(mcCommand, "tcFinyear", DbType.String, CurrUserObj.FinancialYear);
                mcDatabase.AddInParameter(mcCommand, "tcErrormsg", DbType.String, "");
                mcDatabase.AddInParameter(mcCommand, "tcSfodbf", DbType.String, tcFileName);
                mcDatabase.AddInParameter(mcCommand, "tcPath", DbType.String, tcFiledirectory.DirPath);
                // The date is passed as yyyy-MM-dd text under DbType.Date, so the provider
                // converts it back to a date and the time part is dropped.
                mcDatabase.AddInParameter(mcCommand, "tdTransactiondate", DbType.Date, tdTransaction.ToString("yyyy-MM-dd"));
                mcDatabase.AddInParameter(mcCommand, "tnDayid", DbType.Int16, 2);
                int lnRetvalue = mcDatabase.ExecuteNonQuery(mcCommand);
                // Success is reported whatever count ExecuteNonQuery returns, even zero rows.
                lRetvalue = "Correctly saved...!";
            }
            catch (Exception ex)
            {
                // Database errors are returned as text rather than thrown, so a caller must
                // compare the result with the success message to know whether the save worked.
                lRetvalue = ex.Message;
            }
            finally
            {
                if (mcCommand != null)
                {
                    mcCommand.Dispose();
                }
            }
            return lRetvalue;
        }
    }
}
