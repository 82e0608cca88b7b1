using System.Collections.Generic;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The user's menu at sign-in (the menu level security screen), over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class MenuSecurityTests
    {
        // The user's menus come back without their RadManager prefix and without separator lines, and the
        // session limit is the host's setting.
        [Fact]
        public void MenusLoseTheirPrefixAndSeparatorsAndTheSessionLimitIsTheHosts()
        {
            Given.Prepare();
            global::BLL.ConfigurationManager.AppSettings["SessionLimit"] = "5";
            OracleStandIn.Load("SELECT * FROM TABLE(SP_MenuLevelSecurities", Given.Table(new[] { "cmenuname", "crestrict", "cmenuprompt", "cmenupath", "cmenuparprompt" },
                new object[] { "RadManagerClient Master", "N", "Client Master", "/masters/client", "Masters" },
                new object[] { "Separator", "N", "LINE", "", "Masters" },
                new object[] { "Bank Master", "Y", "Bank Master", "/masters/bank", "Masters" }));
            int sessionLimit;

            List<MenuLevelName> menus = Given.Unpack<MenuLevelName>(new bllMenuLevelSecurities(Given.User()).MenuLevel(out sessionLimit));

            Assert.Equal(5, sessionLimit);
            Assert.Equal(new[] { "Client Master", "Bank Master" }, menus.ConvertAll(m => m.MenuName));
            OracleRun query = Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("SELECT * FROM TABLE(SP_MenuLevelSecurities"));
            Assert.Contains("pUserName => 'clerk', pFirmNo => '1001'", query.CommandText);
        }
    }
}
