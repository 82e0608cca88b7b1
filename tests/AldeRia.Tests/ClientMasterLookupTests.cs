using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client master's look-ups: the masters the entry screen offers for a client.</summary>
    [Collection("OracleStandIn")]
    public class ClientMasterLookupTests
    {
        // The reference master comes from its procedure for the user's firm and year, each row's
        // code and name; no rows give no list.
        [Fact]
        public void ReferenceMasterListsTheReferredCodes()
        {
            Given.Prepare();
            Assert.Null(new bllClientInformation(Given.User()).GetRefMaster());

            OracleStandIn.Load("GetRefMaster", Given.TextTable(new[] { "ReferredCode", "ReferredName" },
                new object[] { "R01", "ASHA RAO" }, new object[] { "R02", "RAVI K" }));
            List<getReferenceCodeSC> references = new bllClientInformation(Given.User()).GetRefMaster();

            Assert.Equal(new[] { "R01", "R02" }, references.Select(r => r.ReferredCode));
            Assert.Equal("RAVI K", references[1].ReferredName);
            OracleRun read = OracleStandIn.Runs.Last(r => r.CommandText == "GetRefMaster");
            Assert.Equal("1001", read["ICFIRMNUMBER"]);
            Assert.Equal("2026", read["ICFINANCIALYEAR"]);
        }

        // The duplicate PAN check: the clients already holding the PAN come back with their code,
        // name and days since opening.
        [Fact]
        public void DuplicatePanListsTheClientsHoldingIt()
        {
            Given.Prepare();
            OracleStandIn.Load("CheckDuplicatePanCard", Given.Table(new[] { "cclientcode", "clientfullname", "cpanno", "ccountry", "NoOfDays" },
                new object[] { "C001", "ASHA RAO", "ABCDE1234F", "INDIA", 12 }));

            getClientDetailsSC client = Assert.Single(Given.Unpack<getClientDetailsSC>(new bllClientInformation(Given.User()).getDuplicatePan("ABCDE1234F")));

            Assert.Equal("C001", client.cclientcode);
            Assert.Equal("ASHA RAO", client.clientfullname);
            Assert.Equal(12, client.NoOfDays);
            Assert.Equal("ABCDE1234F", OracleStandIn.Runs.Single(r => r.CommandText == "CheckDuplicatePanCard")["PanCardNo"]);
        }
    }
}
