/*
 * Reads a cash/bank register for a date range through the cashjournal library, builds SQL UPDATE
 * strings that move cash journal and ledger rows between firm numbers, runs a receipt or cash bank
 * import stored procedure, and uploads files to a server. The constructor must run first, because
 * it creates theSystemdatalibrary and sets up the connection from the user context. CurrUserObj
 * and theSystemdatalibrary are shared by every method. The register read can switch both of them
 * to another financial year for one call and always restores them. Library errors arrive as text
 * in gcErrormessage and are turned into exceptions, except in the import, which returns the
 * message.
 */
using System;
using System.Globalization;
using Model;
using System.Data.Common;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    /// <summary>
    /// Data Access Logic class for Cash Bank LO-GReg
    /// </summary>
    public partial class dalCashBankLOGreg : DalDispose
    {
        #region Declarations

        /// <summary>
        /// Assigned only inside ExeProcRecipImport, which fetches a fresh Database from DBHelper on
        /// each call.
        /// </summary>
        private Database db;
        private Model.modUser CurrUserObj { get; set; }
        private string lcResultString;
        /// <summary>
        /// Shared library context that carries the firm number, the financial year and the last
        /// error message. It is passed to the cashjournal library and the FTP upload.
        /// </summary>
        Ldcommon.ldclasslibrary theSystemdatalibrary = null;
        #endregion Declarations

        #region Constructors

        /// <summary>
        /// Initializes the transaction with the user context
        /// </summary>
        /// <param name="vCurrUserObj"></param>
        public dalCashBankLOGreg(modUser vCurrUserObj)
        {
            // Created before Initconnection, because the connection setup receives this instance
            // and works on it.
            theSystemdatalibrary = new Ldcommon.ldclasslibrary();
            this.CurrUserObj = vCurrUserObj;
            string strConnstring = DBConnection.Initconnection(CurrUserObj, theSystemdatalibrary);
        }

        #endregion Constructors

        #region load data

        /// <summary>
        /// Load the grid in the Cash Bank LO-GReg window
        /// </summary>
        /// <param name="tcCashbankcode">cashbank code</param>
        /// <param name="tdStartdate">from date</param>
        /// <param name="tdEnddate">to date</param>
        /// <param name="tnIgnorefirmnumber">ignore firm number</param>
        /// <param name="tnAngleselection">angle selection</param>
        /// <param name="tnDatasessionid">datasession id</param>
        /// <param name="tcBackend">back end</param>
        /// <param name="tcDbfalias">database alias</param>
        /// <param name="tcMainstring">historical data</param>
        /// <param name="tcSubstring">entered data</param>
        /// <param name="tnIgnorestartdate">ignore start date</param>
        /// <param name="tcStartchequeno">start cheque no</param>
        /// <param name="tcEndchequeno">end cheque no</param>
        /// <param name="tnParticularexchange">particular exchange</param>
        /// <param name="tcExchangecode">exchange code</param>
        /// <param name="tnEntirebranch">entire branch</param>
        /// <param name="tcBranchcode">branch code</param>
        /// <param name="tnProductcode">product</param>
        /// <param name="tnEntireZone">entire zone</param>
        /// <param name="tcZonefilter">zone filter</param>
        /// <param name="tnEntireregion">entire region</param>
        /// <param name="tcRegionfilter">region filter</param>
        /// <param name="PreFinancialYear">Previous Financial year</param>
        /// <returns>returns the data for the grid</returns>
        public DataSet getcashbankLOGregdetails(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection,
                                                        int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring,
                                                         string tcSubstring, int tnIgnorestartdate, string tcStartchequeno, string tcEndchequeno, int tnParticularexchange, string tcExchangecode,
                                                         int tnEntirebranch, string tcBranchcode, int tnProductcode,
                                                        int tnEntireZone, string tcZonefilter, int tnEntireregion,
                                                        string tcRegionfilter, string PreFinancialYear = "")
        {
            DataSet loDstable = null;
            Ldcommon.ldclasslibrary vLdclasslibrary = new Ldcommon.ldclasslibrary();
            cashandjournal.cashjournal vcashbankloGreg = new cashandjournal.cashjournal();
            // Saved before any year switch so the try body and the finally block can restore the
            // user's own year.
            string financialYear = CurrUserObj.FinancialYear;
            try
            {
                // Audit text holding the cash bank code and both dates, formatted as dd/MMM/yyyy.
                string lcsql = "Code Between" + tcCashbankcode.Trim() + " Dates Between" + tdStartdate.ToString("dd/MMM/yyyy")
                    + " To " + tdEnddate.ToString("dd/MMM/yyyy");
                // The audit entry is written before the query runs, so it is logged even when the
                // read later fails.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(M.optionname.AUDITREPORTS, lcsql, 1162, M.entrystatus.ENTRY);

                // The year switch happens only when PreFinancialYear is non-blank and differs from
                // the current year. The connection is then set up again from the user object,
                // which now holds the other year.
                if (!string.IsNullOrWhiteSpace(PreFinancialYear) && PreFinancialYear != CurrUserObj.FinancialYear)
                {
                    string DbString = CurrUserObj.DataString;
                    CurrUserObj.FinancialYear = PreFinancialYear;// Current Closedate year
                    string result = DBConnection.Initconnection(CurrUserObj, theSystemdatalibrary);
                }

                // The shared library instance is passed in as the connection context, so the read
                // uses whichever year's connection was set up last.
                loDstable = vcashbankloGreg.getcashbankdetails(tcCashbankcode, tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection,
                                                        tnDatasessionid, tcBackend, tcDbfalias, tcMainstring,
                                                         tcSubstring, tnIgnorestartdate, tcStartchequeno, tcEndchequeno, tnParticularexchange, tcExchangecode,
                                                         tnEntirebranch, tcBranchcode, tnProductcode,
                                                        tnEntireZone, tcZonefilter, tnEntireregion,
                                                        tcRegionfilter, theSystemdatalibrary, 1, "", "");

                // Restored here on success and again in finally. Because of the finally block, an
                // exception thrown during the read cannot leave the user on the previous year.
                theSystemdatalibrary.gcFinancialyear = financialYear;
                CurrUserObj.FinancialYear = financialYear;

                // The library reports failures through gcErrormessage rather than by throwing, so
                // any error text is raised here as an exception.
                lcResultString = theSystemdatalibrary.gcErrormessage;

                if (ErrorHelper.HasError(lcResultString))
                    throw new Exception(lcResultString);
                return loDstable;
            }
            finally
            {
                // Runs on both success and failure. It restores the year, disposes both helper
                // objects and ends the connection held by theSystemdatalibrary.
                theSystemdatalibrary.gcFinancialyear = financialYear;
                CurrUserObj.FinancialYear = financialYear;
                vLdclasslibrary.Dispose();
                vLdclasslibrary = null;
                vcashbankloGreg.Dispose();
                vcashbankloGreg = null;
                DBConnection.Kill(theSystemdatalibrary);
            }
        }

        #endregion load data
        /// <summary>
        /// Only builds and returns the SQL, and the caller executes it. It moves CASHJOURNAL rows
        /// with the given back number from the user's firm to lnBankreco. YEARCODE uses the first
        /// four characters of FinancialYear, so a year starting "2023" gives '2023'. A year shorter
        /// than four characters makes Substring throw.
        /// </summary>
        public string UpdateCashrpmainLedger(string lnBankreco, string Jvnumchk)
        {
            string solupdcash = string.Empty;
            solupdcash += " UPDATE CASHJOURNAL ";
            // SqlNumber throws ArgumentException unless the value parses as a decimal. The value
            // is inserted unquoted.
            solupdcash += " SET CASHFIRMNUMBER = " + SqlNumber(lnBankreco) + " ";
            solupdcash += " WHERE CASHFIRMNUMBER = " + CurrUserObj.FirmNumber + " ";
            // The stored column is trimmed before comparing, so padded back numbers still match.
            // SqlText doubles any quotes in the input.
            solupdcash += " AND LTRIM(RTRIM(CASHBACKNUMBER)) = '" + SqlText(Jvnumchk) + "' ";
            solupdcash += " AND YEARCODE = '" + CurrUserObj.FinancialYear.Substring(0, 4) + "' ";
            return solupdcash;
        }

        /// <summary>
        /// Same shape as UpdateCashrpmainLedger but aimed at LEDGER, using its FIRMNUMBER and
        /// BACKNUMBER columns.
        /// </summary>
        public string UpdateLager(string lnBankreco, string Jvnumchk)
        {
            string solupdcash = string.Empty;
            solupdcash += " UPDATE LEDGER ";
            solupdcash += " SET FIRMNUMBER = " + SqlNumber(lnBankreco) + " ";
            solupdcash += " WHERE FIRMNUMBER = " + CurrUserObj.FirmNumber + " ";
            solupdcash += " AND LTRIM(RTRIM(BACKNUMBER)) = '" + SqlText(Jvnumchk) + "' ";
            solupdcash += " AND YEARCODE = '" + CurrUserObj.FinancialYear.Substring(0, 4) + "' ";
            return solupdcash;
        }

        /// <summary>
        /// Returns M.successstatus.SUCCESS, or an exception's message instead of throwing, so
        /// callers must compare the returned string. EntryType "I" selects the cash bank import
        /// procedure, and any other value selects a receipt import procedure.
        /// </summary>
        public string ExeProcRecipImport(Model.ReciptImportExcParam vReciptImportExcParam, string EntryType)
        {
            string result = null;
            db = DBHelper.GetDatabase(CurrUserObj);
            DbCommand cmd = null;
            Int16 ShowMatchOrGroup = 0;
            try
            {
                if (EntryType == "I") //CASH BANK IMPORT
                {
                    cmd = db.GetStoredProcCommand(Config.Constants.Cospreciptimport);
                }
                else // RECEIPT IMPORT
                {
                    // The firm's ISLDDB flag chooses the procedure: 0 selects the old receipt
                    // import, and any other value selects the group version.
                    DataTable IsLDDBTable = new dalLDClassLibrary(CurrUserObj).LD_DataTable("SELECT ISLDDB from LDFIRMADD where FIRMNUMBER = " + theSystemdatalibrary.gcFirmnumber + " ", true);
                    if (IsLDDBTable != null && IsLDDBTable.Rows.Count > 0)
                    {
                        ShowMatchOrGroup = Convert.ToInt16(IsLDDBTable.Rows[0]["ISLDDB"]);
                        if (ShowMatchOrGroup == 0)
                            cmd = db.GetStoredProcCommand(Config.Constants.COSPRECIPTIMPORTOLD);
                        else
                            cmd = db.GetStoredProcCommand(Config.Constants.COSPRECIPIMPORTGRPNEW);
                    }
                }
                // All five procedure inputs are passed as strings taken straight from the
                // parameter object.
                db.AddInParameter(cmd, "ICFIRMNUMBER", DbType.String, vReciptImportExcParam.ICFIRMNUMBER);
                db.AddInParameter(cmd, "ICFINANCIALYEAR", DbType.String, vReciptImportExcParam.ICFINANCIALYEAR);
                db.AddInParameter(cmd, "ICIMPORTFILE", DbType.String, vReciptImportExcParam.ICIMPORTFILE);
                db.AddInParameter(cmd, "icmainfilename", DbType.String, vReciptImportExcParam.icmainfilename);
                db.AddInParameter(cmd, "ICFILEDIRECTORY", DbType.String, vReciptImportExcParam.ICFILEDIRECTORY);
                db.ExecuteNonQuery(cmd);

                // After the procedure runs, it lists the distinct uploaded file names, left-joined
                // to any rename record. Any row at all is treated as a previous import.
                String selectQuery = string.Empty;
                selectQuery += "SELECT * FROM ";
                selectQuery += " (SELECT DISTINCT FILENAME FROM LDFILEUPLOAD MN) U";
                selectQuery += " LEFT JOIN LDRENAMEFILE R ON U.FILENAME = R.OLDFILENAME";
                cmd = db.GetSqlStringCommand(selectQuery);
                DBHelper.AddCursor(ref cmd, "rs");
                DataSet ds = db.ExecuteDataSet(cmd);

                //Matching Edit report we will update ftrecipt.firmnumber with ftrecipt.ftbackdescription
                string sqlUpdFTRecipt = "UPDATE FTRECIPT SET FIRMNUMBER = convert(numeric,FTBACKDESCRIPTION) WHERE FTIMPORTFILE = ''";
                cmd = db.GetSqlStringCommand(sqlUpdFTRecipt);
                int rowCount = db.ExecuteNonQuery(cmd);

                // The exception thrown here is caught below, and its text becomes the return
                // value.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    throw (new Exception("This file is already imported on " + ds.Tables[0].Rows[0][1].ToString() + " through file name " + ds.Tables[0].Rows[0][1].ToString()));
                }
                string auditsql = "Import Import ";
                new dalLDClassLibrary(CurrUserObj).OptionHistory(M.optionname.AUDITREPORTS, auditsql, 1725, M.entrystatus.DELETE);
                result = M.successstatus.SUCCESS;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            return result;
        }

        /// <summary>
        /// Moves each matching CASHJOURNAL row to the firm number stored in its own
        /// CASHBACKDESCRIPTION. Rows whose description is '' or a single space are left out of the
        /// update.
        /// </summary>
        public string UpdateCashpmainElsePart(string Jvnumchk)
        {
            string solupdcash = string.Empty;
            solupdcash += " UPDATE CASHJOURNAL ";
            solupdcash += " SET CASHFIRMNUMBER = CONVERT(NUMERIC, CASHBACKDESCRIPTION) ";
            solupdcash += " WHERE CASHFIRMNUMBER = " + CurrUserObj.FirmNumber + " ";
            solupdcash += " AND CASHBACKDESCRIPTION <> '' AND CASHBACKDESCRIPTION <> ' ' ";
            solupdcash += " AND LTRIM(RTRIM(CASHBACKNUMBER)) = '" + SqlText(Jvnumchk) + "' ";
            solupdcash += " AND YEARCODE = '" + CurrUserObj.FinancialYear.Substring(0, 4) + "' ";

            return solupdcash;
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal, for example A'B
        /// becomes A''B. A null input returns null, which concatenates as empty text.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Uses the invariant culture with an optional sign, a decimal point and surrounding
        /// spaces. So " -12.5 " passes, while "1,000" fails because thousands separators are not
        /// allowed. On success the original string is returned unchanged, spaces included.
        /// </summary>
        private static string SqlNumber(string value)
        {
            decimal parsed;
            NumberStyles styles = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite
                                  | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint;
            if (!decimal.TryParse(value, styles, CultureInfo.InvariantCulture, out parsed))
                throw new ArgumentException("Invalid firm number.", "lnBankreco");
            return value;
        }

        /// <summary>
        /// Uploads through the FTP helper and converts any gcErrormessage text into an exception.
        /// The catch rethrows a plain Exception carrying only the message, so the original
        /// exception type and stack trace do not reach the caller.
        /// </summary>
        public void UploadDataServer(string tcOutputlocation, string tcSourcefile, string tcFilename)
        {
            try
            {

                ftpservertransfer.WebRequestput.Serverfileupload(tcOutputlocation, tcSourcefile, tcFilename, theSystemdatalibrary);

                // This local hides the class field of the same name, so the field keeps its
                // previous value.
                string lcResultString = theSystemdatalibrary.gcErrormessage;

                if (ErrorHelper.HasError(lcResultString))
                    throw new Exception(lcResultString);

            }
            catch (Exception exc)
            {
                throw (new Exception(exc.Message));
            }
        }
    }
}
