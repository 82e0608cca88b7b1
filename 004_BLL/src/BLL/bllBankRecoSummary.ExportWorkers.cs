/*
 * Loads and exports bank reconciliation data from nested worker classes of bllBankRecoSummary.
 * ChunkedExportWorker.LoadStep maps one result table per step number into its own field through
 * the owner's mapping methods. RunExport writes selected tables of a DataSet to XML files, first
 * replacing that DataSet with a freshly fetched one when the fast export method is chosen.
 * MultiExchangeWorker works per request key: FetchBankreco fills a table slot,
 * ExportCommodityFunds writes that table to XML and fetches client funds from it, and ZipCsvFiles
 * exports every table to CSV and zips the files. Each step handler writes an error file naming the
 * failing step before rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ComponentModel;
using DAL;
using Model;
using System.IO;
using static Model.clsDateTime;
using Microsoft.VisualBasic;
using Reports;

namespace BLL
{
    public partial class bllBankRecoSummary : BllDisposable
    {
        private sealed partial class ChunkedExportWorker
        {
            /// <summary>
            /// The state argument must be a boxed int from 0 to 13, or the unboxing throws; other
            /// numbers match no case and do nothing. Each step reads one table by key and writes a
            /// different field.
            /// </summary>
            internal void LoadStep(object state)
            {
                int step = (int)state;
                try
                {
                    ExportContext context = Context.Context;
                    var bankParam = context.Parameters;
                    bllBankRecoSummary owner = context.Owner;
                    DataSet data = Context.Data;

                    switch (step)
                    {
                        case 0:
                            // Steps 0, 1, 3 and 4 run only when tnViewOnlyAloc is 0 and otherwise
                            // leave their field unchanged; steps 2 and 5 to 12 always run.
                            if (bankParam.tnViewOnlyAloc == 0)
                                Allocations = owner.LoadSegregationAllocations(data.Tables[StringTable.Get(440219)]);
                            break;
                        case 1:
                            if (bankParam.tnViewOnlyAloc == 0)
                                PreviousAllocations = owner.MapSegregationAllocationsA(data.Tables[StringTable.Get(444314)]);
                            break;
                        case 2:
                            PledgeAllocations = owner.MapSegregationAllocationsB(data.Tables[StringTable.Get(445803)]);
                            break;
                        case 3:
                            if (bankParam.tnViewOnlyAloc == 0)
                                CashCollateralAllocations = owner.MapSegregationAllocationsC(data.Tables[StringTable.Get(446866)]);
                            break;
                        case 4:
                            if (bankParam.tnViewOnlyAloc == 0)
                                BufferedRows = owner.MapSegregationAllocationsD(data.Tables[StringTable.Get(447726)]);
                            break;
                        case 5:
                            SortedRows = owner.MapSegregationAllocationsE(data.Tables[StringTable.Get(448494)]);
                            break;
                        case 6:
                            FilteredRows = owner.MapSegregationAllocationsF(data.Tables[StringTable.Get(449425)]);
                            break;
                        case 7:
                            MergedAllocations = owner.MapAllSegregationAllocations(data.Tables[StringTable.Get(450792)]);
                            break;
                        case 8:
                            DashRows = owner.MapCommSegAllDashboard(data.Tables[StringTable.Get(451474)]);
                            break;
                        case 9:
                            ExtraAllocations = owner.MapTransferAllocations(data.Tables[StringTable.Get(452904)]);
                            break;
                        case 10:
                            ExportRows = owner.MapDefaultAllocations(data.Tables[StringTable.Get(454405)]);
                            break;
                        case 11:
                            SummaryBreakups = owner.MapSumLedgerBankRecoups(data.Tables[StringTable.Get(455832)]);
                            break;
                        case 12:
                            EnhancedRecords = owner.MapEnhancedCashReconciliations(data.Tables[StringTable.Get(456114)]);
                            break;
                        case 13:
                            // Unlike the other steps, this one builds a zip from the whole DataSet
                            // rather than one table, and only when tnGlobalcsv converts to 1.
                            if (Convert.ToInt32(bankParam.tnGlobalcsv) == 1)
                            {
                                ZipArchive = owner.BuildBankRecoZip(data, bankParam, FileName);
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // The step number goes into both the error file's path format and its message.
                    // The bare throw rethrows the original exception with its stack trace.
                    File.WriteAllText(string.Format(StringTable.Get(1181249), bllBase.getDownloadPath("", false), step, bllBase.getFileName()), string.Format(StringTable.Get(456194), step, ex.Message));
                    throw;
                }
            }

            /// <summary>
            /// The DoWork argument must be a List&lt;object&gt; holding a modUser at index 0 and a
            /// DataSet at index 1; any other argument fails on the cast or the null list.
            /// </summary>
            internal void RunExport(object sender, DoWorkEventArgs e)
            {
                List<object> args = e.Argument as List<object>;
                modUser user = (modUser)args[0];
                DataSet data = (DataSet)args[1];
                var bankParam = Context.Context.Parameters;

                // On the fast path the allocation table is handed to the data layer and its
                // returned DataSet replaces the local one, so every later lookup in this method
                // reads the replacement. That whole DataSet is also written to XML.
                if (Convert.ToInt32(bankParam.tnFastExportMethod) == 1 && data.Tables[StringTable.Get(440219)] != null)
                {
                    data = new dalBankRecoSummary(user).Exportcommonsegregationallocation(bankParam.tdRecouptodate, "", "", Convert.ToInt32(bankParam.tnNewformat), bankParam.tcOption, Convert.ToInt32(bankParam.tnFastExportMethod), data.Tables[StringTable.Get(440219)], FileName, Convert.ToInt32(bankParam.tnTimebasedsegregation));
                    XmlFileWriter.DataSetToXml(data, StringTable.Get(470441) + FileName);
                }

                // This block runs only when the table exists and the user's licence value equals a
                // fixed string.
                if (data.Tables[StringTable.Get(447726)] != null && user.lcLicVal == StringTable.Get(464611))
                {
                    XmlFileWriter.DataTableToXml(data.Tables[StringTable.Get(447726)], StringTable.Get(464655) + FileName, false);
                    // The table found under one key is renamed to another key, so later lookups by
                    // that key resolve to this table. The table already holding the target name is
                    // first given a unique name. The rename throws if the first table is missing.
                    data.Tables[StringTable.Get(447726)].TableName = Guid.NewGuid().ToString();
                    data.Tables[StringTable.Get(38718)].TableName = StringTable.Get(447726);
                }

                // After the allocation table is saved to AllocationXmlPath, the table at position
                // 4 is renamed by position, whatever its name; a DataSet with fewer than five
                // tables throws here.
                if (data.Tables[StringTable.Get(440219)] != null)
                {
                    XmlFileWriter.DataTableToXml(data.Tables[StringTable.Get(440219)], AllocationXmlPath, false);
                    data.Tables[4].TableName = StringTable.Get(1181302);
                }

                DataTable allAllocations = data.Tables[StringTable.Get(450792)];
                DataTable transfers = data.Tables[StringTable.Get(452904)];
                // When the merged allocation table has rows, transfer rows are merged into it with
                // preserveChanges true, and transfer columns it lacks are dropped. AcceptChanges
                // then marks all rows unchanged. Otherwise the transfers alone go to the same
                // MergedXmlPath, and if both tables are missing nothing is written.
                if (allAllocations != null && allAllocations.Rows.Count > 0)
                {
                    if (transfers != null)
                    {
                        allAllocations.Merge(transfers, true, MissingSchemaAction.Ignore);
                        allAllocations.AcceptChanges();
                    }
                    XmlFileWriter.DataTableToXml(allAllocations, MergedXmlPath, false);
                }
                else
                {
                    if (transfers != null)
                        XmlFileWriter.DataTableToXml(transfers, MergedXmlPath, false);
                }

                // The local DataSet is cleared and disposed. On the fast path this is the
                // replacement, so the DataSet passed in the argument list is not cleared here.
                data.Clear();
                data.Dispose();
                data = null;

                // The sender must be a BackgroundWorker, or the unsubscribe throws. Removing
                // DoWorkHandler before disposing detaches this object from the worker.
                BackgroundWorker bw = sender as BackgroundWorker;
                bw.DoWork -= DoWorkHandler;
                bw.Dispose();
            }
        }

        /// <summary>
        /// The lists are parallel and addressed by position in RequestKeys, so each must already
        /// hold a slot for every key. The step methods assign by index, and List indexers throw on
        /// a missing slot.
        /// </summary>
        private sealed class MultiExchangeWorker
        {
            public List<string> FileNames;
            /// <summary>
            /// Each key is split on its first colon: the part before feeds the fetch and the part
            /// after names the XML and CSV output. For example, "A : B" gives "A" and "B" after
            /// Trim.
            /// </summary>
            public string[] RequestKeys;
            public List<DataTable> BankrecoTables;
            public List<DataTable> ClientFundTables;
            public ExportContext Parameters;
            public Action<object> FetchStep;
            public Action<object> ExportStep;

            /// <summary>
            /// The state is the boxed index of the request key to fetch. The result goes into
            /// BankrecoTables at that index, and the raw key is kept in FileNames for later naming.
            /// </summary>
            internal void FetchBankreco(object state)
            {
                int index = (int)state;
                try
                {
                    var BankParam = Parameters.Parameters;
                    FileNames[index] = RequestKeys[index];
                    string[] tableernalam1 = RequestKeys[index].Split(':');

                    // Only the first comma-separated value of tnAngleselection is used, so "2,5"
                    // passes 2. The last-but-one argument is fixed at 0.
                    BankrecoTables[index] = (new dalBankRecoSummary(Parameters.Owner.CurrUserObj)).BankrecoSummary(BankParam.tdRecouptodate, Convert.ToInt32(BankParam.tnRecomade), BankParam.tcOption, Convert.ToInt32(BankParam.tnAngleselection.Split(',')[0]), Convert.ToInt32(BankParam.tnIncludemarginaccount), Convert.ToInt32(BankParam.tnReconciledbalanceonly), Convert.ToInt32(BankParam.tnIncludebenmarginaccount), Convert.ToDateTime(BankParam.tdMarketdate), Convert.ToInt32(BankParam.tnInExAsVal), tableernalam1[0].Trim(), BankParam.tcReportingexchangecode, Convert.ToInt32(BankParam.tnExcludecustodian), BankParam.tcReportingexchangesegment, Convert.ToInt32(BankParam.tnIncludebentopoolstk), Convert.ToDateTime(BankParam.tdBentopoolstartdate), Convert.ToDateTime(BankParam.tdBentopoolenddate), Convert.ToInt32(BankParam.tnIncludecashcollateral), Convert.ToInt32(BankParam.tnIncludeInstclient), Convert.ToInt32(BankParam.tnExcludebill), Convert.ToInt32(BankParam.tnExcludePro), BankParam.tcOtherchargecode, BankParam.tcClearingcode, BankParam.tcTurnovercode, BankParam.tcExchangefilter, Convert.ToInt32(BankParam.tnDaytodaypledge), BankParam.tcCommodityfirmnumber, BankParam.PreFinancialYear, Convert.ToInt32(BankParam.tnMg13varfile), Convert.ToInt32(BankParam.tnOnlyUccRegistered), Convert.ToInt32(BankParam.tnGrossDebtorsCreditors), Convert.ToInt32(BankParam.tnIncludeccpledgestocks), 0, Convert.ToInt32(BankParam.tnIncludefdbg));
                }
                catch (Exception ex)
                {
                    File.WriteAllText(string.Format(StringTable.Get(1181249), bllBase.getDownloadPath("", false), index, bllBase.getFileName()), string.Format(StringTable.Get(456194), index, ex.Message));
                    throw;
                }
            }

            /// <summary>
            /// This step reads BankrecoTables at the same index, so FetchBankreco must have run for
            /// that index first. A new GUID in the XML name keeps repeated exports for the same key
            /// from sharing a file.
            /// </summary>
            internal void ExportCommodityFunds(object state)
            {
                int index = (int)state;
                try
                {
                    string[] key = RequestKeys[index].Split(':');
                    string xmlName = key[1].Trim() + StringTable.Get(31326) + Guid.NewGuid().ToString();
                    XmlFileWriter.DataTableToXml(BankrecoTables[index], xmlName, true);

                    // Client funds are fetched only for a non-empty table, and the data layer gets
                    // the full path to the XML just written. Otherwise the ClientFundTables slot
                    // keeps its previous value.
                    if (BankrecoTables[index] != null && BankrecoTables[index].Rows.Count > 0)
                        ClientFundTables[index] = new dalBankRecoSummary(Parameters.Owner.CurrUserObj).ExportCommodityclientfunds(bllBase.getDownloadPath("", false) + xmlName + StringTable.Get(14615), Parameters.Parameters.tdRecouptodate, key[1].Trim());
                }
                catch (Exception ex)
                {
                    File.WriteAllText(string.Format(StringTable.Get(1181249), bllBase.getDownloadPath("", false), index, bllBase.getFileName()), string.Format(StringTable.Get(456194), index, ex.Message));
                    throw;
                }
            }

            /// <summary>
            /// The loop runs over BankrecoTables.Count and reads FileNames at the same index, so
            /// FileNames needs at least as many entries. Each export writes its CSV name into
            /// Parameters.FirstValue through the out parameter; the name is read straight after,
            /// before the next pass overwrites it.
            /// </summary>
            internal void ZipCsvFiles(object sender, DoWorkEventArgs e)
            {
                var PramDwldQdata = Parameters.Parameters;
                List<string> csvWithPath = new List<string>();

                for (int i = 0; i < BankrecoTables.Count; i++)
                {
                    Parameters.Owner.ExportReconciliationSummary(BankrecoTables[i], PramDwldQdata.tcCsvName, PramDwldQdata.tcOption, PramDwldQdata.tcOperation, Convert.ToInt32(PramDwldQdata.tnEquiteOrComm), PramDwldQdata.tdRecouptodate, FileNames[i].Split(':')[1], out Parameters.FirstValue);
                    csvWithPath.Add(bllBase.getDownloadPath("", false) + Parameters.FirstValue + ".csv");
                }

                //zip excel and download
                clsZipFile tt = Compressor.createZip(Parameters.SecondValue + ".zip", csvWithPath.ToArray());
            }
        }

        private sealed partial class DailyDateRangeWorker
        {
            /// <summary>
            /// Dates and Tables sit beside the shared ExportContext, and Step is a delegate with
            /// the same object-state shape as LoadStep and the fetch steps above.
            /// </summary>
            public List<DateTime> Dates;
            public List<DataTable> Tables;
            public ExportContext Context;
            public Action<object> Step;
        }
    }
}
