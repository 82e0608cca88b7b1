using System.Collections.Generic;
using System.Data;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>bllClientInformation's lookups and unmask right, brought in in session 7, round 3.</summary>
    [Collection("OracleStandIn")]
    public class R3cTests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA", CompanyName = "ALDERIA SECURITIES" };
        }

        // The city/state lookup keeps the full country and a copy cut to 25 characters; a
        // column the table lacks comes out null.
        [Fact]
        public void CityStateLookupCutsCountryTo25()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Ccountry");
            table.Columns.Add("Ccity");
            table.Columns.Add("ccountrycode");
            table.Rows.Add("UNITED KINGDOM OF GREAT BRITAIN", "LONDON", "GB");
            table.Rows.Add("INDIA", "PUNE", "IN");

            List<getCityStateLookupSC> list = new bllClientInformation(User()).getCityStateLookupSC(table);

            Assert.Equal(2, list.Count);
            Assert.Equal("UNITED KINGDOM OF GREAT BRITAIN", list[0].Ccountry);
            Assert.Equal("UNITED KINGDOM OF GREAT B", list[0].Ccountry25);
            Assert.Equal("INDIA", list[1].Ccountry25);
            Assert.Null(list[0].Cstate);
            Assert.Equal("PUNE", list[1].Ccity);
        }

        // The unmask right holds only when the role query finds a row for the user.
        [Fact]
        public void UnmaskRightFollowsTheRoleQuery()
        {
            OracleStandIn.Clear();
            Assert.False(new bllClientInformation(User()).checkUnmaskedrole());

            DataTable roles = new DataTable();
            roles.Columns.Add("LD_ROLES");
            roles.Rows.Add("UNMASK");
            OracleStandIn.Load("from ld_roles", roles);
            Assert.True(new bllClientInformation(User()).checkUnmaskedrole());
            OracleStandIn.Clear();
        }
    }
}
