using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The exchange span margin screen's odd lot conversion, through its data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class ExchangeSpanMarginTests
    {
        // The settlement's number and its opening and closing dates, held as text, reach the
        // conversion as a number and dates.
        [Fact]
        public void OddLotConversionHandsOnTheSettlementNumberAndDates()
        {
            Given.Prepare();
            var settlement = new getSettlementMaster
            {
                EXCHCODE = "BSE", GROUPCODE = "N", VALLAN = "2026231", MUTFILE = "oddlot.csv",
                OP_DATE = new DateTime(2026, 12, 10).ToString(), CL_DATE = new DateTime(2026, 12, 11).ToString(),
            };

            new bllExchangeSpanMargin(Given.User()).OddLotconversion(new List<getSettlementMaster> { settlement });

            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "OddLotconversion");
            Assert.Equal(2026231, Convert.ToInt32(run["tnSettlement"]));
            Assert.Equal(new DateTime(2026, 12, 10), run["tdStartdate"]);
            Assert.Equal(new DateTime(2026, 12, 11), run["tdEnddate"]);
        }

        // A span import that brings back no margin rows fails, and the message handed back names
        // the exchange that failed.
        [Fact]
        public void SpanImportWithoutMarginRowsReportsItsFailure()
        {
            Given.Prepare();
            var item = new ExchSpanMarginSC { EXCHCODE = "NSEFO", GROUPCODE = "F", VALLAN = 2026231, OPERATION = "FO", NEWFILENAME = "span.spn", tcOption = "" };
            string error;

            new bllExchangeSpanMargin(Given.User()).Importspanexchangemargin(new List<ExchSpanMarginSC> { item }, new DateTime(2026, 12, 14), out error);

            Assert.Contains("NSEFO", error);
        }
    }
}
