using System;
using System.Data;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The back office's common library (evviLorClassLibrary) over the session's procedures.</summary>
    [Collection("OracleStandIn")]
    public class Bll6eTests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA", CompanyName = "ALDERIA SECURITIES" };
        }

        private static DataTable Table(string column, params object[] values)
        {
            DataTable table = new DataTable();
            table.Columns.Add(column);
            foreach (object value in values)
                table.Rows.Add(value);
            return table;
        }

        // The direct-deposit file: the procedure's first value comes back, its next table lists the
        // files written, and the firms and date asked for go to it as parameters.
        [Fact]
        public void DirectDepositFileReturnsTheProcedureAnswerAndTheFilesWritten()
        {
            OracleStandIn.Clear();
            OracleStandIn.Load("Priderendirectdeposit", Table("RESULT", "DONE"), Table("FILENAME", "DEPOSIT_1001.txt", "DEPOSIT_1002.txt"));
            DataTable files;

            string result = new evviLorClassLibrary(User()).Priderendirectdeposit("'1001','1002'", "/tmp/", out files, "MARGIN", "DEPOSIT", "F1",
                new DateTime(2026, 12, 11), 10, "E", 0, "", "");

            Assert.Equal("DONE", result);
            Assert.Equal(new object[] { "DEPOSIT_1001.txt", "DEPOSIT_1002.txt" }, new object[] { files.Rows[0][0], files.Rows[1][0] });
            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "Priderendirectdeposit");
            Assert.Equal("'1001','1002'", run["tcFirmfilter"]);
            Assert.Equal(new DateTime(2026, 12, 11), run["tdTransactiondate"]);
        }

        // The last login: its time is the procedure's first value, and the flag comes from the
        // procedure's output parameter.
        [Fact]
        public void LoginDateTimeReadsTheTimeAndTheOutputFlag()
        {
            OracleStandIn.Clear();
            OracleStandIn.Load("getLoginDateTime", Table("LOGINTIME", "11/12/2026 09:15"));
            OracleStandIn.LoadOutput("getLoginDateTime", "OleClass", "1");
            bool oleClass;

            string loginTime = new evviLorClassLibrary(User()).getLoginDateTime(out oleClass);

            Assert.Equal("11/12/2026 09:15", loginTime);
            Assert.True(oleClass);
        }

        // The firm's mail server: the FIRM_SMTP row maps to host, sign-in, password and port.
        [Fact]
        public void SmtpDetailsMapTheFirmsMailServer()
        {
            OracleStandIn.Clear();
            DataTable smtp = new DataTable();
            foreach (string column in new[] { "CSMTPSERVERADDRESS", "CEMAIL", "CEMAILPASSWORD", "NPORTNO" })
                smtp.Columns.Add(column);
            smtp.Rows.Add(" smtp.alderia.test ", "desk@alderia.test", "secret", "587");
            OracleStandIn.Load("FIRM_SMTP", smtp);

            SMTPDetails details = new evviLorClassLibrary(User()).GetSMTPDetails();

            Assert.Equal("smtp.alderia.test", details.NetworkHost);
            Assert.Equal("desk@alderia.test", details.SMTPLoginName);
            Assert.Equal("secret", details.SMTPPassword);
            Assert.Equal(587, details.SMTPPortNo);
        }

        // Transaction deletion takes its file from the download folder only: a name that climbs
        // out of it, or a rooted path, is refused before anything is read or deleted.
        [Theory]
        [InlineData("../other/trades.txt")]
        [InlineData("/etc/trades.txt")]
        public void TransactionDeletionRefusesAFileOutsideTheDownloadFolder(string fileName)
        {
            OracleStandIn.Clear();

            Exception error = Assert.Throws<Exception>(() => new bllTransactionDeletion(User()).setDelteFileName(fileName));

            Assert.Equal("Invalid file name.", error.Message);
            Assert.Empty(OracleStandIn.Runs);
        }
    }
}
