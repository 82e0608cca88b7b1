using System;
using System.Data;
using System.Linq;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>DAL jobs brought in by s8q1 (the operator profile setting's list and save, the institutional contract printing) over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class S8q1Tests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        [Fact]
        public void ProfileListReadsTheUsersZbRowsOfTheFirm()
        {
            DataTable rows = new DataTable();
            rows.Columns.Add("Pref_Name");
            rows.Columns.Add("Pref_Csvalue2");
            rows.Rows.Add("Ledger", "Checked");
            OracleStandIn.Clear();
            OracleStandIn.Load("From Profilesettings", rows);

            DataTable list = new dalOperaoterwiseProfileSetting(User()).GetOperatorWiseProfileSetting();

            Assert.Equal("Ledger", list.Rows.Cast<DataRow>().Single()["Pref_Name"]);
            OracleRun query = OracleStandIn.Runs.Single(r => r.CommandText.Contains("From Profilesettings"));
            Assert.Equal("1001", Convert.ToString(query["FirmNo"]));
            Assert.Equal("clerk", Convert.ToString(query["UserCode"]));
        }

        [Fact]
        public void ProfileSaveMergesTheZbRowAndCommits()
        {
            OracleStandIn.Clear();
            ModOperatorWiseProfileSetting setting = new ModOperatorWiseProfileSetting { ClientCode = "C042", Exchange = "NSE", SetAsDefault = "1", XpTheme = null };

            string result = new dalOperaoterwiseProfileSetting(User()).SaveOperatorWiseProfileSetting(setting);

            Assert.Equal("Save record successfully", result);
            OracleRun merge = OracleStandIn.Runs.Single(r => r.CommandText.Contains("MERGE INTO PROFILESETTINGS"));
            Assert.Equal("C042", Convert.ToString(merge["CLIENTCODE"]));
            Assert.Equal("clerk", Convert.ToString(merge["USERCODE"]));
            Assert.Equal(DBNull.Value, merge["XPTHEME"]);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText == "COMMIT");
        }

        [Fact]
        public void ContractPrintingInTheNewFormatRunsThePowerReportProcedure()
        {
            OracleStandIn.Clear();

            string result = new dalInstitutionalsummary(User()).Executecontractprinting("NSE", "CM", 2026041, new DateTime(2026, 4, 7, 14, 30, 0),
                1, "A", "Z", 0, "", "", 0, 1, 0, 0, "", "XXX");

            Assert.Equal("SUCCESS", result);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText.Contains("PRC_POWERREPORTCONTRACTPRINTING"));
            Assert.Equal("NSE ", Convert.ToString(run["pcExch"]));
            Assert.Equal("A         ", Convert.ToString(run["pcstartcode"]));
            Assert.Equal(new DateTime(2026, 4, 7), run["pddate"]);
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText.Contains("PRC_CONTRACTPRINTING"));
        }
    }
}
