/*
 * Prints the pre-printed contract note under the FENREVEL licence and checks the charge lines in
 * the text it writes. Layout builds the saved layout table, which is loaded under the "1001NSEHO"
 * key before the print. Trade builds contract entities that differ only in contract, client, order
 * and STT amounts. After the print, the test picks the one new all-digit .txt file in the download
 * folder and matches the lines that follow the second client's name.
 */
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
    /// <summary>The pre-printed contract note's charge lines under each contract.</summary>
    [Collection("OracleStandIn")]
    public class ContractNoteChargesTests
    {
        // The saved layout, one setting a row in column 5, as the pre-printed contract tests save it.
        private static DataTable Layout()
        {
            // All 73 settings start as "0", and the first fourteen are then overwritten in order
            // from numbers. For example, index 0 becomes "66", while index 10 takes the 0 in
            // numbers and stays "0".
            var values = Enumerable.Repeat("0", 73).ToArray();
            int[] numbers = { 66, 1, 18, 28, 40, 100, 50, 100, 112, 124, 0, 136, 148, 85 };
            for (int i = 0; i < numbers.Length; i++) values[i] = numbers[i].ToString();
            values[19] = "60"; values[20] = "1"; values[21] = "2";
            values[30] = "N"; values[33] = "5"; values[42] = "N"; values[49] = "10"; values[65] = "1";
            // Each listed index still holds "0" at this point, so every one of them is saved as an
            // empty value rather than as zero.
            foreach (int i in new[] { 34, 35, 36, 37, 38, 39, 40, 41, 43, 44, 45, 46, 47, 48, 50, 51, 52, 53, 54, 55, 59, 60, 61, 62, 66, 67, 68, 71 })
                if (values[i] == "0") values[i] = "";
            // Builds one row per setting: NMASTERID is the index as text, CNAME is "F" plus the
            // index, and CVALUE is the value. Firm, exchange and branch are fixed to 1001, NSE and
            // HO.
            return Given.TextTable(new[] { "NMASTERID", "CFIRM", "CEXCH", "CBRANCH", "CNAME", "CVALUE" },
                values.Select((v, i) => new object[] { i.ToString(), "1001", "NSE", "HO", "F" + i, v }).ToArray());
        }

        private static CpmmonContractEntity Trade(string contract, string client, string order, double buyStt, double sellStt)
        {
            // Every trade is 10 at 100, giving the same net value of 1000, so any difference in
            // the printed charges can only come from the STT figures.
            return new CpmmonContractEntity
            {
                Exchange = "NSE", BookType = "RL", SettlementNumber = 2026241, TradingCode = client, ContractNumber = contract,
                TranType = "N", SettleDate = new DateTime(2026, 12, 11), SettlementDate = new DateTime(2026, 12, 11),
                OrderNumber = order, OrderTime = "10:15:00", TradeNUmber = "T" + order, TradeTime = "10:15:05", cPrintscripname = "RELIANCE",
                BuySellFlag = "B", Quantity = 10, GrossRate = 100, NetRate = 100, CLosingRate = "0", NPRINTNETVALUE = 1000,
                BuyNetTotsl = 1000, NetTotslDueTo = 1000, NetTotsl = 1000, CROUNDOFFNETAMOUNT = "",
                ClientName = "CLIENT " + client, ClientAddress = "", ClientPAN = "ABCDE1234F", ScripType = "", ReceiptCategory = "",
                NSTTPDELVALUE = 1, BUYSTT = buyStt, NSTTSDELVALUE = 1, SELLSTT = sellStt, sttdeliver = "STT ",
            };
        }

        // On the FENREVEL layout, a contract whose buy and sell STT are negative prints its own
        // figures under it, not those of the contract printed before it.
        [Fact]
        public void FenrevelContractPrintsItsOwnNegativeSttCharges()
        {
            Given.Prepare();
            OracleStandIn.Load("1001NSEHO", Layout());
            var data = new DataSet();
            // The amounts table has one row for each of the two trading codes, T01 and T02, that
            // the trades use.
            data.Tables.Add(Given.Table(new[] { "TRADINGCODE", "AMOUNT" }, new object[] { "T01", 1000.0 }, new object[] { "T02", 1000.0 }));
            data.Tables.Add(Given.TextTable(new[] { "ldAgentPrefix" }, new object[] { "NONE" }));
            data.Tables.Add(Given.TextTable(new[] { "Branch_Name" }, new object[] { "HO" }));
            data.Tables.Add(Given.TextTable(new[] { "NOTE" }));
            data.Tables[1].TableName = "tbldoctags";
            data.Tables[2].TableName = "Sauda_Remarks";
            data.Tables[3].TableName = "ReportData";
            string download = bllBase.getDownloadPath("");
            // Files already in the download folder are recorded first, so the later search can
            // only find the file this print writes.
            var before = new HashSet<string>(Directory.GetFiles(download, "*.txt"));
            var user = Given.User();
            user.lcLicVal = "FENREVEL";

            // The first contract carries positive STT (10 buy, 7 sell) and the second negative STT
            // (-5, -3). If the second contract printed the first one's charges, 10 and 7 would
            // appear under CLIENT T02.
            new bllPrePrintedCommonContract(user).getContractDosPrint("NSE", "HO",
                new List<CpmmonContractEntity> { Trade("C0001", "T01", "1001", 10, 7), Trade("C0002", "T02", "1002", -5, -3) }, data, "PDF", 1);

            // Exactly one new .txt file must match: its name without the extension must be
            // non-empty and all digits. Single throws if no file or more than one file matches.
            string text = File.ReadAllText(Directory.GetFiles(download, "*.txt").Single(f => !before.Contains(f) && Path.GetFileNameWithoutExtension(f).Length > 0 && Path.GetFileNameWithoutExtension(f).All(char.IsDigit)));
            // Cutting the text at the second client's name keeps the first contract's charge lines
            // out of the match.
            string second = text.Substring(text.IndexOf("CLIENT T02"));
            // Expects a line of spaces, STT and -5, then a line of spaces and -3, with either LF
            // or CRLF line endings.
            Assert.Matches(@"\n +STT +-5\r?\n +-3\r?\n", second);
        }
    }
}
