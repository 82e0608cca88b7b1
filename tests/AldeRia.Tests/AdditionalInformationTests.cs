using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>A client's additional holder information, through its screen over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class AdditionalInformationTests
    {
        // The client's two additional holders come back with their numbers, names and PANs.
        [Fact]
        public void ClientsAdditionalHoldersAreListed()
        {
            Given.Prepare();
            string[] columns = { "CHOLDER", "CSRNO", "CUPDATECD", "CUIDDIN", "CPANNO", "CNAME", "CRELATION", "CPOLITICALCON", "CIDPROOF", "CADDRESS1", "CADDRESS2", "CADDRESS3", "CCOUNTRY", "CSTATE", "CCITY", "CPINCODE" };
            object[] first = { "1", "1", "", "", "AAAPA1111A", "Asha", "SELF", "N", "PAN", "Fort", "", "", "IN", "MH", "Mumbai", "400001" };
            object[] second = { "2", "2", "", "", "AAAPR2222B", "Ravi", "SPOUSE", "N", "PAN", "Fort", "", "", "IN", "MH", "Mumbai", "400001" };
            OracleStandIn.Load("rtrim(clibankname)", Given.TextTable(columns, first, second));

            List<AdditionalinformSC> holders = Given.Unpack<AdditionalinformSC>(new bllAdditionalInform(Given.User()).getAdditionalInformation("C01"));

            Assert.Equal(new[] { 1, 2 }, holders.Select(h => h.CHOLDER));
            Assert.Equal(new[] { "Asha", "Ravi" }, holders.Select(h => h.CNAME));
            Assert.Equal("AAAPR2222B", holders[1].CPANNO);
        }
    }
}
