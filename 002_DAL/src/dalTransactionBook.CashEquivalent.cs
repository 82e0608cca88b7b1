/*
 * Builds the cash-equivalent, imported-stock, demat-register, transaction-summary and quarterly
 * funds/securities reports and exports for the current user's firm. Most methods record an
 * option-history entry through dalLDClassLibrary, then hand the work to a report helper or to the
 * database. Helpers report failure by leaving text in _objLdcommon.gcErrormessage rather than
 * throwing, so each method reads that text back and raises it as an exception. The methods that
 * take tcExchangeOperation split it on ';' and run once per entry. Every method kills the shared
 * _objLdcommon connection in its finally block, so it is gone after any call returns or throws.
 */
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using Ldcommon;
using t = System.Threading.Tasks;
using Model;

namespace DAL
{
    #region Class Declaration

    public partial class dalTransactionBook : DalDispose
    {
        #region public Methods

        #endregion
        /// <summary>
        /// Returns a DataSet with one table per ';'-separated entry of tcExchangeOperation, in the
        /// same order. For example, "A;B" gives ds.Tables[0] for A and ds.Tables[1] for B. A failed
        /// entry still gets a table, which is empty.
        /// </summary>
        public DataSet getCashEquivalentBalance(DateTime tdStartdate, DateTime tdEnddate, int tnMargin, int tnCustodian,
                                              int tnNewformat, string tcCommodityfirmnumber, int tnSummaryfile,
                                              int tnExcludepro, int tnAngleselection, int tnIncludefdrandepi, int tnOnlcommodityclients,
                                              string tcExchangeOperation, int tnGrossDebtorsCreditors, int tnEPN80, int tnExcludedvptrades, int tnIncludeMTFcashmargin)
        {
            DataSet ds = new DataSet();
            try
            {
                // This text is never executed. It only forms the option-history record, which gets
                // the formatted start date and the current time appended.
                string lcsqlcmd = "select selection='F7DF1F27BCC94FFBA669AD0EB7DFE36F',startdate='";

                // xmlInputChk
                dalLDClassLibrary oUserclass;
                oUserclass = new dalLDClassLibrary(CurrUserObj);

                // The same record is written again after all the tables are built, so the two
                // executedtime values bracket the run.
                oUserclass.OptionHistory("122240", lcsqlcmd + tdStartdate.ToString("dd/MMM/yyyy") + "',executedtime='" + DateTime.Now.ToString(), 2871, "CHK", "", "", 0, true, 1);

                jalletro.Sebienreport oSebienreport = new jalletro.Sebienreport();
                // Split always returns at least one element. An empty string gives one empty entry
                // and so one table, while a null string throws here.
                string[] exchangeops = tcExchangeOperation.Split(';');
                List<DataTable> dtlist = new List<DataTable>();

                int tcExchangeOperationCount = exchangeops.Count();
                // The list is pre-filled with empty tables so that an entry whose query fails
                // keeps its slot, and table positions stay aligned with exchangeops.
                for (int i = 0; i < tcExchangeOperationCount; i++)
                {
                    dtlist.Add(new DataTable());
                }
                for (int i = 0; i < tcExchangeOperationCount; i++)
                {
                    int j = i;
                    try
                    {
                        string opertn = exchangeops[j];
                        // When tnOnlcommodityclients is 1, each call is filtered by its own
                        // operation. Otherwise every iteration passes "" and runs the same
                        // unfiltered query. The parameter is reused, but the original list is
                        // already held in exchangeops.
                        tcExchangeOperation = (tnOnlcommodityclients == 1) ? opertn : "";

                        dtlist[j] = Cashequivalentfootingbalance(tdStartdate, tdEnddate, tnMargin, tnCustodian, tnExcludepro,
                                                              tcExchangeOperation, tnAngleselection, tnIncludefdrandepi, tcCommodityfirmnumber, tnGrossDebtorsCreditors, tnEPN80, tnExcludedvptrades);
                    }
                    catch (Exception ex)
                    {
                        // A failure is written to a text file in the download folder whose name
                        // carries the index, for example "..._Index_1_..." for the second entry.
                        // The loop then continues with the next entry, leaving the empty
                        // placeholder table.
                        System.IO.File.WriteAllText(string.Format(@"{0}TransBook_GetCashEquivalentBalance_ExchangeOperation_Index_{1}_{2}.txt", bllBase.getDownloadPath(), j, bllBase.getFileName()), string.Format(@"Index : {0} EXC_OPR {1}", j, ex.Message + "\n" + ex.StackTrace));
                    }
                }
                // Tables are added in list order, so ds.Tables[i] corresponds to exchangeops[i].
                for (int i = 0; i < dtlist.Count(); i++)
                {
                    ds.Tables.Add(dtlist[i]);
                }

                // XmlOutputChk

                oUserclass = new dalLDClassLibrary(CurrUserObj);

                oUserclass.OptionHistory("122240", lcsqlcmd + tdStartdate.ToString("dd/MMM/yyyy") + "',executedtime='" + DateTime.Now.ToString(), 2871, "CHK", "", "", 0, true, 1);

                return ds;
            }
            catch (Exception lxErr)
            {
                throw lxErr;
            }
            finally
            {
                // Runs after the result or exception is produced, so the caller never receives an
                // open connection.
                DBConnection.Kill(_objLdcommon);
            }
        }
        /// <summary>
        /// Produces the same one-table-per-entry layout as getCashEquivalentBalance, but fills each
        /// slot from CashequivalentSummary and writes no option history.
        /// </summary>
        public DataSet getCashequivalentSummary(DateTime tdStartdate, DateTime tdEnddate, int tnMargin, int tnCustodian, int tnNewformat, string tcCommodityfirmnumber, int tnSummaryfile, int tnExcludepro, int tnAngleselection, int tnIncludefdrandepi, int tnOnlcommodityclients, string tcExchangeOperation, int tnGrossDebtorsCreditors, int tnEPN80, int tnExcludedvptrades, int tnIncludeMTFcashmargin)
        {
            DataSet ds = new DataSet();
            try
            {
                jalletro.Sebienreport oSebienreport = new jalletro.Sebienreport();
                string[] exchangeops = tcExchangeOperation.Split(';');
                List<DataTable> dtlist = new List<DataTable>();
                int tcExchangeOperationCount = exchangeops.Count();
                for (int i = 0; i < tcExchangeOperationCount; i++)
                {
                    dtlist.Add(new DataTable());
                }
                for (int i = 0; i < tcExchangeOperationCount; i++)
                {
                    int j = i;
                    try
                    {
                        string opertn = exchangeops[j];
                        tcExchangeOperation = (tnOnlcommodityclients == 1) ? opertn : "";

                        dtlist[j] = CashequivalentSummary(tdStartdate,tnMargin,tnCustodian, tnExcludepro,tnAngleselection, tnIncludefdrandepi,tcCommodityfirmnumber,tnGrossDebtorsCreditors,tnEPN80,tnExcludedvptrades);
                    }
                    catch (Exception ex)
                    {
                        // Failures are logged using the same file-name pattern as in
                        // getCashEquivalentBalance, with the index included.
                        System.IO.File.WriteAllText(string.Format(@"{0}TransBook_GetCashEquivalentBalance_ExchangeOperation_Index_{1}_{2}.txt", bllBase.getDownloadPath(), j, bllBase.getFileName()), string.Format(@"Index : {0} EXC_OPR {1}", j, ex.Message + "\n" + ex.StackTrace));
                    }
                }
                for (int i = 0; i < dtlist.Count(); i++)
                {
                    ds.Tables.Add(dtlist[i]);
                }

                return ds;
            }
            catch (Exception lxErr)
            {
                throw lxErr;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
            }
        }
        /// <summary>
        /// Runs the cash-equivalent export once per ';'-separated operation, each time from its own
        /// XML definition file. The generated file-name tables are merged into tblFilename. Only
        /// the last run's return value is returned, and tcExportFlNm is always "".
        /// </summary>
        public string getExportCashequivalent(string tcFilePath, string tcFileName, DateTime tdStartdate, out string tcExportFlNm, out DataTable tblFilename, string tcXmlsummarfilename, int tnOnlycommodityclients, string tcExchangeOperation, int tnGrossDebtorsCreditors)
        {

            DataTable lcdt = null;
            jalletro.Sebienreport oSebienreport = new jalletro.Sebienreport();
            try
            {
                // The out parameter must be assigned on every path; it is set to empty here and
                // never changed.
                tcExportFlNm = "";

                // This string is used only as the option-history text.
                string lcsqlcmd = "Shankar says we are not sure whether it is called-no error";
                dalLDClassLibrary oUserclass;
                oUserclass = new dalLDClassLibrary(CurrUserObj);

                oUserclass.OptionHistory("122240", lcsqlcmd, 2871, "CHK", "", "", 0, true, 1);

                string lcExport = string.Empty;

                string[] exchangeops = tcExchangeOperation.Split(';');
                int tcExchangeOperationCount = exchangeops.Count();

                // Assigned before the loop, so the merged result starts empty and grows with each
                // operation.
                tblFilename = new DataTable();
                for (int i = 0; i < tcExchangeOperationCount; i++)
                {
                    if (tnOnlycommodityclients == 1)
                        tcExchangeOperation = exchangeops[i];
                    else
                        tcExchangeOperation = "";

                    // The first operation uses tcFileName unchanged, and later ones prefix it with
                    // their operation. With "A;B" and "cash", the files read are tcFilePath +
                    // "cash.xml" and tcFilePath + "Bcash.xml". Because the parts are simply
                    // joined, tcFilePath needs its own trailing separator.
                    string fileName = tcFileName;
                    if (i > 0)
                        fileName = exchangeops[i] + tcFileName;
                    DataTable dt = new DataTable();
                    bool lcReRoute = false;
                    if (lcReRoute)
                        lcExport = ExportCashequivalent(_objLdcommon, tcFilePath, tcFilePath + fileName + ".xml", tdStartdate, out dt, tcXmlsummarfilename, tnOnlycommodityclients, tcExchangeOperation, tnGrossDebtorsCreditors);
                    else
                        lcExport = oSebienreport.ExportCashequivalent(_objLdcommon, tcFilePath, tcFilePath + fileName + ".xml", tdStartdate, out dt, tcXmlsummarfilename, tnOnlycommodityclients, tcExchangeOperation, tnGrossDebtorsCreditors);
                    // The export reports failure only through gcErrormessage, so an error found
                    // here stops the loop before the remaining operations run.
                    gcErrormessage = _objLdcommon.gcErrormessage;
                    if (ErrorHelper.HasError(gcErrormessage))
                        throw new Exception(gcErrormessage);

                    // Merge appends each run's file-name rows, and a null table is skipped.
                    if (dt != null)
                        tblFilename.Merge(dt);
                    // The connection is re-initialised after each operation, so the next export
                    // starts with a fresh connection on _objLdcommon.
                    DBConnection.Initconnection(CurrUserObj, _objLdcommon, "");
                }
                return lcExport;
            }
            catch (Exception lxErr)
            {
                throw lxErr;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);

                // Disposed in finally, so the helper is released on both the success and failure
                // paths.
                oSebienreport.Dispose();
                oSebienreport = null;
            }
        }
        /// <summary>
        /// Runs the anonymous PL/SQL block pkg_pos.GetCDSLHoldingStatement with the firm number and
        /// the two dates. A null or empty result throws "InvalidSearch", so a caller never receives
        /// an empty table.
        /// </summary>
        public DataTable getImportedPOAStk(DateTime tdStartdate, DateTime tdEnddate)
        {
            try
            {
                string lcsqlcmd = "select selection='363D926F65974E24B76A23E1FAC3BBD0'";
                // xmlInputChk
                new dalLDClassLibrary(CurrUserObj).OptionHistory("ImportedPOAStk", lcsqlcmd, 32808, "CHK", "", "", 0, true, 1);
                lcsqlcmd = "";
                lcsqlcmd = "begin ";
                lcsqlcmd = lcsqlcmd + " pkg_pos.GetCDSLHoldingStatement('" + CurrUserObj.FirmNumber + @"',";
                // The .NET format dd/MMM/yyyy produces a day, a month abbreviation and a
                // four-digit year, which matches the Oracle mask 'dd/mon/yyyy'. The month text
                // follows the current culture.
                lcsqlcmd = lcsqlcmd + @"to_date('" + tdStartdate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy'),";
                lcsqlcmd = lcsqlcmd + @"to_date('" + tdEnddate.ToString("dd/MMM/yyyy") + "','dd/mon/yyyy'),";
                lcsqlcmd = lcsqlcmd + "tntranno); end;";

                DataTable lcdt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(lcsqlcmd, true);

                if (lcdt != null)
                    if (lcdt.Rows.Count > 0)
                        return lcdt;
                // Reached when LD_DataTable returned null or zero rows.
                throw new Exception("InvalidSearch");
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
            }
        }
        /// <summary>
        /// Delegates to commonregister.Register, disposing it before the error text is checked. A
        /// non-empty error becomes an exception instead of a table.
        /// </summary>
        public DataTable getDematRequestRegister(int tnAngleselection, DateTime tdStartdate, DateTime tdEnddate)
        {
            DataTable lcdt = null;
            try
            {

                string lcsqlcmd = "select selection='902DFC6D3A2746CBB2358409AF6948B8'";

                // xmlInputChk
                dalLDClassLibrary oUserclass;
                oUserclass = new dalLDClassLibrary(CurrUserObj);

                oUserclass.OptionHistory("232425", lcsqlcmd, 1448, "CHK", "", "", 0, true, 1);
                commonregister.Register lxRegister = new commonregister.Register();
                lcdt = lxRegister.getDematrequestregister(tnAngleselection, tdStartdate, tdEnddate, _objLdcommon, "");
                lxRegister.Dispose();
                lxRegister = null;
                gcErrormessage = _objLdcommon.gcErrormessage;

                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);

                return lcdt;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
            }
        }
        /// <summary>
        /// Fetches the transaction summary through transum.transumdetails, logging the start and
        /// end to the DAL_ERROR log. The method may return null when the helper throws without
        /// setting gcErrormessage.
        /// </summary>
        public DataTable getTransactionsummary(int tnAngleselection, string tcCashsettlementfilter,
                                             string tcFosettlementfilter, string tcBillsettlementfilter, DateTime dtStartDate, DateTime dtEndDate)
        {
            DataTable lcdt = null;
            transum.transumdetails lxRegister = new transum.transumdetails();
            try
            {

                bllBase.WriteLog("OBETCL", "Transactionsummary Method begin-" + System.DateTime.Now.ToString(), "DAL_ERROR");


                // Builds a copy of the cash filter with its columns qualified by table aliases;
                // the original filter is passed as well. Replace is ordinal and case-sensitive and
                // hits every occurrence. For example, "FIRM='01' AND STATUS='A'" becomes
                // "F.FIRM='01' AND AGSBAR.STATUS='A'". FIRM is replaced first, and none of the
                // inserted texts contain a later search word, so no text is rewritten twice.
                string lcSettlementfilter = tcCashsettlementfilter.Replace("FIRM", "F.FIRM")
                    .Replace("TRADEACCOUNTNO", "DECODE(AGSBAR.TRADEACCOUNTNO,NULL,SUBSTR(ICDETAILS.CUSTACCDESC,1,10),AGSBAR.TRADEACCOUNTNO) TRADEACCOUNTNO")
                        .Replace("TRANSACTIONDATE", "TRANSACTIONDATE")
                        .Replace("STATUS", "AGSBAR.STATUS");

                // The inner catch only logs, leaving lcdt null. Whether the method fails is then
                // decided by gcErrormessage alone.
                try
                {
                    lcdt = lxRegister.Transactionsummary(tnAngleselection, tcCashsettlementfilter, tcFosettlementfilter,
                    tcBillsettlementfilter, _objLdcommon, dtStartDate, dtEndDate, lcSettlementfilter);
                }
                catch (Exception ex)
                {
                    bllBase.WriteLog("OBETCL", ex.Message + ex.StackTrace, "DAL_ERROR");

                }

                bllBase.WriteLog("OBETCL", "Transactionsummary Method over-" + System.DateTime.Now.ToString(), "DAL_ERROR");

                gcErrormessage = _objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);

                return lcdt;
            }
            catch (Exception ex)
            {
                // Every failure, including the one raised from gcErrormessage, is logged before
                // being rethrown. The finally block still kills the connection and disposes
                // lxRegister.
                bllBase.WriteLog("OBETCL", ex.Message + ex.StackTrace, "DAL_ERROR");
                throw ex;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);

                lxRegister.Dispose();
                lxRegister = null;
            }
        }
        /// <summary>
        /// Calls proc_demat_request_register with the firm number, the financial year as price
        /// reference, the file name and the output directory. It never throws and returns either a
        /// fixed message or error text.
        /// </summary>
        public string SaveDematRequestRegister(string tcFileName, GetDirPath tcOutputlocation)
        {
            string returnVal = null;
            string DirPath = tcOutputlocation.DirPath;

            // Uses the Enterprise Library Database built for this user, not the _objLdcommon
            // connection.
            _vDatabase = DBHelper.GetDatabase(CurrUserObj);
            DbCommand lxCmd = null;
            string lcsqlcmd;
            try
            {
                lxCmd = _vDatabase.GetStoredProcCommand("proc_demat_request_register");
                _vDatabase.AddInParameter(lxCmd, "in_firmname", DbType.String, CurrUserObj.FirmNumber);
                _vDatabase.AddInParameter(lxCmd, "in_price_reference", DbType.String, CurrUserObj.FinancialYear);
                _vDatabase.AddInParameter(lxCmd, "in_filename", DbType.String, tcFileName);
                _vDatabase.AddInParameter(lxCmd, "in_output_location", DbType.String, DirPath);
                _vDatabase.ExecuteNonQuery(lxCmd);

                lcsqlcmd = "select selection='0464DECC072B45A9A51FB8CAB4BFF191'";

                // xmlInputChk
                dalLDClassLibrary oUserclass;
                oUserclass = new dalLDClassLibrary(CurrUserObj);

                oUserclass.OptionHistory("122278", lcsqlcmd, 849, "CHK", "", "", 0, true, 1);

                returnVal = "Demat Request Register has been saved in folder - ";
            }
            catch (Exception e)
            {
                returnVal = e.Message;
                // Because returnVal is an out argument, HasError always overwrites the raw message
                // assigned above.
                bool lcReturn = ErrorHelper.HasError(e.Message, out returnVal);
            }
            finally
            {
                if (lxCmd != null)
                    lxCmd.Dispose();
            }

            return returnVal;
        }

        /// <summary>
        /// Runs gdrcur for the user's firm inside a transaction on _objLdcommon.gcConn and records
        /// option history before committing. It returns a fixed message on success and the HasError
        /// text on failure.
        /// </summary>
        public string DematRequest_Save()
        {
            StringBuilder lcStrbuild = new StringBuilder();
            DataSet lxds = new DataSet();
            _vDatabase = DBHelper.GetDatabase(CurrUserObj);
            OracleTransaction lxTransaction = null;
            // The command is created before the try, so a missing connection throws straight to
            // the caller and nothing is rolled back.
            OracleCommand lxcmdOraInset = _objLdcommon.gcConn.CreateCommand();
            lxcmdOraInset.CommandType = CommandType.Text;
            string mcErrormsg = string.Empty;
            try
            {
                // The script is an anonymous block wrapping an inner DECLARE/BEGIN block with no
                // declarations around the single gdrcur call.
                lcStrbuild.Clear();
                lcStrbuild.AppendLine(" BEGIN");
                lcStrbuild.AppendLine(" ");
                lcStrbuild.AppendLine(" DECLARE");
                lcStrbuild.AppendLine(" BEGIN");
                lcStrbuild.AppendLine("    gdrcur(:in_firm_name);");
                lcStrbuild.AppendLine(" END;");
                lcStrbuild.AppendLine(" END;");

                lxcmdOraInset.CommandText = Convert.ToString(lcStrbuild);
                lxcmdOraInset.Parameters.Add("in_firm_name", OracleDbType.Varchar2).Value = CurrUserObj.FirmNumber;
                lxTransaction = _objLdcommon.gcConn.BeginTransaction();
                lxcmdOraInset.Transaction = lxTransaction;
                // Makes :in_firm_name bind by name, whereas ODP.NET binds by position by default.
                lxcmdOraInset.BindByName = true;
                int lnresult = lxcmdOraInset.ExecuteNonQuery();

                string returnVal = "TXN Register has been saved";

                string lcsqlcmd = "select selection='0464DECC072B45A9A51FB8CAB4BFF191'";

                // xmlInputChk
                dalLDClassLibrary oUserclass;
                oUserclass = new dalLDClassLibrary(CurrUserObj);

                // The history entry is written before the commit, so if it throws, the catch rolls
                // the transaction back.
                oUserclass.OptionHistory("122278", lcsqlcmd, 849, "CHK", "", "", 0, true, 1);


                lxcmdOraInset.Dispose();
                lxTransaction.Commit();
                lxcmdOraInset = null;
                return returnVal;

            }
            catch (Exception e)
            {
                lxcmdOraInset.Dispose();
                // The out value from HasError becomes the returned message.
                bool lcReturn = ErrorHelper.HasError(e.Message, out mcErrormsg);
                if (lxTransaction != null)
                    lxTransaction.Rollback();

                lxcmdOraInset = null;

            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
            }
            return mcErrormsg;
        }

        /// <summary>
        /// fundssecurities.SebiQtrExport writes into the download folder and replaces returnDt
        /// through its out parameter. An error left in gcErrormessage is thrown, and the helper is
        /// disposed in finally either way.
        /// </summary>
        public DataTable SebiQtrExport(string tcFirmfilter, string tcQtrlyXmlfile, DateTime tdTransactiondate,
                                     string tcExchangeoperation, DateTime dateofsettle)
        {
            fundssecuritiesflush.fundssecurities oFundssecurit = new fundssecuritiesflush.fundssecurities();
            DataTable returnDt = new DataTable();
            string tcDownloadPath;
            try
            {
                tcDownloadPath = bllBase.getDownloadPath();
                oFundssecurit.SebiQtrExport(tcFirmfilter, tcDownloadPath, out returnDt
                                     , _objLdcommon, tcQtrlyXmlfile, tdTransactiondate, tcExchangeoperation,  dateofsettle);
                gcErrormessage = _objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);

            }
            finally
            {
                DBConnection.Kill(_objLdcommon);

                oFundssecurit.Dispose();
                oFundssecurit = null;
            }
            return returnDt;
        }

        /// <summary>
        /// An lcOption containing "VPTO" (case-sensitive substring) selects the summary report,
        /// which also takes the exchange code and the all-clients flag. Any other option runs the
        /// date-only report. The two paths log history under different option numbers.
        /// </summary>
        public DataTable geFundSecurti(DateTime tdStartdate, DateTime tdEnddate
                                    , int tnAngleselection, string tcExchangecode, string lcOption, int tnAllclients)
        {
            fundssecuritiesflush.fundssecurities oFundssecurit = new fundssecuritiesflush.fundssecurities();
            try
            {
                DataTable lcdt = new DataTable();

                if (lcOption.Contains("VPTO"))
                {
                    dalLDClassLibrary oLdLib120 = new dalLDClassLibrary(CurrUserObj);
                    oLdLib120.OptionHistory("112762",
                                       "select selection='Sedi Qtrly Summary' "
                                        , 3006, "CHK", "", "", 0, true, 1);
                     lcdt = oFundssecurit.SebiQtrSummaryReport(_objLdcommon, tdStartdate, tdEnddate
                                        , tnAngleselection, tcExchangecode,tnAllclients);
                }
                else
                {
                    dalLDClassLibrary oLdLib120 = new dalLDClassLibrary(CurrUserObj);
                    oLdLib120.OptionHistory("112762",
                                       "select selection='Sedi Qtrly Summary' "
                                        , 2490, "CHK", "", "", 0, true, 1);

                     lcdt = oFundssecurit.SebiqtrReport(_objLdcommon, tdStartdate, tdEnddate);
                }

                gcErrormessage = _objLdcommon.gcErrormessage;
                if (ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);
                return lcdt;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);

                oFundssecurit.Dispose();
                oFundssecurit = null;
            }
        }

        /// <summary>
        /// Returns the per-client report for one batch. When IsRaiseException is false, the table
        /// is returned even if gcErrormessage holds an error.
        /// </summary>
        public DataTable geFundSecurtiClient(DateTime tdStartdate, int tnBatchnumber, string tcClientcode, DateTime tdEndDate, bool IsRaiseException)
        {
            try
            {
                dalLDClassLibrary oLdLib120 = new dalLDClassLibrary(CurrUserObj);
                oLdLib120.OptionHistory("112762",
                                   "select selection='Sedi Qtrly Summary 230418' "
                                    , 5555, "CHK", "", "", 0, true, 1);
                DataTable lcdt = new DataTable();
                fundssecuritiesflush.fundssecurities oFundssecurit = new fundssecuritiesflush.fundssecurities();
                lcdt = oFundssecurit.SebiClientqtrReport(_objLdcommon, tdStartdate, tnBatchnumber, tcClientcode, tdEndDate);
                oFundssecurit.Dispose();
                oFundssecurit = null;

                gcErrormessage = _objLdcommon.gcErrormessage;
                if (IsRaiseException && ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);

                return lcdt;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
            }
        }
		
        public DataTable geFundSecurtiClientStock(DateTime tdStartdate, int tnBatchnumber, string tcClientcode, DateTime tdEndDate, bool IsRaiseException)
        {
            try
            {
                dalLDClassLibrary oLdLib120 = new dalLDClassLibrary(CurrUserObj);
                oLdLib120.OptionHistory("112762",
                                   "select selection='Sedi Qtrly Summary 240907' "
                                    , 5555, "CHK", "", "", 0, true, 1);
                DataTable lcdt = new DataTable();
                fundssecuritiesflush.fundssecurities oFundssecurit = new fundssecuritiesflush.fundssecurities();
                lcdt = oFundssecurit.SebiClientStockReport(_objLdcommon, tdStartdate, tnBatchnumber, tcClientcode, tdEndDate);
                oFundssecurit.Dispose();
                oFundssecurit = null;

                gcErrormessage = _objLdcommon.gcErrormessage;
                // An error text beginning "OK," is never raised, even when HasError would flag it.
                // Raising also requires IsRaiseException.
                if (IsRaiseException && !gcErrormessage.StartsWith("OK,") && ErrorHelper.HasError(gcErrormessage))
                    throw new Exception(gcErrormessage);

                return lcdt;
            }
            finally
            {
                DBConnection.Kill(_objLdcommon);
            }
        }
    }

    #endregion
}
