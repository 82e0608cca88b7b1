using System;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The bill data generation's settlement look-up, which also tells the screen the commodity in use.</summary>
    [Collection("OracleStandIn")]
    public class SettlementMasterTests
    {
        [Fact]
        public void SettlementLookupHandsBackTheDealsCommodityCode()
        {
            Prepare();
            OracleStandIn.Load("select distinct commoditycode from dealopen", Table(new[] { "commoditycode" }, new object[] { 4 }));

            int commodity;
            new bllBillDataGeneration(User()).getSettlementMaster(1, 1, "NSE", "N", 0, new DateTime(2026, 4, 1), out commodity);

            Assert.Equal(4, commodity);
        }
    }
}
