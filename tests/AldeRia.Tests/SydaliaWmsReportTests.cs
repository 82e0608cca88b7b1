using System;
using BLL;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The WMS report export (bllSydaliaWMSReport) and its scheduler job.</summary>
    [Collection("OracleStandIn")]
    public class SydaliaWmsReportTests
    {
        // A procedure that reports an error hands its text back to the screen, which sends no
        // files.
        [Fact]
        public void ExportHandsBackTheProcedureError()
        {
            Given.Prepare();
            // The procedure's PCREFCURSOR output is loaded with an error text, which the
            // assertions below expect back unchanged as the status.
            OracleStandIn.LoadOutput("PGCUST_WS_CUST_PROCESS", "PCREFCURSOR", "ERROR: no client is flagged for WMS");

            clsZipFile files; string success, error, ledger, status;
            new bllSydaliaWMSReport(Given.User()).SpJavelineexport(new ModSydaliaWmsReport { IC2OR3INONE = "Select", IDLEDGERDATE = new DateTime(2026, 3, 31) },
                out files, out success, out error, out ledger, out status);

            Assert.Equal("ERROR: no client is flagged for WMS", status);
            // No zip comes back once the procedure has reported an error.
            Assert.Null(files);
        }

        [Fact]
        public void SetJobCreatesTheSchedulerJob()
        {
            Given.Prepare();
            string fileName;

            // A null return counts as success here, and the job name passed must appear in the
            // CREATE_JOB call.
            Assert.Null(new dalSydaliaWMSReport(Given.User()).SetJob(new ModSydaliaWmsReport(), "WMSREPORT", out fileName));
            Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("DBMS_SCHEDULER.CREATE_JOB ('WMSREPORT',"));
        }
    }
}
