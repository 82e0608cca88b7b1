using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using BLL;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The scheduler's FTP and mail details of a job, through its data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class IequateSchedulerTests
    {
        // A job with no FTP row yet is inserted under its name, one that has one is updated in place;
        // either way the mail details follow, with "$" for a job whose mail and SMS go out, and the
        // screen is told the job is valid.
        [Fact]
        public void NewJobIsInsertedKnownJobUpdatedAndBothAreValid()
        {
            Given.Prepare();
            ModelIequateScheduler job = new ModelIequateScheduler
            {
                JobName = "eodstock", jobtype = "D", OptionName = "STOCKEXPORT", FTPLocation = "ftp.example", FTPUserName = "up",
                FTPPassword = "pw", JobStartDate = new DateTime(2026, 12, 14), JobStartTime = new DateTime(2026, 12, 14, 18, 30, 0), cemailsmssendon = "Yes"
            };

            Assert.Equal("Valid", new DALIequateScheduler(Given.User()).InsertFTPDetailsForJob(job));
            OracleStandIn.Load("Select * from csbd_jobs_ftp where job= 'eodstock'", Given.Table(new[] { "JOB", "JOBPARAM" }, new object[] { "eodstock", null }));
            Assert.Equal("Valid", new DALIequateScheduler(Given.User()).InsertFTPDetailsForJob(job));

            OracleRun insert = Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("INSERT INTO CMCS.CSBD_JOBS_FTP"));
            Assert.Equal("eodstock", Convert.ToString(insert["NAME_BEFORE_CYCLE"]));
            Assert.Equal("06:30:00 PM", Convert.ToString(insert["STARTTIME"]));
            Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("UPDATE CMCS.CSBD_JOBS_FTP SET ISRUN") && r.CommandText.EndsWith("WHERE JOB = 'eodstock'"));
            Assert.Equal(2, OracleStandIn.Runs.Count(r => r.CommandText.Contains("CEMAILSMSSENDON = '$'")));
        }

        // The mail details of a job are saved by a statement of their own, with none of the FTP
        // statement's values still bound to it.
        [Fact]
        public void MailDetailsAreSavedWithoutTheFtpValues()
        {
            Given.Prepare();
            ModelIequateScheduler job = new ModelIequateScheduler { JobName = "eodstock", jobtype = "D", OptionName = "STOCKEXPORT", cemailsmssendon = "Yes" };

            Assert.Equal("Valid", new DALIequateScheduler(Given.User()).InsertFTPDetailsForJob(job));

            Assert.Empty(Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("CEMAILSMSSENDON")).Parameters);
        }

        // Scheduling a daily job again clears the day's scheduled or failed runs of that job, for its
        // parameters, daily type and start time, through the screen.
        [Fact]
        public void RescheduledDailyJobClearsItsPendingRunsOfTheDay()
        {
            Given.Prepare();
            ModelIequateScheduler job = new ModelIequateScheduler
            {
                JobName = "stockexport", jobtype = "DAILY", url = "http://host/run?job=1", JobStartDate = new DateTime(2026, 12, 14),
                JobStartTime = new DateTime(2026, 12, 14, 18, 30, 0), mcJobEndDateTime = new DateTime(2026, 12, 15)
            };

            new BLLIequateScheduler(Given.User()).InsertJobDetails(job, false);

            OracleRun clear = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("TRUNC(schedule_start_time)"));
            Assert.Contains("AND JOB = 'stockexport'", clear.CommandText);
            Assert.Contains("AND job_param = 'http://host/run?job=1'", clear.CommandText);
            Assert.Contains("AND  job_type = 'D'", clear.CommandText);
            Assert.Contains("TO_DATE('14/12/2026 06:30:00 PM', 'DD/MM/YYYY hh:mi:ss AM')", clear.CommandText);
        }

        // The MCX option split writes a row for each instrument with the next status given under
        // that instrument.
        [Fact]
        public void McxOptionSplitGivesEachInstrumentItsOwnNextStatus()
        {
            Given.Prepare();
            string file = global::BLL.bllBase.getDownloadPath("") + "iequateschedulertests_ooppf_mcx.txt";
            Func<string, string, string> details = (code, status) => "<OP_INSTRUMENT_DETAILS><INSTRUMENT_CDE>" + code + "</INSTRUMENT_CDE><INSTRUMENT_SUB_TYPE_CDE>S</INSTRUMENT_SUB_TYPE_CDE>"
                + "<INSTRUMENT_STATE_CDE>1</INSTRUMENT_STATE_CDE><NEXT_INSTRUMENT_STATUS><CODE>N</CODE><STATE>" + status + "</STATE></NEXT_INSTRUMENT_STATUS></OP_INSTRUMENT_DETAILS>";
            XmlDocument document = new XmlDocument();
            document.LoadXml("<ROOT><OP_INSTRUMENT_ATTRIBUTE><OP_INSTRUMENT_LEGS><INSTRUMENT_TYPE_CDE>OPT</INSTRUMENT_TYPE_CDE></OP_INSTRUMENT_LEGS><OP_INSTRUMENT_TITLE>"
                + "<INSTRUMENT_PICKLIST_CDE>P</INSTRUMENT_PICKLIST_CDE>" + details("GOLD", "A") + details("SILVER", "B") + "</OP_INSTRUMENT_TITLE></OP_INSTRUMENT_ATTRIBUTE></ROOT>");

            new SpanSplit { moXmlDocument_MCXD = document, mcTranDate_MCXD = "20261201", moOOPPFThread_MCXD_StreamWriter = new StreamWriter(file),
                _doneEvent = new[] { new ManualResetEvent(false), new ManualResetEvent(false) } }.OOPPFThread_MCXD();

            string[] lines = File.ReadAllLines(file);
            Assert.Contains("'G',,OPT,GOLD,S,P,20261201,'','',,'','',,1,A,,,,,''''''", lines);
            Assert.Contains("'G',,OPT,SILVER,S,P,20261201,'','',,'','',,1,B,,,,,''''''", lines);
        }

        // The new spread split writes a futures contract that no option is paired with under the
        // same columns as a paired one, the option symbol and expiry left empty.
        [Fact]
        public void NewSpreadSplitKeepsTheColumnsOfAContractWithNoOption()
        {
            Given.Prepare();
            string file = global::BLL.bllBase.getDownloadPath("") + "iequateschedulertests_spread_new.txt";
            XmlDocument document = new XmlDocument();
            document.LoadXml("<AddonRiskParameterFile><AddonRiskParameterFileDetails><RiskArrayDetails><DelRiskArrayDetails><ElementDetails_New><ContractArray>"
                + "<ContractID><DevLotSize>100</DevLotSize><Symbol>GOLD</Symbol><ExpiryDate>05-Feb-2027</ExpiryDate></ContractID><ResultArray>12.5</ResultArray>"
                + "</ContractArray></ElementDetails_New></DelRiskArrayDetails></RiskArrayDetails></AddonRiskParameterFileDetails></AddonRiskParameterFile>");

            new SpanSplit { moXmlDocument_NCDX = document, moSpreadThread_NCDX_StreamWriter = new StreamWriter(file),
                _doneEvent = new[] { new ManualResetEvent(false), new ManualResetEvent(false), new ManualResetEvent(false), new ManualResetEvent(false), new ManualResetEvent(false) } }.SpreadThread_NCDX_New();

            Assert.Contains("GOLD,05-Feb-2027,,,12.5,", File.ReadAllLines(file));
        }

        // The BSE spread split tells the scheduler it is done only once its file is closed, so the
        // scheduler, which reads the file as soon as it is told, finds the file whole.
        [Fact]
        public void BseSpreadSplitSignalsDoneOnlyOnceItsFileIsClosed()
        {
            Given.Prepare();
            string file = global::BLL.bllBase.getDownloadPath("") + "iequateschedulertests_spread_bse.txt";
            XmlDocument document = new XmlDocument();
            document.LoadXml("<ROOT></ROOT>");
            ManualResetEvent done = new ManualResetEvent(false);
            WriterSeeingDone writer = new WriterSeeingDone(file, done);

            new SpanSplit { moXmlDocument_BSE = document, moSpreadThread_BSE_StreamWriter = writer,
                _doneEvent = new[] { new ManualResetEvent(false), new ManualResetEvent(false), new ManualResetEvent(false), done } }.SpreadThread_BSE();

            Assert.True(writer.Closed);
            Assert.False(writer.DoneBeforeClosed);
            Assert.True(done.WaitOne(0));
        }

        // A split's file that notes whether the split had already said it was done when the file
        // was closed.
        private class WriterSeeingDone : StreamWriter
        {
            private readonly ManualResetEvent done;
            public bool Closed;
            public bool DoneBeforeClosed;

            public WriterSeeingDone(string path, ManualResetEvent done) : base(path)
            {
                this.done = done;
            }

            public override void Close()
            {
                DoneBeforeClosed = done.WaitOne(0);
                base.Close();
                Closed = true;
            }
        }
    }
}
