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
    /// <summary>The contract notes' client list (bllContracts.Contclifilter) over its data layer and the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class S7gTests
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

        private static clsZipFile Contclifilter(string clientFilter)
        {
            return new bllContracts(User()).Contclifilter(clientFilter, new DateTime(2026, 12, 11), 0, 0, 0, 1, 0, 0, "", 0, 0, 0, "", "", "", "");
        }

        // The contract clients come back in the procedure's order, and a client filter holding
        // "; " (a list of names) is also sent as the name filter.
        [Fact]
        public void ContractClientListKeepsOrderAndSendsNamesAsNameFilter()
        {
            Prepare();
            DataTable clients = new DataTable();
            clients.Columns.Add("PERNR");
            clients.Columns.Add("BRANCH");
            clients.Columns.Add("CLIENT1_EMAIL");
            clients.Rows.Add("502", "HO", "b@example.com");
            clients.Rows.Add("501", "PUNE", "a@example.com");
            OracleStandIn.Load("Contclifilter", clients);

            ListContainer container = Assert.Single(Unpack<ListContainer>(Contclifilter("RAO; SHAH")));
            List<getContractClientMaster> list = Compressor.DecompExecute<List<getContractClientMaster>>(container.ListItem);

            Assert.Equal(new long[] { 502, 501 }, list.Select(c => c.PERNR).ToArray());
            Assert.Equal(new[] { "HO", "PUNE" }, list.Select(c => c.BRANCH).ToArray());
            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "Contclifilter");
            Assert.Equal("RAO; SHAH", Convert.ToString(run["tcNameFilter"]));
        }

        // A date whose contracts were never processed gives no clients: the screen is told to
        // process the contract first.
        [Fact]
        public void ContractClientListWithoutRowsAsksToProcessTheContract()
        {
            Prepare();

            Exception error = Assert.ThrowsAny<Exception>(() => Contclifilter("C001"));

            Assert.Equal("Contract Is Not Processed, Please Process The Contract", error.Message);
        }
    }
}
