/*
 * Tests the automatic payment voucher list. A compressed, serialized branch list is written into
 * the download folder under a bare file name. The screen's payauto is then called with that name,
 * and the payout rows are read back from the answer loaded for the payauto procedure. The same
 * call is then made with a relative path that points above the folder, and it is expected to throw
 * before anything is listed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The automatic payment voucher's list of payments, through its screen over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class AutoPaymentVoucherTests
    {
        // The payments due to two clients are listed for the branches uploaded, with the default
        // exchange; a branch file named outside the download folder is refused.
        [Fact]
        public void PaymentsAreListedAndABranchFileOutsideTheDownloadFolderRefused()
        {
            Given.Prepare();
            List<GetBranchMaster> branches = new List<GetBranchMaster> { new GetBranchMaster { BRANCHCODE = "HO", BRMCSYSKEY = "27", INVADDR = "Fort" } };
            // The branch file is stored the way the screen reads it: serialized with
            // Serialization.Server, then compressed, and placed in the download path under the
            // name payauto later receives.
            File.WriteAllBytes(bllBase.getDownloadPath("") + "PAYAUTO_BRANCHES", Compressor.GetCompressedByteArray(Serialization.Server.Serialize(branches)));
            string[] columns = { "CCLIENTCODE", "CCLIENTNAME", "CBRCODE", "CFAMILYCODE", "CTERMCODE", "CSUBFAMILY", "CDEALERCODE", "CTEAMLEADER", "CINTRODUCERCODE", "CRELATIONSHIPCODE",
                "CBILLNUMBER", "NVOUAMOUNT", "NADHOCAMT", "NFINDRCR", "NFINACROSS", "NEXDRCR", "NFIREXBAL", "NBILLCAMOUNT", "NSECEXBAL", "CNARRAT1", "CNARRAT2", "CNARRAT3", "CNARRAT4",
                "NAPPROVEDADHOC", "NPRODUCTCODE", "CPRODUCTDESCRIPTION" };
            OracleStandIn.Load("payauto", Given.TextTable(columns,
                new object[] { "C01", "Asha", "HO", "F1", "T1", "", "D1", "", "", "", "B1", "1500", "0", "-1500", "0", "0", "1500", "0", "0", "Payout", "", "", "", "0", "1", "Equity" },
                new object[] { "C02", "Ravi", "HO", "F2", "T1", "", "D1", "", "", "", "B2", "250.5", "0", "-250.5", "0", "0", "250.5", "0", "0", "Payout", "", "", "", "0", "1", "Equity" }));
            // The default exchange is the row whose DEFEXCHANGE is "1". That is why the first out
            // value is expected to be NSE rather than BSE.
            OracleStandIn.Load("select * from exchangemaster", Given.TextTable(new[] { "EXCHANGECODE", "DEFEXCHANGE" }, new object[] { "NSE", "1" }, new object[] { "BSE", "0" }));
            bllAutoPayVoucher screen = new bllAutoPayVoucher(Given.User());
            DateTime today = new DateTime(2026, 12, 14);
            string first, second;

            // The payment amounts arrive as text, so 250.5 in NVOUAMOUNT comes from the screen's
            // conversion, and the rows keep their loaded order.
            List<ModAutoPayVoucher> payments = Given.Unpack<ModAutoPayVoucher>(screen.payauto(today, today, today, 1, 0, "PAY", "", 0, "NSE", "N", "NC", 2026001, 0, 0, "", "", "HDFC01", 0,
                "PAYAUTO_BRANCHES", 0, 0, 0, "", "Payout", "", "", "", "", 1, "", 0, 0, out first, out second, 0, 0, 0));

            Assert.Equal(new[] { "C01", "C02" }, payments.Select(p => p.CCLIENTCODE));
            Assert.Equal(250.5, payments[1].NVOUAMOUNT);
            Assert.Equal("NSE", first);
            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "payauto");
            // The bank code argument reaches the payauto procedure as tcBankcode.
            Assert.Equal("HDFC01", Convert.ToString(run["tcBankcode"]));
            // "../PAYAUTO_BRANCHES" names a file outside the download folder, so the call must
            // throw ArgumentException instead of reading it.
            Assert.Throws<ArgumentException>(() => screen.payauto(today, today, today, 1, 0, "PAY", "", 0, "NSE", "N", "NC", 2026001, 0, 0, "", "", "HDFC01", 0,
                "../PAYAUTO_BRANCHES", 0, 0, 0, "", "Payout", "", "", "", "", 1, "", 0, 0, out first, out second, 0, 0, 0));
        }
    }
}
