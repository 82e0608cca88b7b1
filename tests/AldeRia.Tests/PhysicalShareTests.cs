using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    [Collection("OracleStandIn")]
    public class PhysicalShareTests
    {
        [Fact]
        public void PhysicalSharesAreSavedFromTheFileWrittenUnderTheDatabaseFolder()
        {
            Given.Prepare();
            string folder = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "..", "download", "LDDatabase");
            if (System.IO.Directory.Exists(folder)) System.IO.Directory.Delete(folder, true);
            OracleStandIn.Load("Savephysicalshareinout", Given.TextTable(new[] { "STATUS" }, new object[] { "000:Saved" }));
            var param = new modInsertShareIOdetailsparam { SelectedBseEXchItem = new getSettlementMaster(), Sharedt = new DateTime(2026, 4, 1), Qty = "10", BnkCd = "1", Code = "CL01" };

            new bllInsertShareIOdetails(Given.User()).SaveInsertPhysical(new List<DistinctiveNumbrs> { new DistinctiveNumbrs() }, param);

            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText.Contains("Savephysicalshareinout"));
            string file = (string)run.Parameters.First(p => (p.Value as string ?? "").Contains("IICLUpload")).Value;
            Assert.Contains("LDDatabase", file);
            Assert.True(File.Exists(file));
            Assert.Equal("0", run.Parameters.First(p => p.ParameterName.EndsWith("tcValue", StringComparison.OrdinalIgnoreCase)).Value);
        }
    }
}
