using System;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The cash/bank statement screen's refresh and DOS print, over its data layer and the bank reconciliation library's statement procedure.</summary>
    [Collection("OracleStandIn")]
    public class CashBankStatementTests
    {
        // The statement lists the library's rows: dates as dd-MM-yyyy, a blank date left empty,
        // amounts and the running balance as numbers.
        [Fact]
        public void RefreshListsTheStatementRows()
        {
            Prepare();
            OracleStandIn.Load("Bankstmt", TextTable(new[] { CommonWords.DateTra, CommonWords.ValueDateBnk, CommonWords.DebitAmt, CommonWords.RuningBnk },
                new object[] { "2026-03-02", "", "250.50", "749.50" }));
            DateTime day = new DateTime(2026, 3, 31);

            clsZipFile zip = new bllCashBankStatement(User()).getCashBankStatRefresh("HDFC01", day, day, 1000.0, "Bankbalancestatement", "");

            CashBankStatementSC row = Assert.Single(Unpack<CashBankStatementSC>(zip, 0));
            Assert.Equal("02-03-2026", row.DTRANDATE);
            Assert.Equal("", row.DVALUEDATE);
            Assert.Equal(250.5, row.NDEBITAMOUNT);
            Assert.Equal(749.5, row.NRUNNINGBALANCE);
        }

        // The statement's DOS print in two copies: each copy closes with its own debit and credit
        // totals, not with the copies' before it added in.
        [Fact]
        public void DosPrintClosesEachCopyWithItsOwnTotals()
        {
            Prepare();
            OracleStandIn.Load("Bankstmt", Table(new[] { "Bank_Ac_Name", "AC_Name", "Cu_Chq_Date", "Voucher_Date", "Entry_Serno", "Narration", "Clearance_Ref", "Debit_Amt", "Credit_Amt", "Running_Amt", "Reference_Number" },
                new object[] { "HDFC01", "HDFC BANK", new DateTime(2026, 3, 2), new DateTime(2026, 3, 2), "1", "RECEIPT", "", 250.5, 0.0, 250.5, "R1" }));
            DateTime day = new DateTime(2026, 3, 31);
            string output;

            new bllCashBankStatement(User()).getDosCBankStatement("HDFC01", day, day, 0, "HDFC BANK", "Bankbalancestatement", 0, 2, "ALDERIA", "cashbankstatement_copies", "", out output);

            string[] closing = File.ReadAllLines(bllBase.getDownloadPath("") + "cashbankstatement_copies.prn").Where(l => l.Contains("CLOSING BALANCE :")).ToArray();
            Assert.Equal(2, closing.Length);
            Assert.Equal(closing[0], closing[1]);
        }
    }
}
