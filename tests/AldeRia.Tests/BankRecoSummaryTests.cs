using System;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The bank reconciliation summary's setup look-ups: the member code its export files are named after, and the financial years and products it offers.</summary>
    [Collection("OracleStandIn")]
    public class BankRecoSummaryTests
    {
        // The exchange filter is added to the look-up with its quotes doubled, and the first cell
        // of the answer, as text, is the member code.
        [Fact]
        public void SetupMemberCodeIsReadForTheFilterWithItsQuotesDoubled()
        {
            Given.Prepare();
            OracleStandIn.Load("from exchangemaster", Given.Table(new[] { "DEFAULTVALUE" }, new object[] { 4521 }));

            string code = new bllBankRecoSummary(Given.User()).getSetupMemCode("Bank'Code");

            Assert.Equal("4521", code);
            Assert.EndsWith(" and parameter = 'Bank''Code'", OracleStandIn.Runs.Last().CommandText);
        }

        // The firm's financial years come back first, their dates read from the list; only the
        // "LDBC" option reads products, so any other packs an empty product list second.
        [Fact]
        public void FinancialYearsComeFirstAndProductsOnlyForLdbc()
        {
            Given.Prepare();
            OracleStandIn.Load("FRMPARTY", Given.Table(new[] { "FromDate", "ToDate" }, new object[] { "2026-04-01", "2027-03-31" }));

            clsZipFile zip = new bllBankRecoSummary(Given.User()).getPreFinancialYear("NSE");

            GetSetupParameters year = Given.Unpack<GetSetupParameters>(zip, 0).Single();
            Assert.Equal(new DateTime(2027, 3, 31), year.ToDate);
            Assert.Empty(Given.Unpack<ProductMaster>(zip, 1));
        }

        // The SLBM rollover view runs the rollover for the exchange and market date and packs its
        // rows, mapped by name, as the summary's first block.
        [Fact]
        public void SlbmRolloverViewPacksTheRolloverRowsForTheExchange()
        {
            Given.Prepare();
            OracleStandIn.Load("SlbmRollover", Given.Table(new[] { "branchname", "gstinnumber", "Remarks", "DocDate" }, new object[] { "Fort", "27AAACX1234F1Z5", "Rolled", "01/12/2026" }));
            ModBankSumParamSC param = new ModBankSumParamSC { tcOption = "liSLBMRollover", tcReportingexchangecode = "NSE", tdMarketdate = "2026-12-01", tdEpndate = "2026-12-02" };
            string lcStatus = "";

            clsZipFile zip = new bllBankRecoSummary(Given.User()).getBankrecoSummaryDetails(param, out string file, out string allocation, ref lcStatus);

            modSLBMRollover row = Given.Unpack<modSLBMRollover>(zip, 0).Single();
            Assert.Equal("Fort", row.branchname);
            Assert.Equal("Rolled", row.Remarks);
        }

        // The summary list is read from the customer database for the date and its rows mapped:
        // the branch and bank columns by name, and the date given, not read.
        [Fact]
        public void SummaryListMapsTheRowsForTheDate()
        {
            Given.Prepare();
            OracleStandIn.Load("GetData", Given.Table(new[] { "NSRNO", "BRCODE", "CBANKCODE", "NOURBALANCE", "CLIENTCODE" }, new object[] { 1, "HO", "HDFC", 2500.5, "C001" }));
            DateTime day = new DateTime(2026, 12, 11);

            bllBankRecoSummary screen = new bllBankRecoSummary(Given.User());
            BankrecoSummarySC row = screen.GetList(day, default(DateTypeEnum), default(BranchTypeEnum)).Single();

            Assert.Equal("HO", row.BRCODE);
            Assert.Equal("HDFC", row.CBANKCODE);
            Assert.Equal(2500.5, row.NOURBALANCE);
            Assert.Equal("C001", row.OOWNCODE);
            Assert.Equal(day, row.dTranDate);
            Assert.Null(screen.ErrorInfo);
            Assert.Equal(day, Assert.Single(OracleStandIn.Runs, r => r.CommandText == "GetData").Parameters.Single(p => p.ParameterName == "DateValue").Value);
        }

        // The bank account balance export ("PET") zips the file the export procedure reports it
        // wrote in the download folder.
        [Fact]
        public void BankBalanceExportZipsTheFileTheProcedureWrote()
        {
            Given.Prepare();
            // The export is zipped by the site's zip component, loaded from its bin folder.
            string site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "site");
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            foreach (string dll in new[] { "BMExe.dll", "BMExeX64.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll), Path.Combine(site, "bin", dll), true);
            AppDomain.CurrentDomain.SetData(".appPath", site + Path.DirectorySeparatorChar);
            string file = "PETBankBalance.txt";
            File.WriteAllText(bllBase.getDownloadPath("", false) + file, "HDFC,2500.50");
            OracleStandIn.LoadOutput("ExportExcBankAccBal", "ocresult", file);

            new bllBankRecoSummary(Given.User()).ExportExcBankAccBal(new DateTime(2026, 12, 11), "bank", "", "", "PET", "", 0, new ModBankSumParamSC(), out clsZipFile detail, "");

            using (var archive = new ICSharpCode.SharpZipLib.Zip.ZipFile(new MemoryStream(detail.ZipStream)))
                Assert.Equal(file, Path.GetFileName(archive[0].Name));
            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "ExportExcBankAccBal");
            Assert.Equal("PET", run.Parameters.Single(p => p.ParameterName == "tcoptiontype").Value);
        }

        // The SLBM rollover save writes, for each row of its file, one reversal and one delivery:
        // the delivery inserts bind one value a row, as the reversals do.
        [Fact]
        public void SlbmRolloverSaveBindsOneDeliveryValueForEachRowOfItsFile()
        {
            Given.Prepare();
            modUser user = Given.User();
            OracleStandIn.Load("from settlementmaster", Given.Table(new[] { "startdate" }, new object[] { new DateTime(2026, 12, 1) }));
            OracleStandIn.Load("SYS_CONTEXT", Given.Table(new[] { "tncltdpamc", "tncltdpmc" }, new object[] { 77L, 77L }));
            System.Data.DataTable rows = Given.Table(new[] { "isin", "sellercltdpid", "cltdpcmctc", "cltdpid", "qoe", "TRANREF", "tradereqid", "partyid" },
                new object[] { "INE001A01036", "1203", "CM01", "1204", 10.0, "5", "REQ1", "PTY1" });
            rows.TableName = "rollover";
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "slbmrollover.xml");
            rows.WriteXml(file, System.Data.XmlWriteMode.WriteSchema);
            Ldcommon.ldclasslibrary session = new Ldcommon.ldclasslibrary();
            DAL.DBConnection.Initconnection(user, session);

            string result = new DAL.dalBankRecoSummary(user).SaveSlbmRollover(session, file, new DateTime(2026, 12, 2), new DateTime(2026, 12, 3), 2026101, new Ldcommon.ldclasslibrary());

            Assert.Equal("OK", result);
            OracleRun delivery = OracleStandIn.Runs.First(r => r.CommandText.StartsWith("insert into delvin"));
            Assert.Equal(new[] { "REQ1" }, delivery["tcbuyer"]);
            Assert.Equal(new[] { "PTY1" }, delivery["tcselclient"]);
            Assert.Equal(new[] { "PTY1" }, delivery["tcinstsubtype"]);
        }
    }
}
