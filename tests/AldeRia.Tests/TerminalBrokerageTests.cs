using System.IO;
using System.Linq;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The terminal brokerage screen's DOS print.</summary>
    [Collection("OracleStandIn")]
    public class TerminalBrokerageTests
    {
        // Each broker's entry count and value print with their own sign: positive figures print
        // without a minus.
        [Fact]
        public void DosPrintShowsPositiveCountsAndValuesWithoutAMinus()
        {
            Given.Prepare();
            DosTerminalBrokerageMaster.Ledger report = new DosTerminalBrokerageMaster.Ledger(Given.User()) { tcOutputfile = "terminalbrokerage_print.LIS" };

            report.PrintBody(Given.Table(new[] { "loBrokerId", "BrokerCode", "BrokerUserCode", "FolioRatzalriFen", "Name", "InputAmt", "flValue04", "flValue05", "flEntryCount32", "flValue02", "flMarketLot" },
                new object[] { "1", "B1", "U1", 10d, "ALPHA", 5d, "2", 0d, 45d, 1200d, "50" }));

            string text = File.ReadAllText(bllBase.getDownloadPath("") + "terminalbrokerage_print.LIS");
            Assert.Contains("|" + "45".PadLeft(12) + "1200".PadLeft(12), text);
        }

        // A search word that is not a broker-software pair, and a sort that is no known caption,
        // are not written into the browse query.
        [Fact]
        public void BrowseLeavesOutASearchWordAndSortItDoesNotKnow()
        {
            Given.Prepare();
            string error = "";

            new DAL.dalTerminalBrokerage(Given.User()).GetTerminalBrokerageBrowse("ALPHA", "Broker Code", ref error);

            string sql = OracleStandIn.Runs.Last(r => r.CommandText.Contains("FROM ld.terminalbrok")).CommandText;
            Assert.DoesNotContain("ALPHA", sql);
            Assert.DoesNotContain("Broker Code", sql);
        }
    }
}
