/*
 * Calls dalCreditDetails.ExportCreditDetails for a firm-1001 user and checks which procedure
 * OracleStandIn records, and with which parameters. A bank counts as set up when the
 * alderia.tsetupuser query answers with its code. Without that table, the export returns a refusal
 * text and runs no procedure.
 */
using System;
using System.Data;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The credit details screen's export, through its data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class CreditDetailsTests
    {
        // The option picks the bank's procedure; only the FX and LDR ones get the payout dates.
        [Fact]
        public void OptionPicksTheProcedureAndFxGetsThePayoutDates()
        {
            OracleStandIn.Clear();
            modUser user = new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
            DataTable bank = new DataTable();
            bank.Columns.Add("userbankcode");
            bank.Rows.Add("B1");
            // The user bank table lists B1, the code both exports ask for.
            OracleStandIn.Load("from alderia.tsetupuser", bank);
            DAL.dalCreditDetails screen = new DAL.dalCreditDetails(user);

            screen.ExportCreditDetails(new CreditDetailsParam { cBankCode = "B1", cOptionName = "CreditDetailsFX", dFOPayoutDate = new DateTime(2026, 3, 3), cFileName = "fx.xls" }, new GetDirPath { DirPath = "out" });
            // The LC export is given no payout date.
            screen.ExportCreditDetails(new CreditDetailsParam { cBankCode = "B1", cOptionName = "CreditDetailsLC", cFileName = "lc.xls" }, new GetDirPath { DirPath = "out" });

            OracleRun fx = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "uspFXCreditTransactions");
            Assert.Equal(new DateTime(2026, 3, 3), Convert.ToDateTime(fx["dFOPayoutdate"]));
            // The FX run's LogPath parameter is bound to the bank code B1.
            Assert.Equal("B1", Convert.ToString(fx["LogPath"]));
            OracleRun lc = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "uspLCCreditTransactions");
            // Reading dFOPayoutdate from the LC run must throw KeyNotFoundException, which shows
            // that parameter was never bound for LC.
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => lc["dFOPayoutdate"]);
        }

        // A bank not set up for the firm is refused before any procedure runs.
        [Fact]
        public void BankNotSetUpForTheFirmIsRefused()
        {
            OracleStandIn.Clear();
            modUser user = new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };

            // No user bank table is loaded here, so the export has no B1 row to find.
            string refused = new DAL.dalCreditDetails(user).ExportCreditDetails(new CreditDetailsParam { cBankCode = "B1", cOptionName = "CreditDetailsFX", cFileName = "x.xls" }, new GetDirPath { DirPath = "out" });

            Assert.Contains("not been setup", refused);
        }
    }
}
