using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The Rakshak act setting screen: the firms' list and the save, through its data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class RakshakActTests
    {
        // The firms come back with their financial year as "from-to"; each firm's setting is saved
        // through the procedure and marked as saved.
        [Fact]
        public void FirmsListTheirYearsAndEachSettingIsSavedAndMarked()
        {
            Given.Prepare();
            OracleStandIn.Load(FaultTolerance.FaultTolerance.Constants.cauction1, Given.Table(new[] { "CUSERFIRMCODE", "CFIRMNAME", "CFINYEAR", "CFINYEARTO" },
                new object[] { "1001", "ALPHA", "2026", "2027" }));
            bllRakshakAct screen = new bllRakshakAct(Given.User());

            RakshakActSC firm = Assert.Single(Given.Unpack<RakshakActSC>(screen.getFirmDetails()));
            Assert.Equal("2026-2027", firm.cfinancialyear);

            List<RakshakActSC> saved = Given.Unpack<RakshakActSC>(screen.SaveRakshakDetails(new List<RakshakActSC>
            {
                new RakshakActSC { cuserfirmcode = "1001", nignorerisktrade = "1", nignoreriskfinancial = "0", nignoreriskbeneficiary = "0", nignoremasterpickup = "0", nignoreterminalpickup = "1" },
                new RakshakActSC { cuserfirmcode = "1002", nignorerisktrade = "0", nignoreriskfinancial = "1", nignoreriskbeneficiary = "0", nignoremasterpickup = "0", nignoreterminalpickup = "0" }
            }));

            Assert.Equal(new[] { "1001", "1002" }, OracleStandIn.Runs.Where(r => r.CommandText == "uspSaveRakshakActSetting").Select(r => Convert.ToString(r["cuserfirmcode"])));
            Assert.All(saved, s => Assert.Equal("Rakshak Act Setting Successfully Saved", s.cremark));
        }

        // The saved settings are committed once every firm's setting is sent.
        [Fact]
        public void SavedSettingsAreCommitted()
        {
            Given.Prepare();

            new bllRakshakAct(Given.User()).SaveRakshakDetails(new List<RakshakActSC> { new RakshakActSC { cuserfirmcode = "1001", nignorerisktrade = "1" } });

            Assert.Equal("COMMIT", OracleStandIn.Runs.Last().CommandText);
        }
    }
}
