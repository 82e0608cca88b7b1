using System.Data;
using System.Linq;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>DAL over the Oracle stand-in: a master screen's list and save, and DBHelper's rules.</summary>
    [Collection("OracleStandIn")]
    public class DalTests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        [Fact]
        public void ClientCommodityItemsListForTheClientAndSaveThroughTheCommodityPackage()
        {
            OracleStandIn.Clear();
            DataTable rows = new DataTable();
            rows.Columns.Add("LCCOMMITEMUPDATE");
            rows.Columns.Add("CSUBCATDESC");
            rows.Rows.Add("GOLD", "BULLION");
            OracleStandIn.Load("FROM    COMMODITYMASTER", rows);

            dalClientCommodityItemModification screen = new dalClientCommodityItemModification(User());
            int count;
            DataSet list = screen.GetClientCommID(null, true, "C0'1", out count);

            Assert.Equal("GOLD", list.Tables[0].Rows[0]["LCCOMMITEMUPDATE"]);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("AND CLIENTCODE ='C0''1'"));

            string result = screen.GetClientCommItemUpdate(new modclientcommitemModificationgrd { CLIENTCODE = "C01", lcCommodityCategory = "MCX", csubcatdesc = "BULLION", lcCommItemUpdate = "GOLD" }, "U");

            Assert.Equal("1898", result);
            OracleRun save = OracleStandIn.Runs.Last();
            Assert.Equal("PKG_CM_COMMODITY_SAVE.PROC_COMMODITY_SAVE", save.CommandText);
            Assert.Equal(CommandType.StoredProcedure, save.CommandType);
            Assert.Equal("1001", save["Pfirmnumber"]);
            Assert.Equal("C01", save["CCLIENTCODE"]);
            Assert.Equal("GOLD", save["lcCommItemUpdate"]);
        }

        [Fact]
        public void OptionHistoryWritesTheUsersEntryWithItsValuesAsParameters()
        {
            OracleStandIn.Clear();

            new dalLDClassLibrary(User()).OptionHistory("DP Master", "IN300126 saved", 45);

            OracleRun entry = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("Insert into OPTIONHISTORY"));
            Assert.Equal("1001", entry["firm"]);
            Assert.Equal("CLERK", entry["usr"]);
            Assert.Equal("IN300126 saved", entry["menu"]);
            Assert.Equal(45, entry["aspid"]);
            Assert.Equal("V", entry["operation"]);
        }

        [Theory]
        [InlineData("00000001~saved", true)]
        [InlineData("04 partly", true)]
        [InlineData("05 refused", false)]
        public void BeginTranCommitsOnlyStatusesZeroZeroToZeroFour(string status, bool commits)
        {
            OracleStandIn.Clear();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DBHelper.GetDatabase(User());
            System.Data.Common.DbCommand cmd = db.GetStoredProcCommand("PKG_X.SAVE");

            Assert.Equal(status, db.BeginTran(cmd, () => status));

            string[] texts = OracleStandIn.Runs.Select(r => r.CommandText).ToArray();
            Assert.Equal(new[] { "PKG_X.SAVE", commits ? "COMMIT" : "ROLLBACK" }, texts);
        }

        [Fact]
        public void ConnectionStringCarriesTheUsersLoginWithoutPoolingForTheTestConnection()
        {
            string conn = DBHelper.GetMyconn(User());

            OracleConnectionStringBuilder b = new OracleConnectionStringBuilder(conn);
            Assert.Equal("ALDERIA", b.DataSource);
            Assert.Equal("clerk", b.UserID);
            Assert.False(b.Pooling);
        }
    }
}
