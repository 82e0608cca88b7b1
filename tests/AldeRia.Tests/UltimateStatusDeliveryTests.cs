using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Newtonsoft.Json.Linq;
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

        // The delivery read for one client comes back as a JSON array with one object a stock.
        [Fact]
        public void DeliveryOfAClientComesBackAsAJsonArrayOfItsStocks()
        {
            Given.Prepare();
            OracleStandIn.Load("from client_v_brief", Given.Table(new[] { "cclintfirmnumber" }, new object[] { "1001C1" }));
            OracleStandIn.Load("NetFinaldelivery", Given.Table(new[] { "ClientCode", "ScripCode", "NetStock" },
                new object[] { "C1", "S1", 25.0 }, new object[] { "C1", "S2", 10.0 }));

            JArray rows = JArray.Parse(new bllUltimateStatusDelivery(Given.User()).getUltimateDelivery("C1"));

            Assert.Equal(new[] { "S1 25", "S2 10" }, rows.Select(r => $"{r["ScripCode"]} {r["NetStock"]}"));
        }

        // A client the firm doesn't have gets no stocks (no rows, as for a client without
        // stocks), not the delivery of every client.
        [Fact]
        public void DeliveryOfAnUnknownClientGivesNoStocks()
        {
            Given.Prepare();
            OracleStandIn.Load("NetFinaldelivery", Given.Table(new[] { "ClientCode", "ScripCode", "NetStock" },
                new object[] { "C1", "S1", 25.0 }, new object[] { "C2", "S2", 10.0 }));

            Assert.Null(new bllUltimateStatusDelivery(Given.User()).getUltimateDelivery("C9"));
        }
    }
}
