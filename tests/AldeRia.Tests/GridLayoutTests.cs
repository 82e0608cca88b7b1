using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The grid layouts a user saves for a report, through the common screen logic.</summary>
    [Collection("OracleStandIn")]
    public class GridLayoutTests
    {
        // A new layout with no software type is saved under the default type; when that name is
        // already kept there, the kept layout is updated and no second one is added.
        [Fact]
        public void NewLayoutWithoutSoftwareTypeUpdatesTheOneKeptUnderTheDefaultType()
        {
            Given.Prepare();
            OracleStandIn.Load("SOFTWARETYPE = 'A'", Given.TextTable(new[] { "LAYOUTNAME" }, new object[] { "Grid1" }));
            LayoutSC layout = new LayoutSC { gcUserName = "clerk", NReportCode = 12, LayoutName = "Grid1", cSoftwaretype = "", Status = "NEW", LCDefault = "N", LayoutStream = new byte[] { 1 } };

            Record.Exception(() => new evviLorClassLibrary(Given.User()).SaveDefSetting(layout));

            Assert.Contains(OracleStandIn.Runs, r => r.CommandText.StartsWith("UPDATE LAYOUTS SET LAYOUTSTREAM"));
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText.StartsWith("INSERT INTO LAYOUTS"));
        }
    }
}
