using System;
using System.Collections.Generic;
using System.IO;
using BLL;
using BLL.DosReports;
using Model;
using Xunit;

namespace AldeRia.Tests
{
    /// <summary>The stock transfer register's DOS print.</summary>
    [Collection("OracleStandIn")]
    public class StockRegisterPrintTests
    {
        // A client's block ends in its quantity totals: the received quantity under the received
        // column, then the given quantity under the given column.
        [Fact]
        public void RegisterTotalsReceivedAndGivenQuantitiesUnderTheirOwnColumns()
        {
            Given.Prepare();
            DosStockReg report = new DosStockReg(Given.User()) { tcOutputfile = "stockregister_totals.dat" };

            report.PrintBody(new List<modStockReg> {
                new modStockReg { Clientocode = "C1", ClientName = "ALPHA", BranchCode = "HO", Transferdate = new DateTime(2026, 4, 2), Compcode = "S1",
                    IsinCode = "INE001", cScripname = "SCRIP ONE", CDESCRIPTION0 = "", CDESCRIPTION1 = "", Recqty = 100, Givqty = 40, nBalance = 60, Vallan = 101 } },
                "01/04/2026", "30/04/2026");

            string[] lines = File.ReadAllLines(bllBase.getDownloadPath("") + "stockregister_totals.dat");
            Assert.Contains("100.00".PadLeft(122) + "40.00".PadLeft(15), lines);
        }
    }
}
