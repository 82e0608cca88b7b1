/*
 * Serves journal, cash/bank, voucher, ledger-stock and AGTS report screens, and writes
 * debit/credit digital CSV files, by forwarding arguments to the cashandjournal, dalvezo,
 * cashdersttcalc, Velvoro and jalletro library classes. Most methods follow one path: write an
 * entry through dalLDClassLibrary.OptionHistory, call one library method with objCommonMethod,
 * read objCommonMethod.gcErrormessage and throw when ErrorHelper.HasError accepts it, and often
 * throw on zero rows too. objCommonMethod is connected once in the constructor, shared by every
 * method of the instance, and passed to DBConnection.Kill in most finally blocks.
 * getJournalVoucherDAT hands its rows to DebitcreditdigitalFile, and getDigitalDATFile writes the
 * same column layout for two other sources.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;


namespace DAL
{

    public partial class dalDebitCreditNote : DalDispose
    {
        // Declarations

        private Database objDatabase = null;
        /// <summary>
        /// Passed into every library call, with the library's error text read back from its
        /// gcErrormessage straight after each call.
        /// </summary>
        private Ldcommon.ldclasslibrary objCommonMethod = null;
        /// <summary>
        /// A second, separately created instance that is never connected here; it is only passed as
        /// an extra argument to Debitcreditdigitalclifilter, FundsPayoutdigitalclifilter,
        /// Agtsdigitalclifilter and globalnetoutstandingposition.
        /// </summary>
        private Ldcommon.ldclasslibrary objAldeRiaClass = null;
        /// <summary>
        /// Holds the caller's own user object by reference, so the FinancialYear switch made in
        /// getVoucherdetails is visible to the caller while that call runs.
        /// </summary>
        private modUser currUserObj = null;

        public dalDebitCreditNote(modUser vCurrUserObj)
        {
            objCommonMethod = new Ldcommon.ldclasslibrary();
            objAldeRiaClass = new Ldcommon.ldclasslibrary();
            this.currUserObj = vCurrUserObj;
            // objDatabase is used only by getCashBankClient, which runs its own SQL through
            // Enterprise Library instead of a library class.
            objDatabase = DBHelper.GetDatabase(currUserObj);
            // Connects objCommonMethod for this user once; every method of the instance relies on
            // that state.
            string lcErrorMessage = DBConnection.Initconnection(currUserObj, objCommonMethod, "");
        }

        /// <summary>
        /// GETTING THE JournalVoucher AND THE DATA
        /// </summary>
        public DataTable getJournalVoucher(int tnAngleSelection, string tcMainString, string tcSubString, DateTime tdStartdate, DateTime tdEnddate, string tcFiltercriteria)
        {
            DataTable ldttJournalVoucher = null;
            // Created per call and disposed in the finally block, unlike objCommonMethod, which
            // outlives the call.
            cashandjournal.cashjournal objcashjournal = new cashandjournal.cashjournal();
            try
            {
                //OptionHistory
                string lcstartandenddate = "For the date from " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy") + ".";
                string lcParameter1 = "Journal Voucher";
                int lnParam2 = 495;
                var objBal = new dalLDClassLibrary(currUserObj);
                // Logs the request with the date-range text before any data is fetched, so it is
                // recorded even if the query fails.
                objBal.OptionHistory(lcParameter1, lcstartandenddate, lnParam2, "", "", "", 0, true, 1);

                //some static variable
                string lcOptionName = "101111";
                // Fixed arguments for getJournalvoucher; only the angle, the two filter strings,
                // the dates, the firm number and the filter criteria come from the caller.
                int lnTransactionMode = 0;
                int lnTransactionType = 1;
                int tntransactionoption = 0;
                string tctransactionoption = string.Empty;
                int tneditionopeniingbalance = 0;
                string tceditionopeniingbalance = string.Empty;
                int tnprintnameselection = 0;
                int tnDetailedview = 0;
                int tnignorecheqno = 1;
                string tcOutputopstring = "";
                int tnSettfilter = 1;
                string tcNbfcfirmnumber = "";
                string tcFirmnumber = currUserObj.FirmNumber;
                // This overrides the 1 set above, so getJournalvoucher always receives transaction
                // type 0.
                lnTransactionType = 0;
                ldttJournalVoucher = new DataTable();

                //Main Logic Calling the function
                ldttJournalVoucher = objcashjournal.getJournalvoucher(tnAngleSelection, tcMainString, tcSubString, lcOptionName, lnTransactionMode, lnTransactionType,
                   tdStartdate, tdEnddate, tntransactionoption, tctransactionoption, tneditionopeniingbalance, tceditionopeniingbalance, tnprintnameselection,
                    tnDetailedview, tnignorecheqno, tcOutputopstring, tnSettfilter, tcNbfcfirmnumber, tcFirmnumber, objCommonMethod, tcFiltercriteria);
                //----after query executed...we are getting error message from common method class
                string lcErrorMessage = objCommonMethod.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                    throw new System.Exception(lcErrorMessage);

                // No zero-row check is made here: an empty table is returned as is.
                return ldttJournalVoucher;
            }
            finally
            {
                // Runs on success and on failure, so Kill is applied to the shared objCommonMethod
                // after every call, and the per-call cashjournal is disposed.
                DBConnection.Kill(objCommonMethod);
                objcashjournal.Dispose();
                objcashjournal = null;
            }
        }
        /// <summary>
        /// Fetches debit/credit note rows through Debitcreditdigitalclifilter and, when GenDat is
        /// true, also writes them to a CSV whose path comes back in tcXMLFileName; with GenDat
        /// false, tcXMLFileName stays empty.
        /// </summary>
        public DataTable getJournalVoucherDAT(int tnAngleSelection, string tcMainString, string tcSubString, DateTime tdStartdate, DateTime tdEnddate, string tcFiltercriteria, out string tcXMLFileName, Boolean GenDat = true)
        {
            DataTable DTJournalVoucher = null;
            tcXMLFileName = string.Empty;
            cashandjournal.cashjournal objcashjournal = new cashandjournal.cashjournal();
            try
            {

                string lcstartandenddate = "For the date from " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy") + ".";
                string lcParameter1 = "Journal Voucher";
                int lnParam2 = 495;
                var objBal = new dalLDClassLibrary(currUserObj);
                // Writes the same history text and option number as getJournalVoucher, so the two
                // methods log identically.
                objBal.OptionHistory(lcParameter1, lcstartandenddate, lnParam2, "", "", "", 0, true, 1);
                //-------Initializing the variable

                string lcOptionName = "101111";
                int lnTransactionMode = 0;
                int lnTransactionType = 1;
                int tntransactionoption = 0;
                string tctransactionoption = string.Empty;
                int tneditionopeniingbalance = 0;
                string tceditionopeniingbalance = string.Empty;
                int tnprintnameselection = 0;
                int tnignorecheqno = 1;
                string tcOutputopstring = "";
                int tnSettfilter = 1;
                string tcNbfcfirmnumber = "";
                string tcFirmnumber = currUserObj.FirmNumber;
                string tcClearAllocationstatus = string.Empty;
                // This overrides the initial 1, so Debitcreditdigitalclifilter receives
                // transaction type 0.
                lnTransactionType = 0;
                int tnOutputsorting = 0;
                int tnTransactiontaggingbasis = 0;
                DTJournalVoucher = new DataTable();

                int lnNetvalue = 0;
                //-------Getting Input Values
                DataTable tblInputValues = new dalLDClassLibrary(currUserObj).LD_DataTable(string.Format("Select LDoutputPath from LDclassLibrary Where Firmnumber = '{0}' and Username = '{1}'", (currUserObj.FirmNumber ?? "").Replace("'", "''"), (currUserObj.UserName ?? "").Replace("'", "''")), true);
                // With no row the value stays empty, so the library gets an empty string and
                // DebitcreditdigitalFile skips its copy step.
                if (tblInputValues != null && tblInputValues.Rows.Count > 0)
                    tcClearAllocationstatus = Convert.ToString(tblInputValues.Rows[0][0]).Trim();
                //----getting values
                DTJournalVoucher = objcashjournal.Debitcreditdigitalclifilter(objCommonMethod, lnTransactionType, "", "", 0, tdStartdate, tdEnddate, tntransactionoption, 1, tctransactionoption, tcClearAllocationstatus,
                                    objAldeRiaClass, tnOutputsorting, "", lnNetvalue, "", tcFiltercriteria, tcSubString + "','" + tcMainString, "101111", tnTransactiontaggingbasis);
                //----after query executed...we are getting error message from common method class
                string lcErrorMessage = objCommonMethod.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                    throw new System.Exception(lcErrorMessage);
                // A copy is passed so that the file writer cannot alter the table returned to the
                // caller. The writer throws on a table with no rows, so with GenDat true an empty
                // result becomes an exception.
                if (GenDat)
                    tcXMLFileName = DebitcreditdigitalFile(DTJournalVoucher.Copy(), tdStartdate, tdEnddate, tcClearAllocationstatus);


                return DTJournalVoucher;
            }
            finally
            {
                // When the file was written, DebitcreditdigitalFile has already applied Kill to
                // this same objCommonMethod in its own finally; this call repeats it.
                DBConnection.Kill(objCommonMethod);
                objcashjournal.Dispose();
                objcashjournal = null;
            }
        }
        /// <summary>
        /// Function to generate the debit credit note file
        /// </summary>
        public string DebitcreditdigitalFile(DataTable dataTable, DateTime tdStartdate, DateTime tdEnddate, string tcDownloadPth)
        {
            try
            {
                string fileName = string.Empty;
                string downloadPath = string.Empty;

                // Checking for the cons website from justice and others
                if (AppDomain.CurrentDomain.BaseDirectory.ToLower().Contains("justice"))
                {
                    downloadPath = bllBase.getDownloadPath();
                }
                else
                {
                    downloadPath = bllBase.getDownloadPath();
                }

                // The name depends only on the start date, written as day, month and four-digit
                // year without separators, so every run with the same start date targets the same
                // file.
                fileName = downloadPath + "DebitCreditNote" + tdStartdate.ToString("ddMMyyyy") + ".csv";

                // Deleting first is needed because rows are appended below; without it, a rerun
                // would add its lines after the previous run's lines.
                if (System.IO.File.Exists(fileName))
                    System.IO.File.Delete(fileName);

                //-----loop for writing the data into the file
                string data = string.Empty;

                //----when no data, exception should received
                if (dataTable != null && dataTable.Rows.Count == 0)
                    throw new System.Exception("no records satisfies the provided information");

                // The zero-row check just above runs before the folder is created, so an empty
                // table leaves no new folder or file behind, although any earlier file of the same
                // name has already been deleted.
                if (!System.IO.Directory.Exists(downloadPath))
                {
                    System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(downloadPath);
                }

                string lccltcode = string.Empty;
                // Each row becomes one line of 19 comma-separated fields ending in a trailing
                // comma, with no header line. Text fields are wrapped in double quotes, while the
                // value date, reasoncode and BankBranchName are written unquoted.
                for (int lndt = 0; lndt <= dataTable.Rows.Count - 1; lndt++)
                {
                    lccltcode = dataTable.Rows[lndt]["cltcode"].ToString().Trim();

                    // The value date is converted through bllBase.DateTime and written as
                    // dd/MM/yyyy; CrTrnNarration comes before DrTrnNarration here, the reverse of
                    // getDigitalDATFile.
                    data = "\"" + dataTable.Rows[lndt]["vouchernumber"].ToString().Trim() + "\"" + "," + "\"" + dataTable.Rows[lndt]["vouchertype"].ToString().Trim() + "\"" + "," +
                    "\"" + dataTable.Rows[lndt]["cltcode"].ToString().Trim() + "\"" + "," + "\"" + dataTable.Rows[lndt]["debitcreditindicator"].ToString().Trim() + "\"" + ","
                    + "\"" + dataTable.Rows[lndt]["branchcode"].ToString().Trim() + "\"" + "," + bllBase.DateTime(dataTable.Rows[lndt]["vouchervaluedate"]).ToString("dd/MM/yyyy") + "," + "\"" + dataTable.Rows[lndt]["clearingorclosing"].ToString().Trim() + "\"" +
                    "," + "\"" + dataTable.Rows[lndt]["transactionnumber"].ToString().Trim() + "\"" + "," + dataTable.Rows[lndt]["reasoncode"].ToString().Trim() + "," + "\"" + dataTable.Rows[lndt]["amount"].ToString().Trim() + "\"" +
                    "," + "\"" + dataTable.Rows[lndt]["yourrefdate"].ToString().Trim() + "\"" + "," + "\"" + dataTable.Rows[lndt]["yourrefnumber"].ToString().Trim() + "\"" + "," + "\"" + dataTable.Rows[lndt]["CrTrnNarration"].ToString().Trim() + "\"" +
                    "," + "\"" + dataTable.Rows[lndt]["DrTrnNarration"].ToString().Trim() + "\"" + "," + "\"" + dataTable.Rows[lndt]["BankDescription"].ToString().Trim() + "\"" + "," + dataTable.Rows[lndt]["BankBranchName"].ToString().Trim() +
                    "," + "\"" + dataTable.Rows[lndt]["CustAccountCode"].ToString().Trim() + "\"" + "," + "\"" + dataTable.Rows[lndt]["InstrumentDate"].ToString().Trim() + "\"" + "," + "\"" + dataTable.Rows[lndt]["InstrumentNumber"].ToString().Trim() + "\"" + ",";

                    // The writer is opened in append mode for each row and closed by the using
                    // block, so every line is on disk before the next row is processed.
                    using (System.IO.StreamWriter outputFile = new System.IO.StreamWriter(fileName, true))
                    {
                        outputFile.WriteLine(data);
                    }
                }

                //----------copy the file to user defined path
                //----------Copy to the intranet folder
                if (!(string.IsNullOrWhiteSpace(tcDownloadPth)))
                    if (!string.IsNullOrWhiteSpace(tcDownloadPth))
                        System.IO.File.Copy(fileName, tcDownloadPth + System.IO.Path.GetFileName(fileName), true);
                // Returns the local path, not the copy. The copy is made only when tcDownloadPth
                // is non-blank, and the file name is appended to it directly, so that prefix must
                // end with a directory separator; an existing copy is overwritten.
                return fileName;
            }
            finally
            {
                // Kill runs on the shared objCommonMethod even though this method makes no library
                // call.
                DBConnection.Kill(objCommonMethod);
            }
        }

        /// <summary>
        /// Logs a history entry chosen by the angle, then fetches voucher details, optionally under
        /// a different financial year, and throws on an error or on zero rows.
        /// </summary>
        public DataTable getVoucherdetails(int tnAngleselection, string tcMainstring, string tcSubstring, DateTime tdStartdate,
            DateTime tdEnddate, int tnEntirevoucher, string tcStartvoucherno, string tcEndvoucherno,
            string tcClientfilter, string tcStartclientcode, string tcEndclientcode,
            string tcStartclientname, string tcEndClientName, string PreFinancialYear)
        {
            DataTable dttable = null;
            cashandjournal.cashjournal objcashjournal = new cashandjournal.cashjournal();

            try
            {
                string lcstartandenddate = "";
                string lcParameter1 = "";
                int lnParam2 = 0;
                // Angles 1, 2 and 3 choose the description and the option number for the history
                // entry. Any other angle logs empty text with option 0 but still runs the query
                // with that angle.
                if (tnAngleselection == 1)
                {
                    lcstartandenddate = "Voucher details report form " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy") + " With All Option Selection ";
                    lcParameter1 = "Journal Voucher";
                    lnParam2 = 490;
                }
                else if (tnAngleselection == 2)
                {
                    lcstartandenddate = "Receipt Voucher details report form " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy") + " With All Option Selection ";
                    lcParameter1 = "Journal Voucher";
                    lnParam2 = 492;
                }
                else if (tnAngleselection == 3)
                {
                    lcstartandenddate = "Payment Voucher details report form " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy") + " With All Option Selection ";
                    lcParameter1 = "Journal Voucher";
                    lnParam2 = 494;
                }
                var objBal = new dalLDClassLibrary(currUserObj);
                objBal.OptionHistory(lcParameter1, lcstartandenddate, lnParam2, "", "", "", 0, true, 1);
                //-------Initializing the variable
                string lcOptionName = "101111";//-----for cash and journal
                int lnTransactionMode = 0;
                // Remembered so that the year can be put back on both objects after the query.
                string lcFinancialYear = currUserObj.FinancialYear;
                // A blank PreFinancialYear, or one equal to the current year, keeps the existing
                // connection. Otherwise the user's year is switched and objCommonMethod is
                // reconnected, so getVoucherdetails runs under PreFinancialYear.
                if (!string.IsNullOrWhiteSpace(PreFinancialYear))
                {
                    if (PreFinancialYear != currUserObj.FinancialYear)
                    {
                        string lcSampleDataString = currUserObj.DataString;
                        currUserObj.FinancialYear = PreFinancialYear;
                        String lcErrorMessage = DBConnection.Initconnection(currUserObj, objCommonMethod, "");
                    }
                }
                dttable = new DataTable();
                dttable = objcashjournal.getVoucherdetails(tnAngleselection, tcMainstring, tcSubstring,
                    lcOptionName, tdStartdate, tdEnddate, lnTransactionMode,
                    objCommonMethod, tnEntirevoucher, tcStartvoucherno, tcEndvoucherno,
                    tcClientfilter, tcStartclientcode, tcEndclientcode,
                    tcStartclientname, tcEndClientName);
                // Puts the remembered year back on objCommonMethod and on the caller's user object
                // before the error and zero-row checks, so the exceptions thrown below leave the
                // year restored.
                objCommonMethod.gcFinancialyear = lcFinancialYear;
                currUserObj.FinancialYear = lcFinancialYear;
                //----after query executed...we are getting error message from common method class
                string lcErrorMessage1 = objCommonMethod.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage1))
                    throw new System.Exception(lcErrorMessage1);
                // For this report, zero rows counts as an error.
                if ((dttable.Rows.Count <= 0))
                {
                    throw new System.Exception("Sorry No records were found for the given search criteria.");
                }
                return dttable;
            }
            finally
            {
                DBConnection.Kill(objCommonMethod);
                objcashjournal.Dispose();
                objcashjournal = null;
            }
        }
        /// <summary>
        /// Looks up cash/bank voucher details for one cash/bank code. The first table of the
        /// returned DataSet decides whether anything was found.
        /// </summary>
        public DataSet getHighLowChequeDtls(string tcCashbankcode, DateTime tdStartdate, DateTime tdEnddate, int tnAngleselection,
            string tcMainString, string tcSubString, int tnEntireVouchernos, string tcStartVouchernumber, string tcEndvouchernumber)
        {
            DataSet dscashbankdetails = null;
            cashandjournal.cashjournal objcashjournal = new cashandjournal.cashjournal();
            try
            {
                string lcstartandenddate = "";
                string lcParameter1 = "";
                int lnParam2 = 0;
                // Angle 5 logs as a receipt report and angle 4 as a payment report; any other
                // value logs empty text with option 0.
                if (tnAngleselection == 5)
                {
                    lcstartandenddate = "Cash and Bank Receipt Voucher Details From " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy") + " With All Option Selection ";
                    lcParameter1 = "Journal Voucher";
                    lnParam2 = 533;
                }
                else if (tnAngleselection == 4)
                {
                    lcstartandenddate = "Cash and Bank Payment Voucher Details From " + tdStartdate.ToString("dd/MM/yyyy") + " To " + tdEnddate.ToString("dd/MM/yyyy") + " With All Option Selection ";
                    lcParameter1 = "Journal Voucher";
                    lnParam2 = 535;
                }
                var objBal = new dalLDClassLibrary(currUserObj);
                objBal.OptionHistory(lcParameter1, lcstartandenddate, lnParam2, "", "", "", 0, true, 1);
                //-------Calling of methods
                string lcOptionName = "101111";//-----for cash and journal
                int lnTransactionMode = 0;

                // Apart from the code, dates, angle, filter strings, objCommonMethod and the
                // voucher range, every argument is a fixed constant.
                dscashbankdetails = objcashjournal.getcashbankdetails(tcCashbankcode, tdStartdate, tdEnddate, 0, tnAngleselection, 0,
                     lcOptionName, "", tcMainString, tcSubString, 0, "", "",
                     1, "", 1, "", -1,
                    1, "", 1, "", objCommonMethod, tnEntireVouchernos, tcStartVouchernumber, tcEndvouchernumber);
                //--Error message handling
                string lcErrorMessage = objCommonMethod.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                    throw new System.Exception(lcErrorMessage);
                // Only Tables[0] is counted, so a DataSet with rows only in later tables is still
                // reported as empty.
                if (!(dscashbankdetails.Tables[0].Rows.Count > 0))
                    throw new System.Exception("Sorry..No records found for the search criteria");

                return dscashbankdetails;
            }
            finally
            {
                DBConnection.Kill(objCommonMethod);
                objcashjournal.Dispose();
                objcashjournal = null;
            }
        }
        /// <summary>
        /// Builds a CSV of digital transaction rows, taken either from the funds-payout source or
        /// from the dormant-account source, and returns the path of that CSV.
        /// </summary>
        public string getDigitalDATFile(string tcFileName, DateTime tdStartdate, string tcOptionNM = "")
        {
            //---Dormant Account
            DataTable dt = null;
            int lnSelectedCL = 0;
            string data = string.Empty;

            // tcFileName is rebuilt into a full .dat path. For DigitalCash it sits in the download
            // folder; otherwise the folder segment NBFCs\ is replaced by NBFCs\SpareData\. This
            // path is only passed to the library methods, as their last argument.
            tcFileName = (tcOptionNM == "DigitalCash" ? bllBase.getDownloadPath() : bllBase.getDownloadPath().Replace(@"NBFCs\", @"NBFCs\SpareData\")) + tcFileName + @".dat";
            // The CSV is written to a new GUID-named file under Temp_Excel in the download folder,
            // so each call produces a distinct file and nothing has to be deleted first.
            string lcLocalPath = bllBase.getDownloadPath() + @"Temp_Excel\" + System.Guid.NewGuid().ToString() + ".csv";

            cashandjournal.cashjournal objcashjournal = new cashandjournal.cashjournal();
            dalvezo.rel objRelClass = new dalvezo.rel();
            try
            {
                // Any other option name, including the default empty one, takes the
                // dormant-account branch.
                if (tcOptionNM == "DigitalCash")
                {
                    #region
                    string lcLDOutputPath = string.Empty;
                    DataTable ldtOutputPath = new dalLDClassLibrary(currUserObj).LD_DataTable(string.Format("Select LDoutputPath from LDclassLibrary Where Firmnumber = '{0}' and Username = '{1}'", (currUserObj.FirmNumber ?? "").Replace("'", "''"), (currUserObj.UserName ?? "").Replace("'", "''")), true);
                    if (ldtOutputPath != null && ldtOutputPath.Rows.Count > 0)
                        lcLDOutputPath = Convert.ToString(ldtOutputPath.Rows[0][0]).Trim();

                    // The LDoutputPath read above and the full .dat path are passed along, with
                    // objAldeRiaClass as the extra library instance.
                    dt = objcashjournal.FundsPayoutdigitalclifilter(tdStartdate, objCommonMethod, 1, 0, "", "", "", lcLDOutputPath, 0, 0, objAldeRiaClass, "", "", 0, 0, 0, 0, 0, 0, "", 0, tcFileName);
                    #endregion
                }
                else
                {
                    #region
                    dt = objRelClass.Dormantdigitalclifilter(tdStartdate, objCommonMethod, tcFileName);
                    #endregion
                }

                string lcErrorMessage = objCommonMethod.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                    throw new System.Exception(lcErrorMessage);
                // Zero rows throws before any file is written.
                if (!(dt.Rows.Count > 0))
                    throw new System.Exception("Sorry..No records found for the search criteria");

                // Writes the same 19 fields as DebitcreditdigitalFile, except that the value date
                // uses dashes (dd-MM-yyyy) and DrTrnNarration comes before CrTrnNarration.
                for (int lndt = 0; lndt <= dt.Rows.Count - 1; lndt++)
                {
                    data = "\"" + dt.Rows[lndt]["vouchernumber"].ToString().Trim() + "\"" + "," + "\"" + dt.Rows[lndt]["vouchertype"].ToString().Trim() + "\"" + "," + "\"" + dt.Rows[lndt]["cltcode"].ToString().Trim() + "\"" + "," + "\"" + dt.Rows[lndt]["debitcreditindicator"].ToString().Trim() + "\"" + ","
                        + "\"" + dt.Rows[lndt]["branchcode"].ToString().Trim() + "\"" + "," + bllBase.DateTime(dt.Rows[lndt]["vouchervaluedate"]).ToString("dd/MM/yyyy").Replace("/", "-") + "," + "\"" + dt.Rows[lndt]["clearingorclosing"].ToString().Trim() + "\"" + "," + "\"" + dt.Rows[lndt]["transactionnumber"].ToString().Trim() + "\""
                        + "," + dt.Rows[lndt]["reasoncode"].ToString().Trim() + "," + "\"" + dt.Rows[lndt]["amount"].ToString().Trim() + "\"" + "," + "\"" + dt.Rows[lndt]["yourrefdate"].ToString().Trim() + "\"" + "," + "\"" + dt.Rows[lndt]["yourrefnumber"].ToString().Trim() + "\"" + "," + "\"" + dt.Rows[lndt]["DrTrnNarration"].ToString().Trim() + "\""
                        + "," + "\"" + dt.Rows[lndt]["CrTrnNarration"].ToString().Trim() + "\"" + "," + "\"" + dt.Rows[lndt]["BankDescription"].ToString().Trim() + "\"" + "," + dt.Rows[lndt]["BankBranchName"].ToString().Trim() + "," + "\"" + dt.Rows[lndt]["CustAccountCode"].ToString().Trim() + "\"" + "," + "\"" + dt.Rows[lndt]["InstrumentDate"].ToString().Trim() + "\""
                        + "," + "\"" + dt.Rows[lndt]["InstrumentNumber"].ToString().Trim() + "\"" + ",";

                    // Opened in append mode for each row and closed before the next row is
                    // processed.
                    using (System.IO.StreamWriter outputFile = new System.IO.StreamWriter(lcLocalPath, true))
                    {
                        outputFile.WriteLine(data);
                    }

                }

                // Returns the temporary CSV path, not the .dat path built above.
                return lcLocalPath;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Unlike most methods here, this finally does not call Kill on objCommonMethod; it
                // releases the table and both library objects.
                DisposeDataTable(ref dt);
                objcashjournal.Dispose();
                objcashjournal = null;
                objRelClass.Dispose();
                objRelClass = null;
            }

        }
        /// <summary>
        /// Lists client codes and names as COL1 and COL2 for the user's firm, using the first
        /// comma-separated part of tcMainString as an SQL condition.
        /// </summary>
        public DataSet getCashBankClient(string tcMainString)
        {
            DataSet dsclientScripdetails = new DataSet();
            System.Data.Common.DbCommand objDBCommand = null;
            string lcstrSql = string.Empty;
            string lcAccessfilter = string.Empty;

            string[] lcStrsqlQaery = new string[1];
            // StringSplitOptions.None keeps empty parts, so a trailing comma still yields two
            // parts. A null tcMainString throws here, before the try block.
            string[] lcMainString = tcMainString.Split(new string[] { "," }, StringSplitOptions.None);
            try
            {
                //----==================Checking user is the admin of he custom visibility based on diff users
                if (objCommonMethod.gnAccessControl == 1)
                {
                    // When gnAccessControl is 1, only clients whose dealerid equals the library's
                    // user id are listed; the trailing AND joins this to the firm condition.
                    lcAccessfilter = "(C.dealerid = '" + (objCommonMethod.gcUserid ?? "").Replace("'", "''") + "') AND ";
                }
                //------================for FA and BA user visibility
                lcStrsqlQaery[0] = @"SELECT C.CLTCODE AS COL1,C.NAME AS COL2 FROM CLIENT1 C WITH(NOLOCK)
                        INNER JOIN  CLIENT2 C2 WITH(NOLOCK)
                        ON C.CLTCODE = C2.CLTCODE
                        WHERE 'TRUE' = 'TRUE' AND " + lcAccessfilter + "(C2.FIRMNUMBER = '" + (currUserObj.FirmNumber ?? "").Replace("'", "''") + "') AND " + lcMainString[0];

                // lcMainString[0] is appended after the last AND, so it must be a complete
                // condition. The HOUSE row is added only when the string splits into exactly two
                // parts and the second is not two single quotes: A,'x' adds it, A,'' does not, and
                // a condition containing its own comma splits into more parts and never adds it.
                if (lcMainString.Length == 2)
                {
                    if (lcMainString[1] != "''")
                        lcStrsqlQaery[0] = lcStrsqlQaery[0] + " UNION ALL Select 'HOUSE' as col1, 'COMPANY ACCOUNT' as col2 ";
                }

                // The ORDER BY comes after the UNION ALL, so the HOUSE row is sorted together with
                // the clients.
                lcStrsqlQaery[0] = lcStrsqlQaery[0] + " Order BY COL1 ";
                // QueryCreator receives the one-element array, and its result is run as a command
                // with a cursor named refClient added by AddCursor.
                lcstrSql = lcstrSql + DBHelper.QueryCreator(lcStrsqlQaery);
                objDBCommand = objDatabase.GetSqlStringCommand(lcstrSql);
                DBHelper.AddCursor(ref objDBCommand, "refClient");
                dsclientScripdetails = objDatabase.ExecuteDataSet(objDBCommand);
            }
            finally
            {
                // Only the command is disposed here; objCommonMethod is read but not passed to
                // Kill.
                if (objDBCommand != null)
                    objDBCommand.Dispose();
            }
            return dsclientScripdetails;
        }
        /// <summary>
        /// Function for bringing the client print information
        /// </summary>
        public DataTable getClientprintinformation(int tnAngleSelection, string tcClientFilter, int tnSortingOrder)
        {
            DataTable lnDTDAta = null;
            cashdersttcalc.Stt objStertClass = new cashdersttcalc.Stt();

            try
            {
                lnDTDAta = new DataTable();

                // The library takes the client filter before the angle, the reverse of this
                // method's parameter order, and the final argument is fixed at 0.
                lnDTDAta = objStertClass.getClientprintinformation(objCommonMethod, tcClientFilter, tnAngleSelection, tnSortingOrder, 0);

                //-------getting the error message
                string lcErroMessage = objCommonMethod.gcErrormessage;
                if (ErrorHelper.HasError(lcErroMessage))
                    throw new System.Exception(lcErroMessage);

                // No zero-row check is made: an empty table is returned as is.
                return lnDTDAta;
            }
            finally
            {
                DBConnection.Kill(objCommonMethod);
                objStertClass.Dispose();
                objStertClass = null;
            }

        }
        public DataSet NBFCLedgerStock(ModBankSumParamSC _Param)
        {
            DataSet dstLedgerStst = null;
            Velvoro.Ashikadetails objAshikaclass = new Velvoro.Ashikadetails();
            try
            {
                // History is written only when the form name is exactly fmNBFCsLedgerStock; other
                // callers fetch without logging.
                if (!string.IsNullOrWhiteSpace(_Param.tcFormName) && _Param.tcFormName == "fmNBFCsLedgerStock")
                {
                    string lcDescription = "NBFCs Ledger Stock Report";
                    string lcParameter1 = "NBFCs Ledger Stock";
                    int lnParam2 = 2737;
                    var objBal = new dalLDClassLibrary(currUserObj);
                    objBal.OptionHistory(lcParameter1, lcDescription, lnParam2, "", "", "", 0, true, 1);
                }

                // The dates, both firm numbers and the two flag strings come straight from the
                // parameter object.
                dstLedgerStst = objAshikaclass.NbfcLedgerstock(_Param.tdTransaction, _Param.tdFinancialupto,
                     _Param.tcSecurityFirmnumber, _Param.tcNbfcFirmnumber, objCommonMethod,
                    _Param.tcIncludeMarginaccount, _Param.tcClearbalance);

                //-------getting the error message
                string lcErroMessage = objCommonMethod.gcErrormessage;
                if (ErrorHelper.HasError(lcErroMessage))
                    throw new System.Exception(lcErroMessage);
                // Only the first table is checked for rows.
                if (!(dstLedgerStst.Tables[0].Rows.Count > 0))
                    throw new System.Exception("No Records Found For The Search Criteria In NBFCs Ledger Stock Report");
                return dstLedgerStst;

            }
            catch (System.Exception Exc)
            {
                // Rewrapping keeps only the message, so the error and empty-result exceptions
                // reach the caller with the same text on a new exception.
                throw new System.Exception(Exc.Message);
            }
            finally
            {
                DBConnection.Kill(objCommonMethod);
                objAshikaclass.Dispose();
                objAshikaclass = null;
            }
        }
        public DataSet getClientAGTSReport(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype,
            string tcBooktypecode, int tnStartsettlement, int tnEndSettlement, DateTime tdStartdate,
            DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleSelection, string tcMainString, string tcSubString, int tnIgnoreexchange,
           string tcHavingfilter, string tcTransactiontype, bool tlIgnorebroughtforward, string tcClientfilter,
            int tnIgnoreExtra, int tnMarkethistory, DateTime tdMarketdate, string tcProductfilter,
            string tcScripfilter, int tnNonemailclientonly, string tcStartclientcode, string tcEndclientcode,
            string tcStartclientname, string tcEndclientname, string tcMainfilter, string tcLdOutputPath = "")
        {
            DataSet dscliegtsreport = null;
            jalletro.Sebienreport objSebienreportclass = new jalletro.Sebienreport();

            try
            {
                string FilterString = string.Empty;
                //----Angle selection for the respective method call
                FilterString = (tnAngleSelection != 1 ? "SettlementNo :" : "Exchanges :");

                // The prefix is Exchanges : for angle 1 and SettlementNo : otherwise, and the date
                // text follows with no space: angle 1 gives Exchanges :From Date :dd/MM/yyyy To
                // dd/MM/yyyy.
                FilterString = FilterString + "From Date :" + tdStartdate.ToString("dd/MM/yyyy");
                FilterString = FilterString + " To " + tdEnddate.ToString("dd/MM/yyyy");
                string lcHistoryString = "Client AGTS Report " + FilterString;
                string lcParameter1 = "AGTS Report";
                int lnOptionSelection = 2675;
                string lcOptionName = "101111";
                int lnTransactionMode = 0;
                string tcFirmnumber = currUserObj.FirmNumber;
                dscliegtsreport = new DataSet();
                System.Data.DataTable dtclieagtsreport;
                // The marker value globalsecurityonlyOutS3 is consumed here. It becomes an empty
                // main string, and the call goes to Agtsdigitalclifilter with the extra O3
                // argument and the optional output path.
                if (tcMainString == "globalsecurityonlyOutS3")
                {
                    tcMainString = "";
                    dtclieagtsreport = new DataTable();
                    dtclieagtsreport = objSebienreportclass.Agtsdigitalclifilter(tnEntireexchange, tcExchangecode, tnEntirebooktype,
                    tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber,
                    tnAngleSelection, lnTransactionMode, lcOptionName, tcMainString, tcSubString, tnIgnoreexchange, tcHavingfilter
                    , tcTransactiontype, tlIgnorebroughtforward, tcClientfilter, tnIgnoreExtra, tnMarkethistory, tdMarketdate,
                    tcFirmnumber, objCommonMethod, tcProductfilter, tcScripfilter, objAldeRiaClass,
                      tnNonemailclientonly, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcMainfilter, "O3", tcLdOutputPath);
                    string lcErrorMessage1 = objCommonMethod.gcErrormessage;
                    if (ErrorHelper.HasError(lcErrorMessage1))
                    {
                        throw new System.Exception(lcErrorMessage1);
                    }
                    // That single table is wrapped in a new DataSet and returned with no history
                    // entry and no zero-row check.
                    dscliegtsreport.Tables.Add(dtclieagtsreport);
                    return dscliegtsreport;
                }


                // Every other main string goes to globalnetoutstandingposition, which does not
                // receive tcLdOutputPath.
                dscliegtsreport = objSebienreportclass.globalnetoutstandingposition(tnEntireexchange, tcExchangecode, tnEntirebooktype,
                    tcBooktypecode, tnStartsettlement, tnEndSettlement, tdStartdate, tdEnddate, tnIgnorefirmnumber,
                    tnAngleSelection, lnTransactionMode, lcOptionName, tcMainString, tcSubString, tnIgnoreexchange, tcHavingfilter
                    , tcTransactiontype, tlIgnorebroughtforward, tcClientfilter, tnIgnoreExtra, tnMarkethistory, tdMarketdate,
                    tcFirmnumber, objCommonMethod, tcProductfilter, tcScripfilter, objAldeRiaClass,
                      tnNonemailclientonly, tcStartclientcode, tcEndclientcode, tcStartclientname, tcEndclientname, tcMainfilter);
                // The record count for the history entry comes from the second table, so a
                // non-null result must contain at least two tables.
                double ldrowcount = 0;
                if (dscliegtsreport != null)
                {
                    if (dscliegtsreport.Tables[1].Rows.Count > 0)
                    {
                        ldrowcount = dscliegtsreport.Tables[1].Rows.Count;
                    }
                }
                string lcErrorMessage = objCommonMethod.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMessage))
                {
                    throw new System.Exception(lcErrorMessage);
                }
                //----OptionHistory(newQuery)
                var objBal = new dalLDClassLibrary(currUserObj);

                // History is written only after the error check, so failed runs are not logged.
                // With 12 rows in the second table, the text ends with | Records : 12.
                objBal.OptionHistory(lcParameter1, lcHistoryString + "| Records : " + Convert.ToString(ldrowcount) + ".", lnOptionSelection, "", "", "", 0, true, 1);

                return dscliegtsreport;
            }
            finally
            {
                DBConnection.Kill(objCommonMethod);
                objSebienreportclass.Dispose();
                objSebienreportclass = null;
            }

        }

    }

}
