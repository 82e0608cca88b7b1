using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client master brokerage screen.</summary>
    [Collection("OracleStandIn")]
    public class ClientMasterBrokerageTests
    {
        // Asked for two code tables at once, the screen leaves the single-table slot empty and
        // hands the two tables' codes in the next two slots.
        [Fact]
        public void TwoCodeTablesFillTheSecondAndThirdSlots()
        {
            Given.Prepare();
            OracleStandIn.Load("from DOC_DIS_CODE",
                Given.TextTable(new[] { "BrokCode", "BrokName" }, new object[] { "D1", "Discount one" }),
                Given.TextTable(new[] { "BrokCode", "BrokName" }, new object[] { "L1", "Link one" }, new object[] { "L2", "Link two" }));

            clsZipFile zip = new bllClientMasterBrokerage(Given.User()).GetBrokeCodeMaster("DOC_DIS_CODE~DOC_LINK_BROK");

            Assert.Empty(Given.Unpack<getbrokcodemaster>(zip, 0) ?? new System.Collections.Generic.List<getbrokcodemaster>());
            Assert.Equal("D1", Assert.Single(Given.Unpack<getbrokcodemaster>(zip, 1)).BrokCode);
            Assert.Equal(new[] { "L1", "L2" }, Given.Unpack<getbrokcodemaster>(zip, 2).Select(b => b.BrokCode).ToArray());
        }
    }
}
