using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The cash segment cumulative screen's look-ups.</summary>
    [Collection("OracleStandIn")]
    public class CashSegmentScreenTests
    {
        // The MDD option leaves out the CF exchange but keeps DF; the book types come sorted by code.
        [Fact]
        public void FillForMddLeavesOutTheCfExchangeAndSortsTheBookTypes()
        {
            Given.Prepare();
            OracleStandIn.Load("from exchangemaster", Given.TextTable(new[] { "exchangecode", "exchangename", "firmname", "FlexExchangeID" },
                new object[] { "NSE", "National", "ALDERIA", "NC" }, new object[] { "MCX", "Commodity", "ALDERIA", "CF" }, new object[] { "NFO", "Derivatives", "ALDERIA", "DF" }));
            OracleStandIn.Load("from exchangebooktype", Given.TextTable(new[] { "FlexBookTypeCode", "Booktype", "Description", "ExchSeg" },
                new object[] { "T2", "T2", "Trade for trade", "NC" }, new object[] { "N1", "N1", "Normal", "NC" }));

            clsZipFile zip = new bllCashSegmentCumulative(Given.User()).getCashSegmentFill("MDD");

            Assert.Equal(new[] { "NSE", "NFO" }, Given.Unpack<getExchangemaster>(zip, 0).Select(e => e.exchangecode).ToArray());
            Assert.Equal(new[] { "N1", "T2" }, Given.Unpack<Booktype>(zip, 1).Select(b => b.Booktype1).ToArray());
        }
    }
}
