/*
 * Exports position, client ledger or currency position data to files by running Oracle stored
 * procedures, then copies the generated files from the server into the local download directory.
 * The constructor ties the instance to the current user and prepares a shared library object,
 * whose financial year, connection and error message the export reads later.
 * ObligationInformationExport checks the file names, runs a preparatory procedure and a
 * file-building procedure in one transaction, commits, downloads the files and fills a table from
 * a query. Each stage appends a line to a progress log through writeProgresFile.
 */
using ftpservertransfer;
using System;
using System.IO;
using System.Text;

using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;

using Ldcommon;


using Model;

using Oracle.ManagedDataAccess.Client;

namespace DAL
{
    public partial class dalFTPositionFileExport : DalDispose
    {

        #region "Constructor"

        private Model.modUser moCurrUserObj = null;
        /// <summary>
        /// Shared by every export step: its gcErrormessage is read after each download and fill,
        /// its gcConn backs the final query, and DBConnection.Kill releases it at the end of every
        /// ObligationInformationExport call.
        /// </summary>
        private ldclasslibrary moLdclasslibraryObj = null;

        public dalFTPositionFileExport(modUser objCurrUser)
        {
            moCurrUserObj = objCurrUser;
            moLdclasslibraryObj = new ldclasslibrary();
            // The returned status is not inspected; the library object prepared here supplies
            // gcFinancialyear and gcConn to the export.
            string strResult = DBConnection.Initconnection(moCurrUserObj, moLdclasslibraryObj, "");

        }
        #endregion
        #region Read App config
        /// <summary>
        /// Returns the same local directory that prefixes the downloaded files and the progress
        /// log.
        /// </summary>
        public string Dirpath()
        {
            return bllBase.getDownloadPath();
        }
        /// <summary>
        /// Reads only the first column of the first row, so a table with no rows throws instead of
        /// returning a model.
        /// </summary>
        private Model.GetDirPath convertDatatableToModel(System.Data.DataTable dt)
        {
            Model.GetDirPath objDirpath = new Model.GetDirPath()
            {
                DirPath = dt.Rows[0][0].ToString()
            };
            return objDirpath;
        }
        #endregion

        /// <summary>
        /// tcOutputlocation.DirPath is the output path passed to the procedure, while the downloads
        /// land in the local download path; on success the filled table is returned and strResult
        /// holds the success constant.
        /// </summary>
        public DataTable ObligationInformationExport(FTPositionFileExportParams ftPosFileParams, out string strResult, GetDirPath tcOutputlocation)
        {

            DataTable loDatatable = null;
            OracleConnection conn = null;
            OracleCommand locmd1 = null;

            try
            {
                string lcSQL = string.Empty;
                DataTable ltTempTable = new DataTable();

                string lcDirPath = bllBase.getDownloadPath();

                // Names are validated before any connection opens, so a bad name fails without
                // touching the database.
                checkFileName(ftPosFileParams.cFirstPosFile);
                checkFileName(ftPosFileParams.cSecondPosFile);
                // Options 6 and 17 produce only the two position files, so the POA and beneficiary
                // names are checked only for the other options.
                if ((ftPosFileParams.tnOptTyp != 6) && (ftPosFileParams.tnOptTyp != 17))
                {
                    checkFileName(ftPosFileParams.cPOAFile);
                    checkFileName(ftPosFileParams.cBeneficiaryFile);
                }

                // Overwrites the caller's value on every call; it is later sent as tnfilegen.
                ftPosFileParams.nFileGeneration = 1;

                loDatatable = new DataTable();
                // Worked case: tnProductcontrol 1 gives 100, any other value keeps 10; the result
                // goes to stp_createpositiondata as tnproductcontrol.
                int lnFileOption = 10; //Equity

                if ((ftPosFileParams.tnProductcontrol == 1)) //Commodity
                    lnFileOption = 100;

                int lnFlag = 0;
                string lcFirmno = moCurrUserObj.FirmNumber;
                string lcBranchCode = string.Empty;
                string lcExchangecode = string.Empty;
                string lcBooktypeCode = string.Empty;
                string lcTableName = string.Empty;

                string lcMarginstock;
                // Chooses which margin stock constant stp_createpositiondata receives; only the
                // value 1 selects USERPOS.
                if (ftPosFileParams.tnIncludeSebimtfmarginstock == 1)
                    lcMarginstock = ldrakshak.CommonConstants.USERPOS;
                else
                    lcMarginstock = ldrakshak.CommonConstants.USEROTHERPOS;

                int lnLogOpt = 0;
                string lcconnection = string.Empty;
                lcconnection = DBHelper.GetMyconn(moCurrUserObj);
                conn = new OracleConnection(lcconnection);
                conn.Open();
                OracleTransaction tran = null;
                // Both procedures run on this transaction, and it is committed only after the
                // second succeeds, so the prepared data and the file creation commit together.
                tran = conn.BeginTransaction();
                locmd1 = new OracleCommand();

                writeProgresFile("call stp_createpositiondata");
                locmd1.Connection = conn;
                locmd1.Parameters.Clear();


                locmd1.CommandText = "stp_createpositiondata";
                locmd1.CommandType = CommandType.StoredProcedure;
                locmd1.Transaction = tran;
                // Logs the values in the same order they are added as parameters below.
                writeProgresFile("Passing Paramters stp_createpositiondata "
                                + lnFileOption + "\t" + lnFlag + "\t" +
                                lcFirmno + "\t"
                                + moLdclasslibraryObj.gcFinancialyear + "\t"
                                + lcExchangecode + "\t"
                                + lcBranchCode + "\t"
                                + ftPosFileParams.dPOADate + "\t"
                                + lcBooktypeCode + "\t"
                                + lcTableName + "\t"
                                + lcMarginstock + "\t"
                                + lnLogOpt);

                // OracleCommand binds by position unless BindByName is set, so the order of these
                // Add calls must follow the procedure's parameter list rather than the names.
                OracleParameter sprocParameter = new OracleParameter("tnproductcontrol", OracleDbType.NChar, 10);
                locmd1.Parameters.Add(sprocParameter).Value = lnFileOption;         //Equity

                OracleParameter sprocParameter1 = new OracleParameter("tnflag", OracleDbType.NChar, 1);
                locmd1.Parameters.Add(sprocParameter1).Value = lnFlag;

                OracleParameter sprocParameter2 = new OracleParameter("tcfirmno", OracleDbType.Char, 10);
                locmd1.Parameters.Add(sprocParameter2).Value = lcFirmno;

                OracleParameter sprocParameter3 = new OracleParameter("tyear", OracleDbType.Char, 9);
                locmd1.Parameters.Add(sprocParameter3).Value = moLdclasslibraryObj.gcFinancialyear;

                OracleParameter sprocParameter4 = new OracleParameter("tcproductcode", OracleDbType.Char, 1000);
                locmd1.Parameters.Add(sprocParameter4).Value = lcExchangecode;

                OracleParameter sprocParameter5 = new OracleParameter("tcbookcode", OracleDbType.Char, 1000);
                locmd1.Parameters.Add(sprocParameter5).Value = lcBranchCode;

                OracleParameter sprocParameter6 = new OracleParameter("tdpoadate", OracleDbType.Date, 100);
                locmd1.Parameters.Add(sprocParameter6).Value = ftPosFileParams.dPOADate;

                OracleParameter sprocParameter7 = new OracleParameter("tcboardcode", OracleDbType.Char, 100);
                locmd1.Parameters.Add(sprocParameter7).Value = lcBooktypeCode;

                OracleParameter sprocParameter8 = new OracleParameter("tctablename", OracleDbType.Char, 100);
                locmd1.Parameters.Add(sprocParameter8).Value = lcTableName;

                OracleParameter sprocParameter9 = new OracleParameter("tcsebimtfmarginstockoption", OracleDbType.Char, 100);
                locmd1.Parameters.Add(sprocParameter9).Value = lcMarginstock;
                OracleParameter sprocParameter10 = new OracleParameter("tnloggenoption", OracleDbType.NChar, 100);
                locmd1.Parameters.Add(sprocParameter10).Value = lnLogOpt;  //log option off

                // Option 6 (client ledger) skips the preparatory procedure; its parameters are
                // still built and then cleared.
                if (ftPosFileParams.tnOptTyp != 6)
                    locmd1.ExecuteNonQuery();


                writeProgresFile("completed Proc stp_createpositiondata");

                writeProgresFile("Filenames calling procedure - ");
                // The POA and beneficiary paths are logged even for options 6 and 17, where those
                // files are never produced.
                writeProgresFile(lcDirPath + ftPosFileParams.cFirstPosFile + "\t"
                                  + lcDirPath + ftPosFileParams.cSecondPosFile + "\t"
                                  + lcDirPath + ftPosFileParams.cPOAFile + "\t"
                                  + lcDirPath + ftPosFileParams.cBeneficiaryFile);

                locmd1.Connection = conn;
                // Clearing is required because the same command object is reused; otherwise the
                // first procedure's eleven values would be sent again.
                locmd1.Parameters.Clear();

                // Option 6 selects the client ledger, 17 the currency position, and every other
                // value the general position file procedure.
                if (ftPosFileParams.tnOptTyp == 6)
                    locmd1.CommandText = "stp_createclientledger";
                else if (ftPosFileParams.tnOptTyp == 17)
                    locmd1.CommandText = "stp_createcurrencyposition";
                else
                    locmd1.CommandText = "stp_CreatefilePosition";


                locmd1.CommandType = CommandType.StoredProcedure;
                locmd1.Transaction = tran;

                OracleParameter sprocf1 = new OracleParameter("tcfirmno", OracleDbType.Char, 10);
                locmd1.Parameters.Add(sprocf1).Value = moCurrUserObj.FirmNumber;

                OracleParameter sprocf2 = new OracleParameter("tcfinyear", OracleDbType.Char, 9);
                locmd1.Parameters.Add(sprocf2).Value = moCurrUserObj.FinancialYear;

                OracleParameter sprocf3 = new OracleParameter("tcoutputpath", OracleDbType.Char, 1000);
                locmd1.Parameters.Add(sprocf3).Value = tcOutputlocation.DirPath;
                
                // With positional binding the argument list differs per procedure: option 17 sends
                // seven parameters, option 6 sends eight (adding tcvalueofdate), and other options
                // send seventeen.
                if ((ftPosFileParams.tnOptTyp != 6) && (ftPosFileParams.tnOptTyp != 17))
                {
                    OracleParameter sprocf4 = new OracleParameter("tcbookcode", OracleDbType.Char, 1000);
                    locmd1.Parameters.Add(sprocf4).Value = ftPosFileParams.cExportDataFor;
                }

                OracleParameter sprocf5 = new OracleParameter("tcfirstposfilename", OracleDbType.Char, 100);
                locmd1.Parameters.Add(sprocf5).Value = ftPosFileParams.cFirstPosFile;

                OracleParameter sprocf6 = new OracleParameter("tcsecposfilename", OracleDbType.Char, 100);
                locmd1.Parameters.Add(sprocf6).Value = ftPosFileParams.cSecondPosFile;

                if ((ftPosFileParams.tnOptTyp != 6) && (ftPosFileParams.tnOptTyp != 17))
                {

                    OracleParameter sprocf7 = new OracleParameter("tcpoafilename", OracleDbType.Char, 100);
                    locmd1.Parameters.Add(sprocf7).Value = ftPosFileParams.cPOAFile;

                    OracleParameter sprocf8 = new OracleParameter("tcbenfilename", OracleDbType.Char, 100);
                    locmd1.Parameters.Add(sprocf8).Value = ftPosFileParams.cBeneficiaryFile;
                    OracleParameter sprocf9 = new OracleParameter("tcfirmfilter", OracleDbType.Char, 100);
                    locmd1.Parameters.Add(sprocf9).Value = ftPosFileParams.cFirmFilter;

                    OracleParameter sprocf10 = new OracleParameter("tcclientfilter", OracleDbType.Char, 100);
                    locmd1.Parameters.Add(sprocf10).Value = ftPosFileParams.cClientFilter;

                    OracleParameter sprocf11 = new OracleParameter("tdpoadate", OracleDbType.Date, 100);
                    locmd1.Parameters.Add(sprocf11).Value = ftPosFileParams.dPOADate;
                }

                OracleParameter sprocf12 = new OracleParameter("tcexchangecode", OracleDbType.Char, 100);
                locmd1.Parameters.Add(sprocf12).Value = ftPosFileParams.cExchangeCode;

                OracleParameter sprocf13 = new OracleParameter("tcbookcode", OracleDbType.Char, 100);
                locmd1.Parameters.Add(sprocf13).Value = ftPosFileParams.cBookTypeCode;

                if ((ftPosFileParams.tnOptTyp != 6) && (ftPosFileParams.tnOptTyp != 17))
                {
                    OracleParameter sprocf14 = new OracleParameter("tnproductcontrol", OracleDbType.NChar, 10);
                    locmd1.Parameters.Add(sprocf14).Value = ftPosFileParams.nInVarMargin;

                    OracleParameter sprocf16 = new OracleParameter("tcrgpversion", OracleDbType.Char, 100);
                    locmd1.Parameters.Add(sprocf16).Value = ftPosFileParams.cVersionControl;

                    OracleParameter sprocf17 = new OracleParameter("tnfilegen", OracleDbType.NChar, 10);
                    locmd1.Parameters.Add(sprocf17).Value = ftPosFileParams.nFileGeneration;

                    OracleParameter sprocf18 = new OracleParameter("tnlogenoption", OracleDbType.NChar, 10);
                    // Option 16 sends log option 5 and records the start of POA/Beneficiary
                    // extraction; every other option sends 1 and records a different history
                    // entry.
                    if (ftPosFileParams.tnOptTyp == 16)
                    {
                        locmd1.Parameters.Add(sprocf18).Value = 5;
                        //logging trace of POA/Beneficiary data extraction START
                        dalLDClassLibrary objDalLdclasslibraryob = new dalLDClassLibrary(moCurrUserObj);
                        objDalLdclasslibraryob.OptionHistory("FTT", "Start of POA/Beneficiary data extraction", 2727, "", "", "", 0, true, 1);
                    }
                    else
                    {
                        locmd1.Parameters.Add(sprocf18).Value = 1;
                        dalLDClassLibrary objDalLdclasslibraryob = new dalLDClassLibrary(moCurrUserObj);
                        objDalLdclasslibraryob.OptionHistory("FTT", "POA/Beneficiary data extraction commented out by Server", 1275, "", "", "", 0, true, 1);
                    }
                }
                if (ftPosFileParams.tnOptTyp == 6)
                {
                    OracleParameter sprocf19 = new OracleParameter("tcvalueofdate", OracleDbType.Date, 100);
                    locmd1.Parameters.Add(sprocf19).Value = ftPosFileParams.dPOADate;
                }

                int lnresult = locmd1.ExecuteNonQuery();
                // Commits before any download, so a later download or query failure does not undo
                // the generated data.
                tran.Commit();
                
                writeProgresFile("Completed proc to create file");

                // Download failures are reported through gcErrormessage rather than thrown, so the
                // message is checked after each file and turned into an exception, which stops the
                // remaining downloads.
                WebRequestput.Serverfiledownload(string.Empty, ftPosFileParams.cFirstPosFile, string.Empty, lcDirPath + ftPosFileParams.cFirstPosFile, moLdclasslibraryObj);
                strResult = moLdclasslibraryObj.gcErrormessage;
                if (ErrorHelper.HasError(strResult))
                    throw new Exception(strResult);
                WebRequestput.Serverfiledownload(string.Empty, ftPosFileParams.cSecondPosFile, string.Empty, lcDirPath + ftPosFileParams.cSecondPosFile, moLdclasslibraryObj);
                strResult = moLdclasslibraryObj.gcErrormessage;
                if (ErrorHelper.HasError(strResult))
                    throw new Exception(strResult);

                // Same rule as the parameter list: POA and beneficiary files are fetched only when
                // the procedure produced them.
                if ((ftPosFileParams.tnOptTyp != 6) && (ftPosFileParams.tnOptTyp != 17))
                {
                    WebRequestput.Serverfiledownload(string.Empty, ftPosFileParams.cPOAFile, string.Empty, lcDirPath + ftPosFileParams.cPOAFile, moLdclasslibraryObj);
                    strResult = moLdclasslibraryObj.gcErrormessage;
                    if (ErrorHelper.HasError(strResult))
                        throw new Exception(strResult);
                    WebRequestput.Serverfiledownload(string.Empty, ftPosFileParams.cBeneficiaryFile, string.Empty, lcDirPath + ftPosFileParams.cBeneficiaryFile, moLdclasslibraryObj);
                    strResult = moLdclasslibraryObj.gcErrormessage;
                    if (ErrorHelper.HasError(strResult))
                        throw new Exception(strResult);
                }
                writeProgresFile("Ftp client file transfer DONE");

                StringBuilder SQL_Sel = new StringBuilder();
                SQL_Sel.Append("select srno,filename,filetype,firmno from masters.filegalist");
                SQL_Sel.Append("SELECT * FROM positionfile");

                // Runs on the library object's connection, not on conn, so it is outside the
                // transaction committed above.
                moLdclasslibraryObj.moDataadapter = new OracleDataAdapter(SQL_Sel.ToString(), moLdclasslibraryObj.gcConn);
                int lnResCount = moLdclasslibraryObj.moDataadapter.Fill(loDatatable);
                strResult = moLdclasslibraryObj.gcErrormessage;
                if (ErrorHelper.HasError(strResult))
                    throw new Exception(strResult);


                // Reached only when the procedures, every download and the fill have all passed
                // their error checks.
                strResult = ldrakshak.CommonConstants.SUCCESSMESSAGE;
                return loDatatable;
            }
            catch (Exception ex)
            {
                // Any failure, including the converted download and fill errors, is rethrown with
                // only its message.
                strResult = "Oracle Execution Error." + ex.Message;
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs on success and failure alike: the command and connection are disposed, and
                // the library object's connection is released.
                if (locmd1 != null)
                    locmd1.Dispose();
                if (conn != null)
                    conn.Dispose();
                DBConnection.Kill(moLdclasslibraryObj);
            }
        }
        /// <summary>
        /// Empty or null names pass, since some options leave files unused; "." and "..", and any
        /// name carrying a directory part, are rejected, e.g. "sub/a.txt" reduces to "a.txt" and
        /// throws while "a.txt" passes.
        /// </summary>
        private static void checkFileName(string tcFileName)
        {
            if (string.IsNullOrEmpty(tcFileName))
                return;
            if (tcFileName == "." || tcFileName == ".." || Path.GetFileName(tcFileName) != tcFileName)
                throw new ArgumentException("Invalid file name: " + tcFileName);
        }
        /// <summary>
        /// Appends one line to progress.log in the download directory, opening and closing the file
        /// on each call so every line is flushed before the next step runs.
        /// </summary>
        public void writeProgresFile(string line)
        {
            string logfile = "progress.log";
            string mypath = bllBase.getDownloadPath() + logfile.ToString().Trim();

            using (System.IO.StreamWriter file = new System.IO.StreamWriter(mypath, true))
            {
                file.WriteLine(line);
            }
        }

    }
}
