using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The cash equivalents screen: a client's collateral grid.</summary>
    [Collection("OracleStandIn")]
    public class CashEquivalentsTests
    {
        // The grid is read with the client, exchange, group and product as parameters, and a
        // collateral held till 31/12/2040 shows the screen's own far date, 10/12/2040.
        [Fact]
        public void GridReadsTheClientsCollateralAndShowsTheOpenExpiryAsTheFarDate()
        {
            Given.Prepare();
            OracleStandIn.Load("FROM COLLATERALDETAILS WHERE COOWNCODE", Given.Table(
                new[] { "COOWNCODE", "CEXCHCODE", "CEGROUP", "NTRANSACTION", "CCASHEQUIVAL", "NCOLLVALUE", "DEXPIRYDATE", "NPRODUCTCODE" },
                new object[] { "C001", "NSE", "G1", 7, "FD", 25000.0, new DateTime(2040, 12, 31), 3 }));

            List<CollateralDetailSC> rows = Given.Unpack<CollateralDetailSC>(new bllCashEquivalents(Given.User()).ColCashEquilanGridDetails("C001", "NSE", "G1", 3, "VIEW"), 0);

            CollateralDetailSC row = Assert.Single(rows);
            Assert.Equal(new DateTime(2040, 12, 10), row.DEXPIRYDATE);
            Assert.Equal(25000.0, row.NCOLLVALUE);
            OracleRun run = OracleStandIn.Runs.Last(r => r.CommandText.Contains("COLLATERALDETAILS"));
            Assert.Equal("C001", Convert.ToString(run["pClientCode"]));
            Assert.Equal(3, Convert.ToInt32(run["pProductCode"]));
        }
    }
}
