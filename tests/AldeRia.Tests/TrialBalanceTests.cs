using System.Data;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>An account's balance over the ledger, as the cash/bank screen reads it.</summary>
    [Collection("OracleStandIn")]
    public class TrialBalanceTests
    {
        [Fact]
        public void PersonalBalanceSumsOpeningAndEntriesPerFirmAndSplitsDebitFromCredit()
        {
            OracleStandIn.Clear();
            DataTable ledger = new DataTable();
            ledger.Columns.Add("FIRMNUMBER");
            ledger.Columns.Add("OPENING", typeof(int));
            ledger.Columns.Add("AMOUNT", typeof(decimal));
            ledger.Rows.Add("1001", 1, 500m);
            ledger.Rows.Add("1001", 0, -2000m);
            ledger.Rows.Add("1002", 0, 300m);
            OracleStandIn.Load("FROM LEDGER WHERE PARTYCODE", ledger);
            modUser user = new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };

            DataTable balance = new dalLDClassLibrary(user).Personalbalance("BANK01", 3);

            Assert.Equal(-1500m, balance.Rows[0]["TotalDebitBalance"]);
            Assert.Equal(300m, balance.Rows[0]["TotalCreditBalance"]);
            Assert.Equal(-1200m, balance.Rows[0]["ClosingBal"]);
            Assert.Contains(OracleStandIn.Runs, r => "BANK01".Equals(r["PARTYCODE"]));
        }
    }
}
