using System.Collections.Generic;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client-wise brokerage screen's firm selection and its print.</summary>
    [Collection("OracleStandIn")]
    public class ClientwiseBrokerageTests
    {
        // The whole company master ("A") lists each firm code, in the order the master holds them.
        [Fact]
        public void CompanyListGivesEachFirmCodeOfTheCompanyMaster()
        {
            Given.Prepare();
            OracleStandIn.Load("select * from companymaster", Given.TextTable(new[] { "CFIRM_CODE", "CNAME" },
                new object[] { "F01", "ACME BROKING" }, new object[] { "F02", "BETA SECURITIES" }));

            clsZipFile zip = new BLLClientwiszalriFenage(Given.User()).getcompanylisttable(1, "A");

            List<getClientlisttable> firms = Given.Unpack<getClientlisttable>(zip);
            Assert.Equal(new[] { "F01", "F02" }, firms.ConvertAll(f => f.CFIRM_CODE));
        }

        // The client-wise brokerage print in two copies: each copy's grand totals are its own.
        [Fact]
        public void BrokeragePrintTotalsEachCopyOnItsOwn()
        {
            Given.Prepare();
            ClientBrok.Ledger report = new ClientBrok.Ledger(Given.User()) { tcOutputfile = "clientwisebrokerage_copies.pdf", tnTotcopies = 2, lcReportNo = "ctr_ldg" };

            report.PrintBody(Given.Table(new[] { "Settledate", "Totsoldqty", "Totsoldvalue", "Totbuyqty", "Totbuyvalue", "Curbalqty", "Secmargin", "Curbaldays", "Incdecprcnt" },
                new object[] { "01/12/26", 10.0, 1000.0, 5.0, 500.0, 5.0, 50.0, 1.0, 2.0 }));

            string[] totals = File.ReadAllLines(bllBase.getDownloadPath("") + "clientwisebrokerage_copies.pdf").Where(l => l.StartsWith("Total:")).ToArray();
            Assert.Equal(2, totals.Length);
            Assert.Equal(totals[0], totals[1]);
        }
    }
}
