using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The derivatives position limit screen's upload of new limits, over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class PositionLimitTests
    {
        // The update finds its rows by firm, symbol, exchange and trade date, each placeholder bound.
        [Fact]
        public void UploadedLimitsUpdateTheirSymbolOfTheTradeDate()
        {
            Given.Prepare();
            var limits = new List<ModPositionLimit> { new ModPositionLimit { cExchange = "NSE", cSymbol = "NIFTY", nScripLimit = 500, nClientLimit = 50, nTMmeberLimit = 100 } };
            File.WriteAllBytes(bllBase.getDownloadPath("", false) + "poslimit.bin", Compressor.GetCompressedByteArray(Serialization.Server.Serialize(limits)));

            Assert.Equal("success", new bllPositionLimit(Given.User()).UpdatePosLimit("poslimit.bin", new DateTime(2026, 12, 14)));

            OracleRun run = Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("Update ldpositionlimit"));
            Assert.All(Regex.Matches(run.CommandText, "(?<!\\w):(\\w+)").Cast<Match>(), m => Assert.Contains(run.Parameters, p => p.ParameterName == m.Groups[1].Value));
            Assert.DoesNotContain("tdTrandate = :", run.CommandText);
        }
    }
}
