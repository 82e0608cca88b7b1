using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The beneficiary details report screen.</summary>
    [Collection("OracleStandIn")]
    public class BeneficiaryDetailsTests
    {
        // Asked for securities, the screen lists them with the code kept as stored, padding and
        // all, and the name trimmed.
        [Fact]
        public void SecurityListKeepsTheCodeAsStored()
        {
            Given.Prepare();
            OracleStandIn.Load("getClientlisttable", Given.TextTable(new[] { "cscripcode", "cscripname" }, new object[] { "500325 ", " RELIANCE INDUSTRIES " }));

            clsZipFile zip = new bllBeneficiarydetails(Given.User()).GetScriplist("TRANSCRIPCODE", "", new DateTime(2026, 12, 11));

            BenTranscriplist scrip = Assert.Single(Given.Unpack<BenTranscriplist>(zip, 0));
            Assert.Equal("500325 ", scrip.CSCRIPCODE);
            Assert.Equal("RELIANCE INDUSTRIES", scrip.CSCRIPNAME);
        }

        // Asked for the clients of some branches, the list is limited to those branch codes, each
        // written as a quoted value.
        [Fact]
        public void ClientListForBranchesQuotesEachBranchCode()
        {
            Given.Prepare();

            new bllBeneficiarydetails(Given.User()).GetScriplist("Branch", "HO|MUM", new DateTime(2026, 12, 11));

            OracleRun list = OracleStandIn.Runs.Single(r => r.CommandText == "getClientlisttable");
            Assert.Equal(" AND CMP_CD IN ('HO','MUM')", list["tcMainstring"]);
        }
    }
}
