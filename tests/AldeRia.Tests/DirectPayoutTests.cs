using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The direct payout's computation over the payout library's procedure.</summary>
    [Collection("OracleStandIn")]
    public class DirectPayoutTests
    {
        // The screen reads its upload (the branches and the parameters, packed as the front end packs
        // them) and computes the payout with the settlement filter rewritten for the clients whose OTP
        // is not verified yet: the confirmation test becomes the OTP test, on the OTP-verified notes.
        // The settlement lock reads the exchange, book type and settlement at the filter's head.
        [Fact]
        public void PayoutRunsWithTheSettlementFilterRewrittenForUnverifiedOtp()
        {
            Prepare();
            Directory.CreateDirectory(bllBase.getDownloadPath("Files"));
            OracleStandIn.Load("Payouttransfer", Table(new[] { "CCLIENTCODE", "NDELQTY" }, new object[] { "C001", 10.0 }));
            var param = new modDirectPayoutparam
            {
                FromDate = "2026-05-04", ToDate = "2026-05-04", Ledger = "2026-05-04", DrCr = "2026-05-04",
                SelectedBseEXchItem = new getSettlementMaster { EXCHCODE = "NSE", GROUPCODE = "N", VALLAN = "101" },
                tcSettlementfilter = "NSE|N|101|x.cl in (select 1 from CdsContractnote) and Z.COnfirmed ='P' and avail_ledbal_3 > 0"
            };
            var branches = new List<BranchHoldDetails> { new BranchHoldDetails { cBranchcode = "B01" }, new BranchHoldDetails { cBranchcode = "B02", UGrowhandle = 1 } };
            File.WriteAllBytes(bllBase.getDownloadPath("DIRPAY"), Compressor.GetCompressedByteArray(Serialization.Client.Serialize(new ListContainerObj { branches, param })));

            clsZipFile zip = new bllDirectPayout(User()).getDirectPayoutddetails("DIRPAY.bin");

            Assert.Equal(10.0, Unpack<PayoutAllocdetails>(zip, 0).Single(r => r.CCLIENTCODE == "C001").NDELQTY);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "Payouttransfer");
            Assert.Equal("NSE|N|101|x.cl in (select 1 from CdsContractnoteIsotpverified) and Z.IsOtpverified <> 'V' and AvailableLedgerBalance > 0",
                Convert.ToString(run["tcOtpfilter"]));
        }
    }
}
