using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The deletion of a SEBI payout provision: the journal of the settlement is deleted and the deletion logged under its voucher key.</summary>
    [Collection("OracleStandIn")]
    public class SebiPayoutDeletionTests
    {
        [Fact]
        public void TheProvisionJournalOfTheSettlementIsDeleted()
        {
            Given.Prepare();
            var payout = new DelSebiPayout { icexchcode = "NSE", icbooktypecode = "N", insettlement = 2026101, icfirmnumber = "1001",
                ictransactiondate = new DateTime(2026, 12, 14), icvoucherdate = new DateTime(2026, 12, 15) };

            string result = new bllDelSebiPayout(Given.User()).InsertSebiPayout(payout);

            Assert.Equal("SUCCESS", result);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText == "pr_delpayoutcompjournal" && 2026101.Equals(r["isettlement"]));
        }
    }
}
