using System;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The outsource static report screen, through its data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class OutSourceStaticTests
    {
        // The report of another firm is read under that firm, and the signed-in user stays on its
        // own firm for the calls after it.
        [Fact]
        public void AnotherFirmsReportLeavesTheUserOnItsOwnFirm()
        {
            Given.Prepare();
            OracleStandIn.Load("firmdb..ldtransactiondetails", Given.Table(new[] { "firm_number" }));
            modUser user = Given.User();

            new BLLOutSourceStatic(user).getOutSourceStatic("2002", new DateTime(2026, 12, 1), new DateTime(2026, 12, 14), 0, "");

            Assert.Equal("1001", user.FirmNumber);
        }
    }
}
