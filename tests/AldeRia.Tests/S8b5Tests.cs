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
    /// <summary>Screens brought in by s8b5 (NEAT terminals, pledgee charges, client fund statement) over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class S8b5Tests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        // The screens hand back a zip holding a list of containers, each one list of rows.
        private static List<T> Unpack<T>(clsZipFile zip, int container = 0)
        {
            using (var archive = new ICSharpCode.SharpZipLib.Zip.ZipFile(new MemoryStream(zip.ZipStream)))
            using (var entry = new MemoryStream())
            {
                archive.GetInputStream(archive[0]).CopyTo(entry);
                List<ListContainer> containers = Compressor.DecompExecute<List<ListContainer>>(entry.ToArray());
                return Compressor.ProtoBufDeserial<List<T>>(containers[container].ListItem);
            }
        }

        private static void Prepare()
        {
            OracleStandIn.Clear();
            global::BLL.ConfigurationManager.AppSettings = new System.Collections.Specialized.NameValueCollection();
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "download"));
        }

        private static DataTable Table(string[] columns, params object[][] rows)
        {
            DataTable table = new DataTable();
            for (int i = 0; i < columns.Length; i++)
                table.Columns.Add(columns[i], rows[0][i].GetType());
            foreach (object[] row in rows)
                table.Rows.Add(row);
            return table;
        }

        // The terminal list is read from the firm's NEAT terminals and comes back ordered by
        // computer, whatever order the query gives.
        [Fact]
        public void NeatTerminalListComesBackOrderedByComputer()
        {
            Prepare();
            OracleStandIn.Load("NEAT_TERMINAL_TABLE", Table(new[] { "CASHDERIVATIVES", "COMPUTER", "USERID" },
                new object[] { "C", "PC-B", "U2" }, new object[] { "D", "PC-A", "U1" }));

            string[] roles;
            List<NEATrminalSC> list = Unpack<NEATrminalSC>(new bllNEATreaminal(User()).getNEATeminalreg(out roles));

            Assert.Equal(new[] { "PC-A", "PC-B" }, list.Select(t => t.CCOMPUTER).ToArray());
            Assert.Equal("U1", list[0].CUSERID);
            Assert.Equal("D", list[0].CCASHDERIVATIVES);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("FIRMNO='1001'"));
        }

        // The pledgee charges screen opens with its look-ups: the PANs come from the firm's
        // reversed, posted and temporary journals, and the opening is logged.
        [Fact]
        public void PledgeeChargesScreenReadsTheFirmsPansAndLogsTheOpening()
        {
            Prepare();
            OracleStandIn.Load("FROM reversejour", Table(new[] { "PAN" }, new object[] { "ABCDE1234F" }));

            string[] roles;
            clsZipFile zip = new bllPledgeCharges(User()).getPledgeChargesDetail(out roles);

            Assert.NotNull(zip);
            Assert.Equal(3, roles.Length);
            OracleRun pans = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("FROM reversejour"));
            Assert.Contains("Firmnumber=1001", pans.CommandText);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("OPTIONHISTORY") && Convert.ToString(r["mainmenu"]) == "FormOpen");
        }

        // The client fund statement runs the fund procedure for the exchange and period, logs
        // the request, and reads the member code off the broker master.
        [Fact]
        public void ClientFundRunsTheFundProcedureAndGivesTheMemberCode()
        {
            Prepare();
            OracleStandIn.Load("MSE_BROKER_MASTER", Table(new[] { "MEMBERCODE" }, new object[] { "M042" }));

            string memberCode, datPath;
            new BLLClientFundRep(User()).getClientFund("NSE", new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), 2, "fund", 0, 1, out memberCode, out datPath);

            Assert.Equal("M042", memberCode);
            Assert.EndsWith("ClientFund", datPath);
            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "up_genclient_fund");
            Assert.Equal("NSE", run["P_EXCHANGE"]);
            Assert.Equal(new DateTime(2026, 4, 30), run["P_END_DATE"]);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("OPTIONHISTORY") && Convert.ToString(r["menu"]).StartsWith("BillStartDate : 01/04/2026"));
        }
    }
}
