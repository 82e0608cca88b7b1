using System.Data;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The exchange master screen.</summary>
    [Collection("OracleStandIn")]
    public class ExchangeMasterTests
    {
        // Opened for straight-through processing, the screen lists the exchanges and then the
        // firm's company codes; the record count is the one the count query gives.
        [Fact]
        public void StraightThroughViewListsExchangesThenCompanyCodes()
        {
            Given.Prepare();
            string[] columns = { "CODE", "EXCHANGE", "OPERATION", "CODETYPE", "WAPOPERATION", "CSEGMENTPERMITTED", "NPREFERENCE", "NMARGINPREFERENCE",
                "NFTEXCHANGECODE", "NFTAPIEXCHANGECODE", "iCCMCCCODE", "cmembershipcode", "cfuturesclearingcode", "NROWNUMBER" };
            DataTable exchanges = Given.TextTable(columns, new object[] { "NSE", "National", "CM", "E", "", "Y", "1", "1", "1", "1", "", "M1", "F1", "1" });
            DataTable count = Given.Table(new[] { "COUNT" }, new object[] { 7 });
            // The list and count queries both match this text, so a second table is given; the
            // count of 7 is asserted even though only one row is listed.
            OracleStandIn.Load("from LDEXCHANGE", exchanges, count);
            // The trailing space in "C1 " is there so the assertion below shows the code comes
            // back trimmed.
            OracleStandIn.Load("GEN_MST_COMPANYCODES", Given.TextTable(new[] { "CODE", "NAME" }, new object[] { "C1 ", "ALDERIA SECURITIES" }));
            int records;
            string[] roles;

            clsZipFile zip = new bllExchangeMaster(Given.User()).GetExchangeMaster(null, true, "SE_STP", out records, out roles);

            Assert.Equal(7, records);
            // Exchanges are packed first at index 0 and company codes second at index 1.
            Assert.Equal("NSE", Assert.Single(Given.Unpack<getExchangeMast>(zip, 0)).CODE);
            CCLookUp company = Assert.Single(Given.Unpack<CCLookUp>(zip, 1));
            Assert.Equal("C1", company.ccl_code);
            Assert.Equal("ALDERIA SECURITIES", company.ccl_name);
        }

        // Before any employee target is set, the targets view opens on an empty list.
        [Fact]
        public void EmployeeTargetsViewWithNoTargetsYetIsEmpty()
        {
            Given.Prepare();
            // The table has columns but no rows, so the list view sees no targets.
            OracleStandIn.Load("FROM LDempagrwisetarget", Given.TextTable(new[] { "FIRMNUMBER", "cDesignation" }));
            int records;
            string[] roles;

            clsZipFile zip = new bllExchangeMaster(Given.User()).GetEmployeeMaster(null, true, "SE", out records, out roles);

            Assert.Empty(Given.Unpack<EmployeeTargetMaster>(zip));
        }
    }
}
