using System;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using BLL.Mailing;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>Mail and SMS: the mail log, the mail server details and the SMS grid of the back office.</summary>
    [Collection("OracleStandIn")]
    public class MessagingTests
    {
        private static modUser CompanyUser()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA", CompanyName = "ALDERIA SECURITIES" };
        }

        private static modUser UserWithTradeBranches(string tradeAllow)
        {
            return new modUser { FirmNumber = " 1001 ", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA", TradeAllow = tradeAllow };
        }

        // The mail log goes to PRSENDMAILLOG with the status given as a number and the sent
        // message's bytes, over the sign-in the log carries.
        [Fact]
        public void MailLogIsWrittenWithItsStatusAndTheMessageBytes()
        {
            OracleStandIn.Clear();
            DataTable saved = new DataTable();
            saved.Columns.Add("RESULT");
            saved.Rows.Add("SAVED");
            OracleStandIn.Load("PRSENDMAILLOG", saved);
            EmailLog log = new EmailLog { FirmNumber = "1001", JobName = "CONTRACT", ClientCode = "C001", UserAction = "INSERT", Data = new byte[] { 1, 2, 3 },
                UserName = "clerk", Password = "pw", Datastring = "ALDERIA" };

            new global::BLL.Mailing.MailFactory(CompanyUser()).InsertMailLog(true, log, "2026");

            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "PRSENDMAILLOG");
            Assert.Equal(1, Convert.ToInt32(run["PSTATUS"]));
            Assert.Equal("C001", run["PCLIENTCODE"]);
            Assert.Equal(new byte[] { 1, 2, 3 }, run.Parameters.Select(p => p.Value).OfType<byte[]>().Single());
        }

        // A mail with no sender is not sent: the refusal is noted in the mail log file and no log
        // row is written.
        [Fact]
        public void MailWithoutSenderIsRefusedAndNoted()
        {
            OracleStandIn.Clear();
            Directory.CreateDirectory(global::BLL.bllBase.getDownloadPath());
            string mailLog = string.Format(@"{0}\MailLog.txt", global::BLL.bllBase.getDownloadPath());
            if (File.Exists(mailLog))
                File.Delete(mailLog);

            new global::BLL.Mailing.MailFactory(CompanyUser()).SendEmail(new[] { "client@example.com" }, "", "Contract ##ClientCode##", "Body", new string[0], new EmailLog { ClientCode = "C001" });

            Assert.Contains("From MailID is null", File.ReadAllText(mailLog));
            Assert.Empty(OracleStandIn.Runs);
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

            SMTPDetails details = new evviLorClassLibrary(CompanyUser()).GetSMTPDetails();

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

            Exception error = Assert.Throws<Exception>(() => new bllTransactionDeletion(CompanyUser()).setDelteFileName(fileName));

            Assert.Equal("Invalid file name.", error.Message);
            Assert.Empty(OracleStandIn.Runs);
        }

        [Fact]
        public void BackOfficeSmsGridReadsTheClientsRowsOfTheFirm()
        {
            OracleStandIn.Clear();
            DataTable rows = new DataTable();
            rows.Columns.Add("CLI_CODE");
            rows.Columns.Add("STATUS");
            rows.Rows.Add("C01", "SENT");
            OracleStandIn.Load("FROM sms_master", rows);

            DataTable result = new dalBackOffice(UserWithTradeBranches("")).LDSmsGridInform("C01");

            Assert.Equal("SENT", result.Rows.Cast<DataRow>().Single()["STATUS"]);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText.Contains("sms_master"));
            Assert.Equal("C01", run["clicode"]);
        }

        // An SMS run given its own messages goes on to the firm's SMS provider though no message
        // waits in the pending table; a provider link the run has no sender for is answered so.
        [Fact]
        public void SmsRunWithItsOwnMessagesGoesOnToTheProvider()
        {
            Given.Prepare();
            Directory.CreateDirectory(global::BLL.bllBase.getDownloadPath("") + "SMSLog");
            OracleStandIn.Load("from setupparameters", Given.TextTable(new[] { "CSMSPROVIDER", "NPARAMVALUE" }, new object[] { "3", "1" }));
            OracleStandIn.Load("NISE_MAST_OTP_LOGIN", Given.TextTable(new[] { "NOM_URL", "NOM_USERID", "NOM_PWD", "NOM_MASTERCODE" }, new object[] { "http://sms.example/send?", "u", "p", "ALDR" }),
                Given.TextTable(new[] { "MESSAGE" }, new object[] { "OK" }));
            System.Collections.Generic.List<SMSSEND> sent;
            string error;

            string result = new bllSMS(Given.User()).bllSMSSENDZIP(1, "", out sent, out error,
                new System.Collections.Generic.List<SMSSEND> { new SMSSEND { CMOBILE = "9820000000", CCLIENTCODE = "C001", CMESSAGE = "Bill ready", NSelect = true } });

            Assert.Equal("SMS RESOURCES ARE NOT AVAILABLE.....UNABLE TO SEND SMS", result);
        }

        // A firm that keeps a mail body for one letter gets the body of another letter stored as a
        // new row.
        [Fact]
        public void MailBodyOfAnotherLetterIsInserted()
        {
            OracleStandIn.Clear();
            OracleStandIn.Load("select * from LDMailbody", Given.TextTable(new[] { "NREPORTCODE", "LETTER_CODE", "MAILBODY" }, new object[] { "1001", "L01", "Dear client" }));

            new evviLorClassLibrary(CompanyUser()).SaveMailBody("Dear member", "L02");

            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("insert into LDMailbody"));
            Assert.Equal("L02", run["LETTER_CODE"]);
            Assert.Equal("Dear member", run["MAILBODY"]);
        }
    }
}
