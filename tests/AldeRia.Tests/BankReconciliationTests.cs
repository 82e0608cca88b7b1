using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The bank reconciliation statement and the requests of the un-marking screen, over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class BankReconciliationTests
    {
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
