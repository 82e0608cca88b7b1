/*
 * Runs batch jobs for one user's firm and financial year. Each public method uploads its input
 * files, calls Oracle stored procedures or helper-library routines, and returns an output path, a
 * success text, a DataTable or an error text. The methods share one ldclasslibrary object: its
 * gcConn is the connection they begin transactions on or query through, and its gcErrormessage is
 * where library calls report failure. Callers check that text with ErrorHelper.HasError and turn
 * it into an exception. Some methods run DBConnection.Initconnection again before working, while
 * others end by calling DBConnection.Kill on the shared object, so the order of calls on one
 * instance matters.
 */
using System;
using System.Linq;
using System.Data.Common;
using System.IO;

using System.Data;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using System.Data.OleDb;

using Model;


using Ldcommon;
namespace DAL
{
    public partial class dalBasketBreakup
    {
        /// <summary>
        /// Enterprise Library database from DBHelper.GetDatabase; most stored procedure commands
        /// here are built and executed through it.
        /// </summary>
        private Database gcDataBase = null;
        /// <summary>
        /// Shared helper object whose gcConn and gcErrormessage carry connection and error state
        /// between this class and the external routines it is passed to.
        /// </summary>
        private ldclasslibrary lcLdClassLib = null;
        private modUser lcCurrUserObj = null;
        /// <summary>
        /// Binds the instance to one user and prepares the shared library object through
        /// Initconnection. Methods that never call Initconnection themselves rely on this setup, or
        /// on a later method's call.
        /// </summary>
        public dalBasketBreakup(modUser vCurrUserObj)
        {
            lcCurrUserObj = vCurrUserObj;
            lcLdClassLib = new ldclasslibrary();
            this.gcDataBase = DBHelper.GetDatabase(lcCurrUserObj);
            String lcErrorMessage = DBConnection.Initconnection(lcCurrUserObj, lcLdClassLib, "");
        }

        /// <summary>
        /// Runs three stored procedures in a fixed order, each after a new BeginTransaction on
        /// gcConn that is committed before the next starts. Because of that, a failure in a later
        /// step leaves the earlier steps committed. Returns p10SuccessRecord on success; any
        /// exception, including an upload error, reaches the caller.
        /// </summary>
        public string getBasketBreakup(string tcFilename, string tcPerFileName, string strExchange, string tcBookType, string tcBooktypeCode, Int32 tcSettlement, DateTime tdTransactionDate, string tcClientCode
            , Model.GetDirPath tcOutputlocation
)
        {
            string lcRetMess = String.Empty;
            string lcErrorMessage = String.Empty;
            string lcOutputLocation = string.Empty;
            DbCommand lcDbCmd = null;
            string lcProcName = String.Empty;
            OracleTransaction lcOracletransaction = null;



            // Takes the ten characters at offsets 3 to 12 of a hyphenated GUID string and appends
            // nine underscores. The GUID's first hyphen sits at offset 8, so the slice holds one
            // hyphen and the result is always 19 characters, for example "4567-89ab" plus one more
            // character, then the underscores.
            string lcresultDocketNo = System.Guid.NewGuid().ToString().Substring(3, 10).ToLower() + "_________"; ;


            // File names are appended straight onto this path with no separator, so the path must
            // already end with one.
            string lcFilePath = bllBase.getDownloadPath();



            string lcFileName = p132DateFormat;



            dalLDClassLibrary dalLd = new dalLDClassLibrary(lcCurrUserObj);
            // Records the file name through OptionHistory before any upload or database work, so
            // the entry is written even if a later step fails.
            dalLd.OptionHistory("2", lcFileName, 21908, "File Name is : #~#", "", "", 0, true);



            string lcInitResult = DBConnection.Initconnection(this.lcCurrUserObj, lcLdClassLib, "");

            // Upload failures are not thrown by Serverfileupload; they surface only in
            // gcErrormessage, which is read and checked next.
            ftpservertransfer.WebRequestput.Serverfileupload("", lcFilePath + tcPerFileName, tcPerFileName, lcLdClassLib);
            lcInitResult = lcLdClassLib.gcErrormessage;
            if (ErrorHelper.HasError(lcInitResult))
                throw new Exception(lcInitResult);


            // Read before the try block, so a null tcOutputlocation throws NullReferenceException
            // without reaching the finally.
            lcOutputLocation = tcOutputlocation.DirPath;

            try
            {
                lcOracletransaction = lcLdClassLib.gcConn.BeginTransaction();

                OracleCommand lcOralceCmd = new OracleCommand();
                lcOralceCmd.Parameters.Clear();
                lcOralceCmd.CommandType = CommandType.StoredProcedure;

                lcOralceCmd.Connection = lcLdClassLib.gcConn;
                lcOralceCmd.Transaction = lcOracletransaction;

                // First step: passes the settlement keys, the price file name, the generated
                // result name and the output folder.
                lcDbCmd = gcDataBase.GetStoredProcCommand(@"triiec_cdsl_brkup.pr_main_process");

                gcDataBase.AddInParameter(lcDbCmd, "@tcfirmno", DbType.String, lcCurrUserObj.FirmNumber);
                gcDataBase.AddInParameter(lcDbCmd, "@tcyear", DbType.String, lcCurrUserObj.FinancialYear);

                gcDataBase.AddInParameter(lcDbCmd, "@tc_exchcode", DbType.String, strExchange);
                gcDataBase.AddInParameter(lcDbCmd, "@tc_booktype", DbType.String, tcBookType);
                gcDataBase.AddInParameter(lcDbCmd, "@tc_series", DbType.String, tcBooktypeCode);

                gcDataBase.AddInParameter(lcDbCmd, "@tn_settno", DbType.Decimal, tcSettlement);
                // The date is formatted with gdTransDateFormat and parsed back with the current
                // culture. Only the parts that format keeps, such as the date without its time,
                // reach the procedure.
                gcDataBase.AddInParameter(lcDbCmd, "@tn_trdate", DbType.DateTime, Convert.ToDateTime(tdTransactionDate.ToString(gdTransDateFormat)));
                gcDataBase.AddInParameter(lcDbCmd, "@tc_clicode", DbType.String, tcClientCode);
                gcDataBase.AddInParameter(lcDbCmd, "@tc_price_filename", DbType.String, tcPerFileName);
                gcDataBase.AddInParameter(lcDbCmd, "@tc_result_file", DbType.String, lcresultDocketNo);

                gcDataBase.AddInParameter(lcDbCmd, "@tc_outputlocation", DbType.String, lcOutputLocation);
                int lnRowsAffected = gcDataBase.ExecuteNonQuery(lcDbCmd);

                // Set after the first step, and set again after the second, so the return value is
                // the same success text whichever step finishes last.
                lcRetMess = p10SuccessRecord;
                lcOracletransaction.Commit();
                lcOracletransaction.Dispose();
                lcDbCmd.Dispose();




                lcOracletransaction = lcLdClassLib.gcConn.BeginTransaction();

                lcOralceCmd = new OracleCommand();
                lcOralceCmd.Parameters.Clear();
                lcOralceCmd.CommandType = CommandType.StoredProcedure;

                lcOralceCmd.Connection = lcLdClassLib.gcConn;
                lcOralceCmd.Transaction = lcOracletransaction;

                // Second step: receives tcFilename rather than the price file name used above,
                // together with the output folder.
                lcDbCmd = gcDataBase.GetStoredProcCommand(@"triiec_cdsl_brkup.pr_filemove");

                gcDataBase.AddInParameter(lcDbCmd, "@tc_source", DbType.String, tcFilename);
                gcDataBase.AddInParameter(lcDbCmd, "@tc_outputlocation", DbType.String, lcOutputLocation);


                lnRowsAffected = gcDataBase.ExecuteNonQuery(lcDbCmd);


                lcRetMess = p10SuccessRecord;
                lcOracletransaction.Commit();
                lcOracletransaction.Dispose();
                lcDbCmd.Dispose();





                lcOracletransaction = lcLdClassLib.gcConn.BeginTransaction();

                lcOralceCmd = new OracleCommand();
                lcOralceCmd.Parameters.Clear();
                lcOralceCmd.CommandType = CommandType.StoredProcedure;

                lcOralceCmd.Connection = lcLdClassLib.gcConn;
                lcOralceCmd.Transaction = lcOracletransaction;

                // Third step: gets the same firm, year, exchange, book, settlement, date and
                // client keys as the first step, but no file or output arguments.
                lcDbCmd = gcDataBase.GetStoredProcCommand(@"triiec_cdsl_brkup.pr_lo군");

                gcDataBase.AddInParameter(lcDbCmd, "@tcfirmno", DbType.String, lcCurrUserObj.FirmNumber);
                gcDataBase.AddInParameter(lcDbCmd, "@tcyear", DbType.String, lcCurrUserObj.FinancialYear);
                gcDataBase.AddInParameter(lcDbCmd, "@tc_exchcode", DbType.String, strExchange);
                gcDataBase.AddInParameter(lcDbCmd, "@tc_booktype", DbType.String, tcBookType);
                gcDataBase.AddInParameter(lcDbCmd, "@tc_series", DbType.String, tcBooktypeCode);
                gcDataBase.AddInParameter(lcDbCmd, "@tn_settno", DbType.Decimal, tcSettlement);
                gcDataBase.AddInParameter(lcDbCmd, "@tn_trdate", DbType.DateTime, Convert.ToDateTime(tdTransactionDate.ToString(gdTransDateFormat)));
                gcDataBase.AddInParameter(lcDbCmd, "@tc_clicode", DbType.String, tcClientCode);

                lnRowsAffected = gcDataBase.ExecuteNonQuery(lcDbCmd);

                if (ErrorHelper.HasError(lcInitResult))
                    throw new Exception(lcInitResult);

            }
            finally
            {
                // Disposes only the command that was current when control left the try; earlier
                // commands were disposed inline after their step.
                if (lcDbCmd != null)
                    lcDbCmd.Dispose();

            }

            return lcRetMess;

        }

        /// <summary>
        /// Passes Settlement as both settlement arguments and CloseDate as both close-date
        /// arguments of Arbit.Arbitragecloseout. A fresh ldclasslibrary goes in as the second
        /// library argument, while the shared one carries the connection and error text.
        /// </summary>
        public DataTable ArbitrageCloseOut(string ExchCode, string BookCode, Int32 Settlement, DateTime CloseDate, DateTime OpeningDate,int tnLTD)
        {
            DataTable dtResult = null;
            DateTime dtMessageDate = DateTime.Now;
            try
            {
                var lcPreListdel = new Arbitrage.Arbit();
                {
                    dtResult = lcPreListdel.Arbitragecloseout(0, ExchCode, 0, BookCode, Settlement, Settlement, Convert.ToDateTime(CloseDate), Convert.ToDateTime(OpeningDate), 0, 1, string.Empty, 
                        p204v2CloseOutBeforeUpload, string.Empty, 1, Convert.ToDateTime(dtMessageDate), string.Empty, lcLdClassLib, new Ldcommon.ldclasslibrary(), Settlement,Convert.ToDateTime(CloseDate)); 
                    
                }
                // The routine reports failure through the shared gcErrormessage, so the result
                // table is only trusted once that text passes ErrorHelper.HasError.
                string lcMsg = lcLdClassLib.gcErrormessage;
                if (ErrorHelper.HasError(lcMsg))
                    throw new Exception(lcMsg);

                // Unlike ShortageTradeFile, the history entry is written only after a successful
                // close-out.
                string lcFilename = p132CloseOutDate;
                dalLDClassLibrary dalLd = new dalLDClassLibrary(lcCurrUserObj);
                dalLd.OptionHistory("6", lcFilename, 2358, "File Name is : #~#", "", "", 0, true);

                return dtResult;


            }
            finally
            {
                // Runs on success and failure alike, so later calls on this instance that skip
                // Initconnection find the shared object in whatever state Kill leaves.
                DBConnection.Kill(lcLdClassLib);
            }

        }
       
        /// <summary>
        /// Returns the table from the out argument dtResult, not the table returned by
        /// ShortageTradefile. The history entry is written before the call, so it is recorded even
        /// when the call fails.
        /// </summary>
        public DataTable ShortageTradeFile(string FilterString, string FilePath, DateTime AuctionDate, Int32 IncludeShort)
        {
            DataTable dtResult = null;
            DataTable TradeDetail = null;
            string lcErrorMessage = String.Empty;

            try
            {
                string lcFilename = p102ShortageTrade;

                dalLDClassLibrary dalLd = new dalLDClassLibrary(lcCurrUserObj);
                dalLd.OptionHistory("6", lcFilename, 2473, "File Name is : #~#", "", "", 0, true);

                var lcShortobj = new Shortage.Shortdelivery();
                TradeDetail = lcShortobj.ShortageTradefile(0, string.Empty, string.Empty,FilePath  , FilterString, lcLdClassLib, 
                    new Ldcommon.ldclasslibrary(), out  dtResult, IncludeShort, AuctionDate);

                lcErrorMessage = lcLdClassLib.gcErrormessage;

                // A message containing "Records created successfully" is accepted even if HasError
                // would flag it. Any other flagged message is thrown; the finally still calls
                // DBConnection.Kill.
                if (!lcErrorMessage.Contains("Records created successfully") && ErrorHelper.HasError(lcErrorMessage))
                    throw new Exception(lcErrorMessage);



                return dtResult;



            }
            finally
            {
                DBConnection.Kill(lcLdClassLib);
            }



        }

        /// <summary>
        /// Chooses one stored procedure from tcOpration and tcFileType and runs it with a parameter
        /// set that varies by procedure. Returns the output folder on success. Errors inside the
        /// try come back as the exception's message in place of the path, while upload errors are
        /// thrown to the caller.
        /// </summary>
        public string GetHavalaCopy(string tcOpration, string tcFilename, string tcFileType, string tcExchange, string tcBookType, string tcBooktypeCode, Int32 tcSettlement, double tnPurchaseMArgin, double tnSaleMargin, string lcmainfilename
               , DateTime tdTranDate, Model.GetDirPath tcOutputlocation
)
        {
            string lcRetMess = String.Empty;
            string lcOutputLocation = string.Empty;

            DbCommand lcDbCmd = null;
            string lcProcName = String.Empty;
            OracleTransaction lcOracletransaction = null;
            string lcFilePath = bllBase.getDownloadPath();



            string lcFileName = p153ShortDeliveries;

            dalLDClassLibrary dalLd = new dalLDClassLibrary(lcCurrUserObj);
            dalLd.OptionHistory("146", lcFileName, 2406, "File Name is : #~#", "", "", 0, true);


            // Re-runs Initconnection on the shared object, so this method does not depend on a
            // connection left open by an earlier call.
            string lcInitResult = DBConnection.Initconnection(this.lcCurrUserObj, lcLdClassLib, "");


            // Upload and its error check sit before the try, so an upload failure is thrown rather
            // than returned as text.
            ftpservertransfer.WebRequestput.Serverfileupload("", lcFilePath + tcFilename, tcFilename, lcLdClassLib);
            lcInitResult = lcLdClassLib.gcErrormessage;
            if (ErrorHelper.HasError(lcInitResult))
                throw new Exception(lcInitResult);


            lcOutputLocation = tcOutputlocation.DirPath;

            try
            {
                lcOracletransaction = lcLdClassLib.gcConn.BeginTransaction();

                // An "MF" file type is accepted only with operation "c". Other operations throw
                // here and, being inside the try, are returned as the message text.
                if (tcFileType == "MF")
                {
                    if (tcOpration != "c")
                        throw new Exception("MF with Opeariton C cant be blocked for Do not touch");
                }

                // Example: ("c", "TS") gives major.pr_ts_notional, ("c", "tsi") gives
                // major.pr_sett_before_auction, and ("c", "XYZ") falls to
                // major.pr_exception_files. The comparisons are case-sensitive, so "C" takes the
                // margin branch below.
                if (tcOpration == "c")
                {
                    if (tcFileType == "TS")
                        lcProcName = "major.pr_ts_notional";
                    else if (tcFileType == "MF")
                        lcProcName = "major.pr_calc_dep_notional";
                    else if (tcFileType == "tsi")
                        lcProcName = "major.pr_sett_before_auction";
                    else
                        lcProcName ="major.pr_exception_files";
                        
                }
                else
                {
                    // Example: "P" gives major.pr_purchase_margin whatever the file type. "BP2T"
                    // with "TS" gives major.pr_sal_clos_margin, and "BP2T" with any other file
                    // type gives major.pr_mf_pur_margin.
                    if (tcOpration == "P")
                        lcProcName = "major.pr_purchase_margin";
                    else if (tcOpration == "S")
                        lcProcName = "major.pr_sale_margin";
                    else if (tcOpration=="T")
                        lcProcName = "major.pr_ts_margin";
                    else
                    {
                        if (tcOpration == "BP1T")
                            lcProcName = "major.pr_pur_clos_margin";
                        else if (tcOpration == "BP2T")
                        {
                            if (tcFileType == "TS")
                                lcProcName = "major.pr_sal_clos_margin";
                            else
                                lcProcName = "major.pr_mf_pur_margin";
                        }
                        else if (tcOpration == "BP" && tcBookType == "BS")
                            lcProcName = "major.pr_mf_sal_margin";
                        else if (tcOpration == "BP")
                            lcProcName = "major.pr_dep_pur_margin";
                        else if (tcOpration == "MPP" || tcOpration == "MPS")
                        {
                            // "MPP" or "MPS" with a file type other than "TS" leaves the name
                            // empty, as does any unmatched operation, so the check below rejects
                            // it.
                            if (tcFileType == "TS")
                                lcProcName = "major.pr_dep_sal_margin";
                        }
                        
                    }
                }

                // An empty procedure name is the single failure signal for every combination the
                // branches above do not map.
                if (string.IsNullOrWhiteSpace(lcProcName))
                    throw new Exception("Invalid Operation for definition");
                

                lcDbCmd = gcDataBase.GetStoredProcCommand(lcProcName);
                gcDataBase.AddInParameter(lcDbCmd, "@tcfirmno", DbType.String, lcCurrUserObj.FirmNumber);
                
                // These three procedures are called without @tcyear; every other procedure gets it
                // after @tcfirmno.
                if (lcProcName != "major.pr_sett_before_auction" && lcProcName != "major.pr_purchase_margin" && lcProcName != "major.pr_calc_dep_notional")
                    gcDataBase.AddInParameter(lcDbCmd, "@tcyear", DbType.String, lcCurrUserObj.FinancialYear);

                gcDataBase.AddInParameter(lcDbCmd, "@tc_exchcode", DbType.String, tcExchange);
                if (lcProcName == "major.pr_calc_mf_notional") 
                    gcDataBase.AddInParameter(lcDbCmd, "@tc_statement", DbType.String, tcOpration);

                // Here @tc_booktype receives tcBooktypeCode and @tc_series receives tcBookType,
                // the reverse of the pairing used in getBasketBreakup.
                gcDataBase.AddInParameter(lcDbCmd, "@tc_booktype", DbType.String, tcBooktypeCode);
                gcDataBase.AddInParameter(lcDbCmd, "@tc_series", DbType.String, tcBookType);

                // Only major.pr_ts_margin is called without a settlement number.
                if (lcProcName != "major.pr_ts_margin")
                    gcDataBase.AddInParameter(lcDbCmd, "@tn_settno", DbType.Decimal, tcSettlement);

                // Sent as DbType.Date from DateTime.Date, so the time of day is dropped without a
                // round trip through gdTransDateFormat.
                gcDataBase.AddInParameter(lcDbCmd, "@tn_trdate", DbType.Date, tdTranDate.Date);
                gcDataBase.AddInParameter(lcDbCmd, "@tc_price_filename", DbType.String, tcFilename);
                gcDataBase.AddInParameter(lcDbCmd, "@tc_ldgrid_path", DbType.String, lcmainfilename);
                gcDataBase.AddInParameter(lcDbCmd, "@tc_outputlocation", DbType.String, lcOutputLocation);
                int lnRowsAffected = gcDataBase.ExecuteNonQuery(lcDbCmd);

                lcRetMess = lcOutputLocation;
                lcOracletransaction.Commit();

                if (ErrorHelper.HasError(lcInitResult))
                    throw new Exception(lcInitResult);

                lcOracletransaction.Dispose();
                lcDbCmd.Dispose();



            }
            catch (Exception ex)
            {
                // Callers receive either the output folder or an error message through the same
                // string and must tell them apart by content.
                lcRetMess = ex.Message;

            }
            finally
            {
                if (lcDbCmd != null)
                    lcDbCmd.Dispose();

            }


            return lcRetMess;

        }

        /// <summary>
        /// Uploads one file from the given folder and throws if the library reports an error. The
        /// folder must end with a separator because the name is appended directly.
        /// </summary>
        void uplloadfileto_Ldserver(string tcFolderPath, string tcFileName)
        {
            string lcInitResult = String.Empty;
            ftpservertransfer.WebRequestput.Serverfileupload("", tcFolderPath + tcFileName, tcFileName, lcLdClassLib);
            lcInitResult = lcLdClassLib.gcErrormessage;
            if (ErrorHelper.HasError(lcInitResult))
                throw new Exception(lcInitResult);
        }





        /// <summary>
        /// Uploads whichever of the five input files are named and present locally, then runs one
        /// procedure chosen by the trimmed operation. Returns the output folder on success, or the
        /// caught exception's message otherwise.
        /// </summary>
        public string GetCommodityDelivery(string tcOpration, string tcSO3Filename,
            string tcSO3Filename1, string tcSO3Filename2, string tcSO3Filename3,
            string tcDeliveryFileName, string tcExchange, string tcBooktypeCode
                    , string tcBookType, Int32 tcSettlement, double tnPurchaseMArgin, double tnSaleMargin, string tcmainfilename
               , Model.GetDirPath tcOutputlocation
)
        {
            string lcRetMess = String.Empty;
            string lcOutputLocation = string.Empty;

            DbCommand lcDbCmd = null;
            string lcProcName = String.Empty;
            OracleTransaction lcOracletransaction = null;
            string lcFilePath = bllBase.getDownloadPath();

            string lcFileName = p155CommodityDelivery;

            dalLDClassLibrary dalLd = new dalLDClassLibrary(lcCurrUserObj);
            dalLd.OptionHistory("146", lcFileName, 2407, "File Name is : #~#", "", "", 0, true);


            string lcInitResult = DBConnection.Initconnection(this.lcCurrUserObj, lcLdClassLib, "");

            // A blank name or a file missing from the download folder is skipped silently. Only
            // files that exist are uploaded, and an upload error is thrown before the try.
            if (!(string.IsNullOrWhiteSpace(tcSO3Filename)) && File.Exists(lcFilePath + tcSO3Filename))
                uplloadfileto_Ldserver(lcFilePath, tcSO3Filename);

            if (!(string.IsNullOrWhiteSpace(tcDeliveryFileName)) && File.Exists(lcFilePath + tcDeliveryFileName))
                uplloadfileto_Ldserver(lcFilePath, tcDeliveryFileName);


            if (!(string.IsNullOrWhiteSpace(tcSO3Filename1)) && File.Exists(lcFilePath + tcSO3Filename1))
                uplloadfileto_Ldserver(lcFilePath, tcSO3Filename1);

            if (!(string.IsNullOrWhiteSpace(tcSO3Filename2)) && File.Exists(lcFilePath + tcSO3Filename2))
                uplloadfileto_Ldserver(lcFilePath, tcSO3Filename2);

            if (!(string.IsNullOrWhiteSpace(tcSO3Filename3)) && File.Exists(lcFilePath + tcSO3Filename3))
                uplloadfileto_Ldserver(lcFilePath, tcSO3Filename3);



            lcOutputLocation = tcOutputlocation.DirPath;

            try
            {
                lcOracletransaction = lcLdClassLib.gcConn.BeginTransaction();

                var lcOralceCmd = new OracleCommand();
                lcOralceCmd.Parameters.Clear();
                lcOralceCmd.CommandType = CommandType.StoredProcedure;

                lcOralceCmd.Connection = lcLdClassLib.gcConn;
                lcOralceCmd.Transaction = lcOracletransaction;


                // The operation is trimmed before each comparison, so " c " matches, but the match
                // is case-sensitive. Only "c" passes the SO3 file names to the procedure.
                if (tcOpration.Trim() == "c")
                {
                    lcProcName = "major.pr_cdsl_so3";

                    lcDbCmd = gcDataBase.GetStoredProcCommand(lcProcName);
                    gcDataBase.AddInParameter(lcDbCmd, "@tcfirmno", DbType.String, lcCurrUserObj.FirmNumber);
                gcDataBase.AddInParameter(lcDbCmd, "@tcyear", DbType.String, lcCurrUserObj.FinancialYear);

                gcDataBase.AddInParameter(lcDbCmd, "@tc_exchcode", DbType.String, tcExchange);
                gcDataBase.AddInParameter(lcDbCmd, "@tc_series", DbType.String, tcBooktypeCode);

                gcDataBase.AddInParameter(lcDbCmd, "@tn_settno", DbType.Decimal, tcSettlement);

                gcDataBase.AddInParameter(lcDbCmd, "@tc_so3_filename", DbType.String, tcSO3Filename);
                gcDataBase.AddInParameter(lcDbCmd, "@tc_price_filename", DbType.String, tcDeliveryFileName);
                gcDataBase.AddInParameter(lcDbCmd, "@tc_ldgrid_path", DbType.String, tcmainfilename);
                gcDataBase.AddInParameter(lcDbCmd, "@tc_outputlocation", DbType.String, lcOutputLocation);
                gcDataBase.AddInParameter(lcDbCmd, "@tc_so3_filename1", DbType.String, tcSO3Filename1);
                gcDataBase.AddInParameter(lcDbCmd, "@tc_so3_filename2", DbType.String, tcSO3Filename2);
                gcDataBase.AddInParameter(lcDbCmd, "@tc_so3_filename3", DbType.String, tcSO3Filename3);
                }
                else if (tcOpration.Trim() == "GENERATE_ALL_CDSL_DOCUMENTS")
                {
                    lcProcName = "ii.pr_generate_docs";

                    lcDbCmd = gcDataBase.GetStoredProcCommand(lcProcName);
                    lcDbCmd = gcDataBase.GetStoredProcCommand(lcProcName);
                    gcDataBase.AddInParameter(lcDbCmd, "@tcfirmno", DbType.String, lcCurrUserObj.FirmNumber);
                    gcDataBase.AddInParameter(lcDbCmd, "@tcyear", DbType.String, lcCurrUserObj.FinancialYear);

                    gcDataBase.AddInParameter(lcDbCmd, "@tc_exchcode", DbType.String, tcExchange);
                    gcDataBase.AddInParameter(lcDbCmd, "@tc_series", DbType.String, tcBooktypeCode);

                    gcDataBase.AddInParameter(lcDbCmd, "@tn_settno", DbType.Decimal, tcSettlement);

                    gcDataBase.AddInParameter(lcDbCmd, "@tc_price_filename", DbType.String, tcDeliveryFileName);

                    gcDataBase.AddInParameter(lcDbCmd, "@tc_ldgrid_path", DbType.String, tcmainfilename);
                    gcDataBase.AddInParameter(lcDbCmd, "@tc_outputlocation", DbType.String, lcOutputLocation);

                }
                else if (tcOpration.Trim() == "GENERATE_DELIVERY_DOCUMENTS")
                {
                    lcProcName = "ii.pr_generate_del_docs";

                    lcDbCmd = gcDataBase.GetStoredProcCommand(lcProcName);
                    gcDataBase.AddInParameter(lcDbCmd, "@tcfirmno", DbType.String, lcCurrUserObj.FirmNumber);
                    gcDataBase.AddInParameter(lcDbCmd, "@tcyear", DbType.String, lcCurrUserObj.FinancialYear);

                    gcDataBase.AddInParameter(lcDbCmd, "@tc_exchcode", DbType.String, tcExchange);
                    gcDataBase.AddInParameter(lcDbCmd, "@tc_series", DbType.String, tcBooktypeCode);

                    gcDataBase.AddInParameter(lcDbCmd, "@tn_settno", DbType.Decimal, tcSettlement);

                    gcDataBase.AddInParameter(lcDbCmd, "@tc_price_filename", DbType.String, tcDeliveryFileName);
                    gcDataBase.AddInParameter(lcDbCmd, "@tc_ldgrid_path", DbType.String, tcmainfilename);
                    gcDataBase.AddInParameter(lcDbCmd, "@tc_outputlocation", DbType.String, lcOutputLocation);

                }
             
                else
                    throw new Exception("Invalid Operation");

                gcDataBase.ExecuteNonQuery(lcDbCmd);

                lcRetMess = lcOutputLocation;
                lcOracletransaction.Commit();

                if (ErrorHelper.HasError(lcInitResult))
                    throw new Exception(lcInitResult);

                lcOracletransaction.Dispose();
                lcDbCmd.Dispose();

            }
            catch (Exception ex)
            {
                lcRetMess = ex.Message;

            }
            finally
            {
                if (lcDbCmd != null)
                    lcDbCmd.Dispose();

            }
            return lcRetMess;
        }


        /// <summary>
        /// Runs prd.pr_stock_movement with firm, year, exchange, series and settlement only. No
        /// output folder is sent, and p10SuccessRecord is returned on success.
        /// </summary>
        public string GetProductStockMovement(string tcExchange, string tcBooktypeCode, Int32 tcSettlement
                , Model.GetDirPath tcOutputlocation
)
        {
            string lcRetMess = String.Empty;
            DbCommand lcDbCmd = null;
            string lcProcName = String.Empty;
            string lcErrorMessage = string.Empty;
            string lcOutputLocation = string.Empty;
            OracleTransaction lcOracletransaction = null;

            try
            {
                string lcFilePath = bllBase.getDownloadPath();

                string lcFileName = p157ProductStockMovement;

                dalLDClassLibrary dalLd = new dalLDClassLibrary(lcCurrUserObj);
                dalLd.OptionHistory("2", lcFileName, 22430, "File Name is : #~#", "", "", 0, true);


                // Initconnection's result is checked only after the procedure has run; a flagged
                // result then replaces the success text with the error message.
                string lcInitResult = DBConnection.Initconnection(this.lcCurrUserObj, lcLdClassLib, "");

                lcProcName = "prd.pr_stock_movement";

                lcDbCmd = gcDataBase.GetStoredProcCommand(lcProcName);
                gcDataBase.AddInParameter(lcDbCmd, "@tcfirmno", DbType.String, lcCurrUserObj.FirmNumber);
                gcDataBase.AddInParameter(lcDbCmd, "@tcyear", DbType.String, lcCurrUserObj.FinancialYear);
                gcDataBase.AddInParameter(lcDbCmd, "@tc_exchcode", DbType.String, tcExchange);
                gcDataBase.AddInParameter(lcDbCmd, "@tc_series", DbType.String, tcBooktypeCode);
                gcDataBase.AddInParameter(lcDbCmd, "@tn_settno", DbType.Decimal, tcSettlement);

                int lnRowsAffected = gcDataBase.ExecuteNonQuery(lcDbCmd);

                lcRetMess = p10SuccessRecord;
                // No transaction is begun in this method, so this commit and the dispose below are
                // skipped by their null checks.
                if (lcOracletransaction != null)
                    lcOracletransaction.Commit();

                if (ErrorHelper.HasError(lcInitResult))
                    throw new Exception(lcInitResult);

                if (lcOracletransaction != null)
                    lcOracletransaction.Dispose();
                lcDbCmd.Dispose();


            }
            catch (Exception ex)
            {
                lcRetMess = ex.Message;

            }
            finally
            {
                if (lcDbCmd != null)
                    lcDbCmd.Dispose();

            }
            return lcRetMess;

        }


        /// <summary>
        /// Builds its own OracleCommand on gcConn instead of going through gcDataBase. It depends
        /// on the connection already prepared, because it does not call Initconnection itself.
        /// </summary>
        public string GetNoDeliveryDetails(string tcFilename, DateTime tdTransDate, string tcExchange, string tcBookCode, string tcBookType, Int32 tcSettlement, string lcmainfilename
               , Model.GetDirPath tcOutputlocation
)
        {
            string lcRetMess = String.Empty;
            string lcProcName = String.Empty;
            string lcOutputLocation = string.Empty;

            OracleTransaction lcOracletransaction = null;

            string lcFilePath = bllBase.getDownloadPath();

            string lcFileName = p111ContractNote;

            dalLDClassLibrary dalLd = new dalLDClassLibrary(lcCurrUserObj);
            dalLd.OptionHistory("146", lcFileName, 2424, "File Name is : #~#", "", "", 0, true);



            // Upload errors are thrown before the try, while errors after it are returned as the
            // message text.
            ftpservertransfer.WebRequestput.Serverfileupload("", lcFilePath + tcFilename, tcFilename, lcLdClassLib);
            string lcInitResult = lcLdClassLib.gcErrormessage;
            if (ErrorHelper.HasError(lcInitResult))
                throw new Exception(lcInitResult);


            lcOutputLocation = tcOutputlocation.DirPath;
            // Created outside the try, so a closed or null gcConn throws to the caller rather than
            // being returned as text.
            var lcOralceCmd = lcLdClassLib.gcConn.CreateCommand();

            try
            {
                lcOracletransaction = lcLdClassLib.gcConn.BeginTransaction();


                // Exchange "FE" selects a different delivery procedure; every other exchange code,
                // including null, uses transact.pr_cdsl_delivery.
                if (tcExchange == "FE")
                {
                    lcProcName = "transact.pr_cash.delnot";
                }
                else
                {
                    lcProcName = "transact.pr_cdsl_delivery";
                }
                lcOralceCmd.CommandText = lcProcName;
                lcOralceCmd.CommandType = CommandType.StoredProcedure;
                lcOralceCmd.Transaction = lcOracletransaction;

                // OracleCommand binds parameters by position unless BindByName is set, so the
                // order of these Add calls must match the procedure's argument order.
                var lcParaFirmno = lcOralceCmd.Parameters.Add(new OracleParameter("@tcfirmno", OracleDbType.Varchar2, lcCurrUserObj.FirmNumber, ParameterDirection.Input));
                var lcParaYear = lcOralceCmd.Parameters.Add(new OracleParameter("@tcyear", OracleDbType.Varchar2, lcCurrUserObj.FinancialYear, ParameterDirection.Input));
                var lcParaExChageCode = lcOralceCmd.Parameters.Add(new OracleParameter("@tc_exchcode", OracleDbType.Varchar2, tcExchange, ParameterDirection.Input));
                var lcParaBookTyeCode = lcOralceCmd.Parameters.Add(new OracleParameter("@tc_booktype", OracleDbType.Varchar2, tcBookType, ParameterDirection.Input));
                var lcParaBookCode = lcOralceCmd.Parameters.Add(new OracleParameter("@tc_bookcode", OracleDbType.Varchar2, tcBookCode, ParameterDirection.Input));
                var lcParTrSettNo = lcOralceCmd.Parameters.Add(new OracleParameter("@tn_settno", OracleDbType.Decimal, tcSettlement, ParameterDirection.Input));
                // Same gdTransDateFormat round trip as getBasketBreakup, passed as
                // OracleDbType.Date.
                var lcParaTrdate = lcOralceCmd.Parameters.Add(new OracleParameter("@tn_trdate", OracleDbType.Date, Convert.ToDateTime(tdTransDate.ToString(gdTransDateFormat)), ParameterDirection.Input));
                var lcParaCSVFile = lcOralceCmd.Parameters.Add(new OracleParameter("@tc_price_filename", OracleDbType.Varchar2, tcFilename, ParameterDirection.Input));
                var lcPara3BTemplateFile = lcOralceCmd.Parameters.Add(new OracleParameter("@tc_ldgrid_path", OracleDbType.Varchar2, lcmainfilename, ParameterDirection.Input));
                var lcParatcOutput = lcOralceCmd.Parameters.Add(new OracleParameter("@tc_outputlocation", OracleDbType.Varchar2, lcOutputLocation, ParameterDirection.Input));

                lcOralceCmd.ExecuteNonQuery();

                lcRetMess = lcOutputLocation;
                lcOracletransaction.Commit();
                if (ErrorHelper.HasError(lcInitResult))
                    throw new Exception(lcInitResult);

                lcOracletransaction.Dispose();
                lcOralceCmd.Dispose();

            }
            catch (Exception ex)
            {
                lcRetMess = ex.Message;

            }
            return lcRetMess;

        }


        /// <summary>
        /// Delegates to genfunction.IllquidScrip with the shared library and throws if
        /// gcErrormessage is flagged. It rethrows rather than returning an error text, and
        /// DBConnection.Kill runs in every case.
        /// </summary>
        public DataTable IllquidScrip(DateTime tdStartDate, DateTime tdEndDate)
        {
            DataTable dt = new DataTable();
            string lcRetMess = String.Empty;
            string lcErrorMessage = string.Empty;

            try
            {
                var objGen = new genericfunctions.genfunction();
                dt = objGen.IllquidScrip(tdStartDate, tdEndDate, lcLdClassLib);

                lcErrorMessage = lcLdClassLib.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                    throw new Exception(lcErrorMessage);
            }
            catch (Exception exp)
            {
                lcRetMess = exp.Message;
                throw exp;
            }
            finally
            {
                DBConnection.Kill(lcLdClassLib);
            }
            return dt;
        }


        /// <summary>
        /// Runs an inline query over the date range and returns the rows. It returns null, with no
        /// exception, when the connection is not open or the query fails. Only the
        /// closed-connection path sets gcErrormessage explicitly.
        /// </summary>
        public DataTable GetAuditMFNotionalDetails(DateTime tdStartDate, DateTime tdEndDate)
        {

            DataTable dt = new DataTable();

            string lcRetMess = String.Empty;
            string lcErrorMessage = string.Empty;
            string sqlstr = string.Empty;
            bool bConnStatus = false;

            // Refuses to run unless gcConn reports Open, because this method never calls
            // Initconnection itself.
            bConnStatus = (lcLdClassLib.gcConn.State == System.Data.ConnectionState.Open);                      //Checking for Database connection
            if (!bConnStatus)
            {
                lcLdClassLib.gcErrormessage = p163DatabaseConnectionCreationError;
                return null;
            }


            try
            {


                // The first CTE keeps only rows whose BUYSELL, computed as SIGN(NETAMT) times -1,
                // equals -1, grouped per settlement, book, holder, ISIN, purpose and counter.
                sqlstr = "with butterfly_base as (";
                sqlstr = sqlstr + " select * from (select tradedetail.EXCONSETT,trim(tradedetail.bookcode) as BOOKCODE,SIGN(NETAMT)*-1 BUYSELL,sum(ROUND(B.BRKAMT)) as BROKAGE,m.CLICODE from TRANS160 m,usrweb.trado b,triiec.do_import_cli tradedetail where3a,tradedetail.constcode2*6-5 holderid,tradedetail.isin isin,";
                // Derivation: index1 A or F with index2 8 or 9 gives purpose 'F' and a null
                // counter. Index1 A or F otherwise gives 'P' with counter index1. Index1 H with
                // index2 8 or 9 gives 'P' with counter 'H', and all other rows get nulls.
                sqlstr = sqlstr + "case when index1 in('A','F') then case when tradedetail.index1 in('A','F','H') and tradedetail.index2 in(8, 9) then 'F' else 'P' end else case when tradedetail.index1 in('A','F','H') and tradedetail.index2 in(8, 9) then 'P' else null end end purpose,case when index1 in('A','F') then case when tradedetail.index1 in('A','F','H') and tradedetail.index2 in(8, 9) then null else tradedetail.index1 end else case when tradedetail.index1 in('A','F','H') and tradedetail.index2 in(8, 9) then tradedetail.index1 else null end end counter";
                sqlstr = sqlstr + " from triiec.do_import_cli tradedetail left join triiec.do_import_cli1 tradedetail1 on(tradedetail.c1=tradedetail1.c1)b where tradedetail1.contractno=b.clearingref and tradedetail1.fileid=b.ldgrfile and tradedetail1.sno>0 and tradedetail1.finrecno>0 ";
                // The dates are inserted as quoted text formatted with gdTransDateFormat, so the
                // database session must read that format as a date for the range to match.
                sqlstr = sqlstr + "  and tradedetail.trdate between '" + tdStartDate.ToString(gdTransDateFormat) + "'";
                sqlstr = sqlstr + " and '" + tdEndDate.ToString(gdTransDateFormat) + "'";
                // The second CTE numbers the rows and joins each row to the next one by id, so
                // every output row compares a row (last) with its successor (this). The final
                // filter keeps pairs with the same ISIN, and the same holder or holder equal to
                // the client code, where sign(last_buysell) is below sign(sum_brokage) or that sum
                // is zero.
                sqlstr = sqlstr + " group by tradedetail.EXCONSETT,tradedetail.constcode2,tradedetail.bookcode, tradedetail.isin, SIGN(NETAMT),tradedetail1.clicode,m.CLICODE,case when index1 in('A','F') then case when tradedetail.index1 in('A','F','H') and tradedetail.index2 in(8, 9) then 'F' else 'P' end else case when tradedetail.index1 in('A','F','H') and tradedetail.index2 in(8, 9) then 'P' else null end end,case when index1 in('A','F') then case when tradedetail.index1 in('A','F','H') and tradedetail.index2 in(8, 9) then null else tradedetail.index1 end else case when tradedetail.index1 in('A','F','H') and tradedetail.index2 in(8, 9) then tradedetail.index1 else null end end order by 1) where buysell=-1), "
                    + " butterfly_derived as ( select *   from(  select count(*) over (partition by EXCONSETT, earlier.clicode, earlier.isin, earlier.counter, earlier.purpose) BUYER_SELLER_CLICOUNT,   count(*) over (partition by EXCONSETT, earlier.clicode, earlier.isin, earlier.counter, earlier.purpose) SAME_AS_HOLDER, "
                    + " sum(earlier.BUYSELL ) over(partition by EXCONSETT,earlier.BOOKCODE, earlier.clicode, earlier.constcode2, earlier.isin, earlier.counter, earlier.purpose) sum_brokage,   last.id,this.id thisid, last.EXCONSETT last_EXCONSETT, this. EXCONSETT thid, last.clicode last_ben, this.clicode thisclicode, last.holderid last_holderid, this.holderid thisholderid, last.isin last_isin, this.isin thisisin, last.counter last_counter,   this.counter thiscounter,  this.purpose purpose, last.purpose last_purpose,last.BOOKCODE last_book,this.BOOKCODE this_book,last.BUYSELL last_buysell, this.BUYSELL this_buysell   from (select row_number() over( order by EXCONSETT,BOOKCODE,holderid, isin,  counter, purpose,clicode ) id, butterfly_base.* from butterfly_base) last   left join (select row_number() over(order by EXCONSETT,BOOKCODE, holderid,isin, counter,purpose, clicode ) id, do_brokage_import_cli.* from butterfly_base do_brokage_import_cli) this on last.id = this.id-1 )   ) "
                    + " SELECT * FROM butterfly_derived where (last_holderid=thisholderid or (last_holderid=thisclicode and SAME_AS_HOLDER<>0))  AND (last_isin=thisisin) and (sign(last_buysell)<sign(SUM_BROKAGE) OR SUM_BROKAGE=0) ";



                // The adapter is stored on the shared library object, so it stays reachable from
                // there after the method returns.
                lcLdClassLib.moDataadapter = new OracleDataAdapter(sqlstr,lcLdClassLib.gcConn);
                int lnresult = lcLdClassLib.moDataadapter.Fill(dt);

                // The row count is appended to p10SuccessRecord, so three rows produce that text
                // followed by "3". The HasError check then decides whether that text counts as an
                // error.
                lcLdClassLib.gcErrormessage = p10SuccessRecord + dt.Rows.Count.ToString();
                lcErrorMessage = lcLdClassLib.gcErrormessage;

                if (ErrorHelper.HasError(lcErrorMessage))
                    throw new Exception(lcErrorMessage);

                


            }
            catch (Exception exp)
            {
                lcRetMess = exp.Message;
                // Any failure, including a query error, becomes a null return; the exception text
                // is kept only in a local.
                return null;

            }
            finally
            {
                // Runs even on the early-null path inside the try, so every call here ends with
                // DBConnection.Kill on the shared object.
                DBConnection.Kill(lcLdClassLib);
            }


            return dt;
        }// endof function GetAuditMFNotionalDetails
    }
}
