using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The cash segment cumulative screen's look-ups and its cost basis report.</summary>
    [Collection("OracleStandIn")]
    public class CashSegmentScreenTests
    {
        // The MDD option leaves out the CF exchange but keeps DF; the book types come sorted by code.
        [Fact]
        public void FillForMddLeavesOutTheCfExchangeAndSortsTheBookTypes()
        {
            Given.Prepare();
            // The exchanges carry flex IDs NC, CF and DF, so MDD must drop MCX (CF) and keep NSE
            // and NFO in their loaded order.
            OracleStandIn.Load("from exchangemaster", Given.TextTable(new[] { "exchangecode", "exchangename", "firmname", "FlexExchangeID" },
                new object[] { "NSE", "National", "ALDERIA", "NC" }, new object[] { "MCX", "Commodity", "ALDERIA", "CF" }, new object[] { "NFO", "Derivatives", "ALDERIA", "DF" }));
            // T2 is loaded before N1, so getting N1 then T2 back shows the screen sorts by code
            // rather than keeping load order.
            OracleStandIn.Load("from exchangebooktype", Given.TextTable(new[] { "FlexBookTypeCode", "Booktype", "Description", "ExchSeg" },
                new object[] { "T2", "T2", "Trade for trade", "NC" }, new object[] { "N1", "N1", "Normal", "NC" }));

            clsZipFile zip = new bllCashSegmentCumulative(Given.User()).getCashSegmentFill("MDD");

            // Package 0 of the zip holds the exchanges and package 1 the book types.
            Assert.Equal(new[] { "NSE", "NFO" }, Given.Unpack<getExchangemaster>(zip, 0).Select(e => e.exchangecode).ToArray());
            Assert.Equal(new[] { "N1", "T2" }, Given.Unpack<Booktype>(zip, 1).Select(b => b.Booktype1).ToArray());
        }

        // The cost basis report rounds the quantity to two places and the cost price to four.
        [Fact]
        public void CostBasisRoundsTheQuantityAndTheCostPrice()
        {
            Given.Prepare();
            // Worked rounding: trdqty 150.456 becomes 150.46 at two places, and costprc 101.123456
            // becomes 101.1235 at four.
            OracleStandIn.Load("geteachtranprofitloss", Given.Table(
                new[] { "buysell", "clientcode", "clientname", "partticode", "buyrate", "salerate", "exchangecode", "typecode", "instrumenttype", "trdqty", "costprc", "purchaserate" },
                new object[] { "B", "C001", "ASHA RAO", "P1", 101, 0, "NSE", "N1", "EQ", 150.456, 101.123456, 100.5 }));

            clsZipFile zip = new bllCashSegmentCumulative(Given.User()).getCashSegmentCostBasis(1, "NSE", 1, "N1", 1, 9999999, new DateTime(2026, 4, 1), new DateTime(2026, 4, 30),
                0, 1, 0, "", "", "", "", "1001", 0, new DateTime(2026, 4, 30), "", 0);

            CashSegmentCostPriceSC row = Given.Unpack<CashSegmentCostPriceSC>(zip).Single();
            Assert.Equal("C001", row.clientcode);
            Assert.Equal(150.46, row.trdqty);
            Assert.Equal(101.1235, row.costprc);
        }

        // With the new file-name option each client's scheme goes on that client's own row; a
        // client missing from the client list gets none.
        [Fact]
        public void CostBasisReportPutsEachSchemeOnItsOwnClientsRow()
        {
            Given.Prepare();
            // C009 comes first and has no entry in the client list loaded below, while C001 comes
            // second and has one.
            OracleStandIn.Load("geteachtranprofitloss", Given.TextTable(new[] { "clientcode", "clientname" },
                new object[] { "C009", "NEW CLIENT" }, new object[] { "C001", "ASHA RAO" }));
            OracleStandIn.Load("getClientlisttable", Given.TextTable(new[] { "clientcode", "clientname", "pan", "InvType", "emailid", "CCEmailId", "BMEmailId", "schemename" },
                new object[] { "C001", "ASHA RAO", "ABCDE1234F", "I", "", "", "", "GOLD" }));

            // Passing "FileName_New" is what switches on the per-client scheme lookup.
            DataTable rows = new bllCashSegmentCumulative(Given.User()).getCashSegmentCostBasisReport(1, "NSE", 1, "N1", 1, 9999999, new DateTime(2026, 4, 1), new DateTime(2026, 4, 30),
                0, 1, 0, "", "C001", "", "", "1001", 0, new DateTime(2026, 4, 30), 0, "xml", "FileName_New", "", 0);

            // Row 0 is C009, so the report keeps the procedure's row order and leaves its scheme
            // as DBNull, not an empty string.
            Assert.Equal(DBNull.Value, rows.Rows[0]["scheme"]);
            Assert.Equal("GOLD", rows.Rows[1]["scheme"]);
        }
    }
}
