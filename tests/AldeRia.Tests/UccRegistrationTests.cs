using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client registration (UCC) screen's client list, through its data layer over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class UccRegistrationTests
    {
        // With none of the bulk flags set, the list comes from the exchange registration procedure;
        // each client keeps its code untrimmed and carries the operation the screen asked for.
        [Fact]
        public void ClientListCarriesTheOperationAskedFor()
        {
            Given.Prepare();
            OracleStandIn.Load("getUCCclientList", Given.Table(
                new[] { "CCLIENTCODE", "CCLIENT_NAME", "CEXCHANGECODE", "DOPENINGDATE", "CCOMMONBRANCHCODE", "CUSERFIRMCODE", "CTERMINALID" },
                new object[] { "C01 ", "Asha Rao", "NSE", new DateTime(2026, 3, 4, 10, 30, 0), "BR1", "1001", "T9" }));

            var list = Given.Unpack<UccRegistration>(new bllUccRegistration(Given.User()).GetUCCClientlist("NSE", 0, 1, 0, 0, 1, "", "", 1, "",
                "DOPENINGDATE", true, false, new DateTime(2026, 1, 1), new DateTime(2026, 12, 31), "1001", "FF", true, false, 0, 0, 0, 0, 0, 0));

            UccRegistration client = Assert.Single(list);
            Assert.Equal("C01 ", client.ClientCode);
            Assert.Equal("FF", client.Exchoperation);
            Assert.Equal(new DateTime(2026, 3, 4), client.Openingdate);
            Assert.Equal("NSE", OracleStandIn.Runs.Last(r => r.CommandText == "getUCCclientList")["tcExchcode"]);
        }

        // The depository's user list updates each user's relationship manager: the old values
        // are matched by the user's own relationship manager, full name and PAN.
        [Fact]
        public void UserUpdateMatchesEachUserByItsOwnDetails()
        {
            Given.Prepare();
            string url = "http://localhost:" + new Random().Next(20000, 40000) + "/cdsl/";
            OracleStandIn.Load("'BRINOTRO_CDSL_FETCHAPIURL'", Given.TextTable(new[] { "c_key", "c_value", "nSoftwareType" }, new object[] { "brinotro_cdsl_fetchapiurl", url, "1" }));
            using (HttpListener api = new HttpListener())
            {
                api.Prefixes.Add(url);
                api.Start();
                Task serve = api.GetContextAsync().ContinueWith(t =>
                {
                    byte[] answer = Encoding.UTF8.GetBytes("[{\"ltTransmissionDate\":\"874300\",\"UPLD_ID\":\"7\",\"Usrs_type\":\"DEALER\",\"Usrs_fullname\":\"Asha Rao\",\"Usrs_panno\":\"ABCDE1234F\",\"Usrs_relationshipmgr\":\"RM01\"}]");
                    t.Result.Response.OutputStream.Write(answer, 0, answer.Length);
                    t.Result.Response.Close();
                });

                Assert.Equal("No", new DAL.dalUccRegrestartion(Given.User()).PrideraProductupdation("1001", "2026"));
                serve.Wait(5000);
            }

            OracleRun update = OracleStandIn.Runs.Last(r => r.CommandText.Contains("Prc_Update_Userdetails"));
            Assert.Equal(new[] { "RM01" }, (string[])update["paraUsrs_relationshipmgr"]);
            Assert.Equal(new[] { "Asha Rao".PadRight(20) }, (string[])update["paraUsrs_fullname"]);
            Assert.Equal(new[] { "ABCDE1234F".PadRight(16) }, (string[])update["paraUsrs_panno"]);
        }
    }
}
