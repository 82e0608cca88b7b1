using System;
using System.Collections.Generic;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client transaction list, through its screen over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class ClientTransactionTests
    {
        // A "KV" client registered on the BSE has its cash trades read client-wise (angle 2) from the
        // BSE settlement; a sale comes back on the sell side.
        [Fact]
        public void BseClientIsReadClientWiseFromTheBseSettlement()
        {
            Given.Prepare();
            OracleStandIn.Load("from client c inner join clientexchange", Given.Table(new[] { "CNT" }, new object[] { 1m }));
            OracleStandIn.Load("cashplusfotransaction", Given.Table(new[] { "ClientCode", "ScripCode", "Quantity", "NetRate", "Amount" },
                new object[] { "KV01", "RELIANCE", -10d, 250d, -2500d }));

            clsZipFile zip = new bllTransactions(Given.User()).getTransactions(1, "KV01", "", "", "", "", "", "NSE~2026001", "", 1, "", "", "", "");

            TransactionEntity trade = Assert.Single(Given.Unpack<TransactionEntity>(zip));
            Assert.Equal("S", trade.BuySell);
            Assert.Equal(10d, trade.SQuantity);
            Assert.Equal(2500d, trade.SAmount);
            OracleRun call = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("cashplusfotransaction"));
            Assert.Equal(2, Convert.ToInt32(call["tnAngleselection"]));
            Assert.Equal("BSE~2026001", Convert.ToString(call["tcCashsettlementfilter"]));
        }

        // Asked twice on the same screen, the confirmation lists each client once, not again
        // beside the first answer's.
        [Fact]
        public void ConfirmationAskedTwiceListsEachClientOnce()
        {
            Given.Prepare();
            OracleStandIn.Load("cashplusfotransaction", Given.Table(new[] { "ClientCode", "ScripCode", "Quantity", "NetRate", "Amount" },
                new object[] { "KV01", "RELIANCE", -10d, 250d, -2500d }));
            bllTransactions screen = new bllTransactions(Given.User());

            screen.getConfirmation(1, "KV01", "", "", "", "", "", "NSE~2026001", "", 0);
            List<ConfirmStatementEntity> second = screen.getConfirmation(1, "KV01", "", "", "", "", "", "NSE~2026001", "", 0);

            Assert.Equal("KV01", Assert.Single(second).ClientCode);
        }
    }
}
