using System;
using System.Linq;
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
    }
}
