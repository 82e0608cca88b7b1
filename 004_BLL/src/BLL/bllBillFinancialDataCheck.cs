/*
 * Builds bill-versus-finance reconciliation data for a user and turns it into zipped downloadable
 * output. One billplusfinance overload runs the data-access query in two modes, maps each result
 * table to a list of model objects, and packs both lists into one compressed container.
 * getBillFinancialFile reads a container of that shape back from the download folder by name. It
 * then splits a pipe-delimited parameter string and either re-queries the data as XML or prints a
 * summary or client-level text report from the unpacked lists, zipping the result in every case.
 * The user given to the constructor is passed to every data-access call.
 */
using DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace BLL
{
    public class bllBillFinancialDataCheck : BllDisposable
    {
        /// <summary>
        /// Backing field for CurrUserObj; used to build each dalBillFinancialDataCheck and to
        /// supply FinancialYear when printing.
        /// </summary>
        Model.modUser _currUserObj;
        public bllBillFinancialDataCheck(Model.modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }


        Model.modUser CurrUserObj
        {
            get { return _currUserObj; }
            set { _currUserObj = value; }
        }
        /// <summary>
        /// Passes the one date as both start and end with mode 2, the table shape that
        /// FillClientFinance maps, and returns it raw with no mapping or compression.
        /// </summary>
        public DataTable billplusfinance(DateTime tdStartdate)
        {
            return new dalBillFinancialDataCheck(CurrUserObj).billplusfinance(tdStartdate, tdStartdate, 2);
        }

        public Model.clsZipFile billplusfinance(DateTime tdStartdate, DateTime tdEnddate)
        {
            try
            {
                // Mode 1 rows go through FillBillFinance and mode 2 rows through
                // FillClientFinance. The order of the byte arrays below sets container indexes 0
                // and 1, which getBillFinancialFile relies on.
                DataTable dt1 = new dalBillFinancialDataCheck(CurrUserObj).billplusfinance(tdStartdate, tdEnddate, 1);
                List<Model.modBillFinancialDataCheck> ListObj1 = FillBillFinance(dt1);

                DataTable dt2 = new dalBillFinancialDataCheck(CurrUserObj).billplusfinance(tdStartdate, tdEnddate, 2);
                List<Model.modBillFinancialDataCheck> ListObj2 = FillClientFinance(dt2);
                List<Model.ListContainer> vValue = new List<Model.ListContainer>();
                // The empty list created above is discarded and replaced by the container that
                // AddCollection returns.
                vValue = Compressor.AddCollection(new byte[][] {
                    Compressor.ExeByte(ListObj1, ""),
                    Compressor.ExeByte(ListObj2, "") });
                return Compressor.Execute(vValue, true, false, "");
            }
            catch (Exception Exc)
            {
                throw Exc;
            }
        }

        /// <summary>
        /// Builds one model per row, so an empty table gives an empty list. Every named column must
        /// exist in the table, or the DataRow indexer throws ArgumentException during ToList.
        /// </summary>
        public List<Model.modBillFinancialDataCheck> FillBillFinance(DataTable vDataTable)
        {
            List<Model.modBillFinancialDataCheck> List = new List<Model.modBillFinancialDataCheck>();
            List = vDataTable.Rows.Cast<DataRow>().Select(c => new Model.modBillFinancialDataCheck()
            {

                CExchCode = bllBase.String(c["cExchcode"], true),
                CBooktypeCode = bllBase.String(c["cbooktypecode"], true),
                CBooktype = bllBase.String(c["cbooktype"], true),
                NSettlement = bllBase.Int32(c["nsettlement"]),
                DTranDate = bllBase.DateTime(c["dtrandate"]),
                NDebitValue = bllBase.Double(c["ndebitvalue"]),
                NCreditValue = bllBase.Double(c["ncreditvalue"]),
                NExDebitValue = bllBase.Double(c["nexdebitvalue"]),
                NExCreditValue = bllBase.Double(c["nexcreditvalue"]),
                NLedgerDr = bllBase.Double(c["nledgerdr"]),
                NLedgerCr = bllBase.Double(c["nledgercr"]),
                NDifference = bllBase.Double(c["ndifference"]),

            }).ToList();
            return List;
        }

        /// <summary>
        /// Same mapping as FillBillFinance plus client, family, branch, dealer and hierarchy
        /// columns, so it needs a table in the mode 2 shape.
        /// </summary>
        public List<Model.modBillFinancialDataCheck> FillClientFinance(DataTable vDataTable)
        {
            List<Model.modBillFinancialDataCheck> List = new List<Model.modBillFinancialDataCheck>();
            List = vDataTable.Rows.Cast<DataRow>().Select(c => new Model.modBillFinancialDataCheck()
            {

                CExchCode = bllBase.String(c["cExchcode"], true),
                CBooktypeCode = bllBase.String(c["cbooktypecode"], true),
                CBooktype = bllBase.String(c["cbooktype"], true),
                NSettlement = bllBase.Int32(c["nsettlement"]),
                CClientCode = bllBase.String(c["cclientcode"], true),
                CClientName = bllBase.String(c["cclientname"], true),
                DTranDate = bllBase.DateTime(c["dtrandate"]),
                NDebitValue = bllBase.Double(c["ndebitvalue"]),
                NCreditValue = bllBase.Double(c["ncreditvalue"]),
                NExDebitValue = bllBase.Double(c["nexdebitvalue"]),
                NExCreditValue = bllBase.Double(c["nexcreditvalue"]),
                NLedgerDr = bllBase.Double(c["nledgerdr"]),
                NLedgerCr = bllBase.Double(c["nledgercr"]),
                NDifference = bllBase.Double(c["ndifference"]),
                CFamilyName = bllBase.String(c["cfamilyname"], true),
                CBranchCode = bllBase.String(c["cbranchcode"], true),
                CTermCode = bllBase.String(c["ctermcode"], true),
                CDealerCode = bllBase.String(c["cdealercode"], true),
                CTeamLeader = bllBase.String(c["cteamleader"], true),
                CIntroducerCode = bllBase.String(c["cintroducercode"], true),
                CRelationshipCode = bllBase.String(c["crelationshipcode"], true),
                CSubFamily = bllBase.String(c["csubfamily"], true),
            }).ToList();
            return List;
        }

        /// <summary>
        /// The DateTime parameter is a pipe-delimited string, not a date: fields 0 and 1 go to the
        /// printer unparsed, 2 and 3 are start and end dates, 4 is the settlement flag and 5 the
        /// report type, e.g. "x|y|start|end|Settlement|XMLFILE".
        /// </summary>
        public Model.clsZipFile getBillFinancialFile(string cOutputFileName,
            string DateTime, int tnNoOfCopies, string Companyname, string tcAction
            , int SummaryReport, string FileName)
        {

            // The file is loaded and unpacked before any branch runs, so the XML branches also
            // need a readable container. Index 0 holds the bill list and index 1 the client list.
            byte[] FileData = Compressor.ConvertFileToByteArr(GetDownloadFilePath(FileName));
            List<Model.ListContainer> vListValue = Compressor.DecompExecute<List<Model.ListContainer>>(FileData, "");
            List<Model.modBillFinancialDataCheck> billfinancelist = Compressor.DecompExecute<List<Model.modBillFinancialDataCheck>>(vListValue[0].ListItem, "");
            List<Model.modBillFinancialDataCheck> ClientFinanceList = Compressor.DecompExecute<List<Model.modBillFinancialDataCheck>>(vListValue[1].ListItem, "");

            // A string with fewer than six fields throws IndexOutOfRangeException.
            // Convert.ToDateTime parses with the current culture.
            string[] devVar = DateTime.Split('|');
            System.DateTime vdStartDate = Convert.ToDateTime(devVar[2]);
            System.DateTime vdEndDate = Convert.ToDateTime(devVar[3]);
            string Settlement = Convert.ToString(devVar[4]);
            string ReportType = Convert.ToString(devVar[5]);

            DataTable dt = new DataTable();
            // The report type is matched case-insensitively through ToUpper, but Settlement must
            // equal "Settlement" exactly, so "settlement" falls into the mode 2 branch.
            if (ReportType.ToUpper() == "XMLFILE" && Settlement == "Settlement")
            {
                dt = new dalBillFinancialDataCheck(CurrUserObj).billplusfinance(vdStartDate, vdEndDate, 1);
                // A table with zero rows ends the request with a "No Data Found..." exception
                // instead of producing an empty file.
                if (dt != null && dt.Rows.Count == 0)
                    throw new Exception("No Data Found...");
                var filename = "";
                // A fresh GUID gives each request its own file name, so concurrent exports do not
                // write to the same file.
                filename = System.Guid.NewGuid().ToString();
                XmlFileWriter.DataTableToXml(dt.DefaultView.ToTable(), filename, true);
                return ServerZip.fnZipData(filename);
            }
            else if (ReportType.ToUpper() == "XMLFILE" && Settlement != "Settlement")
            {
                dt = new dalBillFinancialDataCheck(CurrUserObj).billplusfinance(vdStartDate, vdEndDate, 2);
                if (dt != null && dt.Rows.Count == 0)
                    throw new Exception("No Data Found...");
                var filename = "";
                filename = System.Guid.NewGuid().ToString();
                XmlFileWriter.DataTableToXml(dt.DefaultView.ToTable(), filename, true);
                return ServerZip.fnZipData(filename);
            }
            else
            {
                // Any report type other than XMLFILE prints from the unpacked lists instead of
                // re-querying. tnEntireexchange is always 0 here.
                dosBillPlusFinancialDataCheck printBillPlusFinancial = new dosBillPlusFinancialDataCheck();
                printBillPlusFinancial.tcReportselect = tcAction;
                printBillPlusFinancial.tnTotcopies = tnNoOfCopies;
                printBillPlusFinancial.tnEntireexchange = 0;
                printBillPlusFinancial.gcFinancialyear = CurrUserObj.FinancialYear;
                printBillPlusFinancial.gcFirmname = Companyname;
                // SummaryReport 1 prints the bill-level list; every other value prints the client
                // list. A blank cOutputFileName is replaced by bllBase.getFileName(), and ".txt"
                // is always appended.
                if (SummaryReport == 1)
                {
                    printBillPlusFinancial.tcOutputfile = string.IsNullOrWhiteSpace(cOutputFileName) ? bllBase.getFileName() + ".txt" : cOutputFileName + ".txt";
                    printBillPlusFinancial.PrintBillBody(billfinancelist, devVar[0], devVar[1], devVar[2], devVar[3]);
                }
                else
                {
                    printBillPlusFinancial.tcOutputfile = string.IsNullOrWhiteSpace(cOutputFileName) ? bllBase.getFileName() + ".txt" : cOutputFileName + ".txt";
                    printBillPlusFinancial.PrintClientBody(ClientFinanceList, devVar[0], devVar[1], devVar[2], devVar[3]);
                }

                return ServerZip.fnZipData(printBillPlusFinancial.tcOutputfile);
            }
        }

        /// <summary>
        /// Resolves FileName against the download folder and throws if it lands outside. Example:
        /// with base "/d/dl/" and FileName "../x", the full path "/d/x" does not start with
        /// "/d/dl/", so UnauthorizedAccessException is thrown.
        /// </summary>
        private static string GetDownloadFilePath(string FileName)
        {
            string basePath = bllBase.getDownloadPath("", false) ?? "";
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
            // The trailing separator keeps a sibling folder such as "/d/dl2" from passing a prefix
            // match against "/d/dl".
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()) && !baseFull.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                baseFull += Path.DirectorySeparatorChar;
            // FileName is appended directly to basePath, so the check tests the same joined string
            // that is returned.
            string fullPath = Path.GetFullPath(basePath + FileName);
            if (!fullPath.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("Invalid file name.");
            // The joined path is returned as given, not the normalised fullPath.
            return basePath + FileName;
        }
    }
}
