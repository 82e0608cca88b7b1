using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using BLL;
using Model;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client AGTS report and the recovery cheque print of the debit and credit note screen.</summary>
    [Collection("OracleStandIn")]
    public class DebitNoteReportTests
    {
        // Each report row becomes one line: the client code trimmed, the bill date and amount read
        // as date and number, the bank account shown as the client's account.
        [Fact]
        public void AgtsReportMapsEachRow()
        {
            DataTable rows = Given.TextTable(new[] { "ClientCode", "BALVALUE", "Settno", "BillDate", "Amount", "DocNo", "Particulars", "ChequeNo",
                "ChqDishonouredDate", "ChqClearanceStatus", "ChqClearenceDate", "BankAcc", "ToClient" },
                new object[] { " C001 ", "-250.5", "2026123", "2026-12-01", "1200.75", "DN/9", "Cheque returned", "004411", "", "P", "", "ACC-77", "Y" });

            List<ClientAGTSReportSC> report = new BLLDebitCreditNote(Given.User()).FillClAGTSReport(rows);

            Assert.Equal("C001", report[0].ClientCode);
            Assert.Equal(new DateTime(2026, 12, 1), report[0].TrDate);
            Assert.Equal(1200.75, report[0].NetAmount);
            Assert.Equal("ACC-77", report[0].CltDpId);
        }

        // The recovery cheque print heads each party and lists its cheques.
        [Fact]
        public void RecoveryChequePrintHeadsThePartyAndListsItsCheque()
        {
            Given.Prepare();
            DosHighLowChqueDtls.Ledger print = new DosHighLowChqueDtls.Ledger(Given.User()) { tcOutputfile = "recoverycheque_print.txt" };

            print.PrintBody(Given.Table(new[] { "partyname", "narration", "chqdate", "chqno", "chqbank", "accountname", "debtorbank", "debtorbrch", "debtorifsc", "dramount", "account_no" },
                new object[] { "ACME TRADERS", "Returned", new DateTime(2026, 12, 1), "004411", "HDFC", "ACME", "SBI", "FORT", "SBIN0001", 1200.75, "ACC-77" }));

            string text = File.ReadAllText(bllBase.getDownloadPath("") + "recoverycheque_print.txt");
            Assert.Contains("Party :ACME TRADERS", text);
            Assert.Contains("01/12/2026" + new string(' ', 20) + "004411", text);
        }
    }
}
