using System;
using System.Data;
using System.IO;
using System.Linq;
using Ldcommon;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.JalletroJob;

namespace AldeRia.Tests
{
    /// <summary>
    /// The beneficiary-to-client jobs of the 003 library (beneficiarytoclient.bentoclient), run for a
    /// logged-on user over the Oracle stand-in, with the files they read written to a temporary
    /// folder.
    /// </summary>
    [Collection("OracleStandIn")]
    public class BenToClientJobTests
    {
        // A processed request keeps each holding with its free margin quantity, and the branch
        // filter lists every chosen branch in one IN list.
        [Fact]
        public void BeneficiaryToClientKeepsTheFreeMarginQuantityOfEachRequestedHolding()
        {
            ldclasslibrary session = LoggedOnSession();
            DateTime day = new DateTime(2019, 6, 3);
            OracleStandIn.Load("from settlementmaster", Given.Table(new[] { "begindate", "enddate" }, new object[] { day.AddDays(-5), day.AddDays(5) }));
            OracleStandIn.Load("from setupparameters", Given.Table(new[] { "begindate", "enddate" }, new object[] { new DateTime(2019, 4, 1), new DateTime(2020, 3, 31) }));
            OracleStandIn.Load("from dpmaster", Given.Table(new[] { "dpid" }, new object[] { "DP1" }));
            OracleStandIn.Load("from benmaster", Given.Table(new[] { "firmnumber" }, new object[] { "FIRM01" }));
            string[] columns = { "subbranchcode", "sdescribe", "subbranchcode1", "pan1", "korder", "bsecode", "amount" };
            OracleStandIn.Load("matnamehist, bomaster,bomaster srcfmast", Given.Table(columns,
                new object[] { "B01", "NORTH", "B01", "PAN1", "1", "500209", 0m },
                new object[] { "B02", "SOUTH", "B02", "PAN2", "1", "500209", 0m }));
            OracleStandIn.Load("vw_margin_heirarchy", Given.Table(new[] { "subbranchcode1", "pan1", "korder", "bsecode", "tqty" },
                new object[] { "B01", "PAN1", "1", "500209", 40m }));

            DataSet result = new beneficiarytoclient.bentoclient().beneficiarytoclient(1, "BSE", "CM", 101, 1, day, day, 0, 0, day, day, day, day, day,
                "benid = '1'", "", 0, 0, 0, 0, "B01'B02", "", 1, session, " and dpgeneral.dpid = 'DP1'", "DP1", "bencoll.dpid = 'DP1'", "", 0, "", 0,
                new ldclasslibrary(), new ldclasslibrary(), 0, day, 0, "", 0, 0);

            Assert.True(result != null, session.gcErrormessage);
            DataRow holding = result.Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal("PAN1", holding["pan1"]);
            Assert.Equal(40m, holding["marginamount"]);
            Assert.Equal(40m, holding["amount"]);
            string query = OracleStandIn.Runs.Single(r => r.CommandText.Contains("matnamehist, bomaster,bomaster srcfmast")).CommandText;
            Assert.Contains("bencoll.firmnumber = 'FIRM01' and bomaster.subbranchcode in ('B01','B02') ", query);
        }

        // Holdings are allocated in rate order, so one ISIN's rows can be split by another's; the
        // value used from an ISIN's free holding carries over, and a row the rest of the holding
        // covers only in part is given the quantity that fits.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void BeneficiaryFormulaSharesEachIsinsFreeHoldingAcrossItsRows(bool requested)
        {
            ldclasslibrary session = LoggedOnSession();
            DateTime day = new DateTime(2019, 6, 3);
            string[] columns = { "GFIRMNUMBER", "GISINCODE", "GPARENTISIN", "GCMID", "GDEMATNUMBER", "GQTYFLAG", "GVALFACTOR", "GCLRATE", "GPENDINGQTY", "COLLATERAL", "GREQUIRED" };
            string holdings = XmlFile(Given.Table(columns,
                new object[] { "FIRM01", "INE001", "", "CM1", "D1", "", 1d, 10d, 10d, 0d, 0d },
                new object[] { "FIRM01", "INE002", "", "CM1", "D2", "", 1d, 9d, 10d, 0d, 0d },
                new object[] { "FIRM01", "INE001", "", "CM1", "D3", "", 1d, 8d, 10d, 0d, 0d }), "holdings");
            string requests = XmlFile(Given.Table(new[] { "GFIRMNUMBER", "GDEMATNUMBER", "GREQFACTORFLAG", "GALLOTEE", "GREQAMOUNT" }), "requests");
            OracleStandIn.Load("from rmacceptemailmaster", Given.Table(new[] { "GFIRMNUMBER", "FIRMNUMBER", "CLEARHOLD", "pendingqty" },
                new object[] { "INE001", "10000", 150d, 500d }));

            DataSet result = new beneficiarytoclient.bentoclient().bentocliformula(day, 0, day, 0, 0, 0, 0, day, 0, day, day, session, "", holdings, requests, "",
                1, 0, 0, "", requested, 1, 0, 0, day, 0, 0, 0, 0, 0, 0, 0, 0, day, false);

            Assert.True(result != null, session.gcErrormessage);
            Assert.Equal(new[] { "D1:10", "D2:0", "D3:6" },
                result.Tables["BENEFICIARY_DETAILS"].Rows.Cast<DataRow>().Select(r => r["GDEMATNUMBER"] + ":" + r["GREQUIRED"]));
        }
    }
}
