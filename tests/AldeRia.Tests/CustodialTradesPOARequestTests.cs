using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The custodial trades POA request screen's list, through its data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class CustodialTradesPOARequestTests
    {
        // A POA request goes to the buy-market instructions with the pledge-stock switch, and its
        // rows are mapped with the stock available and the maximum quantity allowed.
        [Fact]
        public void PoaRequestAsksForBuyInstructionsWithPledgeStocksAndMapsTheirLimits()
        {
            Given.Prepare();
            OracleStandIn.Load("Offerforbuymarketinstruction", Given.Table(
                new[] { "cClientcode", "cScripcode", "cIsincode", "cScripname", "cBranchcode", "NStkAvailable", "nMaxQty" },
                new object[] { "C01", "500325", "INE002A01018", "RELIANCE", "HO", 40.0, 25.0 }));

            var screen = new global::BLL.DayToDay.Demat_Stock_Transfer.bllCustodialTradesPOARequest(Given.User());
            var rows = Given.Unpack<modCstdlTrdPOAReq>(screen.getCustodialTradesPOARequest(
                new DateTime(2026, 12, 14), "500325", new DateTime(2026, 12, 14), "", "POARequest", null, " ", 1));

            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "Offerforbuymarketinstruction");
            Assert.Equal(1, Convert.ToInt32(run.Parameters.Single(p => p.ParameterName == "tnIncludePledgestocks").Value));
            var row = Assert.Single(rows);
            Assert.True(row.IsExitingRecord);
            Assert.Equal(40.0, row.nStkavailable);
            Assert.Equal(25.0, row.nMaxqtyallowed);
        }

        // A 12-hour cut-off blocks POA requests only once the server's time has passed it.
        [Fact]
        public void TwelveHourCutOffBlocksPoaRequestsOnlyOnceItHasPassed()
        {
            Given.Prepare();
            OracleStandIn.Load("Offerforbuymarketinstruction", Given.Table(
                new[] { "cClientcode", "cScripcode", "cIsincode", "cScripname", "cBranchcode", "NStkAvailable", "nMaxQty" },
                new object[] { "C01", "500325", "INE002A01018", "RELIANCE", "HO", 40.0, 25.0 }));
            OracleStandIn.Load("TO_CHAR(SYSDATE,'HH24:MI:SS')", Given.TextTable(new[] { "T" }, new object[] { "10:00:00" }));
            var screen = new global::BLL.DayToDay.Demat_Stock_Transfer.bllCustodialTradesPOARequest(Given.User());

            screen.getCustodialTradesPOARequest(new DateTime(2026, 12, 14), "500325", new DateTime(2026, 12, 14), "03:00 PM", "POARequest", null, " ", 1);
            OracleStandIn.Load("TO_CHAR(SYSDATE,'HH24:MI:SS')", Given.TextTable(new[] { "T" }, new object[] { "16:00:00" }));
            Exception blocked = Assert.ThrowsAny<Exception>(() => screen.getCustodialTradesPOARequest(
                new DateTime(2026, 12, 14), "500325", new DateTime(2026, 12, 14), "03:00 PM", "POARequest", null, " ", 1));

            Assert.Contains("has been blocked", blocked.Message);
        }

        // A save on the last day, past the cut-off, is refused: the server's date and time are
        // read and compared with the end date and the cut-off.
        [Fact]
        public void SaveOnTheLastDayPastTheCutOffIsRefused()
        {
            Given.Prepare();
            File.WriteAllBytes(bllBase.getDownloadPath() + "poarequest.list", Compressor.GetCompressedByteArray(Serialization.Server.Serialize(new List<modCstdlTrdPOAReq>())));
            OracleStandIn.Load("TO_CHAR(SYSDATE,'DD/MM/YYYY')", Given.TextTable(new[] { "D" }, new object[] { "14/12/2026" }));
            OracleStandIn.Load("TO_CHAR(SYSDATE,'HH:MI:SS PM')", Given.TextTable(new[] { "T" }, new object[] { "04:00:00 PM" }));
            OracleStandIn.Load("TO_CHAR(SYSDATE,'HH24:MI:SS')", Given.TextTable(new[] { "T" }, new object[] { "16:00:00" }));
            var screen = new global::BLL.DayToDay.Demat_Stock_Transfer.bllCustodialTradesPOARequest(Given.User());

            Exception refused = Assert.ThrowsAny<Exception>(() => screen.setCustodialTradesPOARequest(
                "poarequest.list", new DateTime(2026, 12, 14), new DateTime(2026, 12, 14), "15:00:00", true));

            Assert.Contains("no longer eligible", refused.Message);
        }
    }
}
