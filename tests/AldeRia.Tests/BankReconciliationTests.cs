using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>Bank reconciliation: the manual reconciliation screen and the summary sheet of the day's fund lines.</summary>
    [Collection("OracleStandIn")]
    public class BankReconciliationTests
    {
        private static modUser CompanyUser()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA", CompanyName = "ALDERIA SECURITIES" };
        }

        // The summary reads its settings from the application's settings (none here) and the session.
        private static bllBankRecoSummary Summary()
        {
            OracleStandIn.Clear();
            global::BLL.ConfigurationManager.AppSettings = new System.Collections.Specialized.NameValueCollection();
            return new bllBankRecoSummary(CompanyUser());
        }

        private static DataTable OneRow(int columns)
        {
            DataTable table = new DataTable();
            object[] row = new object[columns];
            for (int i = 0; i < columns; i++)
            {
                table.Columns.Add("C" + i, typeof(decimal));
                row[i] = 100m + i;
            }
            table.Rows.Add(row);
            return table;
        }

        private static DataTable Entries()
        {
            string[] columns = { "DTRANSACTIONDATE", "CVOUCHERNUMBER", "CCHEQUENUMBER", "NRECEIPTAMOUNT", "NPAYMENTAMOUNT", "CDRCR", "CCONTRAFLAG",
                "NBANKRECO", "NOLDBANKRECO", "CFIRMNUMBER", "CRECPAY", "CACCOUNTNAME", "CTERMCODE", "CFAMILY", "CSUBCODE", "CBRANCHCODE", "CSUBFAMILY",
                "CDEALERCODE", "CTEAMLEADER", "CINTRODUCERCODE", "CRELATIONSHIPCODE", "CACCOUNTCODE", "CDESC1", "NCASHBANKTYPE", "CMAKERCHEQUER",
                "CENTRYPASSED", "DREALIZEDDATE", "cClientbankcode", "cClientbankno", "cClientbankname", "cbankrecotime" };
            object[] Row(string voucher, double reco) => new object[] { new DateTime(2026, 4, 2), voucher, "000123", 500.0, 0.0, "D", "N", reco, 0.0, "1001", "R",
                "Asha Traders", "C001", "F1", "", "B01", "", "D1", "T1", "I1", "R1", "C001", "cheque", 1.0, "M", "Y", new DateTime(2026, 4, 3), "HDFC", "9001", "HDFC Bank", "10:00" };
            return Given.Table(columns, Row("RV001", 0.0), Row("RV002", 1.0));
        }

        // The first row's twelve columns become the twelve numbered lines, in column order, and
        // the three caption lines follow; a thirteenth column gets no line.
        [Fact]
        public void SheetNumbersTheFirstRowsTwelveColumnsAndAddsTheThreeCaptions()
        {
            DataTable sheet = Summary().XlsxFileGenr(OneRow(13));

            Assert.Equal(15, sheet.Rows.Count);
            Assert.Equal("1", sheet.Rows[0]["SrNo"]);
            Assert.Equal("Opening Balance ", sheet.Rows[0]["Particuler"]);
            Assert.Equal("100", sheet.Rows[0]["Amt"]);
            Assert.Equal("12", sheet.Rows[11]["SrNo"]);
            Assert.Equal("111", sheet.Rows[11]["Amt"]);
            Assert.Equal("Client Segrigation", sheet.Rows[13]["Particuler"]);
            Assert.Equal("Balance", sheet.Rows[14]["Particuler"]);
        }

        // An empty result has no first row to spread: the sheet is not built.
        [Fact]
        public void SheetOfAnEmptyResultThrows()
        {
            DataTable empty = OneRow(12);
            empty.Rows.Clear();

            Assert.Throws<IndexOutOfRangeException>(() => Summary().XlsxFileGenr(empty));
        }

        // The entries come back with the opening balance second and the closing balance third,
        // though the data layer answers the closing balance first; an entry already reconciled
        // starts out selected.
        [Fact]
        public void ManualReconciliationPacksEntriesOpeningAndClosingBalances()
        {
            Given.Prepare();
            OracleStandIn.Load("USP_GET_MANNUALRECODETAILS", Entries(),
                Given.Table(new[] { "nBalance" }, new object[] { 900.0 }), Given.Table(new[] { "nBalance" }, new object[] { 100.0 }));

            clsZipFile zip = new BllManualReconciliation(Given.User()).GetMannualRecoDetails(new MannualBankRecoParam(), "HDFC");

            List<MannualBankReco> entries = Given.Unpack<MannualBankReco>(zip, 0);
            Assert.Equal(new[] { "RV001", "RV002" }, entries.Select(e => e.CVOUCHERNUMBER).ToArray());
            Assert.Equal(new[] { false, true }, entries.Select(e => e.isSelected).ToArray());
            Assert.Equal(100.0, Assert.Single(Given.Unpack<tblBalance>(zip, 1)).NBALANCE);
            Assert.Equal(900.0, Assert.Single(Given.Unpack<tblBalance>(zip, 2)).NBALANCE);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText == "USP_GET_MANNUALRECODETAILS" && Convert.ToString(r["ICFIRMNUMBER"]) == "1001");
        }

        // A bank whose security row reads exactly "FALSE" for viewing is refused before its
        // entries are read; the refusal is logged in the download folder and passed on.
        [Fact]
        public void ManualReconciliationRefusesABankWithoutTheViewRight()
        {
            Given.Prepare();
            OracleStandIn.Load("ClientSecurity", Given.Table(new[] { "CADDCONFIRMATION", "CEDITCONFIRMATION", "CDELETECONFIRMATION", "CVIEWCONFIRMATION" },
                new object[] { "TRUE", "TRUE", "TRUE", "FALSE" }));

            Exception ex = Assert.Throws<Exception>(() => new BllManualReconciliation(Given.User()).GetMannualRecoDetails(new MannualBankRecoParam(), "HDFC"));

            Assert.Equal("You don't have rights to view", ex.Message);
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "USP_GET_MANNUALRECODETAILS");
        }

        // The statement's unreconciled entries (the fourth list) carry the entry number and the
        // amounts as numbers, and the transaction date as the screen shows it.
        [Fact]
        public void StatementEntriesCarryNumbersAndTheShownDate()
        {
            Given.Prepare();
            DataTable entries = Given.Table(
                new[] { "trandate", "Particulars", "ChequeNo", "entrynumber", "DebitAmount", "DepositBranch", "cbvaluedate", "CreditAmount", "cutrnumber" },
                new object[] { new DateTime(2026, 3, 31), "CHQ DEPOSIT", "000123", 4711L, 1500.5, "FORT", new DateTime(2026, 4, 1), 0.0, "UTR9" });
            OracleStandIn.Load("Bankreco", Given.Table(new[] { "Cbdate" }), Given.Table(new[] { "Cbdate" }), Given.Table(new[] { "FinClose" }), entries, Given.Table(new[] { "trandate" }));

            clsZipFile zip = new bllBankRecoStatement(Given.User()).getBankreco("HDFC01", new DateTime(2026, 4, 30), 0, "", 0);

            getBankrecostatementSC4 entry = Assert.Single(Given.Unpack<getBankrecostatementSC4>(zip, 3));
            Assert.Equal(4711L, entry.NENTRYNUMBER);
            Assert.Equal(1500.5, entry.NDEBITAMOUNT);
            Assert.Equal("31/03/2026", entry.DTRANDATE);
            Assert.Equal(new DateTime(2026, 4, 1), entry.VALUEDATE);
        }

        // Only the selected row is sent, as a mutual-fund request when the row says so; the
        // status the data layer gives decides the row's reason.
        [Fact]
        public void OnlyTheSelectedRowIsSent()
        {
            Given.Prepare();
            OracleStandIn.LoadOutput("USP_UNMARKBANKRECON", "ocresult", "00 done");
            var rows = new List<UnMarkBankReconData>
            {
                new UnMarkBankReconData { NSelect = true, isMutualFund = true, BankCode = "HDFC01", OPERATION = "XML_To_Bank", FileImport = "req.xml", ExchangeCode = "NSE" },
                new UnMarkBankReconData { NSelect = false, BankCode = "ICICI1", OPERATION = "XML_To_Bank", FileImport = "other.xml", ExchangeCode = "NSE" },
            };

            clsZipFile zip = new bllUnMarkBankRecon(Given.User()).UnMarkBankReco(rows, "Unmark");

            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "USP_UNMARKBANKRECON");
            Assert.Equal("HDFC01", Convert.ToString(run["ICBANKCODE"]));
            Assert.Equal(1, Convert.ToInt32(run["INMUTUALFUND"]));
            List<UnMarkBankReconData> back = Given.Unpack<UnMarkBankReconData>(zip, 0);
            Assert.Equal("Processed Successfully", back[0].Reason);
            Assert.Null(back[1].Reason);
        }
    }
}
