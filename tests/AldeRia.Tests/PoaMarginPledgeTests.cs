using System;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The POA to margin pledge screen's pledges of all clients, over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class PoaMarginPledgeTests
    {
        // A pledge listed to add or modify carries the date it was returned, not the date it was
        // pledged.
        [Fact]
        public void AllClientPledgesCarryTheirReturnedDate()
        {
            Given.Prepare();
            DateTime day = new DateTime(2026, 12, 14);
            OracleStandIn.Load("PoatoMarginPledge", Given.Table(new[] { "CCLIENTCODE", "CSCRIPCODE", "NRETURNEDQUANTITY", "DPLEDGEDDATE", "DRETURNEDDATE" },
                new object[] { "C001", "500325", 5d, new DateTime(2026, 12, 1), new DateTime(2026, 12, 10) }));

            PledgeAddmodify pledge = Given.Unpack<PledgeAddmodify>(new bllPoaMarginPledgeRequest(Given.User()).getPoatoMarginPledge(day, "", "", day, "00012345", "IN300001", 1,
                "AddAllClient", "", day, day), 0).Single();

            Assert.Equal("C001", pledge.CCLIENTCODE);
            Assert.Equal(new DateTime(2026, 12, 10), pledge.DRETURNEDDATE);
        }
    }
}
