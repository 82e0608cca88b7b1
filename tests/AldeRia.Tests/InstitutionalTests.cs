/*
 * Calls dalInstitutionalsummary directly and checks, from the runs that OracleStandIn records,
 * which procedures it issues and with what parameters. Each test starts with OracleStandIn.Clear
 * instead of Given.Prepare, so the Single and DoesNotContain checks see only that test's commands.
 * Rate updates pick the cash or derivative procedure by option name. The client list passes its
 * angle and family. The STP export picks Stp or DerStp by its boolean flag.
 */
using System;
using System.Data;
using System.Linq;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The institutional screens: rate updates, the client list and the STP export.</summary>
    [Collection("OracleStandIn")]
    public class InstitutionalTests
    {
        [Fact]
        public void InstitutionalRateUpdateOfCashRunsTheCashUpdateOnly()
        {
            OracleStandIn.Clear();

            // Option instcash sends only setInstrateupdate, with the contract file and client code
            // passed through and tlTerminal as 1. The result comes back as the text True.
            string result = new dalInstitutionalsummary(Given.User()).GetSetinstrateupdate("contract.xml", "C01", "S01", "B", "", "instcash", "", true, false, "09:15", "15:30", 0);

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

            // Option INSTDER, like any option other than the cash one, sends only
            // setDerInstrateupdate.
            string result = new dalInstitutionalsummary(Given.User()).GetSetinstrateupdate("contract.xml", "C01", "S01", "S", "", "INSTDER", "", false, false, "09:15", "15:30", 1);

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

            // Angle 2 and family F01 go to getInstsumfilter, and the returned table carries the
            // procedure's rows as given.
            DataTable list = new dalInstitutionalsummary(Given.User()).GetInstClient("NSE-CM-1", new DateTime(2026, 3, 31), "F01", 2, 0);

            Assert.Equal("C01", list.Rows[0]["cclientcode"]);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "getInstsumfilter");
            Assert.Equal(2, Convert.ToInt32(run["tnAngleselection"]));
            Assert.Equal("F01", run["tcFamily"]);
        }

        [Fact]
        public void StpExportRunsTheCashJobWithTodayElseTheDerivativesJob()
        {
            DataTable rows = new DataTable();
            rows.Columns.Add("cclientcode");
            rows.Rows.Add("C001");
            OracleStandIn.Clear();
            OracleStandIn.Load("Stp", rows);

            // The true flag selects Stp, which receives today's date rather than the date
            // argument, and batch 3 as tnBatchno.
            DataSet cash = new dalInstitutionalsummary(Given.User()).GetSTpClient("'CS1'", "", "/tmp", "'C001'", new DateTime(2026, 4, 6), "CSV", 3, "NSDL", true, 1);

            Assert.Equal("C001", cash.Tables[0].Rows[0]["cclientcode"]);
            OracleRun stp = OracleStandIn.Runs.Single(r => r.CommandText == "Stp");
            Assert.Equal(DateTime.Today, stp["tdToday"]);
            Assert.Equal(3, stp["tnBatchno"]);
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "DerStp");

            // Runs are cleared again so the second call's commands stand alone. With the flag
            // false, only DerStp runs.
            OracleStandIn.Clear();
            new dalInstitutionalsummary(Given.User()).GetSTpClient("", "'FO1'", "/tmp", "'C001'", new DateTime(2026, 4, 6), "CSV", 3, "NSDL", false, 1);

            Assert.Single(OracleStandIn.Runs, r => r.CommandText == "DerStp");
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "Stp");
        }
    }
}
