using System;
using System.IO;
using System.Linq;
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

        // Each split the bank accepted is posted as a receipt voucher from its own line (split 1
        // not from split 10's), once the narration code comes back.
        [Fact]
        public void EachAcceptedSplitIsPostedFromItsOwnLine()
        {
            Given.Prepare();
            OracleStandIn.Load("NextNarrationcode", Given.TextTable(new[] { "NextNarrationcode", "cBankcode" }, new object[] { "10012626R", "Receipt" }));
            string file = bllBase.getDownloadPath() + Guid.NewGuid().ToString("N");
            File.WriteAllText(file + ".res", "");
            File.WriteAllLines(file + ".dr", new[] { "D~REF10~10~C010~~~~NEFT", "D~REF1~1~C001~~~~RTGS" });
            File.WriteAllText(file + ".cr", "");
            var response = Given.Table(new[] { "ResponseCode", "BillSplitID", "Amount" }, new object[] { "000", "1", 10000d });

            new bllLienPayinPayout(Given.User()).LienVouchEntry(file + ".res", file + ".dr", file + ".cr", "R", "P", "HDFC01", "NSE", "", "", "", "", "", "", "", "",
                file + ".rec", file + ".pay", response, 1);

            string[] voucher = File.ReadAllLines(file + ".rec").Single().Split('~');
            Assert.Equal("RTGS", voucher[4]);
            Assert.Equal("REF1", voucher[8]);
        }
    }
}
