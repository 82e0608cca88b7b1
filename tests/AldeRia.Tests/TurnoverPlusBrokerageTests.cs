/*
 * Checks the Level III download of the turnover plus brokerage report.
 * bllTurnoverdetails.getDosClientTurnplusbrok prints the getClientTurnplusbrok rows to a text file
 * in the download folder, returns one zip and inserts an OPTIONHISTORY record naming the menu.
 */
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
    /// <summary>The turnover plus brokerage report's levels.</summary>
    [Collection("OracleStandIn")]
    public class TurnoverPlusBrokerageTests
    {
        // Level III prints each client's turnover and records its run under the turnover, brokerage
        // and STT caption.
        [Fact]
        public void LevelThreePrintsTheClientsAndRecordsTheRun()
        {
            Given.Prepare();
            OracleStandIn.Load("getClientTurnplusbrok", Given.Table(new[] { "CLIENTCODE", "CLIENTNAME", "EXCHANGECODE", "nTOTALVOL" }, new object[] { "C001", "ASHA RAO", "NSE", 150000.0 }));
            // outputType is an out value that the test does not check.
            string outputType;

            List<clsZipFile> zips = new bllTurnoverdetails(Given.User()).getDosClientTurnplusbrok(new ModTurnoverSC
            {
                OptionTyp = "Level3", tcExchangecode = "NSE", tdStartdate = new DateTime(2026, 4, 1), tdEnddate = new DateTime(2026, 4, 30),
                tnEntirebranch = "1", tnEntireproduct = "1", tdFoPayindate = "2026-04-01", tdFopayoutdate = "2026-04-02"
            }, "LEVEL3", 1, 3, "Level3", out outputType);

            Assert.Single(zips);
            // The download folder can hold files from earlier runs, so the newest file ending in
            // LEVEL3.txt is taken as this run's print.
            string print = File.ReadAllText(Directory.GetFiles(bllBase.getDownloadPath("", false), "*LEVEL3.txt").OrderBy(File.GetLastWriteTime).Last());
            Assert.Contains("Client code: C001", print);
            Assert.Contains("ASHA RAO", print);
            // Exactly one OPTIONHISTORY insert must be recorded, and its menu parameter carries
            // the caption.
            OracleRun history = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("Insert into OPTIONHISTORY"));
            Assert.Equal("STRUGNEWTURN: Download - Internal Turnover, Brokerage and STT", history["menu"]);
        }
    }
}
