using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Model.SystemSupport;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>Screens of the business layer's S-Z files over their data layer and the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class Bll4dTests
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

        // A terminal's machine details are saved for the signed-in firm, and the procedure's
        // result text is what the screen gets back.
        [Fact]
        public void SystemConfigureSavesTheMachineForTheFirm()
        {
            Prepare();
            OracleStandIn.LoadOutput("USP_SET_SYSTEMCONFIGURATION", "ocresult", "Saved");
            modSystemConfigure machine = new modSystemConfigure { COPERATOR = "clerk", CCOMPUTERNAME = "DESK-07", CMACADDRESS = "00-1A-2B", NMEMORYSIZE = 8192, DBIOSDATE = new DateTime(2024, 5, 1) };

            string result = new bllSystemConfigure(User()).SetSystemConfiguration(machine);

            Assert.Equal("Saved", result);
            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "USP_SET_SYSTEMCONFIGURATION");
            Assert.Equal("1001", Convert.ToString(run["ICFIRMNUMBER"]));
            Assert.Equal("DESK-07", Convert.ToString(run["ICCOMPUTERNAME"]));
            Assert.Equal(8192L, Convert.ToInt64(run["INMEMORYSIZE"]));
        }

        // The span and pickup screen's exchange lookup comes back ordered by exchange code,
        // whatever order the master answers in.
        [Fact]
        public void SpanPickupExchangeLookupIsSortedByCode()
        {
            Prepare();
            DataTable exchanges = new DataTable();
            foreach (string column in new[] { "Exchcode", "ExchangeName", "Addinfo", "Address1", "Address_2", "Address_3", "Country ", "Email", "Lock", "Phones", "Website" })
                exchanges.Columns.Add(column, typeof(string));
            exchanges.Rows.Add("NSE", "National", "", "", "", "", "IN", "", "N", "", "");
            exchanges.Rows.Add("BSE", "Bombay", "", "", "", "", "IN", "", "N", "", "");
            exchanges.Rows.Add("MCX", "Multi Commodity", "", "", "", "", "IN", "", "Y", "", "");
            OracleStandIn.Load("select * from exchangemaster", exchanges);

            List<getExchangemaster> list = Unpack<getExchangemaster>(new bllSpanPickupMaster(User()).getSpanPickUpDetails());

            Assert.Equal(new[] { "BSE", "MCX", "NSE" }, list.Select(e => e.Exchcode).ToArray());
            Assert.Equal("Y", list[1].Locked);
        }
    }
}
