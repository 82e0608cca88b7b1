using System;
using System.Linq;
using BLL.Mailing;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The mail job master: saving a job and scheduling it in the database.</summary>
    [Collection("OracleStandIn")]
    public class MailJobTests
    {
        // A save the database reports as done replaces the job of the same name: the old one is
        // dropped and a daily job is created for the firm.
        [Fact]
        public void ASavedJobReplacesTheScheduledJobOfItsName()
        {
            Prepare();
            OracleStandIn.LoadOutput("PRSENDMAILINSERTDATA", "vRETURNMESSAGE", "Job saved successfully");
            OracleStandIn.Load("user_scheduler_jobs", Table(new[] { "JOB_NAME" }, new object[] { "DAILYBILL" }));
            MailClientParameter job = new MailClientParameter
            {
                JobName = "DailyBill", FirmName = "1001", FinancialYear = 2026, Frequency = "Daily", JobStartTime = "2026-04-01 18:30:00",
                JobStartDate = new DateTime(2026, 4, 1), JobEndDate = new DateTime(2026, 12, 31), jobType = JobType.EMAILCONTRACT
            };

            string message = new MailSending(User()).InsertJobMaster(User(), job);

            Assert.Equal("Job saved successfully", message);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText == "dbms_scheduler.drop_job" && (string)r["Job_name"] == "SCHEDULER.DAILYBILL");
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("DBMS_SCHEDULER.CREATE_JOB ( job_name => 'DailyBill'") && r.CommandText.Contains("FREQ=DAILY;INTERVAL=1;BYHOUR=18;BYMINUTE=30"));
        }

        // A weekly job gets a calendar the scheduler reads: its parts are joined by semicolons,
        // and no day list is named when none is set.
        [Fact]
        public void AWeeklyJobIsScheduledWithAWellFormedCalendar()
        {
            Prepare();
            OracleStandIn.LoadOutput("PRSENDMAILINSERTDATA", "vRETURNMESSAGE", "Job saved successfully");
            OracleStandIn.Load("user_scheduler_jobs", Table(new[] { "JOB_NAME" }));
            MailClientParameter job = new MailClientParameter
            {
                JobName = "WeeklyBill", FirmName = "1001", FinancialYear = 2026, Frequency = "Weekly", JobStartTime = "2026-04-01 18:30:00",
                JobStartDate = new DateTime(2026, 4, 1), JobEndDate = new DateTime(2026, 12, 31), jobType = JobType.EMAILCONTRACT
            };

            new MailSending(User()).InsertJobMaster(User(), job);

            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("repeat_interval => 'FREQ=Weekly;BYHOUR=18;BYMINUTE=30'"));
        }

        // The job's start time is saved with its time of day, not as midnight.
        [Fact]
        public void ASavedJobKeepsItsStartTime()
        {
            Prepare();
            MailClientParameter job = new MailClientParameter { JobName = "DailyBill", FirmName = "1001", JobStartTime = "2026-04-01 18:30:00", jobType = JobType.EMAILCONTRACT };

            new MailSending(User()).InsertJobMaster(User(), job);

            Assert.Equal(new DateTime(2026, 4, 1, 18, 30, 0), Assert.Single(OracleStandIn.Runs, r => r.CommandText == "PRSENDMAILINSERTDATA")["pJobTime"]);
        }

        // The settlements are those filed up to the given day, written day first as the query's
        // mask reads it.
        [Fact]
        public void SettlementsAreListedUpToTheGivenDay()
        {
            Prepare();

            new MailSending(User()).getSettelmentMaster("clerk", "pw", "ALDERIA", "1001", "2026", new DateTime(2026, 12, 14));

            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("FILEDATE <= TO_DATE('14/12/2026','DD/MM/YYYY')"));
        }
    }
}
