using System.Data;
using System.Linq;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>A DAL screen whose job runs in a 003 library, over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class Jal1Tests
    {
        [Fact]
        public void BulkDealDetailsComeFromTheGenericLibrarysProcedureWithTheScreensFilters()
        {
            OracleStandIn.Clear();
            DataTable deals = new DataTable();
            deals.Columns.Add("SCRIPCODE");
            deals.Columns.Add("QUANTITY", typeof(long));
            deals.Rows.Add("500325", 250000L);
            OracleStandIn.Load("getBulkdealdetails", deals);
            modUser user = new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };

            DataTable result = new DALBulkDeal(user).getBulkdealdetails("'N'", 0.5, "and scripcode = '500325'", "", 1);

            Assert.Equal("500325", result.Rows.Cast<DataRow>().Single()["SCRIPCODE"]);
            OracleRun run = OracleStandIn.Runs.Last(r => r.CommandText == "getBulkdealdetails");
            Assert.Equal(CommandType.StoredProcedure, run.CommandType);
            Assert.Equal("'N'", run["tcCashSettFilter"]);
            Assert.Equal(1, run["tnAngleSelection"]);
            Assert.Equal(0.5, run["tnBulkPerc"]);
            Assert.Equal("and scripcode = '500325'", run["tcMainString"]);
        }
    }
}
