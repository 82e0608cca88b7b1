using System;
using System.Data;
using System.IO;
using System.Linq;
using DAL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>DAL jobs brought in by s7dal (KS and institutional KS client imports, NBFC-to-POA ben-to-ben save, beneficiary-to-client pledge request) over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class S7DalTests
    {
        private static modUser User()
        {
            return new modUser { FirmNumber = "1001", FinancialYear = "2026", UserName = "clerk", Password = "pw", DataString = "ALDERIA" };
        }

        [Fact]
        public void InstitutionalKsImportPushesTheBankDetailsOnlyWhenAsked()
        {
            OracleStandIn.Clear();

            string result = new dalClientInformation(User()).importInstitutionalKsClient("42", "1", "0");

            Assert.Equal("Successful", result);
            OracleRun import = OracleStandIn.Runs.Single(r => r.CommandText == "PROCEDURE importinstclientbankdpdetails");
            Assert.Equal("42", Convert.ToString(import["cinsertbatchnumber"]));
            Assert.Single(OracleStandIn.Runs, r => r.CommandText == "PROCEDURE instclientbankimport");
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "PROCEDURE clientdpimport");
        }

        [Fact]
        public void BenToBenSaveAddsTheTransfersUnderTheChosenSettlement()
        {
            OracleStandIn.Clear();
            modNBFCtoPOAparam param = new modNBFCtoPOAparam
            {
                tcoption = "",
                Transferdt = "2026-04-06",
                Execdt = "2026-04-07",
                creason = "MARGIN",
                SelectedBseEXchItem = new getSettlementMaster { EXCHCODE = "BSE", GROUPCODE = "RL", VALLAN = "2026041" }
            };

            string status = new dalNBFCtoPOA(User()).SaveBentoBen("bentoben.xml", param, true);

            Assert.Equal("000:Done", status);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText == "BentoBenAddition");
            Assert.Equal(new DateTime(2026, 4, 6), run["tdTransferdate"]);
            Assert.Equal(new DateTime(2026, 4, 7), run["tdExecutiondate"]);
            Assert.Equal("2026041", run["tcVallan"]);
            Assert.Equal(1, run["tlProductwiseentry"]);
        }

        [Fact]
        public void PledgeRequestHeldByTheExchangeGivesTheHoldMessageElseItsOtpReference()
        {
            Directory.CreateDirectory(bllBase.getDownloadPath());
            DataTable status = new DataTable();
            status.Columns.Add("crequeststatus");
            status.Columns.Add("creqotp");
            status.Rows.Add("R", "OTP17");
            OracleStandIn.Clear();
            OracleStandIn.Load("SavePledgetoclient", status);

            DataTable extra;
            string held = new dalBenToClient(User()).bentocliinsert("NSE", "CM", 2026041, new DateTime(2026, 4, 7), "MARGIN", new DateTime(2026, 4, 6),
                "", "pledge.xml", "clients.xml", "", out extra, "request.xml", "Pledge Request", true, false, "mtf.xml");

            Assert.Equal("Request Hold.Please check with exchange", held);
            Assert.Equal("mtf.xml", OracleStandIn.Runs.Single(r => r.CommandText == "SavePledgetoclient")["tcMtfPledgeXmlFilename"]);
            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText == "bentocliinsert");

            status.Rows[0]["crequeststatus"] = "A";
            OracleStandIn.Clear();
            OracleStandIn.Load("SavePledgetoclient", status);

            Assert.Equal("OTP17", new dalBenToClient(User()).bentocliinsert("NSE", "CM", 2026041, new DateTime(2026, 4, 7), "MARGIN", new DateTime(2026, 4, 6),
                "", "pledge.xml", "clients.xml", "", out extra, "request.xml", "Pledge Request", true, false, "mtf.xml"));
        }

        [Fact]
        public void KsClientUpdateRunsEveryLoaderThenThePostSteps()
        {
            Directory.CreateDirectory(bllBase.getDownloadPath());
            OracleStandIn.Clear();

            DataTable response;
            string result = new dalClientInformation(User()).importKsClient("77", out response, "U", "N");

            Assert.Equal("Data Upload Success", result);
            string[] runs = OracleStandIn.Runs.Select(r => r.CommandText).ToArray();
            Assert.Equal(28, runs.Count(r => r.StartsWith("MASTERINITIALIZATION.ImportKs")));
            Assert.Equal(5, runs.Count(r => r.StartsWith("MASTERINITIALIZATION.PostKs")));
            Assert.True(Array.IndexOf(runs, "MASTERINITIALIZATION.PRC_KS_BACKUP_CLIENT") < Array.IndexOf(runs, "MASTERINITIALIZATION.ImportKsFamilyLink"));
            Assert.True(Array.IndexOf(runs, "MASTERINITIALIZATION.PostKsOmnisysCm") < Array.IndexOf(runs, "MASTERINITIALIZATION.PRC_KS_POST_CLIENT"));
            Assert.Equal("77", Convert.ToString(OracleStandIn.Runs.First(r => r.CommandText == "MASTERINITIALIZATION.ImportKsDpClientForm")["P_BATCHNUMBER"]));
        }
    }
}
