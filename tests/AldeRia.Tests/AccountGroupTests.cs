using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The account group screen's type lists, from the account type look-up.</summary>
    [Collection("OracleStandIn")]
    public class AccountGroupTests
    {
        [Fact]
        public void ComboListsTheBlankChoiceThenTheTypesByDescription()
        {
            Prepare();
            OracleStandIn.Load("_SETUP.ACCTGROUPTYPELOOKUP",
                Table(new[] { "VALUE", "DISPLAY" }, new object[] { " ", " " }),
                Table(new[] { "VALUE", "DISPLAY" }, new object[] { "A", "Assets" }, new object[] { "L", "Liabilities" }));

            clsZipFile zip = new bllAccountGroup(User()).GetGroupComboDetails();

            Assert.Equal("", Assert.Single(Unpack<getAccountGroup>(zip, 0)).MainLevelGroupType);
            Assert.Equal(new[] { "Assets", "Liabilities" }, Unpack<getAccountGroup>(zip, 1).ConvertAll(g => g.SecondLevelGroupType).ToArray());
        }
    }
}
