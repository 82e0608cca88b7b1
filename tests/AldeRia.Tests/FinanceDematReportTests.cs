using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The finance screen's DP and client demat report.</summary>
    [Collection("OracleStandIn")]
    public class FinanceDematReportTests
    {
        // For all accounts the report works its nine segments side by side, each asking for its
        // clients; with no clients no file is listed, and the DOS run is recorded first.
        [Fact]
        public void AllAccountsRunNineSegments()
        {
            Given.Prepare();
            List<string> outputs;

            List<string> files = new bllFinanceScreen(Given.User()).GetFinanceDematReport(
                new FinanceFilterCriteria { EntireAccounts = 1, StartDate = new DateTime(2026, 4, 1), EndDate = new DateTime(2026, 4, 30), SortingBy = "Client Code", SendOutPutTo = "FILE" },
                new FinancialGridFilter { tnFinanceDematDos = 1, strSub = "", strMain = "", StartDate = new DateTime(2026, 4, 1), EndDate = new DateTime(2026, 4, 30) }, out outputs);

            Assert.Empty(files);
            Assert.Empty(outputs);
            Assert.Equal(9, OracleStandIn.Runs.Count(r => r.CommandText == "getClientprintinformation"));
            Assert.Equal("DP and Client Dos", OracleStandIn.Runs.First(r => r.CommandText.StartsWith("Insert into OPTIONHISTORY"))["mainmenu"]);
        }
    }
}
