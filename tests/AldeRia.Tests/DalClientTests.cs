using System;
using System.Data;
using System.Linq;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client master's data access (dalClientInformation over clsClientInformation) over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class DalClientTests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        [Fact]
        public void ClientInformationLoadsTheClientByItsCode()
        {
            OracleStandIn.Clear();
            DataTable client = new DataTable();
            client.Columns.Add("clientcode");
            client.Columns.Add("desc1");
            client.Rows.Add("C001", "Asha Traders");
            OracleStandIn.Load("getGeneralInformation", client);

            int position;
            DataSet loaded = new dalClientInformation(User()).ClientInformation(0, "C001", out position);

            Assert.Equal("Asha Traders", loaded.Tables[0].Rows[0]["desc1"]);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "getGeneralInformation");
            Assert.Equal(CommandType.StoredProcedure, run.CommandType);
            Assert.Equal("C001", run["ccliencode"]);
            Assert.Equal(0, run["CurrentRecord"]);
        }

        [Fact]
        public void ClientInformationRaisesWhenNoClientMatches()
        {
            OracleStandIn.Clear();

            int position;
            Assert.ThrowsAny<Exception>(() => new dalClientInformation(User()).ClientInformation(0, "NONE", out position));
        }

        [Fact]
        public void InternalCodeGivesNullForABlankAnswer()
        {
            OracleStandIn.Clear();
            DataTable code = new DataTable();
            code.Columns.Add("cinternalcode");
            code.Rows.Add("   ");
            OracleStandIn.Load("GetInternalCode", code);

            Assert.Null(new dalClientInformation(User()).InternalCode("M", "C001"));
        }
    }
}
