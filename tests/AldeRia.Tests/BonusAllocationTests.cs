using System;
using System.Linq;
using DAL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The bonus, split and demerger allocation screen's data layer.</summary>
    [Collection("OracleStandIn")]
    public class BonusAllocationTests
    {
        // The clearing exchange and book type are looked up by the codes given, handed to the
        // query as values.
        [Fact]
        public void ClearingSettlementLookupTakesTheCodesAsValues()
        {
            Given.Prepare();
            OracleStandIn.Load("view_exchsegmentmaintable", Given.TextTable(new[] { "Exchangecode" }));

            new dalBonusallocation(Given.User()).getClearingExchsett("NSE", "N", 1);

            OracleRun query = OracleStandIn.Runs.Single(r => r.CommandText.Contains("view_exchsegmentmaintable"));
            Assert.Equal("NSE", query["pExchcode"]);
            Assert.Equal("N", query["pBooktypecode"]);
        }

    }
}
