using System;
using System.Collections.Generic;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The beneficiary-to-client screen's opening details, through bllBenToClient.</summary>
    [Collection("OracleStandIn")]
    public class BenToClientDetailsTests
    {
        // The screen's first load ("INI") lists the firm's own users in place of the beneficiary
        // master, reads no trading dates, and hands back its five collections.
        [Fact]
        public void FirstLoadListsTheFirmsUsersAndReadsNoTradingDates()
        {
            Given.Prepare();
            string poaDate, finDrCr;

            clsZipFile details = new bllBenToClient(Given.User()).bentoclientDetails(new DateTime(2026, 12, 14), "INI", "INI", out poaDate, out finDrCr);

            OracleRun users = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("FROM sysusers"));
            Assert.Contains("firmdesc ='1001'", users.CommandText);
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText.Contains("GETLASTTRADEDDATEFCN"));
            Assert.Equal(string.Empty, poaDate);
            Assert.Empty(Given.Unpack<GetFirmMaster>(details, 3));
        }
    }
}
