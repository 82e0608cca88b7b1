using System;
using System.IO;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The firm-level security screen's internet trading volume report, printed through the contract register's DOS report.</summary>
    [Collection("OracleStandIn")]
    public class TradingVolumeReportTests
    {
        // The report prints a client's trades, one line a day, and under them the client's
        // totals of purchase and sales turnover.
        [Fact]
        public void TradingVolumeReportPrintsEachClientsDaysAndTotals()
        {
            Prepare();
            OracleStandIn.Load("trddoneidtrddetails_vw", Table(new[] { "CCLIENTID", "CCLIENTCODE", "CCLIENTNAME", "DTRANSACTIONDATE", "CSOURCETYPE", "NPURCHTURN", "NSALESTURN" },
                new object[] { "C001", "C001", "ASHA RAO", new DateTime(2026, 3, 2), "INTERNET", 1000.0, 250.0 },
                new object[] { "C001", "C001", "ASHA RAO", new DateTime(2026, 3, 3), "INTERNET", 500.25, 0.0 }));
            modUser user = User();
            user.BranchID = "HO";
            string outputType;

            new bllFirmLvlSecurity(user).getDosInternetTradingvolume(0, new DateTime(2026, 3, 1), new DateTime(2026, 3, 31), "NSE", 0, 1, "tradingvolume", 0, out outputType);

            string printed = File.ReadAllText(bllBase.getDownloadPath("") + "tradingvolume.dos");
            Assert.Contains("ASHA RAO", printed);
            Assert.Contains("02/03/2026", printed);
            Assert.Contains("03/03/2026", printed);
            Assert.Contains("1500.25", printed);
            Assert.Contains("250.00", printed);
        }
    }
}
