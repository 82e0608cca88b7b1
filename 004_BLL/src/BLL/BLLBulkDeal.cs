/*
 * Builds bulk-deal and lien exports for one user. DAL queries return DataTables, which are mapped
 * into LienFundSC lists and then passed to compressors or XML writers to produce XML, zip or text
 * outputs. BulkExport branches on whether a cash settlement filter is given: with one, it writes
 * the mapped rows to an XML file before calling the DAL export; without one, it zips the file the
 * DAL export returns. getBulkdealdetails and getExchangeOfDate return compressed result sets, and
 * getBulkdealdetailsDosFile zips a text report. DAL and report objects are created inside each
 * call, and the stored user is the only instance state the class holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using System.Data;
using Reports;
using DAL;
using static BLL.bllBase;

    namespace BLL
{
    /// <summary>
    /// Each method creates its own DAL or report object from the stored user, so no query object
    /// outlives a call.
    /// </summary>
    public class BLLBulkDeal : BllDisposable
    {
        #region Constructor
        /// <summary>
        /// This user is passed to every DAL and report object built later, and it supplies the
        /// company name and financial year for the text report.
        /// </summary>
        public BLLBulkDeal(Model.modUser CurrUser)
        {
            this.CurrUserObj = CurrUser;
        }
        #endregion
        #region properties
        private Model.modUser CurrUserObj { get; set; }
        #endregion
        public string BulkExport(string lcCashSettFilter, double lnBulkPerc, string lcMainString, string lcSubstring, DateTime ldTranDate)
        {
            var dt = new DataTable();
            string FileName = string.Empty;
            var XmlFileName = string.Empty;
            List<Model.LienFundSC> tblReportdetails = new List<Model.LienFundSC>();
            // Rows are fetched only when the filter differs from Literal.Empty; otherwise
            // tblReportdetails stays an empty list and no query runs here.
            if (lcCashSettFilter != Literal.Empty)
            {
                dt = new DAL.DALBulkDeal(CurrUserObj).getBulkdealdetails(lcCashSettFilter, lnBulkPerc, lcMainString, lcSubstring, 1);
                tblReportdetails = FillBulkDealDetails(dt);
            }
            // With no filter, lcSubstring is reused as the file name handed to the DAL export.
            // With a filter, a new GUID under the download folder gives each call a distinct XML
            // file name.
            if (lcCashSettFilter == Literal.Empty)
            {
                FileName = lcSubstring;
                XmlFileName = getDownloadPath();
            }
            else
            {
                FileName = getDownloadPath() + Literal.BackSlash + Guid.NewGuid().ToString();
                XmlFileName = getDownloadPath();
            }
            if (lcCashSettFilter != Literal.Empty)
            {
                // The XML is written with its schema before the DAL export call below, which
                // receives the same FileName.
                var newtbl = XmlFileWriter.ListToDataTable(tblReportdetails);
                newtbl.TableName = Literal.BackSlash;
                newtbl.WriteXml(FileName, XmlWriteMode.WriteSchema);
            }

            // Without a filter, the path returned by the DAL is zipped into ExportPath under a
            // generated name, and the zip path is returned. With a filter, the DAL's return value
            // is passed straight back.
            if (lcCashSettFilter == Literal.Empty)
            {
                string zipfile = new DAL.DALBulkDeal(CurrUserObj).BulkExport(FileName, XmlFileName, ldTranDate, lcCashSettFilter, lcMainString);
                var ZipFileName = ExportPath + Literal.FwdSlash + getFileName();
                var result = Compressor.createZip(ZipFileName, new string[] { zipfile });
                return ZipFileName;
            }
            else
                return new DAL.DALBulkDeal(CurrUserObj).BulkExport(FileName, XmlFileName, ldTranDate, lcCashSettFilter, lcMainString);//ime3-41780
        }
        /// <summary>
        /// Wraps one file into a zip under ExportPath, named by getFileName, and returns the zip
        /// path rather than the createZip result.
        /// </summary>
        public string CreateBulkZip(string FilePath)
        {
            string ZipFileName = ExportPath + Literal.FwdSlash + getFileName();
            var result = Compressor.createZip(ZipFileName, new string[] { FilePath });
            return ZipFileName;
        }
        public Model.clsZipFile getBulkdealdetails(string lcCashSettFilter, double lnBulkPerc, string lcMainString, string lcSubstring)
        {
            int lncommJD = 1;
            var dt = new DataTable();
            dt = new DAL.DALBulkDeal(CurrUserObj).getBulkdealdetails(lcCashSettFilter, lnBulkPerc, lcMainString, lcSubstring, lncommJD);
            // An empty, non-null result raises Literal.MsgcommonASPTrades, so the caller gets that
            // message instead of an empty export.
            if (dt != null && dt.Rows.Count == 0)

                throw (new Exception(Literal.MsgcommonASPTrades));//imp-41641
            // For the SearchLienMnlTr search, the raw table with all its columns is written
            // through DefaultView to a GUID-named XML file and zipped by ServerZip. Every other
            // search is mapped through FillBulkDealDetails and packed by Compressor.Execute.
            if (lcMainString == Literal.SearchLienMnlTr)//imp-41625 
            {
                string XMLFilename = "";
                XMLFilename = Guid.NewGuid().ToString();
                XmlFileWriter.DataTableToXml(dt.DefaultView.ToTable(), XMLFilename, true);
                return ServerZip.fnZipData(XMLFilename);
            }
            else
                return Compressor.Execute(FillBulkDealDetails(dt), true, false, "");
        }
        public clsZipFile getExchangeOfDate(DateTime tdTransactiondate)
        {
            DataTable dtExchange = null;
            int tnAction = 0, tnAction1 = 7;
            string tcUserId = string.Empty, tcCompanyCode = string.Empty;
            int tnPkId = 0;
            // Fetches settlement master rows for the given date; the action codes, the blank user
            // and company, and the zero key are passed unchanged.
            dtExchange = new DAL.dalLDClassLibrary(CurrUserObj).getSettlementmaster(tnAction, tnAction1, tcUserId, tcCompanyCode, tnPkId, tdTransactiondate, true);
            List<LienFundSC> tblReport = FillExchange(dtExchange);
            // Book type codes DL, IL and CL are dropped after mapping, so a row with CBOOKTYPECODE
            // "DL" never reaches the output, while any other code, including an empty one, is
            // kept.
            var filteredResults = tblReport.Where(c => (c.CBOOKTYPECODE != "DL") && (c.CBOOKTYPECODE != "IL") && (c.CBOOKTYPECODE != "CL")).ToList();
            return Compressor.Execute(filteredResults, true, false, "");
        }
        /// <summary>
        /// Maps five settlement columns per row; a missing column makes the DataRow indexer throw,
        /// so the query must return all five.
        /// </summary>
        public List<LienFundSC> FillExchange(DataTable tblSett)
        {
            List<Model.LienFundSC> obj = null;
            obj = tblSett.Rows.Cast<DataRow>().Select(dr => new Model.LienFundSC
            {
                CEXCHCODE = String(dr["CEXCHCODE"]),
                CBOOKTYPECODE = String(dr["CBOOKTYPECODE"]),
                CBOOKTYPE = String(dr["CBOOKTYPE"]),
                COPERATION = String(dr["Coperation"]),
                NVALLAN = String(dr["Nvallan"])
            }).ToList();
            return obj;
        }
        public List<Model.LienFundSC> FillBulkDealDetails(DataTable dt)
        {
            // lnSrNo is captured by the lambda and incremented as ToList enumerates the rows in
            // table order, so rows get SRNO 1, 2, 3 and so on, and each call restarts at 1.
            var lnSrNo = 1;
            List<Model.LienFundSC> obj = new List<Model.LienFundSC>();
            // TRADEDQTY, TRDPERC and WAP add the purchase and sale sides. For example, Npurchqty
            // 500 and Nsalesqty 0 give TRADEDQTY 500 and CBUYSELL "B". Purchase is checked first,
            // so a row with both quantities non-zero is "B", and a row with both zero gets "".
            // Trdate must convert to a DateTime and is reformatted as dd/MM/yyyy. Columns tested
            // with Columns.Contains are optional and become "" when absent; the first group also
            // turns a null from String into "", while the hierarchy code and name columns keep
            // String's result as is.
            obj = dt.Rows.Cast<DataRow>().Select(dr => new Model.LienFundSC
            {
                SRNO = lnSrNo++,
                TRDATE = String(Convert.ToDateTime(dr["Trdate"]).ToString("dd/MM/yyyy")),
                CCLIENTCODE = String(dr["Cclientcode"]),
                CCLIENTNAME = String(dr["Cclientname"]),
                CTERMCODE = String(dr["Ctermcode"]),
                CFAMILYCODE = String(dr["CFAMILYcode"]),
                CSUBCODE = String(dr["Csubcode"]),
                BANKBRANCH = String(dr["BankBranch"]),
                CSUBFAMILY = String(dr["Csubfamily"]),
                CDEALERCODE = String(dr["Cdealercode"]),
                CTEAMLEADER = String(dr["Cteamleader"]),
                CINTRODUCERCODE = String(dr["Cintroducercode"]),
                CRELATIONSHIPCODE = String(dr["Crelationshipcode"]),
                CSCRIPCODE = String(dr["Cscripcode"]),
                CSCRIPNAME = String(dr["Cscripname"]),
                CEXCHCODE = String(dr["Cexchcode"]),
                CBOOKTYPECODE = String(dr["Cbooktypecode"]),
                CBOOKTYPE = String(dr["Cbooktype"]),

                NVALLAN = String(dr["Nvallan"]),
                NISSUESIZE = Double(dr["Nissuesize"]),
                NPURCHASEWAP = Double(dr["Npurchasewap"]),
                NPURCHQTY = Double(dr["Npurchqty"]),
                NPURISSUEPER = Double(dr["Npurissueper"]),
                NSALISSUEPER = Double(dr["Nsalissueper"]),
                NSALESWAP = Double(dr["Nsaleswap"]),
                NSALESQTY = Double(dr["Nsalesqty"]),
                TRADEDQTY = Double(dr["Npurchqty"]) + Double(dr["Nsalesqty"]),
                TRDPERC = Double(dr["Npurissueper"]) + Double(dr["Nsalissueper"]),
                WAP = Double(dr["Nsaleswap"]) + Double(dr["Npurchasewap"]),
                CBUYSELL = Double(dr["Npurchqty"]) != 0 ? "B" : ((Double(dr["Nsalesqty"]) != 0) ? "S" : ""),
                CROCODE = dt.Columns.Contains("Crocode") ? String(dr["Crocode"])??"":"",
                CRONAME = dt.Columns.Contains("croname") ? String(dr["croname"])??"":"",
                CZOCODE = dt.Columns.Contains("Czocode") ? String(dr["Czocode"])??"":"",
                CZONAME = dt.Columns.Contains("Czoname") ? String(dr["Czoname"])??"":"",
                CBRANCHNAME = dt.Columns.Contains("Cbranchname") ? String(dr["Cbranchname"])??"":"",
                CFAMILY = dt.Columns.Contains("Cfamilyname") ? String(dr["Cfamilyname"])??"":"",
                CSUBFAMILYNAME = dt.Columns.Contains("Csubfamilyname") ? String(dr["Csubfamilyname"])??"":"",
                CTEAMLEADERNAME = dt.Columns.Contains("CTeamName") ? String(dr["CTeamName"])??"":"",
                CINTRODUCERNAME = dt.Columns.Contains("Cintroducername") ? String(dr["Cintroducername"])??"":"",
                CRELATIONSHIPNAME = dt.Columns.Contains("Crelationname") ? String(dr["Crelationname"])??"":"",
                CDEALERNAME = dt.Columns.Contains("Cdealername") ? String(dr["Cdealername"])??"":"",
                Cnationalheadcode = dt.Columns.Contains("Cnationalheadcode") ? String(dr["Cnationalheadcode"]) : "",
                Cnationalheadname = dt.Columns.Contains("Cnationalheadname") ? String(dr["Cnationalheadname"]) : "",
                Cregionalheadcode = dt.Columns.Contains("Cregionalheadcode") ? String(dr["Cregionalheadcode"]) : "",
                Cregionalheadname = dt.Columns.Contains("Cregionalheadname") ? String(dr["Cregionalheadname"]) : "",
                Cregionalmanagercode = dt.Columns.Contains("Cregionalmanagercode") ? String(dr["Cregionalmanagercode"]) : "",
                Cregionalmanagername = dt.Columns.Contains("Cregionalmanagername") ? String(dr["Cregionalmanagername"]) : "",
                Careamanagercode = dt.Columns.Contains("Careamanagercode") ? String(dr["Careamanagercode"]) : "",
                Careamanagername = dt.Columns.Contains("Careamanagername") ? String(dr["Careamanagername"]) : "",
                Cbranchmanagercode = dt.Columns.Contains("Cbranchmanagercode") ? String(dr["Cbranchmanagercode"]) : "",
                Cbranchmanagername = dt.Columns.Contains("Cbranchmanagername") ? String(dr["Cbranchmanagername"]) : "",
                Cclusterheadcode = dt.Columns.Contains("Cclusterheadcode") ? String(dr["Cclusterheadcode"]) : "",
                Cclusterheadname = dt.Columns.Contains("Cclusterheadname") ? String(dr["Cclusterheadname"]) : "",
                Cteammanagercode = dt.Columns.Contains("Cteammanagercode") ? String(dr["Cteammanagercode"]) : "",
                Cteammanagername = dt.Columns.Contains("Cteammanagername") ? String(dr["Cteammanagername"]) : "",
            }).ToList();

            // Returns an empty list for a table with no rows.
            return obj;
        }
        /// <summary>
        /// Fills a DOSLienFundTr report for the current user with the selected action, copy count,
        /// firm name and financial year, prints the bulk body, then zips the resulting output file.
        /// </summary>
        public clsZipFile getBulkdealdetailsDosFile(string FileName, DateTime TransactionDate, string cOutputFileName, int tnNoOfCopies, string Settlement, string tcAction, string BulkTrades, bool RunDate, bool RunTime)
        {
            var rpt = new DOSLienFundTr(CurrUserObj);
            rpt.tcReportselect = tcAction;
            rpt.tnTotcopies = tnNoOfCopies;
            rpt.gcFirmname = CurrUserObj.CompanyName;
            rpt.gcFinancialyear = CurrUserObj.FinancialYear;
            // A blank or whitespace output name falls back to getFileName(); ".txt" is appended in
            // both cases, so "bulk" becomes "bulk.txt".
            rpt.tcOutputfile = (string.IsNullOrWhiteSpace(cOutputFileName) ? getFileName() : cOutputFileName) + ".txt";//imp-41655
            // The date is passed as dd/MM/yyyy text, and the company name and financial year are
            // given both as properties above and as arguments here.
            rpt.PrintBodyBulk(FileName, TransactionDate.ToString("dd/MM/yyyy"), Settlement, BulkTrades, RunDate, RunTime,CurrUserObj.CompanyName,CurrUserObj.FinancialYear);//imp -41280
            // The name assigned to tcOutputfile above is the one zipped after PrintBodyBulk runs,
            // so the two steps must keep this order.
            return ServerZip.fnZipData(rpt.tcOutputfile);
        }

    }
}
