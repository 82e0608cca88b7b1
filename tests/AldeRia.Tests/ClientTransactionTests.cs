using System;
using System.Collections.Generic;
using System.IO;
using BLL;
using BLL.DosReports.QweryData.ClientWiseDetails.Transactions;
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
            // A count of 1 from the client/exchange join is what marks the client as registered on
            // the BSE.
            OracleStandIn.Load("from client c inner join clientexchange", Given.Table(new[] { "CNT" }, new object[] { 1m }));
            // A negative quantity and amount stand for a sale.
            OracleStandIn.Load("cashplusfotransaction", Given.Table(new[] { "ClientCode", "ScripCode", "Quantity", "NetRate", "Amount" },
                new object[] { "KV01", "RELIANCE", -10d, 250d, -2500d }));

            // The filter "NSE~2026001" must reach the procedure as "BSE~2026001": the exchange
            // before the tilde is replaced and the settlement number after it is kept.
            clsZipFile zip = new bllTransactions(Given.User()).getTransactions(1, "KV01", "", "", "", "", "", "NSE~2026001", "", 1, "", "", "", "");

            TransactionEntity trade = Assert.Single(Given.Unpack<TransactionEntity>(zip));
            Assert.Equal("S", trade.BuySell);
            // On the sell side the sign is dropped: -10 and -2500 come back as 10 and 2500.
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
            // One screen object serves both calls, so anything it keeps between calls would show
            // up in the second answer.
            bllTransactions screen = new bllTransactions(Given.User());

            screen.getConfirmation(1, "KV01", "", "", "", "", "", "NSE~2026001", "", 0);
            List<ConfirmStatementEntity> second = screen.getConfirmation(1, "KV01", "", "", "", "", "", "NSE~2026001", "", 0);

            Assert.Equal("KV01", Assert.Single(second).ClientCode);
        }

        // The client-wise transaction print: trades of one settlement under two products print
        // each under its own product, once.
        [Fact]
        public void TransactionPrintShowsEachTradeOnceUnderItsOwnProduct()
        {
            Given.Prepare();
            // The print goes to this file in the download folder, which is read back below.
            TransactionDOSPrint.Ledger report = new TransactionDOSPrint.Ledger(Given.User()) { tcOutputfile = "clienttransaction_products.txt" };

            report.PrintBodyByClient(new List<TransactionEntity> { Trade("T0001", 1, 10d, 1000d), Trade("T0002", 2, -5d, -600d) },
                new NotionalPrfLossFilterCriteria { FormType = FormTypeName.normal }, "KV01");

            string text = File.ReadAllText(bllBase.getDownloadPath("") + "clienttransaction_products.txt");
            // Splitting on the trade number gives one more piece than it has occurrences, so
            // exactly one appearance leaves two pieces.
            Assert.Equal(1, text.Split(new[] { "T0001" }, StringSplitOptions.None).Length - 1);
            Assert.Equal(1, text.Split(new[] { "T0002" }, StringSplitOptions.None).Length - 1);
        }

        /// <summary>
        /// Splits a signed trade into sides: positive values fill the buy side, negative ones fill
        /// the sell side negated. For example, Trade("T0002", 2, -5, -600) gives SQuantity 5,
        /// SAmount 600 and zero buy values. The order number is built from the product code.
        /// </summary>
        private static TransactionEntity Trade(string tradeNumber, int product, double quantity, double amount)
        {
            return new TransactionEntity
            {
                ClientCode = "KV01", ClientName = "KAVYA", ScripCode = "RELIANCE", ScripName = "RELIANCE IND", ExchangeName = "NSE", BookType = "N",
                Settlement = 2026001, ProductCode = product, Optiontype = "", Saudatype = "", OrderNumber = "ORD" + product, TradeNumber = tradeNumber,
                TradeTime = "10:00:00", Quantity = quantity, Amount = amount,
                BQuantity = quantity > 0 ? quantity : 0, BAmount = amount > 0 ? amount : 0, SQuantity = quantity < 0 ? -quantity : 0, SAmount = amount < 0 ? -amount : 0
            };
        }
    }
}
