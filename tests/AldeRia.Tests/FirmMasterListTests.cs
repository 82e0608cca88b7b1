using System.Collections.Generic;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The firm list of the common screen logic, through evviLorClassLibrary.</summary>
    [Collection("OracleStandIn")]
    public class FirmMasterListTests
    {
        // The firms the signed-in user may work in come back with their numbers, names and SEBI numbers.
        [Fact]
        public void FirmsOfTheUserComeBackWithNumberNameAndSebiNumber()
        {
            Given.Prepare();
            OracleStandIn.Load("INNER JOIN FRMPARTY", Given.TextTable(new[] { "GCFirmno", "Firmname", "SebiNo" },
                new object[] { "1001", "Alderia Broking", "INZ000001" }, new object[] { "1002", "Alderia Commodities", "INZ000002" }));

            List<GetFirmMaster> firms = Given.UnpackAs<List<GetFirmMaster>>(new evviLorClassLibrary(Given.User()).GetFirmMaster());

            Assert.Equal(2, firms.Count);
            Assert.Equal(1002, firms[1].FirmId);
            Assert.Equal("Alderia Commodities", firms[1].FirmName);
            Assert.Equal("INZ000001", firms[0].Sebino);
        }
    }
}
