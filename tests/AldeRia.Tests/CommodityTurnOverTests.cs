using System.Linq;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The commodity turnover master screen.</summary>
    [Collection("OracleStandIn")]
    public class CommodityTurnOverTests
    {
        // A search on segments and turnover codes lists each of them as a quoted value.
        [Fact]
        public void SearchQuotesEachSegmentAndTurnoverCode()
        {
            Given.Prepare();
            OracleStandIn.Load("tblcomturnovercode", Given.TextTable(new[] { "iccodes" }));
            int count;

            new DAL.dalCommodityTurnOver(Given.User()).GetCommodityTurnOverView(1, true, out count, true, "mcx,ncdex∟t1");

            string query = OracleStandIn.Runs.Single(r => r.CommandText.Contains("tblcomturnovercode")).CommandText;
            Assert.Contains("in ('mcx','ncdex') and LOWER(ccm.iccturnovercode) in ('t1')", query);
        }

        // Printed for some segments and turnover codes, the list is filtered on each of them as a
        // quoted value.
        [Fact]
        public void PrintingFiltersOnEachSegmentAndTurnoverCodeQuoted()
        {
            Given.Prepare();

            new bllCommodityTurnOver(Given.User()).getCommodityTurnOverPrinting("mcx∟t1,t2", "");

            string query = OracleStandIn.Runs.Single(r => r.CommandText.Contains("tblcomturnovercode")).CommandText;
            Assert.Contains("LOWER(cseg.isscsegments) in ('mcx') and LOWER(ccm.iccturnovercode) in ('t1','t2')", query);
        }
    }
}
