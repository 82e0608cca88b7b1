using System.Collections.Generic;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client-wise brokerage screen's firm selection.</summary>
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
    }
}
