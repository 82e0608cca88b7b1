/*
 * Tests the client list filter of bllIntialMarginStatement and the DOS statement it writes.
 * Clients() supplies two clients for getClientlisttable, one of whose names begins with a digit.
 * The print test loads the Initialmargin procedure with eight result tables in a fixed order:
 * position first, collateral third, shares fourth and span last, with single-column empties
 * between. It then checks the text file written under the given name with Out appended.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The initial margin statement: its client list and its DOS print.</summary>
    [Collection("OracleStandIn")]
    public class InitialMarginStatementTests
    {
        /// <summary>
        /// Shared by both tests: one client named with a letter and one with a digit, both under
        /// HO.
        /// </summary>
        private static DataTable Clients()
        {
            return Given.TextTable(new[] { "OOWNCODE", "CLIENTNAME", "BRANCHCODE" },
                new object[] { "C001", "Kumar Traders", "HO" }, new object[] { "C002", "1st Capital", "HO" });
        }

        // "Others" keeps the clients whose names start with a digit.
        [Fact]
        public void ClientListOthersKeepsNamesStartingWithADigit()
        {
            Given.Prepare();
            OracleStandIn.Load("getClientlisttable", Clients());

            List<getClientlisttable> list = Given.UnpackAs<List<getClientlisttable>>(
                new bllIntialMarginStatement(Given.User()).getClientList(1, "", "", "", "", "Others", "", ""));

            Assert.Equal("C002", Assert.Single(list).OOWNCODE);
        }

        // The statement prints each client's position, a credit in the credit column, with its
        // notional total, and the margin balances with their grand total.
        [Fact]
        public void DosStatementPrintsThePositionAndMarginBalances()
        {
            Given.Prepare();
            DataTable position = Given.Table(new[] { "cClientcode", "cDescription", "cExchange", "nAmount" },
                new object[] { "C001", "Notional P/L", "NSE", 1500.5d }, new object[] { "C001", "Bill", "NSE", -200d });
            DataTable coll = Given.Table(new[] { "cClientcode", "cExchcode", "nEstvalue", "nOthvalue", "nEstrunning", "nOthrunning" },
                new object[] { "C001", "NSE", 1000d, 250d, 0d, 0d });
            DataTable share = Given.TextTable(new[] { "OOWNCODE", "cScripcode", "cScripname", "nQuantity", "dExpirydate", "nHaircut", "nMarketrate", "nMarketvalue", "CISINCODE", "cNseseries", "cNseSymbol", "cBsecode" });
            DataTable span = Given.TextTable(new[] { "CCLIENTCODE", "CEXCHCODE", "NMARGINAMOUNT", "NSPANMARGIN", "NSPANREQUIREMENT", "NTOTALCOLLATERAL", "NFINAMT", "NNETFINBALANCE" });
            // The empty single-column tables hold their places so that collateral, shares and span
            // land where the statement reads them.
            OracleStandIn.Load("Initialmargin", position, Given.TextTable(new[] { "cClientcode" }), coll, share,
                Given.TextTable(new[] { "cClientcode" }), Given.TextTable(new[] { "cclientcode" }), Given.TextTable(new[] { "CCLIENTCODE" }), span);
            OracleStandIn.Load("getClientlisttable", Clients());
            InitialMarginParam param = new InitialMarginParam { tdTransactiondate = "14-Dec-2026", tcExchangecode = "NSE" };

            string output;
            // The output file is named from the second argument, IMStatTest, with Out appended, in
            // the download folder.
            new bllIntialMarginStatement(Given.User()).getDosInitialmargin(param, "IMStatTest", 1, 0, "", out output);

            string text = File.ReadAllText(bllBase.getDownloadPath("") + "IMStatTestOut");
            Assert.Contains("UCC Code C001", text);
            // The transaction date, given as day, short month name and year, prints as dd/MM/yyyy.
            Assert.Contains("Client Report TILL : 14/12/2026", text);
            Assert.Contains("1,500.50", text);
            Assert.Contains("TOTAL NOTIONAL & PL  CR   1,300.50", text);
            Assert.Contains("GRAND TOTAL", text);
        }
    }
}
