/*
 * Tests three client detail calls against queued database results. The first checks how the
 * address list maps client master columns onto getcliaddressmodification. The second checks the
 * date parameters the address update sends while a French culture is current. The third checks how
 * client control's firm list maps onto GetFirmMaster. Each test starts with Given.Prepare and
 * checks either the unpacked model or the parameters recorded in OracleStandIn.Runs.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The client detail screens: address modification and client control's look-ups.</summary>
    [Collection("OracleStandIn")]
    public class ClientDetailTests
    {
        [Fact]
        public void ClientAddressListMapsTheClientMasterColumns()
        {
            Given.Prepare();
            // Pincode is queued as the double 411001d, so the PINCODE assertion also checks its
            // conversion to the whole number 411001.
            OracleStandIn.Load("From MST_CLIENT Inner Join MST_STATE", Given.Table(new[] { "Client_Code", "Common_Name", "Address1", "Pincode", "City", "Comm_Ph1" },
                new object[] { "C1", "Kapoor", "12 Hill Rd", 411001d, "Pune", "020-555" }));

            int count; string[] roles;
            // Single fails the test unless exactly one address comes back for C1.
            getcliaddressmodification address = Given.Unpack<getcliaddressmodification>(
                new bllCliaddmodification(Given.User()).GetClientAddress(null, false, "C1", out count, out roles)).Single();

            Assert.Equal("C1", address.CLIENTCODE);
            Assert.Equal("Kapoor", address.CLIENTNAME);
            Assert.Equal(411001, address.PINCODE);
            Assert.Equal("020-555", address.TEL1);
        }

        // An address update keeps the proof dates whatever the server's culture, here one whose
        // month names are not English.
        [Fact]
        public void AddressUpdateSendsTheProofDatesUnderAnyCulture()
        {
            Given.Prepare();
            CliAddModificationParam address = new CliAddModificationParam { icfirmnumber = "1001", icowncode = "C1", icPerAddproofdate = new DateTime(2026, 4, 3), icCorrAddproofdate = new DateTime(2026, 5, 7) };
            // The current culture is saved so the finally block can restore it. This keeps fr-FR
            // from carrying over into later code on the same thread, even if the update throws.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            try
            {
                new bllCliaddmodification(Given.User()).GetAddressDetails(address, "Update");
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            OracleRun update = Assert.Single(OracleStandIn.Runs, r => r.CommandText == "CMN_BANKING_ADDRESSDEPO_UPDATE");
            // Both proof dates must reach the lglPerAddproofdate and lglCorrAddproofdate
            // parameters as the same DateTime values set on the parameter object.
            Assert.Equal(new DateTime(2026, 4, 3), update["lglPerAddproofdate"]);
            Assert.Equal(new DateTime(2026, 5, 7), update["lglCorrAddproofdate"]);
        }

        [Fact]
        public void ClientControlListsTheUsersFirms()
        {
            Given.Prepare();
            OracleStandIn.Load("INNER JOIN GROUPS GF", Given.Table(new[] { "GCFirmno", "Firmname" }, new object[] { "1001", "Alpha Securities" }));

            // The second argument, 3, goes to Given.Unpack along with the result. The firm number
            // string 1001 must come back as the integer FirmId 1001.
            GetFirmMaster firm = Given.Unpack<GetFirmMaster>(new bllClientControl(Given.User()).ClientControlDetails(), 3).Single();

            Assert.Equal(1001, firm.FirmId);
            Assert.Equal("Alpha Securities", firm.FirmName);
        }
    }
}
