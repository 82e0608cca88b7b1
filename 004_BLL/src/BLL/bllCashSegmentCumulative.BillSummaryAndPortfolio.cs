
/*
 * Turns cash segment query results into report output for callers. Each public method asks a
 * dalCashSegmentCumulative for a DataTable, maps or reshapes the rows, and hands back either a
 * clsZipFile or the raw table. Cost basis requests pick one of three PDF ledgers by OptionType,
 * feed it a DataSet or a mapped list, and zip the written file through ServerZip. Bill summary and
 * portfolio requests map rows into model lists and pass them to Compressor. The methods share the
 * cashSegmentDal field and assign a fresh DAL to it before each query; those with a finally block
 * call ReleaseDal there.
 */
namespace BLL
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using DAL;
    using Model = global::Model;

    /// <summary>
    /// Business logic layer class for BSE Cash Segment Cumulative Reports.
    /// </summary>
    public partial class bllCashSegmentCumulative : DummyBllDisposable
    {
        /// <summary>
        /// Builds the cash segment cost basis report for the selected option and returns it zipped.
        /// </summary>
        public Model.clsZipFile getCashSegmentCostBasisDos(string ClientCode, Model.CashSegmentClientEntitySC objCashSegCriteria,
            Model.CashSegListParam _listParam, List<Model.getClientlisttable> _ClientList)
        {
            var lstCashSegCostBasisData = new List<Model.CashSegmentCostPriceSC>();
            // The table and DataSet are declared outside the try so that finally can dispose them
            // on every exit, including the early returns from the ledger branches.
            var dsCashSegmentCostBasis = new DataSet();
            DataTable dtCashSegmentCostBasis = new DataTable();
            // At most one of these two receives ClientCode, chosen by OptionType below; the other
            // stays empty.
            string tcClientcode = string.Empty;
            string tcMainselect = string.Empty;
            try
            {
                // OptionType decides where ClientCode goes. For 703, 704, 205, 209, 206 and 702 it
                // becomes the client filter sent to the DAL and, where the default ledger runs, to
                // PrintBody. For 203 and 204 it goes to tcMainselect instead, so the query runs
                // with an empty client code. Any other code leaves both empty. For example,
                // OptionType "204" with ClientCode "C01" gives tcClientcode "" and tcMainselect
                // "C01".
                if (objCashSegCriteria.OptionType == "703" || objCashSegCriteria.OptionType == "704" ||
                    objCashSegCriteria.OptionType == "205" || objCashSegCriteria.OptionType == "209" ||
                    objCashSegCriteria.OptionType == "206" || objCashSegCriteria.OptionType == "702")
                    tcClientcode = ClientCode;
                else if (objCashSegCriteria.OptionType == "203" || objCashSegCriteria.OptionType == "204")
                    tcMainselect = ClientCode;
                //get the data from the table function
                cashSegmentDal = new dalCashSegmentCumulative(this.CurrUserObj);
                // Every filter except the client code comes from _listParam, and the trailing 1 is
                // a fixed argument. This one table feeds the mapped list below and, for codes 205,
                // 209 and 206, the DataSet handed to the ledgers.
                dtCashSegmentCostBasis = cashSegmentDal.getCashSegmentCostBasis(_listParam.tnEntireExchange, _listParam.tcEXchangeCode,
                    _listParam.tnEntirebooktype, _listParam.tcBooktypeCode, _listParam.tnStartsettlement,
                    _listParam.tnEndsettlement, _listParam.tdStartdate, _listParam.tdEnddate,
                    _listParam.tnIgnorefirmnumber, _listParam.tnAngleselection, _listParam.tnDatasessionid,
                    _listParam.tcBackend, tcClientcode, _listParam.tcSubstring, _listParam.tchavingfilter,
                    _listParam.tcFirmFilter, _listParam.tnMarkethistory, _listParam.tdMarketDate, _listParam.tcProductfilter,
                    _listParam.tnShowPendingTrades, 1);

                //fill the list of cashsegment cost price
                lstCashSegCostBasisData = this.FillCashSegmentCostPrice(dtCashSegmentCostBasis);

                //get clientlist
                List<Model.getClientlisttable> _ClientCombobox = new List<Model.getClientlisttable>();
                // A second DAL instance replaces the first in cashSegmentDal before the account
                // query; the earlier result is already held in dtCashSegmentCostBasis.
                cashSegmentDal = new dalCashSegmentCumulative(this.CurrUserObj);
                // The account list is fetched for every option type, because both the name lookup
                // below and the DataSets for codes 205, 209 and 206 use it.
                DataTable dtAccounts = cashSegmentDal.getClientList(objCashSegCriteria.ClientAngleSelection, "Fibsacct", _listParam.tcMainstring, _listParam.tcFirmFilter);

                // FillAccounts runs on a new instance built with the same user object and turns
                // the account rows into getClientlisttable items, whose FIBSACCT is matched below.
                _ClientCombobox = new bllCashSegmentCumulative(this.CurrUserObj).FillAccounts(dtAccounts);
                // Name lookup applies only to 702, 703 and 704. Every other code keeps whatever
                // values FillCashSegmentCostPrice produced.
                if (objCashSegCriteria.OptionType == "703" || objCashSegCriteria.OptionType == "704" || objCashSegCriteria.OptionType == "702")
                {
                    // For 702, the row's Group is matched against account codes and the match is
                    // written into CSCRIPNAME. For 703 and 704, the row's CCLIENTID is matched and
                    // written into CCLIENTNAME.
                    if (objCashSegCriteria.OptionType == "702")
                    {
                        // ToList iterates a snapshot of the list, but the elements are the same
                        // object references. Setting a property here therefore changes the items
                        // later passed to PrintBody.
                        foreach (Model.CashSegmentCostPriceSC cscScRow in lstCashSegCostBasisData.ToList())
                        {
                            // FirstOrDefault returns null when no account matches, for example
                            // when a Group of "G9" is absent from the account list. The check
                            // below then leaves the row's field as it was.
                            Model.getClientlisttable obj = _ClientCombobox.Where(x => x.FIBSACCT == cscScRow.Group).FirstOrDefault();
                            if (obj != null) cscScRow.CSCRIPNAME = obj.FIBSACCT;
                        }
                    }
                    else
                    {
                        foreach (Model.CashSegmentCostPriceSC cscScRow in lstCashSegCostBasisData.ToList())
                        {
                            Model.getClientlisttable obj = _ClientCombobox.Where(x => x.FIBSACCT == cscScRow.CCLIENTID).FirstOrDefault();
                            if (obj != null) cscScRow.CCLIENTNAME = obj.FIBSACCT;
                        }
                    }

                }

                // Codes 205 and 209 print from the raw DataTable rather than the mapped list,
                // sorted by Excelname and then by FIBSACCT.
                if (objCashSegCriteria.OptionType == "205" || objCashSegCriteria.OptionType == "209")
                {
                    DataTable dtShortTermPNL = new DataTable();
                    DataTable dtShortTermPNLSort = new DataTable();
                    // CopyToDataTable throws InvalidOperationException when the source has no
                    // rows, so an empty query result sends this branch to the catch block. The
                    // Field<string> calls also need both columns to exist.
                    dtShortTermPNL = dtCashSegmentCostBasis.AsEnumerable()
                         .OrderBy(x => x.Field<string>("Excelname"))  // For First Sorting
                         .ThenBy(y => y.Field<string>("FIBSACCT"))   // For Second Sorting
                         .CopyToDataTable();

                    // dtShortTermPNLSort refers to the same sorted table and is not a copy; the
                    // Copy calls below create the DataSet's own tables.
                    dtShortTermPNLSort = dtShortTermPNL;
                    // Copies are added because a DataTable can belong to only one DataSet, and
                    // DisposeDataSet later releases these copies. The account table must go in
                    // first, because the names set next are assigned by index.
                    dsCashSegmentCostBasis.Tables.Add(dtAccounts.Copy());
                    dsCashSegmentCostBasis.Tables.Add(dtShortTermPNLSort.Copy());

                    dsCashSegmentCostBasis.Tables[0].TableName = "dtTable";
                    dsCashSegmentCostBasis.Tables[1].TableName = "ShortTermPNL";

                    //Print Report
                    DosShortLongTermCapitalGains.Ledger obgledger = new DosShortLongTermCapitalGains.Ledger(this.CurrUserObj);
                    // The ledger writes a PDF named from FileName with ".pdf" appended.
                    // tcOutputfile is read back afterwards so that this same file gets zipped.
                    obgledger.tcReportselect = objCashSegCriteria.ReportType;
                    obgledger.tcOutputfile = objCashSegCriteria.FileName + ".pdf";
                    obgledger.tnTotcopies = objCashSegCriteria.NoOfCopies;
                    obgledger.tnEntireexchange = 0;
                    obgledger.gcFinancialyear = this.CurrUserObj.FinancialYear;
                    obgledger.gcFirmname = this.CurrUserObj.CompanyName;
                    // StartDate and EndDate here come from the criteria object, whereas the
                    // default ledger below takes its dates from _listParam.
                    obgledger.PrintBody(dsCashSegmentCostBasis, objCashSegCriteria.StartDate, objCashSegCriteria.EndDate);

                    // Returning here skips the default ledger. Finally still releases the DAL and
                    // disposes the table and DataSet once the zip has been built.
                    return ServerZip.fnZipData(obgledger.tcOutputfile);

                }
                // Code 206 uses the unsorted table and a summary ledger, and it is the only path
                // that passes PageSkipPerClient.
                if (objCashSegCriteria.OptionType == "206")
                {
                    dsCashSegmentCostBasis.Tables.Add(dtAccounts.Copy());
                    dsCashSegmentCostBasis.Tables.Add(dtCashSegmentCostBasis.Copy());

                    dsCashSegmentCostBasis.Tables[0].TableName = "dtTable";
                    dsCashSegmentCostBasis.Tables[1].TableName = "ShortTermPNL";

                    //Print Report
                    DosShortLongTermCapitalSumm.Ledger obglergersumm = new DosShortLongTermCapitalSumm.Ledger(this.CurrUserObj);
                    obglergersumm.tcReportselect = objCashSegCriteria.ReportType;
                    obglergersumm.tcOutputfile = objCashSegCriteria.FileName + ".pdf";
                    obglergersumm.tnTotcopies = objCashSegCriteria.NoOfCopies;
                    obglergersumm.tnEntireexchange = 0;
                    obglergersumm.gcFirmname = this.CurrUserObj.CompanyName;
                    // The fourth argument is 0 when AngleSelection is 91 and 1 for any other
                    // value; for example, 90 gives 1.
                    obglergersumm.PrintBody(dsCashSegmentCostBasis, objCashSegCriteria.StartDate, objCashSegCriteria.EndDate, objCashSegCriteria.AngleSelection == 91 ? 0 : 1, objCashSegCriteria.PageSkipPerClient);

                    return ServerZip.fnZipData(obglergersumm.tcOutputfile);
                }

                // Every code not handled above reaches this ledger, including 702, 703, 704, 203
                // and 204. It prints from the mapped list with any names filled in, the client
                // code, and the caller's _ClientList rather than the freshly fetched accounts.
                BLL.DosReports.CashSegmentCostBasis.Ledger objledger = new BLL.DosReports.CashSegmentCostBasis.Ledger(this.CurrUserObj);
                objledger.tcOutputfile = objCashSegCriteria.FileName + ".pdf";
                objledger.tnTotcopies = objCashSegCriteria.NoOfCopies;
                objledger.gcFinancialyear = this.CurrUserObj.FinancialYear;
                objledger.tcReportselect = objCashSegCriteria.ReportType;

                // The start, end and market dates are taken from _listParam, the same values sent
                // to the DAL query.
                objledger.tdStartdate = _listParam.tdStartdate;
                objledger.tdEnddate = _listParam.tdEnddate;
                objledger.tdMarketdate = _listParam.tdMarketDate;

                objledger.gcFirmname = this.CurrUserObj.CompanyName;
                objledger.PrintBody(lstCashSegCostBasisData, objCashSegCriteria, tcClientcode, _ClientList);

                return ServerZip.fnZipData(objledger.tcOutputfile);

            }
            catch (Exception ex)
            {
                // The exception is rethrown with its type unchanged, and the finally block below
                // runs either way.
                throw ex;
            }
            finally
            {
                // Cleanup runs on every exit, after any returned zip has already been produced, so
                // disposing the table and DataSet here cannot change the result.
                ReleaseDal();
                DisposeDataTable(ref dtCashSegmentCostBasis);
                DisposeDataSet(ref dsCashSegmentCostBasis);
            }
        }

        /// <summary>
        /// Gets the bill summary information as a compressed list.
        /// </summary>
        public Model.clsZipFile getBillsummaryInformation(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode,
            int tnStartvallan, int tnEndvallan, string MainString, DateTime tdStartDate, DateTime tdEndDate, string OptionType, int nAccessFrom = 1)
        {
            // The DAL is created before the try block, so an exception from its constructor skips
            // the finally block and ReleaseDal.
            cashSegmentDal = new dalCashSegmentCumulative(this.CurrUserObj);
            DataTable dsCashTransactionSeg = new DataTable();
            List<Model.CashTransactionSegSC> _CashTransactionSegData = new List<Model.CashTransactionSegSC>();
            try
            {
                // nAccessFrom defaults to 1 and is forwarded unchanged; the report variant below
                // calls the same DAL method without it.
                dsCashTransactionSeg = cashSegmentDal.getBillsummaryInformation(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartvallan, tnEndvallan,
                                                                              MainString, tdStartDate, tdEndDate, OptionType, nAccessFrom);
                //get the data from the table function
                _CashTransactionSegData = ToCashTransactionList(dsCashTransactionSeg);
                // The list is passed to Compressor.Execute and the resulting clsZipFile is
                // returned. The empty clsZipFile created first is simply replaced.
                Model.clsZipFile _Output = new Model.clsZipFile();
                _Output = Compressor.Execute<List<Model.CashTransactionSegSC>>(_CashTransactionSegData, true);
                return _Output;

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDal();
                // The list is disposed only after the return value exists, because finally runs
                // once Compressor.Execute has finished.
                DisposeGenericList<Model.CashTransactionSegSC>(ref _CashTransactionSegData);
                DisposeDataTable(ref dsCashTransactionSeg);
            }
        }

        /// <summary>
        /// Gets the bill summary information as a compressed list and writes it to an excel file in the download path.
        /// </summary>
        /// <returns>
        /// The zipped data
        /// </returns>
        public Model.clsZipFile getBillsummaryInformationReport(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode,
            int tnStartvallan, int tnEndvallan, string MainString, DateTime tdStartDate, DateTime tdEndDate, string OptionType)
        {
            cashSegmentDal = new dalCashSegmentCumulative(this.CurrUserObj);
            DataTable dsCashTransactionSeg = new DataTable();
            Model.clsZipFile _Output = new Model.clsZipFile();
            try
            {
                dsCashTransactionSeg = cashSegmentDal.getBillsummaryInformation(tnEntireexchange, tcExchangecode, tnEntirebooktype, tcBooktypecode, tnStartvallan, tnEndvallan,
                                                                              MainString, tdStartDate, tdEndDate, OptionType);

                List<Model.CashTransactionSegSC> lstTranReg = ToCashTransactionList(dsCashTransactionSeg);
                // Compression happens in two stages here: ExeByte turns the list into a byte
                // array, and Execute then packages that array into the clsZipFile. The ZipName of
                // that clsZipFile also names the spreadsheet written next.
                _Output = Compressor.Execute<byte[]>(Compressor.ExeByte<List<Model.CashTransactionSegSC>>(lstTranReg, ""), true);


                //Make Dataset for Reports
                DataTable dtTranRegReports = dsCashTransactionSeg.DefaultView.ToTable();
                // DefaultView.ToTable gives a separate copy of the rows in view order. The copy is
                // named dtTable for the written schema.
                dtTranRegReports.TableName = "dtTable";
                // The file name is ZipName up to its first dot plus ".xls", placed in the download
                // path, so "bill123.zip" gives "bill123.xls" and "a.b.zip" gives "a.xls". A
                // ZipName with no dot makes IndexOf return -1, and Remove then throws. WriteXml
                // with WriteSchema writes XML together with its schema, whatever the extension.
                dtTranRegReports.WriteXml(bllBase.getDownloadPath() + _Output.ZipName.Remove(_Output.ZipName.IndexOf('.')) + ".xls",
                                                        XmlWriteMode.WriteSchema);
                return _Output;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDal();
            }
        }


        /// BSE CashSegment Cumulative
        /// <summary>
        /// Fill CashTransactionSeg Data
        /// </summary>
        /// <returns>
        ///  As a return it will give the List
        /// </returns>
        private List<Model.CashTransactionSegSC> ToCashTransactionList(DataTable puTable)
        {
            List<Model.CashTransactionSegSC> CashTransactionSegData = null;

            // One CashTransactionSegSC is built per row, in table order. Every column name must
            // exist in puTable, or the indexer throws. The four flag columns go through
            // Convert.ToBoolean, which throws on DBNull, so those columns must hold a value.
            CashTransactionSegData = (from DataRow dr in puTable.Rows
                                      select new Model.CashTransactionSegSC
                                      {
                                          BillNumber = dr["cbill_no"].ToString(),
                                          Exchange = dr["cex_name"].ToString(),
                                          BookType = dr["cbk_bktp"].ToString(),
                                          Angle = dr["cang_name"].ToString(),
                                          ClientCode = dr["Cclient_code"].ToString(),
                                          ClientName = dr["cclient"].ToString(),
                                          BiBalance = (dr["binbal"].ToString() == "") ? 0 : Convert.ToDouble(dr["binbal"].ToString()),
                                          BiBrokerage = (dr["bstt"].ToString() == "") ? 0 : Convert.ToDouble(dr["bstt"].ToString()),
                                          BiTotalAmount = (dr["bamt"].ToString() == "") ? 0 : Convert.ToDouble(dr["bamt"].ToString()),
                                          BiClearingCharges = (dr["bcler"].ToString() == "") ? 0 : Convert.ToDouble(dr["bcler"].ToString()),
                                          BiOtherCharges = (dr["bother"].ToString() == "") ? 0 : Convert.ToDouble(dr["bother"].ToString()),
                                          BIExpense = (dr["bexpn"].ToString() == "") ? 0 : Convert.ToDouble(dr["bexpn"].ToString()),
                                          BIGst = (dr["bgst"].ToString() == "") ? 0 : Convert.ToDouble(dr["bgst"].ToString()),
                                          BIMisc = (dr["bmsc"].ToString() == "") ? 0 : Convert.ToDouble(dr["bmsc"].ToString()),
                                          DIBalance = (dr["dinbal"].ToString() == "") ? 0 : Convert.ToDouble(dr["dinbal"].ToString()),
                                          DIStampDuty = (dr["dstmp"].ToString() == "") ? 0 : Convert.ToDouble(dr["dstmp"].ToString()),
                                          DITotalAmount = (dr["dnamt"].ToString() == "") ? 0 : Convert.ToDouble(dr["dnamt"].ToString()),
                                          DIBillAmount = (dr["Dbill_amt"].ToString() == "") ? 0 : Convert.ToDouble(dr["Dbill_amt"].ToString()),
                                          DIClearingCharges = (dr["dcler"].ToString() == "") ? 0 : Convert.ToDouble(dr["dcler"].ToString()),
                                          DIOtherCharges = (dr["dothers"].ToString() == "") ? 0 : Convert.ToDouble(dr["dothers"].ToString()),
                                          DPInExpenses = (dr["dexpn"].ToString() == "") ? 0 : Convert.ToDouble(dr["dexpn"].ToString()),
                                          DIGst = (dr["dgst"].ToString() == "") ? 0 : Convert.ToDouble(dr["dgst"].ToString()),
                                          DIMisc = (dr["dmsc"].ToString() == "") ? 0 : Convert.ToDouble(dr["dmsc"].ToString()),
                                          TotImp = (dr["tot_imp"].ToString() == "") ? 0 : Convert.ToDouble(dr["tot_imp"].ToString()) == 0 ? 0 : Convert.ToDouble(dr["tot_imp"].ToString()),
                                          TotDif = (dr["tot_dif"].ToString() == "") ? 0 : Convert.ToDouble(dr["tot_dif"].ToString()) == 0 ? 0 : Convert.ToDouble(dr["tot_dif"].ToString()),
                                          BIOutFlow = Convert.ToBoolean(dr["BiOutFlow"]),
                                          DIOutFlow = Convert.ToBoolean(dr["DiOutFlow"]),
                                          BIBill = Convert.ToBoolean(dr["BIBill"]),
                                          DIBill = Convert.ToBoolean(dr["DIBill"]),
                                          BTrades = (dr["bTrades"].ToString() == "") ? 0 : Convert.ToInt32(dr["bTrades"].ToString()),
                                          BOpenPosition = (dr["bOpenPosition"].ToString() == "") ? 0 : Convert.ToDouble(dr["bOpenPosition"].ToString()),
                                          BBrokerage = (dr["bBrokerage"].ToString() == "") ? 0 : Convert.ToDouble(dr["bBrokerage"].ToString()),
                                          DTrades = (dr["dTrades"].ToString() == "") ? 0 : Convert.ToInt32(dr["dTrades"].ToString()),
                                          DOpenPosition = (dr["dOpenPosition"].ToString() == "") ? 0 : Convert.ToDouble(dr["dOpenPosition"].ToString()),
                                          DBrokerage = (dr["dBrokerage"].ToString() == "") ? 0 : Convert.ToDouble(dr["dBrokerage"].ToString())
                                      }).ToList();
            // Returns the list built by ToList, which is empty when puTable has no rows.
            return CashTransactionSegData;
        }

        /// <summary>
        /// Stock Position BSE Cumulative
        /// </summary>
        /// <param name="tdStartdate"></param>
        /// <param name="tdEnddate"></param>
        /// <param name="tnIgnorefirmnumber"></param>
        /// <param name="tnAngleselection"></param>
        /// <param name="tcBackend"></param>
        /// <param name="tcMainstring"></param>
        /// <param name="tcSubstring"></param>
        /// <param name="tcClientfilter"></param>
        /// <param name="tnMarkethistory"></param>
        /// <param name="tdMarketdate"></param>
        /// <param name="tcFirmfilter"></param>
        /// <param name="OptType"></param>
        /// <returns></returns>
        public Model.clsZipFile getPortfolioposition(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, string tcBackend, string tcMainstring, string tcSubstring, string tcClientfilter, int tnMarkethistory, DateTime tdMarketdate, string tcFirmfilter, string OptType)
        {
            DataTable dsportfolio = new DataTable();
            Model.clsZipFile _Output = new Model.clsZipFile();
            // Fetches portfolio rows, maps them with ToPortfolioPositionList and returns the
            // compressed list. OptType is forwarded to the DAL unchanged.
            cashSegmentDal = new dalCashSegmentCumulative(this.CurrUserObj);
            //get the data
            dsportfolio = cashSegmentDal.getPortfolioposition(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tcBackend, tcMainstring, tcSubstring, tcClientfilter, tnMarkethistory, tdMarketdate, tcFirmfilter, OptType);
            // A null table from the DAL still yields a zip, because ToPortfolioPositionList
            // returns an empty list for null.
            _Output = Compressor.Execute<List<Model.PortfolioPositionSc>>(ToPortfolioPositionList(dsportfolio), true);
            return _Output;

        }
        /// <summary>
        /// Stock Position BSE Cumulative
        /// </summary>
        /// <param name="tdStartdate"></param>
        /// <param name="tdEnddate"></param>
        /// <param name="tnIgnorefirmnumber"></param>
        /// <param name="tnAngleselection"></param>
        /// <param name="tcBackend"></param>
        /// <param name="tcMainstring"></param>
        /// <param name="tcSubstring"></param>
        /// <param name="tcClientfilter"></param>
        /// <param name="tnMarkethistory"></param>
        /// <param name="tdMarketdate"></param>
        /// <param name="tcFirmfilter"></param>
        /// <param name="OptType"></param>
        /// <returns></returns>
        public DataTable getWAPortfolioposition(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber, int tnAngleselection, string tcBackend, string tcMainstring, string tcSubstring, string tcClientfilter, int tnMarkethistory, DateTime tdMarketdate, string tcFirmfilter, string OptType, int nAccessFrom = 1)
        {
            // Unlike getPortfolioposition, this returns the DAL's DataTable without mapping or
            // compression, and it forwards nAccessFrom.
            DataTable dsportfolio = new DataTable();
            cashSegmentDal = new dalCashSegmentCumulative(this.CurrUserObj);

            try
            {
                dsportfolio = cashSegmentDal.getPortfolioposition(tdStartdate, tdEnddate, tnIgnorefirmnumber, tnAngleselection, tcBackend, tcMainstring, tcSubstring, tcClientfilter, tnMarkethistory, tdMarketdate, tcFirmfilter, OptType, nAccessFrom);
                // ReleaseDal in finally runs after the return value is taken but before control
                // reaches the caller.
                return dsportfolio;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ReleaseDal();
            }
        }

        /// BSE CashSegment Cumulative
        /// Fill PortfolioPosition from datatable 
        private List<Model.PortfolioPositionSc> ToPortfolioPositionList(DataTable _dsportfolio)
        {
            double? tot_netbal = null;
            var PortfolioPositionsData = new List<Model.PortfolioPositionSc>();
            // A null table yields an empty list rather than null, so the result can be compressed
            // or iterated without a null check.
            if (_dsportfolio != null)
            {
                PortfolioPositionsData = (from DataRow dr in _dsportfolio.Rows
                                          select new Model.PortfolioPositionSc
                                          {
                                              vcClientName = dr["CLIENT_NAME"].ToString(),
                                              vcAccountCode = dr["ACCOUNT_CODE"].ToString(),
                                              vcShareCode = dr["SHARECODE"].ToString(),
                                              vcSharename = dr["SHARENAME"].ToString(),
                                              vcISIN = dr["ISIN"].ToString(),
                                              vcOpenBalance = dr["OPENBAL"].ToString(),
                                              vcDematTransBalance = Convert.ToString(dr["TRANS_BALANCE"]),
                                              vcDematDayTrans = Convert.ToString(dr["DAY_TRANS"]),
                                              vcDematDayDelivery = dr["DAY_DEL"].ToString(),
                                              vcDematDayAcceptance = Convert.ToString(dr["DAY_ACC"]),
                                              vcDematDayBalance = Convert.ToString(dr["DAY_BALANCE"]),
                                              vcDematDayRemat = dr["DAY_REMAT"].ToString(),
                                              vcDematBalance = dr["DMN_BALANCE"].ToString(),
                                              vcPhysicalTransfer = Convert.ToString(dr["PHY_RECEIVE"]),
                                              vcPhysicalDelivery = dr["PHY_DELIVERY"].ToString(),
                                              vcWaitAcceptDebit = Convert.ToString(dr["WAIT_ACCEPT"]),
                                              vcWaitAcceptCredit = dr["WAIT_DEL"].ToString(),
                                              vcPaidCredit = dr["PAIN_1"].ToString(),
                                              vcPaidDebit = dr["PAIN_2"].ToString(),
                                              vcTransitCredit = dr["TRANSIT"].ToString(),
                                              vcTransitDebit = dr["TRANSITO"].ToString(),
                                              vcClosingBalance = dr["CLOSEBAL"].ToString(),
                                              vcSelection = dr["SELECTION"].ToString(),
                                              vcNarrationClientsNetBalance = dr["NETBAL"].ToString() == "" ? " " : string.Format("{0:0,0.00}", dr["NETBAL"]),
                                              vcScripClientsNetBalance = dr["NETBAL"].ToString() == "" ? " " : string.Format("{0:0,0.00}", dr["NETBAL"]),
                                              LCASE_CLOSEBAL = Convert.ToDouble(dr["LCASE_CLOSEBAL"]),
                                              MRTGBF = Convert.ToDouble(dr["MRTGBF"]),
                                              WA_RATE = Convert.ToDouble(dr["WA_RATE"]),
                                              CLOSERATE = Convert.ToDouble(dr["CLOSERATE"]),
                                              vcNetMarketValue = Convert.ToString(dr["NETMKT"]),
                                          }).ToList();


            }
            return PortfolioPositionsData;
        }

        /// <summary>
        /// Uses the same mapping as ToPortfolioPositionList and adds vcRootClient from
        /// GetClientName. With tclist left at its null default, vcRootClient is the empty string
        /// for every row.
        /// </summary>
        private List<Model.PortfolioPositionSc> ToFilteredPortfolioPositionList(DataTable _dsportfolio, List<Model.getClientlisttable> tclist = null)
        {
            var PortfolioPositionsData = new List<Model.PortfolioPositionSc>();
            if (_dsportfolio != null)
            {
                PortfolioPositionsData = (from DataRow dr in _dsportfolio.Rows
                                          select new Model.PortfolioPositionSc
                                          {
                                              vcClientName = dr["CLIENT_NAME"].ToString(),
                                              vcRootClient = GetClientName(tclist, dr),
                                              vcAccountCode = dr["ACCOUNT_CODE"].ToString(),
                                              vcShareCode = dr["SHARECODE"].ToString(),
                                              vcSharename = dr["SHARENAME"].ToString(),
                                              vcISIN = dr["ISIN"].ToString(),
                                              vcOpenBalance = dr["OPENBAL"].ToString(),
                                              vcDematTransBalance = Convert.ToString(dr["TRANS_BALANCE"]),
                                              vcDematDayTrans = Convert.ToString(dr["DAY_TRANS"]),
                                              vcDematDayDelivery = dr["DAY_DEL"].ToString(),
                                              vcDematDayAcceptance = Convert.ToString(dr["DAY_ACC"]),
                                              vcDematDayBalance = Convert.ToString(dr["DAY_BALANCE"]),
                                              vcDematDayRemat = dr["DAY_REMAT"].ToString(),
                                              vcDematBalance = dr["DMN_BALANCE"].ToString(),
                                              vcPhysicalTransfer = Convert.ToString(dr["PHY_RECEIVE"]),
                                              vcPhysicalDelivery = dr["PHY_DELIVERY"].ToString(),
                                              vcWaitAcceptDebit = Convert.ToString(dr["WAIT_ACCEPT"]),
                                              vcWaitAcceptCredit = dr["WAIT_DEL"].ToString(),
                                              vcPaidCredit = dr["PAIN_1"].ToString(),
                                              vcPaidDebit = dr["PAIN_2"].ToString(),
                                              vcTransitCredit = dr["TRANSIT"].ToString(),
                                              vcTransitDebit = dr["TRANSITO"].ToString(),
                                              vcClosingBalance = dr["CLOSEBAL"].ToString(),
                                              vcSelection = dr["SELECTION"].ToString(),
                                              vcNarrationClientsNetBalance = dr["NETBAL"].ToString() == "" ? " " : string.Format("{0:0,0.00}", dr["NETBAL"]),
                                              vcScripClientsNetBalance = dr["NETBAL"].ToString() == "" ? " " : string.Format("{0:0,0.00}", dr["NETBAL"]),
                                              LCASE_CLOSEBAL = Convert.ToDouble(dr["LCASE_CLOSEBAL"]),
                                              MRTGBF = Convert.ToDouble(dr["MRTGBF"]),
                                              WA_RATE = Convert.ToDouble(dr["WA_RATE"]),
                                              CLOSERATE = Convert.ToDouble(dr["CLOSERATE"]),
                                              vcNetMarketValue = Convert.ToString(dr["NETMKT"]),
                                          }).ToList();

            }
            return PortfolioPositionsData;
        }

        /// BSE CashSegment Cumulative Client Code Client Code
        /// to Fill  User wise AccountCode data into type of List
        private string GetClientName(List<Model.getClientlisttable> tclist, DataRow dr)
        {
            // Returns the FIBSACCT of the account matching the row's root client code. The result
            // is empty when tclist is null or empty, dr is null, neither root column exists, or no
            // account matches.
            var dtClient = string.Empty;
            try
            {
                if (tclist != null && tclist.Count > 0 && dr != null)
                {
                    // ROOT_CLIENT_CODE takes priority; ROOT_CLIENT_CODE1 is read only when the
                    // first column is absent from the row's table. The matched FIBSACCT equals the
                    // looked-up code, so a row with ROOT_CLIENT_CODE "A100" present in tclist
                    // returns "A100".
                    if (dr.Table.Columns.Contains("ROOT_CLIENT_CODE"))
                        dtClient = tclist.Where(x => x.FIBSACCT == Convert.ToString(dr["ROOT_CLIENT_CODE"])).FirstOrDefault().FIBSACCT;
                    else if (dr.Table.Columns.Contains("ROOT_CLIENT_CODE1"))
                        dtClient = tclist.Where(x => x.FIBSACCT == Convert.ToString(dr["ROOT_CLIENT_CODE1"])).FirstOrDefault().FIBSACCT;
                }
                else
                    dtClient = string.Empty;
            }
            catch (Exception)
            {
                // When no account matches, FirstOrDefault returns null and reading FIBSACCT throws
                // NullReferenceException. This catch turns that exception, or any other, into an
                // empty result.
                dtClient = string.Empty;
            }
            return dtClient;
        }
    }
}
