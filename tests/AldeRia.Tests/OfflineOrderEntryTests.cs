/*
 * Checks the offline order entry screen's two reads: beneficiary holdings with their closing rate
 * and value, and the day's orders on refresh. Each test loads rows under a key the query must
 * contain and unpacks the screen's packed result.
 */
using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The offline order entry: the beneficiary holdings an order can be placed against.</summary>
    [Collection("OracleStandIn")]
    public class OfflineOrderEntryTests
    {
        [Fact]
        public void HoldingsCarryTheClosingRateAsMarketAndTheHoldingValue()
        {
            Given.Prepare();
            // The holding value 25005 equals the quantity 10 times the closing rate 2500.5, so the
            // two fields can be told apart only by where they land.
            OracleStandIn.Load("getDematholding", Given.Table(
                new[] { "clientCode", "clientName", "ScriptCode", "SecurityName", "Quantity", "closingrate", "holdingvalue" },
                new object[] { "C001", "Client One", "500325", "RELIANCE", 10d, 2500.5d, 25005d }));

            clsZipFile zip = new bllOfflineOrderEntry(Given.User()).getBenHolding(1, "NSE", new DateTime(2026, 12, 1), "", new DateTime(2026, 12, 1));

            ModOfflineOrderEntryGrid holding = Given.Unpack<ModOfflineOrderEntryGrid>(zip).Single();
            // The closing rate lands in Market and the holding value in MarketValue.
            Assert.Equal(2500.5d, holding.Market);
            Assert.Equal(25005d, holding.MarketValue);
            Assert.Equal("RELIANCE", holding.SecurityName);
        }

        // A refreshed order keeps the paise of its price.
        [Fact]
        public void RefreshedOrdersKeepTheirPrice()
        {
            Given.Prepare();
            DateTime day = new DateTime(2026, 12, 1);
            // The rows are keyed by the day's ToString text, so the refresh query must embed the
            // day in that form to get them.
            OracleStandIn.Load(day.ToString(), Given.Table(
                new[] { "clientCode", "ScriptCode", "BS", "Quantity", "Price", "OT", "Market", "clientName", "SecurityName" },
                new object[] { "C001", "500325", "B", 10d, 2500.55d, "L", 1d, "Client One", "RELIANCE" }));

            ModOfflineOrderEntryGrid order = Given.Unpack<ModOfflineOrderEntryGrid>(new bllOfflineOrderEntry(Given.User()).RefereshData(day), 0).Single();

            // 2500.55 has two decimals; rounding or truncating to whole units would fail this
            // check.
            Assert.Equal(2500.55d, order.Price);
        }
    }
}
