using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The transaction book's cash-equivalent balance report, through the screen.</summary>
    [Collection("OracleStandIn")]
    public class CashEquivalentBalanceTests
    {
        // The summary option asks for the summary once per angle, 2 to 5, and hands back one package
        // each, the rows mapped with the exchange's unused amount taken from its own column.
        [Fact]
        public void SummaryOptionGivesOnePackagePerAngleWithTheRowsMapped()
        {
            Given.Prepare();
            OracleStandIn.Load("CashequivalentSummary", Given.Table(new[] { "OOWNCODE", "CCLIENTNAME", "NBALANCE", "NCREDITORS", "NEXCHCMUNUSED" },
                new object[] { "C001", "ASHA RAO", 1500.5, 320.0, 75.0 }));

            string xmlFileName, expFileName;
            clsZipFile zip = new bllTransactionBook(Given.User()).getCashEquivalentBalance(new DateTime(2026, 4, 1), new DateTime(2026, 4, 1), 0, 0,
                out xmlFileName, out expFileName, 0, 0, "", 0, "", 0, 0, "", 0, 0, 0, 0);

            Assert.Equal(new[] { 2, 3, 4, 5 }, OracleStandIn.Runs.Where(r => r.CommandText == "CashequivalentSummary").Select(r => Convert.ToInt32(r["tnAngleselection"])).ToArray());
            List<CashEquivalentBalance> rows = Given.Unpack<CashEquivalentBalance>(zip, 3);
            CashEquivalentBalance row = Assert.Single(rows);
            Assert.Equal("C001", row.OOWNCODE);
            Assert.Equal(1500.5, row.NBALANCE);
            Assert.Equal(75.0, row.NEXCHCMUNUSED);
            Assert.Equal(DateTime.Today, row.DTRANSDATE);
        }
    }
}
