/*
 * Checks two paths to account balances. dalLDClassLibrary.Personalbalance reads one party code's
 * ledger rows and returns one row of debit, credit and closing balances.
 * BLLTrialBalance.getFinancialsummary hands back its lines zipped as getFinancialSummary entries.
 * The tests load getFinancialsummary for the TrailBalance option and getFinGroupsummary for
 * Selectall.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BLL;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The trial balance: an account's balance over the ledger, as the cash/bank screen reads it, and the trial balance screen's report.</summary>
    [Collection("OracleStandIn")]
    public class TrialBalanceTests
    {
        [Fact]
        public void PersonalBalanceSumsOpeningAndEntriesPerFirmAndSplitsDebitFromCredit()
        {
            // This test calls the data layer directly with its own modUser, so it only clears
            // earlier loads.
            OracleStandIn.Clear();
            DataTable ledger = new DataTable();
            ledger.Columns.Add("FIRMNUMBER");
            ledger.Columns.Add("OPENING", typeof(int));
            ledger.Columns.Add("AMOUNT", typeof(decimal));
            // Firm 1001 has an opening of 500 and an entry of -2000, summing to -1500, and firm
            // 1002 has 300. The asserts expect -1500 as the debit total, 300 as the credit total
            // and their sum, -1200, as the closing balance.
            ledger.Rows.Add("1001", 1, 500m);
            ledger.Rows.Add("1001", 0, -2000m);
            ledger.Rows.Add("1002", 0, 300m);
            OracleStandIn.Load("FROM LEDGER WHERE PARTYCODE", ledger);
            modUser user = new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };

            DataTable balance = new dalLDClassLibrary(user).Personalbalance("BANK01", 3);

            Assert.Equal(-1500m, balance.Rows[0]["TotalDebitBalance"]);
            Assert.Equal(300m, balance.Rows[0]["TotalCreditBalance"]);
            Assert.Equal(-1200m, balance.Rows[0]["ClosingBal"]);
            // The party code must reach the query as its PARTYCODE parameter.
            Assert.Contains(OracleStandIn.Runs, r => "BANK01".Equals(r["PARTYCODE"]));
        }

        // The trial balance report hands back, zipped, one line per account the procedure gives,
        // sorted by account, each column in the line's field of the same name.
        [Fact]
        public void TrialBalanceListsEachAccountsAmountsSortedByAccount()
        {
            Given.Prepare();
            // Rows are loaded out of order, with dpc B before A, so getting C001 before C002 shows
            // the report sorting by account.
            OracleStandIn.Load("getFinancialsummary", Given.Table(
                new[] { "dpc", "CODE", "ACCTNAME", "drcr", "curbal", "DRAMOUNT", "CRAMOUNT" },
                new object[] { "B", "C002", "Second client", "Cr", 40m, 0m, 40m },
                new object[] { "A", "C001", "First client", "Dr", 250.5m, 250.5m, 0m }));

            clsZipFile zip = new BLLTrialBalance(Given.User()).getFinancialsummary(new DateTime(2026, 4, 1), new DateTime(2026, 12, 14), 0,
                1, 0, "", "TB", "", "", 0, 0, "", 1, "", "", 1, "", 1, "", "ALDERIA", "N", "", "TrailBalance", 0, 0, "", 0, 1, 0);

            List<getFinancialSummary> lines = Given.Unpack<getFinancialSummary>(zip, 0);
            Assert.Equal(new[] { "C001", "C002" }, lines.ConvertAll(l => l.CODE));
            Assert.Equal(250.5m, lines[0].DRAMOUNT);
            Assert.Equal(40m, lines[1].CRAMOUNT);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText == "getFinancialsummary");
        }

        // A group summary whose first line is a Dr control line comes back whole.
        [Fact]
        public void GroupSummaryStartingWithADrControlLineComesBack()
        {
            Given.Prepare();
            OracleStandIn.Load("getFinGroupsummary", Given.Table(new[] { "dpc", "CODE", "LocalControlBalColumn", "Balance" },
                new object[] { "A", "G001", "Dr", 100m }, new object[] { "B", "G002", "Cr", 40m }));

            clsZipFile zip = new BLLTrialBalance(Given.User()).getFinancialsummary(new DateTime(2026, 4, 1), new DateTime(2026, 12, 14), 0,
                1, 0, "", "TB", "", "", 0, 0, "", 1, "", "", 1, "", 1, "", "ALDERIA", "N", "", "Selectall", 0, 0, "", 0, 1, 0);

            // The first row's control balance is Dr, and both group lines must still come back in
            // order.
            Assert.Equal(new[] { "G001", "G002" }, Given.Unpack<getFinancialSummary>(zip, 0).ConvertAll(l => l.CODE));
        }
    }
}
