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
    [Collection("OracleStandIn")]
    public class BllLoginTests
    {
        private static modUser User()
        {
            return new modUser { UserName = "ADMIN", Password = "ADMIN", FirmNumber = "00001", FinancialYear = "2024-2025", CompanyName = "ALDERIA SECURITIES" };
        }

        private static DataTable LoginRows(params string[][] rows)
        {
            DataTable table = new DataTable();
            foreach (string column in new[] { "CFIRMNUMBER", "CFIRMCODE", "NSINGLELOGIN", "CLOGINCOMPUTER", "CLOGINCOMPUTERIP", "NWEBUSER", "CLICKEY", "NBRANCHUSER", "NFAMILYUSER" })
                table.Columns.Add(column);
            foreach (string[] row in rows)
                table.Rows.Add(row);
            return table;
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

        // The login (the company details the front end asks for once the user is known): the
        // user's row is read from the firm's user master, and a user found there goes through the
        // licence mapping, which refuses a firm it doesn't list, so the login is refused.
        [Fact]
        public void LoginReadsTheUserAndIsRefusedByTheLicenceMapping()
        {
            Directory.CreateDirectory(bllBase.getDownloadPath(""));
            Directory.CreateDirectory(AldeRia.Branch.bllBase.getDownloadPath());
            string[] user = { "00001", "AL", "N", "", "", "N", "KEY-1", "N", "N" };
            DataTable server = new DataTable();
            server.Columns.Add("SERVER_DATE");
            server.Columns.Add("DBNAME");
            server.Rows.Add("20240401", "ALDERIA");
            OracleStandIn.Clear();
            // The eight result sets of the company-details query, in its order.
            OracleStandIn.Load("SELECT * FROM LD_AC_USERM WHERE", LoginRows(), LoginRows(user), LoginRows(), LoginRows(user),
                LoginRows(), LoginRows(), LoginRows(), server);
            // The firm add-on read again on its own, and the user's branch map (option BOB).
            OracleStandIn.Load("amaid_code AS FIRM_NAME", LoginRows());
            DataTable count = new DataTable();
            count.Columns.Add("COUNT");
            count.Rows.Add("0");
            DataTable branches = new DataTable();
            branches.Columns.Add("PARVALUE");
            branches.Rows.Add("HO");
            OracleStandIn.Load("OPTION_NAME = 'BOB'", count, branches);

            bllUserConfig login = new bllUserConfig(User());
            Exception refused = Assert.ThrowsAny<Exception>(() => login.GetCompanyMastertDetails());

            Assert.Contains("0xS3082", refused.Message);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.Contains("FROM LD_AC_USERM WHERE  AMUID_CODE = '00001' AND Upper(AMUID_UID) = 'ADMIN'"));
        }
    }
}
