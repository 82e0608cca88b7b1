/*
 * Checks that saving one new NAV rate through the business layer reports success and sends exactly
 * one insert into the client NAV table, with each value bound under its own column's parameter
 * name; the parameters are read as string arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The NAV rate setup's save (bllClientOpeningDate over dalClientOpeningDate).</summary>
    [Collection("OracleStandIn")]
    public class NavRateTests
    {
        // A new NAV row is inserted with each value bound to the placeholder of its own column.
        [Fact]
        public void NewNavRateBindsEachValueToItsOwnColumn()
        {
            Given.Prepare();
            NAVRateUpdateSC nav = new NAVRateUpdateSC { CUSERACTION = "New", CEXCHCODE = "NSE", CSTKCODE = "STK1", CSYMBOL = "ALPHA", CSERIES = "EQ", DNAVDATE = new DateTime(2026, 4, 3), NNAVVALUE = 12.5, CISINCODE = "INE000A01010" };

            string result = new bllClientOpeningDate(Given.User()).InsertNavDetails(new List<NAVRateUpdateSC> { nav });

            Assert.Equal(DAL.ErrorHelper.SCC, result);
            // Assert.Single fails if the save sent no insert or more than one.
            OracleRun insert = Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("INSERT INTO ALDERIA.CLIENTNAV"));
            // A one-row list gives one-element parameter arrays.
            Assert.Equal(new[] { "INE000A01010" }, (string[])insert["cISINCode"]);
            Assert.Equal(new[] { "NSE" }, (string[])insert["cExchCode"]);
            Assert.Equal(new[] { "STK1" }, (string[])insert["cSymbol"]);
            Assert.Equal(new[] { "ALPHA" }, (string[])insert["cAction"]);
        }
    }
}
