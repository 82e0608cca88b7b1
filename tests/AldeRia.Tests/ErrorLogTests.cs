using System;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>A failed save's error report: its message reaches the screen's caller and its raw text the log under the download folder.</summary>
    [Collection("OracleStandIn")]
    public class ErrorLogTests
    {
        // A region saved without an action fails in the data layer (its audit entry takes the
        // action's first letter); the screen throws that failure's message, and the error check
        // logs the raw text it was given.
        [Fact]
        public void FailedRegionSaveReportsItsMessageAndLogsIt()
        {
            Given.Prepare();
            string logs = DAL.bllBase.getDownloadPath() + "bllBaseLog_ErrorHelper";
            string[] before = Directory.GetFiles(Path.GetDirectoryName(logs), Path.GetFileName(logs) + "*");

            Exception error = Assert.Throws<Exception>(() => new bllRegionalMaster(Given.User()).ExProcRegionalMast(new RegionalMasterParam { icregioncode = "R01" }, ""));

            Assert.Contains("length", error.Message);
            string log = Assert.Single(Directory.GetFiles(Path.GetDirectoryName(logs), Path.GetFileName(logs) + "*").Except(before));
            Assert.Contains("length", File.ReadAllText(log));
        }

        // A failure handed to the error log is written to a file of the error log's folder.
        [Fact]
        public void FailureIsWrittenToTheErrorLog()
        {
            Given.Prepare();
            Exception failure = null;
            try { throw new InvalidOperationException("posting failed"); }
            catch (Exception ex) { failure = ex; }

            Assert.True(bllBase.WriteErrorLog(failure, "Posting", "clerk", "2026"));

            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "Error_Logging");
            Assert.Contains(Directory.GetFiles(folder, "Error_*.txt"), f => File.ReadAllText(f).Contains("posting failed"));
        }
    }
}
