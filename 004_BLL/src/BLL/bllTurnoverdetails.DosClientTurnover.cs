/*
 * Builds the turnover-plus-brokerage report for one set of criteria and returns it as zip entries.
 * The option type picks one of three data paths: Level1 reads bill-and-finance rows and joins them
 * to a client list in a fixed export layout; Level2 runs a client-list loader and a SEBI report
 * task over a shared ReportContext and collects a multi-table data set; every other level reads
 * one client turnover table. The result is written as XML or as a printed DOS-style file through
 * TurnoverDosDetails, then zipped into the instance's zipFiles list. When no data comes back, null
 * is returned.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Diagnostics;
using System.Threading.Tasks;

namespace BLL
{
    public partial class bllTurnoverdetails : BllDisposable
    {
        /// <summary>
        /// p_OutputType receives the XML file name when XML is written and an empty string
        /// otherwise. nAccessFrom reaches only the Level1 option-history and data calls; the other
        /// paths pass 1. The return value is the instance's zipFiles list, or null when there is
        /// nothing to report.
        /// </summary>
        public List<clsZipFile> getDosClientTurnplusbrok(ModTurnoverSC _Turnover, string tcfilename, int tncopies, int tnFileType, string OptionTyp, out string p_OutputType, int nAccessFrom = 1)
        {
            // The context carries the criteria to the Level2 worker tasks and carries clientTable
            // and reportData back. The later output steps read the results from it for every
            // level.
            var context = new ReportContext();
            context.owner = this;
            context.criteria = _Turnover;
            context.clientTable = null;
            var doTurnover = context.criteria;
            DataTable dtClient = null;
            context.reportData = null;
            string output_file = string.Empty;
            string tcOptionname = string.Empty;
            int tnOptionvalue = 0;

            // string.Equals here is an ordinal, case-sensitive match, so "level1" would fall
            // through to the last branch and log an empty option name.
            if (doTurnover.OptionTyp.Equals("Level1"))
            {
                var exportTables = new ExportTables();
                tcOptionname = "Parameter of Turnover Plus Brokerage Level-I";
                tnOptionvalue = 1469;
                // The option use is recorded under value 1469 before any data is fetched, so it is
                // logged even when the fetch below throws.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(G.CtypeConstant, tcOptionname, tnOptionvalue, G.uiType, "", "", 0, true, nAccessFrom);

                context.clientTable = new dalTurnoverdetails(CurrUserObj).getBillplusfinance(doTurnover.tdStartdate, doTurnover.tdEnddate, Convert.ToDateTime(doTurnover.tdFoPayindate), Convert.ToDateTime(doTurnover.tdFopayoutdate),
                        doTurnover.tnEntireexchange, doTurnover.tcExchangecode,
                        doTurnover.tnAngleselection, doTurnover.tcMainstring, doTurnover.tcSubstring, doTurnover.tcClientFilter,
                        doTurnover.tcStartclientcode, doTurnover.tcEndclientcode,
                        doTurnover.tcStartclientname, doTurnover.tcEndclientname, nAccessFrom);
                // An empty or null result stops the report with the _TUR_833 message, so no file
                // or zip entry is produced.
                if (context.clientTable == null || context.clientTable.Rows.Count == 0) throw new Exception(_TUR_833);

                dtClient = new dalCashSegmentCumulative(CurrUserObj).getClientList(5, string.Empty, _TUR_834, string.Empty);
                // The order in which columns are added here sets the column order of targetTable.
                exportTables.targetTable = new DataTable();

                var colName = exportTables.targetTable.Columns.Add(_TUR_835, typeof(System.String));
                var colFirmCode = exportTables.targetTable.Columns.Add(_TUR_836, typeof(System.String));
                var colSpecialification = exportTables.targetTable.Columns.Add(_TUR_837, typeof(System.String));
                var colExchng = exportTables.targetTable.Columns.Add(_TUR_838, typeof(System.String));

                var colBsval = exportTables.targetTable.Columns.Add(_TUR_839, typeof(System.Double));
                var colTradingTurnOver = exportTables.targetTable.Columns.Add(_TUR_840, typeof(System.Double));
                var colValadd = exportTables.targetTable.Columns.Add(_TUR_841, typeof(System.Double));
                var colTotalBroktch = exportTables.targetTable.Columns.Add(_TUR_842, typeof(System.Double));

                var colTrdMkt = exportTables.targetTable.Columns.Add(_TUR_843, typeof(System.String));
                var colBrokrat = exportTables.targetTable.Columns.Add(_TUR_844, typeof(System.Double));
                var colTransno = exportTables.targetTable.Columns.Add(_TUR_845, typeof(System.String));
                var colTransok = exportTables.targetTable.Columns.Add(_TUR_846, typeof(System.String));
                var colTradeDate = exportTables.targetTable.Columns.Add(_TUR_849, typeof(System.DateTime));
                var colBook = exportTables.targetTable.Columns.Add(_TUR_850, typeof(System.String));
                var colGroup = exportTables.targetTable.Columns.Add(_TUR_851, typeof(System.String));
                var colSttm = exportTables.targetTable.Columns.Add(_TUR_852, typeof(System.String));
                var colTranspq = exportTables.targetTable.Columns.Add(_TUR_853, typeof(System.String));
                var colCharge = exportTables.targetTable.Columns.Add(_TUR_854, typeof(System.Double));
                var colDriverate = exportTables.targetTable.Columns.Add(_TUR_855, typeof(System.Double));
                var colRefrate = exportTables.targetTable.Columns.Add(_TUR_856, typeof(System.Double));
                var colRematk = exportTables.targetTable.Columns.Add(_TUR_779, typeof(System.String));
                var colCltcode = exportTables.targetTable.Columns.Add(_TUR_857, typeof(System.String));

                // This is an inner join on client code. A bill row with no matching key in
                // dtClient is dropped, and a code that matches two client rows yields two result
                // rows. The query is deferred, so exportTables.AppendRow runs only when
                // CopyToDataTable enumerates it. CopyToDataTable throws InvalidOperationException
                // if the join yields no rows.
                var query = context.clientTable.AsEnumerable().Join<DataRow, DataRow, string, DataRow>(dtClient.AsEnumerable(),
                            ClientRowMapper.Instance.ReadClientCode,
                            ClientRowMapper.Instance.ReadClientKey,
                            exportTables.AppendRow);

                context.clientTable = new DataTable();
                context.clientTable = query.CopyToDataTable<DataRow>();

            }
            else if (doTurnover.OptionTyp.Equals("Level2"))
            {
                var loader = new ClientListLoader();
                loader.context = context;

                // ToString("") uses the default date format, so the logged option name is _TUR_874
                // followed by the full start date and time.
                new dalLDClassLibrary(CurrUserObj).OptionHistory(G.CtypeConstant, _TUR_874 + doTurnover.tdStartdate.ToString(""), 2680, G.uiType, "", "", 0, true, 1);
                // For a "SELECT" product filter, the product code and type are replaced by those
                // of the first product-master entry that matches the description check.
                if (doTurnover.tcProductfilter.Equals("SELECT"))
                {
                    var businessFinanceList = bllCommon.FillGetProductMasterSC(new dalLDClassLibrary(CurrUserObj).GetProductMaster(2, 0, string.Empty, string.Empty, string.Empty));
                    var res = businessFinanceList.Where(ClientRowMapper.Instance.MatchesProductDescription).ToList();
                    doTurnover.tnProductcode = res.FirstOrDefault().NPRODUCTCODE.ToString();
                    doTurnover.tcProducttype = res.FirstOrDefault().CPRODTYPE;
                    businessFinanceList = null;
                }

                // The three checks run in order and each one overwrites the last. With both a code
                // range and a single client code filled in, only the _TUR_880 form built from
                // tcClientCode remains.
                loader.clientCode = string.Empty;

                if (!string.IsNullOrWhiteSpace(doTurnover.tcStartclientcode)) loader.clientCode = _TUR_875 + doTurnover.tcStartclientcode + _TUR_876 + doTurnover.tcEndclientcode + _TUR_877;
                if (!string.IsNullOrWhiteSpace(doTurnover.tcStartclientname)) loader.clientCode = _TUR_878 + doTurnover.tcStartclientname + _TUR_879 + doTurnover.tcEndclientname + _TUR_877;
                if (!string.IsNullOrWhiteSpace(doTurnover.tcClientCode)) loader.clientCode = _TUR_880 + doTurnover.tcClientCode.Replace(_TUR_550, _TUR_5378) + _TUR_881;

                List<Task> taskList = new List<Task>();

                // The loader starts at once with state 0. Whether anything waits for it before the
                // report task starts depends on the check below.
                taskList.Add(Task.Factory.StartNew(new Action<object>(loader.LoadClientList), 0));

                // Waits for the client list only when a single client code was given. Then, if the
                // loaded table has rows, the firm-and-client filter is rebuilt from them before the
                // SEBI report task starts. Otherwise both tasks run side by side.
                if (!string.IsNullOrWhiteSpace(doTurnover.tcClientCode))
                {
                    try
                    {
                        Task.WaitAll(taskList.ToArray());
                    }
                    catch (AggregateException ae)
                    {
                        // Each inner exception adds its message and stack trace to one text, which
                        // is logged. The method only rethrows when that text lacks _TUR_512;
                        // otherwise it logs the failure and carries on.
                        string _error = string.Empty;
                        foreach (var ex in ae.InnerExceptions)
                            _error += (ex.Message + Environment.NewLine) + ex.StackTrace;

                        BLL.bllBase.WriteLog(_TUR_882, _error, G.EXCEPTION, true, true);
                        if (!_error.Contains(_TUR_512))
                            throw new Exception(_error);
                    }

                    // Every loaded row adds its trimmed _TUR_883 value, then _TUR_550, then its
                    // trimmed client code, then _TUR_884. For example, rows (F1, C1) and (F2, C2)
                    // give F1·C1·F2·C2 joined by those separators. The result replaces
                    // tcClientFilter entirely.
                    if (context.clientTable != null && context.clientTable.Rows.Count > 0)
                    {
                        var firmCode = string.Empty;
                        foreach (DataRow dr in context.clientTable.Rows)
                            firmCode += dr[_TUR_883].ToString().Trim() + _TUR_550 + dr[_TUR_857].ToString().Trim() + _TUR_884;
                        doTurnover.tcClientFilter = firmCode;
                    }
                }

                // The report task starts only after the optional wait, so in the single-client
                // case it sees the rebuilt client filter.
                taskList.Add(Task.Factory.StartNew(new Action<object>(context.RunSebiClientReport), 0));

                try
                {
                    Task.WaitAll(taskList.ToArray());
                }
                catch (AggregateException ae)
                {
                    // Same handling as the first wait: failures whose text contains _TUR_512 are
                    // logged and otherwise ignored.
                    string _error = string.Empty;
                    foreach (var ex in ae.InnerExceptions)
                        _error += (ex.Message + Environment.NewLine) + ex.StackTrace;

                    BLL.bllBase.WriteLog(_TUR_882, _error, G.EXCEPTION, true, true);
                    if (!_error.Contains(_TUR_512))
                        throw new Exception(_error);
                }

                // This step needs both tasks to have finished. The client table is added under the
                // name _TUR_885, and the printed output reads it back by that name.
                context.clientTable.TableName = _TUR_885;
                context.reportData.Tables.Add(context.clientTable);

            }
            else
            {
                // Any option type other than Level3, Level4 or Level5 also lands here and is
                // logged with an empty name and value 0.
                tcOptionname = string.Empty;
                tnOptionvalue = 0;

                if (doTurnover.OptionTyp.Equals("Level3"))
                {
                    tcOptionname = _TUR_886;
                    tnOptionvalue = 208;
                }
                else if (doTurnover.OptionTyp.Equals("Level4"))
                {
                    tcOptionname = _TUR_887;
                    tnOptionvalue = 175;
                }
                else if (doTurnover.OptionTyp.Equals("Level5"))
                {
                    tcOptionname = _TUR_888;
                    tnOptionvalue = 265;
                }

                new dalLDClassLibrary(CurrUserObj).OptionHistory(G.CtypeConstant, tcOptionname, tnOptionvalue, G.uiType, "", "", 0, true, 1);

                // The branch and product flags go through Convert.ToInt32 before being passed on.
                // All the remaining filters go straight from the criteria into the data call.
                context.clientTable = new dalTurnoverdetails(CurrUserObj).getClientTurnplusbrok(doTurnover.tnEntireexchange, doTurnover.tcExchangecode, doTurnover.tnEntirebooktype, doTurnover.tcBooktypecode,
                            doTurnover.tnStartsettlement, doTurnover.tnEndSettlement, doTurnover.tdStartdate, doTurnover.tdEnddate,
                            doTurnover.tnIgnorefirmnumber, doTurnover.tnAngleselection, doTurnover.tnDatasessionid, doTurnover.tcMainstring,
                            doTurnover.tcSubstring, doTurnover.tnIgnoreexchange, doTurnover.tnSebiturnover, doTurnover.tnAdjustrefund,
                            doTurnover.tcFirmFilter, doTurnover.tnEntireZone, doTurnover.tcZonefilter, doTurnover.tnEntireregion,
                            doTurnover.tcRegionfilter, Convert.ToInt32(doTurnover.tnEntirebranch), doTurnover.tcBranchfilter, Convert.ToInt32(doTurnover.tnEntireproduct),
                            doTurnover.tcProductfilter, doTurnover.tcClientFilter, doTurnover.tcStartclientcode, doTurnover.tcEndclientcode,
                            doTurnover.tcStartclientname, doTurnover.tcEndclientname, doTurnover.tnTurnonStrike);

            }

            // A Level2 run whose reportData is null or has no tables skips both output branches
            // and reaches the final else, which returns null.
            if (doTurnover.OptionTyp.Equals("Level2") && (context.reportData != null && context.reportData.Tables.Count > 0))
            {
                // File types 2, 4, 5 and 6 write the raw data set as XML. Any other type, such as
                // 0, 1 or 3, prints the DOS report.
                bool withoutTotal = tnFileType.Equals(2) || tnFileType.Equals(4) || tnFileType.Equals(5) || tnFileType.Equals(6);
                if (withoutTotal)
                {
                    output_file = _TUR_772 + bllBase.getFileName();
                    XmlFileWriter.DataSetToXml(context.reportData, output_file);
                    p_OutputType = output_file;

                    if (tnFileType.Equals(4) || tnFileType.Equals(5) || tnFileType.Equals(6))
                    {
                        // Types 4, 5 and 6 also build an email-status log from the client table
                        // and add it, compressed, as a further zip entry.
                        var log = fnEmailStatusSC(context.clientTable);
                        zipFiles.Add(Compressor.Execute(log, true, false, ""));
                        log = null;
                    }

                    // zipFiles belongs to the instance, not to this method, so the entries added
                    // here are appended to whatever the list already holds.
                    return zipFiles;
                }
                else
                {
                    // The four report tables are looked up by name in the data set filled by the
                    // SEBI report task. The account table is the client table added above.
                    var gridDt = ToSebimtfList(context.reportData.Tables[_TUR_891]);
                    var clientList = ToCollateralList(context.reportData.Tables[_TUR_892]);
                    var fundList = ToFundMtmList(context.reportData.Tables[_TUR_893]);
                    var sellList = ToTdaysellList(context.reportData.Tables[_TUR_894]);
                    var accountList = new bllCashSegmentCumulative(CurrUserObj).FillAccounts(context.reportData.Tables[_TUR_885]);

                    var objDos = new TurnoverDosDetails(CurrUserObj);
                    // With no file name given, the output name is getFileName() plus _TUR_5379.
                    // Otherwise it is getFileName() plus tcfilename plus _TUR_511.
                    objDos.tcOutputfile = tcfilename == string.Empty ? bllBase.getFileName() + _TUR_5379 : bllBase.getFileName() + tcfilename + _TUR_511;
                    objDos.tnTotcopies = tncopies;
                    objDos.gcFirmname = CurrUserObj.CompanyName;
                    // Type 0 maps to _TUR_895, 1 to _TUR_896 and 3 to _TUR_897. Any other printed
                    // type gets an empty selection.
                    objDos.tcReportselect = tnFileType == 0 ? _TUR_895 : tnFileType == 1 ? _TUR_896 : tnFileType == 3 ? _TUR_897 : string.Empty;
                    objDos.gcFinancialyear = CurrUserObj.FinancialYear;

                    objDos.tdStartdate = doTurnover.tdStartdate;
                    objDos.tdEnddate = doTurnover.tdEnddate;
                    objDos.tcProductcode = doTurnover.tcProducttype;
                    // In the Level2 report, the family-code line carries only the payout date.
                    objDos.tcFamilyCode = _TUR_898 + Convert.ToDateTime(doTurnover.tdFopayoutdate).ToString(_TUR_361);
                    objDos.PrintBody(accountList, gridDt, clientList, fundList, sellList, 0);

                    zipFiles.Add(ServerZip.fnZipData(objDos.tcOutputfile));

                    List<string> ChunkArray = new List<string>();
                    ChunkArray.Add(bllBase.getDownloadPath() + objDos.tcOutputfile);

                    p_OutputType = string.Empty;
                    // Type 1 also bundles the printed file, addressed by its download path, into a
                    // second zip.
                    if (tnFileType == 1) zipFiles.Add(Compressor.createZip(bllBase.getFileName(), ChunkArray.ToArray()));
                    return zipFiles;
                }
            }
            else if (!doTurnover.OptionTyp.Equals("Level2") && context.clientTable.Rows.Count != 0)
            {
                // The sort choice reads the OptionTyp parameter, not doTurnover.OptionTyp, which
                // picked the data branch above.
                if (OptionTyp.Equals("Level5")) context.clientTable.DefaultView.Sort = _TUR_899;
                else if (OptionTyp.Equals("Level1")) context.clientTable.DefaultView.Sort = _TUR_900;
                else
                {
                    // Level3 and Level4 tables, and any other non-Level2 type, are sorted by
                    // _TUR_901 when they have a _TUR_493 column and by _TUR_902 otherwise.
                    if (context.clientTable.Columns.Contains(_TUR_493))
                        context.clientTable.DefaultView.Sort = _TUR_901;
                    else
                        context.clientTable.DefaultView.Sort = _TUR_902;
                }

                if (tnFileType == 2)
                {
                    // Type 2 writes the table as XML under a fresh GUID name, zips it and reports
                    // that name through p_OutputType.
                    output_file = System.Guid.NewGuid().ToString();
                    XmlFileWriter.DataTableToXml(context.clientTable, output_file, true);
                    p_OutputType = output_file;
                    zipFiles.Add(ServerZip.fnZipData(output_file));
                    return zipFiles;
                }
                else
                {
                    var gridDt = FillTurnSc(context.clientTable);
                    // The rows are split into chunks of 100000. Each chunk is printed, zipped and
                    // collected separately.
                    var ChunkedList = Compressor.SplitIntoChunks(gridDt, 100000);
                    var objDos = new TurnoverDosDetails(CurrUserObj);
                    // lnPage holds the starting page for the next chunk, so page numbers continue
                    // across chunks.
                    int lnPage = 1;
                    List<string> ChunkArray = new List<string>();

                    foreach (var _gridDt in ChunkedList)
                    {
                        // One TurnoverDosDetails object is reused, and its settings are assigned
                        // again for each chunk.
                        objDos.tcOutputfile = tcfilename == string.Empty ? bllBase.getFileName() + _TUR_5379 : bllBase.getFileName() + tcfilename + _TUR_511;
                        objDos.tnTotcopies = tncopies;
                        objDos.gcFirmname = CurrUserObj.CompanyName;
                        objDos.tcReportselect = tnFileType == 0 ? _TUR_895 : tnFileType == 1 ? _TUR_896 : tnFileType == 3 ? _TUR_897 : string.Empty;
                        objDos.gcFinancialyear = CurrUserObj.FinancialYear;

                        objDos.tdStartdate = doTurnover.tdStartdate;
                        objDos.tdEnddate = doTurnover.tdEnddate;
                        objDos.tcExchangecode = doTurnover.tnEntireexchange == 1 ? _TUR_5348 : doTurnover.tcExchangecode;
                        // The family-code line joins the pay-in date and the payout date with
                        // _TUR_904, both in the _TUR_361 format.
                        objDos.tcFamilyCode = _TUR_903 + Convert.ToDateTime(doTurnover.tdFoPayindate).ToString(_TUR_361)
                            + _TUR_904
                            + Convert.ToDateTime(doTurnover.tdFopayoutdate).ToString(_TUR_361);
                        objDos.lnPageno = lnPage;
                        objDos.PrintBody(_gridDt, OptionTyp);
                        // After printing, lnPageno is added to the running start page. For
                        // example, if it reads 3 after the first chunk, the next chunk starts at
                        // page 4.
                        lnPage = lnPage + objDos.lnPageno;


                        zipFiles.Add(ServerZip.fnZipData(objDos.tcOutputfile));
                        ChunkArray.Add(bllBase.getDownloadPath() + objDos.tcOutputfile);
                    }

                    p_OutputType = string.Empty;
                    // For type 1, the paths of all chunk files are bundled into one extra zip
                    // after the loop.
                    if (tnFileType == 1) zipFiles.Add(Compressor.createZip(bllBase.getFileName(), ChunkArray.ToArray()));
                    return zipFiles;
                }
            }
            else
            {
                // This is reached by a non-Level2 table with no rows, or by Level2 without report
                // data. The caller gets null rather than an empty list.
                p_OutputType = string.Empty;
                return null;
            }
        }
    }
}
