using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The cash/bank statement screen's refresh, over its data layer and the bank reconciliation library's statement procedure.</summary>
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
    }
}
