/*
 * Exercises bllWMSDetails against the shared OracleStandIn. Each test starts with Given.Prepare,
 * loads canned tables against pieces of command text, calls one business method, and then checks
 * what came back. The look-up tests unpack the returned zip at index 0 and read the recorded
 * procedure run. The save theory first writes a compressed, serialized row file to the download
 * path, then inspects the single update command it causes.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The wealth-management details screen (bllWMSDetails): its look-ups by screen option.</summary>
    [Collection("OracleStandIn")]
    public class WmsDetailsTests
    {
        [Fact]
        public void DpOptionListsTheClientsDpDetails()
        {
            // Prepare runs before any Load so this test answers only from the tables it registers
            // below.
            Given.Prepare();
            // The account-status query gets one AC row, and the DP procedure row below is what the
            // detail is built from.
            OracleStandIn.Load("FROM account.cmm_client_acc_stat", Given.Table(new[] { "caccountgroup" }, new object[] { "AC" }));
            OracleStandIn.Load("getWmsdpdetails", Given.Table(
                new[] { "cclientcode", "cclientname", "cbranchcode", "ctermcode", "cfamily", "csubcode", "cgroupcode", "csubfamily", "cwmsflag", "ndptransactionno" },
                new object[] { "C1", "Iyer", "B01", "T1", "F1", "S1", "G1", "SF1", "Y", 7d }));

            // UMSU is the same option code that selects the TRANSACTIONDPACCOUNTS update in the
            // save theory.
            var zip = new bllWMSDetails(Given.User()).get2or3dpdetails("C1", "UMSU");

            SydaliaWMSdetSC detail = Given.Unpack<SydaliaWMSdetSC>(zip, 0).Single();
            Assert.Equal("C1", detail.CCLIENTCODE);
            Assert.Equal("Y", detail.CWMSFLAG);
            // The value is loaded as a double (7d), so it is compared as one.
            Assert.Equal(7d, detail.NDPTRANSACTIONNO);
            // Exactly one run may hit the DP procedure, and its tcClientcode parameter must carry
            // the client code passed in, C1.
            Assert.Equal("C1", Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("getWmsdpdetails"))["tcClientcode"]);
        }

        // The DP option keeps each row's DP code, DP id and internal code, the keys its saved
        // flags are written back under.
        [Fact]
        public void DpOptionKeepsTheKeysTheFlagsAreSavedUnder()
        {
            Given.Prepare();
            OracleStandIn.Load("FROM account.cmm_client_acc_stat", Given.Table(new[] { "caccountgroup" }, new object[] { "AC" }));
            OracleStandIn.Load("getWmsdpdetails", Given.Table(
                new[] { "cclientcode", "cclientname", "cbranchcode", "ctermcode", "cfamily", "csubcode", "cgroupcode", "csubfamily", "cclidpcode", "cclidpid", "cinternalcode" },
                new object[] { "C1", "Iyer", "B01", "T1", "F1", "S1", "G1", "SF1", "12345678", "IN300126", "I1" }));

            SydaliaWMSdetSC detail = Given.Unpack<SydaliaWMSdetSC>(new bllWMSDetails(Given.User()).get2or3dpdetails("C1", "UMSU"), 0).Single();

            Assert.Equal("12345678", detail.CCLIDPCODE);
            Assert.Equal("IN300126", detail.CCLIDPID);
            Assert.Equal("I1", detail.CINTERNALCODE);
        }

        // Each save (DP, bank, general sub-account) runs its update in one PL/SQL block with no
        // empty statement, which Oracle would refuse to parse.
        [Theory]
        [InlineData("UMSU", "update TRANSACTIONDPACCOUNTS")]
        [InlineData("DAS", "update BROKTRANSACTIONBANKACCOUNTS")]
        [InlineData("DR", "update webtranplus")]
        public void SavesRunABlockWithoutAnEmptyStatement(string option, string update)
        {
            Given.Prepare();
            // One row fills every key any of the three updates could use, so the same data serves
            // each option.
            var rows = new List<SydaliaWMSdetSC> { new SydaliaWMSdetSC { CINTERNALCODE = "I1", CCLIENTCODE = "C1", CCLIDPCODE = "12345678", CCLIDPID = "IN300126",
                NDPTRANSACTIONNO = 7, CWMSFLAG = "Y", CBANKCODE = "HDFC01", C2OR3INONE = "2IN1" } };
            // WMSUpdateData reads its rows from a file in the download path, so the list is
            // serialized, compressed and written there under the name passed below.
            File.WriteAllBytes(bllBase.getDownloadPath("") + "WMS_SAVE", Compressor.GetCompressedByteArray(Serialization.Server.Serialize(rows)));

            new bllWMSDetails(Given.User()).WMSUpdateData("WMS_SAVE", option);

            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains(update));
            // Whitespace between the two semicolons still matches, so a blank line between them
            // fails the test too.
            Assert.DoesNotMatch(@";\s*;", run.CommandText);
        }
    }
}
