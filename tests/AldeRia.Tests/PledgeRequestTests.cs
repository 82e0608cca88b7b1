using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The unpledge request screen's pledgees and summary, over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class PledgeRequestTests
    {
        // The firm's pledgees are listed with their DP codes and margin flags; a summary that
        // finds no pledged holdings is refused.
        [Fact]
        public void PledgeesAreListedAndAnEmptySummaryRefused()
        {
            Given.Prepare();
            OracleStandIn.Load("t_pledgedetail PLDTL", Given.TextTable(new[] { "CPLEDGECODE", "CPLEDGEPRIVATEID", "CPLEDGEENAME", "NEXCHANGEMARGIN" },
                new object[] { "00012345", "IN300001", "Alde Pool", "1" }, new object[] { "00012346", "IN300002", "Alde Margin", "0" }));
            bllUnpledgeRequest screen = new bllUnpledgeRequest(Given.User());

            List<PledgeDetails> pledgees = Given.Unpack<PledgeDetails>(screen.GetPledgeDetails("PL"), 0);
            Exception none = Assert.ThrowsAny<Exception>(() => screen.getpledgeSummaryDetails(new modPledgeRequestparam { BenID = "C01", BenCode = "Asha" }));

            Assert.Equal(new[] { "00012345", "00012346" }, pledgees.Select(p => p.CDPCODE));
            Assert.Equal(1, pledgees[0].NEXCHANGEMARGIN);
            Assert.Equal("No details found", none.Message);
            Assert.Contains(OracleStandIn.Runs, r => r.CommandText == "Pledgesummary");
        }
    }
}
