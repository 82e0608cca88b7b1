using System;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The finance screen's digital DAT file (bllFinanceScreen.getFinStatmntDatFilesName).</summary>
    [Collection("OracleStandIn")]
    public class R3bTests
    {
        private static modUser User(string firm)
        {
            return new modUser { FirmNumber = firm, FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA", CompanyName = "ALDERIA SECURITIES" };
        }

        private static string NewDir()
        {
            return Path.Combine(Path.GetTempPath(), "r3b" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        }

        private static FinanceFilterCriteria Criteria()
        {
            return new FinanceFilterCriteria { StartDate = new DateTime(2026, 4, 1), EndDate = new DateTime(2026, 6, 30), SortingBy = "Client Code", tnParticularExchange = 1, ExchangeName = "NSE" };
        }

        // For firm 3 the file is named after the statement's dates in the report folder, which is
        // made when missing; the screen's sub filter and exchange go to the procedure.
        [Fact]
        public void FirmThreeNamesTheFileAfterTheStatementDates()
        {
            OracleStandIn.Clear();
            string dir = NewDir();
            FinancialGridFilter grid = new FinancialGridFilter { OptionType = "Ledger", strSub = "OOWNCODE = 'C1'", strMain = "X" };

            string name = new bllFinanceScreen(User("3")).getFinStatmntDatFilesName(Criteria(), grid, dir);

            Assert.Equal(dir + "Im_010426300626.txt", name);
            Assert.True(Directory.Exists(dir));
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "Financedigitalclifilter");
            Assert.Contains(run.Parameters, p => p.ParameterName == "tcClientFilter" && (string)p.Value == "OOWNCODE = 'C1'");
            Assert.Contains(run.Parameters, p => p.ParameterName == "tnParticularExchange" && Convert.ToInt32(p.Value) == 1);
            Assert.Contains(run.Parameters, p => p.ParameterName == "tcExchangeCode" && (string)p.Value == "NSE");
            Directory.Delete(dir, true);
        }

        // With no option type the main filter goes instead, upper-cased, its " IN(" lists turned
        // into "=(".
        [Fact]
        public void WithoutAnOptionTypeTheMainFilterGoesAsAnEquality()
        {
            OracleStandIn.Clear();
            string dir = NewDir();
            FinancialGridFilter grid = new FinancialGridFilter { strSub = "unused", strMain = "oowncode in('c1')" };

            new bllFinanceScreen(User("1001")).getFinStatmntDatFilesName(Criteria(), grid, dir);

            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "Financedigitalclifilter");
            Assert.Contains(run.Parameters, p => p.ParameterName == "tcClientFilter" && (string)p.Value == "OOWNCODE=('C1')");
            Directory.Delete(dir, true);
        }
    }
}
