using System.Collections.Generic;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client risk template's save (bllClientRiskTemplate over dalClientRiskTemplate).</summary>
    [Collection("OracleStandIn")]
    public class ClientRiskTemplateTests
    {
        /// <summary>
        /// "C1;C2;" ends in a separator yet yields two clients, so the array-bound insert must
        /// carry the template code exactly twice.
        /// </summary>
        [Fact]
        public void SaveBindsTheTemplateCodeOncePerClientInserted()
        {
            Given.Prepare();

            new bllClientRiskTemplate(Given.User()).SetClientRiskTemplate(0, "RT1", "C1;C2;", "", "ADD");

            OracleRun insert = OracleStandIn.Runs.Single(r => r.CommandText.Contains("INSERT into dmatriskdetails"));
            Assert.Equal(new[] { "RT1", "RT1" }, (string[])insert["parRiskCode"]);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText == "pkgclientinfo.sp_clientriskdetails");
        }

        // The clients of the uploaded list get the template, and the save is committed once the
        // procedure has run.
        [Fact]
        public void RiskDetailsSaveIsCommittedAfterTheProcedure()
        {
            Given.Prepare();
            List<GetClientRiskTemplate> clients = new List<GetClientRiskTemplate> { new GetClientRiskTemplate { ClientCode = "C1" } };
            // Writes the client list the save reads: the list is serialized, compressed and saved
            // under the name passed as the last argument.
            File.WriteAllBytes(bllBase.getDownloadPath("") + "RISKCLIENTS", Compressor.GetCompressedByteArray(Serialization.Server.Serialize(clients)));

            new bllClientRiskTemplate(Given.User()).SetClientRiskDetails("", "RT1", "", "", "ADD", "", "", "", "", "", "", "", "", "", "A", 1, "RISKCLIENTS");

            List<string> runs = OracleStandIn.Runs.Select(r => r.CommandText).ToList();
            Assert.Contains("pkgclientinfo.sp_clientriskdetailsall", runs);
            // IndexOf gives -1 for a missing COMMIT, so this also fails when there is no commit at
            // all.
            Assert.True(runs.IndexOf("COMMIT") > runs.IndexOf("pkgclientinfo.sp_clientriskdetailsall"));
            Assert.DoesNotContain("ROLLBACK", runs);
        }
    }
}
