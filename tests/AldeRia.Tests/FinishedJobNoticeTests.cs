using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The scheduler's finished-job log and notice, through BLLIequateScheduler.</summary>
    [Collection("OracleStandIn")]
    public class FinishedJobNoticeTests
    {
        // A finished job is logged, and its notice settings are read for the option its display
        // name stands for, whose email notice is on; the notice mail goes out through the host's
        // mail server (absent here), and the SMS step, asked for a number, reads the SMS setup.
        [Fact]
        public void FinishedJobIsLoggedAndItsNoticeSettingsReadForItsOption()
        {
            Given.Prepare();
            OracleStandIn.Load("lm_tnotificationsettings", Given.TextTable(new[] { "fromemailid", "ccemailid", "mobileno", "cemailsmssendon" },
                new object[] { "desk@example.com", "ops@example.com", "", "S" }));
            OracleStandIn.Load("m_tmasteroption", Given.TextTable(new[] { "ccode" }, new object[] { "FWI" }));
            IequateFinishJobLog job = new IequateFinishJobLog
            {
                JobName = "Trigger Overdue Jobs1001", Status = "Completed", JobRemarks = "Done", Exchange = "NSE",
                StartDate = new DateTime(2026, 12, 14), StartTime = "18:30"
            };

            new BLLIequateScheduler(Given.User()).InsertFinishedJobDetails(job);

            OracleRun log = Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("INSERT ALL INTO CMVLCS.CSID_JOBSLOGRPT"));
            Assert.Equal("Trigger Overdue Jobs1001", Convert.ToString(log["JOB"]));
            Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("lm_tnotificationsettings"));
            OracleRun option = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("m_tmasteroption"));
            Assert.Contains("call_option_code = 'TriggerOverduejobs'", option.CommandText);
            Assert.Equal("TriggerOverduejobs", job.OptionNamenew);
            Assert.Equal("ops@example.com", job.ctoemailid);
        }

        // A finished job whose option does not have its email notice turned on is logged, but no
        // notice goes out: the SMS step, asked for a number, never reads the SMS setup.
        [Fact]
        public void FinishedJobWhoseOptionHasNoNoticeSendsNone()
        {
            Given.Prepare();
            OracleStandIn.Load("lm_tnotificationsettings", Given.TextTable(new[] { "fromemailid", "ccemailid", "mobileno", "cemailsmssendon" },
                new object[] { "desk@example.com", "ops@example.com", "9845012345", "S" }));
            IequateFinishJobLog job = new IequateFinishJobLog
            {
                JobName = "Trigger Overdue Jobs1001", Status = "Completed", JobRemarks = "Done", Exchange = "NSE",
                StartDate = new DateTime(2026, 12, 14), StartTime = "18:30"
            };

            new BLLIequateScheduler(Given.User()).InsertFinishedJobDetails(job);

            Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("INSERT ALL INTO CMVLCS.CSID_JOBSLOGRPT"));
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText.Contains("setupparameters"));
        }
    }
}
