using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The haircut import screen's OTR comparison, through its data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class HaircutImportTests
    {
        // The two files to compare come in one text split at '|'; the exchange's trading member
        // codes come back trimmed in the first list.
        [Fact]
        public void OtrComparisonSplitsTheFilesAndListsTheMemberCodes()
        {
            Given.Prepare();
            OracleStandIn.Load("OtrFilecomparision", Given.TextTable(new[] { "cRecType" }), Given.TextTable(new[] { "cRecType" }));
            OracleStandIn.Load("FROM truendsedefaults", Given.TextTable(new[] { "mem_shipcode" }, new object[] { "M1234 " }, new object[] { " M5678" }));

            var codes = Given.Unpack<ChargeLabelPair>(new bllImportHairCut(Given.User()).getMemberShipCode("NSE", "otr_exch.csv|otr_ld.csv"), 0);

            Assert.Equal(new[] { "M1234", "M5678" }, codes.Select(c => c.Str1));
            OracleRun run = OracleStandIn.Runs.Last(r => r.CommandText == "OtrFilecomparision");
            Assert.Equal(new object[] { "otr_exch.csv", "otr_ld.csv" }, new[] { run["tcExchangeOtrFile"], run["tcLdOtrFile"] });
        }
    }
}
