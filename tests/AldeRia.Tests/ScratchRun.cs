using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using Xunit.Abstractions;

namespace AldeRia.Tests
{
    [Collection("OracleStandIn")]
    public class ScratchRun
    {
        private readonly ITestOutputHelper o;
        public ScratchRun(ITestOutputHelper o) { this.o = o; }

        [Fact]
        public void Download()
        {
            Given.Prepare();
            OracleStandIn.Load("sysAppWebConfig", Given.Table(new[] { "c_key", "c_value", "nSoftwareType" }, new object[] { "URL", "https://exchange.invalid/api", 1 }));
            OracleStandIn.Load("CDSL_Member_Master", Given.Table(new[] { "Member Code" }, new object[] { "12345" }));
            string path = FileDownloader.DownloadFTPFile("/common/", "C_VAR1_14122026_1.DAT", "u", "p", Given.User(), "NSE");
            o.WriteLine("path=" + path);
            foreach (var r in OracleStandIn.Runs) o.WriteLine(r.CommandText);
        }
    }
}
