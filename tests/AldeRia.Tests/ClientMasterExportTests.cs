using System;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client master export screen's front-office files, run over DAL and the export libraries on the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class ClientMasterExportTests
    {
        [Fact]
        public void CumballaBalanceExportWritesItsFileAndReportsItsBareName()
        {
            Given.Prepare();
            OracleStandIn.Load("Cuspabalance", Given.Table(new[] { "CCLIENTCODE", "CCLIENTNAME", "NFOBRK" },
                new object[] { " C001 ", "ASHA", 12.5m }, new object[] { "C002", "RAVI", 0m }));
            string productFile;

            clsZipFile zip = new BLLClientMasterExport(Given.User()).Invclientsegmentenabled("CUSPAB_I.txt", 0, "C0", 1, "", out productFile, "V1", true, 0,
                new DateTime(2026, 4, 1), new DateTime(2026, 4, 30), 0, 0, 0);

            Assert.Equal("CUSPAB_I.txt", productFile);
            var rows = Given.Unpack<modParticipantDetails>(zip);
            Assert.Equal(new[] { "C001", "C002" }, rows.Select(r => r.CCLIENTCODE));
            Assert.Equal(new[] { 12.5, 0 }, rows.Select(r => r.NFOBRK));
            Assert.Equal(new[] { "CCLIENTCODE,CCLIENTNAME,NFOBRK", " C001 ,ASHA,12.5", "C002,RAVI,0" },
                File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, productFile)));
            OracleRun export = OracleStandIn.Runs.Last(r => r.CommandText == "Cuspabalance");
            Assert.Equal(new DateTime(2026, 4, 30), export.Parameters.Single(p => p.ParameterName == "tdEnddate").Value);
        }
    }
}
