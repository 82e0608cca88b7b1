using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using DAL;
using DAL.SystemSupport.ExportData;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The turnover reports: market rates, the percent of exchange turnover, the book-type turnover, the firm's turnover chart and the Reliance-style statement's print.</summary>
    [Collection("OracleStandIn")]
    public class TurnoverReportTests
    {
        /// <summary>
        /// Columns.Add with only a name gives each column the string type, so every value in these
        /// tables goes in as text, and the mappers must convert it themselves.
        /// </summary>
        private static DataTable EmptyTable(params string[] columns)
        {
            DataTable table = new DataTable();
            foreach (string column in columns)
                table.Columns.Add(column);
            return table;
        }

        /// <summary>
        /// One turnover row with every column the percent-of-exchange-turnover mapping reads. There
        /// is no family-name column, so the mapped Cfamilyname is expected to be empty text.
        /// </summary>
        private static DataTable TurnoverRows()
        {
            DataTable rows = EmptyTable("CLIENTCODE", "CLIENTNAME", "SCRIPTCODE", "SCRIPTNAME", "TRADEDQTY", "TRADEVALUE", "EXTRADEDQTY", "TRDPERC",
                "DELQTY", "DELVALUE", "DELPERC", "DTRDATE", "TOTALTURNOVER", "CEXCHANGE", "EXDELQTY", "CFAMILYCODE", "CSUBFAMILY", "CTEAMLEADER",
                "CINTRODUCERCODE", "CRELATIONSHIPCODE", "CTERMCODE", "CDEALERCODE", "CROCODE", "CRONAME", "CZOCODE", "CZONAME", "CBRANCHCODE", "CBRANCHNAME");
            // Values follow the column order above. "2500000" must become the number 2500000, and
            // "T01" under CTERMCODE is what should appear as the terminal code.
            rows.Rows.Add("C001", "ASHA", "500209", "INFOSYS", "100", "150000", "1000", "10", "40", "60000", "4", "2026-12-10", "2500000", "BSE", "400",
                "F1", "SF1", "TL1", "IN1", "RL1", "T01", "D01", "RO1", "NORTH", "Z1", "ZONE", "B01", "MAIN");
            return rows;
        }

        /// <summary>
        /// Text columns are typed string and amount columns take the type passed in. This lets a
        /// test feed decimals, as an Oracle NUMBER read gives, and check that they come back as
        /// doubles.
        /// </summary>
        private static DataTable AmountTable(Type numbers, string[] texts, string[] amounts)
        {
            DataTable table = new DataTable();
            foreach (string c in texts) table.Columns.Add(c, typeof(string));
            foreach (string c in amounts) table.Columns.Add(c, numbers);
            return table;
        }

        // The market rate screen: each price comes back rounded to two places, the symbol as sent
        // (untrimmed), and the scrip filter reaches the procedure.
        [Fact]
        public void MarketRateRoundsThePricesToTwoPlaces()
        {
            Given.Prepare();
            // The prices come from the server as numbers, as Oracle's NUMBER columns do.
            DataTable rows = EmptyTable("SYMBOL", "SCRIPNAME", "OPTIONTYPE", "LMTIME", "INDEX_DATE");
            // The prices are typed double so that the rounding works on numbers. For example,
            // 1501.256 should come back as 1501.26, 1350.123 as 1350.12 and 1900.999 as 1901.
            foreach (string column in new[] { "StrikePrice", "LAST_PRICE", "lastPrice", "lowerCircuitLimit", "upperCircuitLimit", "NOOFTRADES",
                "totalTradedVolume", "FIFTY_TWO_WEEK_LOW", "FIFTY_TWO_WEEK_HIGH", "FINALENDOFDAY" })
                rows.Columns.Add(column, typeof(double));
            DataRow row = rows.NewRow();
            // The trailing space is there to show that the symbol is passed through without
            // trimming.
            row["SYMBOL"] = "INFY ";
            row["SCRIPNAME"] = "INFOSYS";
            row["OPTIONTYPE"] = "XX";
            row["LMTIME"] = "2026-12-11";
            row["INDEX_DATE"] = "2026-12-11";
            row["StrikePrice"] = 0d;
            row["LAST_PRICE"] = 1501.256d;
            row["lastPrice"] = 1499.5d;
            row["lowerCircuitLimit"] = 1350.123d;
            row["upperCircuitLimit"] = 1650d;
            row["NOOFTRADES"] = 42d;
            row["totalTradedVolume"] = 1000d;
            row["FIFTY_TWO_WEEK_LOW"] = 1200.004d;
            row["FIFTY_TWO_WEEK_HIGH"] = 1900.999d;
            row["FINALENDOFDAY"] = 1500d;
            rows.Rows.Add(row);
            // The table is keyed by "getMarketrate", so only a run with that command text gets
            // these rows.
            OracleStandIn.Load("getMarketrate", rows);

            // The scrip filter goes in with its quotes; the same quoted text must reach
            // tcScripfilter.
            List<getMarketRateSC> list = Given.Unpack<getMarketRateSC>(new bllMarketRate(Given.User()).getMarketRate(new DateTime(2026, 12, 1), new DateTime(2026, 12, 11), 1, "'INFY'"));

            getMarketRateSC rate = Assert.Single(list);
            Assert.Equal("INFY ", rate.CSCRIPCODE);
            Assert.Equal(1501.26d, rate.NMARKET);
            Assert.Equal(1350.12d, rate.NLOWERCIRCUITLIMIT);
            Assert.Equal(1901d, rate.N52WEEKHIGH);
            // The predicate form of Assert.Single also proves that the procedure ran exactly once.
            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "getMarketrate");
            Assert.Equal("'INFY'", run["tcScripfilter"]);
        }

        // % of exchange turnover, nationwide: the procedure runs for tenant 1, the trade date comes
        // back as day-month-year and the terminal code is the row's term code.
        [Fact]
        public void PercentOfExchangeTurnoverNationwideRunsForTenantOne()
        {
            Given.Prepare();
            OracleStandIn.Load("Clientjobdelvolcomparision", TurnoverRows());

            // The "PercentOfExchTurnNationwide" option should set tnTenant to 1; the next test
            // shows that any other option gives 2.
            List<PercOfExchTurnSC> list = Given.Unpack<PercOfExchTurnSC>(new BLLPercOfExchTurn(Given.User()).getPercOfExchTurn(new DateTime(2026, 12, 1), new DateTime(2026, 12, 11), "PercentOfExchTurnNationwide"));

            PercOfExchTurnSC row = Assert.Single(list);
            Assert.Equal("C001", row.CLIENTCODE);
            Assert.Equal("10-Dec-2026", row.DTRDATE);
            Assert.Equal("T01", row.CTERMINALCODE);
            Assert.Equal(2500000d, row.TOTALTURNOVER);
            Assert.Equal("", row.Cfamilyname);
            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "Clientjobdelvolcomparision");
            // Convert.ToInt32 lets the check pass whatever numeric type the parameter value is
            // held in.
            Assert.Equal(1, Convert.ToInt32(run["tnTenant"]));
        }

        // Any other option reads the whole-company turnover: tenant 2.
        [Fact]
        public void PercentOfExchangeTurnoverOfAllCompaniesRunsForTenantTwo()
        {
            Given.Prepare();
            OracleStandIn.Load("Clientjobdelvolcomparision", TurnoverRows());

            new BLLPercOfExchTurn(Given.User()).getPercOfExchTurn(new DateTime(2026, 12, 1), new DateTime(2026, 12, 11), "PercentOfExchTurnAll");

            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "Clientjobdelvolcomparision");
            Assert.Equal(2, Convert.ToInt32(run["tnTenant"]));
        }

        /// <summary>
        /// The chart's data layer is called directly. With no rows it throws, but the run must
        /// still have been recorded with its exchange code.
        /// </summary>
        [Fact]
        public void FirmTurnoverChartWithNoRowsThrows()
        {
            OracleStandIn.Clear();

            // Assert.Throws<Exception> passes only for the exact Exception type, not for a
            // subclass.
            Exception error = Assert.Throws<Exception>(() => new dalGraphicalRepresentation(Given.User()).getFirmTurnplusbrok(1, 0, "NSE", 0, "CM",
                1, 9, new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), 0, "", 1, "", 0, "PE"));

            Assert.Equal("No Rows Found", error.Message);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "getFirmTurnplusbrok");
            Assert.Equal("NSE", run["tcExchangecode"]);
        }

        // The turnover report runs the getBooktypeTurn procedure with the screen's filters and
        // gives one line a client, turnover and brokerage as numbers.
        [Fact]
        public void BookTypeTurnoverRunsTheProcedureAndListsEachClient()
        {
            Given.Prepare();
            string[] texts = { "cClientcode", "cClientname", "CBRANCHCODE", "CTEAMLEADER", "CRELATIONSHIP", "CFAMILY", "CSUBFAMILY", "CDEALERCODE",
                "CINTRODUCERCODE", "CTERMINALCODE", "CSUBGROUP", "CBRANCHNAME", "CREGIONCODE", "CREGIONNAME", "CZONALCODE", "CZONALNAME" };
            string[] amounts = { "nJobbturn", "nJobbbrok", "nDelturn", "nDelbrok", "nFutturn", "nFutbrok", "nOptturn", "nOptbrok", "nCurFutturn",
                "nCurFutbrok", "nCurOptturn", "nCurOptbrok", "nTotturn", "nTotbrok", "nCharges" };
            // The amounts are decimals here, so 125000.50m must come back as the double 125000.50.
            DataTable rows = AmountTable(typeof(decimal), texts, amounts);
            DataRow row = rows.NewRow();
            // Every cell gets a blank or a zero first, so none stays DBNull. After that, only the
            // fields the assertions check are set.
            foreach (string c in texts) row[c] = "";
            foreach (string c in amounts) row[c] = 0m;
            row["cClientcode"] = "C001"; row["cClientname"] = "ASHA MEHTA"; row["CBRANCHCODE"] = "MUM";
            row["nDelturn"] = 125000.50m; row["nDelbrok"] = 312.25m; row["nTotturn"] = 125000.50m; row["nTotbrok"] = 312.25m;
            rows.Rows.Add(row);
            OracleStandIn.Load("getBooktypeTurn", rows);

            // The exchange and book type are joined by "~"; that text must reach
            // tcExchBooktypeFilter unchanged.
            clsZipFile zip = new BLLBookTypeTotTurn(Given.User()).getBooktypeTurn("NSE~CM", 0, new DateTime(2026, 4, 1), new DateTime(2026, 4, 30),
                0, "", 1, 0, 0, "Turnover", "", 0);

            BookTypeTotTurnSC line = Assert.Single(Given.Unpack<BookTypeTotTurnSC>(zip));
            Assert.Equal("C001", line.cClientcode);
            Assert.Equal("MUM", line.CBRANCHCODE);
            Assert.Equal(125000.50d, line.nDelturn);
            Assert.Equal(312.25d, line.nTotbrok);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "getBooktypeTurn");
            Assert.Equal(CommandType.StoredProcedure, run.CommandType);
            Assert.Contains(run.Parameters, p => p.ParameterName == "tcExchBooktypeFilter" && (string)p.Value == "NSE~CM");
        }

        // The Reliance-style turnover statement in two copies: each copy totals its own rows.
        [Fact]
        public void RelianceStyleStatementTotalsEachCopyOnItsOwn()
        {
            Given.Prepare();
            // With tnTotcopies at 2 the statement is printed twice into one file under the
            // download folder.
            ClbrSegment.Ledger report = new ClbrSegment.Ledger(Given.User()) { tcOutputfile = "turnoverreporttests_statement.prn", tnTotcopies = 2, tnOptionselect = 21 };
            string[] columns = { "lcKey", "lnTotopeningcr", "lnTotcurramt", "lnTotcurrmargin", "lnTotsquareqty", "lnTotclosingcr", "lnTotopeningdr", "lnTcurramt",
                "lnTcurrmarginclear", "lnTotclosingdr", "lnTclosingamount", "lnTprofit", "lnTloss", "lnTotcrossarea" };

            // One row: lcKey holds a date and the other columns hold the running-total amounts as
            // doubles.
            report.PrintBody(Given.Table(columns, new object[] { new DateTime(2026, 12, 1), 100.0, 200.0, 10.0, 5.0, 1.0, 50.0, 80.0, 4.0, 2.0, 1.0, 30.0, 20.0, 0.5 }), "");

            // Only the lines that begin with "Total" are kept, in the order they were printed.
            string[] totals = File.ReadAllLines(global::BLL.bllBase.getDownloadPath("") + "turnoverreporttests_statement.prn").Where(l => l.StartsWith("Total")).ToArray();
            // Two total lines for each of the two copies.
            Assert.Equal(4, totals.Length);
            // The second copy's totals must match the first copy's. If copy two added onto copy
            // one's totals, 200 in lnTotcurramt would print as 400 and the pairs would differ.
            Assert.Equal(totals.Take(2), totals.Skip(2));
        }

        // The report with form id 922 reads its rows through the general turnover procedure.
        [Fact]
        public void Report922ReadsTheTurnoverRows()
        {
            Given.Prepare();
            // The table answers only getTurnplusbrok, so getting the row back shows that
            // GetTurnover ran that procedure for the "OPTTYPE922" option.
            OracleStandIn.Load("getTurnplusbrok", Given.TextTable(new[] { "CLIENTCODE", "TOTALTURNOVER" }, new object[] { "C001", "2500000" }));

            DataTable rows = new DALTurnOver(Given.User()).GetTurnover(1, "", 1, "", 0, 0, new DateTime(2026, 12, 1), new DateTime(2026, 12, 11), 0, 1, 0, "", "", "", 0, 0, 0,
                "1001", 1, "", 1, "", 1, "", 1, "", "OPTTYPE922", 0, 0, 0);

            Assert.Equal("C001", Assert.Single(rows.Rows.Cast<DataRow>())["CLIENTCODE"]);
        }
    }
}
