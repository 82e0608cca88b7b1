using System;
using System.Collections.Generic;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client ledger's Bradelin financial and demat export.</summary>
    [Collection("OracleStandIn")]
    public class ClientLedgerExportTests
    {
        // The export takes the next batch number and hands back the clients' holdings break-up
        // that its procedure answers, for the financial and demat files asked for.
        [Fact]
        public void ExportHandsBackTheBatchAndTheClientsBreakUp()
        {
            Given.Prepare();
            // The single counter value answered for b2bbatch_no is what the export must hand back
            // through its out parameter, so 7 loaded here is the 7 asserted below.
            OracleStandIn.Load("b2bbatch_no", Given.Table(new[] { "b2b_counter" }, new object[] { 7m }));
            // The break-up row is mapped by these column names into ClientBreakUp; only clicode
            // and rate are checked afterwards, so the other columns just have to be present with
            // values of a usable type.
            OracleStandIn.Load("BradeLinfindemexport", Given.Table(new[] { "clicode", "protype", "venshortname", "exchangecode", "documenttype", "vounumber",
                    "secshortname", "securitytype", "isincode", "mkttype", "sharetype", "series", "name", "unit", "Depholding", "rate", "unitclo", "unitsell",
                    "B2B", "clielegalphysical", "bookType", "seccode", "Stampdate", "id", "tcode", "clicode_b2b", "Tcode_b2b", "cliaccounttype", "pan" },
                new object[] { "C001", "EQ", "NSDL", "NSE", "D", "V1", "ACME", "1", "INE000A01010", "N", "S", "EQ", "ACME LTD", 100m, 100m, 12.5m, 0m, 0m,
                    "N", "N", "N", 500001L, new DateTime(2026, 12, 1), 1L, 11L, "C001", 11d, "I", "ABCDE1234F" }));
            DateTime day = new DateTime(2026, 12, 1);
            int batch;

            // The list's first name, FIN.txt, is the one the export procedure is expected to
            // receive as tcXmlFile; the remaining date and number arguments only have to be well
            // formed.
            clsZipFile zip = new BLLClientLedger(Given.User()).BradeLinfindemexport("", day, "", "NSE", day, day, day, day, "ALL", 0, 0, 0, 0, 0,
                new List<string> { "FIN.txt", "DEM.txt" }, out batch, day, 0, 0, day, 0, 0, day);

            Assert.Equal(7, batch);
            // Table 0 of the zip carries the break-up, and Assert.Single also fails if the one
            // loaded row came back twice or not at all.
            ClientBreakUp client = Assert.Single(Given.Unpack<ClientBreakUp>(zip, 0));
            Assert.Equal("C001", client.clicode);
            Assert.Equal(12.5m, client.rate);
            // The predicate form of Assert.Single fails if the procedure ran more than once, as
            // well as if it never ran.
            OracleRun export = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "BradeLinfindemexport");
            Assert.Equal("FIN.txt", Convert.ToString(export["tcXmlFile"]));
        }

        // The SEBI annexure rounds each obligation to 2 places and drops its sign, stamps the
        // period's dates, reads the client's margin from its row, and hands the screen's
        // filters to its procedure.
        [Fact]
        public void SebiAnnexureRoundsTheFiguresAndStampsThePeriod()
        {
            Given.Prepare();
            string[] figures = { "NNSEOSOBL", "NNSEFOSOBL", "NNSECUROSOBL", "NOTHEROSOBL", "NNSET1BAL", "NNSEFT1BAL", "NNSECURT1BAL", "NOTHERT1BAL",
                "NNSESPAN", "NNSEFSPAN", "NNSECURSPAN", "NOTHERSPAN", "NNSETURN", "NNSEFTURN", "NSECURTURN", "NOTHERTURN", "NFUTURESETTLE" };
            List<string> columns = new List<string> { "BRANCH_CD", "AMOUNT", "NCURBALANCE" };
            columns.AddRange(figures);
            // BRANCH_CD carries the value that ends up as ClientCode, AMOUNT the one that ends up
            // as NMARGIN, and NCURBALANCE keeps its sign, unlike the figures added next.
            List<object> row = new List<object> { "C001", 5d, -250d };
            foreach (string figure in figures)
                row.Add(-1234.567d);
            OracleStandIn.Load("getSebiAnnexure", Given.Table(columns.ToArray(), row.ToArray()));

            // The two dates give the period; true is expected to reach the procedure as lCons = 1,
            // and "BR1" as cBranchCode.
            List<SebiAnnexure> rows = new BLLClientLedger(Given.User()).getSebiAnnexure(new DateTime(2026, 12, 1), new DateTime(2026, 12, 3), "BR1", 2, true, "C001");

            SebiAnnexure client = Assert.Single(rows);
            Assert.Equal("C001", client.ClientCode);
            Assert.Equal(1234.57, client.NNSEOSOBL);
            Assert.Equal(1234.57, client.NFUTURESETTLE);
            Assert.Equal(-250d, client.NCURBALANCE);
            Assert.Equal(5d, client.NMARGIN);
            // Both period dates come back as text, day first: the start date as transactionDate
            // and the end date as SettPayout.
            Assert.Equal("01/12/2026", client.transactionDate);
            Assert.Equal("03/12/2026", client.SettPayout);
            OracleRun annexure = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "getSebiAnnexure");
            Assert.Equal("BR1", Convert.ToString(annexure["cBranchCode"]));
            Assert.Equal(1, Convert.ToInt32(annexure["lCons"]));
        }

        // Each client of the SEBI annexure keeps the margin of its own row.
        [Fact]
        public void SebiAnnexureGivesEachClientItsOwnMargin()
        {
            Given.Prepare();
            string[] figures = { "NNSEOSOBL", "NNSEFOSOBL", "NNSECUROSOBL", "NOTHEROSOBL", "NNSET1BAL", "NNSEFT1BAL", "NNSECURT1BAL", "NOTHERT1BAL",
                "NNSESPAN", "NNSEFSPAN", "NNSECURSPAN", "NOTHERSPAN", "NNSETURN", "NNSEFTURN", "NSECURTURN", "NOTHERTURN", "NFUTURESETTLE" };
            // This table has no NCURBALANCE column, since only codes and margins are checked here.
            List<string> columns = new List<string> { "BRANCH_CD", "AMOUNT" };
            columns.AddRange(figures);
            List<object> first = new List<object> { "C001", 5d };
            List<object> second = new List<object> { "C002", 80d };
            foreach (string figure in figures)
            {
                first.Add(10d);
                second.Add(20d);
            }
            OracleStandIn.Load("getSebiAnnexure", Given.Table(columns.ToArray(), first.ToArray(), second.ToArray()));

            // An empty client code leaves both loaded clients in the answer.
            List<SebiAnnexure> rows = new BLLClientLedger(Given.User()).getSebiAnnexure(new DateTime(2026, 12, 1), new DateTime(2026, 12, 3), "BR1", 2, true, "");

            Assert.Equal(new[] { "C001", "C002" }, rows.ConvertAll(r => r.ClientCode));
            // Margins 5 and 80 in row order show that each entity reads AMOUNT from its own row
            // rather than reusing the first row's value.
            Assert.Equal(new[] { 5d, 80d }, rows.ConvertAll(r => r.NMARGIN));
        }
    }
}
