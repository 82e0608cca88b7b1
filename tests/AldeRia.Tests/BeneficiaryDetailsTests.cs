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
    }
}
