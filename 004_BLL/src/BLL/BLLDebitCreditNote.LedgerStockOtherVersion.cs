/*
 * Turns report DataTables into a model list or into XML files with embedded schema.
 * GetNBFC_LEDGERSTOCK maps each row to a getNBFCLedgerStock item. The two Save methods get a file
 * name from BobApplicationBll._DebitPledgeStatement and write the caller's tables under it. The
 * SPEDI variant also runs a stored procedure inside a dboperationdal transaction and writes that
 * result to a second, derived name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Model;
using System.Linq;
using static BLL.bllBase;

namespace BLL
{
    public partial class BLLDebitCreditNote : BllDisposable
    {
        /// <summary>
        /// Column names differ from property names: CTAG feeds CCLIENTCODE, NDEBIT feeds
        /// NBENSTOCKS, NPLEDGE feeds NOSETTLMENT, NOPENING feeds NTOTALSTOCK, NRATE feeds MARKET
        /// and NVALUE feeds NSTOCKVAL. An empty table yields an empty list.
        /// </summary>
        public List<getNBFCLedgerStock> GetNBFC_LEDGERSTOCK(DataTable passdt)
        {
            var rpt6012 = (from dataRow in passdt.AsEnumerable()
                          select new getNBFCLedgerStock
                          {
                              // Each column check depends only on the table, so a missing column
                              // gives empty text or zero on every row instead of an indexer
                              // exception.
                              CCLIENTCODE = passdt.Columns.Contains("CTAG") ? String(dataRow["CTAG"], true) : "",
                              CSCRIPCODE = passdt.Columns.Contains("CSCRIPCODE") ? String(dataRow["CSCRIPCODE"], true) : "",
                              CSCRIPNAME = passdt.Columns.Contains("CSCRIPNAME") ? String(dataRow["CSCRIPNAME"], true) : "",
                              NBENSTOCKS = passdt.Columns.Contains("NDEBIT") ? Double(dataRow["NDEBIT"]) : 0,
                              NOSETTLMENT = passdt.Columns.Contains("NPLEDGE") ? Double(dataRow["NPLEDGE"]) : 0,
                              NTOTALSTOCK = passdt.Columns.Contains("NOPENING") ? Double(dataRow["NOPENING"]) : 0,
                              NHAIRCUT = passdt.Columns.Contains("NHAIRCUT") ? Double(dataRow["NHAIRCUT"]) : 0,
                              MARKET = passdt.Columns.Contains("NRATE") ? Double(dataRow["NRATE"]) : 0,
                              NSTOCKVAL = passdt.Columns.Contains("NVALUE") ? Double(dataRow["NVALUE"]) : 0
                          }).ToList();

            return rpt6012;
        }
        public void SaveSPEDIFenrofenDataSet(DataTable rdtTTriDebit, string cXMLFileName)
        {
            string cXmlFenrofenFileName1 = cXMLFileName;
            string cXmlFenrofenFileName2 = cXMLFileName; BobApplicationBll bll = new BobApplicationBll();
            string cXmlFenrofenFileName = string.Empty;
            cXmlFenrofenFileName = bll._DebitPledgeStatement(cXmlFenrofenFileName1, cXmlFenrofenFileName2, "", "NSE", "NSE", "", false);

            rdtTTriDebit.TableName = "DataTable3";
            rdtTTriDebit.WriteXml(getDownloadPath("", false) + cXmlFenrofenFileName, XmlWriteMode.WriteSchema);

            // The second name swaps tbl_DEBIT_PLEDGE_STATEMENT for Table. If the generated name
            // lacks that text, it stays unchanged, and the next write replaces the file just
            // written.
            cXmlFenrofenFileName = cXmlFenrofenFileName.Replace("tbl_DEBIT_PLEDGE_STATEMENT", "Table");

            #region report 6060 - Fenrofen- SPEDI - Debit and Pledge

            string cQuery4 = "";
            DataTable rdtTTriDebit1 = null;

            using (dboperationdal _dl = new dboperationdal())
            {
                _dl.BeginTransaction();

                // The same date fills both @cFromDate and @cToDate, so only the current day is
                // covered, across client codes 0 through ZZZZZZZZ.
                cQuery4 = string.Format(@"EXEC Usp_Rpt_Debit_Pledge_FENROFEN_SPEDI @cFromDate='{0}' ,@cToDate = '{0}' ,
                                                     @cDPId = '0',@cClientCodeFrom='0',@cClientcodeTo='ZZZZZZZZ'",
                                                     DateTimenow.ToString("yyyy-MM-dd"));

                rdtTTriDebit1 = _dl._db.GetDataTable(cQuery4, _dl._oTransaction);

                rdtTTriDebit1.TableName = "Table1";
                rdtTTriDebit1.WriteXml(getDownloadPath("", false) + cXmlFenrofenFileName, XmlWriteMode.WriteSchema);

                // The commit is reached only after the XML write succeeds. An earlier exception
                // leaves the method before FinalCommit.
                _dl.FinalCommit();
            }
            #endregion
        }

        public void SaveDebitPledgeDataSet(DataTable rdtDebitPledge, DataTable rdtTTriDebit, string cXMLFileName)
        {
            string cXmlFenrofenFileName1 = cXMLFileName;
            string cXmlFenrofenFileName2 = cXMLFileName; BobApplicationBll bll = new BobApplicationBll();
            string cXmlFenrofenFileName = string.Empty;
            cXmlFenrofenFileName = bll._DebitPledgeStatement(cXmlFenrofenFileName1, cXmlFenrofenFileName2, "", "NSE", "NSE", "", false);

            // The table names DataTable1 and DataTable2 are set before the write and appear in
            // the XML.
            rdtDebitPledge.TableName = "DataTable1";
            rdtTTriDebit.TableName = "DataTable2";
            DataSet dsDebitPledge = new DataSet();
            // Copies are added because a DataTable can belong to only one DataSet. The renaming
            // above still changes the caller's own tables.
            dsDebitPledge.Tables.Add(rdtDebitPledge.Copy());
            dsDebitPledge.Tables.Add(rdtTTriDebit.Copy());
            dsDebitPledge.WriteXml(getDownloadPath("", false) + cXmlFenrofenFileName, XmlWriteMode.WriteSchema);
        }
    }
}
