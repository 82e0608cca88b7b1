using System;
using System.Linq;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The derivatives market screen's save, run over DAL on the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class DerivativesMarketTests
    {
        [Fact]
        public void NewContractIsSavedWithTheDefaultsForBlankUnitsAndCodes()
        {
            Given.Prepare();
            OracleStandIn.Load("FROM DERSCRIP order by scripcode", Given.Table(new[] { "SCRIPCODE" }, new object[] { 501m }));

            string status = new bllDerivativesMarket(Given.User()).SetbllDerivativeMarketOpr("ZA501", "NIFTY FUT", "501", "", "", 50, new DateTime(2026, 12, 31), 3, "",
                0, "", "", 0, 0, 2, 0, 0, "", "", "", "", 0, "", "FO", 0, 0, "", 0, "NIFTY", "35001", "", "", "0");

            Assert.Null(status);
            OracleRun save = OracleStandIn.Runs.Single(r => r.CommandType == System.Data.CommandType.StoredProcedure && r.CommandText == "BillContractAddSP");
            Func<string, object> value = name => save.Parameters.Single(p => p.ParameterName == name).Value;
            Assert.Equal("0", value("Option"));
            Assert.Equal("ZA501", value("Internalcode"));
            Assert.Equal("E", value("Demat"));
            Assert.Equal("CONT", value("Unitofmeasurement"));
            Assert.Equal(1, Convert.ToInt32(value("Baseunit")));
            Assert.Equal(1L, Convert.ToInt64(value("Tradeablelot")));
            Assert.Equal(2.0, Convert.ToDouble(value("Pricedenominator")));
            Assert.Equal(1.0, Convert.ToDouble(value("Pricenumerator")));
            Assert.Equal(new DateTime(2026, 12, 31), value("scripexpirydate"));
            Assert.Equal("2026", value("BookFik"));
        }

        // A contract's delete sends the procedure a withdrawn internal code numbered past the
        // highest scrip code.
        [Fact]
        public void DeletedContractIsSentUnderAWithdrawnCode()
        {
            Given.Prepare();
            OracleStandIn.Load("FROM DERSCRIP order by scripcode", Given.Table(new[] { "SCRIPCODE" }, new object[] { 502m }));

            string status = new bllDerivativesMarket(Given.User()).SetbllDerivativeMarketOpr("ZA501", "NIFTY FUT", "501", "", "", 50, new DateTime(2026, 12, 31), 3, "",
                0, "", "", 0, 0, 2, 0, 0, "", "", "", "", 0, "", "FO", 0, 0, "", 0, "NIFTY", "35001", "", "", "1");

            Assert.Null(status);
            OracleRun save = OracleStandIn.Runs.Single(r => r.CommandText == "BillContractAddSP");
            Assert.Equal("1", save["Option"]);
            Assert.Equal("WFIRM502", save["Internalcode"]);
        }
    }
}
