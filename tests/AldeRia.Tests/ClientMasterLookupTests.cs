using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client master's look-ups: the masters the entry screen offers for a client.</summary>
    [Collection("OracleStandIn")]
    public class ClientMasterLookupTests
    {
        // The reference master comes from its procedure for the user's firm and year, each row's
        // code and name; no rows give no list.
        [Fact]
        public void ReferenceMasterListsTheReferredCodes()
        {
            Given.Prepare();
            Assert.Null(new bllClientInformation(Given.User()).GetRefMaster());

            OracleStandIn.Load("GetRefMaster", Given.TextTable(new[] { "ReferredCode", "ReferredName" },
                new object[] { "R01", "ASHA RAO" }, new object[] { "R02", "RAVI K" }));
            List<getReferenceCodeSC> references = new bllClientInformation(Given.User()).GetRefMaster();

            Assert.Equal(new[] { "R01", "R02" }, references.Select(r => r.ReferredCode));
            Assert.Equal("RAVI K", references[1].ReferredName);
            OracleRun read = OracleStandIn.Runs.Last(r => r.CommandText == "GetRefMaster");
            Assert.Equal("1001", read["ICFIRMNUMBER"]);
            Assert.Equal("2026", read["ICFINANCIALYEAR"]);
        }
    }
}
