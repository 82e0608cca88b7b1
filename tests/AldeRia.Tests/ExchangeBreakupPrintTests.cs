using System.Data;
using System.IO;
using System.Linq;
using BLL;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The exchange break up print: a line an exchange, the year-to-date totals at each copy's end.</summary>
    [Collection("OracleStandIn")]
    public class ExchangeBreakupPrintTests
    {
        // Two copies of one exchange's figures: each copy's totals are that exchange's alone.
        [Fact]
        public void EachCopyTotalsOnlyItsOwnRows()
        {
            Given.Prepare();
            ExchangeBreakup.Ledger report = new ExchangeBreakup.Ledger(Given.User()) { tcOutputfile = "exchangebreakup_copies.dos", tnTotcopies = 2 };
            string[] columns = { "EXCHANGECODE", "SECCOMPANYNAME", "cardamnt", "CDRamnt", "cardcomsn", "CDRComsn", "carddiscnt", "CDRDiscnt", "cardTax", "CDRTax",
                "cardnet", "CDRNet", "cardnetDY", "CDRNetDY", "cardTaxDY", "CDRTaxDY", "carddiscntDY", "CDRDiscntDY" };

            report.PrintBody(Given.Table(columns, new object[] { "NSE", "ALPHA LTD", 100.0, 0.0, 20.0, 0.0, 30.0, 0.0, 40.0, 0.0, 50.0, 0.0, 60.0, 0.0, 70.0, 0.0, 80.0, 0.0 }));

            string[] totals = File.ReadAllLines(bllBase.getDownloadPath("") + "exchangebreakup_copies.dos").Where(l => l.Contains("Y-T-D Total")).ToArray();
            Assert.Equal(2, totals.Length);
            Assert.All(totals, l => Assert.EndsWith("100.00".PadLeft(50) + "20.00".PadLeft(15) + "30.00".PadLeft(15) + "40.00".PadLeft(15) + "50.00".PadLeft(15)
                + "60.00".PadLeft(13) + "70.00".PadLeft(25) + "80.00".PadLeft(15), l));
        }
    }
}
