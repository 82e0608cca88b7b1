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
    /// <summary>BLL jobs of the first half over the Oracle stand-in, their results unpacked as a screen would.</summary>
    [Collection("OracleStandIn")]
    public class BllReportTests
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

        [Fact]
        public void CtclIpMasterNumbersTheFirmsAddressesFromOneWithTheirBranches()
        {
            OracleStandIn.Clear();
            // The host hands BLL its settings; none are needed here.
            global::BLL.ConfigurationManager.AppSettings = new System.Collections.Specialized.NameValueCollection();
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "download"));
            DataTable rows = new DataTable();
            rows.Columns.Add("cIpAddress");
            rows.Columns.Add("cEltalioBranchCode");
            rows.Rows.Add("10.0.0.11", "PUNE");
            rows.Rows.Add("10.0.0.12", "MUMBAI");
            OracleStandIn.Load("Procld_getCTCLIPMaster", rows);

            clsZipFile zip = new BLLCTCLIPMaster(User()).getCTCLIPMaster("optCtcLipMast");

            List<BranchGrpMasterSC> list = Unpack<BranchGrpMasterSC>(zip);
            Assert.Equal(new[] { 1, 2 }, list.Select(x => x.NROWNUMBER));
            Assert.Equal(new[] { "10.0.0.11", "10.0.0.12" }, list.Select(x => x.cEltalioIpAddress));
            Assert.Equal(new[] { "PUNE", "MUMBAI" }, list.Select(x => x.cEltalioBranchCode));
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("@pcFilterControlDescription='LDCPMAST',@pcFirmNumber=1001,"));
        }
    }
}
