/*
 * Loads one Code/Description row from CodeExtension and checks that GetDataCategory turns it into
 * a single DataCategory whose STR1 is the description.
 */
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The settlement data check's categories, as the code extension table describes them.</summary>
    [Collection("OracleStandIn")]
    public class SettlementDetailsTests
    {
        [Fact]
        public void CategoriesAreTheirDescriptions()
        {
            Prepare();
            OracleStandIn.Load("FROM CodeExtension", Table(new[] { "Code", "Description" },
                new object[] { "3", "Data in the System but Not in Exchange Files" }));

            // Only the description is asserted; the code value 3 is not checked on the result.
            DataCategory category = Assert.Single(Unpack<DataCategory>(new BLLSettlementDetails(User()).GetDataCategory()));

            Assert.Equal("Data in the System but Not in Exchange Files", category.STR1);
        }
    }
}
