using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Timers;

using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;




namespace DAL
{
    /// <summary>
    /// Data-access wrapper around the funds/securities flush-out library and the shared connection
    /// held in myclasslib. Most report methods reopen the connection through
    /// DBConnection.Initconnection and always call DBConnection.Kill in finally. lastchequeno,
    /// findemexport, BradeLinfindemexport, clientlist and InsertClientTransfer do not call
    /// Initconnection; they use whatever connection state myclasslib holds.
    /// </summary>
    public partial class DALClientLedger
    {
        string mErrormsg;
        public static Database currentDatabase { get; set; }
        ldclasslibrary myclasslib = null;
        modUser mUserProps = null;
        DataTable table = new DataTable();

        public System.Timers.Timer timer = new System.Timers.Timer(200);

        /// <summary>
        /// The constructor opens the connection on myclasslib. UpdateFileName and the methods that
        /// do not reinitialise depend on that connection.
        /// </summary>
        public DALClientLedger( modUser currUser)
        {
           
            myclasslib = new ldclasslibrary();
            mUserProps = currUser;
            string connection = DBConnection.Initconnection(currUser, myclasslib);
        }

        /// <summary>
        /// Stamps each listed client's transaction rows for this batch with its generated
        /// ledger-letter file name and adds LED_CREATED to the process status.
        /// </summary>
        public void UpdateFileName(List<ClientLedgerLetter> mClientLedgerLetter,DateTime dtTransactionDate, Int32 nbatchnumber)
        {
            OracleTransaction oTrn = null;

            try
            {
                myclasslib.WriteToErrorLog("Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, "", myclasslib.gcErrormessage, myclasslib.gcFirmnumber, myclasslib.gcUserid + myclasslib.gcLoginipaddress, "");

                OracleCommand oComm = myclasslib.gcConn.CreateCommand();
                oTrn = myclasslib.gcConn.BeginTransaction();
                oComm.CommandType = CommandType.Text;
                oComm.Transaction = oTrn;
                List<string> ClientCodes = mClientLedgerLetter.Select(x => x.ClientCode).ToList();
                List<string> FileNames = mClientLedgerLetter.Select(x => x.cFileName).ToList();

                oComm.CommandText = "update "+ AldeRia.AldeRiaTable.gcfindemtransactionmaster;
                // Firm number and batch number are fixed into the statement text, so every array
                // row updates the same firm and batch. Only the client code and the file name vary
                // between executions.
                oComm.CommandText= oComm.CommandText + " set cmt_proccesfilestatus=case when nvl(cmt_proccesfilestatus,'')='' then 'LED_CREATED' else cmt_proccesfilestatus ||',LED_CREATED' end , cmt_filename = :cFileName "
                                 + " where cmt_firm_number = "+mUserProps.FirmNumber+" and cmt_batch_number="+ nbatchnumber + " and cmt_client_code= :ClientCode";
                oComm.CommandType = CommandType.Text;
                // With BindByName set, :cFileName and :ClientCode are matched by name, so the
                // order of the Parameters.Add calls below need not follow their order in the SQL
                // text.
                oComm.BindByName = true;
                // Array binding runs this update once per list entry in a single round trip,
                // pairing the i-th client code with the i-th file name. Both arrays are projected
                // from the same list, so they always have equal length and matching order. An
                // empty list gives a count of zero.
                oComm.ArrayBindCount = Convert.ToInt32(mClientLedgerLetter.Count);
                                              

                OracleParameter prmClientCode = new OracleParameter("ClientCode", OracleDbType.Char, 10);
                OracleParameter prmFileName = new OracleParameter("cFileName", OracleDbType.Char, 80);

                prmClientCode.Value = ClientCodes.ToArray();
                prmFileName.Value = FileNames.ToArray();
               
                oComm.Parameters.Clear();
                oComm.Parameters.Add(prmFileName);
                oComm.Parameters.Add(prmClientCode);
                int result = oComm.ExecuteNonQuery();


                // One commit covers every array row, so file names are stamped for all clients in
                // the list, or rolled back for all of them if the execution throws.
                oTrn.Commit();


            }
            catch (Exception e)
            {

                myclasslib.gcErrormessage = "Errors while Updating PdfFile Name!!!!" + e.Message + Environment.NewLine+ "Methodname:" + System.Reflection.MethodBase.GetCurrentMethod().Name + "Errorline:" + e.StackTrace;
                if (oTrn != null)
                {
                    oTrn.Rollback();
                }
                if (myclasslib.gcConn.State == ConnectionState.Open)
                {
                    myclasslib.gcConn.Close();
                }
                myclasslib.WriteToErrorLog("Method:" + System.Reflection.MethodBase.GetCurrentMethod().Name, e.StackTrace, myclasslib.gcErrormessage, myclasslib.gcFirmnumber, myclasslib.gcUserid + myclasslib.gcLoginipaddress, "");
                // Callers receive only the message text. The stack trace and the method name are
                // kept only in the error log written just above.
                throw new Exception(e.Message);
            }
                 
        }
       
      

        /// <summary>
        /// Returns the number of records processed so far and reports the total through
        /// TotalRecords. Every poll also calls Kill on the shared library object.
        /// </summary>
        public double FinDemExportProgress(out double TotalRecords)
        {
            double abc;
            TotalRecords = myclasslib.gnTotalrecords;
            try
            {
                abc = myclasslib.gnRecordsover;                
            }
            finally
            {
                DBConnection.Kill(myclasslib);
                
            }
            return abc;
        }

        public DataTable fundsecflushout(int tnDatasessionid , string tcBackend , string tcMainstring , string tcSubstring , string tcLedgerFilter, 
        DateTime tdTodaydate , int tnAngleselection , string tcClientFilter , string tcCollateralFilter , string tcDbfalias , int tnScripvarmargin , 
        int tnClearbalance , int tnEntireexchange , DateTime tdMarketdate , DateTime tdPoadate , DateTime tdMaxdate , int tnIgnoreIlliquid , 
        double tnCloseout , double tnAdditionalmargin , string tcDatacriteria , int tnChargeInterest , int tnCreditInterest , DateTime tdIntstartdate,
        DateTime tdIntenddate , int tnIncludemargin , int tnExcludefo , int tnSetoff ,string tcExchangecode ,double interestAbove, int tnIgnoreHaircut,
        int tnClearstocks, int tnCollateraladd, double tnStocktimes, int tnEntirebank, string tcBankcode, Int16 tnIgnorespanmaster, Int16 tnIgnoreInstitution,
        int tnIngoreInactiveClient, Int16 tnConsideralldone, int tnProcessall, int tnIncludeTurnover,DateTime tdIlliquiddate,int tnIgnoresebimtfclient,
        int tnTotaldays, int tnIgnoreProaccounts, int tnIgnoreSebimtfproduct, int tnPledgeignore,DateTime tdPledgedate, int tnExcludeFutureoffmarket, int tnIgnoreAdhoc, 
        double tnMaximumretentionamount, int tnIgnorecusaaccount, int tnZeroAccount)
        {
            try
            {
                DataTable table = new DataTable();
                string connection = DBConnection.Initconnection(mUserProps, myclasslib);   // [open] database connection
                fundssecuritiesflush.fundssecurities file = new fundssecuritiesflush.fundssecurities();
                // The financial year comes from the logged-in user, not from a parameter.
                // Dalclifundsecflushout takes it from its caller instead.
                table = file.fundsecflushout(tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tcLedgerFilter,
                tdTodaydate , tnAngleselection , tcClientFilter , tcCollateralFilter , tcDbfalias , tnScripvarmargin , 
                tnClearbalance , tnEntireexchange , tdMarketdate , tdPoadate , tdMaxdate , tnIgnoreIlliquid , 
                tnCloseout , tnAdditionalmargin , tcDatacriteria ,mUserProps.FinancialYear, tnChargeInterest , tnCreditInterest , tdIntstartdate,
                tdIntenddate , tnIncludemargin , tnExcludefo , tnSetoff ,tcExchangecode ,myclasslib ,interestAbove, tnIgnoreHaircut,
               tnClearstocks, tnCollateraladd, tnStocktimes, tnEntirebank, tcBankcode,tnIgnorespanmaster,tnIgnoreInstitution,
               tnIngoreInactiveClient, tnConsideralldone, tnProcessall, tnIncludeTurnover, tdIlliquiddate, tnIgnoresebimtfclient,
               tnTotaldays, tnIgnoreProaccounts, tnIgnoreSebimtfproduct, tnPledgeignore, tdPledgedate, tnExcludeFutureoffmarket, tnIgnoreAdhoc, 
                tnMaximumretentionamount, tnIgnorecusaaccount, tnZeroAccount);

                // The flush-out library reports failure through gcErrormessage rather than by
                // throwing, so the message has to be checked after every call.
                mErrormsg = myclasslib.gcErrormessage;
                if (ErrorHelper.HasError(mErrormsg))
                {
                    throw new Exception(mErrormsg);
                }

                table.TableName = "FinAllData";
                // The file name is fixed, so every run overwrites the previous allData.xml. The
                // schema is written with the data so the table can be read back with its column
                // types.
                table.WriteXml(String.Format("{0}allData.xml", bllBase.getDownloadPath()), XmlWriteMode.WriteSchema);
                return table;

            }
            finally
            {
                DBConnection.Kill(myclasslib);
            }
        }

        public DataSet fundsecannexure(int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, string tcLedgerFilter,
        DateTime tdTodaydate, int tnAngleselection, string tcClientFilter, string tcCollateralFilter, string tcDbfalias, int tnScripvarmargin,
        int tnClearbalance, int tnEntireexchange, DateTime tdMarketdate, DateTime tdPoadate, DateTime tdMaxdate, int tnIgnoreIlliquid,
        double tnCloseout, double tnAdditionalmargin, string tcDatacriteria, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate,
        DateTime tdIntenddate, int tnIncludemargin, int tnExcludefo, int tnSetoff, string tcExchangecode, double interestAbove, int tnIgnoreHaircut,
        short tnConsideralldone, DateTime tdPayindate , int tnApplyhaircuttorelstock, int tnBatchnumber, DateTime tdIlliquiddate , int tnIgnoreSebimtfproduct,
        int tnIgnoreAdhoc)
        {
            try
            {
                DataSet tab = new DataSet();
                string connection = DBConnection.Initconnection(mUserProps, myclasslib);   // [open] database connection
                fundssecuritiesflush.fundssecurities file = new fundssecuritiesflush.fundssecurities();
                tab = file.fundsecannexure(tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tcLedgerFilter,
                tdTodaydate, tnAngleselection, tcClientFilter, tcCollateralFilter, tcDbfalias, tnScripvarmargin,
                tnClearbalance, tnEntireexchange, tdMarketdate, tdPoadate, tdMaxdate, tnIgnoreIlliquid,
                tnCloseout, tnAdditionalmargin, tcDatacriteria, mUserProps.FinancialYear, tnChargeInterest, tnCreditInterest, tdIntstartdate,
                tdIntenddate, tnIncludemargin, tnExcludefo, tnSetoff, tcExchangecode, myclasslib, interestAbove, tnIgnoreHaircut,
                tnConsideralldone, tdPayindate, tnApplyhaircuttorelstock, tnBatchnumber, tdIlliquiddate, tnIgnoreSebimtfproduct,
                tnIgnoreAdhoc);

                mErrormsg = myclasslib.gcErrormessage;
                if (ErrorHelper.HasError(mErrormsg))
                {
                    throw new Exception(mErrormsg);
                }
                // The GUID is concatenated before String.Format runs, so only {0} is substituted.
                // Each call writes a new file such as <download path>fundsecannexure<guid>_.xml,
                // and files from earlier calls are left in place.
                tab.WriteXml(String.Format("{0}fundsecannexure" + Guid.NewGuid().ToString() + "_" + ".xml", bllBase.getDownloadPath()), XmlWriteMode.WriteSchema);
                return tab;

            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                DBConnection.Kill(myclasslib);
            }
        }

        public DataSet getFinancialStatement(DateTime tdTodaydate, DateTime tdVoucherDate, string tcDatacriteria,
                                                int tnConsiderallDone, bool tlIncludemarginaccount, int tnBatchnumber, int tnIgnoreSebimtfproduct, int tnIncludepreviousyear)
        {
            try
            {
                DataSet ds = new DataSet();
                DataTable dt = new DataTable();
                string connection = DBConnection.Initconnection(mUserProps, myclasslib);   // [open] database connection
                fundssecuritiesflush.fundssecurities file = new fundssecuritiesflush.fundssecurities();

                // Timestamps written before and after the statement call go to a fixed log file
                // and bracket how long getFinancialstatement takes.
                bllBase.FileWrite("i:\\logfile1.txt", "Datetime 1:" + DateTime.Now.ToString() +Environment.NewLine);
                // The sorting order comes from myclasslib.gcFinancialsorting, not from the caller.
                ds = file.getFinancialstatement(myclasslib, tcDatacriteria, tdTodaydate, tdVoucherDate,
                                                myclasslib.gcFinancialsorting, tnConsiderallDone, tlIncludemarginaccount, tnBatchnumber, tnIgnoreSebimtfproduct,tnIncludepreviousyear);
                bllBase.FileWrite("i:\\logfile1.txt", "Datetime 2:" + DateTime.Now.ToString() + Environment.NewLine);
                mErrormsg = myclasslib.gcErrormessage;
                if (ErrorHelper.HasError(mErrormsg))
                    throw new Exception(mErrormsg);

                return ds;
            }
            catch (Exception e)
            {
                // Failures are also appended to the same fixed log file before being rethrown with
                // their message only.
                bllBase.FileWrite("i:\\logfile1.txt", "Error:" + e.Message +"Trace" + e.StackTrace+ Environment.NewLine);
                throw new Exception(e.Message);
            }
            finally
            {
                DBConnection.Kill(myclasslib);
            }
        }

        /// <summary>
        /// Returns the demat transaction table for the given dates and batch. Errors come back
        /// through gcErrormessage, as with the other reports.
        /// </summary>
        public DataTable getDemat(DateTime tdTodaydate, DateTime tdVoucherDate, string tcDatacriteria, int tnConsiderallsettle,
                                                int tnBatchnumber, int tnIgnoreSebimtfproduct)
        {
            try
            {
                DataSet ds = new DataSet();
                DataTable dt = new DataTable();
                string connection = DBConnection.Initconnection(mUserProps, myclasslib);   // [open] database connection
                fundssecuritiesflush.fundssecurities file = new fundssecuritiesflush.fundssecurities();

                dt = file.demattransaction(myclasslib, tcDatacriteria, tdTodaydate, tdVoucherDate,tnConsiderallsettle, tnBatchnumber, tnIgnoreSebimtfproduct);

                mErrormsg = myclasslib.gcErrormessage;
                if (ErrorHelper.HasError(mErrormsg))
                {
                    throw new Exception(mErrormsg);
                }

                return dt;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                DBConnection.Kill(myclasslib);
            }
        }
        public string lastchequeno(string tcAccounttype , string tcCashbankcode , string tcSeriescode , int tnVoucherno)
        {
            try
            {
                string lastchequeno = "";
                fundssecuritiesflush.fundssecurities file = new fundssecuritiesflush.fundssecurities();
                lastchequeno = file.lastchequeno(tcAccounttype,tcCashbankcode,tcSeriescode,tnVoucherno, myclasslib);

                mErrormsg = myclasslib.gcErrormessage;
                if (ErrorHelper.HasError(mErrormsg))
                {
                    throw new Exception(mErrormsg);
                }

                // "NoCheques" is the library's marker for no cheque found, and it is replaced with
                // display text. Any other value is returned unchanged.
                if (lastchequeno == "NoCheques")
                {
                    lastchequeno = "Nocheques issued";
                }

                return lastchequeno;
            }
            finally
            {
                DBConnection.Kill(myclasslib);
            }
        }
        /// <summary>
        /// Enabled is set before the handler is attached. Each call attaches send again, so
        /// repeated calls make it run several times on every 200 ms tick.
        /// </summary>
        public void StartTimer()
        {
            timer.Enabled = true;
            timer.Elapsed += new ElapsedEventHandler(send);
            timer.AutoReset = true;
        }

        public void send(object source, ElapsedEventArgs e)
        {
        }
        /// <summary>
        /// Runs the fund/demat payout export. isBradeLin selects BradeLinstockcalc, which returns the
        /// generated file name through finFileName; otherwise findemexport runs.
        /// </summary>
        public DataSet findemexport(DateTime tdVoucherdate , DateTime tdStartdate , string tcFilepath , string tcXmlFile , string tcSeriescode , 
                                string tcSeriestag , string tcNarrationline1 , string tcNarrationline2 , string tcNarrationline3 , string tcNarrationline4 , 
                                string tcCashbankcode , string tcExchangecode , int tnCqddno , DateTime tdTodaydate , DateTime tdPoadate , DateTime tdMarketDate , 
                                string tcDatacriteria , int tnClearstocks , int tnCollateralAdd , int tnApplyhaircut ,bool isBradeLin ,out string finFileName , 
                                int tnLowestratefirst , bool tlAutoBankpickup , string tcPayxmlfile , string tcPaytrfxmlfile , int tnConsideralldone , 
                                int tnScripvarmargin, int tnRtgsgeneratechequeno, int tnIgnoreinactive, int tnBatchnumber, string tcCliTransferfile,
                                DateTime tdIlliquiddate,int tnIgnoreSebimtfproduct, int tnPledgeignore, DateTime tdPledgedate, int tnExcludeFutureoffmarket, 
                                int tnUppersideqty, int tnTransfertodefault, int tnIgnorecusaaccount)
        {
            try
            {
                DataSet ds = new DataSet();
                string mmderrormessage = string.Empty;

                // Start and end markers are appended to Logfile.txt in the download folder, so
                // this file grows with every run.
                System.IO.File.AppendAllText(String.Format(bllBase.getDownloadPath() +"Logfile.txt"), "Findemexportstart time: " +DateTime.Today.ToLongTimeString() + Environment.NewLine + Environment.NewLine);

                fundssecuritiesflush.fundssecurities file = new fundssecuritiesflush.fundssecurities();
                // This is assigned before branching because only the BradeLin path sets the out
                // value. The other path returns with an empty file name.
                finFileName = string.Empty;

                AldeRia.ldclasslibrary ldApicall = new AldeRia.ldclasslibrary();

                if (isBradeLin)
                {
                    // This path always passes true for automatic bank pickup, whatever
                    // tlAutoBankpickup holds. It also does not receive the batch number.
                    ds = file.BradeLinstockcalc(tdVoucherdate, tdStartdate, myclasslib, tcFilepath,
                    tcXmlFile, tcSeriescode, tcSeriestag, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcCashbankcode, tcExchangecode,
                    tnCqddno, tdTodaydate, tdPoadate, tdMarketDate, tcDatacriteria, tnClearstocks, tnCollateralAdd,
                    tnApplyhaircut, ldApicall, new Ldcommon.ldclasslibrary(), out finFileName, tnLowestratefirst, true, tcPayxmlfile, tcPaytrfxmlfile,
                    tnConsideralldone, tnScripvarmargin, tnRtgsgeneratechequeno, tnIgnoreinactive, tcCliTransferfile , new Ldmasters.ldclasslibrary(),
                    tdIlliquiddate , tnIgnoreSebimtfproduct , tnPledgeignore , tdPledgedate, tnUppersideqty, tnTransfertodefault,tnExcludeFutureoffmarket,tnIgnorecusaaccount);
                }
                else
                {
                    ds = file.findemexport(tdVoucherdate, tdStartdate, myclasslib, tcFilepath,
                                                tcXmlFile, tcSeriescode, tcSeriestag, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcCashbankcode, tcExchangecode,
                                                tnCqddno, tdTodaydate, tdPoadate, tdMarketDate, tcDatacriteria, tnClearstocks, tnCollateralAdd,
                                                tnApplyhaircut, ldApicall, tnLowestratefirst, tlAutoBankpickup, tcPayxmlfile, tcPaytrfxmlfile,
                                                tnConsideralldone, tnScripvarmargin, tnRtgsgeneratechequeno, tnIgnoreinactive, tnBatchnumber, tcCliTransferfile,
                                                new Ldmasters.ldclasslibrary(), tdIlliquiddate, tnIgnoreSebimtfproduct, tnPledgeignore, tdPledgedate, out mmderrormessage, tnExcludeFutureoffmarket, tnUppersideqty, tnTransfertodefault
                                                ,tnIgnorecusaaccount);
                }
                System.IO.File.AppendAllText(String.Format(bllBase.getDownloadPath() + "Logfile.txt"), "Findemexportend1 time" + myclasslib.gcErrormessage + DateTime.Today.ToLongTimeString() + Environment.NewLine + Environment.NewLine);

                mErrormsg = myclasslib.gcErrormessage;
                // A message containing "APIEntry status:" is treated as informational. The dataset
                // is still returned and the message stays in gcErrormessage for the caller to
                // read. Any other non-empty error fails the call.
                if (mErrormsg.Contains("APIEntry status:"))
                { }
                else if (ErrorHelper.HasError(mErrormsg))
                    throw new Exception(mErrormsg);

                return ds;
            }
            catch (Exception e)
            {
                System.IO.File.AppendAllText(String.Format(bllBase.getDownloadPath() + "Logfile.txt"), "Findemexport Error Message:" + e.Message);

                throw new Exception(e.Message);
            }
            finally
            {
                DBConnection.Kill(myclasslib);
            }
        }

        /// <summary>
        /// Second export step for the BradeLin flow. It receives tcFinfilename, which the BradeLin
        /// path of findemexport returns through finFileName.
        /// </summary>
        public DataSet BradeLinfindemexport(DateTime tdStartdate, string tcFilepath, string tcXmlFile, string tcBenholdingxmlfile, string tcExchangecode, 
            string tcFinfilename, DateTime tdVoucherdate, DateTime tdTodaydate, DateTime tdPoadate, DateTime tdMarketdate, string tcDatacriteria, int 
            tnClearstocks, int tnCollateraladd, int tnApplyhaircut, int tnConsideralldone, int tnScripvarmargin, int tnBatchnumber,
            DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct, int tnPledgeignore, DateTime tdPledgedate, int tnExcludeFutureoffmarket, int tnIgnorecusaaccount)
        {
            try
            {
                DataSet ds = new DataSet();

                fundssecuritiesflush.fundssecurities file = new fundssecuritiesflush.fundssecurities();
                AldeRia.ldclasslibrary ldApicall = new AldeRia.ldclasslibrary();

                ds = file.BradeLinfindemexport(tdStartdate, myclasslib, tcFilepath, tcXmlFile, tcBenholdingxmlfile, tcExchangecode,
                    tcFinfilename,  tdVoucherdate ,  tdTodaydate ,  tdPoadate ,  tdMarketdate , 
                    tcDatacriteria , tnClearstocks ,  tnCollateraladd ,  tnApplyhaircut , ldApicall ,  tnConsideralldone ,  tnScripvarmargin ,  tnBatchnumber,
                    tdIlliquiddate, tnIgnoreSebimtfproduct, tnPledgeignore, tdPledgedate,  tnExcludeFutureoffmarket, tnIgnorecusaaccount);

                mErrormsg = myclasslib.gcErrormessage;
                if (ErrorHelper.HasError(mErrormsg))
                    throw new Exception(mErrormsg);

                return ds;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                DBConnection.Kill(myclasslib);
            }
        }

        /// <summary>
        /// Client-level variant of fundsecflushout. It takes the financial year, client code and
        /// branch code from the caller and returns a DataSet rather than a single table.
        /// </summary>
        public DataSet Dalclifundsecflushout(int tnDatasessionid,string tcBackend,string tcMainstring,string tcSubstring,string tcLedgerFilter,
        DateTime tdTodaydate,int tnAngleselection,string tcClientFilter,string tcCollateralFilter,string tcDbfalias,int tnScripvarmargin,
        int tnClearbalance,int tnEntireexchange,DateTime tdMarketdate,DateTime tdPoadate,DateTime tdMaxdate,int tnIgnoreIlliquid,
        double tnCloseout,double tnAdditionalmargin,string tcDatacriteria,string tcFinancialyear,int tnChargeInterest,int tnCreditInterest,
        DateTime tdIntstartdate,DateTime tdIntenddate,int tnIncludemargin,int tnExcludefo,int tnSetoff,string tcExchangecode,
        double tnChargeabove,string tcClientcode,string tcBranchcode,int tnIgnoreHaircut, DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct)
        {
            try
            {
                DataSet table = new DataSet();
                string connection = DBConnection.Initconnection(mUserProps, myclasslib);   // [open] database connection
                fundssecuritiesflush.fundssecurities file = new fundssecuritiesflush.fundssecurities();
                table = file.clifundsecflushout(tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tcLedgerFilter,
                tdTodaydate, tnAngleselection, tcClientFilter, tcCollateralFilter, tcDbfalias, tnScripvarmargin,
                tnClearbalance, tnEntireexchange, tdMarketdate, tdPoadate, tdMaxdate, tnIgnoreIlliquid,
                tnCloseout, tnAdditionalmargin, tcDatacriteria, tcFinancialyear, tnChargeInterest, tnCreditInterest, tdIntstartdate,
                tdIntenddate, tnIncludemargin, tnExcludefo, tnSetoff, tcExchangecode, myclasslib, tnChargeabove, tcClientcode, tcBranchcode, tnIgnoreHaircut, tdIlliquiddate ,  tnIgnoreSebimtfproduct
                );
                
                mErrormsg = myclasslib.gcErrormessage;
                if (ErrorHelper.HasError(mErrormsg))
                {
                    throw new Exception(mErrormsg);
                }

                return table;

            }
            finally
            {
                DBConnection.Kill(myclasslib);
            }
        }

        /// <summary>
        /// Fills the client list through the library. It does not call Initconnection itself.
        /// </summary>
        public DataSet clientlist(string tcDataCriteria,DateTime tdtodayDate, Int16 tnConsideralldone, Int32 tnBatchnumber)
        {

            try
            {
                DataSet ds = null;
                fundssecuritiesflush.fundssecurities file = new fundssecuritiesflush.fundssecurities();
                AldeRia.ldclasslibrary LdCd = new AldeRia.ldclasslibrary();
                ds = file.clientlist(myclasslib, tcDataCriteria, tdtodayDate, tnConsideralldone, LdCd, tnBatchnumber);

                mErrormsg = myclasslib.gcErrormessage;
                if (ErrorHelper.HasError(mErrormsg))
                    throw new Exception(mErrormsg);
                return ds;
            }
            finally
            {
                DBConnection.Kill(myclasslib);
            }
        }


        /// <summary>
        /// Uploads a client transfer file and then calls cmd_deletefiles for the same file name and
        /// output location under the user's firm and financial year.
        /// </summary>
        public string InsertClientTransfer(string filePath, string fileName,GetDirPath tcOutputlocation, string tcExchange, string tcSettlement, DateTime tdTransactionDate
            ,int tnUniqueMenuID)
        {
            string abc = string.Empty;
            try
            {
                string insertString = string.Empty;
                string strCreateDirPath = string.Empty;
                string clientTransferPath = bllBase.getDownloadPath();
                DataTable dt = new DataTable();

                // The upload runs before any database work. If it reports an error through
                // gcErrormessage, the method throws and cmd_deletefiles is never called.
                ftpservertransfer.WebRequestput.Serverfileupload(
                   "", filePath + fileName, fileName, myclasslib);

                mErrormsg = myclasslib.gcErrormessage;

                if (ErrorHelper.HasError(mErrormsg))
                {
                    throw new Exception(mErrormsg);
                }

                strCreateDirPath = tcOutputlocation.DirPath;

                OracleCommand sqlCommand = myclasslib.gcConn.CreateCommand();
                OracleTransaction oTrn = null;
                oTrn = myclasslib.gcConn.BeginTransaction();

                insertString = "cmd_deletefiles";
                sqlCommand.CommandText = insertString;
                // BindByName is left at its default here, so the stored procedure parameters bind
                // by position. The four Add calls must keep the order of the procedure's
                // arguments.
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Transaction = oTrn;
                OracleParameter prmFirmNumber = new OracleParameter("tnFirm_number", OracleDbType.Char,10);
                sqlCommand.Parameters.Add(prmFirmNumber).Value = mUserProps.FirmNumber;

                // The financial year is bound as a fixed 9-character value.
                OracleParameter prmFinancialyear = new OracleParameter("tcFinancialyear", OracleDbType.Char,9);
                sqlCommand.Parameters.Add(prmFinancialyear).Value = mUserProps.FinancialYear;

                OracleParameter prmFname = new OracleParameter("tcFilenames", OracleDbType.Char,100);
                sqlCommand.Parameters.Add(prmFname).Value = fileName;

                OracleParameter prmLocation = new OracleParameter("tcFtpLocation", OracleDbType.Char,100);
                sqlCommand.Parameters.Add(prmLocation).Value = tcOutputlocation.DirPath;


                int roweffected = sqlCommand.ExecuteNonQuery();

                // Callers receive this exact string on success, spelling included.
                abc = "Sucess";
                return abc;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message.ToString());
            }
            finally
            {
                DBConnection.Kill(myclasslib);
            }

        }



    }
}
