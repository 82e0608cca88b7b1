/*
 * Checks DALCrossMonth's branch report call and BLLCrossMonth's static mappers, which turn
 * DataTable rows into grid items. The mappers work on plain tables with no database. The DAL test
 * loads the branch procedure's result into OracleStandIn and inspects the recorded run and the
 * error thrown for an empty result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BLL;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The cross-month reports' row mapping and branch report.</summary>
    [Collection("OracleStandIn")]
    public class CrossMonthTests
    {
        [Fact]
        public void CrossMonthByBranchRunsTheBranchReportAndEmptyResultsFail()
        {
            OracleStandIn.Clear();
            DataTable rows = new DataTable();
            rows.Columns.Add("cbranchcode");
            rows.Rows.Add("B01");
            // Only getBranchcrossmonth has rows, so only the Branch report call finds data.
            OracleStandIn.Load("getBranchcrossmonth", rows);
            DateTime start = new DateTime(2026, 4, 1), end = new DateTime(2026, 6, 30);

            // The last argument, "Branch", selects the branch procedure, and the start date must
            // be bound to it as tdStartdate.
            DataTable result = new DALCrossMonth(Given.User()).getCrossmonth(1, "NSE", 1, "N", 0, 0, start, end, 0, 1, 0, "", "", "", "", 0, 0, 0, 0,
                1, "", 1, "", 1, "", "", "", 0, "Branch");

            Assert.Equal("B01", result.Rows[0]["cbranchcode"]);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "getBranchcrossmonth");
            Assert.Equal(start, run["tdStartdate"]);
            // With "Zone", nothing loaded answers the call, so it throws a plain Exception whose
            // message is "NO DATA FOUND".
            Exception error = Assert.Throws<Exception>(() => new DALCrossMonth(Given.User()).getCrossmonth(1, "NSE", 1, "N", 0, 0, start, end, 0, 1, 0, "", "", "", "",
                0, 0, 0, 0, 1, "", 1, "", 1, "", "", "", 0, "Zone"));
            Assert.Equal("NO DATA FOUND", error.Message);
        }

        // The family cross-month grid takes its figures from the report's rows: names trimmed,
        // the deactivation flag read as a yes/no.
        [Fact]
        public void FamilyCrossMonthMapsEachRow()
        {
            // The first row pads Head, ItemName and Broker with spaces to show the trimming, and
            // its Deactive is "Y" against "N" in the second row.
            DataTable rows = Given.TextTable(new[] { "ID", "Head", "ItemName", "TotalCount", "Deactive", "Broker", "Introducer" },
                new object[] { "7", " Family ", " Mehta Group ", "12", "Y", " B01 ", "I09" },
                new object[] { "8", "Family", "Shah", "3", "N", "B02", "I10" });

            List<getFamilyCrossMonth> list = BLLCrossMonth.FillFamilyCrossMonth(rows);

            Assert.Equal(2, list.Count);
            Assert.Equal("7", list[0].ID);
            Assert.Equal("Family", list[0].Head);
            Assert.Equal("Mehta Group", list[0].ItemName);
            Assert.Equal("12", list[0].TotalCount);
            Assert.Equal("B01", list[0].Broker);
            // "Y" must read as true and "N" as false.
            Assert.True(list[0].Deactive);
            Assert.False(list[1].Deactive);
        }

        // The second family grid leaves broker and introducer blank, whatever the rows hold.
        [Fact]
        public void SecondFamilyGridLeavesBrokerAndIntroducerBlank()
        {
            // Deactive "0" must read as false, even though this row holds a broker and an
            // introducer.
            DataTable rows = Given.TextTable(new[] { "ID", "Head", "Deactive", "Broker", "Introducer" },
                new object[] { "1", "Family", "0", "B01", "I09" });

            getFamilyCrossMonth item = Assert.Single(BLLCrossMonth.FillFamilyCrossMonth1(rows));

            Assert.Equal("", item.Broker);
            Assert.Equal("", item.Introducer);
            Assert.False(item.Deactive);
        }

        // Extra levies by date come out ordered by exchange, each with its date and amount.
        [Fact]
        public void ExtraLeviesByDateAreOrderedByExchange()
        {
            // The rows are given with NSE first and BSE second.
            DataTable rows = Given.TextTable(new[] { "Exchange", "LevyDt", "LevyAmt" },
                new object[] { "NSE", "01/04/2026", "150.50" },
                new object[] { "BSE", "02/04/2026", "20" });

            List<getExtraLevies> list = BLLCrossMonth.FillExtraLeviesDateWise(rows);

            // The sort by exchange puts BSE first. LevyAmt and LevyDt keep their text exactly, so
            // the amount stays "150.50" and does not become 150.5.
            Assert.Equal(new[] { "BSE", "NSE" }, list.Select(l => l.Exchange).ToArray());
            Assert.Equal("150.50", list[1].LevyAmt);
            Assert.Equal("02/04/2026", list[0].LevyDt);
        }
    }
}
