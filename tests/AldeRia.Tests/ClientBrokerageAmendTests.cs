using System.Linq;
using System.Text.RegularExpressions;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The client master's brokerage amendment, through the screen over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class ClientBrokerageAmendTests
    {
        // A job brokerage record is split into its fields, its time stamp rewritten with the
        // month's name, and the data layer's "True" is taken as a good update.
        [Fact]
        public void JobBrokerageRecordIsMergedWithItsTimeStampRewritten()
        {
            Prepare();
            var client = new CliMasterParam { icclientcode = "C001", icfirmnumber = "1001", iccterminal = "T1", icJobBrok = "1001~C001~DS7~03-04-2026 10:15:00 AM~5~2|" };

            string message = new bllClientMasterBrokerage(User()).GetBrokUpdate(client, "AmendClient");

            Assert.Equal("", message);
            OracleRun merge = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("iChargecode1"));
            Assert.Equal(new[] { "03-Apr-2026 10:15:00 AM" }, (string[])merge["iChargecode1"]);
            Assert.Equal(new[] { "DS7" }, (string[])merge["iDealSlipNo1"]);
        }

        // The merged row is entered under the client's terminal and the signed-in user, every
        // name in the MERGE bound to a value.
        [Fact]
        public void JobBrokerageMergeBindsItsTerminalAndUser()
        {
            Prepare();
            var client = new CliMasterParam { icclientcode = "C001", icfirmnumber = "1001", iccterminal = "T1", icJobBrok = "1001~C001~DS7~03-04-2026 10:15:00 AM~5~2|" };

            new bllClientMasterBrokerage(User()).GetBrokUpdate(client, "AmendClient");

            OracleRun merge = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("iChargecode1"));
            Assert.Empty(Regex.Matches(merge.CommandText, @":(\w+)").Cast<Match>().Where(m => !merge.Parameters.Any(p => p.ParameterName == m.Groups[1].Value)));
            Assert.Equal(new[] { "T1" }, (string[])merge["tTerminalName2"]);
            Assert.Equal(new[] { "clerk" }, (string[])merge["tUSERNAME2"]);
        }
    }
}
