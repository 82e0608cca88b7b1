/*
 * Runs the fund and securities report, export and transfer jobs for client ledgers. Most methods
 * create a fundssecuritiesflush.fundssecurities helper, hand it the shared ldlibrary, then read
 * ldlibrary.gcErrormessage afterwards and turn an error text into an exception. A finally block
 * then calls DBConnection.Kill and disposes the helper. UpdateFileName and InsertClientTransfer
 * skip the helper and run Oracle commands on ldlibrary.gcConn inside their own transactions, and
 * getQFOPostDigitalDATFile writes a pipe-delimited text file itself. Connection, error text and
 * progress counters all live on the one ldlibrary per instance, so every call on an instance
 * shares them.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
using Ldclasslib = Ldcommon.ldclasslibrary;
using System.IO;
using Model;
using FTPWebTransfer = ftpservertransfer.WebRequestput;
using System.Reflection;
using AldeRiaDLL = Ldcommon.ldclasslibrary;
using System.Transactions;
namespace DAL
{
    public partial class DALClientLedger : DalDispose
    {
        /// <summary>
        /// Instance-wide error text that the methods with no local connMessage copy out of
        /// ldlibrary.gcErrormessage before checking it, so the value left here is whatever the last
        /// such call read.
        /// </summary>
        string lcExceptmessage;
        /// <summary>
        /// Library object created once per instance and passed to every helper call; it carries the
        /// Oracle connection (gcConn), the error text each call checks, firm and user details, and
        /// the progress counters read by FinDemExportProgress.
        /// </summary>
        Ldclasslib ldlibrary = null;
        /// <summary>
        /// Logged-in user kept from the constructor; its FirmNumber and FinancialYear feed SQL
        /// text, stored-procedure parameters and several helper calls, and it is passed again to
        /// every Initconnection call.
        /// </summary>
        Model.modUser pUser = null;
        DataTable dtMastercheqno = new DataTable();
        /// <summary>
        /// Builds the library object and sets up its connection for currUser; the returned
        /// connection message is not checked here, so a connection failure only surfaces when a
        /// later call reads gcErrormessage.
        /// </summary>
        public DALClientLedger(Model.modUser currUser)
        {
            ldlibrary = new Ldclasslib();
            pUser = currUser;
            // Several methods call Initconnection again themselves, because their finally blocks
            // run DBConnection.Kill on this same ldlibrary after each call.
            String connMessage = DBConnection.Initconnection(currUser, ldlibrary, "");//Assigns connection string to the session
        }

        /// <summary>
        /// Static, so one value is shared by every DALClientLedger instance and every caller,
        /// unlike the per-instance ldlibrary.
        /// </summary>
        public static Database currentDatabase { get; set; }

        /// <summary>
        /// Builds the QFO post report data set through QfopostReport; of the many parameters, only
        /// the ones passed on at the helper call, plus the parts packed into tcFilename, affect the
        /// result.
        /// </summary>
        public DataSet ClientSEBICompDataSet(int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, string tcLedgerFilter, DateTime tdTodaydate, int tnAngleselection, string tcClientFilter, string tcCollateralFilter, string tcDbfalias, int tnScripvarmargin, int tnClearbalance, int tnEntireexchange, DateTime tdMarketdate, DateTime tdPoadate, DateTime tdMaxdate, int tnIgnoreIlliquid, double tnCloseout, double tnAdditionalmargin, string tcDatacriteria, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnIncludemargin, int tnExcludefo, int tnSetoff, string tcExchangecode, double interestAbove, int tnIgnoreHaircut, int tnClearstocks, int tnCollateraladd, double tnStocktimes, int tnEntirebank, string tcBankcode, short tnIgnorespanmaster, short tnIgnoreInstitution, int tnIngoreInactiveClient, short tnConsideralldone, int tnProcessall, int tnIncludeTurnover, DateTime tdIlliquiddate, int tnIgnoresebimtfclient, int tnTotaldays, int tnIgnoreProaccounts, int tnIgnoreSebimtfproduct, int tnPledgeignore, DateTime tdPledgedate, int tnExcludeFutureoffmarket, int tnIgnoreAdhoc, double tnMaximumretentionamount, int tnIgnorecusaaccount, int tnZeroAccount, DateTime tdSettlementdate, int tnOnlycreditaccount, double tnAdditionalpercentage, DateTime tdPayindate, int tnExcludeExceptionalclients, string tcFilename, int tnFastmethod, string tcCashbankcode, int tnUseCommonSequence, string lcFilterStr, string tcMainclientfilter, int tnOddlotnetoff, int tnOnlyZeroFund, int tnIgnorecashmargin)
        {
            // The helper is created outside the try so the finally block can always dispose it,
            // even when the report call throws.
            fundssecuritiesflush.fundssecurities objFlush = new fundssecuritiesflush.fundssecurities();
            try
            {
                string strClCodeDP = "";
                string lccheckdatacriteriaexist = "";
                // tcFilename can carry extra values separated by '^'; for example "a^b^c^d" splits
                // into four parts, so tcFilename becomes "a", strClCodeDP becomes "c" and
                // lccheckdatacriteriaexist becomes "d", while "b" is not read.
                string[] strArray = tcFilename.Split('^');
                // The extra values are taken only when there are at least four parts; with three
                // or fewer, strClCodeDP and lccheckdatacriteriaexist stay empty and lcFilterStr is
                // passed through unchanged.
                if (strArray != null && strArray.Count() > 3)
                {
                    tcFilename = strArray[0];
                    // When the packed form is used, the separate filter string is dropped so that
                    // only the client code and data-criteria parts from tcFilename steer the
                    // report.
                    lcFilterStr = "";
                    strClCodeDP = strArray[2];
                    lccheckdatacriteriaexist = strArray[3];
                }
                DataSet QFOPostReportDS = new DataSet();
                string connMessage = string.Empty;
                // The connection is set up again on each call because the finally block of every
                // earlier call ran DBConnection.Kill on this ldlibrary.
                connMessage = DBConnection.Initconnection(pUser, ldlibrary, "");//Assigns connection string to the session
                // A null main-client filter is turned into an empty string before it reaches the
                // helper, so callers may leave it null.
                tcMainclientfilter = tcMainclientfilter == null ? "" : tcMainclientfilter;
                // The helper reports failure by writing to ldlibrary.gcErrormessage rather than by
                // throwing, so its result must be followed by the error check below.
                QFOPostReportDS = objFlush.QfopostReport(ldlibrary, tnScripvarmargin, tnAngleselection, tnIgnoreSebimtfproduct, tdPayindate,
                tdTodaydate, tcDatacriteria, tnAdditionalmargin, tnIgnoreAdhoc, tnConsideralldone, Convert.ToInt32(tnIgnorespanmaster), tdSettlementdate,
                lcFilterStr, strClCodeDP, lccheckdatacriteriaexist, tcMainclientfilter, tnOddlotnetoff, tnOnlyZeroFund,tnIgnorecashmargin);
                // connMessage is reused to hold the helper's error text; the Initconnection result
                // it held before is discarded unchecked.
                connMessage = ldlibrary.gcErrormessage;
                if (ErrorHelper.HasError(connMessage))
                    throw new Exception(connMessage);
                return QFOPostReportDS;
            }
            catch (Exception ex)
            {
                // The message and stack trace go to ErrorLog.Log before the exception is rethrown
                // to the caller.
                bllBase.WriteLog("Exceptions", ex.Message + " " + ex.StackTrace, "ErrorLog.Log");
                throw ex;
            }
            finally
            {
                // Kill runs on success and failure alike, so the connection opened at the start of
                // the call never outlives the call.
                DBConnection.Kill(ldlibrary);
                objFlush.Dispose();
                objFlush = null;
            }
        }
        /// <summary>
        /// Returns the demat transaction table for the given dates, batch and client range by
        /// passing the arguments straight to demattransaction; same flow as getDemat, except a null
        /// main-client filter is first turned into an empty string.
        /// </summary>
        public DataTable getDematQTR(DateTime tdTodaydate, DateTime tdVoucherDate, string tcDatacriteria, int tnConsiderallsettle, int tnBatchnumber, int tnIgnoreSebimtfproduct, string tcClientfilter, string tcStartclientcode, string tcEndclientcode, string tcMainclientfilter)
        {
            fundssecuritiesflush.fundssecurities objFlush = new fundssecuritiesflush.fundssecurities();
            try
            {
                DataSet DematinventoryDS = new DataSet();
                var ladtQFOQTRReport = new DataTable();
                string connMessage = DBConnection.Initconnection(pUser, ldlibrary, "");
                tcMainclientfilter = tcMainclientfilter ?? "";
                ladtQFOQTRReport = objFlush.demattransaction(ldlibrary, tcDatacriteria, tdTodaydate, tdVoucherDate, tnConsiderallsettle, tnBatchnumber,
                    tnIgnoreSebimtfproduct, tcClientfilter, tcStartclientcode, tcEndclientcode, tcMainclientfilter);
                // An error text left by demattransaction becomes an exception here; the catch
                // below then rethrows only its message.
                connMessage = ldlibrary.gcErrormessage;
                if (ErrorHelper.HasError(connMessage))
                    throw new Exception(connMessage);
                return ladtQFOQTRReport;
            }
            catch (Exception ex)
            {
                // Only the message survives: the original exception type, inner exception and
                // stack trace are not passed to the caller.
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(ldlibrary);
                objFlush.Dispose();
                objFlush = null;
            }
        }
        /// <summary>
        /// Writes one pipe-delimited line per row of tcDATData to a new .dat file in the download
        /// folder and returns that file's full path.
        /// </summary>
        public string getQFOPostDigitalDATFile(DataTable tcDATData, DateTime tdStartdate)
        {
            int fleLen = 0;
            string lcLine = string.Empty;
            // A fresh GUID in the name gives every call its own file, so the append mode used
            // below never adds to an older export.
            string lcFileName = bllBase.getDownloadPath() + "QFOPostDigiMailMerge_" + System.Guid.NewGuid().ToString() + ".dat";
            try
            {
                // With zero rows the loop never runs and no file is created, yet the path is still
                // returned, so callers must not assume the file exists.
                for (int count = 0; count <= tcDATData.Rows.Count - 1; count++)
                {
                    // Each line starts and ends with a pipe; the eight data columns are trimmed,
                    // Ledgerclosedate is written as the full month name, two-digit day, comma and
                    // four-digit year, and the eleven pipes after Schemecode leave ten empty
                    // trailing fields.
                    lcLine = "|"
                       + tcDATData.Rows[count]["BOID"].ToString().Trim()
                       + "|"
                       + tcDATData.Rows[count]["ClientCode"].ToString().Trim()
                       + "|"
                       + tcDATData.Rows[count]["Name"].ToString().Trim()
                       + "|"
                       + tcDATData.Rows[count]["EmailID"].ToString().Trim()
                       + "|"
                       + bllBase.DateTime(tcDATData.Rows[count]["Ledgerclosedate"]).ToString("MMMM dd, yyyy")
                       + "|"
                       + tcDATData.Rows[count]["Debitcredit"].ToString().Trim()
                       + "|"
                       + tcDATData.Rows[count]["Amount"].ToString().Trim()
                       + "|"
                       + tcDATData.Rows[count]["Schemecode"].ToString().Trim()
                       + "|"//Scheme code
                       + "|"//Subscheme
                       + "|"//Location
                       + "|"//Dpid
                       + "|"//AccountType
                       + "|"//DpPlantype
                       + "|"//DpPlanStatus
                       + "|"//Trasferamount
                       + "|"//TransferDate
                       + "|"//SubscriptionMode
                       + "|";
                    // A new StreamWriter in append mode is opened and closed for every row, so
                    // each line is on disk as soon as its using block ends.
                    StreamWriter sw = new StreamWriter(lcFileName, true);
                    using (sw)
                    {
                        sw.WriteLine(lcLine);

                    }
                }
                // The returned path points into the download folder given by
                // bllBase.getDownloadPath.
                return lcFileName;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The input table is disposed in finally, so the caller must not use tcDATData
                // after this call, whether it succeeded or failed.
                DisposeDataTable(ref tcDATData);
            }
        }
        /// <summary>
        /// Appends each letter's file name to the ldqfoletterlog rows of its client for this firm
        /// and batch, and marks those rows as shared and transferred, all in one array-bound UPDATE
        /// inside one transaction.
        /// </summary>
        public void UpdateFileName(List<Model.ClientLedgerLetter> mClientLedgerLetter, DateTime dtTransactionDate, int nbatchnumber)
        {
            OracleTransaction txn = null;
            OracleCommand cmd = ldlibrary.gcConn.CreateCommand();
            try
            {
                // An entry is written to the error log before any work starts, carrying whatever
                // error text ldlibrary already holds.
                ldlibrary.WriteToErrorLog("InsertClientTransfer" + MethodBase.GetCurrentMethod().Name, "", ldlibrary.gcErrormessage, ldlibrary.gcFirmnumber, ldlibrary.gcUserid + ldlibrary.gcLoginipaddress, "");
                txn = ldlibrary.gcConn.BeginTransaction();
                cmd.CommandType = CommandType.Text;
                cmd.Transaction = txn;
                // Both lists are projected from the same list in the same order, so element i of
                // ClientCode and element i of FileName belong to the same letter.
                List<string> ClientCode = mClientLedgerLetter.Select(x => x.ClientCode).ToList();
                List<string> FileName = mClientLedgerLetter.Select(x => x.cFileName).ToList();
                // FileName is concatenated onto the stored value with ||, while cGenfilename is
                // overwritten, so repeated calls make FileName grow but leave cGenfilename holding
                // only the latest name.
                cmd.CommandText = @"update ldqfoletterlog set FileName=FileName||:FileName,nSharedrive=1,ltransfered=1,cGenfilename=:FileName where ClientCode=:ClientCode";
                // Firm number and batch number are joined into the SQL text as literals, so every
                // row of the array-bound run shares the same firm and batch filter.
                cmd.CommandText = cmd.CommandText + " and firmnumber=" + pUser.FirmNumber + " and BatchNumber=" + nbatchnumber.ToString() + "";
                cmd.CommandType = CommandType.Text;
                // Binding by name lets the single FileName parameter fill both :FileName
                // placeholders, and makes the order in which parameters are added irrelevant.
                cmd.BindByName = true;
                // With ArrayBindCount set to N, one ExecuteNonQuery runs the UPDATE N times,
                // taking element i of each parameter's array on run i.
                cmd.ArrayBindCount = Convert.ToInt32(mClientLedgerLetter.Count);

                OracleParameter ClientCodeparam = new OracleParameter("ClientCode", OracleDbType.Char, 10);
                OracleParameter FileNameparam = new OracleParameter("FileName", OracleDbType.Char, 80);

                    // Each parameter's Value is a whole array rather than a single value, which is
                    // what array binding requires; both arrays have as many elements as
                    // ArrayBindCount.
                    ClientCodeparam.Value = ClientCode.ToArray();
                    FileNameparam.Value = FileName.ToArray();

                // Clearing first ensures only the two array parameters are bound to the command.
                cmd.Parameters.Clear();

                OracleParameter prm1 = cmd.Parameters.Add(FileNameparam);
                OracleParameter prm2 = cmd.Parameters.Add(ClientCodeparam);
                // The affected-row count is kept but not checked, so clients with no matching row
                // are passed over without an error.
                int result = cmd.ExecuteNonQuery();

                // Commit makes every array-bound update visible together; a failure before this
                // point leaves none of them applied after the rollback below.
                txn.Commit();
            }
            catch (Exception ex)
            {

                int section = 0;
                // The error text records the message, the method name and the stack trace on
                // ldlibrary so that the log call below can write it.
                ldlibrary.gcErrormessage = "Error" + ex.Message + Environment.NewLine + "Error in : " + MethodBase.GetCurrentMethod().Name + "Error Stack :" + ex.StackTrace;
                if (txn != null)
                {
                    // The null check covers failures that happen before BeginTransaction, such as
                    // in the first log call.
                    txn.Rollback();
                }

                // The connection is closed here only if it is still open; DBConnection.Kill in
                // finally runs afterwards as well.
                if (ldlibrary.gcConn.State == ConnectionState.Open)
                {
                    ldlibrary.gcConn.Close();
                }

                ldlibrary.WriteToErrorLog("InsertClientTransfer" + MethodBase.GetCurrentMethod().Name, ex.StackTrace, ldlibrary.gcErrormessage, ldlibrary.gcFirmnumber, ldlibrary.gcUserid + ldlibrary.gcLoginipaddress, "");

                // Callers receive only the message text; the detailed stack trace goes to the
                // error log above.
                throw new Exception(ex.Message);

            }
            finally
            {
                // Kill runs first, then the transaction and the command are disposed through the
                // base-class helpers, which take them by ref.
                DBConnection.Kill(ldlibrary);
                OraTranDispose(ref txn);
                CmdDispose(ref cmd);
            }
        }
        /// <summary>
        /// Reads the progress counters from ldlibrary: the return value is gnRecordsover and the
        /// out parameter is gnTotalrecords, so the caller can derive a share such as 250 of 1000
        /// giving 25 percent.
        /// </summary>
        public double FinDemExportProgress(out double TotalRecords)
        {
            try
            {
                // No database work happens here; the values are whatever the last operation on
                // this ldlibrary left in the two fields.
                TotalRecords = ldlibrary.gnTotalrecords;
                return ldlibrary.gnRecordsover;
            }
            finally
            {
                // Kill runs even for this read-only call, so a later method on this instance has
                // to set the connection up again.
                DBConnection.Kill(ldlibrary);
            }
        }

        /// <summary>
        /// Runs the fund and securities flush-out and returns a data set holding the result as
        /// Table1 plus a second table named Table2.
        /// </summary>
        public DataSet fundsecflushoutDataSet(int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, string tcLedgerFilter, DateTime tdTodaydate, int tnAngleselection, string tcClientFilter, string tcCollateralFilter, string tcDbfalias, int tnScripvarmargin, int tnClearbalance, int tnEntireexchange, DateTime tdMarketdate, DateTime tdPoadate, DateTime tdMaxdate, int tnIgnoreIlliquid, double tnCloseout, double tnAdditionalmargin, string tcDatacriteria, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnIncludemargin, int tnExcludefo, int tnSetoff, string tcExchangecode, double interestAbove, int tnIgnoreHaircut, int tnClearstocks, int tnCollateraladd, double tnStocktimes, int tnEntirebank, string tcBankcode, short tnIgnorespanmaster, short tnIgnoreInstitution, int tnIngoreInactiveClient, short tnConsideralldone, int tnProcessall, int tnIncludeTurnover, DateTime tdIlliquiddate, int tnIgnoresebimtfclient, int tnTotaldays, int tnIgnoreProaccounts, int tnIgnoreSebimtfproduct, int tnPledgeignore, DateTime tdPledgedate, int tnExcludeFutureoffmarket, int tnIgnoreAdhoc, double tnMaximumretentionamount, int tnIgnorecusaaccount, int tnZeroAccount, DateTime tdSettlementdate, int tnOnlycreditaccount, double tnAdditionalpercentage, DateTime tdPayindate, int tnExcludeExceptionalclients, string tcFilename, int tnFastmethod, string tcCashbankcode, int tnUseCommonSequence, int tnSpecialRiskpolicy, int tnSaveProvisional, int tnOddlotnetoff, int tnTransfermodeclearance, int tnIgnorecashmargin, int tnIntradaymargin)
        {
            fundssecuritiesflush.fundssecurities objFlush = new fundssecuritiesflush.fundssecurities();
            try
            {
                DataSet fundssecflushDataSet = new DataSet();
                DataTable fundssecflushDataTable = new DataTable();
                string connMessage = DBConnection.Initconnection(pUser, ldlibrary, "");
                // The financial year is taken from pUser and the shared ldlibrary is inserted
                // among the arguments; tnSpecialRiskpolicy is forwarded as given, whereas
                // fundsecflushout below passes 0 in its place.
                fundssecflushDataTable = objFlush.fundsecflushout(tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tcLedgerFilter, tdTodaydate,
                tnAngleselection, tcClientFilter, tcCollateralFilter, tcDbfalias, tnScripvarmargin, tnClearbalance, tnEntireexchange, tdMarketdate,
                tdPoadate, tdMaxdate, tnIgnoreIlliquid, tnCloseout, tnAdditionalmargin, tcDatacriteria, pUser.FinancialYear, tnChargeInterest, tnCreditInterest, tdIntstartdate,
                tdIntenddate, tnIncludemargin, tnExcludefo, tnSetoff, tcExchangecode, ldlibrary, interestAbove, tnIgnoreHaircut, tnClearstocks, tnCollateraladd,
                tnStocktimes, tnEntirebank, tcBankcode, tnIgnorespanmaster, tnIgnoreInstitution, tnIngoreInactiveClient, tnConsideralldone, tnProcessall, tnIncludeTurnover,
                tdIlliquiddate, tnIgnoresebimtfclient, tnTotaldays, tnIgnoreProaccounts, tnIgnoreSebimtfproduct, tnPledgeignore, tdPledgedate,
                tnExcludeFutureoffmarket, tnIgnoreAdhoc, tnMaximumretentionamount, tnIgnorecusaaccount, tnZeroAccount, tdSettlementdate,
                tnOnlycreditaccount, tnAdditionalpercentage, tdPayindate, tnExcludeExceptionalclients, tcFilename, tnFastmethod, tcCashbankcode, tnUseCommonSequence,
                tnSpecialRiskpolicy,
                tnSaveProvisional, tnOddlotnetoff, tnTransfermodeclearance,tnIgnorecashmargin,tnIntradaymargin);
                connMessage = ldlibrary.gcErrormessage;
                if (ErrorHelper.HasError(connMessage))
                    throw new Exception(connMessage);
                // The result is renamed Table1 so callers can look it up by that name inside the
                // data set.
                fundssecflushDataTable.TableName = "Table1";

                DataTable dtDebitcredit = new DataTable();
                connMessage = ldlibrary.gcErrormessage;
                // dtDebitcredit is a newly created table, not null and with a row count of zero or
                // more, so this branch is taken and the set returns Table1 together with an empty
                // Table2.
                if (dtDebitcredit != null && dtDebitcredit.Rows.Count >= 0)
                {
                    dtDebitcredit.TableName = "Table2";
                    fundssecflushDataSet.Tables.Add(fundssecflushDataTable);
                    fundssecflushDataSet.Tables.Add(dtDebitcredit);
                }

                else
                    fundssecflushDataSet.Tables.Add(fundssecflushDataTable);
                // The catch below logs message and stack trace to ErrorLog.Log and rethrows, and
                // the finally still releases the connection and the helper.
                return fundssecflushDataSet;
            }
            catch (Exception ex)
            {
                bllBase.WriteLog("Exceptions", ex.Message + " " + ex.StackTrace, "ErrorLog.Log");
                throw ex;
            }
            finally
            {
                DBConnection.Kill(ldlibrary);
                objFlush.Dispose();
                objFlush = null;
            }
        }
        /// <summary>
        /// Same flush-out as fundsecflushoutDataSet, but returns the bare table and also saves it
        /// to disk; it has no catch, so exceptions reach the caller unchanged after the finally
        /// block.
        /// </summary>
        public DataTable fundsecflushout(int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, string tcLedgerFilter, DateTime tdTodaydate, int tnAngleselection, string tcClientFilter, string tcCollateralFilter, string tcDbfalias, int tnScripvarmargin, int tnClearbalance, int tnEntireexchange, DateTime tdMarketdate, DateTime tdPoadate, DateTime tdMaxdate, int tnIgnoreIlliquid, double tnCloseout, double tnAdditionalmargin, string tcDatacriteria, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnIncludemargin, int tnExcludefo, int tnSetoff, string tcExchangecode, double interestAbove, int tnIgnoreHaircut, int tnClearstocks, int tnCollateraladd, double tnStocktimes, int tnEntirebank, string tcBankcode, short tnIgnorespanmaster, short tnIgnoreInstitution, int tnIngoreInactiveClient, short tnConsideralldone, int tnProcessall, int tnIncludeTurnover, DateTime tdIlliquiddate, int tnIgnoresebimtfclient, int tnTotaldays, int tnIgnoreProaccounts, int tnIgnoreSebimtfproduct, int tnPledgeignore, DateTime tdPledgedate, int tnExcludeFutureoffmarket, int tnIgnoreAdhoc, double tnMaximumretentionamount, int tnIgnorecusaaccount, int tnZeroAccount, DateTime tdSettlementdate, int tnOnlycreditaccount, double tnAdditionalpercentage, DateTime tdPayindate, int tnExcludeExceptionalclients, string tcFilename, int tnFastmethod, string tcCashbankcode, int tnUseCommonSequence, int tnSaveProvisional, int tnOddlotnetoff, int tnTransfermodeclearance, int tnIgnorecashmargin, int tnIntradaymargin)
        {
            fundssecuritiesflush.fundssecurities objFlush = new fundssecuritiesflush.fundssecurities();
            try
            {
                DataTable fundssecflushDataTable = new DataTable();
                string connMessage = DBConnection.Initconnection(pUser, ldlibrary, "");
                // The literal 0 sits in the position where fundsecflushoutDataSet passes
                // tnSpecialRiskpolicy, so this version always runs with that value at zero.
                fundssecflushDataTable = objFlush.fundsecflushout(tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tcLedgerFilter, tdTodaydate,
                tnAngleselection, tcClientFilter, tcCollateralFilter, tcDbfalias, tnScripvarmargin, tnClearbalance, tnEntireexchange, tdMarketdate,
                tdPoadate, tdMaxdate, tnIgnoreIlliquid, tnCloseout, tnAdditionalmargin, tcDatacriteria, pUser.FinancialYear, tnChargeInterest, tnCreditInterest, tdIntstartdate,
                tdIntenddate, tnIncludemargin, tnExcludefo, tnSetoff, tcExchangecode, ldlibrary, interestAbove, tnIgnoreHaircut, tnClearstocks, tnCollateraladd,
                tnStocktimes, tnEntirebank, tcBankcode, tnIgnorespanmaster, tnIgnoreInstitution, tnIngoreInactiveClient, tnConsideralldone, tnProcessall, tnIncludeTurnover,
                tdIlliquiddate, tnIgnoresebimtfclient, tnTotaldays, tnIgnoreProaccounts, tnIgnoreSebimtfproduct, tnPledgeignore, tdPledgedate,
                tnExcludeFutureoffmarket, tnIgnoreAdhoc, tnMaximumretentionamount, tnIgnorecusaaccount, tnZeroAccount, tdSettlementdate,
                tnOnlycreditaccount, tnAdditionalpercentage, tdPayindate, tnExcludeExceptionalclients, tcFilename, tnFastmethod, tcCashbankcode, tnUseCommonSequence,
                0, tnSaveProvisional, tnOddlotnetoff, tnTransfermodeclearance,tnIgnorecashmargin,tnIntradaymargin);
                connMessage = ldlibrary.gcErrormessage;
                if (ErrorHelper.HasError(connMessage))
                    throw new Exception(connMessage);
                fundssecflushDataTable.TableName = "Table1";
                // The table and its schema go to the fixed file FUNDSSECFLUSH.xml in the download
                // folder, so each call replaces the file from the previous one.
                fundssecflushDataTable.WriteXml(string.Format(@"{0}FUNDSSECFLUSH.xml", bllBase.getDownloadPath()), XmlWriteMode.WriteSchema);
                return fundssecflushDataTable;
            }
            finally
            {
                DBConnection.Kill(ldlibrary);
                objFlush.Dispose();
                objFlush = null;
            }
        }

        /// <summary>
        /// Builds the fund and securities annexure data set for one batch and saves a copy of it as
        /// XML before returning it.
        /// </summary>
        public DataSet fundsecannexure(int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, string tcLedgerFilter, DateTime tdTodaydate, int tnAngleselection, string tcClientFilter, string tcCollateralFilter, string tcDbfalias, int tnScripvarmargin, int tnClearbalance, int tnEntireexchange, DateTime tdMarketdate, DateTime tdPoadate, DateTime tdMaxdate, int tnIgnoreIlliquid, double tnCloseout, double tnAdditionalmargin, string tcDatacriteria, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnIncludemargin, int tnExcludefo, int tnSetoff, string tcExchangecode, double interestAbove, int tnIgnoreHaircut, short tnConsideralldone, DateTime tdPayindate, int tnApplyhaircuttorelstock, int tnBatchnumber, DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct, int tnIgnoreAdhoc, DateTime tdSettlementdate, int tnIgnorespanmaster, int tnFastmethod, int tnOddlotnetoff, int tnIgnorecashmargin)
        {
            fundssecuritiesflush.fundssecurities objFlush = new fundssecuritiesflush.fundssecurities();
            try
            {
                DataSet QFOPostReportDS = new DataSet();
                string connMessage = DBConnection.Initconnection(pUser, ldlibrary, "");
                QFOPostReportDS = objFlush.fundsecannexure(tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tcLedgerFilter, tdTodaydate,
                tnAngleselection, tcClientFilter, tcCollateralFilter, tcDbfalias, tnScripvarmargin, tnClearbalance, tnEntireexchange, tdMarketdate,
                tdPoadate, tdMaxdate, tnIgnoreIlliquid, tnCloseout, tnAdditionalmargin, tcDatacriteria, pUser.FinancialYear, tnChargeInterest, tnCreditInterest, tdIntstartdate,
                tdIntenddate, tnIncludemargin, tnExcludefo, tnSetoff, tcExchangecode, ldlibrary, interestAbove, tnIgnoreHaircut, tnConsideralldone, tdPayindate,
                tnApplyhaircuttorelstock, tnBatchnumber, tdIlliquiddate, tnIgnoreSebimtfproduct, tnIgnoreAdhoc, tdSettlementdate,
                tnIgnorespanmaster, tnFastmethod, tnOddlotnetoff, tnIgnorecashmargin);
                connMessage = ldlibrary.gcErrormessage;
                // An error text beginning with "Data Successfully Generated" is not thrown even if
                // HasError flags it; any other flagged text is.
                if (!connMessage.StartsWith("Data Successfully Generated") && ErrorHelper.HasError(connMessage))
                    throw new Exception(connMessage);
                // Unlike FUNDSSECFLUSH.xml, each annexure file gets a GUID in its name, so earlier
                // copies are kept rather than overwritten.
                QFOPostReportDS.WriteXml(string.Format(@"{0}FUNDSSECCUR_{1}.Xml", bllBase.getDownloadPath(), System.Guid.NewGuid().ToString()), XmlWriteMode.WriteSchema);
                return QFOPostReportDS;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(ldlibrary);
                objFlush.Dispose();
                objFlush = null;
            }
        }
        /// <summary>
        /// Returns the financial statement data set for the given dates, batch and client range; a
        /// null main-client filter is first turned into an empty string.
        /// </summary>
        public DataSet getFinancialStatement(DateTime tdTodaydate, DateTime tdVoucherDate, string tcDatacriteria, int tnConsiderallDone, bool tlIncludemarginaccount, int tnBatchnumber, int tnIgnoreSebimtfproduct, int tnIncludepreviousyear, string tcClientfilter, string tcStartclientcode, string tcEndclientcode, string tcMainclientfilter)
        {
            fundssecuritiesflush.fundssecurities objFlush = new fundssecuritiesflush.fundssecurities();
            try
            {
                DataSet ladsFinancialStatement = new DataSet();
                DataTable ladtvoucherDetails = new DataTable();
                string connMessage = DBConnection.Initconnection(pUser, ldlibrary, "");
                tcMainclientfilter = tcMainclientfilter ?? "";
                // The sort order is taken from ldlibrary.gcFinancialsorting, not from the caller,
                // so it follows whatever the library holds after Initconnection.
                ladsFinancialStatement = objFlush.getFinancialstatement(ldlibrary, tcDatacriteria, tdTodaydate, tdVoucherDate, ldlibrary.gcFinancialsorting, tnConsiderallDone, tlIncludemarginaccount, tnBatchnumber, tnIgnoreSebimtfproduct, tnIncludepreviousyear, tcClientfilter, tcStartclientcode, tcEndclientcode, tcMainclientfilter);
                connMessage = ldlibrary.gcErrormessage;
                // A text beginning with "OK" is treated as success even if HasError flags it.
                if (!connMessage.StartsWith("OK") && ErrorHelper.HasError(connMessage))
                    throw new Exception(connMessage);
                return ladsFinancialStatement;
            }
            catch (Exception ex)
            {
                // Unlike the ErrorLog.Log writes used elsewhere, failures here go through
                // bllBase.FileWrite under "Exceptions" before only the message is rethrown.
                bllBase.FileWrite("Exceptions", "Exceptions" + ex.Message + " " + ex.StackTrace + Environment.NewLine);
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(ldlibrary);
                objFlush.Dispose();
                objFlush = null;
            }
        }
        /// <summary>
        /// Returns the demat transaction table for the given dates, batch and client range; unlike
        /// getDematQTR it passes tcMainclientfilter on even when it is null.
        /// </summary>
        public DataTable getDemat(DateTime tdTodaydate, DateTime tdVoucherDate, string tcDatacriteria, int tnConsiderallsettle, int tnBatchnumber, int tnIgnoreSebimtfproduct, string tcClientfilter, string tcStartclientcode, string tcEndclientcode, string tcMainclientfilter)
        {
            fundssecuritiesflush.fundssecurities objFlush = new fundssecuritiesflush.fundssecurities();
            try
            {
                DataSet DematinventoryDS = new DataSet();
                var ladtQFOQTRReport = new DataTable();
                string connMessage = DBConnection.Initconnection(pUser, ldlibrary, "");
                // The helper writes its errors to ldlibrary.gcErrormessage, which is read on the
                // next line.
                ladtQFOQTRReport = objFlush.demattransaction(ldlibrary, tcDatacriteria, tdTodaydate, tdVoucherDate, tnConsiderallsettle, tnBatchnumber, tnIgnoreSebimtfproduct, tcClientfilter, tcStartclientcode, tcEndclientcode, tcMainclientfilter);
                connMessage = ldlibrary.gcErrormessage;
                if (ErrorHelper.HasError(connMessage))
                    throw new Exception(connMessage);
                return ladtQFOQTRReport;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(ldlibrary);
                objFlush.Dispose();
                objFlush = null;
            }
        }
        /// <summary>
        /// Asks the helper for the last cheque number of an account, bank, series and voucher; it
        /// does not call Initconnection and relies on the state ldlibrary already has.
        /// </summary>
        public string lastchequeno(string tcAccounttype, string tcCashbankcode, string tcSeriescode, int tnVoucherno)
        {
            fundssecuritiesflush.fundssecurities objFlush = new fundssecuritiesflush.fundssecurities();
            try
            {
                string ladschqlist = "";
                ladschqlist = objFlush.lastchequeno(tcAccounttype, tcCashbankcode, tcSeriescode, tnVoucherno, ldlibrary);
                lcExceptmessage = ldlibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcExceptmessage))
                    throw new Exception(lcExceptmessage);
                // The helper's "N/A" answer is replaced by the seven-digit "0000000", so callers
                // always get a numeric-looking string in that case; any other value is returned
                // unchanged.
                if (ladschqlist == "N/A")
                    ladschqlist = "0000000";
                return ladschqlist;
            }
            finally
            {
                DBConnection.Kill(ldlibrary);
                objFlush.Dispose();
                objFlush = null;
            }
        }
        /// <summary>
        /// Runs the finance demat export, returns its data set and passes back the finance, stock
        /// and margin file names through the out parameters; only some of the inputs are forwarded
        /// to the helper.
        /// </summary>
        public DataSet findemexport(DateTime tdVoucherdate, DateTime tdStartdate, string tcFilepath, string tcXmlFile, string tcSeriescode, string tcSeriestag, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcCashbankcode, string tcExchangecode, int tnCqddno, DateTime tdTodaydate, DateTime tdPoadate, DateTime tdMarketDate, string tcDatacriteria, int tnClearstocks, int tnCollateralAdd, int tnApplyhaircut, bool isBradeLin, out string finFileName, int tnLowestratefirst, bool tlAutoBankpickup, string tcPayxmlfile, string tcPaytrfxmlfile, int tnConsideralldone, int tnScripvarmargin, int tnRtgsgeneratechequeno, int tnIgnoreinactive, int tnBatchnumber, string tcCliTransferfile, DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct, int tnPledgeignore, DateTime tdPledgedate, int tnExcludeFutureoffmarket, int tnUppersideqty, int tnTransfertodefault, int tnIgnorecusaaccount, DateTime tdPayindate, int tnUsecommonsequence, int tnFastmethod, int tnProcessall, out string tcStkFilename, out string tcMarFilename)
        {
            fundssecuritiesflush.fundssecurities objFlush = new fundssecuritiesflush.fundssecurities();
            try
            {
                DataSet financedemexportDS = new DataSet();
                string lcFilepath = string.Empty;

                // Start and end times of the export are appended to DALClientLedger.txt in the
                // download folder, which gives a plain timing trail for each run.
                File.AppendAllText(string.Format(@"{0}DALClientLedger.txt", bllBase.getDownloadPath())
               , "Start Time of Findem generation" + DateTime.Now.ToString() + Environment.NewLine);

                // The out parameters get empty values first, so they hold a defined value on every
                // path, including when isBradeLin is true and the helper is not called.
                finFileName = string.Empty;
                tcStkFilename = string.Empty;
                tcMarFilename = string.Empty;

                Ldcommon.ldclasslibrary objLdclassLibrary = new Ldcommon.ldclasslibrary();

                // When isBradeLin is true, financedemexportDS stays an empty DataSet and the three
                // file names stay empty.
                if (isBradeLin)
                {
                }
                else
                {
                    financedemexportDS = objFlush.findemexport(tdVoucherdate, tdStartdate, ldlibrary, tcFilepath, tcXmlFile, tcSeriescode, tcSeriestag, tcNarrationline1, tcNarrationline2, tcNarrationline3, tcNarrationline4,
                    tcCashbankcode, tnCqddno, tdTodaydate, tnConsideralldone, tnIgnoreSebimtfproduct, out finFileName, out tcStkFilename, out tcMarFilename);
                }

                File.AppendAllText(string.Format(@"{0}DALClientLedger.txt", bllBase.getDownloadPath())
                    , "DLL Exceptions" + ldlibrary.gcErrormessage + "End Time of Findem generation " + DateTime.Now.ToString() + Environment.NewLine);

                lcExceptmessage = ldlibrary.gcErrormessage;
                // An error text containing "FinanceDEManditem Table not present" is let through,
                // so that case returns the data set without an exception; any other flagged text
                // is thrown.
                if (!lcExceptmessage.Contains("FinanceDEManditem Table not present"))
                    if (ErrorHelper.HasError(lcExceptmessage))
                        throw new Exception(lcExceptmessage);

                return financedemexportDS;

            }

            catch (Exception ex)
            {
                // The failure message is appended to the same DALClientLedger.txt timing file
                // before only the message is rethrown.
                File.AppendAllText(string.Format(@"{0}DALClientLedger.txt", bllBase.getDownloadPath())
                   , "Exceptions" + ex.Message);
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(ldlibrary);
                objFlush.Dispose();
                objFlush = null;
            }
        }

        /// <summary>
        /// Hands the finance, stock and margin file names to the helper for the server copy and
        /// maps its boolean result to a status string.
        /// </summary>
        public string CopyFiletoServer(DateTime tdVoucherdate, string tcFinfilename, string tcStkfilename, string tcMarFilename, DateTime tdTodaydate, int tnBatchnumber)
        {
            fundssecuritiesflush.fundssecurities objFlush = new fundssecuritiesflush.fundssecurities();
            try
            {
                bool SFTPTrans = false;

                SFTPTrans = objFlush.CopyFiletoServer(tdVoucherdate, tcFinfilename, tcStkfilename, tcMarFilename,ldlibrary, tdTodaydate, tnBatchnumber);
                lcExceptmessage = ldlibrary.gcErrormessage;
                if (!lcExceptmessage.Contains("FinanceDEManditem Table not present"))
                    if (ErrorHelper.HasError(lcExceptmessage))
                        throw new Exception(lcExceptmessage);
                // A true result gives "SUCCESS" and false gives "SUCCESS NO DATA"; real failures
                // do not reach this line, because the error check above throws them first.
                return SFTPTrans ? "SUCCESS" : "SUCCESS NO DATA";
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(ldlibrary);
                objFlush.Dispose();
                objFlush = null;
            }
        }
        /// <summary>
        /// Runs the BradeLin form of the finance demat export, from the start date, XML files and
        /// exchange given, and returns its data set.
        /// </summary>
        public DataSet BradeLinfindemexport(DateTime tdStartdate, string tcFilepath, string tcXmlFile, string tcBenholdingxmlfile, string tcExchangecode, string tcFinfilename, DateTime tdVoucherdate, DateTime tdTodaydate, DateTime tdPoadate, DateTime tdMarketdate, string tcDatacriteria, int tnClearstocks, int tnCollateraladd, int tnApplyhaircut, int tnConsideralldone, int tnScripvarmargin, int tnBatchnumber, DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct, int tnPledgeignore, DateTime tdPledgedate, int tnExcludeFutureoffmarket, int tnIgnorecusaaccount, DateTime tdPayindate)
        {
            fundssecuritiesflush.fundssecurities objFlush = new fundssecuritiesflush.fundssecurities();

            try
            {

                DataSet Bradelindmatransctioncsv = new DataSet();
                Ldcommon.ldclasslibrary objLdclassLibrary = new Ldcommon.ldclasslibrary();
                // Two library objects go to the helper: the shared ldlibrary and a fresh
                // objLdclassLibrary; only ldlibrary.gcErrormessage is checked afterwards.
                Bradelindmatransctioncsv = objFlush.BradeLinfindemexport(tdStartdate, ldlibrary, tcFilepath, tcXmlFile, tcBenholdingxmlfile, tcExchangecode, tcFinfilename, tdVoucherdate, tdTodaydate, tdPoadate, tdMarketdate,
                    tcDatacriteria, tnClearstocks, tnCollateraladd, tnApplyhaircut, objLdclassLibrary, tnConsideralldone, tnScripvarmargin, tnBatchnumber, tdIlliquiddate, tnIgnoreSebimtfproduct, tnPledgeignore, tdPledgedate, tnExcludeFutureoffmarket, tnIgnorecusaaccount);

                lcExceptmessage = ldlibrary.gcErrormessage;

                if (ErrorHelper.HasError(lcExceptmessage))
                    throw new Exception(lcExceptmessage);

                return Bradelindmatransctioncsv;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(ldlibrary);
                objFlush.Dispose();
                objFlush = null;
            }
        }

        /// <summary>
        /// Returns the client-level fund and securities flush-out data set for one client and
        /// branch; unlike the other flush-out calls, it takes the financial year from the caller
        /// instead of pUser.
        /// </summary>
        public DataSet Dalclifundsecflushout(int tnDatasessionid, string tcBackend, string tcMainstring, string tcSubstring, string tcLedgerFilter, DateTime tdTodaydate, int tnAngleselection, string tcClientFilter, string tcCollateralFilter, string tcDbfalias, int tnScripvarmargin, int tnClearbalance, int tnEntireexchange, DateTime tdMarketdate, DateTime tdPoadate, DateTime tdMaxdate, int tnIgnoreIlliquid, double tnCloseout, double tnAdditionalmargin, string tcDatacriteria, string tcFinancialyear, int tnChargeInterest, int tnCreditInterest, DateTime tdIntstartdate, DateTime tdIntenddate, int tnIncludemargin, int tnExcludefo, int tnSetoff, string tcExchangecode, double tnChargeabove, string tcClientcode, string tcBranchcode, int tnIgnoreHaircut, DateTime tdIlliquiddate, int tnIgnoreSebimtfproduct, DateTime tdPayindate)
        {
            fundssecuritiesflush.fundssecurities objFlush = new fundssecuritiesflush.fundssecurities();
            try
            {
                DataSet ClientDetailDS = new DataSet();
                string connMessage = DBConnection.Initconnection(pUser, ldlibrary, "");
                ClientDetailDS = objFlush.clifundsecflushout(tnDatasessionid, tcBackend, tcMainstring, tcSubstring, tcLedgerFilter, tdTodaydate,
                tnAngleselection, tcClientFilter, tcCollateralFilter, tcDbfalias, tnScripvarmargin, tnClearbalance, tnEntireexchange, tdMarketdate,
                tdPoadate, tdMaxdate, tnIgnoreIlliquid, tnCloseout, tnAdditionalmargin, tcDatacriteria, tcFinancialyear, tnChargeInterest, tnCreditInterest, tdIntstartdate,
                tdIntenddate, tnIncludemargin, tnExcludefo, tnSetoff, tcExchangecode, ldlibrary, tnChargeabove, tcClientcode, tcBranchcode, tnIgnoreHaircut,
                tdIlliquiddate, tnIgnoreSebimtfproduct, tdPayindate);
                connMessage = ldlibrary.gcErrormessage;
                // A text starting with "fetched " (with the trailing space) counts as success even
                // if HasError flags it.
                if (!connMessage.StartsWith("fetched ") && ErrorHelper.HasError(connMessage))
                    throw new Exception(connMessage);
                return ClientDetailDS;
            }
            finally
            {
                DBConnection.Kill(ldlibrary);
                objFlush.Dispose();
                objFlush = null;
            }
        }

        /// <summary>
        /// Returns the client list for a batch and client range as a table named Table1;
        /// tcDataCriteria, tnConsideralldone and tnProcessall are accepted but not passed to the
        /// helper.
        /// </summary>
        public DataTable clientlist(string tcDataCriteria, DateTime tdtodayDate, short tnConsideralldone, int tnBatchnumber, int tnProcessall, string tcClientfilter, string tcStartCode, string tcEndCode, string tcMasterfilter, string tcFileLocation = "")
        {
            fundssecuritiesflush.fundssecurities objFlush = new fundssecuritiesflush.fundssecurities();
            // A second library object just for this call is passed to the helper next to ldlibrary
            // and disposed in finally.
            Ldcommon.ldclasslibrary objLdlibrary = new Ldcommon.ldclasslibrary();
            try
            {
                DataTable ldtbClientlist = null;
                tcMasterfilter = tcMasterfilter ?? "";
                ldtbClientlist = objFlush.clientlist(ldlibrary, tdtodayDate, objLdlibrary, tnBatchnumber, tcClientfilter, tcStartCode, tcEndCode, tcMasterfilter, tcFileLocation);
                lcExceptmessage = ldlibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcExceptmessage))
                    throw new Exception(lcExceptmessage);
                // The Table1 name matches the table names used by the flush-out methods.
                ldtbClientlist.TableName = "Table1";
                return ldtbClientlist;
            }
            finally
            {
                DBConnection.Kill(ldlibrary);
                objFlush.Dispose();
                objFlush = null;
                // The per-call library object is disposed after the shared connection is killed
                // and the helper is disposed.
                objLdlibrary.Dispose();
                objLdlibrary = null;
            }
        }
        /// <summary>
        /// Returns the QFO SMS details for a date and batch straight from the helper, throwing if
        /// ldlibrary reports an error.
        /// </summary>
        public DataTable getQfosmsdetails(DateTime tdTodaydate, int tnBatchnumber)
        {
            fundssecuritiesflush.fundssecurities objFlush = new fundssecuritiesflush.fundssecurities();
            try
            {
                DataTable _QFOSMSDt = null;
                _QFOSMSDt = objFlush.getQfosmsdetails(ldlibrary, tdTodaydate, tnBatchnumber);
                lcExceptmessage = ldlibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcExceptmessage))
                    throw new Exception(lcExceptmessage);

                return _QFOSMSDt;
            }
            finally
            {
                DBConnection.Kill(ldlibrary);
                objFlush.Dispose();
                objFlush = null;
            }
        }
        /// <summary>
        /// Returns the mail-merge client list for a batch and client range as a data set; it
        /// follows clientlist but has no file location and does not rename any table.
        /// </summary>
        public DataSet qfomailmergeclientlist(string tcDataCriteria, DateTime tdtodayDate, short tnConsideralldone, int tnBatchnumber, int tnProcessall, string tcClientfilter, string tcStartCode, string tcEndCode, string tcMasterfilter)
        {
            fundssecuritiesflush.fundssecurities objFlush = new fundssecuritiesflush.fundssecurities();
            Ldcommon.ldclasslibrary objLdlibrary = new Ldcommon.ldclasslibrary();
            try
            {
                DataSet ldtbClientlist = null;
                tcMasterfilter = tcMasterfilter ?? "";
                ldtbClientlist = objFlush.qfomailmergeclientlist(ldlibrary, tdtodayDate, objLdlibrary, tnBatchnumber, tcClientfilter, tcStartCode, tcEndCode, tcMasterfilter);
                lcExceptmessage = ldlibrary.gcErrormessage;
                if (ErrorHelper.HasError(lcExceptmessage))
                    throw new Exception(lcExceptmessage);
                return ldtbClientlist;
            }
            finally
            {
                DBConnection.Kill(ldlibrary);
                objFlush.Dispose();
                objFlush = null;
                objLdlibrary.Dispose();
                objLdlibrary = null;
            }
        }
        #region "Pos Transfer"


        /// <summary>
        /// Uploads a transfer file to the server, then runs the sp_clienttransfer stored procedure
        /// on it in a transaction and returns "Success".
        /// </summary>
        public string InsertClientTransfer(string filePath, string fileName, Model.GetDirPath tcOutputlocation, string tcExchange, string tcSettlement, DateTime tdTransactionDate, int tnUniqueMenuID)
        {
            OracleCommand cmd = ldlibrary.gcConn.CreateCommand();
            OracleTransaction txn = null;

            // The option history entry is written before the try, so it is recorded even when the
            // upload or the procedure fails afterwards.
            new dalLDClassLibrary(pUser).OptionHistory("CLIENT TRANSFER", "pos transfer-Dalclientledger", 809, "", "", "", 0, true, 1);
            string lcMessage = string.Empty;
            try
            {
                string cmdTxt = string.Empty;
                string lcOutputlocation = string.Empty;
                string lcOutputpath = bllBase.getDownloadPath();
                DataTable ldtbExchangetransfer = new DataTable();

                // The upload reads the local file from filePath plus fileName and sends it under
                // fileName; its outcome is reported only through ldlibrary.gcErrormessage.
                FTPWebTransfer.Serverfileupload("", filePath + fileName, fileName, ldlibrary);
                string remessage = ldlibrary.gcErrormessage;

                // A failed upload throws here, before any transaction is started, so the procedure
                // never runs against a file that did not reach the server.
                if (ErrorHelper.HasError(remessage))
                    throw new Exception(remessage);
                
                lcOutputlocation = tcOutputlocation.DirPath;

                // The transaction begins only after the upload has succeeded and covers only the
                // stored-procedure call.
                txn = ldlibrary.gcConn.BeginTransaction();

                cmdTxt = "sp_clienttransfer";

                //Set procedure name to Stored Procedure Call
                cmd.CommandText = cmdTxt;
                // The command runs as a stored procedure, so its four parameters are matched in
                // the order they are added, since BindByName is left at its default.
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Transaction = txn;

                // Params for the procedure.
                OracleParameter paraFirmNumber = new OracleParameter("Firmnumber", OracleDbType.Char, 10);
                // Parameter order is firm number, financial year, file name and output directory;
                // the procedure gets only the bare file name, not the local path.
                paraFirmNumber.Value = pUser.FirmNumber;
                cmd.Parameters.Add(paraFirmNumber);
                OracleParameter paraFinyear = new OracleParameter("Financialyear", OracleDbType.Char, 9);
                paraFinyear.Value = pUser.FinancialYear;
                cmd.Parameters.Add(paraFinyear);
                OracleParameter paraXmlfilepath = new OracleParameter("XmlfileName", OracleDbType.Char, 100);
                paraXmlfilepath.Value = fileName;
                cmd.Parameters.Add(paraXmlfilepath);
                OracleParameter paraOutputlocation = new OracleParameter("Outputlocation", OracleDbType.Char, 100);
                paraOutputlocation.Value = tcOutputlocation.DirPath;
                cmd.Parameters.Add(paraOutputlocation);

                // The row count from the procedure is kept but not checked, so the method reports
                // "Success" whenever no exception was raised.
                int transferresult = cmd.ExecuteNonQuery();
                txn.Commit();

                // The fixed text "Success" is the only value this method returns; every failure
                // comes back as an exception.
                lcMessage = "Success";

                return lcMessage;

            }
            catch (Exception ex)
            {
                // Only the message text of the upload or procedure failure reaches the caller.
                throw new Exception(ex.Message.ToString());
            }
            finally
            {
                // Kill runs before the command and transaction are disposed; the disposals run
                // whether the call committed or failed.
                DBConnection.Kill(ldlibrary);
                CmdDispose(ref cmd);
                OraTranDispose(ref txn);
            }
        }
        #endregion
    }

}
