using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The mutual fund screen's IPO file export, transfer charge report and dealer-marked list, run over dalmutualfundSM and the export library on the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class MutualFundTests
    {
        [Fact]
        public void IpoFileExportListsTheApplicationsOfThePeriod()
        {
            Given.Prepare();
            string[] columns = { "PAN", "DPID", "BANKACCOUNTNUMBER", "DPCLIENTID", "IPONAME", "IPOISSUERDETAIL", "CATEGORY", "DATEANDTIME", "APPNO", "DPNAME", "IPOCODE" };
            OracleStandIn.Load("ipofileexp", Given.TextTable(columns,
                new object[] { "ABCDE1234F", "IN300126", "00112233", "10001", "ACME IPO", "ACME LTD", "RII", "2026-04-02 10:00", "A77", "NSDL", "ACME" }));

            clsZipFile zip = new bllmutualfundSM(Given.User()).ipofileexp(new DateTime(2026, 4, 1), new DateTime(2026, 4, 30));

            ipofileex application = Given.Unpack<ipofileex>(zip).Single();
            Assert.Equal("ACME LTD", application.IPOissuerDETAILS);
            Assert.Equal("00112233", application.Bankaccountnumber);
            Assert.Equal("A77", application.APPno);
            OracleRun export = OracleStandIn.Runs.Single(r => r.CommandText == "ipofileexp");
            Assert.Equal(new DateTime(2026, 4, 1), export.Parameters.Single(p => p.ParameterName == "tdStartdate").Value);
        }

        // The physical flag update hands the reply file to the insert procedure once and lists
        // the rows it answers.
        [Fact]
        public void PhysicalFlagUpdateRunsTheInsertOnce()
        {
            Given.Prepare();
            OracleStandIn.Load("SP_MFDPRES_INSERT", Given.TextTable(new[] { "CCODE", "FILENAME" }, new object[] { "C001", "phys.txt" }));

            physicalflag flag = Given.Unpack<physicalflag>(new bllmutualfundSM(Given.User()).physicalflag("phys.txt", "phys.txt")).Single();

            Assert.Equal("C001", flag.Ccode);
            Assert.Single(OracleStandIn.Runs, r => r.CommandText == "SP_MFDPRES_INSERT");
        }

        // The transfer charge report lists the period's charged trades as the procedure gives them.
        [Fact]
        public void TransferChargeReportListsThePeriodsTrades()
        {
            Given.Prepare();
            OracleStandIn.Load("GetTransferChargeReport", Given.Table(new[] { "DTRADEDATE", "CCLIENTCODE", "CCLIENTNAME", "CBRANCHCODE" },
                new object[] { new DateTime(2026, 4, 3), "C001", "First client", "HO" }));

            regofsec trade = new bllmutualfundSM(Given.User()).GetTransferChargeReport(new DateTime(2026, 4, 1), new DateTime(2026, 4, 30)).Single();

            Assert.Equal("C001", trade.CCLIENTCODE);
            Assert.Equal("HO", trade.CBRANCHCODE);
            OracleRun report = OracleStandIn.Runs.Single(r => r.CommandText == "GetTransferChargeReport");
            Assert.Equal(new DateTime(2026, 4, 30), report["ttDate"]);
        }

        // The dealer-marked list pairs each client's telephone STD code with the exchange's and
        // carries the column that says whether they agree.
        [Fact]
        public void DealerMarkedListCarriesTheStdCodeMatch()
        {
            Given.Prepare();
            string[] columns = typeof(dealerpsw).GetProperties().Select(p => p.Name).ToArray();
            object[] row = columns.Select(c => (object)"").ToArray();
            row[Array.IndexOf(columns, "cTelStd")] = "022";
            row[Array.IndexOf(columns, "cUccTelStd")] = "022";
            row[Array.IndexOf(columns, "cTelStdMatched")] = "Y";
            OracleStandIn.Load("GetDealerMarkedPsw", Given.TextTable(columns, row));

            dealerpsw client = new bllmutualfundSM(Given.User()).GetDealerMarkedPsw().Single();

            Assert.Equal("Y", client.cTelStdMatched);
        }
    }
}
