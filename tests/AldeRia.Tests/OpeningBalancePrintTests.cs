using System.IO;
using System.Linq;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The securities opening balance DOS print.</summary>
    [Collection("OracleStandIn")]
    public class OpeningBalancePrintTests
    {
        // Printed in two copies, each copy's group total holds only that group's balances.
        [Fact]
        public void OpeningBalancePrintTotalsEachCopyAfresh()
        {
            Given.Prepare();
            OpeningBalDosReport.Ledger report = new OpeningBalDosReport.Ledger(Given.User()) { tcOutputfile = "openingbalance_copies.dos", tnTotcopies = 2 };

            report.PrintBody(Given.Table(
                new[] { "Secacc", "Exchangecode", "InstrumentName", "br_code", "drorcr", "Balance" },
                new object[] { "S001", "NSE", "ALPHA LTD", "HO", "D", 100.0 },
                new object[] { "S002", "NSE", "BETA LTD", "HO", "C", 50.0 }));

            string[] lines = File.ReadAllLines(bllBase.getDownloadPath("") + "openingbalance_copies.dos");
            Assert.Equal(2, lines.Count(l => l.EndsWith("     Total  :              " + "100.00".PadLeft(47) + "50.00".PadLeft(17))));
        }

        // For all branches (a blank branch), neither half of the balance, the net positions or the
        // manual bookings, is filtered on a branch.
        [Fact]
        public void OpeningBalanceOfAllBranchesFiltersNoBranch()
        {
            Given.Prepare();
            Ldcommon.ldclasslibrary session = new Ldcommon.ldclasslibrary();
            DAL.DBConnection.Initconnection(Given.User(), session);

            Assert.NotNull(new DAL.getOpeningbalance().getOpeningBalances(1, 0, "", "019999", "", "", "", "NSE", "", session));

            Assert.DoesNotContain(":branchcode", Assert.Single(OracleStandIn.Runs).CommandText);
        }
    }
}
