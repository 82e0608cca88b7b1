/*
 * Tests the automatic trade upload screen. getSettlementMaster lists the settlements to upload,
 * read from settlementmaster. getAuotTrdUpload is expected to stop at the licence check before
 * USP_COPYTOSERVER runs, so no file reaches the server copy step.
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
    /// <summary>The automatic trade upload: the settlements to upload, and the upload, which the licence date check guards.</summary>
    [Collection("OracleStandIn")]
    public class AutoTradeUploadTests
    {
        /// <summary>
        /// The exchange and book type codes are loaded with trailing spaces, so the checks show the
        /// screen trims them. The transaction date comes from the date argument, not from the row's
        /// payout date.
        /// </summary>
        [Fact]
        public void TheSettlementsOfTheDayAreListedForUpload()
        {
            Given.Prepare();
            OracleStandIn.Load("from settlementmaster", Given.Table(
                new[] { "CEXCHCODE", "CBOOKTYPE", "CBOOKTYPECODE", "COPERATION", "csegments", "nsetnumber", "payout_date" },
                new object[] { "NSE  ", "N", "NR ", "CM", "C", 2026101, new DateTime(2026, 12, 16) }));

            clsZipFile zip = new bllAutoTransUpload(Given.User()).getSettlementMaster(0, 1, "NSE", "", 0, new DateTime(2026, 12, 14),
                out List<ModSettleExchMast> parents, out bool save, "", out List<SampleFiles> samples);

            ModSettleExchMast settle = Given.Unpack<ModSettleExchMast>(zip).Single();
            Assert.Equal("NSE", settle.CEXCHANGE);
            Assert.Equal("NR", settle.CBOOKTYPECODE);
            Assert.Equal(2026101, settle.NSETTLEMENTNO);
            Assert.Equal(new DateTime(2026, 12, 14), settle.DTRANDATE);
        }

        /// <summary>
        /// The licence service is not available here, so the upload must fail with the screen's
        /// licence message and never run USP_COPYTOSERVER.
        /// </summary>
        [Fact]
        public void TheUploadIsRefusedWithoutALicence()
        {
            Given.Prepare();
            var files = new List<ModSettleExchMast> { new ModSettleExchMast { CEXCHANGE = "NSE", CBOOKTYPECODE = "NR", CNEWFILENAME = "trades.csv" } };

            Exception refusal = Assert.Throws<Exception>(() => new bllAutoTransUpload(Given.User()).getAuotTrdUpload("", "14-Dec-2026", out _, files));

            Assert.Equal("Error 0xL0 - The licence service is not available.", refusal.Message);
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "USP_COPYTOSERVER");
        }
    }
}
