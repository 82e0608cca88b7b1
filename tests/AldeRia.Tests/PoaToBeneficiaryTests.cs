using System;
using DAL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The POA to beneficiary update's data layer (no screen calls it), over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class PoaToBeneficiaryTests
    {
        // An update with a pledgee account goes to the margin pledge and reports success.
        [Fact]
        public void MarginPledgeUpdateReportsSuccess()
        {
            Given.Prepare();
            DateTime day = new DateTime(2026, 12, 14);

            bool done = new dalPOAtoBen(Given.User()).setPoastkupdate("poa.xml", day, "00012345", "IN300001", "", "10.0.0.1", "HO", day);

            Assert.True(done);
            Assert.Single(OracleStandIn.Runs, r => r.CommandText == "UpdatePoatoMarginPledge");
        }
    }
}
