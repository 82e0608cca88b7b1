using System;
using System.IO;
using System.Linq;
using DAL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The bonus, split and demerger allocation screen's data layer.</summary>
    [Collection("OracleStandIn")]
    public class BonusAllocationTests
    {
        // The clearing exchange and book type are looked up by the codes given, handed to the
        // query as values.
        [Fact]
        public void ClearingSettlementLookupTakesTheCodesAsValues()
        {
            Given.Prepare();
            OracleStandIn.Load("view_exchsegmentmaintable", Given.TextTable(new[] { "Exchangecode" }));

            new dalBonusallocation(Given.User()).getClearingExchsett("NSE", "N", 1);

            OracleRun query = OracleStandIn.Runs.Single(r => r.CommandText.Contains("view_exchsegmentmaintable"));
            Assert.Equal("NSE", query["pExchcode"]);
            Assert.Equal("N", query["pBooktypecode"]);
        }

        // A split of POA stock only filters the holdings on the security code, an apostrophe in
        // it doubled so the code stays one quoted value.
        [Fact]
        public void PoaSplitFiltersOnASecurityCodeWithAnApostrophe()
        {
            Given.Prepare();
            DateTime day = new DateTime(2026, 12, 11);

            new dalBonusallocation(Given.User()).GetBonusallocation("NSE", "N", 1, "O'NEIL", 1, 2, day, "", 0, "Splitshares", false, true, 0, day, day, true, 1, false, false, "", "", 0);

            OracleRun holdings = OracleStandIn.Runs.Single(r => r.CommandText == "geteachtranprofitloss");
            Assert.Equal("and pa.scripcode='O''NEIL' ", holdings["tcSubstring"]);
        }

        // A liquid fund credit booked under another transaction book type names its allocation
        // file after the source book type (the file is written before the run needs the server's
        // folder, which is not set here).
        [Fact]
        public void LiquidFundCreditNamesItsFileAfterTheSourceBookType()
        {
            Given.Prepare();
            OracleStandIn.Load("from settlementmaster", Given.Table(new[] { "SETTLEMENTNO" }, new object[] { 19101m }));
            string file = JalletroJob.XmlFile(Given.TextTable(new[] { "SHARECERTNO", "SHARECERTTYPE" }), "LIQUID");
            string folder = JalletroJob.TempFolder();

            Record.Exception(() => new dalBonusallocation(Given.User()).saveLiquidbees(new DateTime(2026, 12, 11), "NSE", "N", "W", 19101, "LIQUIDBEES", folder, file, "", "", 0));

            Assert.Single(Directory.GetFiles(folder, "Dividend_AllocationNSE_N_*"));
        }
    }
}
