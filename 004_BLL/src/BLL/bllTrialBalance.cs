/*
 * Builds downloadable trial-balance, financial-summary and exchange-wise debit/credit reports for
 * one user. Each public method has the same flow: it creates a data-access object in the shared
 * field, fetches a DataTable, and reshapes it through renames, sorts or row filters. It then maps
 * the rows into typed lists, compresses them into a zip, and writes the table beside the zip as
 * schema-bearing XML. A "_Zip" suffix on the alias instead returns a server zip of the raw table
 * early, and the SMS option returns a status instead of a zip. The finally block of each method
 * always disposes and clears the data-access field.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    public partial class BLLTrialBalance : BllDisposable
    {
        /// <summary>
        /// The user passed to the constructor; it is handed to every data-access object and to the
        /// SMS sender so they act for the same user.
        /// </summary>
        Model.modUser CurrUserObj { get; set; }
        /// <summary>
        /// Shared by all three report methods: each assigns a fresh instance before querying, and
        /// each finally block releases it through ReleaseDal.
        /// </summary>
        DAL.DALTrialBalance trialBalanceDal = null;


        /// <summary>
        /// Stores only the user; no data access is opened until a report method runs.
        /// </summary>
        public BLLTrialBalance(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }


        /// <summary>
        /// Setting the field back to null after Dispose makes a second call harmless and lets the
        /// next report create a fresh instance.
        /// </summary>
        private void ReleaseDal()
        {
            if (trialBalanceDal != null)
            {
                trialBalanceDal.Dispose();
                trialBalanceDal = null;
            }
        }

        /// <summary>
        /// Returns either a zip of serialized summary rows or, in "_Zip" mode, a server zip of the
        /// raw table. OptType picks both the query variant and the row mapper, lcReportSelect picks
        /// the view sort and filter, and lcBalCheck "Cash" narrows rows further.
        /// </summary>
        public clsZipFile getFinancialsummary(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
                                  int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring,
        string tcSubstring, int tnIgnorestartdate, int tnIgnoreExchange, string tcExchangecode, int tnEntirebranch,
                                 string tcBranchcode, string tcFirmFilter, int tnEntireZone, string tcZoneFilter, int tnEntireRegion,
                                 string tcRegionFilter, string gcCompanyName, string lcReportSelect, string lcBalCheck, string OptType
                                 , int tnClubotheraccounts, int tnClubmarginaccounts, string PreFinancialYear, int tnIgnoreSubBroker
                                 , int nAccessFrom, int tnIncludeMarginaccount)
        {
            try
            {

                // Type: 1) OpenBalance 2) getFinancialSummary
                string IsShowzip = "";
                // A "_Zip" suffix on the alias switches the output mode. For example "ABC_Zip"
                // splits into ["ABC", ""], so the alias becomes "ABC"; a plain "ABC" gives one
                // element and normal mode.
                string[] lcValues = tcDbfalias.Split(new string[] { "_Zip" }, StringSplitOptions.None);

                if (lcValues != null && lcValues.Length > 1)
                {
                    tcDbfalias = lcValues[0];
                    // After a split on "_Zip" the second element never contains the marker itself.
                    // So IsShowzip is set to the marker directly whenever the split found it.
                    IsShowzip = "_Zip";
                }

                DataTable tcSource = new DataTable();

                List<getFinancialSummary> objgetFinancialSummary = new List<getFinancialSummary>();

                int Cashaccount = 0;

                //  New DAL
                trialBalanceDal = new DAL.DALTrialBalance(CurrUserObj);

                // The cash flag reaches the query only for the two summary OptType spellings;
                // other types with "Cash" still get the cash row filter further down.
                if ((OptType.ToString() == "getFinancialSummary" || OptType.ToString() == "Financialsummary") && lcBalCheck == "Cash")
                    Cashaccount = 1;

              

                tcSource = trialBalanceDal.getFinancialsummary(tdStartdate, tdEnddate, tnIgnorefirmnumber,
                                tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring,
                                tcSubstring, tnIgnorestartdate, tnIgnoreExchange, tcExchangecode, tnEntirebranch,
                                tcBranchcode, tcFirmFilter, tnEntireZone, tcZoneFilter, tnEntireRegion,
                                tcRegionFilter, OptType, Cashaccount, tnClubotheraccounts, tnClubmarginaccounts, PreFinancialYear, tnIgnoreSubBroker, nAccessFrom
                                , tnIncludeMarginaccount);


                // For the summary types grouped by angle 2, fills down the exchange code. A
                // classlvl 1 row sets the current code and every later row takes it; e.g. rows
                // (1,"NSE"),(0,x),(0,y) leave both detail rows as "NSE". Rows before the first
                // classlvl 1 row get an empty string.
                if ((OptType.ToString() == "getFinancialSummary" || OptType.ToString() == "Financialsummary") && tnAngleselection.Equals(2) && tcSource != null && tcSource.Rows.Count > 0 && tcSource.Columns.Contains("exchcd"))
                {
                    int tcSourcecnt = tcSource.Rows.Count;
                    string exch = string.Empty;
                    for (int i = 0; i < tcSourcecnt; i++)
                    {
                        // Convert.ToInt32 throws if classlvl is DBNull, so the query must return a
                        // value on every row.
                        if (Convert.ToInt32(tcSource.Rows[i]["classlvl"]) == 1)
                            exch = Convert.ToString(tcSource.Rows[i]["exchcd"]);

                        tcSource.Rows[i]["exchcd"] = exch;
                    }
                }

                //TB || FBs

                if (OptType.ToString().Equals("TrailBalance") || OptType.ToString().Equals("FinBal"))
                {
                    // The trial-balance and FinBal mappers read these renamed columns, so these
                    // renames must happen before the Fill call below.
                    tcSource.Columns["drcr"].ColumnName = "DrCrCl";
                    tcSource.Columns["curbal"].ColumnName = "CurBal";

                    if(OptType== "FinBal")
                    {
                        tcSource.Columns["prebaltype"].ColumnName = "Preclbaltype";
                        tcSource.Columns["prebalamt"].ColumnName = "Preclbalamt";
                        tcSource.Columns["Debitpointer"].ColumnName = "Decbal";
                        tcSource.Columns["Creditpointer"].ColumnName = "Crecbal";
                        // These two renames keep the same names; indexing them still throws if the
                        // query did not return those columns.
                        tcSource.Columns["Debitsumpointer"].ColumnName = "Debitsumpointer";
                        tcSource.Columns["Creditsumpointer"].ColumnName = "Creditsumpointer";
                    }
                }

                // TB || FBs
                if (lcReportSelect == "Scrip")
                {
                    // Sort and RowFilter only change DefaultView; nothing is removed from the
                    // table until ToTable copies the view below.
                    tcSource.DefaultView.Sort = "dpc";
                    tcSource.DefaultView.RowFilter = "classlvl in (1)";
                }
                else if (lcReportSelect == "ScripClient")
                {
                    tcSource.DefaultView.RowFilter = "classlvl in (1)";
                    tcSource.DefaultView.Sort = "exchcd,dpc";
                }
                else if (lcReportSelect == "Exchange")
                {
                    tcSource.DefaultView.Sort = "dpc";
                    tcSource.DefaultView.RowFilter = "classlvl in (1)";
                }
                else if (lcReportSelect == "ExchanegClient")
                {
                    tcSource.DefaultView.Sort = "dpc";
                    tcSource.DefaultView.RowFilter = "classlvl in (0)";
                }
                else if (lcReportSelect == "ExchanegDPAccount")
                {
                    tcSource.DefaultView.Sort = "dpc";
                    tcSource.DefaultView.RowFilter = "classlvl in (0)";
                }
                else if (lcReportSelect == "ClientDPCodes")
                {
                    tcSource.DefaultView.RowFilter = "classlvl in (0)";
                    tcSource.DefaultView.Sort = "exchcd,DpNum";
                }
                else
                {
                    //EXcel Sort
                    if (tnAngleselection != 2)
                    {
                        if (lcReportSelect == "N")
                        {
                            tcSource.DefaultView.Sort = "dpc";
                        }

                        if (lcReportSelect == "Ref Acc Group")
                        {
                            tcSource.DefaultView.Sort = "RefLedgName,dpc";
                        }

                        if (lcReportSelect == "S")
                        {
                            tcSource.DefaultView.Sort = "exchcd";
                        }
                    }
                }

                // Credit , Debit(Rename)

                if (OptType == "FinBal" || OptType == "TrailBalance")
                {
                    if (tcSource.Columns.Contains("PrevCredit"))
                        tcSource.Columns["PrevCredit"].ColumnName = "Credit";

                    if (tcSource.Columns.Contains("PrevDebit"))
                        tcSource.Columns["PrevDebit"].ColumnName = "Debit";
                }

                // For Cash outside angle 2 this replaces any RowFilter chosen above, while keeping
                // the sort. Only classlvl 1 rows whose PreFlag is empty or 'P' stay.
                if (tnAngleselection != 2)
                {
                    if (lcBalCheck == "Cash")
                    {
                        tcSource.DefaultView.RowFilter = "PreFlag IN ('','P') and classlvl =1";
                    }
                }

                //Temp table variable

                DataTable TCTable = new DataTable();
                // ToTable copies just the visible rows in sorted order, so everything downstream
                // sees the filtered, ordered data.
                TCTable = tcSource.DefaultView.ToTable();

                // Zip mode writes the view to XML under a GUID name and returns right after,
                // skipping the row mapping and the typed payload.
                if (IsShowzip == "_Zip")
                {
                    string Tablename = String.Empty;
                    Tablename = Guid.NewGuid().ToString();

                    XmlFileWriter.DataTableToXml(TCTable.DefaultView.ToTable(), Tablename, true);

                    DisposeDataTable(ref TCTable);

                    return ServerZip.fnZipData(Tablename);
                }

                // Picks the mapper from OptType; any value not matched by the first four tests
                // falls through to the general trial-balance mapper.
                if (OptType == "getFinancialSummary" || OptType == "Financialsummary")
                    objgetFinancialSummary = FillPeriodicalBalance(TCTable);
                else if (OptType == "TrailBalance")
                    objgetFinancialSummary = FillBranchTrialBalance(TCTable);
                else if (OptType == "FinBal")
                    objgetFinancialSummary = FillBranchFinBal(TCTable);
                else if (OptType == "FinSummary")
                    objgetFinancialSummary = FillFinancialSummary(TCTable);
                else if (OptType != "getFinancialSummary" || OptType != "Financialsummary" || OptType != "TrailBalance" || OptType != "FinBal" || OptType != "FinSummary")
                    objgetFinancialSummary = FillTrialBalance(TCTable);


                //Compressor Collect to byte
                List<ListContainer> ListofCollectByte = new List<ListContainer>();
                // The typed rows are serialized under the "deletecashmargin" tag and wrapped in a
                // collection that Compressor.Execute packs into one zip.
                ListofCollectByte = Compressor.AddCollection(
                   (Compressor.ExeByte(objgetFinancialSummary, "deletecashmargin"))
                    );

                // Compressor Byte into ZIP

                clsZipFile clsZipObj = new clsZipFile();

                clsZipObj = Compressor.Execute(ListofCollectByte, true, false, "");


                // Set ourput path
                TCTable.TableName = "data";

                // single list of all bill count information
                string tcOutputFile = bllBase.getDownloadPath("") + clsZipObj.ZipName.Remove(clsZipObj.ZipName.IndexOf('.')) + ".xml";
                // WriteSchema embeds the column definitions so the file can be reloaded with its
                // types intact.
                TCTable.WriteXml(tcOutputFile, System.Data.XmlWriteMode.WriteSchema);


                //Dispose variable

                if (tcSource != null)
                {
                    // Clearing and disposing here releases the large tables before the method
                    // returns; the zip and XML are already on disk.
                    tcSource.Rows.Clear();
                    tcSource.Columns.Clear();
                    tcSource.Dispose();
                }

                tcSource = null;

                if (TCTable != null)
                {
                    TCTable.Rows.Clear();
                    TCTable.Columns.Clear();
                    TCTable.Dispose();
                }

                TCTable = null;

                if (objgetFinancialSummary != null)
                {
                    objgetFinancialSummary.Clear();
                }

                objgetFinancialSummary = null;

                if (ListofCollectByte != null)
                {
                    ListofCollectByte.Clear();
                }

                ListofCollectByte = null;

                // Session id 1 returns a second zip that bundles the XML file, with the server
                // download prefix stripped from the name, in place of the payload zip.
                if (tnDatasessionid == 1)
                {
                    return Compressor.createZip(clsZipObj.ZipName.Replace(Properties.Settings.Default.ServerDataDownloadPath, ""), new string[] { tcOutputFile });
                }

                return clsZipObj;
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



        /// <summary>
        /// Same output modes as getFinancialsummary, but no column renames or view filters are
        /// applied. OptType "MonthBreakup" selects the month mapper; every other value uses the
        /// financial-summary mapper.
        /// </summary>
        public clsZipFile getFinforsummary(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
                          int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring,
        string tcSubstring, int tnEntireexchange, string tcExchangecode, int tnEntirebranch,
                         string tcBranchcode, string tcFirmFilter, int tnEntireZone, string tcZoneFilter,
        int tnEntireRegion, string tcRegionFilter, DateTime tdCashBillDate, DateTime tdFoBillDate, string gcCompanyName
        , string lcReportSelect, string lcBalCheck, string OptType)
        {
            try
            {
                // Type: 1) OpenBalance 2) getFinancialSummary
                string IsShowzip = "";
                string[] lcValues = tcDbfalias.Split(new string[] { "_Zip" }, StringSplitOptions.None);

                if (lcValues != null && lcValues.Length > 1)
                {
                    tcDbfalias = lcValues[0];
                    IsShowzip = "_Zip";
                }

                DataTable tcSource = new DataTable();

                List<getFinancialSummary> objgetFinancialSummary = new List<getFinancialSummary>();

                List<getMonthBreakup> objgetMonthBreakup = new List<getMonthBreakup>();

                // Unlike the first method, the cash flag here is set from lcBalCheck alone,
                // whatever OptType is.
                int Cashaccount = lcBalCheck == "Cash" ? 1 : 0;

                trialBalanceDal = new DAL.DALTrialBalance(CurrUserObj);

                tcSource = trialBalanceDal.getFinforsummary(tdStartdate, tdEnddate, tnIgnorefirmnumber,
                                tnAngleselection, tnDatasessionid, tcBackend, tcDbfalias, tcMainstring,
                                tcSubstring, tnEntireexchange, tcExchangecode, tnEntirebranch,
                                tcBranchcode, tcFirmFilter, tnEntireZone, tcZoneFilter, tnEntireRegion,
                                tcRegionFilter, tdCashBillDate, tdFoBillDate, OptType, Cashaccount);

                DataTable tcSource1 = new DataTable();
                // The default view has no sort or filter here, so this is a full copy of the query
                // result.
                tcSource1 = tcSource.DefaultView.ToTable();

                if (IsShowzip == "_Zip")
                {
                    string Tablename = String.Empty;
                    Tablename = Guid.NewGuid().ToString();

                    XmlFileWriter.DataTableToXml(tcSource1.DefaultView.ToTable(), Tablename, true);

                    DisposeDataTable(ref tcSource1);

                    return ServerZip.fnZipData(Tablename);
                }

                //  TB
                XmlFileWriter.DataTableToXml(tcSource1, "FinancialSummaryTB", true);

                // Only one of the two lists is filled; the other stays empty but is still packed
                // below, so the zip always holds both entries.
                if (OptType == "MonthBreakup")
                    objgetMonthBreakup = FillMonthBreakupBalance(tcSource1);
                else
                    objgetFinancialSummary = FillFinSummaryBalance(tcSource1);


                //Compressor Collect to byte
                List<ListContainer> ListofCollectByte = new List<ListContainer>();
                // The order of the two serialized lists fixes their order inside the zip.
                ListofCollectByte = Compressor.AddCollection(
                    // getFinSummaryInformation
                   (Compressor.ExeByte(objgetFinancialSummary, "deletecashmargin"))
                    ,
                   (Compressor.ExeByte(objgetMonthBreakup))

                    );

                // Compressor Byte into ZIP

                clsZipFile clsZipObj = new clsZipFile();

                clsZipObj = Compressor.Execute(ListofCollectByte, true, false, "");


                // Set ourput path
                tcSource1.TableName = "data";

                // single list of all bill count information
                string tcOutputFile = bllBase.getDownloadPath("") + clsZipObj.ZipName.Remove(clsZipObj.ZipName.IndexOf('.')) + ".xml";

                // This XML is written from the unsorted copy, matching the zip name the same way
                // as in getFinancialsummary.
                tcSource1.WriteXml(tcOutputFile, System.Data.XmlWriteMode.WriteSchema);

                //Memory Dispose

                this.DisposeGenericList<getFinancialSummary>(ref objgetFinancialSummary);
                this.DisposeGenericList<getMonthBreakup>(ref objgetMonthBreakup);

                return clsZipObj;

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

        /// <summary>
        /// Returns a zip of exchange-wise debit/credit rows. With IsSMS it instead sends SMS
        /// messages to qualifying clients and returns a clsZipFile whose ZipName holds a file name
        /// or a status message.
        /// </summary>
        public clsZipFile getExchangewisedrcr(DateTime tdStartdate, DateTime tdEnddate, int tnIgnorefirmnumber,
                                       int tnAngleselection, int tnDatasessionid, string tcBackend, string tcClientfilter, string tcFirmFilter,
                                       string tcProductfilter, string tcFirstexchange, string tcSecondexchange, string tcThirdexchange, string tcFourthexchange,
                                       string tcFifthexchange, string tcSixthexchange, int tnEntireZone, string tcZoneFilter, int tnEntireRegion,
                                       string tcRegionFilter, int tnEntirebranch, string tcBranchFilter, int tnIgnoreSubBrok, string tnReportOutput, string PreFinancialYear, bool IsSMS = false)
        {
            try
            {
                DataTable tcSource = new DataTable();

                List<getexchangwisedrcr> objExchwiseDrcr = new List<getexchangwisedrcr>();

                trialBalanceDal = new DAL.DALTrialBalance(CurrUserObj);

                tcSource = trialBalanceDal.getExchangewisedrcr(tdStartdate, tdEnddate, tnIgnorefirmnumber,
                                tnAngleselection, tnDatasessionid, tcBackend, tcClientfilter, tcFirmFilter,
                                tcProductfilter, tcFirstexchange, tcSecondexchange, tcThirdexchange, tcFourthexchange,
                                tcFifthexchange, tcSixthexchange, tnEntireZone, tcZoneFilter, tnEntireRegion,
                                tcRegionFilter, tnEntirebranch, tcBranchFilter, tnIgnoreSubBrok, PreFinancialYear);
                // Default Sort Excel - Sort Excel used ** then default sort

                if (tnReportOutput == "N")
                {
                    tcSource.DefaultView.Sort = "dpc";
                }
                if (tnReportOutput == "Ref Acc Group")
                {
                    tcSource.DefaultView.Sort = "RefLedgName,dpc";
                }
                if (tnReportOutput == "S")
                {
                    tcSource.DefaultView.Sort = "ledgdesc";
                }

                DataTable TCTable = new DataTable();
                TCTable = tcSource.DefaultView.ToTable();
                // Mapping uses the sorted copy, so the typed rows and any SMS list follow the
                // chosen sort.
                objExchwiseDrcr = FillExchwiseDrCr(TCTable);

                if (IsSMS)
                {
                    // Only rows whose current balance converts to more than 1 are messaged. Each
                    // one maps contact to mobile number, the row's sms text to content, and dpc to
                    // the client code.
                    var SendList = objExchwiseDrcr.Where(x => Convert.ToDecimal(x.currbal) > 1).Select(y => new SMSSEND
                    { MOBILENO = y.contactvch, CONTENT = y.sms, PARTY = string.Empty, DpPmsCode = y.dpc }).ToList();

                    List<SMSSEND> smslog = null;
                    string outputFileName = string.Empty;
                    if (SendList != null && SendList.Count > 0)
                    {
                        // The sender fills outputFileName through its out parameter; the returned
                        // data and the log are not used further.
                        var Data = new bllSMS(CurrUserObj).bllSMSSENDZIP(1, "", out smslog, out outputFileName, SendList);
                    }
                    else
                        outputFileName = "There is no clients to send SMS";

                    clsZipFile clsFile = new clsZipFile();

                    // A result not starting with "ERR" is passed through as the name. Otherwise a
                    // count summary is built from each entry's sent flag, e.g. 5 entries with 3
                    // sent give "Success - 3 and Failed - 2".
                    if (!outputFileName.Substring(0, 3).Equals("ERR"))
                        clsFile.ZipName = outputFileName;
                    else
                        clsFile.ZipName = string.Format(" {0} SMS Sending to Non dormant clients, Success - {1} and Failed - {2}", SendList.Count, SendList.Where(x => x.sent).Count(), SendList.Where(x => !x.sent).Count());

                    // The SMS path returns before any zip or XML is produced.
                    return clsFile;
                }

                //Compressor Collect to byte
                List<ListContainer> ListofCollectByte = new List<ListContainer>();
                ListofCollectByte = Compressor.AddCollection(
                    // getFinSummaryInformation
                   (Compressor.ExeByte(objExchwiseDrcr)));

                // Compressor Byte into ZIP

                clsZipFile clsZipObj = new clsZipFile();

                clsZipObj = Compressor.Execute(ListofCollectByte, true, false, "");


                // Set ourput path
                tcSource.TableName = "data";

                // single list of all bill count information
                string tcOutputFile = bllBase.getDownloadPath("") + clsZipObj.ZipName.Remove(clsZipObj.ZipName.IndexOf('.')) + ".xml";

                tcSource.WriteXml(tcOutputFile, System.Data.XmlWriteMode.WriteSchema);


                // These three calls release the source table and both lists once the zip and XML
                // are written.
                DisposeDataTable(ref tcSource);
                this.DisposeGenericList<getexchangwisedrcr>(ref objExchwiseDrcr);
                this.DisposeGenericList<ListContainer>(ref ListofCollectByte);

                return clsZipObj;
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

    }
}
