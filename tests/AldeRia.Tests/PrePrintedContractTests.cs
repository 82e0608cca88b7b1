using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using Model.MainReport;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The pre-printed contract note: the screen prints the contracts on the firm's saved layout.</summary>
    [Collection("OracleStandIn")]
    public class PrePrintedContractTests
    {
        // The saved layout, one setting a row in column 5: the page length, the column edges of
        // the order, time, trade, scrip and amount columns, the page line limit and the flags.
        private static DataTable Layout()
        {
            var values = Enumerable.Repeat("0", 73).ToArray();
            int[] numbers = { 66, 1, 18, 28, 40, 100, 50, 100, 112, 124, 0, 136, 148, 85 };
            for (int i = 0; i < numbers.Length; i++) values[i] = numbers[i].ToString();
            values[19] = "60"; values[20] = "1"; values[21] = "2";
            values[30] = "N"; values[33] = "5"; values[42] = "N"; values[49] = "10"; values[65] = "1";
            foreach (int i in new[] { 34, 35, 36, 37, 38, 39, 40, 41, 43, 44, 45, 46, 47, 48, 50, 51, 52, 53, 54, 55, 59, 60, 61, 62, 66, 67, 68, 71 })
                if (values[i] == "0") values[i] = "";
            return Given.TextTable(new[] { "NMASTERID", "CFIRM", "CEXCH", "CBRANCH", "CNAME", "CVALUE" },
                values.Select((v, i) => new object[] { i.ToString(), "1001", "NSE", "HO", "F" + i, v }).ToArray());
        }

        private static CpmmonContractEntity Trade(string contract, string client, string order, string scrip, string side, double qty, double rate, double net)
        {
            return new CpmmonContractEntity
            {
                Exchange = "NSE", BookType = "RL", SettlementNumber = 2026241, TradingCode = client, ContractNumber = contract,
                TranType = "N", SettleDate = new DateTime(2026, 12, 11), SettlementDate = new DateTime(2026, 12, 11),
                OrderNumber = order, OrderTime = "10:15:00", TradeNUmber = "T" + order, TradeTime = "10:15:05", cPrintscripname = scrip,
                BuySellFlag = side, Quantity = qty, GrossRate = rate, NetRate = rate, CLosingRate = "0", NPRINTNETVALUE = net,
                BuyNetTotsl = side == "B" ? net : 0, SellNetTotsl = side == "S" ? net : 0, NetTotslDueTo = net, NetTotsl = net,
                CROUNDOFFNETAMOUNT = "", ClientName = "CLIENT " + client, ClientAddress = "", ClientPAN = "ABCDE1234F", ScripType = "", ReceiptCategory = "",
            };
        }

        // Prints the trades on the saved layout through CommonContractDosBelrorelPrint, each
        // trading code's amount as its net, and gives back the printed file.
        private static string Print(params CpmmonContractEntity[] trades)
        {
            Given.Prepare();
            OracleStandIn.Load("1001NSEHO", Layout());
            var data = new DataSet();
            data.Tables.Add(Given.Table(new[] { "TRADINGCODE", "AMOUNT" }, trades.Select(t => new object[] { t.TradingCode, t.NetTotsl }).ToArray()));
            data.Tables.Add(Given.TextTable(new[] { "BANKOREXCHNAGENO", "BANKORExchange", "ddcharge", "UCCBROCODE" }, new object[] { "NSE-0001", "NSE", "", "" }));
            data.Tables.Add(Given.TextTable(new[] { "SETTNO" }, new object[] { "2026241" }));
            data.Tables.Add(Given.TextTable(new[] { "PINS_CHQ_NO" }, new object[] { "" }));
            data.Tables[1].TableName = "CommonContractData";
            data.Tables[2].TableName = "SettlementDetails";
            data.Tables[3].TableName = "PRINT_INSTRUCTION";
            string download = bllBase.getDownloadPath("");
            var before = new HashSet<string>(Directory.GetFiles(download, "*.txt"));
            var user = Given.User();
            user.lcLicVal = "BelrorelPrint";

            new bllPrePrintedCommonContract(user).getContractDosPrint("NSE", "HO", trades.ToList(), data, "PDF", 1);

            return File.ReadAllText(Directory.GetFiles(download, "*.txt").Single(f => !before.Contains(f) && Path.GetFileNameWithoutExtension(f).All(char.IsDigit)));
        }

        // A contract of fifteen lakh rupees is spelled in lakhs.
        [Fact]
        public void ContractPrintSpellsFifteenLakhRupeesInLakhs()
        {
            string text = Print(Trade("C0001", "T01", "1001", "RELIANCE", "B", 10, 100, 1000), Trade("C0002", "T02", "1002", "TCS", "S", 1500, 1000, 1500000));

            Assert.Contains("FIFTEEN LAKHS ONLY", text);
        }

        // A contract numbered "=" ends the print, and what was printed before it stays in the file.
        [Fact]
        public void ContractPrintKeepsTheContractsBeforeAnEndingOne()
        {
            string text = Print(Trade("C0001", "T01", "1001", "RELIANCE", "B", 10, 100, 1000), Trade("=", "T02", "1002", "INFY", "B", 5, 100, 500));

            Assert.Contains(" 1001             10:15:00  T1001       10:15:05  RELIANCE", text);
        }

        // Two contracts, on the layout of the licences that print through
        // CommonContractDosBelrorelPrint: the second contract starts its own header block and
        // closes with its own payable total, in double strike, and that total in words.
        [Fact]
        public void ContractPrintLaysOutEachContractsTradesAndTotals()
        {
            Given.Prepare();
            OracleStandIn.Load("1001NSEHO", Layout());
            var trades = new List<CpmmonContractEntity>
            {
                Trade("C0001", "T01", "1001", "RELIANCE", "B", 10, 100, 1000),
                Trade("C0001", "T01", "1002", "INFY", "B", 5, 100, 500),
                Trade("C0002", "T02", "1003", "TCS", "S", 2, 300, 600),
            };
            var data = new DataSet();
            data.Tables.Add(Given.Table(new[] { "TRADINGCODE", "AMOUNT" }, new object[] { "T01", 1500.0 }, new object[] { "T02", 600.0 }));
            data.Tables.Add(Given.TextTable(new[] { "BANKOREXCHNAGENO", "BANKORExchange", "ddcharge", "UCCBROCODE" }, new object[] { "NSE-0001", "NSE", "", "" }));
            data.Tables.Add(Given.TextTable(new[] { "SETTNO" }, new object[] { "2026241" }));
            data.Tables.Add(Given.TextTable(new[] { "PINS_CHQ_NO" }, new object[] { "" }));
            data.Tables[1].TableName = "CommonContractData";
            data.Tables[2].TableName = "SettlementDetails";
            data.Tables[3].TableName = "PRINT_INSTRUCTION";
            string download = bllBase.getDownloadPath("");
            var before = new HashSet<string>(Directory.GetFiles(download, "*.txt"));

            var user = Given.User();
            user.lcLicVal = "BelrorelPrint";
            new bllPrePrintedCommonContract(user).getContractDosPrint("NSE", "HO", trades, data, "PDF", 1);

            string text = File.ReadAllText(Directory.GetFiles(download, "*.txt").Single(f => !before.Contains(f) && Path.GetFileNameWithoutExtension(f).All(char.IsDigit)));
            int second = text.IndexOf("\x0F: CLIENT T02 : T02");
            Assert.True(second > 0);
            Assert.Contains(" 1003             10:15:00  T1003       10:15:05  TCS", text.Substring(second));
            Assert.Contains("\n" + new string(' ', 149) + "600.00\x1BH", text.Substring(second));
            Assert.Contains("SIX Hundred ONLY", text.Substring(second));
        }

        // The licence that prints through CommonContractDosLorvoliaPrint: an institutional
        // client's contract prints every trade, one without a print name of its scrip too, and
        // closes with the net amount in double strike.
        [Fact]
        public void InstitutionalContractOnTheFenrevelLayoutPrintsEveryTradeAndTheNetAmount()
        {
            Given.Prepare();
            OracleStandIn.Load("1001NSEHO", Layout());
            var trades = new List<CpmmonContractEntity>
            {
                Trade("C0001", "T01", "1001", "RELIANCE", "B", 10, 100, 1000),
                Trade("C0001", "T01", "1002", null, "B", 5, 100, 500),
            };
            trades.ForEach(t => t.INSTITUTE = true);
            var data = new DataSet();
            data.Tables.Add(Given.Table(new[] { "TRADINGCODE", "AMOUNT" }, new object[] { "T01", 1500.0 }));
            data.Tables.Add(Given.TextTable(new[] { "ldAgentPrefix" }, new object[] { "NONE" }));
            data.Tables.Add(Given.TextTable(new[] { "Branch_Name" }, new object[] { "HO" }));
            data.Tables.Add(Given.TextTable(new[] { "NOTE" }));
            data.Tables[1].TableName = "tbldoctags";
            data.Tables[2].TableName = "Sauda_Remarks";
            data.Tables[3].TableName = "ReportData";
            string download = bllBase.getDownloadPath("");
            var before = new HashSet<string>(Directory.GetFiles(download, "*.txt"));

            var user = Given.User();
            user.lcLicVal = "FENREVEL";
            new bllPrePrintedCommonContract(user).getContractDosPrint("NSE", "HO", trades, data, "PDF", 1);

            string text = File.ReadAllText(Directory.GetFiles(download, "*.txt").Single(f => !before.Contains(f) && Path.GetFileNameWithoutExtension(f).Length > 0 && Path.GetFileNameWithoutExtension(f).All(char.IsDigit)));
            Assert.Contains(" 1002             10:15:00  T1002       10:15:05", text);
            Assert.Matches(@"\n +\d+\.\d\d\x1BH", text);
        }

        // The derivatives contract run hands back its clients and carries, for the print, the
        // layout saved for the exchange under the non-OLE branch "N".
        [Fact]
        public void DerivativesContractCarriesTheSavedLayoutForThePrint()
        {
            Given.Prepare();
            OracleStandIn.Load("cashcontract", Given.TextTable(new[] { "PERNR", "BRANCH" }, new object[] { "502", "HO" }, new object[] { "501", "PUNE" }));
            OracleStandIn.Load("1001NSEN", Layout());
            DataSet data;
            string xml;

            var zip = new bllContracts(Given.User()).derivativescontract("NSE", "RL", "RL", 2026241, "", new DateTime(2026, 12, 11), 0, 0, 0, false, "", "", 0, 1, 0, 0, 0, 0, 0, "", "", "", "", null, 0, out data, out xml);

            var clients = Compressor.DecompExecute<List<Model.getContractClientMaster>>(Assert.Single(Given.Unpack<Model.ListContainer>(zip)).ListItem);
            Assert.Equal(new long[] { 502, 501 }, clients.Select(c => c.PERNR).ToArray());
            Assert.Equal("66", data.Tables["PrintCommonContract"].Rows[0][5]);
            Assert.True(File.Exists(xml));
        }
    }
}
