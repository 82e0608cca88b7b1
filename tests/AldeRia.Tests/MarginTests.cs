using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using BLL.DayToDay.General_Deductions;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The margin screens: the additional margin client check and the margin statement's digital client list.</summary>
    [Collection("OracleStandIn")]
    public class MarginTests
    {
        private static DataTable MarginMaster(params string[] clients)
        {
            DataTable table = new DataTable();
            foreach (string column in new[] { "CODE", "DATETIME", "FIRMNUMBER", "SEGMENT" })
                table.Columns.Add(column, typeof(string));
            foreach (string client in clients)
                table.Rows.Add(client, "", "1001", "F");
            return table;
        }

        // The additional-margin screen's client check asks the master for the client of the
        // signed-in firm, and says yes when the master holds it.
        [Fact]
        public void AdditionalMarginClientCheckFindsAClientOfTheMaster()
        {
            Given.Prepare();
            OracleStandIn.Load("FROM CSAMMASTER", MarginMaster("C042"));

            bool found = new bllClientScripAdditionalMargin(Given.User()).getClientCheck("C042");

            Assert.True(found);
            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("FROM CSAMMASTER"));
            Assert.Contains("FIRMNO='1001'", run.CommandText);
            Assert.Contains("CLIENTCODE='C042'", run.CommandText);
        }

        // A client the master doesn't hold is not an additional-margin client.
        [Fact]
        public void AdditionalMarginClientCheckRefusesAClientNotInTheMaster()
        {
            Given.Prepare();
            OracleStandIn.Load("FROM CSAMMASTER", MarginMaster());

            Assert.False(new bllClientScripAdditionalMargin(Given.User()).getClientCheck("C999"));
        }

        // The digital client list of the margin statement: each client's line goes into the
        // LdMarginReg1 file of the transaction date, whose name comes back to the screen.
        [Fact]
        public void MarginDigitalClientListWritesTheDatFileAndNamesIt()
        {
            Given.Prepare();
            string[] columns = { "trphone", "code", "pan", "lcpanno", "memnum", "lastdate", "totalcrd", "memdues", "lastdues", "trcd", "trmrg",
                "trmage", "trmarg", "trmrem", "bankbalance", "DPValue", "DPDate", "PayoutValue", "PayoutDate" };
            DataTable rows = new DataTable();
            foreach (string column in columns)
                rows.Columns.Add(column);
            rows.Rows.Add("9800000001", "C001", "ABCDE1234F", "ABCDE1234F", "M1", "2026-12-10", "1000", "0", "0", "10", "20", "0", "30", "0", "500", "0", "", "0", "");
            OracleStandIn.Load("Marginclientdigitallist", rows);
            string copyFolder = Path.Combine(Path.GetTempPath(), "margin-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

            clsZipFile zip = new bllMarginStatus(Given.User()).Marginclientdigitallist(new DateTime(2026, 12, 11), new DateTime(2026, 12, 10), 1, 0, "'C001'", "", 0, "", copyFolder, "", 0, 0, 0,
                new DateTime(2026, 12, 11), 1, 0, 0);

            Assert.EndsWith("LdMarginReg1_20261211.dat", zip.ZipName);
            string line = Assert.Single(File.ReadAllLines(zip.ZipName));
            Assert.StartsWith("\"9800000001\",\"C001\",\"ABCDE1234F\"", line);
            Assert.Equal("'C001'", Assert.Single(OracleStandIn.Runs, r => r.CommandText == "Marginclientdigitallist")["tcClientfilter"]);
        }
    }
}
