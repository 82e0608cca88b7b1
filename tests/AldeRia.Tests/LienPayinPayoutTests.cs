using System;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The lien pay-in and payout screen's load, through the common data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class LienPayinPayoutTests
    {
        // The screen hands back the next trading date and the lien series, each marked as
        // correlated when its correlate flag is 1 and dated by its case check.
        [Fact]
        public void LoadHandsBackTheNextTradingDateAndTheLienSeries()
        {
            Given.Prepare();
            OracleStandIn.Load("Nexttrdt", Given.Table(new[] { "Nexttrdt" }, new object[] { "2026-12-15" }));
            OracleStandIn.Load("Vw_series", Given.Table(
                new[] { "cSeries", "sDisplayName", "cSeriesExtra", "cBrCode", "correlate", "SeriesType", "transferdate", "cLastParty", "cExchangeCode", "casechk", "cBankcode", "cCash_Bank_code" },
                new object[] { "HO", "CBM/HR/NSE/ LIEN", "CBM/HR_LIEN", "HO", 1, "H", "2026-12-01", "", "NSE", "2026-12-01", "HDFC", "HDFC01" }));

            string nextTradingDate;
            var zip = new bllLienPayinPayout(Given.User()).LienPayinPayoutDetails(out nextTradingDate);

            Assert.Equal("2026-12-15", nextTradingDate);
            var series = Assert.Single(Given.Unpack<getSeriesmaster>(zip, 2));
            Assert.Equal("HO", series.SERIESCODE);
            Assert.Equal("true", series.NCORRELATE);
            Assert.Equal(new DateTime(2026, 12, 1), series.SERIESDATE);
            Assert.Equal("HDFC01", series.BANKCODE);
        }
    }
}
