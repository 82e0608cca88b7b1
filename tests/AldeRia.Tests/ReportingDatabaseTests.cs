using System;
using System.IO;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The branch report of the reporting database (the Petra staging), through its screen over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class ReportingDatabaseTests
    {
        // A back-office import is staged for the last trade date before the transaction date: weekends
        // and days with no turnover are stepped over, and the CSV is named and headed by that day, with
        // the row count at its end.
        [Fact]
        public void BackOfficeImportIsStagedForTheLastTradeDate()
        {
            Given.Prepare();
            OracleStandIn.Load("select distinct xdate from trnover", Given.Table(new[] { "xdate" }, new object[] { new DateTime(2026, 12, 11) }));
            OracleStandIn.Load("USP_STAGING_PETRA_REPORTS", Given.Table(new[] { "BRANCH", "ACCBAL" }, new object[] { "MUM", "1500" }, new object[] { "PUN", "900" }));
            OracleStandIn.Load("PRSENDMAILLOG", Given.Table(new[] { "RETURNMESSAGE" }));
            string folder = Path.Combine(Path.GetTempPath(), "petra" + Guid.NewGuid().ToString("N"));
            OracleStandIn.Load("select path from clplib.cons", Given.Table(new[] { "PATH" }, new object[] { folder }));

            new PetraReportbl(Given.User()).GetPetraReport("clerk", "pw", "ALDERIA", "1001", new DateTime(2026, 12, 14), global::BLL.Global.DataImport, new EmailLog { FirmNumber = "1001", JobName = "PETRA" }, "2026");

            OracleRun staging = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "USP_STAGING_PETRA_REPORTS");
            Assert.Equal(new DateTime(2026, 12, 11), Convert.ToDateTime(staging["XTRAN_DATE"]));
            Assert.Equal(1, Convert.ToInt32(staging["XtradeTag"]));
            string[] lines = File.ReadAllLines(Directory.GetFiles(folder, "BranchPetra-11-12-2026.csv", SearchOption.AllDirectories)[0]);
            Assert.Equal("11-12-2026", lines[0]);
            Assert.Equal("MUM,1500", lines[2]);
            Assert.Equal("2", lines[4]);
            OracleRun mailLog = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "PRSENDMAILLOG");
            Assert.StartsWith("11-Dec-2026", Convert.ToString(mailLog["PTRADEDATE"]));
        }
    }
}
