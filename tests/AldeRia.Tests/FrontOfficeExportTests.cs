using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The front-office exports (brokerage and obligation position files), over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class FrontOfficeExportTests
    {
        // The brokerage export writes the procedure's rows to its file, zips it under the file's
        // own name and hands back the rows mapped from the export's columns.
        [Fact]
        public void BrokerageExportZipsItsFileAndMapsTheRates()
        {
            Given.Prepare();
            string site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "site");
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            foreach (string dll in new[] { "BMExe.dll", "BMExeX64.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll), Path.Combine(site, "bin", dll), true);
            AppDomain.CurrentDomain.SetData(".appPath", site + Path.DirectorySeparatorChar);
            OracleStandIn.Load("ftBrokerageexport", Given.Table(new[] { "CCLIENTCODE", "EXCHANGEOPERATION", "PRODUCTTYPE", "BROKRATE", "OPTIONBROK", "CLIENTNAME" },
                new object[] { "C001", 2m, "CNC", 0.25m, 20m, "ASHA" }));
            string file;
            clsZipFile files;

            clsZipFile rows = new bllFTBrokerageExport(Given.User()).GetFTBrokerageExport(new DateTime(2026, 12, 1), new DateTime(2026, 12, 5), out file, 1, "brokerage", out files);

            getFTBrokExport row = Assert.Single(Given.Unpack<getFTBrokExport>(rows, 0));
            Assert.Equal(new object[] { "C001", 2, "CNC", 0.25, 20.0, "ASHA", "" }, new object[] { row.CCLIENTCODE, row.NEXCHANGEOPERATION, row.CPRODUCTTYPE, row.NBROKRATE, row.NOPTIONBROK, row.cClientname, row.BRCODE });
            Assert.Equal(Path.GetFileNameWithoutExtension(file) + ".zip", files.ZipName);
            Assert.Contains("C001", File.ReadAllText(file));
        }

        // The obligation export names its position files after the exchange and the POA date and
        // hands them to the data layer's procedure; it then fetches them from the firm's file
        // server, which has no setup here, and reports that.
        [Fact]
        public void ObligationExportNamesTheFilesByExchangeAndDate()
        {
            Given.Prepare();
            FTPositionFileExportParams request = new FTPositionFileExportParams { cExchangeCode = "DN", dPOADate = new DateTime(2024, 3, 5), tnOptTyp = 1, tnIncludeSebimtfmarginstock = 1 };
            clsZipFile positions;

            Exception error = Assert.Throws<Exception>(() => new bllFTPositionFileExport(Given.User()).getObligationInfo(request, out positions));

            Assert.Equal("ERROR: FTP SETUP DETAIL NOT FOUND PLZ CHECK SETUP", error.Message);
            OracleRun files = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "stp_CreatefilePosition");
            Assert.Equal(new[] { "DN_DP_05-03-2024.txt", "DN_NSE_05-03-2024.txt", "NSE_POA_05-03-2024.txt" },
                new[] { "tcfirstposfilename", "tcsecposfilename", "tcpoafilename" }.Select(p => Convert.ToString(files[p]).Trim()));
        }

        // The stock bifurcation export fills each row's power of attorney and client DP id from
        // their own columns, apart from the MTF eligibility.
        [Fact]
        public void StockBifurcationExportFillsThePowerOfAttorneyAndClientDpIdFromTheirColumns()
        {
            Given.Prepare();

            clsZipFile export = new bllFTPositionFileExport().LD_StkBifurcation(Given.Table(
                new[] { "CCLIENTCODE", "CMTFELIGIBLE", "CPOWEROFATTORNEY", "CCLIENTDPID" },
                new object[] { "C001", "Y", "P", "12033200" }));

            StockBifurcation row = Assert.Single(Given.UnpackAs<List<StockBifurcation>>(Given.UnpackAs<List<clsZipFile>>(export)[0]));
            Assert.Equal(new[] { "C001", "Y", "P", "12033200" }, new[] { row.CCLIENTCODE, row.cMtfeligible, row.cPowerofAttorney, row.cClientdpid });
        }

        // The export commits what the position procedures wrote before it fetches their files,
        // so the work stands though the fetch then fails.
        [Fact]
        public void ObligationExportCommitsTheProceduresWork()
        {
            Given.Prepare();
            FTPositionFileExportParams request = new FTPositionFileExportParams { cExchangeCode = "DN", dPOADate = new DateTime(2024, 3, 5), tnOptTyp = 1 };
            clsZipFile positions;

            Assert.Throws<Exception>(() => new bllFTPositionFileExport(Given.User()).getObligationInfo(request, out positions));

            Assert.Equal(new[] { "stp_createpositiondata", "stp_CreatefilePosition", "COMMIT" },
                OracleStandIn.Runs.Select(r => r.CommandText).Where(t => t.StartsWith("stp_") || t == "COMMIT"));
        }
    }
}
