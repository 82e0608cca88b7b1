using System.Collections.Generic;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The WhatsApp contact list of the clients with dues, through evviLorClassLibrary.</summary>
    [Collection("OracleStandIn")]
    public class WhatsAppContactsTests
    {
        // The provider's number is put on every contact as the text it was given.
        [Fact]
        public void ProviderNumberIsGivenToEachContactAsText()
        {
            Given.Prepare();
            OracleStandIn.Load("'+91 98765 43210' AS PROVIDERNO", Given.Table(new[] { "SNO", "PROVIDERNO", "CONTACT" }, new object[] { 1, "+91 98765 43210", "9800000001" }));

            List<WhatsApp> contacts = new evviLorClassLibrary(Given.User()).CallWhatsApp("+91 98765 43210");

            Assert.Equal("+91 98765 43210", Assert.Single(contacts).ProviderNo);
        }
    }
}
