using System;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using static AldeRia.Tests.Given;

namespace AldeRia.Tests
{
    /// <summary>The NSE exchange file jobs of the book type transfer screen.</summary>
    [Collection("OracleStandIn")]
    public class NseExchangeFileTests
    {
        // The interest master file's lines go to the data layer; the rows it gives back come back
        // as client types with their periods (read as yyyyMMdd) and rates.
        [Fact]
        public void InterestMasterFileComesBackAsClientTypesWithPeriodsAndRates()
        {
            Prepare();
            File.WriteAllLines(bllBase.getDownloadPath("", false) + "interest.csv", new[] { "RETAIL,20260401,20270331,18.5" });
            OracleStandIn.Load("USP_GET_INTERESTMASTER", Table(new[] { "CLIENTTYPE", "FROMDATE", "TODATE", "RATE" }, new object[] { "RETAIL", "20260401", "20270331", "18.5" }));

            clsZipFile zip = new bllNSEBooktypetransfer(User()).GetCitiBankLienDetails("interest.csv", Constants.NSEINTERESTMASTER, new DateTime(2026, 5, 4), "", "", 0, 0, new modSelectioncmmon());

            ClientInterestMstSc row = Unpack<ClientInterestMstSc>(zip, 0).Single();
            Assert.Equal("RETAIL", row.clienttype);
            Assert.Equal(new DateTime(2026, 4, 1), row.allowedfrom);
            Assert.Equal(new DateTime(2027, 3, 31), row.allowedto);
            Assert.Equal(18.5m, row.interest);
            Assert.Equal("RETAIL,20260401,20270331,18.5", Convert.ToString(OracleStandIn.Runs.Single(r => r.CommandText == "USP_GET_INTERESTMASTER")["ICLINES"]));
        }
    }
}
