using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The front-end preference templates' save, through its screen over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class FrontEndPreferenceTests
    {
        // Creating a template whose code exists saves nothing; modifying it replaces the stored one
        // (deleted, then inserted with the screen's values).
        [Fact]
        public void ExistingTemplateIsNotCreatedAgainButReplacedOnModify()
        {
            Given.Prepare();
            OracleStandIn.Load("Select * from Zmst_user_temp_settings Where   c_template_code =  'T1'", Given.Table(new[] { "C_TEMPLATE_CODE" }, new object[] { "T1" }));
            BLLFrontEndPreference screen = new BLLFrontEndPreference(Given.User());
            ModFEPreferenceDetails template = new ModFEPreferenceDetails { cTemplateCode = "T1", cTemplateName = "Intraday", marginPercent = 25, nAllowpoaQty = 1 };

            Assert.Equal("DupTempExists", screen.SaveData(template, "C"));
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText.Contains("Insert Into Zmst_user_temp_settings") || r.CommandText.Contains("Delete from Zmst_user_temp_settings"));

            // The runs from the refused create stay recorded, so the Single checks below only pass
            // because that call wrote nothing.
            screen.SaveData(template, "M");
            OracleRun delete = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("Delete from Zmst_user_temp_settings"));
            // Parameters are positional: p0 carries the template code in the delete.
            Assert.Equal("T1", Convert.ToString(delete["p0"]));
            OracleRun insert = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("Insert Into Zmst_user_temp_settings"));
            // In the insert, p7 carries marginPercent (25 read back as 25.0) and p15 the template
            // name.
            Assert.Equal(25d, Convert.ToDouble(insert["p7"]));
            Assert.Equal("Intraday", Convert.ToString(insert["p15"]));
        }
    }
}
