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
    }
}
