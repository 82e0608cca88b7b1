/*
 * Wraps external library routines for margin-file import, odd-lot conversion, illiquid
 * variable-margin calculation and margin-file upload behind one class bound to the current user.
 * Every method passes the shared library object, opened once in the constructor, into its library
 * call. It then reads that object's gcErrormessage and throws when ErrorHelper reports an error.
 * Each method calls DBConnection.Kill on the object in finally, and none reopens it. SaveCorpappro
 * also records the uploaded file through a stored procedure on a separate database handle.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using DematInsertion;

namespace DAL
{
    public partial class dalExchangeSpanMargin
    {
        /// <summary>
        /// Database handle assigned only in SaveCorpappro, for the stored procedure call.
        /// </summary>
        private Database database;
        private Model.modUser m_CurrUserObj;
        private Ldcommon.ldclasslibrary dalExchangeSpanMarginObj = null;

        /// <summary>
        /// Overwritten after each library call with the library's gcErrormessage, then tested by
        /// ErrorHelper.HasError.
        /// </summary>
        private string errorMessage = string.Empty;

        /// <summary>
        /// Opens the library connection once; later calls reuse this object rather than opening
        /// their own.
        /// </summary>
        public dalExchangeSpanMargin(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
            dalExchangeSpanMarginObj = new Ldcommon.ldclasslibrary();
            var vCheck = DBConnection.Initconnection(CurrUserObj, dalExchangeSpanMarginObj, "");
        }

        private Model.modUser CurrUserObj
        {
            get { return m_CurrUserObj; }
            set { m_CurrUserObj = value; }
        }

        /// <summary>
        /// Imports exchange span margin files through spanmargin.exchangemargin and hands back the
        /// collateral-used and span-to-be-levied tables through the out parameters. There is no
        /// catch, so library exceptions reach the caller unchanged, after the finally block has
        /// released the connection.
        /// </summary>
        public string Importspanexchangemargin
        (
           string tcExchangecode, string tcBooktypecode, int tnVallan, string tcExchangeOperation,
           DateTime tdTransactiondate, string tcExchmarginfile, int tnDatasessionid, double tnExtramargin,
           int tnApplyreversemargin, int tnScripvarmargin, int tnBenmargincredit, out DataTable tblCollateralused,
           out DataTable tblSpantobelevied, int tnMcxcurpremium, int tnIncludemtmmargin,
           string tcExchmarginfile2, string tcSpecialfile, int tnIgnoreSebimtfstock,
           string tcMainFilename, string tcMainfilename2, string tcMainSpecialfile,
           int tnNewformat, string tcMg17File, string tcMainMg17Filename
        )
        {
            try
            {
                string lcSql = string.Empty;
                spanmargin.exchangemargin objsp = new spanmargin.exchangemargin();
                // Argument order follows the library signature, not this method's. The out tables
                // come before tnMcxcurpremium, and fresh alderia and ldmasters instances sit
                // between tnMcxcurpremium and tnIncludemtmmargin.
                bool bresult = objsp.Importspanexchangemargin(dalExchangeSpanMarginObj,
                                                              tcExchangecode,
                                                              tcBooktypecode,
                                                              tnVallan,
                                                              tcExchangeOperation,
                                                              tdTransactiondate,
                                                              tcExchmarginfile,
                                                              tnDatasessionid,
                                                              tnExtramargin,
                                                              tnApplyreversemargin,
                                                              tnScripvarmargin,
                                                              tnBenmargincredit,
                                                              out tblCollateralused,
                                                              out tblSpantobelevied,
                                                              tnMcxcurpremium,
                                                              new Ldcommon.ldclasslibrary(),
                                                              new Ldcommon.ldclasslibrary(),
                                                              tnIncludemtmmargin,
                                                              tcExchmarginfile2,
                                                              tcSpecialfile,
                                                              tnIgnoreSebimtfstock,
                                                              tcMainFilename,
                                                              tcMainfilename2,
                                                              tcMainSpecialfile,
                                                              tnNewformat,
                                                              tcMg17File,
                                                              tcMainMg17Filename);

                errorMessage = dalExchangeSpanMarginObj.gcErrormessage;
                if (ErrorHelper.HasError(errorMessage))
                {
                    throw new Exception(errorMessage);
                }

                // lcSql is never assigned after its initialisation, so success returns an empty
                // string and failure arrives only as an exception.
                return lcSql;
            }
            finally
            {
                DBConnection.Kill(dalExchangeSpanMarginObj);
            }

        }





        /// <summary>
        /// Imports the Mg17 span margin file on its own and returns the library's success flag,
        /// with the levied-span table in the out parameter.
        /// </summary>
        public bool ImportMg17spanexchangemargin
        (
           string tcExchangecode, string tcBooktypecode, int tnVallan, string tcExchangeOperation,
           DateTime tdTransactiondate, string tcExchmarginfile, int tnDatasessionid,
           int tnApplyreversemargin, out DataTable tblSpantobelevied,
           string tcMainFilename
        )
        {
            try
            {
                spanmargin.exchangemargin objsp = new spanmargin.exchangemargin();
                bool bRetVal = objsp.ImportMg17spanexchangemargin(dalExchangeSpanMarginObj,
                                                              tcExchangecode,
                                                              tcBooktypecode,
                                                              tnVallan,
                                                              tcExchangeOperation,
                                                              tdTransactiondate,
                                                              tcExchmarginfile,
                                                              tnDatasessionid,
                                                              tnApplyreversemargin,
                                                              out tblSpantobelevied,
                                                              new Ldcommon.ldclasslibrary(),
                                                              new Ldcommon.ldclasslibrary(),
                                                              tcMainFilename);
                errorMessage = dalExchangeSpanMarginObj.gcErrormessage;
                if (ErrorHelper.HasError(errorMessage))
                {
                    throw new Exception(errorMessage);
                }

                return bRetVal;
            }
            catch (Exception ex)
            {
                // Rethrowing as a new plain Exception keeps only the message; the original
                // exception type, inner exception and stack trace are not passed on.
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(dalExchangeSpanMarginObj);
            }
        }

        /// <summary>
        /// Runs odd-lot conversion through DematInsert for the given settlement and date range, and
        /// returns its result table.
        /// </summary>
        public DataTable OddLotconversion(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcOddlotfile, DateTime tdStartdate, DateTime tdEnddate, string tcFilepath, string tcBooktype, string tcCdslbook, string tcExchangeOperation)
        {
            try
            {
                DataTable tblOddlotconversion = new DataTable();
                DematInsert objoladdo = new DematInsert();
                // The leading 0 and the literal "BSE" are fixed at these argument positions
                // whatever tcExchangecode holds, and two fresh library instances are supplied
                // beside the shared one.
                tblOddlotconversion = objoladdo.OddLotconversion(0, tcExchangecode, tcBooktypecode, tnSettlement, dalExchangeSpanMarginObj, tcOddlotfile, tdStartdate, tdEnddate, tcFilepath, "BSE", tcBooktype, tcCdslbook, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(), tcExchangeOperation);

                errorMessage = dalExchangeSpanMarginObj.gcErrormessage;
                if (ErrorHelper.HasError(errorMessage))
                {
                    throw new Exception(errorMessage);
                }
                return tblOddlotconversion;
            }
            finally
            {
                DBConnection.Kill(dalExchangeSpanMarginObj);
            }
        }
        /// <summary>
        /// Saves the odd-lot conversion through DematInsert, returns its string result and passes
        /// on the exported file name in tcExportOddlotFile. The library takes tdTransactiondate
        /// last, after the out argument.
        /// </summary>
        public string SaveOddlotconversion(string tcOddlotfile, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcFilepath, DateTime tdTransactiondate, out string tcExportOddlotFile)
        {
            try
            {
                string bRetVal = string.Empty;
                DematInsert objoddlotcon = new DematInsert();
                bRetVal = objoddlotcon.SaveOddlotconversion(dalExchangeSpanMarginObj, tcOddlotfile, tcExchangecode, tcBooktypecode, tnSettlement, tcFilepath, new Ldcommon.ldclasslibrary(), out tcExportOddlotFile, tdTransactiondate);
                errorMessage = dalExchangeSpanMarginObj.gcErrormessage;
                if (ErrorHelper.HasError(errorMessage))
                {
                    throw new Exception(errorMessage);
                }
                return bRetVal;
            }

            finally
            {
                DBConnection.Kill(dalExchangeSpanMarginObj);
            }
        }



        /// <summary>
        /// Computes illiquid-scrip variable margin through scripbookactivation from the scrip
        /// master, bhavcopy CSV and GSM files. It returns the margin table and, through
        /// tblFilename, a table of file names.
        /// </summary>
        public DataTable FrrNowVarmargin(DateTime tdIlliquiddate, string tcScripmasterfile, string tcBsebhavcopycsvfile, string tcExchangegsmfile, out DataTable tblFilename, string DWpath)
        {
            try
            {
                DataTable tblValvarmargin = new DataTable();
                scripbookactivation.scripbookactive objscrpact = new scripbookactivation.scripbookactive();
                tblValvarmargin = objscrpact.FrrNowVarmargin(0, tdIlliquiddate, dalExchangeSpanMarginObj, tcScripmasterfile, new Ldcommon.ldclasslibrary(), new Ldcommon.ldclasslibrary(), tcBsebhavcopycsvfile, tcExchangegsmfile, out tblFilename, DWpath);


                errorMessage = dalExchangeSpanMarginObj.gcErrormessage;
                if (ErrorHelper.HasError(errorMessage))
                {
                    throw new Exception(errorMessage);
                }

                return tblValvarmargin;
            }
            finally
            {
                DBConnection.Kill(dalExchangeSpanMarginObj);
            }
        }
        /// <summary>
        /// Uploads a file from the download folder, then records it with sp_ins_allspandetails. The
        /// two phases fail differently: an upload error is thrown, while a database error is
        /// returned as the exception text instead of "sucess".
        /// </summary>
        public string SaveCorpappro(DateTime tdTransaction, string tcFileName, Model.GetDirPath tcFiledirectory)
        {

            try
            {
                // The local path is bllBase.getDownloadPath() joined to tcFileName by plain
                // concatenation; no separator is inserted between them.
                ftpservertransfer.WebRequestput.Serverfileupload("", bllBase.getDownloadPath() + tcFileName, tcFileName, dalExchangeSpanMarginObj);
                errorMessage = dalExchangeSpanMarginObj.gcErrormessage;
            }
            finally
            {
                DBConnection.Kill(dalExchangeSpanMarginObj);
            }
            // The throw sits after the finally, so the connection is released before an upload
            // error propagates, and the stored procedure is then never run.
            if (ErrorHelper.HasError(errorMessage)) throw new Exception(errorMessage);

            string strErrMsg = string.Empty;
            // This handle comes from DBHelper for the current user and is separate from the
            // library object released above.
            database = DBHelper.GetDatabase(CurrUserObj);
            System.Data.Common.DbCommand dbCmd = null;

            try
            {
                dbCmd = database.GetStoredProcCommand("sp_ins_allspandetails");

                database.AddInParameter(dbCmd, "pc_companycode", DbType.String, CurrUserObj.FirmNumber);
                // The company code and change number come from the current user's FirmNumber and
                // FinancialYear, not from the arguments.
                database.AddInParameter(dbCmd, "pc_chgno", DbType.String, CurrUserObj.FinancialYear);
                database.AddInParameter(dbCmd, "pc_fieldname", DbType.String, "appro_date");
                database.AddInParameter(dbCmd, "pc_filename", DbType.String, tcFileName);
                database.AddInParameter(dbCmd, "pc_pathname", DbType.String, tcFiledirectory.DirPath);
                // .Date drops the time of day, so a transaction time of 15:30 is sent as midnight
                // of the same day.
                database.AddInParameter(dbCmd, "pc_transactiondate", DbType.Date, tdTransaction.Date);
                database.AddInParameter(dbCmd, "pn_type", DbType.Int16, 2);
                int intval = database.ExecuteNonQuery(dbCmd);

                // Callers testing for success must match this exact spelling.
                strErrMsg = "sucess";

            }
            catch (Exception ex)
            {
                // A null tcFiledirectory also fails inside this try and comes back as its message
                // rather than being thrown.
                strErrMsg = ex.Message;
            }
            finally
            {
                // dbCmd stays null if GetStoredProcCommand failed, hence the check.
                if (dbCmd != null) dbCmd.Dispose();
            }


            return strErrMsg;
        }
    }
}
