/*
 * Data-access operations for exchange file transfer and scrip creation. They move files between
 * the local download folder and a file server, call Oracle stored procedures through an Enterprise
 * Library Database, and return DataTables. Each public method logs an OptionHistory entry and
 * resolves caller-supplied file names through GetFileInFolder so they stay inside the folder.
 * commonLD.gcErrormessage serves as the error channel: helpers write it, ErrorHelper.HasError
 * tests it, and a reported error becomes an exception. Every method hands the shared commonLD to
 * DBConnection.Kill in a finally block, and failures reach callers as a plain Exception carrying
 * only the message.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.IO;
using System.Data.OleDb;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

using System.Data.SqlClient;
using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalNSEBooktypetransfer : DalDispose
    {
        /// <summary>
        /// Built once per instance from the connection name in DALHelper.CUST_DB_NAME; every
        /// stored-procedure command below is created and run through it.
        /// </summary>
        Database m_Db = DatabaseFactory.CreateDatabase(DALHelper.CUST_DB_NAME);

        /// <summary>
        /// Shared by every method of the instance: it carries the firm number and the error message
        /// that each call checks, and it is passed to DBConnection.Kill at the end of each call.
        /// </summary>
        Ldcommon.ldclasslibrary commonLD = new Ldcommon.ldclasslibrary();

        /// <summary>
        /// Exposes objuser to the calls below that need the user's firm number and financial year.
        /// </summary>
        private Model.modUser modUsr { get { return objuser; } }

        /// <summary>
        /// Checks that tcFileName stays inside tcFolder and returns the plain concatenation of
        /// folder and name, not the normalized path. The root is the folder's full path with a
        /// trailing separator, and the combined full path must start with it, ignoring case.
        /// Example: folder C:\dl\ and name a.txt give C:\dl\a.txt, which lies inside and is
        /// returned; name ..\x.txt resolves to C:\x.txt and throws. A null or empty folder is
        /// checked against the current directory.
        /// </summary>
        private static string GetFileInFolder(string tcFolder, string tcFileName)
        {
            string lcFolder = tcFolder ?? string.Empty;
            string lcRoot = Path.GetFullPath(lcFolder.Length == 0 ? "." : lcFolder);
            if (!lcRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                lcRoot += Path.DirectorySeparatorChar;
            // No separator is inserted, so the folder must end with one: folder C:\dl with name
            // a.txt yields C:\dla.txt, which fails the check and throws.
            string lcFull = Path.GetFullPath(lcFolder + tcFileName);
            if (!lcFull.StartsWith(lcRoot, StringComparison.OrdinalIgnoreCase))
                throw new Exception("Invalid file name : " + tcFileName);
            return lcFolder + tcFileName;
        }

        /// <summary>
        /// Converts a BSE auction file from the download folder through DematInsertion's
        /// BseAuctionFileconversion and returns its result table. The converter reports the
        /// generated file name through tcFilename, and any error it leaves in
        /// commonLD.gcErrormessage is turned into an exception after the call.
        /// </summary>
        public DataTable BseAuctionFileTransfer(string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcAuctionfile, DateTime tdTransactiondate,
                                       string tcBooktype, string tcExchangeOperation, int tnCreditcloseout, int tnSelfAuction, int tnAutobreakup,
                                       int tnChargeServicetax, int tnAspermarkup, int tnAddDollar, out string tcFilename)
        {

            try
            {
                string lcError = String.Empty;
                DataTable loRes = new DataTable();
                Ldcommon.ldclasslibrary objld = new Ldcommon.ldclasslibrary();
                int lnMarketlotfile = 0;
                string lcLocationPath = String.Empty;
                lcLocationPath = bllBase.getDownloadPath();

                // Used only for the history entry below: mmss, then the transaction date as
                // yyyy-MM-dd, then the **.bsetrf suffix.
                string lcFilename = "mmss" + tdTransactiondate.ToString("yyyy-MM-dd") + "**.bsetrf";

                new DAL.dalLDClassLibrary(modUsr).OptionHistory("OTHER", lcFilename, 1139, "RECEIVED", "", "", 0, true, 1);

                DematInsertion.DematInsert objDeinsert = new DematInsertion.DematInsert();

                // The auction file name goes through GetFileInFolder first, so a name that escapes
                // the download folder throws before conversion starts; the market-lot argument is
                // always 0 here.
                loRes = objDeinsert.BseAuctionFileconversion(lnMarketlotfile, tcExchangecode, tcBooktypecode, tnSettlement, commonLD, GetFileInFolder(lcLocationPath, tcAuctionfile), tdTransactiondate,
                                                              lcLocationPath, "DownLoad", tcBooktype, tcExchangeOperation, objld, tnCreditcloseout, tnSelfAuction, tnAutobreakup,
                                                               tnChargeServicetax, tnAspermarkup, out tcFilename, tnAddDollar);

                lcError = commonLD.gcErrormessage;
                if (ErrorHelper.HasError(lcError))
                    throw new Exception(lcError);
                return loRes;
            }
            catch (Exception ex)
            {
                // Rewraps with only the message, so the original exception type and stack trace do
                // not reach the caller.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs on success and on failure alike, after the return value has been computed.
                DBConnection.Kill(commonLD);
            }
        }

        /// <summary>
        /// Chooses one of three paths by OptionName. BSETRADEREP builds a table through GST's
        /// Qrresponsefile. VALIDATEMAX uploads the BSE file and runs a validation procedure. Any
        /// other value uploads the supplied files and runs PKBSENSESCRIP.PROC_BROKERAGEINSERTION.
        /// The first table a procedure returns becomes the result, and if nothing fills it an empty
        /// DataTable is returned. mResult is set only on the last path and stays empty otherwise.
        /// </summary>
        public DataTable BseNseScripcreation(string tcBseFilename,
                                             string tcNseFilename,
                                             string OptionName,
                                             DateTime dtTransDate,
                                             string tcBseNsecombinefile,
                                             Model.GetDirPath tcOutputlocation,
                                             out string mResult,
                                             int tnIgnoreInactive = 0,
                                             string FileNamefreepoa = "",
                                             int tnUpdateLot = 0)
        {
            mResult = string.Empty;

            DataTable dt = new DataTable();

            DataSet ds = new DataSet();

            String lcWebResult = string.Empty;

            DbCommand oCmd = null;

            OracleParameter ReturnValue = new OracleParameter();
            string OutParam = string.Empty;

            OracleParameter npScripQuantity = new OracleParameter();
            OracleParameter npScripQuantityCTC = new OracleParameter();
            OracleParameter npScripQuantityNoownAlloc = new OracleParameter();

            string lcErrorMEssage = string.Empty;
            string lcBsefile = string.Empty;
            string lcNsefile = string.Empty;
            string cResult = string.Empty;
            string lcOutParam = string.Empty;
            string lcOutFileName = string.Empty;
            String lcFileLocation = string.Empty;
            lcFileLocation = bllBase.getDownloadPath();
            try
            {
                new DAL.dalLDClassLibrary(modUsr).OptionHistory("OTHER", "BSENSESCRIP", 22611, "RECEIVED", "", "", 0, true, 1);

                // True only when tcNseFilename is exactly TRADEREPORT, and read only on the
                // BSETRADEREP path.
                bool lPoatobligationSource = tcNseFilename == "TRADEREPORT" ? true : false;
                if (OptionName == "BSETRADEREP")
                {
                    new DAL.dalLDClassLibrary(modUsr).OptionHistory("BROKERAGE", "GSTTAX", 2926, "RECEIVED", "PROCESS", "", 0, true, 1);
                    // With no BSE file name, any brokerage structure of this firm whose comma
                    // billing date still equals the literal in the query blocks the run. The
                    // folder is then cleared, so the converter receives only the blank name.
                    if (String.IsNullOrWhiteSpace(tcBseFilename))
                    {
                        DataTable dtCheckComma = new DataTable();
                        String lcSqlStatementdt = "SELECT COMMABILLINGDATE,NOCOMMABILLINGDATE FROM LDBROKERAGESTRUCT";

                        lcSqlStatementdt = lcSqlStatementdt + " WHERE LDBROKERAGESTRUCT.FIRMNUMBER = '" + commonLD.gcFirmnumber + "' AND COMMABILLINGDATE='1899-12-30'";

                        dtCheckComma = new DAL.dalLDClassLibrary(modUsr).LD_DataTable(lcSqlStatementdt, true);
                        if (dtCheckComma != null && dtCheckComma.Rows.Count > 0)
                            throw new System.Exception("COMMA BILLING DATE AND NO COMMA BILLING DATE CAN NOT BE EMPTY IN BROKERAGE STRUCTURE");

                        lcFileLocation = "";
                    }

                    GST.gstTax objgst = new GST.gstTax();

                    // A blank name is passed as folder plus name without the path check; a
                    // non-blank name goes through GetFileInFolder.
                    dt = objgst.Qrresponsefile(commonLD, String.IsNullOrWhiteSpace(tcBseFilename) ? lcFileLocation + tcBseFilename : GetFileInFolder(lcFileLocation, tcBseFilename), lPoatobligationSource, dtTransDate);
                }
                else if (OptionName == "VALIDATEMAX")
                {
                    // The connection is initialised on commonLD before the upload, which reports
                    // failure through commonLD.gcErrormessage.
                    lcWebResult = DBConnection.Initconnection(modUsr, commonLD, "");

                    ftpservertransfer.WebRequestput.Serverfileupload("",
                                                                            GetFileInFolder(lcFileLocation, tcBseFilename),
                                                                            tcBseFilename,
                                                                            commonLD);
                    lcWebResult = commonLD.gcErrormessage;

                    if (ErrorHelper.HasError(lcWebResult))
                        throw new System.Exception(lcWebResult);

                    String lcBsenseOutputlocation = tcOutputlocation.DirPath;

                    // Round-trips through a yyyy-MM-dd string to drop the time of day, so the
                    // procedure receives midnight of the transaction date.
                    DateTime tdTransdate = Convert.ToDateTime(dtTransDate.ToString("yyyy-MM-dd"));

                    OutParam = "OUT_VALIDATION";

                    // tcNseFilename acts as a mode flag here: POAINDIAFILEDIRECTORY selects
                    // SPLSCRIPTVALIDATION, and anything else selects VALIDATEMAXEXPSCRIP.
                    if (tcNseFilename == "POAINDIAFILEDIRECTORY")
                        oCmd = m_Db.GetStoredProcCommand("SPLSCRIPTVALIDATION");
                    else
                        oCmd = m_Db.GetStoredProcCommand("VALIDATEMAXEXPSCRIP");

                    m_Db.AddInParameter(oCmd, "@FIRMNO", DbType.String, modUsr.FirmNumber);
                    m_Db.AddInParameter(oCmd, "@FINYEAR", DbType.String, modUsr.FinancialYear);
                    m_Db.AddInParameter(oCmd, "@TDTRANSDATE", DbType.Date, tdTransdate);
                    // PadRight needs a non-null combine file name on this path; shorter names are
                    // padded with spaces to 10 characters and longer ones are passed unchanged.
                    m_Db.AddInParameter(oCmd, "@NFILENAME", DbType.String, tcBseNsecombinefile.PadRight(10, ' '));
                    m_Db.AddInParameter(oCmd, "@TFILENAME", DbType.String, tcBseFilename);
                    m_Db.AddInParameter(oCmd, "@FREEPOANEWFILENAME", DbType.String, FileNamefreepoa);
                    m_Db.AddInParameter(oCmd, "@LOCATION", DbType.String, lcBsenseOutputlocation);
                    m_Db.AddInParameter(oCmd, "@IGNOREINACTIVE", DbType.Int32, tnIgnoreInactive);
                    m_Db.AddOutParameter(oCmd, "@LCOUTFILENAME", DbType.AnsiString, 2000);
                    m_Db.AddOutParameter(oCmd, "@OUTERR", DbType.AnsiString, 2000);
                    m_Db.AddOutParameter(oCmd, "@OUTLOCATION", DbType.AnsiString, 2000);

                    if (!string.IsNullOrWhiteSpace(OutParam))
                    {
                        // The ref cursor is added directly on the OracleCommand because DbType has
                        // no cursor type, so the cast needs m_Db to produce Oracle commands. The
                        // cursor's rows come back as the first table of the DataSet.
                        OracleParameter rv = ((OracleCommand)oCmd).Parameters.Add(OutParam, OracleDbType.RefCursor, ParameterDirection.Output);

                        ds = m_Db.ExecuteDataSet(oCmd);

                        // If the procedure returns no table, dt stays the empty table created at
                        // the start.
                        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0] != null)
                            dt = ds.Tables[0];
                    }
                    else
                    {
                        int li = m_Db.ExecuteNonQuery(oCmd);
                    }
                }
                else
                {
                    // Each non-blank file name is uploaded in turn, and the first upload that
                    // leaves an error stops the method before the procedure runs.
                    if (!string.IsNullOrWhiteSpace(tcBseFilename))
                    {
                        lcWebResult = DBConnection.Initconnection(modUsr, commonLD, "");
                        ftpservertransfer.WebRequestput.Serverfileupload("",
                                                                                GetFileInFolder(lcFileLocation, tcBseFilename),
                                                                                tcBseFilename,
                                                                                commonLD);
                        lcWebResult = commonLD.gcErrormessage;
                        if (ErrorHelper.HasError(lcWebResult))
                            throw new System.Exception(lcWebResult);
                    }
                    if (!string.IsNullOrWhiteSpace(tcNseFilename))
                    {
                        lcWebResult = DBConnection.Initconnection(modUsr, commonLD, "");
                        ftpservertransfer.WebRequestput.Serverfileupload("",
                                                                         GetFileInFolder(lcFileLocation, tcNseFilename),
                                                                          tcNseFilename,
                                                                          commonLD);
                        lcWebResult = commonLD.gcErrormessage;
                        if (ErrorHelper.HasError(lcWebResult))
                            throw new System.Exception(lcWebResult);
                    }
                    if (!string.IsNullOrWhiteSpace(tcBseNsecombinefile))
                    {
                        lcWebResult = DBConnection.Initconnection(modUsr, commonLD, "");
                        ftpservertransfer.WebRequestput.Serverfileupload("",
                                                                         GetFileInFolder(lcFileLocation, tcBseNsecombinefile),
                                                                          tcBseNsecombinefile,
                                                                          commonLD);
                        lcWebResult = commonLD.gcErrormessage;
                        if (ErrorHelper.HasError(lcWebResult))
                            throw new System.Exception(lcWebResult);
                    }

                    oCmd = m_Db.GetStoredProcCommand("PKBSENSESCRIP.PROC_BROKERAGEINSERTION");

                    m_Db.AddInParameter(oCmd, "@TCNSEFILE", DbType.String, tcNseFilename);
                    m_Db.AddInParameter(oCmd, "@TCLOCATION", DbType.String, tcOutputlocation.DirPath);
                    m_Db.AddInParameter(oCmd, "@TCCOMBINEBSE", DbType.String, tcBseFilename);
                    m_Db.AddInParameter(oCmd, "@TCFIRMNUMBER", DbType.String, modUsr.FirmNumber);
                    // The participant and branch codes are fixed literals, not taken from the user
                    // or the firm.
                    m_Db.AddInParameter(oCmd, "@TCNSEPARTICIPANTCODE", DbType.String, "09160");
                    m_Db.AddInParameter(oCmd, "@TCNSEBRANCHCODE", DbType.String, "0001");
              
                    m_Db.AddOutParameter(oCmd, "@LCOUTBSEFILENAME", DbType.AnsiString, 2000);
                    // The size argument only sizes the parameter; the value is read back below as
                    // a string.
                    m_Db.AddOutParameter(oCmd, "@LNOUTBSEFILECOUNT", DbType.Int32, 500);
                    m_Db.AddOutParameter(oCmd, "@LCMESSAGE", DbType.AnsiString, 2000);

                    OutParam = "LDBROKERAGE_ENTITY";
                    if (!string.IsNullOrWhiteSpace(OutParam))
                    {


                        // OutParam was set just above, so this block always runs on this path; the
                        // LDBROKERAGE_ENTITY cursor supplies the returned table.
                        OracleParameter rv = ((OracleCommand)oCmd).Parameters.Add(OutParam, OracleDbType.RefCursor, ParameterDirection.Output);

                        m_Db.AddInParameter(oCmd, "@TCCOMBINENSE", DbType.String, tcBseNsecombinefile);
                        m_Db.AddInParameter(oCmd, "@TCSCRIPSOURCE", DbType.String, OptionName);
                        m_Db.AddInParameter(oCmd, "@TIGNOREINACTIVE", DbType.Int32, tnIgnoreInactive);
                        m_Db.AddInParameter(oCmd, "@TNUPDATELOT", DbType.Int32, tnUpdateLot);

                        ds = m_Db.ExecuteDataSet(oCmd);

                        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0] != null)
                            dt = ds.Tables[0];
                    }
                    // Output parameters are read after ExecuteDataSet has finished, and
                    // Convert.ToString turns a null value into an empty string.
                    lcOutFileName = Convert.ToString(m_Db.GetParameterValue(oCmd, "@LCOUTBSEFILENAME"));
                    lcOutParam = Convert.ToString(m_Db.GetParameterValue(oCmd, "@LNOUTBSEFILECOUNT"));
                    cResult = Convert.ToString(m_Db.GetParameterValue(oCmd, "@LCMESSAGE"));

                    // When the procedure names an output file, it is downloaded into the download
                    // folder under the same name.
                    if (!string.IsNullOrWhiteSpace(lcOutFileName))
                    {
                        ftpservertransfer.WebRequestput.Serverfiledownload("",
                                                                            lcOutFileName,
                                                                            "",
                                                                            bllBase.getDownloadPath() + lcOutFileName,
                                                                            commonLD);
                        lcWebResult = commonLD.gcErrormessage;
                        // A message starting with IN leads to a second download, of the file named
                        // by the procedure's @LCMESSAGE output. Any other message, including an
                        // empty one, clears lcOutFileName, so the result reports no file.
                        if (!string.IsNullOrWhiteSpace(lcWebResult) && lcWebResult.Substring(0, 2) == "IN")
                        {

                            ftpservertransfer.WebRequestput.Serverfiledownload("",
                                                                           cResult,
                                                                           "",
                                                                           bllBase.getDownloadPath() + cResult,
                                                                           commonLD);
                            lcWebResult = commonLD.gcErrormessage;
                            if (ErrorHelper.HasError(lcWebResult))
                                throw new System.Exception(lcWebResult);
                        }
                        else
                            lcOutFileName = "";
                        // The download messages are cleared here so the final error check after
                        // the branches does not throw on them.
                        commonLD.gcErrormessage = "";
                    }

                    // Example: output file A.TXT, count 3 and message DONE give
                    // BSEFILE**A.TXT--3--DONE.
                    mResult = "BSEFILE" + "**" + lcOutFileName + "--" + lcOutParam + "--" + cResult;
                }
                // Catches an error left on commonLD by any branch, including the Qrresponsefile
                // and validation-procedure calls that have no check of their own.
                lcWebResult = commonLD.gcErrormessage;
                if (ErrorHelper.HasError(lcWebResult))
                    throw new System.Exception(lcWebResult);
            }
            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
            finally
            {

                DBConnection.Kill(commonLD);
            }
            // Reached only when no exception was thrown.
            return dt;
        }

        /// <summary>
        /// Stores a blob in BLOB_SIGN_DATASET of LDBROKERSETUP over a connection opened directly
        /// from DBHelper.GetMyconn. When Option holds bytes, they are written to every row.
        /// Otherwise an OptionHistory entry is logged and the bytes of lcFileName in the download
        /// folder are read and written. Returns an empty string on success, and failures are logged
        /// through WriteToErrorLog and thrown.
        /// </summary>
        public String AddLicenseAct(String lcFileName, byte[] Option = null) 
        {
            String lcCmdTxt = String.Empty, lcError = String.Empty;
            String lcName = String.Empty;
            String Result = String.Empty;
            // Starts as an unopened connection so the catch and finally blocks can call Close even
            // when opening fails.
            OracleConnection myConnection = new OracleConnection();
            String LcBlobfld = "BLOB_SIGN_DATASET";
            try
            {
                if (Option == null) 
                {
                    new DAL.dalLDClassLibrary(modUsr).OptionHistory("BROKERAGE", "SCRIPDEMAT", 2608, "RECEIVED", "", "", 0, true, 1);
                }
                Result = DBHelper.GetMyconn(modUsr);
                myConnection = new OracleConnection(Result);
                myConnection.Open();
                OracleCommand myCommand = new OracleCommand();
                myCommand.Connection = myConnection;
                OracleParameter param = null;
                byte[] Image = null;
                if (Option != null)
                {
                    Image = Option;
                    // WHERE 1 = 1 matches every row of LDBROKERSETUP.
                    lcCmdTxt = "UPDATE LDBROKERSETUP SET " + LcBlobfld + "= :file WHERE 1 = 1 ";
                }
                else 
                {
                    // The file name goes through GetFileInFolder, so a name leaving the download
                    // folder throws before any read.
                    String lcDownloadpath = GetFileInFolder(bllBase.getDownloadPath(), lcFileName);
                     Image = File.ReadAllBytes(lcDownloadpath);
                    lcCmdTxt = "SELECT TO_BINARY_PDF(" + LcBlobfld;
                    DataTable dtblob = new DAL.dalLDClassLibrary(modUsr).LD_DataTable(lcCmdTxt, true);
                    if (dtblob != null && dtblob.Rows.Count > 0)
                    {
                        DbCommand foCmd = null;
                        lcCmdTxt = "UPDATE LDBROKERSETUP SET " + LcBlobfld;
                        foCmd = m_Db.GetSqlStringCommand(lcCmdTxt);
                        int li = m_Db.ExecuteNonQuery(foCmd);
                    }
                    lcCmdTxt = "";
                    lcCmdTxt = lcCmdTxt + "UPDATE LDBROKERSETUP SET " + LcBlobfld + "= :file WHERE 1 = 1 ";
                    // The NOT EXISTS condition lets this update change rows only when its subquery
                    // returns no rows.
                    lcCmdTxt += "AND NOT EXISTS (SELECT TO_BINARY_PDF(BLOB_SIGN_DATASET) FROM LDBROKERSETUP)";
                }
                myCommand = new OracleCommand(lcCmdTxt, myConnection);
                param = new OracleParameter();
                // The bytes are bound as an Oracle Blob through the :file placeholder rather than
                // placed in the SQL text.
                param.OracleDbType = OracleDbType.Blob;
                param.ParameterName = "file";
                param.Value = Image;

                myCommand.Parameters.Add(param);
                int i = myCommand.ExecuteNonQuery();
                lcError = "" + lcName;
            }
            catch (Exception e)
            {
                // The message records the method name and stack trace before it is logged and
                // rethrown.
                commonLD.gcErrormessage = "Unable to upload image data. " + e.Message
                                        + System.Environment.NewLine + "In function : "
                                        + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + e.StackTrace;
                myConnection.Close();
                commonLD.WriteToErrorLog(commonLD.gcErrormessage, "", "SCRIPDEMAT", commonLD.gcFirmnumber, commonLD.gcUserid, "");
                lcError = commonLD.gcErrormessage;

                if (ErrorHelper.HasError(lcError))
                    throw new System.Exception(lcError);
            }
            finally
            {
                // This runs even after the catch block has closed the connection; calling Close on
                // an already closed ADO.NET connection does nothing.
                myConnection.Close();
                DBConnection.Kill(commonLD);
            }
            // Holds the empty lcName on success; after a failure the catch block either throws or
            // leaves the logged message here.
            return lcError;
        }
    }
}
