using System;
using System.Data;
using System.Linq;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>DAL jobs brought in by s4dal2 (nil brokerage, institutional rate update, brokerage detail) over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class Dal4bTests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        [Fact]
        public void NilBrokerageForTheYearRunsTheYearProcedureWithoutDays()
        {
            OracleStandIn.Clear();

            string result = new dalOffsetDrCr(User()).NilBrokerage("0");

            Assert.Equal("EXECUTED PROCEDURE", result);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "SPSERVICENILBROKERAGEYEAR");
            Assert.Equal("1001", run["ICFIRMNUMBER"]);
            Assert.Equal("2026", run["ICFINANCIALYEAR"]);
            Assert.DoesNotContain(run.Parameters, p => p.ParameterName == "NDAYS");
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "SPSERVICENILBROKERAGEDAYS");
        }

        [Fact]
        public void NilBrokerageForSomeDaysSendsTheDaysToTheDaysProcedure()
        {
            OracleStandIn.Clear();

            string result = new dalOffsetDrCr(User()).NilBrokerage("15");

            Assert.Equal("EXECUTED PROCEDURE", result);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "SPSERVICENILBROKERAGEDAYS");
            Assert.Equal("15", run["NDAYS"]);
        }

        [Fact]
        public void InstitutionalRateUpdateOfCashRunsTheCashUpdateOnly()
        {
            OracleStandIn.Clear();

            string result = new dalInstitutionalsummary(User()).GetSetinstrateupdate("contract.xml", "C01", "S01", "B", "", "instcash", "", true, false, "09:15", "15:30", 0);

            Assert.Equal("True", result);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "setInstrateupdate");
            Assert.Equal("contract.xml", run["tccontractfile"]);
            Assert.Equal("C01", run["tcClientcode"]);
            Assert.Equal(1, Convert.ToInt32(run["tlTerminal"]));
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "setDerInstrateupdate");
        }

        [Fact]
        public void InstitutionalRateUpdateOfAnyOtherOptionRunsTheDerivativeUpdate()
        {
            OracleStandIn.Clear();

            string result = new dalInstitutionalsummary(User()).GetSetinstrateupdate("contract.xml", "C01", "S01", "S", "", "INSTDER", "", false, false, "09:15", "15:30", 1);

            Assert.Equal("True", result);
            Assert.Single(OracleStandIn.Runs, r => r.CommandText == "setDerInstrateupdate");
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "setInstrateupdate");
        }

        [Fact]
        public void InstitutionalClientListReadsTheFilterRowsForTheAngleGiven()
        {
            OracleStandIn.Clear();
            DataTable rows = new DataTable();
            rows.Columns.Add("cclientcode");
            rows.Rows.Add("C01");
            OracleStandIn.Load("getInstsumfilter", rows);

            DataTable list = new dalInstitutionalsummary(User()).GetInstClient("NSE-CM-1", new DateTime(2026, 3, 31), "F01", 2, 0);

            Assert.Equal("C01", list.Rows[0]["cclientcode"]);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "getInstsumfilter");
            Assert.Equal(2, Convert.ToInt32(run["tnAngleselection"]));
            Assert.Equal("F01", run["tcFamily"]);
        }
    }
}
