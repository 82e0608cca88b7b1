/*
 * Runs an interest calculation for the logged-in user's firm along one of two paths, and also
 * saves a 'Delete' parameter row and looks up client names. The constructor opens a session on an
 * ldclasslibrary object and resolves a Database for the user, and every method works through these
 * two shared fields. InterestCalc either hands the work to Interestcalculation.Interest and
 * returns its DataTable, or runs a stored procedure that writes an output file on the server and
 * then fetches that file by name. SaveIntrestCalc works inside a transaction on the session
 * connection and ends by passing the session to DBConnection.Kill, which is the same call the
 * finalizer makes.
 */
using System;
using System.Linq;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Model;
    using System.IO;
    using Oracle.ManagedDataAccess.Client;


namespace DAL
{
    /// <summary>
    /// Holds the user context, the ldclasslibrary session and the Database for every call, so one
    /// instance serves one user.
    /// </summary>
    public class DALInterestCalc
    {
        /// <summary>
        /// The user whose lcLicVal picks the InterestCalc path and whose FirmNumber and
        /// FinancialYear become query parameters.
        /// </summary>
        public modUser currUserObj;

        /// <summary>
        /// Session object created in the constructor; its gcConn carries SaveIntrestCalc's
        /// transaction and its gcErrormessage reports errors from the calculator and the file
        /// transfer.
        /// </summary>
        Ldcommon.ldclasslibrary ldobj;
        Database dbObj;
        /// <summary>
        /// Shared by InterestCalc and getClientName; InterestCalc resets it to null first so its
        /// finally block disposes only a command built during that call.
        /// </summary>
        DbCommand dbCommand = null;
        string strSpError = string.Empty;
        /// <summary>
        /// Set in InterestCalc to the local folder that receives the downloaded output file.
        /// </summary>
        string lcchilkatkey = string.Empty;


        //Constructor
        public DALInterestCalc(modUser currUser)
        {
            currUserObj = currUser;
            ldobj = new Ldcommon.ldclasslibrary();
            dbObj = DBHelper.GetDatabase(currUserObj);

            //Database connection
            string lcmessage = DBConnection.Initconnection(currUserObj, ldobj, "");
        }

        /// <summary>
        /// Runs on the garbage collector's schedule, so the session is only released at some
        /// unknown time after the instance is dropped.
        /// </summary>
        ~DALInterestCalc()
        {
            if (ldobj != null)
                DBConnection.Kill(ldobj);
        }

        /// <summary>
        /// Gets the InerestCalc
        /// </summary>
        /// <returns>Return is a string</returns>
        public string InterestCalc(DateTime dtJournal, DateTime dtStartDate, DateTime dtEndDate, double lnInterestAmt,
            string lcSeriesCode, string lcAccountCode, int lnEntireBranch, string lcBranchCode,
            int lnSetOffExch, string lcExchCode, int lnExcludeDerivative, int lnEntireFirm, string lcFirmNum,
            int lnSetOffCashAcc, int lnEntireProduct, int lnProductCode, int lnCreditInterest, string lcNarr1, string lcNarr2,
            string lcNarr3, string lcNarr4, int lnIgnoreFamily, int lnFileGen, int lnProductInterest, string lcProductString,
            string lcInterestFreq, int lnIgnoreInactive,int lnclearbalance,int lnIgnoreMutualfund, out String tcBlockomge,
            string tccgstaccount, string tcsgstaccount, string tcigstaccount, string tcugstaccount, int tnapplygst,
            string tcProductcode, string tcClientFilter, string tcStartclientcode, string tcEndclientcode, string tcStartclientname,
            string tcEndclientname, string tcServicestate, string tcIncomeIntoffsetaccount, out DataTable IntDet, out string tcOutputfile,
            int tnreceiptonrealized, int tnMarkettype, GetDirPath tcOutputlocation)
        {
           // Out parameters must be set on every path, so the stored-procedure path returns an
           // empty IntDet and an empty tcOutputfile.
           tcBlockomge = tcOutputfile = "";
           IntDet = new DataTable();
           string lcSentTo, lccc;
           int lncancelreportrecordcount, lnSourceCode;
           // Two licence values send the work to the in-process calculator. Every other value runs
           // the stored procedure below.
           if ((currUserObj.lcLicVal == "CDSLDPMS") || (currUserObj.lcLicVal == "CDSLPOAX"))
           {
              lcSentTo = SqlResource.CSENTTO;
              lccc = "";
              lncancelreportrecordcount = 0;
              // The source code is 2 by default and 1 for CDSLPOAX.
              lnSourceCode = 2;
              if (currUserObj.lcLicVal == "CDSLPOAX")
                 lnSourceCode = 1;
              if (currUserObj.lcLicVal == "NSDLCDPMS")
                 lnSourceCode = 3;
              tcOutputfile = "";
              Interestcalculation.Interest objInterest = new Interestcalculation.Interest();
              // tcOutputfile is passed by ref so the calculator can return the file name it
              // writes. Branch, firm, set-off, family, frequency, mutual-fund, market-type and
              // output-location arguments are not passed on this path.
              IntDet = objInterest.Interestcalculation_gst(dtStartDate, dtEndDate, ldobj, 0, bllBase.getDownloadPath(), lcSeriesCode, lcSentTo, lcExchCode, lcNarr1, lcNarr2, lcNarr3, lcNarr4, "P", lcAccountCode,
                 dtJournal, lccc, lncancelreportrecordcount, lnSourceCode, ref tcOutputfile, lnIgnoreInactive, tccgstaccount, tcsgstaccount,
                 tcigstaccount, tcugstaccount, lnProductInterest, lnEntireProduct, tcProductcode, lnclearbalance, tcClientFilter, tcStartclientcode,
                 tcEndclientcode, tcStartclientname, tcEndclientname, tnapplygst, lnInterestAmt, tcServicestate, tcIncomeIntoffsetaccount,
                 lnExcludeDerivative
                  );
              // The calculator reports failure through gcErrormessage rather than by throwing.
              // Because this branch has no try block, the exception reaches the caller directly.
              string lcerrmsg = ldobj.gcErrormessage;
              if (ErrorHelper.HasError(lcerrmsg))
              { throw new Exception(lcerrmsg); }
           }
           else
           {

              dbCommand = null;
              string lcPath = tcOutputlocation.DirPath;
              // The generated file name is appended to this base-directory path to form the local
              // download target.
              lcchilkatkey = AppDomain.CurrentDomain.BaseDirectory.ToString() + SqlResource.lnilkatkey;
              // The name has one-second resolution, so two runs started in the same second produce
              // the same name.
              string lcoutputfile = ("Interest_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt");
              // The file name goes back to the caller through tcBlockomge.
              tcBlockomge = lcoutputfile;

              try
              { 
                  // Parameters are added by name, and each name must match an argument of the
                  // procedure named in SqlResource.
                  dbCommand = dbObj.GetStoredProcCommand(SqlResource.INTERESTCALC_GSTSP);
                  dbObj.AddInParameter(dbCommand, "PCOMPANYID", DbType.String, currUserObj.FirmNumber);
                  dbObj.AddInParameter(dbCommand, "PFINYEAR", DbType.String, currUserObj.FinancialYear);
                    dbObj.AddInParameter(dbCommand, "PDTJOURNAL", DbType.Date, dtJournal);
                    dbObj.AddInParameter(dbCommand, "PDFROMDATE", DbType.Date, dtStartDate);
                    dbObj.AddInParameter(dbCommand, "PDTODATE", DbType.Date, dtEndDate);
                    dbObj.AddInParameter(dbCommand, "PNIAMOUNT", DbType.Double, lnInterestAmt);
                    // Short series codes are padded to five characters, for example "AB" becomes
                    // "AB" followed by three spaces. Codes longer than five characters pass
                    // through unchanged.
                    dbObj.AddInParameter(dbCommand, "PCSERIES", DbType.String, lcSeriesCode.PadRight(5,' '));
                    dbObj.AddInParameter(dbCommand, "PCACCOUNT", DbType.String, lcAccountCode);
                    dbObj.AddInParameter(dbCommand, "PNENTIREBRANCH", DbType.Int32, lnEntireBranch);
                    dbObj.AddInParameter(dbCommand, "PCBRANCH", DbType.String, lcBranchCode);
                    dbObj.AddInParameter(dbCommand, "PNSETOFFEXCH", DbType.Int32, lnSetOffExch);
                    dbObj.AddInParameter(dbCommand, "PCEXCHANGE", DbType.String, lcExchCode);
                    dbObj.AddInParameter(dbCommand, "PNDERIVATIVE", DbType.Int32, lnExcludeDerivative);
                    dbObj.AddInParameter(dbCommand, "PNENTIREFIRM", DbType.Int32, lnEntireFirm);
                    dbObj.AddInParameter(dbCommand, "PCFIRMNUM", DbType.String, lcFirmNum);
                    dbObj.AddInParameter(dbCommand, "PNSETOFFCASH", DbType.Int32, lnSetOffCashAcc);
                    dbObj.AddInParameter(dbCommand, "PNENTIREPRODUCT", DbType.Int32, lnEntireProduct);
                    dbObj.AddInParameter(dbCommand, "PNPRODUCTAMC", DbType.Int32, lnProductCode);
                    // lnCreditInterest is sent as PNINTAMT. The amount itself goes separately as
                    // PNIAMOUNT.
                    dbObj.AddInParameter(dbCommand, "PNINTAMT", DbType.Int32, lnCreditInterest);
                    dbObj.AddInParameter(dbCommand, "PCFILEPATH", DbType.String, lcPath);
                    dbObj.AddInParameter(dbCommand, "POUTPUTFILENAME", DbType.String, lcoutputfile);
                    // Pads and then cuts the narration so exactly 45 characters are sent. "Int"
                    // becomes "Int" plus 42 spaces, and a 60-character text keeps its first 45. A
                    // null narration throws NullReferenceException here.
                    dbObj.AddInParameter(dbCommand, "PCNARRATION1", DbType.String, lcNarr1.PadRight(45).Substring(0, 45));
                    dbObj.AddInParameter(dbCommand, "PCNARRATION2", DbType.String, lcNarr2.PadRight(45).Substring(0, 45));
                    dbObj.AddInParameter(dbCommand, "PCNARRATION3", DbType.String, lcNarr3.PadRight(45).Substring(0, 45));
                    dbObj.AddInParameter(dbCommand, "PCNARRATION4", DbType.String, lcNarr4.PadRight(45).Substring(0, 45));
                    dbObj.AddInParameter(dbCommand, "PNIGNOREFAMILY", DbType.Int32, lnIgnoreFamily);
                    dbObj.AddInParameter(dbCommand, "PNFILEGENERATION", DbType.Int32, lnFileGen);
                    dbObj.AddInParameter(dbCommand, "PPRODUCTINTEREST", DbType.Int32, lnProductInterest);
                    dbObj.AddInParameter(dbCommand, "PCPRODUCTSTRING", DbType.String, lcProductString);
                    dbObj.AddInParameter(dbCommand, "PCINTFREQ", DbType.String, lcInterestFreq);
                    // lnIgnoreInactive is what feeds PNCLIENTFILTER. tcClientFilter and the
                    // client-range arguments are not sent on this path.
                    dbObj.AddInParameter(dbCommand, "PNCLIENTFILTER", DbType.Int32, lnIgnoreInactive);
                    dbObj.AddInParameter(dbCommand, "PNCLEARBALANCE", DbType.Int32, lnclearbalance);
                    dbObj.AddInParameter(dbCommand, "PNIGNOREMFUNDSNOTRADED", DbType.Int32, lnIgnoreMutualfund);
                    dbObj.AddInParameter(dbCommand, "PCCGSTACCOUNT", DbType.String, tccgstaccount);
                    dbObj.AddInParameter(dbCommand, "PCSGSTACCOUNT", DbType.String, tcsgstaccount);
                    dbObj.AddInParameter(dbCommand, "PCIGSTACCOUNT", DbType.String, tcigstaccount);
                    dbObj.AddInParameter(dbCommand, "PCUGSTACCOUNT", DbType.String, tcugstaccount);
                    dbObj.AddInParameter(dbCommand, "PNAPPLYGST", DbType.Int32, tnapplygst);
                    dbObj.AddInParameter(dbCommand, "PCRECEIPTFUTUREONREALIZED", DbType.Int32, tnreceiptonrealized);
                    dbObj.AddInParameter(dbCommand, "PNMARKTETYPE", DbType.Int32, tnMarkettype);




                    // The procedure writes lcoutputfile under lcPath. The returned row count is
                    // not checked; success is judged by the transfer's error message.
                    int rr = dbObj.ExecuteNonQuery(dbCommand);

                    // Copies the file named by lcoutputfile into the folder built from
                    // lcchilkatkey. Any failure is reported through ldobj.gcErrormessage.
                    ftpservertransfer.WebRequestput.Serverfiledownload("", lcoutputfile, "", lcchilkatkey + lcoutputfile, ldobj);
                    strSpError = ldobj.gcErrormessage;
                    if (ErrorHelper.HasError(strSpError))
                    {
                        throw new Exception(strSpError);
                    }
 

              }
              catch (Exception ex)
              {
                  string lceMessage = string.Empty;
                  // Every exception is logged with its stack trace before deciding whether to
                  // rethrow.
                  bllBase.FileWrite(SqlResource.Exceptionfilename, ex.Message + "StackTrace:" + ex.StackTrace + Environment.NewLine);
                    // The exception is rethrown, carrying the message HasError returns, only when
                    // HasError reports an error. Otherwise the method falls through and returns
                    // "".
                    if (ErrorHelper.HasError(ex.Message, out lceMessage))
                        throw new Exception(lceMessage);
              }
              finally
              {
                  // Disposes the stored-procedure command whether the call succeeds or fails.
                  if (dbCommand != null)
                      dbCommand.Dispose();
              }
           }

           // Results travel only through the out parameters, so the return value is always the
           // empty string.
           return "";
        }

        /// <summary>
        /// Saves the Interest Calucalation
        /// </summary>
        /// <returns>Return is a string</returns>
        public string SaveIntrestCalc(List<ModSubCharStatus> _List, int Delete )
        {
            // Needs the connection opened by the constructor, because the transaction and command
            // both come from ldobj.gcConn.
            OracleTransaction transaction = null;

            // Start a transaction.
            transaction = ldobj.gcConn.BeginTransaction();

            OracleCommand myCommand = ldobj.gcConn.CreateCommand();
            myCommand.Transaction = transaction;
            // Binds parameters by name rather than by position.
            myCommand.BindByName = true;

            myCommand.CommandType = CommandType.Text;
            string _lcmessage = string.Empty;
            string _lcCMDText = string.Empty;
             
            try
            {
                // A value of 1 deletes the firm's 'Delete' row and any other value inserts one.
                // Both branches first record an option-history entry with the "DEL" action and
                // menu number 2352.
                if (Delete==1)
                { 
                    int tcmenuno = 2352;
                    string FILE_PATH = "PROCESS-REJECT CHARGE-AUDIT REPORT";
                    dalLDClassLibrary objdalLDClassLibrary = new dalLDClassLibrary(currUserObj);
                    objdalLDClassLibrary.OptionHistory("DEL", FILE_PATH, tcmenuno, "", "", "", 0, true);

                    _lcCMDText = "DELETE APPLICATIONLEVELPARAMETERS WHERE CPARAMETERNAME = 'Delete'";
                    _lcCMDText = _lcCMDText + " AND CCOMPANYID = '" + currUserObj.FirmNumber + "'";
                }
                else
                {
                    int tcmenuno = 2352;
                    string FILE_PATH = "PROCESS-REJECT CHARGE-AUDIT REPORT";
                    dalLDClassLibrary objdalLDClassLibrary = new dalLDClassLibrary(currUserObj);
                    objdalLDClassLibrary.OptionHistory("DEL", FILE_PATH, tcmenuno, "", "", "", 0, true);
                    // Inserts CPARAMETERNAME 'Delete' with value '1', an empty product code and
                    // service, and the current firm as CCOMPANYID.
                    _lcCMDText = "INSERT INTO APPLICATIONLEVELPARAMETERS (CPARAMETERNAME,CPARAMETERVALUE,CPRODUCTCODE,CSERVICE,CCOMPANYID) VALUES (";
                    _lcCMDText = _lcCMDText + "'Delete','";
                    _lcCMDText = _lcCMDText + "1";
                    _lcCMDText = _lcCMDText + "','";
                    _lcCMDText = _lcCMDText + "','";
                    _lcCMDText = _lcCMDText + "','";
                    _lcCMDText = _lcCMDText + currUserObj.FirmNumber;
                    _lcCMDText = _lcCMDText + "')";
                }
                
                myCommand.CommandText = _lcCMDText;

                // Add the dynamic PARAMETER   
                myCommand.ArrayBindCount = Convert.ToInt32(_List.Select(m => m.CCLIENTCODE).ToArray().Count());
                // Each client code is bound as a 10-character CHAR value.
                var ccode = new OracleParameter("CCLIENTCODE", OracleDbType.Char, 10, ParameterDirection.Input);
                ccode.Value = _List.Select(m => m.CCLIENTCODE).ToArray();
                myCommand.Parameters.Add(ccode);
                myCommand.ExecuteNonQuery();

                // Commit the transaction.
                transaction.Commit();

                // The command is disposed only on success. Clearing transaction keeps later code
                // from touching the committed transaction.
                myCommand.Dispose();
                myCommand = null;
                transaction = null;
                // The message returned comes from SqlResource and depends on which statement ran.
                if (Delete == 1)
                    _lcmessage = SqlResource.Deletesucc;
                else
                    _lcmessage = SqlResource.Insertcheck;


            }
            catch (Exception ex)
            {

                // Rollback the transaction. 
                transaction.Rollback();

                _lcmessage = "TRANSACTION ABORTED"+ ex.Message + _lcCMDText;
                // The failure and the SQL text are appended to the exception file in the download
                // folder.
                File.AppendAllText(bllBase.getDownloadPath() + SqlResource.Exceptionfilename, ex.Message + _lcCMDText + Environment.NewLine);
                // Driver errors that start with "MDA-" are replaced by the generic
                // SqlResource.MESSAGE. Any other error is rethrown with its original message but
                // without its original stack trace.
                if (ex.Message.StartsWith("MDA-"))
                {
                    throw new Exception(SqlResource.MESSAGE);
                }
                else
                {
                    throw new Exception(ex.Message);
                }

            }
            finally
            {
                // Kills the session after both commit and rollback.
                DBConnection.Kill(ldobj);
            }
            return _lcmessage;
        }

        /// <summary>
        /// Wraps the first cell of the first row as a directory path. An empty table throws
        /// IndexOutOfRangeException.
        /// </summary>
        private   GetDirPath DT2LST_DIRPATH_TABLE(DataTable dt)
        {
            GetDirPath objd=new GetDirPath();
            objd.DirPath = dt.Rows[0][0].ToString();
            return objd;
        }

        private string getdb()
        {
            return SqlResource.Databasekey;
        }

        /// <summary>
        /// Gets the client names
        /// </summary>
        /// <returns>Return is a string</returns>
        public DataTable getClientName(string lcClientCode)
        {
            dbCommand = null;
            DataSet ds = new DataSet();
            string lcstring = string.Empty;

            lcstring = SqlResource.GetClientname;
            // Rows with no company id match as well as rows of the user's firm.
            lcstring += " and (iclient.ccompanyid=:PCOMPANYID OR iclient.ccompanyid is NULL)";
            // LIKE lets the caller pass a pattern such as "AB%" to match every code starting with
            // AB. A code with no wildcard matches only exactly.
            lcstring += " AND iclient.cclientcode like (:PCLIENTCODE)";
            dbCommand = dbObj.GetSqlStringCommand(lcstring);
            dbObj.AddInParameter(dbCommand, "PCOMPANYID", DbType.StringFixedLength, currUserObj.FirmNumber);
            dbObj.AddInParameter(dbCommand, "PCLIENTCODE", DbType.String, lcClientCode);

            ds = dbObj.ExecuteDataSet(dbCommand);
            // Returns only the first result table.
            return ds.Tables[0];
        }
        
    }
}
