using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The periodical balance sheet, through the screen over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class PeriodicalBalanceTests
    {
        // The summary balance sheet hands back each row with its figures and its own row indicator.
        [Fact]
        public void SummaryBalanceSheetCarriesEachRowsIndicator()
        {
            Given.Prepare();
            OracleStandIn.Load("Bsheet", Given.Table(new[] { "CACCOUNTCODE", "CACCOUNTTYPE", "NNETFIGURE", "NFINALFIGURE", "NPREVNETFIGURE", "NPREVFINALFIGURE", "NVARIANCE", "NROWINDICATOR" },
                new object[] { "A001", "ASSETS", 1500.0, 1500.0, 0.0, 0.0, 1500.0, 2.0 }));

            string xmlFileName;
            clsZipFile zip = new BLLPLPeriodicalBalance(Given.User()).getBalanceSheet((int)CommonVariable.enumAngleselection.Summary, 1, "", "",
                new DateTime(2026, 4, 1), new DateTime(2027, 3, 31), "", "", 0, "", 0, "", 0, "", 0, "", 0, "", out xmlFileName);

            BSPeriodicalBalanceSC row = Given.Unpack<BSPeriodicalBalanceSC>(zip, 0).Single();
            Assert.Equal(1500.0, row.NNETFIGURE);
            Assert.Equal(2.0, row.NROWINDICATOR);
        }
    }
}
