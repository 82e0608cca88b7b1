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
    /// <summary>The client opening date screen (bllClientOpeningDate, brought in by s8r2b2) over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class S8r2b2Tests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA", UserCode = "O'NEIL" };
        }

        // The screen hands back a zip holding a list of containers, each one list of rows.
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

        // The dormant/suspension list runs the procedure with the screen's filters and returns its
        // rows with their dates.
        [Fact]
        public void DormantSuspensionListRunsTheFiltersAndReturnsTheClients()
        {
            Prepare();
            DataTable rows = new DataTable();
            foreach (string c in new[] { "CCLIENTCODE", "CCLIENTNAME", "CMOBILENO", "CEMAILID", "CCLIENTSTATUS", "CCLSTATUSREMARK", "CACTIVEFLAG" })
                rows.Columns.Add(c, typeof(string));
            foreach (string c in new[] { "DCLSTATUS", "DLASTTRADEDT", "DLASTTRANSDT", "DOPENING" })
                rows.Columns.Add(c, typeof(DateTime));
            rows.Rows.Add("C01", "ASHA", "9800000001", "a@x.in", "DORMANT", "no trades", "N",
                new DateTime(2026, 3, 1), new DateTime(2025, 2, 3), new DateTime(2025, 2, 4), new DateTime(2020, 6, 15));
            OracleStandIn.Load("DormantSuspensionDetails", rows);

            clsZipFile zip = new bllClientOpeningDate(User()).getDormantSuspensionDetail(new DormantSuspensionDetail
            {
                NENTIREOPDATE = "0", NENTIRECLSTATUS = "1", DOPENINGFROM = "2020-01-01", DOPENINGTO = "2026-03-31"
            });

            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "DormantSuspensionDetails");
            Assert.Equal("1", Convert.ToString(run["tnEntireclstatus"]));
            Assert.Equal("2020-01-01", Convert.ToString(run["tdOpeningfrom"]));
            DormantSuspensionDetail client = Unpack<DormantSuspensionDetail>(zip).Single();
            Assert.Equal("C01", client.CCLIENTCODE);
            Assert.Equal("DORMANT", client.CCLIENTSTATUS);
            Assert.Equal(new DateTime(2020, 6, 15), client.DOPENING);
            Assert.Equal(new DateTime(2026, 3, 1), client.DCLSTATUS);
        }

        // The unmasking right is looked up for the user's code (quotes doubled); no row, no right.
        [Fact]
        public void UnmaskRoleIsGrantedOnlyWhenTheUsersRoleRowIsThere()
        {
            Prepare();
            Assert.False(new bllClientOpeningDate(User()).checkUnmaskedrole());
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText.Contains("TCUSTOMUSERDEN"));
            Assert.Contains("CUSERCODE='O''NEIL'", run.CommandText);
        }
    }
}
