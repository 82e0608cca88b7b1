/*
 * Checks that uploading mutual fund trades for one settlement group (exchange NSE, operation ADD)
 * ends with a COMMIT on the Oracle connection.
 */
using System;
using System.Collections.Generic;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The mutual fund trade upload screen, over dalMutualTradesUpload on the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class MutualTradesUploadTests
    {
        [Fact]
        public void UploadCommitsTheTradesOfTheGroups()
        {
            Given.Prepare();
            List<getSettlementMaster> groups = new List<getSettlementMaster> { new getSettlementMaster { EXCHCODE = "NSE", GROUPNAME = "MF", GROUPCODE = "M1", VALLAN = "2026240", OPERATION = "ADD" } };

            // The remaining empty strings and zeros are left at their blanks, so only the group
            // list and date drive this upload.
            new bllMutualTradesUpload(Given.User()).getMutualTrades("1001", groups, new DateTime(2026, 4, 1), "", "", 0, 0);

            Assert.Contains(OracleStandIn.Runs, r => r.CommandText == "COMMIT");
        }
    }
}
