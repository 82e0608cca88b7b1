using System;
using System.Data;
using System.IO;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using BLL;
using Model;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>Jobs of BLL's second half, run as the front end runs them.</summary>
    public class BllLoginTests
    {
        private static modUser User()
        {
            return new modUser { UserName = "ADMIN", Password = "ADMIN", FirmNumber = "00001", FinancialYear = "2024-2025", CompanyName = "ALDERIA SECURITIES" };
        }

        private static DataTable CashBankRows(params double[][] amounts)
        {
            DataTable table = new DataTable();
            foreach (string column in new[] { "voucherno", "transdate", "effectdate", "referenceno", "remarks", "empcode", "rbtype", "debitamt", "creditamt", "narration", "PRINTNARRATION1", "PRINTNARRATION2", "PRINTNARRATION3" })
                table.Columns.Add(column);
            foreach (string column in new[] { "tcramt", "tdramt", "tcramtsy", "tdramtsy" })
                table.Columns.Add(column, typeof(double));
            int voucher = 1;
            foreach (double[] row in amounts)
                table.Rows.Add("V" + voucher++, "01/04/2024", "", "", "", "", "", "", "", "", "", "", "", row[0], row[1], 0d, 0d);
            return table;
        }

        // The cash/bank log register's DOS print: the running balance is debits less credits, and
        // each new page carries it forward as Balance B/F.
        [Fact]
        public void CashBankLogRegisterCarriesTheRunningBalanceAcrossPages()
        {
            string file = "bllLoginTests_cashbanklog.DosPrt";
            Directory.CreateDirectory(bllBase.getDownloadPath(""));
            CashBankLogRegDosPrint.Ledger report = new CashBankLogRegDosPrint.Ledger(User());
            report.tcOutputfile = file;
            report.tnTotcopies = 1;
            report.lnPgbreak = 13;   // the heading takes 12 lines: one row a page

            report.PrintBody(CashBankRows(new[] { 500d, 0d }, new[] { 0d, 200d }));

            Assert.Equal("300.00 Dr.", report.loDrCrTotal);
            string text = File.ReadAllText(bllBase.getDownloadPath("") + file);
            Assert.Contains("Balance B/F=", text);
            Assert.Contains("500.00 Dr.", text.Substring(text.IndexOf("Balance B/F=")));
            Assert.Contains("\f", text);
        }

        // The account-opening letters (the data the letter screen packs): the use of the option is
        // logged first, then the letter library's procedure answers the letters' tables, the
        // digital-book rows coming back as the table after them.
        [Fact]
        public void AccountOpeningLettersAreLoggedThenReadWithTheDigitalBook()
        {
            DataTable clients = new DataTable();
            clients.Columns.Add("CLIENTCODE");
            clients.Rows.Add("C001");
            DataTable digibook = new DataTable();
            digibook.Columns.Add("accountNumber");
            digibook.Rows.Add("AC-9");
            OracleStandIn.Clear();
            DataTable none = new DataTable();
            none.Columns.Add("CLIENTCODE");
            OracleStandIn.Load("Openingletter", clients, none, none, none, none, none, digibook);

            DataTable book;
            DataSet letters = new DAL.dalAccountOpeningLetter(User()).Openingletter(new DateTime(2024, 4, 1), new DateTime(2024, 4, 30), "NSE", "01", "NSE", "01",
                "NFO", "11", "C001", "A", "Z", "PDF", out book, "");

            Assert.Equal("C001", letters.Tables[0].Rows[0]["CLIENTCODE"]);
            Assert.Equal("AC-9", book.Rows[0]["accountNumber"]);
            int history = OracleStandIn.Runs.ToList().FindIndex(r => r.CommandText.StartsWith("Insert into OPTIONHISTORY") && ((string)r["menu"]).StartsWith("Account Letter for PDF"));
            int letter = OracleStandIn.Runs.ToList().FindIndex(r => r.CommandText == "Openingletter");
            Assert.InRange(history, 0, letter - 1);
            Assert.Equal("C001", OracleStandIn.Runs[letter]["tcClientfilter"]);
        }
    }
}
