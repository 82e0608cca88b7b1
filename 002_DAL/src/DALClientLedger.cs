/*
 * Wraps the fundssecuritiesflush.fundssecurities library so each ledger report or export runs
 * against the shared myclasslib state and surfaces failures as exceptions. Every report and export
 * method builds a new fundssecurities object and passes its arguments straight through, adding
 * myclasslib and sometimes pUser.FinancialYear. It then reads myclasslib.gcErrormessage, because
 * these methods detect failure only through that field, and ErrorHelper.HasError decides whether
 * the text counts as an error. Each of these methods ends with a finally that calls
 * DBConnection.Kill(myclasslib), so the connection is released on success and failure alike and
 * the next call must open it again. The export flow takes two calls in order: findemexport with
 * isBradeLin set yields a file name that BradeLinfindemexport then consumes.
 */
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
        /// <summary>
        /// Shared by every method and overwritten with the library's latest message on each call.
        /// It is read right after the library call, so it reflects that call only.
        /// </summary>
        string mErrormsg;
        /// <summary>
        /// Library state passed to every fundssecurities call and to DBConnection. It carries
        /// gcErrormessage, gcFinancialsorting and the connection state the library works through.
        /// </summary>
        ldclasslibrary myclasslib = null;
        DataTable table = new DataTable();

        /// <summary>
        /// The 200 is the interval in milliseconds. Nothing fires until StartTimer sets Enabled.
        /// </summary>
        public System.Timers.Timer timer = new System.Timers.Timer(200);


       
      


        /// <summary>
        /// Produces the flush-out report as one DataTable, inserting pUser.FinancialYear between
        /// tcDatacriteria and tnChargeInterest. There is no catch, so an exception from the library
        /// or the error check reaches the caller with its original type and stack trace.
        /// </summary>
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
                // The connection must be opened before the library call, because the library works
                // through myclasslib rather than through a connection passed in.
                string connection = DBConnection.Initconnection(pUser, myclasslib);   // [open] database connection
                fundssecuritiesflush.fundssecurities file = new fundssecuritiesflush.fundssecurities();
                table = file.fundsecflushout(tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tcLedgerFilter,
                tdTodaydate , tnAngleselection , tcClientFilter , tcCollateralFilter , tcDbfalias , tnScripvarmargin , 
                tnClearbalance , tnEntireexchange , tdMarketdate , tdPoadate , tdMaxdate , tnIgnoreIlliquid , 
                tnCloseout , tnAdditionalmargin , tcDatacriteria ,pUser.FinancialYear, tnChargeInterest , tnCreditInterest , tdIntstartdate,
                tdIntenddate , tnIncludemargin , tnExcludefo , tnSetoff ,tcExchangecode ,myclasslib ,interestAbove, tnIgnoreHaircut,
               tnClearstocks, tnCollateraladd, tnStocktimes, tnEntirebank, tcBankcode,tnIgnorespanmaster,tnIgnoreInstitution,
               tnIngoreInactiveClient, tnConsideralldone, tnProcessall, tnIncludeTurnover, tdIlliquiddate, tnIgnoresebimtfclient,
               tnTotaldays, tnIgnoreProaccounts, tnIgnoreSebimtfproduct, tnPledgeignore, tdPledgedate, tnExcludeFutureoffmarket, tnIgnoreAdhoc, 
                tnMaximumretentionamount, tnIgnorecusaaccount, tnZeroAccount);

                // An error is signalled only through this field, so the check must come before the
                // table is written out or returned.
                mErrormsg = myclasslib.gcErrormessage;
                if (ErrorHelper.HasError(mErrormsg))
                {
                    throw new Exception(mErrormsg);
                }

                // DataTable.WriteXml throws if TableName is empty, so the name has to be set
                // first. The file name is fixed, so each call overwrites the previous allData.xml,
                // and WriteSchema lets ReadXml restore the column types.
                table.TableName = "FinAllData";
                table.WriteXml(String.Format("{0}allData.xml", bllBase.getDownloadPath()), XmlWriteMode.WriteSchema);
                return table;

            }
            finally
            {
                DBConnection.Kill(myclasslib);
            }
        }

        /// <summary>
        /// Builds the annexure as a DataSet. Unlike fundsecflushout, it adds payin date,
        /// haircut-on-release, batch number and ad hoc flags, and it drops the clearing, bank and
        /// pledge options.
        /// </summary>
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
                string connection = DBConnection.Initconnection(pUser, myclasslib);   // [open] database connection
                fundssecuritiesflush.fundssecurities file = new fundssecuritiesflush.fundssecurities();
                tab = file.fundsecannexure(tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tcLedgerFilter,
                tdTodaydate, tnAngleselection, tcClientFilter, tcCollateralFilter, tcDbfalias, tnScripvarmargin,
                tnClearbalance, tnEntireexchange, tdMarketdate, tdPoadate, tdMaxdate, tnIgnoreIlliquid,
                tnCloseout, tnAdditionalmargin, tcDatacriteria, pUser.FinancialYear, tnChargeInterest, tnCreditInterest, tdIntstartdate,
                tdIntenddate, tnIncludemargin, tnExcludefo, tnSetoff, tcExchangecode, myclasslib, interestAbove, tnIgnoreHaircut,
                tnConsideralldone, tdPayindate, tnApplyhaircuttorelstock, tnBatchnumber, tdIlliquiddate, tnIgnoreSebimtfproduct,
                tnIgnoreAdhoc);

                mErrormsg = myclasslib.gcErrormessage;
                if (ErrorHelper.HasError(mErrormsg))
                {
                    throw new Exception(mErrormsg);
                }
                // The GUID is concatenated into the format string before String.Format runs. A
                // default GUID string holds only hex digits and hyphens, so {0} is the only
                // placeholder. With download path P, the result is P + "fundsecannexure" + guid +
                // "_.xml". Each call writes a new file and none is overwritten.
                tab.WriteXml(String.Format("{0}fundsecannexure" + Guid.NewGuid().ToString() + "_" + ".xml", bllBase.getDownloadPath()), XmlWriteMode.WriteSchema);
                return tab;

            }
            catch (Exception e)
            {
                // Rewrapping keeps only the message, so the caller loses the original exception
                // type and stack trace. The finally still runs after this throw.
                throw new Exception(e.Message);
            }
            finally
            {
                DBConnection.Kill(myclasslib);
            }
        }

        /// <summary>
        /// Returns the financial statement DataSet. The sort order is not a parameter but is taken
        /// from myclasslib.gcFinancialsorting.
        /// </summary>
        public DataSet getFinancialStatement(DateTime tdTodaydate, DateTime tdVoucherDate, string tcDatacriteria,
                                                int tnConsiderallDone, bool tlIncludemarginaccount, int tnBatchnumber, int tnIgnoreSebimtfproduct, int tnIncludepreviousyear)
        {
            try
            {
                DataSet ds = new DataSet();
                DataTable dt = new DataTable();
                string connection = DBConnection.Initconnection(pUser, myclasslib);   // [open] database connection
                fundssecuritiesflush.fundssecurities file = new fundssecuritiesflush.fundssecurities();

                // The two timestamps bracket the library call in logfile1.txt, so the log shows
                // how long getFinancialstatement took.
                bllBase.FileWrite("logfile1.txt", "Datetime 1:" + DateTime.Now.ToString() +Environment.NewLine);
                ds = file.getFinancialstatement(myclasslib, tcDatacriteria, tdTodaydate, tdVoucherDate,
                                                myclasslib.gcFinancialsorting, tnConsiderallDone, tlIncludemarginaccount, tnBatchnumber, tnIgnoreSebimtfproduct,tnIncludepreviousyear);
                bllBase.FileWrite("logfile1.txt", "Datetime 2:" + DateTime.Now.ToString() + Environment.NewLine);
                mErrormsg = myclasslib.gcErrormessage;
                // Messages beginning with "OK" are accepted even if HasError would flag them. Only
                // other text goes on to HasError.
                if (!mErrormsg.StartsWith("OK") && ErrorHelper.HasError(mErrormsg))
                    throw new Exception(mErrormsg);

                return ds;
            }
            catch (Exception e)
            {
                // The stack trace is logged here because the rethrow below carries only the
                // message.
                bllBase.FileWrite("logfile1.txt", "Error:" + e.Message +"Trace" + e.StackTrace+ Environment.NewLine);
                throw new Exception(e.Message);
            }
            finally
            {
                DBConnection.Kill(myclasslib);
            }
        }

        /// <summary>
        /// Returns demat transactions as a DataTable. It follows the same open, call, check and
        /// rewrap steps as getFinancialStatement but writes no log.
        /// </summary>
        public DataTable getDemat(DateTime tdTodaydate, DateTime tdVoucherDate, string tcDatacriteria, int tnConsiderallsettle,
                                                int tnBatchnumber, int tnIgnoreSebimtfproduct)
        {
            try
            {
                DataSet ds = new DataSet();
                DataTable dt = new DataTable();
                string connection = DBConnection.Initconnection(pUser, myclasslib);   // [open] database connection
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
        /// <summary>
        /// Starts a repeating 200 ms timer. AutoReset true keeps Elapsed firing after the first
        /// tick, and System.Timers.Timer raises it on a thread-pool thread.
        /// </summary>
        public void StartTimer()
        {
            timer.Enabled = true;
            timer.Elapsed += new ElapsedEventHandler(send);
            timer.AutoReset = true;
        }

        /// <summary>
        /// Elapsed handler attached by StartTimer. It is called on every tick.
        /// </summary>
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

                // The start mark is appended to Logfile.txt in the download folder.
                // File.AppendAllText creates the file if it does not exist yet.
                System.IO.File.AppendAllText(String.Format(bllBase.getDownloadPath() +"Logfile.txt"), "Findemexportstart time: " +DateTime.Today.ToLongTimeString() + Environment.NewLine + Environment.NewLine);

                fundssecuritiesflush.fundssecurities file = new fundssecuritiesflush.fundssecurities();
                // This is assigned before branching because only the BradeLin path sets the out
                // value. The other path returns with an empty file name.
                finFileName = string.Empty;

                // ldApicall goes to both branches. The extra ldclasslibrary instances built inline
                // below are separate objects from myclasslib, so gcErrormessage on myclasslib is
                // the only result checked.
                Ldcommon.ldclasslibrary ldApicall = new Ldcommon.ldclasslibrary();

                if (isBradeLin)
                {
                    // The BradeLin call passes the literal true where the other branch passes
                    // tlAutoBankpickup, and it takes no tnBatchnumber. finFileName receives the
                    // generated file name that BradeLinfindemexport needs later.
                    ds = file.BradeLinstockcalc(tdVoucherdate, tdStartdate, myclasslib, tcFilepath,
                    tcXmlFile, tcSeriescode, tcSeriestag, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcCashbankcode, tcExchangecode,
                    tnCqddno, tdTodaydate, tdPoadate, tdMarketDate, tcDatacriteria, tnClearstocks, tnCollateralAdd,
                    tnApplyhaircut, ldApicall, new Ldcommon.ldclasslibrary(), out finFileName, tnLowestratefirst, true, tcPayxmlfile, tcPaytrfxmlfile,
                    tnConsideralldone, tnScripvarmargin, tnRtgsgeneratechequeno, tnIgnoreinactive, tcCliTransferfile , new Ldcommon.ldclasslibrary(),
                    tdIlliquiddate , tnIgnoreSebimtfproduct , tnPledgeignore , tdPledgedate, tnUppersideqty, tnTransfertodefault,tnExcludeFutureoffmarket,tnIgnorecusaaccount);
                }
                else
                {
                    // This branch passes tlAutoBankpickup and tnBatchnumber and also returns a
                    // message through mmderrormessage. The error check below still reads only
                    // gcErrormessage.
                    ds = file.findemexport(tdVoucherdate, tdStartdate, myclasslib, tcFilepath,
                                                tcXmlFile, tcSeriescode, tcSeriestag, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4, tcCashbankcode, tcExchangecode,
                                                tnCqddno, tdTodaydate, tdPoadate, tdMarketDate, tcDatacriteria, tnClearstocks, tnCollateralAdd,
                                                tnApplyhaircut, ldApicall, tnLowestratefirst, tlAutoBankpickup, tcPayxmlfile, tcPaytrfxmlfile,
                                                tnConsideralldone, tnScripvarmargin, tnRtgsgeneratechequeno, tnIgnoreinactive, tnBatchnumber, tcCliTransferfile,
                                                new Ldcommon.ldclasslibrary(), tdIlliquiddate, tnIgnoreSebimtfproduct, tnPledgeignore, tdPledgedate, out mmderrormessage, tnExcludeFutureoffmarket, tnUppersideqty, tnTransfertodefault
                                                ,tnIgnorecusaaccount);
                }
                // The end mark includes gcErrormessage, so the log records the library's outcome
                // even when no exception follows.
                System.IO.File.AppendAllText(String.Format(bllBase.getDownloadPath() + "Logfile.txt"), "Findemexportend1 time" + myclasslib.gcErrormessage + DateTime.Today.ToLongTimeString() + Environment.NewLine + Environment.NewLine);

                mErrormsg = myclasslib.gcErrormessage;
                // Text containing "APIEntry status:" counts as an informational API result, so ds
                // is returned without an error. Any other text goes to HasError.
                if (mErrormsg.Contains("APIEntry status:"))
                { }
                else if (ErrorHelper.HasError(mErrormsg))
                    throw new Exception(mErrormsg);

                return ds;
            }
            catch (Exception e)
            {
                // The message is logged before rewrapping so the failure is recorded in
                // Logfile.txt alongside the start and end marks.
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
            // Unlike findemexport, this method has no "APIEntry status:" exemption, so any message
            // that HasError flags makes it throw.
            try
            {
                DataSet ds = new DataSet();

                fundssecuritiesflush.fundssecurities file = new fundssecuritiesflush.fundssecurities();
                Ldcommon.ldclasslibrary ldApicall = new Ldcommon.ldclasslibrary();

                // tcFinfilename must be the finFileName returned by the BradeLin path of
                // findemexport. tcBenholdingxmlfile is the one file input that this second step
                // alone takes.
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
        /// Client-level flush-out returning a DataSet. The caller supplies the financial year in
        /// tcFinancialyear instead of it being read from pUser. Client and branch codes and a
        /// charge-above threshold narrow the run.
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
                // This local is a DataSet even though it is named table. With no catch block,
                // library exceptions propagate unchanged.
                DataSet table = new DataSet();
                string connection = DBConnection.Initconnection(pUser, myclasslib);   // [open] database connection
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
        /// Returns the client list for the given criteria, date and batch. A fresh ldclasslibrary
        /// is passed alongside myclasslib, and there is no catch block.
        /// </summary>
        public DataSet clientlist(string tcDataCriteria,DateTime tdtodayDate, Int16 tnConsideralldone, Int32 tnBatchnumber)
        {

            try
            {
                // Starts as null, so if the library returns null and sets no error message, the
                // caller receives null.
                DataSet ds = null;
                fundssecuritiesflush.fundssecurities file = new fundssecuritiesflush.fundssecurities();
                Ldcommon.ldclasslibrary LdCd = new Ldcommon.ldclasslibrary();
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





    }
}
