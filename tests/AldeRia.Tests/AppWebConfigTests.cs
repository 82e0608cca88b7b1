using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The application settings screen's save, through its data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class AppWebConfigTests
    {
        // Each setting is inserted on its own; one whose insert changes no row is marked with
        // the failure status, and the setting's text reaches the SQL with its quote doubled.
        [Fact]
        public void SaveInsertsEachSettingAndMarksOneThatChangedNoRow()
        {
            Given.Prepare();
            var setting = new modAppWebConfig { nSoftwareType = 2, cKey = "MailHost", cValue = "o'hara", cDescription = "mail", cAction = "I" };

            new bllAppWebConfig(Given.User()).SetAppWebConfig(new List<modAppWebConfig> { setting });

            Assert.Equal("ERROR1:", setting.cStatus);
            OracleRun insert = Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("INSERT INTO SHDEFADMIN.SHDEFADMIN"));
            Assert.Contains("'2', 'MailHost', 'o''hara', 'mail'", insert.CommandText);
        }
    }
}
