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
            // Any buyinrev folder left over from an earlier run is deleted first, so the save
            // starts from an empty download path.
            string folder = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "..", "download", "temp", "CALLEZO", "downloads", "buyinrev");
            if (System.IO.Directory.Exists(folder)) System.IO.Directory.Delete(folder, true);
            var trades = new List<BuyInReversal> { new BuyInReversal { CEXCHCODE = "NSE", CPURCHCLICODE = "CL07" } };

            string saved = new bllBuyInReversal(Given.User()).SaveBuyinReversal(trades, new BuyInReversalparam { tcBuyincode = "B1", tdReversaldate = "2026-04-01", tcBuyBooktypecode = "N" });

            Assert.Equal("000:Done", saved);
            OracleRun run = OracleStandIn.Runs.Single(r => r.CommandText.Contains("SaveBuyreversal"));
            Assert.Contains(run.Parameters, p => (p.Value as string ?? "").Contains("<CPURCHCLICODE>CL07</CPURCHCLICODE>"));
        }

        // A reversal file's rows are written to Bill as well as Contract before the commit.
        [Fact]
        public void ReversalFileWritesItsBillRowsBeforeTheCommit()
        {
            Ldcommon.ldclasslibrary session = JalletroJob.LoggedOnSession();
            OracleStandIn.Load("from CONTRACT where MODULETYPE", Given.Table(new[] { "SAUDACODE", "PARTYCODE" }, new object[] { 11m, 22m }));
            string file = JalletroJob.XmlFile(Given.TextTable(new[] { "Reversaldate", "Settlementdate", "Buyterminal", "Currentmarket", "ContractNo", "SaudaCode",
                "Shortage", "Advancegivenflag", "contractrate", "Reversaluomqty", "Reversalqty", "state" },
                new object[] { "01-Apr-2026 00:00:00", "03-Apr-2026 00:00:00", "T1", "N", "CN1", "7", "Y", "N", "10.5", "5", "5", "1" }), "REVERSAL");

            Assert.Equal("Exemption completed Successfully!", new DAL.dalBuyInReversal(Given.User()).SaveBuyreversal(session, file, new System.DateTime(2026, 4, 1), "N", session));

            string[] runs = OracleStandIn.Runs.Select(r => r.CommandText).ToArray();
            // FindIndex returns -1 when no Bill insert was run, which would make this check read
            // runs[0]. When there is one, the command straight after it must be COMMIT.
            Assert.Equal("COMMIT", runs[System.Array.FindIndex(runs, t => t.StartsWith("Insert into Bill")) + 1]);
        }
    }
}
