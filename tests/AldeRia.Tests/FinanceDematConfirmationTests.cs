using System;
using System.Data;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client funds and demat confirmation screen.</summary>
    [Collection("OracleStandIn")]
    public class FinanceDematConfirmationTests
    {
        // The clients to mail are the clients to print, each named by its code and name and
        // marked with the screen's option name.
        [Fact]
        public void ClientsToMailAreTheClientsToPrint()
        {
            Given.Prepare();
            OracleStandIn.Load("getClientprintinformation", Given.TextTable(new[] { "CODE", "UNAME", "BRNCODE" }, new object[] { "C001", "ASHA RAO", "B01" }));

            clsZipFile zip = new bllFinanceDematConfirmation(Given.User()).getClientEmailInformation("", 1, new DateTime(2026, 4, 1), new DateTime(2026, 11, 30), 1, 0, 0, "NSE", 0, 1, 1);

            EmailLogGrid client = Assert.Single(Given.Unpack<EmailLogGrid>(zip));
            Assert.Equal("C001", client.CCLIENTCODE);
            Assert.Equal("ASHA RAO", client.CCLIENTNAME);
            Assert.Equal("B01", client.CBRANCHCODE);
            Assert.Equal("Client F & D Details", client.OptionName);
            Assert.Equal("NSE", OracleStandIn.Runs.Single(r => r.CommandText == "getClientprintinformation")["tcExchangecode"]);
        }
    }
}
