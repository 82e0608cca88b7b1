/*
 * Drives exchange, depository and bank file conversions and a few lookups. Most public methods
 * follow one sequence: record the action through dalLDClassLibrary.OptionHistory with a short
 * query text and a numeric code, and build file paths from bllBase.getDownloadPath. They then hand
 * the work to an external conversion component together with this.gcServer, read
 * gcServer.gcErrormessage afterwards and throw when ErrorHelper.HasError accepts it, and call
 * DBConnection.Kill(gcServer) in a finally block. Two methods run Oracle stored procedures
 * directly on gcServer.gcConn. Two others build SQL text whose caller-supplied literals pass
 * through EscapeSqlLiteral.
 */
using System;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using Ldcommon;

using Model;
using ftpservertransfer;
namespace DAL
{
    public partial class dalImportHairCut : DalDispose
    {
        #region  SEBI ENHANCED

        /// <summary>
        /// Asks the Sp_nsdl_non_poa procedure to write a non-POA export file, then downloads it
        /// into the local download folder. The generated file name comes back through
        /// tcSpicePOAFile. It is assigned before the procedure runs, so the caller holds the name
        /// even when a later step fails. An exception whose message HasError accepts is raised
        /// again as a new Exception. Otherwise the method returns an empty string.
        /// </summary>
        public string getNonPOARegistration(string tcExchange, string tcDpId, string tcPOAId, out string tcSpicePOAFile, GetDirPath tcOutputlocation)
        {
            tcSpicePOAFile = null;
            string lcErrormsg = string.Empty;
            try
            {
                string lcDownloadpath = bllBase.getDownloadPath();
                string lcLogString = DBConnection.Initconnection(this.gcUser, this.gcServer, "");

                // A fresh Guid makes the file name unique per call, so concurrent exports cannot
                // overwrite each other. The name is "NONPOA" plus the 36-character hyphenated Guid
                // plus ".txt", and the same name is used by the procedure and the download.
                string lcSPicePOAfile = "NONPOA" + System.Guid.NewGuid().ToString() + ".txt";
                tcSpicePOAFile = lcSPicePOAfile;

                string cmdTextnonpoaexport = "Sp_nsdl_non_poa";

                // The command is created on gcServer.gcConn after Initconnection above. The
                // connection therefore has to be set up before this line runs.
                OracleCommand cmd = gcServer.gcConn.CreateCommand();
                cmd.CommandText = cmdTextnonpoaexport;
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new OracleParameter("pc_firm_number", OracleDbType.Varchar2)).Value = gcUser.FirmNumber;
                cmd.Parameters.Add(new OracleParameter("pc_financial_year", OracleDbType.Varchar2)).Value = gcUser.FinancialYear;
                cmd.Parameters.Add(new OracleParameter("pc_export_broker1", OracleDbType.Varchar2)).Value = tcExchange;
                cmd.Parameters.Add(new OracleParameter("pc_depository_id", OracleDbType.Varchar2)).Value = tcDpId;
                // Only the bare file name is passed here. The directory goes separately in
                // pc_output_loc, taken from tcOutputlocation.DirPath.
                cmd.Parameters.Add(new OracleParameter("pc_output_path_name", OracleDbType.Varchar2)).Value =
                    lcSPicePOAfile;
                cmd.Parameters.Add(new OracleParameter("pc_output_loc", OracleDbType.Varchar2)).Value =
                    tcOutputlocation.DirPath;
                cmd.Parameters.Add(new OracleParameter("pc_poa_id", OracleDbType.Varchar2)).Value = tcPOAId;

              
                cmd.ExecuteNonQuery();

                // The download is addressed by the same generated name. The local target is the
                // download path with the name appended directly, with no separator inserted. Any
                // failure is reported through gcServer.gcErrormessage, which is checked next,
                // rather than by an exception.
                WebRequestput.Serverfiledownload("", lcSPicePOAfile, "", lcDownloadpath + lcSPicePOAfile, this.gcServer);
                string mc_errormsg = this.gcServer.gcErrormessage;

                if (ErrorHelper.HasError(mc_errormsg))
                {
                    throw new Exception(mc_errormsg);
                }
            }
            catch (Exception er)
            {
                string mc_errormsg = er.Message;
                if (ErrorHelper.HasError(mc_errormsg)) throw new Exception(mc_errormsg);
            }
            return "";
        }

        #endregion

        /// <summary>
        /// Doubles every single quote so a value can sit inside a quoted SQL literal. For example,
        /// O'Neil becomes O''Neil. A null input gives null, which string concatenation turns into
        /// an empty literal ''.
        /// </summary>
        private static string EscapeSqlLiteral(string tcValue)
        {
            return tcValue == null ? null : tcValue.Replace("'", "''");
        }

        /// <summary>
        /// Returns the distinct exchange codes from exchangeindb rows with no book type, together
        /// with the active download exchanges kept as defaults. UNION removes duplicates between
        /// the two branches. The command is disposed in finally even when execution throws.
        /// </summary>
        public DataSet GetExGroupMast()
        {

            DataSet ds = new DataSet();
            DbCommand lcComm = null;
            string lcQuery = string.Empty;
            try
            {
                lcQuery = "select exchange from exchangeindb where booktype is null";
                lcQuery += " union select defaultvalue exchange from truendsedefaults";
                lcQuery += " where firmnumber is null";
                lcQuery += " and defaultgroup='TRUEND_POS_DOWNLOAD'";
                lcQuery += " and defaultcode in('EXCHG_BSE','EXCHG_NSE','EXCHG_MCX','EXCHG_NCX','EXCHG_MCD')";
                lcQuery += " and activeyn='Y' and sequencenumber<>9999";
                // This condition follows the WHERE of the second SELECT, so it filters only the
                // truendsedefaults branch and not the exchangeindb rows.
                lcQuery = lcQuery + " and (firmnumber is null or firmnumber='" + EscapeSqlLiteral(gcUser.FirmNumber) + "')";

                // The raw SELECT is passed through DBHelper.QueryCreator, and a cursor parameter
                // named io_cursor is added. ExecuteDataSet then fills the DataSet from that
                // command.
                string lcQueryCreate = DBHelper.QueryCreator(new string[] { lcQuery });

                lcComm = gcDatabase.GetSqlStringCommand(lcQueryCreate);
                DBHelper.AddCursor(ref lcComm, "io_cursor");

                ds = gcDatabase.ExecuteDataSet(lcComm);

            }
            finally
            {
                if (null != lcComm)
                {
                    lcComm.Dispose();
                }
            }
            return ds;
        }

        /// <summary>
        /// Compares an exchange OTR file with a locally generated one by delegating to
        /// Exchangeexport.OtrFilecomparision. Both file names are resolved against the download
        /// path.
        /// </summary>
        public DataSet OtrFilecomparision(string tcExchangeOtrFile, string tcLdOtrFile)
        {
            DataSet loDs = new DataSet();
            Bse6a7a_Otr_cpdeals.Exchangeexport loobj = new Bse6a7a_Otr_cpdeals.Exchangeexport();
            try
            {

                string lcSaveStr = "select 'X' from dual";
                dalLDClassLibrary loDalsave = new dalLDClassLibrary(this.gcUser);
                loDalsave.OptionHistory("OnlinetickExchange", lcSaveStr, 1704, "X", "", "", 0, true, 1);

                string lcDownloadPath = string.Empty;

                // Any error is reported through gcServer.gcErrormessage instead of an exception,
                // so it is read right after the call and turned into a thrown Exception. The
                // variable named lcDownloadPath holds that message, not a path.
                loDs = loobj.OtrFilecomparision(0, this.gcServer, bllBase.getDownloadPath() + tcExchangeOtrFile, bllBase.getDownloadPath() + tcLdOtrFile);
                lcDownloadPath = this.gcServer.gcErrormessage;

                if (ErrorHelper.HasError(lcDownloadPath))
                {
                    throw new Exception(lcDownloadPath);
                }
            }
            finally
            {
                // Kill runs and the comparison object is disposed on every exit path, including
                // when the error check above throws.
                DBConnection.Kill(this.gcServer);

                loobj.Dispose();
                loobj = null;
            }
            return loDs;
        }

        /// <summary>
        /// Looks up the member ship code for one firm and exchange from truendsedefaults and
        /// returns the matching rows as a DataTable. p_Error receives gcServer.gcErrormessage on
        /// every call that reaches the query, success included. The finally block calls Kill before
        /// the value is returned.
        /// </summary>
        public DataTable getMemberShipCode(string tcExchange, ref string p_Error)
        {
            DataTable loDtable = null;
            string lcquery = string.Empty;
            try
            {


                string query = "select 'X' from dual where '" + EscapeSqlLiteral(tcExchange) + "'='NSE'";
                dalLDClassLibrary dalsave = new dalLDClassLibrary(this.gcUser);
                dalsave.OptionHistory("OnlinetickExchange", query, 1704, "X", "", "", 0, true, 1);


                lcquery = "SELECT defaultvalue as mem_shipcode FROM truendsedefaults ";
                lcquery += "WHERE defaultgroup = 'MOD_BGRPIMPEXP' ";
                lcquery += "AND defaultcode = 'MEMBER_SHIP_CODE' ";
                lcquery += "AND UPPER (activeyn) = 'Y' ";
                lcquery += "AND (sequencenumber <> 9999 OR sequencenumber IS NULL) ";
                lcquery = lcquery + "AND firmnumber = '" + EscapeSqlLiteral(gcUser.FirmNumber) + "' ";
                // tcExchange is compared with the upper-cased concatenation of the firm number and
                // the exchange column. The caller must pass both joined together, for example firm
                // 01 and exchange NSE as "01NSE", not the exchange code alone.
                lcquery = lcquery + "AND UPPER(firmnumber || exchange) = '" + EscapeSqlLiteral(tcExchange) + "' ";
                lcquery = lcquery + "AND financialyear = '" + EscapeSqlLiteral(gcUser.FinancialYear) + "' ";


                loDtable = gcServer.Ld_Datatable(lcquery);
                p_Error = this.gcServer.gcErrormessage;

                if (ErrorHelper.HasError(p_Error))
                {
                    throw new Exception(p_Error);
                }

                return loDtable;
            }
            finally
            {
                DBConnection.Kill(this.gcServer);
            }
        }

        /// <summary>
        /// Converts a BSE file from the download folder through DematInsert.Rcbdlconversion and
        /// returns the resulting table. The name of the file produced for import comes back through
        /// tcFiletoimport.
        /// </summary>
        public DataTable getRCBDLConversion(string tcFilename, string tcExchangecode, string tcBooktypecode,
                                            int tnSettlement,
                                            DateTime tdTransactiondate, string tcBooktype, string tcDepository, string tcExchangeOperation,
                                            int tnDirectpayoutallocation, string tcNsdlbooktype, string tcCdslbooktype, out string tcFiletoimport, DateTime tdPayoutdate,
                                            GetDirPath tcOutputlocation, int tnCommonFormat)
        {
            
            tcFiletoimport = null;
            DataTable loDTable = new DataTable();
            try
            {
                // The transaction date is formatted with the current culture as a two-digit day,
                // abbreviated month name and four-digit year. The resulting text is only the query
                // recorded by OptionHistory under code 997.
                string lcSaveStr = "select '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' from dual where 'BSE'='BSE' ";

                dalLDClassLibrary loDalsave = new dalLDClassLibrary(this.gcUser);
                loDalsave.OptionHistory("OnlinetickExchange", lcSaveStr, 997, "X", "", "", 0, true, 1);


                string lcErrormsg = string.Empty;
                string lcDownloadPath = bllBase.getDownloadPath();
                int lnTime = 0;
                string lcOutputLocation = tcOutputlocation.DirPath;
                string lcDesignFileName = "BSEDESIGNFILENAME";

                DematInsertion.DematInsert lobj2=new DematInsertion.DematInsert();
                Ldcommon.ldclasslibrary  lobj=new Ldcommon.ldclasslibrary();
                Ldcommon.ldclasslibrary objAldeRia = new Ldcommon.ldclasslibrary();
                // The source path is the download path with tcFilename appended directly. The same
                // download path is also passed as the working folder. Besides gcServer, the
                // converter receives two separate ldclasslibrary instances, and both are passed in
                // explicitly.
                loDTable = lobj2.Rcbdlconversion(lnTime, tcExchangecode, tcBooktypecode, tnSettlement, this.gcServer,
                                                 (lcDownloadPath + tcFilename),
                                                 tdTransactiondate, lcDownloadPath, lcDesignFileName,
                                                 tcBooktype, tcDepository, tcExchangeOperation, out tcFiletoimport, tnDirectpayoutallocation, tcNsdlbooktype, tcCdslbooktype,
                                                 objAldeRia, lobj, tdPayoutdate, tnCommonFormat);
                lcErrormsg = this.gcServer.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormsg))
                {
                    throw new Exception(lcErrormsg);
                }


            }
            finally
            {
                DBConnection.Kill(this.gcServer);
            }
            return loDTable;

        }


        /// <summary>
        /// Converts an NSE PRN file through DematInsert.dematprnconversion. Unlike the other
        /// converters it yields two import file names, one for CDSL and one for NSDL. tcFiletype is
        /// passed through to the converter.
        /// </summary>
        public DataTable getNSEPrnFile(string tcFilename, string tcExchangecode, string tcBooktypecode,
                                       int tnSettlement,
                                       DateTime tdTransactiondate, string tcBooktype, string tcExchangeOperation, string tcFiletype,
                                       int tnDirectpayoutallocation, string tcNsdlbooktype, string tcCdslbooktype,
                                       out string tcCdslFiletoimport, out string tcNsdlFiletoImport, DateTime tdPayoutdate, GetDirPath tcOutputlocation)
        {

            tcCdslFiletoimport = null;
            tcNsdlFiletoImport = null;
            DataTable loDTable = new DataTable();
            try
            {
                // The recorded text embeds the transaction date and is logged under code 1151.
                string lcSaveStr = "select '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' from dual where 1=1 ";

                dalLDClassLibrary loDalsave = new dalLDClassLibrary(this.gcUser);
                loDalsave.OptionHistory("OnlinetickExchange", lcSaveStr, 1151, "X", "", "", 0, true, 1);


                string lcErrormsg = string.Empty;
                string lcDownloadPath = bllBase.getDownloadPath();
                int lnTime = 0;
                string lcOutputLocation = tcOutputlocation.DirPath;
                string lcDesignFileName = "BSEDESIGNFILENAME";

                DematInsertion.DematInsert lobj2 = new DematInsertion.DematInsert();
                Ldcommon.ldclasslibrary lobj = new Ldcommon.ldclasslibrary();
                Ldcommon.ldclasslibrary objAldeRia = new Ldcommon.ldclasslibrary();
                // Errors from the converter surface only through gcServer.gcErrormessage, which is
                // checked below. A non-empty table can therefore still be followed by a thrown
                // exception.
                loDTable = lobj2.dematprnconversion(lnTime, tcExchangecode, tcBooktypecode, tnSettlement, this.gcServer,
                                                 (lcDownloadPath + tcFilename),
                                                 tdTransactiondate, lcDownloadPath, lcDesignFileName,
                                                 tcBooktype, tcExchangeOperation, out tcCdslFiletoimport, out tcNsdlFiletoImport, tnDirectpayoutallocation, tcNsdlbooktype,
                                                 tcCdslbooktype, tcFiletype, objAldeRia,
                                                 lobj, tdPayoutdate);
                
                lcErrormsg = this.gcServer.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormsg))
                {
                    throw new Exception(lcErrormsg);
                }
            }
            finally
            {
                DBConnection.Kill(this.gcServer);
            }
            return loDTable;

        }

        /// <summary>
        /// Converts a file through DematInsert.Arbdlconversion with the same inputs as the RCBDL
        /// path. The payout date is passed last, and there is no common-format flag.
        /// </summary>
        public DataTable getARBDLConversion(string tcFilename, string tcExchangecode, string tcBooktypecode,
                                            int tnSettlement, DateTime tdTransactiondate, string tcBooktype, string tcDepository, string tcExchangeOperation, int tnDirectpayoutallocation, string tcNsdlbooktype,
                                            string tcCdslbooktype, DateTime tdPayoutDate, out string tcFiletoimport, GetDirPath tcOutputlocation)
        {
            
            tcFiletoimport = null;
            DataTable loDTable = new DataTable();
            try
            {
                string lcSaveStr = "select '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' from dual where 1=1 ";

                dalLDClassLibrary loDalsave = new dalLDClassLibrary(this.gcUser);
                loDalsave.OptionHistory("OnlinetickExchange", lcSaveStr, 1960, "X", "", "", 0, true, 1);


                string lcErrormsg = string.Empty;
                string lcDownloadPath = bllBase.getDownloadPath();
                int lnTime = 0;
                
                string lcOutputLocation = tcOutputlocation.DirPath;
                string lcDesignFileName = "BSEDESIGNFILENAME";

                DematInsertion.DematInsert lobj2 = new DematInsertion.DematInsert();
                Ldcommon.ldclasslibrary lobj = new Ldcommon.ldclasslibrary();
                Ldcommon.ldclasslibrary objAldeRia = new Ldcommon.ldclasslibrary();
                // The converter fills tcFiletoimport through its out parameter. That value is what
                // the caller receives when no error is reported.
                loDTable = lobj2.Arbdlconversion(lnTime, tcExchangecode, tcBooktypecode, tnSettlement, this.gcServer,
                                                 (lcDownloadPath + tcFilename),
                                                 tdTransactiondate, lcDownloadPath, lcDesignFileName,
                                                 tcBooktype, tcDepository, tcExchangeOperation, out tcFiletoimport, tnDirectpayoutallocation, tcNsdlbooktype, tcCdslbooktype,
                                                 objAldeRia, lobj, tdPayoutDate);
                lcErrormsg = this.gcServer.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormsg))
                {
                    throw new Exception(lcErrormsg);
                }


            }
            finally
            {
                DBConnection.Kill(this.gcServer);
            }
            return loDTable;

        }
        /// <summary>
        /// Converts an NSE square-off file through DematInsert.NseSquareoffconversion. It passes
        /// the credit close-out, ignore-STT and common-format flags unchanged, and only one
        /// ldclasslibrary instance.
        /// </summary>
        public DataTable getNSESqOffConversion(string tcFilename, string tcExchangecode, string tcBooktypecode,
                                            int tnSettlement, DateTime tdTransactiondate, string tcBooktype,
                                            string tcExchangeOperation, int tnCreditcloseout, out string tcFiletoimport, int tnIgnoreStt,
                                            int tnCommonfileformat, GetDirPath tcOutputlocation)
        {

            DataTable loDTable = new DataTable();
            try
            {
                string lcSaveStr = "select '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' from dual where 1=1 ";

                dalLDClassLibrary loDalsave = new dalLDClassLibrary(this.gcUser);
                loDalsave.OptionHistory("OnlinetickExchange", lcSaveStr, 1271, "X", "", "", 0, true, 1);


                string lcErrormsg = string.Empty;
                string lcDownloadPath = bllBase.getDownloadPath();
                int lnTime = 0;
                string lcOutputLocation = tcOutputlocation.DirPath;
                string lcDesignFileName = "BSEDESIGNFILENAME";

                DematInsertion.DematInsert lobj2 = new DematInsertion.DematInsert();
                Ldcommon.ldclasslibrary objAldeRia = new Ldcommon.ldclasslibrary();
                // tcFiletoimport is not set before the try. It is assigned only by this call,
                // which satisfies the out parameter because the converter's matching argument is
                // itself out.
                loDTable = lobj2.NseSquareoffconversion(lnTime, tcExchangecode, tcBooktypecode, tnSettlement,
                                                        this.gcServer,
                                                        (lcDownloadPath + tcFilename),
                                                        tdTransactiondate, lcDownloadPath, lcDesignFileName,
                                                        tcBooktype, tcExchangeOperation,
                                                        objAldeRia, tnCreditcloseout, out tcFiletoimport, tnIgnoreStt,
                                                        tnCommonfileformat);
                lcErrormsg = this.gcServer.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormsg))
                {
                    throw new Exception(lcErrormsg);
                }


            }
            finally
            {
                DBConnection.Kill(this.gcServer);
            }
            return loDTable;

        }
        
        /// <summary>
        /// Turns a bank file from the download folder into a receipt import file using
        /// FrontendconvertoReceiptfile on this class. The file name produced comes back through
        /// tcFiletoimport.
        /// </summary>
        public DataTable getExtBankFileInterface(string tcFilename, string tcSeries,
                                          string tcBankcode,
                                          string tcExchange, string tcNarration1, string tcNarration2,
                                          string tcNarration3, string tcNarration4,
                                          int tnAngleselection, int tnIgnoreThirdpartychq, string tcFiletype,
                                          string tcBanktype,
                                          int tnProductcode, out string tcFiletoimport, string tcMainFilename,
                                          int tnAccountnumberpluscode, int tnPurpose, GetDirPath tcOutputlocation)
        {
            
            tcFiletoimport = null;
            DataTable loDTable = new DataTable();
            try
            {

                // The bank code is escaped before being embedded in the recorded query. tcExchange
                // is passed to OptionHistory as a separate argument under code 1410.
                string saveStr = "select '" + EscapeSqlLiteral(tcBankcode) + "' from dual where 1=1 ";
                dalLDClassLibrary dalsave = new dalLDClassLibrary(this.gcUser);
                dalsave.OptionHistory("OnlinetickExchange", saveStr, 1410, "X", tcExchange, "", 0, true, 1);


                string lcErrormsg = string.Empty;
                string lcDownloadPath = bllBase.getDownloadPath();
                int lnTime = 0;
                string lcOutputLocation = string.Empty;
                string qcOutputLocation = tcOutputlocation.DirPath;
                cashandjournal.cashjournal objCashandjournal = new cashandjournal.cashjournal();
                // The trailing literal arguments are fixed values for this entry point. The output
                // location returned by the converter is received into lcOutputLocation.
                loDTable = FrontendconvertoReceiptfile(lnTime, this.gcServer, (lcDownloadPath + tcFilename),
                                                       lcDownloadPath, out tcFiletoimport, tcSeries, tcBankcode,
                                                       tcExchange, tcNarration1, tcNarration2, tcNarration3, tcNarration4,
                                                       tnAngleselection, tnIgnoreThirdpartychq, tcFiletype, tcBanktype,
                                                       tnProductcode, tcMainFilename, tnAccountnumberpluscode, out lcOutputLocation
                                                       , 0, ""
                                                       , "", ""
                                                       , "", tnPurpose
                                                       ,0,"",0);
                lcErrormsg = this.gcServer.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormsg))
                {
                    throw new Exception(lcErrormsg);
                }

            }
            finally
            {
                DBConnection.Kill(this.gcServer);
            }
            return loDTable;

        }



        /// <summary>
        /// Uploads a local inactive-scrip file to the server and then runs Sp_conv_inactscrip on it
        /// inside a transaction. On success it returns "Import Completed Successfully". tcExch must
        /// not be null, because ToString is called on it.
        /// </summary>
        public string CopytoServerforUpdateInactScrip(string tcFilename, string tcExch, GetDirPath tcOutputlocation)
        {
            string lcError = string.Empty;

            OracleTransaction oTrans = null;
            try
            {

                string lcQuery2 = string.Empty;
                string lcOutputlocation = string.Empty;

                string lcOpening = "select '' from dual";
                dalLDClassLibrary loDalsave = new dalLDClassLibrary(this.gcUser);
                loDalsave.OptionHistory("OnlinetickExchange", lcOpening, 2505, "X", tcExch.ToString(), "", 0, true, 1);

                string lcDownloadPath = bllBase.getDownloadPath();

                string lcErrormsg_1 = string.Empty;

                

                // The upload is checked before any transaction is opened. A failed transfer
                // therefore throws without touching the database.
                ftpservertransfer.WebRequestput.Serverfileupload("", lcDownloadPath + tcFilename, tcFilename,
                                                                 this.gcServer);
                lcErrormsg_1 = this.gcServer.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormsg_1))
                {
                    throw new Exception(lcErrormsg_1);
                }

                lcOutputlocation = tcOutputlocation.DirPath;

                

                 lcQuery2 = "Sp_conv_inactscrip";

                 // The transaction is opened on the shared gcServer connection and attached to the
                 // command. The procedure's changes become permanent only at Commit.
                 oTrans = this.gcServer.gcConn.BeginTransaction();


                OracleCommand cmd2 = this.gcServer.gcConn.CreateCommand();
                cmd2.CommandText = lcQuery2;
                cmd2.CommandType = CommandType.StoredProcedure;
                cmd2.Transaction = oTrans;

                // Each parameter carries an explicit Varchar2 size: 10 for the firm number, 4 for
                // the exchange, 100 for the file name and 20 for the output location.
                cmd2.Parameters.Add(new OracleParameter("pc_firm_number", OracleDbType.Varchar2,10)).Value = this.gcUser.FirmNumber;
                cmd2.Parameters.Add(new OracleParameter("pc_exchange", OracleDbType.Varchar2,4)).Value = tcExch;
                cmd2.Parameters.Add(new OracleParameter("pc_uploadfile", OracleDbType.Varchar2,100)).Value = tcFilename;
                cmd2.Parameters.Add(new OracleParameter("pc_output_loc", OracleDbType.Varchar2,20)).Value =
                    tcOutputlocation.DirPath;

                cmd2.ExecuteNonQuery();

                oTrans.Commit();

                // Nothing assigns lcError before this point, so every successful run reaches this
                // branch and returns the success text.
                if (lcError.Trim() == string.Empty)
                {
                    lcError = "Import Completed Successfully";
                }
            }
            catch (Exception ex)
            {
                // Rollback is attempted only when a transaction was started and still has a
                // connection. A failure before BeginTransaction, such as during the upload, skips
                // it. The error is then raised again as a new Exception carrying only the message.
                if (oTrans != null && oTrans.Connection != null) oTrans.Rollback();
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(this.gcServer);
            }
            return lcError;
        }

        /// <summary>
        /// Produces beneficiary holding data for a date through Dravano.MarginBenholding. The name
        /// of the generated file comes back through tcBenStkfile. This method calls OptionHistory
        /// with the shorter argument list under code 1281.
        /// </summary>
        public DataTable getBenInformation(DateTime tdBenStkDate,
                                           int tnAngleSelection, int tnBenexchange, string tcFirmfilter,
                                           string vOptionType, string tcExchange, out string tcBenStkfile, GetDirPath tcOutputlocation)
        {
            
            DataTable loDtable = new DataTable();
            Prisavex.Dravano loobj = new Prisavex.Dravano();
            try
            {
                string lcovrsaveStr = "select '" + tdBenStkDate.ToString("dd-MMM-yyyy") + "' from dual where 1=1 ";

                dalLDClassLibrary loDalsave = new dalLDClassLibrary(gcUser);
                loDalsave.OptionHistory("OnlinetickExchange", lcovrsaveStr, 1281, "X", tcExchange.ToString(), "", 0);

                string lcErrormsg = string.Empty;

                string lcdownpath = bllBase.getDownloadPath();
                string lcOutputLocation = tcOutputlocation.DirPath;
                // The comparison is ordinal and case-sensitive, and vOptionType must not be null.
                // For "MBS", the output goes to the download folder instead of
                // tcOutputlocation.DirPath.
                if (vOptionType.Equals("MBS"))
                {
                    // Drops the last character of the download path, for example a trailing
                    // separator, so "C:\dl\" becomes "C:\dl". An empty download path makes
                    // Substring throw ArgumentOutOfRangeException.
                    lcOutputLocation = lcdownpath.Substring(0, lcdownpath.Length - 1);
                }

                loDtable = loobj.MarginBenholding(this.gcServer, tdBenStkDate, tnAngleSelection, lcOutputLocation,
                                                           out tcBenStkfile, tnBenexchange, tcFirmfilter, tcExchange);
                lcErrormsg = this.gcServer.gcErrormessage;

                if (ErrorHelper.HasError(lcErrormsg))
                {
                    throw new Exception(lcErrormsg);
                }
            }
            finally
            {
                // The connection is killed and the Dravano object is disposed on every exit,
                // including when the error check throws.
                DBConnection.Kill(this.gcServer);

                loobj.Dispose();
                loobj = null;
            }
            return loDtable;

        }
    }

}
