using System;
using System.Collections.Generic;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The ultimate status and delivery screen: its list.</summary>
    [Collection("OracleStandIn")]
    public class UltimateStatusDeliveryTests
    {
        // The list maps the stocks of each client and scrip; the flags read 1 as "Yes".
        [Fact]
        public void ListMapsEachStockAndReadsTheFlags()
        {
            Given.Prepare();
            OracleStandIn.Load("NetFinaldelivery", Given.Table(new[] { "ClientCode", "ClientName", "ScripCode", "ScripName", "MutualScrip", "Approved", "NetStock" },
                new object[] { "C1", "ALPHA", "S1", "SCRIP ONE", 1, 0, 25.0 }));

            List<UltimateStatusDeliveryEntity> rows = Given.Unpack<UltimateStatusDeliveryEntity>(
                new bllUltimateStatusDelivery(Given.User()).getNetFinalDelivery(1, "1001", new DateTime(2026, 4, 1), 0, "C1", "", 1, "", 0, false));

            UltimateStatusDeliveryEntity row = Assert.Single(rows);
            Assert.Equal("Yes", row.MutualScrip);
            Assert.Equal("No", row.Approved);
            Assert.Equal(25.0, row.NetStock);
        }
    }
}
