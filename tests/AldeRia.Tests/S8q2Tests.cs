using System;
using System.Data;
using System.Linq;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>DAL jobs brought in by s8q2 (older copies of the receipt request and the institutional summary's STP export) over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class S8q2Tests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        [Fact]
        public void ReceiptRequestSaveGivesTheReceiptNumberAndMarksChequeImagesPending()
        {
            OracleStandIn.Clear();
            OracleStandIn.LoadOutput("SP_SETRECEIPTREQUESTINSERTNEW", "errormsg", "00");
            OracleStandIn.LoadOutput("SP_SETRECEIPTREQUESTINSERTNEW", "RecipNo", 77);
            ReceiptRequestEntity request = new ReceiptRequestEntity
            {
                Clientcode = "C001", Tokennumber = 12, Reqcode = 5, Requestdate = new DateTime(2026, 4, 6),
                AmountRequested = 2500, ImageStatus = "A", nUniqAspID = 2215
            };

            int receipt = new dalReceiptRequest(User()).SetReceiptRequest(request);

            Assert.Equal(77, receipt);
            OracleRun save = OracleStandIn.Runs.Single(r => r.CommandText.Trim() == "SP_SETRECEIPTREQUESTINSERTNEW");
            Assert.Equal("06/Apr/2026", Convert.ToString(save["Trecedt"]));
            Assert.Equal("C001", Convert.ToString(save["Tclicode"]));
            Assert.Equal("P", Convert.ToString(save["Timgstatus_f"]));
        }

        [Fact]
        public void StpExportRunsTheCashJobWithTodayElseTheDerivativesJob()
        {
            DataTable rows = new DataTable();
            rows.Columns.Add("cclientcode");
            rows.Rows.Add("C001");
            OracleStandIn.Clear();
            OracleStandIn.Load("Stp", rows);

            DataSet cash = new dalInstitutionalsummary(User()).GetSTpClient("'CS1'", "", "/tmp", "'C001'", new DateTime(2026, 4, 6), "CSV", 3, "NSDL", true, 1);

            Assert.Equal("C001", cash.Tables[0].Rows[0]["cclientcode"]);
            OracleRun stp = OracleStandIn.Runs.Single(r => r.CommandText == "Stp");
            Assert.Equal(DateTime.Today, stp["tdToday"]);
            Assert.Equal(3, stp["tnBatchno"]);
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "DerStp");

            OracleStandIn.Clear();
            new dalInstitutionalsummary(User()).GetSTpClient("", "'FO1'", "/tmp", "'C001'", new DateTime(2026, 4, 6), "CSV", 3, "NSDL", false, 1);

            Assert.Single(OracleStandIn.Runs, r => r.CommandText == "DerStp");
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "Stp");
        }
    }
}
