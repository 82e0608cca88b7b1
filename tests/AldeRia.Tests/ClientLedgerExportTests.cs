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
            OracleStandIn.Load("b2bbatch_no", Given.Table(new[] { "b2b_counter" }, new object[] { 7m }));
            OracleStandIn.Load("BradeLinfindemexport", Given.Table(new[] { "clicode", "protype", "venshortname", "exchangecode", "documenttype", "vounumber",
                    "secshortname", "securitytype", "isincode", "mkttype", "sharetype", "series", "name", "unit", "Depholding", "rate", "unitclo", "unitsell",
                    "B2B", "clielegalphysical", "bookType", "seccode", "Stampdate", "id", "tcode", "clicode_b2b", "Tcode_b2b", "cliaccounttype", "pan" },
                new object[] { "C001", "EQ", "NSDL", "NSE", "D", "V1", "ACME", "1", "INE000A01010", "N", "S", "EQ", "ACME LTD", 100m, 100m, 12.5m, 0m, 0m,
                    "N", "N", "N", 500001L, new DateTime(2026, 12, 1), 1L, 11L, "C001", 11d, "I", "ABCDE1234F" }));
            DateTime day = new DateTime(2026, 12, 1);
            int batch;

            clsZipFile zip = new BLLClientLedger(Given.User()).BradeLinfindemexport("", day, "", "NSE", day, day, day, day, "ALL", 0, 0, 0, 0, 0,
                new List<string> { "FIN.txt", "DEM.txt" }, out batch, day, 0, 0, day, 0, 0, day);

            Assert.Equal(7, batch);
            ClientBreakUp client = Assert.Single(Given.Unpack<ClientBreakUp>(zip, 0));
            Assert.Equal("C001", client.clicode);
            Assert.Equal(12.5m, client.rate);
            OracleRun export = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "BradeLinfindemexport");
            Assert.Equal("FIN.txt", Convert.ToString(export["tcXmlFile"]));
        }
    }
}
