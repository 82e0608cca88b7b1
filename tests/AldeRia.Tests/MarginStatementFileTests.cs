using System;
using System.Data;
using System.IO;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The finance screen's margin statement files: one XML data set a run of clients.</summary>
    [Collection("OracleStandIn")]
    public class MarginStatementFileTests
    {
        // The client's statement rows go into the file under the names the statement reads
        // (B_Qty becomes BuyQty, clicode ClientCode), with the client's details beside them.
        [Fact]
        public void StatementFileHoldsTheClientAndItsRenamedRows()
        {
            Given.Prepare();
            Directory.CreateDirectory(bllBase.getDownloadPath("", false) + "/Download");
            OracleStandIn.Load("getClientprintinformation", Given.TextTable(new[] { "CLICODE", "clientname", "CliAreaNew", "BranchCode", "CliBranchHead", "CliSubBroker" },
                new object[] { "C001", "Kumar Traders", "North", "HO", "H1", "S1" }));
            OracleStandIn.Load("getFinancialstatement", Given.TextTable(new[] { "B_Qty", "B_Trade", "B_Rate", "S_Qty", "S_Trade", "S_Rate", "Excsmscode", "EntryType", "ProductCode", "GSTPercentage", "SEBITaxPercentage", "STTPercentage", "clicode" },
                new object[] { "10", "1", "100", "0", "0", "0", "N", "T", "CASH", "18", "0", "0.1", "C001" }));
            FinanceFilterCriteria filter = new FinanceFilterCriteria { SegmentName = "ALL", SortingBy = "ClientName", StartDate = new DateTime(2026, 4, 1), EndDate = new DateTime(2026, 12, 14) };
            FinancialGridFilter grid = new FinancialGridFilter { strSub = "and clicode='C001'", OptionType = "Finance", strMain = "" };

            clsZipFile clients;
            string file = Assert.Single(new bllFinanceScreen(Given.User()).GetFinancialReportName(filter, grid, false, out clients));

            DataSet statement = new DataSet();
            statement.ReadXml(file);
            Assert.Equal("Kumar Traders", statement.Tables["finComp"].Rows[0]["ClientName"]);
            Assert.Equal("10", statement.Tables["FinSub"].Rows[0]["BuyQty"]);
            Assert.Equal("C001", statement.Tables["FinSub"].Rows[0]["ClientCode"]);
        }
    }
}
