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

        // The FOXIT file of bounced contracts for commodities maps the common bill counter and the
        // master margin from the rows the commodity report gives.
        [Fact]
        public void FoxitBouncedCommodityFileMapsTheCommonBillCounter()
        {
            Given.Prepare();
            OracleStandIn.Load("CommodityOutsourcestaticwithnewformat", Given.Table(
                new[] { "NNOOFCONTRACT", "DTRANDATE", "CCLIENTCODE", "CCLIENTNAME", "CBRANCHCODE", "CPRINTBRANCH", "CADDRESS1", "CADDRESS2", "CADDRESS3", "CCITY", "CSTATE",
                    "NPINCODE", "NCOMMONCONTCTR", "NCOMMONBILLCTR", "NMASTERSEMARGIN", "NEXCH3CONT", "NEXCH3BILL", "NEXCH4CONT", "NEXCH4BILL", "CECONFIRMATION" },
                new object[] { 2, new DateTime(2026, 12, 11), "C001", "ASHA RAO", "HO", "HO", "1 Hill Rd", "", "", "MUMBAI", "MAHARASHTRA",
                    400001, 3, 4, 1, 0, 0, 0, 0, "Y" }));

            clsZipFile zip = new BLLOutSourceStatic(Given.User()).getOutsourcefilewithnewformat("1001", new DateTime(2026, 12, 1), new DateTime(2026, 12, 14), 1, "", 1, "FOXIT");

            OutSourceStaticnewformat row = Assert.Single(Given.Unpack<OutSourceStaticnewformat>(zip));
            Assert.Equal("C001", row._CCLIENTCODE);
            Assert.Equal(3, row.NCOMMONCONTCTR);
            Assert.Equal(4, row.NCOMMONBILLCTR);
            Assert.Equal(1, row._NMARGIN);
        }
    }
}
