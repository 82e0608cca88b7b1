using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The book-type turnover report and the operator's machine settings over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class S72Tests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        private static List<T> Unpack<T>(clsZipFile zip)
        {
            using (var archive = new ICSharpCode.SharpZipLib.Zip.ZipFile(new MemoryStream(zip.ZipStream)))
            using (var entry = new MemoryStream())
            {
                archive.GetInputStream(archive[0]).CopyTo(entry);
                return Compressor.DecompExecute<List<T>>(entry.ToArray());
            }
        }

        private static void Prepare()
        {
            OracleStandIn.Clear();
            global::BLL.ConfigurationManager.AppSettings = new System.Collections.Specialized.NameValueCollection();
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "download"));
        }

        private static DataTable Table(Type numbers, string[] texts, string[] amounts)
        {
            DataTable table = new DataTable();
            foreach (string c in texts) table.Columns.Add(c, typeof(string));
            foreach (string c in amounts) table.Columns.Add(c, numbers);
            return table;
        }

        // The turnover report runs the getBooktypeTurn procedure with the screen's filters and
        // gives one line a client, turnover and brokerage as numbers.
        [Fact]
        public void BookTypeTurnoverRunsTheProcedureAndListsEachClient()
        {
            Prepare();
            string[] texts = { "cClientcode", "cClientname", "CBRANCHCODE", "CTEAMLEADER", "CRELATIONSHIP", "CFAMILY", "CSUBFAMILY", "CDEALERCODE",
                "CINTRODUCERCODE", "CTERMINALCODE", "CSUBGROUP", "CBRANCHNAME", "CREGIONCODE", "CREGIONNAME", "CZONALCODE", "CZONALNAME" };
            string[] amounts = { "nJobbturn", "nJobbbrok", "nDelturn", "nDelbrok", "nFutturn", "nFutbrok", "nOptturn", "nOptbrok", "nCurFutturn",
                "nCurFutbrok", "nCurOptturn", "nCurOptbrok", "nTotturn", "nTotbrok", "nCharges" };
            DataTable rows = Table(typeof(decimal), texts, amounts);
            DataRow row = rows.NewRow();
            foreach (string c in texts) row[c] = "";
            foreach (string c in amounts) row[c] = 0m;
            row["cClientcode"] = "C001"; row["cClientname"] = "ASHA MEHTA"; row["CBRANCHCODE"] = "MUM";
            row["nDelturn"] = 125000.50m; row["nDelbrok"] = 312.25m; row["nTotturn"] = 125000.50m; row["nTotbrok"] = 312.25m;
            rows.Rows.Add(row);
            OracleStandIn.Load("getBooktypeTurn", rows);

            clsZipFile zip = new BLLBookTypeTotTurn(User()).getBooktypeTurn("NSE~CM", 0, new DateTime(2026, 4, 1), new DateTime(2026, 4, 30),
                0, "", 1, 0, 0, "Turnover", "", 0);

            BookTypeTotTurnSC line = Assert.Single(Unpack<BookTypeTotTurnSC>(zip));
            Assert.Equal("C001", line.cClientcode);
            Assert.Equal("MUM", line.CBRANCHCODE);
            Assert.Equal(125000.50d, line.nDelturn);
            Assert.Equal(312.25d, line.nTotbrok);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "getBooktypeTurn");
            Assert.Equal(CommandType.StoredProcedure, run.CommandType);
            Assert.Contains(run.Parameters, p => p.ParameterName == "tcExchBooktypeFilter" && (string)p.Value == "NSE~CM");
        }

        // The machine settings screen reads the operator's IEMACHINFO row, the operator given as
        // a parameter, and hands the sizes and versions back as numbers.
        [Fact]
        public void MachineSettingsReadTheOperatorsRowWithNumbers()
        {
            Prepare();
            string[] texts = { "CFIRMNUMBER", "COPERATOR", "CCOMPUTERNAME", "CDNSSERVERIPADDRESS", "CMACADDRESS", "CFLOPPYDRIVENO",
                "CNETWORKCARDDESCRIPTION", "CBIOSVERSION", "CBIOSVENDOR", "DBIOSDATE", "CIPADDRESS", "CMOTHERBOARDMANUFACTURER",
                "CMAINBOARDNAME", "CMAINBOARDVERSION", "CMAINBOARDSERIALNO" };
            string[] amounts = { "NPROCESSORSPEED", "NLARGEDISKSPACE", "NMEMORYSIZE", "NOSTYPE", "NOSVERSION", "NOSBUILD", "NDRIVECAPACITY",
                "NLOGICALDRIVECAPACITY", "NCDROMPRESENT" };
            DataTable rows = Table(typeof(decimal), texts, amounts);
            DataRow row = rows.NewRow();
            foreach (string c in texts) row[c] = "";
            foreach (string c in amounts) row[c] = 0m;
            row["COPERATOR"] = "DESK7"; row["CCOMPUTERNAME"] = "BRANCH-PC-07";
            row["NPROCESSORSPEED"] = 2400m; row["NMEMORYSIZE"] = 8192m; row["NOSVERSION"] = 10.5m;
            rows.Rows.Add(row);
            OracleStandIn.Load("FROM IEMACHINFO", rows);

            Machconfigure settings = Assert.Single(Unpack<Machconfigure>(new bllBranchOpSecurity(User()).GetMachconfigure("DESK7")));

            Assert.Equal("BRANCH-PC-07", settings.CCOMPUTERNAME);
            Assert.Equal(2400, settings.NPROCESSORSPEED);
            Assert.Equal(8192, settings.NMEMORYSIZE);
            Assert.Equal(10.5d, settings.NOSVERSION);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText.Contains("FROM IEMACHINFO"));
            Assert.Contains(run.Parameters, p => p.ParameterName == "tcoperator" && (string)p.Value == "DESK7");
        }
    }
}
