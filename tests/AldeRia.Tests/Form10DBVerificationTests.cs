using System.Linq;
using BLL;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The Form 10DB verification screen's LAS client auto mark-up, through its data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class Form10DBVerificationTests
    {
        // The mark-up runs for the financial year's first four characters, then the history
        // entry is written under the user's branch, naming the second firm.
        [Fact]
        public void AutoMarkupRunsForTheYearAndLogsTheSecondFirmUnderTheUsersBranch()
        {
            Given.Prepare();
            var user = Given.User();
            user.branch_code = "HO";

            string response = new bllForm10DBVerification(user).LASClientAutoMarkup("1001", "2026-2027", "1002");

            Assert.Null(response);
            OracleRun markup = OracleStandIn.Runs.Single(r => r.CommandText == "ldproc_chkparameter.las_clientauto_markup");
            Assert.Equal("2026", markup.Parameters.Single(p => p.ParameterName.TrimStart('@', ':') == "FinancialYear").Value);
            OracleRun history = OracleStandIn.Runs.Single(r => r.CommandText.StartsWith("Insert into OPTIONHISTORY"));
            Assert.Equal("HO", history["mainmenu"]);
            Assert.Equal("LAS Client Auto Mark-up :Second Fimr  -1002", history["menu"]);
        }
    }
}
