using System;
using System.Data;
using System.IO;
using BLL;
using BLL.DayToDay.General_Deductions;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The IPV check screen and the margin regulatory statement's digital client list.</summary>
    [Collection("OracleStandIn")]
    public class S75Tests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        private static DataTable Table(string column, params object[] values)
        {
            DataTable table = new DataTable();
            table.Columns.Add(column);
            foreach (object value in values)
                table.Rows.Add(value);
            return table;
        }

        private static void Prepare()
        {
            OracleStandIn.Clear();
            global::BLL.ConfigurationManager.AppSettings = new System.Collections.Specialized.NameValueCollection();
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "download"));
        }

        // The checker's decision on an IPV record: the procedure's answer comes back, and the
        // income and declaration date go to UpdateIpvDetails as a number and a date.
        [Fact]
        public void IpvDecisionSendsIncomeAndDeclarationDateAsTyped()
        {
            Prepare();
            OracleStandIn.Load("UpdateIpvDetails", Table("RESULT", "OK: Complete"));
            modIpvDetails decision = new modIpvDetails
            {
                cClientCode = "C001", nAnnualincome = 1250000L, dDeclarationdate = new DateTime(2026, 11, 30), cStatus = "ACCEPTED",
                cCheckerName = "CHECKER", dCheckerDate = new DateTime(2026, 12, 11), dDateofReceipt = new DateTime(2026, 12, 1)
            };

            string result = new DAL.DayToDay.General_Deductions.dalIpvDetails(User()).SetIpvDetails(decision);

            Assert.Equal("OK: Complete", result);
            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "UpdateIpvDetails");
            Assert.Equal(1250000L, run["tcAnnualincome"]);
            Assert.Equal(new DateTime(2026, 11, 30), run["tcDeclarationdate"]);
            Assert.Equal("ACCEPTED", run["tcStatus"]);
        }

        // No IPV rows for the filter: the screen is told so instead of getting an empty list.
        [Fact]
        public void IpvDetailsWithoutRowsSayNoRecordsFound()
        {
            Prepare();

            Exception error = Assert.Throws<Exception>(() => new bllIpvDetails(User()).GetIpvDetails(new DateTime(2026, 12, 1), new DateTime(2026, 12, 11), "C404", "PENDING"));

            Assert.Equal("No records found", error.Message);
        }

        // The digital client list of the margin statement: each client's line goes into the
        // LdMarginReg1 file of the transaction date, whose name comes back to the screen.
        [Fact]
        public void MarginDigitalClientListWritesTheDatFileAndNamesIt()
        {
            Prepare();
            string[] columns = { "trphone", "code", "pan", "lcpanno", "memnum", "lastdate", "totalcrd", "memdues", "lastdues", "trcd", "trmrg",
                "trmage", "trmarg", "trmrem", "bankbalance", "DPValue", "DPDate", "PayoutValue", "PayoutDate" };
            DataTable rows = new DataTable();
            foreach (string column in columns)
                rows.Columns.Add(column);
            rows.Rows.Add("9800000001", "C001", "ABCDE1234F", "ABCDE1234F", "M1", "2026-12-10", "1000", "0", "0", "10", "20", "0", "30", "0", "500", "0", "", "0", "");
            OracleStandIn.Load("Marginclientdigitallist", rows);
            string copyFolder = Path.Combine(Path.GetTempPath(), "s75-margin-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

            clsZipFile zip = new bllMarginStatus(User()).Marginclientdigitallist(new DateTime(2026, 12, 11), new DateTime(2026, 12, 10), 1, 0, "'C001'", "", 0, "", copyFolder, "", 0, 0, 0,
                new DateTime(2026, 12, 11), 1, 0, 0);

            Assert.EndsWith("LdMarginReg1_20261211.dat", zip.ZipName);
            string line = Assert.Single(File.ReadAllLines(zip.ZipName));
            Assert.StartsWith("\"9800000001\",\"C001\",\"ABCDE1234F\"", line);
            Assert.Equal("'C001'", Assert.Single(OracleStandIn.Runs, r => r.CommandText == "Marginclientdigitallist")["tcClientfilter"]);
        }
    }
}
