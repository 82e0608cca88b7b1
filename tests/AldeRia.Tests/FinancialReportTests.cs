/*
 * Checks that the finance screen's report-name call writes an XML data set into the Reports
 * folder, with each client row related to its statement lines. OracleStandIn answers the two
 * procedures with one client and two amounts. The test reads the file back with its schema and
 * follows the ClientInfo relation from the client row to its child rows. It then inspects the
 * parameters that the client-list procedure received.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The financial statement report's data file, written by the finance screen from the client list and the statement.</summary>
    [Collection("OracleStandIn")]
    public class FinancialReportTests
    {
        [Fact]
        public void ReportDataJoinsEachClientToItsStatementLines()
        {
            Given.Prepare();
            string reports = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Reports");
            // The folder is created up front so that the written report file has somewhere to go.
            Directory.CreateDirectory(reports);
            OracleStandIn.Load("getClientprintinformation", Given.Table(new[] { "AccountCode", "AccountName" }, new object[] { "C1", "Mehta" }));
            OracleStandIn.Load("getFinancialstatement", Given.Table(new[] { "AccountCode", "Amount" }, new object[] { "C1", 10.5 }, new object[] { "C1", -4d }));
            DateTime start = new DateTime(2026, 4, 1), end = new DateTime(2026, 6, 30);

            string name = new bllFinanceScreen(Given.User()).GetFinancialReportNameBll(
                new FinanceFilterCriteria { StartDate = start, EndDate = end, SortingBy = "Account Name", EntireAccounts = 1 },
                new FinancialGridFilter { strSub = " C1 ", strMain = "X", StartDate = start, EndDate = end });

            DataSet written = new DataSet();
            written.ReadXml(Path.Combine(reports, name + ".xml"), XmlReadMode.ReadSchema);
            DataRow client = written.Tables["getclientlisttable"].Rows.Cast<DataRow>().Single();
            Assert.Equal(new[] { 10.5, -4d }, client.GetChildRows("ClientInfo").Select(r => (double)r["Amount"]));
            OracleRun list = OracleStandIn.Runs.Single(r => r.CommandText == "getClientprintinformation");
            // The sub filter " C1 " reaches the procedure trimmed to C1, and sorting by "Account
            // Name" is passed as 1.
            Assert.Equal("C1", list["tcClientFilter"]);
            Assert.Equal(1, list["tnSortOrder"]);
        }
    }
}
