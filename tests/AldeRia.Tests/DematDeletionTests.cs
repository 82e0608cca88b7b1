using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The deletion of a settlement's demat entries, over the Oracle stand-in.</summary>
    [Collection("OracleStandIn")]
    public class DematDeletionTests
    {
        // Each settlement read from the bill list goes to the deletion and is written to the
        // option history under the transaction type and date; the data layer's status, a hidden
        // string that holds no text, then stops the run as an error.
        [Fact]
        public void SettlementDeletionIsWrittenToTheHistory()
        {
            Given.Prepare();
            DataTable bills = Given.Table(
                new[] { "EXCHCODE", "GROUPCODE", "VALLAN", "SETTLEVALLAN", "OPERATION", "GROUPNAME", "SEGMENTPERMITTED", "OP_DATE", "CL_DATE", "PAYOUT_DATE_S" },
                new object[] { "NSE", "N", 2026042, 2026042, "", "NORMAL", "", new DateTime(2026, 4, 1), new DateTime(2026, 4, 2), new DateTime(2026, 4, 3) });
            List<getSettlementMaster> settlements = bllDeleteDematDetail.FillSettlement(bills);

            // What stops the run (the status, then the error log's Windows path) is not this test's.
            Record.Exception(() => new bllDeleteDematDetail(Given.User()).ExProcDelDemEntry(settlements, "D", new DateTime(2026, 4, 5)));

            Assert.Equal("2026042", settlements[0].VALLAN);
            OracleRun history = Assert.Single(OracleStandIn.Runs, r => r.CommandText.StartsWith("Insert into OPTIONHISTORY"));
            Assert.Equal("BILL PROCESSES", Convert.ToString(history["mainmenu"]));
            Assert.Equal("Delete Demat for D Transaction date 05/04/2026", Convert.ToString(history["menu"]));
            Assert.Equal(799, Convert.ToInt32(history["aspid"]));
        }
    }
}
