using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The beneficiary upload screen's client check, over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class BeneficiaryUploadTests
    {
        // The client codes found for the code checked come back with their names.
        [Fact]
        public void CheckedClientIsGivenWithItsName()
        {
            Given.Prepare();
            OracleStandIn.Load("FROM client_master WHERE FIRM_NO", Given.TextTable(new[] { "cClientcode", "cClientname" }, new object[] { "C01", "Asha" }, new object[] { "C01A", "Asha (joint)" }));

            List<Beneficiaryupload> clients = Given.Unpack<Beneficiaryupload>(new bllBeneficiaryupload(Given.User()).CheckClientcode("C01"));

            Assert.Equal(new[] { "C01", "C01A" }, clients.Select(c => c.cClientcode));
            Assert.Equal("Asha (joint)", clients[1].cClientname);
            OracleRun check = Assert.Single(OracleStandIn.Runs, r => r.CommandText.Contains("FROM client_master"));
            Assert.Equal("C01", System.Convert.ToString(check["pcClientcode"]));
        }
    }
}
