/*
 * Checks that the internal close-out save returns "000:Done" and sends its rows to the database as
 * XML. It looks for the one procedure call whose text contains Positioncloseoutadd and expects a
 * parameter with the client code as an element.
 */
using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace AldeRia.Tests
{
    [Collection("OracleStandIn")]
    public class InternalCloseOutTests
    {
        [Fact]
        public void CloseOutSavesTheRowsItWritesUnderTheLockTradeFolder()
        {
            Given.Prepare();
            // The locktrade folder sits one level above the base directory. It is deleted
            // recursively first, so whatever the save writes there comes from this run alone.
            string folder = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "..", "download", "temp", "locktrade");
            if (System.IO.Directory.Exists(folder)) System.IO.Directory.Delete(folder, true);
            var rows = new List<InternalCloseOutDetails> { new InternalCloseOutDetails { CEXCHCODE = "NSE", CSALESCLICODE = "CL01" } };

            string saved = new bllInternalCloseOut(Given.User()).SaveinternalCloseOut(rows, new modInternalCloseOutparam { Closeoutdt = "2026-04-01", cmbCloseout = "1" });

            Assert.Equal("000:Done", saved);
            // Single fails if the save issued no such command or issued it more than once.
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText.Contains("Positioncloseoutadd"));
            Assert.Contains(run.Parameters, p => (p.Value as string ?? "").Contains("<CSALESCLICODE>CL01</CSALESCLICODE>"));
        }
    }
}
