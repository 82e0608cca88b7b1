/*
 * Maps SEBI annexure rows from the data layer into model objects, and starts background exports of
 * financial statement and demat data to disk. getSebiAnnexure runs synchronously and returns the
 * mapped list. The two export methods each hand their work to a BackgroundWorker and return before
 * any file is written. Both exports share state through Globals: when Globals.fillExportData is 1
 * they first reload the cached data from the database, otherwise they write whatever is already
 * cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using DAL;
using System.Net.NetworkInformation;
using static BLL.bllBase;

namespace BLL
{
    public partial class BLLClientLedger: BllDisposable
    {
        /// <summary>
        /// Gets the SEBI annexure list
        /// </summary>
        /// <param name="Dt1">FromDate</param>
        /// <param name="Dt2">ToDate</param>
        /// <returns></returns>
        public List<Model.SebiAnnexure> getSebiAnnexure(DateTime Dt1, DateTime Dt2, string cBranchCode, int nGroup, bool lCons, string ClientCode)
        {
            // The whole result table is loaded in one call, and each row becomes one SebiAnnexure.
            DataTable dt = new DAL.DALClientLedger(CurrUserObj).getSebiAnnexure(Dt1, Dt2, cBranchCode, nGroup, lCons, ClientCode);
            List<Model.SebiAnnexure> lDObj;
            // The first group of amounts is rounded to two places and then made absolute, so
            // -1234.567 becomes 1234.57 and the sign is lost. The values read through
            // BLLConverter.GetDouble are neither rounded nor made absolute. transactionDate and
            // SettPayout come from the date parameters as dd/MM/yyyy, so they are the same on
            // every row.
            lDObj = (from DataRow DtRow in dt.Rows
                     select new Model.SebiAnnexure()
                     {
                         // ClientCode is filled from the BRANCH_CD column.
                         ClientCode = String(DtRow["BRANCH_CD"], true),
                         NNSEOSOBL = Math.Abs(Math.Round(Double(DtRow["NNSEOSOBL"]), 2)),
                         NNSEFOSOBL = Math.Abs(Math.Round(Double(DtRow["NNSEFOSOBL"]), 2)),
                         NNSECUROSOBL = Math.Abs(Math.Round(Double(DtRow["NNSECUROSOBL"]), 2)),
                         NOTHEROSOBL = Math.Abs(Math.Round(Double(DtRow["NOTHEROSOBL"]), 2)),
                         NNSET1BAL = Math.Abs(Math.Round(Double(DtRow["NNSET1BAL"]), 2)),
                         NNSEFT1BAL = Math.Abs(Math.Round(Double(DtRow["NNSEFT1BAL"]), 2)),
                         NNSECURT1BAL = Math.Abs(Math.Round(Double(DtRow["NNSECURT1BAL"]), 2)),
                         NOTHERT1BAL = Math.Abs(Math.Round(Double(DtRow["NOTHERT1BAL"]), 2)),
                         NNSESPAN = Math.Abs(Math.Round(Double(DtRow["NNSESPAN"]), 2)),
                         NNSEFSPAN = Math.Abs(Math.Round(Double(DtRow["NNSEFSPAN"]), 2)),
                         NNSECURSPAN = Math.Abs(Math.Round(Double(DtRow["NNSECURSPAN"]), 2)),
                         NOTHERSPAN = Math.Abs(Math.Round(Double(DtRow["NOTHERSPAN"]), 2)),
                         NNSETURN = Math.Abs(Math.Round(Double(DtRow["NNSETURN"]), 2)),
                         NNSEFTURN = Math.Abs(Math.Round(Double(DtRow["NNSEFTURN"]), 2)),
                         NSECURTURN = Math.Abs(Math.Round(Double(DtRow["NSECURTURN"]), 2)),
                         NOTHERTURN = Math.Abs(Math.Round(Double(DtRow["NOTHERTURN"]), 2)),
                         NFUTURESETTLE = Math.Abs(Math.Round(Double(DtRow["NFUTURESETTLE"]), 2)),
                         transactionDate = Dt1.ToString("dd/MM/yyyy"),
                         SettPayout = Dt2.ToString("dd/MM/yyyy"),
                         UNENCUMBEDR = BLLConverter.GetDouble(DtRow, "unencumbered"),
                         UNENCUMBECR = BLLConverter.GetDouble(DtRow, "unencumbered_coll"),
                         NCURBALANCE = BLLConverter.GetDouble(DtRow, "NCURBALANCE"),
                         NCURBALANCEDR = BLLConverter.GetDouble(DtRow, "NCURBALANCEDR"),
                         NCURBALANCECR = BLLConverter.GetDouble(DtRow, "NCURBALANCECR"),
                         nNse50span = BLLConverter.GetDouble(DtRow, "NNSE50SPAN"),
                         nNsef50span =BLLConverter.GetDouble(DtRow, "NNSEF50SPAN"),
                         nNsecur50span = BLLConverter.GetDouble(DtRow, "NNSECUR50SPAN"),
                         nOther50span = BLLConverter.GetDouble(DtRow, "NOTHER50SPAN"),
                         NBALANCEMARGIN = BLLConverter.GetDouble(DtRow, "NBALANCEMARGIN"),
                         NTOTALOSOBL = BLLConverter.GetDouble(DtRow, "NTOTALOSOBL"),
                         NTOTALSTOCKPAYIN = BLLConverter.GetDouble(DtRow, "NTOTALSTOCKPAYIN"),
                         NTOTAL50SPAN = BLLConverter.GetDouble(DtRow, "NTOTAL50SPAN"),
                         NTOTALSPAN = BLLConverter.GetDouble(DtRow, "NTOTALSPAN"),
                         NMARGIN = BLLConverter.GetDouble(DtRow, "AMOUNT")

                     }).ToList();
            // An empty table gives an empty list, not null.
            return lDObj;
        }
        #region Write XMLFile
        /// <summary>
        /// Starts a background write of the financial statement XML. The sort, filter and branch
        /// name parameters are not passed on, because the query gets empty strings for them.
        /// </summary>
        public void GetFinStatementXml(DateTime p_dFromdate, DateTime p_dToDate, string p_cBranchList, Int16 p_nGroupBy, bool p_bHideFullyPaid,
                        int p_nGroupType, int p_nSmResetType, int p_nconsolidated, string p_cSortField, string p_cSortType, string p_cFilter,
                        string p_Branchname)
        {
            // The method returns as soon as the work is queued, so callers cannot tell from this
            // call when the file exists.
            System.ComponentModel.BackgroundWorker backgroundWorker = new System.ComponentModel.BackgroundWorker();
            backgroundWorker.DoWork += delegate (object o, System.ComponentModel.DoWorkEventArgs ae)
            {
                {
                    // Only when the flag is 1 is the DataSet reloaded. Otherwise the DataSet
                    // cached by an earlier call is written as it is.
                    if (Globals.fillExportData == 1)
                        Globals.dstFinancialState = new DALClientLedger(CurrUserObj).getFinancialStatement(p_dFromdate, p_dToDate, p_cBranchList,
                            p_nGroupBy, p_bHideFullyPaid, p_nGroupType, p_nSmResetType, p_nconsolidated, "", "", "",
                            "");
                    // The file name has a fixed suffix, so every call overwrites the same file
                    // under the download path's xmlfiles folder. WriteSchema embeds the schema so
                    // that column types survive a later read.
                    Globals.dstFinancialState.WriteXml(string.Format(@"{0}\xmlfiles\Financialstatement{1}.xml", getDownloadPath("", false), "_CON_ZERO_SORT"), XmlWriteMode.WriteSchema);
                }
            };
            backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Starts a background export of the demat list, with the same caching rule as the
        /// financial statement export.
        /// </summary>
        public void GetDematListXml(DateTime pFromDate, DateTime ptodate, string p_cBranchCode, Int16 p_nBranchGroup, int p_nGroupType, int p_nGroupBy, string p_cSortFiled, string p_cSortType, string p_cfilter, string p_searchtext)
        {
            System.ComponentModel.BackgroundWorker backgroundWorker = new System.ComponentModel.BackgroundWorker();
            backgroundWorker.DoWork += delegate (object o, System.ComponentModel.DoWorkEventArgs ae)
            {
                {
                    // Only when the flag is 1 is the table reloaded with empty sort, filter and
                    // search values. Otherwise the previously cached table is exported.
                    if (Globals.fillExportData == 1)
                        Globals.dtDematList = new DALClientLedger(CurrUserObj).getDemat(pFromDate, ptodate, p_cBranchCode, p_nBranchGroup, p_nGroupType, p_nGroupBy, "", "", "", "");
                    // The requested date range is recorded in DatesDemat.ini next to the export.
                    // DateTime.ToString uses the current culture's format.
                    XmlFileWriter.FileWrite("DatesDemat.ini", "DematListXmlFromDate=" + pFromDate.ToString());
                    XmlFileWriter.FileWrite("DatesDemat.ini", "DematListXmlToDate=" + ptodate.ToString());
                    XmlFileWriter.FileWrite("DatesDemat.ini", "DematListXmlToDate=" + ptodate.ToString());
                    // Writes the cached table, whether it was just reloaded or not, to Demat.xml.
                    XmlFileWriter.DataTableToXml(Globals.dtDematList, "Demat.xml", true);
                }
            };
            // Returns immediately, while the data load and file writes run on a worker thread.
            backgroundWorker.RunWorkerAsync();
        }
        #endregion
    }
}
