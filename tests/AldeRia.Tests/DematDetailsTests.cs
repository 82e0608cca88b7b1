using System.Data;
using BLL;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The demat details screen's valuation range update.</summary>
    [Collection("OracleStandIn")]
    public class DematDetailsTests
    {
        // Each price row's today's close goes to the close price and its previous close to the
        // previous close price.
        [Fact]
        public void ValuationRangeStoresTodaysCloseAndPreviousCloseInTheirOwnColumns()
        {
            Given.Prepare();
            DataTable prices = Given.Table(new[] { "TODAYCLO", "PREVCLOSE", "CONVRATE" }, new object[] { 105.5, 100.25, 1.0 });
            prices.TableName = "Table1";
            string file = bllBase.getDownloadPath("") + "valuationrange.xml";
            prices.WriteXml(file, XmlWriteMode.WriteSchema);
            ldclasslibrary session = new ldclasslibrary { gcConn = new OracleConnection("Data Source=ALDERIA") };
            session.gcConn.Open();

            string result = new DAL.dalDematDetails(Given.User()).UpdateValuationRange(file, session, "VA");

            Assert.Equal("OK!", result);
            OracleRun insert = Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("INSERT INTO LDDBLINK.MASTERVALU"));
            Assert.Equal(new[] { 105.5 }, (double[])insert["TODAYCLO"]);
            Assert.Equal(new[] { 100.25 }, (double[])insert["PREVCLOSE"]);
        }
    }
}
