/*
 * Wraps calls into ldclasslibrary and dradebex.Transactiontransfer so the business layer gets bill
 * summary and Sebimtf sauda transfer results as DataTable or DataSet objects. Every public method
 * follows one pattern: write an OptionHistory entry tagged with a session string, call the library
 * with the shared _ldClass, then read _ldClass.gcErrormessage and turn a reported error into an
 * Exception. The constructor runs DBConnection.Initconnection on _ldClass. Billsummary kills that
 * connection in its finally block. SaveSebimtfSaudaothertransfer calls Initconnection again before
 * its sale, buy and direct stages. The save method runs up to four stages in a fixed order and
 * packs their tables into one DataSet.
 */
using System;
using System.Data;
using Ldcommon;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.IO;

namespace DAL
{
    public partial class dalBillSummary : DalDispose
    {
        /// <summary>
        /// User passed to every dalLDClassLibrary created for OptionHistory and to
        /// DBConnection.Initconnection.
        /// </summary>
        private Model.modUser _currUser = null;


        /// <summary>
        /// Shared library instance handed to every library call; the called routines report their
        /// outcome through its gcErrormessage, which each method reads right after the call.
        /// </summary>
        private ldclasslibrary _ldClass = null;
        /// <summary>
        /// Holds the last gcErrormessage read; it is overwritten after each library call, so it
        /// only reflects the most recent step.
        /// </summary>
        private string _tcErrorMessage;
        private Database _dataBase = null;
        private string _tcMemorystreamResult = string.Empty;
        private DbCommand _DBComm = null;

        /// <summary>
        /// Runs DBConnection.Initconnection against _ldClass before any method is called; methods
        /// that do not call it again rely on this setup.
        /// </summary>
        public dalBillSummary(Model.modUser currUser)
        {
            _ldClass = new ldclasslibrary();
            _currUser = currUser;
            string abc = DBConnection.Initconnection(currUser, _ldClass, "");
        }

        /// <summary>
        /// Returns the bill summary from ldclasslibrary.Billsummary. Errors are read from the
        /// shared _ldClass passed into the call, not from the local objAldeRia instance that did
        /// the work.
        /// </summary>
        public DataTable Billsummary(string tcBackend, int tnDatasessionid, string tcDbfalias, int tnIncludejv, int tnAngleselection, string tcBillsumfilter, string tcLedgersumfilter, DateTime tdLedgerdate, int tnClearbalance, DateTime tdTransactiondate, int tnIncludefinancialbalance, int tnIncludeMargin, int tnIncludefomarginaccount)
        {
            DataTable tblBillsummary = new DataTable();

            Ldcommon.ldclasslibrary objAldeRia = new Ldcommon.ldclasslibrary();
            try
            {
                // Builds a '~'-separated session string that also ends with '~'. Example: with
                // tnClearbalance = 1 it reads "CL-ALL~<ledger date>~FILES-ALL~REVERSED~USE-LD~";
                // any nonzero value selects REVERSED and zero selects ACTUAL. The date is
                // formatted with DateTime.ToString() in the current culture.
                string sessionparameters = "CL-ALL" + '~' + tdLedgerdate.ToString() + '~' + "FILES-ALL" + '~' + ((tnClearbalance != 0) ? "REVERSED" : "ACTUAL") + '~' + "USE-LD" + '~';
                // Logs the run under option code 160; the Sebimtf methods below use code 1457.
                new dalLDClassLibrary(_currUser).OptionHistory("Include F&O balance", sessionparameters, 160, "", "", "", 0, true, 1);
                tblBillsummary = objAldeRia.Billsummary(tcBackend, tnDatasessionid, tcDbfalias, tnIncludejv, tnAngleselection, tcBillsumfilter, tcLedgersumfilter, tdLedgerdate, _ldClass, tnClearbalance, tdTransactiondate, tnIncludefinancialbalance, tnIncludeMargin, tnIncludefomarginaccount);

                // Throwing here still runs the finally block below, so cleanup happens on both
                // paths.
                _tcErrorMessage = _ldClass.gcErrormessage;
                if (ErrorHelper.HasError(_tcErrorMessage))
                    throw new Exception(_tcErrorMessage);

                return tblBillsummary;
            }
            finally
            {
                ((IDisposable)objAldeRia).Dispose();
                objAldeRia = null;
                // Kill runs on success and on failure, so any later method on this instance runs
                // after the _ldClass connection set up by the constructor has been killed.
                DBConnection.Kill(_ldClass);
            }
        }

        /// <summary>
        /// Selects one Sebimtf computation by tnOption and returns its table. Only the parameters
        /// that the chosen routine takes are used; the rest are ignored for that option. Unlike
        /// Billsummary, nothing is disposed or killed afterwards.
        /// </summary>
        public DataTable SebimtfSaudatransfer(int tnProductcode, string tcProducttype, DateTime tdTransactiondate, DateTime tdPreviousdate, DateTime tdBankpreviousdate, int tnClearBalance, DateTime tdFinancedate, int tnIncludefo, int tnApplyelmonNormalstk, DateTime tdVardate, int tnIncludenormalstk, int tnIncludemarginac, DateTime tdSqoffdate, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcSqExchangecode, string tcSqbooktypcode, int tnSqsettlement, DateTime tdGlobalstartdate, DateTime tdFundedstockdate, DateTime tdSpandate, int tnIncludemarginbenstocks, DateTime tdPoadate, int tnIncludenoneligible, int tnFundedstockatcost, int tnMarksebimtffirst, int tnSebimtfinbothexchng, int tnIncluderepledge, int tnOption, int tnEltalioDefaultSquareoff, string tcT1Booktypecode, int tnT1Settlement, string tcT1Sqbooktypcode, int tnT1Sqsettlement, int tnExcludedirectclients)
        {
            DataTable tblSebimtf = new DataTable();

            // "REV-LD" tags the OptionHistory entry under code 1457.
            string sessionparameters = "REV-LD";
            new dalLDClassLibrary(_currUser).OptionHistory("Include F&O balance", sessionparameters, 1457, "", "", "", 0, true, 1);


            dradebex.Transactiontransfer objTransfer = new dradebex.Transactiontransfer();

            // Options outside 0–8, and options 7 or 8 whose flag is not 1, make no library call
            // and leave tblSebimtf as the empty table created above. The error check below still
            // reads whatever gcErrormessage holds at that point.
            switch (tnOption)
            {
                case 0:
                    // Option 0 passes 0 as the last argument. Option 8 makes the same call but
                    // passes tnExcludedirectclients, which is 1 there.
                    tblSebimtf = objTransfer.Sebimtfrefreshformula(_ldClass, tnProductcode, tcProducttype, tdTransactiondate, tdPreviousdate, tdBankpreviousdate, tnClearBalance, tdFinancedate, tnIncludefo, tnApplyelmonNormalstk, tdVardate, tnIncludenormalstk, tnIncludemarginac, tdSqoffdate, tcExchangecode, tcBooktypecode, tnSettlement, tcSqExchangecode, tcSqbooktypcode, tnSqsettlement, tdGlobalstartdate, tdFundedstockdate, tdSpandate, tnIncludemarginbenstocks, tdPoadate, tnIncludenoneligible, tnFundedstockatcost, tnMarksebimtffirst, tnSebimtfinbothexchng, tnIncluderepledge, tcT1Booktypecode, tnT1Settlement, tcT1Sqbooktypcode, tnT1Sqsettlement, tnEltalioDefaultSquareoff, 0);
                    break;
                case 1:
                    tblSebimtf = objTransfer.Sebimtfglobalpositions(_ldClass, tnProductcode, tcProducttype, tdTransactiondate, tdPreviousdate, tdVardate, tcExchangecode, tcBooktypecode, tnSettlement, tcSqExchangecode, tcSqbooktypcode, tnSqsettlement, tdGlobalstartdate, tnMarksebimtffirst, tdFundedstockdate, tdSqoffdate, tcT1Booktypecode, tnT1Settlement, tcT1Sqbooktypcode, tnT1Sqsettlement);
                    break;
                case 2:
                    tblSebimtf = objTransfer.Sebimtffundedstocks(_ldClass, tnProductcode, tcProducttype, tdTransactiondate, tdVardate, tdSqoffdate, tdFundedstockdate, tnFundedstockatcost);
                    break;
                case 3:
                    tblSebimtf = objTransfer.Sebimtfcollateral(_ldClass, tnProductcode, tcProducttype, tdTransactiondate, tnApplyelmonNormalstk, tdVardate, tdPoadate);
                    break;
                case 4:
                    tblSebimtf = objTransfer.Sebimtfnormalstocks(_ldClass, tnProductcode, tcProducttype, tnApplyelmonNormalstk, tdVardate, tnIncludenormalstk, tnIncludemarginbenstocks, tnIncludenoneligible);
                    break;
                case 5:
                    tblSebimtf = objTransfer.Sebimtfspanmargin(_ldClass, tnProductcode, tcProducttype, tdTransactiondate, tnClearBalance, tdFinancedate, tdSpandate, tnIncludefo, tnIncludemarginac);
                    break;
                case 6:
                    tblSebimtf = objTransfer.Sebimtfpoastocks(_ldClass, tnProductcode, tcProducttype, tdTransactiondate, tdVardate, tdPoadate, tnApplyelmonNormalstk, tnIncludenoneligible, tnIncludenormalstk, tnIncluderepledge);
                    break;
                case 7:
                    // The default square-off table is built only when the flag equals exactly 1;
                    // any other value returns an empty table.
                    if (tnEltalioDefaultSquareoff == 1)
                        tblSebimtf = objTransfer.Ctcldefaultsqoff(_ldClass, tcExchangecode, tcBooktypecode, tnSettlement, tcT1Booktypecode, tnT1Settlement, tdFundedstockdate);
                    break;
                case 8:
                    if (tnExcludedirectclients == 1)
                        tblSebimtf = objTransfer.Sebimtfrefreshformula(_ldClass, tnProductcode, tcProducttype, tdTransactiondate, tdPreviousdate, tdBankpreviousdate, tnClearBalance, tdFinancedate, tnIncludefo, tnApplyelmonNormalstk, tdVardate, tnIncludenormalstk, tnIncludemarginac, tdSqoffdate, tcExchangecode, tcBooktypecode, tnSettlement, tcSqExchangecode, tcSqbooktypcode, tnSqsettlement, tdGlobalstartdate, tdFundedstockdate, tdSpandate, tnIncludemarginbenstocks, tdPoadate, tnIncludenoneligible, tnFundedstockatcost, tnMarksebimtffirst, tnSebimtfinbothexchng, tnIncluderepledge, tcT1Booktypecode, tnT1Settlement, tcT1Sqbooktypcode, tnT1Sqsettlement, tnEltalioDefaultSquareoff, tnExcludedirectclients);
                    break;
            }

            _tcErrorMessage = _ldClass.gcErrormessage;
            // A message containing "Towards regular sauda no position found" is not treated as
            // failure, so the method returns whatever table the routine produced. Any other error
            // clears the table and throws.
            if (ErrorHelper.HasError(_tcErrorMessage) && !_tcErrorMessage.Contains("Towards regular sauda no position found"))
            {
                tblSebimtf = new DataTable();
                throw new Exception(_tcErrorMessage);
            }

            return tblSebimtf;
        }

        /// <summary>
        /// Returns the square-off positions from SebimtfSqoffposition for the given exchange, book
        /// type and settlement pairs, tagged "REV-MARGIN" in the option history.
        /// </summary>
        public DataTable SebimtfSaudaothertransfer(int tnProductcode, string tcProducttype, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcSqExchangecode, string tcSqbooktypcode, int tnSqsettlement, int tnIgnoremargincheck, int tnSebimtfinboth, string tcT1Booktypecode, int tnT1Settlement, string tcT1Sqbooktypcode, int tnT1Sqsettlement)
        {
            dradebex.Transactiontransfer objTransfer = new dradebex.Transactiontransfer();

            string sessionparameters = "REV-MARGIN";
            new dalLDClassLibrary(_currUser).OptionHistory("Include F&O balance", sessionparameters, 1457, "", "", "", 0, true, 1);


            DataTable tblSebimtf = objTransfer.SebimtfSqoffposition(_ldClass, tnProductcode, tcProducttype, tcExchangecode, tcBooktypecode, tnSettlement, tcSqExchangecode, tcSqbooktypcode, tnSqsettlement, tnIgnoremargincheck, tnSebimtfinboth, tcT1Booktypecode, tnT1Settlement, tcT1Sqbooktypcode, tnT1Sqsettlement);

            _tcErrorMessage = _ldClass.gcErrormessage;
            // Tolerates the same "no position found" message as SebimtfSaudatransfer; every other
            // error throws.
            if (!_tcErrorMessage.Contains("Towards regular sauda no position found") && ErrorHelper.HasError(_tcErrorMessage))
                throw new Exception(_tcErrorMessage);

            // A null result becomes an empty table, so callers get a DataTable on every
            // non-throwing path.
            if (tblSebimtf == null)
                tblSebimtf = new DataTable();

            return tblSebimtf;
        }

        /// <summary>
        /// Runs the transfer save in stages, in this order: square-off, sale, buy, direct. Each
        /// stage is logged to TransferFileLog.txt in the temp path, and to the option history with
        /// its own suffix on "TRX-MARGIN". Returns four tables in a DataSet. The trade display,
        /// master and tblSebimtfultil tables and the journal file name come back through out
        /// parameters.
        /// </summary>
        public DataSet SaveSebimtfSaudaothertransfer(int tnProductcode, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcSqExchangecode, string tcSqbooktypcode, int tnSqsettlement, DateTime tdTransactiondate, int tnIgnoremargincheck, string tcProducttype, string tcCashsettlementfilter, bool tnSaveNormalTrade, out DataTable tblTradedisplay, DateTime tdPreviousdate, DateTime tdBankpreviousdate, int tnClearBalance, DateTime tdFinancedate, int tnIncludefo, int tnApplyelmonNormalstk, DateTime tdVardate, int tnIncludenormalstk, int tnIncludemarginac, DateTime tdSqoffdate, DateTime tdGlobalstartdate, DateTime tdFundedstockdate, DateTime tdSpandate, int tnIncludemarginbenstocks, DateTime tdPoadate, string tcSebimtfMainxmlfile, out DataTable tblSebimtfmaster, int tnStopfurthertransfer, out DataTable tblSebimtfultil, int tnIncludenoneligible, string tcVoucherseries, DateTime tdVoucherdate, string tcNarration1, string tcNarration2, string tcNarration3, string tcNarration4, out string tcJournalfile, string tcSeriestag, string tcOffsettaccount, int tnSqoffsebimtffirst, int tnFundedstockatcost, int tnSebimtfinbothexchng, int tnIgnoreIntradayTrades, int tnMarksebimtffirst, int tnIncluderepledge, int tnEltalioDefaultSquareoff, string tcT1Booktypecode, int tnT1Settlement, string tcT1Sqbooktypcode, int tnT1Sqsettlement, int tnControlbuyingpower, int tnExcludedirectclients, int tnUsemarginaccount, int tnMovenormalsaletomtf, DateTime tdTminus1date, int tnTodeliverforsale, int tnIgnorefreestocks)
        {
            DataSet ds = new DataSet();

            // The out values are assigned first because they are passed by ref to the library
            // further down, and C# requires ref arguments to be definitely assigned. If their
            // stage is skipped, they return as empty tables and an empty string.
            tblSebimtfmaster = new DataTable();
            tblSebimtfultil = new DataTable();
            tcJournalfile = string.Empty;

            DataTable tblnormaltrade = new DataTable();

            string sessionparameters = "TRX-MARGIN";
            new dalLDClassLibrary(_currUser).OptionHistory("Include F&O balance", sessionparameters, 1457, "", "", "", 0, true, 1);

            dradebex.Transactiontransfer objTransfer = new dradebex.Transactiontransfer();

            tblTradedisplay = new DataTable();
            DataTable tblSqoffposition = new DataTable();
            DataTable tblSebimtfbuyposition = new DataTable();
            DataTable tblSebimtfdirectposition = new DataTable();

            // The square-off stage runs only when tnIgnoreIntradayTrades is 0; otherwise
            // tblSqoffposition stays the empty table.
            if (tnIgnoreIntradayTrades == 0)
            {
                new dalLDClassLibrary(_currUser).OptionHistory("Include F&O balance", sessionparameters + ",squareoff", 1457, "", "", "", 0, true, 1);
                tblSqoffposition = objTransfer.SaveSebimtfsqoffposition(_ldClass, tcExchangecode, tcBooktypecode, tnSettlement, tcSqExchangecode, tcSqbooktypcode, tnSqsettlement, tnProductcode, tdTransactiondate, tnIgnoremargincheck, tnSebimtfinbothexchng, tcT1Booktypecode, tnT1Settlement, tcT1Sqbooktypcode, tnT1Sqsettlement);

                _tcErrorMessage = _ldClass.gcErrormessage;
                bllBase.FileWrite(bllBase.getTempPath() + "TransferFileLog.txt", "\r" + "Save Sqoffposition " + _tcErrorMessage);
                // A message starting with "OK" or "NG" skips both checks. Otherwise a HasError
                // message throws, and a null or empty result throws "No F&O position for squareoff
                // found". Example: a message starting "OK" passes even with zero rows.
                if (_tcErrorMessage.Substring(0, 2) != "OK" && _tcErrorMessage.Substring(0, 2) != "NG")
                {
                    if (ErrorHelper.HasError(_tcErrorMessage))
                        throw new Exception(_tcErrorMessage);

                    if (tblSqoffposition == null || tblSqoffposition.Rows.Count == 0)
                        throw new Exception("No F&O position for squareoff found");
                }
            }

            new dalLDClassLibrary(_currUser).OptionHistory("Include F&O balance", sessionparameters + ",sale", 1457, "", "", "", 0, true, 1);

            // Runs Initconnection again on _ldClass before the sale stage, as is also done before
            // the buy and direct stages.
            string tcConnectionstring = DBConnection.Initconnection(_currUser, _ldClass, "");

            // The sale stage fills tblTradedisplay and tblnormaltrade through ref. tblTradedisplay
            // is returned only through the out parameter, not in the DataSet.
            string tcSaleposition = objTransfer.UpdateSebimtfsaletransfer(_ldClass, tnProductcode, tcProducttype, tdTransactiondate, tcCashsettlementfilter, ref tblTradedisplay, tnSqoffsebimtffirst, tnSebimtfinbothexchng, tnEltalioDefaultSquareoff, tcExchangecode, tcBooktypecode, tnSettlement, ref tblnormaltrade, tcT1Booktypecode, tnT1Settlement, tdFundedstockdate, tnMovenormalsaletomtf, tdTminus1date, tnTodeliverforsale, tdPoadate, tnIgnorefreestocks);
            
			_tcErrorMessage = _ldClass.gcErrormessage;
            bllBase.FileWrite(bllBase.getTempPath() + "TransferFileLog.txt", "\r" + "Sebimtfsale position " + _tcErrorMessage);
            // Unlike the square-off stage, there is no row-count check here; only a HasError
            // message that does not start with "OK" or "NG" throws.
            if (_tcErrorMessage.Substring(0, 2) != "OK" && _tcErrorMessage.Substring(0, 2) != "NG")
            {
                if (ErrorHelper.HasError(_tcErrorMessage))
                    throw new Exception(_tcErrorMessage);
            }
          

            bllBase.FileWrite(bllBase.getTempPath() + "TransferFileLog.txt", "\r" + "Stop furthertransfer " + tnStopfurthertransfer.ToString());

            // The buy stage needs both tnStopfurthertransfer == 0 and an existing main XML file.
            // If either condition fails, the stage is skipped without an error, and the buy table
            // and the master, ultil and journal outs stay empty.
            if (tnStopfurthertransfer == 0 && File.Exists(tcSebimtfMainxmlfile))
            {
                new dalLDClassLibrary(_currUser).OptionHistory("Include F&O balance", sessionparameters + ",buy", 1457, "", "", "", 0, true, 1);
                string tcConnectionstringbuy = DBConnection.Initconnection(_currUser, _ldClass, "");
                // Fills tblSebimtfmaster, tblSebimtfultil and tcJournalfile by ref, and passes the
                // download path from bllBase.
                tblSebimtfbuyposition = objTransfer.UpdateSebimtfbuytransfer(_ldClass, tnProductcode, tcProducttype, tdTransactiondate, tdPreviousdate, tdBankpreviousdate, tnClearBalance, tdFinancedate, tnIncludefo, tnApplyelmonNormalstk, tdVardate, tnIncludenormalstk, tnIncludemarginac, tdSqoffdate, tcExchangecode, tcBooktypecode, tnSettlement, tcSqExchangecode, tcSqbooktypcode, tnSqsettlement, tdGlobalstartdate, tdFundedstockdate, tdSpandate, tnIncludemarginbenstocks, tdPoadate, tcSebimtfMainxmlfile, ref tblSebimtfmaster, tnStopfurthertransfer, ref tblSebimtfultil, tnIncludenoneligible, tcVoucherseries, tdVoucherdate, tcNarration1, tcNarration2, tcNarration3, tcNarration4, ref tcJournalfile, bllBase.getDownloadPath(), tnIgnoremargincheck, tcSeriestag, tcOffsettaccount, tnFundedstockatcost, tnSebimtfinbothexchng, tnMarksebimtffirst, tnIncluderepledge, tcT1Booktypecode, tnT1Settlement, tcT1Sqbooktypcode, tnT1Sqsettlement, tnControlbuyingpower, tnUsemarginaccount);
                
				_tcErrorMessage = _ldClass.gcErrormessage;
                bllBase.FileWrite(bllBase.getTempPath() + "TransferFileLog.txt", "\r" + "Sebimtfbuy position " + _tcErrorMessage);
                // Stricter than the sale stage: any message that does not start with "OK" or "NG"
                // throws, whether or not HasError flags it.
                if (_tcErrorMessage.Substring(0, 2) != "OK" && _tcErrorMessage.Substring(0, 2) != "NG")
                    throw new Exception(_tcErrorMessage);
            }

            if (tnExcludedirectclients == 1)
            {
                new dalLDClassLibrary(_currUser).OptionHistory("Include F&O balance", sessionparameters + ",direct", 1457, "", "", "", 0, true, 1);
                // Derives the direct clients' XML path by prefixing the file name with "Direct".
                // Example: C:\tmp\mtf.xml becomes C:\tmp\Directmtf.xml. String.Replace swaps every
                // occurrence of the file name text in the full path.
                string tcDirectXmlfile = tcSebimtfMainxmlfile.Replace(Path.GetFileName(tcSebimtfMainxmlfile), "Direct" + Path.GetFileName(tcSebimtfMainxmlfile));
                string tcConnectionstringdirect = DBConnection.Initconnection(_currUser, _ldClass, "");
                tblSebimtfdirectposition = objTransfer.UpdateDirectSebimtfbuytransfer(_ldClass, tnProductcode, tcProducttype, tdTransactiondate, tdVardate, tcExchangecode, tcBooktypecode, tnSettlement, tcSqExchangecode, tcSqbooktypcode, tnSqsettlement, tcDirectXmlfile, tnIgnoremargincheck, tnSebimtfinbothexchng, tcT1Booktypecode, tnT1Settlement, tcT1Sqbooktypcode, tnT1Sqsettlement);

                _tcErrorMessage = _ldClass.gcErrormessage;
                bllBase.FileWrite(bllBase.getTempPath() + "TransferFileLog.txt", "\r" + "Sebimtfbuy position " + _tcErrorMessage);
                // Applies the same strict check as the buy stage.
                if (_tcErrorMessage.Substring(0, 2) != "OK" && _tcErrorMessage.Substring(0, 2) != "NG")
                    throw new Exception(_tcErrorMessage);
            }

            // Each stage result is set to a non-null table before it is added to the DataSet.
            if (tblSqoffposition == null)
                tblSqoffposition = new DataTable();

            tblSqoffposition.TableName = "tblSqoffposition";

            if (tblSebimtfbuyposition == null)
                tblSebimtfbuyposition = new DataTable();

            // The buy-stage table is stored under the name "tblSebimtfsaleposition"; callers that
            // look it up by name must use that name.
            tblSebimtfbuyposition.TableName = "tblSebimtfsaleposition";

            if (tblnormaltrade == null)
                tblnormaltrade = new DataTable();

            tblnormaltrade.TableName = "tblnormaltrade";

            // The direct table gets no name here, so the DataSet assigns it a default name when it
            // is added.
            if (tblSebimtfdirectposition == null) tblSebimtfdirectposition = new DataTable();

            // Table order is fixed as square-off, buy, normal trade, direct, so indexes 0 to 3
            // stay the same for callers that read by position.
            ds.Tables.Add(tblSqoffposition);
            ds.Tables.Add(tblSebimtfbuyposition);
            ds.Tables.Add(tblnormaltrade);
            ds.Tables.Add(tblSebimtfdirectposition);

            return ds;
        }
    }
}
