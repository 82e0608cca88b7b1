using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The consolidated scrip brokerage screens' browse, device-wise, and save, over its data layer.</summary>
    [Collection("OracleStandIn")]
    public class ConsolidatedBrokerageTests
    {
        // The device-wise browse lists the settlement rows: a default flag of "Y" becomes 1, a
        // non-zero minimum is kept as text, and the contract brokerage is read from BROKMIN.
        [Fact]
        public void DeviceWiseBrowseMapsTheSettlementRows()
        {
            Prepare();
            OracleStandIn.Load("FROM TBL_CSC_BRKG_SETTLE", Table(new[] { "BROKCODE", "MINBROK", "BROKDEFAULT", "BROKMIN" },
                new object[] { "B01", 25.0, "Y", 10.0 }));
            string error = "";

            clsZipFile zip = new bllConsolidatedScripBrokerage(User()).GetConsolidatedScripBrkBrowse("", "", "EXCLUSIVE", "EXCLUSIVE", ref error);

            GetConsolidatedScripBrkBrowse row = Assert.Single(Unpack<GetConsolidatedScripBrkBrowse>(zip, 0));
            Assert.Equal("B01", row.BROKCODE);
            Assert.Equal(1, row.NBROKDEFAULT);
            Assert.Equal("25", row.CMINBROK);
            Assert.Equal(10.0, row.NCONTRACTBROK);
        }

        // The device-wise browse given a single settle date, with no "~" before an end date,
        // lists the rows without a date filter.
        [Fact]
        public void DeviceWiseBrowseWithOneDateListsTheRows()
        {
            Prepare();
            OracleStandIn.Load("FROM TBL_CSC_BRKG_SETTLE", Table(new[] { "BROKCODE", "MINBROK", "BROKDEFAULT", "BROKMIN" },
                new object[] { "B01", 25.0, "Y", 10.0 }));
            string error = "";

            clsZipFile zip = new bllConsolidatedScripBrokerage(User()).GetConsolidatedScripBrkBrowse("01/04/2026", "", "EXCLUSIVE", "EXCLUSIVE", ref error);

            Assert.Equal("B01", Assert.Single(Unpack<GetConsolidatedScripBrkBrowse>(zip, 0)).BROKCODE);
        }

        // A save of a broker the firm already holds turns the Add into an update, for both
        // consolidated sets.
        [Fact]
        public void AddOfAHeldBrokerIsSavedAsUpdate()
        {
            Prepare();
            OracleStandIn.Load("from intconsbrok  where icbrokcode='B01'", Table(new[] { "ICFIRMNUMBER" }, new object[] { "1001" }));
            Func<ConsolidatedScripBrkParam> set = () => new ConsolidatedScripBrkParam { icbrokcode = "B01", icbrokname = "Broker one", icbrokdetail = "D", icuseraction = "ADD", icfirmnumber = "1001" };
            Func<ConsolidatedScripBrkParam> none = () => new ConsolidatedScripBrkParam();

            string result = new DAL.dalConsolidatedScripBrokerage(User()).GetConsolidatedBrokAllUpdate(set(), set(), none(), none(), none(), none(),
                none(), none(), none(), none(), none(), none(), "Add", "");

            Assert.Equal("Sucess", result);
            Assert.Equal(new object[] { "UPDATE", "UPDATE" }, OracleStandIn.Runs.Where(r => r.CommandText == "intconsbrok_proc").Select(r => r["icuseraction"]));
        }

        // The delivery choice limits the instrument browse's first list, like the lists after
        // it, to delivery orders.
        [Fact]
        public void InstrumentBrowseLimitsItsFirstListToDeliveryOrders()
        {
            Prepare();
            string error = "";

            new DAL.dalConsolidatedScripBrokerage(User()).GetInstrumentBrokAllBrowse(0, "", "Delivery", ref error);

            Assert.Contains("OrderType='Deli'", OracleStandIn.Runs.First(r => r.CommandText.Contains("from TDMNSSL")).CommandText);
        }

        // The device-wise delivery view asked for one record by its number reads that record
        // from a numbered list of the firm's settlement rows.
        [Fact]
        public void DeviceWiseDeliveryViewReadsARecordByItsNumber()
        {
            Prepare();
            OracleStandIn.Load("WHERE  n =", Table(new[] { "ROWID", "CSC_SETTLE_NUMBER" }, new object[] { "AAA", "7" }));
            int count;
            double maxBrok;

            new DAL.dalConsolidatedScripBrokerage(User()).GetConsolidatedScripDeliveryDeviceBrokView(3, false, false, "", out count, out maxBrok);

            string sql = OracleStandIn.Runs.First(r => r.CommandText.Contains("WHERE  n =")).CommandText;
            Assert.Contains("( SELECT rownum n,", sql);
            Assert.Equal(sql.Count(c => c == '('), sql.Count(c => c == ')'));
        }

        // The device-wise browse given a settle date range lists the rows of that range.
        [Fact]
        public void DeviceWiseBrowseFiltersOnADateRange()
        {
            Prepare();
            string error = "";

            new bllConsolidatedScripBrokerage(User()).GetConsolidatedScripBrkBrowse("01/04/2026~30/04/2026", "", "EXCLUSIVE", "EXCLUSIVE", ref error);

            Assert.Matches(@"t2\.ROWID1\s+AND CSC_SETTLE_DT BETWEEN '01/04/2026' AND '30/04/2026'",
                OracleStandIn.Runs.First(r => r.CommandText.Contains("FROM TBL_CSC_BRKG_SETTLE")).CommandText);
        }
    }
}
