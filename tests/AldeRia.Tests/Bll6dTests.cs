using System;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using BLL.Mailing;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The cross-month ledger print and the mail log of the business layer's last files.</summary>
    [Collection("OracleStandIn")]
    public class Bll6dTests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA", CompanyName = "ALDERIA SECURITIES" };
        }

        private static DataTable CrossmonthRows(double totBf, double prevMonthBf, double crBf, double charge)
        {
            DataTable table = new DataTable();
            table.Columns.Add("TR_NO");
            table.Columns.Add("TR_DESC");
            foreach (string column in new[] { "CarryForwardBF", "CarryforwARD", "CarryforwAmt", "ChargeAmt", "ChargeBFAmt", "ChargeProp", "ComAllocAmt", "ComRebAmt", "ComRebBF",
                "CommissionAmt", "CommissionBFAmt", "CommissionProp", "CrBFAmt", "DrBFAmt", "EXCISE", "EXCISE_COM", "ExcTax", "ExcTaxBF", "ForfeitAmt", "ForfeitBFAmt", "ForfeitProp",
                "OLTAmt", "PrevMonthBFAmt", "SquaringARD", "SquaringAmt", "SquaringBF", "StampDuty", "TotBfAmt", "VATTaxBF", "VAT_COM", "VatTax", "WITHVAT", "WithTax", "WithTaxBF",
                "WithTaxCharge", "charge_wht_tax" })
                table.Columns.Add(column, typeof(double)).DefaultValue = 0d;
            DataRow row = table.NewRow();
            row["TR_NO"] = "C001";
            row["TR_DESC"] = "CLIENT";
            row["TotBfAmt"] = totBf;
            row["PrevMonthBFAmt"] = prevMonthBf;
            row["CrBFAmt"] = crBf;
            row["ChargeAmt"] = charge;
            table.Rows.Add(row);
            return table;
        }

        // The cross-month ledger: the footer carries the debits (balances brought forward and the
        // month's charges) and the credits; a charge sub-line prints upright, its italics dropped.
        [Fact]
        public void CrossmonthLedgerTotalsDebitsAndCreditsAndPrintsChargesUpright()
        {
            string file = "bll6dTests_crossmonth.DosPrt";
            Directory.CreateDirectory(bllBase.getDownloadPath(""));
            CrossmonthDosPrinting.Ledger report = new CrossmonthDosPrinting.Ledger(User());
            report.tcOutputfile = file;
            report.tnOptionselect = 79;

            report.PrintBody(CrossmonthRows(100, 50, 30, 20));

            string text = File.ReadAllText(bllBase.getDownloadPath("") + file);
            Assert.Contains("CLIENT LEDGER", text);
            Assert.Contains(new string(' ', 11) + "170.00".PadLeft(147) + "30.00".PadLeft(13), text);
            Assert.Contains("20.00".PadLeft(15) + "0.00".PadLeft(12), text);
            Assert.DoesNotContain("\x1B" + "4", text);
        }

        // The mail log: the status given is set on the log, and the log goes to PRSENDMAILLOG with
        // that status and the sent message's bytes, over the sign-in the log carries.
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

            new MailFactory(User()).InsertMailLog(true, log, "2026");

            Assert.True(log.Status);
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
            Directory.CreateDirectory(bllBase.getDownloadPath());
            string mailLog = string.Format(@"{0}\MailLog.txt", bllBase.getDownloadPath());
            if (File.Exists(mailLog))
                File.Delete(mailLog);

            new MailFactory(User()).SendEmail(new[] { "client@example.com" }, "", "Contract ##ClientCode##", "Body", new string[0], new EmailLog { ClientCode = "C001" });

            Assert.Contains("From MailID is null", File.ReadAllText(mailLog));
            Assert.Empty(OracleStandIn.Runs);
        }
    }
}
