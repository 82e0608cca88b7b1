/*
 * Turns cash-segment transaction rows from the data layer into typed records and renders them as a
 * text ledger that is returned zipped. getTransactionDetailsDosFile drives the flow. It picks
 * account or scrip filter codes from the report criteria and fetches a DataTable through a new
 * dalCashSegmentCumulative held in the shared cashSegmentDal field. It then maps the table with
 * FillTransactionCashSegment, configures a CashPlusTransactionDosPrint.Ledger, lets it write the
 * file, and zips that file. FillArbiCashDerSegment is a separate row mapper of the same shape that
 * reads three text columns. The table, the list and the data layer are released in a finally block
 * after the zip has been built.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{

    using System;
    using System.Data;
    using System.Linq;
    using System.Collections.Generic;
    using Model;

    
    public partial class bllCashSegmentCumulative : DummyBllDisposable
    {
        #region PublicMethodsGenrated

        /// <summary>
        /// Maps every row of the table to one CashTransactionSegSC by reading each column by name,
        /// so the table must carry every column listed below or the row indexer throws. A null
        /// table gives null, and a table with no rows gives an empty list without looking up any
        /// column.
        /// </summary>
        public List<CashTransactionSegSC> FillTransactionCashSegment(DataTable loDataTable)
        {
            // Stays null when no table is given, so callers must handle a null result as well as
            // an empty list.
            List<CashTransactionSegSC> lnDataReturn = null;
            try
            {

                if (loDataTable != null)
                {
                    // ToList runs the query at once, so any conversion error surfaces inside this
                    // method rather than later when the list is enumerated.
                    lnDataReturn = (from lnrow in loDataTable.Rows.Cast<DataRow>()
                                    select new CashTransactionSegSC
                                    {
                                        TrdExchageCode = Convert.ToString(lnrow["TrdExchageCode"]),
                                        BooktypeCode = Convert.ToString(lnrow["BooktypeCode"]),
                                        TrdSettno = Convert.ToInt64(lnrow["TrdSettno"]),
                                        TrdLedpg = Convert.ToInt64(lnrow["TrdLedpg"]),
                                        TrdTrnos = Convert.ToInt64(lnrow["TrdTrnos"]),
                                        TrdDOS = Convert.ToInt64(lnrow["TrdDOS"]),
                                        TrdCptyacc = Convert.ToString(lnrow["TrdCptyacc"]),
                                        TrdOwnacc = Convert.ToString(lnrow["TrdOwnacc"]),
                                        TrdAcctype = Convert.ToString(lnrow["TrdAcctype"]),
                                        TrdGroupcode = Convert.ToString(lnrow["TrdGroupcode"]),
                                        TrdTrnamt = Convert.ToDouble(lnrow["TrdTrnamt"]),
                                        NetPrem = Convert.ToDouble(lnrow["NetPrem"]),
                                        TrdFirmnumber = Convert.ToString(lnrow["TrdFirmnumber"]),
                                        TrdFirmname = Convert.ToString(lnrow["TrdFirmname"]),
                                        TrdGroupname = Convert.ToString(lnrow["TrdGroupname"]),
                                        TrdDocnumber = Convert.ToString(lnrow["TrdDocnumber"]),
                                        TrdClient = Convert.ToString(lnrow["TrdClient"]),
                                        TrdInam = Convert.ToDouble(lnrow["TrdInam"]),
                                        TrdBroker = Convert.ToDouble(lnrow["TrdBroker"]),
                                        TrdExchange = Convert.ToDouble(lnrow["TrdExchange"]),
                                        TrdSebi = Convert.ToDouble(lnrow["TrdSebi"]),
                                        TrdClearing = Convert.ToDouble(lnrow["TrdClearing"]),
                                        TrdStamp = Convert.ToDouble(lnrow["TrdStamp"]),
                                        TrdStax = Convert.ToDouble(lnrow["TrdStax"]),
                                        TrdSobroker = Convert.ToDouble(lnrow["TrdSobroker"]),
                                        TrdSoexch = Convert.ToDouble(lnrow["TrdSoexch"]),
                                        TrdSosebi = Convert.ToDouble(lnrow["TrdSosebi"]),
                                        TrdSoclear = Convert.ToDouble(lnrow["TrdSoclear"]),
                                        TrdSostamp = Convert.ToDouble(lnrow["TrdSostamp"]),
                                        TrdSostax = Convert.ToDouble(lnrow["TrdSostax"]),
                                        TrdSttin = Convert.ToDouble(lnrow["TrdSttin"]),
                                        TrdSttout = Convert.ToDouble(lnrow["TrdSttout"]),
                                        TrdMain = Convert.ToDouble(lnrow["TrdMain"]),
                                        TrdThair = Convert.ToDouble(lnrow["TrdThair"]),
                                        TrdServ = Convert.ToDouble(lnrow["TrdServ"]),
                                        TrdExser = Convert.ToDouble(lnrow["TrdExser"]),
                                        TrdStatema = Convert.ToDouble(lnrow["TrdStatema"]),
                                        TrdOthrate = Convert.ToDouble(lnrow["TrdOthrate"]),
                                        TrdOthamt = Convert.ToDouble(lnrow["TrdOthamt"]),
                                        TrdNetrate = Convert.ToDouble(lnrow["TrdNetrate"]),
                                        TrdAdjperc = Convert.ToDouble(lnrow["TrdAdjperc"]),
                                        TrdAdjadvam = Convert.ToDouble(lnrow["TrdAdjadvam"]),
                                        TrdMainamt = Convert.ToDouble(lnrow["TrdMainamt"]),
                                        TrdThairamt = Convert.ToDouble(lnrow["TrdThairamt"]),
                                        TrdStaema = Convert.ToDouble(lnrow["TrdStaema"]),
                                        TrdServamt = Convert.ToDouble(lnrow["TrdServamt"]),
                                        TrdExseramt = Convert.ToDouble(lnrow["TrdExseramt"]),
                                        TrdCovamt = Convert.ToDouble(lnrow["TrdCovamt"]),
                                        TrdComth = Convert.ToDouble(lnrow["TrdComth"]),
                                        TrdComthamt = Convert.ToDouble(lnrow["TrdComthamt"]),
                                        TrdTolonamt = Convert.ToDouble(lnrow["TrdTolonamt"]),
                                        TrdProfcess = Convert.ToDouble(lnrow["TrdProfcess"]),
                                        TrdLongamt = Convert.ToDouble(lnrow["TrdLongamt"]),
                                        TrdDepperc = Convert.ToDouble(lnrow["TrdDepperc"]),
                                        TrdDepamt = Convert.ToDouble(lnrow["TrdDepamt"]),
                                        TrdShortprofamt = Convert.ToDouble(lnrow["TrdShortprofamt"]),
                                        TrdLongprofamt = Convert.ToDouble(lnrow["TrdLongprofamt"]),
                                        TrdInvamt = Convert.ToDouble(lnrow["TrdInvamt"]),
                                        CurrNetrate = Convert.ToDouble(lnrow["CurrNetrate"]),
                                        NetrateBag = Convert.ToDouble(lnrow["NetrateBag"]),
                                        NetrateBalam = Convert.ToDouble(lnrow["NetrateBalam"]),
                                        NetrateSegment = Convert.ToDouble(lnrow["NetrateSegment"]),
                                        TrdOppamt = Convert.ToDouble(lnrow["TrdOppamt"]),
                                        Balam = Convert.ToDouble(lnrow["Balam"]),
                                        Trdnarra = Convert.ToString(lnrow["Trdnarra"]),
                                        Trddesc = Convert.ToString(lnrow["Trddesc"]),
                                        TrdRefdoc = Convert.ToString(lnrow["TrdRefdoc"]),
                                        TrdPamt = Convert.ToDouble(lnrow["TrdPamt"]),
                                        TrdMdate = Convert.IsDBNull(lnrow["TrdMdate"]) ? default(DateTime?) : Convert.ToDateTime(lnrow["TrdMdate"]),
                                        TrdDdate = Convert.IsDBNull(lnrow["TrdDdate"]) ? default(DateTime?) : Convert.ToDateTime(lnrow["TrdDdate"]),
                                        TrdInvdate = Convert.IsDBNull(lnrow["TrdInvdate"]) ? default(DateTime?) : Convert.ToDateTime(lnrow["TrdInvdate"]),
                                        TrdStax1 = Convert.ToDouble(lnrow["TrdStax1"]),
                                        TrdStax2 = Convert.ToDouble(lnrow["TrdStax2"]),
                                        TrdStampdty = Convert.ToDouble(lnrow["TrdStampdty"]),
                                        TrdServamt1 = Convert.ToDouble(lnrow["TrdServamt1"]),
                                        TrdNBbamt = Convert.ToDouble(lnrow["TrdNBbamt"]),
                                        TrdNBamt = Convert.ToDouble(lnrow["TrdNBamt"]),
                                        TrdBbamt = Convert.ToDouble(lnrow["TrdBbamt"]),
                                        TrdMamt = Convert.ToDouble(lnrow["TrdMamt"]),
                                        TrdForex = Convert.ToDouble(lnrow["TrdForex"]),
                                        TrdCurramt = Convert.ToDouble(lnrow["TrdCurramt"]),
                                        TrdPdcno = Convert.ToString(lnrow["TrdPdcno"]),
                                        TrdTrnflg = Convert.ToString(lnrow["TrdTrnflg"]),
                                        TrdProduct = Convert.ToString(lnrow["TrdProduct"]),
                                        TrdDrCr = Convert.ToString(lnrow["TrdDrCr"]),
                                        TrdDrcrdesc = Convert.ToString(lnrow["TrdDrcrdesc"]),
                                        TrdArbcode = Convert.ToString(lnrow["TrdArbcode"]),
                                        TrdTrTplus = Convert.ToDouble(lnrow["TrdTrTplus"]),
                                        TrdClientGroup = Convert.ToString(lnrow["TrdClientGroup"]),
                                        TrdGroupingbal = Convert.ToDouble(lnrow["TrdGroupingbal"]),
                                        TrdExchageSegment = Convert.ToString(lnrow["TrdExchageSegment"]),
                                        TrdDptId = Convert.ToString(lnrow["TrdDptId"]),
                                        TrdBillnetNetrate = Convert.ToDouble(lnrow["TrdBillnetNetrate"]),
                                        TrdOthratenew = Convert.ToDouble(lnrow["TrdOthratenew"]),
                                        TrdOthamtNew = Convert.ToDouble(lnrow["TrdOthamtNew"]),
                                        TrdLegalamt = Convert.ToDouble(lnrow["TrdLegalamt"]),
                                        TrdLedgerbalswap = Convert.ToDouble(lnrow["TrdLedgerbalswap"]),
                                        TrdChequeDate = Convert.IsDBNull(lnrow["TrdChequeDate"]) ? default(DateTime?) : Convert.ToDateTime(lnrow["TrdChequeDate"]),
                                        TrdBank = Convert.ToString(lnrow["TrdBank"]),
                                        TrdBranch = Convert.ToString(lnrow["TrdBranch"])
                                    }).ToList<CashTransactionSegSC>();
                }
                // The caller owns the returned list; getTransactionDetailsDosFile disposes it in
                // its own finally block.
                return lnDataReturn;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Maps each row to a getArbitrageCashDerivative carrying the client, type and amount-type
        /// text columns. A null table gives null and a table with no rows gives an empty list.
        /// </summary>
        public List<getArbitrageCashDerivative> FillArbiCashDerSegment(DataTable loDataTable)
        {
            List<getArbitrageCashDerivative> lnDataReturn = null;
            try
            {

                if (loDataTable != null)
                {
                    // All three values go through Convert.ToString, so DBNull cells become empty
                    // strings rather than errors, but a missing column still throws.
                    lnDataReturn = (from lnrow in loDataTable.Rows.Cast<DataRow>()
                                    select new getArbitrageCashDerivative
                                    {
                                        TrdClient = Convert.ToString(lnrow["TrdClient"]),
                                        Trdtype = Convert.ToString(lnrow["Trdtype"]),
                                        TrdAmtType = Convert.ToString(lnrow["TrdAmtType"])
                                    }).ToList<getArbitrageCashDerivative>();
                }
                return lnDataReturn;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Builds the ledger print for the given criteria and returns it zipped. Data is fetched
        /// only when OptionType is client, scrip, client-scrip or bank wise. For any other value
        /// the table stays empty, the mapper returns an empty list, no print body is written, and
        /// the output path is still handed to the zipper. ClientCode is passed unchanged to the
        /// print routines.
        /// </summary>
        public clsZipFile getTransactionDetailsDosFile(string ClientCode, CashSegmentClientEntitySC objCashPlusTransCriteria, CashSegListParam _listParam, string tnReportOutType)
        {
            // Starts as an empty list rather than null, so the finally block has a list to dispose
            // even if the fetch throws.
            List<CashTransactionSegSC> transactionList = new List<CashTransactionSegSC>();
            // Starts as an empty table for the same reason. It is also what
            // FillTransactionCashSegment receives when the option type skips the fetch, giving an
            // empty list.
            DataTable gooData = new DataTable();
            try
            {
                // This test reads OptionType from the criteria, while the branches below choose
                // filter codes from _listParam.OptType.
                if (objCashPlusTransCriteria.OptionType == Int32_ClientWise || objCashPlusTransCriteria.OptionType == Int32_ScripWise || objCashPlusTransCriteria.OptionType == Int32_CliScipWise || objCashPlusTransCriteria.OptionType == Int32_BankWise)
                {
                    int lnOptWise = 0;
                    // The account filter handed to the data layer; it stays empty for scrip-wise.
                    string _actCode = string.Empty;
                    // The scrip-side filter code; it is set only for scrip-wise and is otherwise
                    // passed empty.
                    string _DtFrmCode = string.Empty;

                    if (_listParam.OptType == Int32_ClientWise)
                    {
                        lnOptWise = 1;
                        // Builds the client-wise account code by concatenating four parts in this
                        // order. For example, OOWNCODE "A01" and BrCode "B2" give "A01" +
                        // ThirdBrokFirmNumber + "B2" + CashFirmNumber.
                        _actCode = objCashPlusTransCriteria.OOWNCODE + ThirdBrokFirmNumber + objCashPlusTransCriteria.BrCode + CashFirmNumber;
                    }
                    else if (_listParam.OptType == Int32_ScripWise)
                    {
                        lnOptWise = 3;
                        // For scrip-wise, the own code goes into the scrip slot and the account
                        // filter stays empty.
                        _DtFrmCode = objCashPlusTransCriteria.OOWNCODE;
                    }
                    else if (_listParam.OptType == Int32_CliScipWise)
                    {
                        lnOptWise = 4;
                        // Client-scrip-wise uses the bare own code as the account filter, with no
                        // firm numbers added.
                        _actCode = objCashPlusTransCriteria.OOWNCODE;
                    }
                    else if (_listParam.OptType == Int32_BankWise)
                    {
                        lnOptWise = 2;
                        // Bank-wise fills the account filter the same way as client-scrip-wise.
                        _actCode = objCashPlusTransCriteria.OOWNCODE;
                    }
                    // When EntireAccounts is 1, both codes are cleared after the branch. The query
                    // is then not narrowed to one account or scrip, whichever option was chosen.
                    if (objCashPlusTransCriteria.EntireAccounts == 1)
                        _actCode = _DtFrmCode = string.Empty;
                    // The data layer is created on every call with the current user and stored in
                    // the shared field. ReleaseDal in the finally block runs after this point on
                    // both success and failure.
                    cashSegmentDal = new DAL.dalCashSegmentCumulative(CurrUserObj);
                    // Most filters come straight from _listParam. Only the account code, the scrip
                    // code and the criteria OptionType are supplied here, and the last argument is
                    // fixed at 1.
                    gooData = cashSegmentDal.getCashPlusTransaction(_listParam.tnEntireExchange, _listParam.tcEXchangeCode, _listParam.tnEntirebooktype, _listParam.tcBooktypeCode, _listParam.tnStartsettlement, _listParam.tnEndsettlement, _listParam.tdStartdate, _listParam.tdEnddate, _listParam.tnIgnorefirmnumber, _listParam.tnAngleselection, _listParam.tnDatasessionid, _listParam.tcBackend, _listParam.tcMainstring, _listParam.tcSubstring, _listParam.tnIgnoreexchange, _listParam.tchavingfilter, _listParam.tcCashTransactiontype, _listParam.tcFoTransactiontype, _listParam.tlIgnorebroughtforward, _actCode, _listParam.tcFirmFilter, _listParam.tcProductfilter, _DtFrmCode, objCashPlusTransCriteria.OptionType, 1);
                }
                // With no rows this yields an empty list. A row with DBNull in any numeric column
                // throws here, before the printer is created or any file is written.
                transactionList = FillTransactionCashSegment(gooData);
                // The printer is built with the current user and fully configured here, before the
                // print body call below.
                BLL.DosReports.CashPlusTransactionDosPrint.Ledger ledgerActi = new DosReports.CashPlusTransactionDosPrint.Ledger(CurrUserObj);
                // The output path is the criteria FileName with a fixed file name appended after a
                // forward slash. The same path is passed to the zipper at the end.
                ledgerActi.tcOutputfile = objCashPlusTransCriteria.FileName + @"/00_LedgerPrint.txt";
                ledgerActi.tnTotcopies = objCashPlusTransCriteria.NoOfCopies;
                // Header values come from the signed-in user, and the date range comes from
                // _listParam.
                ledgerActi.gcFinancialyear = CurrUserObj.FinancialYear;
                ledgerActi.gcFirmname = CurrUserObj.CompanyName;
                ledgerActi.tdStartdate = _listParam.tdStartdate;
                ledgerActi.tdEnddate = _listParam.tdEnddate;
                // The transaction type defaults to empty. A non-blank cash type wins over a
                // non-blank FO type; for example, cash "" and FO "BUY" gives "BUY".
                ledgerActi.TransactionType = string.Empty;
                if (!string.IsNullOrWhiteSpace(_listParam.tcCashTransactiontype))
                    ledgerActi.TransactionType = _listParam.tcCashTransactiontype;
                else if (!string.IsNullOrWhiteSpace(_listParam.tcFoTransactiontype))
                    ledgerActi.TransactionType = _listParam.tcFoTransactiontype;
                // Any report type other than Con_R becomes Con_N, so only these two selections
                // reach the printer.
                if (objCashPlusTransCriteria.ReportType == Con_R)
                    ledgerActi.tcReportselect = objCashPlusTransCriteria.ReportType;
                else
                    ledgerActi.tcReportselect = Con_N;

                // Client-wise and client-scrip-wise use the client layout, and bank-wise reuses it
                // too. Only scrip-wise uses the scrip layout, and any other option writes no body.
                if (objCashPlusTransCriteria.OptionType == Int32_ClientWise || objCashPlusTransCriteria.OptionType == Int32_CliScipWise)
                    ledgerActi.PrintBodyByClient(transactionList, objCashPlusTransCriteria, ClientCode);
                else if (objCashPlusTransCriteria.OptionType == Int32_ScripWise)
                    ledgerActi.PrintBodyByScrip(transactionList, objCashPlusTransCriteria, ClientCode);
                else if (objCashPlusTransCriteria.OptionType == Int32_BankWise)
                    ledgerActi.PrintBodyByClient(transactionList, objCashPlusTransCriteria, ClientCode);
                // The zip is built before the finally block runs, so the list and table released
                // there are no longer needed by the result.
                return ServerZip.fnZipData(ledgerActi.tcOutputfile);
            }
            catch (Exception ex)
            {
                // Any failure in fetching, mapping, printing or zipping propagates to the caller,
                // and the finally block still runs.
                throw ex;
            }
            finally
            {
                // Releases the table, then the list, then the data layer, whether the method
                // returned or threw.
                DisposeDataTable(ref gooData);
                this.DisposeGenericList(ref transactionList);
                ReleaseDal();
            }
        }
        #endregion

    }
}
