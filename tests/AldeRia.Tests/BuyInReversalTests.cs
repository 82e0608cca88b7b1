/*
 * Tests bllBuyInReversal.SaveBuyinReversal: the reversal's trades are written to a folder under
 * the download temp path and passed as XML to the SaveBuyreversal command, and the call answers
 * 000:Done.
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
    public class BuyInReversalTests
    {
        [Fact]
        public void ReversalSavesTheTradesItWritesUnderTheBuyInFolder()
        {
            Given.Prepare();
            string folder = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "..", "download", "temp", "CALLEZO", "downloads", "buyinrev");
            // The folder is deleted first, so nothing written by an earlier run can be picked up.
            if (System.IO.Directory.Exists(folder)) System.IO.Directory.Delete(folder, true);
            var trades = new List<BuyInReversal> { new BuyInReversal { CEXCHCODE = "NSE", CPURCHCLICODE = "CL07" } };

            string saved = new bllBuyInReversal(Given.User()).SaveBuyinReversal(trades, new BuyInReversalparam { tcBuyincode = "B1", tdReversaldate = "2026-04-01", tcBuyBooktypecode = "N" });

            Assert.Equal("000:Done", saved);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText.Contains("SaveBuyreversal"));
            // The trades reach the command as XML text in one of its parameters, with each field
            // written as its own element.
            Assert.Contains(run.Parameters, p => (p.Value as string ?? "").Contains("<CPURCHCLICODE>CL07</CPURCHCLICODE>"));
        }
    }
}
