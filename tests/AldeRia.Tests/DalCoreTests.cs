using System.Data;
using System.Linq;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>dalLDClassLibrary's shared calls over the Oracle stand-in: the role check every screen runs, the traded dates.</summary>
    [Collection("OracleStandIn")]
    public class DalCoreTests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        private static DataTable Roles(params string[] codes)
        {
            DataTable rows = new DataTable();
            rows.Columns.Add("user_new");
            rows.Columns.Add("p");
            foreach (string code in codes) rows.Rows.Add(code, "*");
            return rows;
        }

        [Fact]
        public void RolesCheckClearsOnlyTheRolesTheUserHolds()
        {
            OracleStandIn.Clear();
            OracleStandIn.Load("from LIV_UMas", Roles("ADDCLI", "DELCLI"));

            string[] buttons = new dalLDClassLibrary(User()).RolesCheck("ADDCLI", "EDT'CLI", "DELCLI");

            Assert.Equal(new[] { "", "/roleError", "" }, buttons);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("User_Code in ('*','ADDCLI','EDT''CLI','DELCLI')"));
        }

        [Fact]
        public void RolesCheckGivesEveryButtonToAUserWithTheAllRolesMark()
        {
            OracleStandIn.Clear();
            OracleStandIn.Load("from LIV_UMas", Roles("Y"));

            Assert.Equal(new[] { "", "", "" }, new dalLDClassLibrary(User()).RolesCheck("ADDCLI", "EDTCLI", "DELCLI"));
        }

        [Fact]
        public void RolesCheckRefusesEveryButtonWhenNoRoleMatches()
        {
            OracleStandIn.Clear();

            Assert.Equal(new[] { "/roleError", "/roleError", "/roleError" }, new dalLDClassLibrary(User()).RolesCheck("ADDCLI", "EDTCLI", "DELCLI"));
        }

        [Fact]
        public void LastTradedDateAsksTheFirmsTradingCalendar()
        {
            OracleStandIn.Clear();
            DataTable day = new DataTable();
            day.Columns.Add("D");
            day.Rows.Add("11/12/2026");
            OracleStandIn.Load("GETLASTTRADEDDATEFCN", day);

            string last = new dalLDClassLibrary(User()).LastTradedDate(new System.DateTime(2026, 12, 13), 1);

            Assert.Equal("11/12/2026", last);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("GETLASTTRADEDDATEFCN ('1001', DATE '2026-12-13', 1)"));
        }
    }
}
