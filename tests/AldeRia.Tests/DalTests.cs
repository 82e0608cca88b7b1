using System.Data;
using System.Linq;
using DAL;
using Model;
using Model.Paramaters;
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
        public void DpMasterListsTheFirmsDepositoriesAndSavesThroughItsPackage()
        {
            OracleStandIn.Clear();
            DataTable rows = new DataTable();
            rows.Columns.Add("DP_CODE");
            rows.Columns.Add("DEPOSITORY");
            rows.Rows.Add("IN300126", "NSDL");
            OracleStandIn.Load("FROM DPMaster", rows);

            dalDpMaster screen = new dalDpMaster(User());
            int count;
            DataSet list = screen.getDpMaster(null, true, out count);

            Assert.Equal("IN300126", list.Tables[0].Rows[0]["DP_CODE"]);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("FROM DPMaster dbm WHERE Firm_Number = 1001"));

            string result = screen.UpdateDpMaster(new DpMasterParam { FirmNumber = "1001", DpCode = "IN300126", Depository = "NSDL", City = "PUNE", PinCode = 411001 }, "Modify");

            Assert.Equal("Done", result);
            OracleRun save = OracleStandIn.Runs.Last(r => r.CommandText == "PKG_DP_MASTER.Update_DPMaster");
            Assert.Equal(CommandType.StoredProcedure, save.CommandType);
            Assert.Equal("U", save["pCrudAction"]);
            Assert.Equal("2026", save["pfinancial_year"]);
            Assert.Equal("IN300126", save["pDp_DpCode"]);
            Assert.Equal(411001, save["pDpPincode"]);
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
