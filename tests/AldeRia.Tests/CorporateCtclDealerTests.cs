using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The corporate CTCL dealer screen's dealer codes, from the branch dealers' codes on the CTCL.</summary>
    [Collection("OracleStandIn")]
    public class CorporateCtclDealerTests
    {
        [Fact]
        public void DealerCodesFillEveryDealerField()
        {
            Prepare();
            OracleStandIn.Load("From vbranchdealer", Table(new[] { "ccodeonclt" }, new object[] { "D101" }), Table(new[] { "BranchCode" }));

            clsZipFile zip = new bllCorporateCtctlDealer(User()).GetBranchDealerCode();

            ModCorporateELTALIODealer dealer = Assert.Single(Unpack<ModCorporateELTALIODealer>(zip, 0));
            Assert.Equal(new[] { "D101", "D101", "D101", "D101" },
                new[] { dealer.ELTALIODealerCode, dealer.ELTALIOCurrDealerCode, dealer.DealerCode, dealer.CURRDealerCode });
        }

        // A page of the dealer list reports the total that the data layer's second table holds,
        // not the number of rows on the page.
        [Fact]
        public void DealerListPageReportsTheTotalCount()
        {
            Prepare();
            OracleStandIn.Load("select co.ccodeoncltcrmjv", Table(new[] { "cgroupcode", "ccodeoncltse", "ccodeoncltcurr" }, new object[] { "G1", "D01", "CD01" }),
                Table(new[] { "NTOTAL" }, new object[] { 25 }));

            int count; string[] roles;
            clsZipFile zip = new bllCorporateCtctlDealer(User()).GetCorporateELTALIODealer(10, false, "V", out count, out roles);

            Assert.Single(Unpack<ModCorporateELTALIODealer>(zip));
            Assert.Equal(25, count);
        }
    }
}
