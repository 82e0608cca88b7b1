using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The contract notes: the client list, the new-format printing and the contract numbers of bill generation.</summary>
    [Collection("OracleStandIn")]
    public class ContractNoteTests
    {
        private static clsZipFile Contclifilter(string clientFilter)
        {
            return new bllContracts(Given.User()).Contclifilter(clientFilter, new DateTime(2026, 12, 11), 0, 0, 0, 1, 0, 0, "", 0, 0, 0, "", "", "", "");
        }

        // The contract clients come back in the procedure's order, and a client filter holding
        // "; " (a list of names) is also sent as the name filter.
        [Fact]
        public void ContractClientListKeepsOrderAndSendsNamesAsNameFilter()
        {
            Given.Prepare();
            DataTable clients = new DataTable();
            clients.Columns.Add("PERNR");
            clients.Columns.Add("BRANCH");
            clients.Columns.Add("CLIENT1_EMAIL");
            clients.Rows.Add("502", "HO", "b@example.com");
            clients.Rows.Add("501", "PUNE", "a@example.com");
            OracleStandIn.Load("Contclifilter", clients);

            ListContainer container = Assert.Single(Given.Unpack<ListContainer>(Contclifilter("RAO; SHAH")));
            List<getContractClientMaster> list = Compressor.DecompExecute<List<getContractClientMaster>>(container.ListItem);

            Assert.Equal(new long[] { 502, 501 }, list.Select(c => c.PERNR).ToArray());
            Assert.Equal(new[] { "HO", "PUNE" }, list.Select(c => c.BRANCH).ToArray());
            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "Contclifilter");
            Assert.Equal("RAO; SHAH", Convert.ToString(run["tcNameFilter"]));
        }

        // A date whose contracts were never processed gives no clients: the screen is told to
        // process the contract first.
        [Fact]
        public void ContractClientListWithoutRowsAsksToProcessTheContract()
        {
            Given.Prepare();

            Exception error = Assert.Throws<Exception>(() => Contclifilter("C001"));

            Assert.Equal("Contract Is Not Processed, Please Process The Contract", error.Message);
        }

        [Fact]
        public void ContractPrintingInTheNewFormatRunsThePowerReportProcedure()
        {
            OracleStandIn.Clear();

            string result = new dalInstitutionalsummary(Given.User()).Executecontractprinting("NSE", "CM", 2026041, new DateTime(2026, 4, 7, 14, 30, 0),
                1, "A", "Z", 0, "", "", 0, 1, 0, 0, "", "XXX");

            Assert.Equal("SUCCESS", result);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText.Contains("PRC_POWERREPORTCONTRACTPRINTING"));
            Assert.Equal("NSE ", Convert.ToString(run["pcExch"]));
            Assert.Equal("A         ", Convert.ToString(run["pcstartcode"]));
            Assert.Equal(new DateTime(2026, 4, 7), run["pddate"]);
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText.Contains("PRC_CONTRACTPRINTING"));
        }

        [Fact]
        public void CommonContractNumbersRunForTheBillsExchangeGroupAndSettlement()
        {
            OracleStandIn.Clear();
            BillDataGenerationEntity bill = new BillDataGenerationEntity
            {
                GenComContNo = true, ExchangeName = "BSE", GroupCode = "RL", Settlement = 2026041, FromDate = new DateTime(2026, 4, 7)
            };

            string result = new dalBillDataGeneration(Given.User()).Execute_ContractNumber(bill);

            Assert.Equal("Y", result);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "spGenerateCommonContNumbers");
            Assert.Equal("1001", run[ENTITYCONTROL.FIRMNO]);
            Assert.Equal("BSE", run[BILLGENERATIONENTITY.EXCDESC]);
            Assert.Equal(2026041, run[BILLGENERATIONENTITY.SETTLEMENTNO]);
        }

        [Fact]
        public void TheNetAmountIsRoundedToWholeRupeesBeforeItIsWrittenInWords()
        {
            Given.Prepare();

            string words = new bllContracts(Given.User()).GetNoInWords(-1234567.5, "0", "N", "N", "N");

            Assert.Equal("Twelve Lakh Thirty Four Thousand Five Hundred Sixty Eight, Only)", words);
        }

        // The mutual fund file writes one line an account, also for an account whose number lies
        // inside the number of an account written before it.
        [Fact]
        public void MutualFundFileWritesEachAccountOnce()
        {
            Given.Prepare();
            string[] columns = { "lender", "otherCustName", "accountNumber", "otherCustEmail", "openDate", "accEntity", "edge_AF_no", "client_edge_ref",
                "Address1", "Address2", "Address3", "Address4", "PostCode", "broker" };
            DataTable accounts = Given.TextTable(columns,
                new object[] { "L1", "ASHA RAO", "112345", "", "01/04/2026", "", "", "", "", "", "", "", "411001", "B1" },
                new object[] { "L1", "RAVI RAO", "12345", "", "01/04/2026", "", "", "", "", "", "", "", "411001", "B1" },
                new object[] { "L1", "ASHA RAO", "112345", "", "01/04/2026", "", "", "", "", "", "", "", "411001", "B1" });
            string file = global::BLL.bllBase.getDownloadPath("", false) + "MutualFund.txt";

            new bllContracts(Given.User()).DigitalDatFile(accounts, file, true);

            Assert.Equal(new[] { "112345", "12345" }, File.ReadAllLines(file).Select(l => l.Split(',')[3]));
        }

        // An amount with a fraction of a paisa is brought to whole rupees by the round-off
        // difference, and the words name that whole amount.
        [Fact]
        public void AnAmountInPaiseFractionsIsWrittenAsTheWholeRupeesItRoundsTo()
        {
            Given.Prepare();

            string words = new bllContracts(Given.User()).GetNoInWords(1234.567, "0", "N", "N", "N");

            Assert.Equal("One Thousand Two Hundred Thirty Five, Only)", words);
        }
    }
}
