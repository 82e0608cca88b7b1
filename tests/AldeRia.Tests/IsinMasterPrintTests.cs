using System;
using System.IO;
using BLL;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The ISIN master print: a line an ISIN, its lending status in the Expiry column.</summary>
    [Collection("OracleStandIn")]
    public class IsinMasterPrintTests
    {
        // Status 0 reads Standing; a status of 2 or none leaves the Expiry column blank.
        [Fact]
        public void ExpiryShowsEachRowsOwnStatus()
        {
            Given.Prepare();
            ISINDosPrint.Ledger report = new ISINDosPrint.Ledger(Given.User()) { tcOutputfile = "isinmaster_expiry.dos" };

            report.PrintBody(Given.Table(new[] { "ISINCode", "InstrumentName", "IssuerName", "BrokerName", "SLBStat" },
                new object[] { "INE001", "ALPHA", "ALPHA LTD", "BROKER", 0 },
                new object[] { "INE002", "BETA", "BETA LTD", "BROKER", 2 },
                new object[] { "INE003", "GAMMA", "GAMMA LTD", "BROKER", DBNull.Value }));

            string[] lines = File.ReadAllLines(bllBase.getDownloadPath("") + "isinmaster_expiry.dos");
            Assert.Contains("\x1BM" + "INE001".PadRight(12) + "ALPHA".PadRight(25) + "ALPHA LTD".PadRight(18) + "BROKER".PadRight(24) + "Standing  ", lines);
            Assert.Contains("\x1BM" + "INE002".PadRight(12) + "BETA".PadRight(25) + "BETA LTD".PadRight(18) + "BROKER".PadRight(24) + "".PadRight(10), lines);
            Assert.Contains("\x1BM" + "INE003".PadRight(12) + "GAMMA".PadRight(25) + "GAMMA LTD".PadRight(18) + "BROKER".PadRight(24) + "".PadRight(10), lines);
        }
    }
}
