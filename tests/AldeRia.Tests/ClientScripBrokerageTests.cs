using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client scrip brokerage screen (bllClientScripBrokerage over dalClientScripBrokerage).</summary>
    [Collection("OracleStandIn")]
    public class ClientScripBrokerageTests
    {
        // The device view's first row is looked up again by its client, scrip and device, and
        // that row's details come back with the list.
        [Fact]
        public void DeviceViewReadsTheDetailsOfTheFirstRowsDevice()
        {
            Given.Prepare();
            string[] columns = { "OwnCode", "OwnName", "ScripCode", "ScripName", "Device", "Recordnumber" };
            OracleStandIn.Load("LDBRCL.DEVICE as Device,LDBRCL.Recordnumber From", Given.TextTable(columns, new object[] { "C1", "Kapoor", "S1", "Alpha Ltd", "D7", "5" }));
            OracleStandIn.Load("LDBRCL.DEVICE ='D7'", Given.TextTable(columns, new object[] { "C1", "Kapoor", "S1", "Alpha Ltd", "D7", "5" }));
            int count; double maxBrok; string[] roles;

            var view = new bllClientScripBrokerage(Given.User()).GetClientScripView(null, true, false, "", "", "D7", "CL", out count, out maxBrok, out roles);

            Assert.Equal("C1", Given.Unpack<GetClientScripBrokerage>(view, 0).Single().CLIENTCODE);
            Assert.Equal("S1", Given.Unpack<GetClientScripDetails>(view, 1).Single().SCRIPCODE);
        }

        // The device browse pages from a record number: text that is no record number is
        // refused, and no query runs with it.
        [Fact]
        public void DeviceBrowsePagesOnlyFromARecordNumber()
        {
            Given.Prepare();
            string error = "";

            Assert.Throws<FormatException>(() => new DAL.dalClientScripBrokerage(Given.User()).GetClientScripDeviczalriFenageBrowse("Kapoor", "", ref error));

            Assert.DoesNotContain(OracleStandIn.Runs, r => r.CommandText.Contains("Kapoor"));
        }
    }
}
