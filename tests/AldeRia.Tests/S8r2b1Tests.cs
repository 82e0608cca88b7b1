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
    /// <summary>The client bank accounts screen (bllClientBankAccounts, brought in by s8r2b1) over its data layer and the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class S8r2b1Tests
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

        // The client list reads the firm's client master, narrowed to the client code asked for; the
        // screen gets each row's code, name and terminal trimmed.
        [Fact]
        public void ClientListReadsTheFirmsClientAndTrimsItsFields()
        {
            OracleStandIn.Clear();
            global::BLL.ConfigurationManager.AppSettings = new System.Collections.Specialized.NameValueCollection();
            DataTable clients = new DataTable();
            clients.Columns.Add("ClientCode");
            clients.Columns.Add("ClientName");
            clients.Columns.Add("TermCode");
            clients.Rows.Add("C01  ", " Asha Rao ", "T9");
            OracleStandIn.Load("Procld_getLDClientMaster", clients);

            int total;
            string[] roles;
            clsZipFile zip = new bllClientBankAccounts(User()).getClients(null, "C01", out total, out roles);

            ClientDetailsForSearch client = Assert.Single(Unpack<ClientDetailsForSearch>(zip));
            Assert.Equal("C01", client.ClientCode);
            Assert.Equal("Asha Rao", client.ClientName);
            Assert.Equal("T9", client.TermCode);
            Assert.Equal(0, total);
            OracleRun read = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("Procld_getLDClientMaster"));
            Assert.Contains("@pcFirmNumber=1001,", read.CommandText);
            Assert.Contains("@pcFilterClientcode='C01'", read.CommandText);
        }
    }
}
